/*
 * Static facade over NativeNtlm for building authentication tokens and protecting messages.
 * Credentials and context handles are ref parameters, so a caller keeps them across token rounds
 * and message calls and finally releases both with FreeHandles.
 */
using nsoftware.Sys.Internal.Public;
using CertificateInterop;

namespace nsoftware.Sys.Internal.Public
{
	public class SystemNTLM
	{
		#region  Methods
        
		public static void FreeHandles(ref SecHandle credentials, ref SecHandle securityContext)
		{
			NativeNtlm.FreeHandles(ref credentials, ref securityContext);
		}

		public static byte[] GetAuthenticationToken(string auth, string remoteHost, string userName, string domainName, string password, byte[] inputAuthenticationToken, bool serverSide, ref SecHandle credentials, ref SecHandle securityContext)
		{
			return NativeNtlm.GetAuthenticationToken(auth, remoteHost, userName, domainName, password, inputAuthenticationToken, serverSide, ref credentials, ref securityContext);
		}
	    
		/// <summary>
		/// signedOnly is set through ref to tell the caller whether the message was only signed
		/// rather than encrypted.
		/// </summary>
		public static byte[] DecryptMessage(SecHandle securityContext, byte[] toDecrypt, int seqNum, ref bool signedOnly)
		{
			return NativeNtlm.DecryptMessage(securityContext, toDecrypt, seqNum, ref signedOnly);
		}

		/// <summary>
		/// seqNum is passed unchanged, so both sides must use matching sequence numbers for each
		/// message.
		/// </summary>
		public static byte[] EncryptMessage(SecHandle securityContext, bool signOnly, byte[] toEncrypt, int seqNum)
		{
			return NativeNtlm.EncryptMessage(securityContext, signOnly, toEncrypt, seqNum);
		}

		#endregion
	}
}
