namespace App.Certificates {
	/// <summary>
	/// RSA private key spec in CRT form. The base part holds the modulus and the private exponent;
	/// the members here hide the base accessors, so c() and e() mean the public exponent and the
	/// first prime when called on this type, and the modulus and private exponent when called
	/// through IRsaSpecBase. RsaKeyFactory relies on this.
	/// </summary>
	internal sealed class RsaKeyParams : IRsaSpecBase {
		private BigNumber publicExponent = null;

		private BigNumber prime1 = null;

		private BigNumber prime2 = null;

		private BigNumber exponent1 = null;

		private BigNumber exponent2 = null;

		private BigNumber coefficient = null;

		public RsaKeyParams(BigNumber modulus, BigNumber publicExponent, BigNumber privateExponent, BigNumber prime1, BigNumber prime2, BigNumber exponent1, BigNumber exponent2, BigNumber coefficient) : base(modulus, privateExponent) {
			this.publicExponent = publicExponent;
			this.prime1 = prime1;
			this.prime2 = prime2;
			this.exponent1 = exponent1;
			this.exponent2 = exponent2;
			this.coefficient = coefficient;
		}

		/// <summary>
		/// The public exponent.
		/// </summary>
		public new BigNumber c() {
			return publicExponent;
		}

		/// <summary>
		/// The first prime, p.
		/// </summary>
		public new BigNumber e() {
			return prime1;
		}

		/// <summary>
		/// The second prime, q.
		/// </summary>
		public BigNumber Q() {
			return prime2;
		}

		/// <summary>
		/// d mod (p-1).
		/// </summary>
		public BigNumber h() {
			return exponent1;
		}

		/// <summary>
		/// d mod (q-1).
		/// </summary>
		public BigNumber l() {
			return exponent2;
		}

		/// <summary>
		/// q^-1 mod p.
		/// </summary>
		public BigNumber M() {
			return coefficient;
		}
	}
}
