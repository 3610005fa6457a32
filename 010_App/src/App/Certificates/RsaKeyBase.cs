/*
 * Base for RSA key readers: subclasses fill the BigNumber fields and call InitializeKey.
 * InitializeKey requires a modulus and at least one exponent, then has an "RSA"
 * KeyAlgorithmFactory build Key from modulus and public exponent and Parameters from the private
 * fields. KeyType is 1.
 */
using System;

namespace App.Certificates {
	internal abstract class RsaKeyBase : KeyBase {

		protected internal BigNumber Modulus = null;
		protected internal BigNumber PublicExponent = null;
		protected internal BigNumber PrivateExponent = null;
		protected internal BigNumber Prime1 = null;
		protected internal BigNumber Prime2 = null;
		protected internal BigNumber Exponent1 = null;
		protected internal BigNumber Exponent2 = null;
		protected internal BigNumber Coefficient = null;

		protected internal RsaKeyBase() {
			KeyType = 1;
		}

		protected internal void InitializeKey(string providerName) {
			string message;

			if (this.Modulus == null) {
				message = "RSA key data contained no modulus.";
				throw new EngineException(280, message);
			}

			if (this.PublicExponent == null && this.PrivateExponent == null) {
				message = "RSA key data contained no public or private values.";
				throw new EngineException(280, message);
			}

			try {
				KeyAlgorithmFactory factory = KeyBase.CreateProvider("RSA", providerName);

				if (this.PublicExponent != null)
					Key = factory.O(new IRsaPublicKeySpec(this.Modulus, this.PublicExponent));

				if (this.PrivateExponent != null) {
					// With the public exponent and both primes present, the full form is built,
					// deriving any missing Exponent1, Exponent2 or Coefficient from the private
					// exponent and primes through B, A and e; otherwise only modulus and private
					// exponent are passed.
					if (this.PublicExponent != null && this.Prime1 != null && this.Prime2 != null) {
						if (this.Exponent1 == null)
							this.Exponent1 = this.PrivateExponent.B(this.Prime1.A(BigNumber.iw));

						if (this.Exponent2 == null)
							this.Exponent2 = this.PrivateExponent.B(this.Prime2.A(BigNumber.iw));

						if (this.Coefficient == null)
							this.Coefficient = this.Prime2.e(this.Prime1);

						base.Parameters = factory.t(new RsaKeyParams(this.Modulus, this.PublicExponent, this.PrivateExponent, this.Prime1, this.Prime2, this.Exponent1, this.Exponent2, this.Coefficient));
					} else {
						base.Parameters = factory.t(new IRsaSpecBase(this.Modulus, this.PrivateExponent));
					}
				}
			} catch (Exception) {
				// Any factory or derivation failure becomes EngineException 280; the original
				// exception is not kept.
				message = "Could not validate RSA key data.";
				throw new EngineException(280, message);
			}
		}
	}
}
