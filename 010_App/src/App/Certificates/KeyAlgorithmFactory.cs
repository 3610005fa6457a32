namespace App.Certificates {
	/// <summary>
	/// Builds key objects from key specs. n("RSA") and n("DSA") give the RSA and DSA factories; each
	/// overrides only the create methods of its own algorithm, and the other ones refuse the spec.
	/// </summary>
	internal abstract class KeyAlgorithmFactory {

		// Name of the provider the factory was asked for; null for the default one.
		private string providerName = null;

		protected internal KeyAlgorithmFactory(string providerName) {
			this.providerName = providerName;
		}

		/// <summary>
		/// Returns the factory for "RSA" or "DSA" (case-insensitive). Any other algorithm throws.
		/// </summary>
		public static KeyAlgorithmFactory n(string algorithm) {
			return J(algorithm, null);
		}

		/// <summary>
		/// Like n, for a named provider. Both algorithms are served by this code whatever the
		/// provider name is; the name is only kept.
		/// </summary>
		public static KeyAlgorithmFactory J(string algorithm, string providerName) {
			if ("RSA".Equals(algorithm, System.StringComparison.OrdinalIgnoreCase))
				return new RsaKeyFactory(providerName);
			if ("DSA".Equals(algorithm, System.StringComparison.OrdinalIgnoreCase))
				return new DsaKeyFactory(providerName);
			throw new System.Exception("Key algorithm not supported: " + algorithm + ".");
		}

		public string GetProviderName() {
			return providerName;
		}

		/// <summary>
		/// Builds a public key from a public key spec.
		/// </summary>
		public PublicKeyInfo O(IKeyParams spec) {
			if (spec is DsaPublicKeySpec)
				return CreateDsaPublicKey(spec);
			return CreateRsaPublicKey(spec);
		}

		/// <summary>
		/// Builds a private key from a private key spec.
		/// </summary>
		public PrivateKeyInfo t(IKeyParams spec) {
			if (spec is DsaKeyParamsSpec)
				return CreateDsaKeyParams(spec);
			return CreateRsaKeyParams(spec);
		}

		public virtual PublicKeyInfo CreateRsaPublicKey(IKeyParams spec) {
			throw new System.Exception("KeySpec not supported by this key factory.");
		}

		public virtual PrivateKeyInfo CreateRsaKeyParams(IKeyParams spec) {
			throw new System.Exception("KeySpec not supported by this key factory.");
		}

		public virtual PublicKeyInfo CreateDsaPublicKey(IKeyParams spec) {
			throw new System.Exception("KeySpec not supported by this key factory.");
		}

		public virtual PrivateKeyInfo CreateDsaKeyParams(IKeyParams spec) {
			throw new System.Exception("KeySpec not supported by this key factory.");
		}
	}
}
