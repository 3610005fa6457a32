/*
 * Implements the SSH transport and connection layers on top of ChannelBase. Outgoing packets are
 * padded, MACed, encrypted and optionally compressed; incoming bytes are reassembled, decrypted,
 * verified and inflated. Incoming bytes enter through f, which turns each complete packet into a
 * ByteBuffer and hands it to DispatchPacket; packets it does not handle are queued for
 * WaitForPacket and WaitForResponse. Key exchange runs through SendAlgorithmList,
 * ReadRemoteAlgorithmList, ComputeExchangeHash, DeriveKeys and the Initialize*cryption methods.
 * KexState is shared under SyncRoot, so ordinary sends wait until it reaches 4. Channels are kept
 * in a table keyed by decimal id, and they are opened, flow-controlled and closed here.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace App.Certificates {
    /// <summary>
    /// Concrete sessions implement the abstract members, and this class calls each at a fixed
    /// point. SetLocalVersion and SetRemoteVersion run during the version exchange, and the KEXINIT
    /// payload setters and SetSharedSecret run during algorithm and value exchange.
    /// PrepareExchangeHash runs before hashing, and ActivateInboundKeys and OnKeyExchangeComplete
    /// run on NEWKEYS. NegotiateAlgorithm is called once per algorithm slot, and the channel
    /// callbacks are called from DispatchPacket.
    /// </summary>
    internal abstract class SshSessionBase : ChannelBase {
        public abstract void SetSharedSecret(BigNumber value);
        public abstract void SetExchangeHash(BigNumber value);
        public abstract void SetLocalVersion(string version);
        public abstract void SetRemoteVersion(string version);
        public abstract void SetLocalKexPayload(byte[] payload);
        public abstract void SetRemoteKexPayload(byte[] payload);
        public abstract void PrepareExchangeHash();
        protected internal abstract void OnKeyExchangeComplete();
        protected internal abstract void ActivateInboundKeys();
        protected internal abstract string NegotiateAlgorithm(string[] local, string[] remote);
        protected internal abstract void OnChannelClosed(SshChannel channel);
        protected internal abstract void OnChannelData(SshChannel channel, ByteBuffer packet);
        protected internal abstract void OnChannelOpened(SshChannel channel);
        /// <summary>
        /// accepted is a one-element array that the implementation sets to grant or refuse the
        /// request. DispatchPacket reads accepted[0] to choose the success or failure reply.
        /// </summary>
        protected internal abstract void OnChannelRequest(SshChannel channel, string requestType, ByteBuffer packet, bool[] accepted);
        protected internal abstract void OnUnhandledChannelRequest(SshChannel channel, string requestType, ByteBuffer packet);
        protected internal abstract void LogMessage(string message);

        /// <summary>
        /// Tests the text against VersionPatternText, which allows protocol 1.99 or 2.0, a dash,
        /// then any text. It is used for the locally configured version and for each SSH- line read
        /// from the peer.
        /// </summary>
        public static bool IsValidVersionString(string version) {
            return versionMatcher.IsMatch(version);
        }

        /// <summary>
        /// Holds packets that DispatchPacket did not handle, in arrival order. f appends to it and
        /// WaitForPacket removes from the front.
        /// </summary>
        private NativeObjectList incomingPackets = new NativeObjectList();
        /// <summary>
        /// When true, a malformed SSH- line from the peer aborts ExchangeVersions. When false, the
        /// error is reported and reading continues.
        /// </summary>
        protected internal bool FailOnBadVersion = true;
        protected internal string LocalVersion = null;
        protected internal string NegotiatedKex = "";
        protected internal string NegotiatedHostKey = "";
        /// <summary>
        /// Open channels keyed by the local channel id as a decimal string ("0" to "99"). This is
        /// the id the peer puts in every channel message it sends back.
        /// </summary>
        protected internal Hashtable Channels = new Hashtable();
        protected internal int LastChannelId = 0;
        /// <summary>
        /// Local receive window and maximum packet size given to each new channel. The larger of
        /// the two plus 65536 also caps the packet length f accepts, which is 1048576 + 65536 =
        /// 1114112 by default.
        /// </summary>
        private int maxWindowSize = 1048576;
        private int maxPacketSize = 32768;
        /// <summary>
        /// Tracks key-exchange progress. SendAlgorithmList sets 0, reading the peer's KEXINIT sets
        /// 1, NEWKEYS is accepted only at 3, and 4 means the new keys are active. Ordinary
        /// SendPacket calls block until the value is 4.
        /// </summary>
        protected internal int KexState = 0;
        /// <summary>
        /// When true, OnKeyExchangeComplete runs inside the NEWKEYS handler, right after the peer's
        /// keys are activated.
        /// </summary>
        protected internal bool SendLocalKeysAfterRemoteKeys = false;
        /// <summary>
        /// bytesSinceRekey counts bytes sent and received since the last completed exchange. Once
        /// it reaches rekeyThreshold (2^30 bytes by default), a new KEXINIT goes out. The NEWKEYS
        /// handler resets the count to 0.
        /// </summary>
        private long rekeyThreshold = 1073741824L;
        private long bytesSinceRekey = 0L;
        private bool logPackets = false;
        /// <summary>
        /// Local preference lists advertised in KEXINIT and matched against the peer's lists. The
        /// single encryption, MAC and compression lists serve both directions.
        /// </summary>
        private string[] keyExchangeAlgorithms = SshAlgorithms.KeyExchangeAlgorithms;
        private string[] hostKeyAlgorithms = SshAlgorithms.PublicKeyAlgorithms;
        private string[] encryptionAlgorithms = SshAlgorithms.CipherAlgorithms;
        private string[] macAlgorithms = SshAlgorithms.MacAlgorithms;
        private string[] compressionAlgorithms = SshAlgorithms.CompressionAlgorithms;
        private CertificateData certificate = null;
        /// <summary>
        /// Diffie-Hellman values. Prime and Generator come from GenerateExchangeValue for the fixed
        /// groups, and LocalExchangeValue is the random exponent. The client value, server value
        /// and SharedSecret feed ComputeExchangeHash, and SharedSecret also feeds DeriveKey.
        /// </summary>
        protected internal BigNumber Prime = null;
        protected internal BigNumber Generator = null;
        protected internal BigNumber LocalExchangeValue = null;
        protected internal BigNumber SharedSecret = null;
        protected internal BigNumber ClientExchangeValue = null;
        protected internal BigNumber ServerExchangeValue = null;
        protected internal BigNumber DhExchangeValue = null;
        /// <summary>
        /// Group-exchange sizes that ComputeExchangeHash hashes when the negotiated method is a
        /// group exchange. With OmitGroupSizes set, the minimum and maximum are left out and only
        /// KexGroupSize is hashed.
        /// </summary>
        protected internal int KexGroupSize = 0;
        protected internal int MinKexGroupSize = 1024;
        protected internal int MaxKexGroupSize = 8192;
        protected internal bool OmitGroupSizes = false;
        protected internal HashAlgorithm ExchangeHashAlgorithm = null;
        /// <summary>
        /// ExchangeHash is replaced on every exchange. SessionId keeps the first hash until
        /// ResetSession clears it.
        /// </summary>
        protected internal byte[] ExchangeHash = null;
        protected internal byte[] SessionId = null;
        /// <summary>
        /// The version lines, the two KEXINIT payloads and the host key blob. All of them enter the
        /// exchange hash in the order they are declared here.
        /// </summary>
        protected internal string LocalIdentString = "";
        protected internal string RemoteIdentString = "";
        protected internal byte[] LocalKexInit = null;
        protected internal byte[] RemoteKexInit = null;
        protected internal byte[] HostKeyBlob = null;
        /// <summary>
        /// sendInProgress lets only one SendPacketCore run at a time. waitingForPacket is true
        /// while WaitForResponse looks for a reply. Jk waits for both flags to clear.
        /// </summary>
        private bool sendInProgress = false;
        private bool waitingForPacket = false;
        protected internal bool FlushInProgress = false;
        /// <summary>
        /// Negotiated algorithms and derived keys per direction, filled by ReadRemoteAlgorithmList
        /// and DeriveKeys. CounterIn and CounterOut hold running counters only for a -ctr cipher
        /// and are null otherwise.
        /// </summary>
        protected internal string ClientEncryption = null;
        protected internal byte[] EncKeyClientToServer = null;
        protected internal byte[] IvClientToServer = null;
        protected internal string ClientMacAlgorithm = null;
        protected internal byte[] MacKeyClientToServer = null;
        protected internal byte[] CounterIn = null;
        protected internal byte[] CounterOut = null;
        public string ClientCompression = null;
        protected internal string ServerEncryption = null;
        protected internal byte[] EncKeyServerToClient = null;
        protected internal byte[] IvServerToClient = null;
        protected internal string ServerMacAlgorithm = null;
        protected internal byte[] MacKeyServerToClient = null;
        public string ServerCompression = null;
        /// <summary>
        /// The active ciphers. They stay null until keys are installed; until then packets are
        /// framed unencrypted, using the block size of 8 that ResetSession sets.
        /// </summary>
        private ICryptoTransform encryptor = null;
        private int encryptBlockSize = 0;
        private ICryptoTransform decryptor = null;
        private int decryptBlockSize = 0;
        /// <summary>
        /// Reassembly buffer for one incoming packet, decrypted in place as whole blocks arrive. f
        /// swaps in a larger array when a packet is longer than the buffer.
        /// </summary>
        private byte[] receiveBuffer = new byte[65536];
        /// <summary>
        /// receiveState values: 0 starts a packet, 1 reads the first block, 2 reads the rest, and 3
        /// collects the MAC. packetLength includes the four-byte length field. receivedCount and
        /// decryptedCount track bytes stored and bytes already decrypted.
        /// </summary>
        private int receiveState = 0;
        private int packetLength = 0;
        private int receivedCount = 0;
        private int decryptedCount = 0;
        /// <summary>
        /// MAC algorithms and their output lengths in bytes; -96 variants are shorter than the full
        /// hash. receivedMac gathers the incoming MAC bytes that follow each packet.
        /// </summary>
        private KeyedHashAlgorithm outgoingMac = null;
        private KeyedHashAlgorithm incomingMac = null;
        private int outgoingMacLength = 0;
        private int incomingMacLength = 0;
        private byte[] receivedMac = CodecBase.EmptyBytes;
        private int receivedMacCount = 0;
        /// <summary>
        /// Packet counters, one per direction, fed into every MAC. Each packet sent or received
        /// advances its counter, and ResetSession returns both to 0.
        /// </summary>
        private int outgoingSequence = 0;
        private int incomingSequence = 0;
        /// <summary>
        /// zlib state, one set per direction. The two-byte stream header is written once before the
        /// first compressed outgoing data and checked once on the first inflated payload.
        /// </summary>
        private DeflateCompressor compressor = null;
        private byte[] compressBuffer = CodecBase.EmptyBytes;
        private bool compressorHeaderSent = false;
        private Inflater inflater = null;
        private byte[] inflateBuffer = CodecBase.EmptyBytes;
        private bool inflaterHeaderRead = false;
        /// <summary>
        /// When set, VerifySignature treats the whole blob as the signature instead of parsing an
        /// algorithm name followed by the signature.
        /// </summary>
        private bool expectRawSignature = false;
        /// <summary>
        /// Passed to CipherSettings.GetMacSize when DeriveKeys sizes the two MAC keys.
        /// </summary>
        private bool useBugCompatibleHmac = false;

        /// <summary>
        /// Receiving stays disabled until PerformKeyExchange turns it on, after the version lines
        /// have been exchanged. InitializeState runs last as a hook for subclasses.
        /// </summary>
        public SshSessionBase(object owner, Socket socket, object context) : base(owner, socket, context) {
            SetSynchronizeEvents(false);
            SetBufferSize(65536);
            SetReceiveEnabled(false);
            SetKeepAlive(true);
            SetTimeout(60);
            InitializeState();
        }

        public string GetHostName() {
            return GetRemoteHost();
        }

        public int GetReadTimeout() {
            return GetSocketTimeout();
        }

        /// <summary>
        /// Algorithm lists are read and written as comma-separated text. The string setters split
        /// that text and hand the array to the matching array setter.
        /// </summary>
        public string GetCompressionAlgorithms() {
            return ByteSegments.Join(",", compressionAlgorithms);
        }

        public string GetEncryptionAlgorithms() {
            return ByteSegments.Join(",", encryptionAlgorithms);
        }

        public string GetKeyExchangeAlgorithms() {
            return ByteSegments.Join(",", keyExchangeAlgorithms);
        }

        public string GetMacAlgorithms() {
            return ByteSegments.Join(",", macAlgorithms);
        }

        public string GetHostKeyAlgorithms() {
            return ByteSegments.Join(",", hostKeyAlgorithms);
        }

        public CertificateData GetCertificate() {
            return certificate;
        }

        public string GetLocalVersion() {
            return LocalVersion;
        }

        public Hashtable GetChannels() {
            return Channels;
        }

        public int GetMaxPacketSize() {
            return maxPacketSize;
        }

        public int GetMaxWindowSize() {
            return maxWindowSize;
        }

        public void SetBanner(string banner) {
            SetBannerText(banner);
        }

        public void SetReadTimeout(int timeout) {
            SetSocketTimeout(timeout);
        }

        public void SetCompressionAlgorithms(string algorithms) {
            SetCompressionAlgorithms(ByteSegments.Split(algorithms, ",", true));
        }

        public void SetEncryptionAlgorithms(string algorithms) {
            SetEncryptionAlgorithms(ByteSegments.Split(algorithms, ",", true));
        }

        public void SetKeyExchangeAlgorithms(string algorithms) {
            SetKeyExchangeAlgorithms(ByteSegments.Split(algorithms, ",", true));
        }

        public void SetMacAlgorithms(string algorithms) {
            SetMacAlgorithms(ByteSegments.Split(algorithms, ",", true));
        }

        public void SetHostKeyAlgorithms(string algorithms) {
            SetHostKeyAlgorithms(ByteSegments.Split(algorithms, ",", true));
        }

        /// <summary>
        /// Stores whatever SshAlgorithms.NegotiateCompression returns for the given list.
        /// ResetSession passes every list through the same methods again before a handshake.
        /// </summary>
        public void SetCompressionAlgorithms(string[] algorithms) {
            compressionAlgorithms = SshAlgorithms.NegotiateCompression(algorithms);
        }

        public void SetEncryptionAlgorithms(string[] algorithms) {
            encryptionAlgorithms = SshAlgorithms.NegotiateCipher(algorithms);
        }

        public void SetKeyExchangeAlgorithms(string[] algorithms) {
            keyExchangeAlgorithms = SshAlgorithms.NegotiateKeyExchange(algorithms);
        }

        public void SetMacAlgorithms(string[] algorithms) {
            macAlgorithms = SshAlgorithms.NegotiateMac(algorithms);
        }

        public void SetHostKeyAlgorithms(string[] algorithms) {
            hostKeyAlgorithms = SshAlgorithms.NegotiatePublicKey(algorithms);
        }

        /// <summary>
        /// A null value clears the certificate. Any other value must hold a private key, because
        /// SignData signs with it.
        /// </summary>
        public void SetCertificate(CertificateData value) {
            if (value != null && !value.HasPrivateKey()) {
                throw new EngineException(223, "SSLCert must have a private key.");
            }
            certificate = value;
        }

        /// <summary>
        /// Validates the text with IsValidVersionString before it becomes the line that
        /// ExchangeVersions sends.
        /// </summary>
        public void SetLocalVersion2(string version) {
            if (!IsValidVersionString(version)) {
                throw new EngineException(1002, "Unrecognized remote SSH version string format: " + version);
            }
            LocalVersion = version;
        }

        /// <summary>
        /// Handles the session's named settings. For each known name, a query returns the current
        /// value as text; otherwise the value is applied and an empty string is returned. Unknown
        /// names, and SSHKeyRenegotiate when it is not a query, go to the base class.
        /// </summary>
        protected internal override string ApplyConfig(ChannelOptions options) {
            if (options.NameEquals("X")) {
                if (options.IsQuery()) {
                    // A query returns LocalExchangeValue in hexadecimal. Setting parses hex and
                    // goes through SetExchangeValue, which also recomputes the value passed to
                    // SetSharedSecret.
                    return GetSharedSecretHex();
                }
                SetExchangeValueHex(options.GetValue());
            } else if (options.NameEquals("SendLocalKeysAfterRemoteKeys")) {
                if (options.IsQuery()) {
                    return "" + GetSendLocalKeysAfterRemoteKeys();
                }
                SetSendLocalKeysAfterRemoteKeys(options.GetBoolValue());
            } else if (options.NameEquals("FailOnBadSSHVersion")) {
                if (options.IsQuery()) {
                    return "" + FailOnBadVersion;
                }
                FailOnBadVersion = options.GetBoolValue();
            } else if (options.NameEquals("SSHVersion")) {
                if (options.IsQuery()) {
                    return GetLocalVersion();
                }
                SetLocalVersion2(options.GetValue());
            } else if (options.NameEquals("KeyRenegotiationThreshold")) {
                if (options.IsQuery()) {
                    return "" + GetRekeyThreshold();
                }
                SetRekeyThreshold(options.GetLongValue());
            } else if (options.NameEquals("MaxWindowSize")) {
                if (options.IsQuery()) {
                    return "" + maxWindowSize;
                }
                maxWindowSize = options.GetIntValue();
            } else if (options.NameEquals("MaxPacketSize")) {
                if (options.IsQuery()) {
                    return "" + maxPacketSize;
                }
                maxPacketSize = options.GetIntValue();
            } else if (options.NameEquals("SSHKeyRenegotiate") && options.IsQuery()) {
                // A query here starts a new key exchange and blocks until it completes, then
                // returns an empty string.
                PerformKeyExchange();
            } else if (options.NameEquals("SSHEncryptionAlgorithms")) {
                if (options.IsQuery()) {
                    return GetEncryptionAlgorithms();
                }
                SetEncryptionAlgorithms(options.GetValue());
            } else if (options.NameEquals("SSHMacAlgorithms")) {
                if (options.IsQuery()) {
                    return GetMacAlgorithms();
                }
                SetMacAlgorithms(options.GetValue());
            } else if (options.NameEquals("SSHCompressionAlgorithms")) {
                if (options.IsQuery()) {
                    return GetCompressionAlgorithms();
                }
                SetCompressionAlgorithms(options.GetValue());
            } else if (options.NameEquals("SSHKeyExchangeAlgorithms")) {
                if (options.IsQuery()) {
                    return GetKeyExchangeAlgorithms();
                }
                SetKeyExchangeAlgorithms(options.GetValue());
            } else if (options.NameEquals("SSHPublicKeyAlgorithms")) {
                if (options.IsQuery()) {
                    return GetHostKeyAlgorithms();
                }
                SetHostKeyAlgorithms(options.GetValue());
            } else if (options.NameEquals("LogSSHPackets")) {
                if (options.IsQuery()) {
                    return CodecBase.EmptyString + logPackets;
                }
                logPackets = options.GetBoolValue();
            } else if (options.NameEquals("ExpectRawSignature")) {
                if (options.IsQuery()) {
                    return "" + expectRawSignature;
                }
                expectRawSignature = options.GetBoolValue();
            } else if (options.NameEquals("UseBugCompatibleHMAC")) {
                if (options.IsQuery()) {
                    return "" + useBugCompatibleHmac;
                }
                useBugCompatibleHmac = options.GetBoolValue();
            } else {
                return base.ApplyConfig(options);
            }
            return CodecBase.EmptyString;
        }

        /// <summary>
        /// Both methods resolve the id through GetChannel, so an unknown id throws instead of being
        /// ignored.
        /// </summary>
        public void SendDataToChannel(string channelId, byte[] data) {
            SendChannelData(GetChannel(channelId), data);
        }

        public void CloseChannel(string channelId) {
            DisposeChannel(GetChannel(channelId));
        }

        /// <summary>
        /// These five methods pass straight through to RequestDataCodec and do not touch session
        /// state.
        /// </summary>
        public byte[] EncodeBytes(byte[] data, string name) {
            return RequestDataCodec.ReadRequestValue(data, name);
        }

        public string DecodeBytes(byte[] data, string name) {
            return RequestDataCodec.ReadRequestValueText(data, name);
        }

        public byte[] ComputeHmac(byte[] data, string name, string value) {
            return RequestDataCodec.WriteRequestValue(data, name, value);
        }

        public string BytesToText(byte[] data) {
            return RequestDataCodec.EncodeBytes(data);
        }

        public byte[] TextToBytes(string text) {
            return RequestDataCodec.DecodeBytes(text);
        }

        /// <summary>
        /// A non-empty channelId adds that channel's remote id after the type byte. An empty one
        /// puts data right after the type. data is appended as raw bytes with no length prefix.
        /// </summary>
        public void SendMessage(string channelId, int messageType, byte[] data) {
            ByteBuffer packet = CreatePacket((byte)messageType);
            if (!channelId.Equals("")) {
                SshChannel channel = GetChannel(channelId);
                packet.WriteInt32(channel.GetRemoteChannelId());
            }
            packet.WriteArray(data);
            SendPacket(packet);
        }

        /// <summary>
        /// Reserves five header bytes: four for packet_length and one for the padding length, both
        /// filled later by SendPacketCore. The type byte therefore sits at offset 5, where the
        /// payload always starts.
        /// </summary>
        public static ByteBuffer CreatePacket(byte messageType) {
            ByteBuffer packet = new ByteBuffer();
            packet.WriteInt32(0);
            packet.WriteByte(0);
            packet.AppendByte(messageType);
            return packet;
        }

        /// <summary>
        /// Hook called once from the constructor; empty in this class.
        /// </summary>
        protected internal virtual void InitializeState() {
        }

        /// <summary>
        /// Ordinary send path, which waits for a completed key exchange before framing the packet.
        /// </summary>
        protected internal void SendPacket(ByteBuffer packet) {
            SendPacketCore(packet, false);
        }

        /// <summary>
        /// Frames, MACs and encrypts one packet, then writes it to the socket. The MAC covers the
        /// sequence number and the plaintext packet, and it is appended unencrypted after the
        /// ciphertext. Any failure closes the connection and is rethrown as an EngineException.
        /// </summary>
        protected internal void SendPacketCore(ByteBuffer packet, bool keyExchange) {
            lock (SyncRoot) {
                while (sendInProgress) {
                    WaitRemaining();
                }
                // Key-exchange messages go out even while KexState is below 4. Everything else
                // waits here for the new keys.
                if (!keyExchange) {
                    while (KexState != 4) {
                        WaitRemaining();
                    }
                }
                sendInProgress = true;
            }
            LogPacket(packet, true);
            byte[] output = null;
            int length = packet.GetLength();
            int total = 0;
            int padding = 0;
            try {
                // Compresses the payload from offset 5 into compressBuffer, with ZlibHeader
                // written in front once per key set. Each packet's output is closed with
                // compressor.Finish, and length becomes 5 plus all bytes written.
                if (compressor != null) {
                    int compressed = 0;
                    if (!compressorHeaderSent) {
                        ArrayHelper.Copy(ZlibHeader, 0, compressBuffer, 0, ZlibHeader.Length);
                        compressed += ZlibHeader.Length;
                        compressorHeaderSent = true;
                    }
                    byte[] buffer = packet.GetBuffer();
                    compressor.SetInput(buffer, 5, length - 5);
                    do {
                        compressor.Deflate();
                        compressed += compressor.Write(compressBuffer, compressed, compressBuffer.Length - compressed);
                    } while (!compressor.NeedsInput());
                    compressed += compressor.Finish(compressBuffer, compressed, compressBuffer.Length - compressed);
                    length = 5 + compressed;
                }
                // Packet size without the MAC: at least 16, at least length plus 4, rounded up to
                // the cipher block size, so there are always 4 or more padding bytes. Example:
                // length 25 (5 header + 20 payload) with block 8 gives max(29, 16) = 29, rounded
                // to 32, so padding is 7.
                total = ByteSegments.RoundUp(Math.Max(length + 4, 16), encryptBlockSize);
                padding = total - length;
                output = new byte[total + outgoingMacLength];
                // packet_length excludes its own four bytes, so a total of 32 writes 28.
                ByteSegments.WriteUInt((long)(total - 4), output, 0, 4);
                output[4] = (byte)padding;
                if (compressor != null) {
                    ArrayHelper.Copy(compressBuffer, 0, output, 5, length - 5);
                } else {
                    packet.CopyTo(5, length - 5, output, 5);
                }
                // Random bytes fill the padding, starting right after the payload at offset length
                // and running up to total.
                CryptoUtil.FillRandomRange(output, total - padding, padding);
                // The MAC input is the 4-byte sequence number followed by the unencrypted packet.
                // The first outgoingMacLength bytes of the hash go after the packet.
                if (outgoingMac != null) {
                    outgoingMac.Initialize();
                    byte[] sequence = ByteSegments.Int32ToBytes(outgoingSequence);
                    outgoingMac.TransformBlock(sequence, 0, sequence.Length, sequence, 0);
                    outgoingMac.TransformBlock(output, 0, total, output, 0);
                    outgoingMac.TransformFinalBlock(new byte[0], 0, 0);
                    ArrayHelper.Copy(CryptoUtil.GetHash(outgoingMac), 0, output, total, outgoingMacLength);
                }
                // Encrypts bytes 0 to total in place. The MAC bytes beyond total stay in clear.
                if (encryptor != null) {
                    TransformPacket(encryptor, CounterOut, output, 0, total, output, 0);
                }
            } catch (Exception ex) {
                // On any framing or crypto error, the connection is closed and sendInProgress is
                // released with a pulse, so blocked senders wake before the error propagates.
                string message = "Error encrypting packet: " + EngineException.FormatMessage(ex);
                try {
                    CloseConnection(false, false);
                } finally {
                    lock (SyncRoot) {
                        sendInProgress = false;
                        ThreadWaiter.PulseAll(SyncRoot);
                    }
                }
                throw new EngineException(ex, 1014, message);
            }
            lock (SyncRoot) {
                try {
                    // The write and the sequence increment happen together under SyncRoot, which
                    // keeps outgoingSequence matched to what was written.
                    SendRaw(output, 0, total + outgoingMacLength, 1);
                } catch (Exception ex) {
                    try {
                        CloseConnection(false, false);
                    } finally {
                        sendInProgress = false;
                    }
                    string message = "Error sending packet: " + EngineException.FormatMessage(ex);
                    throw new EngineException(ex, 1000, message);
                }
                outgoingSequence++;
                sendInProgress = false;
                // Bytes are counted only while keys are active. Reaching the threshold sends
                // KEXINIT, which sets KexState to 0 and holds later ordinary sends until the new
                // keys arrive.
                if (KexState == 4) {
                    bytesSinceRekey += total;
                    if (bytesSinceRekey >= rekeyThreshold) {
                        LogMessage("Key renegotiation threshold passed. Beginning key renegotiation.");
                        SendAlgorithmList();
                    }
                }
                ThreadWaiter.PulseAll(SyncRoot);
            }
        }

        /// <summary>
        /// When connected, runs base.Jk only after no packet is being sent and no WaitForResponse
        /// is pending. The first caller sets FlushInProgress and does the waiting; a call that
        /// finds it already set goes straight to base.Jk. FlushInProgress is cleared and waiters
        /// are pulsed afterwards.
        /// </summary>
        internal override void Jk() {
            if (!IsConnected()) return;
            lock (SyncRoot) {
                if (!FlushInProgress) {
                    FlushInProgress = true;
                    while (sendInProgress || waitingForPacket) {
                        WaitRemaining();
                    }
                }
                base.Jk();
                FlushInProgress = false;
                ThreadWaiter.PulseAll(SyncRoot);
            }
        }

        /// <summary>
        /// Blocks until the queue is non-empty, then removes and returns its first packet. Checking
        /// the connection after each wait turns a dropped peer into an error instead of an endless
        /// wait.
        /// </summary>
        protected internal ByteBuffer WaitForPacket() {
            lock (SyncRoot) {
                while (incomingPackets.GetCount() == 0) {
                    WaitRemaining();
                    if (!IsConnected()) {
                        throw new EngineException(1001, "Encountered error while waiting for packet: remote end disconnected.");
                    }
                }
                try {
                    return (ByteBuffer)incomingPackets.GetItem(0);
                } finally {
                    incomingPackets.RemoveItem(0);
                }
            }
        }

        /// <summary>
        /// Sends message 1 with the reason code, the description and an empty language tag, then
        /// closes the connection without waiting for any answer.
        /// </summary>
        protected internal void Disconnect(int reason, string description) {
            LogMessage("Disconnecting: [" + reason + "] " + description);
            ByteBuffer packet = CreatePacket(1);
            packet.WriteInt32(reason);
            packet.WriteString(description);
            packet.WriteString("");
            SendPacket(packet);
            CloseConnection(false, false);
        }

        /// <summary>
        /// Unless expectRawSignature is set, the blob holds an algorithm name followed by
        /// length-prefixed signature bytes, and a non-empty algorithm must equal that name. Only
        /// key's public part is used, and verification hashes data with SHA1.
        /// </summary>
        protected internal bool VerifySignature(CertificateData key, string algorithm, byte[] signatureBlob, byte[] data) {
            ByteBuffer buffer = new ByteBuffer(signatureBlob);
            byte[] signature = null;
            if (expectRawSignature) {
                signature = signatureBlob;
            } else {
                string found = buffer.ReadPrefixedString();
                if (algorithm.Length > 0 && !algorithm.Equals(found)) {
                    throw new EngineException(1010, "Cannot verify signature: found public key algorithm \"" + found + "\" while parsing signature blob; expected \"" + algorithm + "\".");
                }
                signature = buffer.ReadPrefixedBytes();
            }
            object parameters = GetKeyParameters(key, true);
            return CryptoUtil.VerifyData(parameters, signature, data, "SHA1");
        }

        /// <summary>
        /// Returns null for null. Otherwise it drops a single leading zero byte, so {0x00, 0x80,
        /// 0x01} becomes {0x80, 0x01} while {0x7F, 0x01} is unchanged.
        /// </summary>
        private static byte[] ToUnsignedBytes(BigNumber value) {
            if (value == null) {
                return null;
            }
            byte[] bytes = value.ToByteArray();
            if (bytes[0] == 0) {
                bytes = ByteSegments.CopyRange(bytes, 1, bytes.Length - 1);
            }
            return bytes;
        }

        /// <summary>
        /// Converts the certificate's key into RSAParameters when GetKeyType() is 1 and into
        /// DSAParameters otherwise, returned boxed. publicOnly skips the private-key lookup. Null
        /// is returned only when neither key part exists. Callers tell the kinds apart with an "is
        /// RSAParameters" test.
        /// </summary>
        protected internal static object GetKeyParameters(CertificateData key, bool publicOnly) {
            if (key.GetKeyType() == 1) {
                IRsaKey privateKey = null;
                if (!publicOnly) privateKey = (IRsaKey)key.GetPrivateKeyInfo();
                IRsaPublicKey publicKey = (IRsaPublicKey)key.GetPublicKeyInfo();
                if (privateKey == null && publicKey == null) {
                    return null;
                }
                RSAParameters rsa = default(RSAParameters);
                if (publicKey != null) {
                    rsa.Modulus = ToUnsignedBytes(publicKey.GetModulus());
                    rsa.Exponent = ToUnsignedBytes(publicKey.GetExponent());
                }
                // A present private key overrides the modulus and fills the private members. The
                // CRT values are set only when the key object is an ICertKeyInfo.
                if (privateKey != null) {
                    rsa.Modulus = ToUnsignedBytes(privateKey.GetModulus());
                    rsa.D = ToUnsignedBytes(privateKey.GetPublicExponent());
                    if (privateKey is ICertKeyInfo) {
                        ICertKeyInfo full = (ICertKeyInfo)privateKey;
                        rsa.Exponent = ToUnsignedBytes(full.GetPrivateExponent());
                        rsa.P = ToUnsignedBytes(full.GetPrime1());
                        rsa.Q = ToUnsignedBytes(full.GetPrime2());
                        rsa.DP = ToUnsignedBytes(full.GetExponent1());
                        rsa.DQ = ToUnsignedBytes(full.GetExponent2());
                        rsa.InverseQ = ToUnsignedBytes(full.GetCoefficient());
                    }
                }
                return rsa;
            } else {
                // Domain parameters come from the public key when it exists, otherwise from the
                // private key object.
                DsaPublicKeyInfo privateKey = null;
                if (!publicOnly) privateKey = (DsaPublicKeyInfo)key.GetPrivateKeyInfo();
                IDsaPublicKey publicKey = (IDsaPublicKey)key.GetPublicKeyInfo();
                if (privateKey == null && publicKey == null) {
                    return null;
                }
                DSAParameters dsa = default(DSAParameters);
                DsaParameterSet domain = null;
                if (publicKey != null) {
                    dsa.Y = ToUnsignedBytes(publicKey.GetPublicValue());
                    domain = publicKey.GetDomainParams();
                }
                if (privateKey != null) {
                    dsa.X = ToUnsignedBytes(privateKey.GetPublicValue());
                    if (publicKey == null) {
                        domain = privateKey.GetDomainParams();
                    }
                }
                if (domain != null) {
                    dsa.P = ToUnsignedBytes(domain.GetPrime());
                    dsa.G = ToUnsignedBytes(domain.GetGenerator());
                    dsa.Q = ToUnsignedBytes(domain.GetSubprime());
                }
                return dsa;
            }
        }

        /// <summary>
        /// Signs data with the certificate's private key using SHA1 and appends an SSH signature
        /// blob: a length, the algorithm name and the length-prefixed signature. If CryptoUtil
        /// throws TaggedValue and platform security is enabled, it retries through the certificate
        /// handle. An exception in that retry rethrows the first one.
        /// </summary>
        protected internal void SignData(ByteBuffer packet, byte[] data) {
            try {
                byte[] signature = null;
                object parameters = null;
                try {
                    parameters = GetKeyParameters(certificate, false);
                    signature = CryptoUtil.SignData(parameters, data, "SHA1");
                } catch (TaggedValue ex) {
                    if (!CodecBase.UsePlatformSecurity) {
                        throw;
                    }
                    try {
                        parameters = GetKeyParameters(certificate, true);
                        if (certificate.GetHandle() != IntPtr.Zero) {
                            signature = nsoftware.Sys.Internal.Public.SystemCrypto.SignHash(data, certificate.GetHandle(), 32772);
                        }
                    } catch {
                        throw ex;
                    }
                }
                string algorithm = "";
                // The algorithm name follows the parameter kind GetKeyParameters returned: RSA or
                // DSS.
                if (parameters is RSAParameters) {
                    algorithm = SshAlgorithms.SshRsa;
                } else {
                    algorithm = SshAlgorithms.SshDss;
                }
                // The blob length is 4 + name + 4 + signature. A 7-character name with a 256-byte
                // signature gives 7 + 256 + 8 = 271.
                packet.WriteInt32(algorithm.Length + signature.Length + 8);
                packet.WriteString(algorithm);
                packet.WriteLengthPrefixed(signature);
            } catch (CryptographicException ex) {
                throw new EngineException(1013, "Cannot sign data: " + EngineException.FormatMessage(ex));
            }
        }

        /// <summary>
        /// Splits data into channel-data messages (94). Each chunk is capped by what is left, by
        /// channel.Constants() less 48, and by the peer's current window; the loop sleeps while
        /// that window is zero. Example: 100000 bytes, Constants() 32768 and window 20000 give a
        /// first chunk of 20000.
        /// </summary>
        protected internal virtual void SendChannelDataChunks(SshChannel channel, byte[] data, int offset, int length) {
            int sent = 0;
            int chunk = 0;
            while (sent < length) {
                while (channel.GetRemoteWindow() == 0L) {
                    WaitRemaining();
                    if (!IsConnected()) {
                        throw new EngineException(1001, "Cannot send channel data: remote end disconnected before adjusting window.");
                    }
                }
                lock (SyncRoot) {
                    chunk = Math.Min(length - sent, channel.Constants() - 48);
                    chunk = (int)Math.Min((long)chunk, channel.GetRemoteWindow());
                    ByteBuffer packet = CreatePacket(94);
                    packet.WriteInt32(channel.GetRemoteChannelId());
                    packet.WriteLengthPrefixedRange(data, offset + sent, chunk);
                    SendPacket(packet);
                    // The window is reduced right after each send, so the next pass sees only what
                    // the peer still allows.
                    channel.ConsumeRemoteWindow(chunk);
                    sent += chunk;
                }
            }
        }

        protected internal void SendChannelData(SshChannel channel, byte[] data) {
            SendChannelDataChunks(channel, data, 0, data.Length);
        }

        /// <summary>
        /// Takes queued packets until one has a type in messageTypes and returns it; an empty array
        /// accepts the first packet. Non-matching packets go to DispatchPacket and are dropped from
        /// the queue. Example: with types {91, 92}, a type-92 packet fails the first comparison and
        /// matches the second.
        /// </summary>
        protected internal ByteBuffer WaitForResponse(byte[] messageTypes) {
            waitingForPacket = true;
            ByteBuffer packet = null;
            lock (SyncRoot) {
                try {
                    while (waitingForPacket) {
                        packet = WaitForPacket();
                        if (packet != null) {
                            int i = 0;
                            while (i < messageTypes.Length && waitingForPacket) {
                                waitingForPacket = GetPacketType(packet) != messageTypes[i];
                                i++;
                            }
                            if (messageTypes.Length == 0) {
                                waitingForPacket = false;
                            }
                            if (waitingForPacket) {
                                DispatchPacket(packet);
                            }
                        }
                    }
                } finally {
                    // Clearing the flag and pulsing in finally lets Jk proceed even when the wait
                    // ends with an exception.
                    waitingForPacket = false;
                    ThreadWaiter.PulseAll(SyncRoot);
                }
            }
            return packet;
        }

        protected internal ByteBuffer WaitForResponseType(byte messageType) {
            return WaitForResponse(new byte[] { messageType });
        }

        protected internal ByteBuffer SendAndWaitForType(ByteBuffer packet, byte messageType) {
            return SendAndWaitForAny(packet, new byte[] { messageType });
        }

        /// <summary>
        /// Holds SyncRoot across the send and the wait. The reply is then taken from the queue that
        /// f fills.
        /// </summary>
        protected internal ByteBuffer SendAndWaitForAny(ByteBuffer packet, byte[] messageTypes) {
            lock (SyncRoot) {
                SendPacket(packet);
                return WaitForResponse(messageTypes);
            }
        }

        /// <summary>
        /// Resets the session and runs a full handshake. Algorithm lists pass through SshAlgorithms
        /// again, and keys, counters, compression, receive state, channels and queued packets are
        /// all dropped. Block sizes go back to 8 for unencrypted framing. The version exchange runs
        /// before key exchange because it is line-based and must finish before binary packets.
        /// </summary>
        protected internal virtual void ResetSession() {
            keyExchangeAlgorithms = SshAlgorithms.NegotiateKeyExchange(keyExchangeAlgorithms);
            hostKeyAlgorithms = SshAlgorithms.NegotiatePublicKey(hostKeyAlgorithms);
            encryptionAlgorithms = SshAlgorithms.NegotiateCipher(encryptionAlgorithms);
            macAlgorithms = SshAlgorithms.NegotiateMac(macAlgorithms);
            compressionAlgorithms = SshAlgorithms.NegotiateCompression(compressionAlgorithms);
            outgoingSequence = 0;
            incomingSequence = 0;
            encryptor = null;
            decryptor = null;
            outgoingMac = null;
            incomingMac = null;
            outgoingMacLength = 0;
            incomingMacLength = 0;
            receivedMacCount = 0;
            compressBuffer = CodecBase.EmptyBytes;
            inflateBuffer = CodecBase.EmptyBytes;
            receivedMac = CodecBase.EmptyBytes;
            compressor = null;
            inflater = null;
            compressorHeaderSent = false;
            inflaterHeaderRead = false;
            receiveState = 0;
            packetLength = 0;
            receivedCount = 0;
            decryptedCount = 0;
            encryptBlockSize = 8;
            decryptBlockSize = 8;
            Prime = null;
            Generator = null;
            LocalExchangeValue = null;
            ClientExchangeValue = null;
            ServerExchangeValue = null;
            SharedSecret = null;
            ExchangeHashAlgorithm = null;
            ExchangeHash = null;
            SessionId = null;
            LocalIdentString = "";
            RemoteIdentString = "";
            LocalKexInit = null;
            RemoteKexInit = null;
            HostKeyBlob = null;
            LastChannelId = 0;
            Channels.Clear();
            incomingPackets.Clear();
            WaitBriefly();
            ExchangeVersions();
            PerformKeyExchange();
        }

        /// <summary>
        /// Sends LocalVersion, then reads CRLF-terminated lines until a valid SSH- line arrives.
        /// Lines not starting with SSH- are kept with their CRLF restored, so SetRemoteVersion
        /// receives them plus the version line. A bad SSH- line throws when FailOnBadVersion is
        /// set; otherwise it is reported and reading continues.
        /// </summary>
        protected internal void ExchangeVersions() {
            SetLocalVersion(LocalVersion);
            LogMessage("Sending local version: \"" + LocalVersion + "\".");
            SendText(LocalVersion);
            SetLineTerminator(CodecBase.CrLfBytes);
            SetLineMode(true);
            string line = null;
            string text = "";
            while (true) {
                line = ReadLine();
                text += line;
                if (!line.StartsWith("SSH-")) {
                    text += "\r\n";
                } else {
                    if (IsValidVersionString(line)) {
                        break;
                    }
                    EngineException error = new EngineException(1002, "Unrecognized remote SSH version string format: " + line);
                    if (FailOnBadVersion) {
                        throw error;
                    }
                    ReportException(error);
                }
            }
            LogMessage("Read remote version string: \"" + line + "\".");
            SetRemoteVersion(text);
            // Leaves line mode so the following bytes are handled as binary packets.
            SetLineMode(false);
            SetLineTerminator(CodecBase.EmptyBytes);
        }

        /// <summary>
        /// Builds and sends KEXINIT (message 20). It carries 16 zero bytes as the cookie and the
        /// local lists, with the encryption, MAC and compression lists sent once per direction. Two
        /// empty language lists, a false guess flag and a reserved word follow. The payload from
        /// the type byte onward goes to SetLocalKexPayload, and KexState drops to 0 before the
        /// key-exchange send.
        /// </summary>
        protected internal void SendAlgorithmList() {
            LogMessage("Preparing algorithm negotiation.");
            ByteBuffer packet = CreatePacket(20);
            packet.WriteZeros(16);
            packet.WriteString(ByteSegments.Join(keyExchangeAlgorithms, ","));
            packet.WriteString(ByteSegments.Join(hostKeyAlgorithms, ","));
            packet.WriteString(ByteSegments.Join(encryptionAlgorithms, ","));
            packet.WriteString(ByteSegments.Join(encryptionAlgorithms, ","));
            packet.WriteString(ByteSegments.Join(macAlgorithms, ","));
            packet.WriteString(ByteSegments.Join(macAlgorithms, ","));
            packet.WriteString(ByteSegments.Join(compressionAlgorithms, ","));
            packet.WriteString(ByteSegments.Join(compressionAlgorithms, ","));
            packet.WriteString("");
            packet.WriteString("");
            packet.WriteBool(false);
            // An empty length-prefixed array writes the four zero bytes of the reserved field.
            packet.WriteLengthPrefixed(CodecBase.EmptyBytes);
            SetLocalKexPayload(packet.SliceFrom(5));
            KexState = 0;
            LogMessage("Sending local enabled algorithm list.");
            SendPacketCore(packet, true);
        }

        public void SetHostKeyBlob(byte[] blob) {
            HostKeyBlob = blob;
        }

        public BigNumber GetClientExchangeValue() {
            return ClientExchangeValue;
        }

        public BigNumber GetServerExchangeValue() {
            return ServerExchangeValue;
        }

        /// <summary>
        /// Parses hexadecimal text as the local exponent; see SetExchangeValue.
        /// </summary>
        public void SetExchangeValueHex(string value) {
            SetExchangeValue(new BigNumber(value, 16));
        }

        /// <summary>
        /// Returns LocalExchangeValue in hexadecimal, or an empty string before one is set.
        /// </summary>
        public string GetSharedSecretHex() {
            return LocalExchangeValue != null ? LocalExchangeValue.ToRadixString(16) : "";
        }

        /// <summary>
        /// For the two fixed-group names, sets the group's prime, generator 2 and a SHA1 exchange
        /// hash. It then draws a random exponent of bits/8 bytes: 128 bytes for the 1024-bit group,
        /// 256 for the 2048-bit group.
        /// </summary>
        public void GenerateExchangeValue() {
            int bits = 0;
            try {
                if (NegotiatedKex.Equals(SshAlgorithms.DhGroup1Sha1)) {
                    Prime = new BigNumber(SshAlgorithms.Group1Prime, 16);
                    Generator = new BigNumber("2", 10);
                    bits = 1024;
                    ExchangeHashAlgorithm = CryptoUtil.CreateHashAlgorithm("SHA1");
                } else if (NegotiatedKex.Equals(SshAlgorithms.DhGroup14Sha1)) {
                    Prime = new BigNumber(SshAlgorithms.Group2048Prime, 16);
                    Generator = new BigNumber("2", 10);
                    bits = 2048;
                    ExchangeHashAlgorithm = CryptoUtil.CreateHashAlgorithm("SHA1");
                }
            } catch (CryptographicException ex) {
                throw new EngineException(1006, "Cannot generate X: " + EngineException.FormatMessage(ex));
            }
            SetExchangeValue(new BigNumber(CryptoUtil.GenerateRandomBytes(bits / 8)));
        }

        /// <summary>
        /// Stores the exponent and passes Generator raised to it modulo Prime to SetSharedSecret.
        /// Prime and Generator must already be set.
        /// </summary>
        public void SetExchangeValue(BigNumber value) {
            LocalExchangeValue = value;
            SetSharedSecret(Generator.ModPow(LocalExchangeValue, Prime));
        }

        /// <summary>
        /// Parses the peer's KEXINIT, whose raw packet goes to SetRemoteKexPayload first. It skips
        /// the 16-byte cookie and picks one algorithm from each of the eight name-lists through
        /// SelectAlgorithm, in wire order. The two language lists are read and ignored, and a set
        /// first_kex_packet_follows flag is rejected.
        /// </summary>
        protected internal virtual void ReadRemoteAlgorithmList(ByteBuffer packet) {
            LogMessage("Reading remote enabled algorithm list.");
            SetRemoteKexPayload(packet.ToArray());
            packet.ReadBytes(16);
            NegotiatedKex = SelectAlgorithm(keyExchangeAlgorithms, ByteSegments.Split(packet.ReadPrefixedString(), ","), "key exchange");
            NegotiatedHostKey = SelectAlgorithm(hostKeyAlgorithms, ByteSegments.Split(packet.ReadPrefixedString(), ","), "server host key");
            ClientEncryption = SelectAlgorithm(encryptionAlgorithms, ByteSegments.Split(packet.ReadPrefixedString(), ","), "client encryption");
            ServerEncryption = SelectAlgorithm(encryptionAlgorithms, ByteSegments.Split(packet.ReadPrefixedString(), ","), "server encryption");
            ClientMacAlgorithm = SelectAlgorithm(macAlgorithms, ByteSegments.Split(packet.ReadPrefixedString(), ","), "client MAC");
            ServerMacAlgorithm = SelectAlgorithm(macAlgorithms, ByteSegments.Split(packet.ReadPrefixedString(), ","), "server MAC");
            ClientCompression = SelectAlgorithm(compressionAlgorithms, ByteSegments.Split(packet.ReadPrefixedString(), ","), "client compression");
            ServerCompression = SelectAlgorithm(compressionAlgorithms, ByteSegments.Split(packet.ReadPrefixedString(), ","), "server compression");
            packet.ReadPrefixedString();
            packet.ReadPrefixedString();
            if (packet.ReadBool()) {
                throw new EngineException(1004, "Guessed packets are unsupported.");
            }
            LogMessage("Algorithm negotiation complete.");
        }

        public void SetSendLocalKeysAfterRemoteKeys(bool value) {
            SendLocalKeysAfterRemoteKeys = value;
        }

        public bool GetSendLocalKeysAfterRemoteKeys() {
            return SendLocalKeysAfterRemoteKeys;
        }

        public void SetRekeyThreshold(long value) {
            rekeyThreshold = value;
        }

        public long GetRekeyThreshold() {
            return rekeyThreshold;
        }

        /// <summary>
        /// Sends KEXINIT and enables receiving so that f processes the peer's messages. It then
        /// blocks until KexState reaches 4, failing if the connection drops meanwhile. The rest of
        /// the exchange is driven by DispatchPacket and the subclass hooks.
        /// </summary>
        protected internal void PerformKeyExchange() {
            lock (SyncRoot) {
                LogMessage("Beginning key exchange.");
                SendAlgorithmList();
                SetReceiveEnabled(true);
                while (KexState != 4) {
                    if (!IsConnected()) {
                        throw new EngineException(1001, "Other end disconnected during key negotiation.");
                    }
                    WaitRemaining();
                }
            }
        }

        /// <summary>
        /// Cuts anything before the first "SSH-", matched case-insensitively. Example:
        /// "Welcome\r\nSSH-2.0-x" has SSH- at index 9 and becomes "SSH-2.0-x". Text starting with
        /// SSH-, or lacking it, is returned unchanged.
        /// </summary>
        private string TrimToVersion(string ident) {
            int index = ident.ToUpper().IndexOf("SSH-");
            if (index > 0) return ByteSegments.SubstringFrom(ident, index); else return ident;
        }

        /// <summary>
        /// Hashes with ExchangeHashAlgorithm, in this order: both version strings, both KEXINIT
        /// payloads and the host key blob. For group exchange it adds the size fields, prime and
        /// generator. Last come the client value, server value and shared secret, each written from
        /// ToByteArray with a length prefix. The first result also becomes SessionId.
        /// </summary>
        protected internal void ComputeExchangeHash() {
            PrepareExchangeHash();
            ByteBuffer data = new ByteBuffer();
            data.WriteString(TrimToVersion(LocalIdentString));
            data.WriteString(TrimToVersion(RemoteIdentString));
            data.WriteLengthPrefixed(LocalKexInit);
            data.WriteLengthPrefixed(RemoteKexInit);
            data.WriteLengthPrefixed(HostKeyBlob);
            if (SshAlgorithms.IsGroupExchange(NegotiatedKex)) {
                // With OmitGroupSizes set, only the chosen group size is hashed; the minimum and
                // maximum are left out.
                if (!OmitGroupSizes) {
                    data.WriteInt32(MinKexGroupSize);
                }
                data.WriteInt32(KexGroupSize);
                if (!OmitGroupSizes) {
                    data.WriteInt32(MaxKexGroupSize);
                }
                data.WriteLengthPrefixed(Prime.ToByteArray());
                data.WriteLengthPrefixed(Generator.ToByteArray());
            }
            data.WriteLengthPrefixed(ClientExchangeValue.ToByteArray());
            data.WriteLengthPrefixed(ServerExchangeValue.ToByteArray());
            data.WriteLengthPrefixed(SharedSecret.ToByteArray());
            try {
                ExchangeHash = ExchangeHashAlgorithm.ComputeHash(data.ToArray());
            } catch (CryptographicException ex) {
                throw new EngineException(1011, "Failed to generate exchange hash: " + EngineException.FormatMessage(ex));
            }
            if (SessionId == null) {
                SessionId = ExchangeHash;
            }
        }

        /// <summary>
        /// Computes the hash on first use. Later calls return the stored value until the next
        /// ComputeExchangeHash replaces it.
        /// </summary>
        public byte[] GetExchangeHash() {
            if (ExchangeHash == null) {
                ComputeExchangeHash();
            }
            return ExchangeHash;
        }

        public byte[] GetSessionId() {
            if (SessionId == null) {
                ComputeExchangeHash();
            }
            return SessionId;
        }

        /// <summary>
        /// Derives six per-direction values with letters A to F. A and B are the IVs, C and D the
        /// cipher keys, E and F the MAC keys; client-to-server comes first in each pair. Sizes come
        /// from CipherSettings for the negotiated algorithms.
        /// </summary>
        protected internal void DeriveKeys() {
            IvClientToServer = DeriveKey('A', CipherSettings.GetBlockSize(ClientEncryption));
            EncKeyClientToServer = DeriveKey('C', CipherSettings.GetKeySize(ClientEncryption));
            MacKeyClientToServer = DeriveKey('E', CipherSettings.GetMacSize(ClientMacAlgorithm, useBugCompatibleHmac));
            IvServerToClient = DeriveKey('B', CipherSettings.GetBlockSize(ServerEncryption));
            EncKeyServerToClient = DeriveKey('D', CipherSettings.GetKeySize(ServerEncryption));
            MacKeyServerToClient = DeriveKey('F', CipherSettings.GetMacSize(ServerMacAlgorithm, useBugCompatibleHmac));
        }

        /// <summary>
        /// Starts from a hash of the length-prefixed shared secret, the exchange hash, the letter
        /// and the session id. It then extends the key with hashes of secret, exchange hash and all
        /// key bytes so far. Example, with a 20-byte hash and size 32: the first digest gives 20
        /// bytes and a second supplies the remaining 12, leaving filled at 40.
        /// </summary>
        public byte[] DeriveKey(char letter, int size) {
            try {
                byte[] key = new byte[size];
                byte[] hash = GetExchangeHash();
                byte[] secret = SharedSecret.ToByteArray();
                ByteBuffer data = new ByteBuffer();
                data.WriteLengthPrefixed(secret);
                data.WriteArray(hash);
                data.AppendByte((byte)letter);
                data.WriteArray(SessionId);
                byte[] digest = ExchangeHashAlgorithm.ComputeHash(data.ToArray());
                int filled = Math.Min(digest.Length, size);
                ArrayHelper.Copy(digest, 0, key, 0, filled);
                while (filled < key.Length) {
                    data = new ByteBuffer();
                    data.WriteLengthPrefixed(secret);
                    data.WriteArray(hash);
                    data.Write(key, 0, filled);
                    digest = ExchangeHashAlgorithm.ComputeHash(data.ToArray());
                    ArrayHelper.Copy(digest, 0, key, filled, Math.Min(size - filled, digest.Length));
                    filled += digest.Length;
                }
                return key;
            } catch (CryptographicException ex) {
                throw new EngineException(1012, "Failed to calculate key '" + letter + "': " + EngineException.FormatMessage(ex));
            }
        }

        /// <summary>
        /// Installs the outgoing cipher, MAC and compression. The MAC name keeps its first two
        /// dash-separated parts joined, so hmac-sha1-96 asks for hmacsha1. The hash size in bits
        /// (forced to 96 for -96 names) is divided by 8: 160 bits gives 20 bytes, the -96 form 12.
        /// Only "zlib" enables compression.
        /// </summary>
        protected internal void InitializeEncryption(string cipher, byte[] iv, byte[] key, string mac, byte[] macKey, string compression) {
            try {
                // Cleared first, because CreateCipher sets it again only for a counter-mode
                // cipher.
                CounterOut = null;
                encryptor = CreateCipher(cipher, 1, key, iv);
                encryptBlockSize = CryptoUtil.GetOutputBlockSize(encryptor);
                if (mac.Equals("none")) {
                    outgoingMac = null;
                    outgoingMacLength = 0;
                } else {
                    outgoingMac = CryptoUtil.CreateKeyedHashAlgorithm(ByteSegments.JoinRange("", ByteSegments.Split(mac, "-"), 0, 2));
                    CryptoUtil.SetHmacKey(outgoingMac, macKey);
                    outgoingMacLength = CryptoUtil.GetHashSize(outgoingMac);
                    if (mac.IndexOf("-96") > -1) {
                        outgoingMacLength = 96;
                    }
                    outgoingMacLength /= 8;
                }
                if (compression.Equals("zlib")) {
                    compressor = new DeflateCompressor();
                    compressBuffer = new byte[65536];
                } else {
                    compressor = null;
                    compressBuffer = null;
                }
                compressorHeaderSent = false;
            } catch (CryptographicException ex) {
                throw new EngineException(1006, "Error calculating encryption keyset: " + EngineException.FormatMessage(ex));
            }
        }

        /// <summary>
        /// A -ctr name loses its suffix and runs the block cipher in ECB with no IV. A copy of iv
        /// becomes the counter: CounterIn for direction 0, CounterOut otherwise. Other names use
        /// CBC with the given IV. Padding is off because packets are already padded to whole
        /// blocks, and counter mode is refused under FIPS compliance.
        /// </summary>
        protected internal ICryptoTransform CreateCipher(string name, int direction, byte[] key, byte[] iv) {
            SymmetricAlgorithm algorithm = null;
            bool counterMode = false;
            byte[] algorithmIv = iv;
            if (name.EndsWith("-ctr")) {
                if (CodecBase.UseFipsCompliance) {
                    throw new EngineException(702, "Could not create symmetric algorithm: " + name + ". Not supported in FIPS mode.");
                }
                name = ByteSegments.Substring(name, 0, name.Length - 4);
                algorithm = CryptoUtil.CreateSymmetricAlgorithm(name);
                CryptoUtil.SetMode(algorithm, CipherMode.ECB);
                algorithmIv = null;
                counterMode = true;
            } else {
                algorithm = CryptoUtil.CreateSymmetricAlgorithm(name);
                CryptoUtil.SetMode(algorithm, CipherMode.CBC);
            }
            CryptoUtil.SetPadding(algorithm, PaddingMode.None);
            if (direction == 0) {
                // Counter mode decrypts by encrypting the counter, so an encryptor is returned
                // even for the incoming direction.
                if (counterMode) {
                    CounterIn = (byte[])iv.Clone();
                    return algorithm.CreateEncryptor(key, algorithmIv);
                }
                CounterIn = null;
                return algorithm.CreateDecryptor(key, algorithmIv);
            }
            if (counterMode) {
                CounterOut = (byte[])iv.Clone();
            } else {
                CounterOut = null;
            }
            return algorithm.CreateEncryptor(key, algorithmIv);
        }

        /// <summary>
        /// Mirrors InitializeEncryption for incoming data. It also sizes receivedMac to the MAC
        /// length and resets inflaterHeaderRead, so the next compressed payload is checked for a
        /// zlib header.
        /// </summary>
        protected internal void InitializeDecryption(string cipher, byte[] iv, byte[] key, string mac, byte[] macKey, string compression) {
            try {
                CounterIn = null;
                decryptor = CreateCipher(cipher, 0, key, iv);
                decryptBlockSize = CryptoUtil.GetOutputBlockSize(decryptor);
                if (mac.Equals("none")) {
                    incomingMac = null;
                    incomingMacLength = 0;
                } else {
                    incomingMac = CryptoUtil.CreateKeyedHashAlgorithm(ByteSegments.JoinRange("", ByteSegments.Split(mac, "-"), 0, 2));
                    CryptoUtil.SetHmacKey(incomingMac, macKey);
                    incomingMacLength = CryptoUtil.GetHashSize(incomingMac);
                    if (mac.IndexOf("-96") > -1) {
                        incomingMacLength = 96;
                    }
                    incomingMacLength /= 8;
                }
                receivedMac = new byte[incomingMacLength];
                if (compression.Equals("zlib")) {
                    inflater = new Inflater();
                    inflateBuffer = new byte[65536];
                } else {
                    inflater = null;
                    inflateBuffer = null;
                }
                inflaterHeaderRead = false;
            } catch (CryptographicException ex) {
                throw new EngineException(1006, "Error calculating decryption keyset: " + EngineException.FormatMessage(ex));
            }
        }

        /// <summary>
        /// Without a counter this is a single block-transform call. With a counter, each block is
        /// the encrypted counter XORed with the input, after which the counter is incremented; the
        /// same path encrypts and decrypts. count must be a whole number of counter-sized blocks,
        /// since every pass writes a full block.
        /// </summary>
        protected internal int TransformPacket(ICryptoTransform transform, byte[] counter, byte[] input, int inputOffset, int count, byte[] output, int outputOffset) {
            if (counter == null) {
                return transform.TransformBlock(input, inputOffset, count, output, outputOffset);
            }
            int remaining = count;
            byte[] keystream = new byte[counter.Length];
            while (remaining > 0) {
                transform.TransformBlock(counter, 0, counter.Length, keystream, 0);
                for (int i = 0; i < counter.Length; i++) {
                    output[outputOffset + i] = (byte)(keystream[i] ^ input[inputOffset + i]);
                }
                outputOffset += counter.Length;
                inputOffset += counter.Length;
                remaining -= counter.Length;
                IncrementCounter(counter);
            }
            return count;
        }

        /// <summary>
        /// Treats the counter as big-endian 32-bit words and adds one to the last word. A word that
        /// would exceed 4294967295 becomes 0 and the carry moves to the word before it. Example: a
        /// last word of FFFFFFFF becomes 00000000 and the preceding word grows by one.
        /// </summary>
        private void IncrementCounter(byte[] counter) {
            int offset = counter.Length - 4;
            while (offset > 0) {
                long value = ByteSegments.ReadUInt(counter, offset, 4);
                value++;
                if (value <= 4294967295L) {
                    ByteSegments.WriteUInt(value, counter, offset, 4);
                    return;
                }
                value = 0L;
                ByteSegments.WriteUInt(value, counter, offset, 4);
                offset -= 4;
            }
        }

        /// <summary>
        /// Returns 0 when there is no certificate or it has no private key; otherwise returns the
        /// value of GetKeyType().
        /// </summary>
        protected internal int GetCertificateKeySize() {
            if (certificate == null || !certificate.HasPrivateKey()) {
                return 0;
            }
            return certificate.GetKeyType();
        }

        /// <summary>
        /// Encodes the certificate's public key as an SSH key blob. RSA gets the name, exponent and
        /// modulus; DSS gets the name, p, q, g and y. Each value is rebuilt as a positive BigNumber
        /// before ToByteArray, so it is written as a non-negative number.
        /// </summary>
        protected internal byte[] GetPublicKeyBlob() {
            ByteBuffer blob = new ByteBuffer();
            object parameters = GetKeyParameters(certificate, true);
            if (parameters is RSAParameters) {
                RSAParameters rsa = (RSAParameters)parameters;
                blob.WriteString(SshAlgorithms.SshRsa);
                blob.WriteLengthPrefixed(new BigNumber(1, rsa.Exponent).ToByteArray());
                blob.WriteLengthPrefixed(new BigNumber(1, rsa.Modulus).ToByteArray());
            } else {
                DSAParameters dsa = (DSAParameters)parameters;
                blob.WriteString(SshAlgorithms.SshDss);
                blob.WriteLengthPrefixed(new BigNumber(1, dsa.P).ToByteArray());
                blob.WriteLengthPrefixed(new BigNumber(1, dsa.Q).ToByteArray());
                blob.WriteLengthPrefixed(new BigNumber(1, dsa.G).ToByteArray());
                blob.WriteLengthPrefixed(new BigNumber(1, dsa.Y).ToByteArray());
            }
            return blob.ToArray();
        }

        /// <summary>
        /// Creates a direct-tcpip channel and opens it towards targetHost:targetPort, naming
        /// originHost:originPort as the originator.
        /// </summary>
        public SshChannel OpenForwardChannel(string targetHost, int targetPort, string originHost, int originPort) {
            SshChannel channel = CreateDirectChannel();
            StartForwardChannel(channel, targetHost, targetPort, originHost, originPort);
            return channel;
        }

        public void StartForwardChannel(SshChannel channel, string targetHost, int targetPort, string originHost, int originPort) {
            object[] arguments = new object[] { targetHost, targetPort, originHost, originPort };
            SendChannelOpen(channel, arguments);
        }

        protected internal SshChannel OpenChannel(string channelType) {
            return OpenChannelWithArgs(channelType, null);
        }

        protected internal SshChannel OpenChannelWithArgs(string channelType, object[] arguments) {
            SshChannel channel = CreateChannel(channelType);
            SendChannelOpen(channel, arguments);
            return channel;
        }

        /// <summary>
        /// Sends a channel open (90) with the type and three 32-bit fields:
        /// channel.GetWindowSize(), channel.GetRemainingWindow() and channel.GetMaxPacketSize().
        /// The tcpip types add host and port pairs, so arguments must then be string, int, string,
        /// int. The call blocks for a confirmation (91) or a failure (92).
        /// </summary>
        public void SendChannelOpen(SshChannel channel, object[] arguments) {
            string channelType = channel.GetChannelType();
            ByteBuffer packet = CreatePacket(90);
            packet.WriteString(channelType);
            packet.WriteInt32(channel.GetWindowSize());
            packet.WriteInt32(channel.GetRemainingWindow());
            packet.WriteInt32(channel.GetMaxPacketSize());
            if (ByteSegments.StringEquals(channelType, "direct-tcpip") || ByteSegments.StringEquals(channelType, "forwarded-tcpip")) {
                packet.WriteString((string)arguments[0]);
                packet.WriteInt32((int)arguments[1]);
                packet.WriteString((string)arguments[2]);
                packet.WriteInt32((int)arguments[3]);
            }
            ByteBuffer reply = SendAndWaitForAny(packet, new byte[] { 91, 92 });
            switch (GetPacketType(reply)) {
            case 91:
                // After the recipient id that GetChannelFromPacket consumes, a confirmation
                // carries the peer's channel id, its initial window (read as an unsigned 32-bit
                // value) and its maximum packet size.
                channel = GetChannelFromPacket(reply, false);
                channel.SetRemoteWindow(reply.ReadInt32(), reply.ReadInteger(4), reply.ReadInt32());
                LogMessage("Successfully opened \"" + channel.GetChannelType() + "\" channel [" + channel.GetChannelName() + "].");
                OnChannelOpened(channel);
                break;
            case 92:
                // On failure the channel is dropped from Channels and the open throws.
                channel = GetChannelFromPacket(reply, false);
                Channels.Remove(channel.GetChannelName());
                throw new EngineException(1020, "Could not open channel.");
            }
        }

        public SshChannel CreateDirectChannel() {
            return CreateChannel("direct-tcpip");
        }

        /// <summary>
        /// Finds a free id from 0 to 99, starting at LastChannelId and wrapping; if every id is
        /// taken it throws. Example: LastChannelId 5 with 5 and 6 in use picks 7. The channel gets
        /// maxWindowSize and maxPacketSize as local limits and is registered before any message is
        /// sent.
        /// </summary>
        public virtual SshChannel CreateChannel(string channelType) {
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
            channel.SetLocalWindow(id, maxWindowSize, maxPacketSize);
            ThreadWaiter.SetValue(Channels, "" + id, channel);
            return channel;
        }

        /// <summary>
        /// Throws for an id not in Channels instead of returning null.
        /// </summary>
        protected internal SshChannel GetChannel(string channelId) {
            if (!Channels.ContainsKey(channelId)) {
                throw new EngineException(1021, "Invalid channel id.");
            }
            return (SshChannel)ThreadWaiter.GetValue(Channels, channelId);
        }

        /// <summary>
        /// Reads the recipient channel id at the current position and looks it up. With
        /// consumeWindow, the packet's length is charged to the local window. An exhausted window
        /// is refilled at once only while keys are active; during key exchange the NEWKEYS handler
        /// refills it instead.
        /// </summary>
        protected internal SshChannel GetChannelFromPacket(ByteBuffer packet, bool consumeWindow) {
            string channelId = "" + packet.ReadInt32();
            if (!Channels.ContainsKey(channelId)) {
                throw new EngineException(1023, "Received channel message with an invalid channel id.");
            }
            SshChannel channel = (SshChannel)ThreadWaiter.GetValue(Channels, channelId);
            if (consumeWindow) {
                int length = packet.GetLength();
                channel.ConsumeWindow(length);
                if (channel.GetRemainingWindow() <= 0 && KexState == 4) {
                    SendWindowAdjust(channel);
                }
            }
            return channel;
        }

        /// <summary>
        /// Tops the local window back up to maxWindowSize. The amount is maxWindowSize minus what
        /// remains, so 0 remaining with the default sends 1048576.
        /// </summary>
        protected internal void SendWindowAdjust(SshChannel channel) {
            int amount = maxWindowSize - channel.GetRemainingWindow();
            ByteBuffer packet = CreatePacket(93);
            packet.WriteInt32(channel.GetRemoteChannelId());
            packet.WriteInt32(amount);
            SendPacket(packet);
            channel.GrowWindow(amount);
        }

        /// <summary>
        /// Sends EOF and then close. The channel stays in Channels here.
        /// </summary>
        public void DisposeChannel(SshChannel channel) {
            channel.SendEof();
            channel.SendClose();
        }

        /// <summary>
        /// Sends a service request (5) and blocks until the accept message (6) arrives.
        /// </summary>
        protected internal void RequestService(string serviceName) {
            LogMessage("Requesting service: \"" + serviceName + "\".");
            ByteBuffer packet = CreatePacket(5);
            packet.WriteString(serviceName);
            SendAndWaitForType(packet, 6);
            LogMessage("Service request \"" + serviceName + "\" accepted.");
        }

        /// <summary>
        /// Asks the subclass's NegotiateAlgorithm. A null result fails the session, and the error
        /// lists everything the peer offered for that slot.
        /// </summary>
        private string SelectAlgorithm(string[] local, string[] remote, string kind) {
            string selected = NegotiateAlgorithm(local, remote);
            if (selected == null) {
                throw new EngineException(1003, "Could not negotiate " + kind + " algorithm. Remote host supports the following algorithms: \"" + ByteSegments.Join(remote, ",") + "\".");
            }
            LogMessage("Selected " + kind + " algorithm \"" + selected + "\".");
            return selected;
        }

        /// <summary>
        /// Returns the first entry of preferred that also appears in available, so the order of
        /// preferred decides. Example: preferred {a, b} and available {b, a} give a; with no common
        /// entry the result is null.
        /// </summary>
        protected internal static string FindCommonAlgorithm(string[] preferred, string[] available) {
            for (int i = 0; i < preferred.Length; i++) {
                for (int j = 0; j < available.Length; j++) {
                    if (ByteSegments.StringEquals(preferred[i], available[j])) {
                        return preferred[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the type byte from index 0 of the packet buffer.
        /// </summary>
        public static int GetPacketType(ByteBuffer packet) {
            return packet.ByteAt(0);
        }

        protected internal virtual void OnWindowAdjust(SshChannel channel, int amount) {
            channel.GrowRemoteWindow(amount);
        }

        /// <summary>
        /// Handles the transport and connection messages the session processes itself and returns
        /// true. Any other type returns false, so f queues the packet for WaitForResponse. f calls
        /// this for every packet, and WaitForResponse calls it again for queued packets it passes
        /// over.
        /// </summary>
        protected internal virtual bool DispatchPacket(ByteBuffer packet) {
            SshChannel channel = null;
            switch (GetPacketType(packet)) {
            // Channel data (94) and extended data (95) are charged against the local window; other
            // channel messages are not.
            case 94:
                OnChannelData(GetChannelFromPacket(packet, true), packet);
                break;
            case 93:
                channel = GetChannelFromPacket(packet, false);
                OnWindowAdjust(channel, packet.ReadInt32());
                break;
            // Channel request (98): the subclass decides through accepted[0]. A success (99) or
            // failure (100) reply goes out only when want_reply is set. An accepted request is
            // also passed to OnUnhandledChannelRequest.
            case 98: {
                channel = GetChannelFromPacket(packet, false);
                string requestType = packet.ReadPrefixedString();
                bool wantReply = packet.ReadBool();
                bool[] accepted = new bool[1];
                OnChannelRequest(channel, requestType, packet, accepted);
                if (wantReply) {
                    ByteBuffer reply = null;
                    if (accepted[0]) {
                        reply = CreatePacket(99);
                    } else {
                        reply = CreatePacket(100);
                    }
                    reply.WriteInt32(channel.GetRemoteChannelId());
                    channel.SendPacket(reply);
                }
                if (accepted[0]) {
                    OnUnhandledChannelRequest(channel, requestType, packet);
                }
                break;
            }
            case 95:
                OnChannelExtendedData(GetChannelFromPacket(packet, true), packet);
                break;
            case 96:
                channel = GetChannelFromPacket(packet, false);
                LogMessage("Reached end of data channel [" + channel.GetChannelName() + "].");
                OnChannelEof(channel);
                break;
            // KEXINIT (20) with keys active is a peer-started rekey, so the local list is sent
            // first. In state 0 the local list has already gone out, and any other state is an
            // error. State 1 then marks the peer's list as read.
            case 20:
                if (KexState == 4) {
                    LogMessage("Server requested renegotiation of SSH session keys. Beginning key exchange.");
                    SendAlgorithmList();
                } else if (KexState != 0) {
                    throw new EngineException(13003, "Received unexpected message SSH_MSG_KEXINIT during kex exchange.");
                }
                ReadRemoteAlgorithmList(packet);
                KexState = 1;
                break;
            // NEWKEYS (21) is valid only in state 3. After the inbound keys switch, state 4
            // releases waiting senders and the rekey count restarts. Channels whose windows ran
            // out during the exchange then get their adjustment.
            case 21: {
                if (KexState != 3) {
                    throw new EngineException(13003, "Received unexpected message SSH_MSG_NEWKEYS.");
                }
                ActivateInboundKeys();
                if (SendLocalKeysAfterRemoteKeys) {
                    OnKeyExchangeComplete();
                }
                LogMessage("Key exchange complete.");
                KexState = 4;
                bytesSinceRekey = 0L;
                IEnumerator enumerator = ThreadWaiter.GetEnumerator(Channels.Values);
                while (enumerator.MoveNext()) {
                    SshChannel item = (SshChannel)enumerator.Current;
                    if (item.GetRemainingWindow() <= 0) {
                        SendWindowAdjust(item);
                    }
                }
                break;
            }
            // Channel close (97): the session replies with EOF and close through DisposeChannel.
            // It then removes the Channels entry keyed by channel.GetWindowSize() and notifies the
            // subclass.
            case 97:
                channel = GetChannelFromPacket(packet, false);
                DisposeChannel(channel);
                Channels.Remove("" + channel.GetWindowSize());
                LogMessage("SSH channel [" + channel.GetChannelName() + "] closed.");
                OnChannelClosed(channel);
                break;
            // Disconnect (1): the reason, description and language tag are read, the tag is
            // discarded, and the connection is closed.
            case 1: {
                int reason = packet.ReadInt32();
                string description = packet.ReadPrefixedString();
                packet.ReadPrefixedString();
                LogMessage("Disconnected: [" + reason + "] " + description);
                CloseConnection(false, false);
                break;
            }
            // Ignore (2) is consumed without action.
            case 2:
                break;
            case 80: {
                // A global request from the server (keepalive, host key notice). A client grants
                // none, so it answers with failure when the server wants a reply.
                packet.ReadPrefixedString();
                if (packet.ReadBool()) {
                    SendPacket(CreatePacket(82));
                }
                break;
            }
            // Channel open from the peer (90): the common fields are read here, and the
            // type-specific remainder stays in packet for OnChannelOpenRequest.
            case 90: {
                string channelType = packet.ReadPrefixedString();
                int senderChannel = packet.ReadInt32();
                long windowSize = packet.ReadInteger(4);
                int maxPacketSize = packet.ReadInt32();
                OnChannelOpenRequest(channelType, senderChannel, windowSize, maxPacketSize, packet);
                break;
            }
            default:
                return false;
            }
            return true;
        }

        /// <summary>
        /// A channel the server opens (message 90); packet is positioned at the type-specific
        /// fields. A client takes none unless a subclass accepts it, so the default answers with
        /// an open failure (reason 1, administratively prohibited).
        /// </summary>
        protected internal virtual void OnChannelOpenRequest(string channelType, int senderChannel, long windowSize, int maxPacketSize, ByteBuffer packet) {
            LogMessage("Refused \"" + channelType + "\" channel opened by the remote host.");
            ByteBuffer reply = CreatePacket(92);
            // The refusal is addressed to the peer's sender channel, since no local channel is
            // created for it.
            reply.WriteInt32(senderChannel);
            reply.WriteInt32(1);
            reply.WriteString("Channel type not accepted.");
            reply.WriteString("");
            SendPacket(reply);
        }

        /// <summary>
        /// Copies count bytes after those already stored, then decrypts in place whatever whole
        /// blocks are still undecrypted. Example: with block 16, 40 bytes stored and 16 decrypted,
        /// (40 - 16) / 16 * 16 = 16 more are decrypted, and 8 wait for the rest of their block.
        /// </summary>
        private void AppendReceived(byte[] data, int offset, int count) {
            try {
                ArrayHelper.Copy(data, offset, receiveBuffer, receivedCount, count);
            } catch (Exception ex) {
                throw new EngineException(ex, 1015, "Packet processing failed: " + EngineException.FormatMessage(ex));
            }
            receivedCount += count;
            if (decryptor != null) {
                int available = (receivedCount - decryptedCount) / decryptBlockSize * decryptBlockSize;
                if (available > 0) {
                    try {
                        decryptedCount += TransformPacket(decryptor, CounterIn, receiveBuffer, decryptedCount, available, receiveBuffer, decryptedCount);
                    } catch (Exception ex) {
                        throw new EngineException(1015, "Packet decryption failed: " + EngineException.FormatMessage(ex));
                    }
                }
            }
        }

        /// <summary>
        /// Feeds raw received bytes through the packet-reassembly state machine, which persists
        /// across calls. A packet or its MAC may be split between calls, and one call may carry
        /// several packets. Each complete packet is verified, inflated if needed, dispatched or
        /// queued, and counted toward rekeying. Nothing runs once the connection is closing, and
        /// errors go to SetError.
        /// </summary>
        public override void f(byte[] data, bool endOfStream) {
            try {
                if (IsClosing()) {
                    return;
                }
                int remaining = data.Length;
                int offset = 0;
                while (remaining > 0) {
                    int count = 0;
                    if (receiveState == 0) {
                        receivedMacCount = 0;
                        decryptedCount = 0;
                        receivedCount = 0;
                        packetLength = 0;
                        receiveState = 1;
                    }
                    if (receiveState == 1) {
                        // The first block is gathered on its own so that, once decrypted, its
                        // first four bytes give the packet length.
                        count = Math.Min(remaining, decryptBlockSize - receivedCount);
                        AppendReceived(data, offset, count);
                        offset += count;
                        remaining -= count;
                        if (receivedCount < decryptBlockSize) {
                            continue;
                        }
                        // Adds 4 to packet_length for the length field itself. The check rejects
                        // totals below one block or 6 bytes, and totals above the larger window or
                        // packet limit plus 65536.
                        packetLength = ByteSegments.ReadInt32(receiveBuffer, 0) + 4;
                        if (packetLength < decryptBlockSize || packetLength < 6 || packetLength > Math.Max(maxWindowSize, maxPacketSize) + 65536) {
                            throw new EngineException(1015, "SSH packet verification failed: invalid packet length (sequence number " + incomingSequence + ").");
                        }
                        // A longer packet gets a new buffer that keeps the bytes already read. The
                        // buffer is never shrunk afterwards.
                        if (packetLength > receiveBuffer.Length) {
                            byte[] larger = new byte[packetLength];
                            ArrayHelper.Copy(receiveBuffer, 0, larger, 0, receivedCount);
                            receiveBuffer = larger;
                        }
                        receiveState = 2;
                    }
                    if (receiveState == 2) {
                        count = Math.Min(remaining, packetLength - receivedCount);
                        AppendReceived(data, offset, count);
                        offset += count;
                        remaining -= count;
                        if (receivedCount < packetLength) {
                            continue;
                        }
                        receiveState = 3;
                    }
                    // MAC bytes follow the packet in clear and go straight to receivedMac,
                    // bypassing decryption. When they are split across calls, state 3 skips the
                    // earlier stages on the next call and resumes here.
                    if (incomingMacLength > 0) {
                        count = Math.Min(remaining, incomingMacLength - receivedMacCount);
                        ArrayHelper.Copy(data, offset, receivedMac, receivedMacCount, count);
                        receivedMacCount += count;
                        offset += count;
                        remaining -= count;
                    }
                    if (receivedMacCount < incomingMacLength) {
                        continue;
                    }
                    // The expected MAC covers the sequence number and the decrypted packet. Only
                    // the first incomingMacLength bytes are compared.
                    if (incomingMac != null) {
                        incomingMac.Initialize();
                        byte[] sequence = ByteSegments.Int32ToBytes(incomingSequence);
                        incomingMac.TransformBlock(sequence, 0, sequence.Length, sequence, 0);
                        incomingMac.TransformBlock(receiveBuffer, 0, packetLength, receiveBuffer, 0);
                        incomingMac.TransformFinalBlock(CodecBase.EmptyBytes, 0, 0);
                        byte[] expected = CryptoUtil.GetHash(incomingMac);
                        for (int i = 0; i < incomingMacLength; i++) {
                            if (expected[i] != receivedMac[i]) {
                                throw new EngineException(1015, "SSH packet verification failed: HMAC mismatch (sequence number " + incomingSequence + ").");
                            }
                        }
                    }
                    // The padding length at offset 4 must leave room for the type byte, so it can
                    // be at most packetLength - 6; packetLength 32 allows up to 26.
                    if (receiveBuffer[4] > packetLength - 6) {
                        throw new EngineException(1015, "SSH packet verification failed: invalid padding length (sequence number " + incomingSequence + ").");
                    }
                    incomingSequence++;
                    // The payload starts at offset 5 and excludes padding: packetLength 32 with
                    // padding 7 leaves 20 bytes.
                    byte[] payload = ByteSegments.CopyRange(receiveBuffer, 5, packetLength - 5 - receiveBuffer[4]);
                    int position = 0;
                    if (inflater != null) {
                        // The first compressed payload must start with a two-byte zlib header,
                        // checked four ways. The first byte's low four bits must be 8 and the byte
                        // must be at most 127. Bit 32 of the second byte, the dictionary flag,
                        // must be clear. Read as one big-endian number, the two bytes must divide
                        // by 31.
                        if (!inflaterHeaderRead) {
                            string error = null;
                            int method = payload[position++] & 255;
                            int flags = payload[position++] & 255;
                            if ((method & 15) != 8) {
                                error = "Unsupported compression algorithm, or stream is not in zlib format.";
                            } else if (method > 127) {
                                error = "Unsupported LZ77 window size.";
                            } else if ((flags & 32) == 32) {
                                error = "Dictionaries are not supported.";
                            } else if (((method << 8) + flags) % 31 != 0) {
                                error = "FCHECK value is incorrect.";
                            }
                            if (error != null) {
                                throw new EngineException(1016, error);
                            }
                            inflaterHeaderRead = true;
                        }
                        inflater.SetInput(payload, position, payload.Length - position);
                        int inflated = 0;
                        // Inflates into inflateBuffer until no input remains; the inflated bytes
                        // replace payload.
                        do {
                            inflated += inflater.Inflate(inflateBuffer, inflated, inflateBuffer.Length - inflated);
                        } while (inflater.GetRemainingInput() > 0);
                        payload = ByteSegments.CopyRange(inflateBuffer, 0, inflated);
                    }
                    receiveState = 0;
                    // The type byte stays at index 0. ReadByte moves the read position past it, so
                    // handlers begin at the message fields.
                    ByteBuffer packet = new ByteBuffer(payload);
                    packet.ReadByte();
                    LogPacket(packet, false);
                    // Unhandled packets are queued, and SyncRoot is then pulsed so waiters
                    // re-check the queue and KexState.
                    if (!DispatchPacket(packet)) {
                        incomingPackets.Add(packet);
                    }
                    ThreadWaiter.PulseAll(SyncRoot);
                    // Incoming bytes count toward the same rekey threshold as outgoing ones.
                    if (KexState == 4) {
                        bytesSinceRekey += packetLength;
                        if (bytesSinceRekey >= rekeyThreshold) {
                            LogMessage("Key renegotiation threshold exceeded. Beginning key renegotiation.");
                            SendAlgorithmList();
                        }
                    }
                }
            } catch (Exception ex) {
                SetError(ex is EngineException ? (EngineException)ex : new EngineException(ex));
            }
        }

        /// <summary>
        /// Writes a hex dump when logPackets is set. Outgoing packets skip their five header bytes,
        /// so both directions start at the type byte. Each row shows an offset, 16 hex values and
        /// the bytes as text, with anything outside 32 to 126 printed as a dot. The count is padded
        /// with blanks to whole rows, so 20 bytes fill two rows.
        /// </summary>
        private void LogPacket(ByteBuffer packet, bool outgoing) {
            if (!logPackets) return;
            TextBuilder text = new TextBuilder();
            TextBuilder ascii = new TextBuilder();
            text.Append(outgoing ? "Outgoing" : "Incoming");
            text.Append(" packet type ");
            int start = outgoing ? 5 : 0;
            byte[] buffer = packet.GetBuffer();
            int length = packet.GetLength() - start;
            int rounded = length + (16 - length % 16);
            text.Append(buffer[start]);
            text.Append(".");
            int index = 0;
            while (index < rounded) {
                text.Append(CodecBase.NewLine);
                text.Append(ByteSegments.ToHex((long)index, 4, true));
                text.Append("  ");
                ascii.Truncate(0);
                for (int column = 0; column < 16; column++) {
                    char shown;
                    if (index < length) {
                        byte value = buffer[start + index];
                        text.Append(ByteSegments.ToHex((long)value, 1, true));
                        shown = value >= 32 && value <= 126 ? (char)value : '.';
                    } else {
                        text.Append("  ");
                        shown = ' ';
                    }
                    text.Append(' ');
                    ascii.Append(shown);
                    index++;
                }
                text.Append("  ").Append(ascii.ToText());
            }
            LogMessage(text.ToText());
        }

        /// <summary>
        /// The default EOF (96) and extended-data (95) handlers ignore the message.
        /// </summary>
        protected internal virtual void OnChannelEof(SshChannel channel) {
        }

        protected internal virtual void OnChannelExtendedData(SshChannel channel, ByteBuffer packet) {
        }

        /// <summary>
        /// Written once in front of the first compressed outgoing data after each
        /// InitializeEncryption.
        /// </summary>
        private static byte[] ZlibHeader = new byte[] { 120, 156 };
        protected internal static string VersionPatternText = "SSH-(1.99|2.0)-(.*)";
        /// <summary>
        /// Built once from VersionPatternText and shared by IsValidVersionString.
        /// </summary>
        private static RegexMatcher versionMatcher = new RegexMatcher(VersionPatternText, 4);
    }
}
