/*
 * Runs the client side of an SSH session on top of SshSessionBase. Connecting runs ResetSession,
 * which ends by authenticating the user, and ReadRemoteAlgorithmList starts either plain or group
 * Diffie-Hellman key exchange. DispatchPacket uses KexState to route key-exchange replies to
 * HandleDhGroupReply and HandleDhReply; once KexState is 4, it handles userauth banners and
 * GSS-API errors itself. Host key checks, login prompts and status text go to an ISshAuthEvents
 * listener, and connection and channel events go to an ISshEvents listener, both taken from the
 * owner object. Named options are queried or set through ApplyConfig, and channel, pty and
 * subsystem requests throw when the server answers with failure.
 */
namespace App.Certificates {
using System;
using System.Collections;
using nsoftware.Sys.Internal.Public;
using nsoftware;
/// <summary>
/// Keeps the server host key from the first key exchange of a connection in serverHostKey, and
/// later exchanges on that connection must present the same key.
/// </summary>
internal class SshClient : SshSessionBase {
  /// <summary>
  /// When set, HandleDhReply accepts the server key only if its public key equals this one, which
  /// overrides acceptAnyHostKey.
  /// </summary>
  private CertificateData expectedHostKey = null;
  private bool acceptAnyHostKey = false;
  /// <summary>
  /// A colon-separated fingerprint; a case-insensitive match accepts the host key even when the
  /// other checks reject it.
  /// </summary>
  private string acceptedFingerprint = CodecBase.EmptyString;
  private string userName = CodecBase.EmptyString;
  private string password = CodecBase.EmptyString;
  /// <summary>
  /// Set on the first key exchange of each connection and cleared by ResetSession; later exchanges
  /// are compared against it.
  /// </summary>
  private CertificateData serverHostKey = null;
  /// <summary>
  /// RequestUserAuth treats 6 as custom login and 5 as GSS-API; other values leave the choice to
  /// the methods the server offers.
  /// </summary>
  private int authMethod = 2;
  /// <summary>
  /// When true, the first userauth request names method "none" to fetch the server's method list.
  /// </summary>
  private bool useNone = true;
  /// <summary>
  /// When true, each method is tried at most once per RequestUserAuth call, even after partial
  /// success.
  /// </summary>
  private bool doNotRepeatAuthMethods = true;
  private string kerberosRealm = null;
  private bool kerberosDelegation = true;
  private int gssapiMechanisms = 0;
  private ISshAuthEvents authEvents = null;
  private ISshEvents sessionEvents = null;
  /// <summary>
  /// The owner becomes the listener for whichever of the two event interfaces it implements;
  /// without a listener, events and status text are dropped.
  /// </summary>
  public SshClient(object owner, object context) : base(owner, null, context) {
    if (owner is ISshEvents) {
      sessionEvents = (ISshEvents)owner;
    }
    if (owner is ISshAuthEvents) {
      authEvents = (ISshAuthEvents)owner;
    }
    SetLocalVersion2("SSH-2.0-IP*Works! SSH Client v9.0");
    // Preferred group size, sent as the middle value of the group exchange request; later changes
    // through ApplyConfig are clamped.
    KexGroupSize = 2048;
  }

  /// <summary>
  /// Replaces only the listeners whose interface the new owner implements, and the other listener
  /// stays as it was.
  /// </summary>
  public override void AttachListeners(object owner) {
    if (owner is ISshEvents) {
      sessionEvents = (ISshEvents)owner;
    }
    if (owner is ISshAuthEvents) {
      authEvents = (ISshAuthEvents)owner;
    }
    base.AttachListeners(owner);
  }

  /// <summary>
  /// Returns the key set by SetExpectedHostKey.
  /// </summary>
  public CertificateData GetHostName() {
    return expectedHostKey;
  }
  /// <summary>
  /// Reports the accept-any-host-key flag, which the AcceptAnyServerCert query also reads.
  /// </summary>
  public bool GetReadTimeout() {
    return (acceptAnyHostKey);
  }
  /// <summary>
  /// Returns the stored user name; the GSS-API branch appends the Kerberos realm to it.
  /// </summary>
  public string GetCompressionAlgorithms() {
    return userName;
  }
  /// <summary>
  /// Returns the stored password; the GSS-API branch uses it to decide whether to set explicit
  /// Kerberos credentials.
  /// </summary>
  public string GetEncryptionAlgorithms() {
    return password;
  }
  /// <summary>
  /// Returns authMethod, which RequestUserAuth compares with 6 and 5.
  /// </summary>
  public int GetKeyExchangeAlgorithms() {
    return (authMethod);
  }
  /// <summary>
  /// Returns the mechanism selector passed to SshAlgorithms.GetGssMechanisms.
  /// </summary>
  public int GetMacAlgorithms() {
    return (gssapiMechanisms);
  }

