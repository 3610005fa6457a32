namespace nsoftware.RaldaRix {
    // file: Sshell.cs

    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using System.Security.Permissions;
    using nsoftware.RaldaRix;
    using App.Certificates;

    /// <summary>The SShell control provides an SSH terminal.</summary>
    [LicenseProvider(typeof(SshellExtraValues))]
    [DefaultEvent("OnStdout")]
    public class Sshell : System.ComponentModel.Component, ISessionEvents, ISshAuthEvents {
        SshellEngine obj;
        private object syncObj = new object();
        private string rtk;
        private System.ComponentModel.License lob;
        private Control invoker;
        private static readonly object licenseManagerLock = new object();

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

        #region Default Event

        private OnConnectedHandler m_OnConnected;
        private OnConnectionStatusHandler m_OnConnectionStatus;
        private OnDisconnectedHandler m_OnDisconnected;
        private OnErrorHandler m_OnError;
        private OnSSHCustomAuthHandler m_OnSSHCustomAuth;
        private OnSSHKeyboardInteractiveHandler m_OnSSHKeyboardInteractive;
        private OnSSHServerAuthenticationHandler m_OnSSHServerAuthentication;
        private OnSSHStatusHandler m_OnSSHStatus;
        private OnStderrHandler m_OnStderr;
        private OnStdoutHandler m_OnStdout;

        #endregion

        #region Constructors

        /// <summary>Creates a new Sshell object.</summary>
        public Sshell() : this(null, null) { }

        /// <summary>Creates a new Sshell object with the specified developer key. The developer key is derived from the development license and has no impact on the runtime license.</summary>
        /// <param name='rtk'>The runtime license key.</param>
        public Sshell(System.String rtk) : this(null, rtk) { }

        /// <summary>Creates a new Sshell object as a component of another component.</summary>
        /// <param name='container'>The container that will hold this component.</param>
        public Sshell(System.ComponentModel.IContainer container) : this(container, null) { }

        private bool rtk_pass = false;

        /// <summary>Creates a new Sshell object with the specified container and developer key. The developer key is derived from the development license and has no impact on the runtime license. </summary>
        /// <param name='container'>The container that will hold this component.</param>
        /// <param name='rtk'>The runtime license key.</param>
        public Sshell(System.ComponentModel.IContainer container, System.String rtk) {
            if (container != null) container.Add(this);
            try {
                obj = new SshellEngine(this, syncObj);
                obj.Q(0);
                ((SshClient)obj).SetAuthMethod(2);
                ((SshSessionBase)obj).SetCompressionAlgorithms("none");
                ((SshSessionBase)obj).SetBanner("");
                ((SshClient)obj).SetCompressionAlgorithms("");
                obj.SetReadTimeout(22);
                ((SshClient)obj).SetUserName("");
                obj.SetTimeout(0);
            }
            catch (EngineException) {}
            if (CodecBase.IsMonoRuntime()) {
                rtk_pass = true;
            } else {
                if (rtk != null) {
                    this.rtk = rtk;
                    LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                    rtk_pass = true;
                } else if (GetHttpContext()!=null && System.ComponentModel.LicenseManager.CurrentContext.UsageMode==System.ComponentModel.LicenseUsageMode.Runtime){
                        lock (typeof(System.ComponentModel.LicenseManager)) {
                            System.ComponentModel.LicenseContext license_context = System.ComponentModel.LicenseManager.CurrentContext;
                        try{
                            System.ComponentModel.LicenseManager.CurrentContext = new EmbeddedLicenseContext();
                                System.ComponentModel.LicenseManager.LockContext(licenseManagerLock);                            
                            System.ComponentModel.LicenseManager.Validate(typeof(Sshell), this);                            
                            }
                            catch(Exception){}
                            finally {
                                System.ComponentModel.LicenseManager.UnlockContext(licenseManagerLock);
                                System.ComponentModel.LicenseManager.CurrentContext = license_context;
                            }
                            }
                }
                else {
                    lob = System.ComponentModel.LicenseManager.Validate(typeof(Sshell), (Sshell)this);
                }
            }
            
        }
        
        #endregion
        
        #region Destructor
               
        private void MyDispose() {
                if (lob != null) {
                    lob.Dispose();
                    lob = null;
                }
                if (obj != null) obj.Dispose();
        }                   
        #endregion

        #region Properties
        [Browsable(false)]
        [Category("SShell")]
        [Description("Runtime license key (derived automatically from the development license).")]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public string RuntimeLicense {
            get {
                if ((rtk != null && rtk.Length > 0)) return rtk;
                try {
                    int ecode = 0;
                    rtk = LicenseKeyStore.GetRuntimeKey(63, typeof(Sshell), ref ecode);
                } catch (Exception) {}
                return (rtk == null) ? "" : rtk;
            }
            set {
                if (value != null && value.Length > 0) rtk = value;
                if (value == "-") rtk = null;
            }
        }

        /// <summary>
        /// Clears up resources which are held by this component at the end of its lifetime.
        /// </summary>
        protected override void Dispose(bool disposing) {
            try {
                MyDispose();
            }
            finally {
                base.Dispose(disposing);
            }
        }

        [System.ComponentModel.DefaultValue("IP*Works! SSH V9 - www.componentvendor.example")]
        [System.ComponentModel.Editor(typeof(AboutSshellTypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [System.ComponentModel.Description("Information about the component. Click to visit the product web page.")]
        [System.ComponentModel.ParenthesizePropertyName(true)]
        public string About {
            get { return "IP*Works! SSH V9 [Build 4539]"; }
            set { ; }
        }

        #endregion
        
        #region Events

        /// <summary>Fired immediately after a connection completes (or fails).</summary>
        [Description("Fired immediately after a connection completes (or fails).")]
        public event OnConnectedHandler OnConnected {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnConnected = (OnConnectedHandler) System.Delegate.Combine(m_OnConnected, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnConnected = (OnConnectedHandler) System.Delegate.Remove(m_OnConnected, value); }
        }

        /// <summary>Fired to indicate changes in connection state.</summary>
        [Description("Fired to indicate changes in connection state.")]
        public event OnConnectionStatusHandler OnConnectionStatus {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnConnectionStatus = (OnConnectionStatusHandler) System.Delegate.Combine(m_OnConnectionStatus, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnConnectionStatus = (OnConnectionStatusHandler) System.Delegate.Remove(m_OnConnectionStatus, value); }
        }

        /// <summary>Fired when a connection is closed.</summary>
        [Description("Fired when a connection is closed.")]
        public event OnDisconnectedHandler OnDisconnected {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnDisconnected = (OnDisconnectedHandler) System.Delegate.Combine(m_OnDisconnected, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnDisconnected = (OnDisconnectedHandler) System.Delegate.Remove(m_OnDisconnected, value); }
        }

        /// <summary>Information about errors during data delivery.</summary>
        [Description("Information about errors during data delivery.")]
        public event OnErrorHandler OnError {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnError = (OnErrorHandler) System.Delegate.Combine(m_OnError, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnError = (OnErrorHandler) System.Delegate.Remove(m_OnError, value); }
        }

        /// <summary>Fired when the component is doing custom authentication.</summary>
        [Description("Fired when the component is doing custom authentication.")]
        public event OnSSHCustomAuthHandler OnSSHCustomAuth {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnSSHCustomAuth = (OnSSHCustomAuthHandler) System.Delegate.Combine(m_OnSSHCustomAuth, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnSSHCustomAuth = (OnSSHCustomAuthHandler) System.Delegate.Remove(m_OnSSHCustomAuth, value); }
        }

        /// <summary>Fired when the component receives a request for user input from the server.</summary>
        [Description("Fired when the component receives a request for user input from the server.")]
        public event OnSSHKeyboardInteractiveHandler OnSSHKeyboardInteractive {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnSSHKeyboardInteractive = (OnSSHKeyboardInteractiveHandler) System.Delegate.Combine(m_OnSSHKeyboardInteractive, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnSSHKeyboardInteractive = (OnSSHKeyboardInteractiveHandler) System.Delegate.Remove(m_OnSSHKeyboardInteractive, value); }
        }

        /// <summary>Fired after the server presents its public key to the client.</summary>
        [Description("Fired after the server presents its public key to the client.")]
        public event OnSSHServerAuthenticationHandler OnSSHServerAuthentication {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnSSHServerAuthentication = (OnSSHServerAuthenticationHandler) System.Delegate.Combine(m_OnSSHServerAuthentication, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnSSHServerAuthentication = (OnSSHServerAuthenticationHandler) System.Delegate.Remove(m_OnSSHServerAuthentication, value); }
        }

        /// <summary>Shows the progress of the secure connection.</summary>
        [Description("Shows the progress of the secure connection.")]
        public event OnSSHStatusHandler OnSSHStatus {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnSSHStatus = (OnSSHStatusHandler) System.Delegate.Combine(m_OnSSHStatus, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnSSHStatus = (OnSSHStatusHandler) System.Delegate.Remove(m_OnSSHStatus, value); }
        }

        /// <summary>Fired when data (complete lines) come in through stderr.</summary>
        [Description("Fired when data (complete lines) come in through stderr.")]
        public event OnStderrHandler OnStderr {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnStderr = (OnStderrHandler) System.Delegate.Combine(m_OnStderr, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnStderr = (OnStderrHandler) System.Delegate.Remove(m_OnStderr, value); }
        }

        /// <summary>Fired when data (complete lines) come in through stdout.</summary>
        [Description("Fired when data (complete lines) come in through stdout.")]
        public event OnStdoutHandler OnStdout {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_OnStdout = (OnStdoutHandler) System.Delegate.Combine(m_OnStdout, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_OnStdout = (OnStdoutHandler) System.Delegate.Remove(m_OnStdout, value); }
        }

        void ISessionEvents.OnConnected(int statusCode, string description) {
            if (m_OnConnected != null) {
                SshellConnectedEventArgs e = new SshellConnectedEventArgs();
                e.Charset = ((CodecBase)obj).GetEncoding();
                e._StatusCode = statusCode;
                e._Description = description;

                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            IAsyncResult ar = invoker.BeginInvoke(m_OnConnected, new object[] {this, e});
                            while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(ar);
                        }
                    } else m_OnConnected(this, e);
                    
                } catch (Exception ex) {
                    EngineException err = new EngineException(ex, -1, "External application error: " + ex.Message);

                    if (m_OnError != null) {
                        SshellErrorEventArgs ee = new SshellErrorEventArgs();
                        ee._ErrorCode = (int) err.GetCode();
                        ee._Description = (string) err.GetDescription();

                        m_OnError(this, ee);
                    }

                    obj.SetError(err);
                }
            }
        }
                void ISessionEvents.OnConnectionStatus(string connectionEvent, int statusCode, string description) {
            if (m_OnConnectionStatus != null) {
                SshellConnectionStatusEventArgs e = new SshellConnectionStatusEventArgs();
                e.Charset = ((CodecBase)obj).GetEncoding();
                e._ConnectionEvent = connectionEvent;
                e._StatusCode = statusCode;
                e._Description = description;

                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            IAsyncResult ar = invoker.BeginInvoke(m_OnConnectionStatus, new object[] {this, e});
                            while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(ar);
                        }
                    } else m_OnConnectionStatus(this, e);
                    
                } catch (Exception ex) {
                    EngineException err = new EngineException(ex, -1, "External application error: " + ex.Message);

                    if (m_OnError != null) {
                        SshellErrorEventArgs ee = new SshellErrorEventArgs();
                        ee._ErrorCode = (int) err.GetCode();
                        ee._Description = (string) err.GetDescription();

                        m_OnError(this, ee);
                    }

                    obj.SetError(err);
                }
            }
        }
                void ISessionEvents.OnDisconnected(int statusCode, string description) {
            if (m_OnDisconnected != null) {
                SshellDisconnectedEventArgs e = new SshellDisconnectedEventArgs();
                e.Charset = ((CodecBase)obj).GetEncoding();
                e._StatusCode = statusCode;
                e._Description = description;

                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            IAsyncResult ar = invoker.BeginInvoke(m_OnDisconnected, new object[] {this, e});
                            while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(ar);
                        }
                    } else m_OnDisconnected(this, e);
                    
                } catch (Exception ex) {
                    EngineException err = new EngineException(ex, -1, "External application error: " + ex.Message);

                    if (m_OnError != null) {
                        SshellErrorEventArgs ee = new SshellErrorEventArgs();
                        ee._ErrorCode = (int) err.GetCode();
                        ee._Description = (string) err.GetDescription();

                        m_OnError(this, ee);
                    }

                    obj.SetError(err);
                }
            }
        }

        void ISessionEvents.OnError(int errorCode, string description) {
            if (m_OnError != null) {
                SshellErrorEventArgs e = new SshellErrorEventArgs();
                e.Charset = ((CodecBase)obj).GetEncoding();
                e._ErrorCode = errorCode;
                e._Description = description;
            
                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            IAsyncResult ar = invoker.BeginInvoke(m_OnError, new object[] { this, e });
                            while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(ar);
                        }
                    } else
                        m_OnError(this, e);
                } catch (Exception ex) {
                    EngineException err = new EngineException(ex, -1, "External application error: " + ex.Message);
                    obj.SetError(err);
                }
            }
        }

                void ISshAuthEvents.OnCustomAuth(string[] packet) {
            if (m_OnSSHCustomAuth != null) {
                SshellSSHCustomAuthEventArgs e = new SshellSSHCustomAuthEventArgs();
                e.Charset = ((CodecBase)obj).GetEncoding();
                e._Packet = packet[0];

                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            IAsyncResult ar = invoker.BeginInvoke(m_OnSSHCustomAuth, new object[] {this, e});
                            while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(ar);
                        }
                    } else m_OnSSHCustomAuth(this, e);
                    
                } catch (Exception ex) {
                    EngineException err = new EngineException(ex, -1, "External application error: " + ex.Message);

                    if (m_OnError != null) {
                        SshellErrorEventArgs ee = new SshellErrorEventArgs();
                        ee._ErrorCode = (int) err.GetCode();
                        ee._Description = (string) err.GetDescription();

                        m_OnError(this, ee);
                    }

                    obj.SetError(err);
                }
                packet[0] = e._Packet;
            }
        }
                void ISshAuthEvents.OnKeyboardInteractive(string name, string instructions, string prompt, string[] response, bool echoResponse) {
            if (m_OnSSHKeyboardInteractive != null) {
                SshellSSHKeyboardInteractiveEventArgs e = new SshellSSHKeyboardInteractiveEventArgs();
                e.Charset = ((CodecBase)obj).GetEncoding();
                e._Name = name;
                e._Instructions = instructions;
                e._Prompt = prompt;
                e._Response = response[0];
                e._EchoResponse = echoResponse;

                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            IAsyncResult ar = invoker.BeginInvoke(m_OnSSHKeyboardInteractive, new object[] {this, e});
                            while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(ar);
                        }
                    } else m_OnSSHKeyboardInteractive(this, e);
                    
                } catch (Exception ex) {
                    EngineException err = new EngineException(ex, -1, "External application error: " + ex.Message);

                    if (m_OnError != null) {
                        SshellErrorEventArgs ee = new SshellErrorEventArgs();
                        ee._ErrorCode = (int) err.GetCode();
                        ee._Description = (string) err.GetDescription();

                        m_OnError(this, ee);
                    }

                    obj.SetError(err);
                }
                response[0] = e._Response;
            }
        }
                void ISshAuthEvents.OnServerAuthentication(byte[] hostKey, string fingerprint, string keyAlgorithm, bool[] accept) {
            if (m_OnSSHServerAuthentication != null) {
                SshellSSHServerAuthenticationEventArgs e = new SshellSSHServerAuthenticationEventArgs();
                e.Charset = ((CodecBase)obj).GetEncoding();
                e._HostKeyB = hostKey;
                e._Fingerprint = fingerprint;
                e._KeyAlgorithm = keyAlgorithm;
                e._Accept = accept[0];

                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            IAsyncResult ar = invoker.BeginInvoke(m_OnSSHServerAuthentication, new object[] {this, e});
                            while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(ar);
                        }
                    } else m_OnSSHServerAuthentication(this, e);
                    
                } catch (Exception ex) {
                    EngineException err = new EngineException(ex, -1, "External application error: " + ex.Message);

                    if (m_OnError != null) {
                        SshellErrorEventArgs ee = new SshellErrorEventArgs();
                        ee._ErrorCode = (int) err.GetCode();
                        ee._Description = (string) err.GetDescription();

                        m_OnError(this, ee);
                    }

                    obj.SetError(err);
                }
                accept[0] = e._Accept;
            }
        }
                void ISshAuthEvents.OnSshStatus(string message) {
            if (m_OnSSHStatus != null) {
                SshellSSHStatusEventArgs e = new SshellSSHStatusEventArgs();
                e.Charset = ((CodecBase)obj).GetEncoding();
                e._Message = message;

                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            IAsyncResult ar = invoker.BeginInvoke(m_OnSSHStatus, new object[] {this, e});
                            while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(ar);
                        }
                    } else m_OnSSHStatus(this, e);
                    
                } catch (Exception ex) {
                    EngineException err = new EngineException(ex, -1, "External application error: " + ex.Message);

                    if (m_OnError != null) {
                        SshellErrorEventArgs ee = new SshellErrorEventArgs();
                        ee._ErrorCode = (int) err.GetCode();
                        ee._Description = (string) err.GetDescription();

                        m_OnError(this, ee);
                    }

                    obj.SetError(err);
                }
            }
        }
                void ISessionEvents.OnStderr(byte[] text) {
            if (m_OnStderr != null) {
                SshellStderrEventArgs e = new SshellStderrEventArgs();
                e.Charset = ((CodecBase)obj).GetEncoding();
                e._TextB = text;

                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            IAsyncResult ar = invoker.BeginInvoke(m_OnStderr, new object[] {this, e});
                            while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(ar);
                        }
                    } else m_OnStderr(this, e);
                    
                } catch (Exception ex) {
                    EngineException err = new EngineException(ex, -1, "External application error: " + ex.Message);

                    if (m_OnError != null) {
                        SshellErrorEventArgs ee = new SshellErrorEventArgs();
                        ee._ErrorCode = (int) err.GetCode();
                        ee._Description = (string) err.GetDescription();

                        m_OnError(this, ee);
                    }

                    obj.SetError(err);
                }
            }
        }
                void ISessionEvents.OnStdout(byte[] text) {
            if (m_OnStdout != null) {
                SshellStdoutEventArgs e = new SshellStdoutEventArgs();
                e.Charset = ((CodecBase)obj).GetEncoding();
                e._TextB = text;

                try {
                    if (invoker != null && invoker.InvokeRequired) {
                        lock (syncObj) {
                            IAsyncResult ar = invoker.BeginInvoke(m_OnStdout, new object[] {this, e});
                            while (!ar.IsCompleted) ThreadWaiter.Wait(syncObj, 10);
                            invoker.EndInvoke(ar);
                        }
                    } else m_OnStdout(this, e);
                    
                } catch (Exception ex) {
                    EngineException err = new EngineException(ex, -1, "External application error: " + ex.Message);

                    if (m_OnError != null) {
                        SshellErrorEventArgs ee = new SshellErrorEventArgs();
                        ee._ErrorCode = (int) err.GetCode();
                        ee._Description = (string) err.GetDescription();

                        m_OnError(this, ee);
                    }

                    obj.SetError(err);
                }
            }
        }
                        
        /// <summary>
        /// If set to a control, all events from the component will be synchronized through this object.
        /// </summary>
                [Browsable(true)]
                [Description("If set to a valid Control, all event calls are synchronized through it.")]                                
                [DefaultValue(null)]
        public Control InvokeThrough {
            get { return invoker; }
            set { invoker = value; }
        }
        #endregion
                
        #region Public Properties

        [Browsable(false)]
        [Description("Gets or sets an object that can be used to synchronize access to this component.")]
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SyncRoot {
            get { return ((CodecBase)obj).GetSyncRoot(); }
            set { ((CodecBase)obj).SetSyncRoot(value); }
        }
        [Browsable(true)]
        [Category("SShell")]
        [Description("A set of properties related to firewall access.")]
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Firewall Firewall {
            get {
                try {
                    FirewallSettings x = obj.Jf();
                    return (x == null ? null : new Firewall(x));  
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    obj.c(value == null ? null : value.Unwrap());
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeFirewall() { return (Firewall != null); }
                [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Browsable(true)]
        [Category("SShell")]
        [Description("Instructs the component to accept the server host key that matches the supplied key.")]
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Certificate SSHAcceptServerHostKey {
            get {
                try {
                    CertificateData x = ((SshClient)obj).GetHostName();
                    return (x == null ? null : new Certificate(x));  
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    obj.SetExpectedHostKey(value == null ? null : value.Unwrap());
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSHAcceptServerHostKey() { return (SSHAcceptServerHostKey != null); }
                [Browsable(true)]
        [Category("SShell")]
        [Description("A certificate to be used for authenticating the SSHUser.")]
        [Editor(typeof(CertificateUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Certificate SSHCert {
            get {
                try {
                    CertificateData x = ((SshSessionBase)obj).GetCertificate();
                    return (x == null ? null : new Certificate(x));  
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    obj.SetCertificate(value == null ? null : value.Unwrap());
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSHCert() { return (SSHCert != null); }
        
                [Browsable(true)]
        [Category("SShell")]
        [Description("The command to be sent to the remote host.")]
        
        [DefaultValue("")]        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Command {
            get {
                try {
                    return ((ICommandSettings)obj).GetHostName();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    ((ICommandSettings)obj).RunCommand(value);
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(false)]
        [Category("SShell")]
        [Description("Triggers a connection or disconnection.")]
        
        [DefaultValue(false)]        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Connected {
            get {
                try {
                    return obj.IsConnected();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    obj.ToggleConnection(value);
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(true)]
        [Category("SShell")]
        [Description("The error message returned when any of the steps prior to command execution fail.")]
        [ReadOnly(true)]
        
        [DefaultValue("")]        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ErrorMessage {
            get {
                try {
                    return obj.GetKeyExchangeAlgorithms();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(true)]
        [Category("SShell")]
        [Description("The name of the local host or user-assigned IP interface through which connections are initiated or accepted.")]
        
        [DefaultValue("")]        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string LocalHost {
            get {
                try {
                    return obj.Jg();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    obj.e(value);
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(true)]
        [Category("SShell")]
        [Description("The TCP port in the local host where IPPort binds.")]
        
        [DefaultValue(0)]        
        public int LocalPort {
            get {
                try {
                    return obj.Ju();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    obj.Q(value);
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(true)]
        [Category("SShell")]
        [Description("The authentication method to be used the component when performing an SSHLogon.")]
        
        [DefaultValue(SshellSSHAuthModes.amPassword)]        
        public SshellSSHAuthModes SSHAuthMode {
            get {
                try {
                    return (SshellSSHAuthModes)((SshClient)obj).GetKeyExchangeAlgorithms();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    ((SshClient)obj).SetAuthMethod((int)value);
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(true)]
        [Category("SShell")]
        [Description("A comma-separated list containing all allowable compression algorithms.")]
        
        [DefaultValue("none")]        
        public string SSHCompressionAlgorithms {
            get {
                try {
                    return ((SshSessionBase)obj).GetCompressionAlgorithms();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    ((SshSessionBase)obj).SetCompressionAlgorithms(value);
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(true)]
        [Category("SShell")]
        [Description("A comma-separated list containing all allowable compression algorithms.")]
        
        [DefaultValue("aes256-ctr,aes256-cbc,3des-cbc")]        
        public string SSHEncryptionAlgorithms {
            get {
                try {
                    return ((SshSessionBase)obj).GetEncryptionAlgorithms();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    ((SshSessionBase)obj).SetEncryptionAlgorithms(value);
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(true)]
        [Category("SShell")]
        [Description("The address of the SSH host.")]
        
        [DefaultValue("")]        
        public string SSHHost {
            get {
                try {
                    return ((SshSessionBase)obj).GetHostName();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    ((SshSessionBase)obj).SetBanner(value);
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(true)]
        [Category("SShell")]
        [Description("The password for SSH password-based authentication.")]
        
        [DefaultValue("")]        
        public string SSHPassword {
            get {
                try {
                    return ((SshClient)obj).GetEncryptionAlgorithms();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    ((SshClient)obj).SetCompressionAlgorithms(value);
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(true)]
        [Category("SShell")]
        [Description("The port on the SSH server where the SSH service is running; by default, 22.")]
        
        [DefaultValue(22)]        
        public int SSHPort {
            get {
                try {
                    return ((SshSessionBase)obj).GetReadTimeout();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    obj.SetReadTimeout(value);
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(true)]
        [Category("SShell")]
        [Description("The username for SSH authentication.")]
        
        [DefaultValue("")]        
        public string SSHUser {
            get {
                try {
                    return ((SshClient)obj).GetCompressionAlgorithms();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    ((SshClient)obj).SetUserName(value);
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(false)]
        [Category("SShell")]
        [Description("A string of data to be sent to the remote host while connected.")]
        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public byte[] StdinB {
            get {
                try {
                    return new byte[0];
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    obj.SendStdIn((byte[]) (value == null ? null : value.Clone()));
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
        /// <summary>
        /// Sets StdinB to a segment of a given byte array.
        /// </summary>
        /// <param name="value">The byte array to use as value.</param>
        /// <param name="offset">The index within <c>value</c> to start at.</param>
        /// <param name="length">The number of elements of <c>value</c> to use.</param>
        public void SetStdin(byte[] value, int offset, int length) {
            try {
                obj.SendStdIn(ByteSegments.CopyRange(value, offset, length));
            } catch (EngineException ex) { throw new RaldaRixSshellException(ex); }
        }
                [Browsable(false)]
        [Category("SShell")]
        [Description("A string of data to be sent to the remote host while connected.")]
        
        [DefaultValue("")]        
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Stdin {
            get {
                try {
                    return "";
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    obj.SendStdIn(CertificateEncoder.ToBytes(value, ((CodecBase)obj).GetEncoding()));
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
                [Browsable(true)]
        [Category("SShell")]
        [Description("A timeout for the component.")]
        
        [DefaultValue(0)]        
        public int Timeout {
            get {
                try {
                    return ((TimedCodec)obj).GetTimeout();
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
            set {
                try {
                    obj.SetTimeout(value);
                }
                catch (EngineException e) {
                    throw new RaldaRixSshellException(e);
                }
            }
        }
        #endregion
        
                #region Public Methods

        /// <summary>Sets or retrieves a configuration setting for Sshell.</summary>
                public string Config(string configurationString) {
            if (!rtk_pass) {
                LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                rtk_pass = true;
            }            if (configurationString == "NodeID") {
                return NodeIdProvider.GetNodeId();
            }            try {
                return ((CodecBase)obj).ApplyConfigText(configurationString);
            }            catch (EngineException e) {
                throw new RaldaRixSshellException(e);
            }
        }
        /// <summary>Decodes an encoded SSH packet into its raw bytes.</summary>
                public byte[] DecodePacket(System.String encodedPacket) {
            if (!rtk_pass) {
                LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                rtk_pass = true;
            }            
            try {
                return obj.TextToBytes(encodedPacket);
            }            catch (EngineException e) {
                throw new RaldaRixSshellException(e);
            }
        }
        /// <summary>Processes events from the internal message queue.</summary>
                public  void DoEvents() {
            if (!rtk_pass) {
                LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                rtk_pass = true;
            }            
            try {
                ((TimedCodec)obj).WaitBriefly();
            }            catch (EngineException e) {
                throw new RaldaRixSshellException(e);
            }
        }
        /// <summary>Encodes raw packet data into an encoded SSH packet.</summary>
                public System.String EncodePacket(byte[] packet) {
            if (!rtk_pass) {
                LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                rtk_pass = true;
            }            
            try {
                return obj.BytesToText(packet);
            }            catch (EngineException e) {
                throw new RaldaRixSshellException(e);
            }
        }
        /// <summary>Execute a command on a remote server.</summary>
                public  void Execute(System.String command) {
            if (!rtk_pass) {
                LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                rtk_pass = true;
            }            
            try {
                obj.RunCommand(command);
            }            catch (EngineException e) {
                throw new RaldaRixSshellException(e);
            }
        }
        /// <summary>Retrieve the value of a field in an SSH payload.</summary>
                public System.String GetSSHParam(byte[] payload, System.String field) {
            if (!rtk_pass) {
                LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                rtk_pass = true;
            }            
            try {
                return obj.DecodeBytes(payload, field);
            }            catch (EngineException e) {
                throw new RaldaRixSshellException(e);
            }
        }
        /// <summary>Retrieve the value of a field in an SSH payload as a byte.</summary>
                public byte[] GetSSHParamBytes(byte[] payload, System.String field) {
            if (!rtk_pass) {
                LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                rtk_pass = true;
            }            
            try {
                return obj.EncodeBytes(payload, field);
            }            catch (EngineException e) {
                throw new RaldaRixSshellException(e);
            }
        }
        /// <summary>Sends an interrupt signal to the SSH server.</summary>
                public  void Interrupt() {
            if (!rtk_pass) {
                LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                rtk_pass = true;
            }            
            try {
                obj.Interrupt();
            }            catch (EngineException e) {
                throw new RaldaRixSshellException(e);
            }
        }
        /// <summary>Send data through the shell.</summary>
                public  void Send(byte[] text) {
            if (!rtk_pass) {
                LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                rtk_pass = true;
            }            
            try {
                obj.WriteStdIn(text);
            }            catch (EngineException e) {
                throw new RaldaRixSshellException(e);
            }
        }
        /// <summary>Set the value of a field in an SSH payload.</summary>
                public byte[] SetSSHParam(byte[] payload, System.String fieldType, System.String fieldValue) {
            if (!rtk_pass) {
                LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                rtk_pass = true;
            }            
            try {
                return obj.ComputeHmac(payload, fieldType, fieldValue);
            }            catch (EngineException e) {
                throw new RaldaRixSshellException(e);
            }
        }
        /// <summary>Terminates the SSH connection with the remote host.</summary>
                public  void SSHLogoff() {
            if (!rtk_pass) {
                LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                rtk_pass = true;
            }            
            try {
                ((SshClient)obj).GetHostKeyAlgorithms();
            }            catch (EngineException e) {
                throw new RaldaRixSshellException(e);
            }
        }
        /// <summary>Connects and authenticates a session with an SSH server.</summary>
                public  void SSHLogon(System.String SSHHost, int SSHPort) {
            if (!rtk_pass) {
                LicenseKeyStore.Validate(63, typeof(Sshell), rtk);
                rtk_pass = true;
            }           
            try {
                obj.ConnectWithCredentials(SSHHost, SSHPort);
            }            catch (EngineException e) {
                throw new RaldaRixSshellException(e);
            }
        }
                #endregion

                                                
        #region Event Arg Classes

        public delegate void OnConnectedHandler(object sender, SshellConnectedEventArgs e);
        public delegate void OnConnectionStatusHandler(object sender, SshellConnectionStatusEventArgs e);
        public delegate void OnDisconnectedHandler(object sender, SshellDisconnectedEventArgs e);
        public delegate void OnErrorHandler(object sender, SshellErrorEventArgs e);
        public delegate void OnSSHCustomAuthHandler(object sender, SshellSSHCustomAuthEventArgs e);
        public delegate void OnSSHKeyboardInteractiveHandler(object sender, SshellSSHKeyboardInteractiveEventArgs e);
        public delegate void OnSSHServerAuthenticationHandler(object sender, SshellSSHServerAuthenticationEventArgs e);
        public delegate void OnSSHStatusHandler(object sender, SshellSSHStatusEventArgs e);
        public delegate void OnStderrHandler(object sender, SshellStderrEventArgs e);
        public delegate void OnStdoutHandler(object sender, SshellStdoutEventArgs e);

        #endregion
    }

}
