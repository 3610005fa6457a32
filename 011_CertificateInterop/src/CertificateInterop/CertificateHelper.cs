using System;
using System.Collections;
using nsoftware.Sys.Internal.Public;
using nsoftware.Sys.Internal.Private;

namespace CertificateInterop {
    /// <summary>
    /// Class for holding utility methods.
    /// </summary>
    internal sealed class CertificateHelper
    {
#if !LITE
        private const int X509_PKCS7_ENCODING = 0x00010001;
        private const int CERT_FIND_ANY = 0;
        private const int CERT_FIND_SUBJECT_NAME = 0x00020007;
        private const int CERT_FIND_SUBJECT_STR_W = 0x00080007;
        private const int CERT_OID_NAME_STR = 2;
        private const uint CERT_X500_NAME_STR_NO_PLUS = 0x20000003;
        private const int CERT_KEY_PROV_INFO_PROP_ID = 2;
        private const int CERT_FRIENDLY_NAME_PROP_ID = 11;
        private const uint CRYPT_EXPORTABLE = 0x01;
        private const uint CRYPT_DELETEKEYSET = 0x10;
        private const uint CRYPT_MACHINE_KEYSET = 0x20;
        private const int SECPKG_CRED_INBOUND = 1;
        private const int SECPKG_CRED_OUTBOUND = 2;
        private const int SECPKG_CRED_BOTH = 3;
        private const uint SCHANNEL_CRED_VERSION = 4;
        private const uint SCH_CRED_MANUAL_CRED_VALIDATION = 0x08;
        private const uint SCH_CRED_NO_DEFAULT_CREDS = 0x10;
        private const uint SCH_CRED_USE_DEFAULT_CREDS = 0x40;

        /// Retrieves information about the object_id used to create the signature.
        internal static unsafe string GetSignatureAlgorithm(IntPtr hCertificate)
        {
            string retVal = "";

            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            if ( (cert == null) || (cert->pCertInfo == null))
            {
                return retVal;
            }

            retVal = OidToName(
                new string((sbyte*)(cert->pCertInfo->SignatureAlgorithm.pszObjId)));

            return retVal;
        }

        /// Returns the version of the encoded certificate.
        internal static unsafe string GetVersion(IntPtr hCertificate)
        {
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            if ( (cert == null) || (cert->pCertInfo == null) )
                return "";

            switch (cert->pCertInfo->dwVersion)
            {
                case 0: return "V1";
                case 1: return "V2";
                case 2: return "V3";
                default: return (cert->pCertInfo->dwVersion).ToString();
            }
        }

        /// Retrieves information about the public key algorithm.
        internal static unsafe string GetPublicKeyAlgorithm(IntPtr hCertificate)
        {
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            if ( (cert == null) || (cert->pCertInfo == null) )
                return "";

            return OidToName(
                new string(
                (sbyte*)(cert->pCertInfo->SubjectPublicKeyInfo.Algorithm.pszObjId)
                )
                );
        }

        /// Retrieves the subject name of the certificate.
        internal static unsafe string GetSubjectName(IntPtr hCertificate)
        {
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            string retVal = "";
            char[] buffer = new char[1001];

            fixed (char* ptr = buffer)
            {
                if (SecurityInterop.CertNameToStr(cert->dwCertEncodingType, ref cert->pCertInfo->Subject,
                    CERT_X500_NAME_STR_NO_PLUS, ptr, buffer.Length) != 0)
                {
                    retVal = new string(ptr);
                }
            }

            return retVal;
        }


        /// Retrieves information about the certificate issuer.
        internal static unsafe string GetIssuerName(IntPtr hCertificate)
        {
            string retVal = "";
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            char[] buffer = new char[1001];

            fixed (char* ptr = buffer)
            {
                if (SecurityInterop.CertNameToStr(cert->dwCertEncodingType, ref cert->pCertInfo->Issuer,
                    CERT_X500_NAME_STR_NO_PLUS, ptr, buffer.Length) != 0)
                    retVal = new string(ptr);
            }

            return retVal;

        }

        /// Returns the beginning valid date for certificate.
        internal static unsafe string GetValidFrom(IntPtr hCertificate)
        {
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            if ( (cert == null) || (cert->pCertInfo == null) )
                return "";

            return PlatformInterop.FormatFileTime(cert->pCertInfo->NotBefore,
                "{0:D2}-{1}-{2:D4} {3:D2}:{4:D2}:{5:D2}");
        }

        /// Returns the ending valid date for certificate.
        internal static unsafe string GetValidTo(IntPtr hCertificate)
        {
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            if ( (cert == null) || (cert->pCertInfo == null) )
                return "";

            return PlatformInterop.FormatFileTime(cert->pCertInfo->NotAfter,
                "{0:D2}-{1}-{2:D4} {3:D2}:{4:D2}:{5:D2}");
        }

