using System;
using System.Runtime.InteropServices;
using nsoftware.RaldaRix;

namespace SymeVio
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ProgId("ZenviTia.SymeVio")]
	public class SSHClient
	{
		// Class Instance
		public Sshclient Client;
	
		// ActiveX init
		public void init()
		{
			recycle();
		}
	
		// Create an instance of the machinery component
		public void recycle()
		{
			Client = new Sshclient();
			// Set runtime license.
			Client.RuntimeLicense = "YOUR_RUNTIME_LICENSE";
		}
	
		// Close Application Domain
		public void UnloadApp()
		{
			AppDomain MyDomain = AppDomain.CurrentDomain;
			if (!MyDomain.IsDefaultAppDomain())
				AppDomain.Unload(MyDomain);
		}
	}
}
