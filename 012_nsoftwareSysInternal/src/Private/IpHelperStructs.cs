/*
 * Managed views over native IP Helper buffers: each class maps a Windows networking structure onto
 * fixed byte offsets and reads or writes its fields through the base struct's ReadInt32,
 * ReadIntPtr, string and Write helpers. IP_ADAPTER_ADDRESSES, FIXED_INFO and IP_INTERFACE_INFO
 * fill their own buffer by calling GetAdaptersAddresses, GetNetworkParams or GetInterfaceInfo.
 * When a call reports a too-small buffer they retry once with the size it returned, and they throw
 * CSystemException on any nonzero result that is left. Most other classes wrap a pointer into such
 * a buffer, so linked records are reached by following Next pointers and socket addresses become
 * IPAddress objects. Offsets are static fields, each built from the previous offset plus that
 * field's width, and pointer-sized slots come from StructBase.PTR_SIZE.
 */
using nsoftware.Sys.Internal.Public;
using System;
using System.Runtime.CompilerServices;
using System.Net;
using System.ComponentModel;
using System.Net.Sockets;

namespace nsoftware.Sys.Internal.Private
{
    /// <summary>
    /// One record of the adapter list that GetAdaptersAddresses writes. The parameterless
    /// constructor fills this object's buffer with the whole list, and getNext and the list getters
    /// wrap pointers read out of that buffer.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    class IP_ADAPTER_ADDRESSES : IPHelperStruct
    {
        /// <summary>
        /// Width in bytes of the ClientDuid area; ClientDuidLengthOffset adds it directly, with no
        /// padding.
        /// </summary>
        internal const int MaxClientDuidLength = 130;
        private const int ERROR_BUFFER_OVERFLOW = 111;
        // include prefixes, WINS servers and gateways
        private const uint GaaFlags = 208;

        /// <summary>
        /// Static initializers run in textual order, so each offset may only build on ones declared
        /// above it; a line moved higher would read a still-zero field. With an 8-byte PTR_SIZE the
        /// trace is Length 0, IfIndex 4, Next 8, AdapterId 16, PhysicalAddress 80, ZoneIndices 112
        /// and FirstPrefix 176.
        /// </summary>
        internal static int LengthOffset = 0;
        internal static int IfIndexOffset = LengthOffset + 4;
        internal static int NextOffset = IfIndexOffset + 4;
        internal static int AdapterIdOffset = NextOffset + StructBase.PTR_SIZE;
        internal static int UniqueAddressesOffset = AdapterIdOffset + StructBase.PTR_SIZE;
        internal static int AnycastAddressesOffset = UniqueAddressesOffset + StructBase.PTR_SIZE;
        internal static int MulticastAddressesOffset = AnycastAddressesOffset + StructBase.PTR_SIZE;
        internal static int DnsServerAddressesOffset = MulticastAddressesOffset + StructBase.PTR_SIZE;
        internal static int DnsSuffixOffset = DnsServerAddressesOffset + StructBase.PTR_SIZE;
        internal static int DescriptionOffset = DnsSuffixOffset + StructBase.PTR_SIZE;
        internal static int FriendlyNameOffset = DescriptionOffset + StructBase.PTR_SIZE;
        internal static int PhysicalAddressOffset = FriendlyNameOffset + StructBase.PTR_SIZE;
        /// <summary>
        /// The physical address area is a fixed 8 bytes, the same count getPhysicalAddress reads.
        /// </summary>
        internal static int PhysicalAddressLengthOffset = PhysicalAddressOffset + 8;
        internal static int FlagsOffset = PhysicalAddressLengthOffset + 4;
        internal static int MtuOffset = FlagsOffset + 4;
        internal static int IfTypeOffset = MtuOffset + 4;
        internal static int OperStateOffset = IfTypeOffset + 4;
        internal static int Ipv6IfIndexOffset = OperStateOffset + 4;
        internal static int ZoneIndicesOffset = Ipv6IfIndexOffset + 4;
        /// <summary>
        /// ZoneIndices holds 16 four-byte values, hence 64 bytes, and getZoneIndices reads exactly
        /// these.
        /// </summary>
        internal static int FirstPrefixOffset = ZoneIndicesOffset + 64;
        internal static int TransmitLinkSpeedOffset = FirstPrefixOffset + StructBase.PTR_SIZE;
        internal static int ReceiveLinkSpeedOffset = TransmitLinkSpeedOffset + 8;
        internal static int WinsServerAddressesOffset = ReceiveLinkSpeedOffset + 8;
        internal static int GatewayAddressesOffset = WinsServerAddressesOffset + StructBase.PTR_SIZE;
        internal static int Ipv4MetricOffset = GatewayAddressesOffset + StructBase.PTR_SIZE;
        internal static int Ipv4MtuOffset = Ipv4MetricOffset + 4;
        internal static int Ipv6MetricOffset = Ipv4MtuOffset + 4;
        /// <summary>
        /// The Ipv6Metric slot spans 8 bytes. The MldsQuerier slot spans a pointer plus 4 bytes,
        /// the same width as the Address slots of the smaller records below.
        /// </summary>
        internal static int MldsQuerierOffset = Ipv6MetricOffset + 8;
        internal static int MldsQuerierUptimeOffset = MldsQuerierOffset + StructBase.PTR_SIZE + 4;
        internal static int NlMtuOffset = MldsQuerierUptimeOffset + StructBase.PTR_SIZE;
        internal static int ConnectionTypeOffset = NlMtuOffset + StructBase.PTR_SIZE;
        internal static int LuidOffset = ConnectionTypeOffset + 4;
        internal static int Extra1Offset = LuidOffset + StructBase.PTR_SIZE;
        internal static int Extra2Offset = Extra1Offset + 4;
        internal static int ClientDuidOffset = Extra2Offset + StructBase.PTR_SIZE + 4;
        internal static int ClientDuidLengthOffset = ClientDuidOffset + MaxClientDuidLength;
        internal static int IaidOffset = ClientDuidLengthOffset + 4;
        internal static int FirstDnsSuffixOffset = IaidOffset + 4;
        /// <summary>
        /// Size of one record. The constructor first offers a buffer of exactly this size, which
        /// holds only one record's fixed part.
        /// </summary>
        internal static int StructSize = FirstDnsSuffixOffset + StructBase.PTR_SIZE;

        /// <summary>
        /// True when the OS major version is above 5. The getters from TransmitLinkSpeed onward
        /// check it and return 0, null or connection type 0 when it is false, without reading
        /// memory.
        /// </summary>
        private bool dotnetver = Environment.OSVersion.Version.Major > 5;

        protected override int Size {
            get { return StructSize; }
        }

/// <summary>
/// Passes family 0 and this object's head to GetAdaptersAddresses. On ERROR_BUFFER_OVERFLOW the
/// call has written the needed byte count into size, so the buffer is resized to it and the call
/// repeated with head read again after ReallocMemory. Any other nonzero code, including a second
/// overflow, becomes a CSystemException carrying that code.
/// </summary>
internal IP_ADAPTER_ADDRESSES() {
				uint size = (uint)StructSize;
				int ret = (int)CertificateInterop.IpHelperNative.GetAdaptersAddresses(0, GaaFlags, IntPtr.Zero, ((StructBase)this).head, ref size);
				if (ret == ERROR_BUFFER_OVERFLOW) {
					ReallocMemory((int)size);
					ret = (int)CertificateInterop.IpHelperNative.GetAdaptersAddresses(0, GaaFlags, IntPtr.Zero, ((StructBase)this).head, ref size);
				}
				if (ret != 0) throw new CSystemException(ret);
			}

			/// <summary>
			/// Wraps an existing record at p without calling the native API; false is passed to the
			/// base whatever o holds.
			/// </summary>
			internal IP_ADAPTER_ADDRESSES(bool o, IntPtr p) : base(false, p) {
			}
			
[SpecialName] internal int getLength() {
				return ReadInt32(LengthOffset);
			}

[SpecialName] internal int getIfIndex() {
				return ReadInt32(IfIndexOffset);
			}

/// <summary>
/// Reads the Next pointer and hands it to getPIP_IP_ADAPTER_ADDRESSES, so chained getNext calls
/// step through the adapters the native call wrote.
/// </summary>
[SpecialName] internal IP_ADAPTER_ADDRESSES getNext() {
				return getPIP_ADAPTER_ADDRESSES(ReadIntPtr(NextOffset));
			}

[SpecialName] internal String getAdapterId() {
				return ReadPCHARString(AdapterIdOffset);
			}

[SpecialName] internal IP_ADAPTER_UNICAST_ADDRESS getUniqueAddresses() {
				return getPIP_ADAPTER_UNICAST_ADDRESS(ReadIntPtr(UniqueAddressesOffset));
			}

[SpecialName] internal IP_ADAPTER_ANYCAST_ADDRESS getAnycastAddresses() {
				return getPIP_ADAPTER_ANYCAST_ADDRESS(ReadIntPtr(AnycastAddressesOffset));
			}

[SpecialName] internal IP_ADAPTER_MULTICAST_ADDRESS getMulticastAddresses() {
				return getPIP_ADAPTER_MULTICAST_ADDRESS(ReadIntPtr(MulticastAddressesOffset));
			}

[SpecialName] internal IP_ADAPTER_DNS_SERVER_ADDRESS getDnsServerAddresses() {
				return getPIP_ADAPTER_DNS_SERVER_ADDRESS(ReadIntPtr(DnsServerAddressesOffset));
			}

[SpecialName] internal String getDnsSuffix() {
				return ReadPWCHARString(DnsSuffixOffset);
			}

[SpecialName] internal String getDescription() {
				return ReadPWCHARString(DescriptionOffset);
			}

[SpecialName] internal String getFriendlyName() {
				return ReadPWCHARString(FriendlyNameOffset);
			}

/// <summary>
/// Always returns the whole 8-byte area; the stored count at PhysicalAddressLengthOffset is read
/// separately.
/// </summary>
[SpecialName] internal Byte[] getPhysicalAddress() {
				return ReadBString(PhysicalAddressOffset, 8);
			}

[SpecialName] internal int getPhysicalAddressLength() {
				return ReadInt32(PhysicalAddressLengthOffset);
			}

[SpecialName] internal int getFlags() {
				return ReadInt32(FlagsOffset);
			}

[SpecialName] internal int getMtu() {
				return ReadInt32(MtuOffset);
			}

[SpecialName] internal int getIfType() {
				return ReadInt32(IfTypeOffset);
			}

[SpecialName] internal IF_OPER_STATUS getOperState() {
				return (IF_OPER_STATUS)(ReadInt32(OperStateOffset));
			}

[SpecialName] internal int getIpv6IfIndex() {
				return ReadInt32(Ipv6IfIndexOffset);
			}

/// <summary>
/// Entry i comes from ZoneIndicesOffset + 4*i, so entry 3 is 12 bytes into the area and entry 15 is
/// its last 4 bytes.
/// </summary>
[SpecialName] internal int[] getZoneIndices() {
				int[] ret = new int[16];
				for(int i = 0; i < 16; i++) ret[i] = ReadInt32(ZoneIndicesOffset + i*4);
				return ret;
			}

[SpecialName] internal IP_ADAPTER_PREFIX getFirstPrefix() {
				return getPIP_ADAPTER_PREFIX(ReadIntPtr(FirstPrefixOffset));
			}

/// <summary>
/// Reads the speed as a full 8-byte value, passing 0x8 as ReadLong's width. The receive speed sits
/// 8 bytes later and follows the same rule.
/// </summary>
[SpecialName] internal long getTransmitLinkSpeed() {
				if (dotnetver) return ReadLong(TransmitLinkSpeedOffset, 0x8); else return 0;
			}

[SpecialName] internal long getReceiveLinkSpeed() {
				if (dotnetver) return ReadLong(ReceiveLinkSpeedOffset, 0x8); else return 0;
			}

/// <summary>
/// WINS and gateway lists are wrapped as IP_ADAPTER_DNS_SERVER_ADDRESS, so they are read with its
/// Length, Flags, Next and Address offsets.
/// </summary>
[SpecialName] internal IP_ADAPTER_DNS_SERVER_ADDRESS getWinsServerAddresses() {
				if (dotnetver) return getPIP_ADAPTER_DNS_SERVER_ADDRESS(ReadIntPtr(WinsServerAddressesOffset)); else return null;
			}

[SpecialName] internal IP_ADAPTER_DNS_SERVER_ADDRESS getGatewayAddresses() {
				if (dotnetver) return getPIP_ADAPTER_DNS_SERVER_ADDRESS(ReadIntPtr(GatewayAddressesOffset)); else return null;
			}

[SpecialName] internal int getIpv4Metric() {
				if (dotnetver) return ReadInt32(Ipv4MetricOffset); else return 0;
			}

[SpecialName] internal int getIpv4Mtu() {
				if (dotnetver) return ReadInt32(Ipv4MtuOffset); else return 0;
			}

[SpecialName] internal int getIpv6Metric() {
				if (dotnetver) return ReadInt32(Ipv6MetricOffset); else return 0;
			}

/// <summary>
/// Decodes the socket-address slot through readPSOCKADDR_IN, the same helper the address records
/// use for their Address fields.
/// </summary>
[SpecialName] internal IPAddress getMldsQuerier() {
				if (dotnetver) return readPSOCKADDR_IN(MldsQuerierOffset); else return null;
			}

[SpecialName] internal int getMldsQuerierUptime() {
				if (dotnetver) return ReadInt32(MldsQuerierUptimeOffset); else return 0;
			}

[SpecialName] internal int getNlMtu() {
				if (dotnetver) return ReadInt32(NlMtuOffset); else return 0;
			}

[SpecialName] internal NET_IF_CONNECTION_TYPE getConnectionType() {
				if (dotnetver) return (NET_IF_CONNECTION_TYPE)(ReadInt32(ConnectionTypeOffset)); else return (NET_IF_CONNECTION_TYPE)(0);
			}

[SpecialName] internal int getLuid() {
				if (dotnetver) return ReadInt32(LuidOffset); else return 0;
			}
}

/// <summary>
/// One entry of an adapter's unicast list, chained through getNext. Its Address slot spans a
/// pointer plus 4 bytes, so PrefixOriginOffset skips both; with an 8-byte PTR_SIZE, Address is at
/// 16 and PrefixOrigin at 28.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] class IP_ADAPTER_UNICAST_ADDRESS : IPHelperStruct {

