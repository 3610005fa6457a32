/*
 * Forwards local TCP connections through an SSH server: PortForwarder accepts sockets as a
 * SocketServer, and ForwarderEvents is the SSH client whose callbacks it receives. For each
 * accepted connection a direct SSH channel is opened, and two hashtables map the host string to
 * the channel name and back. Local data flows out through SendDataToChannel, and channel data
 * comes back through OnChannelData, then RouteChannelData, to the socket. Teardown from either
 * side removes its own map entry and then waits for the other side to remove the matching one.
 * Most public accessors keep no state here and forward to the SSH session object.
 */
using System;
using App.Certificates;
namespace App.Certificates {
	/// <summary>
	/// Reports events to an IForwarderSink only when the constructor's first argument implements
	/// that interface, and checks for null before every notification.
	/// </summary>
	internal sealed class PortForwarder : SocketServer {
		private string remoteHost = CodecBase.EmptyString;
		private int forwardPort = 0;
		/// <summary>
		/// Maps local connection host to SSH channel name; hostsByChannel below holds the reverse
		/// mapping, and both must change together.
		/// </summary>
		private System.Collections.Hashtable channelsByHost = new System.Collections.Hashtable();
		private System.Collections.Hashtable hostsByChannel = new System.Collections.Hashtable();
		/// <summary>
		/// Set through the ShutdownChannelOutputOnEOF config key; AbortChannel reads it.
		/// </summary>
		private bool shutdownOutputOnEof = false;
		private ForwarderEvents events = null;
		private IForwarderSink sink = null;

		public PortForwarder(object s, object p) : base(s, p) {
			if (s is IForwarderSink) {
				sink = (IForwarderSink) s;
			}
			// The SSH client gets this forwarder as its owner, so its callbacks come back to the
			// handlers below.
			events = new ForwarderEvents(this, p);

			JA(CodecBase.EmptyBytes);
		}

		public override void CloseAllConnections() {
			base.CloseAllConnections();
			events.I(false, false);
		}

		public void SetUserName(string pName) {
			events.SetBanner(pName);
		}

		public string GetUserName() {
			return ((SshSessionBase)events).GetHostName();
		}

		public void SetPort(int pPort) {
			events.SetReadTimeout(pPort);
		}

		public int GetPort() {
			return ((SshSessionBase)events).GetReadTimeout();
		}


		public void SetRemoteHost(string pName) {
			remoteHost = pName;
		}

		public string GetRemoteHost() {
			return remoteHost;
		}


		public void SetForwardPort(int pPort) {
			forwardPort = pPort;
		}

		public int GetForwardPort() {
			return forwardPort;
		}


		public void SetProxySettings(CertificateData pType) {
			events.SetExpectedHostKey(pType);
		}

		public CertificateData GetProxySettings() {
			return events.GetHostName();
		}

		public void SetTimeout(int pValue) {
			events.SetAuthMethod(pValue);
		}

		public int GetTimeout() {
			return events.GetKeyExchangeAlgorithms();
		}

		public void SetKeyStore(CertificateData pType) {
			events.SetCertificate(pType);
		}

		public CertificateData GetKeyStore() {
			return ((SshSessionBase)events).GetCertificate();
		}

		public void SetSshPassword(string pUser) {
			((SshSessionBase)events).SetCompressionAlgorithms(pUser);
		}

		public string GetSshPassword() {
			return ((SshSessionBase)events).GetCompressionAlgorithms();
		}

		public void SetHostName(string pName) {
			events.SetEncryptionAlgorithms(pName);
		}

		public string GetHostName() {
			return ((SshSessionBase)events).GetEncryptionAlgorithms();
		}

		public void SetCertificate(string pURL) {
			events.SetUserName(pURL);
		}

		public string GetCertificate() {
			return events.GetCompressionAlgorithms();
		}


		public void SetLogFile(string pFingerPrint) {
			events.SetCompressionAlgorithms(pFingerPrint);
		}

		public string GetLogFile() {
			return events.GetEncryptionAlgorithms();
		}


		public override FirewallSettings Jf() {
			return events.Jf();
		}

		public override void c(FirewallSettings pValue) {
			events.c(pValue);
		}

		public override void StartListening(bool pValue) {
			// Returns early when the requested state matches the current one, so the SSH
			// connection is not toggled twice.
			if (((TcpServer)this).IsListening2() == pValue) {
				return;
			}

			if (pValue){
				// Connects the SSH session before listening starts; if ToggleConnection throws,
				// base.StartListening is not reached.
				if (!events.JM()){
					events.ToggleConnection(true);
				}
			} else {			
				// Disconnects the SSH session before the listener itself stops.
				events.ToggleConnection(false);
			}
			base.StartListening(pValue);
		}

