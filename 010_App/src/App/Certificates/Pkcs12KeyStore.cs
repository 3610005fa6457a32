/*
 * Loads a PKCS 12 store from a file path or a byte blob, decodes its authenticated safe contents,
 * and splits the bags into certificates, which are added to yy, and still-encrypted key bags,
 * which are kept in keyEntries. Encrypted safe contents and key bags are both decrypted by
 * DecryptData with the password that OpenStore saves in yx, so OpenStore must run before any
 * export. The export methods look keys up by alias and decrypt them only when asked. Each decode
 * records the key's algorithm in keyAlgorithm, and the caller reads it right afterwards.
 * Certificates are matched by subject text or hash, and AddCertificateFromData writes a new PKCS
 * 12 blob back to the same file or blob.
 */
using System;
using System.Security.Cryptography;

namespace App.Certificates {

///
/// 
/// Certificate store kept in a PFX file or blob, also known as PKCS 12 format.
/// The store contents are decrypted with the store password.
/// 
///
internal sealed class Pkcs12KeyStore :  CertStoreBase  {
	// Algorithm identifier of the most recently decoded private key.
	private string  keyAlgorithm = CodecBase.EmptyString;

	// The list of private keys
	private NativeObjectList keyEntries = new NativeObjectList();
	
  
  	protected internal Pkcs12KeyStore() {}



