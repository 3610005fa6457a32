/*
 * UTCTime element (tag 23) that holds text. Tag checks are off; after decoding, Text is built from
 * Content, and the tag read replaces Tag.
 */
namespace App.Certificates {
	internal sealed class Asn1UtcTimeElement : Asn1Element
	{
		internal string Text = "";

		public Asn1UtcTimeElement()
		{
			base.Tag = 23;
			SetValidateTag(false);
		}

		public override void EncodeTo(BerStream stream)
		{
			stream.WriteBytes(ByteSegments.GetBytes(this.Text), base.Tag);
		}

		protected internal override void OnDecoded()
		{
			Text = ByteSegments.GetString(Content);
			base.Tag = tagByte;
		}
	}
}
