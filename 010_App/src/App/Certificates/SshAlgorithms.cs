/*
 * Defines SSH algorithm names, Diffie-Hellman group primes and the lists this side offers, and
 * negotiates each algorithm kind against a peer's list. The fields are static, and several names
 * are composed from earlier fields during type initialisation, so those parts must be declared
 * above the fields that use them. The Get methods build the local lists; the cipher, public key
 * and MAC lists are filtered by what the default CryptoProvider reports. Each Negotiate method
 * pairs a peer list with one local list and hands both to NegotiateAlgorithm, which keeps the
 * peer's order. The GSSAPI helpers decode BER object identifiers and choose Kerberos or NTLM by a
 * bit mask.
 */
using System;

namespace App.Certificates {
    
/**
 * this class holds a list of ssh-supported cryptography-related algorithms 
 * 
 */
internal sealed class SshAlgorithms {
	/// <summary>name separator</summary>
	public static char PathSeparator = '/';
	
	/// <summary>same thing, as a string</summary>
	public static string PathSeparatorText = ""+PathSeparator; 
	
	
	/***** key exchange ******/
	
	/// <summary>group1 name</summary>
	public static string Group1Name = "group1";
	
	/// <summary>hex representation of a prime for the group-1</summary>
	public static string Group1Prime = "FFFFFFFFFFFFFFFFC90FDAA22168C234C4C6628B80DC1CD129024E088A67CC74020BBEA63B139B22514A08798E3404DDEF9519B3CD3A431B302B0A6DF25F14374FE1356D6D51C245E485B576625E7EC6F44C42E9A637ED6B0BFF5CB6F406B7EDEE386BFB5A899FA5AE9F24117C4B1FE649286651ECE65381FFFFFFFFFFFFFFFF";
	
	/// <summary>group14 name</summary>
	public static string Group14Name = "group14";
	
	/// <summary>hex representation of a prime for the group-14</summary>
	public static string Group2048Prime = "FFFFFFFFFFFFFFFFC90FDAA22168C234C4C6628B80DC1CD129024E088A67CC74020BBEA63B139B22514A08798E3404DDEF9519B3CD3A431B302B0A6DF25F14374FE1356D6D51C245E485B576625E7EC6F44C42E9A637ED6B0BFF5CB6F406B7EDEE386BFB5A899FA5AE9F24117C4B1FE649286651ECE45B3DC2007CB8A163BF0598DA48361C55D39A69163FA8FD24CF5F83655D23DCA3AD961C62F356208552BB9ED529077096966D670C354E4ABC9804F1746C08CA18217C32905E462E36CE3BE39E772C180E86039B2783A2EC07A28FB5C55DF06F4C52C9DE2BCBF6955817183995497CEA956AE515D2261898FA051015728E5A8AACAA68FFFFFFFFFFFFFFFF";
	
	/// <summary>name of diffie-hellman-group exchange mechanism</summary>
	public static string GroupExchangeName = "group-exchange";
	
	/// <summary>name of sha1 algorithm</summary>
	public static string Sha1Name = "sha1";
	
	/// <summary>name of sha256 algorithm</summary>
	public static string Sha256Name = "sha256";
	
	/// <summary>name of md5 algorithm</summary>
	public static string Md5Name = "md5";
		
	
	/// <summary>the Kerberos 5 GSSAPI mechanism OID</summary>
	public static string GssKerberosOid = "1.2.840.113554.1.2.2";
	
	/// <summary>the NTLM Security Support Provider mechanism OID.</summary>
	public static string GssNtlmOid = "1.3.6.1.4.1.311.2.2.10";
	
	/// <summary>diffie-hellman-group1-sha1</summary>
	public static string DhGroup1Sha1 = BuildKexName(Group1Name, Sha1Name);
	
	/// <summary>diffie-hellman-group14-sha1</summary>
	public static string DhGroup14Sha1 = BuildKexName(Group14Name, Sha1Name);
	
	/// <summary>diffie-hellman-group-exchange-sha1</summary>
	public static string DhGroupExchangeSha1 = BuildKexName(GroupExchangeName, Sha1Name);
	