        /// Adds a certificate from an existing certificate context to the certificate store.
        internal static unsafe void AddCertificateToStore(IntPtr hCertStore, IntPtr hCertificate, int flags)
        {
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;


            if (!SecurityInterop.CertAddCertificateContextToStore(hCertStore, cert, flags, null))
                throw new nsoftware.Sys.Internal.Public.NSSystemException(
                    "Can't add certificate to store: " + NativeHelpers.FormatErrorMessage(NativeHelpers.GetLastErrorCode()));
        }

        /// Adds an encoded certificate to the store and returns its new context.
        internal static unsafe void AddEncodedCertificateToStore(IntPtr hCertStore, byte[] encoded,
            int flags, ref IntPtr hCertificate)
        {
            CERT_CONTEXT* previousContext =
                (CERT_CONTEXT*) (void*) hCertificate;

            fixed (byte* ptr = encoded)
            {
                if ( !SecurityInterop.CertAddEncodedCertificateToStore(hCertStore, X509_PKCS7_ENCODING, 
                    ptr, encoded.Length, flags, ref previousContext) )
                {
                    throw new nsoftware.Sys.Internal.Public.NSSystemException(
                        "Can't add certificate to store.");
                }
            }

            hCertificate = ( IntPtr) ((void*) previousContext);

        }

        /// Finds a certificate in the store by its subject name or by its encoded form.
        internal static unsafe IntPtr FindCertificate(IntPtr hCertStore, string commonName, byte[] certificate)
        {
            CERT_CONTEXT* certContext = null;
            bool bSuccess;

            if ( (commonName != null) &&
                ( commonName.Length > 0))
            {
                char[] cName = new char[2001];
                cName[0] = '\0';

                fixed(char* ptr = cName)
                {
                    CRYPT_BLOB blob;
                    blob.cbData = 2000;
                    blob.pbData = new IntPtr((void*) ptr);

                    // Encode the name
                    SecurityInterop.CertStrToName(X509_PKCS7_ENCODING,
                                commonName, 
                                CERT_OID_NAME_STR,
                                IntPtr.Zero,
                                blob.pbData,
                                ref blob.cbData,
                                IntPtr.Zero);

                    certContext = SecurityInterop.CertFindCertificateInStore(hCertStore,
                        X509_PKCS7_ENCODING,
                        0, //must be zero
                        CERT_FIND_SUBJECT_NAME,
                        new IntPtr((void*) &blob),
                        null);
                }

                if ( certContext == null)
                {
                    string lowerName = commonName.ToLower();

                    // Enumerate the store for a certificate whose subject matches the name
                    while ( ((certContext =
                        SecurityInterop.CertFindCertificateInStore(hCertStore,
                        X509_PKCS7_ENCODING,
                        0, //must be zero
                        CERT_FIND_ANY, //find next
                        IntPtr.Zero,
                        (CERT_CONTEXT*) (void*)new IntPtr(certContext)))
                        != null))
                    {
                        char[] buffer = new char[1001];
                        buffer[0] = '\0';

                        string name;

                        fixed(char* ptr = buffer)
                        {
                            name = (SecurityInterop.CertNameToStr(certContext->dwCertEncodingType, ref certContext->pCertInfo->Subject,
                                          CERT_X500_NAME_STR_NO_PLUS, ptr, buffer.Length) != 0) ? (new string(ptr)) : "";

                            name = name.ToLower();
                        }

                        if (MatchesDistinguishedName(name, lowerName))
                            break;
                    }
                }

                // Couldn't find the specified name
                if (certContext == null)
                {
                    IntPtr p = IntPtr.Zero;

                    if ( ( commonName.Length>0) && !(commonName.Equals("*")) )
                    {
                        // Search for the name as part of the subject
                        fixed (char* ptr = (commonName + "\0").ToCharArray() )
                        {
                            p = new IntPtr( ( void*) ptr);

                            if (certContext == null )
                                certContext = SecurityInterop.CertFindCertificateInStore(hCertStore,
                                    X509_PKCS7_ENCODING,
                                    0, //must be zero
                                    CERT_FIND_SUBJECT_STR_W,
                                    p,
                                    null);
                        }
                    }
                    else
                    {
                        // Return the first certificate in the store
                        if (commonName.Equals("*"))
                            if (certContext == null )
                                certContext = SecurityInterop.CertFindCertificateInStore(hCertStore,
                                    X509_PKCS7_ENCODING,
                                    0, //must be zero
                                    CERT_FIND_ANY,
                                    p,
                                    null);
                    }
                }
            }
            else
            {
                if ( (certificate != null) && (certificate.Length > 0 ))
                {
                    CERT_CONTEXT* temp =
                        (CERT_CONTEXT*) (void*)(WinSSL.CertCreateCertificateContext(
                        X509_PKCS7_ENCODING, certificate, certificate.Length));


                    // Bytes that are no certificate give no context, and no certificate is found.
                    while ( temp != null && ((certContext=SecurityInterop.CertFindCertificateInStore(hCertStore,
                        X509_PKCS7_ENCODING,
                        0, //must be zero
                        CERT_FIND_ANY,
                        IntPtr.Zero,
                        certContext)) != null) )
                    {
                        if ( temp->cbCertEncoded == certContext->cbCertEncoded )
                        {
                            bSuccess = true;
                            // Compare the two byte by byte to see if the same
                            for (int i = 0; bSuccess && (i < ( int) certContext->cbCertEncoded); i++)
                            {
                                bSuccess = (temp->pbCertEncoded[i] == certContext->pbCertEncoded[i]);
                            }

                            if (bSuccess) break;
                        }
                    }
                }
            }

            if (certContext == null)
                throw new nsoftware.Sys.Internal.Public.NSSystemException(
                    "Cannot find specified certificate.");


            return ( IntPtr) ((void*) certContext);
        }

