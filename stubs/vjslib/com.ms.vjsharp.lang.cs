// Stands in for the Visual J# runtime (vjslib.dll), namespace com.ms.vjsharp.lang: the helpers
// that J# code calls for java.lang.String and java.lang.Object methods on .NET objects. Only the
// members 004_telbeTo calls, behaving as Java does.
using System.Reflection;

namespace com.ms.vjsharp.lang
{
	public static class StringImpl
	{
		/// <summary>
		/// Java String.trim: strips every char up to U+0020 from both ends. A null string throws,
		/// as calling a method on null does in Java.
		/// </summary>
		public static string trim( string s )
		{
			int start = 0;
			int end = s.Length;
			while( start < end && s[start] <= ' ' )
			{
				start++;
			}
			while( end > start && s[end - 1] <= ' ' )
			{
				end--;
			}
			return s.Substring( start, end - start );
		}

		/// <summary>
		/// True only when other is a string with the same chars.
		/// </summary>
		public static bool equals( string s, object other )
		{
			return s.Equals( other as string );
		}

		/// <summary>
		/// Compares ignoring case; a null other gives false.
		/// </summary>
		public static bool equalsIgnoreCase( string s, string other )
		{
			if( s == null )
			{
				throw new System.NullReferenceException();
			}
			return other != null && string.Equals( s, other, System.StringComparison.OrdinalIgnoreCase );
		}

		public static string valueOf( int i )
		{
			return i.ToString( System.Globalization.CultureInfo.InvariantCulture );
		}
	}

	public static class ObjectImpl
	{
		private static readonly MethodInfo memberwiseClone =
			typeof( object ).GetMethod( "MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic );

		/// <summary>
		/// A shallow copy made by System.Object's own MemberwiseClone, so a class that hides
		/// MemberwiseClone with a public one calling this does not recurse.
		/// </summary>
		public static object clone( object o )
		{
			if( o == null )
			{
				throw new System.NullReferenceException();
			}
			return memberwiseClone.Invoke( o, null );
		}

		/// <summary>
		/// Java Object.toString: the class name, "@", and the hash code in lower-case hex, e.g.
		/// "telbeTo.Inbound.Barcode@d3f0fa2". It does not call o.ToString(), which would recurse.
		/// </summary>
		public static string jloToString( object o )
		{
			return o.GetType().FullName + "@" + ( (uint)o.GetHashCode() ).ToString( "x" );
		}
	}
}
