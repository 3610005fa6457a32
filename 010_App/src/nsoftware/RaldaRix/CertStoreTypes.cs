namespace nsoftware.RaldaRix{
	/// <summary>
	/// Enumeration for the types of certificate stores
	/// </summary>
	public enum CertStoreTypes{
		/// <summary>
		/// The values are stored as ints and passed as a storeType, so the numbers must stay fixed.
		/// </summary>
		cstUser = 0,
		cstMachine = 1,
		cstPFXFile = 2,
		cstPFXBlob = 3,
		cstJKSFile = 4,
		cstJKSBlob = 5,
		cstPEMKeyFile = 6,
		cstPEMKeyBlob = 7,
		cstPublicKeyFile = 8,
		cstPublicKeyBlob = 9,
		cstSSHPublicKeyBlob = 10,
		cstP7BFile = 11,
		cstP7BBlob = 12,
		cstSSHPublicKeyFile = 13,
	} //CertStoreTypes
}
