/*
 * Describes a 28-byte IPv6 socket address: a 2-byte family, a 2-byte port, 4 bytes of flow info, a
 * 16-byte address and a 4-byte scope id at offset 24. Address fills the address and the scope id.
 * Family, port and flow info are left as they are, and SocketAddressInet writes the family.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class SockAddrIn6 : IPHelperStruct
	{
		internal static readonly int FamilyOffset = 0;
		internal static readonly int PortOffset = FamilyOffset + 2;
		internal static readonly int FlowInfoOffset = PortOffset + 2;
		internal static readonly int AddressOffset = FlowInfoOffset + 4;
		internal static readonly int ScopeIdOffset = AddressOffset + 16;
		internal static readonly int TotalSize = ScopeIdOffset + 4;

		internal SockAddrIn6(IntPtr offset) : base(false, offset)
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
			// IPv6
			byte[] bytes = address.GetAddressBytes();
			// At most 16 bytes are copied, starting at offset 8.
			WriteBString(AddressOffset, bytes, Math.Min(bytes.Length, 16));
			// ScopeId is a long and is cast to int to fit the 4-byte field.
			WriteInt32(ScopeIdOffset, (int) address.ScopeId);
		}
	}
}