        /// Finds the certificate with the given issuer and serial number.
        internal static unsafe IntPtr FindCertificateByIssuerAndSerial(IntPtr hCertStore,
            string issuer, string serialNumber)
        {
            CERT_CONTEXT* certContext = null;

            // Enumerates the certificates in the store until one has
            // the specified issuer and serial number.

            string currentIssuer;
            string currentSerial;
            while (((certContext=SecurityInterop.CertFindCertificateInStore(hCertStore,
                X509_PKCS7_ENCODING,
                0, //must be zero
                CERT_FIND_ANY,
                IntPtr.Zero,
                certContext)) != null) )
            {
                currentIssuer = "";
                char[] issuerBuffer = new char[1001];

                fixed(char* ptr1 = issuerBuffer)
                {
                    // Cast Issuer into a readable string of the format CN=ab, E=cd, 0=gh ect.
                    if ( 0 != SecurityInterop.CertNameToStr(certContext->dwCertEncodingType, ref certContext->pCertInfo->Issuer,
                        CERT_X500_NAME_STR_NO_PLUS, ptr1, issuerBuffer.Length) )
                        currentIssuer = new string(ptr1);
                }

                currentSerial = "";

                byte* ptr = (byte*)((certContext->pCertInfo->SerialNumber).pbData);
                int i =  certContext->pCertInfo->SerialNumber.cbData;
                while (i > 0)
                    currentSerial += ptr[--i].ToString("X2");

                if ( currentIssuer.Equals(issuer) && currentSerial.Equals(serialNumber))
                    break;


            } //end search for matching certificate

            if (certContext == null)
                throw new nsoftware.Sys.Internal.Public.NSSystemException(
                    "Cannot find specified certificate.");

            return ( IntPtr) ((void*) certContext);
        }

        /// Retrieves the public key from the public key info structure
        internal static unsafe byte[] GetPublicKeyBytes(CERT_PUBLIC_KEY_INFO pKeyInfo)
        {
            byte[] publicKey = new byte[pKeyInfo.PublicKey.cbData];

            fixed (byte* ptr = publicKey)
            {
                PlatformInterop.MoveMemory(ptr,
                    pKeyInfo.PublicKey.pbData, publicKey.Length);
            }

            return publicKey;
        }

        /// Retrieves the parameter from the algorithm field in the public key info structure.
        internal static unsafe byte[] GetPublicKeyParameters(CERT_PUBLIC_KEY_INFO pKeyInfo)
        {
            byte[] algParameters = new byte[pKeyInfo.Algorithm.Parameters.cbData];

            fixed (byte* ptr = algParameters)
            {
                PlatformInterop.MoveMemory(ptr, (byte*)((pKeyInfo.Algorithm.Parameters.pbData)),
                    algParameters.Length);
            }

            return algParameters;
        }

        /// Gets the number of optional extensions identified by the given certificate.
        internal static unsafe int GetExtensionCount(IntPtr hCertificate)
        {
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            if ( (cert != null) &&
                (cert->pCertInfo != null))
            {
                return ( int) cert->pCertInfo->cExtension;
            }
                // Could throw an exception, but we'll return zero instead
            else
            {
                return 0;
            }
        }

        /// Returns the object identifier for the given extension
        internal static unsafe string GetExtensionOid(IntPtr hExtension)
        {
            CERT_EXTENSION* cert_extension =
                (CERT_EXTENSION*) (void*) hExtension;

            return new string((sbyte*)(cert_extension->pszObjId));
        }

        /// Returns the value of the given extension.
        internal static unsafe byte[] GetExtensionValue(IntPtr hExtension)
        {
            CERT_EXTENSION* cert_extension =
                (CERT_EXTENSION*) (void*) hExtension;

            CRYPT_BLOB blob = cert_extension->Value;
            byte[] retVal = new byte[blob.cbData];
            fixed (byte* ptr  = retVal)
            {
                PlatformInterop.MoveMemory(ptr, (byte*)((blob.pbData)), blob.cbData);
            }
            return retVal;
        }

