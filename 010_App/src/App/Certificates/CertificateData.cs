using System;

namespace App.Certificates { 
  /// <summary>
  /// Lifecycle: the store settings can be changed only until a certificate is loaded, and
  /// extensions, policies, key usage and key algorithm can be changed only while isNew is true.
  /// Not sealed: its public wrapper tests it for IDisposable and IDescriptiveProps.
  /// </summary>
  internal class CertificateData : CloneableConstants  , IDescriptiveProps {
    // (IDescriptiveProps)
    string[] IDescriptiveProps.GetDescriptiveProps() {
      // These four properties identify the certificate and are the ones listed as descriptive.
      string[] list = new string[4];
      list[0] = "StoreType";
      list[1] = "Store";
      list[2] = "StorePassword";
      list[3] = "Subject";
      return list;
    }

    // (IDescriptiveProps)
    bool IDescriptiveProps.GetShouldSerialize() {
      return true;
    }
    private byte[] encoded = SystemConstants.EmptyBytes;
    
    private byte[] storeData = ByteSegments.GetBytes("MY");
    private string storePassword = SystemConstants.EmptyString;
    private string loadedSubject = SystemConstants.EmptyString;
    private string storePasswordText = "";
    private string subject = SystemConstants.EmptyString;
    private int keyType = -1; // Key type.
    private int storeType = 0; // cert type
    private CertData certData = null;
    private NativeObjectList extensions = null; // Extension collection.
    private ICertStore store = null; // Store
    private bool isNew = false; // creating new cert from scratch or from memory representation (loaded cert).
    private bool isLoaded = false; // True if certificate in memory representation is already loaded (fully instantiated).
    /**
    * Constructs a Certificate from the empty sequence.
    **/
    public CertificateData() : base() {
      isNew = true; // allow for new properties to be specified.
      certData = new CertData();
    }
    /**
    * Constructs a Certificate from existing certificate data.
    **/
    public CertificateData(CertData data) {
      certData = data;
      isNew = false;
    }
    /// <summary>
    ///  Constructs a Certificate from hashed/encoded store data.
    /// </summary>
    public CertificateData(int type, byte[] storeBytes, string password, string subjectText, byte[] encodedBytes) : this()  {
      // The chained constructor sets isNew to true for an empty certificate, so it must be reset
      // here before loading; otherwise SetExtension, SetPolicies and the usage setters would
      // accept changes to a loaded certificate.
      isNew = false;
      this.Load(type, storeBytes, password, subjectText, encodedBytes);
    }
    /**
    * Constructs a Certificate from hashed/encoded store data.
    **/
    public CertificateData(int type, byte[] storeBytes, string password, string subjectText) : this(type, storeBytes, password, subjectText, SystemConstants.EmptyBytes) {}

    /**
    * Constructs a Certificate from literal data.
    **/
    public CertificateData(int type, System.String storeText, string password, string subjectText) : this(type, ByteSegments.GetBytes(storeText), password, subjectText, SystemConstants.EmptyBytes) {}

    /**
    * Constructs a Certificate from hashed/encoded key data and literal store/alias.
    **/
    public CertificateData(int type, System.String storeText, string password, byte[] encodedBytes) : this(type, ByteSegments.GetBytes(storeText), password, SystemConstants.EmptyString, encodedBytes) {}

    /**
    * Constructs a Certificate from hashed/encoded key data and literal store/alias.
    **/
    public CertificateData(int type, byte[] storeBytes, string password, byte[] encodedBytes) : this(type, storeBytes, password, SystemConstants.EmptyString, encodedBytes) {}

     /**
     * Constructs a Certificate from hashed/encoded data.
     **/
     public CertificateData(byte[] data) : this(9, data, SystemConstants.EmptyString, "*", SystemConstants.EmptyBytes) {}

    /**
    * Constructs a Certificate from literal PEM/PKCS12 data
    ***/
    public CertificateData(System.String data) : this(8, ByteSegments.GetBytes(data), SystemConstants.EmptyString, "*", SystemConstants.EmptyBytes) {}

