using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using nsoftware.Sys.Internal.Public;

namespace CertificateInterop
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class AdapterInfoConverter
	{
		internal static AdapterInfo ConvertAdapter(object adapterPtr)
		{
			// Unknown input types give an empty AdapterInfo instead of throwing.
			if (adapterPtr is AdapterAddressInfo)
			{
				return GetMyAdapter(((AdapterAddressInfo) adapterPtr));
			}

			if (adapterPtr is LegacyAdapterInfo)
			{
				return GetMyAdapter(((LegacyAdapterInfo) adapterPtr));
			}

			return new AdapterInfo();
		}

		private static AdapterInfo GetMyAdapter(LegacyAdapterInfo tptr)
		{
			AdapterInfo adapter = new AdapterInfo();

			adapter.AdapterName = tptr.X();
			switch (tptr.S())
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
					// Type codes with no known name are stored as their decimal number.
					adapter.AdapterType = "" + tptr.S();
					break;
			}

			adapter.Description = tptr.m();
			byte[] addr = tptr.j();
			System.Text.StringBuilder macAddress = new System.Text.StringBuilder();
			for (int i = 0; i < tptr.O(); ++i)
			{
				// Each byte becomes a two-digit hex value joined by dashes, such as 0x05 then 0xAB
				// giving "05-AB".
				macAddress.Append(string.Format("{0}{1}{2:X}", (i > 0 ? "-" : ""),
					(addr[i] < 16 ? "0" : ""), addr[i]));
			}

			adapter.PhysicalAddress = macAddress.ToString();
			adapter.Index = tptr.g();
			adapter.Luid = tptr.P();

			DhcpInfo ipAddress = tptr.E();
			while (ipAddress != null)
			{
				// Only the first IPv4 address sets the IPv4 fields and the lease times; later IPv4
				// addresses fall through to OtherIPAddresses.
				if (adapter.IpAddress.Length == 0 && ipAddress.g().AddressFamily == AddressFamily.InterNetwork)
				{
					adapter.IpAddress = ipAddress.g().ToString();
					// D is treated as the number of seconds until the lease ends, counted from
					// now. The obtained time is then that end time minus X seconds.
					DateTime leaseExpires = DateTime.Now;
					leaseExpires = leaseExpires.AddSeconds(ipAddress.D());
					adapter.LeaseExpires = leaseExpires.ToString();
					adapter.LeaseObtained = leaseExpires.Subtract(TimeSpan.FromSeconds(ipAddress.X())).ToString();

					AdapterAddressListItem subnetMask = tptr.B();
					while (subnetMask != null)
					{
						if (subnetMask.IpAddress().AddressFamily == AddressFamily.InterNetwork)
						{
							string[] mask = subnetMask.IpAddress().ToString().Split('.');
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
							// The mask is overwritten for each IPv4 entry in the chain, so the
							// last one is kept.
							adapter.SubnetMask = string.Join(".", mask);
						}

						subnetMask = subnetMask.Next();
					}
				}
				else if (adapter.IpV6Address.Length == 0 && ipAddress.g().AddressFamily == AddressFamily.InterNetworkV6)
				{
					adapter.IpV6Address = ipAddress.g().ToString();
				}
				else
				{
					if (adapter.OtherIPAddresses.Length > 0)
					{
						adapter.OtherIPAddresses += " ";
					}

					adapter.OtherIPAddresses += ipAddress.g().ToString();
				}

				ipAddress = ipAddress.y();
			}

			// Bit 4 of the flags marks DHCP as enabled.
			adapter.DhcpEnabled = (tptr.w() & 4) == 4;

			IpAddressListItem dns = tptr.i();
			while (dns != null)
			{
				if (adapter.DnsServers.Length > 0)
				{
					adapter.DnsServers += " ";
				}

				adapter.DnsServers += dns.IpAddress().ToString();
				dns = dns.Next();
			}

			adapter.ZoneId = tptr.k()[1];
			// These fields are read only when the reported size is at least gB, so smaller records
			// leave them at their defaults.
			if (tptr.y() >= LegacyAdapterInfo.gB)
			{
				if (tptr.r() != null)
				{
					adapter.DhcpServers = tptr.r().ToString();
				}

				adapter.UsesWINS = tptr.U() != null;
				if (adapter.UsesWINS)
				{
					adapter.PrimaryWINSServer = tptr.U().IpAddress().ToString();
					// At most two WINS servers are reported; any further entries in the chain are
					// ignored.
					if (tptr.U().Next() != null)
					{
						adapter.SecondaryWINSServer = tptr.U().Next().IpAddress().ToString();
					}
				}

				IpAddressListItem gateways = tptr.f();
				while (gateways != null)
				{
					if (adapter.Gateways.Length > 0)
					{
						adapter.Gateways += " ";
					}

					adapter.Gateways += gateways.IpAddress().ToString();
					gateways = gateways.Next();
				}
			}

			return adapter;
		}

		private static AdapterInfo GetMyAdapter(AdapterAddressInfo adapter)
		{
			AdapterInfo adap = new AdapterInfo();

			adap.AdapterName = adapter.D();
			adap.ComboIndex = adapter.g();
			switch (adapter.j())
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
					adap.AdapterType = "" + adapter.j();
					break;
			}

			adap.Description = adapter.X();
			byte[] addr = adapter.i();
			System.Text.StringBuilder macAddress = new System.Text.StringBuilder();
			for (int i = 0; i < adapter.E(); ++i)
			{
				macAddress.Append(string.Format("{0}{1}{2:X}", (i > 0 ? "-" : ""),
					(addr[i] < 16 ? "0" : ""), addr[i]));
			}

			adap.PhysicalAddress = macAddress.ToString();
			adap.Index = adapter.m();
			adap.DhcpEnabled = adapter.O();

			IpAddressEntry ipAddress = adapter.w();
			if (ipAddress != null)
			{
				if (ipAddress.g() != null)
				{
					adap.IpAddress = ipAddress.g().y();
				}
				if (ipAddress.D() != null)
				{
					adap.SubnetMask = ipAddress.D().y();
				}

				// With includeDns false, the head address already stored in IpAddress is skipped
				// and only the addresses after it are listed.
				adap.OtherIPAddresses = IpHelperNative.FormatIpAddressChain(ipAddress, false);
			}

			adap.Gateways = IpHelperNative.FormatIpAddressList(adapter.S());
			adap.DhcpServers = IpHelperNative.FormatIpAddressList(adapter.k());

			// If the per-adapter DNS query throws, the system-wide DNS servers are used instead;
			// when the extra list is empty this leaves a trailing space.
			try
			{
				PerAdapterInfo primeDns = new PerAdapterInfo(adap.Index);
				adap.DnsServers = IpHelperNative.FormatIpAddressList(primeDns.y());
			}
			catch (Exception)
			{
				NetworkParameters iph = IpHelperNative.GetNetworkParameters();
				adap.DnsServers = iph.dnsServer + " " + iph.otherDNSServers;
			}

			adap.UsesWINS = adapter.B();
			if (adapter.B())
			{
				if (adapter.U() != null)
				{
					adap.PrimaryWINSServer = adapter.U().g().y();
				}

				if (adapter.f() != null)
				{
					adap.SecondaryWINSServer = adapter.f().g().y();
				}
			}

			adap.LeaseObtained = adapter.P().ToString();
			adap.LeaseExpires = adapter.av().ToString();

			return adap;
		}
	}
}
