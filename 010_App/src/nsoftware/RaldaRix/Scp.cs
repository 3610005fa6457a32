using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using App.Certificates;

namespace nsoftware.RaldaRix {
	[DefaultEvent("OnTransfer")]
	[LicenseProvider(typeof(ScpExtraValues))]
	public class Scp : System.ComponentModel.Component, IScpEvents, ISshAuthEvents {

		private ScpCore obj;
		private readonly object syncObj = new object();
		private System.ComponentModel.License lob;
		private static readonly object licenseManagerLock = new object();

		private void MyDispose() {
			if(lob != null) {
				lob.Dispose();
				lob = null;
			}
			if(obj != null)
				this.obj.Dispose();
		}

		private static object GetHttpContextBase()
		{
			return null;
		}

		private static object GetHttpContext()
        {
			try
			{
				return GetHttpContextBase();
			}
			catch
			{
				return null;
			}
        }
		
		#region Runtime Licensing
		private string rtk;

		[Browsable (false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("SCP"), Description("Runtime license key (derived automatically from the development license)."), DefaultValue("")]
		public string RuntimeLicense
		{
			get 
			{
				if (this.rtk != null && (this.rtk.Length > 0))
					return this.rtk;
				else{
					try {
						int ordinal = 0;
						this.rtk = LicenseKeyStore.GetRuntimeKey(18, typeof(Scp), ref ordinal);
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
		public Scp() : this(null, null) { }
		public Scp(string rtk): this (null, rtk) { }
		public Scp(System.ComponentModel.IContainer container) : this(container, null) { }

		bool rtk_pass = false;
		public Scp(System.ComponentModel.IContainer container, string rtk) {
			if (container != null) {
				container.Add(this);
			}
			try {
				this.obj = new ScpCore(this, syncObj);
				this.obj.SetFileMode("0600");
				this.obj.SetLocalFile("");
				this.obj.SetLocalPort(0);
				this.obj.SetOverwrite(false);
				this.obj.SetRemoteFile("");
				this.obj.SetAuthMethod(2);
				((SshSessionBase)this.obj).SetCompressionAlgorithms("none");
				((SshSessionBase)this.obj).SetBanner("");
				this.obj.SetCompressionAlgorithms("");
				this.obj.SetReadTimeout(22);
				((SshClient)this.obj).SetUserName("");
				this.obj.SetTimeout(60);
			}catch (EngineException) {}
 			if (CodecBase.IsMonoRuntime()) {
				rtk_pass = true;
			}
			else if (rtk != null) {
				this.rtk = rtk;
				LicenseKeyStore.Validate(18, typeof(Scp), rtk);
				rtk_pass = true;
			}else if((GetHttpContext() != null) && (System.ComponentModel.LicenseManager.CurrentContext.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime)) {
				lock(typeof(LicenseManager)) {
					LicenseContext SaveContext = System.ComponentModel.LicenseManager.CurrentContext;
					try {
						LicenseManager.CurrentContext = new EmbeddedLicenseContext(); 
						LicenseManager.LockContext(Scp.licenseManagerLock);
						LicenseManager.Validate(typeof(Scp), this); 
					}
					catch (System.Exception) { 
					} 
					finally {
						LicenseManager.UnlockContext(Scp.licenseManagerLock); 
						LicenseManager.CurrentContext = SaveContext; 
					} 
				}
            }
			else {
				lob = System.ComponentModel.LicenseManager.Validate(typeof(Scp), this);
			}
		}
		#endregion

		#region About
		[Description("Information about the component. Click to visit the product web page."), DefaultValue("IP*Works! SSH V9 - www.component-vendor.example")]
		[ParenthesizePropertyName(true)]
		[Editor(typeof(AboutScpTypeEditor), typeof(UITypeEditor))]
		public string About {
			get { return "IP*Works! SSH V9 [Build 4539]"; }
			set {}
		}
		#endregion
		#region Events

       	public delegate void OnConnectedHandler(object sender, ScpConnectedEventArgs e);
		[Description("Fired immediately after a connection completes (or fails).")]
		public event OnConnectedHandler OnConnected;

		public delegate void OnConnectionStatusHandler(object sender, ScpConnectionStatusEventArgs e);
		[Description("Fired to indicate changes in connection state.")]
		public event OnConnectionStatusHandler OnConnectionStatus;

       	public delegate void OnDisconnectedHandler(object sender, ScpDisconnectedEventArgs e);
		[Description("Fired when a connection is closed.")]
		public event OnDisconnectedHandler OnDisconnected;

       	public delegate void OnEndTransferHandler(object sender, ScpEndTransferEventArgs e);
		[Description("Fired when a file completes downloading/uploading.")]
		public event OnEndTransferHandler OnEndTransfer;

       	public delegate void OnErrorHandler(object sender, ScpErrorEventArgs e);
		[Description("Information about errors during data delivery.")]
		public event OnErrorHandler OnError;

       	public delegate void OnSSHCustomAuthHandler(object sender, ScpSSHCustomAuthEventArgs e);
		[Description("Fired when the component is doing custom authentication.")]
		public event OnSSHCustomAuthHandler OnSSHCustomAuth;

       	public delegate void OnSSHKeyboardInteractiveHandler(object sender, ScpSSHKeyboardInteractiveEventArgs e);
		[Description("Fired when the component receives a request for user input from the server.")]
		public event OnSSHKeyboardInteractiveHandler OnSSHKeyboardInteractive;

       	public delegate void OnSSHServerAuthenticationHandler(object sender, ScpSSHServerAuthenticationEventArgs e);
		[Description("Fired after the server presents its public key to the client.")]
		public event OnSSHServerAuthenticationHandler OnSSHServerAuthentication;

       	public delegate void OnSSHStatusHandler(object sender, ScpSSHStatusEventArgs e);
		[Description("Shows the progress of the secure connection.")]
		public event OnSSHStatusHandler OnSSHStatus;

       	public delegate void OnStartTransferHandler(object sender, ScpStartTransferEventArgs e);
		[Description("Fired when a file starts downloading/uploading.")]
		public event OnStartTransferHandler OnStartTransfer;

       	public delegate void OnTransferHandler(object sender, ScpTransferEventArgs e);
		[Description("Fired during file download/upload.")]
		public event OnTransferHandler OnTransfer;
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

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Gets or sets an object that can be used to synchronize access to this component.")]
		public object SyncRoot {
			get { return ((CodecBase)obj).GetSyncRoot(); }
			set { ((CodecBase)obj).SetSyncRoot(value); }
		}

		void IScpEvents.OnConnected(int statusCode, string description) {
			if (OnConnected != null) {
				ScpConnectedEventArgs e = new ScpConnectedEventArgs();

				e.Charset = ((CodecBase)obj).GetEncoding();
				e._StatusCode = statusCode;
				e._Description = description;

    		try {
      			if (invoker != null && invoker.InvokeRequired) {
        		lock (this.syncObj) {
          		IAsyncResult result = invoker.BeginInvoke(OnConnected, new Object[] {this, e});
          		while (!result.IsCompleted)
            		ThreadWaiter.Wait(syncObj, 10);

          		invoker.EndInvoke(result);
        		}
      		}else
        		OnConnected(this, e);
    		}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					ScpErrorEventArgs errev = new ScpErrorEventArgs();
					errev._ErrorCode = ee.GetCode();
					errev._Description = ee.GetDescription();
					OnError(this, errev);
				}
				obj.SetError(ee);
    		}    		
			}
		}

		void IScpEvents.OnConnectionStatus(string connectionEvent, int statusCode, string description) {
			if (OnConnectionStatus != null) {
				ScpConnectionStatusEventArgs e = new ScpConnectionStatusEventArgs();

				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ConnectionEvent = connectionEvent;
				e._StatusCode = statusCode;
				e._Description = description;

    		try {
      			if (invoker != null && invoker.InvokeRequired) {
        		lock (this.syncObj) {
          		IAsyncResult result = invoker.BeginInvoke(OnConnectionStatus, new Object[] {this, e});
          		while (!result.IsCompleted)
            		ThreadWaiter.Wait(syncObj, 10);

          		invoker.EndInvoke(result);
        		}
      		}else
        		OnConnectionStatus(this, e);
    		}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					ScpErrorEventArgs errev = new ScpErrorEventArgs();
					errev._ErrorCode = ee.GetCode();
					errev._Description = ee.GetDescription();
					OnError(this, errev);
				}
				obj.SetError(ee);
    		}    		
			}
		}

		void IScpEvents.OnDisconnected(int statusCode, string description) {
			if (OnDisconnected != null) {
				ScpDisconnectedEventArgs e = new ScpDisconnectedEventArgs();

				e.Charset = ((CodecBase)obj).GetEncoding();
				e._StatusCode = statusCode;
				e._Description = description;

    		try {
      			if (invoker != null && invoker.InvokeRequired) {
        		lock (this.syncObj) {
          		IAsyncResult result = invoker.BeginInvoke(OnDisconnected, new Object[] {this, e});
          		while (!result.IsCompleted)
            		ThreadWaiter.Wait(syncObj, 10);

          		invoker.EndInvoke(result);
        		}
      		}else
        		OnDisconnected(this, e);
    		}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					ScpErrorEventArgs errev = new ScpErrorEventArgs();
					errev._ErrorCode = ee.GetCode();
					errev._Description = ee.GetDescription();
					OnError(this, errev);
				}
				obj.SetError(ee);
    		}    		
			}
		}

