/*
 * Encrypts data with 3DES and PKCS7 padding under the caller's key, handing the encryptor a copy
 * of the IV, and disposes the transform and the algorithm even when encryption throws.
 */
using System;
using System.Security.Cryptography;

namespace App.Certificates {

internal sealed class TripleDesEncryptor {
	public static byte[] EncryptTripleDes(byte[] data, byte[] key, byte[] iv) {
		ICryptoTransform encryptor = null;
		SymmetricAlgorithm algorithm = CryptoUtil.CreateSymmetricAlgorithm("3des");
		try {
			algorithm.Padding = PaddingMode.PKCS7;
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
