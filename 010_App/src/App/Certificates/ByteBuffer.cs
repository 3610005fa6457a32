/*
 * Holds a byte array with one Position cursor that both the append methods and the read methods
 * advance, while Length marks where valid data ends. Write methods grow Data through
 * EnsureCapacity, copy or encode at Position, then advance Position and Length. Read methods first
 * check the bytes left through EnsureAvailable, then advance only Position. Integers go through
 * the Codec chosen by the virtual CreateCodec, which is big-endian here. Length-prefixed fields
 * use a 4-byte count written by WriteInt32 and read by ReadInt32.
 */
namespace App.Certificates {
using System;

internal class ByteBuffer {
    protected internal byte[] Data = CodecBase.EmptyBytes;
    protected internal int Length = 0;
    protected internal ByteConverter Codec = null;
    /// <summary>
    /// Shared by writes and reads, so interleaving them moves the same cursor.
    /// </summary>
    protected internal int Position = 0;

    internal ByteBuffer() {
        // CreateCodec is virtual and runs here, so a subclass override sets the byte order before
        // Load runs.
        Codec = this.CreateCodec();
    }

    internal ByteBuffer(byte[] data, int offset, int count) : this() {
        Load(data, offset, count);
    }

    internal ByteBuffer(byte[] data) : this(data, 0, data.Length) {
    }

    protected internal virtual ByteConverter CreateCodec() {
        return new BigEndianConverter();
    }

    public void SetData(byte[] data) {
        Data = data;
        Length = data.Length;
    }

    /// <summary>
    /// When the whole array is given, it is stored itself, so later PutInt16At or PutInt32At calls
    /// change the caller's array too.
    /// </summary>
    public void Load(byte[] data, int offset, int count) {
        if (offset == 0 && count == data.Length)
            this.SetData(data);
        else
            this.SetData(ByteSegments.CopyRange(data, offset, count));
    }

    public byte ByteAt(int index) {
        return Data[index];
    }

    /// <summary>
    /// Writes at an absolute index without growing Data or moving Position or Length.
    /// </summary>
    public void PutInt16At(int index, long value) {
        Codec.Write(value, Data, index, 2);
    }

    public void PutInt32At(int index, long value) {
        Codec.Write(value, Data, index, 4);
    }

    public int ReadInt32At(int index) {
        return (int)Codec.Read(Data, index, 4);
    }

    public byte[] Extract(int offset, int count) {
        return ByteSegments.CopyRange(Data, offset, count);
    }

    public virtual int GetLength() {
        return Length;
    }

    /// <summary>
    /// Count is clamped twice: with Length 10, sourceIndex 6, count 8, target length 5 and
    /// targetIndex 2, it becomes min(4, 8) = 4, then min(3, 4) = 3.
    /// </summary>
    public virtual void CopyTo(int sourceIndex, int count, byte[] target, int targetIndex) {
        count = Math.Min(Length - sourceIndex, count);
        count = Math.Min(target.Length - targetIndex, count);
        ArrayHelper.Copy(Data, sourceIndex, target, targetIndex, count);
    }

    public int GetPosition() {
        return Position;
    }

    public int GetRemaining() {
        return this.GetLength() - this.GetPosition();
    }

    /// <summary>
    /// When Length fills Data, the backing array itself is returned, so the caller shares storage
    /// with this buffer.
    /// </summary>
    public virtual byte[] ToArray() {
        if (this.Length == Data.Length)
            return Data;
        else
            return ByteSegments.CopyRange(Data, 0, this.Length);
    }

    public byte[] GetBuffer() {
        return Data;
    }

    public byte[] SliceFrom(int offset) {
        return ByteSegments.CopyRange(this.Data, offset, this.Length - offset);
    }

    /// <summary>
    /// Grows to exactly Position + count: with Data length 8, Position 6 and count 4, missing is 2,
    /// so a 10-byte array gets the first 6 bytes.
    /// </summary>
    protected internal void EnsureCapacity(int count) {
        int missing = this.Position + count - this.Data.Length;

        if (missing > 0) {
            byte[] grown = new byte[this.Data.Length + missing];
            ArrayHelper.Copy(Data, 0, grown, 0, this.Position);
            Data = grown;
        }
    }

    public void WriteArray(byte[] data) {
        this.Write(data, 0, data.Length);
    }

    public void Write(byte[] data, int offset, int count) {
        this.EnsureCapacity(count);
        ArrayHelper.Copy(data, offset, this.Data, this.Position, count);
        this.Position += count;
        this.Length += count;
    }

    /// <summary>
    /// Only bytes before the first zero byte are written, and a zero terminator is appended when
    /// the encoded text has none.
    /// </summary>
    public void WriteCString(string text) {
        byte[] bytes = ByteSegments.GetBytes(text);
        int end = 0;
        while (end < bytes.Length && bytes[end] != 0)
            end++;
        this.Write(bytes, 0, end);
        if (end == bytes.Length)
            this.WriteByte(0);
    }

