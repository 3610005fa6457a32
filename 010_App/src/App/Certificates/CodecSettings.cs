/*
 * The charset settings of a CodecBase: the charset mode and the name of the text encoding.
 */
namespace App.Certificates {
  internal sealed class CodecSettings {
    private int charsetMode = 0;
    private string encoding;

    /// <summary>With utf8 set the encoding starts as UTF-8, otherwise as the platform default.</summary>
    public CodecSettings(bool utf8) {
      this.encoding = utf8 ? ByteSegments.Utf8Charset : ByteSegments.kl().WebName;
    }

    public void kI(int mode) {
      this.charsetMode = mode;
    }

    public int kl() {
      return this.charsetMode;
    }

    public void kO(string encoding) {
      this.encoding = encoding;
    }

    public string kM() {
      return this.encoding;
    }
  }
}
