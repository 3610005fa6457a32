/*
 * Encrypts, decrypts and checks detached signatures on PKCS #7 messages by pinning managed buffers
 * and handing raw pointers to the native CryptoAPI wrappers. Encryption and decryption both call
 * the native function twice, once with no output buffer to learn the size and again to fill it,
 * then copy out exactly the bytes reported. Failures come back as NSSystemException carrying the
 * formatted Windows error. EncryptData takes ownership of the caller's recipient certificate
 * contexts and provider, and releases all of them on every exit path.
 */
using System;

namespace nsoftware.Sys.Internal.Public
{
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal class CSystemCrypto
	{
		private const int X509_ASN_ENCODING = 0x00000001;
		private const int PKCS_7_ASN_ENCODING = 0x00010000;

		/// <summary>
		/// Verifies one signature against exactly one detached content block (count 1, with
		/// pointers to the buffer and its length) and returns the native result unchanged.
		/// </summary>
		internal static bool CryptVerifyDetachedMessageSignature(ref CRYPT_VERIFY_MESSAGE_PARA pVerifyPara, uint dwSignerIndex,
              byte[] sig, byte[] msg, int cbMsg, IntPtr ppSignerCert)
		{
			unsafe
			{
				CERT_CONTEXT* pSignerCert = (CERT_CONTEXT*)ppSignerCert;
				fixed (byte* upSig = sig)
				{
					fixed (byte* tmpMsg = msg)
					{
						byte* ppMsg = tmpMsg;
						return nsoftware.Sys.Internal.Private.NativeCrypt.CryptVerifyDetachedMessageSignature(ref pVerifyPara, dwSignerIndex, upSig, sig.Length, 1, &ppMsg, &cbMsg, (CERT_CONTEXT**)ppSignerCert);
					}
				}
			}
		}

		/// <summary>
		/// Each IntPtr in recCerts must be a certificate context pointer; the array is copied into
		/// a typed pointer array so it can be pinned and passed as the recipient list.
		/// </summary>
		internal static byte[] EncryptData(byte[] encryptingAlg, byte[] blockToEncrypt, IntPtr[] recCerts,
											   int encryptingAlgorithmBitLen, SMIMECryptProv prov)
		{
			unsafe
			{
				byte[] encoded;
				CRYPT_ENCRYPT_MESSAGE_PARA encryptPara = new CRYPT_ENCRYPT_MESSAGE_PARA();
				CRYPT_ALGORITHM_IDENTIFIER Alg = new CRYPT_ALGORITHM_IDENTIFIER();
				CMSG_RC2_AUX_INFO rc2parameters = new CMSG_RC2_AUX_INFO();
				CERT_CONTEXT*[] tmpCertContext = new CERT_CONTEXT*[recCerts.Length];
				int i;
				for (i = 0; i < recCerts.Length; i++)
				{
					tmpCertContext[i] = (CERT_CONTEXT*)recCerts[i];
				}
				try
				{
					// encryptingAlg is passed as pszObjId, an ANSI C string, so its bytes must
					// include a terminating zero.
					fixed (byte* encAlg = encryptingAlg)
					{
						fixed (byte* blockToEnc = blockToEncrypt)
						{
							fixed (CERT_CONTEXT** rgpRecipientCert = tmpCertContext)
							{
								encryptPara.cbSize = sizeof(CRYPT_ENCRYPT_MESSAGE_PARA);
								encryptPara.dwMsgEncodingType = X509_ASN_ENCODING | PKCS_7_ASN_ENCODING;
								encryptPara.hCryptProv = IntPtr.Zero;
								Alg.Parameters.cbData = 0;
								Alg.Parameters.pbData = IntPtr.Zero;
								Alg.pszObjId = encAlg;
								encryptPara.ContentEncryptionAlgorithm = Alg;
								// A nonzero bit length is sent as RC2 auxiliary info (for example
								// 40 gives 40-bit RC2). Zero sends no aux info and leaves the key
								// length to the provider's default for that algorithm.
								if (encryptingAlgorithmBitLen != 0)
								{
									rc2parameters.cbSize = sizeof(CMSG_RC2_AUX_INFO);
									rc2parameters.dwBitLen = encryptingAlgorithmBitLen;
									encryptPara.pvEncryptionAuxInfo = &rc2parameters;
								}
								else
								{
									encryptPara.pvEncryptionAuxInfo = null;
								}
								encryptPara.dwFlags = 0;
								encryptPara.dwInnerContentType = 0;
								int encodedBlobLength = 0;
								// The first call passes a null output buffer, so it only writes
								// the required size into encodedBlobLength.
								bool okay = nsoftware.Sys.Internal.Private.NativeCrypt.CryptEncryptMessage(&encryptPara, recCerts.Length, rgpRecipientCert, blockToEnc, blockToEncrypt.Length, null, &encodedBlobLength);
								if (!okay)
								{
									throw new NSSystemException(RtlLib.FormatLastError());
								}
								encoded = new byte[encodedBlobLength];
								fixed (byte* pEncoded = encoded)
								{
									okay = nsoftware.Sys.Internal.Private.NativeCrypt.CryptEncryptMessage(&encryptPara, recCerts.Length, rgpRecipientCert, blockToEnc, blockToEncrypt.Length, pEncoded, &encodedBlobLength);
									if (!okay)
									{
										throw new NSSystemException(RtlLib.FormatLastError());
									}
								}
								// The second call may report fewer bytes than the size estimate,
								// so the result is trimmed to the length it actually wrote.
								byte[] data = new byte[encodedBlobLength];
								Array.Copy(encoded, 0, data, 0, encodedBlobLength);
								return data;
							}
						}
					}
				}
				finally
				{
					// Runs on success and on exceptions alike, so callers must not reuse prov or
					// the recipient certificate contexts after this call.
					prov.Release();
					for (i = 0; i < tmpCertContext.Length; i++)
					{
						if (tmpCertContext[i] != null)
						{
							nsoftware.Sys.Internal.Private.NativeCrypt.CertFreeCertificateContext(tmpCertContext[i]);
							tmpCertContext[i] = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// certStorePtr must be a store holding the recipient certificate with an accessible
		/// private key. It is the only store searched for a matching recipient.
		/// </summary>
		internal static byte[] DecryptData(byte[] decodedMessage, IntPtr certStorePtr)
		{
			unsafe
			{
				fixed (byte* upDecodedMessage = decodedMessage)
				{
					byte[] decrypted;
					CRYPT_DECRYPT_MESSAGE_PARA decryptPara = new CRYPT_DECRYPT_MESSAGE_PARA();
					decryptPara.cbSize = sizeof(CRYPT_DECRYPT_MESSAGE_PARA);
					decryptPara.dwMsgAndCertEncodingType = X509_ASN_ENCODING | PKCS_7_ASN_ENCODING;
					decryptPara.cCertStore = 1;
					// The address of the parameter serves as a one-element store array; it stays
					// valid because both native calls finish before the method returns.
					decryptPara.rghCertStore = (void**)&certStorePtr;
					int decryptedSize;
					bool okay = nsoftware.Sys.Internal.Private.NativeCrypt.CryptDecryptMessage(&decryptPara, upDecodedMessage, decodedMessage.Length, null, &decryptedSize, null);
					if (!okay)
					{
						// The message puts the numeric error code before its text so that codes
						// can be told apart even when the text is generic.
						throw new NSSystemException(RtlLib.GetLastError() + ": " + RtlLib.FormatLastError());
					}
					decrypted = new byte[decryptedSize];
					fixed (byte* pDecrypted = decrypted)
					{
						okay = nsoftware.Sys.Internal.Private.NativeCrypt.CryptDecryptMessage(&decryptPara, upDecodedMessage, decodedMessage.Length, pDecrypted, &decryptedSize, null);
						if (!okay)
						{
							throw new NSSystemException(RtlLib.GetLastError() + ": " + RtlLib.FormatLastError());
						}
					}
					// Trims to the size reported by the second call, which can be smaller than the
					// first estimate.
					byte[] newDecrypted = new byte[decryptedSize];
					Array.Copy(decrypted, 0, newDecrypted, 0, decryptedSize);
					return newDecrypted;
				}
			}
		}
	}
}
