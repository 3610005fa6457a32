/*
 * Static facade over NativeHelpers for local memory, last-error codes and messages, performance
 * counters and socket QoS handles. Each method forwards its arguments and returns the helper's
 * result unchanged. Values the native side produces come back either as return values or through
 * ref parameters.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;
using CertificateInterop;

namespace nsoftware.Sys.Internal.Public
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class NSSystem
	{
		#region Methods

		public static IntPtr AllocHLocal(int size)
		{
			return NativeHelpers.AllocHLocal(size);
		}

		public static void ClearLastError()
		{
			NativeHelpers.ClearLastError();
		}

		public static string FormatLastError()
		{
			return NativeHelpers.GetLastErrorMessage();
		}

		public static string FormatMessage(int messageId)
		{
			return NativeHelpers.FormatErrorMessage(messageId);
		}

		/// <summary>
		/// hMem is passed by ref so the helper can update the caller's handle after freeing it.
		/// </summary>
		public static void FreeHLocal(ref IntPtr hMem)
		{
			NativeHelpers.FreeHLocal(ref hMem);
		}

		public static int GetLastError()
		{
			return NativeHelpers.GetLastErrorCode();
		}

		/// <summary>
		/// Reads size bytes starting at ptr into a new managed array; ptr must point to at least
		/// that many readable bytes.
		/// </summary>
		public static byte[] PtrToByteArray(IntPtr ptr, int size)
		{
			return NativeHelpers.ReadBytes(ptr, size);
		}
		
		/// <summary>
		/// The counter value arrives through the ref argument; the bool return carries success.
		/// </summary>
		public static bool QueryPerformanceCounter(ref long lpPerformanceCount)
		{
			return NativeHelpers.ReadPerformanceCounter(ref lpPerformanceCount);   
		}
		
		public static bool QueryPerformanceFrequency(ref long lpFrequency)
		{
			return NativeHelpers.ReadPerformanceFrequency(ref lpFrequency);
		}

		public static bool QOSCloseHandle(IntPtr hQOSHandle)
		{
			return NativeHelpers.CloseQosHandle(hQOSHandle);
		}

		/// <summary>
		/// The QoS handle and last flow id are both ref so their state carries from one call to the
		/// next; the overload below also takes a destination endpoint.
		/// </summary>
		public static void UpdateQOS(Socket oldSocket, Socket newSocket, ref IntPtr hQOSHandle, Int16 QOSTrafficType, ref Int32 QOSLastFlowId)
		{
			NativeHelpers.SetSocketQos(oldSocket, newSocket, ref hQOSHandle, QOSTrafficType, ref QOSLastFlowId);
		}

		public static void UpdateQOS(Socket oldSocket, Socket newSocket, EndPoint ep, ref IntPtr hQOSHandle, Int16 QOSTrafficType, ref Int32 QOSLastFlowId)
		{
			NativeHelpers.ApplySocketQos(oldSocket, newSocket, ep, ref hQOSHandle, QOSTrafficType, ref QOSLastFlowId);
		}

		#endregion
	}

}