	/// <summary>
	/// Password, store and type are saved before any checks, so they stay set even when nothing is
	/// loaded; with type 2 the store bytes are a file path, otherwise they are the PFX itself.
	/// </summary>
	public override void OpenStore(int storeType, byte[] store, string password) {
		yx = password;
		zb = ByteSegments.kt(store);
		yz = storeType;
		if (storeType == 2) {
			LocalFileInfo f = new LocalFileInfo(ByteSegments.GetString(store));
			// If f.pp() is false the method returns without loading anything and without raising
			// an error.
			if (!f.pp())
				return;
			ByteBuilder sbKeyMaterial = new ByteBuilder();
			byte[] buf = new byte[65536];
			int cnt = 0;
			FileReadStream st = null;
			try {
				st = new FileReadStream(f);
				// Reads in 64 KB chunks until a read returns zero or less, appending each chunk so
				// a file of any size ends up in one array.
				while ((cnt = st.ku(buf)) > 0) {
					sbKeyMaterial.AppendSegment(buf, 0, cnt);
				}
				st.kQ();
			} catch (System.Exception e) {
				// A read failure closes the stream, ignoring a second failure on close, and
				// reports error 305 with f.pk() in the message instead of the original exception.
				if (st != null) {
					try { st.kQ(); } catch (System.Exception) {}
				}
				throw new EngineException(305, "Could not read file (" + f.pk() + ").");
			}
			store = sbKeyMaterial.ToArray();
		} else {
			// An empty blob leaves the store empty rather than failing.
			if (!(store.Length > 0))
				return;
		}
		ParsePfx(store);
	}
	/// <summary>
	/// Only an authenticated safe held as ImplicitTaggedOctets is read; any other form leaves the
	/// list empty, so no bags are loaded.
	/// </summary>
	private void ParsePfx(byte[] data) {
		PfxEnvelope er = new PfxEnvelope();
		er.DecodeComplete(data);

		AuthSafeList attribs = new AuthSafeList();
		if (er.abd.Alternative.Inner is ImplicitTaggedOctets )
		{
			attribs.DecodeComplete(((ImplicitTaggedOctets) er.abd.Alternative.Inner).Content);
		}
		for (int i = 0; i < attribs.GetKeepEncoding(); i++) {
			ContentInfoSelector attribute = (ContentInfoSelector) attribs.GetChild(i);
			// Plain safe contents are parsed directly, while a TaggedCertificateWrapper carries
			// encrypted safe contents whose algorithm and parameters come from its header and
			// body; other entry types are skipped.
			if (attribute.Alternative.Inner is ImplicitTaggedOctets ) {
				ParseSafeContents(((ImplicitTaggedOctets) attribute.Alternative.Inner).Content);
			} else if (attribute.Alternative.Inner is TaggedCertificateWrapper ) {
				TaggedCertificateWrapper encData = (TaggedCertificateWrapper) attribute.Alternative.Inner;
				String encryptionAlgorithm = encData.Certificate.Holder.Header.Identifier;
				Asn1Element encryptionParameters = encData.Certificate.Holder.Body;
				byte[] payload = DecryptData(encData.Certificate.Payload.Content, encryptionAlgorithm, encryptionParameters);
				ParseSafeContents(payload);
			}
		}
	}
	/// <summary>
	/// Certificate bags are kept only when their type identifier equals OidCatalog.l; key bags are
	/// stored as found and decrypted later by the export methods, and other bag types are ignored.
	/// </summary>
	private void ParseSafeContents(byte[] data) {
		SafeContentsBuilder oss = new SafeContentsBuilder();
		oss.DecodeComplete(data);
		for (int i = 0; i < oss.GetKeepEncoding(); i++) {
			SafeBagEntry saf = (SafeBagEntry) oss.GetChild(i);
			if (saf.abj.Inner is CertBagValue) {
				CertBagValue sbag = (CertBagValue) saf.abj.Inner;
				if (sbag.s.Identifier.Equals(OidCatalog.l)) {
					ExtendedCertificateChoice certBytes = new ExtendedCertificateChoice();
					certBytes.DecodeComplete(((ContextValue) sbag.abt.Inner).Content);
					CertStoreItem c = new CertStoreItem();
					c.s = GetAttributeValue(saf.abk.Children, OidCatalog.h);
					c.J = GetAttributeValue(saf.abk.Children, OidCatalog.Q);
					c.zd = certBytes;
					yy.Add(c);
				}
			} else if (saf.abj.Inner is KeyBag ) {
				KeyEntry kb = new KeyEntry();
				kb.Alias = GetAttributeValue(saf.abk.Children, OidCatalog.h);
				kb.FriendlyName = GetAttributeValue(saf.abk.Children, OidCatalog.Q);
				kb.keyBag = (KeyBag) saf.abj.Inner;
				keyEntries.Add(kb);
			}
		}
	}
	/// <summary>
	/// Returns the first attribute with the wanted identifier whose first value has the expected
	/// tag: universal tag 4 (OCTET STRING) for OidCatalog.h, formatted by ByteSegments.t, and tag
	/// 30 (BMPString) for OidCatalog.Q, decoded as UTF-16BE. An attribute with the right identifier
	/// but another tag is passed over, and the empty string is returned when nothing fits.
	/// </summary>
	private String GetAttributeValue(NativeObjectList attributes, String oid) {
		for (int i = 0; i < attributes.GetCount(); i++) {
			Attribute attr = (Attribute) attributes.GetItem(i);
			if (attr.s.Identifier.Equals(oid)) {
				Asn1Element asset = attr.abm.GetChild(0);
				byte[] jw = asset.Content;
				if (oid.Equals(OidCatalog.h) && (asset.Tag == 4)) {
					return "" + ByteSegments.t(jw, 0, jw.Length);
				}
				if (oid.Equals(OidCatalog.Q) && (asset.Tag == 30)) {
					String ps = ByteSegments.GetString(jw, "UTF-16BE");
					// Trailing NUL characters are removed, so "Key\0" becomes "Key".
					while ( ps.Length > 0 && ps [ps.Length - 1] == 0)
						ps = ByteSegments.Substring(ps, 0, ps.Length - 1);
					return ps;
				}
			}
		}
		return CodecBase.EmptyString;
	}

	/// <summary>
	/// The loop has no break, so the last certificate matching either test wins: "*" matches every
	/// certificate and so selects the final one, and a later hash or subject match overrides an
	/// earlier one. Returns the empty string when nothing matches.
	/// </summary>
	public override string ExportPublicKeyPem(string subject, byte[] hash) {
		CertStoreItem match = null;
		for (int index = 0; index < yy.GetCount();index++) {
			CertStoreItem cert = (CertStoreItem) yy.GetItem(index);
			if (subject.Equals("*")) {
				match = cert;
			} else if (x(cert.zd).IndexOf(subject) > -1) {
				match = cert;
			}
			if (ByteSegments.e(hash, i(cert.zd))) {
				match = cert;
			}
		}
		if (match == null) {
			return CodecBase.EmptyString;
		}
		return CertStoreBase.D(match.zd);
	}

