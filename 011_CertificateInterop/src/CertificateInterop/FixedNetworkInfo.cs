/*
 * Wraps the buffer filled by GetNetworkParams and reads host, domain and DNS settings from fixed
 * offsets. The constructor fetches the data and throws CSystemException on failure, so the
 * accessors always read a filled buffer. DNS servers appear two ways, as a pointer to an entry and
 * as an entry stored inline, and IpHelperNative decides which to prefer.
 */
using System.Net.Sockets;
using System.Security.Cryptography;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class FixedNetworkInfo : IPHelperStruct
	{
		internal static readonly int HostNameOffset = 0;
		/// <summary>
		/// Each 128-byte text field is followed by 4 more bytes, which puts the host name at 0, the
		/// domain name at 132 and the DNS pointer at 264.
		/// </summary>
		internal static readonly int DomainNameOffset = HostNameOffset + 128 + 4;
		internal static readonly int FirstDnsServerOffset = DomainNameOffset + 128 + 4;
		internal static readonly int InlineDnsServerOffset = FirstDnsServerOffset + PTR_SIZE;
		/// <summary>
		/// The inline DNS entry is embedded in place, so its size IP_ADDR_STRING.SIZE pushes every
		/// later field down.
		/// </summary>
		internal static readonly int NodeTypeOffset = InlineDnsServerOffset + IP_ADDR_STRING.SIZE;
		internal static readonly int ScopeIdOffset = NodeTypeOffset + 4;
		internal static readonly int RoutingEnabledOffset = ScopeIdOffset + 256 + 4;
		internal static readonly int ProxyEnabledOffset = RoutingEnabledOffset + 4;
		internal static readonly int DnsEnabledOffset = ProxyEnabledOffset + 4;
		internal static readonly int TotalSize = DnsEnabledOffset + 4;

		protected override int Size
		{
			get
			{
				return TotalSize;
			}
		}

		internal FixedNetworkInfo()
		{
			// If the first call returns 111, the buffer is regrown to the size written back into
			// structSize and the call is made once more; any other nonzero result throws.
			int structSize = TotalSize;

			int ret = IpHelperNative.GetNetworkParams(head, ref structSize);

			if (ret == 111)
			{
				ReallocMemory(structSize);
				ret = IpHelperNative.GetNetworkParams(head, ref structSize);
			}
			if (ret != 0)
			{
				throw new CSystemException(ret);
			}
		}

		internal string HostName()
		{
			// The length limit passed for each string is the distance to the next field's offset.
			return ReadCString(HostNameOffset, DomainNameOffset - HostNameOffset);
		}

		internal string DomainName()
		{
			return ReadCString(DomainNameOffset, FirstDnsServerOffset - DomainNameOffset);
		}

		internal IP_ADDR_STRING FirstDnsServer()
		{
			return getPIP_ADDR_STRING(ReadIntPtr(FirstDnsServerOffset));
		}

		internal IP_ADDR_STRING InlineDnsServer()
		{
			return readPIP_ADDR_STRING(InlineDnsServerOffset);
		}

		internal int NodeType()
		{
			return ReadInt32(NodeTypeOffset);
		}

		internal string ScopeId()
		{
			return ReadCString(ScopeIdOffset, RoutingEnabledOffset - ScopeIdOffset);
		}

		internal bool RoutingEnabled()
		{
			return ReadInt32(RoutingEnabledOffset) != 0;
		}

		internal bool ProxyEnabled()
		{
			return ReadInt32(ProxyEnabledOffset) != 0;
		}

		internal bool DnsEnabled()
		{
			return ReadInt32(DnsEnabledOffset) != 0;
		}
	}
}
