namespace App.Certificates {
	/// <summary>
	/// A public key object (RSA or DSA). Every implementer also encodes itself as a
	/// SubjectPublicKeyInfo, through the IKeyEncoder member.
	/// </summary>
	internal interface PublicKeyInfo : IKeyEncoder {
	}
}
