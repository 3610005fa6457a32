/*
 * Wraps Windows CryptoAPI calls that build and sign certificates and certificate requests, attach
 * key-provider details to a certificate context, and export a store as PFX. Most methods pin
 * managed arrays or strings with fixed so the native call reads or writes them in place. The
 * pinning ends when the call returns. A native call that reports failure becomes an
 * NSSystemException with a fixed message. A length passed by ref goes in as the buffer size and
 * comes back from the native call as the number of bytes written.
 */
using System;

namespace nsoftware.Sys.Internal.Private {

using nsoftware.Sys.Internal.Public;


/// <summary>
/// Copies the OID bytes to unmanaged memory, so certInfo.SignatureAlgorithm.pszObjId stays valid
/// until signing; the caller frees it with FreeHGlobal.
/// </summary>
internal partial class CryptHelper {
  /// <summary>
  /// The unmanaged block is exactly objectId.Length bytes, copied as given.
  /// </summary>
  internal static unsafe void SetSignatureAlgorithm (byte[] objectId, ref CERT_INFO certInfo) {System.IntPtr objectIdPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(objectId.Length); System.Runtime.InteropServices.Marshal.Copy(objectId, 0, objectIdPtr, objectId.Length); certInfo.SignatureAlgorithm.pszObjId = (byte*)objectIdPtr;}
  internal static unsafe void ExportPublicKeyInfo (int bufferLength, System.IntPtr cryptProv, int keySpec, ref CERT_PUBLIC_KEY_INFO publicKeyInfo) {
    // A char array of bufferLength elements holds 2 × bufferLength bytes, but the native call is
    // told that bufferLength bytes are available.
    char[] buffer = new char[bufferLength];
    // The start of the pinned buffer is read as a CERT_PUBLIC_KEY_INFO and copied into
    // publicKeyInfo once the export succeeds.
    fixed (char *bufferPtr = buffer) {CERT_PUBLIC_KEY_INFO *info = (CERT_PUBLIC_KEY_INFO*)bufferPtr; if (!SecurityInterop.CryptExportPublicKeyInfo(cryptProv, keySpec, 65537, info, ref bufferLength)) {int error = CertificateInterop.NativeHelpers.GetLastErrorCode(); throw new NSSystemException("Can't export public key.");}; publicKeyInfo = *info;}
  }
  /// <summary>
  /// Works out the provider type from the provider name. GetProvType receives provider by ref, so
  /// the name passed on may differ from the one given.
  /// </summary>
  internal static void SetKeyProvInfo (string container, string provider, uint flags, int keySpec, System.IntPtr certContext) {SetKeyProvInfo(container, provider, flags, keySpec, SMIMECryptProv.GetProvType(ref provider), certContext);}
  internal static unsafe void SetKeyProvInfo (string container, string provider, uint flags, int keySpec, uint provType, System.IntPtr certContext) {
    // result is true when no provider name is given or the name has no colon after its first
    // character. For "a:b", IndexOf returns 1, so result is false and the type is worked out
    // again, replacing the provType argument.
    CryptProviderInfo provInfo; bool result = string.IsNullOrEmpty(provider) || !(provider.IndexOf(':') > 0);
    if (!result) {provType = SMIMECryptProv.GetProvType(ref provider);}
    provInfo = new CryptProviderInfo();
    // Appending "\0" gives NUL-terminated wide strings. The pointers stored in provInfo are valid
    // only inside the nested fixed blocks, which is why the native call sits in the innermost one.
    fixed (char* containerPtr = (container + "\0").ToCharArray()) {provInfo.pwszContainerName = containerPtr;
      fixed (char *providerPtr = (provider + "\0").ToCharArray()) {provInfo.pwszProvName = providerPtr; provInfo.dwProvType = provType; provInfo.dwKeySpec = (uint)keySpec; provInfo.dwFlags = flags; result = SecurityInterop.CertSetCertificateContextProperty((CERT_CONTEXT*)(void*)certContext, 2, 0, (void*)&provInfo); if (!result) {throw new NSSystemException("Can't set key provider info.");};}} }
  /// <summary>
  /// certInfo and algorithm are by-value locals, so their addresses stay valid for the call.
  /// encodedLength goes in as the capacity of encoded and comes back as the bytes written.
  /// </summary>
  internal static unsafe void SignAndEncodeCertificate (System.IntPtr cryptProv, int keySpec, CERT_INFO certInfo, CRYPT_ALGORITHM_IDENTIFIER algorithm, byte[] encoded, ref int encodedLength) {fixed (byte *encodedPtr = encoded) {if (!SecurityInterop.CryptSignAndEncodeCertificate(cryptProv, keySpec, 1, 2, (void*)&certInfo, &algorithm, System.IntPtr.Zero, encodedPtr, ref encodedLength)) {throw new NSSystemException("The certificate could not be encoded.");}}}
  /// <summary>
  /// The OID and output arrays stay pinned together through the native signing call.
  /// </summary>
  internal static unsafe void SignAndEncodeRequest (System.IntPtr cryptProv, int keySpec, byte[] objectId, CERT_REQUEST_INFO requestInfo, byte[] encoded, ref int encodedLength) {
    // The algorithm identifier carries an empty parameters blob; only the OID is filled in below.
    CRYPT_BLOB parameters; parameters = new CRYPT_BLOB();
    CRYPT_ALGORITHM_IDENTIFIER algorithm; algorithm = new CRYPT_ALGORITHM_IDENTIFIER();
    algorithm.Parameters = parameters;
    fixed (byte* objectIdPtr = objectId, encodedPtr = encoded) {algorithm.pszObjId = objectIdPtr; if (!SecurityInterop.CryptSignAndEncodeCertificate(cryptProv, keySpec, 65537, 4, (void*)&requestInfo, &algorithm, System.IntPtr.Zero, encodedPtr, ref encodedLength)) {throw new NSSystemException("Cannot create certificate signing request.");}}
  }
  /// <summary>
  /// cbData starts at the buffer size. After a successful export it holds the bytes written, and
  /// the result is trimmed to that length: a 4096-byte buffer with 1500 bytes written returns a
  /// 1500-byte array.
  /// </summary>
  internal static unsafe byte[] ExportPublicKeyInfoEx (int bufferLength, System.IntPtr cryptProv, CRYPT_BLOB blob, string algorithmId, uint flags) {byte[] buffer; buffer = new byte[bufferLength]; blob.cbData = (int)buffer.Length;
    fixed (byte *bufferPtr = buffer) {blob.pbData = (IntPtr)(void*)bufferPtr; if (!SecurityInterop.PFXExportCertStoreEx(cryptProv, (void*)&blob, algorithmId, null, flags)) {throw new NSSystemException("Can't export certificate.");}}
    byte[] result; result = new byte[(int)blob.cbData];
    Array.Copy(buffer, 0, result, 0, (int)blob.cbData); return result;
  }
  /// <summary>
  /// Copies a CERT_REQUEST_INFO by value from the start of data. data must be at least as long as
  /// the struct, and any pointers inside it keep whatever values those bytes hold.
  /// </summary>
  internal static unsafe nsoftware.Sys.Internal.Public.CERT_REQUEST_INFO ReadRequestInfo (byte[] data) {nsoftware.Sys.Internal.Public.CERT_REQUEST_INFO requestInfo; fixed (byte *dataPtr = data) {requestInfo = *(nsoftware.Sys.Internal.Public.CERT_REQUEST_INFO *)dataPtr;}return requestInfo;}
  /// <summary>
  /// Returns the address of the next slot of CERT_CHAIN_CONTEXT.rgpChain, one pointer past chain.
  /// </summary>
  internal static unsafe System.IntPtr GetNextChain (System.IntPtr chain) {PCERT_SIMPLE_CHAIN* slot; slot = (PCERT_SIMPLE_CHAIN*)(void*)chain; slot+=1; return (System.IntPtr)(void*)slot;}
  /// <summary>
  /// Returns the address of the next slot of CERT_SIMPLE_CHAIN.rgpElement, one pointer past element.
  /// </summary>
  internal static unsafe System.IntPtr GetNextChainElement (System.IntPtr element) {PCERT_CHAIN_ELEMENT* slot; slot = (PCERT_CHAIN_ELEMENT*)(void*)element; slot+=1; return (System.IntPtr)(void*)slot;}
}}
