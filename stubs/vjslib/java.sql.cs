// Stands in for the Visual J# runtime (vjslib.dll), namespace java.sql. 004_telbeTo imports the
// namespace (InboundClient.cs) but calls nothing in it; this one type makes the namespace exist.
namespace java.sql
{
	/// <summary>
	/// Placeholder: no member of java.sql.Timestamp is called.
	/// </summary>
	public class Timestamp
	{
	}
}
