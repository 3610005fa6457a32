/*
 * Converts certificate and key data between text and binary forms and builds new certificates.
 * Regex patterns locate PEM blocks, PEM headers and OpenSSH key lines, and helpers turn
 * distinguished-name strings into ASN.1 name objects by mapping attribute labels back to OIDs. Key
 * helpers move RSA and DSA key material between certificate objects and the .NET parameter
 * structs, and decrypt 3DES-protected private key bytes. CreatePkcs12Bytes ties these together: it
 * generates a key, builds and signs an X.509 certificate, wraps the key and certificate in
 * password-encrypted bags and returns a MAC-protected PKCS#12 blob. All members are static, and
 * the only shared state is the OID-to-label table that the static constructor fills.
 */
using System;
using System.IO;
using System.Collections;
using System.Security.Cryptography;

namespace App.Certificates {
internal sealed class PemCodec {
  /// <summary>
  /// Bit masks for the first key-usage byte, from the high bit down. They pair with KeyUsageNames
  /// by index, so 0x80 is "Digital Signatures" and 0x01 is "Encryption Only". Both arrays hold
  /// eight entries and must stay the same length and order.
  /// </summary>
  public static int[] KeyUsageMasks = { 0x80, 0x40, 0x20, 0x10, 0x08, 0x04, 0x02, 0x01 };
  public static string[] KeyUsageNames = new string[] {
    "Digital Signatures",
    "Key Authentication",
    "Key Encryption",
    "Data Encryption",
    "Key Agreement",
    "Certificate Signing",
    "Key Signing",
    "Encryption Only"
  };
  /// <summary>
  /// A single line break of any common style, written as an alternation so that CRLF is consumed as
  /// one break rather than two.
  /// </summary>
  public static string LineBreakPattern = "(?:\\r\\n|\\r|\\n)";
  public static string OptionalLineBreaksPattern = "(?:[\\r\\n|\\r|\\n]*)";
  public static string LineBreaksPattern = "(?:[\\r\\n|\\r|\\n]+)";
  public static string WhitespacePattern = "[ \\t]";
  /// <summary>
  /// Base64 text without line breaks, allowing at most two trailing '=' padding characters.
  /// </summary>
  public static string Base64Pattern = "[a-zA-Z0-9+/]+={0,2}";

  /// <summary>
  /// Matches a whole PEM block. Group 2 captures the 4 or 5 dashes and \2 reuses them, so the END
  /// line must use the same dash count as the BEGIN line. Group 3 captures the label (for example
  /// "RSA PRIVATE KEY" or "CERTIFICATE"), and \3 makes the END label repeat it. Group 8 holds the
  /// optional "Name: value" header lines, group 9 holds the base64 body lines, and group 10 holds
  /// the END line.
  /// </summary>
  public static string PemBlockPattern = "((-{4,5})" + WhitespacePattern + "?BEGIN ((((.+) (PRIVATE|PUBLIC)) KEY)|CERTIFICATE)" + WhitespacePattern + "?\\2)" + OptionalLineBreaksPattern
    + "((?:.*:(?:" + WhitespacePattern + "(?:[^\\\\\\r\\n]*(?:\\\\" + LineBreakPattern + "?)?)*)?" + LineBreakPattern + ")*)" + OptionalLineBreaksPattern
    + "((?:" + Base64Pattern + LineBreaksPattern + ")+)"
    + "(\\2" + WhitespacePattern + "?END \\3" + WhitespacePattern + "?\\2)" + OptionalLineBreaksPattern;

  /// <summary>
  /// Matches one PEM header. Group 1 is the name, which has no colon, space or line break; group 2
  /// is the value. A value may run onto later lines when a line ends in a backslash before its
  /// break.
  /// </summary>
  public static string HeaderPattern = "([^: \\t\\r\\n]+)" + WhitespacePattern + "*:((?:[^\\\\\\r\\n]*(?:" + WhitespacePattern + "*\\\\" + LineBreakPattern + ")*)+)" + LineBreakPattern;
  /// <summary>
  /// Matches an OpenSSH public key line. Group 1 is the key type (rsa, dsa or dss), group 2 is the
  /// base64 key blob, and group 3 is the optional trailing comment after a space.
  /// </summary>
  public static string OpenSshKeyPattern = "ssh-(rsa|dsa|dss) (" + Base64Pattern + ")(?: (.*))?";
  /// <summary>
  /// Compiled once when the type loads and shared by every caller; DecodeBase64Block reads group 9
  /// from it.
  /// </summary>
  public static RegexMatcher PemBlockRegex = new RegexMatcher(PemBlockPattern, 6);
  public static RegexMatcher HeaderRegex = new RegexMatcher(HeaderPattern, 6);
  public static RegexMatcher OpenSshKeyRegex = new RegexMatcher(OpenSshKeyPattern, 6);

  /// <summary>
  /// Maps attribute OID strings to the short labels used in distinguished-name text ("CN", "O", "E"
  /// and so on). ParseDistinguishedName searches it in reverse through FindAttributeKey.
  /// </summary>
  protected internal static Hashtable DistinguishedNameLabels;
  /// <summary>
  /// Fills the label table once, before any static member of the class is used. Each label is
  /// distinct, so the reverse lookup in FindAttributeKey finds at most one OID per label.
  /// </summary>
  static PemCodec() {
    DistinguishedNameLabels = new Hashtable();
    ThreadWaiter.SetValue(DistinguishedNameLabels, OidCatalog.kO, "E");
    ThreadWaiter.SetValue(DistinguishedNameLabels, OidCatalog.JM, "CN");
    ThreadWaiter.SetValue(DistinguishedNameLabels, OidCatalog.ks, "C");
    ThreadWaiter.SetValue(DistinguishedNameLabels, OidCatalog.kJ, "L");
    ThreadWaiter.SetValue(DistinguishedNameLabels, OidCatalog.kk, "S");
    ThreadWaiter.SetValue(DistinguishedNameLabels, OidCatalog.kp, "STREET");
    ThreadWaiter.SetValue(DistinguishedNameLabels, OidCatalog.kw, "O");
    ThreadWaiter.SetValue(DistinguishedNameLabels, OidCatalog.kf, "OU");
    ThreadWaiter.SetValue(DistinguishedNameLabels, OidCatalog.kg, "T");
    ThreadWaiter.SetValue(DistinguishedNameLabels, OidCatalog.ku, "PostalCode");
  }

  /// <summary>
  /// Forward lookup from an attribute OID to its short label, using the table built in the static
  /// constructor.
  /// </summary>
  public static string LookupAttributeLabel(string oid) {
    return (string)ThreadWaiter.GetValue(DistinguishedNameLabels, oid);
  }


