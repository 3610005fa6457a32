/*
 * Carries the library's error messages, with an optional inner exception for the underlying cause.
 */
using System;

namespace nsoftware.Sys.Internal.Public
{
	public class NSSystemException : Exception
	{
		public NSSystemException(string message) : this(null, message)
		{
		}

		public NSSystemException(Exception e, string message) : base(message, e)
		{
		}

		public string GetMessage()
		{
			return Message;
		}
	}
}
