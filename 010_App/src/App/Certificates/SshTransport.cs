using System;
using System.Collections;
using System.Net.Sockets;

namespace App.Certificates
{
	internal class SshTransport : SocketServer
		{
			private string[] keyExchangeAlgorithms = SshAlgorithms.KeyExchangeAlgorithms;
			private string[] publicKeyAlgorithms = SshAlgorithms.PublicKeyAlgorithms;
			private string[] encryptionAlgorithms = SshAlgorithms.all;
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
					if(this.certificate.kk() == 1)
						return new string[]{SshAlgorithms.SshRsa};
					else
						return new string[]{SshAlgorithms.SshDss};
				}
				return this.publicKeyAlgorithms;
			}

			public string CipherList(){return ByteSegments.h(",", this.ServerName());}
			public string EncryptionAlgorithmList(){return ByteSegments.h(",", this.GetEncryptionAlgorithms());}
			public string KeyExchangeAlgorithmList(){return ByteSegments.h(",", this.GetKeyExchangeAlgorithms());}
			public string MacAlgorithmList(){return ByteSegments.h(",", this.GetMacAlgorithms());}
			public string PublicKeyAlgorithmList(){return ByteSegments.h(",", this.SupportedAuthMethods());}

			public string HostName(){return this.hostName;}
			public void SetHostName(string value){this.hostName=(value != null ? value : CodecBase.EmptyString);}

			public NativeObjectList ObjectList(){return this.objects;}

			public int GssApiMechanisms(){return this.gssApiMechanisms;}
			public void SetPort(int value){this.gssApiMechanisms=value;}
			public string KerberosSpn(){return this.kerberosSpn;}
			public void SetIdentity(string value){this.kerberosSpn=value;}

			protected internal override string GetBindAddress(ChannelOptions option){
				if (option.kI("ServerSSHVersion"))
				{
					if (option.kl())
						return RemoteVersion();
					else
						SetRemoteVersion(option.kz());
				}
				else if (option.kI("ShutdownChannelOutputOnEOF"))
				{
					if (option.kl())
						return ""+this.shutdownChannelOutputOnEof;
					else
						this.shutdownChannelOutputOnEof = option.pJ();
				}
				else if (option.kI("SSHEncryptionAlgorithms"))
				{
					if (option.kl())
						return EncryptionAlgorithmList();
					else
						SetEncryptionAlgorithmList(option.kz());
				}
				else if (option.kI("SSHMacAlgorithms"))
				{
					if (option.kl())
						return MacAlgorithmList();
					else
						SetMacAlgorithmList(option.kz());
				}
				else if (option.kI("SSHCompressionAlgorithms"))
				{
					if (option.kl())
						return CipherList();
					else
						SetCompressionAlgorithmList(option.kz());
				}
				else if (option.kI("SSHKeyExchangeAlgorithms"))
				{
					if (option.kl())
						return KeyExchangeAlgorithmList();
					else
						SetKeyExchangeAlgorithmList(option.kz());
				}
				else if (option.kI("SSHPublicKeyAlgorithms"))
				{
					if (option.kl())
						return PublicKeyAlgorithmList();
					else
						SetPublicKeyAlgorithmList(option.kz());
				}
				else if (option.kI("GSSAPIMechanisms"))
				{
					if (option.kl())
						return ""+GssApiMechanisms();
					else
						SetPort(option.pk());
				}
				else if (option.kI("KerberosSPN"))
				{
					if (option.kl())
						return KerberosSpn();
					else
						SetIdentity(option.kz());
				}
				else
				{
					return base.GetBindAddress(option);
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
		public void SetCompressionAlgorithmList(string value){this.SetCompressionAlgorithms(ByteSegments.A(value, ",", true));}
		public void SetEncryptionAlgorithmList(string value){this.SetEncryptionAlgorithms(ByteSegments.A(value, ",", true));}
		public void SetKeyExchangeAlgorithmList(string value){this.SetKeyExchangeAlgorithms(ByteSegments.A(value, ",", true));}
		public void SetMacAlgorithmList(string value){this.SetMacAlgorithms(ByteSegments.A(value, ",", true));}
		public void SetPublicKeyAlgorithmList(string value){this.SetPublicKeyAlgorithms(ByteSegments.A(value, ",", true));}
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
					if(this.certificate == null || !this.certificate.Jz())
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
			return (SshChannel)(ThreadWaiter.X(this.channels, channelId));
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
				this.events.s(address,port,accept);
			}
		}

		public virtual void OnChannelEof(string connectionId, string channelId){
			if(this.shutdownChannelOutputOnEof)
				this.CloseChannel(channelId);
			if(	this.events != null)
			{
				this.events.k(connectionId,channelId);
			}
		}
		public virtual void OnUserAuthRequest(string connectionId, string user, string service, string authMethod, string authParam, bool[] accept, string[] partialSuccess){
			if(this.events != null)
			{
				this.events.s(connectionId,user,service,authMethod,authParam,accept, partialSuccess);
			}
		}

		public virtual void OnChannelOpenRequest(string connectionId, string channelId, string service, byte[] parameters, bool[] accept){
			if(this.events != null)
			{
				this.events.s(connectionId,channelId,service,parameters,accept);
			}
		}

		public virtual void OnChannelDataIn(string connectionId, string channelId, byte [] data){
			if(this.events != null)
			{
				this.events.w(connectionId,channelId,data);
			}
		}
		public virtual void OnChannelRequest(string connectionId, string channelId, string requestType, byte [] requestData, bool[] success){
			if(this.events != null)
			{
				this.events.J(connectionId,channelId,requestType,requestData,success);
			}
		}
		public virtual void OnChannelRequested(string connectionId, string channelId, string requestType, byte [] requestData){
			if(this.events != null)
			{
				this.events.s(connectionId,channelId,requestType,requestData);
			}
		}
		public virtual void OnServiceRequest(string connectionId, string service, bool[] accept){
			if(this.events != null)
			{
				this.events.f(connectionId,service,accept);
			}
		}
		public virtual void OnLog(string connectionId, string message){
			if(this.events != null)
			{
				this.events.p(connectionId,message);
			}
		}
		public virtual void OnChannelClosed(string connectionId, SshChannel channel){
			this.channels.Remove(channel.GetChannelName());
			if(this.events != null)
			{
				this.events.s(connectionId,channel.GetChannelName());
			}
		}
		public virtual void GetSession(string connectionId, SshChannel channel){
			ThreadWaiter.I(this.channels, channel.GetChannelName(), channel);
			if(this.events != null)
			{
				this.events.J(connectionId,channel.GetChannelName());
			}
		}
		protected internal override void OnDisconnected(string connectionId, int statusCode, string description){
				if(this.events != null)
				{
					this.events.J(connectionId,statusCode,description);
				}

			}
		protected internal override void OnConnectionDropped(string connectionId, int statusCode, string description){
			SshConnection connection = (SshConnection)(this.GetConnection(connectionId));
			IEnumerator channelIds = ThreadWaiter.kt(connection.GetChannels());
			while(channelIds.MoveNext()){
				string channelId = (string)(channelIds.Current);
				this.channels.Remove(channelId);
			}
			if(this.events != null)
			{
				this.events.k(connectionId,statusCode,description);
			}
		}
		public virtual void OnTcpipForwardRequest(string connectionId, string address, int[] port, bool[] accept){
		}
		public virtual void OnCancelForward(string connectionId, string address, int port){
		}
	}

}
