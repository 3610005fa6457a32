namespace App.Certificates {

/// <summary>
/// The deflater state that DeflateCompressor works on, and the calls the SSH session makes per
/// packet: SetInput, then Deflate and Write until NeedsInput, then Finish. Deflate asks Write to
/// compress all input taken so far into a block, and Finish adds a sync-flush marker, so each
/// packet inflates on its own while the zlib stream goes on across packets (the stream is never
/// ended).
/// </summary>
internal abstract class CompressorBase {
    /// <summary>
    /// The empty mark of the hash chains (65535 as an unsigned short).
    /// </summary>
    protected static short s = -1;
    /// <summary>
    /// Pending output bits.
    /// </summary>
    protected BitWriter afw;
    /// <summary>
    /// State: 0 compressing, 1 finish asked (the next block is final), 2 finished, 3 flush asked
    /// (Write drains all input into a block and returns to 0).
    /// </summary>
    protected int w;
    /// <summary>
    /// Bytes taken in so far.
    /// </summary>
    protected long afv;
    /// <summary>
    /// The sliding window (65535 bytes): aft is the next position to compress and J the end of the
    /// data in it.
    /// </summary>
    protected byte[] afs;
    protected int aft;
    protected int J;
    /// <summary>
    /// The caller's input: afu[k] to afu[p - 1] are not yet in the window.
    /// </summary>
    protected byte[] afu;
    protected int k;
    protected int p;
    public virtual void Reset() {
        afw = new BitWriter();
        w = 0;
        afv = 0;
        aft = 0;
        J = 0;
        afu = null;
        k = 0;
        p = 0;
    }
    /// <summary>
    /// Compresses what it can and copies pending output into buffer; returns the bytes copied.
    /// </summary>
    public abstract int Write(byte[] buffer, int offset, int count);
    /// <summary>
    /// Hands over the next input; the array is read (not copied) by the following Write calls.
    /// </summary>
    public void SetInput(byte[] buffer, int offset, int count) {
        afu = buffer;
        k = offset;
        p = offset + count;
        afv += count;
    }
    /// <summary>
    /// Asks the next Write calls to compress all input given so far into a (non-final) block.
    /// </summary>
    public void Deflate() {
        if (w == 0)
            w = 3;
    }
    /// <summary>
    /// True when all input is in the window and compressed, and all output was copied out.
    /// </summary>
    public bool NeedsInput() {
        return k >= p && w != 3 && afw.pR();
    }
    /// <summary>
    /// Writes the sync-flush marker (an empty stored block) after the blocks written so far and
    /// copies the pending output into buffer; returns the bytes copied.
    /// </summary>
    public int Finish(byte[] buffer, int offset, int count) {
        afw.WriteSyncMarker();
        return d(buffer, offset, count);
    }
    /// <summary>
    /// Copies up to count pending output bytes into buffer at offset and returns how many.
    /// </summary>
    protected int d(byte[] buffer, int offset, int count) {
        return afw.TakePending(buffer, offset, count);
    }
}

}
