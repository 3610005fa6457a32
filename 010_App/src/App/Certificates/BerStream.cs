/*
 * Reads and writes BER-encoded ASN.1 values: INTEGER, NULL, OBJECT IDENTIFIER, OCTET STRING, BIT
 * STRING and nested constructed elements. A reader is built over a byte array and advances
 * Position through it. Each ReadX call first parses a header into Tag, ContentLength and
 * IsIndefinite, then consumes the content. OpenSubReader gives a child reader over the same array
 * for a constructed element, and SkipEndOfContents moves the parent past that element once the
 * child is drained. A writer comes from the parameterless constructor; its Write methods build
 * elements in an internal buffer, and FinishEncoding wraps them in the outer tag with definite or
 * indefinite length.
 */
#pragma warning disable 0219
#pragma warning disable 1591

namespace App.Certificates
{
	internal sealed class BerStream
	{
		protected internal byte[] Data = CodecBase.EmptyBytes;
		protected internal int Position = 0;

		private int markStart = 0;
		private int markEnd = 0;
		/// <summary>
		/// Exclusive end of the readable bytes. A child reader over a definite-length element ends
		/// at that element's content, not at Data.Length.
		/// </summary>
		protected internal int Length = 0;

		protected internal int Tag = 0;
		protected internal int ContentLength = 0;

		/// <summary>
		/// IsIndefinite describes the header just read. InIndefinite says this reader covers an
		/// indefinite-length element, so its end is an end-of-contents marker rather than Length.
		/// </summary>
		protected internal bool IsIndefinite = false;
		protected internal bool InIndefinite = false;
		protected internal bool IsEndOfContents = false;

		private int outerTag = 0;
		private StreamBuffer output = null;
		protected internal BerStream Parent = null;

		internal bool UseDefiniteLength = true;
		/// <summary>
		/// Set by WriteBuffer from a nested buffer that carries a trailer; any positive value
		/// forces FinishEncoding to use the indefinite form.
		/// </summary>
		internal int PrefixLength = 0;

		/// <summary>
		/// Child reader for a constructed element: it shares the parent's array and inherits
		/// whether the element just read had indefinite length.
		/// </summary>
		internal BerStream(byte[] data, int tag, BerStream parent)
		{
			Data = data;
			outerTag = tag;
			InIndefinite = parent.IsIndefinite;
			Length = data.Length;
			Parent = parent;
		}

		internal BerStream(byte[] data)
		{
			Data = data;
			Length = data.Length;
		}

		internal int GetTag()
		{
			return Tag;
		}
		
		internal bool IsAtEnd()
		{
			return !this.HasNextElement();
		}

		/// <summary>
		/// Peeks by parsing the next header, then restoring Position, ContentLength and Tag. An
		/// out-of-data error (447) counts as no next element; other errors propagate. In a definite
		/// context the element counts only if its whole content fits in Data.
		/// </summary>
		protected internal bool HasNextElement()
		{
			int position = Position;
			int contentLength = ContentLength;
			int tag = Tag;
			bool result;

			try
			{
				if (Position >= Length)
				{
					result = false;
				}
				else
				{
					this.ReadHeader();

					if (IsEndOfContents)
						result = false;
					else if (InIndefinite)
						result = true;
					else
						result = Position + ContentLength - 1 < Data.Length;
				}
			}
			catch (EngineException exc)
			{
				if (exc.GetCode() != 447)
					throw;

				result = false;
			}

			Position = position;
			ContentLength = contentLength;
			Tag = tag;

			return result;
		}

		/// <summary>
		/// Replaces Data with the content of the next element and rewinds to its start, so later
		/// reads see only that content. Throws 447 when the declared length runs past the array.
		/// </summary>
		internal void TrimToElement()
		{
			this.ReadHeader();
			if (Position + ContentLength > Data.Length)
				throw new EngineException(447, "No more data.");

			byte[] a = new byte[ContentLength];
			ArrayHelper.Copy(Data, Position, a, 0, ContentLength);

			Data = a;
			Length = ContentLength;

			markEnd = 0;
			markStart = 0;
			Position = 0;
		}

