/*
 * Adapts Windows CryptoAPI certificate stores to the certificate manager. Store types below 6 are
 * served here through native handles, and most query and export methods hand types 6 and above to
 * the base class. OpenStore puts the store handle in StoreHandle. FindCertificate, GetHandle or
 * SetHandle select one certificate context into certContext, which the key export, removal and
 * private-key checks then read. Private-key blobs exported by CryptoAPI are parsed into BigNumber
 * parameters for KeyAlgorithmFactory. New certificates are built as a CERT_INFO, signed with a
 * fresh key container or an issuer's key, and added to StoreHandle. CloseStore releases everything
 * and runs before every reopen and on disposal.
 */
namespace App.Certificates {
	using System;
	using System.Collections;

	//glue code for Certificate Manager: Windows system and PFX certificate stores
	internal sealed class WinCertStore : CertStoreBase, ICertStore {
		#region Manager Variables
		/// <summary>
		/// Native store handle, zero while no store is open. While it is zero, FindNextCert and
		/// FindCertByName work on certContext alone instead of searching a store.
		/// </summary>
		protected IntPtr StoreHandle = IntPtr.Zero;
		/// <summary>
		/// Set only after a PFX store is opened here or by AttachPrivateKey. While true, CloseStore
		/// deletes every certificate from the store before closing it, which is why ImportPfxFile
		/// clears it on its temporary store.
		/// </summary>
		public bool OwnsStore = false;
		/// <summary>
		/// Currently selected certificate context. SetHandle and CloseStore free it before
		/// replacing or clearing it, and it is the input for the private-key, removal and export
		/// methods on native store types.
		/// </summary>
		private IntPtr certContext = IntPtr.Zero;
		internal string StoreName = CodecBase.EmptyString;
		private NativeObjectList nativeObjects = new NativeObjectList();
		/// <summary>
		/// Set only by AddCertificateFromPayload. When non-null, SignCertificate looks for the
		/// issuer certificate in this certificate's store instead of in this store.
		/// </summary>
		private CertificateData issuerData = null;
		#endregion
		
		#region Manager Constructors / Destructors
		public WinCertStore() : base() {
		}
		#endregion
		
		#region Manager Methods
		/// <summary>
		/// Native handles are released only on the disposing path. When disposing is false, only
		/// the base class runs.
		/// </summary>
		public override void Dispose(bool disposing) {
			if (disposing) {
				CloseStore();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Returns the type that OpenCertStore recorded in yz. CreateCertificateCore compares it
		/// with 1 to choose key container flags.
		/// </summary>
		public int StoreType() {
			return yz;
		}
		
		/// <summary>
		/// On native types this reports -1 while a certificate context is selected and 0 otherwise.
		/// GetPublicKeyType treats -1 as the signal to read the algorithm from the certificate, so
		/// with nothing selected it yields key type 0 and no PEM label is applied.
		/// </summary>
		public override int GetSelectedIndex() {
			bool flag = yz < 6;
			if (!flag) {
				return base.GetSelectedIndex();
			}
			
			flag = !(IntPtr.Zero != certContext);
			if (!flag) {
				return -1;
			}
			
			return 0;
		}
		
		/// <summary>
		/// Builds a chain for the handle from GetHandle, which may load the certificate lazily, and
		/// returns an empty array when there is none. Each simple chain is walked element by
		/// element, and each element's certificate becomes a CertificateData in chain order. Native
		/// errors while building the chain surface as EngineException 274.
		/// </summary>
		public override CertificateData[] FindCertificateChain(string name) {
			ArrayList chain = new ArrayList();
			IntPtr handle = this.GetHandle();
			bool flag = !(IntPtr.Zero == handle);
			if (!flag) {
				return (CertificateData[]) chain.ToArray(typeof(CertificateData));
			}
			
			IntPtr chainContext = IntPtr.Zero;
			try {
				chainContext = nsoftware.Sys.Internal.Public.CertMgrLib.GetChainContext(handle);
			} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
				throw new EngineException(ex, 274, ex.Message);
			}
			
			try {
				IntPtr simpleChain = nsoftware.Sys.Internal.Public.CertMgrLib.GetChain(chainContext);
				int chainCount = nsoftware.Sys.Internal.Public.CertMgrLib.GetChainCount(chainContext);
				for (int chainIndex = 0; chainIndex < chainCount; chainIndex++) {
					IntPtr element = nsoftware.Sys.Internal.Public.CertMgrLib.GetChainElem(simpleChain);
					int elementCount = nsoftware.Sys.Internal.Public.CertMgrLib.GetChainElemCount(simpleChain);
					// The inner walk also stops early at the first element that has no certificate
					// context, even when elementCount has not been reached.
					for (int elementIndex = 0; elementIndex < elementCount && nsoftware.Sys.Internal.Public.CertMgrLib.GetCertContext(element) != IntPtr.Zero; elementIndex++) {
						IntPtr elementCert = nsoftware.Sys.Internal.Public.CertMgrLib.GetCertContext(element);
						CertificateData certificate = new CertificateData(ReadCertData(elementCert));
						chain.Add(certificate);
						element = nsoftware.Sys.Internal.Public.CertMgrLib.GetNextChainElem(element);
					}
					
					simpleChain = nsoftware.Sys.Internal.Public.CertMgrLib.GetNextChain(simpleChain);
				}
			} finally {
				// The chain context is freed even when reading an element throws, so a failed walk
				// does not keep the native chain alive.
				flag = !(IntPtr.Zero != chainContext);
				if (!flag) {
					nsoftware.Sys.Internal.Public.WinSSL.CertFreeCertificateChain(chainContext);
				}
			}
			
			return (CertificateData[]) chain.ToArray(typeof(CertificateData));
		}
		
		/// <summary>
		/// Native types are always opened writable here. Only internal callers of OpenCertStore can
		/// ask for read-only.
		/// </summary>
		public override void OpenStore(int storeType, byte[] storeData, string password) {
			if (!(storeType < 6)) {
				base.OpenStore(storeType, storeData, password);
			} else {
				OpenCertStore(storeType, storeData, password, false);
			}
		}
		
		internal void OpenCertStore(int storeType, byte[] storeData, string password, bool readOnly) {
			// Closing first releases any previous context and store and resets OwnsStore, so
			// reopening one instance does not leak handles.
			CloseStore();
			
			// Types 4 and 5 are rejected with code 702 before storeData is examined.
			bool flag = storeType != 4 && !(storeType == 5);
			if (!flag) {
				string message = "Functionality not available: cannot open certificate store type \"" + storeType + "\" in Windows.";
				throw new EngineException(702, message);
			}
			
			// With null storeData, no store is opened and StoreHandle stays zero, but the type,
			// data and password are still recorded below. Later lookups then fall back to
			// certContext alone.
			flag = storeData != null;
			if (!flag) {
			} else if ((storeType == 0 || storeType == 1)) {
				// Types 0 and 1 differ only in their base flag; read-only adds 32768, and 16384 is
				// added to both. For example, type 0 writable gives 65536|16384 = 81920, and type
				// 1 read-only gives 131072|32768|16384 = 180224.
				int openFlags = 0;
				if (storeType == 0) {
					openFlags |= 65536;
				} else {
					openFlags |= 131072;
				}
				
				flag = !readOnly;
				if (!flag) {
					openFlags |= 32768;
				}
				
				openFlags |= 16384;
				
				// For these types storeData holds the store name as bytes, which are converted to
				// a string before opening.
				StoreHandle = CertStoreOpener.OpenCertStore(openFlags, ByteSegments.GetString(storeData));
			} else if ((storeType == 2 || storeType == 3)) {
				System.OperatingSystem os = System.Environment.OSVersion;
				// PFX types fail with 702 only on Windows CE with a major version below 5. Other
				// platforms pass this check.
				flag = os.Platform != PlatformID.WinCE || !(os.Version.Major < 5);
				if (!flag) {
					string message = "Functionality not available: PFX stores are not supported on Windows CE before version 5.0.";
					throw new EngineException(702, message);
				}
				
				byte[] pfxData = storeData;
				// For type 2, storeData is a file name and the PFX bytes are read from that file.
				// For type 3, storeData already holds the PFX bytes.
				flag = !(storeType == 2);
				if (!flag) {
					string fileName = ByteSegments.GetString(storeData);
					pfxData = PemCodec.ReadFileBytes(fileName);
				}
				flag = ByteSegments.kB(pfxData);
				if (!flag) {
					pfxData = ByteSegments.Decode(1, pfxData);
				}
				
				try {
					StoreHandle = nsoftware.Sys.Internal.Public.CertLib.OpenPFXStore(pfxData, password);
				} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
					// Failures while opening the PFX are reported as EngineException 271 carrying
					// the native message.
					throw new EngineException(ex, 271, ex.Message);
				}
				// Marks the PFX store as owned, so CloseStore empties it before closing.
				OwnsStore = true;
			}
			
			// yz is the value every "yz < 6" test in this class dispatches on, so it must be set
			// even when no native store was opened.
			yz = storeType;
			zb = storeData;
			yx = password;
		}
		
