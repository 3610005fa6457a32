/*
 * Gives the buffer little-endian integers: the base constructor calls this CreateCodec override,
 * so every constructor gets this codec.
 */
namespace App.Certificates {

internal sealed class FastByteBuffer : ByteBuffer {
    internal FastByteBuffer() {
    }

    internal FastByteBuffer(byte[] data, int offset, int count) : this() {
        Load(data, offset, count);
    }

    internal FastByteBuffer(byte[] data) : this(data, 0, data.Length) {
    }

    protected internal override ByteConverter CreateCodec() {
        return new LittleEndianConverter();
    }
}
}
