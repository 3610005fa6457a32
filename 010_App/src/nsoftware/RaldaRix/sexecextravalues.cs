/*
 * Issues licenses for a component. At runtime, a key saved in the license context is wrapped in a
 * blob, which is returned, and the key is also stored on the Sexec instance. Otherwise a runtime
 * key is looked up under code 83 and saved back to the context.
 */
namespace nsoftware.RaldaRix {
using System;
using System.ComponentModel;
using System.Text;

internal sealed class SexecExtraValues : LicenseProvider {
  public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
    int codeerr = 0;
    App.Certificates.LicenseBlob extLicense = null;

    if (context == null) {
      return null;
    }

    if (context.UsageMode == LicenseUsageMode.Runtime) {
      string key = context.GetSavedLicenseKey(type, null);
      
      if (key != null) {
        // The key gets a trailing null character and is encoded with the system default code page.
        extLicense = new App.Certificates.LicenseBlob(System.Text.Encoding.Default.GetBytes(key + '\0'));
        ((Sexec)instance).RuntimeLicense = key;
      }

      if (extLicense != null) {
        return extLicense;
      }
    }

    if (extLicense == null) {
      string lic = null;
      try {
        lic = App.Certificates.LicenseKeyStore.GetRuntimeKey(83, type, ref codeerr);
      } catch (Exception) {
      }
      if (lic != null) {
        context.SetSavedLicenseKey(type, lic);
      }
    }
    
    // This is reached outside runtime mode or when no key was saved, and it returns a blob built
    // from null instead of failing.
    return new App.Certificates.LicenseBlob(null);
  }

}
}