		internal static int LengthOffset = 0;
		internal static int FlagsOffset = LengthOffset + 4;
		internal static int NextOffset = FlagsOffset + 4;
		internal static int AddressOffset = NextOffset + StructBase.PTR_SIZE;
		internal static int PrefixOriginOffset = AddressOffset + StructBase.PTR_SIZE + 4;
		internal static int SuffixOriginOffset = PrefixOriginOffset + 4;
		internal static int DadStateOffset = SuffixOriginOffset + 4;
		internal static int ValidLifetimeOffset = DadStateOffset + 4;
		internal static int PreferredLifetimeOffset = ValidLifetimeOffset + 4;
		internal static int LeaseLifetimeOffset = PreferredLifetimeOffset + 4;
		internal static int OnLinkPrefixLengthOffset = LeaseLifetimeOffset + 4;
		internal static int StructSize = OnLinkPrefixLengthOffset + 4;

			internal IP_ADAPTER_UNICAST_ADDRESS(bool o, IntPtr p) : base(o, p) {
			}
			
		protected override int Size {
			get { return StructSize; }
		}
		[SpecialName] internal int getLength() {
				return ReadInt32(LengthOffset);
			}

[SpecialName] internal int getFlags() {
				return ReadInt32(FlagsOffset);
			}

[SpecialName] internal IP_ADAPTER_UNICAST_ADDRESS getNext() {
				return getPIP_ADAPTER_UNICAST_ADDRESS(ReadIntPtr(NextOffset));
			}

[SpecialName] internal IPAddress getAddress() {
				return readPSOCKADDR_IN(AddressOffset);
			}

[SpecialName] internal IP_PREFIX_ORIGIN getPrefixOrigin() {
				return (IP_PREFIX_ORIGIN)(ReadInt32(PrefixOriginOffset));
			}

[SpecialName] internal IP_SUFFIX_ORIGIN getSuffixOrigin() {
				return (IP_SUFFIX_ORIGIN)(ReadInt32(SuffixOriginOffset));
			}

[SpecialName] internal IP_DAD_STATE getDadState() {
				return (IP_DAD_STATE)(ReadInt32(DadStateOffset));
			}

/// <summary>
/// Each lifetime field is 4 bytes wide and they sit 4 apart, so ReadLong is given 4 and the result
/// is cast to ulong.
/// </summary>
[SpecialName] internal ulong getValidLifetime() {
				return (ulong)ReadLong(ValidLifetimeOffset, 4);
			}

[SpecialName] internal ulong getPreferredLifetime() {
				return (ulong)ReadLong(PreferredLifetimeOffset, 4);
			}

[SpecialName] internal ulong getLeaseLifetime() {
				return (ulong)ReadLong(LeaseLifetimeOffset, 4);
			}

/// <summary>
/// Reads only the first byte of the 4-byte OnLinkPrefixLength slot and widens it to uint.
/// </summary>
[SpecialName] internal uint getOnLinkPrefixLength() {
				return ReadByte(OnLinkPrefixLengthOffset);
			}
}

