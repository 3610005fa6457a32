/*
 * Decodes and encodes one BER element. DecodeElement drives the work: DecodeHeader reads the tag
 * and length, DecodeContent takes the value bytes, and OnDecoded lets subclasses turn Content into
 * typed values. The fields below carry state between calls, so an element can be given a buffer
 * that ends partway through and be called again; each call returns the offset it reached. Encoding
 * builds a fresh BerStream and calls the virtual EncodeTo.
 */
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;

namespace App.Certificates
{
	internal class Asn1Element
	{
		/// <summary>
		/// Defaults to 5, the universal NULL tag; subclasses set their own tag in their
		/// constructors.
		/// </summary>
		internal int Tag = 5;
		internal byte[] Content = new byte[0];
		internal bool validateTag = true;
		internal bool keepEncoding = true;
		/// <summary>
		/// Counts the tag byte plus the length bytes: 2 in short form, or 4 for a length written as
		/// 0x82 0x01 0x00.
		/// </summary>
		internal int headerLength = 0;
		internal int tagByte = 0;
		internal int contentLength = 0;
		internal bool isIndefinite = false;
		internal bool hasLength = false;
		internal bool isComplete = false;

		public void SetTag(int tag)
		{
			this.Tag = tag;
		}

		public void SetValidateTag(bool value)
		{
			validateTag = value;
		}

		public void SetKeepEncoding(bool value)
		{
			keepEncoding = value;
		}

		public bool GetKeepEncoding()
		{
			return keepEncoding;
		}

		public virtual void EncodeTo(BerStream stream)
		{
			stream.WriteBytes(Content, this.Tag);
		}

		public void DecodeComplete(byte[] data)
		{
			DecodeElement(data, 0);
			if (!isComplete) {
				throw new EngineException(447, "No more data.");
			}
		}

		/// <summary>
		/// The hasLength guard makes sure the header is read only once. A definite zero length
		/// finishes here, skipping both the tag check and OnDecoded, so subclasses keep their
		/// default values when the content is empty.
		/// </summary>
		public virtual int DecodeElement(byte[] data, int offset)
		{
			if (isComplete) {
				return offset;
			}

			if (!hasLength) {
				offset = DecodeHeader(data, offset);
				if (!hasLength) {
					return offset;
				}
				if (!isIndefinite && contentLength == 0) {
					isComplete = true;
					return offset;
				}
				if (validateTag) {
					CheckTypeMatch();
				}
			}

			offset = DecodeContent(data, offset);
			if (isComplete) {
				OnDecoded();
			}
			return offset;
		}

		protected internal virtual int DecodeContent(byte[] data, int offset)
		{
			// Primitive content needs a definite length; the indefinite form throws here.
			if (isIndefinite) {
				throw new EngineException(702, "Not implemented.");
			}
			// If too few bytes are left, the offset comes back unchanged and isComplete stays
			// false, so a later call can retry.
			if (hasLength && contentLength <= data.Length - offset) {
				Content = ByteSegments.CopyRange(data, offset, contentLength);
				offset += contentLength;
				isComplete = true;
			} else {
				return offset;
			}

			offset = DecodeEndOfContent(data, offset);
			return offset;
		}

		protected internal virtual void OnDecoded()
		{
		}

		/// <summary>
		/// Needs at least two bytes, or nothing is consumed. Multi-byte tag numbers (low five bits
		/// all set) are rejected.
		/// </summary>
		public int DecodeHeader(byte[] data, int offset)
		{
			if (data.Length - offset < 2) {
				return offset;
			}
			tagByte = ReadByte(data, offset++);
			int count = 1;
			if ((tagByte & 31) == 31) {
				throw new EngineException(305, "Unsupported version.");
			}
			int lengthByte = ReadByte(data, offset++);
			count++;
			// A tag byte and length byte that are both zero, ignoring bit 0x20, form the
			// end-of-contents marker. It completes the element while hasLength stays false.
			isComplete = (tagByte & ~32) == 0 && (lengthByte & ~32) == 0;
			if (isComplete) {
				return offset;
			}
			// In long form, the low seven bits count the length bytes that follow, at most four. A
			// count of zero means an indefinite length.
			if ((lengthByte & 128) > 0) {
				lengthByte &= ~128;
				isIndefinite = lengthByte == 0;
				if (isIndefinite) {
					hasLength = true;
					return offset;
				}
				if (lengthByte > 4) {
					throw new EngineException(446, "Error decoding.");
				}
				contentLength = 0;
				// If the length bytes have not all arrived, this backs up over the tag and first
				// length byte so the next call rereads the whole header.
				if (offset + lengthByte > data.Length) {
					return offset - 2;
				}
				for (int j = 0; j < lengthByte; j++) {
					contentLength = contentLength << 8 | ReadByte(data, offset++);
					count++;
				}
				// Four length bytes with the top bit set shift into a negative int.
				if (contentLength < 0) {
					throw new EngineException(446, "Error decoding.");
				}
			} else {
				contentLength = lengthByte;
			}
			hasLength = true;
			headerLength = count;
			return offset;
		}

		protected internal int ReadByte(byte[] data, int offset)
		{
			return data[offset] & 255;
		}

		public byte[] GetEncodedBytes()
		{
			EncodedBuffer buffer = EncodeToResult();
			return buffer.Data;
		}

		public EncodedBuffer EncodeToResult()
		{
			BerStream stream = new BerStream();
			EncodeTo(stream);
			return stream.FinishEncoding();
		}

		protected internal void CheckTypeMatch()
		{
			// Bit 0x20 (constructed) is ignored on both sides, so a tag byte of 0x30 matches a Tag
			// of 16 or 48.
			int tag = tagByte & ~32;
			if (tag != (Tag & ~32)) {
				throw new EngineException(222, "ASN type mismatch. Expected: " + Tag
					+ " Found: " + tagByte);
			}
		}

		public void AdoptTag()
		{
			Tag = tagByte;
		}

		/// <summary>
		/// For indefinite lengths, this expects two zero bytes. With fewer than two bytes left, it
		/// returns without completing the element.
		/// </summary>
		public int DecodeEndOfContent(byte[] data, int offset)
		{
			if (isIndefinite) {
				if (offset + 1 >= data.Length) {
					return offset;
				}
				if (ReadByte(data, offset) == 0 && ReadByte(data, offset + 1) == 0) {
					offset += 2;
				} else {
					throw new EngineException(446, "Error decoding.");
				}
			}
			isComplete = true;
			return offset;
		}
	}
}
