/*
 * Lays out a block of a pointer-sized handle followed by a 256-byte name field, PTR_SIZE + 256
 * bytes in all; it defines offsets and Size only.
 */
using System.Net.Sockets;
using System.Security.Cryptography;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class NetworkInfoBlock : IPHelperStruct
	{
		internal static readonly int HandleOffset = 0;
		internal static readonly int NameOffset = HandleOffset + PTR_SIZE;
		internal static readonly int TotalSize = NameOffset + 256;

		protected override int Size
		{
			get
			{
				return TotalSize;
			}
		}
	}
}