	private byte[] DecryptData(byte[] data, string algorithm, Asn1Element parameters) {
		// Key length in bits comes from the algorithm identifier and is divided by 8 for the
		// derivation, so 40 gives a 5-byte key and 192 a 24-byte key; an unknown identifier leaves
		// 0 and the method returns EmptyBytes.
		int keylen = 0;
		if (algorithm.Equals(OidCatalog.M)) {
			keylen = 128;
		} else if (algorithm.Equals(OidCatalog.z)) {
			keylen = 40;
		} else if (algorithm.Equals(OidCatalog.Js)) {
			keylen = 192;
		} else if (algorithm.Equals(OidCatalog.JJ)) {
			keylen = 128;
		} else if (algorithm.Equals(OidCatalog.Jk)) {
			keylen = 128;
		} else if (algorithm.Equals(OidCatalog.Jp)) {
			keylen = 40;
		}
		// The parameters are re-encoded and decoded as EncryptionOptions outside the try, so a
		// malformed parameter block escapes with its own exception rather than the password error.
		byte[] aj = parameters.GetEncodedBytes();
		EncryptionOptions sbPkcs12Param = new EncryptionOptions();
		sbPkcs12Param.DecodeComplete(aj);

		Pkcs12Deriver altDeriver = new Pkcs12Deriver();
		// The deriver takes the salt from the parameters, SHA1 as hash, and the store password
		// saved by OpenStore; abs.Value is passed to both the key and the IV derivations.
		altDeriver.SetSalt(sbPkcs12Param.s.Content);

		altDeriver.SetHashName("SHA1");
		altDeriver.SetPassword(yx);
		try {
			byte[] key = altDeriver.DeriveKey(sbPkcs12Param.abs.Value, keylen / 8);
			// The IV is 8 bytes, matching the 64-bit block of 3DES and RC2; the Rc4Stub path does
			// not use it.
			byte[] IV = altDeriver.DeriveIv(sbPkcs12Param.abs.Value, 8);

			/* Decrypt the data */
			ICryptoTransform decryptor = null;
			// OidCatalog.M and z go to Rc4Stub, Js and JJ to 3DES, and Jk and Jp to RC2, the two
			// block ciphers both in CBC mode with PKCS7 padding.
			if (algorithm.Equals(OidCatalog.M)
					|| algorithm.Equals(OidCatalog.z)) {
				return Rc4Stub.Decrypt(data, key);
			} else if (algorithm.Equals(OidCatalog.Js)
					|| algorithm.Equals(OidCatalog.JJ)) {
				// Create a DES3 decryptor with parameters
				SymmetricAlgorithm sa = CryptoUtil.CreateSymmetricAlgorithm("3des");

				CryptoUtil.SetPadding(sa, PaddingMode.PKCS7);
				CryptoUtil.SetMode(sa, CipherMode.CBC);
				decryptor = sa.CreateDecryptor(key, IV);
				return decryptor.TransformFinalBlock(data, 0, data.Length);
			} else if (algorithm.Equals(OidCatalog.Jk)
					|| algorithm.Equals(OidCatalog.Jp)) {
				// Create a RC2 decryptor with parameters
				SymmetricAlgorithm sa = CryptoUtil.CreateSymmetricAlgorithm("rc2");

				CryptoUtil.SetPadding(sa, PaddingMode.PKCS7);
				CryptoUtil.SetMode(sa, CipherMode.CBC);
				// The RC2 key size is set from keylen, so the 5-byte key derived for a 40-bit
				// identifier is used at that size.
				CryptoUtil.SetKeySize(sa, keylen);
				decryptor = sa.CreateDecryptor(key, IV);
				return decryptor.TransformFinalBlock(data, 0, data.Length);
			}
			return CodecBase.EmptyBytes;
		} catch (System.Exception cex) {
			throw new EngineException(271, "Cannot open certificate store: The specified password is not correct.");
		}
	}

  
	/// <summary>
	/// Always throws error 702.
	/// </summary>
	public override void RemoveCertificates(string password) {
      throw new EngineException(702, "Not implemented.");
	}
 
	/// <summary>
	/// Returns the first entry whose alias matches exactly, or null; a null alias matches nothing.
	/// </summary>
	private KeyEntry FindKeyEntry(String alias) {
		for (int i = 0; i < keyEntries.GetCount(); i++) {
			KeyEntry r = (KeyEntry) keyEntries.GetItem(i);
			if (r.Alias.Equals(alias)) {
				return r;
			}
		}
		return null;
	}