	/// <summary>diffie-hellman-group-exchange-sha256</summary>
	public static string DhGroupExchangeSha256 = BuildKexName(GroupExchangeName, Sha256Name);
	
	/// <summary>gss group1 sha1 kerberos key exchange</summary>
	public static string GssGroup1Sha1 = BuildGssName(Group1Name, Sha1Name, GssKerberosOid);
	
	/// <summary>gss group14 sha1 kerberos key exchange</summary>
	public static string GssGroup14Sha1 = BuildGssName(Group14Name, Sha1Name, GssKerberosOid);
	
	
	/***** encryption *****/
	
	/// <summary>no encryption</summary>
	public static string NoneAlgorithm = "none";
	
	/// <summary>aes-256-cbc algorithm</summary>
	public static string Aes256Cbc = "aes256-cbc";
	
	/// <summary>aes-192-cbc algorithm</summary>
	public static string Aes192Cbc = "aes192-cbc";
	
	/// <summary>aes128-cbc algorithm</summary>
	public static string Aes128Cbc = "aes128-cbc";
	
	/// <summary>3des cbc</summary>
	public static string TripleDesCbc = "3des-cbc";
	
	/// <summary>aes-256-ctr algorithm</summary>
	public static string Aes256Ctr = "aes256-ctr";
	
	/// <summary>aes-192-ctr algorithm</summary>
	public static string Aes192Ctr = "aes192-ctr";
	
	/// <summary>aes-128-ctr algorithm</summary>
	public static string Aes128Ctr = "aes128-ctr";
	
	/// <summary>3des ctr</summary>
	public static string TripleDesCtr = "3des-ctr";
	
	
	
	/**** compression *****/
	
	/// <summary>zlib compression</summary>
	public static string ZlibName = "zlib";
	
	/**** hmacs ****/
	
	/// <summary>  hmac-sha1 </summary>
	public static string HmacSha1 = "hmac-sha1";
	
	/// <summary>  hmac-sha1-96 </summary>
	public static string HmacSha1_96 = "hmac-sha1-96";
	
	/// <summary>  hmac-md5 </summary>
	public static string HmacMd5 = "hmac-md5";
	
	/// <summary>  hmac-md5-96 </summary>
	public static string HmacMd5_96 = "hmac-md5-96";
	
	
	/*** public keys ***/
	
	/// <summary>rsa</summary>
	public static string SshRsa = "ssh-rsa";
	
	/// <summary>dss</summary>
	public static string SshDss = "ssh-dss";
	
	
	
	/// <summary>preferential list of key exchanges</summary>
	public static string[] KeyExchangeAlgorithms = {DhGroup14Sha1, DhGroup1Sha1, DhGroupExchangeSha256, DhGroupExchangeSha1};
	
	/// <summary>preferential list of encryptions</summary>
	public static string[] CipherAlgorithms = {Aes256Ctr, Aes256Cbc, TripleDesCbc};
	
	/// <summary>preferential list of compressions</summary> 
	public static string[] CompressionAlgorithms = {NoneAlgorithm, ZlibName};
	
	/// <summary>preferential list of hmac algorithms</summary>
	public static string[] MacAlgorithms = {HmacSha1, HmacMd5, HmacSha1_96, HmacMd5_96};  
	
	/// <summary>preferential list of public key algorithms</summary>
	public static string[] PublicKeyAlgorithms = {SshRsa, SshDss};
	
	
	/// <summary>1536 bit prime</summary>
	public static string Group1536Prime = "DF09936D6567325CD4EDE975CB3B9BFFB26C5EC31A71ABA0931BE89AEEB81A531708540B7EA03875E5DF4935ED021F3955D5C941BB682DBDA5425F4EF84DD1F42C6DCC5E313D64DE5B658682A51785102358771DDB6C2B86079C3D0A4EB0DA149E7B2CAC0AC254FFBCD82DF11D74A4E0BBE3FA0AD0675B8A3C6E794E943B7F3799BA8C0F80D602F85D3032D206A96EB16DAFD2C036F8D4F3DA1CCDB2178F08BD851D7BB1C2E964F48F91B2546916E76A80D8E16F700E1FC194308DD6AF5B1533";
	