		/// <summary>
		/// Masks each arc with 0xFFFFFFFF so a negative int prints as its unsigned 32-bit value;
		/// for example, -1 gives 4294967295.
		/// </summary>
		internal static string FormatOid(int[] components)
		{
			System.Text.StringBuilder a = new System.Text.StringBuilder();
			int count = components.Length;

			for (int j = 0; j < count; j++)
			{
				a.Append(4294967295L & components[j]);

				if (j < count - 1)
					a.Append('.');
			}

			return a.ToString();
		}

		/// <summary>
		/// Decodes big-endian two's complement. Content longer than four bytes must begin with zero
		/// bytes, which are skipped, and the sign comes from the high bit of the first remaining
		/// byte. Example: FF 7F starts at -1, then (-1&lt;&lt;8)|0xFF = -1, then (-1&lt;&lt;8)|0x7F
		/// = -129.
		/// </summary>
		internal int ReadInteger()
		{
			this.ReadHeader();
			int value;

			if (ContentLength > 4)
			{
				for (int j = 0; j < ContentLength - 4; j++)
				{
					if (this.ReadByte() != 0)
						throw new EngineException(446, "Error decoding.");
				}
			}

			value = (this.PeekByte() & 128) != 0 ? -1 : 0;

			for (int j = 0; j < ContentLength && j < 4; j++)
				value = value << 8 | this.ReadByte();

			return value;
		}

		/// <summary>
		/// The child starts at the content and, for definite length, stops at its end. For
		/// indefinite length it runs to the end of Data and relies on the end-of-contents marker.
		/// The parent's Position is not advanced here; call SkipEndOfContents on the child when
		/// done.
		/// </summary>
		protected internal BerStream OpenSubReader()
		{
			this.ReadHeader();
			BerStream a = null;

			a = new BerStream(Data, Tag, this);
			a.Position = Position;

			if (!IsIndefinite)
				a.Length = Position + ContentLength;

			return a;
		}

		/// <summary>
		/// Requires the child to have no further element, otherwise throws 446. In an indefinite
		/// child the two-byte end-of-contents marker is stepped over, then the parent continues
		/// from the child's position.
		/// </summary>
		protected internal void SkipEndOfContents()
		{
			if (!this.IsAtEnd())
				throw new EngineException(446, "Error decoding.");

			if (InIndefinite)
				Position = Position + 2;

			if (Parent != null)
				Parent.Position = Position;
		}

		/// <summary>
		/// Definite length copies the content directly. Indefinite length is accepted only in the
		/// constructed form (bit 0x20), whose segments are read recursively and concatenated.
		/// </summary>
		internal byte[] ReadOctetString()
		{
			this.ReadHeader();

			byte[] a;
			if (!IsIndefinite)
			{
				if (Position + ContentLength > Data.Length)
					throw new EngineException(447, "No more data.");

				a = new byte[ContentLength];
				ArrayHelper.Copy(Data, Position, a, 0, ContentLength);
				Position = Position + ContentLength;
				return a;
			}
			else if ((Tag & 32) == 0)
				throw new EngineException(446, "Error decoding.");

			// An indefinite header is exactly two bytes (a single-byte tag, then 0x80), so this
			// rewinds to it and OpenSubReader re-parses it as the child's outer element.
			Position = Position - 2;
			BerStream inner = this.OpenSubReader();
			ByteBuilder builder = new ByteBuilder();

			while (!inner.IsAtEnd())
				builder.AppendBytes(inner.ReadOctetString());

			inner.SkipEndOfContents();
			return builder.ToArray();
		}

		internal string ReadObjectIdentifier()
		{
			return FormatOid(this.ReadOidComponents());
		}