/// <summary>
/// Anycast, multicast and DNS server records share one layout: 4-byte Length, 4-byte Flags, a Next
/// pointer, then a pointer-plus-4 address slot. With an 8-byte PTR_SIZE that puts Next at 8 and
/// Address at 16, and StructSize is 28.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] class IP_ADAPTER_ANYCAST_ADDRESS : IPHelperStruct {

		internal static int LengthOffset = 0;
		internal static int FlagsOffset = LengthOffset + 4;
		internal static int NextOffset = FlagsOffset + 4;
		internal static int AddressOffset = NextOffset + StructBase.PTR_SIZE;
		internal static int StructSize = AddressOffset + StructBase.PTR_SIZE + 4;

			internal IP_ADAPTER_ANYCAST_ADDRESS(bool o, IntPtr p) : base(o, p) {
			}
			
		protected override int Size {
			get { return StructSize; }
		}
		/// <summary>
		/// Reads 8 bytes from offset 0, so it spans Length and Flags together rather than a field
		/// of its own; getLength reads the first 4 of those bytes.
		/// </summary>
		[SpecialName] internal long getAlignment() {
				return ReadLong(LengthOffset, 0x8);
			}

[SpecialName] internal int getLength() {
				return ReadInt32(LengthOffset);
			}

[SpecialName] internal IP_ADAPTER_ANYCAST_ADDRESS getNext() {
				return getPIP_ADAPTER_ANYCAST_ADDRESS(ReadIntPtr(NextOffset));
			}

