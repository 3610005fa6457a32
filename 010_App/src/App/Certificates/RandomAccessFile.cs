using System;
using System.IO;
using System.Runtime.InteropServices;

using nsoftware.Sys.Internal.Public;

namespace App.Certificates
{
    internal sealed class RandomAccessFile {
        private Stream stream;
        private void Open(string path, string mode)
        {
			try
			{
				if (mode.Equals("r"))
				{
					this.stream = File.OpenRead(path);
				}
				else if (mode.Equals("w"))
				{
					this.stream = File.OpenWrite(path);
				}
				else if (mode.Equals("rw"))
				{
					this.stream = File.Open(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
				}
				else
				{
					throw new IOException("Invalid argument to RandomAccessFile constructor.");
				}
			}
			catch (UnauthorizedAccessException ex)
			{
				throw (new IOException(ex.Message));
			}
        }
		internal RandomAccessFile() {}
        internal RandomAccessFile(LocalFileInfo file, string mode)
        {
            Open(file.pu(), mode);
        }
        public void Close()
        {
            stream.Close();
        }
        internal long Length()
        {
            return stream.Length;
        }
        public int Read(byte[] buffer)
        {
            return ReadRange(buffer, 0, buffer.Length);
        }
        public int ReadRange(byte[] buffer, int offset, int count)
        {
			if (count == 0)
				return 0;
            int read = this.stream.Read(buffer, offset, count);
            return read == 0 ? -1 : read;
        }
        public string ReadLine() {
            ByteBuilder line = new ByteBuilder();
            int current;
            while ((current = this.stream.ReadByte()) != -1)
            {
                if (current == '\r')
                {
                    int next = this.stream.ReadByte();
                    if (!(next == '\n' || next == -1))
                        this.stream.Position -= 1;
                    break;
                }
                if (current == '\n')
                    break;
                line.AppendByte((byte)current);
            }
            return ByteSegments.GetString(line.ToArray());
        }
        public void Seek(long position)
        {
            this.stream.Seek(position, SeekOrigin.Begin);
        }
        public void SetLength(long length)
        {
            try
            {
                this.stream.SetLength(length);
            }
            catch (Exception ex)
            {
				if (this.stream.Length == length)
					return;
                throw ex;
            }
        }
        public void Write(byte[] buffer)
        {
            this.WriteRange(buffer, 0, buffer.Length);
        }
        public void WriteRange(byte[] buffer, int offset, int count)
        {
            this.stream.Write(buffer, offset, count);
        }
    }

    internal sealed class CertificateManager : CodecBase
	{
		private WinSSL.StoreEnumCallbackDelegate storeEnumCallback;
        private CertificateData certificate = new CertificateData();
        private NativeObjectList keyInfo = new NativeObjectList();
        private int keySize = 1024;
        private int importCertAction = 3;
        private int keyType = 0;
        private int publicExponent = 0;
        private int storeType = 0;
        private int certValidityTime = 365;
        private String certComment = "";
        private String certSubject = "";
        private String password = "";
        private String signatureAlgorithm = "";
        private String storeLocation = CodecBase.EmptyString;
        private String certIssuer = "";
        private String certSerialNumber = "";
        private String providerName = "Microsoft Base Cryptographic Provider v1.0";
        private byte[] storeBytes = ByteSegments.GetBytes("MY");
        private String[] outputFormat = {""};
        private StringWriter output = null;
        private ICertmgrEventSink eventSink = null;