  /// <summary>
  /// Parses "KEY=value, KEY=value" text into a name with one relative name per attribute, each
  /// holding a single pair. Spaces are dropped from keys but kept in values, and a comma inside
  /// double quotes does not end the value. Trace for CN=Test, O="A, B": the key CN gets the value
  /// Test, the comma ends it, the next key collects " O" with its space dropped to give O, and its
  /// quoted value is A, B. Empty text returns an empty name.
  /// </summary>
  public static DistinguishedName ParseDistinguishedName(string text) {
    DistinguishedName name = new DistinguishedName();
    TextBuilder key = new TextBuilder();
    TextBuilder value = new TextBuilder();
    bool readingKey = true;
    bool inQuotes = false;
    bool attributeComplete = false;
    for (int i = 0; i < text.Length; i++) {
      char ch = text[i];
      // While reading a key, '=' switches to value mode. Any later '=' outside quotes is treated
      // as part of the value.
      if (readingKey) {
        if (ch == '=') {
          readingKey = false;
        } else {
          if (ch != ' ')
            key.Append(ch);
        }
      } else {
        // The quote characters themselves are never stored, so "x" and x produce the same value.
        if (inQuotes) {
          if (ch == '"') {
            inQuotes = false;
          } else {
            value.Append(ch);
          }
        } else {
          if (ch == '"') {
            inQuotes = true;
          } else {
            // An unquoted comma ends the attribute and switches back to key mode for the next
            // label.
            if (ch == ',') {
              readingKey = true;
              attributeComplete = true;
            } else {
              value.Append(ch);
            }
          }
        }
        // The last character also ends the attribute. This check sits inside the value branch, so
        // text that ends while a key is still being read (such as a trailing "OU" with no '=')
        // adds no attribute for that part.
        if (i == text.Length - 1)
          attributeComplete = true;
        if (attributeComplete) {
          AttributeValuePair pair = new AttributeValuePair();
          // The label is turned back into an OID through the table. A label that is not in the
          // table, such as a raw dotted OID, is stored as written.
          string oid = FindAttributeKey(key.ToText());
          pair.s.Identifier = oid;
          // Chooses the ASN.1 string type from the OID, and ByteSegments.kz supplies the content
          // bytes.
          pair.abu.Tag = GetStringTag(oid);
          pair.abu.Content = ByteSegments.kz(value.ToText());
          RelativeDistinguishedName rdn = new RelativeDistinguishedName();
          rdn.AddChild(pair);
          name.AddChild(rdn);
          attributeComplete = false;
          // Fresh builders are used so the next attribute's key and value start empty.
          key = new TextBuilder();
          value = new TextBuilder();
        }
      }
    }
    return name;
  }

  /// <summary>
  /// Reverse lookup that scans every table entry for a value equal to the label. The comparison is
  /// case-sensitive, so "cn" does not match "CN" and is returned unchanged as the key.
  /// </summary>
  private static string FindAttributeKey(string label) {
    IEnumerator keys = ThreadWaiter.GetKeyEnumerator(DistinguishedNameLabels);
    while (keys.MoveNext()) {
      string key = (string)keys.Current;
      string mapped = (string)ThreadWaiter.GetValue(DistinguishedNameLabels, key);
      if (label.Equals(mapped)) {
        return key;
      }
    }
    return label;
  }

  /// <summary>
  /// Returns universal tag 22 (IA5String) for the email OID, which is labelled "E" in the table,
  /// and for the other three OIDs listed. Every other attribute gets tag 19 (PrintableString).
  /// </summary>
  private static int GetStringTag(string oid) {
    if (oid.Equals(OidCatalog.kO) || oid.Equals(OidCatalog.kt) || oid.Equals(OidCatalog.kI) || oid.Equals(OidCatalog.d) == true) {
      return 22;
    }
    return 19;
  }

