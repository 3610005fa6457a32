/*
 * OCTET STRING element with tag 4, written from its Content bytes.
 */
namespace App.Certificates {
	internal class Asn1OctetString : Asn1Element
	{
		public Asn1OctetString()
		{
			this.Tag = 4;
		}

		/// <summary>
		/// Stores the given array itself as Content; it is not copied.
		/// </summary>
		public Asn1OctetString(byte[] content)
		{
			this.Tag = 4;
			Content = content;
		}

		public override void EncodeTo(BerStream stream)
		{
			stream.WriteBytes(Content, this.Tag);
		}
	}
}
