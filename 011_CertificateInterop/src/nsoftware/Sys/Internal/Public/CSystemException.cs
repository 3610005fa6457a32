/*
 * Exception whose message comes from NSSystem, formatted either from a given code or from the last
 * native error.
 */
using System;
using System.ComponentModel;
using nsoftware.Sys.Internal.Public;

namespace nsoftware.Sys.Internal.Public
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CSystemException : Exception
	{
		int	errorCode = 0;

		#region Constructors

		public CSystemException(int errorCode)
			: base(NSSystem.FormatMessage(errorCode))
		{
			this.errorCode = errorCode;
		}

		/// <summary>
		/// This form never sets errorCode, so GetCode returns 0 even though the message describes
		/// the last error.
		/// </summary>
		public CSystemException()
			: base(NSSystem.FormatLastError())
		{
		}

		#endregion

		#region Methods

		public int GetCode()
		{
			return errorCode;
		}
	
		#endregion
		
	}
}
