/*
 * Turns either of two native adapter records into one AdapterInfo of strings and numbers.
 * ConvertAdapter picks the overload from the record's runtime type. The IP_ADAPTER_ADDRESSES
 * overload walks the unicast, prefix, DNS, WINS and gateway chains, while the IP_ADAPTER_INFO
 * overload reads fixed fields and formats its address lists through IpHelperNative. Both render
 * the hardware address as dash-separated two-digit hex. Both also map type codes to names, falling
 * back to the code as decimal text.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class AdapterInfoConverter
	{
		internal static AdapterInfo ConvertAdapter(object adapterPtr)
		{
			// Any other object, null included, falls through to an empty AdapterInfo on the last
			// line.
			if (adapterPtr is IP_ADAPTER_INFO)
			{
				return GetMyAdapter(((IP_ADAPTER_INFO) adapterPtr));
			}

			if (adapterPtr is IP_ADAPTER_ADDRESSES)
			{
				return GetMyAdapter(((IP_ADAPTER_ADDRESSES) adapterPtr));
			}

			return new AdapterInfo();
		}

		private static AdapterInfo GetMyAdapter(IP_ADAPTER_ADDRESSES tptr)
		{
			AdapterInfo adapter = new AdapterInfo();

			adapter.AdapterName = tptr.getAdapterId();
			// Interface types are compared against NetworkInterfaceType enum values, and any
			// unlisted code becomes its decimal text.
			switch (tptr.getIfType())
			{
				case (int) NetworkInterfaceType.Ethernet:
					adapter.AdapterType = "ETHERNET";
					break;

				case (int) NetworkInterfaceType.TokenRing:
					adapter.AdapterType = "TOKENRING";
					break;

				case (int) NetworkInterfaceType.Ppp:
					adapter.AdapterType = "PPP";
					break;

				case (int) NetworkInterfaceType.Loopback:
					adapter.AdapterType = "LOOPBACK";
					break;

				case (int) NetworkInterfaceType.Atm:
					adapter.AdapterType = "ATM";
					break;

				case (int) NetworkInterfaceType.Wireless80211:
					adapter.AdapterType = "WIRELESS";
					break;

				case (int) NetworkInterfaceType.Tunnel:
					adapter.AdapterType = "TUNNEL";
					break;

				case (int) NetworkInterfaceType.HighPerformanceSerialBus:
					adapter.AdapterType = "FIREWIRE";
					break;

				case (int) NetworkInterfaceType.Unknown:
					adapter.AdapterType = "OTHER";
					break;

				default:
					adapter.AdapterType = "" + tptr.getIfType();
					break;
			}

			adapter.Description = tptr.getDescription();
			byte[] addr = tptr.getPhysicalAddress();
			System.Text.StringBuilder macAddress = new System.Text.StringBuilder();
			// Each byte becomes two uppercase hex digits, zero-padded below 16, joined by dashes:
			// bytes 0x00, 0x1A, 0x2B give "00-1A-2B".
			for (int i = 0; i < tptr.getPhysicalAddressLength(); ++i)
			{
				macAddress.Append(string.Format("{0}{1}{2:X}", (i > 0 ? "-" : ""),
					(addr[i] < 16 ? "0" : ""), addr[i]));
			}

			adapter.PhysicalAddress = macAddress.ToString();
			adapter.Index = tptr.getIfIndex();
			adapter.Luid = tptr.getLuid();

			IP_ADAPTER_UNICAST_ADDRESS ipAddress = tptr.getUniqueAddresses();
			// The first IPv4 address goes to IpAddress and the first IPv6 address to IpV6Address,
			// each taken only while that field is still empty. Every later address of either
			// family, and any address of another family, is appended to OtherIPAddresses with
			// single spaces.
			while (ipAddress != null)
			{
				if (adapter.IpAddress.Length == 0 && ipAddress.getAddress().AddressFamily == AddressFamily.InterNetwork)
				{
					adapter.IpAddress = ipAddress.getAddress().ToString();
					// The lease lifetime is treated as the number of seconds until the lease ends,
					// counted from now. The obtained time is then that end time minus the valid
					// lifetime.
					DateTime leaseExpires = DateTime.Now;
					leaseExpires = leaseExpires.AddSeconds(ipAddress.getLeaseLifetime());
					adapter.LeaseExpires = leaseExpires.ToString();
					adapter.LeaseObtained = leaseExpires.Subtract(TimeSpan.FromSeconds(ipAddress.getValidLifetime())).ToString();

					// Runs only for the first IPv4 address; every IPv4 prefix in the chain
					// rewrites SubnetMask, so the last one wins.
					IP_ADAPTER_PREFIX subnetMask = tptr.getFirstPrefix();
					while (subnetMask != null)
					{
						if (subnetMask.getAddress().AddressFamily == AddressFamily.InterNetwork)
						{
							string[] mask = subnetMask.getAddress().ToString().Split('.');
							bool started = false;
							for (int i = mask.Length - 1; i >= 0; --i)
							{
								if (started)
								{
									mask[i] = "255";
								}
								else if (!mask[i].Equals("0"))
								{
									started = true;
									mask[i] = "255";
								}
							}
							adapter.SubnetMask = string.Join(".", mask);
						}

						subnetMask = subnetMask.getNext();
					}
				}
				else if (adapter.IpV6Address.Length == 0 && ipAddress.getAddress().AddressFamily == AddressFamily.InterNetworkV6)
				{
					adapter.IpV6Address = ipAddress.getAddress().ToString();
				}
				else
				{
					if (adapter.OtherIPAddresses.Length > 0)
					{
						adapter.OtherIPAddresses += " ";
					}

					adapter.OtherIPAddresses += ipAddress.getAddress().ToString();
				}

				ipAddress = ipAddress.getNext();
			}

			// The flag bit with value 4 alone decides DhcpEnabled.
			adapter.DhcpEnabled = (tptr.getFlags() & 4) == 4;

			// DNS servers are joined into one space-separated string in chain order.
			IP_ADAPTER_DNS_SERVER_ADDRESS dns = tptr.getDnsServerAddresses();
			while (dns != null)
			{
				if (adapter.DnsServers.Length > 0)
				{
					adapter.DnsServers += " ";
				}

				adapter.DnsServers += dns.getAddress().ToString();
				dns = dns.getNext();
			}

			// Takes element 1 of the zone index array.
			adapter.ZoneId = tptr.getZoneIndices()[1];
			// These fields are read only when the record length (its first field) covers the DHCPv4
			// server address, the socket address the view reads as getMldsQuerier; smaller records
			// leave them at their defaults.
			if (tptr.getLength() >= IP_ADAPTER_ADDRESSES.MldsQuerierUptimeOffset)
			{
				if (tptr.getMldsQuerier() != null)
				{
					adapter.DhcpServers = tptr.getMldsQuerier().ToString();
				}

				// Only the first two WINS entries are kept, as primary and secondary.
				adapter.UsesWINS = tptr.getWinsServerAddresses() != null;
				if (adapter.UsesWINS)
				{
					adapter.PrimaryWINSServer = tptr.getWinsServerAddresses().getAddress().ToString();
					if (tptr.getWinsServerAddresses().getNext() != null)
					{
						adapter.SecondaryWINSServer = tptr.getWinsServerAddresses().getNext().getAddress().ToString();
					}
				}

				// Gateway addresses are joined into one space-separated string in chain order.
				IP_ADAPTER_DNS_SERVER_ADDRESS gateways = tptr.getGatewayAddresses();
				while (gateways != null)
				{
					if (adapter.Gateways.Length > 0)
					{
						adapter.Gateways += " ";
					}

					adapter.Gateways += gateways.getAddress().ToString();
					gateways = gateways.getNext();
				}
			}

			return adapter;
		}

		private static AdapterInfo GetMyAdapter(IP_ADAPTER_INFO adapter)
		{
			AdapterInfo adap = new AdapterInfo();

			adap.AdapterName = adapter.AdapterName;
			// ComboIndex is set only on this path.
			adap.ComboIndex = adapter.ComboIndex;
			switch (adapter.Type)
			{
				case 1: // OTHER
					adap.AdapterType = "OTHER";
					break;

				case 6: // ETHERNET
					adap.AdapterType = "ETHERNET";
					break;

				case 9: // TOKENRING
					adap.AdapterType = "TOKENRING";
					break;

				case 15: // FDDI
					adap.AdapterType = "FDDI";
					break;

				case 23: // PPP
					adap.AdapterType = "PPP";
					break;

				case 24: // LOOPBACK
					adap.AdapterType = "LOOPBACK";
					break;

				case 28: // SLIP
					adap.AdapterType = "SLIP";
					break;

				default:
					adap.AdapterType = "" + adapter.Type;
					break;
			}

			adap.Description = adapter.Description;
			byte[] addr = adapter.Address;
			System.Text.StringBuilder macAddress = new System.Text.StringBuilder();
			// Same hex formatting as the other overload, over AddressLength bytes.
			for (int i = 0; i < adapter.AddressLength; ++i)
			{
				macAddress.Append(string.Format("{0}{1}{2:X}", (i > 0 ? "-" : ""),
					(addr[i] < 16 ? "0" : ""), addr[i]));
			}

			adap.PhysicalAddress = macAddress.ToString();
			adap.Index = adapter.Index;
			adap.DhcpEnabled = adapter.DhcpEnabled;

			IP_ADDR_STRING ipAddress = adapter.IP_List;
			if (ipAddress != null)
			{
				if (ipAddress.IP_List != null)
				{
					adap.IpAddress = ipAddress.IP_List.String;
				}
				if (ipAddress.IP_Mask != null)
				{
					adap.SubnetMask = ipAddress.IP_Mask.String;
				}

				// Passing false skips the first node, whose address already fills IpAddress, so
				// OtherIPAddresses holds only the entries after it.
				adap.OtherIPAddresses = IpHelperNative.FormatIpAddressChain(ipAddress, false);
			}

			adap.Gateways = IpHelperNative.FormatIpAddressList(adapter.GatewayList);
			adap.DhcpServers = IpHelperNative.FormatIpAddressList(adapter.DhcpServer);

			try
			{
				// Asks for per-adapter DNS servers by index. If that throws for any reason, the
				// global network parameters supply the primary and other DNS servers, joined by a
				// space.
				IP_PER_ADAPTER_INFO primeDns = new IP_PER_ADAPTER_INFO(adap.Index);
				adap.DnsServers = IpHelperNative.FormatIpAddressList(primeDns.DnsServerList);
			}
			catch (Exception)
			{
				NetworkParameters iph = IpHelperNative.GetNetworkParameters();
				adap.DnsServers = iph.dnsServer + " " + iph.otherDNSServers;
			}

			adap.UsesWINS = adapter.HasWins;
			if (adapter.HasWins)
			{
				if (adapter.PrimaryWins != null)
				{
					adap.PrimaryWINSServer = adapter.PrimaryWins.IP_List.String;
				}

				if (adapter.SecondaryWins != null)
				{
					adap.SecondaryWINSServer = adapter.SecondaryWins.IP_List.String;
				}
			}

			// Lease times are taken from the native record as text with no arithmetic, unlike the
			// other overload.
			adap.LeaseObtained = adapter.LeaseObtained.ToString();
			adap.LeaseExpires = adapter.LeaseExpires.ToString();

			return adap;
		}
	}
}
