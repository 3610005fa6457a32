/*
 * Modal design-time editors: subclasses build a form from the current value and read the edited
 * value back from it. EditValue shows the form through the Windows Forms editor service and
 * replaces the value only when the dialog returns OK. It then disposes the form.
 * CertificateUITypeEditor applies this pattern to a certificate selector form.
 */
namespace nsoftware.RaldaRix {
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Cryptography.X509Certificates;


/// <exclude/>
internal abstract class ModalUITypeEditor : UITypeEditor
{				
    protected abstract Form CreateForm(Object value);
    protected abstract Object GetValue(Form form);
		
    [SecurityPermissionAttribute(SecurityAction.LinkDemand)]
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        if( context != null && context.Instance != null ) {
            return UITypeEditorEditStyle.Modal;
        }

        return base.GetEditStyle(context);
    }
		
    [SecurityPermissionAttribute(SecurityAction.LinkDemand)]
    public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
    {
        // Without a context, an instance or a provider, no form is created and the value is
        // returned unchanged.
        if( context != null && context.Instance != null && provider != null) {
	        IWindowsFormsEditorService edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            Form frm = CreateForm(value);
            // If the editor service is missing, the form is still created and disposed, but the
            // value does not change.
            if( edSvc != null && frm != null ) {
                if( edSvc.ShowDialog(frm) == DialogResult.OK ) {
                    value = GetValue(frm);
                }
            }
            // Disposal comes after GetValue because the value is read from the form.
            if( frm != null ) {
                frm.Dispose();
            }

        }

        return value;
    }
}


/// <exclude/>
internal sealed class CertificateUITypeEditor : ModalUITypeEditor
{				
    protected override Form CreateForm(Object value)
    {
		// The value must be a Certificate or null; any other type throws InvalidCastException.
		return new CertificateSelectorForm((Certificate)value);
    }
		
    protected override Object GetValue(Form form)
    {
        // Reads the selection while the form is still undisposed.
        return ((CertificateSelectorForm)form).Cert;
    }
}
}
