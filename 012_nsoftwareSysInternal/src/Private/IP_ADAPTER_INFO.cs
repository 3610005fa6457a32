/*
 * Reads the adapter list that GetAdaptersInfo writes into a single native block. The owning
 * constructor fills the block, and the instance represents the first adapter. Later adapters are
 * reached through Next as non-owning wrappers. Field offsets are chained from the pointer size,
 * and each property reads its field from native memory when it is called.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;

namespace nsoftware.Sys.Internal.Private {
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal class IP_ADAPTER_INFO : IPHelperStruct {
    /// <summary>
    /// Offsets in a 32-bit process are: Next 0, ComboIndex 4, name 8, description 268, address
    /// length 400, address 404, index 412 and type 416. Each string field spans its maximum length
    /// plus 4 bytes.
    /// </summary>
    internal static readonly int NEXT_OFFSET              = 0;
    internal static readonly int COMBO_INDEX_OFFSET       = NEXT_OFFSET + IntPtr.Size;
    internal static readonly int ADAPTER_NAME_OFFSET      = COMBO_INDEX_OFFSET + 4;
    internal static readonly int DESCRIPTION_OFFSET       = ADAPTER_NAME_OFFSET + IPHelperStruct.MAX_ADAPTER_NAME_LENGTH + 4;
    internal static readonly int ADDRESS_LENGTH_OFFSET    = DESCRIPTION_OFFSET + IPHelperStruct.MAX_ADAPTER_DESCRIPTION_LENGTH + 4;
    internal static readonly int ADDRESS_OFFSET           = ADDRESS_LENGTH_OFFSET + 4;
    internal static readonly int INDEX_OFFSET             = ADDRESS_OFFSET + IPHelperStruct.MAX_ADAPTER_ADDRESS_LENGTH;
    internal static readonly int TYPE_OFFSET              = INDEX_OFFSET + 4;
    internal static readonly int DHCP_ENABLED_OFFSET      = TYPE_OFFSET + 4;
    /// <summary>
    /// The DHCP-enabled slot advances the layout by IntPtr.Size, although DhcpEnabled reads only
    /// four bytes of it.
    /// </summary>
    internal static readonly int CURRENT_IP_OFFSET        = DHCP_ENABLED_OFFSET + IntPtr.Size;
    internal static readonly int IP_LIST_OFFSET           = CURRENT_IP_OFFSET + IntPtr.Size;
    /// <summary>
    /// IP_List, GatewayList, DhcpServer and both WINS fields are embedded IP_ADDR_STRING records,
    /// not pointers, so each adds a whole record size.
    /// </summary>
    internal static readonly int GATEWAY_LIST_OFFSET      = IP_LIST_OFFSET + IP_ADDR_STRING.SIZE;
    internal static readonly int DHCP_SERVER_OFFSET       = GATEWAY_LIST_OFFSET + IP_ADDR_STRING.SIZE;
    internal static readonly int HAS_WINS_OFFSET          = DHCP_SERVER_OFFSET + IP_ADDR_STRING.SIZE;
    internal static readonly int PRIMARY_WINS_OFFSET      = HAS_WINS_OFFSET + IntPtr.Size;
    internal static readonly int SECONDAY_WINS_OFFSET     = PRIMARY_WINS_OFFSET + IP_ADDR_STRING.SIZE;
    internal static readonly int LEASE_OBTAINED_OFFSET    = SECONDAY_WINS_OFFSET + IP_ADDR_STRING.SIZE;
    internal static readonly int LEASE_EXPIRES_OFFSET     = LEASE_OBTAINED_OFFSET + IntPtr.Size;
    internal static readonly int SIZE                     = LEASE_EXPIRES_OFFSET + IntPtr.Size;

    protected override int Size {
      get { return SIZE; }
    }

    /// <summary>
    /// The Unix epoch in DateTime ticks. Lease fields count seconds from it, at 10,000,000 ticks
    /// per second.
    /// </summary>
    internal const long ticksPer1970 = 621355968000000000;

    /// <summary>
    /// The first call uses a buffer of one record. On a too-small status the block is reallocated
    /// to the reported size and the call is repeated once. Any other nonzero status throws
    /// CSystemException.
    /// </summary>
    internal IP_ADAPTER_INFO() {
      int size = SIZE;

      int result = CertificateInterop.IpHelperNative.GetAdaptersInfo(this.head, ref size);

      if (result == ERROR_BUFFER_OVERFLOW) {
        ReallocMemory(size);
        result = CertificateInterop.IpHelperNative.GetAdaptersInfo(this.head, ref size);
      }

      if (result != NO_ERROR) {
        throw new nsoftware.Sys.Internal.Public.CSystemException(result);
      }
    }
    
    /// <summary>
    /// The owner argument is not passed on: base(false, head) makes every such wrapper non-owning,
    /// so Next never frees memory belonging to the owning list.
    /// </summary>
    internal IP_ADAPTER_INFO(bool owner, IntPtr head) : base (false, head) {
    }

    internal IP_ADAPTER_INFO Next {
      get { return getPIP_ADAPTER_INFO(ReadIntPtr(NEXT_OFFSET)); }
    }

    internal int ComboIndex {
      get { return ReadInt32(COMBO_INDEX_OFFSET); }
    }

    internal String AdapterName {
      get { return ReadCString(ADAPTER_NAME_OFFSET, DESCRIPTION_OFFSET - ADAPTER_NAME_OFFSET); }
    }

    internal String Description {
      get { return ReadCString(DESCRIPTION_OFFSET, ADDRESS_LENGTH_OFFSET - DESCRIPTION_OFFSET); }
    }

    /// <summary>
    /// Capped at 8 so that Address never reads past the address field; a reported length of 6 gives
    /// 6 bytes.
    /// </summary>
    internal int AddressLength {
      get { return Math.Min(IPHelperStruct.MAX_ADAPTER_ADDRESS_LENGTH, ReadInt32(ADDRESS_LENGTH_OFFSET)); }
    }

    internal byte[] Address {
      get { return ReadBString(ADDRESS_OFFSET, AddressLength); }
    }

    internal int Index {
      get { return ReadInt32(INDEX_OFFSET); }
    }

    internal int Type {
      get { return ReadInt32(TYPE_OFFSET); }
    }

    internal bool DhcpEnabled {
      get { return ReadInt32(DHCP_ENABLED_OFFSET) != 0; }
    }

    internal bool HasWins {
      get { return ReadInt32(HAS_WINS_OFFSET) != 0; }
    }

    /// <summary>
    /// Unlike the list properties, CurrentIP is read from a pointer field and may be null.
    /// </summary>
    internal IP_ADDR_STRING CurrentIP {
      get { return getPIP_ADDR_STRING(ReadIntPtr(CURRENT_IP_OFFSET)); }
    }

    internal IP_ADDR_STRING GatewayList {
      get { return readPIP_ADDR_STRING(GATEWAY_LIST_OFFSET); }
    }

    internal IP_ADDR_STRING IP_List {
      get { return readPIP_ADDR_STRING(IP_LIST_OFFSET); }
    }

    internal IP_ADDR_STRING DhcpServer {
      get { return readPIP_ADDR_STRING(DHCP_SERVER_OFFSET); }
    }

    internal IP_ADDR_STRING PrimaryWins {
      get { return readPIP_ADDR_STRING(PRIMARY_WINS_OFFSET); }
    }

    internal IP_ADDR_STRING SecondaryWins {
      get { return readPIP_ADDR_STRING(SECONDAY_WINS_OFFSET); }
    }

    /// <summary>
    /// The value is treated as UTC: 60 gives one minute past the epoch, which is then converted to
    /// local time.
    /// </summary>
    internal DateTime LeaseObtained {
      get { return new DateTime(ticksPer1970 + (ReadInt32(LEASE_OBTAINED_OFFSET)) * 10000000L).ToLocalTime(); }
    }
    internal DateTime LeaseExpires {
      get { return new DateTime(ticksPer1970 + ReadInt32(LEASE_EXPIRES_OFFSET) * 10000000L).ToLocalTime(); }
    }
  }
}
