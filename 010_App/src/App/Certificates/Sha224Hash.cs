namespace App.Certificates {

/// <summary>
/// SHA-224 (FIPS 180-4) as a streaming HashAlgorithm; the framework has none. It is SHA-256 with
/// its own eight initial words and the digest cut to the first 28 bytes. Words and the length are
/// big-endian.
/// </summary>
internal sealed class Sha224Hash : System.Security.Cryptography.HashAlgorithm {
    private static readonly uint[] K = {
        0x428a2f98, 0x71374491, 0xb5c0fbcf, 0xe9b5dba5, 0x3956c25b, 0x59f111f1, 0x923f82a4, 0xab1c5ed5,
        0xd807aa98, 0x12835b01, 0x243185be, 0x550c7dc3, 0x72be5d74, 0x80deb1fe, 0x9bdc06a7, 0xc19bf174,
        0xe49b69c1, 0xefbe4786, 0x0fc19dc6, 0x240ca1cc, 0x2de92c6f, 0x4a7484aa, 0x5cb0a9dc, 0x76f988da,
        0x983e5152, 0xa831c66d, 0xb00327c8, 0xbf597fc7, 0xc6e00bf3, 0xd5a79147, 0x06ca6351, 0x14292967,
        0x27b70a85, 0x2e1b2138, 0x4d2c6dfc, 0x53380d13, 0x650a7354, 0x766a0abb, 0x81c2c92e, 0x92722c85,
        0xa2bfe8a1, 0xa81a664b, 0xc24b8b70, 0xc76c51a3, 0xd192e819, 0xd6990624, 0xf40e3585, 0x106aa070,
        0x19a4c116, 0x1e376c08, 0x2748774c, 0x34b0bcb5, 0x391c0cb3, 0x4ed8aa4a, 0x5b9cca4f, 0x682e6ff3,
        0x748f82ee, 0x78a5636f, 0x84c87814, 0x8cc70208, 0x90befffa, 0xa4506ceb, 0xbef9a3f7, 0xc67178f2 };
    private uint[] state = new uint[8];
    private long length;
    private byte[] buffer = new byte[64];
    private int buffered;
    public Sha224Hash() {
        HashSizeValue = 224;
        Initialize();
    }
    public override void Initialize() {
        state[0] = 0xc1059ed8;
        state[1] = 0x367cd507;
        state[2] = 0x3070dd17;
        state[3] = 0xf70e5939;
        state[4] = 0xffc00b31;
        state[5] = 0x68581511;
        state[6] = 0x64f98fa7;
        state[7] = 0xbefa4fa4;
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
    /// bits, high byte first.
    /// </summary>
    protected override byte[] HashFinal() {
        long bits = length << 3;
        byte[] padding = new byte[(buffered < 56 ? 56 : 120) - buffered + 8];
        padding[0] = 0x80;
        for (int i = 0; i < 8; i++)
            padding[padding.Length - 1 - i] = (byte)(bits >> (8 * i));
        HashCore(padding, 0, padding.Length);
        byte[] digest = new byte[28];
        for (int i = 0; i < 28; i++)
            digest[i] = (byte)(state[i >> 2] >> (24 - 8 * (i & 3)));
        return digest;
    }
    private static uint Rotate(uint value, int bits) {
        return (value >> bits) | (value << (32 - bits));
    }
    private void Transform(byte[] block) {
        uint[] w = new uint[64];
        for (int i = 0; i < 16; i++)
            w[i] = (uint)(block[4 * i] << 24 | block[4 * i + 1] << 16 | block[4 * i + 2] << 8 | block[4 * i + 3]);
        for (int i = 16; i < 64; i++) {
            uint s0 = Rotate(w[i - 15], 7) ^ Rotate(w[i - 15], 18) ^ (w[i - 15] >> 3);
            uint s1 = Rotate(w[i - 2], 17) ^ Rotate(w[i - 2], 19) ^ (w[i - 2] >> 10);
            w[i] = w[i - 16] + s0 + w[i - 7] + s1;
        }
        uint a = state[0], b = state[1], c = state[2], d = state[3], e = state[4], f = state[5], g = state[6], h = state[7];
        for (int i = 0; i < 64; i++) {
            uint t1 = h + (Rotate(e, 6) ^ Rotate(e, 11) ^ Rotate(e, 25)) + ((e & f) ^ (~e & g)) + K[i] + w[i];
            uint t2 = (Rotate(a, 2) ^ Rotate(a, 13) ^ Rotate(a, 22)) + ((a & b) ^ (a & c) ^ (b & c));
            h = g; g = f; f = e; e = d + t1;
            d = c; c = b; b = a; a = t1 + t2;
        }
        state[0] += a; state[1] += b; state[2] += c; state[3] += d;
        state[4] += e; state[5] += f; state[6] += g; state[7] += h;
    }
}

}
