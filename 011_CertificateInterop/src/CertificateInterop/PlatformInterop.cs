/*
 * Wraps a set of Win32 calls (memory copy, file-time and system-time conversion, last-error lookup
 * and message formatting) so the same managed call works on desktop Windows and Windows CE. Each
 * wrapper checks Environment.OSVersion.Platform at call time: Win32NT goes to the kernel32 import,
 * WinCE goes to the coredll import bound to the same entry point, and any other platform gets a
 * SystemException naming the function and the OS version. FormatFileTime chains FileTimeToLocal
 * into FileTimeToSystem before formatting, and GetLastErrorMessage feeds GetLastErrorCode into
 * FormatMessagePortable and then frees the buffer the system allocated. The only shared state is
 * the month-name table, which nothing writes to.
 */
using System;
using System.Runtime.InteropServices;
using nsoftware.Sys.Internal.Public;
using System.ComponentModel;

namespace CertificateInterop {
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal sealed class PlatformInterop {
		/// <summary>
		/// Index 0 is empty so a SYSTEMTIME wMonth of 1 to 12 indexes its abbreviation directly;
		/// for example, wMonth 3 gives "Mar". A value above 12 would throw
		/// IndexOutOfRangeException.
		/// </summary>
		private static string[] monthNames = {
				"",
				"Jan",
				"Feb",
				"Mar",
				"Apr",
				"May",
				"Jun",
				"Jul",
				"Aug",
				"Sep",
				"Oct",
				"Nov",
				"Dec"
			};

		[DllImport("kernel32.dll")]
		private static extern unsafe int RtlMoveMemory(byte* Destination, byte* Source, int Length);

		[DllImport("kernel32.dll", SetLastError = false)]
		private static extern unsafe bool FileTimeToLocalFileTime(MYFILETIME* lpFileTime, MYFILETIME* lpLocalFileTime);
		/// <summary>
		/// Each coredll import names its EntryPoint so it can share the kernel32 function's name
		/// under a different managed name. P/Invoke loads a DLL only when one of its imports is
		/// first called, so the branch not taken never needs its library present.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint = "FileTimeToLocalFileTime", SetLastError = false)]
		private static extern unsafe bool FileTimeToLocalFileTime_coredll(MYFILETIME* lpFileTime, MYFILETIME* lpLocalFileTime);
		[DllImport("kernel32.dll", SetLastError = false)]
		private static extern unsafe bool FileTimeToSystemTime(MYFILETIME* lpFileTime, SYSTEMTIME* lpSystemTime);
		[DllImport("coredll.dll", EntryPoint = "FileTimeToSystemTime", SetLastError = false)]
		private static extern unsafe bool FileTimeToSystemTime_coredll(MYFILETIME* lpFileTime, SYSTEMTIME* lpSystemTime);
		[DllImport("kernel32.dll", SetLastError = false)]
		private static extern void GetSystemTime(ref SYSTEMTIME lpSystemTime);
		[DllImport("coredll.dll", EntryPoint = "GetSystemTime", SetLastError = false)]
		private static extern void GetSystemTime_coredll(ref SYSTEMTIME lpSystemTime);
		[DllImport("kernel32.dll", SetLastError = false)]
		private static extern bool SystemTimeToFileTime(ref SYSTEMTIME lpSystemTime, ref MYFILETIME lpFileTime);
		[DllImport("coredll.dll", EntryPoint = "SystemTimeToFileTime", SetLastError = false)]
		private static extern bool SystemTimeToFileTime_coredll(ref SYSTEMTIME lpSystemTime, ref MYFILETIME lpFileTime);
		[DllImport("kernel32.dll", SetLastError = false)]
		private static extern int GetLastError();
		[DllImport("coredll.dll", EntryPoint = "GetLastError", SetLastError = false)]
		private static extern int GetLastError_coredll();
		[DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = false)]
		private static extern int FormatMessage(int dwFlags, IntPtr lpSource, int dwMessageId, int dwLanguageId, ref IntPtr lpBuffer, int nSize, IntPtr Arguments);
		[DllImport("coredll.dll", EntryPoint = "FormatMessage", CharSet = CharSet.Auto, SetLastError = false)]
		private static extern int FormatMessage_coredll(int dwFlags, IntPtr lpSource, int dwMessageId, int dwLanguageId, ref IntPtr lpBuffer, int nSize, IntPtr Arguments);