		/// <summary>
		/// SSH and Kerberos configuration keys go to the SSH session. ShutdownChannelOutputOnEOF is
		/// handled here; when IsQuery() is true it is read back as text, and otherwise it is set.
		/// </summary>
		protected internal override string ApplyConfig(ChannelOptions pp) {
			if (pp.NameEquals("AuthModeList") || pp.NameEquals("AcceptAnyServerCert") || pp.NameEquals("SSHAcceptAnyServerHostKey") || pp.NameEquals("SSHAcceptServerHostKeyFingerPrint") || pp.NameEquals("KerberosRealm") || pp.NameEquals("KerberosDelegation") || pp.NameEquals("KerberosSPN") || pp.NameEquals("KeyRenegotiationThreshold")) {
				return events.ApplyConfig(pp);
			}
			if (pp.NameEquals("ShutdownChannelOutputOnEOF")) {
				if (pp.IsQuery()) {
					// Concatenation gives the .NET text of the bool, for example "True" after the
					// option is set to true.
					return "" + shutdownOutputOnEof;
				}

				shutdownOutputOnEof = pp.GetBoolValue();
				return "";
			}
			
			return base.ApplyConfig(pp);
		}

		public byte[] EncryptData(byte[] pData, string pPassphrase) {
			return events.EncodeBytes(pData, pPassphrase);
		}

		public string EncodeData(byte[] pData, string pPassphrase) {
			return events.DecodeBytes(pData, pPassphrase);
		}

		public byte[] SignData(byte[] pData, string pKeyFingerprint, string pAlgorithm) {
			return events.ComputeHmac(pData, pKeyFingerprint, pAlgorithm);
		}

		public string ConvertData(byte[] pPublicKey) {
			return events.BytesToText(pPublicKey);
		}

		public byte[] LoadBytes(string pFileName) {
			return events.TextToBytes(pFileName);
		}

		protected internal override void OnDisconnected(string pHost, int pPort, string pDesc) {
			if (sink != null) {
				sink.OnConnected(pHost, pPort, pDesc);
			}

			// Sets up forwarding only when pPort is 0; any other value only notifies the sink.
			if (pPort == 0) {
				ChannelBase connection = GetConnection(pHost);
				try {
					if (!events.JM()){
						events.ToggleConnection(true);
					}
				} catch (EngineException bCE) {
                    string strDescription = "Error connecting to SSH server: " + EngineException.FormatMessage(bCE);
					OnError("", bCE.GetCode(), strDescription);
					events.ToggleConnection(false);
					connection.I(false, false);
					return;
				}

				try {

					if (!events.JM()){
						events.ToggleConnection(true);
					}

					// Both maps are filled before StartForwardChannel, because RouteChannelData
					// drops data for any channel name it cannot find in hostsByChannel.
					SshChannel channel = events.CreateDirectChannel();
					string channelName = channel.GetChannelName();

					ThreadWaiter.SetValue(channelsByHost, pHost, channelName);

					ThreadWaiter.SetValue(hostsByChannel, channelName, pHost);
					
					events.StartForwardChannel(channel, remoteHost, forwardPort, connection.Je(), connection.JQ());
				} catch (System.Exception e) {
					OnLocalError(1201, "Error forwarding connection: " + EngineException.FormatMessage(e));
					connection.I(false, false);
				}
			}
		}
		
		protected internal override void OnAccepting(string pHost, int pPort, bool[] pAccept) {			
			if (sink != null) {
				sink.OnConnectionRequest(pHost, pPort, pAccept);
			}
		}
		
		protected internal override void OnDataSent(string pHost, byte[] pData, bool pEof) {
			if (sink != null){
				sink.OnDataIn(pHost, pData, pEof);
			}

			// Data from a host with no channel reaches only the sink and is not forwarded.
			if (channelsByHost.ContainsKey(pHost)) {
				string channelName = (string) ThreadWaiter.GetValue(channelsByHost, pHost);

				try {

					events.SendDataToChannel(channelName, pData);

					// On end of stream, a second send follows the data with the bytes that ks()
					// returns.
					if (pEof){ 
						events.SendDataToChannel(channelName, ks());
					}		
				}
				catch (System.Exception e) {
					EngineException aEx = new EngineException(e);
					// The channel name, not the host, is passed as the first OnError argument.
					OnError(channelName, aEx.GetCode(), "Error forwarding plaintext connection data: " + aEx.GetDescription());
				}
			}
		}
		
		protected internal override void OnConnectionDropped(string pHost, int pCode, string pDesc) {
			if (channelsByHost.ContainsKey(pHost)) {
				string channelName = (string) ThreadWaiter.GetValue(channelsByHost, pHost);
				// Removes this side's entry first, so CloseChannel (which waits for it to
				// disappear) can finish.
				channelsByHost.Remove(pHost);
				
				try {
					events.CloseChannel(channelName);

					// Loops until CloseChannel removes the reverse entry, calling WaitRemaining on
					// each pass.
					while (hostsByChannel.ContainsKey(channelName)) {
						((TimedCodec)this).WaitRemaining();
					} 
				} catch (System.Exception e) {
					OnLocalError(1200, "Error closing channel: " + EngineException.FormatMessage(e));

				}
			}
			if (sink != null) {
				// The sink is told about the disconnect even when no channel was mapped or closing
				// it failed.
				sink.OnDisconnected(pHost, pCode, pDesc);
			}
		}