		void IScpEvents.OnEndTransfer(int direction) {
			if (OnEndTransfer != null) {
				ScpEndTransferEventArgs e = new ScpEndTransferEventArgs();

				e.Charset = ((CodecBase)obj).GetEncoding();
				e._Direction = direction;

    		try {
      			if (invoker != null && invoker.InvokeRequired) {
        		lock (this.syncObj) {
          		IAsyncResult result = invoker.BeginInvoke(OnEndTransfer, new Object[] {this, e});
          		while (!result.IsCompleted)
            		ThreadWaiter.Wait(syncObj, 10);

          		invoker.EndInvoke(result);
        		}
      		}else
        		OnEndTransfer(this, e);
    		}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					ScpErrorEventArgs errev = new ScpErrorEventArgs();
					errev._ErrorCode = ee.GetCode();
					errev._Description = ee.GetDescription();
					OnError(this, errev);
				}
				obj.SetError(ee);
    		}    		
			}
		}

		void IScpEvents.OnError(int errorCode, string description) {
			if (OnError != null) {
				ScpErrorEventArgs e = new ScpErrorEventArgs();

				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ErrorCode = errorCode;
				e._Description = description;

    		try {
      			if (invoker != null && invoker.InvokeRequired) {
        		lock (this.syncObj) {
          		IAsyncResult result = invoker.BeginInvoke(OnError, new Object[] {this, e});
          		while (!result.IsCompleted)
            		ThreadWaiter.Wait(syncObj, 10);

          		invoker.EndInvoke(result);
        		}
      		}else
        		OnError(this, e);
    		}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				obj.SetError(ee);
    		}    		
			}
		}

		void ISshAuthEvents.OnCustomAuth(string[] packet) {
			if (OnSSHCustomAuth != null) {
				ScpSSHCustomAuthEventArgs e = new ScpSSHCustomAuthEventArgs();

				e.Charset = ((CodecBase)obj).GetEncoding();
				e._Packet = packet[0];

    		try {
      			if (invoker != null && invoker.InvokeRequired) {
        		lock (this.syncObj) {
          		IAsyncResult result = invoker.BeginInvoke(OnSSHCustomAuth, new Object[] {this, e});
          		while (!result.IsCompleted)
            		ThreadWaiter.Wait(syncObj, 10);

          		invoker.EndInvoke(result);
        		}
      		}else
        		OnSSHCustomAuth(this, e);
    		}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					ScpErrorEventArgs errev = new ScpErrorEventArgs();
					errev._ErrorCode = ee.GetCode();
					errev._Description = ee.GetDescription();
					OnError(this, errev);
				}
				obj.SetError(ee);
    		}    		
				packet[0] = e._Packet;
			}
		}

		void ISshAuthEvents.OnKeyboardInteractive(string name, string instructions, string prompt, string[] response, bool echoResponse) {
			if (OnSSHKeyboardInteractive != null) {
				ScpSSHKeyboardInteractiveEventArgs e = new ScpSSHKeyboardInteractiveEventArgs();

				e.Charset = ((CodecBase)obj).GetEncoding();
				e._Name = name;
				e._Instructions = instructions;
				e._Prompt = prompt;
				e._Response = response[0];
				e._EchoResponse = echoResponse;

    		try {
      			if (invoker != null && invoker.InvokeRequired) {
        		lock (this.syncObj) {
          		IAsyncResult result = invoker.BeginInvoke(OnSSHKeyboardInteractive, new Object[] {this, e});
          		while (!result.IsCompleted)
            		ThreadWaiter.Wait(syncObj, 10);

          		invoker.EndInvoke(result);
        		}
      		}else
        		OnSSHKeyboardInteractive(this, e);
    		}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					ScpErrorEventArgs errev = new ScpErrorEventArgs();
					errev._ErrorCode = ee.GetCode();
					errev._Description = ee.GetDescription();
					OnError(this, errev);
				}
				obj.SetError(ee);
    		}    		
				response[0] = e._Response;
			}
		}

		void ISshAuthEvents.OnServerAuthentication(byte[] hostKey, string fingerprint, string keyAlgorithm, bool[] accept) {
			if (OnSSHServerAuthentication != null) {
				ScpSSHServerAuthenticationEventArgs e = new ScpSSHServerAuthenticationEventArgs();

				e.Charset = ((CodecBase)obj).GetEncoding();
				e._HostKeyB = hostKey;
				e._Fingerprint = fingerprint;
				e._KeyAlgorithm = keyAlgorithm;
				e._Accept = accept[0];

    		try {
      			if (invoker != null && invoker.InvokeRequired) {
        		lock (this.syncObj) {
          		IAsyncResult result = invoker.BeginInvoke(OnSSHServerAuthentication, new Object[] {this, e});
          		while (!result.IsCompleted)
            		ThreadWaiter.Wait(syncObj, 10);

          		invoker.EndInvoke(result);
        		}
      		}else
        		OnSSHServerAuthentication(this, e);
    		}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					ScpErrorEventArgs errev = new ScpErrorEventArgs();
					errev._ErrorCode = ee.GetCode();
					errev._Description = ee.GetDescription();
					OnError(this, errev);
				}
				obj.SetError(ee);
    		}    		
				accept[0] = e._Accept;
			}
		}

		void ISshAuthEvents.OnSshStatus(string message) {
			if (OnSSHStatus != null) {
				ScpSSHStatusEventArgs e = new ScpSSHStatusEventArgs();

				e.Charset = ((CodecBase)obj).GetEncoding();
				e._Message = message;

    		try {
      			if (invoker != null && invoker.InvokeRequired) {
        		lock (this.syncObj) {
          		IAsyncResult result = invoker.BeginInvoke(OnSSHStatus, new Object[] {this, e});
          		while (!result.IsCompleted)
            		ThreadWaiter.Wait(syncObj, 10);

          		invoker.EndInvoke(result);
        		}
      		}else
        		OnSSHStatus(this, e);
    		}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					ScpErrorEventArgs errev = new ScpErrorEventArgs();
					errev._ErrorCode = ee.GetCode();
					errev._Description = ee.GetDescription();
					OnError(this, errev);
				}
				obj.SetError(ee);
    		}    		
			}
		}

		void IScpEvents.OnStartTransfer(int direction) {
			if (OnStartTransfer != null) {
				ScpStartTransferEventArgs e = new ScpStartTransferEventArgs();

				e.Charset = ((CodecBase)obj).GetEncoding();
				e._Direction = direction;

    		try {
      			if (invoker != null && invoker.InvokeRequired) {
        		lock (this.syncObj) {
          		IAsyncResult result = invoker.BeginInvoke(OnStartTransfer, new Object[] {this, e});
          		while (!result.IsCompleted)
            		ThreadWaiter.Wait(syncObj, 10);

          		invoker.EndInvoke(result);
        		}
      		}else
        		OnStartTransfer(this, e);
    		}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					ScpErrorEventArgs errev = new ScpErrorEventArgs();
					errev._ErrorCode = ee.GetCode();
					errev._Description = ee.GetDescription();
					OnError(this, errev);
				}
				obj.SetError(ee);
    		}    		
			}
		}

		void IScpEvents.OnTransfer(int direction, long bytesTransferred, int percentDone, byte[] text) {
			if (OnTransfer != null) {
				ScpTransferEventArgs e = new ScpTransferEventArgs();

				e.Charset = ((CodecBase)obj).GetEncoding();
				e._Direction = direction;
				e._BytesTransferred = bytesTransferred;
				e._PercentDone = percentDone;
				e._TextB = text;

    		try {
      			if (invoker != null && invoker.InvokeRequired) {
        		lock (this.syncObj) {
          		IAsyncResult result = invoker.BeginInvoke(OnTransfer, new Object[] {this, e});
          		while (!result.IsCompleted)
            		ThreadWaiter.Wait(syncObj, 10);

          		invoker.EndInvoke(result);
        		}
      		}else
        		OnTransfer(this, e);
    		}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null) {
					ScpErrorEventArgs errev = new ScpErrorEventArgs();
					errev._ErrorCode = ee.GetCode();
					errev._Description = ee.GetDescription();
					OnError(this, errev);
				}
				obj.SetError(ee);
    		}    		
			}
		}

		[Category("SCP")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("A set of properties related to firewall access.")]
		public Firewall Firewall {
			get {
				try {
					FirewallSettings ret = obj.GetFirewall();
					return ret == null ? null : new Firewall(ret);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetFirewall(value == null ? null : value.Unwrap());
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeFirewall() {
			return this.Firewall != null;
		}

		[Category("SCP")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("Instructs the component to accept the server host key that matches the supplied key.")]
		[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		public Certificate SSHAcceptServerHostKey {
			get {
				try {
					CertificateData ret = ((SshClient)obj).GetHostName();
					return ret == null ? null : new Certificate(ret);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetExpectedHostKey(value == null ? null : value.Unwrap());
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSHAcceptServerHostKey() {
			return this.SSHAcceptServerHostKey != null;
		}

		[Category("SCP")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Description("A certificate to be used for authenticating the SSHUser.")]
		[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		public Certificate SSHCert {
			get {
				try {
					CertificateData ret = ((SshSessionBase)obj).GetCertificate();
					return ret == null ? null : new Certificate(ret);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetCertificate(value == null ? null : value.Unwrap());
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeSSHCert() {
			return this.SSHCert != null;
		}



		[Browsable (false)]
		[Category("SCP")]
		[Description("Triggers a connection or disconnection.")]
		[DefaultValue(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Connected {
			get {
				try {
					return obj.IsConnected();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.ToggleConnection(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("The file mode for the RemoteFile.")]
		[DefaultValue("0600")]
		public string FileMode {
			get {
				try {
					return obj.GetFileMode();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetFileMode(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("The path to a local file for download/upload.  If the file exists, it is overwritten.")]
		[DefaultValue("")]
		public string LocalFile {
			get {
				try {
					return obj.GetLocalFile();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetLocalFile(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("The name of the local host or user-assigned IP interface through which connections are initiated or accepted.")]
		[DefaultValue("")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string LocalHost {
			get {
				try {
					return obj.GetLocalHost();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetLocalHost(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("The TCP port in the local host where IPPort binds.")]
		[DefaultValue(0)]
		public int LocalPort {
			get {
				try {
					return obj.GetLocalPort();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetLocalPort(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("Whether or not the component should overwrite files during transfer.")]
		[DefaultValue(false)]
		public bool Overwrite {
			get {
				try {
					return obj.GetOverwrite();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetOverwrite(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("The name of the remote file for uploading, downloading, etc.")]
		[DefaultValue("")]
		public string RemoteFile {
			get {
				try {
					return obj.GetRemoteFile();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetRemoteFile(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("The authentication method to be used the component when performing an SSHLogon.")]
		[DefaultValue(ScpSSHAuthModes.amPassword)]
		public ScpSSHAuthModes SSHAuthMode {
			get {
				try {
					return (ScpSSHAuthModes)((SshClient)obj).GetKeyExchangeAlgorithms();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetAuthMethod((int) value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("A comma-separated list containing all allowable compression algorithms.")]
		[DefaultValue("none")]
		public string SSHCompressionAlgorithms {
			get {
				try {
					return ((SshSessionBase)obj).GetCompressionAlgorithms();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					((SshSessionBase)obj).SetCompressionAlgorithms(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("A comma-separated list containing all allowable compression algorithms.")]
		[DefaultValue("aes256-ctr,aes256-cbc,3des-cbc")]
		public string SSHEncryptionAlgorithms {
			get {
				try {
					return ((SshSessionBase)obj).GetEncryptionAlgorithms();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					((SshSessionBase)obj).SetEncryptionAlgorithms(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("The address of the SSH host.")]
		[DefaultValue("")]
		public string SSHHost {
			get {
				try {
					return ((SshSessionBase)obj).GetHostName();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					((SshSessionBase)obj).SetBanner(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("The password for SSH password-based authentication.")]
		[DefaultValue("")]
		public string SSHPassword {
			get {
				try {
					return ((SshClient)obj).GetEncryptionAlgorithms();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetCompressionAlgorithms(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("The port on the SSH server where the SSH service is running; by default, 22.")]
		[DefaultValue(22)]
		public int SSHPort {
			get {
				try {
					return ((SshSessionBase)obj).GetReadTimeout();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetReadTimeout(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("The username for SSH authentication.")]
		[DefaultValue("")]
		public string SSHUser {
			get {
				try {
					return ((SshClient)obj).GetCompressionAlgorithms();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					((SshClient)obj).SetUserName(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("SCP")]
		[Description("A timeout for the component.")]
		[DefaultValue(60)]
		public int Timeout {
			get {
				try {
					return ((TimedCodec)obj).GetTimeout();
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
			set {
				try {
					obj.SetTimeout(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixScpException(ex);
				}
			}
		}

		public string Config(string configurationString) {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			if (configurationString == "NodeID")
				return NodeIdProvider.GetNodeId();
			try {
				return ((CodecBase)obj).ApplyConfigText(configurationString);
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public byte[] DecodePacket(string encodedPacket) {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				return obj.TextToBytes(encodedPacket);
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public void DoEvents() {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				((TimedCodec)obj).WaitBriefly();
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public void Download() {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				obj.Download();
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public string EncodePacket(byte[] packet) {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				return obj.BytesToText(packet);
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public string GetSSHParam(byte[] payload, string field) {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				return obj.DecodeBytes(payload, field);
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public byte[] GetSSHParamBytes(byte[] payload, string field) {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				return obj.EncodeBytes(payload, field);
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public void Interrupt() {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				obj.Interrupt();
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public void SetDownloadStream(System.IO.Stream downloadStream) {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				obj.SetDownloadStream((ByteSink)downloadStream);
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public byte[] SetSSHParam(byte[] payload, string fieldType, string fieldValue) {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				return obj.ComputeHmac(payload, fieldType, fieldValue);
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public void SetUploadStream(System.IO.Stream uploadStream) {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				obj.SetUploadStream((ByteSink)uploadStream);
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public void SSHLogoff() {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				((SshClient)obj).GetHostKeyAlgorithms();
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public void SSHLogon(string SSHHost, int SSHPort) {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				obj.ConnectWithCredentials(SSHHost, SSHPort);
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

		public void Upload() {
			if (!rtk_pass) {
				LicenseKeyStore.Validate(18, typeof(Scp), this.rtk);
				rtk_pass = true;
			}
			try {
				obj.Upload();
			}
			catch(EngineException ex) {
				throw new RaldaRixScpException(ex);
			}
		}

	}
}
