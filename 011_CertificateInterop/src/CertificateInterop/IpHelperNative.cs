/*
 * Declares the IP Helper entry points and builds higher-level operations on them. These release or
 * renew an adapter's address by name, resolve a host's hardware address, read DNS and other
 * network parameters, list adapters, and join address chains into space-separated text. Nonzero
 * native results are turned into CSystemException. ResolveMacAddress relies on FillAdapterList to
 * find an adapter index by address.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class IpHelperNative
	{
		#region "API Method Declarations"

		[System.Runtime.InteropServices.DllImport("IPHlpAPI.dll", EntryPoint="GetNetworkParams", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		internal static extern int GetNetworkParams(IntPtr pFixedInfo, ref int plOutBufLen);

		[System.Runtime.InteropServices.DllImport("IPHlpAPI.dll", EntryPoint="GetAdaptersInfo", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		internal static extern int GetAdaptersInfo(IntPtr pAdapterInfo, ref int pOutBufLen);

		[System.Runtime.InteropServices.DllImport("IPHlpAPI.dll", EntryPoint="GetAdaptersAddresses", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		internal static extern uint GetAdaptersAddresses(uint family, uint flags, IntPtr pReserved, IntPtr pAdapterAddresses, ref uint pOutBufLen);

		[System.Runtime.InteropServices.DllImport("IPHlpAPI.dll", EntryPoint="IpReleaseAddress", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		internal static extern int IpReleaseAddress(IntPtr pAdapterIndex);

		[System.Runtime.InteropServices.DllImport("IPHlpAPI.dll", EntryPoint="GetPerAdapterInfo", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		internal static extern int GetPerAdapterInfo(int ifIndex, IntPtr pPerAdapterInfo, ref int pOutBufLen);

		[System.Runtime.InteropServices.DllImport("IPHlpAPI.dll", EntryPoint="IpRenewAddress", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		internal static extern int IpRenewAddress(IntPtr pAdapterIndex);

		[System.Runtime.InteropServices.DllImport("IPHlpAPI.dll", EntryPoint="SendARP", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		internal static extern int SendARP(int destIp, int srcIp, byte[] pMacAddr, ref int phyAddrLen);

		[System.Runtime.InteropServices.DllImport("IPHlpAPI.dll", EntryPoint="ResolveIpNetEntry2", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		internal static extern int ResolveIpNetEntry2(IntPtr pArpTableRow, IntPtr pIfRow);

		[System.Runtime.InteropServices.DllImport("IPHlpAPI.dll", EntryPoint="GetInterfaceInfo", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
		internal static extern int GetInterfaceInfo(IntPtr pIfTable, ref int dwOutBufLen);

		#endregion

		/// <summary>
		/// Fetches a fresh interface table, acts on the first adapter whose upper-cased name
		/// contains the upper-cased argument, and stops there. If no adapter matches, it throws,
		/// and a nonzero native result throws CSystemException.
		/// </summary>
		internal static void ReleaseOrRenewAdapter(string adapterName, bool release)
		{
			AdapterInfoList xifInfo = new AdapterInfoList();
			adapterName = adapterName.ToUpper();

			for (int i = 0; i < xifInfo.Count(); ++i)
			{
				// The given name may be the whole stored name or any part of it, its start included.
				if (xifInfo.Adapters()[i].AdapterName().ToUpper().IndexOf(adapterName) >= 0)
				{
					int ret = 0;
					if (release)
					{
						ret = IpReleaseAddress((IntPtr) (StructBase) xifInfo.Adapters()[i]);
					}
					else
					{
						ret = IpRenewAddress((IntPtr) (StructBase) xifInfo.Adapters()[i]);
					}

					if (ret != 0)
					{
						throw new nsoftware.Sys.Internal.Public.CSystemException(ret);
					}

					return;
				}
			}

			throw new Exception("Could not find an adapter matching the given name.");
		}

		/// <summary>
		/// Accepts a literal address or a host name for ip; a name is resolved and its first
		/// address used. An empty or unparsable destIp counts as none. The hardware address is
		/// returned as dash-separated two-digit hex.
		/// </summary>
		internal static string ResolveMacAddress(string ip, string destIp)
		{
			IPAddress temp;
			if (!IPAddress.TryParse(ip, out temp))
			{
				temp = null;
			}

			IPAddress tempDest;
			if (destIp == null || destIp.Length == 0 || !IPAddress.TryParse(destIp, out tempDest))
			{
				tempDest = null;
			}

			if (temp == null)
			{
				IPHostEntry hostEntry = Dns.Resolve(ip);
				if (hostEntry.AddressList.Length == 0)
				{
					throw new Exception("Cannot resolve IP address \"" + ip + "\".");
				}

				temp = hostEntry.AddressList[0];
			}

			int macLen = 32;
			byte[] macAddr = new byte[macLen];
			int ret = 0;

			// Major versions above 5 use ResolveIpNetEntry2 and handle both families, while older
			// systems use SendARP, which handles IPv4 only.
			if (Environment.OSVersion.Version.Major > 5)
			{
				// get interface index from IP address
				AdapterAddress mt = new AdapterAddress();
				ArrayList alist = new ArrayList();
				FillAdapterList(alist, false);
				// With no destIp, the first adapter in the list supplies the index. Otherwise,
				// adapters whose address of destIp's family differs from destIp are skipped and
				// the first match is used. If nothing matches, no index is written.
				foreach (AdapterInfo adapter in alist)
				{
					if ((tempDest != null && tempDest.AddressFamily == AddressFamily.InterNetwork && !adapter.IpAddress.Equals(tempDest.ToString())) ||
						(tempDest != null && tempDest.AddressFamily != AddressFamily.InterNetwork && !adapter.IpV6Address.Equals(tempDest.ToString())))
					{
						continue;
					}

					// The index is narrowed to short before it is stored.
					mt.Index((short) adapter.Index);
					break;
				}

				mt.Address(temp);

				IntPtr destPtr = IntPtr.Zero;
				if (tempDest != null)
				{
					destPtr = IPHelperStruct.AllocSockAddr(tempDest);
				}

				ret = ResolveIpNetEntry2(mt.head, destPtr);
				// The socket address made for destIp is freed right after the call, whatever its
				// result.
				if (destPtr != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(destPtr);
				}

				if (ret == 0)
				{
					//succeeded
					macLen = mt.PhysicalAddressLength();
					// macLen is replaced by the length the call reported, so only that many bytes
					// are formatted below.
					Array.Copy(mt.PhysicalAddress(), macAddr, macLen);
				}
			}
			else
			{
				// IPv6 not supported by SendARP

				// ip is IPv4
				if (temp.AddressFamily == AddressFamily.InterNetwork)
				{
					// Address gives the IPv4 address as a long, and the cast keeps its low 32 bits
					// for SendARP.
					int ipAsLong = (int) temp.Address;
					int destIpAsLong = 0;
					if (tempDest != null)
					{
						destIpAsLong = (int) tempDest.Address;
					}

					// SendARP updates macLen through ref to the number of bytes it wrote.
					ret = SendARP(ipAsLong, destIpAsLong, macAddr, ref macLen);
				}
				else
				{
					throw new Exception("IPv6 MAC address resolution is only supported in Windows 6 (Vista) and higher.");
				}
			}

			if (ret != 0)
			{
				throw new nsoftware.Sys.Internal.Public.CSystemException(ret);
			}

			System.Text.StringBuilder hwAddr = new StringBuilder();
			// A zero length yields an empty string; otherwise bytes 0x00, 0x0C, 0xA5 give
			// "00-0C-A5".
			if (macLen > 0)
			{
				hwAddr.Append(string.Format("{0}{1:X}", macAddr[0] < 16 ? "0" : "", macAddr[0]));
				for (int i = 1; i < macLen; ++i)
				{
					hwAddr.Append(string.Format("-{0}{1:X}", macAddr[i] < 16 ? "0" : "", macAddr[i]));
				}
			}

			return hwAddr.ToString();
		}

		internal static String GetPrimaryDnsServer()
		{
			// The pointer-based entry is preferred. The inline entry is used only when that one is
			// null, and null is returned when neither exists.
			FixedNetworkInfo p = new FixedNetworkInfo();
			if (p.FirstDnsServer() != null)
			{
				return p.FirstDnsServer().IP_List.String;
			}
			else if (p.InlineDnsServer() != null)
			{
				return p.InlineDnsServer().IP_List.String;
			}
			else
			{
				return null;
			}
		}

		internal static NetworkParameters GetNetworkParameters()
		{
			FixedNetworkInfo p = new FixedNetworkInfo();
			NetworkParameters networkParameters = new NetworkParameters();
			networkParameters.hostName = p.HostName();
			networkParameters.domainName = p.DomainName();
			networkParameters.nodeType = p.NodeType();

			// When the pointer-based entry exists, it is the primary server and the whole inline
			// chain, its first node included, goes to otherDNSServers. Otherwise the inline entry
			// is primary and only the nodes after it are listed.
			IP_ADDR_STRING dns = p.FirstDnsServer();
			if (dns != null)
			{
				networkParameters.dnsServer = dns.IP_List.String;
				dns = p.InlineDnsServer();
			}
			else
			{
				dns = p.InlineDnsServer();
				if (dns != null)
				{
					networkParameters.dnsServer = dns.IP_List.String;
				}
				dns = dns.Next;
			}
			networkParameters.otherDNSServers = FormatIpAddressList(dns);

			networkParameters.scopeId = p.ScopeId();
			networkParameters.routingEnabled = p.RoutingEnabled();
			networkParameters.proxyEnabled = p.ProxyEnabled();
			networkParameters.dnsEnabled = p.DnsEnabled();

			return networkParameters;
		}

		internal static void FillAdapterList(IList adapters, bool is98)
		{
			// Despite the names, major versions above 4 without is98 take the IP_ADAPTER_ADDRESSES
			// path; the other path reads IP_ADAPTER_INFO.
			if (Environment.OSVersion.Version.Major > 4 && !is98)
			{
				// The native list is built before the target is cleared, so a throwing constructor
				// leaves the caller's list as it was.
				IP_ADAPTER_ADDRESSES first = new IP_ADAPTER_ADDRESSES();
				adapters.Clear();
				for (IP_ADAPTER_ADDRESSES current = first; current != null; current = current.getNext())
				{
					adapters.Add(AdapterInfoConverter.ConvertAdapter(current));
				}
			}
			else
			{
				IP_ADAPTER_INFO p = new IP_ADAPTER_INFO();
				adapters.Clear();
				for (IP_ADAPTER_INFO p1 = p; p1 != null; p1 = p1.Next)
				{
					adapters.Add(AdapterInfoConverter.ConvertAdapter(p1));
				}
			}
		}

		internal static string FormatIpAddressList(IP_ADDR_STRING dns)
		{
			return FormatIpAddressChain(dns, true);
		}

		/// <summary>
		/// Returns "" for a null or zero-headed entry. includeDns decides whether the first node's
		/// address is included: for a chain A, B, C it gives "A B C" when true and "B C" when
		/// false.
		/// </summary>
		internal static string FormatIpAddressChain(IP_ADDR_STRING dns, bool includeDns)
		{
			if (dns == null || dns.head == IntPtr.Zero)
			{
				return "";
			}

			System.Text.StringBuilder list = new StringBuilder();
			if (includeDns && dns.IP_List != null)
			{
				list.Append(dns.IP_List.String);
			}
			// The walk stops at a null link or at a node that links to itself.
			while (dns.Next != null && dns.Next.head != dns.head)
			{
				dns = dns.Next;
				if (dns.IP_List != null)
				{
					if (list.Length > 0)
					{
						list.Append(" ");
					}
					list.Append(dns.IP_List.String);
				}
			}

			return list.ToString();
		}
	}
}
