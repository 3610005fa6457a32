/*
 * Wraps Kerberos sign-on, passing every call unchanged to one private security context created at
 * construction. Dispose releases that context, and later calls reach the disposed object. The
 * static members act on the credential cache that all contexts in the process share.
 */
namespace nsoftware.Sys.Internal.Public
{
	public class Kerberos
	{
		private CertificateInterop.SecuritySession kerberos = null;

		public Kerberos()
		{
			kerberos = new CertificateInterop.SecuritySession();
		}

		public void Dispose()
		{
			kerberos.Dispose();
		}

		public static void SetCacheCredentials(bool value)
		{
			CertificateInterop.SecuritySession.SetCachingEnabled(value);
		}

		public static bool GetCacheCredentials()
		{
			return CertificateInterop.SecuritySession.IsCachingEnabled();
		}

		public static void ReleaseCachedCredentials()
		{
			CertificateInterop.SecuritySession.PurgeCredentialCache();
		}

		/// <summary>
		/// Lifetime in seconds of a credential registered in the cache from now on.
		/// </summary>
		public static int GetCredentialExpiration()
		{
			return CertificateInterop.SecuritySession.GetCacheLifetime();
		}

		public static void SetCredentialExpiration(int value)
		{
			CertificateInterop.SecuritySession.SetCacheLifetime(value);
		}

		public bool IsKerberos()
		{
			return kerberos.IsKerberos();
		}

		/// <summary>
		/// The SSPI package name, such as "Kerberos" or "NTLM".
		/// </summary>
		public void SetProtocol(string protocol)
		{
			kerberos.SetPackageName(protocol);
		}

		public void SetCredentials(string user, string domain, string password)
		{
			kerberos.SetCredentials(user, domain, password);
		}

		public void AcquireCredentials(string principal)
		{
			kerberos.Authenticate(principal, false);
		}

		/// <summary>
		/// inbound acquires a credential that accepts contexts (server side) instead of one that
		/// initiates them.
		/// </summary>
		public void AcquireCredentials(string principal, bool inbound)
		{
			kerberos.Authenticate(principal, inbound);
		}

		public string GetUserName()
		{
			return kerberos.GetUserName();
		}

		/// <summary>
		/// The access token of the authenticated client; release it with CloseTokenHandle.
		/// </summary>
		public System.IntPtr GetTokenHandle()
		{
			return kerberos.GetContextToken();
		}

		public void CloseTokenHandle(System.IntPtr handle)
		{
			kerberos.ReleaseToken(handle);
		}
			
		/// <summary>
		/// Returns whether another round is needed. outData holds the token to send to the peer,
		/// and any reply comes back in through inputData on the next call.
		/// </summary>
		public bool Authenticate(string principal, bool withDelegation, byte[] inputData, out byte[] outData)
		{
			return kerberos.ExchangeToken(principal, withDelegation, false, inputData, out outData);
		}

		/// <summary>
		/// As above; server accepts the peer's context instead of initiating one.
		/// </summary>
		public bool Authenticate(string principal, bool withDelegation, bool server, byte[] inputData, out byte[] outData)
		{
			return kerberos.ExchangeToken(principal, withDelegation, server, inputData, out outData);
		}

		public byte[] Sign(byte[] toSign)
		{
			return kerberos.SignData(toSign);
		}

		/// <summary>
		/// Throws when the signature does not match the data.
		/// </summary>
		public void VerifySignature(byte[] data, byte[] signature)
		{
			kerberos.VerifyData(data, signature);
		}

		public string GetDefaultRealm(string targetHost)
		{
			return kerberos.GetDomainControllerName(targetHost);
		}
	}
}
