/*
 * One node of a native list of address and mask pairs. Next follows the pointer field and is null
 * at the end of the list. IP_List and IP_Mask wrap the embedded 16-byte text fields in place.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;

namespace nsoftware.Sys.Internal.Private {
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal class IP_ADDR_STRING : IPHelperStruct {
    internal static readonly int NEXT_OFFSET      = 0;
    internal static readonly int IP_LIST_OFFSET   = NEXT_OFFSET + IntPtr.Size;
    internal static readonly int IP_MASK_OFFSET   = IP_LIST_OFFSET + IP_ADDRESS_STRING.SIZE;
    internal static readonly int CONTEXT_OFFSET   = IP_MASK_OFFSET + IP_ADDRESS_STRING.SIZE;
    /// <summary>
    /// 4 + 16 + 16 + 4 = 40 bytes in a 32-bit process, and 8 + 16 + 16 + 8 = 48 in a 64-bit one.
    /// </summary>
    internal static readonly int SIZE             = CONTEXT_OFFSET + IntPtr.Size;
    protected override int Size {
      get { return SIZE; }
    }

    internal IP_ADDR_STRING(bool owner, IntPtr head) : base (owner, head) {
    }    

    internal IP_ADDR_STRING Next {
      get { return getPIP_ADDR_STRING(ReadIntPtr(NEXT_OFFSET)); }
    }

    internal IP_ADDRESS_STRING IP_List {
      get { return readPIP_ADDRESS_STRING(IP_LIST_OFFSET); }
    }

    internal IP_ADDRESS_STRING IP_Mask {
      get { return readPIP_ADDRESS_STRING(IP_MASK_OFFSET); }
    }

    /// <summary>
    /// Read as the native 4-byte field; any following bytes are padding.
    /// </summary>
    internal Int64 Context {
      get { return ReadLong(CONTEXT_OFFSET, 4); }
    }

  }
}
