/*
 * Runs the server side of one SSH client connection: it does the Diffie-Hellman key exchange,
 * either plain or group exchange, then authenticates the user, then routes service, channel-open,
 * global and channel messages. Every decision about users, services, channels and forwarding is
 * passed to the owning SshTransport through callbacks keyed by connectionId, and the handler
 * answers through one-element arrays it fills in. ResetSession runs these steps in order: server
 * mode, base session setup, the authentication loop under SyncRoot, then the message loop.
 * DispatchPacket routes packets by KexState, which HandleKeyExchangePacket moves from 1 to 3.
 * Outgoing channel data is cut to fit the client's packet limit and window, and any excess waits
 * on the channel until OnWindowAdjust sends it.
 */
using System;
using System.Threading;
using System.Net.Sockets;
namespace App.Certificates {
  internal class SshConnection : SshSessionBase, ICloneable {
    /// <summary>
    /// Set only when the owner is an SshTransport. If it is null, every member that forwards to the
    /// server throws, including LogMessage, the notifications and authentication.
    /// </summary>
    private SshTransport server = null;
    protected internal string connectionId = null;
    /// <summary>
    /// Number of failed authentication rounds before the client is disconnected. A value of 0 or
    /// less disables the limit, because the check in AuthenticateClient requires maxAuthAttempts
    /// &gt; 0.
    /// </summary>
    private int maxAuthAttempts = 3;
    /// <summary>
    /// Passed to SshAlgorithms.NegotiateGssMechanism through GetCompressionAlgorithms. It is set
    /// through SetTimeout.
    /// </summary>
    private int gssMechanismFlags = 0;
    /// <summary>
    /// Used as the Kerberos target in AuthenticateGssapi through GetEncryptionAlgorithms, and set
    /// through SetBanner. NTLM uses an empty target instead.
    /// </summary>
    private string gssTarget = CodecBase.EmptyString;
    /// <summary>
    /// The id becomes connectionId. Every server callback uses it as the connection key, and it is
    /// also the prefix of channel names.
    /// </summary>
    internal SshConnection(object owner, Socket socket, string id) : base(owner, socket, id) {
      if (owner is SshTransport) {
        server = (SshTransport)owner;
      }
      connectionId = id;
    }
    public string GetHostName() {
      return connectionId;
    }
    public string GetReadTimeout() {
      return GetLocalHost();
    }
    public int GetCompressionAlgorithms() {
      return gssMechanismFlags;
    }
    public void SetTimeout(int value) {
      gssMechanismFlags = value;
    }
    public string GetEncryptionAlgorithms() {
      return gssTarget;
    }
    public void SetBanner(string value) {
      gssTarget = value;
    }
    /// <summary>
    /// Zero and negative values are rejected before the base method runs. For example, 0 throws
    /// EngineException 202 and leaves the previous timeout unchanged.
    /// </summary>
    public override void SetReadTimeout2(int timeout) {
      if (!(timeout > 0)) {
        throw new EngineException(202, "Timeout must be a positive value.");
      }
      base.SetReadTimeout2(timeout);
    }
    // Performs the SSH handshake.
    protected internal override void ResetSession() {
      string message;
      try {
        // Server mode has to be set before the base setup runs, so that the exchange below takes
        // the server's role.
        SetServerMode(true);
        base.ResetSession();
        // Authentication holds SyncRoot, the same lock that SendChannelDataChunks takes for each
        // packet, so no channel data can be sent until the client is authenticated.
        lock (SyncRoot) {
          AuthenticateClient();
        }
        StartMessageLoop();
      } catch (Exception ex) {
        message = "SSH handshake failed: " + EngineException.FormatMessage(ex);
        LogMessage(message);
        try {
          // An EngineException thrown by Close is ignored, so the log entry above is the only
          // report of the failure.
          Close(false, false);
        } catch (EngineException) {
        }
      }
    }
    /// <summary>
    /// Despite the name, the value is stored as ServerExchangeValue, the value sent to the client
    /// in the reply.
    /// </summary>
    public override void SetSharedSecret(BigNumber value) {
      ServerExchangeValue = value;
    }
    /// <summary>
    /// Stores the client's value. HandleDhKeyExchange calls this with the value read from the
    /// client's init packet.
    /// </summary>
    public override void SetExchangeHash(BigNumber value) {
      ClientExchangeValue = value;
    }
    /// <summary>
    /// The shared secret is the client value raised to the local exponent, mod Prime. Prime and
    /// LocalExchangeValue must already be set.
    /// </summary>
    public override void PrepareExchangeHash() {
      SharedSecret = ClientExchangeValue.ModPow(LocalExchangeValue, Prime);
    }
    /// <summary>
    /// Local and remote are crossed here and in the three setters below: each value goes into the
    /// field with the opposite name.
    /// </summary>
    public override void SetLocalVersion(string value) {
      RemoteIdentString = value;
    }
    public override void SetRemoteVersion(string value) {
      LocalIdentString = value;
    }
    public override void SetLocalKexPayload(byte[] value) {
      RemoteKexInit = value;
    }
    public override void SetRemoteKexPayload(byte[] value) {
      LocalKexInit = value;
    }
    public string GetKeyExchangeAlgorithms() {
      return server.HostName();
    }
    public NativeObjectList GetMacAlgorithms() {
      return server.ObjectList();
    }
    /// <summary>
    /// The arguments are passed to FindCommonAlgorithm in reverse order, so the second list comes
    /// first in the search.
    /// </summary>
    protected internal override string NegotiateAlgorithm(string[] first, string[] second) {
      return SshSessionBase.FindCommonAlgorithm(second, first);
    }
    protected internal override void ReadRemoteAlgorithmList(ByteBuffer packet) {
      base.ReadRemoteAlgorithmList(packet);
      // For plain Diffie-Hellman the exponent can be made now. For group exchange it waits until
      // SendPacketCore has chosen the prime, because its length depends on the prime's bit length.
      if (!SshAlgorithms.IsGroupExchange(NegotiatedKex)) {
        GenerateExchangeValue();
      }
    }
    // Respond to the client's Diffie-Hellman group exchange request using one of the safe primes.
    protected internal void SendPacketCore(ByteBuffer packet, bool oldRequest) {
      // Within this class the bare name SendPacketCore(ByteBuffer, bool) means this group-request
      // handler. Actual sending therefore has to call base.SendPacketCore explicitly.
      OmitGroupSizes = oldRequest;
      // The old request carries only the preferred size, so the minimum and maximum default to
      // 1024 and 8192. The minimum and maximum are logged here but do not affect which prime is
      // chosen.
      MinKexGroupSize = oldRequest ? 1024 : packet.ReadInt32();
      KexGroupSize = packet.ReadInt32();
      MaxKexGroupSize = oldRequest ? 8192 : packet.ReadInt32();
      LogMessage(string.Concat("Received Diffie-Hellman group exchange request (", MinKexGroupSize, "<", KexGroupSize, "<", MaxKexGroupSize, ")."));
      // Use the first supported prime size that is at least the requested size.
      int index = -1;
      // Picks the first entry in GroupPrimeSizes that is at least KexGroupSize. Assuming the sizes
      // are in ascending order, this is the smallest prime that meets the request.
      for (int i = 0; i < SshAlgorithms.GroupPrimeSizes.Length; i++) if (SshAlgorithms.GroupPrimeSizes[i] >= KexGroupSize)
        {
          index = i;
          break;
        }
      // Reached only when every size is below the request. A request of 1024 or more then gets the
      // last entry, and a smaller request gets the first entry.
      if (index < 0) {
        if (KexGroupSize < 1024) {
          index = 0;
        } else {
          index = SshAlgorithms.GroupPrimeSizes.Length - 1;
        }
      }
      Prime = new BigNumber(SshAlgorithms.GroupPrimes[index], 16);
      // The generator is always 2, whichever prime is chosen.
      Generator = new BigNumber("2", 10);
      int bits = Prime.GetBitLength();
      // Picks the exchange hash and creates an exponent from the prime's bit length. For example,
      // a 2048-bit prime gives 256 random bytes.
      SetReadTimeout(Prime.GetBitLength());
      LogMessage(string.Concat("Sending Diffie-Hellman group exchange init message. Server selected safe prime with order of ", bits, " bits."));
      // Message 31 here is the group message that carries p and g, each written length-prefixed in
      // that order.
      packet = SshSessionBase.CreatePacket(31);
      packet.WriteLengthPrefixed(Prime.ToByteArray());
      packet.WriteLengthPrefixed(Generator.ToByteArray());
      base.SendPacketCore(packet, true);
    }
    protected internal void SetReadTimeout(int bits) {
      try {
        // SHA-256 is used only for DhGroupExchangeSha256. Every other negotiated key exchange
        // falls back to SHA-1.
        if (NegotiatedKex.Equals(SshAlgorithms.DhGroupExchangeSha256)) {
          ExchangeHashAlgorithm = CryptoUtil.CreateHashAlgorithm("SHA256");
        } else {
          ExchangeHashAlgorithm = CryptoUtil.CreateHashAlgorithm("SHA1");
        }
        // The exponent is bits / 8 random bytes. Any CryptographicException from hashing or random
        // generation is rethrown as EngineException 1006.
        SetExchangeValue(new BigNumber(CryptoUtil.GenerateRandomBytes(bits / 8)));
      } catch (System.Security.Cryptography.CryptographicException ex) {
        string message = "Cannot set diffie-hellman group: " + EngineException.FormatMessage(ex);
        throw new EngineException(1006, message);
      }
    }
    // Perform a Diffie-Hellman key exchange init or Diffie-Hellman group exchange init.
    protected internal void HandleDhKeyExchange(ByteBuffer packet) {
      // The host key blob is stored before the exchange hash is computed, because the hash covers
      // it. The same blob is then sent in the reply.
      byte[] hostKey = GetPublicKeyBlob();
      byte replyType = 31;
      SetHostKeyBlob(hostKey);
      // Reads the client's exchange value as an unsigned number, since the sign argument is 1.
      // This call stores it as ClientExchangeValue.
      SetExchangeHash(new BigNumber(1, packet.ReadPrefixedBytes()));
      ComputeExchangeHash();
      try {
        // Plain exchange replies with 31, and group exchange replies with 33. The body is the same
        // in both cases: host key, server value and a signature over the exchange hash.
        if (SshAlgorithms.IsGroupExchange(NegotiatedKex)) {
          replyType = 33;
        }
        ByteBuffer reply = SshSessionBase.CreatePacket(replyType);
        reply.WriteLengthPrefixed(hostKey);
        reply.WriteLengthPrefixed(GetServerExchangeValue().ToByteArray());
        SignData(reply, GetExchangeHash());
        LogMessage("Sending Diffie-Hellman key exchange reply.");
        base.SendPacketCore(reply, true);
        LogMessage("Diffie-Hellman key exchange complete.");
        // Keys are derived only after the reply has been sent. Whether new outbound keys start now
        // depends on SendLocalKeysAfterRemoteKeys. Otherwise OnKeyExchangeComplete is left for
        // another path to call.
        DeriveKeys();
        if (!SendLocalKeysAfterRemoteKeys) {
          OnKeyExchangeComplete();
        }
      } catch (Exception ex) {
        string message = "Diffie-Hellman key exchange failed: " + EngineException.FormatMessage(ex);
        throw new EngineException(1000, message);
      }
    }
    protected internal override void ActivateInboundKeys() {
      LogMessage("Received new key packet from client. Setting client keys.");
      // The inbound direction uses the client-to-server IV, key, cipher, MAC and compression.
      InitializeDecryption(ClientEncryption, IvClientToServer, EncKeyClientToServer, ClientMacAlgorithm, MacKeyClientToServer, ClientCompression);
    }
    protected internal override void OnKeyExchangeComplete() {
      LogMessage("Sending new key packet to client. Setting server keys.");
      // New-keys message 21 is sent before the outbound keys change, so it goes out under the old
      // keys. Reversing these two steps would send it already encrypted with the new keys.
      base.SendPacketCore(SshSessionBase.CreatePacket(21), true);
      InitializeEncryption(ServerEncryption, IvServerToClient, EncKeyServerToClient, ServerMacAlgorithm, MacKeyServerToClient, ServerCompression);
    }
    public override SshChannel CreateChannel(string channelType) {
      // Ids are searched from LastChannelId upward and wrap modulo 100, so at most 100 channels (0
      // to 99) can be open at once. For example, if 99 is taken, 0 is tried next. A full loop back
      // to the start throws 1020.
      int id = LastChannelId;
      while (ThreadWaiter.GetValue(Channels, "" + id) != null) {
        id = (id + 1) % 100;
        if (id == LastChannelId) {
          throw new EngineException(1020, "No channels available.");
        }
      }
      LastChannelId = id;
      LogMessage("Attempting to open \"" + channelType + "\" channel [" + id + "].");
      SshChannel channel = new SshChannel(this, channelType, "" + id);
      // A locally created channel takes its window and packet size from the connection's limits.
      // Client-opened channels use fixed values instead.
      channel.SetLocalWindow(id, GetMaxWindowSize(), GetMaxPacketSize());
      ThreadWaiter.SetValue(Channels, "" + id, channel);
      return channel;
    }
    private void HandleChannelOpen(ByteBuffer packet) {
      // Uses the same id search as CreateChannel, so ids opened by either side come from the same
      // 0 to 99 range.
      int id = LastChannelId;
      while (ThreadWaiter.GetValue(Channels, "" + id) != null) {
        id = (id + 1) % 100;
        if (id == LastChannelId) {
          throw new EngineException(1020, "No channels available.");
        }
      }
      LastChannelId = id;
      string key = "" + LastChannelId;
      // The channel name visible to the server callbacks is connectionId plus the local id. For
      // example, connection "c1" and id 5 give "c1.5".
      string channelName = connectionId + "." + key;
      string channelType = packet.ReadPrefixedString();
      int senderChannel = packet.ReadInt32();
      long windowSize = packet.ReadInt32();
      int maxPacketSize = packet.ReadInt32();
      // Everything after the standard fields is passed to the handler unparsed as type-specific
      // data.
      byte[] extraData = packet.Extract(packet.GetPosition(), packet.GetLength() - packet.GetPosition());
      bool[] accept = new bool[1];
      // The handler accepts by setting accept[0] to true. It stays false otherwise, and the open
      // is refused.
      server.OnChannelOpenRequest(connectionId, channelName, channelType, extraData, accept);
      if (!accept[0]) {
        // A refusal sends open-failure 92 with reason 2, a fixed description and an empty language
        // tag. The id stays unused, so the next open can take it.
        packet = SshSessionBase.CreatePacket(92);
        packet.WriteInt32(senderChannel);
        packet.WriteInt32(2);
        packet.WriteString("Connection denied by software.");
        packet.WriteString("");
      } else {
        SshChannel channel = new SshChannel(this, channelType, channelName);
        // Channels the client opens always get a 1 MiB local window (1048576) and a 16384-byte
        // packet limit.
        channel.SetLocalWindow(LastChannelId, 1048576, 16384);
        channel.SetRemoteWindow(senderChannel, windowSize, maxPacketSize);
        ThreadWaiter.SetValue(Channels, key, channel);
        // Confirmation 91 writes four integers from the channel in the order the confirmation lays
        // out its fields.
        packet = SshSessionBase.CreatePacket(91);
        packet.WriteInt32(channel.GetRemoteChannelId());
        packet.WriteInt32(channel.GetWindowSize());
        packet.WriteInt32(channel.GetRemainingWindow());
        packet.WriteInt32(channel.GetMaxPacketSize());
        // The server is told about the channel before the confirmation is sent, so its session
        // exists before the client can send data.
        OnChannelOpened(channel);
      }
      SendPacket(packet);
    }
    private void HandleServiceRequest(ByteBuffer packet) {
      // The handler decides whether the service is offered. A refusal ends the connection instead
      // of returning a failure message.
      string service = packet.ReadPrefixedString();
      bool[] accept = new bool[1];
      server.OnServiceRequest(connectionId, service, accept);
      if (accept[0]) {
        ByteBuffer reply = SshSessionBase.CreatePacket(6);
        reply.WriteString(service);
        SendPacket(reply);
      } else {
        // Reason 7 is the disconnect code for an unavailable service.
        Disconnect(7, "Service \"" + service + "\" is not available.");
      }
    }
    // Wait for a user authentication request from the client and process it.
    // Supports password, public key, and keyboard-interactive authentication.
    private void AuthenticateClient() {
      // Each pass handles one authentication attempt. The loop ends only when an attempt succeeds
      // or the attempt limit throws.
      for (int attempt = 0; ; attempt++) {
        ByteBuffer request = WaitForResponseType(50);
        string user = request.ReadPrefixedString();
        string service = request.ReadPrefixedString();
        string method = request.ReadPrefixedString().ToLower();
        // All allowed methods are in one comma-separated string. The handler receives the array
        // and may replace element 0, which changes both the methods checked below and the list
        // sent in failure replies.
        string[] allowedMethods = {"password,publickey"};
        bool[] accept = {false};
        // A "none" request lets the handler accept without credentials. If the handler refuses,
        // the failure reply lists the real methods and the client's next request is read in the
        // same attempt.
        if (ByteSegments.StringEquals(method, "none")) {
          NotifyAuthenticate(user, service, method, "", accept, allowedMethods);
          if (!accept[0]) {
            SendAuthFailure(allowedMethods, false);
            request = WaitForResponseType(50);
            user = request.ReadPrefixedString();
            service = request.ReadPrefixedString();
            method = request.ReadPrefixedString();
          }
        }
        // If the method is still "none" at this point, accept[0] keeps the handler's answer: true
        // ends in success and false counts as a failed attempt.
        if (!ByteSegments.StringEquals(method, "none")) {
          string[] methods = ByteSegments.Split(allowedMethods[0], ",");
          bool hasSignature = false;
          // Methods that are not in the current allowed list fail without calling the handler.
          // keyboard-interactive and gssapi-with-mic therefore need the handler to have added them
          // to allowedMethods[0].
          if (!ByteSegments.ContainsString(methods, method)) {
            accept[0] = false;
          } else {
            if (ByteSegments.StringEquals(method, "password")) {
              hasSignature = request.ReadBool();
              NotifyAuthenticate(user, service, method, request.ReadPrefixedString(), accept, allowedMethods);
            } else {
              if (ByteSegments.StringEquals(method, "publickey")) {
                hasSignature = request.ReadBool();
                string algorithm = request.ReadPrefixedString();
                byte[] keyBlob = request.ReadPrefixedBytes();
                string encodedKey = ByteSegments.GetString(ByteSegments.EncodePem(keyBlob, "SSH2 PUBLIC KEY", 4));
                NotifyAuthenticate(user, service, method, encodedKey, accept, allowedMethods);
                if (accept[0]) {
                  // Without a signature, the client is only asking whether this key would be
                  // accepted. Reply 60 confirms it, and the client's next request is expected to
                  // carry the signature.
                  if (!hasSignature) {
                    ByteBuffer reply = SshSessionBase.CreatePacket(60);
                    reply.WriteString(algorithm);
                    reply.WriteLengthPrefixed(keyBlob);
                    request = SendAndWaitForType(reply, 50);
                    user = request.ReadPrefixedString();
                    service = request.ReadPrefixedString();
                    method = request.ReadPrefixedString().ToLower();
                    hasSignature = request.ReadBool();
                    algorithm = request.ReadPrefixedString();
                    keyBlob = request.ReadPrefixedBytes();
                    // The acceptance is cleared and asked for again for the signed request, so a
                    // different key or method in that request cannot reuse the earlier answer.
                    accept[0] = false;
                    if (ByteSegments.StringEquals(method, "publickey")) {
                      encodedKey = ByteSegments.GetString(ByteSegments.EncodePem(keyBlob, "SSH2 PUBLIC KEY", 4));
                      NotifyAuthenticate(user, service, method, encodedKey, accept, allowedMethods);
                    }
                  }
                  
                  // Signed data is the length-prefixed session id followed by the request bytes
                  // read so far, which stop just before the signature. The signature decides the
                  // result on its own.
                  if (accept[0] && hasSignature) {
                    CertificateData certificate = new CertificateData(10, keyBlob, "", "*");
                    ByteBuffer signedData = new ByteBuffer();
                    signedData.WriteLengthPrefixed(GetSessionId());
                    signedData.WriteArray(request.Extract(0, request.GetPosition()));
                    byte[] data = signedData.ToArray();
                    byte[] signature = request.ReadPrefixedBytes();
                    accept[0] = VerifySignature(certificate, algorithm, signature, data);
                  } else {
                    accept[0] = false;
                  }
                }
              } else {
                // Sends info request 60: an empty name, the server's HostName as instruction, an
                // empty language tag, and then each prompt with its echo flag.
                if (ByteSegments.StringEquals(method, "keyboard-interactive")) {
                  ByteBuffer infoRequest = SshSessionBase.CreatePacket(60);
                  infoRequest.WriteEncodedString(CodecBase.EmptyString, ByteSegments.Utf8Charset);
                  infoRequest.WriteEncodedString(GetKeyExchangeAlgorithms(), ByteSegments.Utf8Charset);
                  infoRequest.WriteString(CodecBase.EmptyString);
                  NativeObjectList prompts = GetMacAlgorithms();
                  infoRequest.WriteInt32(prompts.GetCount());
                  for (int index = 0; index < prompts.GetCount(); index++) {
                    KeyboardPrompt prompt = (KeyboardPrompt)prompts.GetItem(index);
                    infoRequest.WriteEncodedString(prompt.GetPrompt(), ByteSegments.Utf8Charset);
                    infoRequest.WriteBool(prompt.GetEcho());
                  }
                  request = SendAndWaitForType(infoRequest, 61);
                  int responseCount = request.ReadInt32();
                  for (int index = 0; index < responseCount; index++) {
                    string response = request.ReadEncodedString(ByteSegments.Utf8Charset);
                    // Each answer is checked on its own as "keyboard-interactive-1", "-2" and so
                    // on, and checking stops at the first refusal. If the client sends zero
                    // answers, accept stays false and the attempt fails.
                    NotifyAuthenticate(user, service, "keyboard-interactive-" + (index + 1), response, accept, allowedMethods);
                    if (!accept[0]) {
                      break;
                    }
                  }
                  // After every answer has passed, one last "keyboard-interactive" call with an
                  // empty value makes the final decision.
                  if (accept[0]) {
                    NotifyAuthenticate(user, service, "keyboard-interactive", CodecBase.EmptyString, accept, allowedMethods);
                  }
                } else {
                  // GSSAPI is tried only when CodecBase.UsePlatformSecurity is set. Otherwise
                  // accept stays false and the attempt fails.
                  if (CodecBase.UsePlatformSecurity && ByteSegments.StringEquals(method, "gssapi-with-mic")) {
                    AuthenticateGssapi(user, service, request, accept, allowedMethods);
                  }
                }
              }
            }
          }
        }
        // Success sends 52 and leaves the loop. After that, ResetSession starts the message loop.
        if (accept[0]) {
          SendPacket(SshSessionBase.CreatePacket(52));
          break;
        } else {
          SendAuthFailure(allowedMethods, false);
          // The attempt count starts at 0, so with the default of 3, the failure in the third
          // round (attempt 2) disconnects and throws EngineException 1300.
          if (maxAuthAttempts > 0 && attempt + 1 >= maxAuthAttempts) {
            Disconnect(11, "The maximum number of authentication attempts has been reached.");
            throw new EngineException(1300, "Could not authenticate client.");
          }
        }
      }
    }
    // Perform GSSAPI authentication with the client.
    private void AuthenticateGssapi(string user, string service, ByteBuffer request, bool[] accept, string[] allowedMethods) {
      // The mechanism is chosen from the client's request and the configured flags. It then
      // decides between Kerberos and NTLM for the OID and the target.
      string mechanism = SshAlgorithms.NegotiateGssMechanism(request, GetCompressionAlgorithms());
      KerberosCredentials credentials = new KerberosCredentials();
      credentials.SetProtocol(mechanism);
      LogMessage("Starting GSSAPI authentication for user " + user + " using " + mechanism + ".");
      ByteBuffer response = SshSessionBase.CreatePacket(60);
      // The reply names the chosen mechanism as a DER-encoded object identifier.
      string oid = credentials.IsKerberos() ? SshAlgorithms.GssKerberosOid : SshAlgorithms.GssNtlmOid;
      BerStream ber = new BerStream();
      ber.WriteObjectIdentifier(oid);
      response.WriteLengthPrefixed(ber.GetEncodedBytes());
      string target = credentials.IsKerberos() ? GetEncryptionAlgorithms() : CodecBase.EmptyString;
      bool continueNeeded = true;
      while (continueNeeded) {
        // Each round sends the current response and waits for a client token (61). A non-empty
        // server token becomes the next response. When no more rounds are needed, that token is
        // sent at once because the loop will not send it.
        request = SendAndWaitForType(response, 61);
        byte[] clientToken = request.ReadPrefixedBytes();
        byte[] serverToken = null;
        LogMessage("Calling AcceptSecurityContext. Client token has " + clientToken.Length + " bytes.");
        continueNeeded = credentials.Authenticate(target, false, true, clientToken, out serverToken);
        if (serverToken != null && serverToken.Length > 0) {
          response = SshSessionBase.CreatePacket(61);
          response.WriteLengthPrefixed(serverToken);
          if (!continueNeeded) {
            SendPacket(response);
          }
        }
      }
      // After the context is established, the client must send the MIC message 66. Any other type
      // ends in WaitForResponseType.
      request = WaitForResponseType(66);
      ByteBuffer micData = new ByteBuffer();
      // The MIC covers the session id, byte 50, the user, the service and the method name, in that
      // order.
      micData.WriteLengthPrefixed(GetSessionId());
      micData.AppendByte(50);
      micData.WriteEncodedString(user, ByteSegments.Utf8Charset);
      micData.WriteEncodedString(service, ByteSegments.AsciiCharset);
      micData.WriteString("gssapi-with-mic");
      LogMessage("Processing GSSAPI MIC packet.");
      credentials.VerifySignature(micData.ToArray(), request.ReadPrefixedBytes());
      // From here on the user name reported to the handler is the one from the security context,
      // not the one in the request.
      user = credentials.GetUserName();
      LogMessage("GSSAPI authentication for user " + user + " was successful.");
      System.IntPtr token = credentials.GetTokenHandle();
      try {
        // The token handle is passed as upper-case hexadecimal. For example, handle 0x1A2B gives
        // "1A2B".
        string tokenText = token.ToInt64().ToString("X");
        NotifyAuthenticate(user, service, "gssapi-with-mic", tokenText, accept, allowedMethods);
      } finally {
        // The handle is closed even if the handler throws, so it is never left open.
        credentials.CloseTokenHandle(token);
      }
    }
    private void SendAuthFailure(string[] allowedMethods, bool partialSuccess) {
      // Failure 51 lists the comma-separated methods from allowedMethods[0]. Every caller in this
      // class passes false for partial success.
      ByteBuffer packet = SshSessionBase.CreatePacket(51);
      packet.WriteString(allowedMethods[0]);
      packet.WriteBool(partialSuccess);
      SendPacket(packet);
    }
    // Sends pending data once the channel window has grown.
    protected internal override void OnWindowAdjust(SshChannel channel, int bytes) {
      // The base call runs first, before the queued data is sent again.
      base.OnWindowAdjust(channel, bytes);
      lock (channel) {
        // Taking the pending data clears it, so the resend does not queue behind itself. Any part
        // that still does not fit is queued again. Because the lock is re-entrant,
        // SendChannelDataChunks can take the channel lock again inside this one.
        byte[] pending = channel.TakePendingData();
        SendChannelData(channel, pending);
      }
    }
    /// <summary>
    /// Process a packet and return 'true' if it can handle it, and 'false' otherwise.
    /// </summary>
    protected internal override bool DispatchPacket(ByteBuffer packet) {
      // Any state other than 4 goes to key-exchange handling. States 1 to 3 are advanced in
      // HandleKeyExchangePacket.
      if (KexState != 4) {
        return HandleKeyExchangePacket(packet);
      } else {
        // After key exchange, only service requests (5), channel opens (90) and global requests
        // (80) are handled here. All other types go to the base class.
        switch (SshSessionBase.GetPacketType(packet)) {
          case 5:
            HandleServiceRequest(packet);
            break;
          case 90:
            HandleChannelOpen(packet);
            break;
          case 80:
            HandleGlobalRequest(packet);
            break;
          default:
            return base.DispatchPacket(packet);
        }
        return true;
      }
    }
    private bool HandleKeyExchangePacket(ByteBuffer packet) {
      // Group exchange expects a request (30 old-style or 34) in state 1 and then init 32 in state
      // 2. Plain exchange expects only init 30 in state 1.
      if (SshAlgorithms.IsGroupExchange(NegotiatedKex)) {
        switch (SshSessionBase.GetPacketType(packet)) {
          case 30:
            // The state advances only after its handler returns. A failure therefore leaves the
            // state unchanged, and an out-of-order message throws 13003.
            if (KexState != 1) {
              string message = "Received unexpected message SSH_MSG_KEX_DH_GEX_REQUEST_OLD from client.";
              throw new EngineException(13003, message);
            }
            // This calls the local group-request handler, not the base send method, since the name
            // resolves to this class first.
            SendPacketCore(packet, true);
            KexState = 2;
            break;
          case 34:
            if (KexState != 1) {
              string message = "Received unexpected message SSH_MSG_KEX_DH_GEX_REQUEST from client.";
              throw new EngineException(13003, message);
            }
            SendPacketCore(packet, false);
            KexState = 2;
            break;
          case 32:
            if (KexState != 2) {
              string message = "Received unexpected message SSH_MSG_KEX_DH_GEX_INIT from client.";
              throw new EngineException(13003, message);
            }
            HandleDhKeyExchange(packet);
            KexState = 3;
            break;
          default:
            return base.DispatchPacket(packet);
        }
      } else {
        // In plain exchange, message 30 is the client's Diffie-Hellman init, so the state goes
        // straight from 1 to 3.
        switch (SshSessionBase.GetPacketType(packet)) {
          case 30:
            if (KexState != 1) {
              string message = "Received unexpected message SSH_MSG_KEXDH_INIT from client.";
              throw new EngineException(13003, message);
            }
            LogMessage("Received Diffie-Hellman key exchange initialization request from client.");
            HandleDhKeyExchange(packet);
            KexState = 3;
            break;
          default:
            return base.DispatchPacket(packet);
        }
      }
      return true;
    }
    // Process tcpip-forward and cancel-tcpip-forward global requests.
    protected internal void HandleGlobalRequest(ByteBuffer packet) {
      // The name and the want-reply flag are always read first, because the rest of the packet
      // layout depends on the name.
      string requestName = packet.ReadPrefixedString();
      bool wantReply = packet.ReadBool();
      if (requestName.Equals("tcpip-forward")) {
        string address = packet.ReadPrefixedString();
        // The port is passed in an array so the handler can replace it. The success reply carries
        // port[0] as the handler left it.
        int[] port = {packet.ReadInt32()};
        bool[] accept = {false};
        NotifyTcpipForward(address, port, accept);
        if (accept[0]) {
          // A refused forward falls through to the failure reply 82 further down.
          if (wantReply) {
            ByteBuffer reply = SshSessionBase.CreatePacket(81);
            reply.WriteInt32(port[0]);
            SendPacket(reply);
          }
          return;
        }
      } else {
        if (requestName.Equals("cancel-tcpip-forward")) {
          string cancelAddress = packet.ReadPrefixedString();
          int cancelPort = packet.ReadInt32();
          // Cancelling is always reported as successful, whatever the handler does.
          NotifyCancelForward(cancelAddress, cancelPort);
          if (wantReply) {
            SendPacket(SshSessionBase.CreatePacket(81));
          }
          return;
        }
      }
      // Reached for unknown request names and refused forwards. No reply is sent unless the client
      // asked for one.
      if (wantReply) {
        SendPacket(SshSessionBase.CreatePacket(82));
      }
    }
    // Send data to the client.
    // The size of the chunks sent depends on the max packet size supported by the client.
    protected internal override void SendChannelDataChunks(SshChannel channel, byte[] data, int offset, int length) {
      // sent counts bytes already handed to SendPacket. Anything left when the window runs out is
      // queued, not sent.
      int sent = 0;
      int chunk = 0;
      while (sent < length) {
        // Once any data is pending, later data is queued behind it as well, which keeps the byte
        // order intact until the window grows. The check is made under the channel lock, which
        // a drain in OnWindowAdjust holds until the drained data is sent or queued again.
        lock (channel) {
          if (channel.GetRemoteWindow() == 0L || channel.HasPendingData()) {
            channel.AppendPendingData(data, offset + sent, length - sent);
            return;
          }
        }
        lock (SyncRoot) {
          // Each chunk is limited to the remaining length, channel.Constants() minus 48 bytes, and
          // the remote window. For example, 100000 bytes with Constants() of 32768 and a 50000
          // window sends 32720 and then 17280, and the last 50000 bytes are queued.
          chunk = Math.Min(length - sent, channel.Constants() - 48);
          chunk = (int)Math.Min(chunk, channel.GetRemoteWindow());
          ByteBuffer packet = SshSessionBase.CreatePacket(94);
          packet.WriteInt32(channel.GetRemoteChannelId());
          packet.WriteLengthPrefixedRange(data, offset + sent, chunk);
          SendPacket(packet);
          // The window is reduced only after the packet has been sent, inside SyncRoot, so the
          // next pass reads the reduced window.
          channel.ConsumeRemoteWindow(chunk);
          sent += chunk;
        }
      }
    }
    public override void NotifyDisconnect(int code, string description) {
      // A normal disconnect releases the connection, while NotifyError below drops it. Both are
      // keyed by connectionId.
      server.ReleaseConnection(connectionId, code, description);
    }
    public override void NotifyError(int code, string description) {
      server.DropConnection(connectionId, code, description);
    }
    /// <summary>
    /// Virtual so a subclass can change the authentication decision. The handler reports its answer
    /// through accept[0] and may rewrite allowedMethods[0].
    /// </summary>
    protected internal virtual void NotifyAuthenticate(string user, string service, string method, string value, bool[] accept, string[] allowedMethods) {
      server.OnUserAuthRequest(connectionId, user, service, method, value, accept, allowedMethods);
    }
    protected internal override void OnChannelOpened(SshChannel channel) {
      // Hands each newly opened channel to the server, keyed by connection and channel.
      server.GetSession(connectionId, channel);
    }
    protected internal override void OnChannelClosed(SshChannel channel) {
      server.OnChannelClosed(connectionId, channel);
    }
    protected internal override void OnChannelData(SshChannel channel, ByteBuffer packet) {
      // Only the length-prefixed payload is passed on, together with the channel name.
      server.OnChannelDataIn(connectionId, channel.GetChannelName(), packet.ReadPrefixedBytes());
    }
    protected internal override void OnChannelRequest(SshChannel channel, string requestType, ByteBuffer packet, bool[] success) {
      server.OnChannelRequest(connectionId, channel.GetChannelName(), requestType, packet.ToArray(), success);
    }
    protected internal override void OnUnhandledChannelRequest(SshChannel channel, string requestType, ByteBuffer packet) {
      server.OnChannelRequested(connectionId, channel.GetChannelName(), requestType, packet.ToArray());
    }
    protected internal override void LogMessage(string message) {
      server.OnLog(connectionId, message);
    }
    protected internal override void OnChannelEof(SshChannel channel) {
      server.OnChannelEof(connectionId, channel.GetChannelName());
    }
    public virtual void NotifyTcpipForward(string address, int[] port, bool[] accept) {
      server.OnTcpipForwardRequest(connectionId, address, port, accept);
    }
    public virtual void NotifyCancelForward(string address, int port) {
      server.OnCancelForward(connectionId, address, port);
    }
    // Clone is meaningless for SSHConnection.
    public object Clone() {
      // Always throws EngineException 702, so a connection cannot be copied.
      throw new EngineException(702, "Clone is not supported by SSHConnection.");
    }
  }
}