    private void Load(int type, byte[] storeBytes, string password, string subjectText, byte[] encodedBytes) {
      storeType = type;
    
      storeData = ByteSegments.kt(storeBytes);

      storePasswordText = password;
      this.subject = subjectText;
      encoded = ByteSegments.kt(encodedBytes);
      this.storePassword = password;

      // Store types 11 and 12 are matched before the platform-security check, so they never use
      // WinCertStore even when UsePlatformSecurity is on.
      if ((type == 11) || (type == 12)) {
        store = new Pkcs7CertStore();
      } else if (CodecBase.UsePlatformSecurity == true) {
        store = new WinCertStore();
      } else if ((type == 0) || (type == 1)) {
        store = new CertificateStore(); // PFX Memory
      } else if (type >= 6) {
        store = new CertStoreBase(); // X.509 Certificate
        // For store types 6 and above other than 6 and 8, the store bytes are kept as the encoded
        // certificate, replacing the encodedBytes argument.
        if ((storeBytes.Length > 0) && (type != 6) && (type != 8))  {
          encoded = ByteSegments.kt(storeBytes);
        }
      } else if ((type == 3) || (type == 2)) {
        store = new Pkcs12KeyStore();
      } else {
        throw new EngineException(271, "Store type not supported.");
      }
      store.OpenStore(type, storeBytes, password);

      // The lookup gets the caller's encodedBytes, not the encoded field, so bytes copied from
      // storeBytes above do not reach this search.
      certData =  store.FindCertificate(subjectText, encodedBytes);  // Sets Subject.
      this.loadedSubject = subjectText;

      // After this point every Set* method that reopens or searches the store throws error 290, so
      // store type, data, password and subject are fixed for this instance.
      isLoaded = true;   // setLoaded
    }

    /// <summary>
    /// Returns internal representation of certificate.
    /// </summary>
    public CertData GetCertData() {
      return certData;
    }



    /// <summary>
    /// Removes this certificate from its store.
    /// </summary>
    public void RemoveFromStore() {
      if (certData != null) {
        store.RemoveCertificates(certData.pu());
      }
    }

    public ICertStore GetStore() {
      return store;
    }

    public byte[] GetStoreData() {
      return storeData;
    }

    public string GetStorePassword() {
      return storePasswordText;
    }

    /// <summary>
    /// Returns the cert store type.
    /// </summary>
    public int GetStoreType() {
      return storeType;
    }

    /// <summary>
    ///  Sets the cert store type.
    /// </summary>
    public void SetStoreType(int type) {
      if (isLoaded) {
        throw new EngineException(290, "This field cannot be set if a certificate is already loaded.");
      }
      storeType = type;
    }


    /// <summary>
    /// Sets the store data.
    /// </summary>
    public void SetStoreData(byte[] data) {
      if (isLoaded) {
        throw new EngineException(290, "This field cannot be set if a certificate is already loaded.");
      }
      storeData = ByteSegments.kt(data);
    }

    /// <summary>
    /// Sets the store data from a part of a buffer.
    /// </summary>
    public void SetStoreData(byte[] data, int offset, int length) {
      if (isLoaded) {
        throw new EngineException(290, "This field cannot be set if a certificate is already loaded.");
      }
      storeData = ByteSegments.CopyRange(data, offset, length);
    }

    /// <summary>
    /// Sets the store password and opens the store.
    /// </summary>
    public void SetStorePassword(string password) {
      if (isLoaded) {
        throw new EngineException(290, "This field cannot be set if a certificate is already loaded.");
      }
      storePasswordText = password;

      this.storePassword = password;

      // This repeats the store choice in Load; the store is created and opened here, and
      // SetSubject or SetEncoded then search it.
      if ((storeType == 11) || (storeType == 12)) {
        store = new Pkcs7CertStore();
      } else if (CodecBase.UsePlatformSecurity == true) {
        store = new WinCertStore();
      } else if ((storeType == 0) || (storeType == 1)) {
        store = new CertificateStore(); // PFX Memory
      } else if (storeType >= 6) {
        store = new CertStoreBase(); // X.509 Certificate
        if ((storeData.Length > 0) && (storeType != 6) && (storeType != 8))  {
          encoded = ByteSegments.kt(storeData);
        }
      } else if ((storeType == 3) || (storeType == 2)) {
        store = new Pkcs12KeyStore();
      } else {
        throw new EngineException(271, "Store type not supported.");
      }
      store.OpenStore(storeType, storeData, password);
    }