[SpecialName] internal IPAddress getAddress() {
				return readPSOCKADDR_IN(AddressOffset);
			}
}

[EditorBrowsable(EditorBrowsableState.Never)] class IP_ADAPTER_MULTICAST_ADDRESS : IPHelperStruct {

		internal static int LengthOffset = 0;
		internal static int FlagsOffset = LengthOffset + 4;
		internal static int NextOffset = FlagsOffset + 4;
		internal static int AddressOffset = NextOffset + StructBase.PTR_SIZE;
		internal static int StructSize = AddressOffset + StructBase.PTR_SIZE + 4;

			internal IP_ADAPTER_MULTICAST_ADDRESS(bool o, IntPtr p) : base(o, p) {
			}
			
		protected override int Size {
			get { return StructSize; }
		}
		[SpecialName] internal long getAlignment() {
				return ReadLong(LengthOffset, 0x8);
			}

[SpecialName] internal int getLength() {
				return ReadInt32(LengthOffset);
			}

[SpecialName] internal IP_ADAPTER_MULTICAST_ADDRESS getNext() {
				return getPIP_ADAPTER_MULTICAST_ADDRESS(ReadIntPtr(NextOffset));
			}

[SpecialName] internal IPAddress getAddress() {
				return readPSOCKADDR_IN(AddressOffset);
			}
}

