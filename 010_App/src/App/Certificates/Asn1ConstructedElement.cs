/*
 * Decodes a constructed BER element as a list of child elements, each made by the subclass's
 * CreateChildElement. Decoding can resume across calls: an unfinished last child is picked up
 * again before any new child is made. The default tag is 49 (0x31, the constructed SET tag).
 */
namespace App.Certificates {
	internal abstract class Asn1ConstructedElement : Asn1Element
	{
		internal NativeObjectList Children = new NativeObjectList();
		private int consumedLength = 0;

		public Asn1ConstructedElement()
		{
			base.Tag = 49;
		}

		public void AddChild(Asn1Element child)
		{
			Children.Add(child);
		}

		public int GetKeepEncoding()
		{
			return Children.GetCount();
		}

		public Asn1Element GetChild(int index)
		{
			return (Asn1Element)Children.GetItem(index);
		}

		protected internal override int DecodeContent(byte[] data, int offset)
		{
			while (!isComplete) {
				Asn1Element child;
				int count = Children.GetCount();
				if ((count > 0) && !(GetChild(count - 1).isComplete)) {
					child = GetChild(count - 1);
				} else {
					child = CreateChildElement();
					Children.Add(child);
				}
				// Children are not tag-checked while decoding. AdoptTag then keeps the tag
				// actually read, so re-encoding reproduces it.
				child.SetValidateTag(false);
				offset = child.DecodeElement(data, offset);
				if (!child.isComplete) {
					return offset;
				}
				child.AdoptTag();
				offset = this.CheckChildEnd(child.headerLength + child.contentLength, data, offset);
			}
			return offset;
		}

		protected internal abstract Asn1Element CreateChildElement();

		/// <summary>
		/// Adds the finished child's size to consumedLength. With a definite length, the element is
		/// done once that total reaches contentLength; for example, children of 3 and 3 bytes fill
		/// a length of 6. With an indefinite length, it is done when 00 00 comes next, and those
		/// two bytes are consumed.
		/// </summary>
		protected internal int CheckChildEnd(int length, byte[] data, int offset)
		{
			consumedLength += length;
			if (isIndefinite) {
				if (data.Length > offset + 1 && ReadByte(data, offset) == 0 && ReadByte(data, offset + 1) == 0) {
					isComplete = true;
					// if tags are encoded indefinitely, consume 0000
					offset += 2;
				}
			} else if (consumedLength >= contentLength) {
				isComplete = true;
			}
			return offset;
		}

		public abstract override void EncodeTo(BerStream stream);
	}
}
