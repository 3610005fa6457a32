/*
 * Reads a public-only RSA key from a ByteBuffer supplied by the caller: public exponent, then
 * modulus, each via ReadPrefixedBytes; InitializeKey builds only Key.
 */
using System;

namespace App.Certificates {
	internal sealed class RsaKeyReader : RsaKeyBase {

		public RsaKeyReader(ByteBuffer buffer, string providerName) {
			string message;

			try {
				this.PublicExponent = new BigNumber(1, buffer.ReadPrefixedBytes());
				this.Modulus = new BigNumber(1, buffer.ReadPrefixedBytes());
			} catch (Exception) {
				message = "Error decoding key: password was incorrect.";
				throw new EngineException(280, message);
			}

			InitializeKey(providerName);
		}
	}
}
