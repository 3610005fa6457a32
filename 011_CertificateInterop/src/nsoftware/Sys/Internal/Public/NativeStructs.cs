using System;
using System.Runtime.InteropServices;

namespace nsoftware.Sys.Internal.Public
{
	/// <summary>
	/// An SSPI credential or context handle (CredHandle / CtxtHandle). It is a class so callers can
	/// test it against null; being blittable, it is pinned and passed as a pointer to P/Invoke, so the
	/// values the provider writes into it are seen by the caller.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class SecHandle
	{
		public IntPtr dwLower;
		public IntPtr dwUpper;
	}

	/// <summary>
	/// One SSPI buffer. pvBuffer points into memory the caller keeps pinned for the call.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct SecBuffer
	{
		public int cbBuffer;
		public uint BufferType;
		public byte* pvBuffer;
	}

	/// <summary>
	/// Describes an array of SecBuffer for one SSPI call.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct SecBufferDesc
	{
		public uint ulVersion;
		public uint cBuffers;
		public SecBuffer* pBuffers;
	}

	/// <summary>
	/// Sizes of the header, trailer and largest message of an established stream context.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SecPkgContext_StreamSizes
	{
		public int cbHeader;
		public int cbTrailer;
		public int cbMaximumMessage;
		public int cBuffers;
		public int cbBlockSize;
	}

	/// <summary>
	/// Protocol, cipher, hash and key-exchange algorithms of an established Schannel context.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SecPkgContext_ConnectionInfo
	{
		public int dwProtocol;
		public int aiCipher;
		public int dwCipherStrength;
		public int aiHash;
		public int dwHashStrength;
		public int aiExch;
		public int dwExchStrength;
	}

	/// <summary>
	/// A length and a pointer to that many bytes (CRYPT_DATA_BLOB, CERT_NAME_BLOB and the like).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CRYPT_BLOB
	{
		public int cbData;
		public IntPtr pbData;
	}

	/// <summary>
	/// A bit string, as used for the public key; cUnusedBits counts the unused bits of the last byte.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct CRYPT_BIT_BLOB
	{
		public int cbData;
		public byte* pbData;
		public int cUnusedBits;
	}

