/*
 * Wraps Win32 memory, timer, last-error and message-formatting calls, plus qWAVE QoS flow calls,
 * for managed callers. Each public-facing helper checks Environment.OSVersion and then calls the
 * Kernel32 or coredll import, or the qwave import, or it throws. ApplySocketQos is the main QoS
 * path. It lazily creates a QoS handle, removes a socket's old flow, then adds the new socket to a
 * flow. The caller owns the handle and flow id and passes them back by ref on every call.
 * FormatErrorMessage combines FormatMessageText and FreeHLocal to turn an error code into trimmed
 * text with the code appended in hex.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;
using System.Runtime.InteropServices;
using nsoftware.Sys.Internal.Public;

namespace CertificateInterop {
	/// <summary>
	/// Each OS-dependent operation has an NT import and a CE import with the same entry point. The
	/// wrappers choose between them from Environment.OSVersion.Platform, so the import for the
	/// other platform's DLL is never invoked.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal sealed class NativeHelpers {
		/*  WIN32 API METHOD DEFINITIONS */
		[DllImport("Kernel32.dll", EntryPoint="LocalAlloc")]
			private static extern IntPtr LocalAllocNT(int flags, int size);

		[DllImport("coredll.dll", EntryPoint="LocalAlloc")]
			private static extern IntPtr LocalAllocCE(int flags, int size);

		[DllImport("Kernel32.dll", EntryPoint="LocalFree")]
			private static extern IntPtr LocalFreeNT(IntPtr handle);

		[DllImport("coredll.dll", EntryPoint="LocalFree")]
			private static extern IntPtr LocalFreeCE(IntPtr handle);

		[DllImport("Kernel32.dll", EntryPoint="QueryPerformanceCounter")]
			private static extern bool QueryPerformanceCounterNT(ref long value);

		[DllImport("coredll.dll", EntryPoint="QueryPerformanceCounter")]
			private static extern bool QueryPerformanceCounterCE(ref long value);

		[DllImport("Kernel32.dll", EntryPoint="QueryPerformanceFrequency")]
			private static extern bool QueryPerformanceFrequencyNT(ref long value);

		[DllImport("coredll.dll", EntryPoint="QueryPerformanceFrequency")]
			private static extern bool QueryPerformanceFrequencyCE(ref long value);

		/* ERROR HANDLING METHODS */
		[DllImport("Kernel32.dll", EntryPoint="GetLastError")]
			private static extern int GetLastErrorNT();

		[DllImport("coredll.dll", EntryPoint="GetLastError")]
			private static extern int GetLastErrorCE();

		[DllImport("Kernel32.dll", EntryPoint="SetLastError")]
			private static extern void SetLastErrorNT(int code);

		[DllImport("coredll.dll", EntryPoint="SetLastError")]
			private static extern void SetLastErrorCE(int code);

		[DllImport("Kernel32.dll", EntryPoint="FormatMessage", CharSet=CharSet.Auto)]
			private static extern int FormatMessageNT(int flags, IntPtr source, int messageId, int languageId, ref IntPtr buffer, int size, IntPtr arguments);

		[DllImport("coredll.dll", EntryPoint="FormatMessage", CharSet=CharSet.Auto)]
			private static extern int FormatMessageCE(int flags, IntPtr source, int messageId, int languageId, ref IntPtr buffer, int size, IntPtr arguments);

		/* QUALITY OF SERVICE METHODS */

		// QOS parameters
		[StructLayout(LayoutKind.Sequential)]
			internal struct QosVersion {
				/// <summary>
				/// ApplySocketQos sets only Major, to 1, so Minor stays zero.
				/// </summary>
				public ushort Major;
				public ushort Minor;
			}

		/// <summary>
		/// These qwave imports are reached only through wrappers that first require Win32NT with
		/// major version 6 or higher. On older systems a SystemException is raised before any qwave
		/// call is attempted.
		/// </summary>
		[DllImport("qwave.dll", EntryPoint="QOSCreateHandle", CharSet=CharSet.Auto)]
			private static extern bool QOSCreateHandle(ref QosVersion version, ref IntPtr qosHandle);

		[DllImport("qwave.dll", EntryPoint="QOSCloseHandle", CharSet=CharSet.Auto)]
			private static extern bool QOSCloseHandle(IntPtr qosHandle);

		[DllImport("qwave.dll", EntryPoint="QOSAddSocketToFlow", CharSet=CharSet.Auto)]
			private static extern bool QOSAddSocketToFlow(IntPtr qosHandle, IntPtr socket, byte[] destination, short trafficType, int flags, ref int flowId);

		[DllImport("qwave.dll", EntryPoint="QOSRemoveSocketFromFlow", CharSet=CharSet.Auto)]
			private static extern bool QOSRemoveSocketFromFlow(IntPtr qosHandle, IntPtr socket, int flowId, int flags);

		/* NON-PINVOKE METHODS */
		internal static IntPtr AllocHLocal(int size) {
			// Both supported platforms pass the same flag value 64 to LocalAlloc.
			IntPtr handle = IntPtr.Zero;
			switch (Environment.OSVersion.Platform) {
				case PlatformID.Win32NT: handle = LocalAllocNT(64, size); break;
				case PlatformID.WinCE: handle = LocalAllocCE(64, size); break;
				default: {
					string message = String.Format("AllocHLocal not supported on current operating system ({0}).", Environment.OSVersion.ToString());
					throw new SystemException(message);
				}
			}
			// A zero handle means the allocation failed; the thread's last error code is carried
			// into the exception.
			if (handle == IntPtr.Zero) {
				throw new CSystemException(GetLastErrorCode());
			}
			return handle;
		}

		/// <summary>
		/// Frees a LocalAlloc block and reports success by zeroing the caller's variable. LocalFree
		/// returns zero on success and the original handle on failure, so the result is written
		/// back into handle. A zero handle on entry is a no-op. On failure the variable keeps the
		/// live handle and the last error is thrown.
		/// </summary>
		internal static void FreeHLocal(ref IntPtr handle) {
			if (handle != IntPtr.Zero) {
				switch (Environment.OSVersion.Platform) {
					case PlatformID.Win32NT: handle = LocalFreeNT(handle); break;
					case PlatformID.WinCE: handle = LocalFreeCE(handle); break;
					default: {
						string message = String.Format("FreeHLocal not supported on current operating system ({0}).", Environment.OSVersion.ToString());
						throw new SystemException(message);
							 }
				}
			}
			if (handle != IntPtr.Zero) {
				throw new CSystemException(GetLastErrorCode());
			}
		}

		/// <summary>
		/// Unlike the other wrappers, this one returns false on an unsupported platform instead of
		/// throwing. Callers must therefore check the result before using value.
		/// </summary>
		internal static bool ReadPerformanceCounter(ref long value) {
			switch (Environment.OSVersion.Platform) {
				case PlatformID.Win32NT: return QueryPerformanceCounterNT(ref value);
				case PlatformID.WinCE: return QueryPerformanceCounterCE(ref value);
				default: return false;
			}
		}

		internal static bool ReadPerformanceFrequency(ref long value) {
			switch (Environment.OSVersion.Platform) {
				case PlatformID.Win32NT: return QueryPerformanceFrequencyNT(ref value);
				case PlatformID.WinCE: return QueryPerformanceFrequencyCE(ref value);
				default: return false;
			}
		}

		internal static int GetLastErrorCode() {
			switch (Environment.OSVersion.Platform) {
				case PlatformID.Win32NT: return GetLastErrorNT();
				case PlatformID.WinCE: return GetLastErrorCE();
				default: {
					string message = String.Format("GetLastError not supported on current operating system ({0}).", Environment.OSVersion.ToString());
					throw new SystemException(message);
				}
			}
		}

		internal static void SetLastErrorCode(int code) {
			switch (Environment.OSVersion.Platform) {
				case PlatformID.Win32NT: SetLastErrorNT(code); break;
				case PlatformID.WinCE: SetLastErrorCE(code); break;
				default: {
					string message = String.Format("SetLastError not supported on current operating system ({0}).", Environment.OSVersion.ToString());
					throw new SystemException(message);
				}
			}
		}

		/// <summary>
		/// Reads first and only writes when a nonzero code is pending, so a zero code is left
		/// untouched.
		/// </summary>
		internal static void ClearLastError() {
			if (GetLastErrorCode() != 0) {
				SetLastErrorCode(0);
			}
		}

		internal static int FormatMessageText(int flags, IntPtr source, int messageId, int languageId, ref IntPtr buffer, int size, IntPtr arguments) {
			switch (Environment.OSVersion.Platform) {
				case PlatformID.Win32NT: return FormatMessageNT(flags, source, messageId, languageId, ref buffer, size, arguments);
				case PlatformID.WinCE: return FormatMessageCE(flags, source, messageId, languageId, ref buffer, size, arguments);
				default: {
					string message = String.Format("FormatMessage not supported on current operating system ({0}).", Environment.OSVersion.ToString());
					throw new SystemException(message);
				}
			}
		}

		internal static bool CreateQosHandle(ref QosVersion version, ref IntPtr qosHandle) {
			if (!(Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Platform == PlatformID.Win32NT)) {
				string message = String.Format("QOSCreateHandle not supported on current operating system ({0}).", Environment.OSVersion.ToString());
				throw new SystemException(message);
			}
			return QOSCreateHandle(ref version, ref qosHandle);
		}

		internal static bool CloseQosHandle(IntPtr qosHandle) {
			if (!(Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Platform == PlatformID.Win32NT)) {
				string message = String.Format("QOSCloseHandle not supported on current operating system ({0}).", Environment.OSVersion.ToString());
				throw new SystemException(message);
			}
			return QOSCloseHandle(qosHandle);
		}

		/// <summary>
		/// The native call takes the destination as raw sockaddr bytes. The SocketAddress is
		/// therefore copied byte by byte into an array of exactly destination.Size bytes.
		/// </summary>
		internal static bool AddSocketToFlow(IntPtr qosHandle, Socket socket, SocketAddress destination, short trafficType, int flags, ref int flowId) {
			if (!(Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Platform == PlatformID.Win32NT)) {
				string message = String.Format("QOSAddSocketToFlow not supported on current operating system ({0}).", Environment.OSVersion.ToString());
				throw new SystemException(message);
			}
			byte[] address = new byte[destination.Size];
			for (int index = 0; index < address.Length; index++) {
				address[index] = destination[index];
			}
			return QOSAddSocketToFlow(qosHandle, socket.Handle, address, trafficType, flags, ref flowId);
		}

		internal static bool RemoveSocketFromFlow(IntPtr qosHandle, Socket socket, int flowId, int flags) {
			if (!(Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Platform == PlatformID.Win32NT)) {
				string message = String.Format("QOSRemoveSocketFromFlow not supported on current operating system ({0}).", Environment.OSVersion.ToString());
				throw new SystemException(message);
			}
			return QOSRemoveSocketFromFlow(qosHandle, socket.Handle, flowId, flags);
		}

		internal static void SetSocketQos(Socket oldSocket, Socket newSocket, ref IntPtr qosHandle, short trafficType, ref int flowId) {
			NativeHelpers.ApplySocketQos(oldSocket, newSocket, null, ref qosHandle, trafficType, ref flowId);
		}

		/// <summary>
		/// trafficType 0 returns before anything else, so no QoS handle is created and no existing
		/// flow is removed. Otherwise qosHandle and flowId persist in the caller between calls. A
		/// zero handle triggers creation, and a nonzero flowId is treated as the live flow on
		/// oldSocket.
		/// </summary>
		internal static void ApplySocketQos(Socket oldSocket, Socket newSocket, EndPoint destination, ref IntPtr qosHandle, short trafficType, ref int flowId) {
			if (trafficType == 0) {
				// no adjustment needed
				return;
			}

			if (qosHandle == IntPtr.Zero) {
				// first time setting this stream's QOS
				QosVersion version = new QosVersion();
				version.Major = 1;
				if (!NativeHelpers.CreateQosHandle(ref version, ref qosHandle)) {
					throw new Exception("Could not initialize the QOS/QWave subsystem (error " + GetLastErrorCode() + ").");
				}
			}

			// The removal result is ignored, and flowId is reset regardless. A later failed add
			// therefore cannot leave a stale id pointing at the old socket.
			if (oldSocket != null && flowId != 0) {
				// first clean up the old QOS flow
				NativeHelpers.RemoveSocketFromFlow(qosHandle, oldSocket, flowId, 0);
				flowId = 0;
			}

			// Passing a null newSocket only tears down the old flow; the QoS handle stays open for
			// later reuse.
			if (newSocket == null) {
				// disabling any QOS handled by QWAVE, nothing to add here
				return;
			}

			// Without an explicit destination the new socket's RemoteEndPoint is serialized, so
			// newSocket must already have a remote endpoint. On failure flowId is cleared before
			// throwing, so the caller never holds an id for a flow that was not added.
			if (!NativeHelpers.AddSocketToFlow(qosHandle, newSocket, destination != null ? destination.Serialize() : newSocket.RemoteEndPoint.Serialize(), trafficType, 2, ref flowId)) {
				flowId = 0;
				throw new Exception("Could not set QOS parameters on socket (error " + GetLastErrorCode() + ").");
			}
		}

		internal static string GetLastErrorMessage() {
			return FormatErrorMessage(GetLastErrorCode());
		}

		// formats a system error code into a human readable string
		internal static string FormatErrorMessage(int code) {
			// With the allocate-buffer flag the system allocates the text and writes its address
			// into buffer, which is why the size argument is 0.
			int flags = 4352 /*FORMAT_MESSAGE_ALLOCATE_BUFFER | FORMAT_MESSAGE_FROM_SYSTEM*/ | 512 /*FORMAT_MESSAGE_IGNORE_INSERTS*/;
			// The system-allocated text is copied out and released with LocalFree.
			IntPtr buffer = IntPtr.Zero;
			int length = FormatMessageText(flags, IntPtr.Zero, code, 0, ref buffer, 0, IntPtr.Zero);
			// length is the number of characters written, excluding the terminator. A zero buffer
			// (lookup failed) yields a null message.
			string message = buffer != IntPtr.Zero ? Marshal.PtrToStringAuto(buffer, length) : null;
			FreeHLocal(ref buffer);
			// Strips trailing CR/LF that system messages end with. For example, a 19-character
			// result ending in "\r\n" is cut to 17. Code 87 is then appended as "(57)", because
			// {1:X} prints hex.
			if (message != null && length > 0) {
				while (message[length - 1] == '\r' || message[length - 1] == '\n') {
					--length;
				}
				message = message.Substring(0, length);
			} else {
				message = "Unknown error.";
			}
			return String.Format("{0} ({1:X})", message, code);
		}

		// general windows API helper methods
		internal static byte[] ReadBytes(IntPtr source, int length) {
			// A zero source yields null rather than an empty array. Otherwise exactly length bytes
			// are copied, and the caller must guarantee they are readable.
			if (source == IntPtr.Zero) return null;
			byte[] data = new byte[length];
			Marshal.Copy(source, data, 0, length);
			return data;
		}
	}
}
