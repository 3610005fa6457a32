/*
 * Decodes an RSA public key, held either as a bare modulus and exponent or after an algorithm
 * identifier inside a bit string. Only Modulus and PublicExponent are set, so InitializeKey builds
 * Key and Parameters stays null.
 */
using System;

namespace App.Certificates {
	internal sealed class Pkcs1RsaKey : RsaKeyBase {

		public Pkcs1RsaKey(byte[] data, string providerName) {
			BerStream reader = new BerStream(data);
			byte[] value = null;
			string message;

			try {
				reader.TrimToElement();
				value = reader.ReadOctetString();
			} catch (Exception) {
				message = "Error decoding key: password was incorrect.";
				throw new EngineException(280, message);
			}

			BerStream algorithmReader;
			string algorithmOid;

			// Bit 0x10 marks the algorithm identifier, whose OID and NULL are read and not used.
			if ((reader.GetTag() & 0x10) == 0x10) {
				algorithmReader = new BerStream(value);
				algorithmOid = algorithmReader.ReadObjectIdentifier();
				algorithmReader.ReadNull();
				value = reader.ReadOctetString();
			}

			int unusedBits;

			// A bit string (tag bits 0x03) begins with an unused-bits count byte, which is dropped
			// before the rest is parsed.
			if ((reader.GetTag() & 0x3) == 0x3) {
				unusedBits = value[0];
				reader = new BerStream(ByteSegments.CopyRange(value, 1, value.Length - 1));
				reader.TrimToElement();
				value = reader.ReadOctetString();
			}

			if ((reader.GetTag() & 0x2) != 0x2) {
				message = "Unknown ASN.1 format for RSA key.";
				throw new EngineException(280, message);
			}

			try {
				this.Modulus = new BigNumber(1, value);
				this.PublicExponent = new BigNumber(1, reader.ReadOctetString());
			} catch (Exception) {
				message = "Error decoding key: password was incorrect.";
				throw new EngineException(280, message);
			}

			InitializeKey(providerName);
		}
	}
}
