/*
 * Reads a public-only DSA key from a ByteBuffer supplied by the caller: prime, subprime, generator
 * and public value, each via ReadPrefixedBytes, then InitializeKey builds only Key.
 */
using System;

namespace App.Certificates {
	internal sealed class DsaKeyReader : DsaKeyBase {

		public DsaKeyReader(ByteBuffer buffer, string providerName) {
			string message;

			try {
				this.Prime = new BigNumber(1, buffer.ReadPrefixedBytes());
				this.SubPrime = new BigNumber(1, buffer.ReadPrefixedBytes());
				this.Generator = new BigNumber(1, buffer.ReadPrefixedBytes());
				this.PublicValue = new BigNumber(1, buffer.ReadPrefixedBytes());
			} catch (Exception) {
				message = "Error decoding key: password was incorrect.";
				throw new EngineException(280, message);
			}

			InitializeKey(providerName);
		}
	}
}
