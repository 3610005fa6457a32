/*
 * Static string and byte helpers of the engine: text to bytes and back under a charset, splitting
 * and joining lists, byte ranges, big- and little-endian integers, hex and base64, and PEM armour.
 * Text without a named charset uses the platform default that kl() gives; "ASCII text" maps each
 * char to one byte and back, so binary data survives the round trip.
 */
using System;
using System.Collections;
using System.Text;

namespace App.Certificates {
  internal sealed class ByteSegments {
    public static string Utf8Charset = "UTF-8";
    public static string AsciiCharset = "US-ASCII";

    private static readonly char[] HexDigits = "0123456789abcdef".ToCharArray();
    private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

    /// <summary>The platform default charset, used wherever no charset is named.</summary>
    public static Encoding kl() {
      return Encoding.Default;
    }

    private static Encoding ForName(string encoding) {
      if (encoding == null || encoding.Length == 0) return kl();
      return Encoding.GetEncoding(encoding);
    }

    public static byte[] GetBytes(string text) {
      return kl().GetBytes(text);
    }

    public static byte[] GetBytes(string text, string encoding) {
      return ForName(encoding).GetBytes(text);
    }

    public static string GetString(byte[] data) {
      return kl().GetString(data);
    }

    public static string GetString(byte[] data, int offset, int count) {
      return kl().GetString(data, offset, count);
    }

    public static string GetString(byte[] data, string encoding) {
      return ForName(encoding).GetString(data);
    }

    public static string O(byte[] data, int offset, int count, string encoding) {
      return ForName(encoding).GetString(data, offset, count);
    }

    /// <summary>One byte per char: chars above 255 keep only their low byte.</summary>
    public static byte[] FromAsciiText(string text) {
      byte[] bytes = new byte[text.Length];
      for (int i = 0; i < text.Length; i++) bytes[i] = (byte)text[i];
      return bytes;
    }

    public static string ToAsciiText(byte[] data) {
      return y(data, 0, data.Length);
    }

    public static string y(byte[] data, int offset, int count) {
      return Latin1.GetString(data, offset, count);
    }

    public static byte[] kz(string text) {
      return Encoding.UTF8.GetBytes(text);
    }

    /// <summary>The chars of the text followed by a terminating '\0', as native calls take them.</summary>
    public static char[] pp(string text) {
      return (text + "\0").ToCharArray();
    }

    public static bool EqualsIgnoreCase(string first, string second) {
      if (first == null || second == null) return first == second;
      return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
    }

    public static bool StringEquals(string first, string second) {
      if (first == null || second == null) return first == second;
      return first.Equals(second);
    }

    public static bool ContainsString(string[] list, string value) {
      if (list == null) return false;
      for (int i = 0; i < list.Length; i++)
        if (StringEquals(list[i], value)) return true;
      return false;
    }

    public static string[] Split(string text, string separator) {
      return I(text, separator, false, true);
    }

    /// <summary>With trim set, each piece loses its surrounding white space. Empty pieces are kept.</summary>
    public static string[] Split(string text, string separator, bool trim) {
      return I(text, separator, trim, true);
    }

    /// <summary>
    /// Splits at each occurrence of the separator. Null or empty text gives no pieces; with
    /// keepEmpty false, pieces that are empty (after trimming) are dropped, so "a\r\n\r\nb\r\n"
    /// split at CRLF gives "a" and "b".
    /// </summary>
    public static string[] I(string text, string separator, bool trim, bool keepEmpty) {
      if (text == null || text.Length == 0) return new string[0];
      string[] pieces = text.Split(new string[] { separator }, StringSplitOptions.None);
      ArrayList result = new ArrayList();
      foreach (string piece in pieces) {
        string value = trim ? piece.Trim() : piece;
        if (keepEmpty || value.Length > 0) result.Add(value);
      }
      return (string[])result.ToArray(typeof(string));
    }

    public static string Join(string separator, string[] parts) {
      return JoinRange(separator, parts, 0, parts.Length);
    }

    public static string Join(string[] parts, string separator) {
      return JoinRange(separator, parts, 0, parts.Length);
    }

    /// <summary>Joins count parts from start on; "hmac","sha1" joined by "" give "hmacsha1".</summary>
    public static string JoinRange(string separator, string[] parts, int start, int count) {
      StringBuilder text = new StringBuilder();
      for (int i = start; i < start + count && i < parts.Length; i++) {
        if (i > start) text.Append(separator);
        text.Append(parts[i]);
      }
      return text.ToString();
    }

