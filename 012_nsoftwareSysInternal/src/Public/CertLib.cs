using System;
using System.Collections;
using System.ComponentModel;

using nsoftware.Sys.Internal.Private;

namespace nsoftware.Sys.Internal.Public{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CertLib {

		// AcquireCredentials returns a credentials handle.
		public static SecHandle AcquireCredentials(int enabledProtocols, bool clientMode, bool authenticateClients, 
			bool useDefaultCredentials, int cipherStrength, String enabledCipherSuites, String provider, IntPtr certificate, SecHandle credentials)
		{
			// Every member of CertLib forwards unchanged to CertHelper. Behavior on a zero or
			// invalid handle is whatever CertHelper does.
			return CertHelper.AcquireCredentials(enabledProtocols, clientMode, authenticateClients, 
				useDefaultCredentials, cipherStrength, enabledCipherSuites, provider, certificate, credentials);
		}

		/// <summary>
		/// flags is an add disposition such as WinSSL.CERT_STORE_ADD_REPLACE_EXISTING.
		/// </summary>
		public static void AddCertificateToStore(IntPtr hCertStore, IntPtr cert, int flags) 
		{
			CertHelper.AddCertificateToStore(hCertStore, cert, flags);
		}

        /// <summary>
        /// cert receives the context that CertHelper produces for the encoded bytes. The caller
        /// owns what is returned through it.
        /// </summary>
        public static void AddEncodedCertToStore(IntPtr hCertStore, byte[] certBuff, int flags, ref IntPtr cert) 
		{
            CertHelper.AddEncodedCertToStore(hCertStore, certBuff, flags, ref cert);
		}

		public static void DeleteCertificatesFromStore(IntPtr hCertStore)
		{
			CertHelper.DeleteCertificatesFromStore(hCertStore);
		}

		/// <summary>
		/// Either a subject string or DER bytes identify the certificate. The returned context
		/// belongs to the caller.
		/// </summary>
		public static IntPtr FindCert(IntPtr hCertStore, String subject, byte[] encoded)
		{
		    return CertHelper.FindCert(hCertStore, subject, encoded);
		}

		/// <summary>
		/// The issuer and serial number together identify one certificate in the store.
		/// </summary>
		public static IntPtr FindCertIssuer(IntPtr hCertStore, String issuer, String serialNumber)
		{
			return CertHelper.FindCertIssuer(hCertStore, issuer, serialNumber);
		}


		// GetChainSubjects returns a collection of subjects.
		public static ArrayList GetChainSubjects(IntPtr storeCertificate) 
		{
			return CertHelper.GetChainSubjects(storeCertificate);
		}

		// GetDEREncoded returns a byte array of the certificate
		public static byte[] GetDEREncoded(IntPtr cert)
		{
			return CertHelper.GetDEREncoded(cert);
		}

		// GetEffectiveDate returns the Effective date of the certificate in the form of a string
		public static String GetEffectiveDate(IntPtr cert)
		{
			return CertHelper.GetEffectiveDate(cert);
		}

		// GetExpirationDate returns the Expiration date of the certificate in the form of a string
		public static String GetExpirationDate(IntPtr cert)
		{
			return CertHelper.GetExpirationDate(cert);
		}

		// GetExtensionCount returns the number of certificate extensions.
		public static int GetExtensionCount(IntPtr cert) 
		{
			return CertHelper.GetExtensionCount(cert);
		}


		// Returns the OID of the certificate extension
		public static String GetExtensionOid(IntPtr extension) 
		{
			return CertHelper.GetExtensionOid(extension);
		}

		// GetExtensionValue retrieves the value of the certificate extension 
		// and returns it as a byte array
		public static byte[] GetExtensionValue(IntPtr extension) 
		{
			return CertHelper.GetExtensionValue(extension);
		}

		// GetIssuer returns a string description of the cert issuer.
		public static String GetIssuer(IntPtr cert)
		{
			return CertHelper.GetIssuer(cert);
		}

		// GetNextExtension returns a handle to the next extension were it to exist
		public static IntPtr GetNextExtension(IntPtr cert, IntPtr extension)
		{
			// Pass the certificate together with the previous extension handle to step through
			// extensions. Use GetExtensionCount to know how many to expect.
			return CertHelper.GetNextExtension(cert, extension);
		}

		/// <summary>
		/// Reads the algorithm parameters of the public key info as a byte array.
		/// </summary>
		public static byte[] GetParamBuff(CERT_PUBLIC_KEY_INFO spki)
		{
			return CertHelper.GetParamBuff(spki);
		}

		// GetPrivateKeyContainer returns the container which stores the private key
		// of the certificate.
		public static string GetPrivateKeyContainer(IntPtr storeCertificate)
		{
			return CertHelper.GetPrivateKeyContainer(storeCertificate);
		}

		// GetPublicKeyLength returns the length of the public key
		public static int GetPublicKeyLength(IntPtr cert)
		{
			return CertHelper.GetPublicKeyLength(cert);
		}

		// GetPublicKeyAlgorithm returns the description of the public key algorithm.
		public static string GetPublicKeyAlgorithm(IntPtr cert)
		{
			return CertHelper.GetPublicKeyAlgorithm(cert);
		}

		// GetPublicKeyBlob returns the public key bitstring out of the spki into
		// a byte array.
		public static byte[] GetPublicKeyBlob(CERT_PUBLIC_KEY_INFO spki)
		{
			return CertHelper.GetPublicKeyBlob(spki);
		}

		// GetSignatureAlgorithm returns the SDK description of the algorithm
		public static string GetSignatureAlgorithm(IntPtr cert)
		{
			return CertHelper.GetSignatureAlgorithm(cert);
		}

		// GetSerialNumber returns a string representation
		// of the certificate serial number.
		public static string GetSerialNumber(IntPtr cert)
		{
			return CertHelper.GetSerialNumber(cert);
		}

		// Returns a string description of the cert subject.
		public static string GetSubject(IntPtr cert)
		{
			return CertHelper.GetSubject(cert);
		}

		// GetSubjectPublicKeyInfo returns the subject public key info of the certificate.
		public static CERT_PUBLIC_KEY_INFO GetSubjectPublicKeyInfo(IntPtr cert)
		{
			return CertHelper.GetSubjectPublicKeyInfo(cert);
		}

		// Get Version returns the version number.
		public static string GetVersion(IntPtr cert)
		{
			return CertHelper.GetVersion(cert);
		}

		// OpenPFXStore opens a store from a PFX certificate and returns
		// an HCertStore handle.
		public static IntPtr OpenPFXStore(byte[] pfxStore, String password)
		{
			return CertHelper.OpenPFXStore(pfxStore, password);
		}

		// An overloaded OpenPFXStore
		public static IntPtr OpenPFXStore(CRYPT_BLOB pfxBlob, String password)
		{
			return CertHelper.OpenPFXStore(pfxBlob, password);
		}

		// TransAlg translates an algorithm OID to its description.
		public static string TransAlg(string lpszAlgOid)
		{
			return CertHelper.TransAlg(lpszAlgOid);
		}
	}
}
