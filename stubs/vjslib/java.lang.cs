// Stands in for the Visual J# runtime (vjslib.dll), namespace java.lang: only the members that
// 004_telbeTo calls, behaving as Java does.
namespace java.lang
{
	/// <summary>
	/// Root of the Java exceptions. It derives from System.Exception, so .NET callers catch it.
	/// </summary>
	public class Throwable : System.Exception
	{
		public Throwable()
		{
		}

		public Throwable( string message ) : base( message )
		{
		}
	}

	public class Exception : Throwable
	{
		public Exception()
		{
		}

		public Exception( string message ) : base( message )
		{
		}
	}

	public class RuntimeException : Exception
	{
		public RuntimeException()
		{
		}

		public RuntimeException( string message ) : base( message )
		{
		}
	}

	public class NegativeArraySizeException : RuntimeException
	{
		public NegativeArraySizeException()
		{
		}
	}

	public class IllegalArgumentException : RuntimeException
	{
		public IllegalArgumentException( string message ) : base( message )
		{
		}
	}

	/// <summary>
	/// A growing text buffer. As in Java, appending null appends the text "null".
	/// </summary>
	public sealed class StringBuffer
	{
		private readonly System.Text.StringBuilder text = new System.Text.StringBuilder();

		public StringBuffer append( string s )
		{
			text.Append( s ?? "null" );
			return this;
		}

		public override string ToString()
		{
			return text.ToString();
		}
	}
}