		protected internal override void OnError(string pHost, int pCode, string pDesc) {
			if (sink != null) {
				sink.OnError(pHost, pCode, pDesc);
			}
		}

        public void OnDisplayMessage(string strBanner) {
            if (sink != null) {
                sink.OnSshStatus(strBanner);
            }
        }

		public void OnReceiveData(byte[] strPromptSet, string strname, string strinstructions, bool[] echoOn) {
			if (sink != null) {
				sink.OnServerAuthentication(strPromptSet, strname, strinstructions, echoOn);
			}
		}

		public void OnCustomRequest(string ServerHost, string pName, string pInstructions, string[] pPrompts, bool echo) {
			if (sink != null) {
				sink.OnKeyboardInteractive(ServerHost, pName, pInstructions, pPrompts, echo);
			}
		}

		public void OnAuthMethods(string[] pMethods) {
			if (sink != null) {
				sink.OnCustomAuth(pMethods);
			}			
		}

		public void RouteChannelData(string channelName, byte[] pData) {
			if (hostsByChannel.ContainsKey(channelName)) {
				// Each channel block is reported to the sink with eof false, then written to the
				// local socket; a write failure closes that connection.
				string pHost = (string) ThreadWaiter.GetValue(hostsByChannel, channelName);
				if (sink != null) {
					sink.OnDataIn(pHost, pData, false);
				}

				ChannelBase connection = GetConnection(pHost);

				try {
					connection.t(pData, 1);
				} catch (System.Exception e) {
					OnLocalError(1202, "Error forwarding SSH channel data: " + EngineException.FormatMessage(e));
					connection.I(false, false);
				}
			}
		}
		
		public void CloseChannel(string channelName) {
			if (hostsByChannel.ContainsKey(channelName)) {
				string pHost = (string) ThreadWaiter.GetValue(hostsByChannel, channelName);
				// Removes the reverse entry before closing the socket, so the wait loop in
				// OnConnectionDropped can end.
				hostsByChannel.Remove(channelName);

				// Passes true as the second argument, unlike the error paths, which pass false,
				// false.
				GetConnection(pHost).I(false, true);
                
				// Waits for OnConnectionDropped to remove the forward entry; each side removes its
				// own entry before waiting for the other.
				while (channelsByHost.ContainsKey(pHost))  {
					((TimedCodec)this).WaitRemaining();
				}
			}
		}

		public void AbortChannel(string channelName) {
			// True only when the channel is still mapped and ShutdownChannelOutputOnEOF is set;
			// for example, a mapped channel with the flag false is left open.
			if (!(!hostsByChannel.ContainsKey(channelName) || !shutdownOutputOnEof)) {
                SshChannel channel = events.GetChannel(channelName);
               
                events.DisposeChannel(channel);
			}
		}

	}

	/// <summary>
	/// An SSH client with no callbacks of its own; each override passes its arguments to the owning
	/// forwarder.
	/// </summary>
	internal sealed class ForwarderEvents : SshClient {
		private PortForwarder owner = null;

		/// <summary>
		/// The base constructor gets null as its first argument, so the forwarder, not this client,
		/// handles the events.
		/// </summary>
		internal ForwarderEvents(PortForwarder pParent, object p) : base(null, p) {
			owner = pParent;
		}

		protected internal override void LogMessage(string e) {
			owner.OnDisplayMessage(e);
		}

		protected internal override void OnHostKeyPrompt(byte[] strPromptSet, string strname, string strinstructions, bool[] echoOn) {
			owner.OnReceiveData(strPromptSet, strname, strinstructions, echoOn);
		}

		protected internal override void OnInteractivePrompt(string ServerHost, string fingerprint, string pInstructions, string[] pPrompts, bool echo) {
			owner.OnCustomRequest(ServerHost, fingerprint, pInstructions, pPrompts, echo);
		}

		protected internal override void OnChannelData(SshChannel e, ByteBuffer p) {
			// Reads the length-prefixed payload out of the buffer before handing it to the
			// forwarder.
			owner.RouteChannelData(e.GetChannelName(), p.ReadPrefixedBytes());
		}

		protected internal override void OnChannelClosed(SshChannel e) {
			owner.CloseChannel(e.GetChannelName());
		}

		protected internal override void OnChannelEof(SshChannel e) {
			// Channel EOF goes to AbortChannel, which closes the channel only when
			// ShutdownChannelOutputOnEOF is set.
			owner.AbortChannel(e.GetChannelName());
		}

		protected internal override void OnCustomAuthPrompts(string[] p) {
			owner.OnAuthMethods(p);
		}

	}

}
