/*
 * Numbers SFTP file kinds from 1 to 9, from regular files to FIFOs.
 */
namespace nsoftware.RaldaRix{
	public enum SFTPFileTypes{
		sftRegular = 1,
		sftDirectory = 2,
		sftSymLink = 3,
		sftSpecial = 4,
		sftUnknown = 5,
		sftSocket = 6,
		sftCharDevice = 7,
		sftBlockDevice = 8,
		sftFIFO = 9,
	} //SFTPFileTypes
}
