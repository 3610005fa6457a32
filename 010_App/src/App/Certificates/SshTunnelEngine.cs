/*
 * Remote (reverse) port forwarding engine. After logon it asks the server to listen on an address
 * and port ("tcpip-forward" global request). Each connection the server accepts there arrives as a
 * "forwarded-tcpip" channel that the server opens; the engine offers it to the ISshTunnelEvents sink
 * of the core object, which accepts or refuses it and then exchanges data on it by channel id.
 */
using System;

namespace App.Certificates {
    internal sealed class SshTunnelEngine : SshClient
    {
        private ISshTunnelEvents events = null;

        public SshTunnelEngine(object sshCore, object parentControl) : base(sshCore, parentControl)
        {
            if(sshCore is ISshTunnelEvents) {
                events = (ISshTunnelEvents)sshCore;
            }
        }
        public override void AttachListeners(object core)
        {
            if(core is ISshTunnelEvents) {
                events = (ISshTunnelEvents)core;
            }
            base.AttachListeners(core);
        }

        /// <summary>
        /// The component's names for the session settings SshClient and SshSessionBase keep under
        /// their own names (host in SetBanner, password in SetCompressionAlgorithms, user in
        /// SetUserName, host key in SetExpectedHostKey).
        /// </summary>
        public void SetSshHost(string host)
        {
            SetBanner(host);
        }
        public string GetSshUser()
        {
            return base.GetCompressionAlgorithms();
        }
        public void SetSshUser(string user)
        {
            SetUserName(user);
        }
        public string GetSshPassword()
        {
            return base.GetEncryptionAlgorithms();
        }
        public void SetSshPassword(string password)
        {
            base.SetCompressionAlgorithms(password);
        }
        public int GetSshAuthMode()
        {
            return base.GetKeyExchangeAlgorithms();
        }
        public void SetSshAuthMode(int mode)
        {
            SetAuthMethod(mode);
        }
        public CertificateData GetAcceptServerHostKey()
        {
            return base.GetHostName();
        }
        public void SetAcceptServerHostKey(CertificateData key)
        {
            SetExpectedHostKey(key);
        }
        public bool GetConnected()
        {
            return JM();
        }
        public void SetConnected(bool connect)
        {
            ToggleConnection(connect);
        }
        public void Logon(string host, int port)
        {
            ConnectWithCredentials(host, port);
        }
        public void Logoff()
        {
            ToggleConnection(false);
        }
        public void ExchangeKeys()
        {
            PerformKeyExchange();
        }

        /// <summary>
        /// Asks the server to listen on address and port and forward what it accepts there. Port
        /// 0 lets the server choose; the port it chose is logged. A refusal is error 1033.
        /// </summary>
        public void RequestTcpIpForwarding(string address, int port)
        {
            ByteBuffer reply = SendGlobalRequest("tcpip-forward", address, port);
            if(port == 0) {
                port = reply.ReadInt32();
            }
            LogMessage("Server is forwarding connections from " + address + ":" + port + ".");
        }
        public void CancelTcpIpForwarding(string address, int port)
        {
            SendGlobalRequest("cancel-tcpip-forward", address, port);
            LogMessage("Server stopped forwarding connections from " + address + ":" + port + ".");
        }
        private ByteBuffer SendGlobalRequest(string requestType, string address, int port)
        {
            ByteBuffer request = SshSessionBase.CreatePacket(80);
            request.WriteString(requestType);
            request.WriteBool(true);
            request.WriteString(address);
            request.WriteInt32(port);
            ByteBuffer reply = SendAndWaitForAny(request, new byte[]{81, 82});
            if(SshSessionBase.GetPacketType(reply) == 82) {
                throw new EngineException(1033, "Server refused \"" + requestType + "\" for " + address + ":" + port + ".");
            }
            return reply;
        }

        /// <summary>
        /// A "forwarded-tcpip" channel is offered to the sink, which sees it accepted by default;
        /// an accepted channel is confirmed (message 91) and then reported as opened. Refused
        /// channels and channels of any other type get the base class's open failure.
        /// </summary>
        protected internal override void OnChannelOpenRequest(string channelType, int senderChannel, long windowSize, int maxPacketSize, ByteBuffer packet)
        {
            if(!channelType.Equals("forwarded-tcpip")) {
                base.OnChannelOpenRequest(channelType, senderChannel, windowSize, maxPacketSize, packet);
                return;
            }
            string connectedAddress = packet.ReadPrefixedString();
            int connectedPort = packet.ReadInt32();
            string originAddress = packet.ReadPrefixedString();
            int originPort = packet.ReadInt32();
            SshChannel channel = CreateChannel(channelType);
            bool[] accept = new bool[]{true};
            if(events != null) {
                events.OnTunnelRequest(channel.GetChannelName(), channelType, connectedAddress, connectedPort, originAddress, originPort, accept);
            }
            if(!accept[0]) {
                Channels.Remove(channel.GetChannelName());
                base.OnChannelOpenRequest(channelType, senderChannel, windowSize, maxPacketSize, packet);
                return;
            }
            channel.SetRemoteWindow(senderChannel, windowSize, maxPacketSize);
            ByteBuffer reply = SshSessionBase.CreatePacket(91);
            reply.WriteInt32(senderChannel);
            reply.WriteInt32(channel.GetWindowSize());
            reply.WriteInt32(channel.GetRemainingWindow());
            reply.WriteInt32(channel.GetMaxPacketSize());
            SendPacket(reply);
            LogMessage("Accepted \"" + channelType + "\" channel [" + channel.GetChannelName() + "] from " + originAddress + ":" + originPort + ".");
            OnChannelOpened(channel);
        }

        /// <summary>
        /// These overrides only forward to the sink and do nothing when none is attached.
        /// </summary>
        protected internal override void OnChannelOpened(SshChannel channel)
        {
            if(events != null) {
                events.OnChannelOpened(channel.GetChannelName());
            }
        }
        protected internal override void OnChannelClosed(SshChannel channel)
        {
            if(events != null) {
                events.OnChannelClosed(channel.GetChannelName());
            }
        }
        protected internal override void OnChannelEof(SshChannel channel)
        {
            if(events != null) {
                events.OnChannelEof(channel.GetChannelName());
            }
        }
        protected internal override void OnChannelData(SshChannel channel, ByteBuffer data)
        {
            if(events != null) {
                events.OnChannelData(channel.GetChannelName(), data.ReadPrefixedBytes());
            }
        }
        protected internal override void OnUnhandledChannelRequest(SshChannel channel, string requestType, ByteBuffer data)
        {
            if(events != null) {
                events.OnChannelRequested(channel.GetChannelName(), requestType, data.ToArray());
            }
        }
        public override void OnStatusMessage(int statusCode, string description)
        {
            if(events != null) {
                events.OnConnected(statusCode, description);
            }
        }
        public override void OnServiceEvent(string description, int statusCode, string data, string detailedData)
        {
            if(events != null) {
                events.OnConnectionStatus(description, statusCode, data);
            }
        }
        public override void OnDisconnect(int statusCode, string description)
        {
            if(events != null) {
                events.OnDisconnected(statusCode, description);
            }
            base.OnDisconnect(statusCode, description);
        }
        public override void OnErrorOccurred(int errorCode, string description)
        {
            if(events != null) {
                events.OnError(errorCode, description);
            }
        }
    }
}
