namespace App.Certificates {
  /// <summary>
  /// The encoder FirewallSettings uses to build the Basic authorization value for a firewall:
  /// Format picks the encoding by ByteSegments' kinds (1 is base64), SetInput takes the bytes,
  /// Process runs it and GetOutput returns the result.
  /// </summary>
  internal sealed class ProxyConnection {
    public int Format = 1;
    private byte[] input = CodecBase.EmptyBytes;
    private byte[] output = CodecBase.EmptyBytes;

    public ProxyConnection(object owner, object syncRoot) {
    }

    public void SetInput(byte[] data) {
      input = (data != null) ? data : CodecBase.EmptyBytes;
    }

    /// <summary>
    /// Operation 2 encodes the input; any other decodes it.
    /// </summary>
    public void Process(int operation) {
      output = (operation == 2) ? ByteSegments.Encode(Format, input) : ByteSegments.Decode(Format, input);
    }

    public byte[] GetOutput() {
      return output;
    }
  }
}
