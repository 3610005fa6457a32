using System;
using System.Runtime.InteropServices;

namespace VisionUpdate
{
	/// <summary>
	/// Declarations of the Windows patch API (mspatcha.dll applies patches, mspatchc.dll creates them)
	/// used by update.ApplyPatch and update.CreatePatchFile.
	/// </summary>
	internal static class NativeMethods
	{
		/// <summary>
		/// Progress callback of CreatePatchFileExW; return false to cancel.
		/// </summary>
		public delegate bool ProgressCallBack(IntPtr context, uint currentPosition, uint maximumPosition);

		public enum APPLY_OPTION_FLAGS : uint
		{
			APPLY_OPTION_FAIL_IF_CLOSE = 0x00000002
		}

		[Flags]
		public enum PATCH_OPTION_FLAGS : uint
		{
			PATCH_OPTION_USE_LZX_BEST = 0x00000003,
			PATCH_OPTION_USE_LZX_LARGE = 0x00000004,
			PATCH_OPTION_NO_BINDFIX = 0x00010000,
			PATCH_OPTION_NO_LOCKFIX = 0x00020000,
			PATCH_OPTION_NO_REBASE = 0x00040000,
			PATCH_OPTION_FAIL_IF_SAME_FILE = 0x00080000,
			PATCH_OPTION_FAIL_IF_BIGGER = 0x00100000,
			PATCH_OPTION_NO_CHECKSUM = 0x00200000,
			PATCH_OPTION_NO_RESTIMEFIX = 0x00400000,
			PATCH_OPTION_NO_TIMESTAMP = 0x00800000,
			PATCH_OPTION_RESERVED1 = 0x80000000
		}

		/// <summary>
		/// One old file a patch is made against.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
		public struct PATCH_BASE_FILE_INFO_W
		{
			public uint sizeOfThisStruct;
			[MarshalAs(UnmanagedType.LPWStr)]
			public string oldFileName;
			public uint ignoreRangeCount;
			public IntPtr ignoreRangeArray;
			public uint retainRangeCount;
			public IntPtr retainRangeArray;
		}

		[DllImport("mspatcha.dll", CharSet=CharSet.Unicode, SetLastError=true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool ApplyPatchToFileW(string patchFileName, string oldFileName, string newFileName, uint applyOptionFlags);

		[DllImport("mspatchc.dll", CharSet=CharSet.Unicode, SetLastError=true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool CreatePatchFileExW(uint oldFileCount, [MarshalAs(UnmanagedType.LPArray)] PATCH_BASE_FILE_INFO_W[] oldFileInfoArray,
			string newFileName, string patchFileName, uint optionFlags, IntPtr optionData, ProgressCallBack progressCallback, IntPtr callbackContext);
	}
}
