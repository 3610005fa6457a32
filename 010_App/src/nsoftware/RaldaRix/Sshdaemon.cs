using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using App.Certificates;

namespace nsoftware.RaldaRix {
	/// <summary>
	/// SSH server component: listens on LocalPort with the host key in SSHCert, and leaves user
	/// authentication, services, channels and their data to the application through its events.
	/// It drives the engine's SshTransport.
	/// </summary>
	[DefaultEvent("OnSSHUserAuthRequest")]
	[LicenseProvider(typeof(SshdaemonExtraValues))]
	public class Sshdaemon : System.ComponentModel.Component, IServerEvents {

		private SshTransport obj;
		private readonly object syncObj = new object();
		private System.ComponentModel.License lob;

		private void MyDispose() {
			if(lob != null) {
				lob.Dispose();
				lob = null;
			}
			if(obj != null)
				this.obj.Dispose();
		}

		#region Runtime Licensing
		private string rtk;

		[Browsable (false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("SSHDaemon"), Description("Runtime license key (derived automatically from the development license)."), DefaultValue("")]
		public string RuntimeLicense
		{
			get 
			{
				if (this.rtk != null && (this.rtk.Length > 0))
					return this.rtk;
				else{
					try {
						int ordinal = 0;
						this.rtk = LicenseKeyStore.GetRuntimeKey(73, typeof(Sshdaemon), ref ordinal);
					}catch (Exception) {}
 					return rtk == null ? "" : rtk;
				}
			}
			set 
			{
				if (value != null && value.Length > 0)
					this.rtk = value;
				if (value == "-")
					this.rtk = null;
			}
		}
		#endregion
		#region IDisposable methods
		protected override void Dispose(bool disposing) {
			try {
				MyDispose();
			}
			finally {
				base.Dispose(disposing);
			}
		}
		#endregion
		#region Constructors
		public Sshdaemon() : this(null, null) { }
		public Sshdaemon(string rtk): this (null, rtk) { }
		public Sshdaemon(System.ComponentModel.IContainer container) : this(container, null) { }

		bool rtk_pass = false;
		/// <summary>
		/// The licence is checked here when a key is passed, else through SshdaemonExtraValues;
		/// methods and starting to listen check the key again until one has passed. There is no
		/// exception for any runtime.
		/// </summary>
		public Sshdaemon(System.ComponentModel.IContainer container, string rtk) {
			if (container != null) {
				container.Add(this);
			}
			this.obj = new SshTransport(this, syncObj);
			if (rtk != null) {
				this.rtk = rtk;
				LicenseKeyStore.Validate(73, typeof(Sshdaemon), rtk);
				rtk_pass = true;
			}
			else {
				lob = System.ComponentModel.LicenseManager.Validate(typeof(Sshdaemon), this);
			}
		}
		#endregion

		#region About
		[Description("Information about the component. Click to visit the product web page."), DefaultValue("IP*Works! SSH V9 - www.component-vendor.example")]
		[ParenthesizePropertyName(true)]
		[Editor(typeof(AboutSshdaemonTypeEditor), typeof(UITypeEditor))]
		public string About {
			get { return "IP*Works! SSH V9 [Build 4539]"; }
			set {}
		}
		#endregion
		#region Events

		public delegate void OnConnectedHandler(object sender, SshdaemonConnectedEventArgs e);
		[Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected;

		public delegate void OnConnectionRequestHandler(object sender, SshdaemonConnectionRequestEventArgs e);
		[Description("Fired when a request for connection comes from a remote host.")]
		public event OnConnectionRequestHandler OnConnectionRequest;

		public delegate void OnDisconnectedHandler(object sender, SshdaemonDisconnectedEventArgs e);
		[Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected;

		public delegate void OnErrorHandler(object sender, SshdaemonErrorEventArgs e);
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;

		public delegate void OnSSHChannelClosedHandler(object sender, SshdaemonSSHChannelClosedEventArgs e);
		[Description("Fired when a channel is closed.")]
		public event OnSSHChannelClosedHandler OnSSHChannelClosed;

		public delegate void OnSSHChannelDataInHandler(object sender, SshdaemonSSHChannelDataInEventArgs e);
		[Description("Fired when data is received on a channel.")]
		public event OnSSHChannelDataInHandler OnSSHChannelDataIn;

		public delegate void OnSSHChannelEOFHandler(object sender, SshdaemonSSHChannelEOFEventArgs e);
		[Description("Fired when the client sends end of data on a channel.")]
		public event OnSSHChannelEOFHandler OnSSHChannelEOF;

		public delegate void OnSSHChannelOpenRequestHandler(object sender, SshdaemonSSHChannelOpenRequestEventArgs e);
		[Description("Fired when a client asks to open a channel.")]
		public event OnSSHChannelOpenRequestHandler OnSSHChannelOpenRequest;

		public delegate void OnSSHChannelOpenedHandler(object sender, SshdaemonSSHChannelOpenedEventArgs e);
		[Description("Fired when a channel has been opened.")]
		public event OnSSHChannelOpenedHandler OnSSHChannelOpened;

		public delegate void OnSSHChannelRequestHandler(object sender, SshdaemonSSHChannelRequestEventArgs e);
		[Description("Fired when a client sends a channel request; the handler decides whether it succeeds.")]
		public event OnSSHChannelRequestHandler OnSSHChannelRequest;

		public delegate void OnSSHChannelRequestedHandler(object sender, SshdaemonSSHChannelRequestedEventArgs e);
		[Description("Fired after a channel request has been answered.")]
		public event OnSSHChannelRequestedHandler OnSSHChannelRequested;

		public delegate void OnSSHServiceRequestHandler(object sender, SshdaemonSSHServiceRequestEventArgs e);
		[Description("Fired when a client asks for an SSH service.")]
		public event OnSSHServiceRequestHandler OnSSHServiceRequest;

		public delegate void OnSSHStatusHandler(object sender, SshdaemonSSHStatusEventArgs e);
		[Description("Shows the progress of the secure connection.")]
		public event OnSSHStatusHandler OnSSHStatus;

		public delegate void OnSSHUserAuthRequestHandler(object sender, SshdaemonSSHUserAuthRequestEventArgs e);
		[Description("Fires when a client attempts to authenticate a connection.")]
		public event OnSSHUserAuthRequestHandler OnSSHUserAuthRequest;
		#endregion

		#region INotification impl
		private System.Windows.Forms.Control invoker = null;

		[DefaultValue(null)]
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		[Browsable(true)]
		public System.Windows.Forms.Control InvokeThrough {
			get { return this.invoker; }
			set { this.invoker = value; }
		}
		#endregion

		/// <summary>
		/// Calls one event handler, through InvokeThrough when that control needs it. An exception
		/// from the handler becomes engine error -1: it is reported through OnError (unless OnError
		/// itself threw) and handed to the engine.
		/// </summary>
		private void FireEvent(Delegate handler, EventArgs e, string connectionId) {
			try {
				try {
					if (invoker != null && invoker.InvokeRequired) {
						lock (this.syncObj) {
							IAsyncResult result = invoker.BeginInvoke(handler, new Object[] {this, e});
							while (!result.IsCompleted)
								ThreadWaiter.Wait(syncObj, 10);

							invoker.EndInvoke(result);
						}
					}else
						handler.DynamicInvoke(this, e);
				}catch (TargetInvocationException tie) {
					throw tie.InnerException;
				}
			}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null && !(e is SshdaemonErrorEventArgs)) {
					SshdaemonErrorEventArgs errev = new SshdaemonErrorEventArgs();
					errev._ConnectionId = connectionId;
					errev._ErrorCode = ee.GetCode();
					errev._Description = ee.GetDescription();
					OnError(this, errev);
				}
				obj.SetError(ee);
			}
		}

		void IServerEvents.OnConnectionRequest(string address, int port, bool[] accept) {
			if (OnConnectionRequest != null) {
				SshdaemonConnectionRequestEventArgs e = new SshdaemonConnectionRequestEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._Address = address;
				e._Port = port;
				e._Accept = accept[0];
				FireEvent(OnConnectionRequest, e, null);
				accept[0] = e._Accept;
			}
		}

		void IServerEvents.OnConnected(string connectionId, int statusCode, string description) {
			if (OnConnected != null) {
				SshdaemonConnectedEventArgs e = new SshdaemonConnectedEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._StatusCode = statusCode;
				e._Description = description;
				FireEvent(OnConnected, e, connectionId);
			}
		}

		void IServerEvents.OnDisconnected(string connectionId, int statusCode, string description) {
			if (OnDisconnected != null) {
				SshdaemonDisconnectedEventArgs e = new SshdaemonDisconnectedEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._StatusCode = statusCode;
				e._Description = description;
				FireEvent(OnDisconnected, e, connectionId);
			}
		}

		void IServerEvents.OnError(string connectionId, int errorCode, string description) {
			if (OnError != null) {
				SshdaemonErrorEventArgs e = new SshdaemonErrorEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._ErrorCode = errorCode;
				e._Description = description;
				FireEvent(OnError, e, connectionId);
			}
		}

		void IServerEvents.OnLog(string connectionId, string message) {
			if (OnSSHStatus != null) {
				SshdaemonSSHStatusEventArgs e = new SshdaemonSSHStatusEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._Message = message;
				FireEvent(OnSSHStatus, e, connectionId);
			}
		}

		void IServerEvents.OnChannelData(string connectionId, string channelId, byte[] data) {
			if (OnSSHChannelDataIn != null) {
				SshdaemonSSHChannelDataInEventArgs e = new SshdaemonSSHChannelDataInEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._ChannelId = channelId;
				e._DataB = data;
				FireEvent(OnSSHChannelDataIn, e, connectionId);
			}
		}

		void IServerEvents.OnChannelClosed(string connectionId, string channelId) {
			if (OnSSHChannelClosed != null) {
				SshdaemonSSHChannelClosedEventArgs e = new SshdaemonSSHChannelClosedEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._ChannelId = channelId;
				FireEvent(OnSSHChannelClosed, e, connectionId);
			}
		}

		void IServerEvents.OnChannelRequest(string connectionId, string channelId, string requestType, byte[] payload, bool[] success) {
			if (OnSSHChannelRequest != null) {
				SshdaemonSSHChannelRequestEventArgs e = new SshdaemonSSHChannelRequestEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._ChannelId = channelId;
				e._RequestType = requestType;
				e._PacketB = payload;
				e._Success = success[0];
				FireEvent(OnSSHChannelRequest, e, connectionId);
				success[0] = e._Success;
			}
		}

		void IServerEvents.OnChannelOpenRequest(string connectionId, string channelId, string service, byte[] parameters, bool[] accept) {
			if (OnSSHChannelOpenRequest != null) {
				SshdaemonSSHChannelOpenRequestEventArgs e = new SshdaemonSSHChannelOpenRequestEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._ChannelId = channelId;
				e._Service = service;
				e._ParametersB = parameters;
				e._Accept = accept[0];
				FireEvent(OnSSHChannelOpenRequest, e, connectionId);
				accept[0] = e._Accept;
			}
		}

		void IServerEvents.OnChannelRequested(string connectionId, string channelId, string requestType, byte[] payload) {
			if (OnSSHChannelRequested != null) {
				SshdaemonSSHChannelRequestedEventArgs e = new SshdaemonSSHChannelRequestedEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._ChannelId = channelId;
				e._RequestType = requestType;
				e._PacketB = payload;
				FireEvent(OnSSHChannelRequested, e, connectionId);
			}
		}

		void IServerEvents.OnChannelEof(string connectionId, string channelId) {
			if (OnSSHChannelEOF != null) {
				SshdaemonSSHChannelEOFEventArgs e = new SshdaemonSSHChannelEOFEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._ChannelId = channelId;
				FireEvent(OnSSHChannelEOF, e, connectionId);
			}
		}

		void IServerEvents.OnServiceRequest(string connectionId, string service, bool[] accept) {
			if (OnSSHServiceRequest != null) {
				SshdaemonSSHServiceRequestEventArgs e = new SshdaemonSSHServiceRequestEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._Service = service;
				e._Accept = accept[0];
				FireEvent(OnSSHServiceRequest, e, connectionId);
				accept[0] = e._Accept;
			}
		}

		void IServerEvents.OnChannelOpened(string connectionId, string channelId) {
			if (OnSSHChannelOpened != null) {
				SshdaemonSSHChannelOpenedEventArgs e = new SshdaemonSSHChannelOpenedEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._ChannelId = channelId;
				FireEvent(OnSSHChannelOpened, e, connectionId);
			}
		}

		void IServerEvents.OnUserAuthRequest(string connectionId, string user, string service, string authMethod, string authParam, bool[] accept, string[] partialSuccess) {
			if (OnSSHUserAuthRequest != null) {
				SshdaemonSSHUserAuthRequestEventArgs e = new SshdaemonSSHUserAuthRequestEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionId = connectionId;
				e._User = user;
				e._Service = service;
				e._AuthMethod = authMethod;
				e._AuthParam = authParam;
				e._Accept = accept[0];
				e._AvailableMethods = partialSuccess[0];
				FireEvent(OnSSHUserAuthRequest, e, connectionId);
				accept[0] = e._Accept;
				partialSuccess[0] = e._AvailableMethods;
			}
		}

		/// <summary>
		/// Starting to listen is where the server begins its work, so it checks the runtime key
		/// like the methods do.
		/// </summary>
		[Browsable (false)]
		[Category("SSHDaemon")]
		[Description("If True, the component accepts incoming connections on LocalPort.")]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Listening {
			get {
				try {
					return ((TcpServer)obj).IsListening2();
				}
				catch(EngineException ex) {
					throw new RaldaRixSshdaemonException(ex);
				}
			}
			set {
				if (value && !rtk_pass) {
					LicenseKeyStore.Validate(73, typeof(Sshdaemon), this.rtk);
					rtk_pass = true;
				}
				try {
					obj.StartListening(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixSshdaemonException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SSHDaemon")]
		[Description("The name of the local host or user-assigned IP interface through which connections are initiated or accepted.")]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string LocalHost {
			get {
				try {
					return obj.GetLocalHost();
				}
				catch(EngineException ex) {
					throw new RaldaRixSshdaemonException(ex);
				}
			}
			set {
				try {
					obj.SetLocalHost(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixSshdaemonException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SSHDaemon")]
		[Description("The TCP port in the local host where the component listens.")]
		[DefaultValue(22)]
		public int LocalPort {
			get {
				try {
					return obj.GetLocalPort();
				}
				catch(EngineException ex) {
					throw new RaldaRixSshdaemonException(ex);
				}
			}
			set {
				try {
					obj.SetLocalPort(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixSshdaemonException(ex);
				}
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("SSHDaemon")]
		[Description("The certificate with the private key the server uses as its host key.")]
		[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		public Certificate SSHCert {
			get {
				try {
					CertificateData ret = obj.Certificate();
					return ret == null ? null : new Certificate(ret);
				}
				catch(EngineException ex) {
					throw new RaldaRixSshdaemonException(ex);
				}
			}
			set {
				try {
					obj.SetCertificate(value == null ? null : value.Unwrap());
				}
				catch(EngineException ex) {
					throw new RaldaRixSshdaemonException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSHCert() {
			return this.SSHCert != null;
		}

		public void CloseChannel(string channelId) {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(73, typeof(Sshdaemon), this.rtk);
				rtk_pass = true;
			}
			try {
				obj.CloseChannel(channelId);
			}
			catch(EngineException ex) {
				throw new RaldaRixSshdaemonException(ex);
			}
		}

		public void Disconnect(string connectionId) {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(73, typeof(Sshdaemon), this.rtk);
				rtk_pass = true;
			}
			try {
				obj.DisconnectClient(connectionId);
			}
			catch(EngineException ex) {
				throw new RaldaRixSshdaemonException(ex);
			}
		}

		public void SendChannelData(string channelId, byte[] data) {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(73, typeof(Sshdaemon), this.rtk);
				rtk_pass = true;
			}
			try {
				obj.SendChannelData(channelId, data);
			}
			catch(EngineException ex) {
				throw new RaldaRixSshdaemonException(ex);
			}
		}

		/// <summary>
		/// Closes every client connection (SocketServer.UseIPv6, as Sftpserver.Shutdown).
		/// </summary>
		public void Shutdown() {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(73, typeof(Sshdaemon), this.rtk);
				rtk_pass = true;
			}
			try {
				obj.UseIPv6();
			}
			catch(EngineException ex) {
				throw new RaldaRixSshdaemonException(ex);
			}
		}

	}
}