	/// <summary>3072 bit prime</summary>
	public static string Group3072Prime = "D3230D237572ECE9F92358715EBAC3A4D89F2D6B4DC39F056450263BEF1665FBD7B93916ABC867B7064802159D273C7EB01C5F9281A3D6DCCB7CF997D385998EC0E1FA3319AFE771A90ADBACEB414A020630D7C7F161FAFEC6C9FC06D3205C712AAE8848A1B2C21DFF301C7FFC0B75D13F060A313C32AFEEAF1493F641760EBEF38829B3371699D2A3264D0ECEB4E5C19581ED8C57699F559B9828BBFE147952E289F0E171C9C60335DD2F492CB409A4DB97BDF86E2DBA605064DB040A3DF5678E24F66718CA115C95C892FF7AEDFAABC2E6414716298CEC1A604270FEADF191B7C8A59C238C395A65442C0B963BF83025BED3951A271B7440EC7687C31DE63355DA7FEAC15DC962C7BF7614EB59B077B9889AD8703DFE98AC99615B722A0ABE89956D1058E025C7733420CB51D7E1608EFF2C0A30C9A5EB77CCA02C6B00CE781B172001C6C458630890062E27CE307D513A7686A69D1D548DE8334B13136D9E842A5E17FD67522C93823E03F08AEE8024AF5D88B2EE01D4D9980084F01CBFBB";
    
    /// <summary>4096 bit prime</summary>
    public static string Group4096Prime = "DA110847314B537539F2A20681212A0B2ED264BF1F2595B817CC516D5AA4211585948B248F77277B11AB206738C71B5FB2FCC4041927B40B985282795A89EF66BDB111E1D07D790AC487DA5841B66FC407ED5DD8612703136422C442139C12040CE776FEB6C8B59B95408F31FB50073AD54B03F97113E61BE577E76D13AA971BA82CEE621C31C4770A7E076245A16689A9FE3E9190FB617FB330AA70AAC623B447D1858C24993D486C2B9A3C63FFCB3F230E7185F163C1EED434C24EE11EAC5B2369FEAF790523BD8BF7E8F9C87467ED6C89E5596974DCA6960E537259EA3AA587BF5198B26CE37638BC57012851903BB4CC0E2A28EC741EECB6220556EC5C118AE0142E5374AE2A3D1CEF165C09C0988A37877BCA6BBCAE28D52DA6701BF077307195C3618D4CAC58DDF64B6A8C2BF8E2FDCC0840973A8ED1F8413689BE05EA54AB6CD30464F94DD926D8CEC6B56704F534C6D8329A27ECAD9836721BC0C283E63CDA54FCEA851C0203E747BB02B75C92036928EFC201FFCBB747A2E093CCED157C3C3F74258D5607B6B8AA330DECCF42A73A6F81D300BAFCA921BAFF635DFC90824938F7454B258C1967FF90C1D828E028F9FA86AA7B287A87EC750EDCECEEEC223EAEA78511CB3C0130043950478737FDF6D56EA2B705D5E4C57701E955A9C862DBCAF36D0624D2F2C20616AA3E0478A4A722BBA577BC02578EE58DD7278B";
	
