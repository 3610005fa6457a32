/*
 * Decodes a BER-encoded DSA private key. After reading the outer element's version, it reads
 * prime, subprime and generator (directly, or from parameters nested after an object identifier),
 * then an optional public value and the private value; InitializeKey then builds Key and
 * Parameters.
 */
using System;

namespace App.Certificates {
	internal sealed class EncryptedDsaKey : DsaKeyBase {

		internal EncryptedDsaKey(byte[] data, string providerName) {
			BerStream reader, paramsReader;
			int version;
			Exception error;
			string message;

			try {
				reader = new BerStream(data);
				paramsReader = reader;
				try {
					reader.TrimToElement();
					version = reader.ReadInteger();
				} catch (Exception decodeError) {
					error = decodeError;
					message = "Error decoding key: password was incorrect.";
					throw new EngineException(280, message);
				}

				byte[] value = reader.ReadOctetString();
				BerStream algorithmReader;
				string algorithmOid;

				// Bit 0x10 (set in a SEQUENCE tag, 0x30) means an OID plus nested parameters, so
				// the domain values come from paramsReader.
				if ((reader.GetTag() & 0x10) == 0x10) {
					algorithmReader = new BerStream(value);
					algorithmOid = algorithmReader.ReadObjectIdentifier();
					paramsReader = new BerStream(algorithmReader.ReadOctetString());
					value = paramsReader.ReadOctetString();
				}

				if ((paramsReader.GetTag() & 0x2) != 0x2) {
					message = "Unknown ASN.1 format for DSA key.";
					throw new EngineException(280, message);
				}

				Prime = new BigNumber(1, value);
				SubPrime = new BigNumber(1, paramsReader.ReadOctetString());
				Generator = new BigNumber(1, paramsReader.ReadOctetString());
				value = reader.ReadOctetString();
				if ((reader.GetTag() & 0x4) == 0x4) {
					reader = new BerStream(value);
					value = reader.ReadOctetString();
				}

				if ((reader.GetTag() & 0x2) != 0x2) {
					message = "Unknown ASN.1 format for DSA key.";
					throw new EngineException(280, message);
				}

				// With another element left, the integer just read is the public value and the
				// next is the private one; otherwise it is the private value alone.
				if (reader.HasNextElement()) {
					PublicValue = new BigNumber(1, value);
					value = reader.ReadOctetString();
					if ((reader.GetTag() & 0x2) != 0x2) {
						message = "Unknown ASN.1 format for DSA key.";
						throw new EngineException(280, message);
					}
				}

				this.PrivateValue = new BigNumber(1, value);
			} catch (Exception ex) {
				// This catch also turns the format errors thrown above into the decoding message.
				error = ex;
				message = "Error decoding key: password was incorrect.";
				throw new EngineException(280, message);
			}

			InitializeKey(providerName);
		}
	}
}