/// <summary>
/// Also used for the WINS server and gateway lists of IP_ADAPTER_ADDRESSES, so a change to these
/// offsets affects all three lists.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] class IP_ADAPTER_DNS_SERVER_ADDRESS : IPHelperStruct {

		internal static int LengthOffset = 0;
		internal static int FlagsOffset = LengthOffset + 4;
		internal static int NextOffset = FlagsOffset + 4;
		internal static int AddressOffset = NextOffset + StructBase.PTR_SIZE;
		internal static int StructSize = AddressOffset + StructBase.PTR_SIZE + 4;

			internal IP_ADAPTER_DNS_SERVER_ADDRESS(bool o, IntPtr p) : base(o, p) {
			}
			
		protected override int Size {
			get { return StructSize; }
		}
		[SpecialName] internal long getAlignment() {
				return ReadLong(LengthOffset, 0x8);
			}

[SpecialName] internal int getLength() {
				return ReadInt32(LengthOffset);
			}

[SpecialName] internal IP_ADAPTER_DNS_SERVER_ADDRESS getNext() {
				return getPIP_ADAPTER_DNS_SERVER_ADDRESS(ReadIntPtr(NextOffset));
			}

[SpecialName] internal IPAddress getAddress() {
				return readPSOCKADDR_IN(AddressOffset);
			}
}

/// <summary>
/// Same leading layout as the address records, plus a 4-byte PrefixLength after the address slot.
/// With an 8-byte PTR_SIZE, PrefixLength is at 28 and StructSize is 32.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] class IP_ADAPTER_PREFIX : IPHelperStruct {

		internal static int LengthOffset = 0;
		internal static int FlagsOffset = LengthOffset + 4;
		internal static int NextOffset = FlagsOffset + 4;
		internal static int AddressOffset = NextOffset + StructBase.PTR_SIZE;
		internal static int PrefixLengthOffset = AddressOffset + StructBase.PTR_SIZE + 4;
		internal static int StructSize = PrefixLengthOffset + 4;

			internal IP_ADAPTER_PREFIX(bool o, IntPtr p) : base(o, p) {
			}
			
		protected override int Size {
			get { return StructSize; }
		}
		[SpecialName] internal long getAlignment() {
				return ReadLong(LengthOffset, 0x8);
			}

[SpecialName] internal int getLength() {
				return ReadInt32(LengthOffset);
			}

[SpecialName] internal IP_ADAPTER_PREFIX getNext() {
				return getPIP_ADAPTER_PREFIX(ReadIntPtr(NextOffset));
			}

[SpecialName] internal IPAddress getAddress() {
				return readPSOCKADDR_IN(AddressOffset);
			}

[SpecialName] internal int getPrefixLength() {
				return ReadInt32(PrefixLengthOffset);
			}
}

/// <summary>
/// A Next pointer followed by a fixed 256-byte inline string area, so StructSize is PTR_SIZE + 256,
/// which is 264 with 8-byte pointers.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] class IP_ADAPTER_DNS_SUFFIX : IPHelperStruct {
		private const int MaxStringLength = 256;
		protected override int Size {
			get { return StructSize; }
		}

		internal static int NextOffset = 0;
		internal static int StringOffset = NextOffset + StructBase.PTR_SIZE;
		internal static int StructSize = StringOffset + MaxStringLength;

			internal IP_ADAPTER_DNS_SUFFIX(bool o, IntPtr p) : base(o, p) {
			}
			
		[SpecialName] internal IP_ADAPTER_DNS_SUFFIX getNext() {
				return getPIP_ADAPTER_DNS_SUFFIX(ReadIntPtr(NextOffset));
			}

/// <summary>
/// Reads a C string from the inline area, with StructBase.CSTRING_MAX_LENGTH as the bound.
/// </summary>
[SpecialName] internal String getString() {
				return ReadCString(StringOffset, StructBase.CSTRING_MAX_LENGTH);
			}
}

/// <summary>
/// View of the global network parameters that GetNetworkParams writes: host and domain names, DNS
/// servers, node type, scope id and three on/off settings.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] class FIXED_INFO : IPHelperStruct {
		private const int ERROR_BUFFER_OVERFLOW = 111;
		protected override int Size {
			get { return StructSize; }
		}