        /// Returns whether the given extension is critical.
        internal static unsafe bool IsExtensionCritical(IntPtr hExtension)
        {
            CERT_EXTENSION* cert_extension =
                (CERT_EXTENSION*) (void*) hExtension;

            return cert_extension->fCritical;
        }

        /// Returns the name of the key container associated with the certificate.
        internal static unsafe string GetKeyContainerName(IntPtr hCertificate)
        {
            string  name = "";
            int cbData = 1000;
            byte[] buffer = new byte[cbData];

            fixed (byte* ptr = buffer)
            {
                // get the key provider information of this certificate
                bool fResult = SecurityInterop.CertGetCertificateContextProperty(
                    (CERT_CONTEXT*) (void*) hCertificate,
                    CERT_KEY_PROV_INFO_PROP_ID,
                    new IntPtr(ptr),                    
                    ref cbData);

                if (!fResult)
                    return "";

                CryptProviderInfo* info = (CryptProviderInfo*) ptr;

                name = new string(info->pwszContainerName);
            }

            return name;
        }

        internal static unsafe void DeleteKeyContainers(IntPtr hCollection)
        {
            // The property holds the container and provider names after the struct, so it gets 512 bytes.
            byte* buffer = stackalloc byte[512];
            CryptProviderInfo* info = (CryptProviderInfo*) buffer;
            CERT_CONTEXT* hCert = null;
            int cbData;

            /// Delete the key container of each certificate in the store.
            while ((hCert =
                SecurityInterop.CertFindCertificateInStore(hCollection, X509_PKCS7_ENCODING,
                    0, CERT_FIND_ANY, IntPtr.Zero, hCert)) != null)
            {
                cbData = 512;

                IntPtr hProv = IntPtr.Zero;
                if (SecurityInterop.CertGetCertificateContextProperty(hCert,
                        CERT_KEY_PROV_INFO_PROP_ID,
                        info, ref cbData) )
                    WinSSL.CryptAcquireContext.Invoke(ref hProv, new string(info->pwszContainerName),
                       new string(info->pwszProvName), info->dwProvType, info->dwFlags | CRYPT_DELETEKEYSET);
            }
        }

        /// Returns the friendly name for the certificate.
        internal static unsafe string GetFriendlyName(IntPtr hCertificate)
        {
            string name = "";
            int cbData = 1000;
            byte[] buffer = new byte[cbData];

            fixed (byte* ptr = buffer)
            {

                // get the friendly name from the certificate context
                bool fResult = SecurityInterop.CertGetCertificateContextProperty(
                    (CERT_CONTEXT*) (void*) hCertificate,
                    CERT_FRIENDLY_NAME_PROP_ID,
                    ( IntPtr) ((void*) ptr),
                    ref cbData);
                if (!fResult)
                {
                    return "";
                }
                else
                {
                    if (cbData > 0)
                        name = new string((char*) ptr);

                }
                
            }//end searching for friendly name

            return name;
        }

        /// Opens a certificate store from PFX data.
        ///
        internal static unsafe IntPtr OpenStoreFromBytes(byte[] pbData, string szPassword)
        {
            IntPtr hCertStore = IntPtr.Zero;

            fixed (byte* ptr = pbData)
            {
                CRYPT_BLOB blob;

                blob.cbData = pbData.Length;
                blob.pbData = new IntPtr((void*) ptr);
                hCertStore = OpenStore(blob, szPassword);
            }

            return hCertStore;
        }

        internal static unsafe IntPtr OpenStore(CRYPT_BLOB blob, string szPassword)
        {

            UInt32 dwFlags = CRYPT_EXPORTABLE;
            IntPtr hCertStore = SecurityInterop.PFXImportCertStore(
                &blob,szPassword, dwFlags );

            // On failure, retry without a password when an empty one was given,
            // otherwise retry with the machine key set
            if (hCertStore == IntPtr.Zero)
            {
                if ( (szPassword != null) && (szPassword.Length == 0))
                    hCertStore = SecurityInterop.PFXImportCertStore(
                        &blob, (string) null,  dwFlags);
                else
                    hCertStore = SecurityInterop.PFXImportCertStore(
                        &blob, szPassword, (
                        CRYPT_MACHINE_KEYSET | dwFlags) );
            }

            if (hCertStore == IntPtr.Zero)
            {
                String errMsg = "Cannot open certificate store: " +
                               NativeHelpers.GetLastErrorMessage();
                throw new nsoftware.Sys.Internal.Public.NSSystemException(errMsg);
            }

            return hCertStore;
        }


