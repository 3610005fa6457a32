/*
 * Thin static facades plus one wrapper type. NSSystem forwards memory, last-error, timing and QoS
 * calls to SystemHelper, and RtlLib forwards error and system-time calls to RtlHelper. CAPIBlob
 * holds one BlobBuffer, created in its constructor, and forwards every call to it.
 * CSystemException turns a numeric error code, or the current last error, into its message text.
 * The only state kept here is CAPIBlob's buffer and the exception's stored code.
 */
using System;
using System.ComponentModel;

using nsoftware.Sys.Internal.Private;

namespace nsoftware.Sys.Internal.Public{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class NSSystem {

		public static IntPtr AllocHLocal(int size) 
		{
			return SystemHelper.AllocHLocal(size);
		}

		public static void ClearLastError() 
		{
			SystemHelper.ClearLastError();
		}

        public static string FormatLastError()
        {
				return SystemHelper.FormatLastError();
        }


        public static string FormatMessage(int messageId)
        {
				return SystemHelper.FormatMessage(messageId);
        }

		public static void FreeHLocal(ref IntPtr hMem)
		{
			SystemHelper.FreeHLocal(ref hMem);
		}


        public static int GetLastError() {
			return SystemHelper.GetLastError();
        }


		public static byte[] PtrToByteArray(IntPtr ptr, int size)
		{
			return SystemHelper.PtrToByteArray(ptr, size);
		}


        /// <summary>
        /// Elapsed time comes from two counter reads divided by the frequency: counts 1000000 and
        /// 4000000 at a frequency of 10000000 give (4000000 - 1000000) / 10000000 = 0.3 seconds.
        /// </summary>
        public static bool QueryPerformanceCounter(ref Int64 lpPerformanceCount) 
		{
			return SystemHelper.QueryPerformanceCounter(ref lpPerformanceCount);
		}

        public static bool QueryPerformanceFrequency(ref Int64 lpFrequency) 
		{
			return SystemHelper.QueryPerformanceFrequency(ref lpFrequency);
		}
        
        public static bool QOSCloseHandle(IntPtr hQOSHandle) 
		{
			return SystemHelper.QOSCloseHandle(hQOSHandle);
		}

		[CLSCompliantAttribute(false)]
		public static void UpdateQOS(System.Net.Sockets.Socket oldSocket, System.Net.Sockets.Socket newSocket,
					ref IntPtr hQOSHandle, Int16 QOSTrafficType, ref int QOSLastFlowId) 
		{
			SystemHelper.UpdateQOS(oldSocket, newSocket, ref hQOSHandle, QOSTrafficType, ref QOSLastFlowId);
		}

		[CLSCompliantAttribute(false)]
		public static void UpdateQOS(System.Net.Sockets.Socket oldSocket, System.Net.Sockets.Socket newSocket, 
					System.Net.EndPoint ep, ref IntPtr hQOSHandle, Int16 QOSTrafficType, ref int QOSLastFlowId) 
		{
			SystemHelper.UpdateQOS(oldSocket, newSocket, ep, ref hQOSHandle, QOSTrafficType, ref QOSLastFlowId);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class RtlLib {

		public static string FormatLastError()
		{
			return RtlHelper.FormatLastError();
		}


		public static int GetLastError() 
		{
			return RtlHelper.GetLastError();
		}

		public static bool GetSystemTime(ref SYSTEMTIME lpSystemTime)
		{
			return RtlHelper.GetSystemTime(ref lpSystemTime);
		}

		/// <summary>
		/// lpSystemTime is taken by ref, so the struct that GetSystemTime filled can be passed here
		/// directly to fill lpFileTime.
		/// </summary>
		public static bool SystemTimeToFileTime(ref SYSTEMTIME lpSystemTime, ref MYFILETIME lpFileTime) 
		{
			return RtlHelper.SystemTimeToFileTime(ref lpSystemTime, ref lpFileTime);
		}
		
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CAPIBlob
	{
		private nsoftware.Sys.Internal.Private.BlobBuffer blob = null;

		public CAPIBlob()
		{
			blob = new nsoftware.Sys.Internal.Private.BlobBuffer();
		}
	
		public void Allocate(int size)
		{
			blob.Allocate(size);
		}

		public CRYPT_BLOB GetBlob()
		{
			return blob.GetBlob();
		}

		public void EncodeName(string name)
		{
			blob.EncodeName(name);
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
    public class CSystemException : System.Exception {
        private int errorCode = 0;
        
        public CSystemException(int errorCode) : base (SystemHelper.FormatMessage(errorCode)) {
            this.errorCode = errorCode;
        }

        /// <summary>
        /// This constructor leaves errorCode at 0, so GetCode returns 0 even though the message
        /// describes the last error.
        /// </summary>
        public CSystemException() : base (SystemHelper.FormatLastError()) {
        }
        
        public int GetCode() {
            return errorCode;
        }
    }
}
