/*
 * INTEGER element with tag 2, held as an int Value built from at most four content bytes.
 */
namespace App.Certificates {
	internal class Asn1IntegerElement : Asn1Element
	{
		internal int Value;
		
		public Asn1IntegerElement() 
		{
			base.Tag = 2;
		}

		public override void EncodeTo(BerStream stream)
		{
			stream.WriteIntegerTagged(this.Value, base.Tag);
		}

		/// <summary>
		/// Sign-extends from the first byte; for example, FF 7F gives -129 and 01 00 gives 256.
		/// </summary>
		protected internal override void OnDecoded()
		{
			if (contentLength > 4) {
				throw new EngineException(446, "Error decoding.");
			}
			Value = ((Content[0] & 128) != 0) ? -1 : 0;
			for (int i = 0; i < contentLength; ++i) {
				Value = (Value << 8) | (Content[i] & 255);
			}
		}
	}
}