		/// <summary>
		/// Passes empty issuer and serial strings, which sends FindNativeCert down its subject and
		/// thumbprint branch.
		/// </summary>
		public override CertData FindCertificate(string subject, byte[] thumbprint) {
			return FindCertificate("", "", subject, thumbprint);
		}
		
		/// <summary>
		/// The issuer search is used only if both issuer and serialNumber are non-empty. Otherwise
		/// the lookup falls back to a subject search with an empty subject and no thumbprint.
		/// </summary>
		public override CertData FindCertificateByIssuer(string issuer, string serialNumber) {
			return FindCertificate(issuer, serialNumber, "", null);
		}
		
		protected internal override CertData FindCertificate(string issuer, string serialNumber, string subject, byte[] thumbprint) {
			// The subject and converted thumbprint are kept in k and za, which GetHandle and
			// SignCertificate read later.
			k = subject;
			za = ByteSegments.kt(thumbprint);

			if (!(yz < 6)) {
				return base.FindCertificate(issuer, serialNumber, k, za);
			} else {
				// On native types the found context becomes certContext directly, so later key
				// export and removal act on it. When nothing matches, ReadCertData returns an
				// empty CertData.
				certContext = FindNativeCert(issuer, serialNumber, k, za);
				return ReadCertData(certContext);
			}
		}

		/// <summary>
		/// Issuer and serial take priority when both are non-empty. Neither may be null, because
		/// their Length is read first, so callers pass empty strings instead.
		/// </summary>
		public IntPtr FindNativeCert(string issuer, string serialNumber, string subject, byte[] thumbprint) {
			try {
				if (issuer.Length > 0 && serialNumber.Length > 0) {
					return nsoftware.Sys.Internal.Public.CertLib.FindCertIssuer(StoreHandle, issuer, serialNumber);
				} else {
					if (thumbprint != null && thumbprint.Length > 0) {
						// A non-empty thumbprint goes through PemCodec.DecodeBase64Block before
						// the search. Null or empty thumbprints are passed through unchanged.
						thumbprint = PemCodec.DecodeBase64Block(thumbprint);
					}
					return nsoftware.Sys.Internal.Public.CertLib.FindCert(StoreHandle, subject, thumbprint);
				}
			} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
				// Native lookup failures become EngineException 272 with the native message.
				throw new EngineException(ex, 272, ex.Message);
			}
		}
		
		/// <summary>
		/// A zero handle yields an empty CertData. Otherwise, the MD5 and SHA1 fingerprints are
		/// computed here from the DER bytes rather than read from the context.
		/// </summary>
		static CertData ReadCertData(IntPtr cert) {
			CertData certData = new CertData();
			if (cert == IntPtr.Zero) {
				return certData;
			} else {
				byte[] encoded = nsoftware.Sys.Internal.Public.CertLib.GetDEREncoded(cert);
				certData.kX(encoded);
				certData.kV(nsoftware.Sys.Internal.Public.CertLib.GetEffectiveDate(cert));
				certData.ky(nsoftware.Sys.Internal.Public.CertLib.GetExpirationDate(cert));
				certData.kB(ReadExtensions(cert));
				certData.kc(nsoftware.Sys.Internal.Public.CertLib.GetIssuer(cert));
				certData.kQ(nsoftware.Sys.Internal.Public.CertLib.GetPublicKeyAlgorithm(cert));
				certData.kh(nsoftware.Sys.Internal.Public.CertLib.GetPublicKeyLength(cert));
				certData.kl(nsoftware.Sys.Internal.Public.CertLib.GetSerialNumber(cert));
				certData.kM(nsoftware.Sys.Internal.Public.CertLib.GetSignatureAlgorithm(cert));
				certData.kz(nsoftware.Sys.Internal.Public.CertLib.GetSubject(cert));
				certData.ps(PemCodec.ComputeHashString("MD5", encoded));
				certData.pJ(PemCodec.ComputeHashString("SHA1", encoded));
				certData.pp(nsoftware.Sys.Internal.Public.CertLib.GetVersion(cert));
				certData.pk(nsoftware.Sys.Internal.Public.CertLib.GetFriendlyName(cert));
				return certData;
			}
		}
		
		int GetPublicKeyType(IntPtr cert) {
			// The algorithm is examined only when GetSelectedIndex returns -1, which on native
			// types means certContext is set. The decision depends on certContext even though the
			// algorithm is read from cert.
			int keyType = GetSelectedIndex();
			if (keyType == -1) {
				// Maps a null algorithm to 0, RSA to 1, DSA to 2 and anything else to 255. Only 1
				// and 2 get key parsing and PEM labels elsewhere.
				String algorithm = nsoftware.Sys.Internal.Public.CertLib.GetPublicKeyAlgorithm(cert);
				if (algorithm == null) {
					keyType = 0;
				} else if (algorithm.Equals(CertificateData.RsaAlgorithmName)) {
					keyType = 1;
				} else if (algorithm.Equals(CertificateData.DsaAlgorithmName)) {
					keyType = 2;
				} else {
					keyType = 255;
				}
			}
			
			return keyType;
		}
		
		byte[] GetEncodedPublicKey(IntPtr cert) {
			// Stays empty when ReadPublicKey returns null, which happens for a zero handle or for
			// a key type other than 1 or 2.
			byte[] keyData = CodecBase.EmptyBytes;
			PublicKeyInfo publicKey = this.ReadPublicKey(cert);
			if (publicKey != null) {
				keyData = publicKey.EncodePublicKey();
			}
			return keyData;
		}
		