        internal CertificateManager(object owner, object parent) : base(parent)
        {
			if (owner is ICertmgrEventSink)
            {
                eventSink = (ICertmgrEventSink)owner;
            }

            storeEnumCallback = OnStoreEnumerated;

			InitializeDefaults();
        }
        internal NativeObjectList GetKeyInfo()
        {
            return keyInfo;
        }
		internal CertificateData GetCertificate()
		{
			return certificate;
		}
		internal void SetCertificate(CertificateData value)
		{
			certificate = value;
			if (value != null)
			{
				keyInfo = value.GetExtensions();
			}
		}
		internal void SetStoreType(int value)
		{
			storeType = value;
		}
		internal int GetStoreType()
		{
			return storeType;
		}
		internal void SetStoreBytes(byte[] value)
		{
			SetStoreBytesRange(value, 0, value.Length);
		}
		internal void SetStoreBytesRange(byte[] value, int offset, int count)
		{
			storeBytes = ByteSegments.CopyRange(value, offset, count);
		}
		internal byte[] GetStoreBytes()
		{
			return storeBytes;
		}
		internal void SetStoreLocation(String value)
		{
			storeLocation = value;
		}
		internal String GetStoreLocation()
		{
			return storeLocation;
		}
		internal int GetCertValidityTime()
		{
			return certValidityTime;
		}
		internal void SetCertValidityTime(int value)
		{
			certValidityTime = value;
		}
		internal int GetKeySize()
		{
			return keySize;
		}
		internal void SetKeySize(int value)
		{
			keySize = value;
		}
		internal int GetKeyType()
		{
			return keyType;
		}
		internal void SetKeyType(int value)
		{
			if ((value != 2) && (value != 1))
				throw (new EngineException(202, "KeyType must be either 1 or 2."));
			keyType = value;
		}
		internal String GetProviderName()
		{
			return providerName;
		}
		internal void SetProviderName(String value)
		{
			providerName = value;
		}
		internal void SetPassword(String value)
		{
			if (value == null)
				value = "";
			password = ByteSegments.d(8, value);
		}
		internal void SetFriendlyName(String value)
		{
			signatureAlgorithm = ((value != null) ? value : "");
		}
		internal String GetFriendlyName()
		{
			return signatureAlgorithm;
		}
		protected internal override String ApplyConfig(ChannelOptions option)
		{
			if (option.NameEquals("CertValidityTime"))
			{
				if (option.IsQuery())
					return CodecBase.EmptyString + GetCertValidityTime();
				SetCertValidityTime(option.GetIntValue());
			}
			else if (option.NameEquals("CertKeyLength"))
			{
				if (option.IsQuery())
					return CodecBase.EmptyString + GetKeySize();
				SetKeySize(option.GetIntValue());
			}
			else if (option.NameEquals("CSP"))
			{
				if (option.IsQuery())
					return GetProviderName();
				SetProviderName(option.GetValue());
			}
			else if (option.NameEquals("CertKeyType"))
			{
				if (option.IsQuery())
					return "" + GetKeyType();
				SetKeyType(option.GetIntValue());
			}
			else if (option.NameEquals("CertFriendlyName"))
			{
				if (option.IsQuery() && certificate != null)
					return certificate.GetName();
			}
			else if (option.NameEquals("CertificateOutputFormat"))
			{
				if (option.IsQuery())
					return ByteSegments.Join(outputFormat, "|");
				outputFormat = ByteSegments.Split(option.GetValue(), "|", true);
			}
			else if (option.NameEquals("CertComment"))
			{
				if (option.IsQuery())
					return certComment;
				certComment = option.GetValue();
			}
			else if (option.NameEquals("ImportCertAction"))
			{
				if (option.IsQuery())
					return "" + importCertAction;
				importCertAction = option.GetIntValue();
			}
			else if (option.NameEquals("CertSignatureAlgorithm"))
			{
				if (option.IsQuery())
					return GetFriendlyName();
				SetFriendlyName(option.GetValue());
			}
			else
			{
				return base.ApplyConfig(option);
			}
			return CodecBase.EmptyString;
		}
		internal void LoadCertificate(String value)
		{
			SetCertificate(new CertificateData(value));
		}
		internal void ExportCertificate(String path)
		{
			if (certificate == null)
			{
				String message = "A certificate must be specified prior to this operation.";
				throw (new EngineException(272, message));
			}
			String format = "";
			if (outputFormat.Length > 0)
				format = outputFormat[0];
			byte[] data = CodecBase.EmptyBytes;
            switch (format)
            {
                case "OpenSSHPublicKey":
                case "SSH2PublicKey":
                    {
                        ByteBuffer blob = new ByteBuffer();
                        if (certificate.GetKeyType() == 1)
                        {
                            blob.WriteString("ssh-rsa");
                            IRsaPublicKey rsaKey = (IRsaPublicKey)certificate.GetPublicKeyInfo();
                            blob.WriteLengthPrefixed(rsaKey.GetExponent().V());
                            blob.WriteLengthPrefixed(rsaKey.GetModulus().V());
                        }
                        else if (certificate.GetKeyType() == 2)
                        {
                            blob.WriteString("ssh-dss");
                            IDsaPublicKey dsaKey = (IDsaPublicKey)certificate.GetPublicKeyInfo();
                            blob.WriteLengthPrefixed(dsaKey.GetDomainParams().GetPrime().V());
                            blob.WriteLengthPrefixed(dsaKey.GetDomainParams().GetSubprime().V());
                            blob.WriteLengthPrefixed(dsaKey.GetDomainParams().GetGenerator().V());
                            blob.WriteLengthPrefixed(dsaKey.GetPublicValue().V());
                        }
                        if (format == "SSH2PublicKey")
                        {
                            int lineLength = 72;
                            if (outputFormat.Length > 1)
                                lineLength = int.Parse(outputFormat[1]);
                            data = ByteSegments.EncodePem(blob.ToArray(), "SSH2 PUBLIC KEY", 4, lineLength, certComment);
                        }
                        else
                        {
                            String line = "";
                            if (certificate.GetKeyType() == 1)
                            {
                                line = "ssh-rsa ";
                            }
                            else if (certificate.GetKeyType() == 2)
                            {
                                line = "ssh-dss ";
                            }
                            line += ByteSegments.GetString(ByteSegments.kd(blob.ToArray())).Replace("\r\n", "");
                            if (certComment.Length > 0)
                            {
                                line = line + " " + certComment;
                            }
                            data = ByteSegments.GetBytes(line);
                        }
                        break;
                    }
                case "PEM":
                case "":
                    data = certificate.GetEncoded();
                    break;
                default:
                    {
                        String message = string.Format("CertificateOutputFormat \"{0}\" not supported.", outputFormat);
                        throw (new EngineException(202, message));
                    }
            }
			CertFileWriter writer = null;
			try
			{
				writer = new CertFileWriter(path);
				writer.kR(data);
			}
			catch (EngineException)
			{
				if ((writer == null))
				{
					throw (new EngineException(303, "Can't open certificate file."));
				}
				else
				{
					throw (new EngineException(305, "Can't read from certificate file."));
				}
			}
			finally
			{
				if ((writer != null))
				{
					writer.kQ();
				}
			}
		}
		internal void ImportCertificate(String subject, int flags)
		{
			ICertStore store = CreateStore();
			try
			{
				store.AddCertificateFromData(subject, flags, certValidityTime, null, (certificate == null ? null : certificate.GetCertData()), GetKeyInfo(), providerName, keySize, signatureAlgorithm);
			}
			finally
			{
				store.CloseStore();
			}
			certificate = new CertificateData(storeType, storeBytes, storeLocation, subject);
		}
		internal void ImportCertificateKeyed(String subject, int flags)
		{
			ICertStore store = CreateStore();
			try
			{
				store.AddCertificateFromPayload(subject, flags, certValidityTime, certificate, null, GetKeyInfo(), providerName, keySize, signatureAlgorithm);
			}
			finally
			{
				store.CloseStore();
			}
			certificate = new CertificateData(storeType, storeBytes, storeLocation, subject);
		}
		internal void RemoveCertificate()
		{
			if (certificate == null)
			{
				String message = "A certificate must be specified prior to this operation.";
				throw (new EngineException(272, message));
			}
			certificate.RemoveFromStore();
			SetCertificate(null);
		}
		internal void DeleteCertificateFromStore(String path, String filePassword, String subject)
		{
			ICertStore store = CreateStore();
			try
			{
				store.ImportPfxFile(path, filePassword, subject, this.importCertAction);
			}
			finally
			{
				store.CloseStore();
			}
		}
		internal void ProtectPrivateKey(String path, String filePassword)
		{
			ICertStore store = certificate.GetStore();
			store.ExportPfxFile(path, filePassword);
		}
		internal void CreateKeyContainer(String containerName)
		{
			string provider = providerName;
			uint providerType = KeyContainer.kh(ref provider);
			if (CodecBase.UsePlatformSecurity)
			{
				IntPtr context = IntPtr.Zero;
				IntPtr key = IntPtr.Zero;
				try
				{
					if (!(WinSSL.CryptAcquireContext.Invoke(ref context, containerName, provider, providerType, 0)))
					{
						if (!(WinSSL.CryptAcquireContext.Invoke(ref context, containerName, provider, providerType, 0x00000008/* CRYPT_NEWKEYSET */)))
						{
							String message = string.Format("Could not create new keyset: {0}", NSSystem.FormatLastError());
							throw (new EngineException(221, message));
						}
					}
					if (WinSSL.CryptGetUserKey.Invoke(context, keyType, ref key))
					{
						String message = "Could not generate key: a key with that name already exists.";
						throw (new EngineException(221, message));
					}
					if (!WinSSL.CryptGenKey.Invoke(context, keyType, (uint)((keySize << 16) | 1), ref key))
					{
						String message = NSSystem.FormatLastError();
						throw (new EngineException(222, "Could not generate key: " + message));
					}
				}
				finally
				{
					if (context != IntPtr.Zero)
					{
						WinSSL.CryptReleaseContext.Invoke(context, 0);
					}
					if (key != IntPtr.Zero)
					{
						WinSSL.CryptDestroyKey.Invoke(key);
					}
				}
			}
			else
			{
				System.Security.Cryptography.CspKeyContainerInfo containerInfo = new System.Security.Cryptography.CspKeyContainerInfo(new System.Security.Cryptography.CspParameters((int)providerType, provider, containerName));
				if (containerInfo.Accessible)
				{
					String message = "Could not generate key: a key with that name already exists.";
					throw (new EngineException(221, message));
				}
				System.Security.Cryptography.CspParameters parameters = new System.Security.Cryptography.CspParameters((int)providerType, provider, containerName);
				parameters.KeyNumber = (keyType);
				System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider(parameters);
			}
		}
		internal void DeleteKeyContainer(String containerName)
		{
			String provider = providerName;
			uint providerType = KeyContainer.kh(ref provider);
			if (CodecBase.UsePlatformSecurity)
			{
				IntPtr context = IntPtr.Zero;
				try
				{
					if (!(WinSSL.CryptAcquireContext.Invoke(ref context, containerName, provider, providerType, 0x00000010/* CRYPT_DELETEKEYSET */)))
					{
						throw (new EngineException(221, "Could not delete keyset."));
					}
				}
				finally
				{
					if (context != IntPtr.Zero)
					{
						WinSSL.CryptReleaseContext.Invoke(context, 0);
					}
				}
			}
			else
			{
				System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider(new System.Security.Cryptography.CspParameters((int)providerType, provider, containerName));
				rsa.PersistKeyInCsp = (false);
				rsa.Clear();
			}
		}
		internal String CreateCertificateRequest(String subject, String containerName)
		{
			if (CodecBase.UsePlatformSecurity)
			{
				ByteBuilder result = new ByteBuilder();
				CAPIBlob nameBlob = new CAPIBlob();
				KeyContainer container = new KeyContainer();
				try
				{
					container.Q(providerName, containerName);
					container.kl(keyType);
				}
				catch
				{
					CreateKeyContainer(containerName);
					container.Q(providerName, containerName);
					container.kl(keyType);
				}
				try
				{
					nameBlob.EncodeName(subject);
				}
				catch (NSSystemException ex)
				{
					throw (new EngineException(ex, 283, ex.Message));
				}
				CERT_REQUEST_INFO requestInfo = new CERT_REQUEST_INFO();
				requestInfo.Subject = nameBlob.GetBlob();
				requestInfo.cAttribute = 0;
				requestInfo.dwVersion = 0;
				int bufferSize = 1000;
				try
				{
					CertMgrLib.CryptExportPublicKeyInfo(bufferSize, container.pw(), keyType, ref requestInfo.SubjectPublicKeyInfo);
				}
				catch (NSSystemException ex)
				{
					throw (new EngineException(ex, 283, ex.Message));
				}
				byte[] signatureOid = ByteSegments.GetBytes("1.2.840.113549.1.1.5" + '\0');
				int encodedLength = 2000;
				byte[] encoded = new byte[encodedLength];
				try
				{
					CertMgrLib.CryptSignAndEncodeCertificate(container.pw(), keyType, signatureOid, requestInfo, encoded, ref encodedLength);
				}
				catch (NSSystemException ex)
				{
					throw (new EngineException(ex, 285, ex.Message));
				}
				encoded = ByteSegments.CopyRange(encoded, 0, encodedLength);
				result.AppendBytes(ByteSegments.B(encoded, "NEW CERTIFICATE REQUEST"));
				return ByteSegments.GetString(result.ToArray());
			}
			else
			{
				String provider = providerName;
				uint providerType = KeyContainer.kh(ref provider);
				System.Security.Cryptography.CspKeyContainerInfo containerInfo = new System.Security.Cryptography.CspKeyContainerInfo(new System.Security.Cryptography.CspParameters((int)providerType, provider, containerName));
				if (!(containerInfo.Accessible))
				{
					String message = "Could not find key: a key with that name does not exist.";
					throw (new EngineException(221, message));
				}
				System.Security.Cryptography.CspParameters parameters = new System.Security.Cryptography.CspParameters((int)providerType, provider, containerName);
				parameters.KeyNumber = keyType;
				System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider(parameters);
				System.Security.Cryptography.RSAParameters rsaParameters = rsa.ExportParameters(false);
				byte[] modulus = new BigNumber(1, rsaParameters.Modulus).V();
				byte[] exponent = new BigNumber(1, rsaParameters.Exponent).V();
				RsaPublicKeySequence publicKey = new RsaPublicKeySequence();
				publicKey.Modulus.Content = (modulus);
				publicKey.Exponent.Content = (exponent);
				byte[] encodedKey = publicKey.GetEncodedBytes();
				byte[] bitString = new byte[encodedKey.Length + 1];
				Buffer.BlockCopy(encodedKey, 0, bitString, 1, encodedKey.Length);
				CertRequestBlob request = new CertRequestBlob();
				request.s.aef.s = PemCodec.ParseDistinguishedName(subject);
				request.s.aeg.Algorithm.Header.Identifier = OidCatalog.k;
				request.s.aeg.PublicKeyBits.Content = bitString;
				request.aed.Header.Identifier = OidCatalog.f;
				// SHA-1 by name: Mono takes the DigestInfo OID from the hash object's type name.
				encodedKey = rsa.SignData(request.s.GetEncodedBytes(), "SHA1");
				byte[] signature = new byte[encodedKey.Length + 1];
				Buffer.BlockCopy(encodedKey, 0, signature, 1, encodedKey.Length);
				request.aee.Content = signature;
				byte[] encoded = request.GetEncodedBytes();
				return ByteSegments.GetString(ByteSegments.B(encoded, "NEW CERTIFICATE REQUEST"));
			}
		}
		internal String SignData(byte[] data, long length)
		{
			ICertStore store = certificate.GetStore();
			return store.CreateCertificateRequest(data, length, certValidityTime);
		}
		internal void ImportToStore(byte[] data, String containerName)
		{
			ICertStore store = CreateStore();
			try
			{
				store.ImportPrivateKeyContainer(data, containerName, providerName, keyType);
			}
			finally
			{
				store.CloseStore();
			}			
		}
		internal String EnumerateKeyContainers()
		{
			if (CodecBase.UsePlatformSecurity)
			{
				uint flags = 0xF0000000/* CRYPT_VERIFYCONTEXT */;
				uint enumFlags = 1;
				byte[] buffer = new byte[1000];
				int bufferLength = buffer.Length - 1;
				output = (new StringWriter());
				KeyContainer provider = new KeyContainer();
				provider.A(providerName, null, flags);
				String containerName = "";

				while (WinSSL.CryptGetProvParam.Invoke(provider.pw(), 2/* PP_ENUMCONTAINERS */, buffer, ref bufferLength, enumFlags))
				{
					ThrowPendingErrors();
					enumFlags = 0;
					containerName = ReadNullTerminated(buffer);
					KeyContainer container = new KeyContainer();
					try
					{
						container.A(providerName, containerName, 0);
						ReportKeyInfo(container, 1, containerName);
						ReportKeyInfo(container, 2, containerName);
					}
					catch {
						WriteKeyLine(containerName, 0, "", 0);
					}
					bufferLength = buffer.Length - 1;
				}
				return output.ToString();
			}
			else
				throw (new EngineException(702, "Functionality not available on " + SystemConstants.GetFrameworkVersion() + "."));
		}
		private String ReadNullTerminated(byte[] buffer)
		{
			byte[] terminator = new byte[1];
			int length = ByteBuilder.FindSequence(buffer, terminator);
			return ByteSegments.y(buffer, 0, length);
		}
		internal void ReportKeyInfo(KeyContainer container, int keySpec, String containerName)
		{
            if (container.kM(keySpec) && (container.pf() != IntPtr.Zero))
            {
                int keyLength = 0;
                byte[] buffer = new byte[1000];
                int bufferLength = buffer.Length;
                String algorithm = "";
                if (WinSSL.CryptGetKeyParam.Invoke(container.pf(), 7, buffer, ref bufferLength, 0))
                {
                    algorithm = CertLib.TransAlg(WinSSL.CryptFindOIDInfoReturnString(3, buffer, 0));
                }
                if (WinSSL.CryptGetKeyParam.Invoke(container.pf(), 9, buffer, ref bufferLength, 0))
                {
                    keyLength = (Int32)BitConverter.ToInt32(buffer, 0);
                }
                WriteKeyLine(containerName, keySpec, algorithm, keyLength);
            }
		}
		internal void Reset()
		{
			InitializeDefaults();
		}
		private void InitializeDefaults()
		{
			certSerialNumber = CodecBase.EmptyString;
			publicExponent = 65537;
			keyType = 1;
			SetCertificate(null);
			storeType = 0;
			storeBytes = ByteSegments.GetBytes("MY");
			storeLocation = CodecBase.EmptyString;
			certIssuer = CodecBase.EmptyString;
			certSubject = CodecBase.EmptyString;
			SetPassword("" + DateTime.Now.Ticks);
		}
		internal String EnumerateUserStores()
		{
			output = (new StringWriter());
			if (CodecBase.UsePlatformSecurity)
			{
				if (!((WinSSL.CertEnumSystemStore(0x00010000/* CERT_SYSTEM_STORE_CURRENT_USER */, IntPtr.Zero, IntPtr.Zero, storeEnumCallback))))
				{
					ThrowPendingErrors();
					String message = string.Format("Error enumerating certificate stores: {0}", NSSystem.FormatLastError());
					throw (new EngineException(279, message));
				}
			}
			else
			{
				ListRegistryStores(Microsoft.Win32.Registry.CurrentUser);
			}
			return output.ToString();
		}
		internal String EnumerateMachineStores()
		{
			output = (new StringWriter());
			if (CodecBase.UsePlatformSecurity)
			{
				if (!((WinSSL.CertEnumSystemStore(0x00020000/* CERT_SYSTEM_STORE_LOCAL_MACHINE */, IntPtr.Zero, IntPtr.Zero, storeEnumCallback))))
				{
					ThrowPendingErrors();
					String message = string.Format("Error enumerating certificate stores: {0}", NSSystem.FormatLastError());
					throw (new EngineException(279, message));
				}
			}
			else
			{
				ListRegistryStores(Microsoft.Win32.Registry.LocalMachine);
			}
			return output.ToString();
		}
		private void ListRegistryStores(Microsoft.Win32.RegistryKey root)
		{
			Microsoft.Win32.RegistryKey storesKey = root.OpenSubKey("Software\\Microsoft\\SystemCertificates");
			if ((storesKey == null))
				return;
			String[] names = storesKey.GetSubKeyNames();
			for (int index = 0; index < names.Length; index++)
			{
				String name = ByteSegments.kc(names[index]);
				WriteLine(name);
			}
		}
		internal String EnumerateStoreCertificates()
		{
			output = (new StringWriter());
			ICertStore store = CreateStore();
			try
			{
				store.EnumerateCertificates(this);
			}
			finally
			{
				store.CloseStore();
			}
			return output.ToString();
		}
        private ICertStore CreateStore()
        {
            ICertStore store = null;
            if ((storeType == 11) || (storeType == 12))
            {
                store = new Pkcs7CertStore();
            }
            else if (CodecBase.UsePlatformSecurity)
            {
                store = new WinCertStore();
            }
            else if ((storeType == 0) || (storeType == 1))
            {
                store = new CertificateStore();
            }
            else if (storeType >= 6)
            {
                store = new CertStoreBase();
            }
            else if ((storeType == 3) || (storeType == 2))
            {
                store = new Pkcs12KeyStore();
            }
            else
            {
                throw (new EngineException(271, "Store type not supported."));
            }
            store.OpenStore(storeType, storeBytes, storeLocation);
            return store;
        }
        internal String VerifyChain()
        {
            if (certificate == null)
            {
                String message = "A certificate must be specified prior to this operation.";
                throw (new EngineException(272, message));
            }
            output = (new StringWriter());
            int errorStatus = 0;
            int infoStatus = 0;
            CertificateData[] chain = certificate.GetCertificateChain();
            if (CodecBase.UsePlatformSecurity)
            {
                IntPtr chainContext = IntPtr.Zero;
                IntPtr certContext = certificate.GetHandle();
                if ((certContext != IntPtr.Zero))
                {
                    try
                    {
                        chainContext = CertMgrLib.GetChainContext(certContext);
                        CERT_TRUST_STATUS trustStatus = CertMgrLib.GetTrustStatus(chainContext);
                        errorStatus = (int)trustStatus.dwErrorStatus;
                        infoStatus = (int)trustStatus.dwInfoStatus;
                    }
                    catch (NSSystemException ex)
                    {
                        throw (new EngineException(ex, 274, ex.Message));
                    }
                    finally
                    {
                        if (chainContext != IntPtr.Zero)
                        {
                            WinSSL.CertFreeCertificateChain(chainContext);
                        }
                    }
                }
            }
            else
            {
                CertificateData last = chain[chain.Length - 1];
                CertificateStore rootStore = new CertificateStore();
                rootStore.OpenStore(0, ByteSegments.GetBytes("Root"), string.Empty);
                try
                {
                    if ((string.IsNullOrEmpty(rootStore.FindCertificate(last.GetSubject(), CodecBase.EmptyBytes).pn()) && string.IsNullOrEmpty(rootStore.FindCertificate(last.GetDistinguishedName(), CodecBase.EmptyBytes).pn())))
                    {
                        errorStatus = 32;
                    }
                }
                finally
                {
                    rootStore.CloseStore();
                }
            }
            foreach (CertificateData item in chain)
            {
                WriteCertificateLine(item.GetEncoded(), item.GetSubject(), item.GetDistinguishedName(), item.GetSerialNumber(), errorStatus, infoStatus);
            }
            return output.ToString();
        }
        private bool OnStoreEnumerated(IntPtr storeName, uint flags, IntPtr storeInfo, IntPtr reserved, IntPtr argument)
        {
            WriteLine(Marshal.PtrToStringUni(storeName));
            return (PendingException == null);
        }
        internal void WriteCertificateLine(byte[] encoded, String subject, String issuer, String serialNumber, int errorStatus, int infoStatus)
        {
            if (eventSink != null)
            {
                eventSink.OnCertificate(encoded, subject, issuer, serialNumber, errorStatus, infoStatus);
            }
            output.WriteLine("{0}\t{1}\t{2}\t{3:x}\t{4:x}", (object[])(new object[] {subject, issuer, serialNumber, errorStatus, infoStatus}));
        }
        internal void WriteCertificateFlagLine(byte[] encoded, String subject, String issuer, String serialNumber, bool flag)
        {
            if (eventSink != null)
            {
                eventSink.OnCertificateChain(encoded, subject, issuer, serialNumber, flag);
            }
            output.WriteLine("{0}\t{1}\t{2}\t{3}", (object[])(new object[] {subject, issuer, serialNumber, flag}));
        }
        internal void WriteKeyLine(String containerName, int keySpec, String algorithm, int keyLength)
        {
            if (eventSink != null)
            {
                eventSink.OnKeyInfo(containerName, keySpec, algorithm, keyLength);
            }
            output.WriteLine("{0}\t{1}\t{2}\t{3}", containerName, keySpec, algorithm, keyLength);
        }
        public override void ReportError(int code, String message)
        {
            if (eventSink != null)
            {
                eventSink.OnError(code, message);
            }
        }
        internal void WriteLine(String text)
        {
            if (eventSink != null)
            {
                eventSink.OnStoreFound(text);
            }
            output.WriteLine(text);
        }
    }

	/// <summary>
	///Internal class to open certificate store.
	/// </summary>
	internal sealed class CertStoreOpener
	{
		/// <summary>
		///Internal api to open certificate store.
		/// </summary>
		internal static IntPtr OpenCertStore(int flags, String storeName)
		{
			IntPtr store = WinSSL.CertOpenStore(10, 0, IntPtr.Zero, flags, storeName);
			if (store == IntPtr.Zero)
			{
				String message = "Cannot open certificate store: " + NSSystem.FormatLastError();
				throw (new EngineException(271, message));
			}
			return store;
		}
	}
}
