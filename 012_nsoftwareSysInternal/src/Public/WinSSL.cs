/*
 * Exposes Windows security and certificate constants, thin wrappers over native certificate-store
 * and CryptoAPI calls, and public delegate fields for SSPI message functions and CryptoAPI key
 * functions. The wrappers turn IntPtr handles into CERT_CONTEXT pointers and pass null for
 * arguments that callers never supply. The static constructor picks each delegate's native entry
 * point from System.Environment.OSVersion.Platform. C# runs it before any static member is first
 * used.
 */
using System;
using System.ComponentModel;

using nsoftware.Sys.Internal.Private;

namespace nsoftware.Sys.Internal.Public{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class WinSSL {
		/// <summary>
		/// The ASC_REQ_* values are distinct powers of two that are OR-ed into one request mask;
		/// for example, MUTUAL_AUTH | CONFIDENTIALITY | STREAM = 2 + 16 + 65536 = 65554.
		/// </summary>
		public const
			int ASC_REQ_DELEGATE = 1;

		public const
			int ASC_REQ_MUTUAL_AUTH = 2;

		public const
			int ASC_REQ_REPLAY_DETECT = 4;

		public const
			int ASC_REQ_SEQUENCE_DETECT = 8;

		public const
			int ASC_REQ_CONFIDENTIALITY = 16;

		public const
			int ASC_REQ_USE_SESSION_KEY = 32;

		public const
			int ASC_REQ_ALLOCATE_MEMORY = 256;

		public const
			int ASC_REQ_USE_DCE_STYLE = 512;

		public const
			int ASC_REQ_DATAGRAM = 1024;

		public const
			int ASC_REQ_CONNECTION = 2048;

		public const
			int ASC_REQ_EXTENDED_ERROR = 32768;

		public const
			int ASC_REQ_STREAM = 65536;

		public const
			int ASC_REQ_INTEGRITY = 131072;

		public const
			int AT_KEYEXCHANGE = 1;

		public const
			int AT_SIGNATURE = 2;

		/// <summary>
		/// CERT_COMPARE_SHIFT is the bit position where a compare code sits inside a find type; the
		/// CERT_FIND_* values below are built from it.
		/// </summary>
		public const
			int CERT_COMPARE_SHIFT = 16;

		public const
			int CERT_COMPARE_ANY = 0;

		public const
			int CERT_COMPARE_NAME = 2;

		public const
			int CERT_COMPARE_NAME_STR_A = 7;

		public const
			int CERT_COMPARE_NAME_STR_W = 8;

		public const
			int CERT_FIND_ANY = 0;

		/// <summary>
		/// (CERT_COMPARE_NAME &lt;&lt; 16) | CERT_INFO_SUBJECT_FLAG = 131072 | 7 = 131079.
		/// </summary>
		public const
			int CERT_FIND_SUBJECT_NAME = 131079;

		/// <summary>
		/// (CERT_COMPARE_NAME_STR_A &lt;&lt; 16) | 7 = 458752 | 7 = 458759; the W form below is (8
		/// &lt;&lt; 16) | 7 = 524295.
		/// </summary>
		public const
			int CERT_FIND_SUBJECT_STR_A = 458759;

		public const
			int CERT_FIND_SUBJECT_STR_W = 524295;

		public const
			int CERT_INFO_SUBJECT_FLAG = 7;

		public const
			int CERT_KEY_PROV_INFO_PROP_ID = 2;

		public const
			int CERT_KEY_SPEC_PROP_ID = 6;

		/// <summary>
		/// The CERT_STORE_ADD_* values are single choices, not bit flags, so exactly one is passed
		/// as dwAddDisposition to CertAddCertificateContextToStore.
		/// </summary>
		public const
			int CERT_STORE_ADD_NEW = 1;

		public const
			int CERT_STORE_ADD_USE_EXISTING = 2;

		public const
			int CERT_STORE_ADD_REPLACE_EXISTING = 3;

		public const
			int CERT_STORE_ADD_ALWAYS = 4;

		public const
			int CERT_STORE_ADD_REPLACE_EXISTING_INHERIT_PROPERTIES = 5;

		public const
			int CERT_STORE_ADD_NEWER = 6;

		public const
			int CERT_STORE_ADD_NEWER_INHERIT_PROPERTIES = 7;

		/// <summary>
		/// These numeric provider ids are what the int lpszStoreProvider parameter of CertOpenStore
		/// below receives.
		/// </summary>
		public const
			int CERT_STORE_PROV_MSG = 1;

		public const
			int CERT_STORE_PROV_MEMORY = 2;