		PublicKeyInfo ReadPublicKey(IntPtr cert) {
			PublicKeyInfo publicKey = null;
			bool flag = !(cert != IntPtr.Zero);
			if (!flag) {
				nsoftware.Sys.Internal.Public.CERT_PUBLIC_KEY_INFO keyInfo = nsoftware.Sys.Internal.Public.CertLib.GetSubjectPublicKeyInfo(cert);
				int keyType = GetPublicKeyType(cert);
				byte[] keyData = nsoftware.Sys.Internal.Public.CertLib.GetPublicKeyBlob(keyInfo);
				// For RSA, the public key blob is read as a PKCS#1 key.
				flag = !(keyType == 1);
				if (!flag) {
					Pkcs1RsaKey rsaKey = new Pkcs1RsaKey(keyData, String.Empty);
					publicKey = rsaKey.GetKey();
				} else {
					flag = !(keyType == 2);
					if (!flag) {
						// For DSA, the public value is read from the key blob. The parameter
						// buffer is then read as three values in order p, q, g, which
						// DsaPublicKeySpec takes positionally after the public value.
						BerStream reader = new BerStream(keyData);
						BigNumber publicValue = new BigNumber(1, reader.ReadOctetString());
						byte[] paramData = nsoftware.Sys.Internal.Public.CertLib.GetParamBuff(keyInfo);
						reader = new BerStream(paramData);
						reader.TrimToElement();
						BigNumber prime = new BigNumber(1, reader.ReadOctetString());
						BigNumber subprime = new BigNumber(1, reader.ReadOctetString());
						BigNumber generator = new BigNumber(1, reader.ReadOctetString());
						IKeyParams keyParams = new DsaPublicKeySpec(publicValue, prime, subprime, generator);

						KeyAlgorithmFactory factory = KeyAlgorithmFactory.n("DSA");
						publicKey = factory.O(keyParams);
					}
				}
			}
			return publicKey;
		}
		
		/// <summary>
		/// Looks the certificate up by subject and thumbprint without changing certContext. The PEM
		/// label follows GetPublicKeyType, and a type other than 1 or 2 returns the unlabelled
		/// bytes as a string.
		/// </summary>
		public override String ExportPublicKeyPem(String subject, byte[] thumbprint) {
			bool flag = yz < 6;
			if (!flag) {
				return base.ExportPublicKeyPem(subject, thumbprint);
			} else {
				IntPtr cert = FindNativeCert("", "", subject, thumbprint);
				byte[] keyData = GetEncodedPublicKey(cert);
				int keyType = GetPublicKeyType(cert);
				
				flag = !(keyType == 1);
				if (!flag) {
					keyData = ByteSegments.B(keyData, "RSA PUBLIC KEY");
				} else {
					flag = !(keyType == 2);
					if (!flag) {
						keyData = ByteSegments.B(keyData, "DSA PUBLIC KEY");
					}
				}
				
				return ByteSegments.GetString(keyData);
			}
		}
		
		/// <summary>
		/// The count is read once, then each call to GetNextExtension receives the previous
		/// extension pointer, zero for the first, to step through them. Each extension becomes a
		/// TaggedBytes of OID, value and critical flag.
		/// </summary>
		static NativeObjectList ReadExtensions(IntPtr cert) {
			NativeObjectList extensions = new NativeObjectList();
			IntPtr extension = IntPtr.Zero;
			int count = nsoftware.Sys.Internal.Public.CertLib.GetExtensionCount(cert);
			for (int index = 0; index < count; index++) {
				extension = nsoftware.Sys.Internal.Public.CertLib.GetNextExtension(cert, extension);
				String oid = nsoftware.Sys.Internal.Public.CertLib.GetExtensionOid(extension);
				byte[] value = nsoftware.Sys.Internal.Public.CertLib.GetExtensionValue(extension);
				bool critical = nsoftware.Sys.Internal.Public.CertLib.GetExtensionCritical(extension);
				extensions.Add(new TaggedBytes(oid, value, critical));
			}
			return extensions;
		}
		
		public override String ExportPrivateKeyPem(String keyName, String password) {
			bool flag = yz < 6;
			if (!flag) {
				return base.ExportPrivateKeyPem(keyName, password);
			} else {
				byte[] keyData = CodecBase.EmptyBytes;
				// The key comes from certContext as selected by an earlier FindCertificate or
				// GetHandle. The keyName argument does not choose the certificate on this path.
				PrivateKeyInfo privateKey = ExportPrivateKey(keyName, password);
				flag = privateKey != null;
				if (!flag) {
				} else {
					keyData = privateKey.EncodePublicKey();
				}
				// The PEM label depends on the key type of certContext, so an unselected context
				// produces unlabelled output.
				int keyType = GetPublicKeyType(certContext);
				
				flag = !(keyType == 1);
				if (!flag) {
					keyData = ByteSegments.B(keyData, "RSA PRIVATE KEY");
				} else {
					flag = !(keyType == 2);
					if (!flag) {
						keyData = ByteSegments.B(keyData, "DSA PRIVATE KEY");
					}
				}
				
				return ByteSegments.GetString(keyData);
			}
		}
		