    /// <summary>
    /// Sets the subject and loads the matching certificate from the store.
    /// </summary>
    public void SetSubject(string subjectText) {
      if (isLoaded) {
        throw new EngineException(290, "This field cannot be set if a certificate is already loaded.");
      }
      this.subject = subjectText;
      // store is set by Load or SetStorePassword; without one of them, it is opened here with the
      // password so far.
      if (store == null) SetStorePassword(storePasswordText);
      certData = store.FindCertificate(subjectText, encoded); // Sets Subject.
      isLoaded = true;   // setLoaded
    }

    /// <summary>
    ///   Sets the encoded certificate and loads it.
    /// </summary>
    public void SetEncoded(byte[] data) {
      if (isLoaded) {
        throw new EngineException(290, "This field cannot be set if a certificate is already loaded.");
      }
      encoded = ByteSegments.kt(data);
      // The lookup gets the caller's buffer, which matches the copy stored in encoded.
      if (store == null) SetStorePassword(storePasswordText);
      certData = store.FindCertificate(this.subject, data); // Sets Subject.
      isLoaded = true;  // setLoaded
    }

    /// <summary>
    ///   Sets the encoded certificate from a part of a buffer and loads it.
    /// </summary>
    public void SetEncoded(byte[] data, int offset, int length) {
      if (isLoaded) {
        throw new EngineException(290, "This field cannot be set if a certificate is already loaded.");
      }
      encoded = ByteSegments.CopyRange(data, offset, length);
      if (store == null) SetStorePassword(storePasswordText);
      certData = store.FindCertificate(this.subject, encoded); // Sets Subject.
      isLoaded = true;  // setLoaded
    }


    /// <summary>
    ///  Retrieves the cert chain as an array of certificates. Index 0
    ///  is this certificate, and each subsequent certificate in the chain.
    /// </summary>
    public CertificateData[] GetCertificateChain() {
      // A certificate built from CertData alone has no store, so null is returned instead of a
      // chain.
      if (store == null) return null;

      try {
        CertificateData[] temp1 = store.FindCertificateChain(certData.pu());
        return temp1;
      } catch (System.Exception E) {
        throw new EngineException(274, "Unable to retrieve certificate chain: " + EngineException.FormatMessage(E));
      }
    }

    /// <summary>
    /// Encoded x509 Certificate blob containing public key.
    /// </summary>
    public byte[] GetEncoded() {
      // The encoded form is filled in lazily and cached. Types 10 and 13 keep the raw bytes as
      // they are; other types wrap them with the "CERTIFICATE" label. An empty raw result leaves
      // encoded empty, so later calls try again.
      if (encoded == null || encoded.Length==0) {
        byte[] cert1= GetRawBytes();
        if (storeType == 10 || storeType == 13) {
          encoded = cert1;
        } else if (cert1.Length > 0) {
          encoded = ByteSegments.B(cert1, "CERTIFICATE");      
        }
      }
      return encoded;
    }

    /**
    * ASN-encoded x509 Certificate blob containing public key.
    **/
    public byte[] GetRawBytes() {
      if (certData == null) return SystemConstants.EmptyBytes;
      return certData.pk();
    }

    /// <summary>
    /// Comma-delimited string of extended key usage OIDs.
    /// </summary>
    public string GetExtendedKeyUsage() {
      string retval = SystemConstants.EmptyString;
      byte[] temp1 = GetExtension(OidCatalog.kA);    
      if (temp1 != null && temp1.Length > 0) {
        ExtKeyUsageSyntax temp2 = new ExtKeyUsageSyntax();
        temp2.DecodeComplete(temp1);
        for ( int temp3 = 0; temp3 < temp2.GetKeepEncoding(); temp3++) {
          KeyPurposeId temp4 =(KeyPurposeId)temp2.GetChild(temp3);
          if (temp4.Identifier != null) {
            if (retval.Length > 0) retval += ", ";
            retval += temp4.Identifier;
          }
        }
      }
      return retval;
    }