	/// <summary>6144 bit prime</summary>
	public static string Group6144Prime = "E95A4131F86234D27EE1E51791599559EEDB618912E4FE36B81B80CDA4D497959DBFAEE929317A66BE64A328BAB6183EA5A5CBB3581490B4B613B225ADD00EFD38540356E0F4716229CDDB260283AF044FDAF1EF9248BB0CE9031C117CF15D3259B3E7B0301CA1AAC91AFA7A57CCDEED2DA4EFC2DBC7A9FC53BB4D3CB2D57D209D5DDEF25DE14F8226404296BD504EC14F6340F0AA2A1A943B9552C4B91D3EB48C08A13671C36EE5042857625DD2CB58965C0975EB775057FF82BC2B8B69D0BF26E2F80115B3E1A984D1D73D9D02AD69C3A1AF90EC915DE6FC9F574BD755B2EF6BBE62F3717E128DC797A06FE35C1C28CED57A0F64F61A4439ACFE7A7B95A1A948417A5B8B69916A32989B00E2C3FB7C74139A4DA9E533C439E59FC7C4F90780D2BBCDF012C499C15A1E0B5C318F84FB17DF97AB3EC356FD0072CFA3884EFBED319009DE6DBF2A5C7C87A93DEB04CCD9147EF8C9BEC2FD713793E4F0BF8C4EFCEBFBF95D555E523AB5D742808C4E425979A1C216C8CB2B42C7715B8CA5907E84E6FBC35DA7BFBFC892870B659C882C6E3697E0DCC6C24771F26D51A890786DA516DBC2D161680B134F1715B32F734E667650398EC2241AF78877BB3D61D83D0158DDE894862EE6E1BEE278724EA7B34C74F0A5D6B7F79F1322E20AD5757E11D9AC31BFE27C56ABB23A275130533433DC41DDBA1081E3A018E0D0B55DF33ECAE104909DC74F1CA2256CFD423A859B0AC2112A0AE684396C0029AD07D0D30AC84FFD2C2E80B74DE29310FCAFE7D0CB8864729B6FD1F86052D7DD9A9CB085A186259A67C175B3F81C5DA19AFED1BF9C5C07F40A29ED47ED4F1C7DE878B8411E3239ED15AC0E4CCC1D7F8842E9FD9C989F301E2689F800C3D14A38810906A36EEA34207014E99C843C599D56FCFBC14278A2A009C13B6E4AC7460B54D2C7EF38D72AC450540097D2AF609D3FFF874D14582FA8FF21027DEC92844BD22A9A7EC14C66BCC8DB1E058B95AF87ACB60A5725767A76C9185744E483BCCD9278ED9FF15A04061D0F6E32D98B6853A39AA498673C7DD012982B1913B3C3CE2C7080E809C413";
	
	/// <summary>8192 bit prime</summary>
    public static string Group8192Prime = "D2D64D8CC6FDFA9897C8AE805EA7CB972D7A10F5A268EB5B33B0CCE2C75E480365A49070185D8B316872BAF0F3AAF94498A8E0007A13D574C905441F19D4B0D55A83E2A70C09F7B3E353DEA76F5FEB4191E31F4A52D0BC643B9FD1959BDF8B99C13F245B5D9E8589D6C18A844814486F25A8E189B964A9E72675DDE4D759C901C09F7C24CB3E939B54D2009AE9331446C1EDE5FA9D0A33B36F6A6C9B55E956A94169FBE9C1A24EC9A3E497371F4131F2B1E4FB25A1BB27B23A6661155F37C6EC913E5CB207AD894C2319852C556CA040C6B72DE6E913BCF419E5914507119F771206FAB25B1D6BAD57AFEAF74D807CC576549CD979B0AAC13F5D2B637CCF4A54D2D903A4B29C16B9E8BEE8AD6200D24E4E3E97EB25B2DD13C31AE2A4F27D6EFBFA113F9334F92204FCFFCAA5EBDCCBA986C5B6E665FE71D6654ACA3C8051424133597FD65A18BB2AA24FFDD8B09A8758D984E09BE1F55B16A37B36B058295B1E9942A89D386D4B4DB58C516429248052D97DE42BFC32AB14F13D7F963E86867B8B7245062061C9F315EA94C38FCC0E118373BEFC41D1004CF0FA6D951E20BAC5D2C15F5796163469B88A75FE5F5D2C69C949DA47DAC75D22869F37FAB2490791FA5A5854360EAA13701CEE40EC371797272A12746ABA9CB303224B82F8CCE3F62C0D3EA0D62BF3B2C387E015B1A96A4C4A2A73ADA521B0536B81A536A5119EC559D524BA7F2B25A094A164A4EEBB8ADA886DCBA9647FC4D2D4A91BA0DB32805EDA75B61E09F44BC49862D70B8F28C8E630CD6F0DF245535D79DCD75ECBDE51B29AA6DD3F59736E5028E3AB1E75CFCDA1FF9E6F8D52027A4BC218FC9A9E660BF7EB14D300F4199C04B24725405AFA6535DF0837FEF33C0F8B57B9BDFFB1D956E7B40E822FF40603FB5417523B115FE5864094001CEF2526395C19532F153C4630B95E9835FAC985E1C9DF62188DBA12D5B8BEEB414FFD90AFEDF8F986DF33EF5BC7F7C16ACDC4D40A00822CE17A9724066EED89127195BB9D037CB7FB74AA7178A1A4CBECC5D9F67747AA74156C70E54BABA8641A55B93637385A0D1D56E5220867B5A11ED44CFC405AC238DC39690A966A2DE238FFA1E3B3C859D988DE14916C32AB2A2CB35C57F3609C34F1E8E4B5FAC2F446E0EB78CFD64DD7A3570677D373E8FEC6FF47D5471577D92F22B115D03F302C8CD1A43FCDCEBBA823EE942D7733FF7F78672BEAACCEA279744CC14D60E3912E81A14421989CF5B2C10FD1CDB6CA95E2CA8C574AA6C4F3856602A0D32A9978697752878C0DCB50EF5463EE61C83F776AB9D8098755AF00D2972D3E5E502C39A9CE52C8588472C1D3242CA658290F472D48CB0876752643C2F63CFEB66DF6E93C8BE2404DFA10AB3D8EEF214C371DC0EC29755C086574B1AA92A892B517F6E01056DD5EFEB2437E23100E4A4C3B0B";
	