	/// <summary>
	/// Unknown aliases and any decoding or decryption failure both become error 289. The PEM label
	/// depends on keyAlgorithm, which DecodePrivateKey sets, so that call must come before the
	/// check; any other algorithm returns the empty string.
	/// </summary>
	public override string ExportPrivateKeyPem(String alias, String keyPassword) {
		KeyEntry ks = FindKeyEntry(alias);
		if (ks == null) {
			throw new EngineException(289, "Unable to parse private key");
		}

		try {
			byte[] sbKeyInfo = DecodePrivateKey(ks.keyBag);
			if (keyAlgorithm.Equals(OidCatalog.k)) {
				return ByteSegments.GetString(ByteSegments.B(sbKeyInfo, "RSA PRIVATE KEY"));
			} else if (keyAlgorithm.Equals(OidCatalog.s)) {
				return ByteSegments.GetString(ByteSegments.B(sbKeyInfo, "DSA PRIVATE KEY"));
			}
		} catch (System.Exception e) {
			throw new EngineException(289, "Unable to parse private key");
		}
		return "";
	}

	/// <summary>
	/// Decrypts the bag, records the algorithm identifier in keyAlgorithm as a side effect, then
	/// returns DER bytes for the caller to wrap.
	/// </summary>
	private byte[] DecodePrivateKey(KeyBag bag) {
		byte[] sbKeyInfo = null;
		if (bag != null) {
			// it's encrypted, decrypt it and parse it.
			String si = bag.s.Header.Identifier;
			Asn1Element sk = bag.s.Body;
			sbKeyInfo = DecryptData(bag.abr.Content, si, sk);
		}

		global::PrivateKeyInfo pki = new global::PrivateKeyInfo();
		pki.DecodeComplete(sbKeyInfo);
		keyAlgorithm = pki.abn.Header.Identifier;

		// For OidCatalog.k a new PrivateKeyInfo is built with version 0, the same algorithm
		// identifier and the raw private-key octets, and its encoding is returned; for
		// OidCatalog.s the decrypted bytes are returned unchanged, and any other algorithm yields
		// null.
		if (keyAlgorithm.Equals(OidCatalog.k)) {
			byte[] privateOctets = ByteSegments.kt(pki.abo.Content);

			pki = new global::PrivateKeyInfo();
			pki.s.Value = 0;
			pki.abn.Header.Identifier = keyAlgorithm;

			pki.abo.Content = privateOctets; // Store the raw octets

			return ByteSegments.kt(pki.GetEncodedBytes());
		} else if (keyAlgorithm.Equals(OidCatalog.s)) {
			return ByteSegments.kt(sbKeyInfo);
		} else {
			return null;
		}
	}

	public override bool HasPrivateKey(string alias) {
		return FindKeyEntry(alias) != null;
	}

	public override string GetKeyContainerName(string alias) {
		KeyEntry found = FindKeyEntry(alias);
		return found == null ? CodecBase.EmptyString : found.FriendlyName;
	}

  	/// <summary>
  	/// Only the first key entry is examined; it is decrypted to read its algorithm, giving 1 for
  	/// OidCatalog.k, 2 for OidCatalog.s and -1 when there are no keys or the algorithm is neither.
  	/// Decryption errors are not caught here, so a wrong password surfaces as error 271.
  	/// </summary>
  	public override int GetSelectedIndex() {
		if (keyEntries.GetCount() > 0) {
			// Just assume the first key is the one... (it normally is).
			KeyBag s = ((KeyEntry) keyEntries.GetItem(0)).keyBag;
			byte[] sbKeyInfo = null;
			
			String si = s.s.Header.Identifier;
			Asn1Element sk = s.s.Body;
			sbKeyInfo = DecryptData(s.abr.Content, si, sk);
			
			global::PrivateKeyInfo pki = new global::PrivateKeyInfo();
			pki.DecodeComplete(sbKeyInfo);
			keyAlgorithm = pki.abn.Header.Identifier;

			if (keyAlgorithm.Equals(OidCatalog.k)) {
				return 1;
			} else if (keyAlgorithm.Equals(OidCatalog.s)) {
				return 2;
			}
		}	
		return -1;
	}