    /// <summary>
    /// Comma-delimited string of extended key usage OIDs. It replaces the whole extension and, like
    /// the other setters, can only be used while the certificate is being built.
    /// </summary>
    public void SetExtendedKeyUsage(string usages) {
      if (isNew == false) {
        throw new EngineException(202, "This property may not be set when a certificate is loaded.");
      }
      ExtKeyUsageSyntax temp1 = new ExtKeyUsageSyntax();
      string[] temp2 = ByteSegments.Split(usages, ",");
      for ( int temp3 = 0; temp3 < temp2.Length; temp3++) {
        KeyPurposeId temp4 = new KeyPurposeId();
        temp4.Identifier = temp2[temp3].Trim();
        temp1.AddChild(temp4);
      }
      SetExtension(OidCatalog.kA, temp1.GetEncodedBytes());
    }

    /// <summary>
    /// Comma-delimited subject alternative names (extension 2.5.29.17): e-mail, DNS and URI names
    /// as text and IPv4 addresses in dotted form. Other kinds of name are left out.
    /// </summary>
    public string GetSubjectAltNames() {
      string retval = SystemConstants.EmptyString;
      byte[] temp1 = GetExtension("2.5.29.17");
      if (temp1 != null && temp1.Length > 0) {
        Asn1Element temp2 = new Asn1Element();
        temp2.SetValidateTag(false);
        temp2.DecodeComplete(temp1);
        int temp3 = 0;
        while (temp3 < temp2.Content.Length) {
          Asn1Element temp4 = new Asn1Element();
          temp4.SetValidateTag(false);
          temp3 = temp4.DecodeElement(temp2.Content, temp3);
          if (!temp4.isComplete) break;
          string temp5 = null;
          int temp6 = temp4.tagByte & 31;
          if (temp6 == 1 || temp6 == 2 || temp6 == 6) {
            temp5 = ByteSegments.GetString(temp4.Content, ByteSegments.AsciiCharset);
          } else if (temp6 == 7 && temp4.Content.Length == 4) {
            temp5 = temp4.Content[0] + "." + temp4.Content[1] + "." + temp4.Content[2] + "." + temp4.Content[3];
          }
          if (temp5 != null) {
            if (retval.Length > 0) retval += ", ";
            retval += temp5;
          }
        }
      }
      return retval;
    }

    /// <summary>
    /// Returns an extension from the cert extension collection with the matching OID key
    /// </summary>
    public byte[] GetExtension(string oid) {
      byte[] retval = SystemConstants.EmptyBytes;
      // Loading the extension list on first use lets a missing certificate give an empty result
      // instead of an error.
      if (extensions == null) GetExtensions();
      if (extensions != null) {
        for ( int temp1 = 0; temp1 < extensions.GetCount(); temp1++) {
          // Only the first extension with the matching OID is returned.
          TaggedBytes temp2 = (TaggedBytes) extensions.GetItem(temp1);
          if (oid.Equals(temp2.GetName())) {
            retval = temp2.GetData();
            break;
          }
        }
      }
      return retval;
    }

    /// <summary>
    /// Adds an extension to the cert extension collection with matching OID key.
    /// </summary>
    public void SetExtension(string oid, byte[] value) {
      // Extensions can change only while the certificate is being built, not after a load.
      if (isNew == false) {
        throw new EngineException(202, "This property may not be set when a certificate is loaded.");
      }
      if (extensions == null) GetExtensions();
      if (extensions != null) {
        for ( int temp1 = 0; temp1 < extensions.GetCount(); temp1++) {
          TaggedBytes temp2 = (TaggedBytes) extensions.GetItem(temp1);
          if (oid.Equals(temp2.GetName())) {
            // An existing entry with the same OID has its data replaced in place, so an OID never
            // appears twice through this method. The value is passed as given here but copied with
            // kt when added below.
            temp2.SetData(value);
            return;
          }
        }
        // If certData is null the collection stays null and the extension is dropped without an
        // error.
        extensions.Add(new TaggedBytes(oid, ByteSegments.kt(value), false));
      }
    }

