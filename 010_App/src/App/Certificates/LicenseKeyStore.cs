namespace App.Certificates {
using System;
using System.ComponentModel;


/// <summary>
/// The components' runtime-licence store. It holds no development licence and knows no key
/// format, so no key is ever accepted: Validate refuses every key, and the lookups find none.
/// </summary>
/// <exclude/>
internal static class LicenseKeyStore
{
    /// <summary>
    /// Checks the runtime key of the component with the given product code. This store accepts
    /// no key, so it always throws; a null or empty key is reported as missing.
    /// </summary>
    public static void Validate(int productId, Type type, string key)
    {
        if( key == null || key.Length == 0 ) {
            throw new LicenseException(type, null, "No runtime license was supplied for " + type.Name + " (product " + productId + ").");
        }

        throw new LicenseException(type, null, "The runtime license supplied for " + type.Name + " (product " + productId + ") is not valid.");
    }

    /// <summary>
    /// Looks up the runtime key derived from an installed development licence. None is installed
    /// here, so the result is null and status stays as passed in.
    /// </summary>
    public static string GetRuntimeKey(int productId, Type type, ref int status)
    {
        return null;
    }

    /// <summary>
    /// Serial number of the installed development licence, shown by the About box. With none
    /// installed the result is null and the licence kind (kind) stays as passed in.
    /// </summary>
    public static string GetSerialNumber(int productId, Type type, ref int kind, ref string serial, bool create)
    {
        return null;
    }
}
}
