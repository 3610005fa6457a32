// Stands in for the Visual J# runtime (vjslib.dll), namespace java.text: only the members that
// 004_telbeTo calls, behaving as Java does.
using System.Globalization;
using System.Text;

namespace java.text
{
	public class ParseException : java.lang.Exception
	{
		public ParseException( string message, int errorOffset ) : base( message )
		{
		}
	}

	/// <summary>
	/// Number formatting for integer patterns made of '0' and '#' (such as "0000"): at least as
	/// many digits as the pattern has zeros, zero-padded, without grouping. Other patterns are not
	/// held by this stand-in and throw.
	/// </summary>
	public class DecimalFormat
	{
		private int minimumDigits = 1;

		public DecimalFormat()
		{
		}

		public void applyPattern( string pattern )
		{
			int zeros = 0;
			foreach( char c in pattern )
			{
				if( c == '0' )
				{
					zeros++;
				}
				else if( c != '#' )
				{
					throw new java.lang.IllegalArgumentException( "Pattern not held by this J# stand-in: " + pattern );
				}
			}
			minimumDigits = zeros;
		}

		public string format( long number )
		{
			return number.ToString( "D" + minimumDigits, CultureInfo.InvariantCulture );
		}
	}

	/// <summary>
	/// Dates in and out of text with a Java date pattern, in English (month names and AM/PM as
	/// Java's US locale prints them). Pattern letters: y, M (3 = short name, 4 or more = full
	/// name), d, H, h, m, s, S, E, a; text in single quotes and other signs are copied. Any other
	/// letter throws IllegalArgumentException, and parse throws ParseException on text that does
	/// not fit the pattern. As in Java, parse reads a numeric field that no other pattern letter
	/// follows directly with fewer digits than the pattern gives ("6/5/2022" for "MM/dd/yyyy").
	/// </summary>
	public class SimpleDateFormat
	{
		private readonly string netPattern;
		private readonly string parsePattern;

		public SimpleDateFormat( string pattern )
		{
			netPattern = ToNetPattern( pattern, false );
			parsePattern = ToNetPattern( pattern, true );
		}

		public java.util.Date parse( string source )
		{
			System.DateTime value;
			if( !System.DateTime.TryParseExact( source.Trim(), parsePattern, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out value ) )
			{
				throw new ParseException( "Unparseable date: \"" + source + "\"", 0 );
			}
			return new java.util.Date( value );
		}

		public string format( java.util.Date date )
		{
			return date.value.ToString( netPattern, CultureInfo.InvariantCulture );
		}

		private static string ToNetPattern( string pattern, bool parsing )
		{
			StringBuilder result = new StringBuilder();
			int i = 0;
			while( i < pattern.Length )
			{
				char c = pattern[i];
				if( c == '\'' )
				{
					// Quoted text; two quotes in a row stand for one quote.
					int end = pattern.IndexOf( '\'', i + 1 );
					if( end < 0 )
					{
						throw new java.lang.IllegalArgumentException( "Unterminated quote" );
					}
					string literal = end == i + 1 ? "'" : pattern.Substring( i + 1, end - i - 1 );
					AppendLiteral( result, literal );
					i = end + 1;
					continue;
				}
				int run = 1;
				while( i + run < pattern.Length && pattern[i + run] == c )
				{
					run++;
				}
				if( ( c >= 'a' && c <= 'z' ) || ( c >= 'A' && c <= 'Z' ) )
				{
					bool lenient = parsing && !( i + run < pattern.Length && char.IsLetter( pattern[i + run] ) );
					switch( c )
					{
						case 'y':
							result.Append( run == 2 ? "yy" : new string( 'y', System.Math.Max( run, 4 ) ) );
							break;
						case 'M':
							result.Append( run >= 4 ? "MMMM" : run == 3 ? "MMM" : lenient || run == 1 ? "%M" : "MM" );
							break;
						case 'E':
							result.Append( run >= 4 ? "dddd" : "ddd" );
							break;
						case 'a':
							result.Append( "tt" );
							break;
						case 'S':
							result.Append( new string( 'f', System.Math.Min( run, 7 ) ) );
							break;
						case 'd':
						case 'H':
						case 'h':
						case 'm':
						case 's':
							// A lone letter is read as a custom format letter in .NET only
							// with a leading '%'.
							result.Append( run == 1 || lenient ? "%" + c : new string( c, run ) );
							break;
						default:
							throw new java.lang.IllegalArgumentException( "Illegal pattern character '" + c + "'" );
					}
				}
				else
				{
					AppendLiteral( result, new string( c, run ) );
				}
				i += run;
			}
			return result.ToString();
		}

		/// <summary>
		/// Copies text as .NET literals: each char in single quotes, a quote escaped.
		/// </summary>
		private static void AppendLiteral( StringBuilder result, string text )
		{
			foreach( char c in text )
			{
				result.Append( c == '\'' ? "\\'" : "'" + c + "'" );
			}
		}
	}
}