  	/// <summary>
  	/// Same lookup and decryption as ExportPrivateKeyPem, but the key is rebuilt as an object
  	/// through KeyAlgorithmFactory; null is returned for other algorithms, and every failure
  	/// becomes error 289.
  	/// </summary>
  	public override PrivateKeyInfo ExportPrivateKey(string alias, string keyPassword) {
		KeyEntry ks = FindKeyEntry(alias);
		if (ks == null) {
			throw new EngineException(289, "Unable to parse private key");
		}

		try {
			byte[] sbKeyInfo = null;
			if (ks.keyBag != null) {
				String si = ks.keyBag.s.Header.Identifier;
				Asn1Element sk = ks.keyBag.s.Body;
				sbKeyInfo = DecryptData(ks.keyBag.abr.Content, si, sk);
			}
			global::PrivateKeyInfo pki = new global::PrivateKeyInfo();
			pki.DecodeComplete(sbKeyInfo);
			keyAlgorithm = pki.abn.Header.Identifier;

			if (keyAlgorithm.Equals(OidCatalog.k)) {
				RsaPrivateKeyEncoder sbRSA = new RsaPrivateKeyEncoder();
				sbRSA.DecodeComplete(pki.abo.Content);
				
				// Each field is read as a positive big number (sign 1) from its unsigned bytes;
				// the eight go to RsaKeyParams in the order adx, J, ady, p, w, f, g, u, and
				// reordering them would hand the constructor different values.
				BigNumber n = new BigNumber (1, sbRSA.adx.Content);
				BigNumber o = new BigNumber (1, sbRSA.J.Content);
				BigNumber p = new BigNumber (1, sbRSA.ady.Content);
				BigNumber q = new BigNumber (1, sbRSA.p.Content);
				BigNumber s = new BigNumber (1, sbRSA.w.Content);
				BigNumber u = new BigNumber (1, sbRSA.f.Content);
				BigNumber w = new BigNumber (1, sbRSA.g.Content);
				BigNumber y = new BigNumber (1, sbRSA.u.Content);

				IKeyParams privKeyParms = new RsaKeyParams(n, o, p, q, s, u, w, y);
				
				KeyAlgorithmFactory factory = KeyAlgorithmFactory.n ("RSA");
				return factory.t(privKeyParms);
			}

			if (keyAlgorithm.Equals(OidCatalog.s)) {
				DsaParametersEncoder sbParams = new DsaParametersEncoder();
				// DSA domain parameters come from the algorithm identifier's body, while the
				// private value comes from the key octets.
				sbParams.DecodeComplete(pki.abn.Body.GetEncodedBytes());

				DsaPrivateKeyEncoder x = new DsaPrivateKeyEncoder();
				x.DecodeComplete(pki.abo.Content);
				
				BigNumber n = new BigNumber (1, x.Content);
				BigNumber o = new BigNumber (1, sbParams.s.Content);
				BigNumber p = new BigNumber (1, sbParams.J.Content);
				BigNumber q = new BigNumber (1, sbParams.aec.Content);

				IKeyParams privKeyParms = new DsaKeyParamsSpec(n, o, p, q);
				
				KeyAlgorithmFactory factory = KeyAlgorithmFactory.n ("DSA");
				return factory.t(privKeyParms);
			}
			
			return null;
		} catch (System.Exception e) {
			throw new EngineException(289, "Unable to parse private key");
		}
	}

	/// <summary>
	/// Selects a certificate with the same last-match rules as ExportPublicKeyPem, returning null
	/// instead of the empty string when nothing matches.
	/// </summary>
	public override PublicKeyInfo ExportPublicKey(string subject, byte[] hash) {
		CertStoreItem match = null;
		for (int index = 0; index < yy.GetCount();index++) {
			CertStoreItem cert = (CertStoreItem) yy.GetItem(index);
			if (subject.Equals("*")) {
				match = cert;
			} else if (x(cert.zd).IndexOf(subject) > -1) {
				match = cert;
			}
			if (ByteSegments.e(hash, i(cert.zd))) {
				match = cert;
			}
		}
		if (match == null) {
			return null;
		} else {
			return P(match.zd);
		}
	}
  	/// <summary>
  	/// The new PKCS 12 blob is built with the password saved by OpenStore; for type 2 it is written
  	/// to the path held in zb, otherwise it replaces zb itself. Any failure, including a write
  	/// error, becomes error 291.
  	/// </summary>
  	public override void AddCertificateFromData(string subject, int keyFormat, int options, CertificateData certificate, CertData certData, NativeObjectList certificates, string label, int mode, string algorithm) {
		try {
			byte[] sign = PemCodec.CreatePkcs12Bytes(subject, keyFormat, yx, options, certificate, certData, certificates, mode, algorithm);
			if (yz == 2) {
				CertFileWriter writer = new CertFileWriter(ByteSegments.GetString(zb));
				try {
					writer.kR(sign);
				} finally {
					// Runs in finally so the file is released even when the write throws.
					writer.kQ(); // close
				}
			} else {
				zb = ByteSegments.kt(sign);
			}
		} catch (System.Exception e) {
			throw new EngineException(291, EngineException.FormatMessage(e));
		}
	}

}

}
