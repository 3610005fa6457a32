namespace App.Certificates {
	/// <summary>
	/// One certificate of a store's list: its local key id (s), its friendly name (J) and the
	/// decoded certificate (zd).
	/// </summary>
	internal sealed class CertStoreItem {
		internal string s = CodecBase.EmptyString;
		internal string J = CodecBase.EmptyString;
		internal ExtendedCertificateChoice zd = null;

		public CertStoreItem() {
		}
	}
}
