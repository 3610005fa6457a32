using System;
using nsoftware.Sys.Internal.Public;

namespace App.Certificates {
	/// <summary>
	/// A CryptoAPI key container: the provider context (pw) acquired for a named container and,
	/// once fetched, generated or imported, one key in it (pf). Windows only; Certmgr reaches it
	/// when UsePlatformSecurity is on. A new key or provider context replaces the old one, which is
	/// released.
	/// </summary>
	internal sealed class KeyContainer {
		private IntPtr provider = IntPtr.Zero;
		private IntPtr key = IntPtr.Zero;

		public KeyContainer() {
		}

		/// <summary>
		/// Provider type for a provider name; an empty name is replaced by the default RSA
		/// provider. DSS providers give PROV_DSS_DH (13), the AES provider PROV_RSA_AES (24), any
		/// other PROV_RSA_FULL (1).
		/// </summary>
		public static uint kh(ref string providerName) {
			if (providerName == null || providerName.Length == 0) {
				providerName = "Microsoft Enhanced Cryptographic Provider v1.0";
			}
			if (providerName.IndexOf("DSS") >= 0) {
				return 13;
			}
			if (providerName.IndexOf("AES") >= 0) {
				return 24;
			}
			return 1;
		}

		/// <summary>
		/// Acquires the container with CryptAcquireContext flags (8 creates it, 16 deletes it, 32
		/// uses the machine key set).
		/// </summary>
		public void A(string providerName, string containerName, uint flags) {
			Release();
			uint providerType = kh(ref providerName);
			if (!WinSSL.CryptAcquireContext.Invoke(ref provider, containerName, providerName, providerType, flags)) {
				provider = IntPtr.Zero;
				throw new EngineException(221, "Could not acquire key container: " + NSSystem.FormatLastError());
			}
			// A deleted key set leaves no context to keep.
			if ((flags & 16u) != 0) {
				provider = IntPtr.Zero;
			}
		}

		public void A(string providerName, string containerName, int flags) {
			A(providerName, containerName, (uint)flags);
		}

		/// <summary>
		/// Opens an existing container.
		/// </summary>
		public void Q(string providerName, string containerName) {
			A(providerName, containerName, 0u);
		}

		/// <summary>
		/// Fetches the key of a key spec (1 exchange, 2 signature); throws if there is none.
		/// </summary>
		public void kl(int keySpec) {
			if (!kM(keySpec)) {
				throw new EngineException(221, "Could not get key: " + NSSystem.FormatLastError());
			}
		}

		/// <summary>
		/// Fetches the key of a key spec, answering whether there is one.
		/// </summary>
		public bool kM(int keySpec) {
			IntPtr found = IntPtr.Zero;
			if (!WinSSL.CryptGetUserKey.Invoke(provider, keySpec, ref found)) {
				return false;
			}
			SetKey(found);
			return true;
		}

		/// <summary>
		/// Generates a key of a key spec; the upper 16 bits of the flags give the key size.
		/// </summary>
		public void h(int keySpec, uint flags) {
			IntPtr generated = IntPtr.Zero;
			if (!WinSSL.CryptGenKey.Invoke(provider, keySpec, flags, ref generated)) {
				throw new EngineException(222, "Could not generate key: " + NSSystem.FormatLastError());
			}
			SetKey(generated);
		}

		/// <summary>
		/// Imports a key blob (PRIVATEKEYBLOB or PUBLICKEYBLOB) into the container.
		/// </summary>
		public void l(byte[] keyBlob, uint flags) {
			IntPtr imported = IntPtr.Zero;
			if (!WinSSL.CryptImportKey.Invoke(provider, keyBlob, keyBlob.Length, IntPtr.Zero, flags, ref imported)) {
				throw new EngineException(282, "Could not import key: " + NSSystem.FormatLastError());
			}
			SetKey(imported);
		}

		public IntPtr pw() {
			return provider;
		}

		public IntPtr pf() {
			return key;
		}

		private void SetKey(IntPtr value) {
			if (key != IntPtr.Zero) {
				WinSSL.CryptDestroyKey.Invoke(key);
			}
			key = value;
		}

		private void Release() {
			SetKey(IntPtr.Zero);
			if (provider != IntPtr.Zero) {
				WinSSL.CryptReleaseContext.Invoke(provider, 0);
				provider = IntPtr.Zero;
			}
		}

		~KeyContainer() {
			try {
				Release();
			} catch (Exception) {
			}
		}
	}
}