	/// <summary>sizes of the groups we support</summary>
	public static int[] GroupPrimeSizes = {1024, 1536, 2048, 3072, 4096, 6144, 8192};
	
	/// <summary>primes of the groups, in the order of the sizes</summary>
	public static string[] GroupPrimes = { Group1Prime, Group1536Prime, Group2048Prime, Group3072Prime, Group4096Prime, Group6144Prime, Group8192Prime };
	
	/**
	 * key exchange algorithms we offer
	 */
	public static string[] GetKeyExchangeAlgorithms () {
		// Builds a new array on each call, in the order group14-sha1, group1-sha1,
		// group-exchange-sha1, group-exchange-sha256. Negotiation keeps the peer's order, so this
		// order shows only in the error text. Because the first entry is not none, an empty peer
		// list makes NegotiateKeyExchange throw.
		NativeObjectList list = new NativeObjectList();
		list.Add(DhGroup14Sha1);
		list.Add(DhGroup1Sha1);
		list.Add(DhGroupExchangeSha1);
		list.Add(DhGroupExchangeSha256);
		return (string[]) list.ToArray(typeof(string));
	}
	
	/**
	 * true if the key exchange is a group exchange
	 */
	public static bool IsGroupExchange (String name) {
		// Compares case-insensitively with both group exchange names, so
		// "Diffie-Hellman-Group-Exchange-SHA256" gives true while diffie-hellman-group14-sha1
		// gives false.
		return ByteSegments.EqualsIgnoreCase(name, DhGroupExchangeSha1) || ByteSegments.EqualsIgnoreCase(name, DhGroupExchangeSha256);
	}
	
	/**
	 * ciphers the crypto provider supports
	 */
	public static string[] GetSupportedCiphers () {
		// Queries the default provider on every call. none always comes first, which lets
		// NegotiateAlgorithm settle on none when the peer sends an empty list. The six AES names
		// follow only if AES is reported, and the two 3DES names only if 3DES is.
		CryptoProvider provider = App.Certificates.CryptoProvider.GetDefaultProvider();
		NativeObjectList list = new NativeObjectList();
		list.Add(NoneAlgorithm);
		if (provider.SupportsSymmetricAlgorithm("AES")) {
			list.Add(Aes256Ctr);
			list.Add(Aes256Cbc);
			list.Add(Aes192Ctr);
			list.Add(Aes192Cbc);
			list.Add(Aes128Ctr);
			list.Add(Aes128Cbc);
		}
		if (provider.SupportsSymmetricAlgorithm("3DES")) {
			list.Add(TripleDesCtr);
			list.Add(TripleDesCbc);
		}
		return (string[]) list.ToArray(typeof(string));
	}
	
