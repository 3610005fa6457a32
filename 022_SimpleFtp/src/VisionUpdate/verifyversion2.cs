using System;

namespace VisionUpdate
{
	/// <summary>
	/// The version choice shown when either side is on the 1.1 series.
	/// </summary>
	public class verifyversion2 : verifyversion
	{
		public verifyversion2()
		{
			this.Name = "verifyversion2";
			this.Text = "ALVORIA Vision 1.1 Update";
		}
	}
}