  /// <summary>
  /// Formats the time as it is given and does not convert it to UTC; callers pass DateTime.UtcNow.
  /// For example, 2030-01-02 03:04:05 gives "300102030405Z".
  /// </summary>
  public static string FormatUtcTime(DateTime time) {
    //YYMMDDHHMMSSZ
    string utcTime = time.ToString("yyMMddHHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "Z";
    //YYYYMMDDHHMMSSZ
    string generalizedTime = time.ToString("yyyyMMddHHmmss", System.Globalization.DateTimeFormatInfo.InvariantInfo) + "Z";
    // Years before 2050 use the two-digit-year form. From 2050 on, the four-digit form is returned
    // instead, for example "20500101000000Z".
    if (time.Year < 2050) {
      return utcTime;
    }
    return generalizedTime;
  }

  /// <summary>
  /// Returns a boxed RSAParameters, or null when the certificate has neither key, so callers must
  /// cast the result as CreatePkcs12Bytes does.
  /// </summary>
  public static object ToRsaParameters(CertificateData certificate) {
    IRsaKey privateKey = (IRsaKey)certificate.GetPrivateKeyInfo();
    IRsaPublicKey publicKey = (IRsaPublicKey)certificate.GetPublicKeyInfo();
    if (privateKey == null && publicKey == null)
      return null;
    RSAParameters parameters = new RSAParameters();
    // The public fields are filled only when the certificate carries public key text. If it does,
    // publicKey is dereferenced without a null check.
    if (certificate.GetPublicKeyPem().Length > 0) {
      parameters.Modulus = GetBytes(publicKey.GetModulus());
      parameters.Exponent = GetBytes(publicKey.GetExponent());
    }
    // The private branch runs after the public one, so its modulus replaces any modulus copied
    // from the public key.
    if (certificate.HasPrivateKey()) {
      parameters.Modulus = GetBytes(privateKey.GetModulus());
      parameters.D = GetBytes(privateKey.GetPublicExponent());
      // The CRT fields (P, Q, DP, DQ, InverseQ) are set only when the private key object also
      // implements ICertKeyInfo; otherwise they stay null.
      if (privateKey is ICertKeyInfo) {
        ICertKeyInfo fullKey = (ICertKeyInfo)privateKey;
        parameters.Exponent = GetBytes(fullKey.GetPrivateExponent());
        parameters.P = GetBytes(fullKey.GetPrime1());
        parameters.Q = GetBytes(fullKey.GetPrime2());
        parameters.DP = GetBytes(fullKey.GetExponent1());
        parameters.DQ = GetBytes(fullKey.GetExponent2());
        parameters.InverseQ = GetBytes(fullKey.GetCoefficient());
      }
    }
    return parameters;
  }

  /// <summary>
  /// DSA counterpart of ToRsaParameters. It returns a boxed DSAParameters, or null when the
  /// certificate has neither key.
  /// </summary>
  public static object ToDsaParameters(CertificateData certificate) {
    DsaPublicKeyInfo privateKey = (DsaPublicKeyInfo)certificate.GetPrivateKeyInfo();
    IDsaPublicKey publicKey = (IDsaPublicKey)certificate.GetPublicKeyInfo();
    if ((privateKey == null) && (publicKey == null))
      return null;
    DSAParameters parameters = new DSAParameters();
    DsaParameterSet domain = null;
    if (certificate.GetPublicKeyPem().Length > 0) {
      parameters.Y = GetBytes(publicKey.GetPublicValue());
      domain = publicKey.GetDomainParams();
    }
    // The private key's domain parameters replace the public key's, so P, Q and G come from the
    // private key whenever one is present.
    if (certificate.HasPrivateKey()) {
      parameters.X = GetBytes(privateKey.GetPublicValue());
      domain = privateKey.GetDomainParams();
    }
    // P, G and Q stay null when neither branch supplied a domain.
    if (domain != null) {
      parameters.P = GetBytes(domain.GetPrime());
      parameters.G = GetBytes(domain.GetGenerator());
      parameters.Q = GetBytes(domain.GetSubprime());
    }
    return parameters;
  }

  //extracts the 2's compliment big endian number from bs
  private static byte[] GetBytes(BigNumber number) {
    // A null number passes through as null, so absent key fields stay unset in the parameter
    // structs.
    if (number == null)
      return null;
    return number.V();
  }

  /// <summary>
  /// Reads a whole file into an array sized from the file length. Error 303 means the file could
  /// not be opened, and error 305 means reading failed or ended before the expected length.
  /// </summary>
  public static byte[] ReadFileBytes(string path) {
    FileReadStream stream = null;
    try {
      stream = new FileReadStream(path);
    } catch (IOException) {
      string message = "Could not open file (" + path + ").";
      throw new EngineException(303, message);
    }
    //Now read the contents of the private key into a byte array
    LocalFileInfo info = new LocalFileInfo(path);
    // The length is cast to int, so the file must fit in a single array.
    byte[] data = new byte[(int)info.pf()];
    int read = 0;
    int total = 0;
    try {
      // Reads in chunks into the remaining part of the buffer and stops when a read returns 0 or
      // the buffer is full.
      while ((read = stream.u(data, total, data.Length - total)) > 0 && total < data.Length) {
        total += read;
      }
    } catch (IOException) {
      throw new EngineException(305, "Could not read file contents (" + path + ").");
    } finally {
      // Errors from closing the stream are ignored, so they never hide the data that was read or
      // the error already raised.
      try {
        stream.kQ();
      } catch (IOException) {

      }
    }
    // A short read means the file shrank or hit end-of-file early, and it is reported with the
    // same 305 code as a read failure.
    if (total < data.Length) {
      string message = "Could not read file contents: reached unexpected EOF (" + path + ").";
      throw new EngineException(305, message);
    }

    return data;
  }

  /// <summary>
  /// Returns an empty string for null or empty input. Otherwise it hashes the data with the named
  /// .NET algorithm and returns the ByteSegments.Encode(8, …) text of the hash.
  /// </summary>
  public static string ComputeHashString(string algorithm, byte[] data) {
    if (data == null || data.Length == 0) {
      return "";
    } else {
      byte[] hash = new byte[0];
      try {
        // Any failure here, including an unknown name, is swallowed. The hash then stays the
        // zero-length array created above, and the encoding step runs on it.
        HashAlgorithm hasher = HashAlgorithm.Create(algorithm);
        hash = hasher.ComputeHash(data);
      } catch (Exception) {

      }
      return ByteSegments.GetString(ByteSegments.Encode(8, hash, 0, hash.Length));
    }
  }

  //internal methods
  protected internal static byte[] DecodeBase64Block(byte[] data) {
    // Returns the input unchanged when no PEM block is found. Otherwise it takes group 9 (the
    // base64 body, line breaks included), converts it back to bytes, and passes it to
    // NormalizeBytes.
    MatchResults match = PemBlockRegex.Match(ByteSegments.ToAsciiText(data));
    if (!match.kl()) {
      return data;
    }
    return NormalizeBytes(ByteSegments.FromAsciiText(match.kI(9)));
  }


  /// <summary>
  /// Decodes the bytes with ByteSegments.Decode(1, …) only when ByteSegments.kB rejects them;
  /// otherwise it returns the same array.
  /// </summary>
  public static byte[] NormalizeBytes(byte[] data) {
    if (!ByteSegments.kB(data)) {
      data = ByteSegments.Decode(1, data);
    }
    return data;
  }

  public static byte[] DecryptPrivateKey(byte[] data, string password, string algorithm, byte[] iv, bool deriveIv) {
    // A null algorithm or "none" (in any case) returns the data unchanged, for keys that are not
    // encrypted.
    if (algorithm != null && !ByteSegments.EqualsIgnoreCase(algorithm, "none")) {
      //surround with a try catch so that we rethrow the exceptions in a way that we don't cause an application to crash
      //if we get an exception while trying to decrypt.
      SymmetricAlgorithm cipher = null;
      byte[] key = null;
      byte[] derivedIv = null;
      // Only these two exact, case-sensitive names are accepted. They select 3DES in CBC mode with
      // a 24-byte key; any other name throws error 271.
      if (algorithm.Equals("DES-EDE3-CBC") || algorithm.Equals("3des-cbc")) {
        key = new byte[24];
        if (deriveIv) {
          derivedIv = new byte[8];
        }
        try {
          cipher = CryptoUtil.CreateSymmetricAlgorithm("3des");
        } catch (Exception ex) {
          throw new EngineException(271, EngineException.FormatMessage(ex));
        }
        CryptoUtil.SetMode(cipher, CipherMode.CBC);
      } else {
        string message = "Cannot open certificate store: unknown algorithm identifer \"" + algorithm + "\".";
        throw new EngineException(271, message);
      }
      // With no padding, the data length must be a multiple of the 8-byte 3DES block, or
      // TransformFinalBlock throws. Any padding bytes stay in the returned data.
      CryptoUtil.SetPadding(cipher, PaddingMode.None);
      try {
        // Fills the 24-byte key from the password, using the iv argument as the salt. The
        // decryptor then uses the derived IV buffer when deriveIv is set and the supplied iv
        // otherwise.
        Pkcs12ByteDeriver pbe = new Pkcs12ByteDeriver();
        pbe.SetPassword(password);
        pbe.SetSalt(iv);
        pbe.GetBytes(0, key, null, deriveIv);
        ICryptoTransform decryptor = cipher.CreateDecryptor(key, (deriveIv ? derivedIv : iv));
        data = decryptor.TransformFinalBlock(data, 0, data.Length);
      } catch (Exception ex) {
        string message = "Cannot open certificate store: could not decrypt data (" + EngineException.FormatMessage(ex) + ").";
        throw new EngineException(271, message);
      }

    }
    return data;
  }

  /// <summary>
  /// Builds an RSA private key structure with version 0, then modulus, public exponent, private
  /// exponent, the two primes, the two CRT exponents and the coefficient. It wraps the encoding as
  /// the octets of a private key info under the OidCatalog.k algorithm. Each integer goes through
  /// AddLeadingZero so that DER reads it as positive.
  /// </summary>
  private static global::PrivateKeyInfo CreateRsaPrivateKeyInfo(System.Security.Cryptography.RSAParameters parameters) {
    RsaPrivateKeyEncoder encoder = new RsaPrivateKeyEncoder();
    encoder.s.Value = 0;
    encoder.adx.Content = AddLeadingZero(parameters.Modulus);
    encoder.J.Content = AddLeadingZero(parameters.Exponent);
    encoder.ady.Content = AddLeadingZero(parameters.D);
    encoder.p.Content = AddLeadingZero(parameters.P);
    encoder.w.Content = AddLeadingZero(parameters.Q);
    encoder.f.Content = AddLeadingZero(parameters.DP);
    encoder.g.Content = AddLeadingZero(parameters.DQ);
    encoder.u.Content = AddLeadingZero(parameters.InverseQ);
    encoder.adz.keepEncoding = false;

    global::PrivateKeyInfo keyInfo = new global::PrivateKeyInfo();
    keyInfo.s.Value = 0;
    keyInfo.abn.Header.Identifier = OidCatalog.k;
    keyInfo.abo.Content = encoder.GetEncodedBytes();
    keyInfo.abp.keepEncoding = true;
    return keyInfo;
  }

  /// <summary>
  /// Puts the domain parameters P, Q and G in the algorithm identifier body and the private value X
  /// as the encoded key octets, using the OidCatalog.s algorithm. Values are padded with
  /// AddLeadingZero as in the RSA case.
  /// </summary>
  private static global::PrivateKeyInfo CreateDsaPrivateKeyInfo(DSAParameters parameters) {
    DsaParametersEncoder domain = new DsaParametersEncoder();
    domain.aec.Content = AddLeadingZero(parameters.G);
    domain.s.Content = AddLeadingZero(parameters.P);
    domain.J.Content = AddLeadingZero(parameters.Q);
    DsaPrivateKeyEncoder privateValue = new DsaPrivateKeyEncoder();
    privateValue.Content = AddLeadingZero(parameters.X);
    global::PrivateKeyInfo keyInfo = new global::PrivateKeyInfo();
    keyInfo.s.Value = 0;
    keyInfo.abn.Header.Identifier = OidCatalog.s;
    keyInfo.abn.Body = domain;
    keyInfo.abo.Content = privateValue.GetEncodedBytes();
    keyInfo.abp.keepEncoding = true;
    return keyInfo;
  }

  public static byte[] CreatePkcs12Bytes(string subject, int serialNumber, string password, int validDays, CertificateData issuer, CertData keySource, NativeObjectList usages, int keySize, string hashAlgorithm) {
    //create a certificate
    string keyAlgorithm = OidCatalog.k;
    // The signature algorithm starts as the OID that NormalizeHashName picks; the DSA branches
    // below replace it with OidCatalog.J.
    string signatureAlgorithm = PemCodec.NormalizeHashName(hashAlgorithm);
    //default is RSA for signing
    if (issuer != null && issuer.GetKeyAlgorithm().Equals(CertificateData.DsaAlgorithmName)) {
      keyAlgorithm = OidCatalog.s;
      signatureAlgorithm = OidCatalog.J;
    } else {
      if (keySource != null && keySource.pR().Equals(CertificateData.DsaAlgorithmName)) {
        keyAlgorithm = OidCatalog.s;
        signatureAlgorithm = OidCatalog.J;
      }
    }
    //Generate a new RSA key
    AsymmetricAlgorithm keyProvider = null;
    global::PrivateKeyInfo keyInfo = null;
    // Generates a new key pair of keySize bits with the chosen provider and exports its private
    // part as a private key info for the key bag.
    if (keyAlgorithm.Equals(OidCatalog.k)) {
      keyProvider = new RsaProvider();
      keyProvider.KeySize = keySize;
      RSAParameters rsaParameters = ((RsaProvider)keyProvider).ExportParameters(true);
      keyInfo = CreateRsaPrivateKeyInfo(rsaParameters);
    } else {
      if (keyAlgorithm.Equals(OidCatalog.s)) {
        keyProvider = new DsaProvider();
        keyProvider.KeySize = keySize;
        DSAParameters dsaParameters = ((DsaProvider)keyProvider).R(true);
        keyInfo = CreateDsaPrivateKeyInfo(dsaParameters);
      }
    }
    EncryptionOptions pbeOptions = new EncryptionOptions();
    // The 8-byte salt and 2000 iterations go into the options stored with the key bag, and the
    // same values are passed to EncryptWithPassword, where OidCatalog.Js gives a 192-bit key and
    // the TripleDesEncryptor path.
    byte[] salt = CryptoUtil.GenerateRandomBytes(8);
    CryptoUtil.FillRandomBytes(salt);
    pbeOptions.s.Content = salt;
    pbeOptions.abs.Value = 2 * 1000;
    KeyBag keyBag = new KeyBag();
    keyBag.s.Header.Identifier = OidCatalog.Js;
    keyBag.s.Body = pbeOptions;
    keyBag.abr.Content = PemCodec.EncryptWithPassword(keyInfo.GetEncodedBytes(), OidCatalog.Js, pbeOptions.s.Content, pbeOptions.abs.Value, password);

    // The local key ID attribute is added to both the key bag and the leaf certificate bag, which
    // ties the certificate to its key inside the PKCS#12 file.
    Attribute localKeyId = new Attribute();
    localKeyId.s.Identifier = OidCatalog.h;
    Asn1OctetString keyIdValue = new Asn1OctetString();
    keyIdValue.Content = ByteSegments.Int32ToBytes(0x1000000);
    localKeyId.abm.AddChild(keyIdValue);

    Attribute friendlyName = new Attribute();
    friendlyName.s.Identifier = OidCatalog.Q;

    // The friendly name is eighteen random digits, stored as a BMPString (tag 0x1E), which is why
    // the text is encoded as UTF-16BE.
    string friendlyNameText = CodecBase.EmptyString;
    Random randObject = new Random();
    for (int i = 0; i < 18; i++) {
      friendlyNameText = friendlyNameText + randObject.Next(0, 9);
    }
    Asn1Element friendlyNameValue = new Asn1Element();
    friendlyNameValue.SetTag(0x1E);
    friendlyNameValue.Content = ByteSegments.GetBytes(friendlyNameText, "UTF-16BE");
    friendlyName.abm.AddChild(friendlyNameValue);

    SafeBagEntry keyBagEntry = new SafeBagEntry();
    keyBagEntry.s.Identifier = OidCatalog.Jf;
    keyBagEntry.abj.Inner = keyBag;//need to use the fully qualified form of the algorithm
    keyBagEntry.abk.AddChild(localKeyId);
    keyBagEntry.abk.AddChild(friendlyName);

    SafeContentsBuilder keyContents = new SafeContentsBuilder();
    keyContents.AddChild(keyBagEntry);

    ImplicitTaggedOctets keyContentsValue = new ImplicitTaggedOctets();
    keyContentsValue.Content = keyContents.GetEncodedBytes();

    // The key contents are wrapped in plain OidCatalog.O content. The key itself is already
    // encrypted inside its shrouded bag.
    ContentInfoSelector keyContentInfo = new ContentInfoSelector();
    keyContentInfo.Header.Identifier = OidCatalog.O;
    keyContentInfo.Alternative.Inner = keyContentsValue;

    Asn1IntegerElement version = new Asn1IntegerElement();
    version.Value = 2;

    CertificateOrCrlBlock certificate = new CertificateOrCrlBlock();

    certificate.Envelope.Tag0.Inner = version;
    // BigNumber(1, …) treats the four serial bytes as a positive magnitude, and V() returns the
    // two's-complement form that is written to the certificate.
    certificate.Envelope.SerialNumber.Content = new BigNumber(1, ByteSegments.Int32ToBytes(serialNumber)).V();
    // Without an issuer the certificate is self-signed, so the issuer name is the subject text.
    // Otherwise the issuer name is parsed from the issuer certificate's subject.
    if (issuer == null) {
      certificate.Envelope.Issuer.s = ParseDistinguishedName(subject);
    } else {
      certificate.Envelope.Issuer.s = ParseDistinguishedName(issuer.GetSubject());
    }

    // The validity runs from the current UTC time to that time plus validDays. Both times go
    // through FormatUtcTime, which picks the two-digit-year form before 2050.
    certificate.Envelope.Validity.Prime.Text = FormatUtcTime(DateTime.UtcNow);
    certificate.Envelope.Validity.Generator.Text = FormatUtcTime(DateTime.UtcNow.AddDays(validDays));
    certificate.Envelope.Subject.s = PemCodec.ParseDistinguishedName(subject);

    byte[] encoded = null;
    if (keyAlgorithm.Equals(OidCatalog.k)) {
      RSAParameters publicParameters = ((RsaProvider)keyProvider).ExportParameters(false);
      RsaPublicKeySequence rsaPublicKey = new RsaPublicKeySequence();
      rsaPublicKey.Exponent.Content = publicParameters.Exponent;

      rsaPublicKey.Modulus.Content = publicParameters.Modulus;
      encoded = rsaPublicKey.GetEncodedBytes();

      // The extra leading byte is the BIT STRING unused-bits count, which is always 0 for whole
      // bytes. The same pattern is used for the DSA key and the signature below.
      byte[] publicKeyBits = new byte[encoded.Length + 1];
      ArrayHelper.Copy(encoded, 0, publicKeyBits, 1, encoded.Length);

      certificate.Envelope.SubjectPublicKeyInfo.Algorithm.Header.Identifier = OidCatalog.k;
      certificate.Envelope.SubjectPublicKeyInfo.PublicKeyBits.Content = publicKeyBits;
      certificate.Envelope.Info.Header.Identifier = signatureAlgorithm;
    } else {
      if (keyAlgorithm.Equals(OidCatalog.s)) {
        DSAParameters publicDsaParameters = ((DsaProvider)keyProvider).R(false);
        DsaParametersEncoder dsaDomain = new DsaParametersEncoder();
        dsaDomain.aec.Content = AddLeadingZero(publicDsaParameters.G);
        dsaDomain.s.Content = AddLeadingZero(publicDsaParameters.P);
        dsaDomain.J.Content = AddLeadingZero(publicDsaParameters.Q);
        Asn1RawIntegerElement dsaPublicValue = new Asn1RawIntegerElement();
        dsaPublicValue.Content = AddLeadingZero(publicDsaParameters.Y);
        //all sshs use the public key = y = g^x mod p
        encoded = dsaPublicValue.GetEncodedBytes();

        byte[] dsaPublicKeyBits = new byte[encoded.Length + 1];
        ArrayHelper.Copy(encoded, 0, dsaPublicKeyBits, 1, encoded.Length);

        certificate.Envelope.SubjectPublicKeyInfo.Algorithm.Header.Identifier = OidCatalog.s;
        certificate.Envelope.SubjectPublicKeyInfo.PublicKeyBits.Content = dsaPublicKeyBits;
        // For DSA, the domain parameters travel in the public key's algorithm identifier, and the
        // key bits hold only the encoded integer Y.
        certificate.Envelope.SubjectPublicKeyInfo.Algorithm.Body = dsaDomain;
        certificate.Envelope.Info.Header.Identifier = signatureAlgorithm;
      }
    }
    // Each usage item gives an extension: its name is the extension OID and its data is the value.
    // Marked items get the critical flag with the DER TRUE byte 0xFF. The extensions block is
    // written only when at least one usage is given.
    if (usages.GetCount() > 0) {
      //add the extended key usage information
      certificate.Envelope.Tagged3.keepEncoding = true;
      ExtensionsList extensions = new ExtensionsList();
      for (int i = 0; i < usages.GetCount(); i++) {
        TaggedBytes usage = (TaggedBytes)usages.GetItem(i);
        string usageOid = usage.GetName();
        ExtensionEntry extension = new ExtensionEntry();
        extension.Identifier.Identifier = usageOid;
        extension.Value.Content = usage.GetData();
        if (usage.GetIsMarked()) {
          extension.Critical.keepEncoding = true;
          byte[] criticalValue = { (byte)0xFF };
          extension.Critical.Content = criticalValue;
        } else {
          extension.Critical.keepEncoding = false;
        }
        extensions.AddChild(extension);
      }
      certificate.Envelope.Tagged3.Content = extensions.GetEncodedBytes();
    }
    // With an issuer, the new envelope is signed with the issuer's key, chosen by key type (1 for
    // RSA, 2 for DSA). Without one, it is signed with the newly generated key.
    if (issuer != null) {
      if (issuer.GetKeyType() == 1) { //RSA
        certificate.SignatureAlgorithm.Header.Identifier = signatureAlgorithm;
        RSAParameters issuerParameters = (RSAParameters)PemCodec.ToRsaParameters(issuer);
        RsaProvider issuerRsa = new RsaProvider();
        issuerRsa.ImportParameters(issuerParameters);
        encoded = issuerRsa.p(certificate.Envelope.GetEncodedBytes(), PemCodec.CreateHashAlgorithm(signatureAlgorithm));

      } else {
        if (issuer.GetKeyType() == 2) { //DSA
          certificate.SignatureAlgorithm.Header.Identifier = signatureAlgorithm;
          DSAParameters issuerDsaParameters = (DSAParameters)PemCodec.ToDsaParameters(issuer);
          DsaProvider issuerDsa = new DsaProvider();
          issuerDsa.I(issuerDsaParameters);
          DsaSignatureEncoder issuerSignature = new DsaSignatureEncoder();
          byte[] rawSignature = issuerDsa.O(certificate.Envelope.GetEncodedBytes());
          // The raw DSA signature is split into r (bytes 0 to 19) and s (bytes 20 to 39), which
          // assumes a 40-byte signature from a 160-bit subgroup, and then re-encoded as a DER
          // sequence.
          issuerSignature.s.Content = ByteSegments.CopyRange(rawSignature, 0, 20);
          issuerSignature.J.Content = ByteSegments.CopyRange(rawSignature, 20, 20);
          encoded = issuerSignature.GetEncodedBytes();
        }
      }
    } else {
      if (keyAlgorithm.Equals(OidCatalog.k)) {
        certificate.SignatureAlgorithm.Header.Identifier = signatureAlgorithm;
        encoded = ((RsaProvider)keyProvider).p(certificate.Envelope.GetEncodedBytes(), PemCodec.CreateHashAlgorithm(signatureAlgorithm));
      } else {
        if (keyAlgorithm.Equals(OidCatalog.s)) {
          certificate.SignatureAlgorithm.Header.Identifier = signatureAlgorithm;
          encoded = ((DsaProvider)keyProvider).O(certificate.Envelope.GetEncodedBytes());
          DsaSignatureEncoder selfSignature = new DsaSignatureEncoder();
          selfSignature.s.Content = ByteSegments.CopyRange(encoded, 0, 20);
          selfSignature.J.Content = ByteSegments.CopyRange(encoded, 20, 20);
          encoded = selfSignature.GetEncodedBytes();

        }
      }
    }

    //a) Version
    //b) Serial Number
    //c) Algorithm
    //d) Issuer Name
    //e) Validity period
    //f) Subject Name
    //g) Subject Public Key
    //h) Signature.

    byte[] signatureBits = new byte[encoded.Length + 1];
    ArrayHelper.Copy(encoded, 0, signatureBits, 1, encoded.Length);
    certificate.Trailer.Content = signatureBits;

    ContextValue certValue = new ContextValue();
    certValue.Content = certificate.GetEncodedBytes();
    SafeContentsBuilder certContents = new SafeContentsBuilder();
    // Only the leaf certificate bag carries the local key ID. Chain certificates added below get
    // no attribute.
    PemCodec.AddCertBag(certContents, localKeyId, certValue);
    if (issuer != null) {
      //add extra certificates
      CertificateData[] chain = issuer.GetCertificateChain();
      for (int i = 0; i < chain.Length; i++) {
        ContextValue chainValue = new ContextValue();
        chainValue.Content = chain[i].GetRawBytes();
        PemCodec.AddCertBag(certContents, null, chainValue);
      }
    }
    // The salt array is refilled with new random bytes before the certificate contents are
    // encrypted, while the iteration count stays at 2000. OidCatalog.Jp selects the 40-bit RC2
    // path in EncryptWithPassword.
    CryptoUtil.FillRandomBytes(salt);
    pbeOptions.s.Content = salt;
    TaggedCertificateWrapper encryptedCerts = new TaggedCertificateWrapper();
    encryptedCerts.Version.Value = 0;
    encryptedCerts.Certificate.Version.Identifier = OidCatalog.O;
    encryptedCerts.Certificate.Holder.Header.Identifier = OidCatalog.Jp;
    encryptedCerts.Certificate.Holder.Body = pbeOptions;
    encryptedCerts.Certificate.Payload.Content = PemCodec.EncryptWithPassword(certContents.GetEncodedBytes(), OidCatalog.Jp, pbeOptions.s.Content, pbeOptions.abs.Value, password);

    ContentInfoSelector certContentInfo = new ContentInfoSelector();
    certContentInfo.Header.Identifier = OidCatalog.A;
    certContentInfo.Alternative.Inner = encryptedCerts;

    AuthSafeList authSafe = new AuthSafeList();
    authSafe.AddChild(keyContentInfo);
    authSafe.AddChild(certContentInfo);

    // The MAC uses the OidCatalog.Jd digest algorithm and its own 20-byte random salt. It is
    // computed over the same encoded authSafe bytes that are placed in the PFX, so anything
    // changed after this point would break the MAC.
    EncryptedDataInfo macData = new EncryptedDataInfo();
    macData.s.DigestAlgorithm.Header.Identifier = OidCatalog.Jd;
    macData.s.DigestAlgorithm.Body.SetKeepEncoding(false);

    //one time just use a 20 byte salt.
    salt = new byte[20];
    CryptoUtil.FillRandomBytes(salt);
    macData.abg.Content = salt;

    macData.s.Parameters.Content = PemCodec.ComputeMac(authSafe.GetEncodedBytes(), salt, password);
    macData.abh.SetKeepEncoding(false);

    PfxEnvelope pfx = new PfxEnvelope();
    // Writes PFX version 3, the auth-safe octets as data content, and the MAC data.
    pfx.s.Value = 3;
    pfx.abd.Header.Identifier = OidCatalog.O;
    pfx.abd.Alternative.Inner = new Asn1OctetString(authSafe.GetEncodedBytes());
    pfx.abe = macData;
    return pfx.GetEncodedBytes();
  }

  /// <summary>
  /// Turns a signature algorithm OID into a hash instance for RSA signing. An OID not listed here
  /// throws CryptographicException, which happens when NormalizeHashName passed an unrecognised
  /// name through unchanged.
  /// </summary>
  private static System.Security.Cryptography.HashAlgorithm CreateHashAlgorithm(string algorithm) {
    if (algorithm.Equals(OidCatalog.p)) {
      return new Md2Hash();
    }
    if (algorithm.Equals(OidCatalog.w)) {
      return new Md5Hasher();
    }
    if (algorithm.Equals(OidCatalog.f)) {
      return new Sha1Hash();
    }
    if (algorithm.Equals(OidCatalog.g)) {
      return new Sha256Hash();
    }
    if (algorithm.Equals(OidCatalog.u)) {
      return new Sha384Hash();
    }
    if (algorithm.Equals(OidCatalog.R)) {
      return new Sha512Hash();
    }
    if (algorithm.Equals(OidCatalog.I)) {
      return new Sha224Hash();
    }
    throw new CryptographicException("Unsupported hash.");

  }

  /// <summary>
  /// Null or empty input gives OidCatalog.f, which CreateHashAlgorithm maps to SHA-1. Matching is a
  /// case-insensitive substring test tried in the order shown, so "sha256WithRSA" gives
  /// OidCatalog.g. An unrecognised name is returned unchanged, not uppercased.
  /// </summary>
  public static string NormalizeHashName(string name) {
    if (name == null || name.Length <= 0)
      return OidCatalog.f;
    String upperName = name.ToUpper();
    if (upperName.IndexOf("MD2") >= 0) {
      return OidCatalog.p;
    }
    if (upperName.IndexOf("MD5") >= 0) {
      return OidCatalog.w;
    }
    if (upperName.IndexOf("SHA1") >= 0 || upperName.IndexOf("SHA-1") >= 0) {
      return OidCatalog.f;
    }
    if (upperName.IndexOf("SHA256") >= 0 || upperName.IndexOf("SHA-256") >= 0) {
      return OidCatalog.g;
    }
    if (upperName.IndexOf("SHA384") >= 0 || upperName.IndexOf("SHA-384") >= 0) {
      return OidCatalog.u;
    }
    if (upperName.IndexOf("SHA512") >= 0 || upperName.IndexOf("SHA-512") >= 0) {
      return OidCatalog.R;
    }
    if (upperName.IndexOf("SHA224") >= 0 || upperName.IndexOf("SHA-224") >= 0) {
      return OidCatalog.I;
    }

    return name;
  }

  //This is the way that mozilla, microsoft and openssl sign, and gives us a common format for us.
  private static byte[] EncryptWithPassword(byte[] data, string algorithm, byte[] salt, int iterations, string password) {
    // The key size comes from the PBE algorithm OID, for example 192 bits (24 bytes) for
    // OidCatalog.Js. An OID not listed keeps 40 bits and ends with the empty result below.
    int keyBits = 40;
    if (algorithm.Equals(OidCatalog.M)) {
      keyBits = 128;
    } else {
      if (algorithm.Equals(OidCatalog.z)) {
        keyBits = 40;
      } else {
        if (algorithm.Equals(OidCatalog.Js)) {
          keyBits = 192;
        } else {
          if (algorithm.Equals(OidCatalog.JJ)) {
            keyBits = 128;
          } else {
            if (algorithm.Equals(OidCatalog.Jk)) {
              keyBits = 128;
            } else {
              if (algorithm.Equals(OidCatalog.Jp)) {
                keyBits = 40;
              }
            }
          }
        }
      }
    }
    // Key and IV are derived with SHA-1 from the password, salt and iteration count. An 8-byte IV
    // is derived even for the RC4 branch, which does not use it.
    Pkcs12Deriver deriver = new Pkcs12Deriver();
    deriver.SetSalt(salt);
    deriver.SetHashName("SHA1");
    deriver.SetPassword(password);
    try {
      byte[] key = deriver.DeriveKey(iterations, keyBits / 8);
      byte[] iv = deriver.DeriveIv(iterations, 8);
      if (algorithm.Equals(OidCatalog.M) || algorithm.Equals(OidCatalog.z)) {
        return Rc4Stub.Encrypt(data, key);
      }
      if (algorithm.Equals(OidCatalog.Js) || algorithm.Equals(OidCatalog.JJ)) {
        return TripleDesEncryptor.EncryptTripleDes(data, key, iv);
      }
      if (algorithm.Equals(OidCatalog.Jk) || algorithm.Equals(OidCatalog.Jp)) {
        return Rc2Encryptor.EncryptRc2(data, key, iv, keyBits);
      }

      return CodecBase.EmptyBytes;
    } catch (Exception) {
      throw new EngineException(271, "Cannot open certificate store: The specified password is not correct.");
    }
  }

  private static byte[] AddLeadingZero(byte[] value) {
    // A first byte of 128 or more would make the DER INTEGER negative, so one zero byte is
    // prepended: {0x80, 0x01} becomes {0x00, 0x80, 0x01}. value[0] is read without a check, so a
    // null or empty array throws here.
    if (value[0] >= 128) {
      byte[] padded = new byte[value.Length + 1];
      ArrayHelper.Copy(value, 0, padded, 1, value.Length);
      return padded;
    }
    return value;
  }

  /// <summary>
  /// Wraps encoded certificate bytes in a certificate bag of type OidCatalog.l inside a safe bag of
  /// type OidCatalog.Jg, attaches the attribute when one is given, and appends the safe bag to
  /// contents.
  /// </summary>
  private static void AddCertBag(SafeContentsBuilder contents, Attribute attribute, ContextValue value) {
    CertBagValue certBag = new CertBagValue();

    certBag.s.Identifier = OidCatalog.l;
    certBag.abt.Inner = value;
    SafeBagEntry entry = new SafeBagEntry();
    entry.s.Identifier = OidCatalog.Jg;
    entry.abj.Inner = certBag;
    if (attribute != null) {
      entry.abk.AddChild(attribute);
    }
    contents.AddChild(entry);
  }

  /// <summary>
  /// Derives a 20-byte MAC key from the password and salt with a single iteration, then returns the
  /// HMAC-SHA1 of the data. Any failure is reported as error 222.
  /// </summary>
  private static byte[] ComputeMac(byte[] data, byte[] salt, string password) {
    Pkcs12Deriver deriver = new Pkcs12Deriver();
    deriver.SetSalt(salt);
    deriver.SetHashName("SHA1");
    deriver.SetPassword(password);
    try {
      byte[] macKey = deriver.DeriveMac(1, 20);
      HmacSha1 hmac = new HmacSha1(macKey);
      return hmac.ComputeHash(data);

    } catch (Exception) {
      throw new EngineException(222, "The specified password is not correct.");
    }
  }

  /// <summary>
  /// Returns true when value appears in text as given, or when its comma-separated parts appear in
  /// reverse order joined by ", ". For "a,b,c" the loop builds "a", then "b, a", then "c, b, a".
  /// </summary>
  public static bool ContainsUsage(string value, string text) {
    if (text.IndexOf(value) >= 0) {
      return true;
    } else {
      string[] parts = ByteSegments.Split(value, ",", true);
      value = "";
      for (int i = 0; i < parts.Length; i++) {
        string part = parts[i];
        value = (value.Length > 0 ? part + ", " : part) + value;
      }
      return (text.IndexOf(value) >= 0);
    }
  }

  /// <summary>
  /// Maps a dotted OID string to a short name by exact string comparison, with no trimming. Any OID
  /// not listed is returned unchanged.
  /// </summary>
  public static string MapOidToName(string oid) {
    if (oid.Equals("1.2.840.113549")) return "RSA";
    if (oid.Equals("1.2.840.113549.1")) return "PKCS";
    if (oid.Equals("1.2.840.113549.2")) return "RSA_HASH";
    if (oid.Equals("1.2.840.113549.3")) return "RSA_ENCRYPT";
    if (oid.Equals("1.2.840.113549.1.1")) return "PKCS_1";
    if (oid.Equals("1.2.840.113549.1.2")) return "PKCS_2";
    if (oid.Equals("1.2.840.113549.1.3")) return "PKCS_3";
    if (oid.Equals("1.2.840.113549.1.4")) return "PKCS_4";
    if (oid.Equals("1.2.840.113549.1.5")) return "PKCS_5";
    if (oid.Equals("1.2.840.113549.1.6")) return "PKCS_6";
    if (oid.Equals("1.2.840.113549.1.7")) return "PKCS_7";
    if (oid.Equals("1.2.840.113549.1.8")) return "PKCS_8";
    if (oid.Equals("1.2.840.113549.1.9")) return "PKCS_9";
    if (oid.Equals("1.2.840.113549.1.10")) return "PKCS_10";
    if (oid.Equals("1.2.840.113549.1.12")) return "PKCS_12";
    if (oid.Equals("1.2.840.113549.1.1.2")) return "RSA_MD2";
    if (oid.Equals("1.2.840.113549.1.1.3")) return "RSA_MD4";
    if (oid.Equals("1.2.840.113549.1.1.4")) return "RSA_MD5";
    if (oid.Equals("1.2.840.113549.1.1.1")) return "RSA_RSA";
    if (oid.Equals("1.2.840.113549.1.1.5")) return "RSA_SHA1RSA";
    if (oid.Equals("1.2.840.113549.1.1.6")) return "RSA_SETOAEP_RSA";
    if (oid.Equals("1.2.840.113549.1.1.11")) return "RSA_SHA256RSA";
    if (oid.Equals("1.2.840.113549.1.1.12")) return "RSA_SHA384RSA";
    if (oid.Equals("1.2.840.113549.1.1.13")) return "RSA_SHA512RSA";
    if (oid.Equals("1.2.840.113549.1.1.14")) return "RSA_SHA224RSA";
    if (oid.Equals("1.2.840.113549.1.3.1")) return "RSA_DH";
    if (oid.Equals("1.2.840.113549.1.7.1")) return "RSA_data";
    if (oid.Equals("1.2.840.113549.1.7.2")) return "RSA_signedData";
    if (oid.Equals("1.2.840.113549.1.7.3")) return "RSA_envelopedData";
    if (oid.Equals("1.2.840.113549.1.7.4")) return "RSA_signEnvData";
    if (oid.Equals("1.2.840.113549.1.7.5")) return "RSA_digestedData";
    if (oid.Equals("1.2.840.113549.1.7.6")) return "RSA_encryptedData";
    if (oid.Equals("1.2.840.113549.1.9.1")) return "RSA_emailAddr";
    if (oid.Equals("1.2.840.113549.1.9.2")) return "RSA_unstructName";
    if (oid.Equals("1.2.840.113549.1.9.3")) return "RSA_contentType";
    if (oid.Equals("1.2.840.113549.1.9.4")) return "RSA_messageDigest";
    if (oid.Equals("1.2.840.113549.1.9.5")) return "RSA_signingTime";
    if (oid.Equals("1.2.840.113549.1.9.6")) return "RSA_counterSign";
    if (oid.Equals("1.2.840.113549.1.9.7")) return "RSA_challengePwd";
    if (oid.Equals("1.2.840.113549.1.9.8")) return "RSA_unstructAddr";
    if (oid.Equals("1.2.840.113549.1.9.9")) return "RSA_extCertAttrs";
    if (oid.Equals("1.2.840.113549.1.9.15")) return "RSA_SMIMECapabilities";
    if (oid.Equals("1.2.840.113549.1.9.15.1")) return "RSA_preferSignedData";
    if (oid.Equals("1.2.840.113549.3.2")) return "RSA_RC2CBC";
    if (oid.Equals("1.2.840.113549.3.4")) return "RSA_RC4";
    if (oid.Equals("1.2.840.113549.3.7")) return "RSA_DES_EDE3_CBC";
    if (oid.Equals("1.2.840.113549.3.9")) return "RSA_RC5_CBCPad";
    if (oid.Equals("1.2.840.10046")) return "ANSI_x942";
    if (oid.Equals("1.2.840.10046.2.1")) return "ANSI_x942_DH";
    if (oid.Equals("1.2.840.10040")) return "X957";
    if (oid.Equals("1.2.840.10040.4.1")) return "X957_DSA";
    if (oid.Equals("1.2.840.10040.4.3")) return "DATA_STRUCTURE";
    if (oid.Equals("2.5")) return "DS";
    if (oid.Equals("2.5.8")) return "DSALG";
    if (oid.Equals("2.5.8.1")) return "DSALG_CRPT";
    if (oid.Equals("2.5.8.2")) return "DSALG_HASH";
    if (oid.Equals("2.5.8.3")) return "DSALG_SIGN";
    if (oid.Equals("2.5.8.1.1")) return "DSALG_RSA";
    if (oid.Equals("1.3.14")) return "OIW";
    if (oid.Equals("1.3.14.3.2")) return "OIWSEC";
    if (oid.Equals("1.3.14.3.2.2")) return "OIWSEC_md4RSA";
    if (oid.Equals("1.3.14.3.2.3")) return "OIWSEC_md5RSA";
    if (oid.Equals("1.3.14.3.2.4")) return "OIWSEC_md4RSA2";
    if (oid.Equals("1.3.14.3.2.6")) return "OIWSEC_desECB";
    if (oid.Equals("1.3.14.3.2.7")) return "OIWSEC_desCBC";
    if (oid.Equals("1.3.14.3.2.8")) return "OIWSEC_desOFB";
    if (oid.Equals("1.3.14.3.2.9")) return "OIWSEC_desCFB";
    if (oid.Equals("1.3.14.3.2.10")) return "OIWSEC_desMAC";
    if (oid.Equals("1.3.14.3.2.11")) return "OIWSEC_rsaSign";
    if (oid.Equals("1.3.14.3.2.12")) return "OIWSEC_dsa";
    if (oid.Equals("1.3.14.3.2.13")) return "OIWSEC_shaDSA";
    if (oid.Equals("1.3.14.3.2.14")) return "OIWSEC_mdc2RSA";
    if (oid.Equals("1.3.14.3.2.15")) return "OIWSEC_shaRSA";
    if (oid.Equals("1.3.14.3.2.16")) return "OIWSEC_dhCommMod";
    if (oid.Equals("1.3.14.3.2.17")) return "OIWSEC_desEDE";
    if (oid.Equals("1.3.14.3.2.18")) return "OIWSEC_sha";
    if (oid.Equals("1.3.14.3.2.19")) return "OIWSEC_mdc2";
    if (oid.Equals("1.3.14.3.2.20")) return "OIWSEC_dsaComm";
    if (oid.Equals("1.3.14.3.2.21")) return "OIWSEC_dsaCommSHA";
    if (oid.Equals("1.3.14.3.2.22")) return "OIWSEC_rsaXchg";
    if (oid.Equals("1.3.14.3.2.23")) return "OIWSEC_keyHashSeal";
    if (oid.Equals("1.3.14.3.2.24")) return "OIWSEC_md2RSASign";
    if (oid.Equals("1.3.14.3.2.25")) return "OIWSEC_md5RSASign";
    if (oid.Equals("1.3.14.3.2.26")) return "OIWSEC_sha1";
    if (oid.Equals("1.3.14.3.2.27")) return "OIWSEC_dsaSHA1";
    if (oid.Equals("1.3.14.3.2.28")) return "OIWSEC_dsaCommSHA1";
    if (oid.Equals("1.3.14.3.2.29")) return "OIWSEC_sha1RSASign";
    if (oid.Equals("1.3.14.7.2")) return "OIWDIR";
    if (oid.Equals("1.3.14.7.2.1")) return "OIWDIR_CRPT";
    if (oid.Equals("1.3.14.7.2.2")) return "OIWDIR_HASH";
    if (oid.Equals("1.3.14.7.2.3")) return "OIWDIR_SIGN";
    if (oid.Equals("1.3.14.7.2.2.1")) return "OIWDIR_md2";
    if (oid.Equals("1.3.14.7.2.3.1")) return "OIWDIR_md2RSA";
    if (oid.Equals("2.16.840.1.101.2.1")) return "INFOSEC";
    if (oid.Equals("2.16.840.1.101.2.1.1.1")) return "INFOSEC_sdnsSignature";
    if (oid.Equals("2.16.840.1.101.2.1.1.2")) return "INFOSEC_mosaicSignature";
    if (oid.Equals("2.16.840.1.101.2.1.1.3")) return "INFOSEC_sdnsConfidentiality";
    if (oid.Equals("2.16.840.1.101.2.1.1.4")) return "INFOSEC_mosaicConfidentiality";
    if (oid.Equals("2.16.840.1.101.2.1.1.5")) return "INFOSEC_sdnsIntegrity";
    if (oid.Equals("2.16.840.1.101.2.1.1.6")) return "INFOSEC_mosaicIntegrity";
    if (oid.Equals("2.16.840.1.101.2.1.1.7")) return "INFOSEC_sdnsTokenProtection";
    if (oid.Equals("2.16.840.1.101.2.1.1.8")) return "INFOSEC_mosaicTokenProtection";
    if (oid.Equals("2.16.840.1.101.2.1.1.9")) return "INFOSEC_sdnsKeyManagement";
    if (oid.Equals("2.16.840.1.101.2.1.1.10")) return "INFOSEC_mosaicKeyManagement";
    if (oid.Equals("2.16.840.1.101.2.1.1.11")) return "INFOSEC_sdnsKMandSig";
    if (oid.Equals("2.16.840.1.101.2.1.1.12")) return "INFOSEC_mosaicKMandSig";
    if (oid.Equals("2.16.840.1.101.2.1.1.13")) return "INFOSEC_SuiteASignature";
    if (oid.Equals("2.16.840.1.101.2.1.1.14")) return "INFOSEC_SuiteAConfidentiality";
    if (oid.Equals("2.16.840.1.101.2.1.1.15")) return "INFOSEC_SuiteAIntegrity";
    if (oid.Equals("2.16.840.1.101.2.1.1.16")) return "INFOSEC_SuiteATokenProtection";
    if (oid.Equals("2.16.840.1.101.2.1.1.17")) return "INFOSEC_SuiteAKeyManagement";
    if (oid.Equals("2.16.840.1.101.2.1.1.18")) return "INFOSEC_SuiteAKMandSig";
    if (oid.Equals("2.16.840.1.101.2.1.1.19")) return "INFOSEC_mosaicUpdatedSig";
    if (oid.Equals("2.16.840.1.101.2.1.1.20")) return "INFOSEC_mosaicKMandUpdSig";
    if (oid.Equals("2.16.840.1.101.2.1.1.21")) return "INFOSEC_mosaicUpdatedInteg";
    return oid;
  }
}
}