        internal static unsafe SecHandle AcquireCredentials(int protocol, bool ftpTls,
            bool client, bool useDefaultCreds,
            int credentialFormat,
            string cipherList, string packageName, IntPtr hCertMy,
            SecHandle securityHandle)
        {

            SchannelCredentials credentials = new SchannelCredentials();

            credentials.rootStore = null;
            credentials.credentialCount = 0;
            credentials.mapperCount = 0;
            credentials.supportedAlgorithmCount = 0;
            credentials.minimumCipherStrength = 0;
            credentials.maximumCipherStrength = 0;
            credentials.mappers = null;
            credentials.certificateContexts = null;
            credentials.supportedAlgorithms = null;
            credentials.sessionLifespan = 0;
            credentials.version = SCHANNEL_CRED_VERSION;
            credentials.enabledProtocols = protocol;

            int credentialUse = SECPKG_CRED_OUTBOUND;
            int returnVal;
            ulong expiryTime;

            if (ftpTls == false)
            {
                if (client)
                    credentialUse = SECPKG_CRED_BOTH;
                else
                    credentialUse = SECPKG_CRED_INBOUND;
            }

            if (useDefaultCreds == true)
                credentials.flags = SCH_CRED_USE_DEFAULT_CREDS;
            else
                credentials.flags = SCH_CRED_NO_DEFAULT_CREDS;

            if (credentialUse == SECPKG_CRED_OUTBOUND)
                credentials.flags = credentials.flags | SCH_CRED_MANUAL_CRED_VALIDATION;

            credentials.credentialFormat = credentialFormat;

            if (securityHandle != null)
            {
                SecurityBase.FreeCredentialsHandle(securityHandle);
                securityHandle = null;
            }

            // Set up the local certificate
            if ( hCertMy != IntPtr.Zero )
            {
                CERT_CONTEXT* localCert =
                    (CERT_CONTEXT*) (void*) hCertMy;
                CERT_CONTEXT** certificateArgument =
                    &localCert;

                if ( *((IntPtr*) certificateArgument) != IntPtr.Zero )
                {
                    credentials.credentialCount = 1;
                    credentials.certificateContexts = certificateArgument;
                }
            }

            // Restrict the supported algorithms to the given identifiers
            if (cipherList.Length > 0 && !cipherList.Equals("*") )
            {
                string[] algorithmIdentifiers = cipherList.Split(';');
                ArrayList sequence = new ArrayList();

                foreach(string identifier in algorithmIdentifiers)
                {
                    sequence.Add (uint.Parse(identifier.StartsWith("0x") ?
                        identifier.Substring(2) : identifier,
                        System.Globalization.NumberStyles.HexNumber ));
                }

                uint[] algorithms = (uint[])sequence.ToArray(typeof(uint));

                credentials.supportedAlgorithmCount = ( uint) algorithms.Length;

                // Copied to the stack: a pointer from a fixed block would not stay pinned until
                // AcquireCredentialsHandle reads it below.
                uint* _ptr = stackalloc uint[algorithms.Length];
                for (int i = 0; i < algorithms.Length; i++)
                    _ptr[i] = algorithms[i];
                credentials.supportedAlgorithms = _ptr;
            }

            // Now create the security context
            securityHandle = new SecHandle();

            returnVal = SecurityBase.AcquireCredentialsHandle(null, 
                    packageName, 
                    credentialUse,
                    null,
                    &credentials, 
                    0, 
                    0, 
                    securityHandle,
                    &expiryTime);

            if ( returnVal != 0) // Failure
            {
                if (securityHandle != null)
                {
                    SecurityBase.FreeCredentialsHandle(securityHandle);
                    securityHandle = null;
                }

                string error = "Could not acquire security credentials: " +
                    NativeHelpers.FormatErrorMessage(returnVal);

                throw new
                    nsoftware.Sys.Internal.Public.NSSystemException(error);
            }

            return securityHandle;
        }

        /// Returns the DER encoding of the certificate.
        internal static unsafe byte[] GetDEREncoded(IntPtr hCertificate)
        {
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            if (cert == null)
                return new byte[0];

            byte[] encoded = new byte[cert->cbCertEncoded];
            System.Runtime.InteropServices.Marshal.Copy(new IntPtr(cert->pbCertEncoded), encoded, 0, encoded.Length);

            return encoded;
        }

        /// Returns the serial number as upper-case hex, most significant byte first. CryptoAPI
        /// stores it little-endian, so the bytes are read backwards, as FindCertificateByIssuerAndSerial
        /// does when it matches a serial number.
        internal static unsafe string GetSerialNumber(IntPtr hCertificate)
        {
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            if ( (cert == null) || (cert->pCertInfo == null) )
                return "";

            string serial = "";
            byte* ptr = (byte*)((cert->pCertInfo->SerialNumber).pbData);
            int i = cert->pCertInfo->SerialNumber.cbData;
            while (i > 0)
                serial += ptr[--i].ToString("X2");

            return serial;
        }

