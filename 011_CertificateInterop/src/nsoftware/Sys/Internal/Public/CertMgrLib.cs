/*
 * Static facade over CryptHelper used to build and sign certificates and requests and to walk
 * certificate chains. Building runs through a CERT_INFO passed by ref: its signature algorithm is
 * set, public key info is exported into a CERT_PUBLIC_KEY_INFO, and the signing call writes the
 * encoded result into a caller buffer while updating the length through ref. Chain walking starts
 * from a chain context, then moves from a simple chain to its elements and from each element to
 * its certificate context. No method holds state between calls.
 */
using System;
using System.ComponentModel;
using nsoftware.Sys.Internal.Public;
using CertificateInterop;
using nsoftware.Sys.Internal.Private;

namespace nsoftware.Sys.Internal.Public
{
	/// <summary>
	/// Static wrappers for certificate creation, signing, PFX export and chain walking, all
	/// forwarding to CryptHelper.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CertMgrLib
	{
		/// <summary>
		/// Writes the algorithm OID bytes into certInfo by ref, so the caller's CERT_INFO is
		/// changed in place.
		/// </summary>
		public static void SetCertInfoSignatureAlg(byte[] szOID, ref CERT_INFO certInfo)
		{
			CryptHelper.SetSignatureAlgorithm(szOID,  ref certInfo);
		}
		
		/// <summary>
		/// cbPKInfo is passed as given; the exported key info reaches the caller through
		/// certPubKeyInfo.
		/// </summary>
		public static void CryptExportPublicKeyInfo(int cbPKInfo, IntPtr hCryptProv, int dwKeyType, ref CERT_PUBLIC_KEY_INFO certPubKeyInfo)
		{
			CryptHelper.ExportPublicKeyInfo(cbPKInfo, hCryptProv,  dwKeyType, ref certPubKeyInfo);
		} 
		
		public static void CertSetCertificateContextProperty(String container, String CSP, uint flags, int keyType, IntPtr pcc)
		{
			CryptHelper.SetKeyProvInfo(container, CSP, flags, keyType, pcc);
		}
		public static void CertSetCertificateContextProperty(String container, String CSP, uint flags, int keyType, uint provType, IntPtr pcc)
		{
			CryptHelper.SetKeyProvInfo(container, CSP, flags, keyType, provType, pcc);
		}
		/// <summary>
		/// certBuf receives the encoded certificate and dwCertLen is updated through ref with the
		/// length the helper reports.
		/// </summary>
		public static void CryptSignAndEncodeCertificate(IntPtr provider, int keyType, CERT_INFO certInfo, CRYPT_ALGORITHM_IDENTIFIER sigAlg, byte[] certBuf, ref int dwCertLen)
		{
			CryptHelper.SignAndEncodeCertificate(provider, keyType, certInfo, sigAlg, certBuf, ref dwCertLen);
		}
		public static CRYPT_ALGORITHM_IDENTIFIER GetSignatureAlgorithm(IntPtr pcc)
		{
			return CryptHelper.GetSignatureAlgorithm(pcc);
		}
		public static CRYPT_BLOB GetIssuerBlob(IntPtr pcc)
		{
			return CryptHelper.GetIssuerBlob(pcc);
		}

		/// <summary>
		/// Same name as the certificate overload but signs a CERT_REQUEST_INFO; the OID bytes are
		/// given directly instead of a CRYPT_ALGORITHM_IDENTIFIER, and cbCSR carries the length.
		/// </summary>
		public static void CryptSignAndEncodeCertificate(IntPtr provider, int keyType, byte[] szOID, CERT_REQUEST_INFO CertReqInfo, byte[] certBuf, ref int cbCSR)
		{
			CryptHelper.SignAndEncodeRequest(provider, keyType, szOID, CertReqInfo, certBuf, ref cbCSR);
		}
		
		/// <summary>
		/// Forwards to CryptHelper.ExportPublicKeyInfoEx with the store, blob, password and flags,
		/// returning the resulting bytes.
		/// </summary>
		public static byte[] GetPFXExportCertStore(int pubKeyLen, IntPtr hCertStore, CRYPT_BLOB blob, string password, uint flags)
		{
			return CryptHelper.ExportPublicKeyInfoEx(pubKeyLen, hCertStore, blob, password, flags);
		}

		public static CERT_REQUEST_INFO SetCSR(byte[] toBeSigned)
		{
			return CryptHelper.ReadRequestInfo(toBeSigned);
		}

		/// <summary>
		/// Passes 0 as flags; use the two-argument overload to supply other chain-building flags.
		/// </summary>
		public static IntPtr GetChainContext(IntPtr pcc)
		{
			return CryptHelper.GetChainContext(pcc, 0);
		}

		public static IntPtr GetChainContext(IntPtr pcc, int flags)
		{
			return CryptHelper.GetChainContext(pcc, flags);
		}
		
		/// <summary>
		/// Returns the first simple chain of a chain context; GetChainCount gives how many exist
		/// and GetNextChain steps from one to the next.
		/// </summary>
		public static IntPtr GetChain(IntPtr pChainContext)
		{
			return CryptHelper.GetChain(pChainContext);
		}

		public static int GetChainCount(IntPtr pChainContext)
		{
			return CryptHelper.GetChainCount(pChainContext);
		}
	
		public static IntPtr GetNextChain(IntPtr chain)
		{
			return CryptHelper.GetNextChain(chain);
		}

		/// <summary>
		/// Element access mirrors chain access: first element, element count, then
		/// GetNextChainElem, with GetCertContext giving each element's certificate.
		/// </summary>
		public static IntPtr GetChainElem(IntPtr pChain)
		{
			return CryptHelper.GetChainElement(pChain);
		}
    
		public static int GetChainElemCount(IntPtr pChain)
		{
			return CryptHelper.GetChainElementCount(pChain);
		}

		public static IntPtr GetCertContext(IntPtr pElem)
		{
			return CryptHelper.GetCertContext(pElem);
		}
    
		public static IntPtr GetNextChainElem(IntPtr elem)
		{
			return CryptHelper.GetNextChainElement(elem);
		}

		/// <summary>
		/// Reads the trust status of the whole chain context, not of one chain or element.
		/// </summary>
		public static CERT_TRUST_STATUS GetTrustStatus(IntPtr pChainContext)
		{
			return CryptHelper.GetTrustStatus(pChainContext);
		}

		public static IntPtr GetCertInfo(IntPtr cert)
		{
			return CryptHelper.GetCertInfo(cert);
		}
	}
}
