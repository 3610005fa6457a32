/*
 * Supplies Sshclient licenses through the .NET licensing system. At run time, a key already saved
 * in the license context is wrapped in a license and also copied onto the component. Otherwise a
 * key is looked up, saved into the context if one is found, and an empty license is returned.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;

using App.Certificates;

namespace nsoftware.RaldaRix {
  internal sealed class SshclientExtraValues : LicenseProvider {
		public override global::System.ComponentModel.License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
			int status = 0;
			LicenseBlob license = null;
			string licenseKey;
			Sshclient client;
			// With no context there is nothing to read or save, so no license is given.
			if(null == context) return null;
			if(context.UsageMode == LicenseUsageMode.Runtime) {
				licenseKey = context.GetSavedLicenseKey(type, (Assembly)null);
				if(licenseKey != null) {
					// The key is stored NUL-terminated in the system default encoding; for
					// example, the ASCII key "ABC" becomes four bytes ending in zero.
					license = new LicenseBlob(global::System.Text.Encoding.Default.GetBytes(licenseKey + "\0"));
					// The instance must be a Sshclient, or this cast throws.
					client = (Sshclient)instance; client.RuntimeLicense = licenseKey;
				}
				if(license != null) return license;
			}
			if(license == null) {
				licenseKey = null;
				// Lookup failures are swallowed and leave licenseKey null, so nothing is saved.
				try { licenseKey = LicenseKeyStore.GetRuntimeKey(92, type, ref status); } catch (global::System.Exception ) { }
				if(licenseKey != null) {
					context.SetSavedLicenseKey(type, licenseKey);
				}
			}
			return new LicenseBlob(null);
		}
  }
}
