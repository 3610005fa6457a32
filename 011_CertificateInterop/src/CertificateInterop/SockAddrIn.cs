/*
 * Describes a 16-byte IPv4 socket address: a 2-byte family, a 2-byte port, a 4-byte address and 8
 * padding bytes. Address writes only the address bytes; SocketAddressInet writes the family, and
 * the port is left as it is.
 */
using System;
using System.Net;
using System.Net.Sockets;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class SockAddrIn : IPHelperStruct
	{
		internal static readonly int FamilyOffset = 0;
		internal static readonly int PortOffset = FamilyOffset + 2;
		internal static readonly int AddressOffset = PortOffset + 2;
		internal static readonly int PaddingOffset = AddressOffset + 4;
		internal static readonly int TotalSize = PaddingOffset + 8;

		internal SockAddrIn(IntPtr offset) : base(false, offset)
		{

		}

		protected override int Size
		{
			get
			{
				return TotalSize;
			}
		}

		internal void Address(IPAddress address)
		{
			// IPv4
			byte[] bytes = address.GetAddressBytes();
			// Copies at most 4 bytes, so a longer array stops short of the padding.
			WriteBString(AddressOffset, bytes, Math.Min(bytes.Length, 4));
		}
	}
}
