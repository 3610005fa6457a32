namespace App.Certificates {

/// <summary>
/// Raw inflate (no zlib header: the SSH session reads and checks the two header bytes itself) for
/// the "zlib" compression of incoming packets. The stream goes on across packets; SharpZipLib's
/// Inflater does the work.
/// </summary>
internal sealed class Inflater {
    private ICSharpCode.SharpZipLib.Zip.Compression.Inflater inflater = new ICSharpCode.SharpZipLib.Zip.Compression.Inflater(true);
    public void SetInput(byte[] buffer, int offset, int count) {
        inflater.SetInput(buffer, offset, count);
    }
    /// <summary>
    /// Inflates into buffer and returns the bytes written; 0 when more input is needed.
    /// </summary>
    public int Inflate(byte[] buffer, int offset, int count) {
        return inflater.Inflate(buffer, offset, count);
    }
    /// <summary>
    /// The input bytes not yet used.
    /// </summary>
    public int GetRemainingInput() {
        return inflater.RemainingInput;
    }
}

}
