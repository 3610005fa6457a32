using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace nsoftware.Sys.Internal.Private {
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal class IPHelperStruct : StructBase {
    internal const int MAX_HOSTNAME_LEN = 128;
    internal const int MAX_SCOPE_ID_LEN = 256;
    internal const int MAX_ADAPTER_NAME_LENGTH = 256;
    internal const int MAX_ADAPTER_DESCRIPTION_LENGTH = 128;
    internal const int MAX_ADAPTER_ADDRESS_LENGTH = 8;
    internal const int DEFAULT_GATEWAY_LENGTH = 128;
    internal const int DHCP_LEASE_OBTAINED_LENGTH = 32;

    /// <summary>
    /// The status returned when the supplied buffer is too small; subclasses then reallocate to the
    /// reported size and call again.
    /// </summary>
    internal const int ERROR_BUFFER_OVERFLOW = 111;
    internal const int NO_ERROR = 0;

    /// <summary>
    /// Creates an owning instance; the base constructor allocates a block of the subclass's Size.
    /// </summary>
    internal IPHelperStruct() : this(true) {
    }  
    
    /// <summary>
    /// Only an owner frees head, so disposing a wrapper over a nested record never frees part of
    /// its parent's block.
    /// </summary>
    protected bool owner = false;

    internal IPHelperStruct(bool owner) : base(false, true) {
      this.owner = owner;            
    }

    internal IPHelperStruct(IntPtr head) : this(false, head) { 
    }

    /// <summary>
    /// Wraps the memory at head without allocating any.
    /// </summary>
    internal IPHelperStruct(bool owner, IntPtr head) : base(false, true, head) {
      this.owner = owner;            
    }

    /// <summary>
    /// The StructBase finalizer also reaches this method, so non-owning wrappers leave the memory
    /// alone during garbage collection as well.
    /// </summary>
    public override void Dispose() {
      if(owner)
        base.Dispose();
    }

    protected IP_ADAPTER_INFO readPIP_ADAPTER_INFO(int offset) {
      return getPIP_ADAPTER_INFO(ReadStruct(offset, IP_ADAPTER_INFO.SIZE));
    }
    protected IP_ADAPTER_INFO getPIP_ADAPTER_INFO(IntPtr ptr) {
      if (ptr == IntPtr.Zero) {
        return null;
      }
      return new IP_ADAPTER_INFO(false, ptr);
    }     

    protected IP_ADDR_STRING readPIP_ADDR_STRING(int offset) {
      return getPIP_ADDR_STRING(ReadStruct(offset, IP_ADDR_STRING.SIZE));
    }
    protected IP_ADDR_STRING getPIP_ADDR_STRING(IntPtr ptr) {
      if (ptr == IntPtr.Zero) {
        return null;
      }
      return new IP_ADDR_STRING(false, ptr);
    }     

    protected IP_ADDRESS_STRING readPIP_ADDRESS_STRING(int offset) {
      return getPIP_ADDRESS_STRING(ReadStruct(offset, IP_ADDRESS_STRING.SIZE));
    }
    protected IP_ADDRESS_STRING getPIP_ADDRESS_STRING(IntPtr ptr) {
      if (ptr == IntPtr.Zero) {
        return null;
      }
      return new IP_ADDRESS_STRING(false, ptr);
    }     

    protected IP_ADAPTER_ADDRESSES readPIP_ADAPTER_ADDRESSES(int offset) {
      return getPIP_ADAPTER_ADDRESSES(ReadStruct(offset, IP_ADAPTER_ADDRESSES.StructSize));
    }
    protected IP_ADAPTER_ADDRESSES getPIP_ADAPTER_ADDRESSES(IntPtr ptr) {
      if (ptr == IntPtr.Zero) {
        return null;
      }
      return new IP_ADAPTER_ADDRESSES(false, ptr);
    }     

    protected IP_ADAPTER_UNICAST_ADDRESS readPIP_ADAPTER_UNICAST_ADDRESS(int offset) {
      return getPIP_ADAPTER_UNICAST_ADDRESS(ReadStruct(offset, IP_ADAPTER_UNICAST_ADDRESS.StructSize));
    }
    protected IP_ADAPTER_UNICAST_ADDRESS getPIP_ADAPTER_UNICAST_ADDRESS(IntPtr ptr) {
      if (ptr == IntPtr.Zero) {
        return null;
      }
      return new IP_ADAPTER_UNICAST_ADDRESS(false, ptr);
    }     

    protected IP_ADAPTER_ANYCAST_ADDRESS readPIP_ADAPTER_ANYCAST_ADDRESS(int offset) {
      return getPIP_ADAPTER_ANYCAST_ADDRESS(ReadStruct(offset, IP_ADAPTER_ANYCAST_ADDRESS.StructSize));
    }
    protected IP_ADAPTER_ANYCAST_ADDRESS getPIP_ADAPTER_ANYCAST_ADDRESS(IntPtr ptr) {
      if (ptr == IntPtr.Zero) {
        return null;
      }
      return new IP_ADAPTER_ANYCAST_ADDRESS(false, ptr);
    }     

    protected IP_ADAPTER_MULTICAST_ADDRESS readPIP_ADAPTER_MULTICAST_ADDRESS(int offset) {
      return getPIP_ADAPTER_MULTICAST_ADDRESS(ReadStruct(offset, IP_ADAPTER_MULTICAST_ADDRESS.StructSize));
    }
    protected IP_ADAPTER_MULTICAST_ADDRESS getPIP_ADAPTER_MULTICAST_ADDRESS(IntPtr ptr) {
      if (ptr == IntPtr.Zero) {
        return null;
      }
      return new IP_ADAPTER_MULTICAST_ADDRESS(false, ptr);
    }     

    protected IP_ADAPTER_DNS_SERVER_ADDRESS readPIP_ADAPTER_DNS_SERVER_ADDRESS(int offset) {
      return getPIP_ADAPTER_DNS_SERVER_ADDRESS(ReadStruct(offset, IP_ADAPTER_DNS_SERVER_ADDRESS.StructSize));
    }
    protected IP_ADAPTER_DNS_SERVER_ADDRESS getPIP_ADAPTER_DNS_SERVER_ADDRESS(IntPtr ptr) {
      if (ptr == IntPtr.Zero) {
        return null;
      }
      return new IP_ADAPTER_DNS_SERVER_ADDRESS(false, ptr);
    }     

    protected IP_ADAPTER_PREFIX readPIP_ADAPTER_PREFIX(int offset) {
      return getPIP_ADAPTER_PREFIX(ReadStruct(offset, IP_ADAPTER_PREFIX.StructSize));
    }
    protected IP_ADAPTER_PREFIX getPIP_ADAPTER_PREFIX(IntPtr ptr) {
      if (ptr == IntPtr.Zero) {
        return null;
      }
      return new IP_ADAPTER_PREFIX(false, ptr);
    }     

    protected IP_ADAPTER_DNS_SUFFIX readPIP_ADAPTER_DNS_SUFFIX(int offset) {
      return getPIP_ADAPTER_DNS_SUFFIX(ReadStruct(offset, IP_ADAPTER_DNS_SUFFIX.StructSize));
    }
    protected IP_ADAPTER_DNS_SUFFIX getPIP_ADAPTER_DNS_SUFFIX(IntPtr ptr) {
      if (ptr == IntPtr.Zero) {
        return null;
      }
      return new IP_ADAPTER_DNS_SUFFIX(false, ptr);
    }

    /// <summary>
    /// The field is a pointer, followed at offset + IntPtr.Size by the length of the socket address
    /// it points to. The address bytes read are that length minus 12. An IPv4 address of 16 bytes
    /// gives 4 bytes read from offset 4. An IPv6 address of 28 bytes gives 16 bytes read from
    /// offset 8. Any other family returns null.
    /// </summary>
    protected IPAddress readPSOCKADDR_IN(int offset) {      
      IntPtr sockaddr = ReadIntPtr(offset);
      if (sockaddr == IntPtr.Zero) {
        return null;
      }
      int sockaddr_VarStructSize = ReadInt32(offset + IntPtr.Size);
      int sockaddr_AddressFamily = Marshal.ReadInt32 (sockaddr);
      
      if((int)System.Net.Sockets.AddressFamily.InterNetwork == sockaddr_AddressFamily) {
        return new IPAddress(ReadBString(new IntPtr(sockaddr.ToInt64() + 4), sockaddr_VarStructSize-12));
      }
      else if((int)System.Net.Sockets.AddressFamily.InterNetworkV6 == sockaddr_AddressFamily) {
        return new IPAddress(ReadBString(new IntPtr(sockaddr.ToInt64() + 8), sockaddr_VarStructSize-12));
      }
      return null;
    }

    /// <summary>
    /// Stores a newly allocated socket address and its length in the same pointer-plus-length
    /// layout that readPSOCKADDR_IN reads.
    /// </summary>
    protected void writePSOCKADDR_IN(int offset, IPAddress address) {
      int length;
      WriteIntPtr(offset, AllocSockAddr(address, out length));
      WriteInt32(offset + IntPtr.Size, length);
    }

    public static IntPtr AllocSockAddr(IPAddress address) {
      int length;
      return AllocSockAddr(address, out length);
    }

    /// <summary>
    /// The buffer is the address bytes plus 12, allocated with AllocHGlobal. The family goes in the
    /// first four bytes and the address at offset 4, or at offset 8 for IPv6. An IPv4 address
    /// yields 16 bytes and an IPv6 address yields 28.
    /// </summary>
    public static IntPtr AllocSockAddr(IPAddress address, out int length) {
      byte[] bytes = address.GetAddressBytes();
      length = bytes.Length + 12;

      IntPtr ptr = Marshal.AllocHGlobal(length);
      // Zero-filling leaves every byte not written below at zero, including the port and the
      // padding.
      Marshal.Copy(new byte[length], 0, ptr, length);

      WriteInt32(ptr, 0, (int)address.AddressFamily);

      int offset = 4;
      if(address.AddressFamily == AddressFamily.InterNetworkV6) 
        offset += 4;     
               
      WriteBString(new IntPtr(ptr.ToInt64() + offset), bytes);

      return ptr;
    }

  }
}
