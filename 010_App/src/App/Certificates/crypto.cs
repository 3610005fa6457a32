/*
 * Implements MD5 as a streaming HashAlgorithm, pairs it with the framework's SHA-1 to build a
 * 36-byte combined digest, and offers two password-based byte derivers. It also defines an
 * RC2-based block cipher whose encrypt and decrypt transforms are built from one key schedule. The
 * hashers follow the HashAlgorithm contract: HashCore receives data in any chunk sizes, HashFinal
 * pads and emits the digest, and Initialize resets state between messages. The first deriver
 * follows the PKCS#12 scheme, with a diversifier byte of 1, 2 or 3. The second chains hashes of
 * the previous digest, password and salt, then fills a key and then an IV from one output stream.
 */
namespace App.Certificates {

/// <summary>
/// MD5 over arbitrarily split input, keeping a running 64-bit bit count and a partial 64-byte block
/// between HashCore calls.
/// </summary>
internal sealed class Md5Hasher : System.Security.Cryptography.HashAlgorithm {
    /// <summary>
    /// Four chaining words A to D, updated in place by every Transform and serialized little-endian
    /// as the digest.
    /// </summary>
    private uint[] state = new uint[4];
    /// <summary>
    /// Message length in bits, low word first; bits beyond 2^64 wrap, as MD5 defines.
    /// </summary>
    private uint[] count = new uint[2];
    /// <summary>
    /// Holds the unprocessed tail of the message, fewer than 64 bytes between calls.
    /// </summary>
    private byte[] buffer = new byte[64];
    /// <summary>
    /// HashSizeValue is in bits, so the digest is 16 bytes.
    /// </summary>
    public Md5Hasher() {
        HashSizeValue = 128;
        try {
            Initialize();
        } catch (System.Exception) {
        }
    }
    /// <summary>
    /// Must run before a new message is hashed, because Transform and HashCore accumulate into
    /// state, count and buffer.
    /// </summary>
    public override void Initialize() {
        count[0] = count[1] = 0;
        // The standard MD5 initial chaining values; altering them changes every digest produced.
        state[0] = 0x67452301;
        state[1] = 0xefcdab89;
        state[2] = 0x98badcfe;
        state[3] = 0x10325476;
        for (int i = 0; i < buffer.Length; i++) {
            buffer[i] = 0;
        }
    }
    /// <summary>
    /// Tops up the buffered partial block first, then hashes whole 64-byte blocks straight from the
    /// input, then buffers the rest. Example: 10 bytes already buffered and 100 arriving gives
    /// partInLen 54, so one block is completed and transformed. No further full block fits, since
    /// 54+63 is not below 100, and the last 46 bytes go to buffer[0..46).
    /// </summary>
    protected override void HashCore(byte[] inputBuffer, int inputOffset, int inputCount) {
        int i;
        // Bytes already buffered: bit count divided by 8, modulo 64.
        int bufferIndex = (int)(count[0] >> 3) & 0x3F;
        // Adds the new bit count to the low word; an unsigned wrap is detected by the sum being
        // smaller than the addend and carried into the high word.
        if ((count[0] = count[0] + ((uint)inputCount << 3)) < ((uint)inputCount << 3)) count[1]++;
        // The bits of inputCount*8 that do not fit in 32 bits belong to the high word.
        count[1] += ((uint)inputCount >> 29);
        int partInLen = 64 - bufferIndex;
        if (inputCount >= partInLen) {
            System.Array.Copy(inputBuffer, inputOffset, buffer, bufferIndex, partInLen);
            Transform(buffer);
            byte[] block = new byte[64];
            // i+63 < inputCount means a full 64 bytes remain from offset i.
            for (i = partInLen; i + 63 < inputCount; i += 64) {
                System.Array.Copy(inputBuffer, inputOffset + i, block, 0, block.Length);
                Transform(block);
            }
            bufferIndex = 0;
        } else {
            i = 0;
        }
        // With i at 0 and nothing completed, the input simply joins the existing buffered bytes.
        System.Array.Copy(inputBuffer, inputOffset + i, buffer, bufferIndex, inputCount - i);
    }
    /// <summary>
    /// Applies MD5 padding through HashCore itself, so the normal buffering path finishes the last
    /// block or blocks.
    /// </summary>
    protected override byte[] HashFinal() {
        // Encoded before padding because the two HashCore calls below also raise count, and the
        // length field must reflect only the message.
        byte[] bitCnt = Encode(count);
        uint index = (count[0] >> 3) & 0x3f;
        // Pads so that 56 bytes of the final block are used before the 8-byte length. Example:
        // index 10 gives 46 padding bytes, and 10+46+8=64. Index 60 gives 60 bytes, spilling into
        // a second block: 60+60+8=128.
        uint padLen = (index < 56) ? (56 - index) : (120 - index);
        byte[] padding = new byte[padLen];
        padding[0] = 0x80;
        for (int i = 1; i < padLen; i++) padding[i] = 0;
        HashCore(padding, 0, padding.Length);
        // The 8 length bytes complete the block exactly, so the buffer is empty when state is
        // read.
        HashCore(bitCnt, 0, bitCnt.Length);
        HashValue = Encode(state);
        return HashValue;
    }
    /// <summary>
    /// Compresses one 64-byte block: four rounds of 16 steps, each adding a round function, one
    /// message word and a per-step constant, rotating left, and adding the next register.
    /// </summary>
    private void Transform(byte[] block) {
        uint a = state[0], b = state[1], c = state[2], d = state[3];
        uint[] x = Decode(block);
        // Round 1 uses F = (b AND c) OR (NOT b AND d) and takes message words in order 0 to 15,
        // with rotations 7, 12, 17 and 22.
        a += ((b & c) | (~b & d)) + x[0] + 0xd76aa478;
        a = (a << 7) | (a >> 25);
        a += b;
        d += ((a & b) | (~a & c)) + x[1] + 0xe8c7b756;
        d = (d << 12) | (d >> 20);
        d += a;
        c += ((d & a) | (~d & b)) + x[2] + 0x242070db;
        c = (c << 17) | (c >> 15);
        c += d;
        b += ((c & d) | (~c & a)) + x[3] + 0xc1bdceee;
        b = (b << 22) | (b >> 10);
        b += c;
        a += ((b & c) | (~b & d)) + x[4] + 0xf57c0faf;
        a = (a << 7) | (a >> 25);
        a += b;
        d += ((a & b) | (~a & c)) + x[5] + 0x4787c62a;
        d = (d << 12) | (d >> 20);
        d += a;
        c += ((d & a) | (~d & b)) + x[6] + 0xa8304613;
        c = (c << 17) | (c >> 15);
        c += d;
        b += ((c & d) | (~c & a)) + x[7] + 0xfd469501;
        b = (b << 22) | (b >> 10);
        b += c;
        a += ((b & c) | (~b & d)) + x[8] + 0x698098d8;
        a = (a << 7) | (a >> 25);
        a += b;
        d += ((a & b) | (~a & c)) + x[9] + 0x8b44f7af;
        d = (d << 12) | (d >> 20);
        d += a;
        c += ((d & a) | (~d & b)) + x[10] + 0xffff5bb1;
        c = (c << 17) | (c >> 15);
        c += d;
        b += ((c & d) | (~c & a)) + x[11] + 0x895cd7be;
        b = (b << 22) | (b >> 10);
        b += c;
        a += ((b & c) | (~b & d)) + x[12] + 0x6b901122;
        a = (a << 7) | (a >> 25);
        a += b;
        d += ((a & b) | (~a & c)) + x[13] + 0xfd987193;
        d = (d << 12) | (d >> 20);
        d += a;
        c += ((d & a) | (~d & b)) + x[14] + 0xa679438e;
        c = (c << 17) | (c >> 15);
        c += d;
        b += ((c & d) | (~c & a)) + x[15] + 0x49b40821;
        b = (b << 22) | (b >> 10);
        b += c;
        // Round 2 uses G = (b AND d) OR (c AND NOT d), with the word index stepping by 5 modulo 16
        // from 1, and rotations 5, 9, 14 and 20.
        a += ((b & d) | (c & ~d)) + x[1] + 0xf61e2562;
        a = (a << 5) | (a >> 27);
        a += b;
        d += ((a & c) | (b & ~c)) + x[6] + 0xc040b340;
        d = (d << 9) | (d >> 23);
        d += a;
        c += ((d & b) | (a & ~b)) + x[11] + 0x265e5a51;
        c = (c << 14) | (c >> 18);
        c += d;
        b += ((c & a) | (d & ~a)) + x[0] + 0xe9b6c7aa;
        b = (b << 20) | (b >> 12);
        b += c;
        a += ((b & d) | (c & ~d)) + x[5] + 0xd62f105d;
        a = (a << 5) | (a >> 27);
        a += b;
        d += ((a & c) | (b & ~c)) + x[10] + 0x02441453;
        d = (d << 9) | (d >> 23);
        d += a;
        c += ((d & b) | (a & ~b)) + x[15] + 0xd8a1e681;
        c = (c << 14) | (c >> 18);
        c += d;
        b += ((c & a) | (d & ~a)) + x[4] + 0xe7d3fbc8;
        b = (b << 20) | (b >> 12);
        b += c;
        a += ((b & d) | (c & ~d)) + x[9] + 0x21e1cde6;
        a = (a << 5) | (a >> 27);
        a += b;
        d += ((a & c) | (b & ~c)) + x[14] + 0xc33707d6;
        d = (d << 9) | (d >> 23);
        d += a;
        c += ((d & b) | (a & ~b)) + x[3] + 0xf4d50d87;
        c = (c << 14) | (c >> 18);
        c += d;
        b += ((c & a) | (d & ~a)) + x[8] + 0x455a14ed;
        b = (b << 20) | (b >> 12);
        b += c;
        a += ((b & d) | (c & ~d)) + x[13] + 0xa9e3e905;
        a = (a << 5) | (a >> 27);
        a += b;
        d += ((a & c) | (b & ~c)) + x[2] + 0xfcefa3f8;
        d = (d << 9) | (d >> 23);
        d += a;
        c += ((d & b) | (a & ~b)) + x[7] + 0x676f02d9;
        c = (c << 14) | (c >> 18);
        c += d;
        b += ((c & a) | (d & ~a)) + x[12] + 0x8d2a4c8a;
        b = (b << 20) | (b >> 12);
        b += c;
        // Round 3 uses H = b XOR c XOR d, with the word index stepping by 3 from 5, and rotations
        // 4, 11, 16 and 23.
        a += (b ^ c ^ d) + x[5] + 0xfffa3942;
        a = (a << 4) | (a >> 28);
        a += b;
        d += (a ^ b ^ c) + x[8] + 0x8771f681;
        d = (d << 11) | (d >> 21);
        d += a;
        c += (d ^ a ^ b) + x[11] + 0x6d9d6122;
        c = (c << 16) | (c >> 16);
        c += d;
        b += (c ^ d ^ a) + x[14] + 0xfde5380c;
        b = (b << 23) | (b >> 9);
        b += c;
        a += (b ^ c ^ d) + x[1] + 0xa4beea44;
        a = (a << 4) | (a >> 28);
        a += b;
        d += (a ^ b ^ c) + x[4] + 0x4bdecfa9;
        d = (d << 11) | (d >> 21);
        d += a;
        c += (d ^ a ^ b) + x[7] + 0xf6bb4b60;
        c = (c << 16) | (c >> 16);
        c += d;
        b += (c ^ d ^ a) + x[10] + 0xbebfbc70;
        b = (b << 23) | (b >> 9);
        b += c;
        a += (b ^ c ^ d) + x[13] + 0x289b7ec6;
        a = (a << 4) | (a >> 28);
        a += b;
        d += (a ^ b ^ c) + x[0] + 0xeaa127fa;
        d = (d << 11) | (d >> 21);
        d += a;
        c += (d ^ a ^ b) + x[3] + 0xd4ef3085;
        c = (c << 16) | (c >> 16);
        c += d;
        b += (c ^ d ^ a) + x[6] + 0x04881d05;
        b = (b << 23) | (b >> 9);
        b += c;
        a += (b ^ c ^ d) + x[9] + 0xd9d4d039;
        a = (a << 4) | (a >> 28);
        a += b;
        d += (a ^ b ^ c) + x[12] + 0xe6db99e5;
        d = (d << 11) | (d >> 21);
        d += a;
        c += (d ^ a ^ b) + x[15] + 0x1fa27cf8;
        c = (c << 16) | (c >> 16);
        c += d;
        b += (c ^ d ^ a) + x[2] + 0xc4ac5665;
        b = (b << 23) | (b >> 9);
        b += c;
        // Round 4 uses I = c XOR (b OR NOT d), with the word index stepping by 7 from 0, and
        // rotations 6, 10, 15 and 21.
        a += (c ^ (b | ~d)) + x[0] + 0xf4292244;
        a = (a << 6) | (a >> 26);
        a += b;
        d += (b ^ (a | ~c)) + x[7] + 0x432aff97;
        d = (d << 10) | (d >> 22);
        d += a;
        c += (a ^ (d | ~b)) + x[14] + 0xab9423a7;
        c = (c << 15) | (c >> 17);
        c += d;
        b += (d ^ (c | ~a)) + x[5] + 0xfc93a039;
        b = (b << 21) | (b >> 11);
        b += c;
        a += (c ^ (b | ~d)) + x[12] + 0x655b59c3;
        a = (a << 6) | (a >> 26);
        a += b;
        d += (b ^ (a | ~c)) + x[3] + 0x8f0ccc92;
        d = (d << 10) | (d >> 22);
        d += a;
        c += (a ^ (d | ~b)) + x[10] + 0xffeff47d;
        c = (c << 15) | (c >> 17);
        c += d;
        b += (d ^ (c | ~a)) + x[1] + 0x85845dd1;
        b = (b << 21) | (b >> 11);
        b += c;
        a += (c ^ (b | ~d)) + x[8] + 0x6fa87e4f;
        a = (a << 6) | (a >> 26);
        a += b;
        d += (b ^ (a | ~c)) + x[15] + 0xfe2ce6e0;
        d = (d << 10) | (d >> 22);
        d += a;
        c += (a ^ (d | ~b)) + x[6] + 0xa3014314;
        c = (c << 15) | (c >> 17);
        c += d;
        b += (d ^ (c | ~a)) + x[13] + 0x4e0811a1;
        b = (b << 21) | (b >> 11);
        b += c;
        a += (c ^ (b | ~d)) + x[4] + 0xf7537e82;
        a = (a << 6) | (a >> 26);
        a += b;
        d += (b ^ (a | ~c)) + x[11] + 0xbd3af235;
        d = (d << 10) | (d >> 22);
        d += a;
        c += (a ^ (d | ~b)) + x[2] + 0x2ad7d2bb;
        c = (c << 15) | (c >> 17);
        c += d;
        b += (d ^ (c | ~a)) + x[9] + 0xeb86d391;
        b = (b << 21) | (b >> 11);
        b += c;
        // Adding the block's result to the previous chaining values is what links consecutive
        // blocks.
        state[0] += a;
        state[1] += b;
        state[2] += c;
        state[3] += d;
    }
    /// <summary>
    /// Writes each word little-endian, low byte first; for example 0x67452301 becomes 01 23 45 67.
    /// </summary>
    private byte[] Encode(uint[] input) {
        int len = input.Length * 4;
        byte[] output = new byte[len];
        uint i = 0;
        for (int j = 0; j < len; i++) {
            output[j++] = (byte)input[i];
            output[j++] = (byte)(input[i] >> 8);
            output[j++] = (byte)(input[i] >> 16);
            output[j++] = (byte)(input[i] >> 24);
        }
        return output;
    }
    /// <summary>
    /// Inverse of Encode; a 64-byte block yields 16 words, and any trailing bytes beyond a multiple
    /// of 4 are ignored.
    /// </summary>
    private uint[] Decode(byte[] input) {
        int len = input.Length / 4;
        uint[] output = new uint[len];
        for (uint i = 0, j = 0; i < len; i++) {
            // C# evaluates operands left to right, so the four j++ reads take consecutive bytes in
            // order; shifts bind tighter than OR.
            output[i] = (uint)(input[j++]  | input[j++] << 8
                    | input[j++] << 16 | input[j++] << 24);
        }
        return output;
    }
}

/// <summary>
/// Feeds every byte to both an MD5 and a SHA-1 instance and returns the 16-byte MD5 digest followed
/// by the 20-byte SHA-1 digest.
/// </summary>
internal sealed class CombinedHasher : System.Security.Cryptography.HashAlgorithm {
    private System.Security.Cryptography.HashAlgorithm md5;
    private System.Security.Cryptography.HashAlgorithm sha1;
    public CombinedHasher() {
        HashSizeValue = 288;
        try {
            Initialize();
        } catch (System.Exception) {
        }
    }
    /// <summary>
    /// Null data is rejected here; otherwise both inner hashers see exactly the same span, keeping
    /// them in step.
    /// </summary>
    protected override void HashCore(byte[] data, int start, int size) {
        if (data == null)
            throw new System.ArgumentNullException("data");
        // The output buffer is the input at the same offset, so TransformBlock's copy leaves data
        // unchanged.
        md5.TransformBlock(data, start, size, data, start);
        sha1.TransformBlock(data, start, size, data, start);
    }
    /// <summary>
    /// Closes both inner hashes with an empty final block, because all data already went through
    /// TransformBlock.
    /// </summary>
    protected override byte[] HashFinal() {
        byte[] data = new byte[0];
        md5.TransformFinalBlock(data, 0, data.Length);
        sha1.TransformFinalBlock(data, 0, data.Length);
        byte[] hash_md5 = CryptoUtil.GetHash(md5);
        byte[] hash_sha = CryptoUtil.GetHash(sha1);

        // Layout is MD5 bytes at offset 0, then SHA-1 bytes directly after, 16+20 = 36 bytes.
        HashValue = new byte[HashSizeValue / 8];
        System.Array.Copy(hash_md5, 0, HashValue, 0, hash_md5.Length);
        System.Array.Copy(hash_sha, 0, HashValue, hash_md5.Length, hash_sha.Length);

        return HashValue;
    }
    /// <summary>
    /// Creates new inner instances rather than resetting the old ones, so each message starts from
    /// fresh hash state.
    /// </summary>
    public override void Initialize() {
        md5 = new Md5Hasher();
        sha1 = System.Security.Cryptography.HashAlgorithm.Create("SHA1");
    }
}

/// <summary>
/// PKCS#12-style derivation: the hash of a 64-byte diversifier and the salt-and-password block is
/// iterated. That input is then modified before producing the next output block. The setters must
/// be called before any Derive method.
/// </summary>
internal sealed class Pkcs12Deriver {
    public void SetHashName(string value) {
        hashName = value;
    }
    public void SetPassword(string value) {
        password = value;
    }
    public void SetSalt(byte[] value) {
        salt = value;
    }
    /// <summary>
    /// A diversifier of all 1 bytes selects key material; IV and MAC use 2 and 3, so the three
    /// outputs differ for the same password and salt.
    /// </summary>
    public byte[] DeriveKey(int iterations, int length) {
        byte[] k = new byte[64];
        for (int i = 0; i < 64; i++)
            k[i] = 1;
        return Derive(iterations, k, length);
    }
    public byte[] DeriveIv(int iterations, int length) {
        byte[] p = new byte[64];
        for (int i = 0; i < 64; i++)
            p[i] = 2;
        return Derive(iterations, p, length);
    }
    public byte[] DeriveMac(int iterations, int length) {
        byte[] w = new byte[64];
        for (int i = 0; i < 64; i++)
            w[i] = 3;
        return Derive(iterations, w, length);
    }
    /// <summary>
    /// Returns length bytes built from ceil(length/hashLength) hash blocks.
    /// </summary>
    private byte[] Derive(int iterations, byte[] diversifier, int length) {
        // hashName must be one HashAlgorithm.Create recognises; otherwise hash is null and the
        // next line throws.
        System.Security.Cryptography.HashAlgorithm hash = System.Security.Cryptography.HashAlgorithm.Create(hashName);

        int hashLength = hash.HashSize / 8;

        byte[] saltBlock = null;
        // Salt is repeated cyclically to the next multiple of 64 bytes; an 8-byte salt becomes 64
        // bytes holding it eight times, and a 70-byte salt becomes 128 bytes.
        if (salt == null || salt.Length == 0) {
            saltBlock = CodecBase.EmptyBytes;
        } else {
            saltBlock = new byte[64 * (int)System.Math.Ceiling(salt.Length / 64.0)];
            for (int j = 0; j < saltBlock.Length; j++) {
                saltBlock[j] = salt[j % salt.Length];
            }
        }

        byte[] passwordBlock = null;
        byte[] passwordBytes = this.GetPasswordBytes();
        if (passwordBytes == null || passwordBytes.Length == 0) {
            passwordBlock = CodecBase.EmptyBytes;
        }
        else {
            // The password bytes, including their two trailing zero bytes, are repeated the same
            // way to fill whole 64-byte units.
            passwordBlock = new byte[64 * (int)System.Math.Ceiling(passwordBytes.Length / 64.0)];
            for (int j = 0; j < passwordBlock.Length; j++) {
                passwordBlock[j] = passwordBytes[j % passwordBytes.Length];
            }
        }

        // input is the salt block followed by the password block, so it is always a whole number
        // of 64-byte units, or empty.
        ByteBuilder builder = new ByteBuilder();
        builder.AppendBytes(saltBlock);
        builder.AppendBytes(passwordBlock);
        byte[] input = builder.ToArray();

        // Example: 24 bytes with MD5 (16-byte digest) needs 2 blocks; with SHA-1 (20 bytes) also
        // 2.
        int blockCount = (int)System.Math.Ceiling(length / (double)hashLength);
        byte[] result = CodecBase.EmptyBytes;
        for (int block = 0; block < blockCount; block++) {
            hash.Initialize();
            // Each block's first hash covers the diversifier then the current input, which the
            // previous block's step below has already altered.
            hash.TransformBlock(diversifier, 0, diversifier.Length, diversifier, 0);
            hash.TransformFinalBlock(input, 0, input.Length);
            byte[] digest = CryptoUtil.GetHash(hash);

            // iterations of 1 or less leaves the single first hash; each extra iteration rehashes
            // the previous digest.
            for (int n = 1; n < iterations; n++) {
                hash.Initialize();
                digest = hash.ComputeHash(digest);
            }

            // The digest is repeated to 64 bytes; a 16-byte MD5 digest appears four times.
            byte[] expanded = new byte[64];
            for (int n = 0; n < expanded.Length; n++) {
                expanded[n] = digest[n % digest.Length];
            }

            // Each 64-byte unit of input, read as a big-endian number, gets expanded + 1 added.
            // The carry runs from byte 63 down and is dropped past byte 0. Example: last byte
            // 0xFF, expanded 0x01, plus 1 gives 0x101, storing 0x01 and carrying 1.
            for (int n = 0; n < input.Length / 64; n++) {
                int up = 1;
                for (int m = 63; m >= 0; m--) {
                    up += (input[n * 64 + m] & 0xFF) + (expanded[m] & 0xFF);
                    input[n * 64 + m] = (byte)up;
                    up >>= 8;
                }
            }

            // The new digest is appended after the bytes obtained from ByteSegments.kt(result).
            byte[] t = ByteSegments.kt(result);
            result = new byte[t.Length + digest.Length];
            System.Array.Copy(t, 0, result, 0, t.Length);
            System.Array.Copy(digest, 0, result, t.Length, digest.Length);
        }

        // The accumulated bytes are loaded into a ByteBuilder and Slice(0, length) of them is
        // returned.
        builder = new ByteBuilder();
        builder.AppendBytes(result);
        return builder.Slice(0, length);
    }
    /// <summary>
    /// password must not be null. A non-empty password is encoded UTF-16 big-endian; "ab" becomes
    /// 00 61 00 62 followed by 00 00.
    /// </summary>
    private byte[] GetPasswordBytes() {
        if (password.Length == 0) {
            return CodecBase.EmptyBytes;
        }
        else {
            // Sized for one more character than the text, so the last two bytes stay zero as a
            // terminator.
            byte[] bytes = new byte[(password.Length + 1) * 2];
            System.Text.Encoding.BigEndianUnicode.GetBytes(password, 0, password.Length, bytes, 0);
            return bytes;
        }
    }
    /// <summary>
    /// Defaults: MD5, empty password, and empty salt, which gives an empty input block.
    /// </summary>
    private string hashName = "MD5";
    private string password = "";
    private byte[] salt = new byte[0];
    public Pkcs12Deriver() {
    }
}

/// <summary>
/// Chained-hash derivation: each round hashes the previous digest, the password bytes and the salt,
/// re-hashing iterations-1 more times. The digests are concatenated until the requested length is
/// filled. hashName is fixed at MD5 here because nothing sets it.
/// </summary>
internal sealed class Pkcs12ByteDeriver {
    private static byte[] empty = new byte[0];
    public void SetPassword(string value) {
        this.password = value;
    }
    public void SetSalt(byte[] value) {
        salt = value;
    }
    /// <summary>
    /// Derives key.Length + iv.Length bytes in one stream; the key takes the first bytes and the IV
    /// the next. With a 16-byte key and 8-byte IV, the key is x[0..16) and the IV is x[16..24). A
    /// null key or IV is skipped and contributes nothing.
    /// </summary>
    public void GetBytes(int iterations, byte[] key, byte[] iv, bool previousAfterPassword) {
        int a = 0;
        if (key != null) a += key.Length;
        if (iv != null) a += iv.Length;
        byte[] x = Pkcs12ByteDeriver.DeriveBytes(iterations, hashName, this.password, salt, a, previousAfterPassword);
        int i = 0;

        if (key != null) {
            System.Array.Copy(x, i, key, 0, key.Length);
            i += key.Length;
        }

        if (iv != null) {
            System.Array.Copy(x, i, iv, 0, iv.Length);
            i += iv.Length;
        }
    }
    /// <summary>
    /// Fills length bytes. Each round starts fresh, feeds the previous round's digest and the
    /// password bytes in the order the flag chooses, then the salt, and copies up to one whole
    /// digest into the output. A length of 0 returns an empty array. A null salt counts as empty.
    /// </summary>
    public static byte[] DeriveBytes(int iterations, string hashName, string password, byte[] salt, int length, bool previousAfterPassword) {
        System.Security.Cryptography.HashAlgorithm algorithm = System.Security.Cryptography.HashAlgorithm.Create(hashName);
        byte[] passwordBytes = empty;
        if (password != null && password.Length > 0) passwordBytes = ByteSegments.GetBytes(password);
        if (salt == null) salt = empty;

        byte[] b = new byte[length];
        // Empty at first, so round one hashes only password and salt in either order.
        byte[] hash = empty;
        int i = 0;
        for (int b_index = 0; b_index < length; ) {
            algorithm.Initialize();
            // previousAfterPassword false puts the previous digest before the password; true puts
            // it after. Callers must match the order used when the data was produced.
            if (!previousAfterPassword)
                algorithm.TransformBlock(hash, 0, hash.Length, hash, 0);
            algorithm.TransformBlock(passwordBytes, 0, passwordBytes.Length, passwordBytes, 0);
            if (previousAfterPassword)
                algorithm.TransformBlock(hash, 0, hash.Length, hash, 0);
            algorithm.TransformFinalBlock(salt, 0, salt.Length);
            hash = CryptoUtil.GetHash(algorithm);

            for (int x = 1; x < iterations; x++) {
                algorithm.Initialize();
                hash = algorithm.ComputeHash(hash);
            }

            // Example with MD5 and length 24: round one supplies bytes 0 to 15, and round two
            // supplies its first 8 bytes as 16 to 23. i is reset so each round copies from the
            // start of its digest.
            while (b_index < length && i < hash.Length)
                b[b_index++] = hash[i++];

            i = 0;
        }

        return b;
    }
    private string hashName = "MD5";
    private string password = "";
    private byte[] salt = new byte[0];
    public Pkcs12ByteDeriver() {
    }
}

/// <summary>
/// Symmetric algorithm with a 64-bit block whose transforms run Rc2Algorithm block operations; it
/// defaults to CBC without padding, so callers must supply whole 8-byte blocks.
/// </summary>
internal class Rc2Cipher : DesBase {
    public Rc2Cipher() {
        // Keys from 8 to 128 bits in 8-bit steps; the default key size below is 64 bits.
        LegalKeySizesValue = new System.Security.Cryptography.KeySizes[1] { new System.Security.Cryptography.KeySizes(8, 128, 8) };
        LegalBlockSizesValue = new System.Security.Cryptography.KeySizes[1] { new System.Security.Cryptography.KeySizes(64, 64, 0) };
        BlockSizeValue = 64;
        FeedbackSizeValue = 64;
        KeySizeValue = 64;
        ModeValue = System.Security.Cryptography.CipherMode.CBC;
        PaddingValue = System.Security.Cryptography.PaddingMode.None;
    }
    /// <summary>
    /// Draws KeySizeValue/8 random bytes, 8 by default, and passes them to SetKey.
    /// </summary>
    public override void GenerateKey() {
        this.SetKey(CryptoUtil.GenerateRandomBytes(KeySizeValue / 8));
    }
    /// <summary>
    /// Draws FeedbackSizeValue/8 random bytes, 8 here, matching the block size, and passes them to
    /// w.
    /// </summary>
    public override void GenerateIV() {
        this.w(CryptoUtil.GenerateRandomBytes(FeedbackSizeValue / 8));
    }
    /// <summary>
    /// The current ModeValue and PaddingValue are passed along, so mode or padding changes made
    /// before this call apply to the new transform.
    /// </summary>
    public override System.Security.Cryptography.ICryptoTransform CreateDecryptor(byte[] key, byte[] iv) {
        return new CipherDecryptor(key, iv, ModeValue, PaddingValue);
    }
    public override System.Security.Cryptography.ICryptoTransform CreateEncryptor(byte[] key, byte[] iv) {
        return new CipherEncryptor(key, iv, ModeValue, PaddingValue);
    }
}

/// <summary>
/// Encrypting transform with an 8-byte block; the base class runs the chaining mode and calls
/// ProcessBlock for each block.
/// </summary>
internal sealed class CipherEncryptor : EncryptingTransform {
    private int[] keySchedule;
    internal CipherEncryptor(byte[] key, byte[] iv, System.Security.Cryptography.CipherMode mode, System.Security.Cryptography.PaddingMode padding) : base(iv, 8, 8, mode, padding) {
        // The key schedule is computed once here and reused for every block this transform
        // processes.
        keySchedule = Rc2Algorithm.O(key);
        ReusableFlag = true;
        MultiBlockFlag = true;
    }
    protected override void ProcessBlock() {
        Rc2Algorithm.f(Register, keySchedule);
    }
}

/// <summary>
/// Decrypting transform with an 8-byte block; it computes the same schedule from the key whatever
/// the mode.
/// </summary>
internal sealed class CipherDecryptor : DecryptingTransform {
    private int[] keySchedule;
    internal CipherDecryptor(byte[] key, byte[] iv, System.Security.Cryptography.CipherMode mode, System.Security.Cryptography.PaddingMode padding) : base(iv, 8, 8, mode, padding) {
        if (Mode == System.Security.Cryptography.CipherMode.CFB || Mode == System.Security.Cryptography.CipherMode.OFB) {
            this.keySchedule = Rc2Algorithm.O(key);
        }
        else {
            this.keySchedule = Rc2Algorithm.O(key);
        }
        ReusableFlag = true;
        MultiBlockFlag = true;
    }
    /// <summary>
    /// In CFB and OFB, decryption applies the cipher's forward operation to the feedback, so f is
    /// used, as in the encryptor; every other mode uses u.
    /// </summary>
    protected override void ProcessBlock() {
        if (Mode == System.Security.Cryptography.CipherMode.CFB || Mode == System.Security.Cryptography.CipherMode.OFB) {
            Rc2Algorithm.f(Register, keySchedule);
        }
        else {
            Rc2Algorithm.u(Register, keySchedule);
        }
    }
}

}
