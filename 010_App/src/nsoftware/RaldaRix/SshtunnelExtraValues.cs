/*
 * Supplies licenses for Sshtunnel. At runtime a key saved in the license context becomes a
 * LicenseBlob and is copied onto the control's RuntimeLicense. Otherwise a key is looked up
 * through LicenseKeyStore, saved into the context when found, and an empty LicenseBlob is
 * returned.
 */
using System;

namespace nsoftware.RaldaRix {
	internal sealed class SshtunnelExtraValues : System.ComponentModel.LicenseProvider {

		public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, System.Type type, object instance, bool allowExceptions) {
			int r = 0;
			App.Certificates.LicenseBlob lic = null;
			if (context == null) {
				return null;
			}
			if (context.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
				string key = context.GetSavedLicenseKey(type, null);
				if (key != null) {
					// The key is encoded with Encoding.Default and given a trailing NUL character
					// before LicenseBlob receives it.
					lic = new App.Certificates.LicenseBlob(System.Text.Encoding.Default.GetBytes(key + '\0'));
					Sshtunnel ctl = (Sshtunnel)instance;
					ctl.RuntimeLicense = key;
				}
				if (lic != null) {
					return lic;
				}
			}
			if(lic == null){
				string key = null;
				try {
					// Any exception from the lookup is swallowed, leaving key null so nothing is
					// saved.
					key = App.Certificates.LicenseKeyStore.GetRuntimeKey(81, type, ref r);
				} catch (System.Exception) {
				}
				if (key != null) {
					context.SetSavedLicenseKey(type, key);
				}
			}
			return new App.Certificates.LicenseBlob(null);
		}
	}

	#region TypeEditors

	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class AboutSshtunnelTypeEditor : App.Certificates.AboutUITypeEditor {

		public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value) {
			return ShowAbout(81, context, provider, value);
		}

	}

	#endregion

}
