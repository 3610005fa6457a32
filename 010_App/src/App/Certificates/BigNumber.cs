using System;
using System.Numerics;
using System.Text;

namespace App.Certificates {

/// <summary>
/// Immutable big integer with the rules of Java's BigInteger, kept over System.Numerics.BigInteger.
/// Byte arrays are big-endian two's complement, as the SSH mpint and ASN.1 INTEGER encodings need,
/// while the framework type works little-endian; results of mod, modInverse and modPow are never
/// negative.
/// </summary>
internal sealed class BigNumber {
    /// <summary>
    /// The constant one (Java BigInteger.ONE), used for p-1 and q-1 in the RSA CRT values.
    /// </summary>
    public static readonly BigNumber iw = new BigNumber(BigInteger.One);
    private readonly BigInteger value;
    private BigNumber(BigInteger value) {
        this.value = value;
    }
    /// <summary>
    /// Reads big-endian two's complement bytes, so a first byte of 0x80 or more gives a negative
    /// value; for example, {0xFF} is -1 and {0x00, 0xFF} is 255. An empty array throws, as in Java.
    /// </summary>
    public BigNumber(byte[] bytes) {
        if (bytes.Length == 0)
            throw new FormatException("Zero length BigInteger");
        value = new BigInteger(Reverse(bytes, 0));
    }
    /// <summary>
    /// Reads an unsigned big-endian magnitude and applies signum (-1, 0 or 1); signum 0 with a
    /// nonzero magnitude throws, as in Java.
    /// </summary>
    public BigNumber(int signum, byte[] magnitude) {
        if (signum < -1 || signum > 1)
            throw new FormatException("Invalid signum value");
        // One extra zero byte on the high side keeps the framework from reading the top bit as a
        // sign.
        BigInteger number = new BigInteger(Reverse(magnitude, 1));
        if (signum == 0 && !number.IsZero)
            throw new FormatException("signum-magnitude mismatch");
        value = signum < 0 ? -number : number;
    }
    /// <summary>
    /// Parses digits in the given radix (2 to 36, either case), with an optional leading '-' or '+';
    /// for example, ("ff", 16) is 255. An empty string or a foreign character throws.
    /// </summary>
    public BigNumber(string text, int radix) {
        if (radix < 2 || radix > 36)
            throw new FormatException("Radix out of range");
        int index = 0;
        bool negative = false;
        if (text.Length > 0 && (text[0] == '-' || text[0] == '+')) {
            negative = text[0] == '-';
            index = 1;
        }
        if (index >= text.Length)
            throw new FormatException("Zero length BigInteger");
        BigInteger number = BigInteger.Zero;
        for (; index < text.Length; index++) {
            int digit = DigitValue(text[index]);
            if (digit < 0 || digit >= radix)
                throw new FormatException("Illegal digit \"" + text[index] + "\" in \"" + text + "\".");
            number = number * radix + digit;
        }
        value = negative ? -number : number;
    }
    private static int DigitValue(char c) {
        if (c >= '0' && c <= '9')
            return c - '0';
        if (c >= 'a' && c <= 'z')
            return c - 'a' + 10;
        if (c >= 'A' && c <= 'Z')
            return c - 'A' + 10;
        return -1;
    }
    /// <summary>
    /// Copies the bytes in reverse order into a new array that has extra zero bytes at its end.
    /// </summary>
    private static byte[] Reverse(byte[] bytes, int extra) {
        byte[] result = new byte[bytes.Length + extra];
        for (int i = 0; i < bytes.Length; i++)
            result[i] = bytes[bytes.Length - 1 - i];
        return result;
    }
    /// <summary>
    /// Reads unsigned big-endian bytes into the framework type, for the RSA and DSA providers.
    /// </summary>
    internal static BigInteger FromUnsigned(byte[] bytes) {
        return new BigInteger(Reverse(bytes, 1));
    }
    /// <summary>
    /// Writes a non-negative framework value as unsigned big-endian bytes, left-padded to length;
    /// length 0 gives the shortest form.
    /// </summary>
    internal static byte[] ToUnsigned(BigInteger number, int length) {
        byte[] little = number.ToByteArray();
        int used = little.Length;
        while (used > 1 && little[used - 1] == 0)
            used--;
        if (length == 0)
            length = used;
        byte[] result = new byte[length];
        for (int i = 0; i < length && i < used; i++)
            result[length - 1 - i] = little[i];
        return result;
    }
    /// <summary>
    /// Java's toByteArray: the shortest big-endian two's complement form, so a positive value whose
    /// top bit is set gets a leading 0x00 (128 gives {0x00, 0x80}) and zero gives {0x00}.
    /// </summary>
    public byte[] ToByteArray() {
        byte[] little = value.ToByteArray();
        return Reverse(little, 0);
    }
    /// <summary>
    /// Same as ToByteArray.
    /// </summary>
    public byte[] V() {
        return ToByteArray();
    }
    /// <summary>
    /// this^exponent mod modulus, in the range 0 to modulus-1. A negative exponent raises the
    /// modular inverse instead, as Java does, so Diffie-Hellman with a private value read from
    /// random bytes (which may be negative) still agrees on both sides. The modulus must be
    /// positive.
    /// </summary>
    public BigNumber ModPow(BigNumber exponent, BigNumber modulus) {
        CheckModulus(modulus);
        BigInteger number = value;
        BigInteger power = exponent.value;
        if (power.Sign < 0) {
            number = e(modulus).value;
            power = -power;
        }
        return new BigNumber(Mod(BigInteger.ModPow(number, power, modulus.value), modulus.value));
    }
    /// <summary>
    /// Same as ModPow.
    /// </summary>
    public BigNumber I(BigNumber exponent, BigNumber modulus) {
        return ModPow(exponent, modulus);
    }
    /// <summary>
    /// Subtraction: this - other.
    /// </summary>
    public BigNumber A(BigNumber other) {
        return new BigNumber(value - other.value);
    }
    /// <summary>
    /// Java's mod: the remainder taken into 0 to modulus-1, so -1 mod 5 is 4. The modulus must be
    /// positive.
    /// </summary>
    public BigNumber B(BigNumber modulus) {
        CheckModulus(modulus);
        return new BigNumber(Mod(value, modulus.value));
    }
    /// <summary>
    /// Java's modInverse: the x in 0 to modulus-1 with this * x = 1 mod modulus, by the extended
    /// Euclidean algorithm; for example, 3 mod 7 gives 5. Throws when no inverse exists.
    /// </summary>
    public BigNumber e(BigNumber modulus) {
        CheckModulus(modulus);
        BigInteger a = Mod(value, modulus.value);
        BigInteger b = modulus.value;
        BigInteger x0 = BigInteger.One;
        BigInteger x1 = BigInteger.Zero;
        while (!b.IsZero) {
            BigInteger quotient = BigInteger.Divide(a, b);
            BigInteger next = a - quotient * b;
            a = b;
            b = next;
            next = x0 - quotient * x1;
            x0 = x1;
            x1 = next;
        }
        if (!a.IsOne)
            throw new ArithmeticException("BigInteger not invertible.");
        return new BigNumber(Mod(x0, modulus.value));
    }
    private static void CheckModulus(BigNumber modulus) {
        if (modulus.value.Sign <= 0)
            throw new ArithmeticException("BigInteger: modulus not positive");
    }
    private static BigInteger Mod(BigInteger number, BigInteger modulus) {
        BigInteger remainder = BigInteger.Remainder(number, modulus);
        return remainder.Sign < 0 ? remainder + modulus : remainder;
    }
    /// <summary>
    /// Java's bitLength: the bits of the shortest two's complement form without the sign bit, so
    /// 255 gives 8, 256 gives 9, 0 and -1 give 0, and -129 gives 8.
    /// </summary>
    public int GetBitLength() {
        BigInteger number = value.Sign < 0 ? -value - 1 : value;
        byte[] little = number.ToByteArray();
        int top = little.Length - 1;
        while (top >= 0 && little[top] == 0)
            top--;
        if (top < 0)
            return 0;
        int bits = top * 8;
        for (int b = little[top]; b != 0; b >>= 1)
            bits++;
        return bits;
    }
    /// <summary>
    /// Same as GetBitLength.
    /// </summary>
    public int d() {
        return GetBitLength();
    }
    /// <summary>
    /// Java's intValue: the low 32 bits of the two's complement form.
    /// </summary>
    public int y() {
        return unchecked((int)(uint)(value & uint.MaxValue));
    }
    /// <summary>
    /// Java's toString(radix): lower-case digits, a leading '-' for negatives and no leading zeros;
    /// a radix outside 2 to 36 falls back to 10.
    /// </summary>
    public string ToRadixString(int radix) {
        if (radix < 2 || radix > 36)
            radix = 10;
        if (value.IsZero)
            return "0";
        BigInteger number = BigInteger.Abs(value);
        StringBuilder digits = new StringBuilder();
        while (!number.IsZero) {
            BigInteger remainder;
            number = BigInteger.DivRem(number, radix, out remainder);
            digits.Insert(0, "0123456789abcdefghijklmnopqrstuvwxyz"[(int)remainder]);
        }
        if (value.Sign < 0)
            digits.Insert(0, '-');
        return digits.ToString();
    }
    public override bool Equals(object other) {
        return other is BigNumber && ((BigNumber)other).value == value;
    }
    public override int GetHashCode() {
        return value.GetHashCode();
    }
}

}
