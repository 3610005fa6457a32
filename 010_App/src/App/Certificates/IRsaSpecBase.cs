namespace App.Certificates {
	/// <summary>
	/// RSA private key spec made of the modulus and the private exponent only. RsaKeyParams extends
	/// it with the public exponent and the CRT values.
	/// </summary>
	internal class IRsaSpecBase : IKeyParams {
		private BigNumber modulus = null;

		private BigNumber privateExponent = null;

		public IRsaSpecBase(BigNumber modulus, BigNumber privateExponent) {
			this.modulus = modulus;
			this.privateExponent = privateExponent;
		}

		/// <summary>
		/// The modulus.
		/// </summary>
		public BigNumber c() {
			return modulus;
		}

		/// <summary>
		/// The private exponent.
		/// </summary>
		public BigNumber e() {
			return privateExponent;
		}
	}
}
