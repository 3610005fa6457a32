/*
 * Manages one block of native memory, head, and reads or writes fields at byte offsets within it
 * for subclasses that describe a structure layout. Subclasses supply Size and, optionally,
 * posStructSize, the offset where the constructors write dwSize into the block. Memory comes from
 * AllocHLocal and is released through FreeHLocal by Dispose or the finalizer. Offset-based string
 * and byte reads clip their length to Size, while ReadStruct throws instead. Multi-byte integers
 * pass through byte-by-byte little-endian loops. The implicit conversion to IntPtr lets an
 * instance be passed directly to native calls.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Text;

namespace nsoftware.Sys.Internal.Private {

  [EditorBrowsable(EditorBrowsableState.Never)]
  public class StructBase : IDisposable {
    internal const int CSTRING_MAX_LENGTH = 256;

    protected static PlatformID osPlatform = Environment.OSVersion.Platform;
    protected static Version osVersion = Environment.OSVersion.Version;

    /// <summary>
    /// One byte per character on the Win32Windows platform; otherwise
    /// Marshal.SystemDefaultCharSize.
    /// </summary>
    protected static int CHAR_WIDTH = osPlatform == PlatformID.Win32Windows ? 1 : Marshal.SystemDefaultCharSize;
    protected static int PTR_SIZE = IntPtr.Size;

    /// <summary>
    /// A null instance converts to IntPtr.Zero.
    /// </summary>
    public static implicit operator IntPtr(StructBase obj) {
      return obj != null ? obj.head : IntPtr.Zero;
    }

    /// <summary>
    /// -1 means the structure has no size field to write.
    /// </summary>
    protected virtual int posStructSize {
      get { return -1; }
    }

    /// <summary>
    /// The base constructors call Size, posStructSize and dwSize before any subclass constructor
    /// runs, so overrides must not depend on instance fields. The subclasses shown return static
    /// values.
    /// </summary>
    protected virtual int Size {
      get { return 0; }
    }

    internal StructBase() : this(false, true) {
    }
    internal IntPtr head = IntPtr.Zero;
    private bool aligned = false;
    private bool ansi = true;
    // this constructor is used to allocate memory of size dwSize and set dwSize accordingly. Use it when inheritance is involved.
    internal StructBase(bool aligned, bool ansi) {
      this.aligned = aligned;
      this.ansi = ansi;
      dwSizeRealloc();
      if (posStructSize > -1) {
        Marshal.WriteInt32(head, posStructSize, dwSize);
      }
    }

    internal StructBase(IntPtr head) : this(false, true, head) {
    }

    internal StructBase(bool aligned, bool ansi, IntPtr head) {
      this.aligned = aligned;
      this.ansi = ansi;
      this.head = head;
      // Even when wrapping memory it did not allocate, this constructor writes dwSize into that
      // memory at posStructSize.
      if (posStructSize > -1)
        Marshal.WriteInt32(head, posStructSize, dwSize);
    }

    /// <summary>
    /// The finalizer goes through the virtual Dispose, so an override such as the owner check
    /// decides whether the memory is freed.
    /// </summary>
    ~StructBase() {
      Dispose();
    }

    public virtual void Dispose() {      
      CertificateInterop.NativeHelpers.FreeHLocal(ref head);
    }

    public virtual int dwSize {
      get { 
        if(!aligned)
          return Size; 

        int dwSize = Size;
        // Rounds Size up to a multiple of 4: 10 gives 8 + 4 = 12, and 12 stays 12.
        return ((dwSize / 4) * 4) + ((dwSize % 4 == 0) ? 0 : 4);
      }
    }

    internal void dwSizeRealloc() {
      ReallocMemory(dwSize);
    }

    /// <summary>
    /// The old block is freed before the new one is allocated, so its contents are not carried
    /// over. Callers refill it, as the IP Helper retries do.
    /// </summary>
    internal void ReallocMemory(int size) {
      CertificateInterop.NativeHelpers.FreeHLocal(ref head);
      head = CertificateInterop.NativeHelpers.AllocHLocal(size);
    }

    #region helper methods


    #region read/write methods

    // string methods

    protected void WriteCString(int offset, String value, int length) {
      IntPtr ptr;
      int i;

      // Length is clipped to the struct's bounds. In ansi mode the terminator is written at index
      // length, which is kept inside the struct's bounds.
      if (offset + length > Size)
        length = (int)(Size - offset);

      if (length == 0)
        return;

      length = Math.Min(value.Length, length);

      ptr = new IntPtr(((IntPtr)head).ToInt64() + offset);

      if (ansi) {
        // Example: Size 20, offset 12, length 8 and a 10-character value. length becomes 8, and
        // since 12 + 8 ≥ 20, only 7 characters are written, with the NUL at byte 19.
        if (offset + length >= Size)
          length--;
        for (i = 0; i < length; i++)
          Marshal.WriteByte(ptr, i, (byte)value[i]);
        Marshal.WriteByte(ptr, length, (byte)0);
      }
      else {
        // Copies length characters, then writes one terminator, CHAR_WIDTH bytes wide, straight
        // after them.
        Marshal.Copy(value.ToCharArray(), 0, ptr, length);
        length *= CHAR_WIDTH;
        switch (CHAR_WIDTH) {
          case 1:
            Marshal.WriteByte(ptr, length, (byte)0);
            break;

          case 2:
            Marshal.WriteInt16(ptr, length, (Int16)0);
            break;
        }
      }
    }
    /// <summary>
    /// Reads through an arbitrary pointer, so there is no clipping to Size. The read stops at the
    /// first NUL or after CSTRING_MAX_LENGTH bytes.
    /// </summary>
    protected string ReadCString(IntPtr head) 
    {
      return ReadCString(head, CSTRING_MAX_LENGTH);
    }

    protected string ReadCString(IntPtr head, int length) 
    {
      if (ansi) 
      {
        return ReadCHARString(head, length);
      }
      else 
      {
        return ReadWCHARString(head, length);
      }
    }

    protected string ReadCString(int offset, int length) {
      return ReadCString(offset, length, ansi);
    }

    protected string ReadCString(int offset, int length, bool ansi) {
      IntPtr ptr;

      if (offset + length > Size)
        length = (int)(Size - offset);

      if (length == 0)
        return "";

      ptr = new IntPtr(((IntPtr)head).ToInt64() + offset);

      if (ansi) {
        return ReadCHARString(ptr, length);
      }
      else {
        return ReadWCHARString(ptr, length);

      }

    }

    /// <summary>
    /// Stops at the first NUL within length bytes. Decoding is ASCII, so bytes above 127 come out
    /// as '?'.
    /// </summary>
    protected string ReadCHARString(IntPtr head, int length) {

      for (int i=0; i < length; i++) {
        if (Marshal.ReadByte(head, i) == 0) {
          length = i;
          break;
        }
      }

      byte[] bytes = new byte[length];
      Marshal.Copy(head, bytes, 0, length);
            
      return Encoding.ASCII.GetString(bytes , 0, bytes.Length);
    }

    protected string ReadWCHARString(IntPtr head, int length) {

      // length is in bytes. Finding a NUL sets length to its position, which also ends the loop.
      // With 2-byte chars, "ab" followed by a NUL stops at 4 and yields 2 characters.
      for (int i = 0; i < length; i += CHAR_WIDTH) {

        switch (CHAR_WIDTH) {
          case 1:
            if (Marshal.ReadByte(head, i) == 0)
              length = i;
            break;

          case 2:
            if (Marshal.ReadInt16(head, i) == 0)
              length = i;
            break;
        }
      }

      char[] chars = new char[length / CHAR_WIDTH];
      Marshal.Copy(head, chars, 0, chars.Length);

      return new String(chars);
    }

    /// <summary>
    /// Temporarily forces ANSI mode to read the string that a pointer field points to, then
    /// restores the previous mode.
    /// </summary>
    protected string ReadPCHARString(int offset) {
      bool oldAnsi = ansi;

      ansi = true;

      string ret = ReadCString(ReadIntPtr(offset));

      ansi = oldAnsi;
      return ret;
    }

    protected string ReadPWCHARString(int offset) {
      bool oldAnsi = ansi;

      ansi = false;

      string ret = ReadCString(ReadIntPtr(offset));

      ansi = oldAnsi;
      return ret;
    }

    // byte[] methods

    protected static byte[] ReadBString(IntPtr head, int length) {
      byte[] bytes = new byte[length];
      Marshal.Copy(head, bytes, 0, length);
      return bytes;
    }


    protected static void WriteBString(IntPtr head, byte[] value) {
      WriteBString(head, value, 0, value.Length);
    }

    protected static void WriteBString(IntPtr head, byte[] value, int offset, int length) {
      Marshal.Copy(value, offset, head, length);
    }

    protected void WriteBString(int offset, byte[] value, int length) {
      IntPtr ptr;

      // The length is clipped to the block and then to the length of value; nothing is written
      // when no room remains.
      if (offset + length > Size)
        length = (int)(Size - offset);

      if (length == 0)
        return;

      length = Math.Min(value.Length, length);

      ptr = new IntPtr(((IntPtr)head).ToInt64() + offset);
      Marshal.Copy(value, 0, ptr, length);
    }

    protected byte[] ReadBString(int offset, int length) {
      IntPtr ptr;
      byte[] bytes;

      if (offset + length > Size)
        length = (int)(Size - offset);

      if (length == 0)
        return new byte[0];

      ptr = new IntPtr(((IntPtr)head).ToInt64() + offset);
      bytes = new byte[length];
      Marshal.Copy(ptr, bytes, 0, length);

      return bytes;
    }

    /// <summary>
    /// Unlike the other helpers, this method throws instead of clipping. It returns an address
    /// inside head rather than a copy, so any wrapper built on it reads this object's memory and
    /// needs that memory to stay allocated.
    /// </summary>
    protected IntPtr ReadStruct(int offset, int size) {
      if (offset + size > Size) {
        throw new Exception("Cannot read structure: offset plus length is out of bounds.");
      }

      return new IntPtr(((IntPtr)head).ToInt64() + offset);
    }

    // integer methods

    protected void WriteIntPtr(int offset, IntPtr ptr) {
      // Written as PTR_SIZE little-endian bytes, so the same code serves 32-bit and 64-bit
      // processes.
      WriteLong(offset, ptr.ToInt64(), PTR_SIZE);
    }


    protected IntPtr ReadIntPtr(int offset) {
      return new IntPtr(ReadLong(offset, PTR_SIZE));
    }


    protected void WriteByte(int offset, byte value) {
      WriteByte(head, offset, value);
    }


    protected byte ReadByte(int offset) {
      return ReadByte(head, offset);
    }


    protected void WriteInt16(int offset, Int16 value) {
      WriteInt16(head, offset, value);
    }


    protected Int16 ReadInt16(int offset) {
      return ReadInt16(head, offset);
    }


    protected void WriteInt32(int offset, Int32 value) {
      WriteInt32(head, offset, value);
    }


    protected Int32 ReadInt32(int offset) {
      return ReadInt32(head, offset);
    }

    protected void WriteInt64(int offset, Int64 value) {
      WriteLong(offset, value, 8);
    }


    protected Int64 ReadInt64(int offset) {
      return ReadLong(offset, 8);
    }
   
    protected  void WriteLong(int offset, Int64 value, int length) {
      WriteLong(head, offset, value, length);
    }


    protected Int64 ReadLong(int offset, int length) {
      return ReadLong(head, offset, length);
    }

    protected static void WriteIntPtr(IntPtr p, int offset, IntPtr ptr) {
      WriteLong(p, offset, ptr.ToInt64(), PTR_SIZE);
    }


    protected static IntPtr ReadIntPtr(IntPtr p, int offset) {
      return new IntPtr(ReadLong(p, offset, PTR_SIZE));
    }


    protected static void WriteByte(IntPtr p, int offset, byte value) {
      Marshal.WriteByte(p, offset, value);
    }


    protected static byte ReadByte(IntPtr p, int offset) {
      return Marshal.ReadByte(p, offset);
    }


    protected static void WriteInt16(IntPtr p, int offset, Int16 value) {
      Marshal.WriteInt16(p, offset, value);
    }


    protected static Int16 ReadInt16(IntPtr p, int offset) {
      return Marshal.ReadInt16(p, offset);
    }


    protected static void WriteInt32(IntPtr p, int offset, Int32 value) {
      Marshal.WriteInt32(p, offset, value);
    }


    protected static Int32 ReadInt32(IntPtr p, int offset) {
      return Marshal.ReadInt32(p, offset);
    }


    protected static void WriteLong(IntPtr p, int offset, Int64 value, int length) {
      // Writes the low byte first and shifts right at each step; bytes beyond length are dropped.
      // For example, 0x0102 with length 2 gives the bytes 02 01.
      for (int i = 0; i < length; i++, value >>= 8) {
        WriteByte(p, offset + i, (byte)value);
      }
    }


    protected static Int64 ReadLong(IntPtr p, int offset, int length) {
      Int64 rv = 0;

      // Assembles the value from the highest offset down, with no sign extension: the four bytes
      // FF FF FF FF give 4294967295, not -1.
      for (int i = length - 1; i >= 0; i--) {
        rv = (rv << 8) | ReadByte(p, offset + i);
      }
      return rv;
    }
    #endregion read/write methods
    #endregion helper methods
  }
}
