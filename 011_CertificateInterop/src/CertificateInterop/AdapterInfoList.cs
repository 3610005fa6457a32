/*
 * Fetches the system's interface table through GetInterfaceInfo into this object's buffer and
 * wraps each entry as an AdapterRecord. The buffer starts with a 4-byte count followed by 260-byte
 * records laid end to end. The constructor does all the work, and Count and Adapters only return
 * what it built. A failing native call throws CSystemException.
 */
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class AdapterInfoList : IPHelperStruct
	{
		internal static readonly int CountOffset = 0;
		internal static readonly int ListOffset = CountOffset + 4;
		/// <summary>
		/// Sized for the count plus one record, 264 bytes.
		/// </summary>
		internal static readonly int TotalSize = ListOffset + AdapterRecord.TotalSize;

		private AdapterRecord[] adapters = new AdapterRecord[0];

		internal AdapterInfoList()
		{
			int structLen = TotalSize;
			// The first call offers TotalSize bytes. A return of 122 takes the retry path: the
			// buffer is regrown to the size the call wrote back into structLen, and the call is
			// made once more.
			int ret = IpHelperNative.GetInterfaceInfo(head, ref structLen);
			if (ret == 122)
			{
				ReallocMemory(structLen);
				ret = IpHelperNative.GetInterfaceInfo(head, ref structLen);
			}
			if (ret != 0)
			{
				throw new CSystemException(ret);
			}

			adapters = new AdapterRecord[ReadInt32(CountOffset)];
			// Records are addressed inside this buffer from head; with three adapters they sit at
			// head+4, head+264 and head+524.
			long ptr = head.ToInt64() + ListOffset;
			for (int i = 0; i < adapters.Length; ++i)
			{
				IntPtr offset = new IntPtr(ptr + (i * AdapterRecord.TotalSize));
				adapters[i] = new AdapterRecord(false, offset);
			}
		}

		protected override int Size
		{
			get
			{
				return TotalSize;
			}
		}

		internal int Count()
		{
			return adapters.Length;
		}

		internal AdapterRecord[] Adapters()
		{
			return adapters;
		}
	}
}