        /// Returns the length in bits of the certificate's public key.
        internal static unsafe int GetPublicKeyLength(IntPtr hCertificate)
        {
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            if ( (cert == null) || (cert->pCertInfo == null) )
                return 0;

            return SecurityInterop.CertGetPublicKeyLength(cert->dwCertEncodingType,
                new IntPtr(&cert->pCertInfo->SubjectPublicKeyInfo));
        }

        /// Returns a copy of the public key info; its pointers still refer into the certificate
        /// context, so it is valid only while the context is.
        internal static unsafe CERT_PUBLIC_KEY_INFO GetSubjectPublicKeyInfo(IntPtr hCertificate)
        {
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            if ( (cert == null) || (cert->pCertInfo == null) )
                return new CERT_PUBLIC_KEY_INFO();

            return cert->pCertInfo->SubjectPublicKeyInfo;
        }

        /// Steps through the extensions: zero gives the first, any other extension the one after
        /// it. The caller bounds the walk with GetExtensionCount.
        internal static unsafe IntPtr GetNextExtension(IntPtr hCertificate, IntPtr hExtension)
        {
            CERT_CONTEXT* cert =
                (CERT_CONTEXT*) (void*) hCertificate;

            if (hExtension == IntPtr.Zero)
            {
                if ( (cert == null) || (cert->pCertInfo == null) )
                    return IntPtr.Zero;

                return new IntPtr(cert->pCertInfo->rgExtension);
            }

            return new IntPtr(((CERT_EXTENSION*) (void*) hExtension) + 1);
        }

        /// Returns the subject names along the certificate's first chain, from the certificate
        /// itself up to the root.
        internal static unsafe ArrayList GetChainSubjects(IntPtr hCertificate)
        {
            ArrayList subjects = new ArrayList();
            IntPtr chainContext = CryptHelper.GetChainContext(hCertificate, 0);

            try
            {
                IntPtr chain = CryptHelper.GetChain(chainContext);
                if (CryptHelper.GetChainCount(chainContext) > 0)
                {
                    IntPtr element = CryptHelper.GetChainElement(chain);
                    int count = CryptHelper.GetChainElementCount(chain);
                    for (int i = 0; i < count; i++)
                    {
                        subjects.Add(GetSubjectName(CryptHelper.GetCertContext(element)));
                        element = CryptHelper.GetNextChainElement(element);
                    }
                }
            }
            finally
            {
                SecurityInterop.CertFreeCertificateChain(chainContext);
            }

            return subjects;
        }