    /// <summary>
    /// Retrieves or prepares the internal extension collection.
    /// </summary>
    public NativeObjectList GetExtensions() {
      if (extensions == null && certData != null) {
        extensions = certData.pf();
      }
      return extensions;
    }

    /// <summary>
    /// Comma-delimited string of certificate policies OIDs.
    /// </summary>
    public string GetPolicies() {
      byte[] temp1 = GetExtension(OidCatalog.kV);  
      if (temp1 != null && temp1.Length > 0) {      
        string retval = SystemConstants.EmptyString;
        CertificatePolicies temp2 = new CertificatePolicies();
        temp2.DecodeComplete(temp1);
        for ( int temp3 = 0; temp3 < temp2.GetKeepEncoding(); temp3++) {
          retval += (retval.Length > 0 ? ", " : SystemConstants.EmptyString) + ((Asn1ObjectIdentifier)temp2.GetChild(temp3)).Identifier;
        }
        return retval;  
      }
      return SystemConstants.EmptyString;
    }
    /// <summary>
    /// Comma-delimited string of certificate policies OIDs. This property can be set.
    /// </summary>
    public void SetPolicies(string policies) {
      if (isNew == false) {
        throw new EngineException(202, "This property may not be set when a certificate is loaded.");
      }
      CertificatePolicies temp1 = new CertificatePolicies();
      // Each comma-separated entry is trimmed and turned into an identifier, and the whole policy
      // list replaces any earlier policy extension.
      string[] temp2 = ByteSegments.Split(policies, ",");
      for ( int temp3 = 0; temp3 < temp2.Length; temp3++) {
        string temp4 = temp2[temp3].Trim();
        Asn1ObjectIdentifier temp5 = new Asn1ObjectIdentifier();
        temp5.Identifier = temp4;
        temp1.AddChild(temp5);
      }
      SetExtension(OidCatalog.kV, temp1.GetEncodedBytes());      
    }
    /// <summary>
    /// The certificate's Serial Number in Hex.
    /// </summary>
    public string GetSerialNumber() {
      if (certData == null) return SystemConstants.EmptyString;
      return certData.pX();
    }

    /// <summary>
    ///A unique name of this Certificate's Store on the local system.
    /// </summary>
    public string GetStoreName() {
      if (certData == null) return SystemConstants.EmptyString;
      return certData.pp();
    }

    /// <summary>
    /// The X501 Subject Distinguished Name.
    /// </summary>
    public string GetDistinguishedName() {
      if (certData == null) return SystemConstants.EmptyString;
      return certData.pw();
    }

    /// <summary>
    /// The subject of this certificate.
    /// </summary>
    public string GetSubject() {
      // Before a certificate is found, the subject the caller asked for is returned.
      if (certData == null) return this.subject;
      return certData.pn();
    }

    /// <summary>
    /// Name of this certificate.
    /// </summary>
    public string GetName() {
      if (certData == null) return "";
      return certData.pg();
    }

    /// <summary>
    /// Name of the key container of this certificate.
    /// </summary>
    public string GetKeyContainerName() {
      if (store == null) return "";
      // These store queries use certData without a null check; they rely on a store always having
      // a certificate once one was found.
      return store.GetKeyContainerName(certData.pu());
    }

    /// <summary>
    /// True if this certificate includes a private key.
    /// </summary>
    public bool HasPrivateKey() {
      if (store == null) return false;
      return store.HasPrivateKey(certData.pu());
    }

    /// <summary>
    /// Private key of this certificate in PEM form.
    /// </summary>
    public string GetPrivateKeyPem() {
      if (store == null) return "";
      return store.ExportPrivateKeyPem(certData.pu(), this.storePassword);
    }

