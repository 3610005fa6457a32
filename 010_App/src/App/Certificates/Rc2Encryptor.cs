using System;
using System.Security.Cryptography;

namespace App.Certificates {
/// <summary>
/// RC2-CBC encryption of PKCS#12 content (pbeWithSHAAnd128BitRC2-CBC and
/// pbewithSHAAnd40BitRC2-CBC), the counterpart of the RC2 decryption in Pkcs12KeyStore. The key
/// size is set to the derived key length so that a 40-bit key encrypts as 40-bit RC2.
/// </summary>
internal sealed class Rc2Encryptor {
	public static byte[] EncryptRc2(byte[] data, byte[] key, byte[] iv, int keyBits) {
		ICryptoTransform encryptor = null;
		SymmetricAlgorithm algorithm = CryptoUtil.CreateSymmetricAlgorithm("rc2");
		try {
			CryptoUtil.SetPadding(algorithm, PaddingMode.PKCS7);
			CryptoUtil.SetMode(algorithm, CipherMode.CBC);
			CryptoUtil.SetKeySize(algorithm, keyBits);
			byte[] ivCopy = new byte[iv.Length];
			Array.Copy(iv, 0, ivCopy, 0, iv.Length);
			encryptor = algorithm.CreateEncryptor(key, ivCopy);
			return encryptor.TransformFinalBlock(data, 0, data.Length);
		} finally {
			if (encryptor != null) {
				encryptor.Dispose();
			}
			((IDisposable)algorithm).Dispose();
		}
	}
}
}
