/*
 * Describes one 260-byte entry of the interface table: a 4-byte index followed by a 256-byte name
 * field. AdapterName reads the name as a C string limited to those 256 bytes.
 * ReleaseOrRenewAdapter matches adapter names against it.
 */
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class AdapterRecord : IPHelperStruct
	{
		internal static readonly int IndexOffset = 0;
		internal static readonly int NameOffset = IndexOffset + 4;
		internal static readonly int TotalSize = NameOffset + 256;

		protected override int Size
		{
			get
			{
				return TotalSize;
			}
		}

		internal AdapterRecord(bool init, IntPtr offset) : base(init, offset)
		{

		}

		internal string AdapterName()
		{
			return ReadCString(NameOffset, TotalSize - NameOffset, false);
		}
	}
}
