/*
 * Lays out a block of two 4-byte values, two pointer-sized fields and 4 trailing bytes, 12 +
 * 2×PTR_SIZE bytes in all. It defines offsets and Size and has no accessors.
 */
using System.Net.Sockets;
using System.Security.Cryptography;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class PerAdapterBlock : IPHelperStruct
	{
		internal static readonly int IndexOffset = 0;
		internal static readonly int LengthOffset = IndexOffset + 4;
		internal static readonly int PointerOffset = LengthOffset + 4;
		internal static readonly int SecondPointerOffset = PointerOffset + PTR_SIZE;
		internal static readonly int TotalSize = SecondPointerOffset + PTR_SIZE + 4;

		protected override int Size
		{
			get
			{
				return TotalSize;
			}
		}
	}
}
