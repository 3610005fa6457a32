/*
 * Hands the property grid's edit request to the inherited ShowAbout helper with the code 19, the
 * context, the provider and the current value, and returns ShowAbout's result.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using App.Certificates;

namespace nsoftware.RaldaRix {
   [ComVisible(false)]
   public class AboutSshreversetunnelTypeEditor : AboutUITypeEditor {
      public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
         return this.ShowAbout(19, context, provider, value);
      }
   }
}