		/// <summary>
		/// Returns null when no certificate is selected or when the key type is neither RSA nor
		/// DSA. The certificate's private key provider is acquired, its user key is exported as a
		/// type 7 blob, and that blob is parsed field by field.
		/// </summary>
		public override PrivateKeyInfo ExportPrivateKey(String keyName, String password) {
			bool flag = yz < 6;
			if (!flag) {
				return base.ExportPrivateKey(keyName, password);
			} else {
				PrivateKeyInfo privateKey = null;
				flag = !(certContext != IntPtr.Zero);
				if (!flag) {
					IntPtr userKey = IntPtr.Zero;
					bool callerFree = false;
					IntPtr provider = IntPtr.Zero;
					int keySpec = 0;
					int blobLength = 0;
					int keyType = this.GetPublicKeyType(certContext);
					try {
						flag = nsoftware.Sys.Internal.Public.WinSSL.CryptAcquireCertificatePrivateKey(certContext, 1, ref provider, ref keySpec, ref callerFree);
						if (!flag) {
							throw new TaggedValue(nsoftware.Sys.Internal.Public.RtlLib.GetLastError(), nsoftware.Sys.Internal.Public.RtlLib.FormatLastError());
						}
						
						flag = nsoftware.Sys.Internal.Public.WinSSL.CryptGetUserKey(provider, keySpec, ref userKey);
						if (!flag) {
							throw new TaggedValue(nsoftware.Sys.Internal.Public.RtlLib.GetLastError(), nsoftware.Sys.Internal.Public.RtlLib.FormatLastError());
						}
						
						// The first export call only sizes the buffer. It counts as successful
						// when the call returns true or when it reports a non-zero length.
						flag = nsoftware.Sys.Internal.Public.WinSSL.CryptExportKey(userKey, IntPtr.Zero, 7, 0, (byte[]) null, ref blobLength) || blobLength != 0;
						if (!flag) {
							throw new TaggedValue(nsoftware.Sys.Internal.Public.RtlLib.GetLastError(), nsoftware.Sys.Internal.Public.RtlLib.FormatLastError());
						}
						byte[] blob = new byte[blobLength];
						flag = nsoftware.Sys.Internal.Public.WinSSL.CryptExportKey(userKey, IntPtr.Zero, 7, 0, blob, ref blobLength);
						if (!flag) {
							throw new TaggedValue(nsoftware.Sys.Internal.Public.RtlLib.GetLastError(), nsoftware.Sys.Internal.Public.RtlLib.FormatLastError());
						}
						
						IKeyParams keyParams = null;
						KeyAlgorithmFactory factory = null;
						// The blob header holds a four-character magic at bytes 8 to 11 and the
						// key bit length at bytes 12 to 15. The magic must match the certificate's
						// key type, or the blob is rejected with code 280.
						String magic = ByteSegments.y(blob, 8, 4);
						int bitLength = System.BitConverter.ToInt32(blob, 12);
						int byteLength = bitLength / 8;
						flag = !(keyType == 1);
						if (!flag) {
							flag = !(magic != "RSA2");
							if (!flag) {
								String message = "The certificate could not be decoded: corrupt RSA key blob.";
								throw new EngineException(280, message);
							}
							
							// Fields follow a 20-byte prefix, with the public exponent at bytes 16
							// to 19. For a 2048-bit key, byteLength is 256 and half is 128, so the
							// modulus is at 20, prime1 at 276, prime2 at 404, exponent1 at 532,
							// exponent2 at 660, the coefficient at 788 and the private exponent at
							// 916 to 1171.
							int half = byteLength / 2;
							BigNumber publicExponent = new BigNumber(1, ReadReversed(blob, 16, 4));
							BigNumber modulus = new BigNumber(1, ReadReversed(blob, 20, half * 2));
							BigNumber prime1 = new BigNumber(1, ReadReversed(blob, 20 + half * 2, half));
							BigNumber prime2 = new BigNumber(1, ReadReversed(blob, 20 + half * 3, half));
							BigNumber exponent1 = new BigNumber(1, ReadReversed(blob, 20 + half * 4, half));
							BigNumber exponent2 = new BigNumber(1, ReadReversed(blob, 20 + half * 5, half));
							BigNumber coefficient = new BigNumber(1, ReadReversed(blob, 20 + half * 6, half));
							BigNumber privateExponent = new BigNumber(1, ReadReversed(blob, 20 + half * 7, half * 2));
							keyParams = new RsaKeyParams(modulus, publicExponent, privateExponent, prime1, prime2, exponent1, exponent2, coefficient);
							factory = KeyAlgorithmFactory.n("RSA");
						} else {
							flag = !(keyType == 2);
							if (!flag) {
								flag = !(magic != "DSS2");
								if (!flag) {
									String message = "The certificate could not be decoded: corrupt DSA key blob.";
									throw new EngineException(280, message);
								}
								
								// For a 1024-bit key, byteLength is 128, so the prime is at 16 to
								// 143 and the 20-byte subprime at 144. The generator is at 164 to
								// 291 and the 20-byte private value at 292.
								BigNumber prime = new BigNumber(1, ReadReversed(blob, 16, bitLength / 8));
								BigNumber subprime = new BigNumber(1, ReadReversed(blob, 16 + byteLength, 20));
								BigNumber generator = new BigNumber(1, ReadReversed(blob, 36 + byteLength, byteLength));
								BigNumber privateValue = new BigNumber(1, ReadReversed(blob, 36 + byteLength * 2, 20));
								keyParams = new DsaKeyParamsSpec(privateValue, prime, subprime, generator);
								factory = KeyAlgorithmFactory.n("DSA");
							}
						}
						flag = factory != null;
						if (!flag) {
						} else {
							privateKey = factory.t(keyParams);
						}
					} finally {
						// Only the exported user key handle is destroyed here, on both the success
						// and the failure path.
						flag = !(userKey != IntPtr.Zero);
						if (!flag) {
							nsoftware.Sys.Internal.Public.WinSSL.CryptDestroyKey(userKey);
						}
					}
				}
				return privateKey;
			}
		}

		//returns specific number of bytes from the byte array in little-endian order
		byte[] ReadReversed(byte[] data, int offset, int length) {
			byte[] result = ByteSegments.CopyRange(data, offset, length);
			// Blob fields store the least significant byte first, so each copied range is reversed
			// before it is handed to BigNumber.
			Array.Reverse(result);
			return result;
		}
		
		/// <summary>
		/// On native types, the name is ignored. A certificate counts as having a private key when
		/// a size-only query for context property 6 reports a non-zero size, which is the same test
		/// EnumerateCertificates applies.
		/// </summary>
		public override bool HasPrivateKey(String name) {
			bool flag = yz < 6;
			if (!flag) {
				return base.HasPrivateKey(name);
			}

			flag = !(IntPtr.Zero == certContext);
			if (!flag) {
				return false;
			}

			int propertySize = 0;
			nsoftware.Sys.Internal.Public.WinSSL.CertGetCertificateContextProperty(certContext, 6, IntPtr.Zero, ref propertySize);

			return propertySize > 0;
		}

		/// <summary>
		/// On native types, the name is ignored and the container of the selected certificate
		/// context is returned.
		/// </summary>
		public override string GetKeyContainerName(string name) {
			if (!(yz < 6)) {
				return base.GetKeyContainerName(name);
			}

			return nsoftware.Sys.Internal.Public.CertLib.GetPrivateKeyContainer(certContext);
		}
		
