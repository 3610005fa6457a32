namespace App.Certificates {
	/// <summary>
	/// RSA public key spec: the modulus and the public exponent.
	/// </summary>
	internal sealed class IRsaPublicKeySpec : IKeyParams {
		private BigNumber modulus = null;

		private BigNumber publicExponent = null;

		public IRsaPublicKeySpec(BigNumber modulus, BigNumber publicExponent) {
			this.modulus = modulus;
			this.publicExponent = publicExponent;
		}

		/// <summary>
		/// The modulus.
		/// </summary>
		public BigNumber c() {
			return modulus;
		}

		/// <summary>
		/// The public exponent.
		/// </summary>
		public BigNumber e() {
			return publicExponent;
		}
	}
}
