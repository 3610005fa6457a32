namespace App.Certificates {
	/// <summary>
	/// Object identifiers used by the certificate, PKCS#7, PKCS#8 and PKCS#12 code. Each value was
	/// worked out from the call site that uses the name: the algorithm it selects, the bag or
	/// content type it builds, or the attribute label it maps to.
	/// </summary>
	internal sealed class OidCatalog {
		// Key algorithms.
		public static string k = "1.2.840.113549.1.1.1";   // rsaEncryption
		public static string s = "1.2.840.10040.4.1";      // id-dsa

		// Signature algorithms (PemCodec.NormalizeHashName and the names shown for a certificate).
		public static string p = "1.2.840.113549.1.1.2";   // md2WithRSAEncryption
		public static string w = "1.2.840.113549.1.1.4";   // md5WithRSAEncryption
		public static string f = "1.2.840.113549.1.1.5";   // sha1WithRSAEncryption
		public static string g = "1.2.840.113549.1.1.11";  // sha256WithRSAEncryption
		public static string u = "1.2.840.113549.1.1.12";  // sha384WithRSAEncryption
		public static string R = "1.2.840.113549.1.1.13";  // sha512WithRSAEncryption
		public static string I = "1.2.840.113549.1.1.14";  // sha224WithRSAEncryption
		public static string J = "1.2.840.10040.4.3";      // dsa-with-sha1
		public static string JX = "1.3.14.3.2.29";         // OIW sha1RSA
		public static string Jd = "1.3.14.3.2.26";         // sha1 (PKCS#12 MAC digest)

		// PKCS#7 content types (ContentInfoSelector).
		public static string O = "1.2.840.113549.1.7.1";   // data
		public static string n = "1.2.840.113549.1.7.2";   // signedData
		public static string t = "1.2.840.113549.1.7.3";   // envelopedData
		public static string c = "1.2.840.113549.1.7.5";   // digestedData
		public static string A = "1.2.840.113549.1.7.6";   // encryptedData

		// PKCS#12 password-based encryption; the key length each one selects is in PemCodec and
		// Pkcs12KeyStore.
		public static string M = "1.2.840.113549.1.12.1.1";  // pbeWithSHAAnd128BitRC4
		public static string z = "1.2.840.113549.1.12.1.2";  // pbeWithSHAAnd40BitRC4
		public static string Js = "1.2.840.113549.1.12.1.3"; // pbeWithSHAAnd3-KeyTripleDES-CBC
		public static string JJ = "1.2.840.113549.1.12.1.4"; // pbeWithSHAAnd2-KeyTripleDES-CBC
		public static string Jk = "1.2.840.113549.1.12.1.5"; // pbeWithSHAAnd128BitRC2-CBC
		public static string Jp = "1.2.840.113549.1.12.1.6"; // pbewithSHAAnd40BitRC2-CBC

		// PKCS#12 bag types, certificate type and bag attributes.
		public static string Jf = "1.2.840.113549.1.12.10.1.2"; // pkcs8ShroudedKeyBag
		public static string Jg = "1.2.840.113549.1.12.10.1.3"; // certBag
		public static string l = "1.2.840.113549.1.9.22.1";     // x509Certificate
		public static string Q = "1.2.840.113549.1.9.20";       // friendlyName
		public static string h = "1.2.840.113549.1.9.21";       // localKeyId

		// Distinguished name attributes (PemCodec labels).
		public static string kO = "1.2.840.113549.1.9.1";       // E (emailAddress)
		public static string JM = "2.5.4.3";                    // CN
		public static string ks = "2.5.4.6";                    // C
		public static string kJ = "2.5.4.7";                    // L
		public static string kk = "2.5.4.8";                    // S
		public static string kp = "2.5.4.9";                    // STREET
		public static string kw = "2.5.4.10";                   // O
		public static string kf = "2.5.4.11";                   // OU
		public static string kg = "2.5.4.12";                   // T
		public static string ku = "2.5.4.17";                   // PostalCode
		// Further attributes that PemCodec encodes as IA5String.
		public static string kt = "0.9.2342.19200300.100.1.25"; // domainComponent
		public static string kI = "1.2.840.113549.1.9.2";       // unstructuredName
		public static string d = "1.2.840.113549.1.9.8";        // unstructuredAddress

		// Certificate extensions.
		public static string kn = "2.5.29.15";                  // keyUsage
		public static string kV = "2.5.29.32";                  // certificatePolicies
		public static string kA = "2.5.29.37";                  // extKeyUsage
	}
}
