/*
 * A design-time type editor that opens an about page in the default browser and returns a fixed
 * product description string. ShowAbout reads a serial number and a numeric value from the license
 * store. It turns the number into a letter code and sends both as query parameters, along with a
 * node identifier. GetEditStyle asks for a modal editor only when an instance is being edited.
 */
namespace App.Certificates {
using System;
using System.Diagnostics;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Microsoft.Win32;
using System.Security;
using System.Net.Sockets;
using System.Security.Permissions;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel.Design.Serialization;
using nsoftware.RaldaRix;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Security.Cryptography.X509Certificates;

/// <exclude/>
[System.Runtime.InteropServices.ComVisible(false)]
public class AboutUITypeEditor : UITypeEditor
{

	public object ShowAbout(int si, ITypeDescriptorContext ct, System.IServiceProvider isp, Object o)
	{
		
        int fp = 0;
        string mY = null;
		try
		{
            // Any failure in the lookup is ignored so the page still opens; mY can then stay null,
            // which the string concatenation below turns into an empty value.
            mY = LicenseKeyStore.GetSerialNumber(si, null, ref fp, ref mY, false);
        }
        catch (Exception)
        {
            //do nothing
        }

        // The value is used as an offset from 'A', so 0 gives 'A' and 2 gives 'C'; if the lookup
        // throws before setting it, it stays 0.
        char code = ((char)((int)'A' + fp));

		Process.Start("http://www.vendor.example/about/?prod=IHN9A" +
			"&code=" + code + "&bld=4539&nodeid=" + NodeIdProvider.GetNodeId() +
			"&sno=" + mY);

		return "IP*Works! SSH V9 [Build 4539]";
	}

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
        // Without a context and an instance, the base class decides the style.
        if( context != null && context.Instance != null ) {
           return UITypeEditorEditStyle.Modal;
        }

        return base.GetEditStyle(context);
    }

}
}
