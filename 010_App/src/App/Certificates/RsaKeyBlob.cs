using System;

namespace App.Certificates {
	internal sealed class RsaKeyBlob : RsaKeyBase {

		/// <summary>
		/// The leading 32-bit value is skipped. Fields follow in this order: public exponent,
		/// private exponent, modulus, coefficient, prime2, prime1 (the coefficient is the inverse of
		/// the first prime read modulo the second, so that one is prime1 here). The CRT exponents are
		/// left for InitializeKey to derive.
		/// </summary>
		public RsaKeyBlob(byte[] data, string providerName) {
			ByteBuffer buffer;
			string message;

			try {
				buffer = new ByteBuffer(data);
				buffer.ReadInt32();
				this.PublicExponent = new BigNumber(1, buffer.ReadBitBytes());
				this.PrivateExponent = new BigNumber(1, buffer.ReadBitBytes());
				this.Modulus = new BigNumber(1, buffer.ReadBitBytes());
				this.Coefficient = new BigNumber(1, buffer.ReadBitBytes());
				this.Prime2 = new BigNumber(1, buffer.ReadBitBytes());
				this.Prime1 = new BigNumber(1, buffer.ReadBitBytes());
			} catch (Exception) {
				message = "Error decoding key: password was incorrect.";
				throw new EngineException(280, message);
			}

			InitializeKey(providerName);
		}
	}
}