        internal static string OidToName(string objectIdentifier)
        {
            if ( objectIdentifier.Equals("1.2.840.113549"))
                return "RSA";
            else if (objectIdentifier.Equals("1.2.840.113549.1"))
                return "PKCS";
            else if (objectIdentifier.Equals("1.2.840.113549.2"))
                return "RSA_HASH";
            else if (objectIdentifier.Equals("1.2.840.113549.3"))
                return "RSA_ENCRYPT";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1"))
                return "PKCS_1";
            else if (objectIdentifier.Equals("1.2.840.113549.1.2"))
                return "PKCS_2";
            else if (objectIdentifier.Equals("1.2.840.113549.1.3"))
                return "PKCS_3";
            else if (objectIdentifier.Equals("1.2.840.113549.1.4"))
                return "PKCS_4";
            else if (objectIdentifier.Equals("1.2.840.113549.1.5"))
                return "PKCS_5";
            else if (objectIdentifier.Equals("1.2.840.113549.1.6"))
                return "PKCS_6";
            else if (objectIdentifier.Equals("1.2.840.113549.1.7"))
                return "PKCS_7";
            else if (objectIdentifier.Equals("1.2.840.113549.1.8"))
                return "PKCS_8";
            else if (objectIdentifier.Equals("1.2.840.113549.1.9"))
                return "PKCS_9";
            else if (objectIdentifier.Equals("1.2.840.113549.1.10"))
                return "PKCS_10";
            else if (objectIdentifier.Equals("1.2.840.113549.1.12"))
                return "PKCS_12";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.2"))
                return "RSA_MD2";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.3"))
                return "RSA_MD4";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.4"))
                return "RSA_MD5";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.1"))
                return "RSA_RSA";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.2"))
                return "RSA_MD2RSA";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.3"))
                return "RSA_MD4RSA";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.4"))
                return "RSA_MD5RSA";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.5"))
                return "RSA_SHA1RSA";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.6"))
                return "RSA_SETOAEP_RSA";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.11"))
                return "RSA_SHA256RSA";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.12"))
                return "RSA_SHA384RSA";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.13"))
                return "RSA_SHA512RSA";
            else if (objectIdentifier.Equals("1.2.840.113549.1.1.14"))
                return "RSA_SHA224RSA";
            else if (objectIdentifier.Equals("1.2.840.113549.1.3.1"))
                return "RSA_DH";
            else if (objectIdentifier.Equals("1.2.840.113549.1.7.1"))
                return "RSA_data";
            else if (objectIdentifier.Equals("1.2.840.113549.1.7.2"))
                return "RSA_signedData";
            else if (objectIdentifier.Equals("1.2.840.113549.1.7.3"))
                return "RSA_envelopedData";
            else if (objectIdentifier.Equals("1.2.840.113549.1.7.4"))
                return "RSA_signEnvData";
            else if (objectIdentifier.Equals("1.2.840.113549.1.7.5"))
                return "RSA_digestedData";
            else if (objectIdentifier.Equals("1.2.840.113549.1.7.5"))
                return "RSA_hashedData";
            else if (objectIdentifier.Equals("1.2.840.113549.1.7.6"))
                return "RSA_encryptedData";
            else if (objectIdentifier.Equals("1.2.840.113549.1.9.1"))
                return "RSA_emailAddr";
            else if (objectIdentifier.Equals("1.2.840.113549.1.9.2"))
                return "RSA_unstructName";
            else if (objectIdentifier.Equals("1.2.840.113549.1.9.3"))
                return "RSA_contentType";
            else if (objectIdentifier.Equals("1.2.840.113549.1.9.4"))
                return "RSA_messageDigest";
            else if (objectIdentifier.Equals("1.2.840.113549.1.9.5"))
                return "RSA_signingTime";
            else if (objectIdentifier.Equals("1.2.840.113549.1.9.6"))
                return "RSA_counterSign";
            else if (objectIdentifier.Equals("1.2.840.113549.1.9.7"))
                return "RSA_challengePwd";
            else if (objectIdentifier.Equals("1.2.840.113549.1.9.8"))
                return "RSA_unstructAddr";
            else if (objectIdentifier.Equals("1.2.840.113549.1.9.9"))
                return "RSA_extCertAttrs";
            else if (objectIdentifier.Equals("1.2.840.113549.1.9.15"))
                return "RSA_SMIMECapabilities";
            else if (objectIdentifier.Equals("1.2.840.113549.1.9.15.1"))
                return "RSA_preferSignedData";
            else if (objectIdentifier.Equals("1.2.840.113549.3.2"))
                return "RSA_RC2CBC";
            else if (objectIdentifier.Equals("1.2.840.113549.3.4"))
                return "RSA_RC4";
            else if (objectIdentifier.Equals("1.2.840.113549.3.7"))
                return "RSA_DES_EDE3_CBC";
            else if (objectIdentifier.Equals("1.2.840.113549.3.9"))
                return "RSA_RC5_CBCPad";
            else if (objectIdentifier.Equals("1.2.840.10046"))
                return "ANSI_x942";
            else if (objectIdentifier.Equals("1.2.840.10046.2.1"))
                return "ANSI_x942_DH";
            else if (objectIdentifier.Equals("1.2.840.10040"))
                return "X957";
            else if (objectIdentifier.Equals("1.2.840.10040.4.1"))
                return "X957_DSA";
            else if (objectIdentifier.Equals("1.2.840.10040.4.3"))
                return "DATA_STRUCTURE";
            else if (objectIdentifier.Equals("2.5"))
                return "DS";
            else if (objectIdentifier.Equals("2.5.8"))
                return "DSALG";
            else if (objectIdentifier.Equals("2.5.8.1"))
                return "DSALG_CRPT";
            else if (objectIdentifier.Equals("2.5.8.2"))
                return "DSALG_HASH";
            else if (objectIdentifier.Equals("2.5.8.3"))
                return "DSALG_SIGN";
            else if (objectIdentifier.Equals("2.5.8.1.1"))
                return "DSALG_RSA";
            else if (objectIdentifier.Equals("1.3.14"))
                return "OIW";
            else if (objectIdentifier.Equals("1.3.14.3.2"))
                return "OIWSEC";
            else if (objectIdentifier.Equals("1.3.14.3.2.2"))
                return "OIWSEC_md4RSA";
            else if (objectIdentifier.Equals("1.3.14.3.2.3"))
                return "OIWSEC_md5RSA";
            else if (objectIdentifier.Equals("1.3.14.3.2.4"))
                return "OIWSEC_md4RSA2";
            else if (objectIdentifier.Equals("1.3.14.3.2.6"))
                return "OIWSEC_desECB";
            else if (objectIdentifier.Equals("1.3.14.3.2.7"))
                return "OIWSEC_desCBC";
            else if (objectIdentifier.Equals("1.3.14.3.2.8"))
                return "OIWSEC_desOFB";
            else if (objectIdentifier.Equals("1.3.14.3.2.9"))
                return "OIWSEC_desCFB";
            else if (objectIdentifier.Equals("1.3.14.3.2.10"))
                return "OIWSEC_desMAC";
            else if (objectIdentifier.Equals("1.3.14.3.2.11"))
                return "OIWSEC_rsaSign";
            else if (objectIdentifier.Equals("1.3.14.3.2.12"))
                return "OIWSEC_dsa";
            else if (objectIdentifier.Equals("1.3.14.3.2.13"))
                return "OIWSEC_shaDSA";
            else if (objectIdentifier.Equals("1.3.14.3.2.14"))
                return "OIWSEC_mdc2RSA";
            else if (objectIdentifier.Equals("1.3.14.3.2.15"))
                return "OIWSEC_shaRSA";
            else if (objectIdentifier.Equals("1.3.14.3.2.16"))
                return "OIWSEC_dhCommMod";
            else if (objectIdentifier.Equals("1.3.14.3.2.17"))
                return "OIWSEC_desEDE";
            else if (objectIdentifier.Equals("1.3.14.3.2.18"))
                return "OIWSEC_sha";
            else if (objectIdentifier.Equals("1.3.14.3.2.19"))
                return "OIWSEC_mdc2";
            else if (objectIdentifier.Equals("1.3.14.3.2.20"))
                return "OIWSEC_dsaComm";
            else if (objectIdentifier.Equals("1.3.14.3.2.21"))
                return "OIWSEC_dsaCommSHA";
            else if (objectIdentifier.Equals("1.3.14.3.2.22"))
                return "OIWSEC_rsaXchg";
            else if (objectIdentifier.Equals("1.3.14.3.2.23"))
                return "OIWSEC_keyHashSeal";
            else if (objectIdentifier.Equals("1.3.14.3.2.24"))
                return "OIWSEC_md2RSASign";
            else if (objectIdentifier.Equals("1.3.14.3.2.25"))
                return "OIWSEC_md5RSASign";
            else if (objectIdentifier.Equals("1.3.14.3.2.26"))
                return "OIWSEC_sha1";
            else if (objectIdentifier.Equals("1.3.14.3.2.27"))
                return "OIWSEC_dsaSHA1";
            else if (objectIdentifier.Equals("1.3.14.3.2.28"))
                return "OIWSEC_dsaCommSHA1";
            else if (objectIdentifier.Equals("1.3.14.3.2.29"))
                return "OIWSEC_sha1RSASign";
            else if (objectIdentifier.Equals("1.3.14.7.2"))
                return "OIWDIR";
            else if (objectIdentifier.Equals("1.3.14.7.2.1"))
                return "OIWDIR_CRPT";
            else if (objectIdentifier.Equals("1.3.14.7.2.2"))
                return "OIWDIR_HASH";
            else if (objectIdentifier.Equals("1.3.14.7.2.3"))
                return "OIWDIR_SIGN";
            else if (objectIdentifier.Equals("1.3.14.7.2.2.1"))
                return "OIWDIR_md2";
            else if (objectIdentifier.Equals("1.3.14.7.2.3.1"))
                return "OIWDIR_md2RSA";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1"))
                return "INFOSEC";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.1"))
                return "INFOSEC_sdnsSignature";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.2"))
                return "INFOSEC_mosaicSignature";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.3"))
                return "INFOSEC_sdnsConfidentiality";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.4"))
                return "INFOSEC_mosaicConfidentiality";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.5"))
                return "INFOSEC_sdnsIntegrity";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.6"))
                return "INFOSEC_mosaicIntegrity";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.7"))
                return "INFOSEC_sdnsTokenProtection";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.8"))
                return "INFOSEC_mosaicTokenProtection";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.9"))
                return "INFOSEC_sdnsKeyManagement";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.10"))
                return "INFOSEC_mosaicKeyManagement";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.11"))
                return "INFOSEC_sdnsKMandSig";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.12"))
                return "INFOSEC_mosaicKMandSig";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.13"))
                return "INFOSEC_SuiteASignature";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.14"))
                return "INFOSEC_SuiteAConfidentiality";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.15"))
                return "INFOSEC_SuiteAIntegrity";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.16"))
                return "INFOSEC_SuiteATokenProtection";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.17"))
                return "INFOSEC_SuiteAKeyManagement";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.18"))
                return "INFOSEC_SuiteAKMandSig";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.19"))
                return "INFOSEC_mosaicUpdatedSig";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.20"))
                return "INFOSEC_mosaicKMandUpdSig";
            else if (objectIdentifier.Equals("2.16.840.1.101.2.1.1.21"))
                return "INFOSEC_mosaicUpdatedInteg";

            // Unknown
            return objectIdentifier;
        }

        /// Checks whether the name, as given or with its components in reverse order,
        /// occurs in the other string.
        internal static bool MatchesDistinguishedName(string s1, string s2)
        {
            int i;

            if ( s2.IndexOf(s1) >= 0 )
                return true;

            string[] parts = s1.Split(',');

            s1 = "";
            for (i = 0; i < parts.Length; i++)
            {
                string comp = parts[i].Trim();
                s1 = ( s1.Length > 0) ? comp + ", " + s1 : comp;
            }

            return (s2.IndexOf(s1) >= 0 );

        }
#endif //LITE
    }
}
