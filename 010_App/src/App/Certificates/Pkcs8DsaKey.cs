/*
 * Decodes a BER-encoded DSA public key. Prime, subprime and generator come either from the outer
 * element or from parameters nested after an object identifier, and the public value follows,
 * plain or inside a bit string. No private value is set, so InitializeKey builds Key and
 * Parameters stays null.
 */
using System;

namespace App.Certificates {
	internal sealed class Pkcs8DsaKey : DsaKeyBase {

		internal Pkcs8DsaKey(byte[] data, string providerName) {
			BerStream reader, paramsReader;
			byte[] value;
			Exception error;
			string message;

			try {
				reader = new BerStream(data);
				paramsReader = reader;
				value = null;

				try {
					reader.TrimToElement();
					value = reader.ReadOctetString();
				} catch (Exception decodeError) {
					error = decodeError;
					message = "Error decoding key: password was incorrect.";
					throw new EngineException(280, message);
				}

				BerStream algorithmReader;
				string algorithmOid;
				int unusedBits;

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
				// For a bit string (tag bits 0x03), the first byte, an unused-bits count, is
				// dropped and the rest is parsed as a nested element holding the public value.
				if ((reader.GetTag() & 0x3) == 0x3) {
					unusedBits = value[0];
					reader = new BerStream(ByteSegments.CopyRange(value, 1, value.Length - 1));
					reader.TrimToElement();
					value = reader.ReadOctetString();
				}

				if ((reader.GetTag() & 0x2) != 0x2) {
					message = "Unknown ASN.1 format for DSA key.";
					throw new EngineException(280, message);
				}

				PublicValue = new BigNumber(1, value);
			} catch (Exception ex) {
				// Format errors thrown above are caught here too and rethrown with the decoding
				// message.
				error = ex;
				message = "Error decoding key: password was incorrect.";
				throw new EngineException(280, message);
			}

			InitializeKey(providerName);
		}
	}
}
