/*
 * Opens a CryptoAPI provider by name and holds its handle until Release frees it. The provider
 * type comes from GetProvType, which accepts a numeric ":type" suffix on the name or else maps
 * known Microsoft provider names, with RSA full as the default. If the default key container is
 * missing, the constructor retries once and creates it. An empty name leaves no handle held, so
 * Deref returns IntPtr.Zero.
 */
using System;

namespace nsoftware.Sys.Internal.Public
{
	public class SMIMECryptProv
	{
		private const uint NTE_BAD_KEYSET = 0x80090016u;
		private const uint CRYPT_NEWKEYSET = 0x00000008u;

		// Provider types. 
		private const int PROV_RSA_FULL = 1;
		private const int PROV_RSA_SIG = 2;
		private const int PROV_DSS = 3;
		private const int PROV_FORTEZZA = 4;
		private const int PROV_MS_EXCHANGE = 5;
		private const int PROV_SSL = 6;
		private const int PROV_RSA_SCHANNEL = 12;
		private const int PROV_DSS_DH = 13;
		private const int PROV_EC_ECDSA_SIG = 14;
		private const int PROV_EC_ECNRA_SIG = 15;
		private const int PROV_EC_ECDSA_FULL = 16;
		private const int PROV_EC_ECNRA_FULL = 17;
		private const int PROV_DH_SCHANNEL = 18;
		private const int PROV_SPYRUS_LYNKS = 20;
		private const int PROV_RNG = 21;
		private const int PROV_INTEL_SEC = 22;
		private const int PROV_REPLACE_OWF = 23;
		private const int PROV_RSA_AES = 24;

		/// <summary>
		/// IntPtr.Zero means no provider is held. Release resets the handle to zero, so calling it
		/// twice frees nothing a second time.
		/// </summary>
		private IntPtr Prov;

		public void Release()
		{
			if (Prov != IntPtr.Zero)
			{
				WinSSL.CryptReleaseContext.Invoke(Prov, 0);
				Prov = IntPtr.Zero;
			}
		}

		public IntPtr Deref()
		{
			return Prov;
		}

		public SMIMECryptProv(string lpProvider) : this(lpProvider, 0)
		{
		}

		/** 
		 *  The dwFlags are typically set to 0, but can be set to either of the following:
		 *		CRYPT_NEWKEYSET : Create a new key container. 
		 *		CRYPT_DELETEKEYSET : Delete a key container. 
		 **/
		public SMIMECryptProv(string lpProvider, uint dwFlags)
		{
			/** 
			 *  The provider type may be overridden by a numeric suffix on the provider name,
			 *  e.g. "foo:24" would select the RSA AES provider.
			 **/

			uint provType = GetProvType(ref lpProvider);
			// A null container name selects the default key container for the current user.
			string lpContainer = null;


			// release any internal CSP before attempting to override it.
			Release();


			if ((lpProvider == null) || (lpProvider.Length == 0))
			{
				return;
			}

			// Any failure other than a missing keyset, or a failed creation retry, falls through
			// to the exception.
			if (WinSSL.CryptAcquireContext.Invoke(ref Prov, lpContainer, lpProvider, provType, dwFlags) == false)
			{
				if (RtlLib.GetLastError() == unchecked((int)NTE_BAD_KEYSET))
				{
					// NTE_BAD_KEYSET, signals that the user might have to create a keyset.
					if (WinSSL.CryptAcquireContext.Invoke(ref Prov, lpContainer, lpProvider, provType, CRYPT_NEWKEYSET | dwFlags))
					{
						return;
					}
				}
				throw new NSSystemException("Could not acquire CSP.");
			}
		}

		public static uint GetProvType(ref string provider)
		{
			int idx;
			uint type;
			if (String.IsNullOrEmpty(provider))
			{
				return PROV_RSA_FULL;
			}
			// idx must be greater than zero, so a leading colon is not a type suffix. "foo:24"
			// becomes provider "foo" with type 24. A suffix that does not parse, as in "foo:x",
			// keeps the whole string, which matches no name below and yields PROV_RSA_FULL.
			if ((idx = provider.IndexOf(':')) > 0)
            {
                try
                {
                    uint temp = uint.Parse(provider.Substring(idx + 1));
                    provider = provider.Substring(0, idx);
                    return temp;
                }
                catch (Exception)
                {                                    
                }
			}
			// Names must match in full, ignoring case. Both DSS and Diffie-Hellman providers share
			// type 13.
			if (provider.Equals("Microsoft Base DSS and Diffie-Hellman Cryptographic Provider", StringComparison.InvariantCultureIgnoreCase))
			{
				type = PROV_DSS_DH;
			}
			else if (provider.Equals("Microsoft Base DSS Cryptographic Provider", StringComparison.InvariantCultureIgnoreCase))
			{
				type = PROV_DSS;
			}
			else if (provider.Equals("Microsoft DH SChannel Cryptographic Provider", StringComparison.InvariantCultureIgnoreCase))
			{
				type = PROV_DH_SCHANNEL;
			}
			else if (provider.Equals("Microsoft Enhanced DSS and Diffie-Hellman Cryptographic Provider", StringComparison.InvariantCultureIgnoreCase))
			{
				type = PROV_DSS_DH;
			}
			else if (provider.Equals("Microsoft Enhanced RSA and AES Cryptographic Provider", StringComparison.InvariantCultureIgnoreCase))
			{
				type = PROV_RSA_AES;
			}
			else if (provider.Equals("Microsoft RSA SChannel Cryptographic Provider", StringComparison.InvariantCultureIgnoreCase))
			{
				type = PROV_RSA_SCHANNEL;
			}
			else
			{
				type = PROV_RSA_FULL;
			}
			return type;
		}
	}
}
