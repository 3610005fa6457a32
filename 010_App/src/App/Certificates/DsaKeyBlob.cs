/*
 * Reads a DSA key blob through ByteBuffer: two leading ReadInt32 values are skipped, then prime,
 * generator, subprime, public and private values follow in that order. Any read failure becomes
 * EngineException 280 before InitializeKey runs.
 */
using System;

namespace App.Certificates {
	internal sealed class DsaKeyBlob : DsaKeyBase {

		public DsaKeyBlob(byte[] data, string providerName) {
			ByteBuffer buffer = new ByteBuffer(data);
			string message;

			try {
				buffer.ReadInt32();
				buffer.ReadInt32();
				this.Prime = new BigNumber(1, buffer.ReadBitBytes());
				this.Generator = new BigNumber(1, buffer.ReadBitBytes());
				this.SubPrime = new BigNumber(1, buffer.ReadBitBytes());
				this.PublicValue = new BigNumber(1, buffer.ReadBitBytes());
				this.PrivateValue = new BigNumber(1, buffer.ReadBitBytes());
			} catch (Exception) {
				message = "Error decoding key: password was incorrect.";
				throw new EngineException(280, message);
			}

			InitializeKey(providerName);
		}
	}
}
