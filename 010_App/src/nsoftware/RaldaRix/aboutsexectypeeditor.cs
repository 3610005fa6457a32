/*
 * Supplies a design-time value editor that shows an about box instead of editing, passing the
 * fixed code 83 and its own arguments to the inherited ShowAbout.
 */
namespace nsoftware.RaldaRix {
  using System;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Runtime.InteropServices;

  [ComVisible(false)]
  public class AboutSexecTypeEditor : App.Certificates.AboutUITypeEditor {
    public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value) {
      return this.ShowAbout(83, context, provider, value);
    }
  }
}
