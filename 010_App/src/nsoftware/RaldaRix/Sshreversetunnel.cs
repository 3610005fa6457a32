namespace nsoftware.RaldaRix {
  using System;
  using System.ComponentModel;
  using System.Runtime.CompilerServices;
  using System.Windows.Forms;
  using nsoftware.RaldaRix;
  
  
    [DefaultEvent("OnSSHStatus")]
    [LicenseProvider(typeof(SshreversetunnelExtraValues))]
    public class Sshreversetunnel : System.ComponentModel.Component, App.Certificates.ISshTunnelEvents, App.Certificates.ISshAuthEvents {
      private static object GetHttpContextBase() {
        return null;
      }
        private static object GetHttpContext() {
            try {
                return GetHttpContextBase();
                } catch {
                    return null;
                }
            }
        private App.Certificates.SshTunnelEngine obj;
    
    public Sshreversetunnel() : this(null, null) {
       }
    
    public Sshreversetunnel(string rtk) : this(null, rtk) {
       }
    
      public Sshreversetunnel(IContainer container) : this(container, null) {
      }
      private bool rtk_pass = false;
      public Sshreversetunnel(IContainer container, string rtk) {
        if (container != null) {
          container.Add(this);
        }
        try {
          syncObj = new object();
          obj = new App.Certificates.SshTunnelEngine(this, syncObj);
          obj.SetLocalPort(0);
          obj.SetSshAuthMode(2);
          ((App.Certificates.SshSessionBase)(obj)).SetCompressionAlgorithms("none");
          obj.SetSshHost("");
          obj.SetSshPassword("");
          obj.SetReadTimeout(22);
          obj.SetSshUser("");
          obj.SetTimeout(60);
        } catch(App.Certificates.EngineException) { }
      if (App.Certificates.CodecBase.IsMonoRuntime()) {
        rtk_pass = true;
      } else if (rtk != null) {
        this.rtk = rtk;
        App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
        rtk_pass = true;
      } else if (GetHttpContext() != null && LicenseManager.CurrentContext.UsageMode == LicenseUsageMode.Runtime) {
          lock(typeof(LicenseManager)) {
              LicenseContext temp = LicenseManager.CurrentContext;
              try {
                  LicenseManager.CurrentContext = new App.Certificates.EmbeddedLicenseContext();
                  LicenseManager.LockContext(licenseManagerLock);
                  LicenseManager.Validate(typeof(Sshreversetunnel), this);
              } catch(Exception) {
              } finally {   
                  LicenseManager.UnlockContext(licenseManagerLock);
                  LicenseManager.CurrentContext = temp;
              }
          }
      } else {
        lob = LicenseManager.Validate(typeof(Sshreversetunnel), this);
      }
    }
    
      private void MyDispose() {
        if (lob != null) {
          lob.Dispose();
          lob = null;
        }
        if (obj != null)
          obj.Dispose();
      }
    
      private object syncObj;
      private string rtk;
      private License lob;
      private static readonly object licenseManagerLock = new object();
    
      /// <summary>Runtime license key (derived automatically from the development license).</summary>
      [Category("SSHReverseTunnel")]
      [DefaultValue("")]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Description("Runtime license key (derived automatically from the development license).")]
      [Browsable(false)]
      public string RuntimeLicense {
        get {
      if (rtk != null && !(rtk.Length == 0))
        return this.rtk;
      try {
        int result = 0;
        this.rtk = App.Certificates.LicenseKeyStore.GetRuntimeKey(19, typeof(Sshreversetunnel), ref result);
      }
      catch (System.Exception) { }
      return (rtk == null) ? "" : rtk;

        }
        set {
          if (value != null && value.Length > 0)
            rtk = value;
          if (value == "-")
            rtk = null;
        }
      }
      
      protected override void Dispose(bool disposing) {
        try {
          MyDispose();
        } finally {
          base.Dispose(disposing);
        }
      }
    
      /// <summary>Information about the component. Click to visit the product web page.</summary>
      [Description("Information about the component. Click to visit the product web page.")]
      [Editor(typeof(AboutSshreversetunnelTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
      [System.ComponentModel.ParenthesizePropertyName(true)]
      [System.ComponentModel.DefaultValue("IP*Works! SSH V9 - www.nsoftware.com")]
      public string About {
        get {
          return "IP*Works! SSH V9 [Build 4539]";
        }
        
        set {
          
        }
      }
      
      /// <summary>Fired immediately after a connection completes (or fails).</summary>
      public delegate void OnConnectedHandler(object sender, SshreversetunnelConnectedEventArgs e);
      [Description("Fired immediately after a connection completes (or fails).")]
      public event OnConnectedHandler OnConnected;
      
      /// <summary>Fired to indicate changes in connection state.</summary>
      public delegate void OnConnectionStatusHandler(object sender, SshreversetunnelConnectionStatusEventArgs e);
      [Description("Fired to indicate changes in connection state.")]
      public event OnConnectionStatusHandler OnConnectionStatus;
      
      /// <summary>Fired when a connection is closed.</summary>
      public delegate void OnDisconnectedHandler(object sender, SshreversetunnelDisconnectedEventArgs e);
      [Description("Fired when a connection is closed.")]
      public event OnDisconnectedHandler OnDisconnected;
      
      /// <summary>Information about errors during data delivery.</summary>
      public delegate void OnErrorHandler(object sender, SshreversetunnelErrorEventArgs e);
      [Description("Information about errors during data delivery.")]
      public event OnErrorHandler OnError;
      
      /// <summary>Fired when a channel is closed.</summary>
      public delegate void OnSSHChannelClosedHandler(object sender, SshreversetunnelSSHChannelClosedEventArgs e);
      [Description("Fired when a channel is closed.")]
      public event OnSSHChannelClosedHandler OnSSHChannelClosed;
      
      /// <summary>Fired when the SSHHost sends channel data to the client.</summary>
      public delegate void OnSSHChannelDataHandler(object sender, SshreversetunnelSSHChannelDataEventArgs e);
      [Description("Fired when the SSHHost sends channel data to the client.")]
      public event OnSSHChannelDataHandler OnSSHChannelData;
      
      /// <summary>Fired when the remote peer signals the end of the data stream for the channel.</summary>
      public delegate void OnSSHChannelEOFHandler(object sender, SshreversetunnelSSHChannelEOFEventArgs e);
      [Description("Fired when the remote peer signals the end of the data stream for the channel.")]
      public event OnSSHChannelEOFHandler OnSSHChannelEOF;
      
      /// <summary>Fired when a channel is successfully opened.</summary>
      public delegate void OnSSHChannelOpenedHandler(object sender, SshreversetunnelSSHChannelOpenedEventArgs e);
      [Description("Fired when a channel is successfully opened.")]
      public event OnSSHChannelOpenedHandler OnSSHChannelOpened;
      
      /// <summary>Fired when the peer attempts to open a new channel.</summary>
      public delegate void OnSSHChannelOpenRequestHandler(object sender, SshreversetunnelSSHChannelOpenRequestEventArgs e);
      [Description("Fired when the peer attempts to open a new channel.")]
      public event OnSSHChannelOpenRequestHandler OnSSHChannelOpenRequest;
      
      /// <summary>Fired if the SSHChannelRequest was successful, any further processing for the channel request should be done here.</summary>
      public delegate void OnSSHChannelRequestedHandler(object sender, SshreversetunnelSSHChannelRequestedEventArgs e);
      [Description("Fired if the SSHChannelRequest was successful, any further processing for the channel request should be done here.")]
      public event OnSSHChannelRequestedHandler OnSSHChannelRequested;
      
      /// <summary>Fired when the component is doing custom authentication.</summary>
      public delegate void OnSSHCustomAuthHandler(object sender, SshreversetunnelSSHCustomAuthEventArgs e);
      [Description("Fired when the component is doing custom authentication.")]
      public event OnSSHCustomAuthHandler OnSSHCustomAuth;
      
      /// <summary>Fired when the component receives a request for user input from the server.</summary>
      public delegate void OnSSHKeyboardInteractiveHandler(object sender, SshreversetunnelSSHKeyboardInteractiveEventArgs e);
      [Description("Fired when the component receives a request for user input from the server.")]
      public event OnSSHKeyboardInteractiveHandler OnSSHKeyboardInteractive;
      
      /// <summary>Fired after the server presents its public key to the client.</summary>
      public delegate void OnSSHServerAuthenticationHandler(object sender, SshreversetunnelSSHServerAuthenticationEventArgs e);
      [Description("Fired after the server presents its public key to the client.")]
      public event OnSSHServerAuthenticationHandler OnSSHServerAuthentication;

      /// <summary>Shows the progress of the secure connection.</summary>
      public delegate void OnSSHStatusHandler(object sender, SshreversetunnelSSHStatusEventArgs e);
      [Description("Shows the progress of the secure connection.")]
      public event OnSSHStatusHandler OnSSHStatus;

      private Control invoker;

      [Browsable(true)]
      [Description("If set to a valid Control, all event calls are synchronized through it.")]
      [DefaultValue(null)]
      public Control InvokeThrough {
        get { return invoker; }
        set { invoker = value; }
      }

      [Description("Gets or sets an object that can be used to synchronize access to this component.")]
      [Browsable(false)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public object SyncRoot {
        get { return ((App.Certificates.CodecBase)(obj)).GetSyncRoot(); }
        set { ((App.Certificates.CodecBase)(obj)).SetSyncRoot(value); }
      }
      
      
      /// <summary>A collection of currently open channels.</summary>
      [Description("A collection of currently open channels.")]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
      [Category("SSHReverseTunnel")]
      [Browsable(true)]
      public SSHChannelMap Channels {
        get {
          try {
            return new SSHChannelMap(((App.Certificates.SshTunnelEngine)(obj)).GetChannels());
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixException(ne);
          }
        }
      }
      
      /// <summary>A set of properties related to firewall access.</summary>
      [Browsable(true)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Category("SSHReverseTunnel")]
      [Description("A set of properties related to firewall access.")]
      public Firewall Firewall {
        get {
          try {
            App.Certificates.FirewallSettings val = ((App.Certificates.SshTunnelEngine)(obj)).GetFirewall();
            return (val != null) ? new Firewall(val) : null;
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetFirewall((value != null) ? value.Unwrap() : null);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      [EditorBrowsable(EditorBrowsableState.Never)]
      private bool ShouldSerializeFirewall() { return this.Firewall != null; }
      
      /// <summary>Instructs the component to accept the server host key that matches the supplied key.</summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
      [Description("Instructs the component to accept the server host key that matches the supplied key.")]
      [Category("SSHReverseTunnel")]
      [Browsable(true)]
      public Certificate SSHAcceptServerHostKey {
        get {
          try {
            App.Certificates.CertificateData val = ((App.Certificates.SshTunnelEngine)(obj)).GetAcceptServerHostKey();
            return (val != null) ? new Certificate(val) : null;
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetAcceptServerHostKey((value != null) ? value.Unwrap() : null);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      [EditorBrowsable(EditorBrowsableState.Never)]
      private bool ShouldSerializeSSHAcceptServerHostKey() { return SSHAcceptServerHostKey != null; }

      /// <summary>A certificate to be used for authenticating the SSHUser.</summary>
      [Browsable(true)]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
      [Category("SSHReverseTunnel")]
      [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
      [Description("A certificate to be used for authenticating the SSHUser.")]
      public Certificate SSHCert {
        get {
          try {
            App.Certificates.CertificateData val = ((App.Certificates.SshSessionBase)(obj)).GetCertificate();
            return (val != null) ? new Certificate(val) : null;
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetCertificate((value != null) ? value.Unwrap() : null);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      [EditorBrowsable(EditorBrowsableState.Never)]
      private bool ShouldSerializeSSHCert() { return SSHCert != null; }
      
      /// <summary>Triggers a connection or disconnection.</summary>
      [Category("SSHReverseTunnel")]
      [Browsable(false)]
      [Description("Triggers a connection or disconnection.")]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      [DefaultValue(false)]
      public bool Connected {
        get {
          try {
            return ((App.Certificates.SshTunnelEngine)(obj)).GetConnected();
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetConnected(value);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      
      /// <summary>The name of the local host or user-assigned IP interface through which connections are initiated or accepted.</summary>
      [DefaultValue("")]
      [Category("SSHReverseTunnel")]
      [Browsable(true)]
      [Description("The name of the local host or user-assigned IP interface through which connections are initiated or accepted.")]
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public string LocalHost {
        get {
          try {
            return ((App.Certificates.SshTunnelEngine)(obj)).GetLocalHost();
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetLocalHost(value);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      
      /// <summary>The TCP port in the local host where IPPort binds.</summary>
      [Browsable(true)]
      [Category("SSHReverseTunnel")]
      [Description("The TCP port in the local host where IPPort binds.")]
      [DefaultValue(0)]
      public int LocalPort {
        get {
          try {
            return ((App.Certificates.SshTunnelEngine)(obj)).GetLocalPort();
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetLocalPort(value);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      
      /// <summary>The authentication method to be used the component when performing an SSHLogon.</summary>
      [Description("The authentication method to be used the component when performing an SSHLogon.")]
      [DefaultValue(SshreversetunnelSSHAuthModes.amPassword)]
      [Browsable(true)]
      [Category("SSHReverseTunnel")]
      public SshreversetunnelSSHAuthModes SSHAuthMode {
        get {
          try {
            return (SshreversetunnelSSHAuthModes)((App.Certificates.SshTunnelEngine)(obj)).GetSshAuthMode();
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetSshAuthMode((int)value);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      
      /// <summary>A comma-separated list containing all allowable compression algorithms.</summary>
      [Description("A comma-separated list containing all allowable compression algorithms.")]
      [DefaultValue("none")]
      [Category("SSHReverseTunnel")]
      [Browsable(true)]
      public string SSHCompressionAlgorithms {
        get {
          try {
            return ((App.Certificates.SshSessionBase)(obj)).GetCompressionAlgorithms();
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshSessionBase)(obj)).SetCompressionAlgorithms(value);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      
      /// <summary>A comma-separated list containing all allowable encryption algorithms.</summary>
      [Description("A comma-separated list containing all allowable compression algorithms.")]
      [DefaultValue("aes256-ctr,aes256-cbc,3des-cbc")]
      [Browsable(true)]
      [Category("SSHReverseTunnel")]
      public string SSHEncryptionAlgorithms {
        get {
          try {
            return ((App.Certificates.SshSessionBase)(obj)).GetEncryptionAlgorithms();
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetEncryptionAlgorithms(value);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      
      /// <summary>The address of the SSH host.</summary>
      [DefaultValue("")]
      [Browsable(true)]
      [Category("SSHReverseTunnel")]
      [Description("The address of the SSH host.")]
      public string SSHHost {
        get {
          try {
            return ((App.Certificates.SshSessionBase)(obj)).GetHostName();
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetSshHost(value);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      
      /// <summary>The password for SSH password-based authentication.</summary>
      [DefaultValue("")]
      [Browsable(true)]
      [Category("SSHReverseTunnel")]
      [Description("The password for SSH password-based authentication.")]
      public string SSHPassword {
        get {
          try {
            return ((App.Certificates.SshTunnelEngine)(obj)).GetSshPassword();
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetSshPassword(value);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      
      /// <summary>The port on the SSH server where the SSH service is running; by default, 22.</summary>
      [Browsable(true)]
      [Category("SSHReverseTunnel")]
      [Description("The port on the SSH server where the SSH service is running; by default, 22.")]
      [DefaultValue(22)]
      public int SSHPort {
        get {
          try {
            return ((App.Certificates.SshSessionBase)(obj)).GetReadTimeout();
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetReadTimeout(value);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      
      /// <summary>The username for SSH authentication.</summary>
      [Browsable(true)]
      [Category("SSHReverseTunnel")]
      [DefaultValue("")]
      [Description("The username for SSH authentication.")]
      public string SSHUser {
        get {
          try {
            return ((App.Certificates.SshTunnelEngine)(obj)).GetSshUser();
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetSshUser(value);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      
      /// <summary>A timeout for the component.</summary>
      [DefaultValue(60)]
      [Browsable(true)]
      [Category("SSHReverseTunnel")]
      [Description("A timeout for the component.")]
      public int Timeout {
        get {
          try {
            return ((App.Certificates.TimedCodec)(obj)).GetTimeout();
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
        set {
          try {
            ((App.Certificates.SshTunnelEngine)(obj)).SetTimeout(value);
          }
          catch (App.Certificates.EngineException ne) {
            throw new RaldaRixSshreversetunnelException(ne);
          }
        }
      }
      
      /// <summary>Cancel listening on the specified TCP/IP address.</summary>
      public void CancelTcpIpForwarding(string address, int port) {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          ((App.Certificates.SshTunnelEngine)(obj)).CancelTcpIpForwarding(address, port);
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Closes the specified channel.</summary>
      public void CloseChannel(string channelId) {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          ((App.Certificates.SshTunnelEngine)(obj)).CloseChannel(channelId);
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Sets or retrieves a configuration setting.</summary>
      public string Config(string configurationString) {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        if (configurationString == "NodeID")
          return App.Certificates.NodeIdProvider.GetNodeId();
        try {
          return ((App.Certificates.CodecBase)(obj)).ApplyConfigText(configurationString);
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Takes an encoded SSH packet and decodes it.</summary>
      public byte[] DecodePacket(string encodedPacket) {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          return ((App.Certificates.SshTunnelEngine)(obj)).TextToBytes(encodedPacket);
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Processes events from the internal message queue.</summary>
      public void DoEvents() {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          ((App.Certificates.TimedCodec)(obj)).WaitBriefly();
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Takes an SSH packet and encodes it into a string.</summary>
      public string EncodePacket(byte[] packet) {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          return ((App.Certificates.SshTunnelEngine)(obj)).BytesToText(packet);
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Starts exchanging cryptographic keys.</summary>
      public void ExchangeKeys() {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          ((App.Certificates.SshTunnelEngine)(obj)).ExchangeKeys();
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Gets SSH payload field as the field type.</summary>
      public string GetSSHParam(byte[] payload, string field) {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          return ((App.Certificates.SshTunnelEngine)(obj)).DecodeBytes(payload, field);
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Gets SSH payload field as bytes.</summary>
      public byte[] GetSSHParamBytes(byte[] payload, string field) {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          return ((App.Certificates.SshTunnelEngine)(obj)).EncodeBytes(payload, field);
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Requests IP address port forwarding.</summary>
      public void RequestTcpIpForwarding(string address, int port) {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          ((App.Certificates.SshTunnelEngine)(obj)).RequestTcpIpForwarding(address, port);
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Sends data on the specified channel.</summary>
      public void SendChannelData(string channelId, byte[] data) {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          ((App.Certificates.SshTunnelEngine)(obj)).SendDataToChannel(channelId, data);
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Sets given field to SSH payload.</summary>
      public byte[] SetSSHParam(byte[] payload, string fieldType, string fieldValue) {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          return ((App.Certificates.SshTunnelEngine)(obj)).ComputeHmac(payload, fieldType, fieldValue);
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Terminates an established SSH connection.</summary>
      public void SSHLogoff() {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          ((App.Certificates.SshTunnelEngine)(obj)).Logoff();
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      /// <summary>Establishes an SSH connection with the designated host.</summary>
      public void SSHLogon(string SSHHost, int SSHPort) {
        if (!rtk_pass) {
          App.Certificates.LicenseKeyStore.Validate(19, typeof(Sshreversetunnel), rtk);
          rtk_pass = true;
        }
        try {
          ((App.Certificates.SshTunnelEngine)(obj)).Logon(SSHHost, SSHPort);
        }
        catch (App.Certificates.EngineException ne) {
          throw new RaldaRixSshreversetunnelException(ne);
        }
      }

      void App.Certificates.ISshTunnelEvents.OnConnected(int statusCode, string description) {
        if (OnConnected != null) {
          SshreversetunnelConnectedEventArgs e = new SshreversetunnelConnectedEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._StatusCode = statusCode;
          e._Description = description;
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnConnected, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnConnected(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
        }
      }
      
      void App.Certificates.ISshTunnelEvents.OnConnectionStatus(string connectionEvent, int statusCode, string description) {
        if (OnConnectionStatus != null) {
          SshreversetunnelConnectionStatusEventArgs e = new SshreversetunnelConnectionStatusEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._ConnectionEvent = connectionEvent;
          e._StatusCode = statusCode;
          e._Description = description;
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnConnectionStatus, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnConnectionStatus(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
        }
      }
      
      void App.Certificates.ISshTunnelEvents.OnDisconnected(int statusCode, string description) {
        if (OnDisconnected != null) {
          SshreversetunnelDisconnectedEventArgs e = new SshreversetunnelDisconnectedEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._StatusCode = statusCode;
          e._Description = description;
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnDisconnected, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnDisconnected(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
        }
      }
      
      void App.Certificates.ISshTunnelEvents.OnError(int errorCode, string description) {
        if (OnError != null) {
          SshreversetunnelErrorEventArgs e = new SshreversetunnelErrorEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._ErrorCode = errorCode;
          e._Description = description;
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnError, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnError(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
        }
      }
      
      void App.Certificates.ISshTunnelEvents.OnChannelClosed(string channelId) {
        if (OnSSHChannelClosed != null) {
          SshreversetunnelSSHChannelClosedEventArgs e = new SshreversetunnelSSHChannelClosedEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._ChannelId = channelId;
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnSSHChannelClosed, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnSSHChannelClosed(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
        }
      }
      
      void App.Certificates.ISshTunnelEvents.OnChannelData(string channelId, byte[] channelData) {
        if (OnSSHChannelData != null) {
          SshreversetunnelSSHChannelDataEventArgs e = new SshreversetunnelSSHChannelDataEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._ChannelId = channelId;
          e._ChannelDataB = channelData;
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnSSHChannelData, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnSSHChannelData(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
        }
      }
      
      void App.Certificates.ISshTunnelEvents.OnChannelEof(string channelId) {
        if (OnSSHChannelEOF != null) {
          SshreversetunnelSSHChannelEOFEventArgs e = new SshreversetunnelSSHChannelEOFEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._ChannelId = channelId;
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnSSHChannelEOF, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnSSHChannelEOF(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
        }
      }
      
      void App.Certificates.ISshTunnelEvents.OnChannelOpened(string channelId) {
        if (OnSSHChannelOpened != null) {
          SshreversetunnelSSHChannelOpenedEventArgs e = new SshreversetunnelSSHChannelOpenedEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._ChannelId = channelId;
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnSSHChannelOpened, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnSSHChannelOpened(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
        }
      }
      
      void App.Certificates.ISshTunnelEvents.OnTunnelRequest(string channelId, string service, string connectedAddress, int connectedPort, string originAddress, int originPort, bool[] accept) {
        if (OnSSHChannelOpenRequest != null) {
          SshreversetunnelSSHChannelOpenRequestEventArgs e = new SshreversetunnelSSHChannelOpenRequestEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._ChannelId = channelId;
          e._Service = service;
          e._ConnectedAddress = connectedAddress;
          e._ConnectedPort = connectedPort;
          e._OriginAddress = originAddress;
          e._OriginPort = originPort;
          e._Accept = accept[0];
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnSSHChannelOpenRequest, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnSSHChannelOpenRequest(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
          accept[0] = e._Accept;
        }
      }
      
      void App.Certificates.ISshTunnelEvents.OnChannelRequested(string channelId, string requestType, byte[] packet) {
        if (OnSSHChannelRequested != null) {
          SshreversetunnelSSHChannelRequestedEventArgs e = new SshreversetunnelSSHChannelRequestedEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._ChannelId = channelId;
          e._RequestType = requestType;
          e._PacketB = packet;
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnSSHChannelRequested, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnSSHChannelRequested(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
        }
      }
      
      void App.Certificates.ISshAuthEvents.OnCustomAuth(string[] packet) {
        if (OnSSHCustomAuth != null) {
          SshreversetunnelSSHCustomAuthEventArgs e = new SshreversetunnelSSHCustomAuthEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._Packet = packet[0];
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnSSHCustomAuth, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnSSHCustomAuth(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
          packet[0] = e._Packet;
        }
      }
      
      void App.Certificates.ISshAuthEvents.OnKeyboardInteractive(string name, string instructions, string prompt, string[] response, bool echoResponse) {
        if (OnSSHKeyboardInteractive != null) {
          SshreversetunnelSSHKeyboardInteractiveEventArgs e = new SshreversetunnelSSHKeyboardInteractiveEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._Name = name;
          e._Instructions = instructions;
          e._Prompt = prompt;
          e._Response = response[0];
          e._EchoResponse = echoResponse;
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnSSHKeyboardInteractive, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnSSHKeyboardInteractive(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
          response[0] = e._Response;
        }
      }
      
      void App.Certificates.ISshAuthEvents.OnServerAuthentication(byte[] hostKey, string fingerprint, string keyAlgorithm, bool[] accept) {
        if (OnSSHServerAuthentication != null) {
          SshreversetunnelSSHServerAuthenticationEventArgs e = new SshreversetunnelSSHServerAuthenticationEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._HostKeyB = hostKey;
          e._Fingerprint = fingerprint;
          e._KeyAlgorithm = keyAlgorithm;
          e._Accept = accept[0];
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnSSHServerAuthentication, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnSSHServerAuthentication(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
          accept[0] = e._Accept;
        }
      }
      
      void App.Certificates.ISshAuthEvents.OnSshStatus(string message) {
        if (OnSSHStatus != null) {
          SshreversetunnelSSHStatusEventArgs e = new SshreversetunnelSSHStatusEventArgs();
          e.Charset = ((App.Certificates.CodecBase)(obj)).GetEncoding();
          e._Message = message;
          try {
          if ((invoker != null) && invoker.InvokeRequired) {
            lock(syncObj) {
              IAsyncResult ar = invoker.BeginInvoke(OnSSHStatus, new object[] { this, e });
              while (!ar.IsCompleted) { App.Certificates.ThreadWaiter.Wait(syncObj, 10); }
              invoker.EndInvoke(ar);
            }
          }
          else
            OnSSHStatus(this, e);
          } catch (Exception ex) {
            App.Certificates.EngineException nE = new App.Certificates.EngineException(ex, -1, "External application error: " + ex.Message);
            if (OnError != null)
              OnError(this, new SshreversetunnelErrorEventArgs() { _ErrorCode = nE.GetCode(), _Description = nE.GetDescription() });
            ((App.Certificates.SshTunnelEngine)(obj)).SetError(nE);
          }
        }
      }
      
    }

}