    /// <summary>
    /// Public key of this certificate in PEM form.
    /// </summary>
    public string GetPublicKeyPem() {
      if (store == null) return "";
      // The public key is looked up by subject and encoded bytes, while the private-key exports
      // above use the certificate handle.
      return store.ExportPublicKeyPem(this.subject, encoded);
    }


    /// <summary>
    /// Key type: 0 when no key algorithm is known, 1 for RSA, 2 for DSA, 255 for others,
    /// unless the store reports the type itself.
    /// </summary>
    public int GetKeyType() {
      if (store == null) return 0;
      // -1 means not yet computed; the result is cached after the first call. The store's own
      // answer is used first, and the algorithm name only if the store also reports -1.
      if (keyType == -1) {
        keyType = store.GetSelectedIndex();
        if (keyType == -1) {
          string temp1 = GetKeyAlgorithm();
          if (temp1 == null || temp1.Length == 0) {
            keyType = 0;
          } else if (temp1.Equals(RsaAlgorithmName)) {
            keyType = 1;
          } else if (temp1.Equals(DsaAlgorithmName)) {
            keyType = 2;
          } else {
            keyType = 255;
          }
        }
      }
      return keyType;
    }

    /// <summary>
    /// Key Algorithm, which can be RSA or X957_DSA.
    /// </summary>
    public string GetKeyAlgorithm() {
      if (certData == null) return SystemConstants.EmptyString;
      return certData.pR();
    }

    /// <summary>
    /// Can only be used at creation time.
    /// </summary>
    public void SetKeyAlgorithm(string value) {
      if (isNew == false) {
        throw new EngineException(202, "This property may not be set when a certificate is loaded.");
      }
      if (certData != null) {
        certData.kQ(value);
      }
    }
    /// <summary>
    /// Key length for public key/cert.
    /// </summary>
    public int GetKeyLength() {
      if (certData == null) return 0;
      return certData.pI();
    }

    /// <summary>
    /// NotAfter validation period.
    /// </summary>
    public string GetNotAfter() {
      if (certData == null) return SystemConstants.EmptyString;
      return certData.pO();
    }

    /// <summary>
    /// NotBefore validation period.
    /// </summary>
    public string GetNotBefore() {
      if (certData == null) return SystemConstants.EmptyString;
      return certData.pt();
    }



    public string GetAvailability() {
      return certData.pA();
    }

    /// <summary>
    /// Signature algorithm of the certificate, as its store read it.
    /// </summary>
    public string GetSignatureAlgorithm() {
      if (certData == null) return SystemConstants.EmptyString;
      return certData.GetSignatureAlgorithm();
    }

    /// <summary>
    /// Charset of the text forms of the encoded certificate and of the store. A certificate has no
    /// session of its own, so this is the platform default.
    /// </summary>
    public string GetCharset() {
      return System.Text.Encoding.Default.WebName;
    }

    public string GetValidity() {
      return certData.pd();
    }

    /// <summary>
    /// Comma-delimited string.
    /// </summary>
    public string GetUsageText() {
      int temp1 = GetUsageFlags();
      int temp2 = 0;
      string retval = SystemConstants.EmptyString;
      if (temp1 != 0) {
        // Each known flag is removed as it is checked, so after the loop temp1 holds only bits
        // that have no name. Example: 0xA0 gives "Digital Signatures, Key Encryption" and leaves
        // 0.
        for ( temp2 = 0; temp2 < KeyUsageFlags.Length; temp2++) {
          if ((temp1 & KeyUsageFlags[temp2]) == KeyUsageFlags[temp2]) {
            if (retval.Length > 0) retval += ", ";
            retval += KeyUsageNames[temp2];
          }
          temp1 &= ~KeyUsageFlags[temp2];
        }
      }
      // Any bits left over are added as "Other Purposes" in a hex-like form with width 4. Because
      // GetUsageFlags masks to 8 bits and all 8 have names, this branch runs only if that mask
      // changes.
      if (temp1 != 0) {
        if (retval.Length > 0) retval += ", ";
        retval += "Other Purposes: " + ByteSegments.JJ(temp1, 4);
      }
      return retval;
    }