/// <summary>
/// Same resize-and-retry pattern as the adapter list, but with GetNetworkParams and a signed size;
/// a second ERROR_BUFFER_OVERFLOW or any other nonzero code throws.
/// </summary>
internal FIXED_INFO() {
				int size = StructSize;
				int ret = CertificateInterop.IpHelperNative.GetNetworkParams(((StructBase)this).head, ref size);
				if (ret == ERROR_BUFFER_OVERFLOW) {
					ReallocMemory(size);
					ret = CertificateInterop.IpHelperNative.GetNetworkParams(((StructBase)this).head, ref size);
				}
				if (ret != 0) throw new CSystemException(ret);
			}

		/// <summary>
		/// HostName and DomainName each take 128 bytes plus 4 of padding, so DomainName starts at
		/// 132 and CurrentDnsServer at 264. With an 8-byte PTR_SIZE the inline DNS list starts at
		/// 272.
		/// </summary>
		internal static int HostNameOffset = 0;
		internal static int DomainNameOffset = HostNameOffset + 128 + 4/*align*/;
		internal static int CurrentDnsServerOffset = DomainNameOffset + 128 + 4/*align*/;
		internal static int DnsServerListOffset = CurrentDnsServerOffset + StructBase.PTR_SIZE;
		/// <summary>
		/// The DNS server list is embedded inline, so its full record size (IP_ADDR_STRING.SIZE) is
		/// skipped, not a pointer.
		/// </summary>
		internal static int NodeTypeOffset = DnsServerListOffset + IP_ADDR_STRING.SIZE;
		internal static int ScopeIdOffset = NodeTypeOffset + 4;
		internal static int EnableRoutingOffset = ScopeIdOffset + 256 + 4/*align*/;
		internal static int EnableProxyOffset = EnableRoutingOffset + 4;
		internal static int EnableDnsOffset = EnableProxyOffset + 4;
		internal static int StructSize = EnableDnsOffset + 4;

/// <summary>
/// Each inline string is bounded by the distance to the next field, 132 bytes here, so the limit
/// covers the name area and its padding but stops at DomainName.
/// </summary>
[SpecialName] internal String getHostName() {
				return ReadCString(HostNameOffset, DomainNameOffset - HostNameOffset);
			}

[SpecialName] internal String getDomainName() {
				return ReadCString(DomainNameOffset, CurrentDnsServerOffset - DomainNameOffset);
			}

/// <summary>
/// CurrentDnsServer is a pointer and goes through getPIP_ADDR_STRING. The server list below is
/// stored inline, so readPIP_ADDR_STRING is given the offset itself.
/// </summary>
[SpecialName] internal IP_ADDR_STRING getCurrentDnsServer() {
				return getPIP_ADDR_STRING(ReadIntPtr(CurrentDnsServerOffset));
			}

[SpecialName] internal IP_ADDR_STRING getDnsServerList() {
				return readPIP_ADDR_STRING(DnsServerListOffset);
			}

[SpecialName] internal int getNodeType() {
				return ReadInt32(NodeTypeOffset);
			}

/// <summary>
/// The bound is 260 bytes: the 256-byte ScopeId area plus its 4 bytes of padding.
/// </summary>
[SpecialName] internal String getScopeId() {
				return ReadCString(ScopeIdOffset, EnableRoutingOffset - ScopeIdOffset);
			}

/// <summary>
/// Any nonzero 4-byte value counts as true; the same holds for the proxy and DNS flags below.
/// </summary>
[SpecialName] internal Boolean getEnableRouting() {
				return ReadInt32(EnableRoutingOffset) != 0;
			}

[SpecialName] internal Boolean getEnableProxy() {
				return ReadInt32(EnableProxyOffset) != 0;
			}

[SpecialName] internal Boolean getEnabledDns() {
				return ReadInt32(EnableDnsOffset) != 0;
			}
}

/// <summary>
/// Context takes 4 bytes and AdapterName a 256-byte area, so each map is 260 bytes.
/// IP_INTERFACE_INFO steps through its array by exactly this size.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] class IP_ADAPTER_INDEX_MAP : IPHelperStruct {
		protected override int Size {
			get { return StructSize; }
		}
		internal static int ContextOffset = 0;
		internal static int AdapterNameOffset = ContextOffset + 4;
		internal static int StructSize = AdapterNameOffset + 256;

			internal IP_ADAPTER_INDEX_MAP(bool o, IntPtr p) : base(o, p) {
			}

[SpecialName] internal int getContext() {
				return ReadInt32(ContextOffset);
			}

/// <summary>
/// Reads the name area up to its full 256 bytes, passing false as ReadCString's third argument.
/// </summary>
[SpecialName] internal String getAdapterName() {
				return ReadCString(AdapterNameOffset, StructSize - AdapterNameOffset, false);
			}
}

/// <summary>
/// Fills its buffer with GetInterfaceInfo, then builds one IP_ADAPTER_INDEX_MAP wrapper per entry
/// of the inline array that follows the 4-byte count.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] class IP_INTERFACE_INFO : IPHelperStruct {
		private const int ERROR_INSUFFICIENT_BUFFER = 122;
		private IP_ADAPTER_INDEX_MAP[] rgAdapterInfo = new IP_ADAPTER_INDEX_MAP[0];

		internal static int CountOffset = 0;
		internal static int AdaptersOffset = CountOffset + 4;
		/// <summary>
		/// 4 + 260 = 264 bytes: room for the count and a single map before any resize.
		/// </summary>
		internal static int StructSize = AdaptersOffset + IP_ADAPTER_INDEX_MAP.StructSize;

