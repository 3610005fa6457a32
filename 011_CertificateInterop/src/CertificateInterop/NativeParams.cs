using System;
using System.Runtime.InteropServices;
using nsoftware.Sys.Internal.Public;

namespace CertificateInterop {
	/// <summary>
	/// SCHANNEL_CRED: the Schannel credential CertificateHelper.AcquireCredentials builds.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct SchannelCredentials {
		internal uint version;
		internal uint credentialCount;
		internal CERT_CONTEXT** certificateContexts;
		internal void* rootStore;
		internal uint mapperCount;
		internal void** mappers;
		internal uint supportedAlgorithmCount;
		internal uint* supportedAlgorithms;
		internal int enabledProtocols;
		internal int minimumCipherStrength;
		internal int maximumCipherStrength;
		internal int sessionLifespan;
		internal uint flags;
		internal int credentialFormat;
	}

	/// <summary>
	/// SSL_EXTRA_CERT_CHAIN_POLICY_PARA: y is the size, eu the authentication type, g the checks to
	/// skip and ev the server name to match.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct CertPolicyPara {
		internal int y;
		internal uint eu;
		internal uint g;
		internal char* ev;
	}

	/// <summary>
	/// CERT_CHAIN_POLICY_PARA: y is the size, g the flags and eq the extra policy parameters.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct CertChainPolicyPara {
		internal int y;
		internal int g;
		internal void* eq;
	}

	/// <summary>
	/// CRYPT_ENCRYPT_MESSAGE_PARA for CryptEncryptMessage.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct EncryptParams {
		internal int Size;
		internal int MsgEncodingType;
		internal IntPtr hCryptProv;
		internal CRYPT_ALGORITHM_IDENTIFIER AlgProv;
		internal void* AlgAuxInfo;
		internal int dwFlags;
		internal int dwInnerContentType;
	}

	/// <summary>
	/// CMSG_RC2_AUX_INFO: the effective key length in bits of an RC2 content key.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct KeyLengthParams {
		internal int Size;
		internal int EffectiveKeyLength;
	}

	/// <summary>
	/// CRYPT_DECRYPT_MESSAGE_PARA: the stores searched for the recipient's certificate and key.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct DecryptParams {
		internal int Size;
		internal int MsgEncodingType;
		internal int Count;
		internal void** CertStore;
	}

	/// <summary>
	/// SEC_WINNT_AUTH_IDENTITY_W: explicit user, domain and password for AcquireCredentialsHandle.
	/// Lengths are in characters without the terminator; Flags 2 marks the strings as Unicode.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal unsafe struct AuthIdentity {
		internal char* User;
		internal int UserLength;
		internal char* Domain;
		internal int DomainLength;
		internal char* Password;
		internal int PasswordLength;
		internal int Flags;
	}

	/// <summary>
	/// SecPkgContext_Sizes: the largest token and signature and the trailer size of a context.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct SecPkgContextSizes {
		internal int cbMaxToken;
		internal int cbMaxSignature;
		internal int cbBlockSize;
		internal int cbSecurityTrailer;
	}
}
