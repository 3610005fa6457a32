namespace App.Certificates {
	/// <summary>
	/// A private key object (RSA or DSA). Its IKeyEncoder member gives the key's own encoding, a
	/// PKCS#8 PrivateKeyInfo for the full RSA and DSA keys.
	/// </summary>
	internal interface PrivateKeyInfo : IKeyEncoder {
	}
}