/// <summary>
/// Retries once on ERROR_INSUFFICIENT_BUFFER with the size the call reported and throws on any
/// remaining nonzero code. The count is read only after a successful call, and the wrappers are
/// built from head after ReallocMemory, so they point into the buffer that holds the data.
/// </summary>
internal IP_INTERFACE_INFO() {
				int size = StructSize;
				int ret = CertificateInterop.IpHelperNative.GetInterfaceInfo(((StructBase)this).head, ref size);
				if (ret == ERROR_INSUFFICIENT_BUFFER) {
					ReallocMemory(size);
					ret = CertificateInterop.IpHelperNative.GetInterfaceInfo(((StructBase)this).head, ref size);
				}
				if (ret != 0) throw new CSystemException(ret);
				//read the count
				rgAdapterInfo = new IP_ADAPTER_INDEX_MAP[ReadInt32(CountOffset)];
				//read the AdapterInfo structures
				long nextAdapterInfoPtr = ((StructBase)this).head.ToInt64() + AdaptersOffset;
				// Map i sits at head + 4 + 260*i, so map 2 starts 524 bytes in. A count of 0
				// leaves the array empty.
				for(int i = 0; i < rgAdapterInfo.Length; i++) {
					IntPtr loc = new IntPtr(nextAdapterInfoPtr + IP_ADAPTER_INDEX_MAP.StructSize * i);
					rgAdapterInfo[i] = new IP_ADAPTER_INDEX_MAP(false, loc);
				}
			}

			protected override int Size {
			get { return StructSize; }
		}
		[SpecialName] internal int getNumAdapters() {
				return rgAdapterInfo.Length;
			}

[SpecialName] internal IP_ADAPTER_INDEX_MAP[] getAdapterInfo() {
				return rgAdapterInfo;
			}
}

/// <summary>
/// 16-byte IPv4 socket address view over an existing pointer: 2-byte family, 2-byte port, 4-byte
/// address and 8 zero bytes.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] class SOCKADDR_IN : IPHelperStruct {
		internal SOCKADDR_IN(IntPtr p) : base(false, p) {}
		private const int Ipv4AddressLength = 4;
		protected override int Size {
			get { return StructSize; }
		}
		
		internal static int FamilyOffset = 0;
		internal static int PortOffset = FamilyOffset + 2;
		internal static int AddressOffset = PortOffset + 2;
		internal static int ZeroOffset = AddressOffset + 4;
		internal static int StructSize = ZeroOffset + 8;

[SpecialName] internal AddressFamily getFamily() {
				return (AddressFamily)ReadInt16(FamilyOffset);
			}

/// <summary>
/// Returns the stored 2-byte value as read; this method does no byte-order conversion.
/// </summary>
[SpecialName] internal int getPort() {
				return ReadInt16(PortOffset);
			}

[SpecialName] internal long getIpv4() {
				return (uint)ReadInt32(AddressOffset);
			}

[SpecialName] internal IPAddress getIpAddress() {
				return new IPAddress(getIpv4());
			}

/// <summary>
/// Copies at most 4 address bytes and leaves family and port untouched, which is why
/// SOCKADDR_INET.setIpAddress writes the family itself.
/// </summary>
[SpecialName] internal void setIpAddress(IPAddress ip) {
				byte[] b = ip.GetAddressBytes();
				WriteBString(AddressOffset, b, Math.Min(b.Length, Ipv4AddressLength));
			}
}

/// <summary>
/// 28-byte IPv6 socket address view: 2-byte family, 2-byte port, 4-byte flow info, 16-byte address
/// and 4-byte scope id.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] class SOCKADDR_IN6 : IPHelperStruct {
		internal SOCKADDR_IN6(IntPtr p) : base(false, p) {}
		private const int Ipv6AddressLength = 16;
		protected override int Size {
			get { return StructSize; }
		}
		
		internal static int FamilyOffset = 0;
		internal static int PortOffset = FamilyOffset + 2;
		internal static int FlowInfoOffset = PortOffset + 2;
		internal static int AddressOffset = FlowInfoOffset + 4;
		internal static int ScopeIdOffset = AddressOffset + Ipv6AddressLength;
		internal static int StructSize = ScopeIdOffset + 4;

[SpecialName] internal AddressFamily getFamily() {
				return (AddressFamily)ReadInt16(FamilyOffset);
			}

[SpecialName] internal int getPort() {
				return ReadInt16(PortOffset);
			}

[SpecialName] internal int getFlowInfo() {
				return ReadInt32(FlowInfoOffset);
			}

[SpecialName] internal Byte[] getIpv6() {
				return ReadBString(AddressOffset, Ipv6AddressLength);
			}

[SpecialName] internal int getScopeId() {
				return ReadInt32(ScopeIdOffset);
			}

/// <summary>
/// Builds the address from the 16 bytes plus the stored scope id, so a zone index in memory is
/// carried into the IPAddress.
/// </summary>
[SpecialName] internal IPAddress getIpAddress() {
				return new IPAddress(getIpv6(), getScopeId());
			}

