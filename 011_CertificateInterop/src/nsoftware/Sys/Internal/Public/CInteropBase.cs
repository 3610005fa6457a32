/*
 * Base for disposable interop wrappers: the finalizer calls the virtual Dispose, which is empty
 * here, so only subclass overrides release anything.
 */
using System;

namespace nsoftware.Sys.Internal.Public
{
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public class CInteropBase : IDisposable
	{
		protected static readonly bool IsWin9x = System.Environment.OSVersion.Platform != PlatformID.Win32NT;

		~CInteropBase()
		{
			Dispose();
		}

		#region IDisposable Members

		public virtual void Dispose()
		{

		}

		#endregion
	}
}