		/// <summary>
		/// Slot 0 stays free while sub-identifiers are collected from index 1, because the first
		/// sub-identifier packs two arcs and is split at the end. At most 254 sub-identifiers are
		/// accepted.
		/// </summary>
		internal int[] ReadOidComponents()
		{
			int value; // OID sub-identifier
			int count = 1;
			int[] components = new int[255];

			this.ReadHeader();

			if (ContentLength == 0)
				throw new EngineException(446, "Error decoding.");

			int remaining = ContentLength;

			while (remaining > 0)
			{
				value = 0;
				int octet;

				do
				{
					octet = this.ReadByte();
					// Rejects a sub-identifier whose top seven bits are already in use, since the
					// next 7-bit shift would overflow 32 bits.
					if ((value & 4261412864L) != 0L)
						throw new EngineException(446, "Error decoding: subidentifier too loong.");

					// octet & -129 clears bit 7, the continuation flag, leaving the seven value
					// bits.
					value = (value << 7) + (octet & -129);
					remaining--;
				}
				while ((octet & 128) != 0);

				if (count == 255)
					throw new EngineException(446, "Error decoding: MaxObjID value (" + 255 + ") has been reached.");

				components[count++] = value;
			}

			int[] r = new int[count];

			ArrayHelper.Copy(components, 0, r, 0, count);

			// Splits the first sub-identifier. Below 80 it is 40*a+b with a = value/40; from 80 up
			// the first arc is 2. Example: 42 gives 1.2, and 85 gives 2.5.
			value = r[1];
			r[0] = value < 80 ? value / 40 : 2;
			r[1] = value - 40 * r[0];

			return r;
		}

		internal void ReadNull()
		{
			this.ReadHeader();
			if (ContentLength != 0)
				throw new EngineException(446, "Error decoding: malformed NULL.");
		}

		/// <summary>
		/// Only single-byte tags are handled; the high-tag-number form (low five bits all set) is
		/// rejected with 305.
		/// </summary>
		internal void ReadHeader()
		{
			Tag = this.ReadByte();

			if ((Tag & 31) == 31)
                throw new EngineException(305, "Unsupported version.");

			this.ReadLength();
		}

		internal void ReadLength()
		{
			int a = this.ReadByte();

			// A tag byte and a length byte that are both zero once bit 0x20 is masked off mark
			// end-of-contents, and ContentLength is then left unchanged.
			IsEndOfContents = (Tag & -33) == 0 && (a & -33) == 0;
			if (IsEndOfContents)
				return;

			// Short form: the byte itself is the length, 0 to 127.
			if ((a & 128) <= 0)
			{
				ContentLength = a;
				IsIndefinite = false;
			}
			else
			{
				// Long form: the low seven bits count the length bytes that follow. Zero means
				// indefinite, and more than four is rejected. Example: 82 01 00 gives 256.
				a = (byte)(a & -129);
				IsIndefinite = a == 0;

				if (IsIndefinite)
					return;

				if (a > 4)
					throw new EngineException(446, "Error decoding.");

				ContentLength = 0;

				for (int i = 0; i < a; i++)
					ContentLength = ContentLength << 8 | this.ReadByte();
			}
		}

		protected internal int PeekByte()
		{
			if (Position < Length)
				return Data[Position] & 255;
			else
				throw new EngineException(447, "No more data.");
		}

		internal int ReadByte()
		{
			if (Position < Length)
			{
				byte[] j = Data;
				int i;

				Position = (i = Position) + 1;
				return j[i] & 255;
			}
			else
				throw new EngineException(447, "No more data.");
		}

		/// <summary>
		/// Writer constructor; the read-side fields keep their defaults.
		/// </summary>
		internal BerStream()
		{
			output = new StreamBuffer();
		}

		/// <summary>
		/// Any run of non-digit characters separates arcs, so "1.2.840" and "1 2 840" both give [1,
		/// 2, 840]. An empty string gives an empty array.
		/// </summary>
		internal static int[] ParseOid(string text)
		{
			int[] a = new int[255];
			int count = 0;
			int start = 0;
			int end = 0;
			int length = text.Length;

			while (end < length)
			{
				start = end;

				while (start < length && !char.IsDigit(text[start]))
					start++;

				end = start;

				while (end < length && char.IsDigit(text[end]))
					end++;

				if (start != end)
				{
					a[count++] = (int)long.Parse(ByteSegments.Substring(text, start, end));
				}
			}

			int[] r = new int[count];

			ArrayHelper.Copy(a, 0, r, 0, count);
			return r;
		}