	/**
	 * public key algorithms the crypto provider supports
	 */
	public static string[] GetSupportedPublicKeys () {
		// Unlike the cipher and MAC lists, this list has no none entry, so an empty or unmatched
		// peer list makes NegotiatePublicKey throw. If neither RSA nor DSA is reported, the list
		// is empty and every public key negotiation throws.
		CryptoProvider provider = App.Certificates.CryptoProvider.GetDefaultProvider();
		NativeObjectList list = new NativeObjectList();
		if (provider.SupportsAsymmetricAlgorithm("RSA")) {
			list.Add(SshRsa);
		}
		if (provider.SupportsAsymmetricAlgorithm("DSA")) {
			list.Add(SshDss);
		}
		return (string[]) list.ToArray(typeof(string));
	}
	
	/**
	 * compression algorithms we offer
	 */
	public static string[] GetCompressionAlgorithms () {
		// This is a fixed list that is not checked against the provider; putting none first gives
		// the empty-peer-list fallback.
		NativeObjectList list = new NativeObjectList();
		list.Add(NoneAlgorithm);
		list.Add(ZlibName);
		return (string[]) list.ToArray(typeof(string));
	}
	
	/**
	 * hmac algorithms the crypto provider supports
	 */
	public static string[] GetMacAlgorithms () {
		// none comes first, then each HMAC family only when the provider supports its keyed hash.
		// The -96 variant precedes the full SHA1 name here but follows the full MD5 name; since
		// the peer's order wins, this shows only in error text.
		CryptoProvider provider = App.Certificates.CryptoProvider.GetDefaultProvider();
		NativeObjectList list = new NativeObjectList();
		list.Add(NoneAlgorithm);
		if (provider.SupportsKeyedHashAlgorithm("HMACSHA1")) {
			list.Add(HmacSha1_96);
			list.Add(HmacSha1);
		}
		if (provider.SupportsKeyedHashAlgorithm("HMACMD5")) {
			list.Add(HmacMd5);
			list.Add(HmacMd5_96);
		}
		return (string[]) list.ToArray(typeof(string));
	}
	
	/**
	 * gssapi mechanism OIDs selected by the mask: 1 - kerberos, 2 - ntlm, 0 - all
	 */
	public static string[] GetGssMechanisms (int mask) {
		// A mask of 0 is widened to 255 so every bit is set. A mask of 0 or 3 gives Kerberos then
		// NTLM, 1 gives Kerberos, 2 gives NTLM, and a mask with neither low bit set, such as 4,
		// gives an empty array.
		NativeObjectList list = new NativeObjectList();
		if (mask == 0) {
			mask = 255;
		}
		if ((mask & 1) != 0) {
			list.Add(GssKerberosOid);
		}
		if ((mask & 2) != 0) {
			list.Add(GssNtlmOid);
		}
		return (string[]) list.ToArray(typeof(string));
	}
	
	/**
	 * name of the gssapi mechanism whose encoded OID is given
	 */
	public static string GetGssMechanismName (byte[] encodedOid) {
		// Decodes the BER object identifier and maps the two known OIDs to their mechanism names;
		// any other OID raises EngineException 1005 with the decoded text.
		BerStream reader = new BerStream(encodedOid);
		string oid = reader.ReadObjectIdentifier();
		if (GssKerberosOid.Equals(oid)) {
			return "Kerberos";
		}
		if (GssNtlmOid.Equals(oid)) {
			return "NTLM";
		}
		throw new EngineException(1005, "Unknown GSSAPI Mechanism: " + oid);
	}
	
	/**
	 * picks the first mechanism of the peer's list that the mask allows
	 */
	public static string NegotiateGssMechanism (ByteBuffer buffer, int mask) {
		// Reads a count, then up to that many length-prefixed BER OIDs, and returns the first one,
		// in the peer's order, that the mask allows. The mask uses the same bits as
		// GetGssMechanisms, and 0 means all. Entries after the match stay unread in the buffer; if
		// no entry is allowed, the method throws after consuming the whole list.
		int count = buffer.ReadInt32();
		if (mask == 0) {
			mask = 255;
		}
		for (int index = 0; index < count; index++) {
			byte[] encodedOid = buffer.ReadPrefixedBytes();
			BerStream reader = new BerStream(encodedOid);
			string oid = reader.ReadObjectIdentifier();
			if ((mask & 1) != 0 && oid.Equals(GssKerberosOid)) {
				return "Kerberos";
			}
			if ((mask & 2) != 0 && oid.Equals(GssNtlmOid)) {
				return "NTLM";
			}
		}
		throw new EngineException(1005, "Could not agree on GSSAPI Mechanism.");
	}
	
