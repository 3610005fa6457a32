/*
 * Pairs encoded bytes with the trailer length BerStream uses to nest indefinite-length output.
 */
namespace App.Certificates
{
	internal sealed class EncodedBuffer
	{
		internal byte[] Data;
		internal int TrailerLength = 0;

		public EncodedBuffer()
		{
		}
	}
}