  public void SetExpectedHostKey(CertificateData value) {
    expectedHostKey = value;
  }
  public void SetHostKeyTrusted(bool value) {
    acceptAnyHostKey = value;
  }
  public void SetUserName(string value) {
    userName = value;
  }
  /// <summary>
  /// Stores the password that password and GSS-API login send.
  /// </summary>
  public void SetCompressionAlgorithms(string value) {
    password = value;
  }
  public void SetAuthMethod(int value) {
    authMethod = value;
  }
  public void SetGssapiMechanism(int value) {
    gssapiMechanisms = value;
  }
  /// <summary>
  /// Each branch either answers a query with the option's current value as text, or stores a new
  /// value and returns an empty string. Booleans come back as "True" or "False", and names not
  /// handled here go to the base class.
  /// </summary>
  protected internal override string ApplyConfig(ChannelOptions option)
  {
    if (option.NameEquals("UseNone")) {
      if(option.IsQuery()) {
        return "" + (useNone);
      } else {
        useNone = option.GetBoolValue();
      }
    } else if(option.NameEquals("AcceptAnyServerCert") || option.NameEquals("SSHAcceptAnyServerHostKey")) {
      // Both option names read and write the same flag.
      if(option.IsQuery()) {
        return CodecBase.EmptyString + (GetReadTimeout());
      } else {
        SetHostKeyTrusted(option.GetBoolValue());
      }
    } else if(option.NameEquals("SSHAcceptServerHostKeyFingerPrint")) {
      if(option.IsQuery()) {
        return (acceptedFingerprint);
      } else {
        acceptedFingerprint = option.GetValue();
      }
    } else if(option.NameEquals("DoNotRepeatAuthMethods")) {
      if(option.IsQuery()) {
        return "" + (doNotRepeatAuthMethods);
      } else {
        doNotRepeatAuthMethods = option.GetBoolValue();
      }
    } else if(option.NameEquals("ClientSSHVersion")) {
      if(option.IsQuery()) {
        return base.GetLocalVersion();
      } else {
        SetLocalVersion2(option.GetValue());
      }
    } else if(option.NameEquals("KerberosRealm")) {
      if(option.IsQuery()) {
        return (kerberosRealm);
      } else {
        kerberosRealm = option.GetValue();
      }
    } else if(option.NameEquals("KerberosDelegation")) {
      if(option.IsQuery()) {
        return "" + (kerberosDelegation);
      } else {
        kerberosDelegation = option.GetBoolValue();
      }
    } else if(option.NameEquals("GSSAPIMechanisms")) {
      if(option.IsQuery()) {
        return "" + (GetMacAlgorithms());
      } else {
        SetGssapiMechanism(option.GetIntValue());
      }
    } else if(option.NameEquals("KerberosCacheCredentials")) {
      // The Kerberos cache options are static, so a change affects every client in the process.
      if(option.IsQuery()) {
        return "" + (KerberosCredentials.GetCacheCredentials());
      } else {
        KerberosCredentials.SetCacheCredentials(option.GetBoolValue());
      }
    } else if(option.NameEquals("KerberosCacheExpiration")) {
      if(option.IsQuery()) {
        return "" + (KerberosCredentials.GetCredentialExpiration());
      } else {
        KerberosCredentials.SetCredentialExpiration(option.GetIntValue());
      }
    } else if(option.NameEquals("KerberosReleaseCachedCredentials")) {
      // Releases cached credentials whether the option is queried or set.
      KerberosCredentials.ReleaseCachedCredentials();
    } else if(option.NameEquals("PreferredDHGroupBits")) {
      if(option.IsQuery()) {
        return "" + (KexGroupSize);
      } else {
        // Stored after SshAlgorithms.ClampGroupSize and later sent as the preferred size in the
        // group exchange request.
        KexGroupSize = SshAlgorithms.ClampGroupSize(option.GetIntValue());
      }
    } else {
      return base.ApplyConfig(option);
    }
    return CodecBase.EmptyString;
  }
  /// <summary>
  /// Host and port go to the base-class setters before connecting. JA runs in the finally block
  /// whether the connect succeeds or throws.
  /// </summary>
  public void ConnectWithCredentials(string host, int port) {
    lock(SyncRoot) {
      try {
        SetBanner(host);
        SetReadTimeout(port);
        ToggleConnection(true);
      } finally {
        JA();
      }
    }
  }
  /// <summary>
  /// Connects by running ResetSession, or disconnects by clearing the channels. Both paths hold
  /// SyncRoot, so they don't interleave with other locked calls.
  /// </summary>
  public void ToggleConnection(bool connect)
  {
    lock(SyncRoot)
    {
      if(connect)
      {
        // Connecting again without closing first throws error 104.
        if(JM())
        {
          string message = "Already connected. If you want to reconnect, close the current connection first.";
          throw new EngineException(104, message);
        }
        try
        {
          ResetSession();
        }
        catch(System.Exception e)
        {
          // On any failure, Jt(false) runs before the rethrow. EngineExceptions keep their
          // details, and other exceptions become error 1036 with the formatted message.
          Jt(false);
          if(e is EngineException)
          {
            throw new EngineException(e);
          }
          string message = "SSH connection failed: " + EngineException.FormatMessage(e);
          throw new EngineException(e, 1036, message);
        }
      }
      else
      {
        // Disconnecting while JM() is false does nothing.
        if(JM())
        {
          Channels.Clear();
          Jt(false);
        }
      }
    }
  }
  /// <summary>
  /// Order matters here. serverHostKey is cleared before the new handshake, so the first key
  /// exchange prompts for the host key again instead of comparing against the previous connection's
  /// key. RequestUserAuth runs after base.ResetSession, so connecting returns only once the user is
  /// authenticated or an exception is thrown.
  /// </summary>
  protected internal override void ResetSession()
  {
    Jh();
    serverHostKey = null;
    // Each connection holds incoming data until the version exchange reads it, as the first one does.
    SetReceiveEnabled(false);
    I(true, true);
    base.ResetSession();
    RequestUserAuth("ssh-connection");
    JA();
  }
  public void GetHostKeyAlgorithms()
  {
    ToggleConnection(false);
  }
  public void GetCertificate()
  {
    PerformKeyExchange();
  }
  /// <summary>
  /// Returns the channel's GetWindowSize value as text; this class uses that value as the channel
  /// id in its logs and events.
  /// </summary>
  public string SetHostKeyAlgorithms(string channelType)
  {
    SshChannel channel = OpenChannelWithArgs(channelType, null);
    return "" + (channel.GetWindowSize());
  }

