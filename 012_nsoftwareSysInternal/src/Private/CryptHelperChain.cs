using System;

namespace nsoftware.Sys.Internal.Private {

using nsoftware.Sys.Internal.Public;

/// <summary>
/// Chain building and the field readers CertMgrLib walks a chain with. A chain context holds an
/// array of pointers to simple chains and each simple chain an array of pointers to elements; the
/// "chain" and "element" values handed out below are addresses of slots in those arrays, so
/// GetNextChain and GetNextChainElement step to the next slot.
/// </summary>
internal partial class CryptHelper {
  /// <summary>
  /// Builds the chain of a certificate context with the default chain engine, accepting any usage.
  /// The caller frees the result with CertFreeCertificateChain.
  /// </summary>
  internal static unsafe System.IntPtr GetChainContext (System.IntPtr certContext, int flags) {
    CERT_CHAIN_PARA chainPara = new CERT_CHAIN_PARA();
    chainPara.cbSize = sizeof(CERT_CHAIN_PARA);
    CERT_CHAIN_CONTEXT* chainContext = null;
    if (SecurityInterop.CertGetCertificateChain(System.IntPtr.Zero, (CERT_CONTEXT*)(void*)certContext, System.IntPtr.Zero, null, (void*)&chainPara, flags, System.IntPtr.Zero, ref chainContext) == 0 || chainContext == null) {
      throw new NSSystemException("Can't get certificate chain: " + CertificateInterop.NativeHelpers.GetLastErrorMessage());
    }
    return (System.IntPtr)(void*)chainContext;
  }
  internal static unsafe System.IntPtr GetChain (System.IntPtr chainContext) {return ((CERT_CHAIN_CONTEXT*)(void*)chainContext)->rgpChain;}
  internal static unsafe int GetChainCount (System.IntPtr chainContext) {return ((CERT_CHAIN_CONTEXT*)(void*)chainContext)->cChain;}
  internal static unsafe CERT_TRUST_STATUS GetTrustStatus (System.IntPtr chainContext) {return ((CERT_CHAIN_CONTEXT*)(void*)chainContext)->TrustStatus;}
  internal static unsafe System.IntPtr GetChainElement (System.IntPtr chain) {return ((CERT_SIMPLE_CHAIN*)(void*)((PCERT_SIMPLE_CHAIN*)(void*)chain)->a)->rgpElement;}
  internal static unsafe int GetChainElementCount (System.IntPtr chain) {return ((CERT_SIMPLE_CHAIN*)(void*)((PCERT_SIMPLE_CHAIN*)(void*)chain)->a)->cElement;}
  internal static unsafe System.IntPtr GetCertContext (System.IntPtr element) {return ((CERT_CHAIN_ELEMENT*)(void*)((PCERT_CHAIN_ELEMENT*)(void*)element)->a)->pCertContext;}
  internal static unsafe System.IntPtr GetCertInfo (System.IntPtr certContext) {return (System.IntPtr)(void*)((CERT_CONTEXT*)(void*)certContext)->pCertInfo;}
  internal static unsafe CRYPT_ALGORITHM_IDENTIFIER GetSignatureAlgorithm (System.IntPtr certContext) {return ((CERT_CONTEXT*)(void*)certContext)->pCertInfo->SignatureAlgorithm;}
  /// <summary>
  /// The issuer name for a certificate this certificate signs: its own subject name.
  /// </summary>
  internal static unsafe CRYPT_BLOB GetIssuerBlob (System.IntPtr certContext) {return ((CERT_CONTEXT*)(void*)certContext)->pCertInfo->Subject;}
}}
