/*
 * Base for DSA key readers: a subclass constructor fills the BigNumber fields and then calls
 * InitializeKey. InitializeKey checks the fields and builds Key through a "DSA"
 * KeyAlgorithmFactory, and also Parameters when a private value exists. KeyType is 2.
 */
using System;

namespace App.Certificates {
	internal abstract class DsaKeyBase : KeyBase {

		protected internal BigNumber PrivateValue = null;
		protected internal BigNumber Prime = null;
		protected internal BigNumber SubPrime = null;
		protected internal BigNumber Generator = null;
		protected internal BigNumber PublicValue = null;

		protected internal DsaKeyBase() {
			KeyType = 2;
		}

		protected internal void InitializeKey(string providerName) {
			string message;

			if (this.Prime == null || this.SubPrime == null || this.Generator == null) {
				message = "DSA key data is missing one or more parameters.";
				throw new EngineException(280, message);
			}

			if (this.PublicValue == null && this.PrivateValue == null) {
				message = "DSA key data contained no public or private values.";
				throw new EngineException(280, message);
			}

			// With only a private value, the public value is derived from Generator, PrivateValue
			// and Prime through I, so Key can still be built.
			if (this.PublicValue == null)
				this.PublicValue = this.Generator.I(this.PrivateValue, this.Prime);

			try {
				KeyAlgorithmFactory factory = KeyBase.CreateProvider("DSA", providerName);

				if (this.PublicValue != null)
					Key = factory.O(new DsaPublicKeySpec(PublicValue, Prime, SubPrime, Generator));

				if (this.PrivateValue != null)
					base.Parameters = factory.t(new DsaKeyParamsSpec(PrivateValue, Prime, SubPrime, Generator));
			} catch (Exception) {
				message = "Could not validate DSA key data.";
				throw new EngineException(280, message);
			}
		}
	}
}
