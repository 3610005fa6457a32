using System;
using System.Linq;
using nsoftware.Sys.Internal.Public;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Windows interop library (011 + 012) calls CryptoAPI and SSPI for its jobs; these tests
	/// cover the rules that run without them, over certificate and buffer memory built here.
	/// </summary>
	public class CertificateInteropTests
	{
		[Fact]
		public unsafe void SerialNumberIsReadMostSignificantByteFirst()
		{
			// CryptoAPI keeps the serial little-endian; FindCertIssuer matches the reversed hex form.
			byte[] serial = { 0x01, 0x02, 0xAB };
			fixed (byte* pSerial = serial)
			{
				CERT_INFO info = new CERT_INFO();
				info.SerialNumber.cbData = serial.Length;
				info.SerialNumber.pbData = (IntPtr)pSerial;
				CERT_CONTEXT cert = new CERT_CONTEXT();
				cert.pCertInfo = &info;

				Assert.Equal("AB0201", CertLib.GetSerialNumber((IntPtr)(&cert)));
			}
		}

		[Fact]
		public void LocateDataKeepsOnlyTheNextRecordsBytes()
		{
			// Eight bytes were decrypted from index 2; the package reports the last three as extra.
			byte[] input = { 1, 2, 3, 4, 5, 6, 7, 8 };
			SecBuffer[] buffers = new SecBuffer[4];
			buffers[3].BufferType = 5;
			buffers[3].cbBuffer = 3;
			int encryptedIndex = 2, freeIndex = 8;

			SSLSockFilter.LocateData(input, buffers, ref encryptedIndex, ref freeIndex);

			Assert.Equal(0, encryptedIndex);
			Assert.Equal(3, freeIndex);
			Assert.Equal(new byte[] { 6, 7, 8 }, input.Take(3).ToArray());

			// Without extra data the whole input was consumed.
			SSLSockFilter.LocateData(input, new SecBuffer[4], ref encryptedIndex, ref freeIndex);
			Assert.Equal(0, encryptedIndex);
			Assert.Equal(0, freeIndex);
		}
	}
}
