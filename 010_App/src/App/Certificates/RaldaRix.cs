/*
 * Wraps one Windows certificate store and answers lookups, key exports, imports and issuing
 * requests against it, plus small text and stream helpers used by the component. The caller opens
 * a store with OpenStore. A Find call then selects a certificate and records its subject, encoded
 * bytes and a CertData snapshot in fields. ExportPfxFile and CreateCertificateRequest read those
 * fields later, so they depend on an earlier Find. Chain building leaves the open store and
 * searches every current-user store, then every local-machine store, for issuers. Key material
 * leaves the platform providers as RSAParameters or DSAParameters and is rebuilt as BigNumber
 * values for the component's own encoders.
 */
namespace App.Certificates {
using System;
using System.Text;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
/// <summary>
/// Holds at most one open X509Store at a time. Most public methods read the store field, so
/// OpenStore must run first.
/// </summary>
internal sealed class CertificateStore : CodecBase, ICertStore {
    protected internal CertificateStore() : base(new object()) { }
    /// <summary>
    /// Replaced by every BuildCertificateInfo call, even when nothing matches.
    /// CreateCertificateRequest reads it back to find the certificate whose private key signs.
    /// </summary>
    private CertData certificateInfo = null;
    /// <summary>
    /// Set by OpenStore and set back to null by CloseStore. The import methods call Open and Close
    /// on it again around each Add.
    /// </summary>
    private System.Security.Cryptography.X509Certificates.X509Store store = null;
    /// <summary>
    /// The subject name from the most recent search. ExportPfxFile uses it as its filter and
    /// CreateCertificateRequest uses it as the issuer name.
    /// </summary>
    private string subject = EmptyString;
    /// <summary>
    /// Taken from OpenStore. It protects the PKCS#12 bytes built by the add methods and is passed
    /// on when CreateCertificateRequest exports the signing key.
    /// </summary>
    private string password = EmptyString;
    /// <summary>
    /// The search bytes from the most recent search after ByteSegments.kt. CreateCertificateRequest
    /// passes them back to the public-key lookups.
    /// </summary>
    private byte[] encodedCertificate = EmptyBytes;
    /// <summary>
    /// The store is closed only on the disposing path. The base class still gets its call in both
    /// cases.
    /// </summary>
    public override void ReleaseResources(bool disposing) {
        if (disposing) this.CloseStore();
        base.ReleaseResources(disposing);
    }
    /// <summary>
    /// A location of 0 selects CurrentUser and any other value selects LocalMachine. The name bytes
    /// go through ByteSegments.GetString before the store is built. The store is opened ReadWrite, so the
    /// lookups, Remove and the later Add calls all work on it.
    /// </summary>
    public void OpenStore(int location, byte[] storeName, string storePassword) {
        password = storePassword;
        store = new System.Security.Cryptography.X509Certificates.X509Store(ByteSegments.GetString(storeName),
            location == 0 ?
            System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser :
            System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine
            );
        store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadWrite);
    }
    /// <summary>
    /// Setting the field to null after Close means a second call, or ReleaseResources after an
    /// explicit close, does nothing.
    /// </summary>
    public void CloseStore() {
        if (store != null) {
            store.Close();
            store = null;
        }
    }
    /// <summary>
    /// Searches by subject or encoded bytes only, because the empty issuer and serial skip the
    /// issuer branch in BuildCertificateInfo.
    /// </summary>
    public CertData FindCertificate(string subjectName, byte[] encoded) {
        return BuildCertificateInfo("", "", subjectName, encoded);
    }
    /// <summary>
    /// The empty subject disables both subject branches, so only the issuer-and-serial test or the
    /// encoded-bytes test can select a certificate.
    /// </summary>
    public CertData FindCertificateByIssuer(string issuer, string serialNumber) {
        return BuildCertificateInfo(issuer, serialNumber, "", null);
    }
    /// <summary>
    /// Scans every certificate in the open store and keeps the last one accepted. Exact tests can
    /// replace an earlier match, but the loose subject test only applies while nothing has matched.
    /// It also saves the search subject and bytes in fields for later calls. With no match it
    /// stores and returns a new, unfilled CertData.
    /// </summary>
    public CertData BuildCertificateInfo(string issuer, string serialNumber, string subjectName, byte[] encoded) {
        System.Security.Cryptography.X509Certificates.X509Certificate2 match = null;
        subject = subjectName;
        encodedCertificate = ByteSegments.kt(encoded);
        foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert in store.Certificates) {
            // When both issuer and serial number are given, only this exact pair test runs for
            // each certificate. Subject and byte tests are skipped even if the pair never matches.
            if (issuer.Length > 0 && serialNumber.Length > 0) {
                if (issuer.Equals(cert.Issuer) && serialNumber.Equals(cert.SerialNumber)) {
                    match = cert;
                }
            } else if (subjectName.Length > 0 && subjectName.Equals(cert.Subject)) {
                match = cert;
            } else if ((match == null && subjectName.Length > 0) && PemCodec.ContainsUsage(subjectName, cert.Subject)) {
                match = cert;
            } else if (ByteSegments.e(PemCodec.DecodeBase64Block(encoded), cert.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Cert))) {
                match = cert;
            }
        }

        certificateInfo = new CertData();
        if (match == null)
            return certificateInfo;

        // Copies the match into CertData: raw bytes, validity text, extensions, reversed issuer
        // and subject names, display name, key algorithm and size, serial, signature algorithm,
        // hashes, version and friendly name.
        certificateInfo.kX(ByteSegments.kt(match.RawData));
        certificateInfo.kV(this.FormatNotBefore(match));
        certificateInfo.ky(this.FormatNotAfter(match));
        certificateInfo.kB(this.GetExtensions(match));
        certificateInfo.kc(this.ReverseDistinguishedName(match.Issuer));
        certificateInfo.ke(this.GetFriendlyNameOrSubject(match));
        certificateInfo.kQ(this.GetKeyAlgorithmName(match));
        certificateInfo.kh(match.PublicKey.Key.KeySize);
        certificateInfo.kl(match.SerialNumber);
        certificateInfo.kM(this.GetSignatureAlgorithmName(match));
        certificateInfo.kz(this.ReverseDistinguishedName(match.Subject));
        // The MD5 and SHA1 fingerprints are computed over the full DER bytes, so they match the
        // usual thumbprint values for the certificate.
        certificateInfo.ps(PemCodec.ComputeHashString("MD5", match.RawData));
        certificateInfo.pJ(PemCodec.ComputeHashString("SHA1", match.RawData));
        certificateInfo.pp(this.GetVersionName(match));
        certificateInfo.pk(match.FriendlyName);
        return certificateInfo;
    }
    /// <summary>
    /// Reverses the order of the relative names. For example, "CN=a, O=b, C=US" splits on ", " into
    /// CN=a, O=b and C=US, and comes back as "C=US, O=b, CN=a". Stray commas at the ends of each
    /// part are trimmed.
    /// </summary>
    private string ReverseDistinguishedName(string name) {
        String[] parts = name.Split(new String[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
        name = "";
        foreach (string part in parts)
            name = name.Length > 0 ? part.Trim(',') + ", " + name : part.Trim(',');

        return name;
    }
    /// <summary>
    /// A certificate is removed when the name equals either its friendly name or its subject, so
    /// one call can remove several certificates.
    /// </summary>
    public void RemoveCertificates(string name) {
        foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert
            in store.Certificates) {
            if (name.Equals(cert.FriendlyName) || name.Equals(cert.Subject)) {
                store.Remove(cert);
            }
        }
    }
    /// <summary>
    /// Uses a two-digit day, an abbreviated month name, a four-digit year and 24-hour time.
    /// NotBefore is given in local time.
    /// </summary>
    protected internal string FormatNotBefore(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) {
        return DateTimeValue.FormatDateTime(certificate.NotBefore, "dd-MMM-yyyy HH:mm:ss");
    }
    /// <summary>
    /// Same format as FormatNotBefore, applied to the end of the validity period.
    /// </summary>
    protected internal string FormatNotAfter(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) {
        return DateTimeValue.FormatDateTime(certificate.NotAfter, "dd-MMM-yyyy HH:mm:ss");
    }
    /// <summary>
    /// Keeps every extension in certificate order as its OID string, raw DER value and critical
    /// flag. The values are not decoded.
    /// </summary>
    protected internal NativeObjectList GetExtensions(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) {
        NativeObjectList extensions = new NativeObjectList();
        foreach (System.Security.Cryptography.X509Certificates.X509Extension extension in certificate.Extensions) {
            extensions.Add(new TaggedBytes(extension.Oid.Value, extension.RawData, extension.Critical));
        }
        return extensions;
    }
    /// <summary>
    /// Falls back to the subject when the friendly name is empty, so the result is always some
    /// usable label.
    /// </summary>
    protected internal string GetFriendlyNameOrSubject(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) {
        return certificate.FriendlyName.Length > 0 ? certificate.FriendlyName : certificate.Subject;
    }
    /// <summary>
    /// The last certificate whose friendly name or subject equals the name is used. The RSA or DSA
    /// private key is exported with its private parts and rebuilt as DER structures. The return
    /// value is EmptyString when nothing matches or the key is of another type.
    /// </summary>
    public string ExportPrivateKeyPem(string name, string keyPassword) {
        System.Security.Cryptography.X509Certificates.X509Certificate2 match = null;
        foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert in store.Certificates) {
            if (name.Equals(cert.FriendlyName) || name.Equals(cert.Subject)) {
                match = cert;
            }
        }
        if (match != null) {
            if (match.PrivateKey is System.Security.Cryptography.RSA) {
                System.Security.Cryptography.RSAParameters rsaParameters =
                    ((System.Security.Cryptography.RSA)match.PrivateKey).ExportParameters(true);
                RsaPrivateKeyEncoder rsaEncoder = new RsaPrivateKeyEncoder();
                // The assignments follow the PKCS#1 RSAPrivateKey field order: version 0, modulus,
                // public exponent, private exponent, both primes, both CRT exponents and the
                // coefficient.
                rsaEncoder.s.Value = 0;
                rsaEncoder.adx.Content = new BigNumber(1, rsaParameters.Modulus).V();
                rsaEncoder.J.Content = new BigNumber(1, rsaParameters.Exponent).V();
                rsaEncoder.ady.Content = new BigNumber(1, rsaParameters.D).V();
                rsaEncoder.p.Content = new BigNumber(1, rsaParameters.P).V();
                rsaEncoder.w.Content = new BigNumber(1, rsaParameters.Q).V();
                rsaEncoder.f.Content = new BigNumber(1, rsaParameters.DP).V();
                rsaEncoder.g.Content = new BigNumber(1, rsaParameters.DQ).V();
                rsaEncoder.u.Content = new BigNumber(1, rsaParameters.InverseQ).V();
                rsaEncoder.adz.keepEncoding = false;
                // Wraps the RSA structure as the private-key octet string of a PrivateKeyInfo with
                // version 0. The algorithm field uses the same OidCatalog.k value that the RSA
                // checks elsewhere compare against.
                global::PrivateKeyInfo keyInfo = new global::PrivateKeyInfo();
                keyInfo.s.Value = 0;
                keyInfo.abn.Header.Identifier = OidCatalog.k;
                keyInfo.abo.Content = rsaEncoder.GetEncodedBytes();
                keyInfo.abp.keepEncoding = false;
                return ByteSegments.GetString(ByteSegments.B(keyInfo.GetEncodedBytes(), "RSA PRIVATE KEY"));
            } else if (match.PrivateKey is System.Security.Cryptography.DSA) {
                System.Security.Cryptography.DSAParameters dsaParameters =
                    ((System.Security.Cryptography.DSACryptoServiceProvider)match.PrivateKey).ExportParameters(true);
                DsaParametersEncoder parametersEncoder = new DsaParametersEncoder();

                // Places the DSA domain values p, q and g in the algorithm parameters. Only the
                // private value x goes into the key octet string.
                parametersEncoder.s.Content = new BigNumber(1, dsaParameters.P).V();
                parametersEncoder.J.Content = new BigNumber(1, dsaParameters.Q).V();
                parametersEncoder.aec.Content = new BigNumber(1, dsaParameters.G).V();
                DsaPrivateKeyEncoder keyEncoder = new DsaPrivateKeyEncoder();
                keyEncoder.Content = new BigNumber(1, dsaParameters.X).V();
                global::PrivateKeyInfo keyInfo = new global::PrivateKeyInfo();
                keyInfo.s.Value = 0;
                keyInfo.abn.Header.Identifier = OidCatalog.s;
                keyInfo.abn.Body.SetKeepEncoding(true);
                keyInfo.abn.Body = parametersEncoder;
                keyInfo.abo.Content = keyEncoder.GetEncodedBytes();
                keyInfo.abp.keepEncoding = false;
                return ByteSegments.GetString(ByteSegments.B(keyInfo.GetEncodedBytes(), "DSA PRIVATE KEY"));}}
        return EmptyString;}
    /// <summary>
    /// Uses the same last-match rule on friendly name or subject. Returns false both when nothing
    /// matches and when the match has no private key.
    /// </summary>
    public bool HasPrivateKey(string name) {
        System.Security.Cryptography.X509Certificates.X509Certificate2 match = null;
        foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert in store.Certificates) {
            if (name.Equals(cert.FriendlyName) || name.Equals(cert.Subject)) { match = cert; }
        }
        if (match != null)
            return match.HasPrivateKey;
        return false;}
    /// <summary>
    /// Reads the container name through the public key's CSP information. The key must implement
    /// ICspAsymmetricAlgorithm, or the cast throws InvalidCastException. Returns EmptyString when
    /// nothing matches.
    /// </summary>
    public string GetKeyContainerName(string name) {
        System.Security.Cryptography.X509Certificates.X509Certificate2 match = null;
        foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert in store.Certificates) {
            if (name.Equals(cert.FriendlyName) || name.Equals(cert.Subject)) { match = cert; }
        }
        if (match != null)
            return ((System.Security.Cryptography.ICspAsymmetricAlgorithm)match.PublicKey.Key).CspKeyContainerInfo.KeyContainerName;
        return EmptyString;
    }
    /// <summary>
    /// Matches on subject only, never on friendly name. An exact match or a match on the encoded
    /// key bytes replaces an earlier one, and the loose subject test applies only before any match.
    /// Returns EmptyString when nothing matches or the key is neither of the two supported
    /// algorithms.
    /// </summary>
    public string ExportPublicKeyPem(string name, byte[] publicKey) {
        System.Security.Cryptography.X509Certificates.X509Certificate2 match = null;
        foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert in store.Certificates) {
            if (name.Equals(cert.Subject)) {
                match = cert;
            } else if (match == null && PemCodec.ContainsUsage(name, cert.Subject)) {
                match = cert;
            } else if (ByteSegments.e(publicKey, cert.PublicKey.EncodedKeyValue.RawData)) {
                match = cert;
            }
        }

        if (match != null) {
            if (match.PublicKey.Oid.Value.Equals(OidCatalog.k)) {
                byte[] keyBytes = match.GetPublicKey();
                // The raw key is copied one byte to the right. The leading zero byte fills the DER
                // BIT STRING unused-bits count: for example, 270 key bytes become 271 bits-string
                // bytes starting with 0.
                byte[] bitString = new byte[keyBytes.Length + 1];
                Array.Copy(keyBytes, 0, bitString, 1, keyBytes.Length);

                SubjectPublicKeyInfoHolder keyInfo = new SubjectPublicKeyInfoHolder();
                keyInfo.Algorithm.Header.Identifier = OidCatalog.k;
                keyInfo.PublicKeyBits.Content = bitString;
                return ByteSegments.GetString(ByteSegments.B(keyInfo.GetEncodedBytes(), "RSA PUBLIC KEY"));
            } else if (match.PublicKey.Oid.Value.Equals(OidCatalog.s)) {
                // The DSA domain parameters are decoded from the certificate's encoded parameters
                // as a SEQUENCE (tag 0x30) and reused as the algorithm parameters of the output.
                Asn1Element parameters = new Asn1Element();
                parameters.SetTag(0x30);
                parameters.DecodeComplete(match.PublicKey.EncodedParameters.RawData);
                byte[] keyBytes = match.GetPublicKey();
                byte[] bitString = new byte[keyBytes.Length + 1];
                Array.Copy(keyBytes, 0, bitString, 1, keyBytes.Length);

                SubjectPublicKeyInfoHolder keyInfo = new SubjectPublicKeyInfoHolder();
                keyInfo.Algorithm.Header.Identifier = OidCatalog.s;
                keyInfo.Algorithm.Body.keepEncoding = true;
                keyInfo.Algorithm.Body.Tag = 48;
                keyInfo.Algorithm.Body = parameters;
                keyInfo.PublicKeyBits.Content = bitString;
                return ByteSegments.GetString(ByteSegments.B(keyInfo.GetEncodedBytes(), "DSA PUBLIC KEY"));}}
        return EmptyString;}
    /// <summary>
    /// GetKeyAlgorithm returns the algorithm OID as a string. Only the two known OIDs map to names,
    /// and any other OID gives an empty string.
    /// </summary>
    protected internal string GetKeyAlgorithmName(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) {
        string algorithm = certificate.GetKeyAlgorithm();
        if (algorithm.Equals(OidCatalog.k))
            return CertificateData.RsaAlgorithmName;
        if (algorithm.Equals(OidCatalog.s))
            return CertificateData.DsaAlgorithmName;
        return "";}
    /// <summary>
    /// Three OIDs have fixed names here. Every other OID is resolved by PemCodec.MapOidToName.
    /// </summary>
    protected internal string GetSignatureAlgorithmName(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) {
        if (certificate.SignatureAlgorithm.Value.Equals(OidCatalog.JX))
            return "sha1RSA";
        if (certificate.SignatureAlgorithm.Value.Equals(OidCatalog.f))
            return "RSA_SHA1RSA";
        if (certificate.SignatureAlgorithm.Value.Equals(OidCatalog.J))
            return "DATA_STRUCTURE";
        return PemCodec.MapOidToName(certificate.SignatureAlgorithm.Value);}
    /// <summary>
    /// Version values outside 1 to 3 give an empty string rather than an error.
    /// </summary>
    protected internal string GetVersionName(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate) {
        switch (certificate.Version) {
            case 1: return "V1";
            case 2: return "V2";
            case 3: return "V3";
            default: return "";}}
    /// <summary>
    /// Reports every certificate in store order to the manager. Each certificate is passed as the
    /// ByteSegments.B result for the CERTIFICATE label, together with four values read from a
    /// CertificateData built on it.
    /// </summary>
    public void EnumerateCertificates(CertificateManager manager) {
        for (int index = 0; index < store.Certificates.Count; index++) {
            byte[] pem = ByteSegments.B(store.Certificates[index].RawData, "CERTIFICATE");
            CertificateData data = new CertificateData(pem);
            manager.WriteCertificateFlagLine(pem, data.GetSubject(), data.GetDistinguishedName(), data.GetSerialNumber(), data.HasPrivateKey());}}
    /// <summary>
    /// Does the same lookup as ExportPrivateKeyPem but returns key objects from KeyAlgorithmFactory
    /// instead of text. Returns null when nothing matches or the key is neither RSA nor DSA.
    /// ExportParameters(true) requires the key to be exportable, which the import methods here
    /// request.
    /// </summary>
    public PrivateKeyInfo ExportPrivateKey(string name, string keyPassword) {
        System.Security.Cryptography.X509Certificates.X509Certificate2 match = null;
        foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert in store.Certificates) {
            if (name.Equals(cert.FriendlyName) || name.Equals(cert.Subject)) { match = cert; }
        }
        if (match != null) {
            if (match.PrivateKey is System.Security.Cryptography.RSA) {
                System.Security.Cryptography.RSAParameters rsaParameters =
                    ((System.Security.Cryptography.RSA)match.PrivateKey).ExportParameters(true);
                RsaKeyParams rsaSpec = new RsaKeyParams(
                    new BigNumber(1, rsaParameters.Modulus), new BigNumber(1, rsaParameters.Exponent),
                    new BigNumber(1, rsaParameters.D),
                    new BigNumber(1, rsaParameters.P), new BigNumber(1, rsaParameters.Q),
                    new BigNumber(1, rsaParameters.DP), new BigNumber(1, rsaParameters.DQ),
                    new BigNumber(1, rsaParameters.InverseQ));
                KeyAlgorithmFactory factory = KeyAlgorithmFactory.n("RSA");
                return factory.t(rsaSpec);
            } else if (match.PrivateKey is System.Security.Cryptography.DSA) {
                System.Security.Cryptography.DSAParameters dsaParameters =
                    ((System.Security.Cryptography.DSA)match.PrivateKey).ExportParameters(true);
                // The DSA spec takes the private value first, then p, q and g.
                DsaKeyParamsSpec dsaSpec = new DsaKeyParamsSpec(
                    new BigNumber(1, dsaParameters.X), new BigNumber(1, dsaParameters.P),
                    new BigNumber(1, dsaParameters.Q),
                    new BigNumber(1, dsaParameters.G));
                KeyAlgorithmFactory factory = KeyAlgorithmFactory.n("DSA");
                return factory.t(dsaSpec);}}
        return null;}
    /// <summary>
    /// Same matching rules as ExportPublicKeyPem. Only keys held by the CryptoServiceProvider
    /// classes are converted, and ExportParameters(false) reads just the public parts. Returns null
    /// otherwise.
    /// </summary>
    public PublicKeyInfo ExportPublicKey(string name, byte[] publicKey) {
        System.Security.Cryptography.X509Certificates.X509Certificate2 match = null;
        foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert in store.Certificates) {
            if (name.Equals(cert.Subject)) {
                match = cert;
            } else if (match == null && PemCodec.ContainsUsage(name, cert.Subject)) {
                match = cert;
            } else if (ByteSegments.e(publicKey, cert.PublicKey.EncodedKeyValue.RawData)) {
                match = cert;
            }
        }
        if (match != null) {
            if (match.PublicKey.Key is System.Security.Cryptography.RSACryptoServiceProvider) {
                System.Security.Cryptography.RSAParameters rsaParameters =
                    ((System.Security.Cryptography.RSACryptoServiceProvider)match.PublicKey.Key).ExportParameters(false);
                BigNumber modulus = new BigNumber(1, rsaParameters.Modulus);
                BigNumber exponent = new BigNumber(1, rsaParameters.Exponent);

                IRsaPublicKeySpec rsaSpec = new IRsaPublicKeySpec(modulus, exponent);
                KeyAlgorithmFactory factory = KeyAlgorithmFactory.n("RSA");

                return factory.O(rsaSpec);
            } else if (match.PublicKey.Key is System.Security.Cryptography.DSACryptoServiceProvider) {
                System.Security.Cryptography.DSAParameters dsaParameters =
                    ((System.Security.Cryptography.DSACryptoServiceProvider)match.PublicKey.Key).ExportParameters(false);
                BigNumber publicValue = new BigNumber(1, dsaParameters.Y);
                BigNumber prime = new BigNumber(1, dsaParameters.P);
                BigNumber subprime = new BigNumber(1, dsaParameters.Q);
                BigNumber generator = new BigNumber(1, dsaParameters.G);

                DsaPublicKeySpec dsaSpec = new DsaPublicKeySpec(publicValue, prime, subprime, generator);
                KeyAlgorithmFactory factory = KeyAlgorithmFactory.n("DSA");

                return factory.O(dsaSpec);}}
        return null;}
    /// <summary>
    /// Direct handle access is not supported, so both handle methods always throw EngineException
    /// 702.
    /// </summary>
    public System.IntPtr GetHandle() {
        throw new EngineException(702, "Functionality not available");
    }
    public void SetHandle(System.IntPtr handle) {
        throw new EngineException(702, "Functionality not available");
    }
    /// <summary>
    /// No selection is kept, so the result is always -1.
    /// </summary>
    public int GetSelectedIndex() {
        return -1;
    }
    /// <summary>
    /// The first element is the certificate found by friendly name or subject, followed by its
    /// issuers in order up the chain. The array is empty when nothing matches.
    /// </summary>
    public CertificateData[] FindCertificateChain(string name) {
        NativeObjectList chain = new NativeObjectList();
        System.Security.Cryptography.X509Certificates.X509Certificate2 match = null;
        foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert in store.Certificates) {
            if (name.Equals(cert.FriendlyName) || name.Equals(cert.Subject)) {
                match = cert;
            }
        }
        if (match != null) {
            byte[] pem = ByteSegments.B(match.RawData, "CERTIFICATE");
            chain.Add(new CertificateData(pem));
            this.AppendIssuerChain(match.Subject, match.Issuer, chain);
        }
        return (CertificateData[]) chain.ToArray(typeof(CertificateData));
    }
    /// <summary>
    /// Follows issuer names by exact subject string match. It searches every current-user store
    /// first, then every local-machine store. The first certificate found is added and the search
    /// recurses from it. When no issuer is found, the chain simply ends.
    /// </summary>
    private void AppendIssuerChain(string subjectName, string issuerName, NativeObjectList chain) {
        // A certificate whose subject equals its issuer is taken as the root, which stops the
        // recursion.
        if (subjectName.Equals(issuerName)) { return; }
        CertificateManager manager = new CertificateManager(null, new object());
        // The list of store names from CertificateManager is passed with a CRLF separator to
        // ByteSegments.I. Each resulting entry is opened read-only as a store name.
        string[] userStores = ByteSegments.I(manager.EnumerateUserStores(), "\r\n", true, false);
        for (int index = 0; index < userStores.Length; index++) {
            System.Security.Cryptography.X509Certificates.X509Store issuerStore = new System.Security.Cryptography.X509Certificates.X509Store(
                userStores[index],
                System.Security.Cryptography.X509Certificates.StoreLocation.CurrentUser);
            issuerStore.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadOnly);
            foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert in issuerStore.Certificates) {
                if (issuerName.Equals(cert.Subject)) {
                    byte[] pem = ByteSegments.B(cert.RawData, "CERTIFICATE");
                    // The store is closed before recursing, so at most one issuer store stays open
                    // at a time along the recursion.
                    issuerStore.Close();
                    chain.Add(new CertificateData(pem));
                    this.AppendIssuerChain(cert.Subject, cert.Issuer, chain);
                    return;
                }
            }
            issuerStore.Close();
        }
        // Local-machine stores are searched only when no current-user store held the issuer.
        string[] machineStores = ByteSegments.I(manager.EnumerateMachineStores(), "\r\n", true, false);
        for (int index = 0; index < machineStores.Length; index++) {
            System.Security.Cryptography.X509Certificates.X509Store issuerStore = new System.Security.Cryptography.X509Certificates.X509Store(
                machineStores[index],
                System.Security.Cryptography.X509Certificates.StoreLocation.LocalMachine);
            issuerStore.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadOnly);
            foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert in issuerStore.Certificates) {
                if (issuerName.Equals(cert.Subject)) {
                    byte[] pem = ByteSegments.B(cert.RawData, "CERTIFICATE");
                    issuerStore.Close();
                    chain.Add(new CertificateData(pem));
                    this.AppendIssuerChain(cert.Subject, cert.Issuer, chain);
                    return;
                }
            }
            issuerStore.Close();
        }
    }
    /// <summary>
    /// Builds PKCS#12 bytes from the key and certificate, protected by the store password. The
    /// bytes are then loaded and added to the store.
    /// </summary>
    public void AddCertificateFromData(string keyData, int keyFormat, int keyLength, CertificateData certificate, CertData certData, NativeObjectList attributes, string label, int options, string algorithm) {
        byte[] pfx = PemCodec.CreatePkcs12Bytes(keyData, keyFormat, password, keyLength, certificate, certData, attributes, options, algorithm);
        System.Security.Cryptography.X509Certificates.X509Certificate2 imported = null;
        // An empty store password is passed as null. Exportable lets the export methods read the
        // private parts later, and PersistKeySet keeps the key after the loaded object is gone.
        if (password.Length > 0)
            imported = new System.Security.Cryptography.X509Certificates.X509Certificate2(pfx, password,
                System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable |
                System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.PersistKeySet);
        else
            imported = new System.Security.Cryptography.X509Certificates.X509Certificate2(pfx, (string)null,
                System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable |
                System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.PersistKeySet);
        // The store is opened again ReadWrite around Add and closed afterwards.
        store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadWrite);
        store.Add(imported);
        store.Close();
    }
    /// <summary>
    /// Exports every certificate whose subject passes the filter from the last search. A "*" filter
    /// takes every certificate. An empty PFX password is passed as null.
    /// </summary>
    public void ExportPfxFile(string fileName, string pfxPassword) {
        store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadWrite);
        System.Security.Cryptography.X509Certificates.X509Certificate2Collection matches =
            new System.Security.Cryptography.X509Certificates.X509Certificate2Collection();
        foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 cert in store.Certificates) {
            if (subject.Equals("*") || PemCodec.ContainsUsage(subject, cert.Subject)) {
                matches.Add(cert);}}
        if (matches.Count > 0)
            File.WriteAllBytes(fileName, matches.Export(
                System.Security.Cryptography.X509Certificates.X509ContentType.Pfx,
                pfxPassword.Length == 0 ? null : pfxPassword));
        store.Close();
    }
    /// <summary>
    /// Loads the whole file as PKCS#12, with an empty password passed as null and the key made
    /// exportable and persisted, then adds the certificate to the store.
    /// </summary>
    public void ImportPfxFile(string fileName, string pfxPassword, string label, int flags) {
        store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadWrite);
        System.Security.Cryptography.X509Certificates.X509Certificate2 imported = new System.Security.Cryptography.X509Certificates.X509Certificate2(
            File.ReadAllBytes(fileName),
            pfxPassword.Length == 0 ? null : pfxPassword,
            System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable |
            System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.PersistKeySet);
        store.Add(imported);
        store.Close();
    }
    /// <summary>
    /// Same steps as AddCertificateFromData: PKCS#12 bytes protected by the store password, loaded
    /// as exportable and persisted, then added inside its own Open and Close.
    /// </summary>
    public void AddCertificateFromPayload(string keyData, int keyFormat, int keyLength, CertificateData certificate, CertData certData, NativeObjectList attributes, string label, int options, string algorithm) {
        byte[] pfx = PemCodec.CreatePkcs12Bytes(keyData, keyFormat, password, keyLength, certificate, certData, attributes, options, algorithm);
        System.Security.Cryptography.X509Certificates.X509Certificate2 imported = null;
        if (password.Length > 0)
            imported = new System.Security.Cryptography.X509Certificates.X509Certificate2(
                pfx, password,
                System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable |
                System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.PersistKeySet);
        else
            imported = new System.Security.Cryptography.X509Certificates.X509Certificate2(
                pfx, (string)null,
                System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable |
                System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.PersistKeySet);
        store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadWrite);
        store.Add(imported);
        store.Close();
    }
    /// <summary>
    /// Issues a certificate for a request and signs it with the key of the certificate chosen by
    /// the last Find call. That call must come first, because the issuer name, search bytes and
    /// certificateInfo all come from it. The request supplies the subject and public key, and the
    /// serial and validity come from the arguments.
    /// </summary>
    public string CreateCertificateRequest(byte[] request, long serialNumber, int validityDays) {
        byte[] requestBytes = ByteSegments.c(request, "NEW CERTIFICATE REQUEST");
        CertRequestBlob requestBlob = new CertRequestBlob();
        // The request bytes go through ByteSegments.c with the NEW CERTIFICATE REQUEST label and
        // are decoded into CertRequestBlob before any field is read.
        requestBlob.DecodeComplete(requestBytes);

        // In X.509 the version field counts from zero, so the value 2 marks a version 3
        // certificate.
        Asn1IntegerElement version = new Asn1IntegerElement();
        version.Value = 2;

        CertificateOrCrlBlock certificate = new CertificateOrCrlBlock();
        certificate.Envelope.Tag0.Inner = version;
        certificate.Envelope.SerialNumber.Content = new BigNumber(1, ByteSegments.pf(serialNumber)).V();
        // The same OID is set in the signed part and in the outer signature algorithm, because
        // X.509 requires these two fields to agree.
        certificate.Envelope.Info.Header.Identifier = OidCatalog.f;
        // The issuer is the subject of the certificate found earlier, not a name taken from the
        // request.
        certificate.Envelope.Issuer.s = PemCodec.ParseDistinguishedName(subject);
        // Validity starts at the current UTC time and ends validityDays later. For example, a
        // value of 365 gives a span of one year of days from now.
        certificate.Envelope.Validity.Prime.Text = PemCodec.FormatUtcTime(DateTime.UtcNow);
        certificate.Envelope.Validity.Generator.Text = PemCodec.FormatUtcTime(DateTime.UtcNow.AddDays(validityDays));
        // The subject and the public key bits are copied from the decoded request. Only the key
        // algorithm OID is set here.
        certificate.Envelope.Subject = requestBlob.s.aef;
        certificate.Envelope.SubjectPublicKeyInfo.Algorithm.Header.Identifier = OidCatalog.k;
        certificate.Envelope.SubjectPublicKeyInfo.PublicKeyBits = requestBlob.s.aeg.PublicKeyBits;
        certificate.SignatureAlgorithm.Header.Identifier = OidCatalog.f;

        IRsaKey privateKey = (IRsaKey)this.ExportPrivateKey(certificateInfo.pu(), password);
        IRsaPublicKey publicKey = (IRsaPublicKey)this.ExportPublicKey(subject, encodedCertificate);

        // Returns null when no private key is found. When the private key is found, the code goes
        // on to build the RSA parameters.
        if (privateKey == null)
            return null;

        System.Security.Cryptography.RSAParameters rsaParameters = new System.Security.Cryptography.RSAParameters();

        if (this.ExportPublicKeyPem(subject, encodedCertificate).Length > 0) {
            rsaParameters.Modulus = ToBytesOrNull(publicKey.GetModulus());
            rsaParameters.Exponent = ToBytesOrNull(publicKey.GetExponent());}

        if (this.HasPrivateKey(certificateInfo.pu())) {
            rsaParameters.Modulus = ToBytesOrNull(privateKey.GetModulus());
            rsaParameters.D = ToBytesOrNull(privateKey.GetPublicExponent());

            if (privateKey is ICertKeyInfo) {
                ICertKeyInfo fullKey = (ICertKeyInfo)privateKey;
                rsaParameters.Exponent = ToBytesOrNull(fullKey.GetPrivateExponent());
                rsaParameters.P = ToBytesOrNull(fullKey.GetPrime1());
                rsaParameters.Q = ToBytesOrNull(fullKey.GetPrime2());
                rsaParameters.DP = ToBytesOrNull(fullKey.GetExponent1());
                rsaParameters.DQ = ToBytesOrNull(fullKey.GetExponent2());
                rsaParameters.InverseQ = ToBytesOrNull(fullKey.GetCoefficient());}}

        RsaProvider provider = new RsaProvider();
        provider.ImportParameters(rsaParameters);

        byte[] signature = provider.p(certificate.Envelope.GetEncodedBytes(), new Sha1Hash());
        // A leading zero byte is added to fill the BIT STRING unused-bits count before the
        // signature is stored.
        if (signature != null && signature.Length > 0) {
            byte[] paddedSignature = new byte[signature.Length + 1];
            ArrayHelper.Copy(signature, 0, paddedSignature, 1, signature.Length);
            certificate.Trailer.Content = paddedSignature;
        } else {
            certificate.Trailer.Content = signature;}
        return ByteSegments.GetString(ByteSegments.B(certificate.GetEncodedBytes(), "CERTIFICATE"));}
    /// <summary>
    /// Adds a certificate bound to an existing CSP key container instead of a key taken from a
    /// file.
    /// </summary>
    public void ImportPrivateKeyContainer(byte[] certificateData, string containerName, string providerName, int keyNumber) {
        // KeyContainer.kh gives the provider type and receives the provider name by ref, so it may
        // change the name used in both CspParameters.
        uint providerType = KeyContainer.kh(ref providerName);
        System.Security.Cryptography.CspKeyContainerInfo containerInfo = new System.Security.Cryptography.CspKeyContainerInfo(
            new System.Security.Cryptography.CspParameters((int) providerType, providerName, containerName));
        // The container is checked first, so a missing key raises EngineException 221 instead of
        // creating a new container through the RSA provider.
        if (!containerInfo.Accessible) {
            string message = "Could not find key: a key with that name does not exist.";
            throw new EngineException(221, message);}
        System.Security.Cryptography.CspParameters cspParameters = new System.Security.Cryptography.CspParameters((int) providerType, providerName, containerName);
        // KeyNumber picks which key pair in the container is used before the RSA provider attaches
        // to it.
        cspParameters.KeyNumber = keyNumber;
        System.Security.Cryptography.RSACryptoServiceProvider rsaProvider = new System.Security.Cryptography.RSACryptoServiceProvider(cspParameters);
        byte[] rawCertificate = ByteSegments.c(certificateData, "CERTIFICATE");
        System.Security.Cryptography.X509Certificates.X509Certificate2 certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(rawCertificate);
        // Setting PrivateKey links the loaded certificate to the container key, so the store entry
        // carries that key association.
        certificate.PrivateKey = rsaProvider;
        store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadWrite);
        store.Add(certificate);
        store.Close();
    }
    /// <summary>
    /// Null passes through unchanged, so any RSAParameters field left without a value stays null.
    /// </summary>
    private static byte[] ToBytesOrNull(BigNumber value) { if (value == null) { return null; } return value.V(); }
}
/// <summary>
/// Converts between strings and bytes under a named encoding by forwarding to ByteSegments.GetBytes and
/// ByteSegments.GetString.
/// </summary>
internal sealed class CertificateEncoder {
public static byte[] ToBytes(string text, string encoding) { return ByteSegments.GetBytes(text, encoding); }
public static string ToText(byte[] data, string encoding) { return ByteSegments.GetString(data, encoding); }
}
/// <summary>
/// A StringBuilder wrapper whose Append methods return the same instance, so calls can be chained.
/// </summary>
[System.Reflection.DefaultMember("Item")]
internal sealed class TextBuilder
{
    private System.Text.StringBuilder builder;
    [System.Runtime.CompilerServices.SpecialName]
    public int GetLength() { return builder.Length; }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetLength(int length) { this.builder.Length = length; }
    /// <summary>
    /// Like StringBuilder.Length, this cuts text off when shorter and pads with '\0' characters
    /// when the new length is longer.
    /// </summary>
    internal void Truncate(int length) {SetLength(length);}
    /// <summary>
    /// The default capacity is 2048 characters, and the text constructor starts from that same
    /// capacity.
    /// </summary>
    internal TextBuilder() : this(2048) { }
    internal TextBuilder(int capacity) { this.builder = new StringBuilder(capacity); }
    internal TextBuilder(string text) : this() { Append(text); }
    /// <summary>
    /// StringBuilder.Append(byte) writes the number as text, so a byte of 65 adds "65", not a
    /// letter.
    /// </summary>
    public TextBuilder Append(byte value) { this.builder.Append(value); return this; }
    /// <summary>
    /// Calls ToString on the value, so a null argument throws NullReferenceException.
    /// </summary>
    public TextBuilder Append(object value) { return this.Append(value.ToString()); }
    public TextBuilder Append(TextBuilder other) { return this.Append(other.ToText()); }
    public TextBuilder Append(byte[] data) { return this.Append(data, 0, data.Length); }
    public TextBuilder Append(byte[] data, int offset, int count) {
        // The bytes are turned into characters by the object that ByteSegments.kl returns. ToBytes
        // goes back through ByteSegments.GetBytes with the whole text.
        this.builder.Append(ByteSegments.kl().GetChars(data, offset, count));
        return this;
    }
    public TextBuilder Append(string text) { this.builder.Append(text); return this; }
    public TextBuilder Append(char value) { this.builder.Append(value); return this; }
    public TextBuilder Append(char[] chars, int offset, int count) { this.builder.Append(chars, offset, count); return this; }
    public char GetCharAt(int index) { return this.builder[index]; }
    public byte[] ToBytes() { return ByteSegments.GetBytes(this.ToText()); }
    public string ToText() { return this.builder.ToString(); }
    /// <summary>
    /// Throws ArgumentOutOfRangeException when start and length run past the current text.
    /// </summary>
    public string Substring(int start, int length) { return this.builder.ToString(start, length); }
}
/// <summary>
/// Adds length, byte access and reset to the stream that ByteSink holds in s.
/// </summary>
internal sealed class StreamBuffer : ByteSink {
    public long GetLength() { return this.s.Length; }
    public byte[] ToBytes() { return this.kl(); }
    /// <summary>
    /// Rewinds and then truncates s to zero, so the buffer can be reused and the next write starts
    /// at offset 0.
    /// </summary>
    public void Reset() { this.s.Position = 0; this.s.SetLength(0); }
}
internal sealed class ByteStreamReader : ByteSink {
    /// <summary>
    /// MemoryStream over a caller's array uses that array rather than a copy, and its length is
    /// fixed.
    /// </summary>
    internal ByteStreamReader(byte[] data) : base(new MemoryStream(data)) { }
    /// <summary>
    /// Only the slice from offset for count bytes can be read, and stream position 0 is the byte at
    /// offset.
    /// </summary>
    internal ByteStreamReader(byte[] data, int offset, int count) : base(new MemoryStream(data, offset, count)) { }
}
internal sealed class FileReadStream : ByteSink {
    internal FileReadStream(LocalFileInfo file) : this(file.pR()) { }
    /// <summary>
    /// Opens the path read-only through LocalFileInfo.R. Any failure is rethrown as IOException
    /// with the original exception kept as the inner exception.
    /// </summary>
    internal FileReadStream(string path) {
        try {
            // FileShare.ReadWrite lets other handles keep reading or writing the file while this
            // stream is open.
            this.s = LocalFileInfo.R(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        } catch (Exception e) { throw new IOException(e.Message, e); }
    }
}
}
