/*
 * Declares native bindings for SSPI context and message calls, CryptoAPI provider and key calls,
 * and certificate store, chain and message functions, plus a helper that attaches key provider
 * info to a certificate. WsaData lays out a WSADATA record over a raw buffer, with offsets chosen
 * by pointer size. ServiceDatabase uses that record to bracket getservbyname and getservbyport
 * between WSAStartup and WSACleanup, copying the entry out and converting its port to host order.
 * CInteropBase gives subclasses a finalizer that routes into an overridable Dispose, and a flag
 * for non-NT platforms.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using nsoftware.Sys.Internal.Public;
using static nsoftware.Sys.Internal.Public.WinSSL;
namespace nsoftware.Sys.Internal.Private {
internal partial class SecurityInterop : nsoftware.Sys.Internal.Public.SecurityBase {
/// <summary>
/// Each of these six values is a single distinct bit, so any of them can be ORed together without
/// overlap.
/// </summary>
internal const int Flag02 = (int)0x00000002;
internal const int Flag04 = (int)0x00000004;
internal const int Flag08 = (int)0x00000008;
internal const int Flag10 = (int)0x00000010;
internal const int Flag20 = (int)0x00000020;
internal const int Flag40 = (int)0x00000040;
internal const int Param4 = 4;
internal const int Param1 = 1;
internal const int Param2 = 2;
internal const int Param3 = 3;
internal const uint Option4 = (UInt32)0x00000004;
internal const uint Option20000000 = (UInt32)0x20000000;
internal const int Code50 = 0x50;
internal const int Code51 = 0x51;
internal const int Code52 = 0x52;
internal const int Code53 = 0x53;
internal const int Code54 = 0x54;
internal const int Code59 = 0x59;
internal const int Code5A = 0x5A;
/// <summary>
/// Each SSPI entry point is bound from security.dll, secur32.dll and schannel.dll, with the library
/// as a name suffix, so a caller picks one binding at run time; a library is loaded only when one
/// of its bindings is first called.
/// </summary>
[DllImport("security.dll", EntryPoint = "DeleteSecurityContext")]
internal static extern Int32 DeleteSecurityContextSecurityDll(SecHandle context);
[DllImport("secur32.dll", EntryPoint = "DeleteSecurityContext")]
internal static extern Int32 DeleteSecurityContextSecur32(SecHandle context);
[DllImport("schannel.dll", EntryPoint = "DeleteSecurityContext")]
internal static extern Int32 DeleteSecurityContextSchannel(SecHandle context);
/// <summary>
/// DecryptMessage from security.dll is paired with UnsealMessage from the other two libraries; the
/// parameter lists match, so the three are interchangeable for a caller.
/// </summary>
[DllImport("security.dll", EntryPoint = "DecryptMessage")]
internal unsafe static extern Int32 DecryptMessageSecurityDll(SecHandle context, void* message, uint sequenceNumber, Int32* qualityOfProtection);
[DllImport("secur32.dll", EntryPoint = "UnsealMessage")]
internal unsafe static extern Int32 UnsealMessageSecur32(SecHandle context, void* message, uint sequenceNumber, Int32* qualityOfProtection);
[DllImport("schannel.dll", EntryPoint = "UnsealMessage")]
internal unsafe static extern Int32 UnsealMessageSchannel(SecHandle context, void* message, uint sequenceNumber, Int32* qualityOfProtection);
/// <summary>
/// EncryptMessage from security.dll is paired the same way with SealMessage, again with matching
/// parameter lists.
/// </summary>
[DllImport("security.dll", EntryPoint = "EncryptMessage")]
internal unsafe static extern Int32 EncryptMessageSecurityDll(SecHandle context, uint qualityOfProtection, void* message, uint sequenceNumber);
[DllImport("secur32.dll", EntryPoint = "SealMessage")]
internal unsafe static extern Int32 SealMessageSecur32(SecHandle context, uint qualityOfProtection, void* message, uint sequenceNumber);
[DllImport("schannel.dll", EntryPoint = "SealMessage")]
internal unsafe static extern Int32 SealMessageSchannel(SecHandle context, uint qualityOfProtection, void* message, uint sequenceNumber);
[DllImport("security.dll", EntryPoint = "ApplyControlToken")]
internal static extern Int32 ApplyControlTokenSecurityDll(SecHandle context, ref SecBufferDesc input);
[DllImport("secur32.dll", EntryPoint = "ApplyControlToken")]
internal static extern Int32 ApplyControlTokenSecur32(SecHandle context, ref SecBufferDesc input);
[DllImport("schannel.dll", EntryPoint = "ApplyControlToken")]
internal static extern Int32 ApplyControlTokenSchannel(SecHandle context, ref SecBufferDesc input);
/// <summary>
/// CryptoAPI calls come in advapi32.dll and coredll.dll pairs with identical signatures;
/// CharSet.Auto makes the runtime pick the wide or ANSI export and marshal the container and
/// provider strings to match.
/// </summary>
[DllImport("advapi32.dll", EntryPoint = "CryptAcquireContext", CharSet = CharSet.Auto)]
internal static extern bool CryptAcquireContextAdvapi(ref IntPtr provider, string container, string providerName, uint providerType, uint flags);
[DllImport("coredll.dll", EntryPoint = "CryptAcquireContext", CharSet = CharSet.Auto)]
internal static extern bool CryptAcquireContextCoredll(ref IntPtr provider, string container, string providerName, uint providerType, uint flags);
[DllImport("advapi32.dll", EntryPoint = "CryptReleaseContext", CharSet = CharSet.Auto)]
internal static extern bool CryptReleaseContextAdvapi(IntPtr provider, uint flags);
[DllImport("coredll.dll", EntryPoint = "CryptReleaseContext", CharSet = CharSet.Auto)]
internal static extern bool CryptReleaseContextCoredll(IntPtr provider, uint flags);
[DllImport("advapi32.dll", EntryPoint = "CryptGenKey")]
internal static extern bool CryptGenKeyAdvapi(IntPtr provider, int algorithm, uint flags, ref IntPtr key);
[DllImport("coredll.dll", EntryPoint = "CryptGenKey")]
internal static extern bool CryptGenKeyCoredll(IntPtr provider, int algorithm, uint flags, ref IntPtr key);
[DllImport("advapi32.dll", EntryPoint = "CryptDestroyKey")]
internal static extern bool CryptDestroyKeyAdvapi(IntPtr key);
[DllImport("coredll.dll", EntryPoint = "CryptDestroyKey")]
internal static extern bool CryptDestroyKeyCoredll(IntPtr key);
/// <summary>
/// These byte[] calls use an in/out length: on entry it holds the buffer size, on return the bytes
/// written, or the bytes needed when the buffer is null or too small.
/// </summary>
[DllImport("advapi32.dll", EntryPoint = "CryptGetProvParam")]
internal static extern bool CryptGetProvParamAdvapi(IntPtr provider, uint param, byte[] data, ref int dataLength, uint flags);
[DllImport("coredll.dll", EntryPoint = "CryptGetProvParam")]
internal static extern bool CryptGetProvParamCoredll(IntPtr provider, uint param, byte[] data, ref int dataLength, uint flags);
[DllImport("advapi32.dll", EntryPoint = "CryptGetKeyParam")]
internal static extern bool CryptGetKeyParamAdvapi(IntPtr key, uint param, byte[] data, ref int dataLength, uint flags);
[DllImport("coredll.dll", EntryPoint = "CryptGetKeyParam")]
internal static extern bool CryptGetKeyParamCoredll(IntPtr key, uint param, byte[] data, ref int dataLength, uint flags);
[DllImport("advapi32.dll", EntryPoint = "CryptGetUserKey")]
internal static extern bool CryptGetUserKeyAdvapi(IntPtr provider, int keySpec, ref IntPtr key);
[DllImport("coredll.dll", EntryPoint = "CryptGetUserKey")]
internal static extern bool CryptGetUserKeyCoredll(IntPtr provider, int keySpec, ref IntPtr key);
[DllImport("advapi32.dll", EntryPoint = "CryptExportKey")]
internal static extern bool CryptExportKeyAdvapi(IntPtr key, IntPtr exportKey, int blobType, int flags, byte[] data, ref int dataLength);
[DllImport("coredll.dll", EntryPoint = "CryptExportKey")]
internal static extern bool CryptExportKeyCoredll(IntPtr key, IntPtr exportKey, int blobType, int flags, byte[] data, ref int dataLength);
[DllImport("advapi32.dll", EntryPoint = "CryptImportKey")]
internal static extern bool CryptImportKeyAdvapi(IntPtr provider, byte[] data, int dataLength, IntPtr publicKey, uint flags, ref IntPtr key);
[DllImport("coredll.dll", EntryPoint = "CryptImportKey")]
internal static extern bool CryptImportKeyCoredll(IntPtr provider, byte[] data, int dataLength, IntPtr publicKey, uint flags, ref IntPtr key);
/// <summary>
/// Duplicating adds a reference to the same context, so each duplicate or found context needs its
/// own CertFreeCertificateContext.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "CertDuplicateCertificateContext")]
internal unsafe static extern CERT_CONTEXT* CertDuplicateCertificateContext(CERT_CONTEXT* certContext);
[DllImport("crypt32.dll", EntryPoint = "CertFreeCertificateContext")]
internal unsafe static extern int CertFreeCertificateContext(CERT_CONTEXT* certContext);
[DllImport("crypt32.dll", EntryPoint = "CertCloseStore", SetLastError = true)]
internal static extern bool CertCloseStore(IntPtr store, int flags);
/// <summary>
/// The return value counts characters including the terminator; a null buffer with zero length
/// returns just the size needed.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "CertNameToStr", CharSet = CharSet.Auto)]
internal unsafe static extern int CertNameToStr(int encodingType, ref CRYPT_BLOB name, uint strType, char* buffer, int bufferLength);
/// <summary>
/// The context passed as previous is freed by the call, so a loop feeds each result back in without
/// freeing it itself.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "CertFindCertificateInStore")]
internal unsafe static extern CERT_CONTEXT* CertFindCertificateInStore(IntPtr store, int encodingType, int findFlags, int findType, IntPtr findPara, CERT_CONTEXT* previous);
/// <summary>
/// With a zero encoded pointer only the required length is written to encodedLength, the first step
/// EncodedNameBlob.Encode relies on.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "CertStrToName", CharSet = CharSet.Auto)]
internal static extern bool CertStrToName(int encodingType, string x500, int strType, IntPtr reserved, IntPtr encoded, ref int encodedLength, IntPtr error);
[DllImport("crypt32.dll", EntryPoint = "CertOpenSystemStore", CharSet = CharSet.Auto)]
internal static extern IntPtr CertOpenSystemStore(IntPtr provider, string storeName);
[DllImport("crypt32.dll", EntryPoint = "CertOpenStore", CharSet = CharSet.Auto)]
internal static extern IntPtr CertOpenStore(int storeProvider, int encodingType, IntPtr provider, int flags, string para);
/// <summary>
/// Second binding of the same export, so the provider can be given as a plain integer instead of a
/// handle.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "CertOpenSystemStore", CharSet = CharSet.Auto)]
internal static extern IntPtr CertOpenSystemStore(int provider, string storeName);
/// <summary>
/// Returns a store handle, or zero on failure; a returned store is closed with CertCloseStore.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "PFXImportCertStore", CharSet = CharSet.Auto)]
internal unsafe static extern IntPtr PFXImportCertStore(CRYPT_BLOB* pfx, string password, uint flags);
/// <summary>
/// The pfx argument points to a CRYPT_BLOB; a first call with its data pointer null reports the
/// size to allocate.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "PFXExportCertStoreEx", CharSet = CharSet.Auto)]
internal unsafe static extern bool PFXExportCertStoreEx(IntPtr store, void* pfx, string password, void* reserved, uint flags);
[DllImport("crypt32.dll", EntryPoint = "CertSaveStore")]
internal unsafe static extern bool CertSaveStore(IntPtr store, int encodingType, int saveAs, int saveTo, void* saveToPara, int flags);
[DllImport("crypt32.dll", EntryPoint = "CertVerifyCertificateChainPolicy")]
internal unsafe static extern bool CertVerifyCertificateChainPolicy(void* policyOid, void* chainContext, void* policyPara, void* policyStatus);
[DllImport("crypt32.dll", EntryPoint = "CertVerifyTimeValidity")]
internal unsafe static extern int CertVerifyTimeValidity(MYFILETIME* time, CERT_INFO* certInfo);
[DllImport("crypt32.dll", EntryPoint = "CertDeleteCertificateFromStore")]
internal static extern bool CertDeleteCertificateFromStore(IntPtr certContext);
/// <summary>
/// Pointer-typed overload of the same export, so a CERT_CONTEXT* can be passed without casting to
/// IntPtr.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "CertDeleteCertificateFromStore")]
internal unsafe static extern bool CertDeleteCertificateFromStore(CERT_CONTEXT* certContext);
/// <summary>
/// The chain pointer comes back through the ref argument; CertFreeCertificateChain takes it as an
/// IntPtr.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "CertGetCertificateChain")]
internal unsafe static extern int CertGetCertificateChain(IntPtr chainEngine, CERT_CONTEXT* certContext, IntPtr time, void* additionalStore, void* chainPara, int flags, IntPtr reserved, ref CERT_CHAIN_CONTEXT* chainContext);
[DllImport("crypt32.dll", EntryPoint = "CertFreeCertificateChain")]
internal static extern void CertFreeCertificateChain(IntPtr chainContext);
[DllImport("crypt32.dll", EntryPoint = "CertEnumSystemStore")]
internal static extern bool CertEnumSystemStore(int flags, IntPtr systemStoreLocationPara, IntPtr arg, StoreEnumCallbackDelegate callback);
[DllImport("crypt32.dll", EntryPoint = "CertGetPublicKeyLength")]
internal static extern int CertGetPublicKeyLength(int encodingType, IntPtr publicKey);
[DllImport("crypt32.dll", EntryPoint = "CertGetIntendedKeyUsage")]
internal unsafe static extern bool CertGetIntendedKeyUsage(int encodingType, CERT_INFO* certInfo, ref int keyUsage, int keyUsageLength);
[DllImport("crypt32.dll", EntryPoint = "CertGetEnhancedKeyUsage")]
internal unsafe static extern bool CertGetEnhancedKeyUsage(CERT_CONTEXT* certContext, int flags, CERT_ENHKEY_USAGE* usage, ref int usageLength);
[DllImport("crypt32.dll", EntryPoint = "CertCreateCertificateContext")]
internal static extern IntPtr CertCreateCertificateContext(int encodingType, byte[] encoded, int encodedLength);
[DllImport("crypt32.dll", EntryPoint = "CertGetCertificateContextProperty")]
internal unsafe static extern bool CertGetCertificateContextProperty(CERT_CONTEXT* certContext, int propId, IntPtr data, ref int dataLength);
/// <summary>
/// Overload of the same export typed for CryptProviderInfo, so a caller can read that property
/// straight into a local record.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "CertGetCertificateContextProperty")]
internal unsafe static extern bool CertGetCertificateContextProperty(CERT_CONTEXT* certContext, int propId, CryptProviderInfo* data, ref int dataLength);
/// <summary>
/// When callerFree comes back true, the provider handle belongs to the caller and must be released.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "CryptAcquireCertificatePrivateKey")]
internal unsafe static extern bool CryptAcquireCertificatePrivateKey(CERT_CONTEXT* certContext, int flags, void* reserved, ref IntPtr provider, ref int keySpec, ref bool callerFree);
[DllImport("crypt32.dll", EntryPoint = "CryptExportPublicKeyInfo")]
internal unsafe static extern bool CryptExportPublicKeyInfo(IntPtr provider, int keySpec, int encodingType, CERT_PUBLIC_KEY_INFO* info, ref int infoLength);
[DllImport("crypt32.dll", EntryPoint = "CryptEncryptMessage")]
internal unsafe static extern bool CryptEncryptMessage(void* encryptPara, int recipientCount, CERT_CONTEXT** recipients, byte* toBeEncrypted, int toBeEncryptedLength, byte* encrypted, int* encryptedLength);
[DllImport("crypt32.dll", EntryPoint = "CryptDecryptMessage")]
internal unsafe static extern bool CryptDecryptMessage(void* decryptPara, byte* encrypted, int encryptedLength, byte* decrypted, int* decryptedLength, int** exchangeCert);
[DllImport("crypt32.dll", EntryPoint = "CryptSignMessage")]
internal unsafe static extern bool CryptSignMessage(void* signPara, bool detachedSignature, int toBeSignedCount, byte** toBeSigned, int* toBeSignedLengths, byte* signedBlob, int* signedBlobLength);
[DllImport("crypt32.dll", EntryPoint = "CryptSignAndEncodeCertificate")]
internal unsafe static extern bool CryptSignAndEncodeCertificate(IntPtr provider, int keySpec, int encodingType, int structType, void* structInfo, CRYPT_ALGORITHM_IDENTIFIER* signatureAlgorithm, IntPtr reserved, byte* encoded, ref int encodedLength);
/// <summary>
/// Same in/out length pattern: a null structInfo with the length returns the size to allocate
/// before decoding.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "CryptDecodeObject")]
internal static extern bool CryptDecodeObject(int encodingType, int structType, byte[] encoded, int encodedLength, int flags, byte[] structInfo, ref int structInfoLength);
/// <summary>
/// The returned pointer refers to CryptoAPI's own table and is not freed by the caller.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "CryptFindOIDInfo")]
internal unsafe static extern CRYPT_OID_INFO* CryptFindOIDInfo(uint keyType, byte[] key, int groupId);
[DllImport("crypt32.dll", EntryPoint = "CertAddEncodedCertificateToStore")]
internal unsafe static extern bool CertAddEncodedCertificateToStore(IntPtr store, int encodingType, byte* encoded, int encodedLength, int disposition, ref CERT_CONTEXT* certContext);
/// <summary>
/// SetLastError lets Marshal.GetLastWin32Error read the failure code afterwards, as for
/// CertCloseStore.
/// </summary>
[DllImport("crypt32.dll", EntryPoint = "CertAddCertificateContextToStore", SetLastError = true)]
internal unsafe static extern bool CertAddCertificateContextToStore(IntPtr store, CERT_CONTEXT* certContext, int disposition, CERT_CONTEXT** storeContext);
[DllImport("crypt32.dll", EntryPoint = "CryptVerifyMessageSignature")]
internal unsafe static extern bool CryptVerifyMessageSignature(ref CRYPT_VERIFY_MESSAGE_PARA verifyPara, uint signerIndex, void* signedBlob, int signedBlobLength, byte* decoded, int* decodedLength, CERT_CONTEXT** signerCert);
[DllImport("crypt32.dll", EntryPoint = "CryptVerifyDetachedMessageSignature")]
internal unsafe static extern bool CryptVerifyDetachedMessageSignature(ref CRYPT_VERIFY_MESSAGE_PARA verifyPara, uint signerIndex, byte* detachedSignature, int detachedSignatureLength, uint toBeSignedCount, byte** toBeSigned, int* toBeSignedLengths, CERT_CONTEXT** signerCert);
[DllImport("crypt32.dll", EntryPoint = "CertSetCertificateContextProperty")]
internal unsafe static extern bool CertSetCertificateContextProperty(CERT_CONTEXT* certContext, int propId, int flags, void* data);
/// <summary>
/// Attaches a key container name, provider type and flags to the certificate context. Property id 2
/// is passed together with a CryptProviderInfo record. Returns the native success flag.
/// </summary>
internal unsafe static bool SetKeyProvInfo(IntPtr certContext, UInt32 providerType, UInt32 flags, char[] containerName) {
CryptProviderInfo info = new CryptProviderInfo();
// The container pointer is valid only inside this fixed block, so the native call stays inside it;
// pwszContainerName is read up to a null character, so containerName needs a trailing '\0'.
fixed (char* container = containerName)
{
info.pwszContainerName = container;
// A null provider name leaves the provider to be chosen from the provider type alone.
info.pwszProvName = null;
info.dwProvType = providerType;
info.dwKeySpec = 0x1;
info.dwFlags = flags;
// The IntPtr is cast to a CERT_CONTEXT* and the address of the local record passed as the property
// data.
return CertSetCertificateContextProperty((CERT_CONTEXT*)(void*)certContext, 2, 0, &info);
}
}
}
/// <summary>
/// Views a WSADATA record through StructBase's buffer; each accessor reads or writes a field at one
/// of the static offsets below.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]internal class WsaData : StructBase {
[SpecialName()]internal Int16 GetVersion() {
return ReadInt16(VersionOffset);
}
[SpecialName()]internal void SetVersion(Int16 value) {
WriteInt16(VersionOffset, value);
}
[SpecialName()]internal Int16 GetHighVersion() {
return ReadInt16(HighVersionOffset);
}
[SpecialName()]internal void SetHighVersion(Int16 value) {
WriteInt16(HighVersionOffset, value);
}
[SpecialName()]internal string GetDescription() {
return ReadCString(DescriptionOffset, StructBase.CSTRING_MAX_LENGTH);
}
[SpecialName()]internal void SetDescription(string value) {
WriteCString(DescriptionOffset, value, StructBase.CSTRING_MAX_LENGTH);
}
[SpecialName()]internal string GetSystemStatus() {
return ReadCString(SystemStatusOffset, StructBase.CSTRING_MAX_LENGTH);
}
[SpecialName()]internal void SetSystemStatus(string value) {
WriteCString(SystemStatusOffset, value, StructBase.CSTRING_MAX_LENGTH);
}
[SpecialName()]internal Int16 GetMaxSockets() {
return ReadInt16(MaxSocketsOffset);
}
[SpecialName()]internal void SetMaxSockets(Int16 value) {
WriteInt16(MaxSocketsOffset, value);
}
[SpecialName()]internal Int16 GetMaxUdpDatagram() {
return ReadInt16(MaxUdpDatagramOffset);
}
[SpecialName()]internal void SetMaxUdpDatagram(Int16 value) {
WriteInt16(MaxUdpDatagramOffset, value);
}
[SpecialName()]internal System.IntPtr GetVendorInfo() {
return ReadIntPtr(VendorInfoOffset);
}
[SpecialName()]internal void SetVendorInfo(System.IntPtr value) {
WriteIntPtr(VendorInfoOffset, value);
}
/// <summary>
/// Static initializers run in text order, so each offset must stay after those it reads; moving
/// MaxSocketsOffset above SystemStatusOffset would make the 32-bit layout read zero.
/// </summary>
private static int VersionOffset = 0;
private static int HighVersionOffset = VersionOffset + 2;
/// <summary>
/// The description holds 257 and the status 129 one-byte characters, each including a terminator;
/// WSADATA has no wide form. 64-bit Windows puts the two counts and the vendor pointer before them.
/// </summary>
private static int DescriptionOffset = PTR_SIZE == 8 ? 16 : HighVersionOffset + 2;
/// <summary>
/// 32-bit: 4 + 257 = 261; 64-bit: 16 + 257 = 273.
/// </summary>
private static int SystemStatusOffset = DescriptionOffset + 257;
/// <summary>
/// On 32-bit the counts follow the status text at 261 + 129 = 390; on 64-bit they follow the
/// versions at 4.
/// </summary>
private static int MaxSocketsOffset = PTR_SIZE == 8 ? HighVersionOffset + 2 : SystemStatusOffset + 129;
private static int MaxUdpDatagramOffset = MaxSocketsOffset + 2;
/// <summary>
/// 32-bit: MaxUdpDatagram sits at 392, and +4 gives 396, the next 4-byte boundary after it; 64-bit:
/// 6 + 2 = 8, already pointer aligned.
/// </summary>
private static int VendorInfoOffset = PTR_SIZE == 8 ? MaxUdpDatagramOffset + 2 : MaxUdpDatagramOffset + 4;
/// <summary>
/// 400 bytes on 32-bit, ending at the 4-aligned vendor pointer; 408 on 64-bit, the status padded to
/// pointer alignment.
/// </summary>
private static int StructSize = PTR_SIZE == 8 ? (SystemStatusOffset + 129 + 7) / 8 * 8 : VendorInfoOffset + PTR_SIZE;
protected override int Size { get { return StructSize; } }
}
/// <summary>
/// Service lookups through Winsock: each call starts Winsock, queries, copies the entry out and
/// cleans up, so no Winsock state is kept between calls.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]internal class ServiceDatabase {
[DllImport("Ws2_32.dll", EntryPoint = "WSAStartup")]
private static extern int WSAStartup(UInt16 version, IntPtr wsaData);
[DllImport("Ws2_32.dll", EntryPoint = "WSACleanup")]
private static extern int WSACleanup();
[DllImport("Ws2_32.dll", EntryPoint = "getservbyname")]
private static extern IntPtr GetServByName(string name, string protocol);
[DllImport("Ws2_32.dll", EntryPoint = "getservbyport")]
private static extern IntPtr GetServByPort(Int16 port, string protocol);
[DllImport("Ws2_32.dll", EntryPoint = "WSAGetLastError")]
private static extern int WSAGetLastError();
/// <summary>
/// When no entry matches, returns a freshly constructed servent with default fields; when Winsock
/// cannot start, throws CSystemException carrying the WSAStartup result.
/// </summary>
internal static nsoftware.Sys.Internal.Public.servent GetServiceByName(string name, string protocol) {
WsaData wsaData = new WsaData();
UInt16 version = 257;
// The explicit conversion supplies the pointer WSAStartup writes its WSADATA into.
int result = WSAStartup(version, (IntPtr)wsaData);
// The throw happens before the try, so WSACleanup runs only after a successful start.
if (result != 0) {
throw new CSystemException(result);
}
nsoftware.Sys.Internal.Public.servent service = new nsoftware.Sys.Internal.Public.servent();
try {
IntPtr entry = GetServByName(name, protocol);
if (entry == IntPtr.Zero) {
return service;
}
// PtrToStructure copies the entry's fields out before WSACleanup runs in the finally block.
service = (nsoftware.Sys.Internal.Public.servent)Marshal.PtrToStructure(entry, typeof(nsoftware.Sys.Internal.Public.servent));
service.port = System.Net.IPAddress.NetworkToHostOrder(service.port);
}
finally {
// Runs on every exit from the try, including the early return when no entry is found.
WSACleanup();
}
return service;
}
internal static nsoftware.Sys.Internal.Public.servent GetServiceByPort(int port, string protocol) {
WsaData wsaData = new WsaData();
UInt16 version = 257;
int result = WSAStartup(version, (IntPtr)wsaData);
if (result != 0) {
throw new CSystemException(result);
}
nsoftware.Sys.Internal.Public.servent service = new nsoftware.Sys.Internal.Public.servent();
try {
// The cast keeps the low 16 bits before the byte swap: on a little-endian host port 80 (0x0050)
// becomes 0x5000, that is 20480; 65535 becomes -1, still the right bit pattern.
IntPtr entry = GetServByPort((Int16)System.Net.IPAddress.HostToNetworkOrder((short)port), protocol);
if (entry == IntPtr.Zero) {
return service;
}
// The port field is converted back to host order here, as in GetServiceByName.
service = (nsoftware.Sys.Internal.Public.servent)Marshal.PtrToStructure(entry, typeof(nsoftware.Sys.Internal.Public.servent));
service.port = System.Net.IPAddress.NetworkToHostOrder(service.port);
}
finally {
WSACleanup();
}
return service;
}
/// <summary>
/// Joins the zero-terminated alias pointer array with single spaces, so entries "a" and "b" give "a
/// b"; a null list, or one whose first slot is zero, gives an empty string.
/// </summary>
internal static string GetAliases(nsoftware.Sys.Internal.Public.servent service) {
if ((System.IntPtr)service.aliases == System.IntPtr.Zero) {
return "";
}
IntPtr alias = ReadPointer((System.IntPtr)service.aliases);
System.String aliases = "";
while (alias != System.IntPtr.Zero) {
aliases += aliases.Length > 0 ? " " : "";
aliases += ReadAnsiString(alias);
// Moves the cursor one pointer width forward to the next slot of the array.
service.aliases = (int)(service.aliases + System.IntPtr.Size);
alias = ReadPointer((System.IntPtr)service.aliases);
}
return aliases;
}
/// <summary>
/// Scans to the first zero byte and decodes the bytes before it as ASCII; ASCIIEncoding turns any
/// byte above 0x7F into '?'.
/// </summary>
protected static string ReadAnsiString(IntPtr text) {
int length = 0;
while (Marshal.ReadByte(text, length) != 0) {
length++;
}
byte[] bytes = new byte[length];
Marshal.Copy(text, bytes, 0, length);
return (new System.Text.ASCIIEncoding()).GetString(bytes, 0, bytes.Length);
}
private static IntPtr ReadPointer(IntPtr address) {
return Marshal.ReadIntPtr(address);
}
}
}
namespace nsoftware.Sys.Internal.Public {
/// <summary>
/// The finalizer calls the virtual Dispose, which does nothing here, so any release work lives in
/// overrides; nothing suppresses finalization, so an override can run from an explicit call and
/// again from the finalizer.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]public class CInteropBase : System.IDisposable {
/// <summary>
/// True on every platform other than Win32NT, non-Windows ones included; computed once when the
/// type initializes.
/// </summary>
protected static bool IsWin9x = !(System.Environment.OSVersion.Platform == System.PlatformID.Win32NT);
~CInteropBase() {
Dispose();
}
public virtual void Dispose() {
}
}
}
