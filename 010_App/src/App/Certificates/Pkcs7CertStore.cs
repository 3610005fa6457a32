namespace App.Certificates {
	/// <summary>
	/// The PKCS#7 certificate bundle store (.p7b): store type 11 names a file, 12 holds the data.
	/// The data is a DER ContentInfo of type signedData, or the same as base64 or PEM text
	/// ("PKCS7"); its certificates become the store's list, and all lookups are those of
	/// CertStoreBase. The bundle holds no key.
	/// </summary>
	internal sealed class Pkcs7CertStore : CertStoreBase {

		public Pkcs7CertStore() : base() {
		}

		public override void OpenStore(int storeType, byte[] storeData, string password) {
			yz = storeType;
			yx = password == null ? CodecBase.EmptyString : password;
			zb = ByteSegments.kt(storeData);
			yy.Clear();
			yv = null;
			byte[] data = zb;
			if (storeType == 11) {
				data = PemCodec.ReadFileBytes(ByteSegments.GetString(zb));
			}
			if (data.Length == 0) {
				return;
			}
			ContentInfoSelector content = new ContentInfoSelector();
			try {
				content.DecodeComplete(ByteSegments.c(data, "PKCS7"));
			} catch (System.Exception ex) {
				throw new EngineException(271, "Cannot open certificate store: " + EngineException.FormatMessage(ex));
			}
			if (!(content.Alternative.Inner is SignedDataBody)) {
				throw new EngineException(271, "Cannot open certificate store: the data holds no signed data.");
			}
			ExtendedCertificateList certificates = ((SignedDataBody)content.Alternative.Inner).Certificates;
			for (int index = 0; index < certificates.Children.GetCount(); index++) {
				ExtendedCertificateChoice certificate = (ExtendedCertificateChoice)certificates.Children.GetItem(index);
				if (certificate.Certificate != null) {
					CertStoreItem item = new CertStoreItem();
					item.zd = certificate;
					yy.Add(item);
				}
			}
		}
	}
}
