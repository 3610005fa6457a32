/*
 * Queries GetPerAdapterInfo for one interface index and exposes the autoconfiguration flags and
 * DNS servers from the returned block. CurrentDnsServer follows a pointer field and may be null.
 * DnsServerList wraps the embedded first list entry, and further entries are reached through its
 * Next.
 */
using System;
using System.Net.Sockets;

namespace nsoftware.Sys.Internal.Private {
  internal class IP_PER_ADAPTER_INFO : IPHelperStruct {
    internal static readonly int AUTOCONFIG_ENABLED_OFFSET = 0;
    internal static readonly int AUTOCONFIG_ACTIVE_OFFSET  = AUTOCONFIG_ENABLED_OFFSET + 4;
    internal static readonly int CURRENT_DNS_SERVER_OFFSET = AUTOCONFIG_ACTIVE_OFFSET + 4;
    internal static readonly int DNS_SERVER_LIST_OFFSET    = CURRENT_DNS_SERVER_OFFSET + IntPtr.Size;
    internal static readonly int SIZE                      = DNS_SERVER_LIST_OFFSET + IP_ADDR_STRING.SIZE;
    protected override int Size {
      get { return SIZE; }
    }

    /// <summary>
    /// Chains implicitly to the owning IPHelperStruct constructor. It then uses the same sequence
    /// as IP_ADAPTER_INFO: call, reallocate and retry once on overflow, and throw on any other
    /// error.
    /// </summary>
    internal IP_PER_ADAPTER_INFO(int interfaceIndex) {
      int size = SIZE;

      int result = CertificateInterop.IpHelperNative.GetPerAdapterInfo(interfaceIndex, this.head, ref size);

      if (result == ERROR_BUFFER_OVERFLOW) {
        ReallocMemory(size);
        result = CertificateInterop.IpHelperNative.GetPerAdapterInfo(interfaceIndex, this.head, ref size);
      }

      if (result != NO_ERROR) {
        throw new nsoftware.Sys.Internal.Public.CSystemException(result);
      }
    }

    internal bool AutoconfigEnabled {
      get { return ReadInt32(AUTOCONFIG_ENABLED_OFFSET) != 0; }
    }

    internal bool AutoconfigActive {
      get { return ReadInt32(AUTOCONFIG_ACTIVE_OFFSET) != 0; }
    }

    internal IP_ADDR_STRING CurrentDnsServer {
      get { return getPIP_ADDR_STRING(ReadIntPtr(CURRENT_DNS_SERVER_OFFSET)); }
    }

    internal IP_ADDR_STRING DnsServerList {
      get { return readPIP_ADDR_STRING(DNS_SERVER_LIST_OFFSET); }
    }

  }
}
