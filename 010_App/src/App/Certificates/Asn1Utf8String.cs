/*
 * UTF8String element with tag 12, written from its raw Content bytes.
 */
namespace App.Certificates {
	internal sealed class Asn1Utf8String : Asn1Element
	{

		public Asn1Utf8String()
		{
			this.Tag = 12;
		}

		public override void EncodeTo(BerStream stream)
		{
			stream.WriteBytes(Content, this.Tag);
		}
	}
}
