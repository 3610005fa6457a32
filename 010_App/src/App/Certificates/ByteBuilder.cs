using System;

namespace App.Certificates {

/// <summary>A byte array that resizes itself automatically as data is appended.</summary>
internal sealed class ByteBuilder {
	private byte[] buffer;
	private int count = 0; // store insertion point
	private int initialSize = -1;
	private String encoding = ByteSegments.kl().WebName; // string to bytes encoding
	private bool releaseMemory = false; // collect garbage after the buffer grows

	/// <summary>Create the buffer with an initial capacity</summary>
	internal ByteBuilder() {
		buffer = new byte[256];
		initialSize = -1;
	}

	/// <summary>Change the encoding of strings</summary>
	internal ByteBuilder SetEncoding(String name) {
		encoding = name;
		return this;
	}

	/// <summary>Clear the buffer</summary>
	internal void Reset() {
		count = 0;
		if ((initialSize != -1) && (buffer.Length != initialSize))
			buffer = new byte[initialSize];
	}

	/// <summary>Set bytes at position 0 from the given byte array</summary>
	/// <param name="data">byte array containing data</param>
	/// <param name="offset">offset in byte[]</param>
	/// <param name="length">number of bytes to write</param>
	internal ByteBuilder SetSegment(byte[] data, int offset, int length) {
		// Overwrites from position 0 and discards earlier content. The buffer is replaced only
		// when the data does not fit.
		if (buffer.Length > length) {
			ArrayHelper.Copy(data, offset, buffer, 0, length);
		} else {
			buffer = ByteSegments.CopyRange(data, offset, length);
		}
		count = length;
		return this;
	}
	internal ByteBuilder SetBytes(byte[] data, int length) {
		return SetSegment(data, 0, length);
	}
	internal ByteBuilder SetAllBytes(byte[] data) {
		return SetBytes(data, data.Length);
	}
	internal ByteBuilder SetText(String text) {
		return SetAllBytes(ByteSegments.GetBytes(text, encoding));
	}
	internal ByteBuilder AppendOrSetBytes(byte[] data) {
		return (count == 0) ? SetAllBytes(data) : AppendBytes(data);
	}
	internal ByteBuilder AppendText(String text) {
		return AppendBytes(ByteSegments.GetBytes(text, encoding));
	}
	internal ByteBuilder AppendBytes(byte[] data) {
		return AppendSegment(data, 0, data.Length);
	}

	/// <summary>append bytes from a byte array at the current position</summary>
	/// <param name="data">byte array containing data</param>
	/// <param name="start">offset in byte[]</param>
	/// <param name="end">end index in byte[]</param>
	internal ByteBuilder AppendSegment(byte[] data, int start, int end) {
		if (data != null) {
			int len = end - start;
			EnsureCapacity(len);
			ArrayHelper.Copy(data, start, buffer, count, len);
			count += len;
		}
		return this;
	}
	internal ByteBuilder AppendInt(int value) {
		return AppendBytes(ByteSegments.Int32ToBytes(value));
	}

	/// <summary>append a single byte at the current position</summary>
	internal ByteBuilder AppendByte(byte value) {
		EnsureCapacity(1);
		buffer[count++] = value;
		return this;
	}

	/// <summary>Increase the size of the buffer if necessary</summary>
	private void EnsureCapacity(int extra) {
		// Grows to 125% of the needed size, so needing 300 bytes allocates 375.
		int pe = count + extra;
		if (buffer.Length < pe) {
			byte[] b = new byte[pe + (pe / 4)];
			ArrayHelper.Copy(buffer, 0, b, 0, count);
			buffer = b;
			if (releaseMemory) System.GC.Collect();
		}
	}

	// compare

	/// <summary>Check to see if the end of a byte array contains a byte pattern</summary>
	/// <param name="data">byte array to check</param>
	/// <param name="suffix">byte pattern to find at end of the array</param>
	internal static bool StartsWith(byte[] data, byte[] suffix) {
		if (data.Length < suffix.Length)
			return false;
		for (int i = 1; i <= suffix.Length; i++) {
			if (data[data.Length - i] != suffix[suffix.Length - i]) {
				return false;
			}
		}
		return true;
	}

	/// <summary> find a byte pattern in the middle of a byte array</summary>
	/// <param name="data">byte array to search</param>
	/// <param name="pattern">the byte array to search for</param>
	/// <param name="start">index to start searching at</param>
	/// <param name="end">index to stop searching at</param>
	/// <returns>index of the matched byte array, or -1 if not found</returns>
	internal static int FindSequenceAt(byte[] data, byte[] pattern, int start, int end) {
		// The last start position that leaves room for the whole pattern. An empty pattern, or a
		// range shorter than the pattern, gives -1.
		int q = end - pattern.Length + 1;
		if ((pattern.Length == 0) || (q < 0))
			return -1;
		byte t = pattern[0];
		for (int i = start; i < q; i++) {
			if (data[i] == t) {
				int j;
				for (j = 1; j < pattern.Length; j++) {
					if (data[i + j] != pattern[j])
						break;
				}
				if (j == pattern.Length)
					return i;
			}
		}
		return -1;
	}

	/// <summary>returns the position of pattern[] within the byte[] or -1 if not found</summary>
	internal static int FindSequence(byte[] data, byte[] pattern) {
		return FindSequenceAt(data, pattern, 0, data.Length);
	}
	internal int FindFrom(byte[] pattern, int start) {
		return FindSequenceAt(buffer, pattern, start, count);
	}
	internal int IndexOfSequence(byte[] pattern) {
		return FindSequenceAt(buffer, pattern, 0, count);
	}

	/// <summary>fetch a byte</summary>
	internal byte GetByte(int index) {
		return buffer[index];
	}

	/// <summary>return a copy of the buffer</summary>
	internal byte[] ToArray() {
		byte[] result = new byte[count];
		ArrayHelper.Copy(buffer, 0, result, 0, count);
		return result;
	}

	/// <summary>return a slice of the buffer</summary>
	internal byte[] Slice(int start, int end) {
		byte[] k = new byte[end - start];
		ArrayHelper.Copy(buffer, start, k, 0, end - start);
		return k;
	}
	internal int GetLength() {
		return count;
	}

	/// <summary>compare two byte[] for equal values</summary>
	internal static bool ArrayEquals(byte[] first, byte[] second) {
		// Null arrays are never equal, not even to each other.
		if ((first == null) || (second == null) || (first.Length != second.Length))
			return false;
		for (int i = 0; i < first.Length; i++) {
			if (first[i] != second[i])
				return false;
		}
		return true;
	}

	/// <summary>return all characters as a string</summary>
	public String ToAsciiString() {
		return ByteSegments.y(buffer, 0, count);
	}

	/// <summary>decode the bytebuffer into a string using the character encoding</summary>
	public String ToEncodedString() {
		return ByteSegments.O(buffer, 0, count, encoding);
	}

}

}