		/*
		 * Converts a MYFILETIME to an SYSTEMTIME object and prints it out using the format provided. The format can use these parameterized replacements:

			{0} - day
			{1} - month
			{2} - year
			{3} - hour
			{4} - minute
			{5} - second
		 */
		internal static unsafe string FormatFileTime(MYFILETIME mft, string replacements) {
			SYSTEMTIME sys;
			MYFILETIME local;

			bool ret;

			// The UTC file time is shifted to local time first, so the printed fields show the
			// machine's local clock rather than UTC.
			ret = FileTimeToLocal(&mft, &local);

			// If either conversion fails, the result is an empty string rather than an exception.
			if (!ret) return "";

			ret = FileTimeToSystem(&local, &sys);

			if (!ret) return "";

			// The arguments follow the placeholder order above; for example, the format "{1} {0},
			// {2}" prints the month abbreviation, then the day, then the year.
			return String.Format(replacements, sys.wDay, monthNames[sys.wMonth], sys.wYear, sys.wHour, sys.wMinute, sys.wSecond);
		}

		/// <summary>
		/// Performs a native memcpy().
		/// </summary>
		internal static unsafe int MoveMemory(byte* dstBuffer, byte* srcBuffer, int length) {
			if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
				return RtlMoveMemory(dstBuffer, srcBuffer, length);
			}
			if (Environment.OSVersion.Platform == PlatformID.WinCE) {
				// On CE the copy is done in managed code one byte at a time from the start; a
				// length of zero or less copies nothing.
				for (int k = 0; k < length; k++) {
					dstBuffer[k] = srcBuffer[k];
				}

				// The CE path reports 0 because there is no native return value to pass on.
				return 0;
			}
			// This is reached only when the platform is neither Win32NT nor WinCE.
			string msg = String.Format("RtlMoveMemory not supported on current operating system ({0}).", Environment.OSVersion.ToString());
			throw new SystemException(msg);
		}

		/*
		 * Converts a MYFILETIME structure to a local time.
		 */
		internal static unsafe bool FileTimeToLocal(MYFILETIME* lpFileTime, MYFILETIME* lpLocalFileTime) {
			if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
				return FileTimeToLocalFileTime(lpFileTime, lpLocalFileTime);
			}
			if (Environment.OSVersion.Platform == PlatformID.WinCE) {
				return FileTimeToLocalFileTime_coredll(lpFileTime, lpLocalFileTime);
			}
			string msg = String.Format("FileTimeToLocalFileTime not supported on current operating system ({0}).", Environment.OSVersion.ToString());
			throw new SystemException(msg);
		}

		/*
		 * Converts a MYFILETIME structure to a SYSTEMTIME structure. The SYSTEMTIME structure represents a date and time using individual members for the month,
		 * day, year, weekday, hour, minute, second, and millisecond.
		 */
		internal static unsafe bool FileTimeToSystem(MYFILETIME* lpFileTime, SYSTEMTIME* lpSystemTime) {
			if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
				return FileTimeToSystemTime(lpFileTime, lpSystemTime);
			}
			if (Environment.OSVersion.Platform == PlatformID.WinCE) {
				return FileTimeToSystemTime_coredll(lpFileTime, lpSystemTime);
			}
			string msg = String.Format("FileTimeToSystemTime not supported on current operating system ({0}).", Environment.OSVersion.ToString());
			throw new SystemException(msg);
		}

		/*
		 * Retrieves the current system date and time. The system time is expressed in Coordinated Universal Time (UTC).
		 */
		internal static bool GetSystemTimePortable(ref SYSTEMTIME lpSystemTime) {
			if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
				GetSystemTime(ref lpSystemTime);
				// GetSystemTime returns nothing, so both supported paths report true and this
				// wrapper never returns false; an unsupported platform throws instead.
				return true;
			}
			if (Environment.OSVersion.Platform == PlatformID.WinCE) {
				GetSystemTime_coredll(ref lpSystemTime);
				return true;
			}
			string msg = String.Format("GetSystemTime not supported on current operating system ({0}).", Environment.OSVersion.ToString());
			throw new SystemException(msg);
		}

		/* 
		 * Converts a SYSTEMTIME structure to a MYFILETIME structure.
		 */
		internal static bool SystemTimeToFileTimeSafe(ref SYSTEMTIME lpSystemTime, ref MYFILETIME lpFileTime) {
			if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
				return SystemTimeToFileTime(ref lpSystemTime, ref lpFileTime);
			}
			if (Environment.OSVersion.Platform == PlatformID.WinCE) {
				return SystemTimeToFileTime_coredll(ref lpSystemTime, ref lpFileTime);
			}
			string msg = String.Format("SystemTimeToFileTime not supported on current operating system ({0}).", Environment.OSVersion.ToString());
			throw new SystemException(msg);
		}

		internal static int GetLastErrorCode() {
			if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
				return GetLastError();
			}
			if (Environment.OSVersion.Platform == PlatformID.WinCE) {
				return GetLastError_coredll();
			}
			string msg = String.Format("GetLastError not supported on current operating system ({0}).", Environment.OSVersion.ToString());
			throw new SystemException(msg);
		}
		/// <summary>
		/// Only GetLastErrorMessage calls this; the arguments pass through unchanged to whichever
		/// import the platform selects.
		/// </summary>
		private static int FormatMessagePortable(int dwFlags, IntPtr lpSource, int dwMessageId, int dwLanguageId,
			ref IntPtr lpBuffer, int nSize, IntPtr Arguments) {
			if (Environment.OSVersion.Platform == PlatformID.Win32NT) {
				return FormatMessage(dwFlags, lpSource, dwMessageId, dwLanguageId, ref lpBuffer, nSize, Arguments);
			}
			if (Environment.OSVersion.Platform == PlatformID.WinCE) {
				return FormatMessage_coredll(dwFlags, lpSource, dwMessageId, dwLanguageId, ref lpBuffer, nSize, Arguments);
			}
			string msg = String.Format("FormatMessage not supported on current operating system ({0}).", Environment.OSVersion.ToString());
			throw new SystemException(msg);
		}
		internal static string GetLastErrorMessage() {
			// Because the allocate flag is set, nSize 0 is treated as a minimum size, and lpBuffer
			// receives a pointer to a buffer the system allocates, which is why it is passed by
			// ref.
			const int safeFormattingHeader = 0x1000 | 0x0200 | 0x0100; //from system | ignore inserts | alloc buffer

			string sO = "";
			IntPtr sOBuf = IntPtr.Zero;

			// The error code is read as an argument before FormatMessage runs, and language 0 lets
			// the system choose the message language.
			int sOLen = FormatMessagePortable(
				safeFormattingHeader,
				IntPtr.Zero,
				GetLastErrorCode(),
				0,
				ref sOBuf,
				0,
				IntPtr.Zero);

			// If formatting fails the pointer stays zero and the method returns the empty string.
			// The text is copied out before the buffer is freed, because the string cannot be read
			// once the native memory is released.
			if (sOBuf != IntPtr.Zero) {
				sO = Marshal.PtrToStringAuto(sOBuf);
				NativeHelpers.FreeHLocal(ref sOBuf);
			}

			return sO;
		}
	}
}