		#region Helper function
		/// <summary>
		/// Adds to the currently open store using the caller's disposition. Native failures become
		/// EngineException 282.
		/// </summary>
		internal void AddCertToStore(IntPtr cert, int addDisposition) {
			try {
				nsoftware.Sys.Internal.Public.CertLib.AddCertificateToStore(StoreHandle, cert, addDisposition);
			} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
				throw new EngineException(ex, 282, ex.Message);
			}
		}
		#endregion
		
		/// <summary>
		/// On success, cert receives the new context, and the caller must free it, as
		/// CreateCertificateCore and ImportPrivateKeyContainer do in their finally blocks.
		/// </summary>
		internal void AddEncodedCert(byte[] encoded, int addDisposition, ref IntPtr cert) {
			try {
				nsoftware.Sys.Internal.Public.CertLib.AddEncodedCertToStore(StoreHandle, encoded, addDisposition, ref cert);
			} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
				throw new EngineException(ex, 282, ex.Message);
			}
		}
		
		/// <summary>
		/// With an open store, the search resumes after previous. Without one, it acts as a
		/// one-item list over certContext: previous zero returns certContext, and previous equal to
		/// certContext returns zero, which ends the loop in EnumerateCertificates.
		/// </summary>
		internal IntPtr FindNextCert(int encodingType, int findType, System.IntPtr previous) {
			bool flag = StoreHandle == System.IntPtr.Zero;
			if (!flag) {
				return nsoftware.Sys.Internal.Public.WinSSL.CertFindCertificateInStore(StoreHandle, encodingType, 0, findType, System.IntPtr.Zero, previous);
			} else {
				return previous == certContext ? System.IntPtr.Zero : certContext;
			}
		}
		
		public override void RemoveCertificates(string name) {
			bool flag = yz < 6;
			if (!flag) {
				base.RemoveCertificates(name);
			} else {
				// With nothing selected, there is nothing to delete, and a failed delete throws
				// code 287. Either way, certContext ends up zeroed.
				flag = certContext != System.IntPtr.Zero;
				if (!flag) {
				} else {
					flag = nsoftware.Sys.Internal.Public.WinSSL.CertDeleteCertificateFromStore(certContext);
					if (!flag) {
						String message = "Can't delete certificate.";
						throw new EngineException(287, message);
					}

				}

				certContext = System.IntPtr.Zero;
			}
		}
		
		public override void EnumerateCertificates(CertificateManager manager) {
			bool flag = yz < 6;
			if (!flag) {
				base.EnumerateCertificates(manager);
			} else {
				// The loop feeds each returned context back as previous so the search advances. It
				// returns once FindNextCert yields zero.
				this.kQ(null);
				int encodingType = 65537;
				IntPtr cert = IntPtr.Zero;
				IntPtr previous = IntPtr.Zero;
				while (true) {
					this.ke();
					cert = FindNextCert(encodingType, 0, previous);
					previous = cert;
					flag = !(cert != IntPtr.Zero);
					if (!flag) {
					} else {
						return;
					}
					
					this.ke();

					String subject = nsoftware.Sys.Internal.Public.CertLib.GetSubject(cert);
					String issuer = nsoftware.Sys.Internal.Public.CertLib.GetIssuer(cert);
					String serialNumber = nsoftware.Sys.Internal.Public.CertLib.GetSerialNumber(cert);
					
					int propertySize = 0;
					// The same size-only property 6 query as HasPrivateKey sets the
					// has-private-key flag written with each PEM certificate.
					nsoftware.Sys.Internal.Public.WinSSL.CertGetCertificateContextProperty(cert, 6, IntPtr.Zero, ref propertySize);

					byte[] encoded = nsoftware.Sys.Internal.Public.CertLib.GetDEREncoded(cert);
					encoded = ByteSegments.B(encoded, "CERTIFICATE");
					
					manager.WriteCertificateFlagLine(encoded, subject, issuer, serialNumber, propertySize > 0);
				}
			}
		}
		
		/// <summary>
		/// Exports the certificate from GetHandle, which may be loaded lazily. It is copied into a
		/// temporary memory store, exported as a password-protected PFX, and written to fileName.
		/// </summary>
		public override void ExportPfxFile(string fileName, string password) {
			IntPtr memoryStore = nsoftware.Sys.Internal.Public.WinSSL.CertOpenStore(2, 0, System.IntPtr.Zero, 0, null);
			IntPtr cert = GetHandle();
			bool flag = !(cert == System.IntPtr.Zero);
			if (!flag) throw new EngineException(272, "Cannot find certificate.");
			
			flag = nsoftware.Sys.Internal.Public.WinSSL.CertAddCertificateContextToStore(memoryStore, cert, 3);
			if (!flag) {
				throw new EngineException(282, "Can't add certificate to store.");
			}
			
			CertFileWriter writer = null;
			try {
				nsoftware.Sys.Internal.Public.CRYPT_BLOB blob = new nsoftware.Sys.Internal.Public.CRYPT_BLOB();
				byte[] pfxData = null;
				try {
					// The size hint is twice the public key length, so a key length of 2048 gives
					// 4096. Export failures become code 288.
					pfxData = nsoftware.Sys.Internal.Public.CertMgrLib.GetPFXExportCertStore(nsoftware.Sys.Internal.Public.CertLib.GetPublicKeyLength(cert) * 2, memoryStore, blob, password, 4u);
				} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
					throw new EngineException(ex, 288, ex.Message);
				}
				
				try {
					writer = new CertFileWriter(fileName);
				} catch (EngineException ex) {
					throw new EngineException(ex.GetCode(), "Can't open certificate file.");
				}
				try {
					// A null export result writes nothing, but the file is still created and then
					// closed in the finally block.
					flag = !(pfxData == null);
					if (!flag) {
					} else {
						writer.R(pfxData, 0, pfxData.Length);
					}
				} catch (EngineException ex) {
					throw new EngineException(ex.GetCode(), "Can't write to certificate file.");
				}
			} finally {
				flag = writer != null;
				if (!flag) {
				} else {
					writer.kQ();
				}

				// The temporary memory store is closed here once the export has started, whether
				// or not writing succeeded.
				flag = !(memoryStore != IntPtr.Zero);
				if (!flag) {
					nsoftware.Sys.Internal.Public.WinSSL.CertCloseStore(memoryStore, 0);
				}
			}
		}
		
		public override void ImportPfxFile(String fileName, String password, String subject, int addDisposition) {
			// Importing into a PFX store of type 2 or 3 is refused with code 282.
			bool flag = 2 != yz && !(3 == yz);
			if (!flag) {
				String message = "Cannot import certificates into a PFX store.";
				throw new EngineException(282, message);
			}
			
			WinCertStore pfxStore = new WinCertStore();
			IntPtr cert = IntPtr.Zero;
			try {
				// The file is opened as a separate type 2 store. Clearing OwnsStore keeps its
				// CloseStore in the finally block from deleting the certificates in it.
				pfxStore.OpenStore(2, ByteSegments.GetBytes(fileName), password);
				pfxStore.OwnsStore = false;
				
				// Only the certificate matching subject is imported into this store, with the
				// caller's disposition.
				cert = pfxStore.FindNativeCert("", "", subject, null);
				
				AddCertToStore(cert, addDisposition);
			} finally {
				flag = !(cert != IntPtr.Zero);
				if (!flag) {
					nsoftware.Sys.Internal.Public.WinSSL.CertFreeCertificateContext(cert);
				}

				pfxStore.CloseStore();
			}
		}
		
		/// <summary>
		/// Creates a self-signed certificate. Only the subject, serial, validity, provider, key
		/// flags and hash name reach CreateCertificateCore.
		/// </summary>
		public override void AddCertificateFromData(String subject, int serialNumber, int validityDays, CertificateData issuer, CertData certData, NativeObjectList extensions, String providerName, int keyFlags, String hashAlgorithm) {
			CreateCertificateCore(subject, serialNumber, validityDays, providerName, keyFlags, true, hashAlgorithm);
		}
		
		public override void AddCertificateFromPayload(String subject, int serialNumber, int validityDays, CertificateData issuer, CertData certData, NativeObjectList extensions, String providerName, int keyFlags, String hashAlgorithm) {
			// k and za receive the issuer's subject and encoding, and issuerData decides which
			// store SignCertificate searches. SignCertificate then finds the issuer through
			// FindNativeCert with these values.
			k = issuer.GetSubject();
			za = issuer.GetEncoded();
			issuerData = issuer;
			CreateCertificateCore(subject, serialNumber, validityDays, providerName, keyFlags, false, hashAlgorithm);
		}
		
		//make certificate self-signed of Signed by somebody else
		internal void CreateCertificateCore(String subject, int serialNumber, int validityDays, String providerName, int keyFlags, bool selfSigned, String hashAlgorithm) {
			// Creates a new key container and key pair and builds the certificate body. The
			// certificate is signed either with the new key, when self-signed, or with the
			// issuer's key, then added to the store and linked to the container.
			IntPtr cert = IntPtr.Zero;
			nsoftware.Sys.Internal.Public.CAPIBlob subjectName = new nsoftware.Sys.Internal.Public.CAPIBlob();
			KeyContainer container = new KeyContainer();
			int keySpec = 1;
			
			nsoftware.Sys.Internal.Public.CERT_INFO certInfo;
			certInfo = new nsoftware.Sys.Internal.Public.CERT_INFO();
			bool flag;
			try {
				// The container name is the current tick count in decimal, for example
				// "638000000000000000". The same name is given to
				// CertSetCertificateContextProperty below so the certificate points at this
				// container.
				String containerName = String.Empty + DateTime.Now.Ticks;
				
				uint containerFlags = 8u;
				// Store type 1 switches the container flags from 8 to 32, matching the 32 passed
				// to the property call below when yz is 1.
				flag = this.StoreType() == 1;
				if (flag) {
					containerFlags = 32u;
				}
				
				container.A(providerName, containerName, containerFlags);
				container.h(keySpec, (uint) keyFlags);
				
				try {
					// Failures while encoding the subject name become code 283.
					subjectName.EncodeName(subject);
				} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
					throw new EngineException(ex, 283, ex.Message);
				}
				
				certInfo = CreateCertInfo(subjectName.GetBlob(), serialNumber, validityDays, PemCodec.NormalizeHashName(hashAlgorithm));
				
				// 3000 is the buffer size for exporting the public key info and the upper bound
				// for the signed encoding. The signing call writes the actual length back through
				// the ref argument.
				int encodedLength = 3000;
				try {
					nsoftware.Sys.Internal.Public.CertMgrLib.CryptExportPublicKeyInfo(encodedLength, container.pw(), keySpec, ref certInfo.SubjectPublicKeyInfo);
				} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
					throw new EngineException(ex, 283, ex.Message);
				}
				
				byte[] encoded = new byte[encodedLength];
				flag = !selfSigned;
				if (!flag) {
					// For self-signed certificates, the issuer name is the subject blob and the
					// new container's key signs the certificate.
					certInfo.Issuer = subjectName.GetBlob();
					
					try {
						nsoftware.Sys.Internal.Public.CertMgrLib.CryptSignAndEncodeCertificate(container.pw(), keySpec, certInfo, certInfo.SignatureAlgorithm, encoded, ref encodedLength);
					} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
						throw new EngineException(ex, 283, ex.Message);
					}
				} else {
					// For issued certificates, the issuer is located and signed for in
					// SignCertificate, using k, za and issuerData.
					encoded = SignCertificate(certInfo);
				}
				
				AddEncodedCert(encoded, 3, ref cert);
				
				try {
					// Links the stored context to the new container and provider, so the
					// certificate in the store is associated with the generated key.
					nsoftware.Sys.Internal.Public.CertMgrLib.CertSetCertificateContextProperty(containerName, providerName, (uint) (yz == 1 ? 32 : 0), keySpec, cert);
				} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
					throw new EngineException(ex, 282, ex.Message);
				}
			} finally {
				flag = !(cert != IntPtr.Zero);
				if (!flag) {
					nsoftware.Sys.Internal.Public.WinSSL.CertFreeCertificateContext(cert);
				}

				// The serial number and signature OID buffers are unmanaged memory from CreateCertInfo
				// and are released here whether or not creation worked.
				flag = !(IntPtr.Zero != certInfo.SerialNumber.pbData);
				if (!flag) {
					System.Runtime.InteropServices.Marshal.FreeHGlobal(certInfo.SerialNumber.pbData);
				}
				// The signature OID buffer is freed without a zero check, so CreateCertInfo must
				// have run before any exception reaches this block.
				unsafe {
					System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) certInfo.SignatureAlgorithm.pszObjId);
				}
			}
		}
		
		nsoftware.Sys.Internal.Public.CERT_INFO CreateCertInfo(nsoftware.Sys.Internal.Public.CRYPT_BLOB subject, long serialNumber, int validityDays) {
			// CreateCertificateRequest uses this overload, which fixes the signature algorithm OID
			// instead of taking a hash name.
			return CreateCertInfo(subject, serialNumber, validityDays, "1.2.840.113549.1.1.5");
		}
		
		/// <summary>
		/// Builds a version 3 certificate body, since dwVersion 2 means v3, with no extensions. The
		/// caller owns SerialNumber.pbData and SignatureAlgorithm.pszObjId and must free them with FreeHGlobal.
		/// </summary>
		nsoftware.Sys.Internal.Public.CERT_INFO CreateCertInfo(nsoftware.Sys.Internal.Public.CRYPT_BLOB subject, long serialNumber, int validityDays, string signatureOid) {
			nsoftware.Sys.Internal.Public.CERT_INFO certInfo = new nsoftware.Sys.Internal.Public.CERT_INFO();
			certInfo.dwVersion = 2;
			certInfo.cExtension = 0;
			certInfo.Subject = subject;
			// A zero serial is replaced by the tick count truncated to int. The long is then
			// turned into eight bytes in BitConverter's machine order, so a serial of 5 becomes 05
			// 00 00 00 00 00 00 00 on little-endian hardware.
			if (serialNumber == 0) serialNumber = (int) DateTime.Now.Ticks;
			byte[] serialBytes = System.BitConverter.GetBytes(serialNumber);
			certInfo.SerialNumber.pbData = System.Runtime.InteropServices.Marshal.AllocHGlobal(serialBytes.Length);
			System.Runtime.InteropServices.Marshal.Copy(serialBytes, 0, certInfo.SerialNumber.pbData, serialBytes.Length);
			certInfo.SerialNumber.cbData = serialBytes.Length;
			
			// The OID string is null-terminated before being handed to SetCertInfoSignatureAlg.
			byte[] oidBytes = ByteSegments.GetBytes(signatureOid + '\0');
			nsoftware.Sys.Internal.Public.CertMgrLib.SetCertInfoSignatureAlg(oidBytes, ref certInfo);
			
			nsoftware.Sys.Internal.Public.MYFILETIME fileTime;
			fileTime = new nsoftware.Sys.Internal.Public.MYFILETIME();
			nsoftware.Sys.Internal.Public.SYSTEMTIME systemTime;
			systemTime = new nsoftware.Sys.Internal.Public.SYSTEMTIME();
			// NotBefore is the current UTC system time.
			nsoftware.Sys.Internal.Public.RtlLib.GetSystemTime(ref systemTime);
			nsoftware.Sys.Internal.Public.RtlLib.SystemTimeToFileTime(ref systemTime, ref fileTime);
			certInfo.NotBefore = fileTime;
			
			// Only the year, month and day of the local date validityDays ahead overwrite the UTC
			// system time. The time of day in NotAfter therefore stays at the current UTC time.
			System.DateTime expiration = System.DateTime.Now.AddDays(validityDays);
			systemTime.wYear = (short) expiration.Year;
			systemTime.wMonth = (short) expiration.Month;
			systemTime.wDay = (short) expiration.Day;
			nsoftware.Sys.Internal.Public.RtlLib.SystemTimeToFileTime(ref systemTime, ref fileTime);
			certInfo.NotAfter = fileTime;
			
			return certInfo;
		}
		
		public override string CreateCertificateRequest(byte[] request, long serialNumber, int validityDays) {
			// The PEM body is decoded into request bytes and then decoded into a 2048-byte buffer.
			// decodedLength is in/out, and a failed decode throws CSystemException.
			byte[] requestData = ByteSegments.c(request, "NEW CERTIFICATE REQUEST");
			int decodedLength = 2048;
			byte[] decoded = new byte[decodedLength];

			// Structure type 4 is decoded with encoding 65537, the same encoding value used for
			// certificate contexts elsewhere in this class.
			if (!nsoftware.Sys.Internal.Public.WinSSL.CryptDecodeObject(65537, 4, requestData, decoded.Length, 0, decoded, ref decodedLength)) {
				throw new nsoftware.Sys.Internal.Public.CSystemException();
			}

			//Convert cert request info to cert info
			nsoftware.Sys.Internal.Public.CERT_REQUEST_INFO requestInfo = nsoftware.Sys.Internal.Public.CertMgrLib.SetCSR(decoded);
			//Create CERT_INFO
			nsoftware.Sys.Internal.Public.CERT_INFO certInfo = CreateCertInfo(requestInfo.Subject, serialNumber, validityDays);
			//Set subject public key info
			certInfo.SubjectPublicKeyInfo = requestInfo.SubjectPublicKeyInfo;
			
			//Create DER-encoded certificate signed by the issuer
			byte[] encoded = SignCertificate(certInfo);
			// The signature OID buffer from CreateCertInfo is released after signing, because the
			// signed bytes no longer depend on it.
			unsafe {
				System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr) certInfo.SignatureAlgorithm.pszObjId);
			}
			
			//Convert to PEM-format
			byte[] pem = ByteSegments.B(encoded, "CERTIFICATE");

			return ByteSegments.GetString(pem);
		}

		byte[] SignCertificate(nsoftware.Sys.Internal.Public.CERT_INFO certInfo) {
			int encodedLength = 3000;
			byte[] buffer = new byte[encodedLength];
			// When issuerData's store is not a WinCertStore, the cast yields null and signing
			// fails below with code 144. Without issuerData, this store is searched using k and
			// za.
			WinCertStore issuerStore = issuerData != null ? issuerData.GetStore() as WinCertStore : this;
			IntPtr issuerCert = IntPtr.Zero;
			bool flag = issuerStore == null;
			if (!flag) {
				issuerCert = issuerStore.FindNativeCert("", "", k, za);
			}
			
			// Both the issuer context and its CERT_INFO must exist, or code 144 is raised before
			// any key is acquired.
			flag = !(issuerCert == IntPtr.Zero) && !(nsoftware.Sys.Internal.Public.CertMgrLib.GetCertInfo(issuerCert) == System.IntPtr.Zero);
			if (!flag) {
				throw new EngineException(144, "Can't find Issuer certificate.");
			}
			
			//Set Issuer
			certInfo.Issuer = nsoftware.Sys.Internal.Public.CertMgrLib.GetIssuerBlob(issuerCert);

			//Sign certificate
			//Get Certificate Context's private key
			IntPtr provider = System.IntPtr.Zero;
			int keySpec = 0;
			bool callerFree = false;
			// The issuer certificate's private key signs the new certificate, and failing to
			// acquire it raises code 286.
			flag = nsoftware.Sys.Internal.Public.WinSSL.CryptAcquireCertificatePrivateKey(issuerCert, 1, ref provider, ref keySpec, ref callerFree);
			if (!flag) {
				String message = "Cannot acquire Issuer private key.";
				throw new EngineException(286, message);
			}

			//Sign and encode certificate
			try {
				nsoftware.Sys.Internal.Public.CertMgrLib.CryptSignAndEncodeCertificate(provider, keySpec, certInfo, certInfo.SignatureAlgorithm, buffer, ref encodedLength);
			} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
				throw new EngineException(ex, 283, ex.Message);
			}
			byte[] result = new byte[encodedLength];
			// Only the first encodedLength bytes of the 3000-byte buffer form the certificate, so
			// the result is trimmed to that length.
			System.Array.Copy(buffer, 0, result, 0, encodedLength);

			return result;
		}

		/// <summary>
		/// Opens the named existing container through KeyContainer, adds the PEM certificate to the
		/// store, and links the stored context to that container with key spec 1.
		/// </summary>
		public override void ImportPrivateKeyContainer(byte[] certificate, System.String containerName, string providerName, int flags) {
			IntPtr cert = IntPtr.Zero;
			int keySpec = 1;
			KeyContainer container = new KeyContainer();
			try {
				container.Q(providerName, containerName);
				
				//Decode PEM certificate to DER
				byte[] encoded = ByteSegments.c(certificate, "CERTIFICATE");
				
				//Add encoded certificate to store
				AddEncodedCert(encoded, 3, ref cert);
				
				try {
					nsoftware.Sys.Internal.Public.CertMgrLib.CertSetCertificateContextProperty(containerName, providerName, 0, keySpec, cert);
				} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
					throw new EngineException(ex, 282, ex.Message);
				}
			} finally {
				if (cert != IntPtr.Zero) {
					nsoftware.Sys.Internal.Public.WinSSL.CertFreeCertificateContext(cert);
				}
			}
		}
		
		/// <summary>
		/// On native types, the subject and thumbprint are ignored, and the key comes from the
		/// selected certContext. With nothing selected, the result is null.
		/// </summary>
		public override PublicKeyInfo ExportPublicKey(string subject, byte[] thumbprint) {
			bool flag = yz < 6;
			if (!flag) {
				return base.ExportPublicKey(subject, thumbprint);
			} else {
				return ReadPublicKey(certContext);
			}
		}

		#region Helper Functions
		/// <summary>
		/// Null or empty data fails with code 280. Otherwise, the bytes go through
		/// PemCodec.DecodeBase64Block before the context is created, and the caller owns the
		/// returned context.
		/// </summary>
		protected internal static nint LoadCertFromBytes(byte[] data) {
			bool flag = data != null && !(0 == data.Length);
			if (!flag) {
				String message = "The certificate could not be decoded: certificate data is empty.";
				throw new EngineException(280, message);
			}
			
			data = PemCodec.DecodeBase64Block(data);
			IntPtr cert = nsoftware.Sys.Internal.Public.WinSSL.CertCreateCertificateContext(65537, data, data.Length);
			flag = !(IntPtr.Zero == cert);
			if (!flag) {
				String message = "The certificate could not be decoded: " + nsoftware.Sys.Internal.Public.NSSystem.FormatLastError();
				throw new EngineException(280, message);
			}
			
			return cert;
		}
		#endregion

		public override nint GetHandle() {
			// For native types, or when a context is already selected, the current certContext is
			// returned unchanged.
			bool flag = !(certContext == IntPtr.Zero) || yz < 6;
			if (!flag) {
				CertStoreItem found = null;
				// Searches yy for the first item whose x(item.zd) equals k, the subject recorded
				// by FindCertificate or AddCertificateFromPayload.
				for (int index = 0; index < yy.Count; index++) {
					CertStoreItem item = (CertStoreItem) yy.GetItem(index);
					flag = !x(item.zd).Equals(this.k);
					if (!flag) {
						found = item;
						break;
					}
				}
				flag = found == null;
				if (!flag) {
					// The item's certificate becomes certContext. FindCertByName may then replace
					// it through SetHandle with a context from a store built by AttachPrivateKey,
					// and an identical handle leaves certContext as is.
					certContext = LoadCertFromBytes(i(found.zd));
					this.SetHandle(this.FindCertByName(x(found.zd)));
				}
			}
			return certContext;
		}

		/// <summary>
		/// A handle equal to certContext is a no-op. Otherwise, the old context is freed and a
		/// non-zero handle is duplicated, so the caller still owns and must free its own reference.
		/// </summary>
		public override void SetHandle(System.IntPtr handle) {
			bool flag = !(certContext == handle);
			if (!flag) {
			} else {
				flag = !(certContext != IntPtr.Zero);
				if (!flag) {
					nsoftware.Sys.Internal.Public.WinSSL.CertFreeCertificateContext(certContext);
				}
				flag = !(handle != IntPtr.Zero);
				if (!flag) {
					handle = nsoftware.Sys.Internal.Public.WinSSL.CertDuplicateCertificateContext(handle);
				}
				certContext = handle;
			}
		}

		/// <summary>
		/// Builds a private key blob from the RSA key in yv.Parameters and imports it into a
		/// temporary container. The container is linked to certContext, and the certificate is
		/// round-tripped through a PFX so that StoreHandle ends up as an owned store holding it.
		/// </summary>
		private void AttachPrivateKey() {
			KeyContainer container = new KeyContainer();
			KeyContainer cleanup = new KeyContainer();
			IntPtr memoryStore = IntPtr.Zero;
			nsoftware.Sys.Internal.Public.CAPIBlob pfxBlob = new nsoftware.Sys.Internal.Public.CAPIBlob();
			uint containerFlags = 0u;
			System.Version osVersion = System.Environment.OSVersion.Version;
			// On OS version 5.0, flag 32 is used from the start. Elsewhere, opening with 0 is
			// tried first and retried with 32 if it throws.
			bool flag = osVersion.Major != 5 || osVersion.Minor != 0;
			if (!flag) {
				containerFlags = 32u;
			}

			ICertKeyInfo key = (ICertKeyInfo) yv.Parameters;
			// Rounds up to a multiple of 8, so 2047 becomes 2048. That makes the modulus slice 256
			// bytes and each CRT slice 128 bytes.
			int bitLength = (key.GetModulus().d() + 7) / 8 * 8;
			ByteBuilder blob = new ByteBuilder();
			blob.AppendBytes(new byte[] { 7, 2, 0, 0, 0, 164, 0, 0 });
			blob.AppendBytes(ByteSegments.GetBytes("RSA2"));
			blob.AppendBytes(System.BitConverter.GetBytes(bitLength));
			blob.AppendBytes(System.BitConverter.GetBytes(key.GetPrivateExponent().y()));
			// Values are reversed into least-significant-first order to match the blob layout that
			// ExportPrivateKey parses.
			blob.AppendSegment(ReverseBytes(key.GetModulus().V()), 0, bitLength / 8);
			blob.AppendSegment(ReverseBytes(key.GetPrime1().V()), 0, bitLength / 16);
			blob.AppendSegment(ReverseBytes(key.GetPrime2().V()), 0, bitLength / 16);
			blob.AppendSegment(ReverseBytes(key.GetExponent1().V()), 0, bitLength / 16);
			blob.AppendSegment(ReverseBytes(key.GetExponent2().V()), 0, bitLength / 16);
			blob.AppendSegment(ReverseBytes(key.GetCoefficient().V()), 0, bitLength / 16);
			blob.AppendSegment(ReverseBytes(key.GetPublicExponent().V()), 0, bitLength / 8);
			byte[] keyBlob = blob.ToArray();
			// Arrays take their hash code from identity, not content, so the name varies per call
			// even for the same key.
			string containerName = "pem_key_" + keyBlob.GetHashCode();
			try {
				try {
					container.A(null, containerName, containerFlags);
				} catch {
					containerFlags = 32u;
					container.A(null, containerName, containerFlags);
				}
				container.l(keyBlob, 1u);
				char[] containerChars = ByteSegments.pp(containerName);
				// certContext must point at the new container before the export, and failure here
				// raises code 282.
				flag = nsoftware.Sys.Internal.Public.WinSSL.CertSetCertificateContextProperty(certContext, 1u, containerFlags, containerChars);
				if (!flag) {
					throw new EngineException(282, "Can't set key provider info.");
				}

				memoryStore = nsoftware.Sys.Internal.Public.WinSSL.CertOpenStore(2, 0, System.IntPtr.Zero, 0, null);
				pfxBlob.Allocate(12000);
				flag = nsoftware.Sys.Internal.Public.WinSSL.CertAddCertificateContextToStore(memoryStore, certContext, 3);
				if (!flag) {
					throw new TaggedValue(nsoftware.Sys.Internal.Public.NSSystem.GetLastError(), "Can't add certificate to store.");
				}

				nsoftware.Sys.Internal.Public.CRYPT_BLOB pfxData = pfxBlob.GetBlob();
				// The PFX is exported with the password "-" and reopened with the same password
				// just below, so the two values must stay identical.
				flag = nsoftware.Sys.Internal.Public.WinSSL.PFXExportCertStore(memoryStore, ref pfxData, "-", 4u);
				if (!flag) {
					throw new TaggedValue(nsoftware.Sys.Internal.Public.NSSystem.GetLastError(), "Can't export certificate.");
				}

				try {
					StoreHandle = nsoftware.Sys.Internal.Public.CertLib.OpenPFXStore(pfxData, "-");
				} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
					throw new EngineException(ex, 271, ex.Message);
				}
				OwnsStore = true;
			} finally {
				flag = !(memoryStore != IntPtr.Zero);
				if (!flag) {
					nsoftware.Sys.Internal.Public.WinSSL.CertCloseStore(memoryStore, 0);
				}
				// Runs even on failure, opening the same container name again with 16 added to the
				// flags it was created with.
				cleanup.A(null, containerName, containerFlags | 16u);
			}
		}

		/// <summary>
		/// With no store, a selected certificate plus an RSA key in yv first triggers
		/// AttachPrivateKey, and the search then runs in the new store. Otherwise, certContext is
		/// returned as is.
		/// </summary>
		public nint FindCertByName(string name) {
			bool flag = !(StoreHandle == IntPtr.Zero);
			if (!flag) {
				flag = !(certContext != IntPtr.Zero && yv != null) || !(yv is RsaKeyBase);
				if (!flag) {
					this.AttachPrivateKey();
				} else {
					return certContext;
				}
			}

			try {
				// Searches by name only, with no thumbprint. Native failures become code 274.
				return nsoftware.Sys.Internal.Public.CertLib.FindCert(StoreHandle, name, (byte[]) null);
			} catch (nsoftware.Sys.Internal.Public.NSSystemException ex) {
				throw new EngineException(ex, 274, ex.Message);
			}
		}

		/// <summary>
		/// Reverses the caller's array in place and returns that same array.
		/// </summary>
		private static byte[] ReverseBytes(byte[] data) {
			Array.Reverse(data, 0, data.Length);
			return data;
		}

		/// <summary>
		/// Frees the context, empties an owned store, and closes the handle. Fields are reset so a
		/// repeated call skips the zero handles, and OwnsStore is cleared before the next open.
		/// </summary>
		public override void CloseStore() {
			bool flag = !(certContext != IntPtr.Zero);
			if (!flag) {
				nsoftware.Sys.Internal.Public.WinSSL.CertFreeCertificateContext(certContext);
			}

			flag = !OwnsStore;
			if (!flag) {
				nsoftware.Sys.Internal.Public.CertLib.DeleteCertificatesFromStore(StoreHandle);
			}

			flag = !(StoreHandle != IntPtr.Zero);
			if (!flag) {
				nsoftware.Sys.Internal.Public.WinSSL.CertCloseStore(StoreHandle, 0);
			}

			StoreHandle = IntPtr.Zero;
			OwnsStore = false;
			certContext = IntPtr.Zero;
			StoreName = CodecBase.EmptyString;
		}
		#endregion
	}

}
