/*
 * Implements ByteConverter by passing every Write and Read, arguments unchanged, to
 * ByteSegments.WriteUInt and ReadUInt.
 */
namespace App.Certificates {
	internal sealed class BigEndianConverter : ByteConverter {

		public sealed override void Write(long value, byte[] buffer, int offset, int length) {
			ByteSegments.WriteUInt(value, buffer, offset, length);
		}

		public sealed override long Read(byte[] buffer, int offset, int length)  {
			return ByteSegments.ReadUInt(buffer, offset, length);
		}
	}
}
