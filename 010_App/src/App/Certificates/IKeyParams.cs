namespace App.Certificates {
	/// <summary>
	/// Marker for the key specs (RSA and DSA, public and private) that KeyAlgorithmFactory turns
	/// into key objects.
	/// </summary>
	internal interface IKeyParams {
	}
}
