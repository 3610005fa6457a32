/*
 * Wraps a 16-byte text field that holds an address or mask. String reads the field as ANSI and
 * stops at the first NUL; the wrapper frees memory only when owner is true.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;

namespace nsoftware.Sys.Internal.Private {
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal class IP_ADDRESS_STRING : IPHelperStruct {
    internal const int STRING_OFFSET  = 0;
    internal const int SIZE           = STRING_OFFSET + 16;
    protected override int Size {
      get { return SIZE; }
    }

    internal IP_ADDRESS_STRING(bool owner, IntPtr head) : base (owner, head) {
    }    

    internal System.String String {
      get { return ReadCString(STRING_OFFSET, SIZE - STRING_OFFSET); }
    }

  }
}
