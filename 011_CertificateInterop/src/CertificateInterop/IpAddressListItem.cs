/*
 * Wraps one node of a native chain of address entries reached through a pointer: two 4-byte
 * values, a link to the next node, and an address. Next turns a zero link into null so loops over
 * the chain stop there, and IpAddress reads the address field.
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
	internal sealed class IpAddressListItem : IPHelperStruct
	{
		internal static readonly int FirstOffset = 0;
		internal static readonly int SecondOffset = FirstOffset + 4;
		internal static readonly int NextOffset = SecondOffset + 4;
		internal static readonly int IpAddressOffset = NextOffset + PTR_SIZE;
		/// <summary>
		/// The total is 8 + 2×PTR_SIZE + 4 bytes, so it grows with PTR_SIZE.
		/// </summary>
		internal static readonly int TotalSize = IpAddressOffset + PTR_SIZE + 4;

		protected override int Size
		{
			get
			{
				return TotalSize;
			}
		}

		internal IpAddressListItem(bool init, IntPtr offset) : base(init, offset)
		{

		}

		internal IpAddressListItem Next()
		{
			IntPtr next = ReadIntPtr(NextOffset);
			return next == IntPtr.Zero ? null : new IpAddressListItem(false, next);
		}

		internal IPAddress IpAddress()
		{
			return readPSOCKADDR_IN(IpAddressOffset);
		}
	}
}
