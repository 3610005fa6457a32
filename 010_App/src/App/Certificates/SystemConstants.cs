/*
 * Shared static strings and byte arrays for line endings and separators, plus helpers that report
 * the runtime's newline, a platform name and the OS major version. All fields are set on first use
 * of the type.
 */
using System;
using System.Net.Sockets;
using System.Configuration;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;

namespace App.Certificates
{
	internal class SystemConstants
	{
		#region Constants

        public static byte[] EmptyBytes = new byte[0];
        public static char[] EmptyChars = new char[0];
		public static string EmptyString = "";
		public static string CarriageReturn = Convert.ToString((char) 13);
		public static string LineFeed = Convert.ToString((char) 10);
		public static string Colon = Convert.ToString(':');
		/// <summary>
		/// Static initializers run in textual order, so CarriageReturn and LineFeed must stay above
		/// this line. Otherwise it would be built from nulls and end up empty.
		/// </summary>
		public static string LineSeparator = CarriageReturn + LineFeed;
		
		public static byte[] CarriageReturnBytes = {13};
		public static byte[] LineFeedBytes = {10};
		public static byte[] SpaceBytes = {32};
		public static byte[] TabBytes = {9};
		public static byte[] CrLfBytes = {13, 10};
		public static byte[] DoubleCrLfBytes = {13, 10, 13, 10};

		public static string Backslash = "\\";
		public static string EnvironmentNewLine = GetNewLine();
		/// <summary>
		/// Relies on EnvironmentNewLine being set first, for the same ordering reason.
		/// </summary>
		public static byte[] NewLineBytes = ByteSegments.GetBytes(EnvironmentNewLine);
		
	public static string PlatformName = GetPlatformName();

	#endregion

	#region Static Methods

		public static string GetNewLine()
		{
			return System.Environment.NewLine;
		}

		public static string GetPlatformName() 
		{
			// For example, a runtime whose major version is 4 gives DN4.
			return "DN" + System.Environment.Version.Major;
		}

		public static string GetFrameworkVersion()
		{
			// Returns this fixed text whatever runtime is in use.
			return ".NET 2.0";
		}

		public static int GetOsMajorVersion()
		{
			return System.Environment.OSVersion.Version.Major;
		}
		#endregion

		/// <summary>
		/// Runs after all the static field initializers. Any exception from the configuration call
		/// is swallowed, so it cannot surface as a TypeInitializationException for this class.
		/// </summary>
		static SystemConstants()
		{
			try {
				System.Configuration.ConfigurationSettings.GetConfig("");
			} catch (System.Exception) {
				return;
			}

		}
	}
}
