/*
 * Turns DSA key spec objects into key objects that can produce BER-encoded bytes. Each Create
 * method checks the spec's runtime type and throws System.Exception on a mismatch. Otherwise it
 * wraps the spec's BigNumbers in a private nested class. Those classes read the values once, keep
 * them as a DsaDomainParams plus one separate BigNumber, and build their bytes on demand in
 * EncodePublicKey by nesting several BerStream outputs.
 */
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;

namespace App.Certificates
{
	#region KeyFactoryDSA

	internal sealed class DsaKeyFactory : KeyAlgorithmFactory 
	{
		internal DsaKeyFactory() : base(null) 
		{
		}

		internal DsaKeyFactory(String name) : base(name)
		{
		}

		/// <summary>
		/// Only a DsaPublicKeySpec is accepted; null or any other IKeyParams throws.
		/// </summary>
		public override PublicKeyInfo CreateDsaPublicKey(IKeyParams spec)
		{
			if (!(spec is DsaPublicKeySpec))
				throw new System.Exception("KeySpec must be a DSA public key spec.");
			return new DsaPublicKeyBlob((DsaPublicKeySpec)spec);
		}

		/// <summary>
		/// Only a DsaKeyParamsSpec is accepted; null or any other IKeyParams throws.
		/// </summary>
		public override PrivateKeyInfo CreateDsaKeyParams(IKeyParams spec)
		{
			if (!(spec is DsaKeyParamsSpec))
				throw new System.Exception("KeySpec must be a DSA public key spec.");
			return new DsaPublicKeyStub((DsaKeyParamsSpec)spec);
		}
		
	#region DSAParametersImpl
		// This structure encapsulates the three DSA algorithm parameters: P, Q and G.
		// The encoding of this structure is as follows:
		// Dss-Parms ::= SEQUENCE {
		// p INTEGER,
		// q INTEGER,
		// g INTEGER
		// }
		private sealed class DsaDomainParams : DsaParameterSet
		{
			private BigNumber prime = null;

			private BigNumber subprime = null;

			private BigNumber generator = null;

			internal DsaDomainParams(BigNumber prime, BigNumber subprime, BigNumber generator)
			{
				this.prime = prime;
				this.subprime = subprime;
				this.generator = generator;
			}

			public BigNumber GetPrime()
			{
				return this.prime;
			}

			public BigNumber GetSubprime()
			{
				return this.subprime;
			}

			public BigNumber GetGenerator()
			{
				return this.generator;
			}

		}
	#endregion

	#region DSAPublicKeyImpl
	// The DSA public key using the following encoding for SubjectPublicKeyInfo (an X.509 v3 certificate).
		private sealed class DsaPublicKeyBlob : IDsaPublicKey, IDsaKeyInfo, PublicKeyInfo, IKeyEncoder {

			private BigNumber publicValue = null;

			private DsaParameterSet parameters = null;

			/// <summary>
			/// Values are read from the spec just once. The spec reference itself is not stored,
			/// and the fields are never reassigned afterwards.
			/// </summary>
			internal DsaPublicKeyBlob(DsaPublicKeySpec spec)
			{
				this.publicValue = spec.GetPrime();
				parameters = new DsaDomainParams(spec.GetSubprime(), spec.GetGenerator(), spec.GetPublicValue());
			}

			public BigNumber GetPublicValue()
			{
				return this.publicValue;
			}

			public DsaParameterSet GetDomainParams()
			{
				return parameters;
			}

			/// <summary>
			/// Builds the bytes from the inside out. First it writes the three domain values as
			/// tag-2 values. Next it writes the DSA algorithm OID followed by those bytes under tag
			/// 48. Then it writes the public value as a tag-2 value and prefixes it with one byte.
			/// Finally, the algorithm bytes go under tag 48 and the prefixed key under tag 3, and
			/// SetSequenceTag is applied before the result is taken.
			/// </summary>
			public byte[] EncodePublicKey()
			{
				BerStream stream = new BerStream();
				stream.WriteBytes(parameters.GetPrime().V(), 2);
				stream.WriteBytes(parameters.GetSubprime().V(), 2);
				stream.WriteBytes(parameters.GetGenerator().V(), 2);
				byte[] domain = stream.GetEncodedBytes();
				stream = new BerStream();
				byte[] algorithm;
				byte[] keyData;

				stream.WriteObjectIdentifier("1.2.840.10040.4.1");
				// OID AlgorithmParameters
				stream.WriteBytes(domain, 48);
				algorithm = stream.GetEncodedBytes();
				stream = new BerStream();
				stream.WriteBytes(this.publicValue.V(), 2);
				// Integer Y
				keyData = stream.GetEncodedBytes();
				// The extra leading byte is the BIT STRING count of unused bits in the last byte.
				// It is 0 because the key data is made of whole bytes.
				byte[] bitString = new byte[keyData.Length + 1];
				Array.Copy(keyData, 0, bitString, 1, keyData.Length);
				bitString[0] = 0;
				stream = new BerStream();
				stream.WriteBytes(algorithm, 48);
				stream.WriteBytes(bitString, 3);
				stream.SetSequenceTag();
				return stream.GetEncodedBytes();
			}