	/// <summary>
	/// Composes names such as diffie-hellman-group14-sha1. It runs during static initialisation, so
	/// its arguments must already be set by the fields declared above.
	/// </summary>
	private static string BuildKexName (string group, string hash) {
		return "diffie-hellman-" + group + "-" + hash;
	}
	
	/// <summary>
	/// Appends the BER-encoded OID, turned into text by ByteSegments.Encode with mode 1, after
	/// gss-group-hash-. With the Kerberos OID this produces GssGroup1Sha1 and GssGroup14Sha1.
	/// </summary>
	private static string BuildGssName (string group, string hash, string oid) {
		BerStream writer = new BerStream();
		writer.WriteObjectIdentifier(oid);
		byte[] encoded = ByteSegments.Encode(1, writer.GetEncodedBytes());
		return "gss-" + group + "-" + hash + "-" + ByteSegments.GetString(encoded);
	}
	
	/// <summary>
	/// These wrappers only pair the peer's list with a local list and the kind word used in the
	/// error message.
	/// </summary>
	public static string[] NegotiateCompression (string[] remote) {
		return NegotiateAlgorithm(remote, "compression", GetCompressionAlgorithms());
	}
	
	public static string[] NegotiateCipher (string[] remote) {
		return NegotiateAlgorithm(remote, "cipher", GetSupportedCiphers());
	}
	
	public static string[] NegotiateKeyExchange (string[] remote) {
		return NegotiateAlgorithm(remote, "key exchange", GetKeyExchangeAlgorithms());
	}
	
	public static string[] NegotiateMac (string[] remote) {
		return NegotiateAlgorithm(remote, "message authentication code", GetMacAlgorithms());
	}
	
	public static string[] NegotiatePublicKey (string[] remote) {
		return NegotiateAlgorithm(remote, "public key", GetSupportedPublicKeys());
	}
	
	/**
	 * keeps the algorithms of the remote list that are supported, in the remote order
	 */
	public static string[] NegotiateAlgorithm (string[] remote, string kind, string[] supported) {
		// Walks the peer list and, for each name, adds the first case-insensitive match from the
		// local list, keeping the local spelling. For example, peer {"HMAC-MD5", "foo",
		// "hmac-sha1"} against the MAC list gives {hmac-md5, hmac-sha1}. A name the peer repeats
		// is added twice.
		NativeObjectList agreed = new NativeObjectList();
		if (remote != null && remote.Length > 0) {
			for (int index = 0; index < remote.Length; index++) {
				string name = remote[index];
				for (int candidate = 0; candidate < supported.Length; candidate++) {
					if (ByteSegments.EqualsIgnoreCase(name, supported[candidate])) {
						agreed.Add(supported[candidate]);
						break;
					}
				}
			}
		} else {
			// With a null or empty peer list the only possible result is none, and only when the
			// local list starts with none; otherwise the count check below throws.
			if (ByteSegments.EqualsIgnoreCase(NoneAlgorithm, supported[0])) {
				agreed.Add(NoneAlgorithm);
			}
		}
		// A list with no match throws EngineException 1005 naming the algorithm kind, the peer
		// list and the local list, so a caller never receives an empty array.
		if (agreed.GetCount() == 0) {
			string message = "There were no known " + kind + " algorithms in algorithm list \"" + ByteSegments.Join(remote, ",") + "\". Please use one of the following algorithms: \"" + ByteSegments.Join(supported, ",") + "\".";
			throw new EngineException(1005, message);
		}
		return (string[]) agreed.ToArray(typeof(string));
	}
	
	/**
	 * group sizes outside 1024..8192 fall back to 1024
	 */
	public static int ClampGroupSize (int size) {
		// Only the range is checked, not membership in GroupPrimeSizes: 512 and 10000 become 1024,
		// while 3000 is returned as 3000.
		if (size < 1024 || size > 8192) {
			size = 1024;
		}
		return size;
	}
	
}

}
