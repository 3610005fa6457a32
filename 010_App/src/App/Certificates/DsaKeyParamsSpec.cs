/*
 * Holds four BigNumbers given at construction and returns them unchanged. It has no setters and
 * does no checks, so nulls pass straight through. DsaKeyFactory.CreateDsaKeyParams accepts only
 * this type.
 */
namespace App.Certificates {
	internal sealed class DsaKeyParamsSpec : IKeyParams
	{
		private BigNumber prime = null;

		private BigNumber subprime = null;

		private BigNumber generator = null;

		private BigNumber publicValue = null;

		public DsaKeyParamsSpec(BigNumber prime, BigNumber subprime, BigNumber generator, BigNumber publicValue)
		{
			this.prime = prime;
			this.subprime = subprime;
			this.generator = generator;
			this.publicValue = publicValue;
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

		public BigNumber GetPublicValue()
		{
			return this.publicValue;
		}
	}
}
