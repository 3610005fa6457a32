/*
 * Holds the record that ResolveMacAddress fills and passes to ResolveIpNetEntry2. It has a socket
 * address first, then an interface index, a 32-byte physical address buffer and that buffer's
 * length. Callers set Index and Address before the native call and read PhysicalAddressLength and
 * PhysicalAddress after it succeeds.
 */
using System;
using System.Net;
using System.Net.Sockets;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class AdapterAddress : IPHelperStruct
	{
		internal static readonly int SocketAddressOffset = 0;
		/// <summary>
		/// Each offset follows the previous field; with SocketAddressInet.TotalSize at 28 they come
		/// to 28, 32, 40, 72, 76, 80 and 82, giving a TotalSize of 86.
		/// </summary>
		internal static readonly int IndexOffset = SocketAddressOffset + SocketAddressInet.TotalSize;
		internal static readonly int PaddingOffset = IndexOffset + 4;
		internal static readonly int PhysicalAddressOffset = PaddingOffset + 8;
		internal static readonly int PhysicalAddressLengthOffset = PhysicalAddressOffset + 32;
		internal static readonly int NameOffset = PhysicalAddressLengthOffset + 4;
		internal static readonly int FlagsOffset = NameOffset + 4;
		internal static readonly int LengthOffset = FlagsOffset + 2;
		internal static readonly int TotalSize = LengthOffset + 4;

		protected override int Size
		{
			get
			{
				return TotalSize;
			}
		}

		internal SocketAddressInet SocketAddress()
		{
			return new SocketAddressInet(ReadStruct(SocketAddressOffset, SocketAddressInet.TotalSize));
		}

		/// <summary>
		/// Writes the family and address bytes through the SocketAddressInet built over the first
		/// 28 bytes.
		/// </summary>
		internal void Address(IPAddress address)
		{
			SocketAddress().Address(address);
		}

		internal void Index(int index)
		{
			WriteInt32(IndexOffset, index);
		}

		internal byte[] PhysicalAddress()
		{
			// Reads as many bytes as PhysicalAddressLength reports, and ResolveMacAddress copies
			// that many into its own 32-byte array.
			return ReadBString(PhysicalAddressOffset, PhysicalAddressLength());
		}

		internal int PhysicalAddressLength()
		{
			return ReadInt32(PhysicalAddressLengthOffset);
		}

		public AdapterAddress()
		{

		}
	}
}
