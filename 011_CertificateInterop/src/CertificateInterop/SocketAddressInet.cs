/*
 * Treats one 28-byte block as either socket address form. The family, IPv4 and IPv6 offsets are
 * all 0, so both views start at the same place, and the size is that of the larger IPv6 form so
 * either fits. Address writes the family first, then the address through the view for that family.
 */
using System;
using System.Net;
using System.Net.Sockets;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class SocketAddressInet : IPHelperStruct
	{
		internal static readonly int FamilyOffset = 0;
		internal static readonly int IPv4Offset = 0;
		internal static readonly int IPv6Offset = 0;
		internal static readonly int TotalSize = SockAddrIn6.TotalSize;

		internal SocketAddressInet(IntPtr offset) : base(false, offset)
		{

		}

		protected override int Size
		{
			get
			{
				return TotalSize;
			}
		}

		internal SockAddrIn IPv4Address()
		{
			return new SockAddrIn(ReadStruct(IPv4Offset, SockAddrIn.TotalSize));
		}

		internal SockAddrIn6 IPv6Address()
		{
			return new SockAddrIn6(ReadStruct(IPv6Offset, SockAddrIn6.TotalSize));
		}

		internal void Address(IPAddress address)
		{
			WriteInt16(FamilyOffset, (short) address.AddressFamily);
			// A family other than IPv4 or IPv6 gets only the family written.
			switch (address.AddressFamily)
			{
				case AddressFamily.InterNetwork:
					IPv4Address().Address(address);
					break;

				case AddressFamily.InterNetworkV6:
					IPv6Address().Address(address);
					break;
			}
		}
	}
}