	/// <summary>
	/// An algorithm OID (a NUL-terminated ANSI string) and its encoded parameters.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct CRYPT_ALGORITHM_IDENTIFIER
	{
		public byte* pszObjId;
		public CRYPT_BLOB Parameters;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CERT_PUBLIC_KEY_INFO
	{
		public CRYPT_ALGORITHM_IDENTIFIER Algorithm;
		public CRYPT_BIT_BLOB PublicKey;
	}

	/// <summary>
	/// One certificate extension. The native fCritical is a 4-byte BOOL; the one-byte bool reads its
	/// low byte, and the pointer alignment of Value keeps the native offsets on 32 and 64 bits.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct CERT_EXTENSION
	{
		public byte* pszObjId;
		public bool fCritical;
		public CRYPT_BLOB Value;
	}

	/// <summary>
	/// A FILETIME: 100-nanosecond intervals since 1 January 1601, split in two halves.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct MYFILETIME
	{
		public int dwLowDateTime;
		public int dwHighDateTime;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct SYSTEMTIME
	{
		public short wYear;
		public short wMonth;
		public short wDayOfWeek;
		public short wDay;
		public short wHour;
		public short wMinute;
		public short wSecond;
		public short wMilliseconds;
	}

	/// <summary>
	/// The to-be-signed body of a certificate. dwVersion 0, 1 and 2 stand for v1, v2 and v3.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct CERT_INFO
	{
		public int dwVersion;
		public CRYPT_BLOB SerialNumber;
		public CRYPT_ALGORITHM_IDENTIFIER SignatureAlgorithm;
		public CRYPT_BLOB Issuer;
		public MYFILETIME NotBefore;
		public MYFILETIME NotAfter;
		public CRYPT_BLOB Subject;
		public CERT_PUBLIC_KEY_INFO SubjectPublicKeyInfo;
		public CRYPT_BIT_BLOB IssuerUniqueId;
		public CRYPT_BIT_BLOB SubjectUniqueId;
		public int cExtension;
		public CERT_EXTENSION* rgExtension;
	}

	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct CERT_CONTEXT
	{
		public int dwCertEncodingType;
		public byte* pbCertEncoded;
		public int cbCertEncoded;
		public CERT_INFO* pCertInfo;
		public IntPtr hCertStore;
	}

	/// <summary>
	/// The to-be-signed body of a PKCS #10 request.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CERT_REQUEST_INFO
	{
		public int dwVersion;
		public CRYPT_BLOB Subject;
		public CERT_PUBLIC_KEY_INFO SubjectPublicKeyInfo;
		public int cAttribute;
		public IntPtr rgAttribute;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CERT_TRUST_STATUS
	{
		public uint dwErrorStatus;
		public uint dwInfoStatus;
	}

	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct CERT_CHAIN_POLICY_STATUS
	{
		public int cbSize;
		public int dwError;
		public int lChainIndex;
		public int lElementIndex;
		public void* pvExtraPolicyStatus;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CRYPT_VERIFY_MESSAGE_PARA
	{
		public int cbSize;
		public int dwMsgAndCertEncodingType;
		public IntPtr hCryptProv;
		public IntPtr pfnGetSignerCertificate;
		public IntPtr pvGetArg;
	}

	/// <summary>
	/// CRYPT_KEY_PROV_INFO: the key container, provider and key spec tied to a certificate
	/// (certificate property 2).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct CryptProviderInfo
	{
		public char* pwszContainerName;
		public char* pwszProvName;
		public uint dwProvType;
		public uint dwFlags;
		public uint cProvParam;
		public IntPtr rgProvParam;
		public uint dwKeySpec;
	}

	/// <summary>
	/// A list of usage OIDs (CERT_ENHKEY_USAGE).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct CERT_ENHKEY_USAGE
	{
		public int cUsageIdentifier;
		public IntPtr rgpszUsageIdentifier;
	}

	/// <summary>
	/// CRYPT_OID_INFO as returned by CryptFindOIDInfo; pwszName is the display name of the OID.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct CRYPT_OID_INFO
	{
		public int cbSize;
		public byte* pszOID;
		public char* pwszName;
		public int dwGroupId;
		public int dwValue;
		public CRYPT_BLOB ExtraInfo;
	}

	/// <summary>
	/// CERT_CHAIN_CONTEXT: rgpChain holds cChain pointers to CERT_SIMPLE_CHAIN.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct CERT_CHAIN_CONTEXT
	{
		public int cbSize;
		public CERT_TRUST_STATUS TrustStatus;
		public int cChain;
		public IntPtr rgpChain;
		public int cLowerQualityChainContext;
		public IntPtr rgpLowerQualityChainContext;
		public int fHasRevocationFreshnessTime;
		public int dwRevocationFreshnessTime;
	}

	/// <summary>
	/// CERT_SIMPLE_CHAIN: rgpElement holds cElement pointers to CERT_CHAIN_ELEMENT.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct CERT_SIMPLE_CHAIN
	{
		public int cbSize;
		public CERT_TRUST_STATUS TrustStatus;
		public int cElement;
		public IntPtr rgpElement;
		public IntPtr pTrustListInfo;
		public int fHasRevocationFreshnessTime;
		public int dwRevocationFreshnessTime;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct CERT_CHAIN_ELEMENT
	{
		public int cbSize;
		public IntPtr pCertContext;
		public CERT_TRUST_STATUS TrustStatus;
		public IntPtr pRevocationInfo;
		public IntPtr pIssuanceUsage;
		public IntPtr pApplicationUsage;
		public IntPtr pwszExtendedErrorInfo;
	}

	/// <summary>
	/// One slot of CERT_CHAIN_CONTEXT.rgpChain: a pointer to a simple chain.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct PCERT_SIMPLE_CHAIN
	{
		public IntPtr a;
	}

	/// <summary>
	/// One slot of CERT_SIMPLE_CHAIN.rgpElement: a pointer to a chain element.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct PCERT_CHAIN_ELEMENT
	{
		public IntPtr a;
	}

	/// <summary>
	/// CERT_CHAIN_PARA with its requested usage; an empty usage list accepts any usage.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct CERT_CHAIN_PARA
	{
		public int cbSize;
		public int dwType;
		public CERT_ENHKEY_USAGE RequestedUsage;
	}

	/// <summary>
	/// A services-database entry (servent). aliases holds the address of a NULL-terminated array of
	/// alias string pointers.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct servent
	{
		[MarshalAs(UnmanagedType.LPStr)]
		public string name;
		public int aliases;
		public short port;
		[MarshalAs(UnmanagedType.LPStr)]
		public string proto;
	}

	/// <summary>
	/// IP options of an ICMP echo request.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct ip_option_information
	{
		public byte Ttl;
		public byte Tos;
		public byte Flags;
		public byte OptionsSize;
		public IntPtr OptionsData;
	}

	/// <summary>
	/// The client and server names of a context (SecPkgContext_NativeNames, attribute 13): y is the
	/// client name and g the server name. Both strings belong to the package and are released with
	/// FreeContextBuffer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct SecNameBuffers
	{
		public IntPtr y;
		public IntPtr g;
	}

	/// <summary>
	/// The user name of a context (SecPkgContext_Names, attribute 1), released with FreeContextBuffer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct SecNameBuffer
	{
		public IntPtr y;
	}

	/// <summary>
	/// The domain controller record DsGetDcName returns (DOMAIN_CONTROLLER_INFO, Unicode).
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
	internal struct DS_DOMAIN_CONTROLLER_INFO
	{
		public string DomainControllerName;
		public string DomainControllerAddress;
		public uint DomainControllerAddressType;
		public Guid DomainGuid;
		public string DomainName;
		public string DnsForestName;
		public uint Flags;
		public string DcSiteName;
		public string ClientSiteName;
	}
}
