/*
 * Abstract contract for writing and reading a long within a byte range.
 */
namespace App.Certificates {
	internal abstract class ByteConverter {

		public abstract void Write(long value, byte[] buffer, int offset, int length);

		public abstract long Read(byte[] buffer, int offset, int length);
	}
}