		public const
			int CERT_STORE_PROV_FILE = 3;

		public const
			int CERT_STORE_PROV_REG = 4;

		/// <summary>
		/// X.509 stores the version as the version number minus one, so a version 3 certificate
		/// carries the value 2.
		/// </summary>
		public const
			int CERT_V1 = 0;

		public const
			int CERT_V2 = 1;

		public const
			int CERT_V3 = 2;

		public const
			int CRYPT_ACQUIRE_CACHE_FLAG = 1;

		public const
			int CRYPT_ACQUIRE_USE_PROV_INFO_FLAG = 2;

		public const
			int CRYPT_ACQUIRE_COMPARE_KEY_FLAG = 4;

		public const
			int CRYPT_ENCODE_DECODE_NONE = 0;

		/// <summary>
		/// These struct-type ids go into the int lpszStructType parameter of CryptDecodeObject.
		/// </summary>
		public const
			int X509_CERT = 1;

		public const
			int X509_CERT_TO_BE_SIGNED = 2;

		public const
			int X509_CERT_CRL_TO_BE_SIGNED = 3;

		public const
			int X509_CERT_REQUEST_TO_BE_SIGNED = 4;

		public const
			int X509_EXTENSIONS = 5;

		public const
			int X509_NAME_VALUE = 6;

		public const
			int X509_NAME = 7;

		public const
			int X509_PUBLIC_KEY_INFO = 8;

		public const
			int CRYPT_EXPORTABLE = 1;

		public const
			int CRYPT_USER_PROTECTED = 2;

		public const
			int CRYPT_CREATE_SALT = 4;

		public const
			int CRYPT_UPDATE_KEY = 8;

		public const
			int CRYPT_NO_SALT = 16;

		public const
			int CRYPT_PREGEN = 64;

		/// <summary>
		/// CRYPT_RECIPIENT shares the value 16 with CRYPT_NO_SALT, and CRYPT_INITIATOR shares 64
		/// with CRYPT_PREGEN, so a bit's meaning depends on the call that receives the mask.
		/// </summary>
		public const
			int CRYPT_RECIPIENT = 16;

		public const
			int CRYPT_INITIATOR = 64;

		public const
			int CRYPT_ONLINE = 128;

		public const
			int CRYPT_SF = 256;

		public const
			int CRYPT_CREATE_IV = 512;

		public const
			int CRYPT_KEK = 1024;

		public const
			int CRYPT_DATA_KEY = 2048;

		public const
			int CRYPT_VOLATILE = 4096;

		public const
			int CRYPT_SGCKEY = 8192;

		/// <summary>
		/// 4026531840 exceeds int.MaxValue (2147483647), which is why this group is uint; these
		/// constants match the uint dwFlags of CryptAcquireContextDelegate.
		/// </summary>
		public const
			uint CRYPT_VERIFYCONTEXT = 4026531840;

		public const
			uint CRYPT_NEWKEYSET = 8;

		public const
			uint CRYPT_DELETEKEYSET = 16;

		public const
			uint CRYPT_MACHINE_KEYSET = 32;

		public const
			uint CRYPT_SILENT = 64;

		/// <summary>
		/// The initiate-side values do not all match the accept side: the stream bit is 32768 here
		/// but 65536 in ASC_REQ_STREAM, where 32768 means EXTENDED_ERROR, so each mask must use the
		/// set for its own side of the handshake.
		/// </summary>
		public const
			int ISC_REQ_REPLAY_DETECT = 4;

		public const
			int ISC_REQ_SEQUENCE_DETECT = 8;

		public const
			int ISC_REQ_CONFIDENTIALITY = 16;

		public const
			int ISC_REQ_ALLOCATE_MEMORY = 256;

		public const
			int ISC_RET_EXTENDED_ERROR = 16384;

		public const
			int ISC_REQ_STREAM = 32768;


		// Values used by ApplyControlToken
		public const
			int SCHANNEL_RENEGOTIATE = 0;
		public const
			int SCHANNEL_SHUTDOWN = 1;
		public const
			int SCHANNEL_ALERT = 2;

		public const
			int X509_ASN_ENCODING = 1;

		public const
			int PKCS_7_ASN_ENCODING = 65536;

		/// <summary>
		/// 1 | 65536 = 65537, so a single dwEncodingType accepts both X.509 and PKCS #7 ASN
		/// encodings.
		/// </summary>
		public const
			int MY_ENCODING = (X509_ASN_ENCODING | PKCS_7_ASN_ENCODING);


