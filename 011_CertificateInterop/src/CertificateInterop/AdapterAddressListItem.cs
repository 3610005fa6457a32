/*
 * Wraps one node of a native chain of IPv4 address entries reached through a pointer: two 4-byte
 * values, a link to the next node, then an address and a mask. Next follows the link and yields
 * null at a zero pointer, which ends a walk over the chain.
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
	internal sealed class AdapterAddressListItem : IPHelperStruct
	{
		internal static readonly int FirstOffset = 0;
		internal static readonly int SecondOffset = FirstOffset + 4;
		internal static readonly int NextOffset = SecondOffset + 4;
		/// <summary>
		/// The address and mask offsets move with PTR_SIZE, since a pointer-sized link sits before
		/// them.
		/// </summary>
		internal static readonly int IpAddressOffset = NextOffset + PTR_SIZE;
		internal static readonly int IpMaskOffset = IpAddressOffset + PTR_SIZE + 4;
		internal static readonly int TotalSize = IpMaskOffset + 4;

		protected override int Size
		{
			get
			{
				return TotalSize;
			}
		}

		internal AdapterAddressListItem(bool init, IntPtr offset) : base(init, offset)
		{

		}

		internal AdapterAddressListItem Next()
		{
			IntPtr next = ReadIntPtr(NextOffset);
			// Each new wrapper is made with init false over the memory the previous node links to.
			return next == IntPtr.Zero ? null : new AdapterAddressListItem(false, next);
		}

		internal IPAddress IpAddress()
		{
			return readPSOCKADDR_IN(IpAddressOffset);
		}
	}
}