    /// <summary>
    /// Comma-delimited list of key usage names.
    /// </summary>
    public void SetUsageText(string usages) {
      int retval = 0;
      if (isNew == false) {
        throw new EngineException(202, "This property may not be set when a certificate is loaded.");
      }
      string[] temp1 = ByteSegments.Split(usages, ",");
      for ( int temp2 = 0; temp2 < temp1.Length; temp2++) {
        string temp3 = temp1[temp2].Trim();
        for ( int temp4 = 0; temp4 < KeyUsageNames.Length; temp4++) {
          // A token adds the flag of every name EqualsIgnoreCase matches, and tokens that match no name are
          // ignored without an error.
          if (ByteSegments.EqualsIgnoreCase(temp3, KeyUsageNames[temp4])) {
            retval |= KeyUsageFlags[temp4];
          }
        }
      }
      SetUsageFlags(retval);
    }

    public int GetUsageFlags() {
      byte[] temp1 = GetExtension(OidCatalog.kn);  
      if (temp1 == null || temp1.Length == 0) {
        return 0;
      }
      Asn1BitString temp2 = new Asn1BitString();
      temp2.DecodeComplete(temp1);
      int temp3 = ByteSegments.t(temp2.Content, 0, temp2.Content.Length);
      // Only the low 8 bits are kept, to match the eight entries of KeyUsageFlags.
      return temp3 & 0x00FF;
    }
    public void SetUsageFlags(int flags) {
      if (isNew == false) {
        throw new EngineException(202, "This property may not be set when a certificate is loaded.");
      }
      // Zero or a negative value removes the key usage extension instead of encoding an empty bit
      // string.
      if (flags > 0) {
        Asn1BitString temp1 = new Asn1BitString();
        // The flags are written as a 2-byte value.
        temp1.Content = ByteSegments.V(flags, 2);
        SetExtension(OidCatalog.kn, temp1.GetEncodedBytes());
      } else {
        if (extensions == null) GetExtensions();
        if (extensions != null) {
          for ( int temp2 = 0; temp2 < extensions.GetCount(); temp2++) {
            TaggedBytes temp3 = (TaggedBytes) extensions.GetItem(temp2);
            if (OidCatalog.kn.Equals(temp3.GetName())) {
              extensions.RemoveItem(temp2);
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Private key of this certificate.
    /// </summary>
    public string GetPrivateKey() {
      if (certData == null) return SystemConstants.EmptyString;
      return certData.pV();
    }

    /// <summary>
    /// Returns the private key object from the store.
    /// </summary>
    public PrivateKeyInfo GetPrivateKeyInfo() {
      if (store == null) return null;
      return store.ExportPrivateKey(certData.pu(), this.storePassword);
    }

    /// <summary>
    /// Returns the public key object from the store.
    /// </summary>
    public PublicKeyInfo GetPublicKeyInfo() {
      if (store == null) return null;
      return store.ExportPublicKey(this.subject, encoded);
    }

    /// <summary>
    /// Returns the native handle of the store.
    /// </summary>
    public nint GetHandle() {
      if (store == null) return System.IntPtr.Zero;
      return store.GetHandle();
    }

    public override object Clone() {
      // This is a shallow copy: the clone shares the store, certData and extension list with the
      // original, so changes to the extensions show in both.
      return MemberwiseClone();
    }

    /// <summary>
    /// The flags line up by index with KeyUsageNames, highest bit first, for example 128 is
    /// "Digital Signatures". The two arrays must stay the same length and order.
    /// </summary>
    protected internal static int[] KeyUsageFlags = new int[]{128, 64, 32, 16, 8, 4, 2, 1};
    protected internal static string[] KeyUsageNames = new string[]{"Digital Signatures", "Key Authentication", "Key Encryption", "Data Encryption", "Key Agreement", "Certificate Signing", "Key Signing", "Encryption Only"};
    public static string RsaAlgorithmName = "RSA_RSA";
    public static string DsaAlgorithmName = "X957_DSA";
  }


}