		/// <summary>
		/// These delegate types fix the signatures held by the static entry-point fields below, so
		/// one call site works whichever platform binding was chosen.
		/// </summary>
		public delegate
		int DeleteSecurityContextDelegate(SecHandle handle);

		/// <summary>
		/// The void* message argument must point to memory that stays fixed for the whole call,
		/// such as a pinned or unmanaged buffer.
		/// </summary>
		[CLSCompliantAttribute(false)]
		public unsafe delegate
		int DecryptMessageDelegate (SecHandle phContext, void *pMessage, uint MessageSeqNo, int *pfQOP);


		[CLSCompliantAttribute(false)]
		public unsafe delegate
		int EncryptMessageDelegate(SecHandle phContext, uint pfQOP, void *pMessage, uint MessageSeqNo);

		public delegate
		int ApplyControlTokenDelegate(SecHandle PCtxtHandle, ref SecBufferDesc PSecBufferDesc);

		public delegate
		bool CryptAcquireContextDelegate(ref IntPtr phProv, String pszContainer, String pszProvider, uint dwProvType, uint dwFlags);

		public delegate
		bool CryptReleaseContextDelegate(IntPtr phProv, uint dwFlags);

		public delegate
		bool CryptGenKeyDelegate(IntPtr hProv, int Algid, uint dwFlags, ref IntPtr phKey);

		public delegate
		bool CryptDestroyKeyDelegate(IntPtr phKey);

		public delegate
		bool CryptGetProvParamDelegate(IntPtr hProv, uint dwParam, byte[] pbData, ref int dwDataLen, uint dwFlags);

		public delegate
		bool CryptGetKeyParamDelegate(IntPtr hProv, uint dwParam, byte[] pbData, ref int dwDataLen, uint dwFlags);

		public delegate
		bool CryptGetUserKeyDelegate(IntPtr hProv, int dwKeySpec, ref IntPtr phUserKey);

		public delegate
		bool CryptExportKeyDelegate(IntPtr hKey, IntPtr hExpKey, int dwBlobType, int dwFlags, byte[] pbData, ref int pdwDataLen);

		public delegate
		bool CryptImportKeyDelegate(IntPtr hProv, byte[] pbData, int dwDataLen, IntPtr hPubKey, uint dwFlags, ref IntPtr phKey);


		/// <summary>
		/// This is the callback shape CertEnumSystemStore calls once per store; returning false
		/// stops the enumeration.
		/// </summary>
		public delegate
		bool StoreEnumCallbackDelegate(IntPtr pvSystemStore, uint dwFlags, IntPtr pStoreInfo, IntPtr pvReserved, IntPtr pArg);


		public static
		bool CertCloseStore(IntPtr hCertStore, int dwFlags) {
			return NativeMethods.CertCloseStore(hCertStore, dwFlags);
		}

		public static
		IntPtr CertCreateCertificateContext (int dwCertEncodingType, Byte[] pbCertEncoded, int cbCertEncoded) {
			return NativeMethods.CertCreateCertificateContext(dwCertEncodingType, pbCertEncoded, cbCertEncoded);
		}

		public static
		bool CryptDecodeObject(int dwCertEncodingType, int lpszStructType, Byte[] pbEncoded, int cbEncoded, int dwFlags, Byte[] pvStructInfo, ref int pcbStructInfo) {
			return NativeMethods.CryptDecodeObject(dwCertEncodingType, lpszStructType, pbEncoded, cbEncoded, dwFlags, pvStructInfo, ref pcbStructInfo);
		}

		[CLSCompliantAttribute(false)]
		public static
		unsafe bool CertAddCertificateContextToStore(IntPtr hCertStore, IntPtr pCertContext, int dwAddDisposition) {
			// Null is passed for the output store context, so no context for the added copy is
			// returned; the caller still owns and must free pCertContext.
			return NativeMethods.CertAddCertificateContextToStore(hCertStore, (CERT_CONTEXT*)pCertContext.ToPointer(), dwAddDisposition, null);
		}

		public static
		bool CertDeleteCertificateFromStore(IntPtr CertContext) {
			return NativeMethods.CertDeleteCertificateFromStore(CertContext);
		}

		public static
		unsafe IntPtr CertDuplicateCertificateContext(IntPtr certContext) {
			// Each duplicate is a separate reference that needs its own
			// CertFreeCertificateContext.
			return new IntPtr(NativeMethods.CertDuplicateCertificateContext((CERT_CONTEXT*)certContext.ToPointer()));
		}

