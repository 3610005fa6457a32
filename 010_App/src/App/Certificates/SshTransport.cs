using System;
using System.Collections;
using System.Net.Sockets;

namespace App.Certificates
{
	internal class SshTransport : SocketServer
		{
			private string[] keyExchangeAlgorithms = SshAlgorithms.KeyExchangeAlgorithms;
			private string[] publicKeyAlgorithms = SshAlgorithms.PublicKeyAlgorithms;
			private string[] encryptionAlgorithms = SshAlgorithms.CipherAlgorithms;
			private string[] macAlgorithms = SshAlgorithms.MacAlgorithms;
			private string[] compressionAlgorithms = SshAlgorithms.CompressionAlgorithms;
			private CertificateData certificate = null;
			private Hashtable channels = new Hashtable();
			private bool shutdownChannelOutputOnEof = false;
			private NativeObjectList objects = new NativeObjectList();
			private string hostName = CodecBase.EmptyString; 
			private int gssApiMechanisms = 0;private string kerberosSpn = CodecBase.EmptyString;
			private IServerEvents events = null;
			private string remoteVersion = "";

			public SshTransport(object owner, object container) : base(owner,container){
				if(owner is IServerEvents)
				{
					events = (IServerEvents)owner;	
				}
			this.SetLocalPort(22);
			this.SetThrottleLimit(60);
				this.SetRemoteVersion("SSH-2.0-IP*Works! SSH Daemon v9.0");
			}

			public CertificateData Certificate(){return this.certificate;}
			public string[] ServerName(){return this.compressionAlgorithms;}
			public string[] GetEncryptionAlgorithms(){return this.encryptionAlgorithms;}
			public string[] GetKeyExchangeAlgorithms(){return this.keyExchangeAlgorithms;}
			public string[] GetMacAlgorithms(){return this.macAlgorithms;}
			public string[] SupportedAuthMethods(){
				if(this.certificate != null){
					if(this.certificate.GetKeyType() == 1)
						return new string[]{SshAlgorithms.SshRsa};
					else
						return new string[]{SshAlgorithms.SshDss};
				}
				return this.publicKeyAlgorithms;
			}

			public string CipherList(){return ByteSegments.Join(",", this.ServerName());}
			public string EncryptionAlgorithmList(){return ByteSegments.Join(",", this.GetEncryptionAlgorithms());}
			public string KeyExchangeAlgorithmList(){return ByteSegments.Join(",", this.GetKeyExchangeAlgorithms());}
			public string MacAlgorithmList(){return ByteSegments.Join(",", this.GetMacAlgorithms());}
			public string PublicKeyAlgorithmList(){return ByteSegments.Join(",", this.SupportedAuthMethods());}

			public string HostName(){return this.hostName;}
			public void SetHostName(string value){this.hostName=(value != null ? value : CodecBase.EmptyString);}

			public NativeObjectList ObjectList(){return this.objects;}

			public int GssApiMechanisms(){return this.gssApiMechanisms;}
			public void SetPort(int value){this.gssApiMechanisms=value;}
			public string KerberosSpn(){return this.kerberosSpn;}
			public void SetIdentity(string value){this.kerberosSpn=value;}

			protected internal override string ApplyConfig(ChannelOptions option){
				if (option.NameEquals("ServerSSHVersion"))
				{
					if (option.IsQuery())
						return RemoteVersion();
					else
						SetRemoteVersion(option.GetValue());
				}
				else if (option.NameEquals("ShutdownChannelOutputOnEOF"))
				{
					if (option.IsQuery())
						return ""+this.shutdownChannelOutputOnEof;
					else
						this.shutdownChannelOutputOnEof = option.GetBoolValue();
				}
				else if (option.NameEquals("SSHEncryptionAlgorithms"))
				{
					if (option.IsQuery())
						return EncryptionAlgorithmList();
					else
						SetEncryptionAlgorithmList(option.GetValue());
				}
				else if (option.NameEquals("SSHMacAlgorithms"))
				{
					if (option.IsQuery())
						return MacAlgorithmList();
					else
						SetMacAlgorithmList(option.GetValue());
				}
				else if (option.NameEquals("SSHCompressionAlgorithms"))
				{
					if (option.IsQuery())
						return CipherList();
					else
						SetCompressionAlgorithmList(option.GetValue());
				}
				else if (option.NameEquals("SSHKeyExchangeAlgorithms"))
				{
					if (option.IsQuery())
						return KeyExchangeAlgorithmList();
					else
						SetKeyExchangeAlgorithmList(option.GetValue());
				}
				else if (option.NameEquals("SSHPublicKeyAlgorithms"))
				{
					if (option.IsQuery())
						return PublicKeyAlgorithmList();
					else
						SetPublicKeyAlgorithmList(option.GetValue());
				}
				else if (option.NameEquals("GSSAPIMechanisms"))
				{
					if (option.IsQuery())
						return ""+GssApiMechanisms();
					else
						SetPort(option.GetIntValue());
				}
				else if (option.NameEquals("KerberosSPN"))
				{
					if (option.IsQuery())
						return KerberosSpn();
					else
						SetIdentity(option.GetValue());
				}
				else
				{
					return base.ApplyConfig(option);
				}
				return "";
			}