    public void WriteBool(bool value) {
        this.AppendByte((byte)(value ? 1 : 0));
    }

    public void WriteByte(int value) {
        this.AppendByte((byte)value);
    }

    public void AppendByte(byte value) {
        this.EnsureCapacity(1);
        this.Data[this.Position++] = value;
        this.Length++;
    }

    public void WriteInt16(int value) {
        this.WriteInteger(value, 2);
    }

    public void WriteInt32(int value) {
        this.WriteInteger(value, 4);
    }

    public void WriteInt64(long value) {
        this.WriteInteger(value, 8);
    }

    /// <summary>
    /// Encodes size bytes in the codec's byte order at Position, then advances both cursors.
    /// </summary>
    private void WriteInteger(long value, int size) {
        this.EnsureCapacity(size);
        Codec.Write(value, Data, Position, size);
        Position += size;
        Length += size;
    }

    public void WriteEncodedString(string text, string encoding) {
        this.WriteLengthPrefixed(ByteSegments.GetBytes(text, encoding));
    }

    public void WriteString(string text) {
        this.WriteLengthPrefixed(ByteSegments.GetBytes(text));
    }

    public virtual void WriteLengthPrefixed(byte[] data) {
        this.WriteLengthPrefixedRange(data, 0, data.Length);
    }

    /// <summary>
    /// The 4-byte prefix is also reserved up front, so WriteInt32 and Write do not grow the array
    /// again.
    /// </summary>
    public void WriteLengthPrefixedRange(byte[] data, int offset, int count) {
        this.EnsureCapacity(count + 4);
        this.WriteInt32(count);
        this.Write(data, offset, count);
    }

    /// <summary>
    /// Reserves count bytes at Position, fills them through CryptoUtil.FillRandomRange, and
    /// advances Position and Length by count.
    /// </summary>
    public void WriteZeros(int count) {
        this.EnsureCapacity(count);
        CryptoUtil.FillRandomRange(this.Data, this.Position, count);
        Position += count;
        Length += count;
    }

    /// <summary>
    /// Measures only the bytes between Position and Length and throws EngineException with code 0.
    /// </summary>
    protected internal void EnsureAvailable(int count) {
        if (count > Length - Position)
            throw new EngineException(0, "Packet too short.");
    }

    /// <summary>
    /// Never throws for a short buffer, and instead returns how many bytes were actually copied.
    /// </summary>
    public int ReadInto(byte[] target, int offset, int count) {
        count = Math.Min(Length - Position, count);
        ArrayHelper.Copy(Data, Position, target, offset, count);
        Position += count;
        return count;
    }

    /// <summary>
    /// Checking first means ReadInto always copies the full count here.
    /// </summary>
    public byte[] ReadBytes(int count) {
        this.EnsureAvailable(count);
        byte[] result = new byte[count];
        this.ReadInto(result, 0, count);
        return result;
    }

    /// <summary>
    /// Scans from Position up to a zero byte or Length, and the result excludes the terminator.
    /// </summary>
    public string ReadCString() {
        int end = 0;
        end = Position;
        while (end < Length && Data[end] != 0)
            end++;

        if (!(end <= Length))
            throw new EngineException(0, "Could not find null terminator for string.");

        string result = ByteSegments.GetString(Data, Position, end - Position);
        // Skips past the zero byte so the next read starts after it.
        Position = end + 1;
        return result;
    }

    public bool ReadBool() {
        return this.ReadByte() != 0;
    }

    public byte ReadByte() {
        this.EnsureAvailable(1);
        return Data[Position++];
    }

    public long ReadInteger(int size) {
        this.EnsureAvailable(size);
        long value = this.Codec.Read(Data, Position, size);
        this.Position += size;
        return value;
    }

    /// <summary>
    /// The cast keeps the low 16 bits of the decoded value.
    /// </summary>
    public short ReadInt16() {
        return (short)this.ReadInteger(2);
    }

    public int ReadInt32() {
        return (int)this.ReadInteger(4);
    }

    public long ReadInt64() {
        return this.ReadInteger(8);
    }

    public string ReadEncodedString(string encoding) {
        return ByteSegments.GetString(this.ReadPrefixedBytes(), encoding);
    }

    public string ReadPrefixedString() {
        return ByteSegments.GetString(this.ReadPrefixedBytes());
    }

    public virtual byte[] ReadPrefixedBytes() {
        return this.ReadBytes(this.ReadInt32());
    }

    /// <summary>
    /// The prefix counts bits and is rounded up to whole bytes: 9 gives (9 + 7) / 8 = 2 bytes, and
    /// 0 gives none.
    /// </summary>
    public virtual byte[] ReadBitBytes() {
        return this.ReadBytes((this.ReadInt32() + 7) / 8);
    }
}
}