/// <summary>
/// Copies up to 16 address bytes, then writes the scope id truncated to int.
/// </summary>
[SpecialName] internal void setIpAddress(IPAddress ip) {
				byte[] b = ip.GetAddressBytes();
				WriteBString(AddressOffset, b, Math.Min(b.Length, Ipv6AddressLength));
				WriteInt32(ScopeIdOffset, (int)ip.ScopeId);
			}
}

/// <summary>
/// A union: the family and both address forms start at offset 0, and the size is that of the larger
/// IPv6 form, 28 bytes.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] class SOCKADDR_INET : IPHelperStruct {
		internal SOCKADDR_INET(IntPtr p) : base(false, p) {}
		protected override int Size {
			get { return StructSize; }
		}
		
		internal static int FamilyOffset = 0;
		internal static int V4Offset = 0;
		internal static int V6Offset = 0;
		internal static int StructSize = SOCKADDR_IN6.StructSize;

[SpecialName] internal AddressFamily getFamily() {
				return (AddressFamily)ReadInt16(FamilyOffset);
			}

[SpecialName] internal SOCKADDR_IN getV4() {
				return new SOCKADDR_IN(ReadStruct(V4Offset, SOCKADDR_IN.StructSize));
			}

[SpecialName] internal SOCKADDR_IN6 getV6() {
				return new SOCKADDR_IN6(ReadStruct(V6Offset, SOCKADDR_IN6.StructSize));
			}

/// <summary>
/// Chooses the view by the stored family and returns null for any family other than IPv4 and IPv6.
/// </summary>
[SpecialName] internal IPAddress getIpAddress() {
				switch(getFamily()) {
					case AddressFamily.InterNetwork: return getV4().getIpAddress();
					case AddressFamily.InterNetworkV6: return getV6().getIpAddress();
					default: return null;
				}
			}

		/// <summary>
		/// Writes the family first so a later getIpAddress picks the matching view. For a family
		/// other than the two handled, only the family field changes.
		/// </summary>
		[SpecialName] internal void setIpAddress(IPAddress ip) {
				WriteInt16(FamilyOffset, (short)ip.AddressFamily);
				switch(ip.AddressFamily) {
					case AddressFamily.InterNetwork: getV4().setIpAddress(ip); break;
					case AddressFamily.InterNetworkV6: getV6().setIpAddress(ip); break;
				}
			}
}

/// <summary>
/// Row holding an address union, interface index, interface LUID and a physical address, with
/// setters that write directly into its memory.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)] class MIB_IPNETROW2 : IPHelperStruct {
		protected override int Size {
			get { return StructSize; }
		}
		/// <summary>
		/// Wraps the union at offset 0 with SOCKADDR_INET's 28-byte size; getIpAddress and
		/// setIpAddress both go through this view.
		/// </summary>
		[SpecialName] internal SOCKADDR_INET getAddress() {
				return new SOCKADDR_INET(ReadStruct(AddressOffset, SOCKADDR_INET.StructSize));
			}

		[SpecialName] internal IPAddress getIpAddress() {
				return getAddress().getIpAddress();
			}

		[SpecialName] internal void setIpAddress(IPAddress ip) {
				getAddress().setIpAddress(ip);
			}

		[SpecialName] internal int getInterfaceIndex() {
				return ReadInt32(InterfaceIndexOffset);
			}

		[SpecialName] internal void setInterfaceIndex(int index) {
				WriteInt32(InterfaceIndexOffset, index);
			}

		[SpecialName] internal long getInterfaceLuid() {
				return ReadInt64(InterfaceLuidOffset);
			}

		[SpecialName] internal void setInterfaceLuid(long luid) {
				WriteInt64(InterfaceLuidOffset, luid);
			}

		[SpecialName] internal Byte[] getPhysicalAddress() {
				// The number of bytes read comes from the stored length field. The physical address area
				// itself is 32 bytes.
				return ReadBString(PhysicalAddressOffset, getPhysicalAddressLength());
			}
		[SpecialName] internal int getPhysicalAddressLength() {
				return ReadInt32(PhysicalAddressLengthOffset);
			}
		public MIB_IPNETROW2() {}

		/// <summary>
		/// Layout: a 28-byte address union, 4-byte interface index, 8-byte interface LUID, 32-byte physical address
		/// area, its 4-byte length, then trailing fields of 4, 2 and 4 bytes.
		/// </summary>
		internal static int AddressOffset = 0;
		/// <summary>
		/// With the 28-byte union, InterfaceIndex is at 28, InterfaceLuid at 32, PhysicalAddress at
		/// 40 and its length at 72, and StructSize comes to 86.
		/// </summary>
		internal static int InterfaceIndexOffset = AddressOffset + SOCKADDR_INET.StructSize;
		internal static int InterfaceLuidOffset = InterfaceIndexOffset + 4;
		internal static int PhysicalAddressOffset = InterfaceLuidOffset + 8;
		internal static int PhysicalAddressLengthOffset = PhysicalAddressOffset + 32;
		internal static int Extra1Offset = PhysicalAddressLengthOffset + 4;
		internal static int Extra2Offset = Extra1Offset + 4;
		internal static int Extra3Offset = Extra2Offset + 2;
		internal static int StructSize = Extra3Offset + 4;
	}
}
