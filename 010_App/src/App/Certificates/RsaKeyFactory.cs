/*
 * Turns RSA key spec objects into key objects with BER-encoded bytes. CreateRsaPublicKey accepts
 * only an IRsaPublicKeySpec. CreateRsaKeyParams uses the spec's runtime type to choose between a
 * class holding eight values and a stub holding two, and throws System.Exception for anything
 * else. The nested classes copy BigNumber references at construction and build bytes on demand in
 * EncodePublicKey from nested BerStream outputs.
 */
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;

namespace App.Certificates {
#region KeyFactoryRSA

	internal sealed class RsaKeyFactory : KeyAlgorithmFactory {

		internal RsaKeyFactory() : base(null) {
		}

		internal RsaKeyFactory(string name) : base(name) {
		}

		/// <summary>
		/// Null or any other IKeyParams throws before anything is built.
		/// </summary>
		public override PublicKeyInfo CreateRsaPublicKey(IKeyParams spec) {
			if (!(spec is IRsaPublicKeySpec))
				throw new System.Exception("KeySpec must be an RSA public key spec.");
			return new RsaPublicKeyBlob((IRsaPublicKeySpec)spec);
		}

		/// <summary>
		/// The RsaKeyParams test sits inside the IRsaSpecBase test, so an RsaKeyParams reaches the
		/// eight-value class only if it is also an IRsaSpecBase. Every other IRsaSpecBase gets the
		/// two-value stub, and anything else, null included, throws.
		/// </summary>
		public override PrivateKeyInfo CreateRsaKeyParams(IKeyParams spec) {
			if (spec is IRsaSpecBase) {
				if (spec is RsaKeyParams)
					return new RsaFullKeyBlob((RsaKeyParams)spec);
				else 
					return new RsaPublicKeyStub((IRsaSpecBase)spec);
				
			}
			throw new System.Exception("KeySpec must be an RSA public key spec.");
		}
		
		#region RSAPublicKeyImpl

		private sealed class RsaPublicKeyBlob : IRsaPublicKey, PublicKeyInfo, IKeyEncoder, IEncodedKey {
			private BigNumber modulus = null;

			private BigNumber exponent = null;

			/// <summary>
			/// Only the two BigNumber references are kept; the spec itself is not stored.
			/// </summary>
			internal RsaPublicKeyBlob(IRsaPublicKeySpec spec)
			{
				this.modulus = spec.c();
				this.exponent = spec.e();
			}

			public BigNumber GetExponent()
			{
				return this.exponent;
			}

			public BigNumber GetModulus()
			{
				return this.modulus;
			}

			/// <summary>
			/// The algorithm part is the RSA encryption OID followed by a NULL, wrapped under tag
			/// 48 at the end. The key part is the modulus and exponent as tag-2 values with
			/// SetSequenceTag applied, then given a zero first byte and written under tag 3.
			/// SetSequenceTag is applied once more to the whole before the bytes are returned.
			/// </summary>
			public byte[] EncodePublicKey()
			{
				BerStream stream;
				byte[] algorithm;
				byte[] keyData;
				byte[] bitString;

				stream = new BerStream();
				stream.WriteObjectIdentifier("1.2.840.113549.1.1.1");
				stream.WriteNull();
				algorithm = stream.GetEncodedBytes();
				stream = new BerStream();
				stream.WriteBytes(this.modulus.V(), 2);
				stream.WriteBytes(this.exponent.V(), 2);
				stream.SetSequenceTag();
				keyData = stream.GetEncodedBytes();
				bitString = new byte[keyData.Length + 1];
				Array.Copy(keyData, 0, bitString, 1, keyData.Length);
				// 00 to denote bit length % 8 == 0
				bitString[0] = 0;
				stream = new BerStream();
				stream.WriteBytes(algorithm, 48);
				stream.WriteBytes(bitString, 3);
				stream.SetSequenceTag();
				return stream.GetEncodedBytes();
			}

			// inherited
			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			// inherited
			public override bool Equals(Object s)
			{
				// Equal to any IRsaPublicKey with an equal modulus and exponent, whatever its
				// class.
				if (!(s is IRsaPublicKey)) {
					return false;
				} else {
					IRsaPublicKey other = (IRsaPublicKey) s;
					return (other.GetModulus().Equals(this.modulus) && other.GetExponent().Equals(this.exponent));
				}
			}
		}

		#endregion

		#region RSAPrivateCrtKeyImpl

		private sealed class RsaFullKeyBlob : ICertKeyInfo, IRsaKey, PrivateKeyInfo, IKeyEncoder, IEncodedKey
		{
			
			private BigNumber modulus = null;

			private BigNumber publicExponent = null;

			private BigNumber privateExponent = null;

			private BigNumber prime1 = null;

			private BigNumber prime2 = null;

			private BigNumber exponent1 = null;

			private BigNumber exponent2 = null;

