using System;
using System.Runtime.InteropServices;
using nsoftware.Sys.Internal.Public;
namespace nsoftware.Sys.Internal.Private {
/// <summary>
/// The hashing entry points SystemCrypto.SignHash uses, and the OID-name lookup WinSSL exposes.
/// </summary>
internal partial class SecurityInterop {
[DllImport("advapi32.dll", EntryPoint = "CryptCreateHash", SetLastError = true)]
internal static extern bool CryptCreateHash(IntPtr provider, int algorithm, IntPtr key, int flags, ref IntPtr hash);
[DllImport("advapi32.dll", EntryPoint = "CryptHashData", SetLastError = true)]
internal unsafe static extern bool CryptHashData(IntPtr hash, byte* data, int dataLength, int flags);
/// <summary>
/// With a null signature buffer only the required length is written to signatureLength.
/// </summary>
[DllImport("advapi32.dll", EntryPoint = "CryptSignHash", CharSet = CharSet.Auto, SetLastError = true)]
internal unsafe static extern bool CryptSignHash(IntPtr hash, int keySpec, IntPtr description, int flags, byte* signature, ref int signatureLength);
[DllImport("advapi32.dll", EntryPoint = "CryptDestroyHash", SetLastError = true)]
internal static extern bool CryptDestroyHash(IntPtr hash);
/// <summary>
/// Looks the key up with CryptFindOIDInfo and returns the dotted OID found, or an empty string when
/// there is none. Callers turn the OID into a name with CertLib.TransAlg.
/// </summary>
internal unsafe static string CryptFindOIDInfoReturnString(uint keyType, byte[] key, int groupId) {
CRYPT_OID_INFO* info = CryptFindOIDInfo(keyType, key, groupId);
if (info == null || info->pszOID == null) {
return "";
}
return new string((sbyte*)info->pszOID);
}
}
}
