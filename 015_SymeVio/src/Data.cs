/*
 * Declares an empty data class holding only a parameterless constructor.
 */
namespace SymeVio
{
	class Data
	{
		#region Constructors
		public Data()
		{
		}
		#endregion
	}
}
