/*
 * Supplies component licensing and an About box for the Sshdaemon type, both keyed by the number
 * 73. At run time GetLicense returns a blob built from the key saved in the license context and
 * copies that key into the control's RuntimeLicense. Otherwise it asks LicenseKeyStore for a key,
 * saves any key it gets into the context, and returns an empty blob.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using App.Certificates;

namespace nsoftware.RaldaRix {
    #region LicenseProvider
    sealed class SshdaemonExtraValues : LicenseProvider {
        /// <summary>
        /// A null context returns null. A runtime context with a saved key returns early.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
            int flags = 0;
			LicenseBlob licFinish = null;
			String key;
			Sshdaemon ctl;
			if (null != context) {
				if (context.UsageMode == LicenseUsageMode.Runtime) {
					key = context.GetSavedLicenseKey(type, null);
					if (key != null) {
						// The key is encoded with the system default encoding, with a trailing NUL
						// byte appended.
						licFinish = new LicenseBlob(System.Text.Encoding.Default.GetBytes(key + "\0"));
						// The cast throws if instance is not a Sshdaemon.
						ctl = (Sshdaemon)instance;
						ctl.RuntimeLicense = key;
					}
					if (licFinish != null) {
						return licFinish;
					}
				}
				if (licFinish == null) {
					key = null;
					// Any exception from the key store is swallowed, so key stays null and nothing
					// is saved.
					try { key = LicenseKeyStore.GetRuntimeKey(73, type, ref flags); } catch(Exception) {}
					if (key != null) {
						context.SetSavedLicenseKey(type, key);
					}
				}
				licFinish = new LicenseBlob(null);
			}
			return licFinish;
        }
    }
    #endregion

    [System.Runtime.InteropServices.ComVisible(false)]
    public class AboutSshdaemonTypeEditor : AboutUITypeEditor {
        public override System.Object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, System.Object value) {
            return ShowAbout(73, context, provider, value);
        }
    }
}
