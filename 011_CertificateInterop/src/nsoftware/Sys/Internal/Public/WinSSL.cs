/*
 * Binds the certificate-store, key and security-context functions the library calls to
 * platform-specific native entry points, and exposes the CryptoAPI and SSPI flag values used when
 * calling them. A static constructor reads Environment.OSVersion.Platform and points each public
 * delegate field at the matching SecurityInterop method, so callers invoke WinSSL.EncryptMessage
 * and the like without knowing the platform. Store and certificate functions that need no
 * per-platform choice are plain static wrappers that turn IntPtr handles into the typed pointers
 * SecurityInterop expects. The constants are compile-time values, so reading them does not trigger
 * that selection.
 */
using System;
using System.ComponentModel;
using nsoftware.Sys.Internal.Public;
using CertificateInterop;
using nsoftware.Sys.Internal.Private;

namespace nsoftware.Sys.Internal.Public
{
	/// <summary>
	/// Apart from the nested delegate types, every member is static: a constant, a delegate field
	/// set by the static constructor, or a forwarding method.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class WinSSL
	{
		// The OS is used to determine what set of Win32 API to go against.
		
		#region DllImports
		
		// SecurityContext constants

		public const int ASC_REQ_DELEGATE           = 0x00000001;
		/// <summary>
		/// AcceptSecurityContext request bits, each a single bit so they combine with OR; for
		/// example MUTUAL_AUTH | CONFIDENTIALITY | STREAM gives 0x00010012.
		/// </summary>
		public const int ASC_REQ_MUTUAL_AUTH        = 0x00000002;
		public const int ASC_REQ_REPLAY_DETECT      = 0x00000004;
		public const int ASC_REQ_SEQUENCE_DETECT    = 0x00000008;
		public const int ASC_REQ_CONFIDENTIALITY    = 0x00000010;
		public const int ASC_REQ_USE_SESSION_KEY    = 0x00000020;
		public const int ASC_REQ_ALLOCATE_MEMORY    = 0x00000100;
		public const int ASC_REQ_USE_DCE_STYLE      = 0x00000200;
		public const int ASC_REQ_DATAGRAM           = 0x00000400;
		public const int ASC_REQ_CONNECTION         = 0x00000800;
		public const int ASC_REQ_EXTENDED_ERROR     = 0x00008000;
		public const int ASC_REQ_STREAM             = 0x00010000;
		public const int ASC_REQ_INTEGRITY          = 0x00020000;

		/// <summary>
		/// Key specs within a CryptoAPI container: 1 selects the exchange key pair and 2 the
		/// signature key pair, as CryptGetUserKey's dwKeySpec expects.
		/// </summary>
		public const int AT_KEYEXCHANGE = 1;
		public const int AT_SIGNATURE   = 2;

		/// <summary>
		/// Find types are built as compare code &lt;&lt; 16 | field selector, so the compare code
		/// sits in the high word and the selector in the low word.
		/// </summary>
		public const int CERT_COMPARE_SHIFT     = 16;
		public const int CERT_COMPARE_ANY               = 0;
		public const int CERT_COMPARE_NAME              = 2;
		public const int CERT_COMPARE_NAME_STR_A        = 7;
		public const int CERT_COMPARE_NAME_STR_W        = 8;

		/// <summary>
		/// Evaluates to 0, since a compare code of 0 shifted is still 0.
		/// </summary>
		public const int CERT_FIND_ANY          = (CERT_COMPARE_ANY << CERT_COMPARE_SHIFT);
		/// <summary>
		/// Evaluates to 2 &lt;&lt; 16 | 7 = 0x00020007; its low word comes from X509_NAME, whose
		/// value 7 equals CERT_INFO_SUBJECT_FLAG.
		/// </summary>
		public const int CERT_FIND_SUBJECT_NAME = (CERT_COMPARE_NAME << CERT_COMPARE_SHIFT | X509_NAME);
		/// <summary>
		/// Evaluates to 7 &lt;&lt; 16 | 7 = 0x00070007 and takes an ANSI string, while the _W form
		/// below is 8 &lt;&lt; 16 | 7 = 0x00080007 and takes a UTF-16 string; C# resolves
		/// CERT_INFO_SUBJECT_FLAG even though it is declared later.
		/// </summary>
		public const int CERT_FIND_SUBJECT_STR_A = (CERT_COMPARE_NAME_STR_A << CERT_COMPARE_SHIFT | CERT_INFO_SUBJECT_FLAG);
		public const int CERT_FIND_SUBJECT_STR_W = (CERT_COMPARE_NAME_STR_W << CERT_COMPARE_SHIFT | CERT_INFO_SUBJECT_FLAG);

		public const int CERT_INFO_SUBJECT_FLAG                 = 7;

		/// <summary>
		/// Property ids for reading or setting certificate context properties: 2 key provider info,
		/// 6 key spec, 11 friendly name.
		/// </summary>
		public const int CERT_KEY_PROV_INFO_PROP_ID                    = 2;
		public const int CERT_KEY_SPEC_PROP_ID                          = 6;
		public const int CERT_FRIENDLY_NAME_PROP_ID                     = 11;

		/// <summary>
		/// Dispositions for CertAddCertificateContextToStore, numbered 1 to 7; they are enumerated
		/// values, not bits, so exactly one is passed and they must not be ORed.
		/// </summary>
		public const int CERT_STORE_ADD_NEW                                             = 1;
		public const int CERT_STORE_ADD_USE_EXISTING                    = 2;
		public const int CERT_STORE_ADD_REPLACE_EXISTING                = 3;
		public const int CERT_STORE_ADD_ALWAYS                                  = 4;
		public const int CERT_STORE_ADD_REPLACE_EXISTING_INHERIT_PROPERTIES = 5;
		public const int CERT_STORE_ADD_NEWER                                   = 6;
		public const int CERT_STORE_ADD_NEWER_INHERIT_PROPERTIES        = 7;

		/// <summary>
		/// Store provider ids for CertOpenStore; the wrapper takes lpszStoreProvider as an int, so
		/// only numeric provider ids can be passed through it.
		/// </summary>
		public const int CERT_STORE_PROV_MSG            = 1;
		public const int CERT_STORE_PROV_MEMORY         = 2;
		public const int CERT_STORE_PROV_FILE           = 3;
		public const int CERT_STORE_PROV_REG            = 4;

		/// <summary>
		/// The stored version field is one less than the X.509 version number, so CERT_V3 is 2.
		/// </summary>
		public const int CERT_V1                        = 0;
		public const int CERT_V2                        = 1;
		public const int CERT_V3                        = 2;

		/// <summary>
		/// dwFlags bits for CryptAcquireCertificatePrivateKey, combinable with OR.
		/// </summary>
		public const int CRYPT_ACQUIRE_CACHE_FLAG               = 0x00000001;
		public const int CRYPT_ACQUIRE_USE_PROV_INFO_FLAG               = 0x00000002;
		public const int CRYPT_ACQUIRE_COMPARE_KEY_FLAG         = 0x00000004;

		public const int CRYPT_ENCODE_DECODE_NONE               = 0;

		/// <summary>
		/// Structure type ids for CryptDecodeObject, which accepts these small numbers in the
		/// lpszStructType slot in place of an OID string.
		/// </summary>
		public const int X509_CERT                              = 1;
		public const int X509_CERT_TO_BE_SIGNED                 = 2;
		public const int X509_CERT_CRL_TO_BE_SIGNED             = 3;
		public const int X509_CERT_REQUEST_TO_BE_SIGNED         = 4;
		public const int X509_EXTENSIONS                        = 5;
		public const int X509_NAME_VALUE                        = 6;
		public const int X509_NAME                              = 7;
		public const int X509_PUBLIC_KEY_INFO                   = 8;

		/// <summary>
		/// CryptGenKey dwFlags bits, combined with OR in the low word of the flags argument.
		/// </summary>
		public const int CRYPT_EXPORTABLE       = 0x00000001;
		public const int CRYPT_USER_PROTECTED   = 0x00000002;
		public const int CRYPT_CREATE_SALT      = 0x00000004;
		public const int CRYPT_UPDATE_KEY       = 0x00000008;
		public const int CRYPT_NO_SALT          = 0x00000010;
		public const int CRYPT_PREGEN           = 0x00000040;
		/// <summary>
		/// CRYPT_RECIPIENT shares 0x10 with CRYPT_NO_SALT and CRYPT_INITIATOR shares 0x40 with
		/// CRYPT_PREGEN, so a bit test cannot tell either pair apart.
		/// </summary>
		public const int CRYPT_RECIPIENT        = 0x00000010;
		public const int CRYPT_INITIATOR        = 0x00000040;
		public const int CRYPT_ONLINE           = 0x00000080;
		public const int CRYPT_SF               = 0x00000100;
		public const int CRYPT_CREATE_IV        = 0x00000200;
		public const int CRYPT_KEK              = 0x00000400;
		public const int CRYPT_DATA_KEY         = 0x00000800;
		public const int CRYPT_VOLATILE         = 0x00001000;
		public const int CRYPT_SGCKEY           = 0x00002000;
		/// <summary>
		/// Declared UInt32 because 0xF0000000 is larger than int.MaxValue; it goes in
		/// CryptAcquireContext's uint dwFlags like the keyset flags below.
		/// </summary>
		public const UInt32 CRYPT_VERIFYCONTEXT = 0xF0000000;

		/// <summary>
		/// CryptAcquireContext dwFlags bits; for example CRYPT_NEWKEYSET | CRYPT_MACHINE_KEYSET
		/// gives 0x28 to create a machine-wide container.
		/// </summary>
		public const UInt32 CRYPT_NEWKEYSET      = 0x00000008;
		public const UInt32 CRYPT_DELETEKEYSET   = 0x00000010;
		public const UInt32 CRYPT_MACHINE_KEYSET = 0x00000020;
		public const UInt32 CRYPT_SILENT         = 0x00000040;

		// InitializeSecurityContext attributes

		public const int ISC_REQ_REPLAY_DETECT                  = 0x00000004;
		/// <summary>
		/// InitializeSecurityContext request bits combined with OR; REPLAY | SEQUENCE |
		/// CONFIDENTIALITY | ALLOCATE_MEMORY | STREAM gives 0x0000811C.
		/// </summary>
		public const int ISC_REQ_SEQUENCE_DETECT                = 0x00000008;
		public const int ISC_REQ_CONFIDENTIALITY                = 0x00000010;
		public const int ISC_REQ_ALLOCATE_MEMORY                = 0x00000100;
		/// <summary>
		/// A RET flag: it is checked in the returned attributes rather than requested.
		/// </summary>
		public const int ISC_RET_EXTENDED_ERROR                 = 0x00004000;
		public const int ISC_REQ_STREAM							= 0x00008000;

		/// <summary>
		/// Control codes carried in the SCHANNEL token passed to ApplyControlToken;
		/// SCHANNEL_SHUTDOWN is 1.
		/// </summary>
		public const int SCHANNEL_RENEGOTIATE           = 0;
		public const int SCHANNEL_SHUTDOWN              = 1;
		public const int SCHANNEL_ALERT                 = 2;

		public const int X509_ASN_ENCODING        = 0x00000001;
		public const int PKCS_7_ASN_ENCODING      = 0x00010000;
		/// <summary>
		/// ORs both encodings to 0x00010001, the value passed where CryptoAPI calls take
		/// dwCertEncodingType or dwEncodingType.
		/// </summary>
		public const int MY_ENCODING              = (X509_ASN_ENCODING | PKCS_7_ASN_ENCODING);

		/// <summary>
		/// Algorithm ids are class &lt;&lt; 13 | sub-id with hash class 4, so CALG_MD5 = 0x8000 | 3
		/// = 0x8003.
		/// </summary>
		public const int CALG_MD2                           = (4 << 13) | 1;
		public const int CALG_MD4                           = (4 << 13) | 2;
		public const int CALG_MD5                           = (4 << 13) | 3;
		public const int CALG_SHA                           = (4 << 13) | 4;
		/// <summary>
		/// Same value as CALG_SHA (0x8004), so either name yields the same algorithm id.
		/// </summary>
		public const int CALG_SHA1                          = (4 << 13) | 4;
		public const int CALG_MAC                           = (4 << 13) | 5;

		/// <summary>
		/// Each delegate field starts null and the static constructor assigns a SecurityInterop
		/// method chosen by platform; the fields are public and writable, so assigning one
		/// redirects every later caller.
		/// </summary>
		public delegate int ApplyControlTokenDelegate(SecHandle PCtxtHandle, ref SecBufferDesc PSecBufferDesc);
		public static ApplyControlTokenDelegate ApplyControlToken = null;

		/// <summary>
		/// The CryptoAPI key functions switch only between a WinCE set and one set shared by every
		/// other platform.
		/// </summary>
		public delegate bool CryptAcquireContextDelegate(ref IntPtr phProv, string	pszContainer, string	pszProvider, uint dwProvType,	uint	dwFlags );
		public static CryptAcquireContextDelegate CryptAcquireContext = null;

		public delegate bool CryptReleaseContextDelegate(IntPtr phProv, uint dwFlags);
		public static CryptReleaseContextDelegate CryptReleaseContext = null;

		public delegate bool CryptGenKeyDelegate(IntPtr hProv, int Algid, uint dwFlags, ref IntPtr phKey);
		public static CryptGenKeyDelegate CryptGenKey = null;

		public delegate bool CryptDestroyKeyDelegate(IntPtr phKey);
		public static CryptDestroyKeyDelegate CryptDestroyKey = null;

		public delegate bool CryptGetProvParamDelegate(IntPtr hProv, uint dwParam, byte[] pbData, ref Int32 dwDataLen, uint dwFlags);
		public static CryptGetProvParamDelegate CryptGetProvParam = null;

		public delegate bool CryptGetKeyParamDelegate(IntPtr hProv, uint dwParam, byte[] pbData, ref Int32 dwDataLen, uint dwFlags);
		public static CryptGetKeyParamDelegate CryptGetKeyParam = null;

		public delegate bool CryptGetUserKeyDelegate(IntPtr hProv, int dwKeySpec, ref IntPtr phUserKey);
		public static CryptGetUserKeyDelegate CryptGetUserKey = null;

		public delegate bool CryptExportKeyDelegate(IntPtr hKey, IntPtr hExpKey, int dwBlobType, int dwFlags, byte[] pbData, ref Int32 pdwDataLen);
		public static CryptExportKeyDelegate CryptExportKey = null;

		public delegate bool CryptImportKeyDelegate(IntPtr hProv, byte[] pbData, Int32 dwDataLen, IntPtr hPubKey, uint dwFlags, ref IntPtr phKey);
		public static CryptImportKeyDelegate CryptImportKey = null;

		/// <summary>
		/// Unsafe because pMessage and pfQOP are raw pointers; any managed memory they point to
		/// must stay pinned for the whole call.
		/// </summary>
		public unsafe delegate Int32 DecryptMessageDelegate(SecHandle phContext, void* pMessage, UInt32 MessageSeqNo, Int32* pfQOP);
		public static DecryptMessageDelegate DecryptMessage = null;

		public delegate Int32 DeleteSecurityContextDelegate (SecHandle handle);
		public static DeleteSecurityContextDelegate DeleteSecurityContext = null;

		public unsafe delegate Int32 EncryptMessageDelegate(SecHandle phContext, UInt32 pfQOP, void* pMessage, UInt32 MessageSeqNo);
		public static EncryptMessageDelegate EncryptMessage = null;

		/// <summary>
		/// No field of this type exists here; callers pass their own instance to
		/// CertEnumSystemStore as pfnEnum.
		/// </summary>
		public delegate bool StoreEnumCallbackDelegate(IntPtr pvSystemStore, uint dwFlags, IntPtr pStoreInfo, IntPtr pvReserved, IntPtr pArg);

		/// <summary>
		/// Runs once before the first use of any static field or method of WinSSL, so the delegate
		/// fields are set by the time a caller reads them.
		/// </summary>
		static unsafe WinSSL()
		{
			// Chooses the security-context functions; the default label shares the Win32NT branch,
			// so any platform value not listed gets the SecurityDll bindings.
			switch (Environment.OSVersion.Platform)
			{
				// WinCE binds the Secur32 variants, with DecryptMessage and EncryptMessage mapped
				// to the Unseal and Seal entry points.
				case PlatformID.WinCE:
					DeleteSecurityContext = new DeleteSecurityContextDelegate(SecurityInterop.DeleteSecurityContextSecur32);
					DecryptMessage = new DecryptMessageDelegate(SecurityInterop.UnsealMessageSecur32);
					EncryptMessage = new EncryptMessageDelegate(SecurityInterop.SealMessageSecur32);
					ApplyControlToken = new ApplyControlTokenDelegate(SecurityInterop.ApplyControlTokenSecur32);
					break;
				// Win32Windows binds the Schannel variants of the same four operations, again
				// through Unseal and Seal.
				case PlatformID.Win32Windows:
					DeleteSecurityContext = new DeleteSecurityContextDelegate(SecurityInterop.DeleteSecurityContextSchannel);
					DecryptMessage = new DecryptMessageDelegate(SecurityInterop.UnsealMessageSchannel);
					EncryptMessage = new EncryptMessageDelegate(SecurityInterop.SealMessageSchannel);
					ApplyControlToken = new ApplyControlTokenDelegate(SecurityInterop.ApplyControlTokenSchannel);
					break;
				case PlatformID.Win32NT:
				default:
					DeleteSecurityContext = new DeleteSecurityContextDelegate(SecurityInterop.DeleteSecurityContextSecurityDll);
					DecryptMessage = new DecryptMessageDelegate(SecurityInterop.DecryptMessageSecurityDll);
					EncryptMessage = new EncryptMessageDelegate(SecurityInterop.EncryptMessageSecurityDll);
					ApplyControlToken = new ApplyControlTokenDelegate(SecurityInterop.ApplyControlTokenSecurityDll);
					break;
			}

			// A separate test because only WinCE differs for the key functions; Win32Windows and
			// Win32NT both take the Advapi branch.
			if (Environment.OSVersion.Platform == PlatformID.WinCE)
			{
				CryptAcquireContext = new CryptAcquireContextDelegate(SecurityInterop.CryptAcquireContextCoredll);
				CryptReleaseContext = new CryptReleaseContextDelegate(SecurityInterop.CryptReleaseContextCoredll);
				CryptGenKey = new CryptGenKeyDelegate(SecurityInterop.CryptGenKeyCoredll);
				CryptDestroyKey = new CryptDestroyKeyDelegate(SecurityInterop.CryptDestroyKeyCoredll);
				CryptGetProvParam = new CryptGetProvParamDelegate(SecurityInterop.CryptGetProvParamCoredll);
				CryptGetKeyParam = new CryptGetKeyParamDelegate(SecurityInterop.CryptGetKeyParamCoredll);
				CryptGetUserKey = new CryptGetUserKeyDelegate(SecurityInterop.CryptGetUserKeyCoredll);
				CryptExportKey = new CryptExportKeyDelegate(SecurityInterop.CryptExportKeyCoredll);
				CryptImportKey = new CryptImportKeyDelegate(SecurityInterop.CryptImportKeyCoredll);
			}
			else
			{
				CryptAcquireContext = new CryptAcquireContextDelegate(SecurityInterop.CryptAcquireContextAdvapi);
				CryptReleaseContext = new CryptReleaseContextDelegate(SecurityInterop.CryptReleaseContextAdvapi);
				CryptGenKey = new CryptGenKeyDelegate(SecurityInterop.CryptGenKeyAdvapi);
				CryptDestroyKey = new CryptDestroyKeyDelegate(SecurityInterop.CryptDestroyKeyAdvapi);
				CryptGetProvParam = new CryptGetProvParamDelegate(SecurityInterop.CryptGetProvParamAdvapi);
				CryptGetKeyParam = new CryptGetKeyParamDelegate(SecurityInterop.CryptGetKeyParamAdvapi);
				CryptGetUserKey = new CryptGetUserKeyDelegate(SecurityInterop.CryptGetUserKeyAdvapi);
				CryptExportKey = new CryptExportKeyDelegate(SecurityInterop.CryptExportKeyAdvapi);
				CryptImportKey = new CryptImportKeyDelegate(SecurityInterop.CryptImportKeyAdvapi);
			}
		}

		// LIB WRAPPERS

		public static bool CertCloseStore(IntPtr hCertStore, int dwFlags)
		{
			return SecurityInterop.CertCloseStore(hCertStore, dwFlags);
		}

		/// <summary>
		/// The returned context belongs to the caller and is released with
		/// CertFreeCertificateContext; a zero result means creation failed.
		/// </summary>
		public static IntPtr CertCreateCertificateContext(int dwCertEncodingType,	byte[] pbCertEncoded,	int cbCertEncoded)
		{
			return SecurityInterop.CertCreateCertificateContext(dwCertEncodingType, pbCertEncoded, cbCertEncoded);
		}

		/// <summary>
		/// Usual two-pass pattern: pass pvStructInfo null to get the required size in
		/// pcbStructInfo, then call again with a buffer of that size.
		/// </summary>
		public static bool CryptDecodeObject(int dwCertEncodingType, int lpszStructType, byte[] pbEncoded, int cbEncoded, int dwFlags, byte[] pvStructInfo, ref int pcbStructInfo)
		{
			return SecurityInterop.CryptDecodeObject(dwCertEncodingType, lpszStructType, pbEncoded,  cbEncoded, dwFlags, pvStructInfo, ref pcbStructInfo);
		}

		public static bool CertAddCertificateContextToStore(IntPtr hCertStore, IntPtr pCertContext, int dwAddDisposition)
		{
			unsafe
			{
				// The IntPtr is reinterpreted as a CERT_CONTEXT* with no copy; null for the last
				// argument means the store's own copy of the added context is not returned.
				return SecurityInterop.CertAddCertificateContextToStore(hCertStore, (CERT_CONTEXT*)(void*)pCertContext, dwAddDisposition, null);
			}
		}

		public static bool CertDeleteCertificateFromStore(IntPtr CertContext)
		{
			return SecurityInterop.CertDeleteCertificateFromStore(CertContext);
		}

		public static IntPtr CertDuplicateCertificateContext(IntPtr certContext)
		{
			unsafe
			{
				// Returns the same context with its reference count raised, so each duplicate
				// needs its own CertFreeCertificateContext.
				return (IntPtr)(void*)SecurityInterop.CertDuplicateCertificateContext((CERT_CONTEXT*)(void*)certContext);
			}
		}

		public static bool CertEnumSystemStore(int dwFlags, IntPtr pvSystemStoreLocationPara, IntPtr pvArg, StoreEnumCallbackDelegate pfnEnum)
		{
			return SecurityInterop.CertEnumSystemStore( dwFlags, pvSystemStoreLocationPara, pvArg, pfnEnum );
		}

		public static IntPtr CertFindCertificateInStore(IntPtr hCertStore, int dwCertEncodingType, int dwFindFlags, int dwFindType, IntPtr pvFindPara, IntPtr pPrevCertContext)
		{
			unsafe
			{
				// To enumerate, pass the previous result as pPrevCertContext, or IntPtr.Zero to
				// start; the native call frees the previous context, so the caller must not free
				// it again.
				return (IntPtr)(void*)SecurityInterop.CertFindCertificateInStore(hCertStore, dwCertEncodingType, dwFindFlags, dwFindType, pvFindPara, (CERT_CONTEXT*)(void*)pPrevCertContext);
			}
		}

		public static void CertFreeCertificateChain(IntPtr pChainContext)
		{
			SecurityInterop.CertFreeCertificateChain(pChainContext);
		}

		public static int CertFreeCertificateContext(IntPtr certContext)
		{
			unsafe
			{
				return SecurityInterop.CertFreeCertificateContext((CERT_CONTEXT*)(void*)certContext);
			}
		}

		/// <summary>
		/// Calling with pvData IntPtr.Zero returns the needed size in pcbData, after which a buffer
		/// of that size is passed.
		/// </summary>
		public static bool CertGetCertificateContextProperty(IntPtr pCertContext, int dwPropId, IntPtr pvData, ref int pcbData)
		{
			unsafe
			{
				return SecurityInterop.CertGetCertificateContextProperty((CERT_CONTEXT*)(void*)pCertContext, dwPropId, pvData, ref pcbData);
			}
		}

		/// <summary>
		/// pvPara is marshalled as a string, so only providers whose open parameter is a string,
		/// such as a system store name, can be used here.
		/// </summary>
		public static IntPtr CertOpenStore(int lpszStoreProvider, int dwEncodingType, IntPtr hCryptProv, int dwFlags, string pvPara)
		{
			return SecurityInterop.CertOpenStore(lpszStoreProvider, dwEncodingType, hCryptProv, dwFlags, pvPara);
		}

		/// <summary>
		/// Forwards to SecurityInterop.SetKeyProvInfo, giving the container name as a char array
		/// along with provider type and key flags.
		/// </summary>
		public static bool CertSetCertificateContextProperty(IntPtr storeCertificate, uint provType, uint keyFlags, char[] wszContainer)
		{
			return SecurityInterop.SetKeyProvInfo(storeCertificate, provType, keyFlags, wszContainer);
		}

		public static bool CryptAcquireCertificatePrivateKey(IntPtr pCert, int dwFlags, ref IntPtr hCryptProv, ref int pdwKeySpec, ref bool pfCallerFreeProv)
		{
			unsafe
			{
				// When pfCallerFreeProv comes back true, the caller must release hCryptProv
				// itself; null fills the native parameter between the flags and the provider
				// handle.
				return SecurityInterop.CryptAcquireCertificatePrivateKey((CERT_CONTEXT*)(void*)pCert, dwFlags, null, ref hCryptProv, ref pdwKeySpec, ref pfCallerFreeProv);
			}
		}

		public static string CryptFindOIDInfoReturnString(uint dwKeyType, byte[] pvKey, int dwGroupId)
		{
			return SecurityInterop.CryptFindOIDInfoReturnString(dwKeyType, pvKey, dwGroupId);
		}

		public static bool PFXExportCertStore(IntPtr hCertStore, ref CRYPT_BLOB blob, string password, uint flags)
		{
			// fixed pins blob, which may be a field of a heap object, so its address stays valid
			// while native code writes to it; calling first with a null data pointer yields the
			// size, and a second call with a buffer of that size writes the PFX.
			unsafe
			{
				// blob is the caller's CRYPT_BLOB, so the size the call writes into cbData reaches it.
				fixed (CRYPT_BLOB* pBlob = &blob)
					return SecurityInterop.PFXExportCertStoreEx(hCertStore, (void*)pBlob, password, null, flags);
			}
		}

		#endregion
		
	}
}
