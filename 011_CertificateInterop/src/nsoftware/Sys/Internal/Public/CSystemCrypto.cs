/*
 * Wraps CryptoAPI message and hash functions that take raw pointers: detached-signature
 * verification, encryption to recipient certificates, decryption against a certificate store, and
 * signing with a certificate's private key. Managed arrays are pinned with fixed for the duration
 * of each native call. The encrypt, decrypt and sign operations use the two-call pattern. A first
 * call with a null output pointer obtains the size, and a second call fills an array of that size.
 * The final byte count is then copied into an exact-length array when the second call reports
 * fewer bytes. Failures become NSSystemException built from the thread's last error.
 */
using System;
#region main

namespace nsoftware.Sys.Internal.Public {
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public sealed class SystemCrypto {
		// CryptVerifyDetachedMessageSignature
		internal unsafe static bool CryptVerifyDetachedMessageSignature(ref CRYPT_VERIFY_MESSAGE_PARA pVerifyPara, uint dwSignerIndex, byte[] sig, byte[] msg, int cbMsg, IntPtr ppSignerCert) {
			fixed (byte* pSig = sig) {
				fixed (byte* pMsg = msg) {
					// The API takes an array of message pointers and an array of lengths. Taking
					// the addresses of the local ppMsg and cbMsg supplies one-element arrays,
					// matching the count of 1. cbMsg, not msg.Length, decides how many bytes of
					// msg are verified.
					byte* ppMsg = pMsg;
					// ppSignerCert is the address of the caller's CERT_CONTEXT pointer, or zero when no
					// signer certificate is wanted; the caller frees a context written there.
					return nsoftware.Sys.Internal.Private.SecurityInterop.CryptVerifyDetachedMessageSignature(ref pVerifyPara, dwSignerIndex, pSig, sig.Length, 1, &ppMsg, &cbMsg, (CERT_CONTEXT**)ppSignerCert);
				}
			}
		}

		// CryptEncryptMessage
		internal unsafe static byte[] EncryptData(byte[] encryptingAlg, byte[] blockToEncrypt, IntPtr[] recCerts, int encryptingAlgorithmBitLen, SMIMECryptProv prov) {
				// encryptingAlg is used as the algorithm identifier's pszObjId pointer, so it must
				// hold a null-terminated object identifier string. A nonzero
				// encryptingAlgorithmBitLen adds key-length auxiliary info; zero passes none.
				CertificateInterop.EncryptParams encryptParams = new CertificateInterop.EncryptParams();
				CRYPT_ALGORITHM_IDENTIFIER encryptingAlgIdentifier = new CRYPT_ALGORITHM_IDENTIFIER();
				int bytesRequired = 0;

				// Ownership of every recipient context and of prov passes to this method. The
				// finally block frees each non-zero context and releases prov on both success and
				// exception, so callers must not free them again.
				CERT_CONTEXT*[] certCont = new CERT_CONTEXT*[recCerts.Length];
				for (int i=0; i < recCerts.Length; i++) {
					certCont[i] = (CERT_CONTEXT*)recCerts[i];
				}

				try {
					fixed (byte* lpEncryptingAlg = encryptingAlg) {
						fixed (byte* lpBlockToEncrypt = blockToEncrypt) {
							fixed (CERT_CONTEXT** lpRecCert = certCont) {
								encryptParams.Size = sizeof(CertificateInterop.EncryptParams);
								encryptParams.MsgEncodingType = 65537;
								encryptParams.hCryptProv = IntPtr.Zero;

								encryptingAlgIdentifier.Parameters.cbData = 0;
								encryptingAlgIdentifier.Parameters.pbData = IntPtr.Zero;
								encryptingAlgIdentifier.pszObjId = lpEncryptingAlg;

								encryptParams.AlgProv = encryptingAlgIdentifier;

								if (encryptingAlgorithmBitLen != 0) {
									CertificateInterop.KeyLengthParams encryptAuxInfo = new CertificateInterop.KeyLengthParams();
									encryptAuxInfo.Size = sizeof(CertificateInterop.KeyLengthParams);
									encryptAuxInfo.EffectiveKeyLength = encryptingAlgorithmBitLen;
									encryptParams.AlgAuxInfo = &encryptAuxInfo;
								} else {
									encryptParams.AlgAuxInfo = null;
								}

								encryptParams.dwFlags = 0;
								encryptParams.dwInnerContentType = 0;

								// First pass: a null output pointer makes the call store only the
								// required size in bytesRequired.
								bool result = nsoftware.Sys.Internal.Private.SecurityInterop.CryptEncryptMessage(&encryptParams, recCerts.Length, lpRecCert, lpBlockToEncrypt, blockToEncrypt.Length, null, &bytesRequired);
								if (!result) throw new NSSystemException(RtlLib.FormatLastError());

								byte[] b1 = new byte[bytesRequired];
								fixed (byte* lpOut = b1) {
									result = nsoftware.Sys.Internal.Private.SecurityInterop.CryptEncryptMessage(&encryptParams, recCerts.Length, lpRecCert, lpBlockToEncrypt, blockToEncrypt.Length, lpOut, &bytesRequired);
									if (!result) throw new NSSystemException(RtlLib.FormatLastError());
								}

								// The second pass may report fewer bytes than the first estimate,
								// so only the final bytesRequired bytes are returned.
								byte[] enc = new byte[bytesRequired];
								Array.Copy(b1, 0, enc, 0, bytesRequired);
								return enc;
							}
						}
					}
				} finally {
					prov.Release();
					for (int i = 0; i < certCont.Length; i++) {
						if ((IntPtr)certCont[i] != IntPtr.Zero) {
							nsoftware.Sys.Internal.Private.SecurityInterop.CertFreeCertificateContext(certCont[i]);
							certCont[i] = null;
						}
					}
				}
		}

		// CryptDecryptMessage
		internal unsafe static byte[] DecryptData(byte[] decodedMessage, IntPtr certStorePtr) {
				// Count is 1 because CertStore points at the single local certStorePtr. The store
				// handle is only borrowed here and is not closed by this method.
				CertificateInterop.DecryptParams decryptParams = new CertificateInterop.DecryptParams();
				int bytesRequired = 0;
				decryptParams.Size = sizeof(CertificateInterop.DecryptParams);
				decryptParams.MsgEncodingType = 65537;
				decryptParams.Count = 1;

				fixed (byte* lpDecodedMessage = decodedMessage) {
					decryptParams.CertStore = (void**)&certStorePtr;
					// Same two-call sizing as EncryptData; the error text is prefixed with the
					// numeric last error.
					bool result = nsoftware.Sys.Internal.Private.SecurityInterop.CryptDecryptMessage(&decryptParams, lpDecodedMessage, decodedMessage.Length, null, &bytesRequired, null);
					if (!result)throw new NSSystemException(RtlLib.GetLastError() + ": " + RtlLib.FormatLastError());

					byte[] b = new byte[bytesRequired];
					fixed (byte* lpOut = b) {
						result = nsoftware.Sys.Internal.Private.SecurityInterop.CryptDecryptMessage(&decryptParams, lpDecodedMessage, decodedMessage.Length, lpOut, &bytesRequired, null);
						if (!result)throw new NSSystemException(RtlLib.GetLastError() + ": " + RtlLib.FormatLastError());
					}

					byte[] dec = new byte[bytesRequired];
					Array.Copy(b, 0, dec, 0, bytesRequired);
					return dec;
				}
		}

		// CryptSignHash
		public unsafe static byte[] SignHash(byte[] toSign, IntPtr certHandle, int hashAlgorithm) {
				// CryptAcquireCertificatePrivateKey sets freeProv to tell whether this method owns
				// hProv. The finally block releases the provider only in that case, and destroys
				// the hash whenever one was created.
				bool freeProv = true;
				IntPtr hProv = IntPtr.Zero;
				IntPtr hHash = IntPtr.Zero;
				try {
					int keyType = 0;
					// keyType receives the key spec of the certificate's private key and is passed
					// to CryptSignHash, so the signing key matches the certificate.
					bool result = WinSSL.CryptAcquireCertificatePrivateKey(certHandle, 1, ref hProv, ref keyType, ref freeProv);
					if (!result) {
						throw new NSSystemException(RtlLib.GetLastError() + ": " + RtlLib.FormatLastError());
					}

					result = nsoftware.Sys.Internal.Private.SecurityInterop.CryptCreateHash(hProv, hashAlgorithm, IntPtr.Zero, 0, ref hHash);
					if (!result) {
						throw new NSSystemException(RtlLib.GetLastError() + ": " + RtlLib.FormatLastError());
					}

					fixed (byte* lpToSign = toSign) {
						result = nsoftware.Sys.Internal.Private.SecurityInterop.CryptHashData(hHash, lpToSign, toSign.Length, 0);
						if (!result) {
							throw new NSSystemException(RtlLib.GetLastError() + ": " + RtlLib.FormatLastError());
						}
					}

					// First CryptSignHash call with a null buffer obtains the signature size. A
					// zero size is treated as an error rather than returning an empty signature.
					int sigSize = 0;

					result = nsoftware.Sys.Internal.Private.SecurityInterop.CryptSignHash(hHash, keyType, IntPtr.Zero, 0, null, ref sigSize);
					if (!result) {
						throw new NSSystemException(RtlLib.GetLastError() + ": " + RtlLib.FormatLastError());
					}
					if (sigSize == 0) throw new NSSystemException("Could not calculate signature size.");

					byte[] sig = new byte[sigSize];
					fixed (byte* lpSig = sig) {
						result = nsoftware.Sys.Internal.Private.SecurityInterop.CryptSignHash(hHash, keyType, IntPtr.Zero, 0, lpSig, ref sigSize);
						if (!result) {
							throw new NSSystemException(RtlLib.GetLastError() + ": " + RtlLib.FormatLastError());
						}
						if (sigSize == 0) throw new NSSystemException("Could not sign data.");
					}

					// CryptoAPI returns signatures little-endian. A DSS provider's (PP_PROVTYPE 3 or
					// 13) signature is an r||s pair, so the two equal halves are reversed separately.
					// Otherwise, as for RSA with either key spec, the whole buffer is reversed into
					// big-endian order.
					byte[] provType = new byte[4];
					int provTypeLength = provType.Length;
					// The result of CryptGetProvParam is not checked. If it fails, provType stays
					// all zero, and the whole-buffer reversal below is used.
					WinSSL.CryptGetProvParam(hProv, 16, provType, ref provTypeLength, 0);
					int providerType = BitConverter.ToInt32(provType, 0);
					if (providerType == 3 || providerType == 13) {
						// For example, a 40-byte DSS signature has each 20-byte half reversed in
						// place, keeping r before s.
						int keyLen = sigSize / 2;
						Array.Reverse(sig, 0, keyLen);
						Array.Reverse(sig, keyLen, keyLen);
					} else {
						Array.Reverse(sig);
					}

					return sig;
				} finally {
					if (hHash != IntPtr.Zero) {
						nsoftware.Sys.Internal.Private.SecurityInterop.CryptDestroyHash(hHash);
					}

					if (hProv != IntPtr.Zero && freeProv) {
						WinSSL.CryptReleaseContext.Invoke(hProv, 0);
					}
				}
		}
	}
}
#endregion
