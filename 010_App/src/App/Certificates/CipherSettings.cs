using System;

namespace App.Certificates {
    

/// <summary>Block, key and MAC sizes of the supported algorithms.</summary>
internal sealed class CipherSettings {
	/// <summary>returns the block size of the cipher in bytes</summary>
	public static int GetBlockSize (String algorithm) {        
		// Both AES modes share the 16-byte block; names are compared case-sensitively, unlike in
		// negotiation.
		if (algorithm.Equals(SshAlgorithms.Aes256Cbc) || algorithm.Equals(SshAlgorithms.Aes256Ctr) || algorithm.Equals(SshAlgorithms.Aes192Cbc) || algorithm.Equals(SshAlgorithms.Aes192Ctr) || algorithm.Equals(SshAlgorithms.Aes128Cbc) || algorithm.Equals(SshAlgorithms.Aes128Ctr))
			return 16;
		
		if (algorithm.Equals(SshAlgorithms.TripleDesCbc) || algorithm.Equals(SshAlgorithms.TripleDesCtr))
			return 8;
		
		String @as = "Cipher algorithm \"" + algorithm + "\" not supported.";
		throw new EngineException(1005, @as);
	}
	
	/// <summary>returns the key size of the cipher in bytes</summary>
	public static int GetKeySize (String algorithm) {
		if (algorithm.Equals(SshAlgorithms.Aes256Cbc) || algorithm.Equals(SshAlgorithms.Aes256Ctr)) {
			return 32;
        }

		if (algorithm.Equals(SshAlgorithms.Aes192Cbc) || algorithm.Equals(SshAlgorithms.Aes192Ctr))	{
			return 24;
        }

		if (algorithm.Equals(SshAlgorithms.Aes128Cbc) || algorithm.Equals(SshAlgorithms.Aes128Ctr)){
			return 16;
        }

		// 3DES uses a 24-byte key, three 8-byte DES keys.
		if (algorithm.Equals(SshAlgorithms.TripleDesCbc) || algorithm.Equals(SshAlgorithms.TripleDesCtr)) {
			return 24;
		}

        string @as = "Cipher algorithm \"" + algorithm + "\" not supported.";
		throw new EngineException(1005, @as);
	}	
	
	/// <summary>returns the key size of the HMAC algorithm in bytes</summary>
	public static int GetMacSize (String algorithm, bool useShortKey) {
		// Prefix match covers both hmac-sha1 and hmac-sha1-96; useShortKey gives 16 instead of 20.
		if (algorithm.StartsWith(SshAlgorithms.HmacSha1)) {
		    return useShortKey ? 16 : 20; 
		}

		// Both md5 variants give 16 bytes.
		if (algorithm.StartsWith(SshAlgorithms.HmacMd5)) {
		    return 16;
        }

        String @as = "HMAC algorithm \"" + algorithm + "\" not supported.";
		throw new EngineException(1005, @as);
	}
}
}
