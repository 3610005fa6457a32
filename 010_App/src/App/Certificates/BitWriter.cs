namespace App.Certificates {

/// <summary>
/// The deflate bit stream of DeflateCompressor: Q appends values least significant bit first (the
/// Huffman codes arrive already bit-reversed), whole bytes collect as pending output until the
/// compressor copies them out, and up to 7 bits wait for the next value.
/// </summary>
internal sealed class BitWriter {
    private byte[] pending = new byte[1024];
    private int start = 0;
    private int end = 0;
    private uint bits = 0;
    private int bitCount = 0;
    /// <summary>
    /// Appends the low count bits of value (count 0 to 16).
    /// </summary>
    public void Q(int value, int count) {
        bits |= ((uint)value & ((1u << count) - 1)) << bitCount;
        bitCount += count;
        while (bitCount >= 8) {
            AddByte((byte)bits);
            bits >>= 8;
            bitCount -= 8;
        }
    }
    /// <summary>
    /// Writes the waiting bits out as one byte, filled with zero bits, so the stream ends on a
    /// byte boundary (after the final block).
    /// </summary>
    public void pu() {
        if (bitCount > 0) {
            AddByte((byte)bits);
            bits = 0;
            bitCount = 0;
        }
    }
    /// <summary>
    /// True when no whole byte waits to be copied out, so the compressor may produce more.
    /// </summary>
    public bool pR() {
        return start == end;
    }
    /// <summary>
    /// Ends the data written so far with an empty stored block (sync flush): the receiver can then
    /// inflate everything up to here, and the stream goes on with the next block.
    /// </summary>
    public void WriteSyncMarker() {
        Q(0, 3);
        pu();
        AddByte(0x00);
        AddByte(0x00);
        AddByte(0xFF);
        AddByte(0xFF);
    }
    /// <summary>
    /// Moves up to count pending bytes into buffer at offset and returns how many were moved.
    /// </summary>
    public int TakePending(byte[] buffer, int offset, int count) {
        int length = System.Math.Min(count, end - start);
        System.Array.Copy(pending, start, buffer, offset, length);
        start += length;
        if (start == end) {
            start = 0;
            end = 0;
        }
        return length;
    }
    private void AddByte(byte value) {
        if (end == pending.Length) {
            byte[] larger = new byte[pending.Length * 2];
            System.Array.Copy(pending, start, larger, 0, end - start);
            end -= start;
            start = 0;
            pending = larger;
        }
        pending[end++] = value;
    }
}

}