		public static
		bool CertEnumSystemStore(int dwFlags, IntPtr pvSystemStoreLocationPara, IntPtr pvArg, StoreEnumCallbackDelegate pfnEnum) {
			return NativeMethods.CertEnumSystemStore(dwFlags, pvSystemStoreLocationPara, pvArg, pfnEnum);
		}

		public static
		unsafe IntPtr CertFindCertificateInStore(IntPtr hCertStore, int dwCertEncodingType, int dwFindFlags, int dwFindType, IntPtr pvFindPara, IntPtr pPrevCertContext) {
			// An IntPtr.Zero previous context becomes a null pointer and starts the search at the
			// first certificate; passing the last result continues the search, and a zero result
			// means no further match.
			return new IntPtr(NativeMethods.CertFindCertificateInStore(hCertStore, dwCertEncodingType, dwFindFlags, dwFindType, pvFindPara, (CERT_CONTEXT*)pPrevCertContext.ToPointer()));
		}

		public static
		void CertFreeCertificateChain(IntPtr pChainContext) {
			NativeMethods.CertFreeCertificateChain(pChainContext);
		}

		public static
		unsafe int CertFreeCertificateContext(IntPtr certContext) {
			return NativeMethods.CertFreeCertificateContext((CERT_CONTEXT*)certContext.ToPointer());
		}

		[CLSCompliantAttribute(false)]
		public static
		unsafe bool CertGetCertificateContextProperty(IntPtr pCertContext, int dwPropId, IntPtr pvData, ref int pcbData) {
			// pcbData carries the buffer size in and the needed or written size out, so a first
			// call with IntPtr.Zero for pvData can learn the size to allocate.
			return NativeMethods.CertGetCertificateContextProperty((CERT_CONTEXT*)pCertContext.ToPointer(), dwPropId, pvData, ref pcbData);
		}

		public static
		IntPtr CertOpenStore(int lpszStoreProvider, int dwEncodingType, IntPtr hCryptProv, int dwFlags, String pvPara) {
			return NativeMethods.CertOpenStore(lpszStoreProvider, dwEncodingType, hCryptProv, dwFlags, pvPara);
		}

		public static
		bool CertSetCertificateContextProperty(IntPtr storeCertificate, uint provType, uint keyFlags, char[] wszContainer) {
			return NativeMethods.CertSetCertificateContextProperty(storeCertificate, provType, keyFlags, wszContainer);
		}

		[CLSCompliantAttribute(false)]
		public static
		unsafe bool CryptAcquireCertificatePrivateKey(IntPtr pCert, int dwFlags, ref IntPtr hCryptProv, ref int pdwKeySpec, ref bool pfCallerFreeProv) {
			// Null fills the reserved argument; pfCallerFreeProv reports whether the caller must
			// release the provider handle returned in hCryptProv.
			return NativeMethods.CryptAcquireCertificatePrivateKey((CERT_CONTEXT*)pCert.ToPointer(), dwFlags, null, ref hCryptProv, ref pdwKeySpec, ref pfCallerFreeProv);
		}

		public static
		string CryptFindOIDInfoReturnString(uint dwKeyType, Byte[] pvKey, int dwGroupId) {
			return NativeMethods.CryptFindOIDInfoReturnString(dwKeyType, pvKey, dwGroupId);
		}

		[CLSCompliantAttribute(false)]
		public static
		unsafe bool PFXExportCertStore(IntPtr hCertStore, ref CRYPT_BLOB blob, String password, uint flags) {
			// fixed pins the caller's blob, so sizes and pointers the native call writes through
			// pBlob land in the caller's variable; null fills the reserved argument.
			fixed (CRYPT_BLOB* pBlob = &blob)
				return NativeMethods.PFXExportCertStoreEx(hCertStore, pBlob, password, null, flags);
		}

		/// <summary>
		/// These fields start as null, but the static constructor assigns them before any static
		/// member of WinSSL is first used.
		/// </summary>
		[CLSCompliantAttribute(false)]
		public static DeleteSecurityContextDelegate DeleteSecurityContext = null;
		[CLSCompliantAttribute(false)]
		public static DecryptMessageDelegate DecryptMessage = null;
		[CLSCompliantAttribute(false)]
		public static EncryptMessageDelegate EncryptMessage = null;
		public static ApplyControlTokenDelegate ApplyControlToken = null;