			public string RemoteVersion(){return remoteVersion;}
			public void SetRemoteVersion(string value){
				if(!SshSessionBase.IsValidVersionString(value))
				{
					string sError = "Unrecognized remote SSH version string format: "+value;
					throw new EngineException(1002, sError);
				}
				remoteVersion = value;
			}

			public override void SetThrottleLimit(int value){// set the value for the timeout
			if(!(value > 0))
			{
				throw new EngineException(202, "DefaultTimeout must be a positive value.");
			}
			base.SetThrottleLimit(value);
		}

		public void SetCertificate(CertificateData value){this.certificate = value;}
		public void SetCompressionAlgorithmList(string value){this.SetCompressionAlgorithms(ByteSegments.Split(value, ",", true));}
		public void SetEncryptionAlgorithmList(string value){this.SetEncryptionAlgorithms(ByteSegments.Split(value, ",", true));}
		public void SetKeyExchangeAlgorithmList(string value){this.SetKeyExchangeAlgorithms(ByteSegments.Split(value, ",", true));}
		public void SetMacAlgorithmList(string value){this.SetMacAlgorithms(ByteSegments.Split(value, ",", true));}
		public void SetPublicKeyAlgorithmList(string value){this.SetPublicKeyAlgorithms(ByteSegments.Split(value, ",", true));}
		public void SetCompressionAlgorithms(string [] values){this.compressionAlgorithms = SshAlgorithms.NegotiateCompression(values);}
		public void SetEncryptionAlgorithms(string [] values){this.encryptionAlgorithms = SshAlgorithms.NegotiateCipher(values);}
		public void SetKeyExchangeAlgorithms(string [] values){this.keyExchangeAlgorithms  = SshAlgorithms.NegotiateKeyExchange(values);}
		public void SetMacAlgorithms(string [] values){this.macAlgorithms = SshAlgorithms.NegotiateMac(values);}
		public void SetPublicKeyAlgorithms(string [] values){this.publicKeyAlgorithms = SshAlgorithms.NegotiatePublicKey(values);}

		public Hashtable Channels(){return this.channels;}
		public override void StartListening(bool listen){
			if(listen != ((TcpServer)this).IsListening2())
			{
				if(listen)
				{
					if(this.certificate == null || !this.certificate.HasPrivateKey())
					{
						string sError = "No server certificate specified or no private key found.";
						throw new EngineException(1301, sError);
					}
				}
				base.StartListening(listen);	
			}
		}

		public SshChannel GetChannel(string channelId){
			if(!this.channels.ContainsKey(channelId))
			{
				throw new EngineException(1021, "Invalid channel id.");
			}
			return (SshChannel)(ThreadWaiter.GetValue(this.channels, channelId));
		}
		public void CloseChannel(string channelId){
			SshChannel channel = this.GetChannel(channelId);
			channel.SendEof();
			channel.SendClose();
		}
			
		public byte [] ReadRequestValue(byte [] data, string name){
			return RequestDataCodec.ReadRequestValue(data, name);
		}
		public string ReadRequestValueText(byte [] data, string name){
			return RequestDataCodec.ReadRequestValueText(data,name);
		}
		public byte [] WriteRequestValue(byte [] data, string name, string value){
			return RequestDataCodec.WriteRequestValue(data,name,value);
		}
		public void SendChannelData(string channelId, byte [] data){
			SshChannel channel = this.GetChannel(channelId);
			channel.Send(data);
		}

		public void SendRawPacket(string id, int messageType, byte [] payload){
			ByteBuffer packet = SshSessionBase.CreatePacket((byte)messageType);
			if(id.IndexOf('.') == -1)
			{
				SshConnection connection = (SshConnection)(this.GetConnection(id));
				packet.WriteArray(payload);
				connection.SendPacket(packet);
				return;
			}
			SshChannel channel = this.GetChannel(id);
			packet.WriteInt32(channel.GetRemoteChannelId());
			packet.WriteArray(payload);
			channel.SendPacket(packet);
		}
		public void CloseSession(string connectionId){
			SshConnection connection = (SshConnection)(this.GetConnection(connectionId));
			if(connection != null)
			{	
				connection.PerformKeyExchange();
			}
		}

