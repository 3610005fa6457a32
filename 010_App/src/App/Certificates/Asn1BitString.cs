/*
 * BIT STRING element with tag 3, encoded from Content through BerStream.WriteBitString.
 */
namespace App.Certificates {
	internal sealed class Asn1BitString : Asn1Element
	{
		public Asn1BitString()
		{
			this.Tag = 3;
		}

		public override void EncodeTo(BerStream stream)
		{
			stream.WriteBitString(Content, this.Tag);
		}
	}
}