			private BigNumber coefficient = null;


			/// <summary>
			/// modulus and publicExponent come from calls made through the IRsaSpecBase cast. The
			/// other six values come from calls on spec as RsaKeyParams, and the spec itself is not
			/// kept.
			/// </summary>
			internal RsaFullKeyBlob(RsaKeyParams spec)
			{
				this.modulus = ((IRsaSpecBase)spec).c();
				this.publicExponent = ((IRsaSpecBase)spec).e();
				privateExponent = spec.c();
				this.prime1 = spec.e();
				this.prime2 = spec.Q();
				this.exponent1 = spec.h();
				this.exponent2 = spec.l();
				this.coefficient = spec.M();
			}

			public BigNumber GetPrivateExponent()
			{
				return privateExponent;
			}

			public BigNumber GetPrime1()
			{
				return prime1;
				
			}

			public BigNumber GetPrime2()
			{
				return prime2;
			}

			public BigNumber GetExponent1()
			{
				return exponent1;
			}

			public BigNumber GetExponent2()
			{
				return exponent2;
			}

			public BigNumber GetCoefficient()
			{
				return coefficient;
			}

			public BigNumber GetPublicExponent()
			{
				return publicExponent;
			}

			public BigNumber GetModulus()
			{
				return modulus;
			}

			/// <summary>
			/// Builds two layers. The inner layer is integer 0 and the eight BigNumbers in the call
			/// order below, finished with SetSequenceTag. The outer layer is integer 0, then the
			/// algorithm bytes under tag 48, then the inner bytes under tag 4, finished the same
			/// way. Anything that parses this output must follow this exact order.
			/// </summary>
			public byte[] EncodePublicKey()
			{
				BerStream stream;
				byte[] algorithm;
				byte[] keyData;

				stream = new BerStream();
				stream.WriteObjectIdentifier("1.2.840.113549.1.1.1");
				stream.WriteNull();
				algorithm = stream.GetEncodedBytes();
				stream = new BerStream();
				stream.WriteInteger(0);
				stream.WriteBytes(modulus.V(), 2);
				stream.WriteBytes(privateExponent.V(), 2);
				stream.WriteBytes(publicExponent.V(), 2);
				stream.WriteBytes(prime1.V(), 2);
				stream.WriteBytes(prime2.V(), 2);
				stream.WriteBytes(exponent1.V(), 2);
				stream.WriteBytes(exponent2.V(), 2);
				stream.WriteBytes(coefficient.V(), 2);
				stream.SetSequenceTag();
				keyData = stream.GetEncodedBytes();
				stream = new BerStream();
				stream.WriteInteger(0);
				stream.WriteBytes(algorithm, 48);
				stream.WriteBytes(keyData, 4);
				stream.SetSequenceTag();
				return stream.GetEncodedBytes();
			}

			// inherited
			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			// inherited
			public override bool Equals(Object s)
			{
				// Equal only to an ICertKeyInfo whose eight values all compare equal.
				if (!(s is ICertKeyInfo)) {
					return false;
				} else {
					ICertKeyInfo other = (ICertKeyInfo)s;
					return (other.GetModulus().Equals(this.modulus) && other.GetPrivateExponent().Equals(this.privateExponent) && other.GetPublicExponent().Equals(this.publicExponent) && other.GetPrime1().Equals(this.prime1)
						&& other.GetPrime2().Equals(this.prime2) && other.GetExponent1().Equals(this.exponent1) && other.GetExponent2().Equals(this.exponent2) && other.GetCoefficient().Equals(this.coefficient));
						
				}
			}
		}

		/// <summary>
		/// Keeps only the modulus and public exponent, for an IRsaSpecBase that is not an
		/// RsaKeyParams.
		/// </summary>
		private sealed class RsaPublicKeyStub : IRsaKey, PrivateKeyInfo, IKeyEncoder, IEncodedKey
		{

			private BigNumber modulus = null;

			private BigNumber publicExponent = null;

			internal RsaPublicKeyStub(IRsaSpecBase spec)
			{
				this.modulus = spec.c();
				this.publicExponent = spec.e();
			}

			public BigNumber GetPublicExponent()
			{
				return publicExponent;
			}

			public BigNumber GetModulus()
			{
				return modulus;
			}

			/// <summary>
			/// Always returns null, so callers must cope with having no encoding for this key type.
			/// </summary>
			public byte[] EncodePublicKey()
			{
				return null;
			}

			// inherited
			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			// inherited
			public override bool Equals(Object s)
			{
				// Equal to any IRsaKey with an equal modulus and public exponent.
				if (!(s is IRsaKey))
				{
					return false;
				}
				else
				{
					IRsaKey other = (IRsaKey)s;
					return (other.GetModulus().Equals(this.modulus) && other.GetPublicExponent().Equals(this.publicExponent));
				}
			}

		} // class

		#endregion
	}

#endregion
}
