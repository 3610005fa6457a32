/*
 * Static facade over CertificateHelper for credentials, certificate stores and certificate fields.
 * Every method forwards its arguments unchanged and returns the helper's result, so any
 * validation, error handling and ownership of returned handles come from that helper.
 * Certificates, stores and extensions move through it as raw IntPtr handles: a store from
 * OpenPFXStore or a certificate from FindCert can be passed to the field getters. Public key bytes
 * and parameters are read from a CERT_PUBLIC_KEY_INFO that GetSubjectPublicKeyInfo returns.
 */
using System;
using System.Collections;
using System.ComponentModel;
using nsoftware.Sys.Internal.Public;
using CertificateInterop;

namespace nsoftware.Sys.Internal.Public
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CertLib
	{
		#region Methods

		/// <summary>
		/// Takes the existing credentials handle as an argument and returns a SecHandle; whether
		/// the returned handle is new or the one passed in is decided by CertificateHelper.
		/// </summary>
		public static SecHandle AcquireCredentials(int enabledProtocols, bool clientMode, bool authenticateClients, bool useDefaultCredentials, int cipherStrength, String enabledCipherSuites, String provider, IntPtr certificate, SecHandle credentials)
		{
			return CertificateHelper.AcquireCredentials(enabledProtocols, clientMode, authenticateClients, useDefaultCredentials, cipherStrength, enabledCipherSuites, provider, certificate, credentials);
		}
            
		public static void  AddCertificateToStore(IntPtr hCertStore, IntPtr cert, int flags)
		{
			CertificateHelper.AddCertificateToStore(hCertStore, cert, flags);
		}

		/// <summary>
		/// On return, cert holds whatever context pointer the helper wrote for the added
		/// certificate.
		/// </summary>
		public static void  AddEncodedCertToStore(IntPtr hCertStore, byte[] certBuff, int flags, ref IntPtr cert)
		{
			CertificateHelper.AddEncodedCertificateToStore(hCertStore, certBuff, flags, ref cert);
		}
	    
		/// <summary>
		/// Forwards to CertificateHelper.DeleteKeyContainers with only the store handle, so what is
		/// removed is decided entirely there.
		/// </summary>
		public static void  DeleteCertificatesFromStore(IntPtr hCertStore)
		{
			CertificateHelper.DeleteKeyContainers(hCertStore);
		}
		
		/// <summary>
		/// Both a subject string and encoded bytes are passed through; how the helper weighs them
		/// is not decided here.
		/// </summary>
		public static IntPtr FindCert(IntPtr hCertStore, String subject, byte[] encoded)
		{
			return CertificateHelper.FindCertificate(hCertStore, subject, encoded);
		}
	    
		/// <summary>
		/// Searches by issuer name and serial number given as strings, the pair that identifies a
		/// certificate across stores.
		/// </summary>
		public static IntPtr FindCertIssuer(IntPtr hCertStore, String issuer, String serialNumber)
		{
			return CertificateHelper.FindCertificateByIssuerAndSerial(hCertStore, issuer, serialNumber);
		}

		/// <summary>
		/// Returns an untyped ArrayList; the element type is whatever the helper adds.
		/// </summary>
		public static ArrayList GetChainSubjects(IntPtr storeCertificate)
		{
			return CertificateHelper.GetChainSubjects(storeCertificate);
		}
	    
		public static byte[] GetDEREncoded(IntPtr cert)
		{
			return CertificateHelper.GetDEREncoded(cert);
		}
	    
		/// <summary>
		/// Maps to CertificateHelper.GetValidFrom; GetExpirationDate below maps to GetValidTo, and
		/// both return strings, not DateTime.
		/// </summary>
		public static String GetEffectiveDate(IntPtr cert)
		{
			return CertificateHelper.GetValidFrom(cert);
		}
            
		public static String GetExpirationDate(IntPtr cert)
		{
			return CertificateHelper.GetValidTo(cert);
		}
	    
		public static int GetExtensionCount(IntPtr cert)
		{
			return CertificateHelper.GetExtensionCount(cert);
		}
	    
		/// <summary>
		/// The extension handle is one returned by GetNextExtension; the OID, value and criticality
		/// getters all take that handle, not the certificate.
		/// </summary>
		public static String GetExtensionOid(IntPtr extension)
		{
			return CertificateHelper.GetExtensionOid(extension);
		}
	    
		public static byte[] GetExtensionValue(IntPtr extension)
		{
			return CertificateHelper.GetExtensionValue(extension);
		}
	    
		public static bool GetExtensionCritical(IntPtr extension)
		{
			return CertificateHelper.IsExtensionCritical(extension);
		}
        
		public static String GetIssuer(IntPtr cert)
		{
			return CertificateHelper.GetIssuerName(cert);
		}
        
		/// <summary>
		/// Steps through extensions by passing the previous extension handle back in together with
		/// the certificate.
		/// </summary>
		public static IntPtr GetNextExtension(IntPtr cert, IntPtr extension)
		{
			return CertificateHelper.GetNextExtension(cert, extension);
		}

		/// <summary>
		/// Reads the key parameters from the structure GetSubjectPublicKeyInfo returns;
		/// GetPublicKeyBlob reads the key bytes from the same structure.
		/// </summary>
		public static byte[] GetParamBuff(CERT_PUBLIC_KEY_INFO spki)
		{
			return CertificateHelper.GetPublicKeyParameters(spki);
		}

		/// <summary>
		/// Returns the container name of the certificate's private key as a string.
		/// </summary>
		public static String GetPrivateKeyContainer(IntPtr storeCertificate)
		{
			return CertificateHelper.GetKeyContainerName(storeCertificate);
		}
        public static int GetPublicKeyLength(IntPtr cert)
		{
			return CertificateHelper.GetPublicKeyLength(cert);
		}
		public static String GetPublicKeyAlgorithm(IntPtr cert)
		{
			return CertificateHelper.GetPublicKeyAlgorithm(cert);
		}
		
		public static byte[] GetPublicKeyBlob(CERT_PUBLIC_KEY_INFO spki)
		{
			return CertificateHelper.GetPublicKeyBytes(spki);
		}

		public static String GetSignatureAlgorithm(IntPtr cert)
		{
			return CertificateHelper.GetSignatureAlgorithm(cert);
		}
        
		public static String GetSerialNumber(IntPtr cert)
		{
			return CertificateHelper.GetSerialNumber(cert);
		}
        
		public static String GetSubject(IntPtr cert)
		{
			return CertificateHelper.GetSubjectName(cert);
		}
        
		public static CERT_PUBLIC_KEY_INFO GetSubjectPublicKeyInfo(IntPtr cert)
		{
			return CertificateHelper.GetSubjectPublicKeyInfo(cert);
		}
        
		public static String GetVersion(IntPtr cert)
		{
			return CertificateHelper.GetVersion(cert);
		}
	    
		/// <summary>
		/// Opens a store from raw PFX bytes; the overload below takes the same data already wrapped
		/// in a CRYPT_BLOB.
		/// </summary>
		public static IntPtr OpenPFXStore(byte[] pfxStore, string password)
		{
			return CertificateHelper.OpenStoreFromBytes(pfxStore, password);
		}
		
		public static IntPtr OpenPFXStore(CRYPT_BLOB pfxBlob, string password)
		{
			return CertificateHelper.OpenStore(pfxBlob, password);
		}
	    
		/// <summary>
		/// Translates an algorithm OID string to a name through CertificateHelper.OidToName.
		/// </summary>
		public static String TransAlg(String lpszAlgOid)
		{
			return CertificateHelper.OidToName(lpszAlgOid);
		}

		public static String GetFriendlyName(IntPtr cert)
		{
			return CertificateHelper.GetFriendlyName(cert);
		}

		#endregion
    }
	
}