  public string ExecuteRequest(string remoteHost, int remotePort, string originHost, int originPort)
  {
    SshChannel channel = OpenForwardChannel(remoteHost, remotePort, originHost, originPort);
    return "" + (channel.GetWindowSize());
  }

  public void OpenTerminal(string channelId, string terminalType, int width, int height, bool usePixels, string modes)
  {
    RequestPseudoTerminal(GetChannel(channelId), terminalType, width, height, usePixels, modes);
  }
  public void StartSubsystem(string channelId, string requestType, string argument)
  {
    StartSubsystemChannel(GetChannel(channelId), requestType, argument);
  }
  protected internal override void InitializeState()
  {
    JO(22);
  }
  protected internal override string NegotiateAlgorithm(string[] local, string[] remote)
  {
    return SshSessionBase.FindCommonAlgorithm(local, remote);
  }
  /// <summary>
  /// Writes ClientExchangeValue.
  /// </summary>
  public override void SetSharedSecret(BigNumber value)
  {
    ClientExchangeValue = value;
  }
  /// <summary>
  /// Writes ServerExchangeValue; HandleDhReply stores the server's value through this.
  /// </summary>
  public override void SetExchangeHash(BigNumber value)
  {
    ServerExchangeValue = value;
  }
  /// <summary>
  /// Derives SharedSecret from ServerExchangeValue, LocalExchangeValue and Prime, so
  /// ServerExchangeValue must already hold the server's value.
  /// </summary>
  public override void PrepareExchangeHash()
  {
    SharedSecret = ServerExchangeValue.I(LocalExchangeValue, Prime);
  }
  public override void SetLocalVersion(string value)
  {
    LocalIdentString = value;
  }
  public override void SetRemoteVersion(string value)
  {
    RemoteIdentString = value;
  }
  public override void SetLocalKexPayload(byte[] value)
  {
    LocalKexInit = value;
  }
  public override void SetRemoteKexPayload(byte[] value)
  {
    RemoteKexInit = value;
  }
  /// <summary>
  /// After the algorithm lists are read, group exchange starts by requesting a group through
  /// GetLocalVersion. Plain Diffie-Hellman sends the client value at once in message 30, because no
  /// group has to be negotiated.
  /// </summary>
  protected internal override void ReadRemoteAlgorithmList(ByteBuffer packet)
  {
    base.ReadRemoteAlgorithmList(packet);
    if(SshAlgorithms.IsGroupExchange(NegotiatedKex))
    {
      GetLocalVersion();
    }
    else
    {
      GenerateExchangeValue();
      LogMessage("Sending Diffie-Hellman key exchange initialization request.");
      packet = SshSessionBase.CreatePacket(0x1e);
      packet.WriteLengthPrefixed(GetClientExchangeValue().V());
      SendPacketCore(packet, true);
    }
  }
  /// <summary>
  /// Sends the group exchange request (message 34) with minimum 1024, preferred KexGroupSize and
  /// maximum 8192; with the default size that is 1024/2048/8192. The server's group (message 31) is
  /// handled in HandleDhGroupReply.
  /// </summary>
  protected internal void GetLocalVersion()
  {
    LogMessage("Sending Diffie-Hellman Group key exchange initialization request.");
    ByteBuffer packet = SshSessionBase.CreatePacket(0x22);
    packet.WriteInt32(1024);
    packet.WriteInt32(KexGroupSize);
    packet.WriteInt32(8192);
    SendPacketCore(packet, true);
  }
  /// <summary>
  /// Reads the server's prime and generator as unsigned numbers (sign 1) and picks SHA-256 for the
  /// SHA-256 group-exchange variant, SHA-1 otherwise. It then sends the client value in message 32.
  /// The exchange value comes from bits/8 random bytes, so bits of 2048 gives 256 bytes.
  /// </summary>
  protected internal void HandleDhGroupReply(ByteBuffer packet)
  {
    Prime = new BigNumber(1, packet.ReadPrefixedBytes());
    Generator = new BigNumber(1, packet.ReadPrefixedBytes());
    int bits = Prime.d();
    try
    {
      if(NegotiatedKex.Equals(SshAlgorithms.DhGroupExchangeSha256))
      {
        ExchangeHashAlgorithm = CryptoUtil.CreateHashAlgorithm("SHA256");
      }
      else
      {
        ExchangeHashAlgorithm = CryptoUtil.CreateHashAlgorithm("SHA1");
      }
    }
    catch(System.Security.Cryptography.CryptographicException e)
    {
      // A hash algorithm that can't be created becomes error 1034.
      string message = "Cannot set diffie-hellman group: " + EngineException.FormatMessage(e);
      throw new EngineException(1034, message);
    }
    SetExchangeValue(new BigNumber(CryptoUtil.GenerateRandomBytes(bits / 8)));
    LogMessage("Sending Diffie-Hellman group exchange init message. Server selected safe prime with order of " + bits + " bits.");
    packet = SshSessionBase.CreatePacket(0x20);
    packet.WriteLengthPrefixed(ClientExchangeValue.V());
    SendPacketCore(packet, true);
  }
  /// <summary>
  /// Handles the server's key exchange reply for both variants. It checks the host key, stores the
  /// server's value, verifies the signature over the exchange hash, then derives the keys.
  /// </summary>
  protected internal void HandleDhReply(ByteBuffer packet)
  {
    LogMessage("Verifying server's Diffie-Hellman key exchange response.");
    byte[] hostKeyBlob = packet.ReadPrefixedBytes();
    SetHostKeyBlob(hostKeyBlob);
    bool[] accept;
    // On the first exchange of a connection the key must be accepted; later exchanges only compare
    // it with the original.
    if(serverHostKey == null)
    {
      serverHostKey = new CertificateData(10, hostKeyBlob, "", "");
      // accept is an array so that the host key event can change the decision. It starts from
      // acceptAnyHostKey. When both keys parse, an expected key replaces that value with the
      // equality result, so a mismatch rejects even with accept-any set.
      accept = new bool[]{acceptAnyHostKey};
      if(expectedHostKey != null)
      {
        PublicKeyInfo expected = expectedHostKey.GetPublicKeyInfo();
        PublicKeyInfo received = serverHostKey.GetPublicKeyInfo();
        if(expected != null && received != null)
        {
          accept[0] = expected.Equals(received);
        }
      }
      // The encoded bytes are joined two characters at a time with colons, so "a1b2c3" becomes
      // "a1:b2:c3".
      byte[] hex = ByteSegments.Encode(8, ByteSegments.Encode(6, hostKeyBlob));
      string fingerprint = "";
      int index = 0;
      while(index < hex.Length)
      {
        fingerprint = (fingerprint) + ((char)hex[index++]);
        fingerprint = (fingerprint) + ((char)hex[index++]);
        if(index < hex.Length)
        {
          fingerprint = (fingerprint) + ":";
        }
      }
      // A matching configured fingerprint can only turn acceptance on, never off.
      if(acceptedFingerprint != null && acceptedFingerprint.Length > 0)
      {
        accept[0] |= ByteSegments.EqualsIgnoreCase(fingerprint, acceptedFingerprint);
      }
      // Runs after all the automatic checks, so the listener sees their result and may override
      // it.
      OnHostKeyPrompt(hostKeyBlob, fingerprint, NegotiatedHostKey, accept);
      if(!accept[0])
      {
        throw new EngineException(1030, "Server's host key has been rejected by user.");
      }
    }
    else
    {
      LogMessage("Verifying that server's host key matches original.");
      CertificateData current = new CertificateData(10, hostKeyBlob, "", "");
      PublicKeyInfo currentKey = current.GetPublicKeyInfo();
      PublicKeyInfo originalKey = serverHostKey.GetPublicKeyInfo();
      // A key that fails to parse counts as a mismatch, so renegotiation is aborted with error
      // 1030.
      bool matches = false;
      if(currentKey != null && originalKey != null)
      {
        matches = currentKey.Equals(originalKey);
      }
      if(!matches)
      {
        throw new EngineException(1030, "Server's host key was different during key renegotiation.");
      }
      LogMessage("Verified server's host key matched original.");
    }
    // The server's value precedes the signature in the packet, so the reads keep packet order, and
    // it is stored before the hash is computed.
    SetExchangeHash(new BigNumber(1, packet.ReadPrefixedBytes()));
    byte[] signature = packet.ReadPrefixedBytes();
    ComputeExchangeHash();
    // The signature is checked with the first exchange's key; on renegotiation the current key has
    // just been shown equal to it.
    if(!VerifySignature(serverHostKey, NegotiatedHostKey, signature, GetExchangeHash()))
    {
      throw new EngineException(1031, "Cannot verify server host key.");
    }
    LogMessage("Diffie-Hellman key exchange complete. Calculating key sets.");
    DeriveKeys();
    // When SendLocalKeysAfterRemoteKeys is set, the new-keys message is left until later instead
    // of being sent here.
    if(!SendLocalKeysAfterRemoteKeys)
    {
      OnKeyExchangeComplete();
    }
  }
  /// <summary>
  /// Sends new-keys (message 21) before switching outgoing encryption, so that message itself still
  /// goes out under the old keys.
  /// </summary>
  protected internal override void OnKeyExchangeComplete()
  {
    LogMessage("Sending new key packet to server. Setting client keys.");
    SendPacketCore(SshSessionBase.CreatePacket(0x15), true);
    InitializeEncryption(ClientEncryption, IvClientToServer, EncKeyClientToServer, ClientMacAlgorithm, MacKeyClientToServer, ClientCompression);
  }
  /// <summary>
  /// Runs when the server's new-keys message arrives; only from then on are incoming packets
  /// handled with the server-to-client keys.
  /// </summary>
  protected internal override void ActivateInboundKeys()
  {
    LogMessage("Received new key packet from server. Setting server keys.");
    InitializeDecryption(ServerEncryption, IvServerToClient, EncKeyServerToClient, ServerMacAlgorithm, MacKeyServerToClient, ServerCompression);
  }
  /// <summary>
  /// Requests the userauth service, then loops until the server answers success (52). Each round
  /// picks one method from the latest list the server sent. A failure (51) without partial success
  /// ends the loop with error 1032.
  /// </summary>
  protected internal void RequestUserAuth(string service)
  {
    RequestService("ssh-userauth");
    LogMessage("Authenticating user for service \"" + service + "\".");
    ByteBuffer request = SshSessionBase.CreatePacket(0x32);
    request.WriteEncodedString(userName, ByteSegments.Utf8Charset);
    request.WriteEncodedString(service, ByteSegments.AsciiCharset);
    // With useNone off, the first request carries an empty method name and a false flag. Either
    // way the reply is awaited as success or as a failure carrying the method list.
    if(useNone)
    {
      request.WriteEncodedString("none", ByteSegments.AsciiCharset);
    }
    else
    {
      request.WriteString("");
      request.WriteBool(false);
    }
    LogMessage("Requesting user's authentication mechanism list from SSH host.");
    ByteBuffer reply = SendAndWaitForAny(request, new byte[]{0x34, 0x33});
    string methods = "";
    if(SshSessionBase.GetPacketType(reply) != 52)
    {
      methods = reply.ReadPrefixedString();
    }
    // Indices 2, 3, 4 and 5 record attempts at password, public key, keyboard-interactive and
    // GSS-API login.
    bool[] tried = new bool[7];
    tried[0] = true;
    while(SshSessionBase.GetPacketType(reply) != 52)
    {
      // Methods are tried in a fixed priority: custom, public key, GSS-API, password,
      // keyboard-interactive. The first whose conditions hold is used, and if none match, error
      // 1032 lists what the server offers.
      string[] availableMethods = ByteSegments.Split(methods, ",");
      string methodName = "Anonymous";
      request = SshSessionBase.CreatePacket(0x32);
      request.WriteEncodedString(userName, ByteSegments.Utf8Charset);
      request.WriteEncodedString(service, ByteSegments.AsciiCharset);
      // Custom login ignores the offered list.
      if(GetKeyExchangeAlgorithms() == 6)
      {
        LogMessage("Attempting custom authentication.");
        while(true)
        {
          // Each round hands the whole previous reply to the listener as text, and the listener
          // may replace it. The result is sent as-is after an Int32 0 and a byte 0, repeating
          // until success or failure arrives.
          string[] prompts = new string[]{BytesToText(reply.ToArray())};
          OnCustomAuthPrompts(prompts);
          request = new ByteBuffer();
          request.WriteInt32(0);
          request.WriteByte(0);
          request.WriteArray(TextToBytes(prompts[0]));
          reply = SendAndWaitForAny(request, CodecBase.EmptyBytes);
          if(SshSessionBase.GetPacketType(reply) == 52 || SshSessionBase.GetPacketType(reply) == 51)
          {
            break;
          }
        }
      }
      else if(ByteSegments.ContainsString(availableMethods, "publickey") && GetCertificateKeySize() != 0 && new bool[]{tried[3]}[0] == false)
      {
        // Public key runs only when GetCertificateKeySize() is nonzero; 1 selects ssh-rsa, and any
        // other value selects ssh-dss.
        methodName = "Public key";
        LogMessage("Attempting public key authentication.");
        byte[] publicKey = GetPublicKeyBlob();
        string keyType = CodecBase.EmptyString;
        if(GetCertificateKeySize() == 1)
        {
          keyType = SshAlgorithms.SshRsa;
        }
        else
        {
          keyType = SshAlgorithms.SshDss;
        }
        // First asks without a signature whether the key is acceptable; message 60 here means yes,
        // and 51 means no.
        request.WriteEncodedString("publickey", ByteSegments.AsciiCharset);
        request.WriteBool(false);
        request.WriteString(keyType);
        request.WriteLengthPrefixed(publicKey);
        reply = SendAndWaitForAny(request, new byte[]{0x3c, 0x33});
        if(SshSessionBase.GetPacketType(reply) == 60)
        {
          request = SshSessionBase.CreatePacket(0x32);
          request.WriteEncodedString(userName, ByteSegments.Utf8Charset);
          request.WriteEncodedString(service, ByteSegments.AsciiCharset);
          request.WriteEncodedString("publickey", ByteSegments.AsciiCharset);
          request.WriteBool(true);
          request.WriteString(keyType);
          request.WriteLengthPrefixed(publicKey);
          // The signed bytes are the length-prefixed session id followed by the request from
          // offset 5 on, the same layout the GSS-API MIC below builds by hand with byte 50.
          ByteBuffer signedData = new ByteBuffer();
          signedData.WriteLengthPrefixed(GetSessionId());
          signedData.WriteArray(request.SliceFrom(5));
          SignData(request, signedData.ToArray());
          reply = SendAndWaitForAny(request, new byte[]{0x34, 0x33});
        }
        if(doNotRepeatAuthMethods)
        {
          tried[3] = true;
        }
      }
      else if(CodecBase.UsePlatformSecurity && ByteSegments.ContainsString(availableMethods, "gssapi-with-mic") && GetKeyExchangeAlgorithms() == 5 && new bool[]{tried[5]}[0] == false)
      {
        // Runs only with platform security enabled, the method offered and authMethod 5.
        methodName = "GSS-API with MIC";
        LogMessage("Attempting GSS-API with MIC authentication.");
        request.WriteEncodedString("gssapi-with-mic", ByteSegments.AsciiCharset);
        KerberosCredentials credentials = new KerberosCredentials();
        try
        {
          // Each configured mechanism OID is sent BER-encoded; the server answers with message 60
          // naming the one it picked, or with 51.
          string[] mechanisms = SshAlgorithms.GetGssMechanisms(GetMacAlgorithms());
          request.WriteInt32(mechanisms.Length);
          for(int index = 0; index < mechanisms.Length; index++)
          {
            BerStream encoder = new BerStream();
            encoder.WriteObjectIdentifier(mechanisms[index]);
            request.WriteLengthPrefixed(encoder.GetEncodedBytes());
          }
          reply = SendAndWaitForAny(request, new byte[]{0x3c, 0x33});
          if(SshSessionBase.GetPacketType(reply) == 60)
          {
            credentials.SetProtocol(SshAlgorithms.GetGssMechanismName(reply.ReadPrefixedBytes()));
            bool isKerberos = credentials.IsKerberos();
            string realm = kerberosRealm;
            bool hasPassword = GetEncryptionAlgorithms() != null && GetEncryptionAlgorithms().Length > 0;
            // The default realm is looked up only for Kerberos with no configured realm, and only
            // when Jy() is empty or a password was given.
            if((isKerberos && (realm == null || realm.Length == 0)) && (Jy() == null || Jy().Length == 0 || hasPassword))
            {
              LogMessage("Looking up default Kerberos Realm.");
              realm = credentials.GetDefaultRealm((string)null);
            }
            if(realm != null && realm.Length > 0)
            {
              LogMessage("Using Kerberos Realm '" + realm + "'.");
            }
            if(hasPassword)
            {
              // Explicit credentials are set only when there is a password. For Kerberos, "@" and
              // the realm are appended to the user name, so user with realm R gives user@R.
              credentials.SetCredentials(GetCompressionAlgorithms() + ((isKerberos) ? ("@" + realm) : ""), null, GetEncryptionAlgorithms());
            }
            string servicePrincipal = Jy();
            if(isKerberos && (servicePrincipal == null || servicePrincipal.Length == 0))
            {
              // Without a configured principal, Kerberos uses host/<host>@<realm>.
              servicePrincipal = "host/" + base.GetHostName() + "@" + realm;
            }
            if(isKerberos)
            {
              LogMessage("Acquiring client Kerberos credentials with service principal '" + servicePrincipal + "'.");
            }
            credentials.AcquireCredentials(servicePrincipal, false);
            byte[] serverToken = null;
            byte[] clientToken = null;
            bool continueNeeded = true;
            // The first Authenticate call gets a null server token. Each token it asks to send
            // goes out as message 61, and the server's 61 reply feeds the next call; any other
            // reply stops the loop.
            while(continueNeeded)
            {
              LogMessage("Calling InitializeSecurityContext." + ((serverToken != null) ? (" Server Token has " + serverToken.Length + " bytes.") : ""));
              continueNeeded = credentials.Authenticate(servicePrincipal, kerberosDelegation, false, serverToken, out clientToken);
              if(continueNeeded)
              {
                request = SshSessionBase.CreatePacket(0x3d);
                request.WriteLengthPrefixed(clientToken);
                reply = SendAndWaitForAny(request, new byte[]{0x3d, 0x33});
                if(SshSessionBase.GetPacketType(reply) != 61)
                {
                  LogMessage("GSSAPI-WITH-MIC authentication failed - invalid server response");
                  break;
                }
                serverToken = reply.ReadPrefixedBytes();
              }
            }
            // A final token produced when no more rounds are needed is still sent, without waiting
            // for a reply.
            if(clientToken != null && clientToken.Length > 0)
            {
              request = SshSessionBase.CreatePacket(0x3d);
              request.WriteLengthPrefixed(clientToken);
              SendPacket(request);
            }
            LogMessage("Authenticating with username '" + credentials.GetUserName() + "'.");
            // The MIC covers the session id, byte 50, user, service and method name; it is signed
            // with the established context and sent as message 66.
            ByteBuffer micData = new ByteBuffer();
            micData.WriteLengthPrefixed(GetSessionId());
            micData.AppendByte(50);
            micData.WriteEncodedString(userName, ByteSegments.Utf8Charset);
            micData.WriteEncodedString(service, ByteSegments.AsciiCharset);
            micData.WriteString("gssapi-with-mic");
            LogMessage("Signing GSSAPI MIC packet.");
            byte[] mic = credentials.SignData(micData.ToArray());
            request = SshSessionBase.CreatePacket(0x42);
            request.WriteLengthPrefixed(mic);
            reply = SendAndWaitForAny(request, new byte[]{0x34, 0x33, 0x40});
          }
        }
        finally
        {
          // Credentials are released on every path, including failures.
          credentials.ReleaseResources();
        }
        if(doNotRepeatAuthMethods)
        {
          tried[5] = true;
        }
      }
      else if(ByteSegments.ContainsString(availableMethods, "password") && password != null && password.Length > 0 && new bool[]{tried[2]}[0] == false)
      {
        // Password login is tried only when a non-empty password is stored.
        methodName = "Password";
        LogMessage("Attempting password authentication.");
        request.WriteEncodedString("password", ByteSegments.AsciiCharset);
        request.WriteBool(false);
        request.WriteEncodedString(this.password, ByteSegments.Utf8Charset);
        reply = SendAndWaitForAny(request, new byte[]{0x34, 0x33, 0x3c});
        // Message 60 here is a password change request. The new password comes from the
        // keyboard-interactive listener, and null counts as empty.
        if(SshSessionBase.GetPacketType(reply) == 60)
        {
          LogMessage("SSHHost has requested that the user change their password.");
          string[] newPassword = new string[]{""};
          OnInteractivePrompt("", "Please enter a new password.", "New password: ", newPassword, true);
          if(newPassword[0] == null)
          {
            newPassword[0] = "";
          }
          LogMessage("Requesting new user password.");
          request = SshSessionBase.CreatePacket(0x32);
          request.WriteEncodedString(userName, ByteSegments.Utf8Charset);
          request.WriteEncodedString(service, ByteSegments.AsciiCharset);
          request.WriteEncodedString("password", ByteSegments.AsciiCharset);
          request.WriteBool(true);
          request.WriteEncodedString(this.password, ByteSegments.Utf8Charset);
          request.WriteEncodedString(newPassword[0], ByteSegments.Utf8Charset);
          reply = SendAndWaitForAny(request, new byte[]{0x34, 0x33});
          // The stored password is replaced unless the server answers the change with failure.
          if(SshSessionBase.GetPacketType(reply) != 51)
          {
            this.password = newPassword[0];
          }
        }
        if(doNotRepeatAuthMethods)
        {
          tried[2] = true;
        }
      }
      else if(ByteSegments.ContainsString(availableMethods, "keyboard-interactive") && new bool[]{tried[4]}[0] == false)
      {
        methodName = "Keyboard-Interactive";
        LogMessage("Attempting keyboard-interactive authentication.");
        // Sends empty language and submethod strings.
        request.WriteEncodedString("keyboard-interactive", ByteSegments.AsciiCharset);
        request.WriteString("");
        request.WriteString("");
        reply = SendAndWaitForAny(request, new byte[]{0x34, 0x3c, 0x33});
        // Each info request (60) is answered in message 61 with one response per prompt. The same
        // one-element array is reused, so a listener that leaves it unchanged resends the previous
        // answer. With zero prompts the listener still fires once, and the response carries only
        // the count.
        while(SshSessionBase.GetPacketType(reply) == 60)
        {
          string name = reply.ReadPrefixedString();
          string instruction = reply.ReadPrefixedString();
          // Reads past the language tag.
          reply.ReadPrefixedString();
          int promptCount = reply.ReadInt32();
          string[] responses = new string[]{""};
          request = SshSessionBase.CreatePacket(0x3d);
          request.WriteInt32(promptCount);
          if(promptCount == 0)
          {
            OnInteractivePrompt(name, instruction, "", responses, false);
          }
          else
          {
            for(int index = 0; index < promptCount; index++)
            {
              string prompt = reply.ReadPrefixedString();
              bool echo = reply.ReadBool();
              OnInteractivePrompt(name, instruction, prompt, responses, echo);
              if(responses[0] == null)
              {
                responses[0] = "";
              }
              request.WriteString(responses[0]);
            }
          }
          reply = SendAndWaitForAny(request, new byte[]{0x34, 0x3c, 0x33});
        }
        if(doNotRepeatAuthMethods)
        {
          tried[4] = true;
        }
      }
      else
      {
        string message = "Cannot authenticate with provided credentials. The following authentication methods are available for this user: " + methods + ".";
        throw new EngineException(1032, message);
      }
      // Partial success keeps the loop going with the new method list; plain failure ends it.
      if(SshSessionBase.GetPacketType(reply) == 51)
      {
        methods = reply.ReadPrefixedString();
        bool partialSuccess = reply.ReadBool();
        if(!(partialSuccess))
        {
          string message = methodName + " authentication failed. The following authentication methods are available for this user: " + methods + ".";
          throw new EngineException(1032, message);
        }
      }
      LogMessage(methodName + " authentication succeeded.");
    }
    LogMessage("Successfully authenticated user for service \"" + service + "\".");
  }
  /// <summary>
  /// Converts the modes text with ByteSegments.GetBytes and calls the byte overload.
  /// </summary>
  protected internal void RequestPseudoTerminal(SshChannel channel, string terminalType, int width, int height, bool usePixels, string modes)
  {
    RequestPseudoTerminal(channel, terminalType, width, height, usePixels, ByteSegments.GetBytes(modes));
  }
  /// <summary>
  /// The encoded terminal modes go out as they are (opcode bytes with Int32 values, see
  /// ICommandSettings.TerminalModes).
  /// </summary>
  protected internal void RequestPseudoTerminal(SshChannel channel, string terminalType, int width, int height, bool usePixels, byte[] modes)
  {
    int channelId = channel.GetWindowSize();
    LogMessage("Attempting to open " + terminalType + " terminal for channel [" + channelId + "].");
    ByteBuffer request = SshSessionBase.CreatePacket(0x62);
    request.WriteInt32(channel.GetRemoteChannelId());
    request.WriteString("pty-req");
    request.WriteBool(true);
    request.WriteString(terminalType);
    // The dimensions go in either the character fields or the pixel fields, and the other pair is
    // zero; width 80 and height 24 without pixels sends 80, 24, 0, 0.
    request.WriteInt32(((usePixels) ? (0) : (width)));
    request.WriteInt32(((usePixels) ? (0) : (height)));
    request.WriteInt32(((usePixels) ? (width) : (0)));
    request.WriteInt32(((usePixels) ? (height) : (0)));
    request.WriteLengthPrefixed(modes);
    // Waits for channel success (99) or failure (100), and failure throws error 1033.
    ByteBuffer reply = SendAndWaitForAny(request, new byte[]{0x63, 0x64});
    if(SshSessionBase.GetPacketType(reply) == 100)
    {
      string message = "Could not open " + terminalType + " terminal for channel [" + channelId + "].";
      throw new EngineException(1033, message);
    }
    LogMessage("Successfully opened " + terminalType + " terminal for channel [" + channelId + "].");
  }
  protected internal void StartSubsystemChannel(SshChannel channel, string requestType, string argument)
  {
    string serviceName = "";
    // Only for "subsystem" is the argument put in front of the logged name, so sftp gives "sftp
    // subsystem"; other types log just the type.
    if(ByteSegments.EqualsIgnoreCase(requestType, "subsystem") && argument != null && argument.Length > 0)
    {
      serviceName = (serviceName) + (argument) + " ";
    }
    serviceName = (serviceName) + (requestType);
    int channelId = channel.GetWindowSize();
    LogMessage("Attempting to start service \"" + serviceName + "\" on channel [" + channelId + "].");
    ByteBuffer request = SshSessionBase.CreatePacket(0x62);
    request.WriteInt32(channel.GetRemoteChannelId());
    request.WriteString(requestType);
    request.WriteBool(true);
    // The argument is written only when non-empty, so a request such as "shell" carries none.
    if(argument != null && argument.Length > 0)
    {
      request.WriteString(argument);
    }
    ByteBuffer reply = SendAndWaitForAny(request, new byte[]{0x63, 0x64});
    if(SshSessionBase.GetPacketType(reply) == 100)
    {
      string message = "Channel request failed: could not start \"" + serviceName + "\".";
      throw new EngineException(1033, message);
    }
    LogMessage("Successfully started service \"" + serviceName + "\" on channel [" + channelId + "].");
  }
  /// <summary>
  /// Until KexState reaches 4, packets go to HandleKexPacket. After that, banners (53) are logged
  /// and message 64 is reported as error 1032 in the form "(a.b) text", while everything else goes
  /// to the base class.
  /// </summary>
  protected internal override bool DispatchPacket(ByteBuffer packet)
  {
    if(KexState == 4)
    {
      switch(SshSessionBase.GetPacketType(packet))
      {
        case 0x35:
          LogMessage("Userauth banner: " + packet.ReadEncodedString(ByteSegments.Utf8Charset));
          break;
        case 0x40:
          string message = "(" + packet.ReadInt32() + "." + packet.ReadInt32() + ") " + packet.ReadEncodedString(ByteSegments.Utf8Charset);
          OnErrorOccurred(1032, message);
          break;
        default:
          return base.DispatchPacket(packet);
      }
      return true;
    }
    return HandleKexPacket(packet);
  }
  /// <summary>
  /// Enforces message order. In group exchange, the group (31) must arrive in state 1 and the reply
  /// (33) in state 2; in plain exchange, message 31 is the reply and must arrive in state 1.
  /// Out-of-order messages throw error 13003, and both paths end in state 3.
  /// </summary>
  private bool HandleKexPacket(ByteBuffer packet)
  {
    if(SshAlgorithms.IsGroupExchange(NegotiatedKex))
    {
      switch(SshSessionBase.GetPacketType(packet))
      {
        case 0x1f:
          if(KexState != 1)
          {
            string message = "Received unexpected message SSH_MSG_KEX_DH_GEX_GROUP from server.";
            throw new EngineException(13003, message);
          }
          HandleDhGroupReply(packet);
          KexState = 2;
          break;
        case 0x21:
          if(KexState != 2)
          {
            string message = "Received unexpected message SSH_MSG_KEX_DH_GEX_REPLY from server.";
            throw new EngineException(13003, message);
          }
          HandleDhReply(packet);
          KexState = 3;
          break;
        default:
          return base.DispatchPacket(packet);
      }
    }
    else
    {
      switch(SshSessionBase.GetPacketType(packet))
      {
        case 0x1f:
          if(KexState != 1)
          {
            string message = "Received unexpected message SSH_MSG_KEXDH_REPLY from server.";
            throw new EngineException(13003, message);
          }
          HandleDhReply(packet);
          KexState = 3;
          break;
        default:
          return base.DispatchPacket(packet);
      }
    }
    return true;
  }
  public override void OnStatusMessage(int code, string message)
  {
    if(sessionEvents != null)
    {
      sessionEvents.OnConnected(code, message);
    }
  }
  public override void OnServiceEvent(string name, int code, string description, string details)
  {
    if(sessionEvents != null)
    {
      sessionEvents.OnConnectionStatus(name, code, description);
    }
  }
  /// <summary>
  /// Listeners are told first, then every channel entry is removed from the channel table.
  /// </summary>
  public override void OnDisconnect(int code, string description)
  {
    if(sessionEvents != null)
    {
      sessionEvents.OnDisconnected(code, description);
    }
    Hashtable channels = GetChannels();
    IEnumerator keys = ThreadWaiter.GetKeyEnumerator(channels);
    while(keys.MoveNext())
    {
      string key = (string)keys.Current;
      channels.Remove(key);
    }
  }
  public override void OnErrorOccurred(int code, string description)
  {
    if(sessionEvents != null)
    {
      sessionEvents.OnError(code, description);
    }
  }
  protected internal override void OnChannelOpened(SshChannel channel)
  {
    if(sessionEvents != null)
    {
      sessionEvents.OnChannelOpened("" + (channel.GetWindowSize()));
    }
  }
  protected internal override void OnChannelClosed(SshChannel channel)
  {
    if(sessionEvents != null)
    {
      sessionEvents.OnChannelClosed("" + (channel.GetWindowSize()));
    }
  }
  protected internal override void OnChannelEof(SshChannel channel)
  {
    if(sessionEvents != null)
    {
      sessionEvents.OnChannelEof("" + (channel.GetWindowSize()));
    }
  }
  /// <summary>
  /// The channel data is read as one length-prefixed byte block before delivery.
  /// </summary>
  protected internal override void OnChannelData(SshChannel channel, ByteBuffer data)
  {
    if(sessionEvents != null)
    {
      sessionEvents.OnChannelData(channel.GetChannelName(), data.ReadPrefixedBytes());
    }
  }
  /// <summary>
  /// success is passed through so the listener can set the reply.
  /// </summary>
  protected internal override void OnChannelRequest(SshChannel channel, string requestType, ByteBuffer data, bool[] success)
  {
    if(sessionEvents != null)
    {
      sessionEvents.OnChannelRequest(channel.GetChannelName(), requestType, data.ToArray(), success);
    }
  }
  protected internal override void OnUnhandledChannelRequest(SshChannel channel, string requestType, ByteBuffer data)
  {
    if(sessionEvents != null)
    {
      sessionEvents.OnChannelRequested(channel.GetChannelName(), requestType, data.ToArray());
    }
  }
  protected internal virtual void OnCustomAuthPrompts(string[] prompts)
  {
    if(authEvents != null)
    {
      authEvents.OnCustomAuth(prompts);
    }
  }
  /// <summary>
  /// accept is the same array HandleDhReply checks, so whatever the listener leaves in accept[0]
  /// decides.
  /// </summary>
  protected internal virtual void OnHostKeyPrompt(byte[] hostKey, string fingerprint, string keyAlgorithm, bool[] accept)
  {
    if(authEvents != null)
    {
      authEvents.OnServerAuthentication(hostKey, fingerprint, keyAlgorithm, accept);
    }
  }
  /// <summary>
  /// All status text from this class reaches only an ISshAuthEvents listener, and without one it is
  /// dropped.
  /// </summary>
  protected internal override void LogMessage(string message)
  {
    if(authEvents != null)
    {
      authEvents.OnSshStatus(message);
    }
  }
  protected internal virtual void OnInteractivePrompt(string name, string instruction, string prompt, string[] response, bool echo)
  {
    if(authEvents != null)
    {
      authEvents.OnKeyboardInteractive(name, instruction, prompt, response, echo);
    }
  }
}

}
