/*
 * Decodes a BER-encoded RSA private key. After the outer version, it either finds the integers
 * directly or skips an algorithm identifier and opens the octet string that holds a second
 * versioned sequence. Modulus through Coefficient are then read in order, and InitializeKey builds
 * Key and Parameters.
 */
using System;

namespace App.Certificates {
	internal sealed class EncryptedRsaKey : RsaKeyBase {

		public EncryptedRsaKey(byte[] data, string providerName) {
			BerStream reader = new BerStream(data);
			int version;
			string message;

			try {
				reader.TrimToElement();
				version = reader.ReadInteger();
			} catch (Exception) {
				message = "Error decoding key: password was incorrect.";
				throw new EngineException(280, message);
			}

			byte[] value = reader.ReadOctetString();
			BerStream algorithmReader;
			string algorithmOid;
			int innerVersion;

			// Bit 0x10 (as in a SEQUENCE tag, 0x30) marks an algorithm identifier; its OID and
			// NULL are read and not used.
			if ((reader.GetTag() & 0x10) == 0x10) {
				algorithmReader = new BerStream(value);
				algorithmOid = algorithmReader.ReadObjectIdentifier();
				algorithmReader.ReadNull();
				value = reader.ReadOctetString();

				// The octet string (bit 0x04) is parsed with a fresh reader whose inner version is
				// read and discarded before the modulus.
				if ((reader.GetTag() & 0x4) == 0x4) {
					reader = new BerStream(value);
					reader.TrimToElement();
					innerVersion = reader.ReadInteger();
					value = reader.ReadOctetString();
				}
			}

			if ((reader.GetTag() & 0x2) != 0x2) {
				message = "Unknown ASN.1 format for RSA key.";
				throw new EngineException(280, message);
			}

			try {
				this.Modulus = new BigNumber(1, value);
				this.PublicExponent = new BigNumber(1, reader.ReadOctetString());
				this.PrivateExponent = new BigNumber(1, reader.ReadOctetString());
				this.Prime1 = new BigNumber(1, reader.ReadOctetString());
				this.Prime2 = new BigNumber(1, reader.ReadOctetString());
				this.Exponent1 = new BigNumber(1, reader.ReadOctetString());
				this.Exponent2 = new BigNumber(1, reader.ReadOctetString());
				this.Coefficient = new BigNumber(1, reader.ReadOctetString());
			} catch (Exception) {
				message = "Error decoding key: password was incorrect.";
				throw new EngineException(280, message);
			}

			InitializeKey(providerName);
		}
	}
}
