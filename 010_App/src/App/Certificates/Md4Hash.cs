namespace App.Certificates {

/// <summary>
/// MD4 (RFC 1320) as a streaming HashAlgorithm with a 16-byte digest; the framework has none. Like
/// Md5Hasher it keeps a 64-bit bit count and a partial 64-byte block between HashCore calls, and
/// words and the length are little-endian.
/// </summary>
internal sealed class Md4Hash : System.Security.Cryptography.HashAlgorithm {
    private uint[] state = new uint[4];
    private long length;
    private byte[] buffer = new byte[64];
    private int buffered;
    public Md4Hash() {
        HashSizeValue = 128;
        Initialize();
    }
    public override void Initialize() {
        state[0] = 0x67452301;
        state[1] = 0xefcdab89;
        state[2] = 0x98badcfe;
        state[3] = 0x10325476;
        length = 0;
        buffered = 0;
    }
    protected override void HashCore(byte[] data, int offset, int count) {
        length += count;
        while (count > 0) {
            int take = System.Math.Min(64 - buffered, count);
            System.Array.Copy(data, offset, buffer, buffered, take);
            buffered += take;
            offset += take;
            count -= take;
            if (buffered == 64) {
                Transform(buffer);
                buffered = 0;
            }
        }
    }
    /// <summary>
    /// Pads with 0x80 and zeros to 56 bytes of the last block, then appends the message length in
    /// bits, low byte first.
    /// </summary>
    protected override byte[] HashFinal() {
        long bits = length << 3;
        byte[] padding = new byte[(buffered < 56 ? 56 : 120) - buffered + 8];
        padding[0] = 0x80;
        for (int i = 0; i < 8; i++)
            padding[padding.Length - 8 + i] = (byte)(bits >> (8 * i));
        HashCore(padding, 0, padding.Length);
        byte[] digest = new byte[16];
        for (int i = 0; i < 16; i++)
            digest[i] = (byte)(state[i >> 2] >> (8 * (i & 3)));
        return digest;
    }
    private static uint Rotate(uint value, int bits) {
        return (value << bits) | (value >> (32 - bits));
    }
    /// <summary>
    /// Three rounds of 16 steps; round 2 adds 0x5A827999 and round 3 adds 0x6ED9EBA1, and each
    /// round takes the message words in its own order with its own four rotations.
    /// </summary>
    private void Transform(byte[] block) {
        uint[] x = new uint[16];
        for (int i = 0; i < 16; i++)
            x[i] = (uint)(block[4 * i] | block[4 * i + 1] << 8 | block[4 * i + 2] << 16 | block[4 * i + 3] << 24);
        uint a = state[0], b = state[1], c = state[2], d = state[3];
        int[] shifts1 = { 3, 7, 11, 19 };
        for (int i = 0; i < 16; i++) {
            uint t = Rotate(a + ((b & c) | (~b & d)) + x[i], shifts1[i & 3]);
            a = d; d = c; c = b; b = t;
        }
        int[] order2 = { 0, 4, 8, 12, 1, 5, 9, 13, 2, 6, 10, 14, 3, 7, 11, 15 };
        int[] shifts2 = { 3, 5, 9, 13 };
        for (int i = 0; i < 16; i++) {
            uint t = Rotate(a + ((b & c) | (b & d) | (c & d)) + x[order2[i]] + 0x5A827999, shifts2[i & 3]);
            a = d; d = c; c = b; b = t;
        }
        int[] order3 = { 0, 8, 4, 12, 2, 10, 6, 14, 1, 9, 5, 13, 3, 11, 7, 15 };
        int[] shifts3 = { 3, 9, 11, 15 };
        for (int i = 0; i < 16; i++) {
            uint t = Rotate(a + (b ^ c ^ d) + x[order3[i]] + 0x6ED9EBA1, shifts3[i & 3]);
            a = d; d = c; c = b; b = t;
        }
        state[0] += a;
        state[1] += b;
        state[2] += c;
        state[3] += d;
    }
}

}