		internal void SetTag(int tag)
		{
			outerTag = tag;
		}

		/// <summary>
		/// Takes an already finished child encoding. A child with a nonzero TrailerLength sets
		/// PrefixLength to that trailer plus the output length before it, which makes this writer's
		/// FinishEncoding use the indefinite form.
		/// </summary>
		internal void WriteBuffer(EncodedBuffer buffer)
		{
			if (buffer.TrailerLength > 0)
				PrefixLength = buffer.TrailerLength + (int)output.GetLength();

			try
			{
				output.kR(buffer.Data);
			}
			catch (System.IO.IOException exc)
			{
				throw new EngineException(exc);
			}
		}

		internal void WriteInteger(int value)
		{
			this.WriteIntegerTagged(value, 2);
		}

		internal void WriteNull()
		{
			this.WriteTagOnly(5);
		}

		internal void WriteObjectIdentifierTagged(string oid, int tag)
		{
			this.WriteOid(ParseOid(oid), tag);
		}

		internal void WriteObjectIdentifier(string oid)
		{
			this.WriteOid(ParseOid(oid), 6);
		}

		internal void SetSequenceTag()
		{
            outerTag = 48;
		}
		
		/// <summary>
		/// Minimal two's complement: while the top nine bits are all 0 or all 1, the leading byte
		/// adds nothing and is dropped by shifting left, keeping at least one byte. Example: 5
		/// shrinks to the single byte 05; 128 stops at two bytes, 00 80, because bit 23 is set
		/// after two shifts; -1 gives FF.
		/// </summary>
		internal void WriteIntegerTagged(int value, int tag)
		{
			uint mask = 4286578688u;
			int size = 4;

			while (((value & (long)mask) == 0L || (value & (long)mask) == (long)mask) && size > 1)
			{
				size--;
				value <<= 8; // shift left
			}

			try
			{
				WriteHeader(output, tag, size);
			}
			catch (System.IO.IOException exc)
			{
				throw new EngineException(exc);
			}

			// Emits the remaining size bytes from the top of value, shifting once per byte.
			mask = 4278190080u;

			while (size > 0)
			{
				output.kR((int)(byte)((uint)(value & (int)mask) >> 24));
				value <<= 8;
				size--;
			}
		}

		internal void WriteBytes(byte[] data, int tag)
		{
			if (data == null)
				throw new EngineException(445, "Error encoding.");

			try
			{
				WriteHeader(output, tag, data.Length);
				output.kR(data);
			}
			catch (System.IO.IOException exc)
			{
				throw new EngineException(exc);
			}
		}

		/// <summary>
		/// The first byte holds the count of unused bits in the last byte, so it must exist and be
		/// at most 7.
		/// </summary>
		internal void WriteBitString(byte[] data, int tag)
		{
            if (data == null || data.Length == 0 || data[0] > 7)
				throw new EngineException(445, "Error encoding.");

			this.WriteBytes(data, tag);
		}

		internal void WriteTagOnly(int tag)
		{
			try
			{
				WriteHeader(output, tag, 0);
			}
			catch (System.IO.IOException exc)
			{
				throw new EngineException(exc);
			}
		}

