/*
 * Turns an OBJECT IDENTIFIER (tag 6) into dotted text once its content has been read, and encodes
 * Identifier through BerStream.
 */
using System.Text;

namespace App.Certificates {
	internal class Asn1ObjectIdentifier : Asn1Element
	{
		internal string Identifier;

		public Asn1ObjectIdentifier()
		{
			base.Tag = 6;
		}

		public override void EncodeTo(BerStream stream)
		{
			stream.WriteObjectIdentifierTagged(this.Identifier, base.Tag);
		}

		protected internal override void OnDecoded()
		{
			this.Identifier = FormatSubidentifiers(DecodeSubidentifiers());
		}

		/// <summary>
		/// Each subidentifier is base-128, with the high bit marking that more bytes follow; for
		/// example, 0x81 0x00 gives 128. Values go into k starting at index 1, so at most 254 fit,
		/// and index 0 is left free for splitting the first value. For example, content 2A 03
		/// becomes 1.2.3.
		/// </summary>
		private int[] DecodeSubidentifiers()
		{
			int i = 1;
			int[] k = new int[255];
			if (contentLength == 0) {
				throw new EngineException(446, "Error decoding.");
			}
			int j = 0;
			int l = contentLength;
			while (l > 0) {
				int n = 0;
				int m;
				do {
					if (l <= 0 || j >= Content.Length) {
						throw new EngineException(446, "Error decoding.");
					}
					m = Content[j++] & 255;
					// If any of the top seven bits are already set, one more 7-bit shift would
					// overflow an int.
					if ((n & -33554432) != 0) {
						throw new EngineException(446,
							"Error decoding: subidentifier too loong.");
					}
					n = (n << 7) + (m & ~128);
					l--;
				} while ((m & 128) != 0);
				if (i == 255) {
					throw new EngineException(446,
						"Error decoding: MaxObjID value (" + 255
						+ ") has been reached.");
				}
				k[i++] = n;
			}
			int[] arrayOfInt2 = new int[i];
			ArrayHelper.Copy(k, 0, arrayOfInt2, 0, i);
			// The first encoded value equals 40*X+Y; for example 42 becomes 1.2. Values of 80 or
			// more all belong to X=2, with Y equal to the value minus 80.
			int i1 = arrayOfInt2[1];
			arrayOfInt2[0] = i1 >= 80 ? 2 : i1 / 40;
			arrayOfInt2[1] = i1 - 40 * arrayOfInt2[0];
			return arrayOfInt2;
		}

		private static string FormatSubidentifiers(int[] values)
		{
			StringBuilder localStringBuffer = new StringBuilder();
			int count = values.Length;
			int i = 0;
			while (i < count)
			{
				// Masking with 0xFFFFFFFFL prints each value as an unsigned number.
				localStringBuffer.Append(0xFFFFFFFFL & values[i]);
				if (i < count - 1)
				{
					localStringBuffer.Append('.');
				}
				i++;
			}
			return localStringBuffer.ToString();
		}
	}
}
