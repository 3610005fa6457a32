/*
 * Implements ByteConverter by passing each Write to ByteSegments.n and each Read to
 * ByteSegments.e, arguments unchanged.
 */
namespace App.Certificates {
	internal sealed class LittleEndianConverter : ByteConverter {

		public sealed override void Write(long value, byte[] buffer, int offset, int length) {
			ByteSegments.n(value, buffer, offset, length);
		}

		public sealed override long Read(byte[] buffer, int offset, int length) {
			return ByteSegments.e(buffer, offset, length);
		}
	}
}