		/// <summary>
		/// The first two arcs share one subidentifier, 40*a+b. For example, 1.2 gives 0x2A. The remaining
		/// arcs are written base-128 with the high bit set on every byte but the last.
		/// </summary>
		private void WriteOid(int[] components, int tag)
		{
			int count = components.Length;
			int i = 0;

			StreamBuffer encoded = new StreamBuffer();
			// Folds the first two arcs into one sub-identifier inside the array, which callers get
			// fresh from ParseOid. With fewer than two arcs, a zero value is passed as the only
			// sub-identifier.
			if (count >= 2)
			{
				components[1] += 40 * components[0];
				i += 1;
			}
			else
			{
				encoded.kR(0);
				i++;
			}

			while (i < count)
			{
				uint value = (uint)components[i++];

				if (value < 127u)
				{
					encoded.kR((long)value);
				}
				else
				{
					uint mask = 127u;
					int shift = 0;

					{
						// Finds the highest 7-bit group holding a set bit; its mask and bit offset
						// drive the byte loop below. The search ends when q shifts out of 32 bits.
						uint q = 127u;
						int x = 0;

						while (q != 0u)
						{
							if ((value & q) != 0u)
							{
								mask = q;
								shift = x;
							}
							q <<= 7;
							x += 7;
						}
					}

					while (mask != 127u)
					{
						// The top group at offset 28 has only four bits, so shifting its mask
						// right leaves 0x01E00000. It is widened here to the full group 0x0FE00000
						// at offset 21.
						if (mask == 31457280u)
							mask = 266338304u;

						// Every group but the last carries the continuation bit 0x80.
						encoded.kR((long)(((value & mask) >> shift) | 128u));
						mask >>= 7;
						shift -= 7;
					}

					encoded.kR((long)(value & mask));
				}
			}

			byte[] by;

			by = encoded.ToBytes();
			try
			{
				WriteHeader(output, tag, by.Length);
				output.kR(by);
			}
			catch (System.IO.IOException exc2)
			{
				throw new EngineException(exc2);
			}
		}

		private static void WriteHeader(ByteSink sink, int tag, int length)
		{
			sink.kR(tag);
			WriteLengthBytes(sink, length);
		}

		private static void WriteIndefiniteHeader(ByteSink sink, int tag)
		{
			sink.kR(tag);
			sink.kR(128);
		}

		/// <summary>
		/// Lengths below 128 take one byte. Otherwise the count of significant bytes, ORed with
		/// 0x80, comes first, followed by those bytes, most significant first. Example: 300 gives
		/// 82 01 2C.
		/// </summary>
		private static void WriteLengthBytes(ByteSink sink, int length)
		{
			if (length >= 128)
			{
				int byteCount = 0;

				for (int i = 0; i < 4; i++)
				{
					if (length >> 8 * i != 0)
						byteCount = i + 1;
				}

				sink.kR(byteCount | 128);

				for (int j = byteCount; j > 0; j--)
				{
					sink.kR((long)(((uint)length >> (8 * j - 8)) & 255));
				}
			}
			else
			{
				sink.kR(length);
			}
		}

		internal void SetDefiniteLength(bool value)
		{
			UseDefiniteLength = value;
		}

		internal byte[] GetEncodedBytes()
		{
			EncodedBuffer a = this.FinishEncoding();
			return a.Data;
		}

		/// <summary>
		/// With an outer tag, the collected content is wrapped. Definite length is used when
		/// PrefixLength is 0 and UseDefiniteLength holds. Otherwise the result is a tag-plus-0x80
		/// header, the content and two zero bytes, with TrailerLength = PrefixLength + 2 so an
		/// enclosing writer switches to the indefinite form too. Without an outer tag the content
		/// is returned as is and PrefixLength passes through.
		/// </summary>
		internal EncodedBuffer FinishEncoding()
		{
            EncodedBuffer a = new EncodedBuffer();

			if (outerTag != 0)
			{
				StreamBuffer encoded = new StreamBuffer();

				try
				{
					if (!(PrefixLength <= 0 && UseDefiniteLength))
					{
						WriteIndefiniteHeader(encoded, outerTag);
						a.TrailerLength = PrefixLength + 2;
					}
					else
					{
						WriteHeader(encoded, outerTag, (int)output.GetLength());
					}

					encoded.kR(output.ToBytes());

					if (a.TrailerLength != 0)
						encoded.kR(new byte[2]);

					a.Data = encoded.ToBytes();
				}
				catch (System.IO.IOException exc2)
				{
					throw new EngineException(exc2);
				}
			}
			else
			{
				a.Data = output.ToBytes();
				a.TrailerLength = PrefixLength;
			}

			return a;
		}
	}
}
