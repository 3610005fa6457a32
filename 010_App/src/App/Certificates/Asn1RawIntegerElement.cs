/*
 * INTEGER element with tag 2 that writes its Content bytes exactly as they are.
 */
namespace App.Certificates {
	internal class Asn1RawIntegerElement : Asn1Element
	{
		public Asn1RawIntegerElement()
		{
			this.Tag = 2;
		}

		public override void EncodeTo(BerStream stream)
		{
			stream.WriteBytes(this.Content, this.Tag);
		}
	}
}