		public static CryptAcquireContextDelegate CryptAcquireContext = null;
		public static CryptReleaseContextDelegate CryptReleaseContext = null;
		public static CryptGenKeyDelegate CryptGenKey = null;
		public static CryptDestroyKeyDelegate CryptDestroyKey = null;
		public static CryptGetProvParamDelegate CryptGetProvParam = null;
		public static CryptGetKeyParamDelegate CryptGetKeyParam = null;
		public static CryptGetUserKeyDelegate CryptGetUserKey = null;
		public static CryptExportKeyDelegate CryptExportKey = null;
		public static CryptImportKeyDelegate CryptImportKey = null;

		/// <summary>
		/// The first switch binds the SSPI message functions for three platform cases; the second
		/// binds the CryptoAPI key functions for two.
		/// </summary>
		static unsafe WinSSL() {
			switch (System.Environment.OSVersion.Platform) {
				case PlatformID.WinCE:
					DeleteSecurityContext = new DeleteSecurityContextDelegate(NativeMethods.DeleteSecurityContextCe);
					DecryptMessage = new DecryptMessageDelegate(NativeMethods.DecryptMessageCe);
					EncryptMessage = new EncryptMessageDelegate(NativeMethods.EncryptMessageCe);
					ApplyControlToken = new ApplyControlTokenDelegate(NativeMethods.ApplyControlTokenCe);
					break;
				// Win32Windows gets the Win9x SSPI entries here, but the second switch gives it
				// the NT CryptoAPI entries through its default branch.
				case PlatformID.Win32Windows:
					DeleteSecurityContext = new DeleteSecurityContextDelegate(NativeMethods.DeleteSecurityContextWin9x);
					DecryptMessage = new DecryptMessageDelegate(NativeMethods.DecryptMessageWin9x);
					EncryptMessage = new EncryptMessageDelegate(NativeMethods.EncryptMessageWin9x);
					ApplyControlToken = new ApplyControlTokenDelegate(NativeMethods.ApplyControlTokenWin9x);
					break;
				// Any other platform value, Win32NT included, uses the NT entry points.
				default:
					DeleteSecurityContext = new DeleteSecurityContextDelegate(NativeMethods.DeleteSecurityContextNT);
					DecryptMessage = new DecryptMessageDelegate(NativeMethods.DecryptMessageNT);
					EncryptMessage = new EncryptMessageDelegate(NativeMethods.EncryptMessageNT);
					ApplyControlToken = new ApplyControlTokenDelegate(NativeMethods.ApplyControlTokenNT);
					break;
			}
			// Only WinCE gets its own CryptoAPI entry points; every other platform uses the NT
			// ones.
			switch (System.Environment.OSVersion.Platform) {
				case PlatformID.WinCE:
					CryptAcquireContext = new CryptAcquireContextDelegate(NativeMethods.CryptAcquireContextCe);
					CryptReleaseContext = new CryptReleaseContextDelegate(NativeMethods.CryptReleaseContextCe);
					CryptGenKey = new CryptGenKeyDelegate(NativeMethods.CryptGenKeyCe);
					CryptDestroyKey = new CryptDestroyKeyDelegate(NativeMethods.CryptDestroyKeyCe);
					CryptGetProvParam = new CryptGetProvParamDelegate(NativeMethods.CryptGetProvParamCe);
					CryptGetKeyParam = new CryptGetKeyParamDelegate(NativeMethods.CryptGetKeyParamCe);
					CryptGetUserKey = new CryptGetUserKeyDelegate(NativeMethods.CryptGetUserKeyCe);
					CryptExportKey = new CryptExportKeyDelegate(NativeMethods.CryptExportKeyCe);
					CryptImportKey = new CryptImportKeyDelegate(NativeMethods.CryptImportKeyCe);
					break;
				default:
					CryptAcquireContext = new CryptAcquireContextDelegate(NativeMethods.CryptAcquireContextNT);
					CryptReleaseContext = new CryptReleaseContextDelegate(NativeMethods.CryptReleaseContextNT);
					CryptGenKey = new CryptGenKeyDelegate(NativeMethods.CryptGenKeyNT);
					CryptDestroyKey = new CryptDestroyKeyDelegate(NativeMethods.CryptDestroyKeyNT);
					CryptGetProvParam = new CryptGetProvParamDelegate(NativeMethods.CryptGetProvParamNT);
					CryptGetKeyParam = new CryptGetKeyParamDelegate(NativeMethods.CryptGetKeyParamNT);
					CryptGetUserKey = new CryptGetUserKeyDelegate(NativeMethods.CryptGetUserKeyNT);
					CryptExportKey = new CryptExportKeyDelegate(NativeMethods.CryptExportKeyNT);
					CryptImportKey = new CryptImportKeyDelegate(NativeMethods.CryptImportKeyNT);
					break;
			}
		}
	}
}
