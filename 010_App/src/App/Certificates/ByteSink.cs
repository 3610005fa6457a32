/*
 * The engine's Java In/OutputStream: a Stream that passes everything to the stream it holds in s
 * (a MemoryStream until a subclass sets its own). Reads answer -1 at the end, as in Java.
 */
using System;
using System.IO;

namespace App.Certificates {
  internal class ByteSink : Stream {
    protected internal Stream s;

    public ByteSink() {
      this.s = new MemoryStream();
    }

    public ByteSink(Stream stream) {
      this.s = stream;
    }

    public void R(byte[] buffer, int offset, int count) {
      this.s.Write(buffer, offset, count);
    }

    public void kR(byte[] buffer) {
      this.s.Write(buffer, 0, buffer.Length);
    }

    /// <summary>Writes the low byte of the value.</summary>
    public void kR(long value) {
      this.s.WriteByte((byte)value);
    }

    public void kR(char value) {
      this.s.WriteByte((byte)value);
    }

    /// <summary>Reads up to count bytes; -1 at the end of the stream.</summary>
    public int u(byte[] buffer, int offset, int count) {
      if (count == 0) return 0;
      int read = this.s.Read(buffer, offset, count);
      return read == 0 ? -1 : read;
    }

    public int ku(byte[] buffer) {
      return this.u(buffer, 0, buffer.Length);
    }

    /// <summary>The bytes written to a memory stream.</summary>
    public byte[] kl() {
      return ((MemoryStream)this.s).ToArray();
    }

    public void kQ() {
      this.s.Close();
    }

    public void kh() {
      this.s.Flush();
    }

    /// <summary>Skips count bytes: seeks where the stream can, reads them otherwise.</summary>
    public void kg(long count) {
      if (this.s.CanSeek) {
        this.s.Seek(count, SeekOrigin.Current);
        return;
      }
      byte[] buffer = new byte[4096];
      while (count > 0) {
        int read = this.s.Read(buffer, 0, (int)Math.Min(buffer.Length, count));
        if (read <= 0) break;
        count -= read;
      }
    }

    public override bool CanRead { get { return this.s.CanRead; } }
    public override bool CanSeek { get { return this.s.CanSeek; } }
    public override bool CanWrite { get { return this.s.CanWrite; } }
    public override long Length { get { return this.s.Length; } }
    public override long Position { get { return this.s.Position; } set { this.s.Position = value; } }
    public override void Flush() { this.s.Flush(); }
    public override int Read(byte[] buffer, int offset, int count) { return this.s.Read(buffer, offset, count); }
    public override long Seek(long offset, SeekOrigin origin) { return this.s.Seek(offset, origin); }
    public override void SetLength(long value) { this.s.SetLength(value); }
    public override void Write(byte[] buffer, int offset, int count) { this.s.Write(buffer, offset, count); }

    protected override void Dispose(bool disposing) {
      if (disposing) this.s.Close();
      base.Dispose(disposing);
    }
  }
}
