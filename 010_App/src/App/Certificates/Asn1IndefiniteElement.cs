/*
 * Element of any tag: tag checks are off, and the tag read is kept.
 */
namespace App.Certificates {
	internal sealed class Asn1IndefiniteElement : Asn1Element
	{
		public Asn1IndefiniteElement()
		{
			SetValidateTag(false);
		}

		protected internal override void OnDecoded()
		{
			AdoptTag();
		}
	}
}
