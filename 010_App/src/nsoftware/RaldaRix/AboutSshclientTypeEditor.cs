/*
 * Opens an About display for Sshclient at design time by handing a fixed code and the editor
 * context to the inherited ShowAbout.
 */
using System;
using System.ComponentModel;

using App.Certificates;

namespace nsoftware.RaldaRix {
	[System.Runtime.InteropServices.ComVisible(false)]
    public class AboutSshclientTypeEditor : AboutUITypeEditor {
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
			return ShowAbout(92, context, provider, value);
		}
	}
}
