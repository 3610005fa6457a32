using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace App.Certificates {

	/// <summary>
	/// The file and blob store for the store types from 6 up: a PEM key file or blob (6, 7), a
	/// public key or certificate file or blob (8, 9), an SSH public key blob (10) and an SSH public
	/// key file (13). The store holds at most one key, kept in yv, and the certificates it found,
	/// kept in yy as CertStoreItem entries. Pkcs12KeyStore, WinCertStore and the PKCS#7 store build
	/// on the certificate list and the helpers x, i, P and D.
	/// </summary>
	/// <remarks>
	/// A PEM file may hold keys ("RSA PRIVATE KEY", "DSA PRIVATE KEY", "RSA PUBLIC KEY", "DSA PUBLIC
	/// KEY"; a private key may be encrypted the OpenSSL way, with Proc-Type and DEK-Info headers) and
	/// certificates ("CERTIFICATE"). A key file may also be a PuTTY key file or an SSH2 (ssh.com)
	/// private key, and an SSH public key file holds "ssh-rsa" or "ssh-dss" lines in the OpenSSH
	/// form. Anything else is read as one DER certificate or public key.
	/// </remarks>
	internal class CertStoreBase : ICertStore {

		/// <summary>
		/// The store type the store was opened with.
		/// </summary>
		protected internal int yz = 0;

		/// <summary>
		/// The store password; it also decrypts an encrypted private key.
		/// </summary>
		protected internal string yx = CodecBase.EmptyString;

		/// <summary>
		/// The store bytes as given: a file name for the file types, the data for the blob types.
		/// </summary>
		protected internal byte[] zb = CodecBase.EmptyBytes;

		/// <summary>
		/// The certificates of the store (CertStoreItem).
		/// </summary>
		protected internal NativeObjectList yy = new NativeObjectList();

		/// <summary>
		/// Subject and encoded bytes of the last search.
		/// </summary>
		protected internal string k = CodecBase.EmptyString;
		protected internal byte[] za = CodecBase.EmptyBytes;

		/// <summary>
		/// The key read from the store, with its public part and, when the store held one, its
		/// private part.
		/// </summary>
		protected internal KeyBase yv = null;

		// The raw public key blob of an SSH store, shown as the encoded form of the key.
		private byte[] keyBlob = CodecBase.EmptyBytes;

		// The PEM text of the private key, kept for CertData.
		private string privateKeyText = CodecBase.EmptyString;

		// The manager of a running EnumerateCertificates.
		private CertificateManager enumerating = null;

		public CertStoreBase() {
		}

		#region Opening

		/// <summary>
		/// Reads the store. For the file types (6, 8 and 13) the store bytes name the file, which
		/// is read whole; a missing file is error 303. Empty store bytes leave the store empty.
		/// </summary>
		public virtual void OpenStore(int storeType, byte[] storeData, string password) {
			yz = storeType;
			yx = password == null ? CodecBase.EmptyString : password;
			zb = storeData == null ? CodecBase.EmptyBytes : (byte[])storeData.Clone();
			yy.Clear();
			yv = null;
			keyBlob = CodecBase.EmptyBytes;
			privateKeyText = CodecBase.EmptyString;

			byte[] data = zb;
			if ((storeType == 6 || storeType == 8 || storeType == 13) && zb.Length > 0) {
				data = PemCodec.ReadFileBytes(ByteSegments.GetString(zb));
			}
			if (data.Length == 0) {
				return;
			}
			if (storeType == 10) {
				LoadSshPublicKey(data);
			} else if (storeType == 13) {
				LoadSshPublicKeyText(ByteSegments.GetString(data));
			} else if (storeType >= 6) {
				LoadKeyOrCertificates(data);
			} else {
				throw new EngineException(271, "Store type not supported.");
			}
		}

		public virtual void CloseStore() {
			yy.Clear();
			yv = null;
			keyBlob = CodecBase.EmptyBytes;
		}

		public virtual void Dispose(bool disposing) {
			if (disposing) {
				CloseStore();
			}
		}

		/// <summary>
		/// An SSH public key blob: the key type as a string, then "e, n" for ssh-rsa or "p, q, g,
		/// y" for ssh-dss, each as a length-prefixed value.
		/// </summary>
		private void LoadSshPublicKey(byte[] blob) {
			ByteBuffer buffer = new ByteBuffer(blob);
			string keyType;
			try {
				keyType = buffer.ReadPrefixedString();
			} catch (Exception) {
				throw new EngineException(280, "Unrecognized public key format.");
			}
			if (keyType.Equals(SshAlgorithms.SshRsa)) {
				yv = new RsaKeyReader(buffer, null);
			} else if (keyType.Equals(SshAlgorithms.SshDss)) {
				yv = new DsaKeyReader(buffer, null);
			} else {
				throw new EngineException(280, "Unsupported public key type \"" + keyType + "\".");
			}
			keyBlob = blob;
		}

		/// <summary>
		/// An OpenSSH public key file: the first "ssh-rsa", "ssh-dsa" or "ssh-dss" line gives the
		/// key, its base64 part being the blob.
		/// </summary>
		private void LoadSshPublicKeyText(string text) {
			MatchResults match = PemCodec.OpenSshKeyRegex.Match(text);
			if (!match.kl()) {
				throw new EngineException(280, "Unrecognized public key format.");
			}
			LoadSshPublicKey(Convert.FromBase64String(match.kI(2)));
		}

		/// <summary>
		/// PEM text, a PuTTY or SSH2 private key file, or one DER certificate or public key.
		/// </summary>
		private void LoadKeyOrCertificates(byte[] data) {
			string text = ByteSegments.GetString(data);
			if (text.StartsWith("PuTTY-User-Key-File-")) {
				LoadPuttyKey(text);
				return;
			}
			if (text.IndexOf("BEGIN SSH2 ENCRYPTED PRIVATE KEY") >= 0) {
				LoadSsh2PrivateKey(text);
				return;
			}
			// Groups of PemBlockRegex: 3 the label, 6 the algorithm, 7 PRIVATE or PUBLIC, 8 the
			// header lines, 9 the base64 body.
			MatchResults blocks = PemCodec.PemBlockRegex.Match(text);
			if (!blocks.kl()) {
				LoadDer(data);
				return;
			}
			for (; blocks.kl(); blocks.kM()) {
				string label = blocks.kI(3).ToUpper();
				byte[] body = PemCodec.NormalizeBytes(ByteSegments.FromAsciiText(blocks.kI(9)));
				if (label.Equals("CERTIFICATE")) {
					AddCertificate(body);
				} else if (blocks.kI(7).ToUpper().Equals("PRIVATE")) {
					body = DecryptPemBody(body, blocks.kI(8));
					string algorithm = blocks.kI(6).ToUpper();
					if (algorithm.Equals("DSA")) {
						yv = new EncryptedDsaKey(body, null);
					} else {
						yv = new EncryptedRsaKey(body, null);
					}
					privateKeyText = blocks.kI(0).Trim();
				} else if (yv == null) {
					if (blocks.kI(6).ToUpper().Equals("DSA")) {
						yv = new Pkcs8DsaKey(body, null);
					} else {
						yv = new Pkcs1RsaKey(body, null);
					}
				}
			}
		}

		/// <summary>
		/// Decrypts a PEM body whose headers say "Proc-Type: 4,ENCRYPTED"; the DEK-Info header
		/// names the cipher and the IV, whose first 8 bytes are also the key salt.
		/// </summary>
		private byte[] DecryptPemBody(byte[] body, string headers) {
			string procType = null;
			string dekInfo = null;
			for (MatchResults header = PemCodec.HeaderRegex.Match(headers); header.kl(); header.kM()) {
				string name = header.kI(1);
				string value = header.kI(2).Trim();
				if (ByteSegments.EqualsIgnoreCase(name, "Proc-Type")) procType = value;
				if (ByteSegments.EqualsIgnoreCase(name, "DEK-Info")) dekInfo = value;
			}
			if (procType == null || procType.ToUpper().IndexOf("ENCRYPTED") < 0 || dekInfo == null) {
				return body;
			}
			int comma = dekInfo.IndexOf(',');
			string algorithm = comma < 0 ? dekInfo : dekInfo.Substring(0, comma).Trim();
			byte[] iv = comma < 0 ? new byte[0] : ByteSegments.Decode(8, ByteSegments.FromAsciiText(dekInfo.Substring(comma + 1).Trim()));
			return PemCodec.DecryptPrivateKey(body, yx, algorithm, iv, false);
		}

		/// <summary>
		/// Binary data: a certificate if it decodes as one, otherwise a public key.
		/// </summary>
		private void LoadDer(byte[] data) {
			try {
				AddCertificate(data);
				return;
			} catch (Exception) {
			}
			try {
				yv = new Pkcs1RsaKey(data, null);
			} catch (EngineException) {
				yv = new Pkcs8DsaKey(data, null);
			}
		}

		/// <summary>
		/// Decodes a DER certificate and adds it to the list.
		/// </summary>
		protected internal void AddCertificate(byte[] der) {
			ExtendedCertificateChoice certificate = new ExtendedCertificateChoice();
			certificate.DecodeComplete(der);
			CertStoreItem item = new CertStoreItem();
			item.zd = certificate;
			yy.Add(item);
		}

		/// <summary>
		/// A PuTTY key file (versions 1 and 2): the public blob, then the private blob, which is
		/// encrypted with AES-256-CBC when the Encryption header says so. The key is made of the
		/// SHA-1 hashes of 0 and 1 (as 4-byte counters) each followed by the password, and the IV
		/// is zero.
		/// </summary>
		private void LoadPuttyKey(string text) {
			string[] lines = text.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n');
			string encryption = "none";
			byte[] publicBlob = null;
			byte[] privateBlob = null;
			for (int index = 0; index < lines.Length; index++) {
				string line = lines[index];
				int colon = line.IndexOf(": ");
				if (colon < 0) continue;
				string name = line.Substring(0, colon);
				string value = line.Substring(colon + 2).Trim();
				if (name.Equals("Encryption")) {
					encryption = value;
				} else if (name.Equals("Public-Lines") || name.Equals("Private-Lines")) {
					int count = int.Parse(value);
					string base64 = "";
					for (int line2 = 0; line2 < count && index + 1 < lines.Length; line2++) {
						base64 += lines[++index].Trim();
					}
					if (name.Equals("Public-Lines")) {
						publicBlob = Convert.FromBase64String(base64);
					} else {
						privateBlob = Convert.FromBase64String(base64);
					}
				}
			}
			if (publicBlob == null || privateBlob == null) {
				throw new EngineException(280, "Unrecognized PuTTY key format.");
			}
			if (!encryption.Equals("none")) {
				if (!encryption.Equals("aes256-cbc")) {
					throw new EngineException(271, "Cannot open certificate store: unknown algorithm identifer \"" + encryption + "\".");
				}
				byte[] password = ByteSegments.GetBytes(yx);
				byte[] key = new byte[40];
				for (int counter = 0; counter < 2; counter++) {
					HashAlgorithm sha1 = CryptoUtil.CreateHashAlgorithm("SHA1");
					byte[] input = new byte[4 + password.Length];
					input[3] = (byte)counter;
					Array.Copy(password, 0, input, 4, password.Length);
					Array.Copy(sha1.ComputeHash(input), 0, key, counter * 20, 20);
				}
				SymmetricAlgorithm aes = CryptoUtil.CreateSymmetricAlgorithm("aes");
				CryptoUtil.SetMode(aes, CipherMode.CBC);
				CryptoUtil.SetPadding(aes, PaddingMode.None);
				byte[] aesKey = new byte[32];
				Array.Copy(key, aesKey, 32);
				privateBlob = aes.CreateDecryptor(aesKey, new byte[16]).TransformFinalBlock(privateBlob, 0, privateBlob.Length);
			}
			ByteBuffer publicKey = new ByteBuffer(publicBlob);
			ByteBuffer privateKey = new ByteBuffer(privateBlob);
			string keyType = publicKey.ReadPrefixedString();
			try {
				if (keyType.Equals(SshAlgorithms.SshRsa)) {
					PuttyRsaKey rsa = new PuttyRsaKey();
					rsa.Read(publicKey, privateKey);
					yv = rsa;
				} else if (keyType.Equals(SshAlgorithms.SshDss)) {
					PuttyDsaKey dsa = new PuttyDsaKey();
					dsa.Read(publicKey, privateKey);
					yv = dsa;
				} else {
					throw new EngineException(280, "Unsupported key type \"" + keyType + "\".");
				}
			} catch (EngineException) {
				throw;
			} catch (Exception) {
				throw new EngineException(280, "Error decoding key: password was incorrect.");
			}
			keyBlob = publicBlob;
		}

		/// <summary>
		/// PuTTY RSA key: e and n from the public blob, then d, p, q and the coefficient from the
		/// private blob.
		/// </summary>
		private sealed class PuttyRsaKey : RsaKeyBase {
			internal void Read(ByteBuffer publicKey, ByteBuffer privateKey) {
				PublicExponent = new BigNumber(1, publicKey.ReadPrefixedBytes());
				Modulus = new BigNumber(1, publicKey.ReadPrefixedBytes());
				PrivateExponent = new BigNumber(1, privateKey.ReadPrefixedBytes());
				Prime1 = new BigNumber(1, privateKey.ReadPrefixedBytes());
				Prime2 = new BigNumber(1, privateKey.ReadPrefixedBytes());
				Coefficient = new BigNumber(1, privateKey.ReadPrefixedBytes());
				InitializeKey(null);
			}
		}

		/// <summary>
		/// PuTTY DSA key: p, q, g and y from the public blob, then x from the private blob.
		/// </summary>
		private sealed class PuttyDsaKey : DsaKeyBase {
			internal void Read(ByteBuffer publicKey, ByteBuffer privateKey) {
				Prime = new BigNumber(1, publicKey.ReadPrefixedBytes());
				SubPrime = new BigNumber(1, publicKey.ReadPrefixedBytes());
				Generator = new BigNumber(1, publicKey.ReadPrefixedBytes());
				PublicValue = new BigNumber(1, publicKey.ReadPrefixedBytes());
				PrivateValue = new BigNumber(1, privateKey.ReadPrefixedBytes());
				InitializeKey(null);
			}
		}

		/// <summary>
		/// An SSH2 (ssh.com) private key: after the header lines the base64 blob holds a magic
		/// number, its length, the key type, the cipher ("none" or "3des-cbc") and the key data,
		/// read by RsaKeyBlob or DsaKeyBlob.
		/// </summary>
		private void LoadSsh2PrivateKey(string text) {
			string[] lines = text.Replace("\r\n", "\n").Replace("\r", "\n").Split('\n');
			string base64 = "";
			bool inBody = false;
			bool continued = false;
			foreach (string raw in lines) {
				string line = raw.Trim();
				if (line.StartsWith("---- BEGIN")) { inBody = true; continue; }
				if (line.StartsWith("---- END")) break;
				if (!inBody || line.Length == 0) continue;
				// Header lines ("Comment: ...") may continue on the next line after a backslash.
				if (continued || line.IndexOf(':') > 0) {
					continued = line.EndsWith("\\");
					continue;
				}
				base64 += line;
			}
			ByteBuffer buffer = new ByteBuffer(Convert.FromBase64String(base64));
			buffer.ReadInt32();
			buffer.ReadInt32();
			string keyType = buffer.ReadPrefixedString();
			string cipher = buffer.ReadPrefixedString();
			byte[] keyData = buffer.ReadPrefixedBytes();
			keyData = PemCodec.DecryptPrivateKey(keyData, yx, cipher, null, true);
			if (keyType.StartsWith("if-modn")) {
				yv = new RsaKeyBlob(keyData, null);
			} else if (keyType.StartsWith("dl-modp")) {
				yv = new DsaKeyBlob(keyData, null);
			} else {
				throw new EngineException(280, "Unsupported key type \"" + keyType + "\".");
			}
		}

		#endregion

		#region Certificate helpers

		/// <summary>
		/// The subject of a certificate, with the names in the order the certificate holds them
		/// (for example "C=US, O=Org, CN=name").
		/// </summary>
		protected internal string x(ExtendedCertificateChoice certificate) {
			return ReverseNames(ToX509(certificate).Subject);
		}

		/// <summary>
		/// The DER encoding of a certificate.
		/// </summary>
		protected internal byte[] i(ExtendedCertificateChoice certificate) {
			return certificate.GetEncodedBytes();
		}

		/// <summary>
		/// The public key of a certificate, or null when its key is neither RSA nor DSA.
		/// </summary>
		protected internal PublicKeyInfo P(ExtendedCertificateChoice certificate) {
			KeyBase key = ReadCertificateKey(certificate);
			return key == null ? null : key.GetKey();
		}

		/// <summary>
		/// The public key of a certificate in PEM form ("RSA PUBLIC KEY" or "DSA PUBLIC KEY"), or
		/// the empty string for another key type.
		/// </summary>
		protected internal static string D(ExtendedCertificateChoice certificate) {
			if (certificate == null || certificate.Certificate == null) {
				return CodecBase.EmptyString;
			}
			SubjectPublicKeyInfoHolder keyInfo = certificate.Certificate.Envelope.SubjectPublicKeyInfo;
			string algorithm = keyInfo.Algorithm.Header.Identifier;
			if (algorithm.Equals(OidCatalog.k)) {
				return ByteSegments.GetString(ByteSegments.B(keyInfo.GetEncodedBytes(), "RSA PUBLIC KEY"));
			}
			if (algorithm.Equals(OidCatalog.s)) {
				return ByteSegments.GetString(ByteSegments.B(keyInfo.GetEncodedBytes(), "DSA PUBLIC KEY"));
			}
			return CodecBase.EmptyString;
		}

		private static KeyBase ReadCertificateKey(ExtendedCertificateChoice certificate) {
			if (certificate == null || certificate.Certificate == null) {
				return null;
			}
			SubjectPublicKeyInfoHolder keyInfo = certificate.Certificate.Envelope.SubjectPublicKeyInfo;
			string algorithm = keyInfo.Algorithm.Header.Identifier;
			if (algorithm.Equals(OidCatalog.k)) {
				return new Pkcs1RsaKey(keyInfo.GetEncodedBytes(), null);
			}
			if (algorithm.Equals(OidCatalog.s)) {
				return new Pkcs8DsaKey(keyInfo.GetEncodedBytes(), null);
			}
			return null;
		}

		private X509Certificate2 ToX509(ExtendedCertificateChoice certificate) {
			return new X509Certificate2(i(certificate));
		}

		/// <summary>
		/// Turns "CN=a, O=b, C=US" into "C=US, O=b, CN=a".
		/// </summary>
		private static string ReverseNames(string name) {
			string[] parts = name.Split(new string[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
			string result = "";
			foreach (string part in parts) {
				result = result.Length > 0 ? part.Trim(',') + ", " + result : part.Trim(',');
			}
			return result;
		}

		/// <summary>
		/// The values shown for a certificate; the lookup name is its friendly name, or its subject
		/// when it has none.
		/// </summary>
		private CertData ReadCertData(CertStoreItem item) {
			byte[] der = i(item.zd);
			X509Certificate2 certificate = new X509Certificate2(der);
			CertData data = new CertData();
			data.kX(der);
			data.kV(DateTimeValue.FormatDateTime(certificate.NotBefore, "dd-MMM-yyyy HH:mm:ss"));
			data.ky(DateTimeValue.FormatDateTime(certificate.NotAfter, "dd-MMM-yyyy HH:mm:ss"));
			NativeObjectList extensions = new NativeObjectList();
			foreach (X509Extension extension in certificate.Extensions) {
				extensions.Add(new TaggedBytes(extension.Oid.Value, extension.RawData, extension.Critical));
			}
			data.kB(extensions);
			data.kc(ReverseNames(certificate.Issuer));
			string subject = ReverseNames(certificate.Subject);
			data.ke(item.s.Length > 0 ? item.s : (item.J.Length > 0 ? item.J : subject));
			KeyBase key = ReadCertificateKey(item.zd);
			data.kQ(GetAlgorithmName(key));
			data.kh(GetKeyBits(key));
			data.kl(certificate.SerialNumber);
			string signatureOid = certificate.SignatureAlgorithm.Value;
			data.kM(signatureOid.Equals(OidCatalog.J) ? "DATA_STRUCTURE" : PemCodec.MapOidToName(signatureOid));
			data.kz(subject);
			data.ps(PemCodec.ComputeHashString("MD5", der));
			data.pJ(PemCodec.ComputeHashString("SHA1", der));
			data.pp("V" + certificate.Version);
			data.pk(item.J);
			data.SetPrivateKeyText(privateKeyText);
			return data;
		}

		/// <summary>
		/// The values shown for a store that holds a key without a certificate. Only an SSH public
		/// key store has an encoded form, its blob. The fingerprints are taken over the SSH blob of
		/// the key (SSH and PuTTY keys), or else over its SubjectPublicKeyInfo.
		/// </summary>
		private CertData ReadKeyData() {
			CertData data = new CertData();
			if (yv == null) {
				return data;
			}
			byte[] encoded = keyBlob.Length > 0 ? keyBlob : (yv.GetKey() == null ? CodecBase.EmptyBytes : yv.GetKey().EncodePublicKey());
			data.kX(yz == 10 || yz == 13 ? keyBlob : CodecBase.EmptyBytes);
			data.kQ(GetAlgorithmName(yv));
			data.kh(GetKeyBits(yv));
			data.ps(PemCodec.ComputeHashString("MD5", encoded));
			data.pJ(PemCodec.ComputeHashString("SHA1", encoded));
			data.ke(k);
			data.kz(k);
			data.SetPrivateKeyText(privateKeyText);
			return data;
		}

		private static string GetAlgorithmName(KeyBase key) {
			if (key == null) return CodecBase.EmptyString;
			return key.GetKeyType() == 1 ? CertificateData.RsaAlgorithmName : CertificateData.DsaAlgorithmName;
		}

		/// <summary>
		/// The size of the modulus (RSA) or of the prime p (DSA) in bits.
		/// </summary>
		private static int GetKeyBits(KeyBase key) {
			if (key == null || key.GetKey() == null) return 0;
			if (key.GetKey() is IRsaPublicKey) return ((IRsaPublicKey)key.GetKey()).GetModulus().d();
			if (key.GetKey() is IDsaPublicKey) return ((IDsaPublicKey)key.GetKey()).GetDomainParams().GetPrime().d();
			return 0;
		}

		/// <summary>
		/// The entry matching a search, or null. The last match wins: "*" matches every
		/// certificate, a subject matches when it is part of the certificate's subject, and equal
		/// encoded bytes (DER, or PEM text of it) match too. With the issuer and serial number both
		/// given, only that pair is compared.
		/// </summary>
		private CertStoreItem FindItem(string issuer, string serialNumber, string subject, byte[] encoded) {
			CertStoreItem match = null;
			byte[] der = encoded == null || encoded.Length == 0 ? CodecBase.EmptyBytes : PemCodec.DecodeBase64Block(encoded);
			for (int index = 0; index < yy.GetCount(); index++) {
				CertStoreItem item = (CertStoreItem)yy.GetItem(index);
				if (issuer != null && issuer.Length > 0 && serialNumber != null && serialNumber.Length > 0) {
					X509Certificate2 certificate = ToX509(item.zd);
					if (issuer.Equals(ReverseNames(certificate.Issuer)) && serialNumber.Equals(certificate.SerialNumber)) {
						match = item;
					}
					continue;
				}
				if (subject != null && subject.Equals("*")) {
					match = item;
				} else if (subject != null && subject.Length > 0 && (x(item.zd).IndexOf(subject) > -1 || subject.Equals(item.J))) {
					match = item;
				}
				if (der.Length > 0 && ByteSegments.e(der, i(item.zd))) {
					match = item;
				}
			}
			return match;
		}

		#endregion

		#region ICertStore

		public virtual CertData FindCertificate(string subject, byte[] encoded) {
			return FindCertificate("", "", subject, encoded);
		}

		public virtual CertData FindCertificateByIssuer(string issuer, string serialNumber) {
			return FindCertificate(issuer, serialNumber, "", null);
		}

		/// <summary>
		/// Searches the certificates; a store that holds only a key answers with the key itself,
		/// whatever the search. Without a match the CertData is empty. The subject and bytes are
		/// kept in k and za.
		/// </summary>
		protected internal virtual CertData FindCertificate(string issuer, string serialNumber, string subject, byte[] encoded) {
			k = subject == null ? CodecBase.EmptyString : subject;
			za = encoded == null ? CodecBase.EmptyBytes : (byte[])encoded.Clone();
			CertStoreItem match = FindItem(issuer, serialNumber, subject, encoded);
			if (match != null) {
				return ReadCertData(match);
			}
			if (yy.GetCount() == 0) {
				return ReadKeyData();
			}
			return new CertData();
		}

		/// <summary>
		/// The certificate with the given subject or name, then its issuers as far as the store
		/// holds them.
		/// </summary>
		public virtual CertificateData[] FindCertificateChain(string name) {
			NativeObjectList chain = new NativeObjectList();
			CertStoreItem item = FindItem(null, null, name, null);
			while (item != null && chain.GetCount() < yy.GetCount()) {
				chain.Add(new CertificateData(ReadCertData(item)));
				X509Certificate2 certificate = ToX509(item.zd);
				if (certificate.Issuer.Equals(certificate.Subject)) {
					break;
				}
				CertStoreItem issuer = null;
				for (int index = 0; index < yy.GetCount(); index++) {
					CertStoreItem candidate = (CertStoreItem)yy.GetItem(index);
					if (ToX509(candidate.zd).Subject.Equals(certificate.Issuer)) {
						issuer = candidate;
					}
				}
				item = issuer;
			}
			CertificateData[] result = new CertificateData[chain.GetCount()];
			for (int index = 0; index < result.Length; index++) {
				result[index] = (CertificateData)chain.GetItem(index);
			}
			return result;
		}

		/// <summary>
		/// Reports every certificate of the store to the manager.
		/// </summary>
		public virtual void EnumerateCertificates(CertificateManager manager) {
			kQ(manager);
			for (int index = 0; index < yy.GetCount(); index++) {
				ke();
				CertStoreItem item = (CertStoreItem)yy.GetItem(index);
				CertData data = ReadCertData(item);
				enumerating.WriteCertificateFlagLine(ByteSegments.B(data.pk(), "CERTIFICATE"), data.pn(), data.pw(), data.pX(), HasPrivateKey(data.pu()));
			}
			kQ(null);
		}

		/// <summary>
		/// Sets the manager of a running enumeration (null when it ends).
		/// </summary>
		protected internal void kQ(CertificateManager manager) {
			enumerating = manager;
		}

		/// <summary>
		/// Lets other threads run between two certificates of an enumeration.
		/// </summary>
		protected internal void ke() {
			System.Threading.Thread.Sleep(0);
		}

		/// <summary>
		/// 1 for an RSA key, 2 for a DSA key, -1 when the store holds no key; CertificateData then
		/// tells the type from the certificate's key algorithm.
		/// </summary>
		public virtual int GetSelectedIndex() {
			if (yv == null) {
				return -1;
			}
			return yv.GetKeyType();
		}

		/// <summary>
		/// True when the store holds a private key and, if the name selects one of its
		/// certificates, the key belongs to that certificate.
		/// </summary>
		public virtual bool HasPrivateKey(string name) {
			if (yv == null || yv.GetParameters() == null) {
				return false;
			}
			CertStoreItem item = FindItem(null, null, name, null);
			if (item == null) {
				return true;
			}
			PublicKeyInfo certificateKey = P(item.zd);
			return certificateKey == null || certificateKey.Equals(yv.GetKey());
		}

		public virtual PrivateKeyInfo ExportPrivateKey(string name, string password) {
			return HasPrivateKey(name) ? yv.GetParameters() : null;
		}

		/// <summary>
		/// The private key as PEM text, its PKCS#8 encoding labelled "RSA PRIVATE KEY" or "DSA
		/// PRIVATE KEY"; the empty string without a private key.
		/// </summary>
		public virtual string ExportPrivateKeyPem(string name, string password) {
			PrivateKeyInfo key = ExportPrivateKey(name, password);
			if (key == null) {
				return CodecBase.EmptyString;
			}
			byte[] encoded = key.EncodePublicKey();
			if (encoded == null) {
				return CodecBase.EmptyString;
			}
			return ByteSegments.GetString(ByteSegments.B(encoded, yv.GetKeyType() == 1 ? "RSA PRIVATE KEY" : "DSA PRIVATE KEY"));
		}

		/// <summary>
		/// The public key of the matching certificate, or the store's own key.
		/// </summary>
		public virtual PublicKeyInfo ExportPublicKey(string subject, byte[] encoded) {
			CertStoreItem match = FindItem(null, null, subject, encoded);
			if (match != null) {
				return P(match.zd);
			}
			if (yv != null) {
				return yv.GetKey();
			}
			if (yy.GetCount() > 0) {
				return P(((CertStoreItem)yy.GetItem(yy.GetCount() - 1)).zd);
			}
			return null;
		}

		/// <summary>
		/// The public key as PEM text (SubjectPublicKeyInfo labelled "RSA PUBLIC KEY" or "DSA PUBLIC
		/// KEY").
		/// </summary>
		public virtual string ExportPublicKeyPem(string subject, byte[] encoded) {
			CertStoreItem match = FindItem(null, null, subject, encoded);
			if (match != null) {
				return D(match.zd);
			}
			PublicKeyInfo key = ExportPublicKey(subject, encoded);
			if (key == null) {
				return CodecBase.EmptyString;
			}
			return ByteSegments.GetString(ByteSegments.B(key.EncodePublicKey(), key is IRsaPublicKey ? "RSA PUBLIC KEY" : "DSA PUBLIC KEY"));
		}

		/// <summary>
		/// A file store has no key container.
		/// </summary>
		public virtual string GetKeyContainerName(string name) {
			return CodecBase.EmptyString;
		}

		/// <summary>
		/// A file store has no native handle.
		/// </summary>
		public virtual IntPtr GetHandle() {
			return IntPtr.Zero;
		}

		public virtual void SetHandle(IntPtr handle) {
		}

		public virtual void RemoveCertificates(string name) {
			throw new EngineException(702, "Not implemented.");
		}

		public virtual void ExportPfxFile(string fileName, string password) {
			throw new EngineException(702, "Not implemented.");
		}

		public virtual void ImportPfxFile(string fileName, string password, string subject, int flags) {
			throw new EngineException(702, "Not implemented.");
		}

		public virtual void ImportPrivateKeyContainer(byte[] data, string containerName, string providerName, int flags) {
			throw new EngineException(702, "Not implemented.");
		}

		public virtual void AddCertificateFromData(string subject, int serialNumber, int validityDays, CertificateData issuer, CertData certData, NativeObjectList extensions, string providerName, int keySize, string hashAlgorithm) {
			throw new EngineException(702, "Not implemented.");
		}

		public virtual void AddCertificateFromPayload(string subject, int serialNumber, int validityDays, CertificateData issuer, CertData certData, NativeObjectList extensions, string providerName, int keySize, string hashAlgorithm) {
			throw new EngineException(702, "Not implemented.");
		}

		public virtual string CreateCertificateRequest(byte[] request, long serialNumber, int validityDays) {
			throw new EngineException(702, "Not implemented.");
		}

		#endregion
	}
}
