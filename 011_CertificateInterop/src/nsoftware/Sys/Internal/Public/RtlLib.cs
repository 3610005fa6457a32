/*
 * Static facade over PlatformInterop for the last native error and for reading and converting
 * system time.
 */
using System.ComponentModel;
using nsoftware.Sys.Internal.Public;
using CertificateInterop;

namespace nsoftware.Sys.Internal.Public
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RtlLib
	{
		#region Methods

		public static string FormatLastError()
		{
			return PlatformInterop.GetLastErrorMessage();
		}

		public static int GetLastError()
		{
			return PlatformInterop.GetLastErrorCode();
		}

		public static bool GetSystemTime(ref SYSTEMTIME lpSystemTime)
		{
			return PlatformInterop.GetSystemTimePortable(ref lpSystemTime);
		}

		/// <summary>
		/// Takes the SYSTEMTIME structure that GetSystemTime fills and writes the converted value
		/// into lpFileTime; the bool return reports success.
		/// </summary>
		public static bool SystemTimeToFileTime(ref SYSTEMTIME lpSystemTime, ref MYFILETIME lpFileTime)
		{
			return PlatformInterop.SystemTimeToFileTimeSafe(ref lpSystemTime, ref lpFileTime);
		}

		#endregion
	}
}