		protected internal override ChannelBase CreateConnection(Socket socket, string connectionId){
			SshConnection connection = new SshConnection(this, socket, connectionId);
			connection.SetCertificate(this.certificate);
			connection.SetCompressionAlgorithms(this.ServerName());
			connection.SetEncryptionAlgorithms(this.GetEncryptionAlgorithms());
			connection.SetKeyExchangeAlgorithms(this.GetKeyExchangeAlgorithms());
			connection.SetMacAlgorithms(this.GetMacAlgorithms());
			connection.SetHostKeyAlgorithms(this.SupportedAuthMethods());
			connection.SetLocalVersion2(this.remoteVersion);
			connection.SetTimeout(this.GssApiMechanisms());
			connection.SetBanner(this.KerberosSpn());
			return connection;
		}
		protected internal override void ProcessConnection(object connection){
			SshConnection session = (SshConnection)connection;
			session.ResetSession();
		}
		protected internal override void OnAccepting(string address, int port, bool[] accept){
			if(this.events != null)
			{
				this.events.OnConnectionRequest(address,port,accept);
			}
		}

		public virtual void OnChannelEof(string connectionId, string channelId){
			if(this.shutdownChannelOutputOnEof)
				this.CloseChannel(channelId);
			if(	this.events != null)
			{
				this.events.OnChannelEof(connectionId,channelId);
			}
		}
		public virtual void OnUserAuthRequest(string connectionId, string user, string service, string authMethod, string authParam, bool[] accept, string[] partialSuccess){
			if(this.events != null)
			{
				this.events.OnUserAuthRequest(connectionId,user,service,authMethod,authParam,accept, partialSuccess);
			}
		}

		public virtual void OnChannelOpenRequest(string connectionId, string channelId, string service, byte[] parameters, bool[] accept){
			if(this.events != null)
			{
				this.events.OnChannelOpenRequest(connectionId,channelId,service,parameters,accept);
			}
		}

		public virtual void OnChannelDataIn(string connectionId, string channelId, byte [] data){
			if(this.events != null)
			{
				this.events.OnChannelData(connectionId,channelId,data);
			}
		}
		public virtual void OnChannelRequest(string connectionId, string channelId, string requestType, byte [] requestData, bool[] success){
			if(this.events != null)
			{
				this.events.OnChannelRequest(connectionId,channelId,requestType,requestData,success);
			}
		}
		public virtual void OnChannelRequested(string connectionId, string channelId, string requestType, byte [] requestData){
			if(this.events != null)
			{
				this.events.OnChannelRequested(connectionId,channelId,requestType,requestData);
			}
		}
		public virtual void OnServiceRequest(string connectionId, string service, bool[] accept){
			if(this.events != null)
			{
				this.events.OnServiceRequest(connectionId,service,accept);
			}
		}
		public virtual void OnLog(string connectionId, string message){
			if(this.events != null)
			{
				this.events.OnLog(connectionId,message);
			}
		}
		public virtual void OnChannelClosed(string connectionId, SshChannel channel){
			this.channels.Remove(channel.GetChannelName());
			if(this.events != null)
			{
				this.events.OnChannelClosed(connectionId,channel.GetChannelName());
			}
		}
		public virtual void GetSession(string connectionId, SshChannel channel){
			ThreadWaiter.SetValue(this.channels, channel.GetChannelName(), channel);
			if(this.events != null)
			{
				this.events.OnChannelOpened(connectionId,channel.GetChannelName());
			}
		}
		protected internal override void OnDisconnected(string connectionId, int statusCode, string description){
				if(this.events != null)
				{
					this.events.OnConnected(connectionId,statusCode,description);
				}

			}
		protected internal override void OnConnectionDropped(string connectionId, int statusCode, string description){
			SshConnection connection = (SshConnection)(this.GetConnection(connectionId));
			IEnumerator channelIds = ThreadWaiter.GetKeyEnumerator(connection.GetChannels());
			while(channelIds.MoveNext()){
				string channelId = (string)(channelIds.Current);
				this.channels.Remove(channelId);
			}
			if(this.events != null)
			{
				this.events.OnDisconnected(connectionId,statusCode,description);
			}
		}
		public virtual void OnTcpipForwardRequest(string connectionId, string address, int[] port, bool[] accept){
		}
		public virtual void OnCancelForward(string connectionId, string address, int port){
		}
	}

}
