namespace App.Certificates {
	/// <summary>
	/// Snapshot of one certificate or key as a store found it: the raw encoding and the values shown
	/// for it. The stores fill it through the k.. setters, CertificateData reads it through the p..
	/// getters. Every value starts empty, so a CertData for "no match" answers empty strings.
	/// </summary>
	internal sealed class CertData {
		private byte[] rawBytes = SystemConstants.EmptyBytes;
		private string notBefore = SystemConstants.EmptyString;
		private string notAfter = SystemConstants.EmptyString;
		private NativeObjectList extensions = new NativeObjectList();
		private string issuer = SystemConstants.EmptyString;
		private string lookupName = SystemConstants.EmptyString;
		private string keyAlgorithm = SystemConstants.EmptyString;
		private int keyLength = 0;
		private string serialNumber = SystemConstants.EmptyString;
		private string signatureAlgorithm = SystemConstants.EmptyString;
		private string subject = SystemConstants.EmptyString;
		private string thumbprintMD5 = SystemConstants.EmptyString;
		private string thumbprintSHA1 = SystemConstants.EmptyString;
		private string version = SystemConstants.EmptyString;
		private string friendlyName = SystemConstants.EmptyString;
		private string privateKeyText = SystemConstants.EmptyString;

		public CertData() {
		}

		/// <summary>
		/// Sets the raw (DER) encoding, or the key blob for a store that holds only a key.
		/// </summary>
		public void kX(byte[] value) {
			rawBytes = value == null ? SystemConstants.EmptyBytes : value;
		}

		public byte[] pk() {
			return rawBytes;
		}

		public void kV(string value) {
			notBefore = value;
		}

		public string pt() {
			return notBefore;
		}

		public void ky(string value) {
			notAfter = value;
		}

		public string pO() {
			return notAfter;
		}

		/// <summary>
		/// The extensions as TaggedBytes (OID, DER value, critical flag).
		/// </summary>
		public void kB(NativeObjectList value) {
			extensions = value;
		}

		public NativeObjectList pf() {
			return extensions;
		}

		public void kc(string value) {
			issuer = value;
		}

		/// <summary>
		/// The issuer's distinguished name.
		/// </summary>
		public string pw() {
			return issuer;
		}

		/// <summary>
		/// Sets the name the store knows the entry by: its friendly name, or its subject when it has
		/// none. The store's lookups by name (private key, chain, removal) are given this value.
		/// </summary>
		public void ke(string value) {
			lookupName = value;
		}

		public string pu() {
			return lookupName;
		}

		public void kQ(string value) {
			keyAlgorithm = value;
		}

		public string pR() {
			return keyAlgorithm;
		}

		public void kh(int value) {
			keyLength = value;
		}

		public int pI() {
			return keyLength;
		}

		public void kl(string value) {
			serialNumber = value;
		}

		public string pX() {
			return serialNumber;
		}

		public void kM(string value) {
			signatureAlgorithm = value;
		}

		public string GetSignatureAlgorithm() {
			return signatureAlgorithm;
		}

		public void kz(string value) {
			subject = value;
		}

		public string pn() {
			return subject;
		}

		public void ps(string value) {
			thumbprintMD5 = value;
		}

		public string pA() {
			return thumbprintMD5;
		}

		public void pJ(string value) {
			thumbprintSHA1 = value;
		}

		public string pd() {
			return thumbprintSHA1;
		}

		public void pp(string value) {
			version = value;
		}

		public string pp() {
			return version;
		}

		public void pk(string value) {
			friendlyName = value;
		}

		public string pg() {
			return friendlyName;
		}

		/// <summary>
		/// Sets the private key in PEM form, for stores that read the key from text.
		/// </summary>
		public void SetPrivateKeyText(string value) {
			privateKeyText = value;
		}

		public string pV() {
			return privateKeyText;
		}
	}
}