			// inherited comment
			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			// inherited comment
			public override bool Equals(Object s)
			{
				// Equal to any IDsaPublicKey, whatever its class, whose three domain values and
				// public value all compare equal under BigNumber.Equals.
				if (!(s is IDsaPublicKey))
				{
					return false;
				}
				else
				{
					IDsaPublicKey other = (IDsaPublicKey)s;
					DsaParameterSet otherParams = other.GetDomainParams();
					return (otherParams.GetPrime().Equals(parameters.GetPrime()) && otherParams.GetSubprime().Equals(parameters.GetSubprime()) && otherParams.GetGenerator().Equals(parameters.GetGenerator()) && other.GetPublicValue().Equals(this.publicValue));
				}
			}
		} // class
	#endregion

	#region DSAPrivateKeyImpl
		private sealed class DsaPublicKeyStub : DsaPublicKeyInfo, IDsaKeyInfo, PrivateKeyInfo, IKeyEncoder
		{
			private BigNumber publicValue = null;
			private DsaParameterSet parameters = null;

			/// <summary>
			/// As in the public-key class, values are taken from the spec once and the spec itself
			/// is not kept.
			/// </summary>
			internal DsaPublicKeyStub(DsaKeyParamsSpec spec)
			{
				this.publicValue = spec.GetPrime();
				parameters = new DsaDomainParams(spec.GetSubprime(), spec.GetGenerator(), spec.GetPublicValue());
			}

			public BigNumber GetPublicValue()
			{
				return this.publicValue;
			}

			public DsaParameterSet GetDomainParams()
			{
				return parameters;
			}

			/// <summary>
			/// Uses the same inner parts as the public-key form, but builds a different outer
			/// layer. It writes integer 0, then the algorithm bytes under tag 48, then the tag-2
			/// value under tag 4 with no leading zero byte, and finishes with SetSequenceTag.
			/// </summary>
			public byte[] EncodePublicKey() 
			{
				BerStream stream = new BerStream();
				stream.WriteBytes(parameters.GetPrime().V(), 2);
				stream.WriteBytes(parameters.GetSubprime().V(), 2);
				stream.WriteBytes(parameters.GetGenerator().V(), 2);
				byte[] domain = stream.GetEncodedBytes();
				stream = new BerStream();
				stream.WriteObjectIdentifier("1.2.840.10040.4.1");
				// OID AlgorithmParameters
				stream.WriteBytes(domain, 48);
				byte[] algorithm = stream.GetEncodedBytes();
				stream = new BerStream();
				stream.WriteBytes(this.publicValue.V(), 2);
				byte[] keyData = stream.GetEncodedBytes();
				stream = new BerStream();
				stream.WriteInteger(0);
				stream.WriteBytes(algorithm, 48);
				stream.WriteBytes(keyData, 4);
				stream.SetSequenceTag();
				return stream.GetEncodedBytes();
			}

			// inherited comment
			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			// inherited comment
			public override bool Equals(Object s) 
			{
				// Equal to any DsaPublicKeyInfo whose domain values and public value all compare
				// equal.
				if (!(s is DsaPublicKeyInfo))
				{
					return false;
				}
				else
				{
					DsaPublicKeyInfo other = (DsaPublicKeyInfo)s;
					DsaParameterSet otherParams = other.GetDomainParams();
					return (otherParams.GetPrime().Equals(parameters.GetPrime()) && otherParams.GetSubprime().Equals(parameters.GetSubprime()) && otherParams.GetGenerator().Equals(parameters.GetGenerator()) && other.GetPublicValue().Equals(this.publicValue));
				}
			}
		} // class
	#endregion
	} // class
	#endregion
}