    public static byte[] CopyRange(byte[] data, int offset, int count) {
      byte[] copy = new byte[count];
      Array.Copy(data, offset, copy, 0, count);
      return copy;
    }

    /// <summary>A copy of the array; null stays null.</summary>
    public static byte[] kt(byte[] data) {
      if (data == null) return null;
      return (byte[])data.Clone();
    }

    /// <summary>True when both arrays hold the same bytes, or both are null.</summary>
    public static bool e(byte[] first, byte[] second) {
      if (first == null || second == null) return first == second;
      if (first.Length != second.Length) return false;
      for (int i = 0; i < first.Length; i++)
        if (first[i] != second[i]) return false;
      return true;
    }

    /// <summary>The text from begin up to, not including, end (Java substring).</summary>
    public static string Substring(string text, int begin, int end) {
      return text.Substring(begin, end - begin);
    }

    public static string SubstringFrom(string text, int begin) {
      return text.Substring(begin);
    }

    public static char Jk(TextBuilder text, int index) {
      return text.GetCharAt(index);
    }

    public static string Jp(TextBuilder text, int begin) {
      return text.Substring(begin, text.GetLength() - begin);
    }

    public static string X(TextBuilder text, int begin, int end) {
      return text.Substring(begin, end - begin);
    }

    /// <summary>Reads length bytes as an unsigned big-endian number.</summary>
    public static long ReadUInt(byte[] data, int offset, int length) {
      long value = 0;
      for (int i = 0; i < length; i++) value = (value << 8) | data[offset + i];
      return value;
    }

    public static void WriteUInt(long value, byte[] data, int offset, int length) {
      for (int i = length - 1; i >= 0; i--) {
        data[offset + i] = (byte)value;
        value >>= 8;
      }
    }

    public static int t(byte[] data, int offset, int length) {
      return (int)ReadUInt(data, offset, length);
    }

    public static int ReadInt32(byte[] data, int offset) {
      return (int)ReadUInt(data, offset, 4);
    }

    public static byte[] Int32ToBytes(int value) {
      return V(value, 4);
    }

    /// <summary>The low length bytes of the value, big-endian.</summary>
    public static byte[] V(int value, int length) {
      byte[] data = new byte[length];
      WriteUInt(value, data, 0, length);
      return data;
    }

    public static byte[] pf(long value) {
      byte[] data = new byte[8];
      WriteUInt(value, data, 0, 8);
      return data;
    }

    public static void n(long value, byte[] data, int offset, int length) {
      for (int i = 0; i < length; i++) {
        data[offset + i] = (byte)value;
        value >>= 8;
      }
    }

    /// <summary>Reads length bytes as an unsigned little-endian number.</summary>
    public static long e(byte[] data, int offset, int length) {
      long value = 0;
      for (int i = length - 1; i >= 0; i--) value = (value << 8) | data[offset + i];
      return value;
    }

    /// <summary>The smallest multiple of block that is not below value.</summary>
    public static int RoundUp(int value, int block) {
      return (value + block - 1) / block * block;
    }

    /// <summary>The low byteCount bytes of the value as hex, two digits a byte: (16, 4) gives "00000010".</summary>
    public static string ToHex(long value, int byteCount, bool upperCase) {
      StringBuilder text = new StringBuilder();
      for (int i = byteCount - 1; i >= 0; i--) {
        int b = (int)(value >> (i * 8)) & 255;
        text.Append(HexDigits[b >> 4]).Append(HexDigits[b & 15]);
      }
      return upperCase ? text.ToString().ToUpperInvariant() : text.ToString();
    }

    /// <summary>The value in hex, padded with zeros to at least width digits.</summary>
    public static string JJ(int value, int width) {
      return value.ToString("x" + width);
    }

    public static long ParseLong(string text, int radix) {
      return Convert.ToInt64(text.Trim(), radix);
    }

    /// <summary>A host name or address as given, trimmed; null gives "".</summary>
    public static string kI(string host) {
      return host == null ? "" : host.Trim();
    }

    /// <summary>A registry store name as given, trimmed; null gives "".</summary>
    public static string kc(string name) {
      return name == null ? "" : name.Trim();
    }

    /// <summary>
    /// Encodes by kind: 1 base64, 6 the MD5 digest, 8 lower-case hex. Any other kind throws error
    /// 202.
    /// </summary>
    public static byte[] Encode(int kind, byte[] data) {
      return Encode(kind, data, 0, data.Length);
    }

