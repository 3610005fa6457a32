/*
 * Declares the internal interfaces that tie the engine to its users. They cover a certificate
 * store, a checksum, XML-style parse callbacks, a block writer, and many event sinks for TCP
 * servers, SSH clients and servers, SFTP and SCP. Any value a handler must hand back travels in a
 * one-element array parameter, such as bool[] accept, int[] statusCode or string[] response,
 * because every callback returns void. The key interfaces are built from small parts: IEncodedKey
 * supplies the modulus, IKeyEncoder the encoding, and IDsaKeyInfo the domain parameters. Several
 * SSH event sinks inherit ISshAuthEvents, so they share the authentication callbacks.
 */
using System;

namespace App.Certificates {

  #region Interfaces

  /// <summary>
  /// AddCertificateFromData and AddCertificateFromPayload have identical parameter lists, so an
  /// implementer tells them apart only by name.
  /// </summary>
  internal interface ICertStore {
	void AddCertificateFromData(string storeName, int storeType, int flags, CertificateData certificate, CertData data, NativeObjectList elements, string password, int options, string subject);
	void EnumerateCertificates(CertificateManager manager);
	void RemoveCertificates(string subject);
	CertData FindCertificate(string storeName, byte[] encoded);
	CertData FindCertificateByIssuer(string storeName, string issuer);
	void ExportPfxFile(string fileName, string password);
	CertificateData[] FindCertificateChain(string subject);
	/// <summary>
	/// GetHandle and SetHandle expose the store's native handle as an IntPtr. Its lifetime is
	/// managed by the implementer.
	/// </summary>
	IntPtr GetHandle();
	int GetSelectedIndex();
	string ExportPrivateKeyPem(string subject, string password);
	bool HasPrivateKey(string subject);
	string GetKeyContainerName(string subject);
	PrivateKeyInfo ExportPrivateKey(string subject, string password);
	string ExportPublicKeyPem(string subject, byte[] encoded);
	PublicKeyInfo ExportPublicKey(string subject, byte[] encoded);
	void ImportPfxFile(string fileName, string password, string subject, int flags);
	void ImportPrivateKeyContainer(byte[] data, string password, string subject, int flags);
	void AddCertificateFromPayload(string storeName, int storeType, int flags, CertificateData certificate, CertData data, NativeObjectList elements, string password, int options, string subject);
	/// <summary>
	/// OpenStore takes the store contents as a byte array together with the store type as a plain
	/// int.
	/// </summary>
	void OpenStore(int storeType, byte[] store, string password);
	void CloseStore();
	void SetHandle(IntPtr handle);
	string CreateCertificateRequest(byte[] data, long serialNumber, int flags);
  }
  /// <summary>
  /// Update feeds one slice of a buffer at a time. GetCrcBytes and GetCrc report the running result
  /// as a byte array and as a long.
  /// </summary>
  internal interface ChecksumBase {
	void Update(byte[] buffer, int offset, int count);
	byte[] GetCrcBytes();
	long GetCrc();
  }
  /// <summary>
  /// Callbacks fired as markup is read. OnCharacters gets raw bytes while the other text callbacks
  /// get strings. OnEvalEntity's value array is the only way a handler can return an entity's
  /// expansion.
  /// </summary>
  internal interface IParserHandler {
	void OnCharacters(byte[] text);
	void OnComment(string text);
	void OnEndElement(string namespaceUri, string element, string qualifiedName, bool isEmpty);
	void OnEndPrefixMapping(string prefix);
	void OnErrorOccurred(int errorCode, string description);
	void OnEvalEntity(string entity, string[] value);
	void OnIgnorableWhitespace(string text);
	void OnMeta(string text);
	void OnProcessingInstruction(string text);
	void OnSpecialSection(string sectionId, string text);
	void OnStartElement(string namespaceUri, string element, string qualifiedName, bool isEmpty);
	void OnStartPrefixMapping(string prefix, string uri);
  }
  /// <summary>
  /// A single write of count bytes starting at offset.
  /// </summary>
  internal interface IBlockWriter {
	void Write(byte[] buffer, int offset, int count);
  }
  /// <summary>
  /// Server-side events keyed by connectionId. OnConnectionRequest lets the handler accept or
  /// refuse by writing accept[0].
  /// </summary>
  internal interface ServerListener {
	void OnConnected(string connectionId, int statusCode, string description);
	void OnConnectionRequest(string address, int port, bool[] accept);
	void OnDataIn(string connectionId, byte[] text, bool endOfLine);
	void OnDisconnected(string connectionId, int statusCode, string description);
	void OnError(string connectionId, int errorCode, string description);
	void OnReadyToSend(string connectionId);
  }
  /// <summary>
  /// Two overloads of Report, so a status code can be sent with or without a message.
  /// </summary>
  internal interface IStatusReporter {
	void Report(int code, string message);
	void Report(int code);
  }
  internal interface ISocketEvents {
	void OnConnected(int statusCode, string description);
	void OnConnectionStatus(string connectionEvent, int statusCode, string description);
	void OnDataIn(byte[] text, bool endOfLine);
	void OnDisconnected(int statusCode, string description);
	void OnError(int errorCode, string description);
	void OnReadyToSend();
  }
  /// <summary>
  /// Events from the certificate store. OnCertificateChain reports trust as a plain bool instead of
  /// through flags.
  /// </summary>
  internal interface ICertmgrEventSink {
	void OnCertificate(byte[] encoded, string subject, string issuer, string serialNumber, int keyType, int flags);
	void OnCertificateChain(byte[] encoded, string subject, string issuer, string serialNumber, bool trusted);
	void OnKeyInfo(string keyContainer, int keyType, string algorithm, int keySize);
	void OnError(int errorCode, string description);
	void OnStoreFound(string storeName);
  }
  /// <summary>
  /// Combines the DSA domain parameters, PublicKeyInfo and public-key encoding with the public
  /// value.
  /// </summary>
  internal interface IDsaPublicKey : IDsaKeyInfo, PublicKeyInfo, IKeyEncoder {
	BigNumber GetPublicValue();
  }
  /// <summary>
  /// Adds the public exponent to the modulus inherited from IEncodedKey, on a PrivateKeyInfo base.
  /// </summary>
  internal interface IRsaKey : PrivateKeyInfo, IKeyEncoder, IEncodedKey {
	BigNumber GetPublicExponent();
  }
  /// <summary>
  /// Adds the private exponent and the two primes, exponents and coefficient to IRsaKey. The other
  /// listed bases are already inherited through IRsaKey.
  /// </summary>
  internal interface ICertKeyInfo : IRsaKey, PrivateKeyInfo, IKeyEncoder, IEncodedKey {
	BigNumber GetPrivateExponent();
	BigNumber GetPrime1();
	BigNumber GetPrime2();
	BigNumber GetExponent1();
	BigNumber GetExponent2();
	BigNumber GetCoefficient();
  }
  /// <summary>
  /// The public exponent from GetExponent plus the modulus from IEncodedKey make up the public RSA
  /// values.
  /// </summary>
  internal interface IRsaPublicKey : PublicKeyInfo, IKeyEncoder, IEncodedKey {
	BigNumber GetExponent();
  }
  internal interface IDsaKeyInfo {
	DsaParameterSet GetDomainParams();
  }
  /// <summary>
  /// The three DSA domain values, read through IDsaKeyInfo.GetDomainParams.
  /// </summary>
  internal interface DsaParameterSet {
	BigNumber GetPrime();
	BigNumber GetSubprime();
	BigNumber GetGenerator();
  }
  internal interface IKeyEncoder {
	byte[] EncodePublicKey();
  }
  internal interface IEncodedKey {
	BigNumber GetModulus();
  }
  /// <summary>
  /// Same members as IDsaPublicKey, but built on PrivateKeyInfo rather than PublicKeyInfo.
  /// </summary>
  internal interface DsaPublicKeyInfo : IDsaKeyInfo, PrivateKeyInfo, IKeyEncoder {
	BigNumber GetPublicValue();
  }
  /// <summary>
  /// Maps a stored element to the object handed to callers. The Connection list and map enumerators
  /// use it to wrap each ClientConnection as it is read.
  /// </summary>
  internal delegate object ElementConverter(object value);
  /// <summary>
  /// Events for an SSH-style server. bool[] accept, bool[] success and string[] partialSuccess are
  /// slots the handler fills to answer the request.
  /// </summary>
  internal interface IServerEvents {
	void OnConnectionRequest(string address, int port, bool[] accept);
	void OnConnected(string connectionId, int statusCode, string description);
	void OnDisconnected(string connectionId, int statusCode, string description);
	void OnError(string connectionId, int errorCode, string description);
	void OnLog(string connectionId, string message);
	void OnChannelData(string connectionId, string channelId, byte[] data);
	void OnChannelClosed(string connectionId, string channelId);
	void OnChannelRequest(string connectionId, string channelId, string requestType, byte[] payload, bool[] success);
	void OnChannelOpenRequest(string connectionId, string channelId, string service, byte[] parameters, bool[] accept);
	void OnChannelRequested(string connectionId, string channelId, string requestType, byte[] payload);
	void OnChannelEof(string connectionId, string channelId);
	void OnServiceRequest(string connectionId, string service, bool[] accept);
	void OnChannelOpened(string connectionId, string channelId);
	/// <summary>
	/// The handler grants or denies the login through accept[0] and can report partial success
	/// through partialSuccess[0].
	/// </summary>
	void OnUserAuthRequest(string connectionId, string user, string service, string authMethod, string authParam, bool[] accept, string[] partialSuccess);
  }
  /// <summary>
  /// Adds session and stdout/stderr events to the shared SSH authentication callbacks.
  /// </summary>
  internal interface ISessionEvents : ISshAuthEvents {
	void OnConnected(int statusCode, string description);
	void OnConnectionStatus(string connectionEvent, int statusCode, string description);
	void OnDisconnected(int statusCode, string description);
	void OnError(int errorCode, string description);
	void OnStderr(byte[] text);
	void OnStdout(byte[] text);
  }
  /// <summary>
  /// SFTP server events. Each file operation takes an int[] statusCode that the handler sets to
  /// report the result.
  /// </summary>
  internal interface ISftpServerEvents {
	void OnConnectionRequest(string address, int port, bool[] accept);
	void OnConnected(string connectionId, int statusCode, string description);
	void OnDisconnected(string connectionId, int statusCode, string description);
	void OnError(string connectionId, int errorCode, string description);
	void OnLog(string connectionId, string message);
	void OnUserAuthRequest(string connectionId, string user, string service, string authMethod, string authParam, bool[] accept, string[] partialSuccess, string[] homeDirectory);
	/// <summary>
	/// The handler supplies the resolved path through realPath[0] alongside statusCode[0].
	/// </summary>
	void OnResolvePath(string connectionId, string user, string path, int control, string[] realPath, int[] statusCode);
	void OnOpenDirectory(string connectionId, string user, string path, int[] statusCode);
	void OnSetAttributes(string connectionId, string user, string path, int fileType, long size, string owner, string group, int permissions, long accessTime, long creationTime, long modifiedTime, int attributeBits, int flags, string linkTarget, int[] statusCode);
	void OnRemoveFile(string connectionId, string user, string path, int[] statusCode);
	/// <summary>
	/// Every array after flags holds one value that the handler may overwrite; the attributes are
	/// taken back only when statusCode[0] is 0.
	/// </summary>
	void OnGetAttributes(string connectionId, string user, string path, int flags, int[] fileType, long[] size, string[] owner, string[] group, int[] permissions, long[] accessTime, long[] creationTime, long[] modifiedTime, int[] attributeBits, int[] attributeFlags, string[] linkTarget, int[] statusCode);
	void OnRemoveDirectory(string connectionId, string user, string path, int[] statusCode);
	/// <summary>
	/// The handler returns the handle it opens through handle[0]. Later OnFileRead, OnFileWrite and
	/// OnCloseFile calls pass that handle back as a string.
	/// </summary>
	void OnFileOpen(string connectionId, string user, string path, int desiredAccess, int flags, int fileType, long size, string owner, string group, int permissions, long accessTime, long creationTime, long modifiedTime, int attributeBits, int attributeFlags, string linkTarget, string[] handle, int[] statusCode);
	/// <summary>
	/// No data buffer is passed here, only the handle, offset and requested length.
	/// </summary>
	void OnFileRead(string connectionId, string user, string handle, long offset, int length, int[] statusCode);
	void OnFileWrite(string connectionId, string user, string handle, long offset, int[] statusCode);
	void OnRename(string connectionId, string user, string path, string newPath, int flags, int[] statusCode);
	void OnMakeDirectory(string connectionId, string user, string path, int fileType, long size, string owner, string group, int permissions, long accessTime, long creationTime, long modifiedTime, int attributeBits, int flags, string linkTarget, int[] statusCode);
	void OnCloseFile(string connectionId, string user, string handle, int[] statusCode);
  }
  /// <summary>
  /// Transfer events carry an int direction. OnTransfer reports the running byte count and
  /// percentDone.
  /// </summary>
  internal interface IScpEvents : ISshAuthEvents {
	void OnConnected(int statusCode, string description);
	void OnConnectionStatus(string connectionEvent, int statusCode, string description);
	void OnDisconnected(int statusCode, string description);
	void OnError(int errorCode, string description);
	void OnEndTransfer(int direction);
	void OnTransfer(int direction, long bytesTransferred, int percentDone, byte[] text);
	void OnStartTransfer(int direction);
  }
  internal interface ISexecEvents : ISshAuthEvents {
	void OnConnected(int statusCode, string description);
	void OnConnectionStatus(string connectionEvent, int statusCode, string description);
	void OnDisconnected(int statusCode, string description);
	void OnError(int errorCode, string description);
	void OnStderr(byte[] text);
	void OnStdout(byte[] text);
  }
  /// <summary>
  /// Declares the same four authentication callbacks as ISshAuthEvents itself instead of inheriting
  /// them.
  /// </summary>
  internal interface IForwarderSink {
	void OnConnected(string connectionId, int statusCode, string description);
	void OnConnectionRequest(string address, int port, bool[] accept);
	void OnDataIn(string connectionId, byte[] text, bool endOfLine);
	void OnDisconnected(string connectionId, int statusCode, string description);
	void OnError(string connectionId, int errorCode, string description);
	void OnKeyboardInteractive(string name, string instructions, string prompt, string[] response, bool echoResponse);
	void OnSshStatus(string message);
	void OnServerAuthentication(byte[] hostKey, string fingerprint, string keyAlgorithm, bool[] accept);
	void OnCustomAuth(string[] packet);
  }
  internal interface ISshTunnelEvents : ISshAuthEvents {
	void OnConnected(int statusCode, string description);
	void OnConnectionStatus(string connectionEvent, int statusCode, string description);
	void OnDisconnected(int statusCode, string description);
	void OnError(int errorCode, string description);
	void OnChannelOpened(string channelId);
	void OnChannelData(string channelId, byte[] data);
	void OnChannelClosed(string channelId);
	/// <summary>
	/// The handler allows or refuses forwarding between the origin and destination endpoints
	/// through accept[0].
	/// </summary>
	void OnTunnelRequest(string channelId, string requestType, string originHost, int originPort, string destinationHost, int destinationPort, bool[] accept);
	void OnChannelRequested(string channelId, string requestType, byte[] payload);
	void OnChannelEof(string channelId);
  }
  internal interface ISftpEvents : ISshAuthEvents {
	void OnConnected(int statusCode, string description);
	void OnConnectionStatus(string connectionEvent, int statusCode, string description);
	void OnDirList(string dirEntry, string fileName, bool isDir, long fileSize, string fileTime);
	void OnDisconnected(int statusCode, string description);
	void OnEndTransfer(int direction, string localFile, string remoteFile);
	void OnError(int errorCode, string description, string localFile, string remoteFile);
	void OnStartTransfer(int direction, string localFile, string remoteFile);
	/// <summary>
	/// The handler can stop the transfer by setting cancel[0].
	/// </summary>
	void OnTransfer(int direction, string localFile, string remoteFile, long bytesTransferred, int percentDone, byte[] text, bool[] cancel);
  }
  /// <summary>
  /// Declares three of the four ISshAuthEvents callbacks but not OnCustomAuth, and does not inherit
  /// that interface.
  /// </summary>
  internal interface IClientEventSink {
	void OnConnected(int statusCode, string description);
	void OnDisconnected(int statusCode, string description);
	void OnConnectionStatus(string connectionEvent, int statusCode, string description);
	void OnError(int errorCode, string description);
	void OnLog(string logType, string message);
	void OnKeyboardInteractive(string name, string instructions, string prompt, string[] response, bool echoResponse);
	void OnSshStatus(string message);
	void OnServerAuthentication(byte[] hostKey, string fingerprint, string keyAlgorithm, bool[] accept);
  }
  /// <summary>
  /// Implemented by Connection, which forwards both calls to the wrapped object when that object
  /// implements this interface too.
  /// </summary>
  internal interface IDescriptiveProps {
	string[] GetDescriptiveProps();
	bool GetShouldSerialize();
  }
  internal interface ISshEvents : ISshAuthEvents {
	void OnConnected(int statusCode, string description);
	void OnConnectionStatus(string connectionEvent, int statusCode, string description);
	void OnDisconnected(int statusCode, string description);
	void OnError(int errorCode, string description);
	void OnChannelOpened(string channelId);
	void OnChannelData(string channelId, byte[] data);
	void OnChannelClosed(string channelId);
	void OnChannelRequest(string channelId, string requestType, byte[] payload, bool[] success);
	void OnChannelRequested(string channelId, string requestType, byte[] payload);
	void OnChannelEof(string channelId);
  }
  /// <summary>
  /// The handler answers a keyboard-interactive prompt through response[0] and accepts or rejects
  /// the server's host key through accept[0].
  /// </summary>
  internal interface ISshAuthEvents {
	void OnKeyboardInteractive(string name, string instructions, string prompt, string[] response, bool echoResponse);
	void OnSshStatus(string message);
	void OnServerAuthentication(byte[] hostKey, string fingerprint, string keyAlgorithm, bool[] accept);
	void OnCustomAuth(string[] packet);
  }
  #endregion
}
