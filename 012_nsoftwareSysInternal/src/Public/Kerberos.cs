/*
 * Wraps Kerberos sign-on, passing every call unchanged to one private security context created at
 * construction. Dispose releases that context, and later calls reach the disposed object.
 */
namespace nsoftware.Sys.Internal.Public
{
	public class Kerberos
	{
		private nsoftware.Sys.Internal.Private.KerberosSecurityContext kerberos = null;

		public Kerberos()
		{
			kerberos = new nsoftware.Sys.Internal.Private.KerberosSecurityContext();
		}

		public void Dispose()
		{
			kerberos.Dispose();
		}

		public void SetCredentials(string user, string domain, string password)
		{
			kerberos.SetCredentials(user, domain, password);
		}

		public void AcquireCredentials(string principal)
		{
			kerberos.AcquireCredentials(principal);
		}

		public string GetUserName()
		{
			return kerberos.GetUserName();
		}
			
		/// <summary>
		/// Returns whether the exchange is complete. outData holds the token to send to the peer,
		/// and any reply comes back in through inputData on the next call.
		/// </summary>
		public bool Authenticate(string principal, bool withDelegation, byte[] inputData, out byte[] outData)
		{
			return kerberos.Authenticate(principal, withDelegation, inputData, out outData);
		}

		public byte[] Sign(byte[] toSign)
		{
			return kerberos.Sign(toSign);
		}

		public string GetDefaultRealm(string targetHost)
		{
			return kerberos.GetDefaultRealm(targetHost);
		}
	}
}
