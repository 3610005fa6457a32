namespace App.Certificates {
using System;
using System.ComponentModel;
using System.Text;


/// <summary>
/// The licence object the components' licence providers return: the saved key as bytes in the
/// system default code page with a trailing NUL, or null when no key was saved.
/// </summary>
/// <exclude/>
internal sealed class LicenseBlob : License
{
    private byte[] data;

    public LicenseBlob(byte[] data)
    {
        this.data = data;
    }

    /// <summary>
    /// The key text up to the first NUL, or null for a blob built from null.
    /// </summary>
    public override string LicenseKey
    {
        get {
            if( data == null ) {
                return null;
            }
            int end = Array.IndexOf(data, (byte)0);
            return Encoding.Default.GetString(data, 0, end < 0 ? data.Length : end);
        }
    }

    public override void Dispose()
    {
        data = null;
    }
}
}
