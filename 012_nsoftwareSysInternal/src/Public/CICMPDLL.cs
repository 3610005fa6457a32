/*
 * Sends ICMP echo requests by choosing, at each call, the native ICMP library that matches the
 * running platform: icmp on Windows NT and iphlpapi on Windows CE. Any other platform gets a
 * SystemException naming the OS. A caller opens a handle with IcmpCreateFile, sends one or more
 * echoes with IcmpSendEcho, and closes the handle with IcmpCloseHandle. The platform is checked on
 * every call, so a handle is always used with the library that created it.
 */
using System;
using System.Runtime.InteropServices;

namespace nsoftware.Sys.Internal.Public
{
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class CICMPDLL
	{
		private const string ICMPDLL_NT = "icmp";
		private const string IPHLPAPI_CE = "iphlpapi";

		/** Native NT Methods **/
		[DllImport(ICMPDLL_NT, EntryPoint = "IcmpCreateFile")]
		public static extern IntPtr IcmpCreateFileNT();

		/** Native CE Methods **/
		[DllImport(IPHLPAPI_CE, EntryPoint = "IcmpCreateFile")]
		public static extern IntPtr IcmpCreateFileCE();



		/** Native NT Methods **/
		[DllImport(ICMPDLL_NT, EntryPoint = "IcmpCloseHandle")]
		public static extern bool IcmpCloseHandleNT(IntPtr handle);

		/** Native CE Methods **/
		[DllImport(IPHLPAPI_CE, EntryPoint = "IcmpCloseHandle")]
		public static extern bool IcmpCloseHandleCE(IntPtr handle);



		/** Native NT Methods **/
		[DllImport(ICMPDLL_NT, EntryPoint = "IcmpSendEcho")]
		public static extern int IcmpSendEchoNT(IntPtr handle,int destAddress,byte[] requestData,short requestSize,ref ip_option_information options,IntPtr replyBuffer,int replySize,int timeout);

		/** Native CE Methods **/
		[DllImport(IPHLPAPI_CE, EntryPoint = "IcmpSendEcho")]
		public static extern int IcmpSendEchoCE(IntPtr handle,int destAddress,byte[] requestData,short requestSize,ref ip_option_information options,IntPtr replyBuffer,int replySize,int timeout);



		public static IntPtr IcmpCreateFile()
		{
			switch (System.Environment.OSVersion.Platform)
			{
				case PlatformID.Win32NT:
					return IcmpCreateFileNT();
				case PlatformID.WinCE:
					return IcmpCreateFileCE();
				default:
					string msg = String.Format("IcmpCreateFile not supported on current operating system ({0}).", System.Environment.OSVersion.ToString());
					throw new SystemException(msg);
			}
		}

		public static bool IcmpCloseHandle(IntPtr handle)
		{
			switch (System.Environment.OSVersion.Platform)
			{
				case PlatformID.Win32NT:
					return IcmpCloseHandleNT(handle);
				case PlatformID.WinCE:
					return IcmpCloseHandleCE(handle);
				default:
					string msg = String.Format("IcmpCloseHandle not supported on current operating system ({0}).", System.Environment.OSVersion.ToString());
					throw new SystemException(msg);
			}
		}

		/// <summary>
		/// Returns the number of echo replies written to replyBuffer, and 0 when none arrived or
		/// the call failed. replySize must cover at least one reply structure plus requestSize
		/// bytes of echoed data.
		/// </summary>
		public static int IcmpSendEcho(IntPtr handle,int destAddress,byte[] requestData,short requestSize,ref ip_option_information options,IntPtr replyBuffer,int replySize,int timeout)
		{
			switch (System.Environment.OSVersion.Platform)
			{
				case PlatformID.Win32NT:
					return IcmpSendEchoNT(handle,destAddress,requestData,requestSize,ref options,replyBuffer,replySize,timeout);
				case PlatformID.WinCE:
					return IcmpSendEchoCE(handle,destAddress,requestData,requestSize,ref options,replyBuffer,replySize,timeout);
				default:
					string msg = String.Format("IcmpSendEcho not supported on current operating system ({0}).", System.Environment.OSVersion.ToString());
					throw new SystemException(msg);
			}
		}
	}
}
