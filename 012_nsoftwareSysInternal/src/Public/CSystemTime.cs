/*
 * Sets the system clock from a local DateTime through Visual Basic's DateAndTime, time first, then
 * date.
 */
using System;

namespace nsoftware.Sys.Internal.Public
{
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class CSystemTime
	{
		public static void SetSystemTime(DateTime local)
		{
			Microsoft.VisualBasic.DateAndTime.TimeOfDay = local;
			Microsoft.VisualBasic.DateAndTime.Today = local;
		}
	}
}
