/*
 * Static facade over SecurityBufferHelper for an SSPI stream session: the handshake, encrypting
 * and decrypting records, and querying the established context. Stream state lives with the
 * caller, not here: the received bytes sit in InBuffer, and InBufferEncryptedIndex and
 * InBufferFreeIndex mark the encrypted data and the first free byte. The handshake methods update
 * the context handle, output flags and expiry through ref parameters, and those values are then
 * passed into the encrypt, decrypt and query calls. Every method returns the helper's status or
 * data unchanged.
 */
using System;
using System.ComponentModel;
using nsoftware.Sys.Internal.Public;
using CertificateInterop;

namespace nsoftware.Sys.Internal.Public
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class SSLSockFilter
	{
		#region  Methods

		/// <summary>
		/// Applies the token in OutBuffers to the context; both are passed by ref so the helper can
		/// update them.
		/// </summary>
		public static int ApplyControlToken(ref SecBuffer OutBuffers, ref SecHandle SecurityContext)
		{
			return SecurityBufferHelper.ApplyControlToken(ref OutBuffers, ref SecurityContext);
		}
	    
		/// <summary>
		/// Payload, header and trailer lengths are passed separately; the int result is the
		/// helper's status.
		/// </summary>
		public static int Encrypt(byte[] OutBuffer, int HeaderSize, int TrailerSize, int toSend, SecHandle SecurityContext)
		{
			return SecurityBufferHelper.EncryptPayload(OutBuffer, HeaderSize, TrailerSize, toSend, SecurityContext);
		}

		/// <summary>
		/// Client-side start of the handshake, named InitalizeSecurityContext as it stands; the
		/// context, output token, output flags and expiry all come back through ref.
		/// </summary>
		public static int InitalizeSecurityContext(SecHandle credentials, string hostName, uint dwSSPIFlags, ref uint dwSSPIOutFlags, ref ulong tsExpiry, ref SecHandle SecurityContext, ref SecBuffer OutBuffers)
		{
			return SecurityBufferHelper.InitializeContext(credentials, hostName, dwSSPIFlags, ref dwSSPIOutFlags, ref tsExpiry, ref SecurityContext, ref OutBuffers);
		}
    
		public static IntPtr GetPVBuffer(SecBuffer buff)
		{
			return SecurityBufferHelper.GetBufferPointer(buff);
		}

		/// <summary>
		/// Releases the native memory behind the SecBuffer's data pointer; read that data with
		/// GetBuffer before calling this.
		/// </summary>
		public static void FreeContextBuffer(SecBuffer buff)
		{
			SecurityBufferHelper.FreeBuffer(buff);
		}

		/// <summary>
		/// Returns the output token bytes as a managed array suitable for sending.
		/// </summary>
		public static byte[] GetBuffer(SecBuffer outBuffers)
		{
			return SecurityBufferHelper.CopyBufferBytes(outBuffers);
		}
	    
		/// <summary>
		/// Later handshake rounds for either side, chosen by serverSide, reading input from
		/// InBuffer between the two index positions.
		/// </summary>
		public static int GetSecurityContext(byte[] InBuffer, SecBuffer[] Buffers, uint dwSSPIFlags, SecHandle credentials, bool serverSide, int InBufferFreeIndex, int InBufferEncryptedIndex, ref SecBuffer OutBuffers, ref SecHandle SecurityContext, ref uint dwSSPIOutFlags, ref ulong tsExpiry)
		{
			return SecurityBufferHelper.NegotiateContext(InBuffer, Buffers, dwSSPIFlags, credentials, serverSide, InBufferFreeIndex, InBufferEncryptedIndex, ref OutBuffers, ref SecurityContext, ref dwSSPIOutFlags, ref tsExpiry);
		}
		
		/// <summary>
		/// Moves leftover bytes reported in Buffers and updates InBufferFreeIndex by ref so the
		/// next read appends after them.
		/// </summary>
		public static void SaveExtra(byte[] InBuffer, SecBuffer[] Buffers, ref int InBufferFreeIndex)
		{
			SecurityBufferHelper.ExtractTrailer(InBuffer, Buffers, ref InBufferFreeIndex);
		}
		
		/// <summary>
		/// The three overloads are chosen by the ref argument's type: connection info, stream
		/// sizes, or the remote certificate pointer.
		/// </summary>
		public static int QueryContextAttributes(SecHandle SecurityContext, ref SecPkgContext_ConnectionInfo conInfo)
		{
			return SecurityBufferHelper.QueryConnectionInfo(SecurityContext, ref conInfo);
		}

		public static int QueryContextAttributes(SecHandle SecurityContext, ref SecPkgContext_StreamSizes streamSizes)
		{
			return SecurityBufferHelper.QueryStreamSizes(SecurityContext, ref streamSizes);
		}

		public static int QueryContextAttributes(SecHandle SecurityContext, ref IntPtr cert)
		{
			return SecurityBufferHelper.QueryRemoteCertificate(SecurityContext, ref cert);
		}

		public static bool VerifyCertificateChainPolicy(string principal, System.IntPtr pChainContext, uint dwAuthType, int sslSecurityFlags, ref CERT_CHAIN_POLICY_STATUS PolicyStatus)
		{
			return SecurityBufferHelper.VerifyCertificateChainPolicy(principal, pChainContext, dwAuthType, sslSecurityFlags, ref PolicyStatus);
		}

		/// <summary>
		/// Takes both indices by value; call LocateData afterwards to recompute them from Buffers.
		/// </summary>
		public static int DecryptData(SecBuffer[] Buffers, SecHandle SecurityContext, byte[] InBuffer, int InBufferEncryptedIndex, int InBufferFreeIndex)
		{
			return SecurityBufferHelper.DecryptPayload(Buffers, SecurityContext, InBuffer, InBufferEncryptedIndex, InBufferFreeIndex);
		}

		/// <summary>
		/// Updates both indices by ref from what the decrypt left in Buffers.
		/// </summary>
		public static void LocateData(byte[] InBuffer, SecBuffer[] Buffers, ref int InBufferEncryptedIndex, ref int InBufferFreeIndex)
		{
			SecurityBufferHelper.LocateData(InBuffer, Buffers, ref InBufferEncryptedIndex, ref InBufferFreeIndex);
		}	
		#endregion
	}
}
