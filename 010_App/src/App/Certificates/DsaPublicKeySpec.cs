/*
 * Holds four BigNumbers given at construction, with read-only getters and no validation. It has
 * the same shape as DsaKeyParamsSpec, but DsaKeyFactory chooses its path by runtime type, so only
 * this class reaches CreateDsaPublicKey.
 */
namespace App.Certificates
{
	#region KeySpecDSAPublicKey
	// This class associates a DSA public key with its parameters.

	internal sealed class DsaPublicKeySpec : IKeyParams
	{
		private BigNumber prime = null;

		private BigNumber subprime = null;

		private BigNumber generator = null;

		private BigNumber publicValue = null;

		public DsaPublicKeySpec(BigNumber prime, BigNumber subprime, BigNumber generator, BigNumber publicValue)
		{
			this.prime = prime;
			this.subprime = subprime;
			this.generator = generator;
			this.publicValue = publicValue;
		}

		public BigNumber GetPrime()
		{
			return prime;
		}

		public BigNumber GetSubprime()
		{
			return subprime;
		}
		
		public BigNumber GetGenerator()
		{
			return generator;
		}

		public BigNumber GetPublicValue()
		{
			return publicValue;
		}
	}
	#endregion
}