    public static byte[] Encode(int kind, byte[] data, int offset, int count) {
      switch (kind) {
        case 1:
          return FromAsciiText(Convert.ToBase64String(data, offset, count));
        case 6:
          using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
            return md5.ComputeHash(data, offset, count);
        case 8: {
          byte[] hex = new byte[count * 2];
          for (int i = 0; i < count; i++) {
            hex[2 * i] = (byte)HexDigits[data[offset + i] >> 4];
            hex[2 * i + 1] = (byte)HexDigits[data[offset + i] & 15];
          }
          return hex;
        }
      }
      throw new EngineException(202, "Unsupported encoding: " + kind + ".");
    }

    /// <summary>
    /// Reverses Encode: 1 base64 (white space is skipped), 8 hex in either case. A digest cannot be
    /// reversed, so 6 and any other kind throw error 202.
    /// </summary>
    public static byte[] Decode(int kind, byte[] data) {
      switch (kind) {
        case 1:
          return Convert.FromBase64String(ToAsciiText(data));
        case 8: {
          byte[] value = new byte[data.Length / 2];
          for (int i = 0; i < value.Length; i++)
            value[i] = (byte)Convert.ToInt32(Latin1.GetString(data, 2 * i, 2), 16);
          return value;
        }
      }
      throw new EngineException(202, "Unsupported encoding: " + kind + ".");
    }

    /// <summary>Encode by kind applied to text, giving text.</summary>
    public static string d(int kind, string text) {
      return ToAsciiText(Encode(kind, GetBytes(text)));
    }

    /// <summary>
    /// True when the data is binary rather than base64 text: some byte is neither a base64 digit,
    /// '=' nor white space.
    /// </summary>
    public static bool kB(byte[] data) {
      for (int i = 0; i < data.Length; i++) {
        char c = (char)data[i];
        bool base64 = (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9')
          || c == '+' || c == '/' || c == '=' || c == ' ' || c == '\t' || c == '\r' || c == '\n';
        if (!base64) return true;
      }
      return false;
    }

    /// <summary>Base64 in lines of 76 characters separated by CRLF.</summary>
    public static byte[] kd(byte[] data) {
      return FromAsciiText(Convert.ToBase64String(data, Base64FormattingOptions.InsertLineBreaks));
    }

    /// <summary>PEM armour: "-----BEGIN label-----", base64 lines of 64, "-----END label-----".</summary>
    public static byte[] B(byte[] data, string label) {
      return EncodePem(data, label, 5);
    }

    public static byte[] EncodePem(byte[] data, string label, int dashes) {
      return EncodePem(data, label, dashes, 64, "");
    }

    /// <summary>
    /// Armours the data between BEGIN and END lines made of the given number of dashes. Five
    /// dashes give the PEM form; any other number gives the RFC 4716 form with spaces inside
    /// ("---- BEGIN SSH2 PUBLIC KEY ----") and a quoted Comment header when a comment is given.
    /// </summary>
    public static byte[] EncodePem(byte[] data, string label, int dashes, int lineLength, string comment) {
      string fence = new string('-', dashes);
      string space = dashes == 5 ? "" : " ";
      StringBuilder text = new StringBuilder();
      text.Append(fence).Append(space).Append("BEGIN ").Append(label).Append(space).Append(fence).Append("\r\n");
      if (comment != null && comment.Length > 0)
        text.Append("Comment: \"").Append(comment).Append("\"\r\n");
      string body = Convert.ToBase64String(data);
      for (int i = 0; i < body.Length; i += lineLength)
        text.Append(body, i, Math.Min(lineLength, body.Length - i)).Append("\r\n");
      text.Append(fence).Append(space).Append("END ").Append(label).Append(space).Append(fence).Append("\r\n");
      return FromAsciiText(text.ToString());
    }

    /// <summary>
    /// Removes PEM armour with the given label and decodes the base64 inside. Data without that
    /// armour is decoded when it is base64 text and returned as is when it is binary.
    /// </summary>
    public static byte[] c(byte[] data, string label) {
      string text = ToAsciiText(data);
      string begin = "-----BEGIN " + label + "-----";
      string end = "-----END " + label + "-----";
      int start = text.IndexOf(begin);
      if (start >= 0) {
        start += begin.Length;
        int stop = text.IndexOf(end, start);
        if (stop < 0) stop = text.Length;
        return Convert.FromBase64String(text.Substring(start, stop - start));
      }
      if (!kB(data)) return Decode(1, data);
      return data;
    }
  }
}
