#nullable disable

using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Certificates;

namespace nsoftware.RaldaRix
{
    [DefaultEvent("OnStdout")]
    [LicenseProvider(typeof(SexecExtraValues))]
    public class Sexec : Component, ISexecEvents, ISshAuthEvents
    {
        private SshEngine2 obj;
        private object syncObj;
        private string rtk;
        private License license;
        private OnConnectedHandler onConnected;
        private OnConnectionStatusHandler onConnectionStatus;
        private OnDisconnectedHandler onDisconnected;
        private OnErrorHandler onError;
        private OnSSHCustomAuthHandler onSSHCustomAuth;
        private OnSSHKeyboardInteractiveHandler onSSHKeyboardInteractive;
        private OnSSHServerAuthenticationHandler onSSHServerAuthentication;
        private OnSSHStatusHandler onSSHStatus;
        private OnStderrHandler onStderr;
        private OnStdoutHandler onStdout;
        private Control invoker;
        private bool rtk_pass = false;

        public Sexec() : this((IContainer)null, (string)null)
        {
        }

        public Sexec(string rtk) : this((IContainer)null, rtk)
        {
        }

        public Sexec(IContainer container) : this(container, (string)null)
        {
        }

        public Sexec(IContainer container, string rtk)
        {
            if (container != null)
            {
                container.Add(this);
            }
            try
            {
                syncObj = new object();
                obj = new SshEngine2(this, syncObj);
                obj.Q(0);
                ((SshClient)obj).SetAuthMethod(2);
                ((SshSessionBase)obj).SetCompressionAlgorithms("none");
                ((SshSessionBase)obj).SetBanner("");
                ((SshClient)obj).SetCompressionAlgorithms("");
                obj.SetReadTimeout(22);
                ((SshClient)obj).SetUserName("");
                obj.SetTimeout(0);
            }
            catch (EngineException)
            {
            }
            if (CodecBase.IsMonoRuntime())
            {
                rtk_pass = true;
            }
            else if (rtk != null)
            {
                this.rtk = rtk;
                LicenseKeyStore.Validate(83, typeof(Sexec), rtk);
                rtk_pass = true;
            }
            else
            {
                license = LicenseManager.Validate(typeof(Sexec), this);
            }
        }

        private void MyDispose()
        {
            if (license != null)
            {
                license.Dispose();
                license = null;
            }
            if (obj != null) obj.Dispose();
        }

        private void EnsureRuntimeLicense()
        {
            if (!rtk_pass)
            {
                LicenseKeyStore.Validate(83, typeof(Sexec), rtk);
                rtk_pass = true;
            }
        }

        [DefaultValue("")]
        [Description("Runtime license key (derived automatically from the development license).")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Browsable(false)]
        [Category("SExec")]
        public string RuntimeLicense
        {
            get
            {
                if (rtk != null && rtk.Length > 0) return rtk;
                try
                {
                    int result = 0;
                    rtk = LicenseKeyStore.GetRuntimeKey(83, typeof(Sexec), ref result);
                }
                catch (Exception)
                {
                }
                return rtk == null ? "" : rtk;
            }
            set
            {
                if (value != null && value.Length > 0) rtk = value;
                if (value == "-") rtk = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                MyDispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [Editor(typeof(AboutSexecTypeEditor), typeof(UITypeEditor))]
        [Description("Information about the component. Click to visit the product web page.")]
        [ParenthesizePropertyName(true)]
        [DefaultValue("IP*Works! SSH V9 - www.nsoftware.example")]
        public string About
        {
            get { return "IP*Works! SSH V9 [Build 4539]"; }
            set { }
        }

        [Description("Fired immediately after a connection completes (or fails).")]
        public event OnConnectedHandler OnConnected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onConnected += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onConnected -= value; }
        }

        [Description("Fired to indicate changes in connection state.")]
        public event OnConnectionStatusHandler OnConnectionStatus
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onConnectionStatus += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onConnectionStatus -= value; }
        }

        [Description("Fired when a connection is closed.")]
        public event OnDisconnectedHandler OnDisconnected
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onDisconnected += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onDisconnected -= value; }
        }

        [Description("Information about errors during data delivery.")]
        public event OnErrorHandler OnError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onError += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onError -= value; }
        }

        [Description("Fired when the component is doing custom authentication.")]
        public event OnSSHCustomAuthHandler OnSSHCustomAuth
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onSSHCustomAuth += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onSSHCustomAuth -= value; }
        }

        [Description("Fired when the component receives a request for user input from the server.")]
        public event OnSSHKeyboardInteractiveHandler OnSSHKeyboardInteractive
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onSSHKeyboardInteractive += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onSSHKeyboardInteractive -= value; }
        }

        [Description("Fired after the server presents its public key to the client.")]
        public event OnSSHServerAuthenticationHandler OnSSHServerAuthentication
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onSSHServerAuthentication += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onSSHServerAuthentication -= value; }
        }

        [Description("Shows the progress of the secure connection.")]
        public event OnSSHStatusHandler OnSSHStatus
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onSSHStatus += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onSSHStatus -= value; }
        }

        [Description("Fired when data (complete lines) come in through stderr.")]
        public event OnStderrHandler OnStderr
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onStderr += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onStderr -= value; }
        }

        [Description("Fired when data (complete lines) come in through stdout.")]
        public event OnStdoutHandler OnStdout
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { onStdout += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { onStdout -= value; }
        }

        [Browsable(true)]
        [Description("If set to a valid Control, all event calls are synchronized through it.")]
        [DefaultValue((string)null)]
        public Control InvokeThrough
        {
            get { return invoker; }
            set { invoker = value; }
        }

        [Description("Gets or sets an object that can be used to synchronize access to this component.")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SyncRoot
        {
            get { return ((CodecBase)obj).GetSyncRoot(); }
            set { ((CodecBase)obj).SetSyncRoot(value); }
        }

        private string CurrentCharset()
        {
            return ((CodecBase)obj).GetEncoding();
        }

        private void Fire(Delegate handler, object args, Action invokeDirectly, bool reportError)
        {
            try
            {
                if (invoker != null && invoker.InvokeRequired)
                {
                    lock (syncObj)
                    {
                        IAsyncResult result = invoker.BeginInvoke(handler, new object[] { this, args });
                        while (!result.IsCompleted)
                        {
                            ThreadWaiter.Wait(syncObj, 10);
                        }
                        invoker.EndInvoke(result);
                    }
                }
                else
                {
                    invokeDirectly();
                }
            }
            catch (Exception ex)
            {
                EngineException error = new EngineException(ex, -1, "External application error: " + ex.Message);
                if (reportError && onError != null)
                {
                    SexecErrorEventArgs errorArgs = new SexecErrorEventArgs();
                    errorArgs._ErrorCode = error.GetCode();
                    errorArgs._Description = error.GetDescription();
                    onError.Invoke(this, errorArgs);
                }
                obj.SetError(error);
            }
        }

        void ISexecEvents.OnConnected(int statusCode, string description)
        {
            OnConnectedHandler handler = onConnected;
            if (handler == null) return;
            SexecConnectedEventArgs args = new SexecConnectedEventArgs();
            args.Charset = CurrentCharset();
            args._StatusCode = statusCode;
            args._Description = description;
            Fire(handler, args, () => handler.Invoke(this, args), true);
        }

        void ISexecEvents.OnConnectionStatus(string connectionEvent, int statusCode, string description)
        {
            OnConnectionStatusHandler handler = onConnectionStatus;
            if (handler == null) return;
            SexecConnectionStatusEventArgs args = new SexecConnectionStatusEventArgs();
            args.Charset = CurrentCharset();
            args._ConnectionEvent = connectionEvent;
            args._StatusCode = statusCode;
            args._Description = description;
            Fire(handler, args, () => handler.Invoke(this, args), true);
        }

        void ISexecEvents.OnDisconnected(int statusCode, string description)
        {
            OnDisconnectedHandler handler = onDisconnected;
            if (handler == null) return;
            SexecDisconnectedEventArgs args = new SexecDisconnectedEventArgs();
            args.Charset = CurrentCharset();
            args._StatusCode = statusCode;
            args._Description = description;
            Fire(handler, args, () => handler.Invoke(this, args), true);
        }

        void ISexecEvents.OnError(int errorCode, string description)
        {
            OnErrorHandler handler = onError;
            if (handler == null) return;
            SexecErrorEventArgs args = new SexecErrorEventArgs();
            args.Charset = CurrentCharset();
            args._ErrorCode = errorCode;
            args._Description = description;
            Fire(handler, args, () => handler.Invoke(this, args), false);
        }

        void ISshAuthEvents.OnCustomAuth(string[] packet)
        {
            OnSSHCustomAuthHandler handler = onSSHCustomAuth;
            if (handler == null) return;
            SexecSSHCustomAuthEventArgs args = new SexecSSHCustomAuthEventArgs();
            args.Charset = CurrentCharset();
            args._Packet = packet[0];
            Fire(handler, args, () => handler.Invoke(this, args), true);
            packet[0] = args._Packet;
        }

        void ISshAuthEvents.OnKeyboardInteractive(string name, string instructions, string prompt, string[] response, bool echoResponse)
        {
            OnSSHKeyboardInteractiveHandler handler = onSSHKeyboardInteractive;
            if (handler == null) return;
            SexecSSHKeyboardInteractiveEventArgs args = new SexecSSHKeyboardInteractiveEventArgs();
            args.Charset = CurrentCharset();
            args._Name = name;
            args._Instructions = instructions;
            args._Prompt = prompt;
            args._Response = response[0];
            args._EchoResponse = echoResponse;
            Fire(handler, args, () => handler.Invoke(this, args), true);
            response[0] = args._Response;
        }

        void ISshAuthEvents.OnServerAuthentication(byte[] hostKey, string fingerprint, string keyAlgorithm, bool[] accept)
        {
            OnSSHServerAuthenticationHandler handler = onSSHServerAuthentication;
            if (handler == null) return;
            SexecSSHServerAuthenticationEventArgs args = new SexecSSHServerAuthenticationEventArgs();
            args.Charset = CurrentCharset();
            args._HostKeyB = hostKey;
            args._Fingerprint = fingerprint;
            args._KeyAlgorithm = keyAlgorithm;
            args._Accept = accept[0];
            Fire(handler, args, () => handler.Invoke(this, args), true);
            accept[0] = args._Accept;
        }

        void ISshAuthEvents.OnSshStatus(string message)
        {
            OnSSHStatusHandler handler = onSSHStatus;
            if (handler == null) return;
            SexecSSHStatusEventArgs args = new SexecSSHStatusEventArgs();
            args.Charset = CurrentCharset();
            args._Message = message;
            Fire(handler, args, () => handler.Invoke(this, args), true);
        }

        void ISexecEvents.OnStderr(byte[] text)
        {
            OnStderrHandler handler = onStderr;
            if (handler == null) return;
            SexecStderrEventArgs args = new SexecStderrEventArgs();
            args.Charset = CurrentCharset();
            args._TextB = text;
            Fire(handler, args, () => handler.Invoke(this, args), true);
        }

        void ISexecEvents.OnStdout(byte[] text)
        {
            OnStdoutHandler handler = onStdout;
            if (handler == null) return;
            SexecStdoutEventArgs args = new SexecStdoutEventArgs();
            args.Charset = CurrentCharset();
            args._TextB = text;
            Fire(handler, args, () => handler.Invoke(this, args), true);
        }

        [Description("A set of properties related to firewall access.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Category("SExec")]
        [Browsable(true)]
        public Firewall Firewall
        {
            get
            {
                try
                {
                    FirewallSettings settings = obj.Jf();
                    return settings != null ? new Firewall(settings) : null;
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    obj.c(value != null ? value.Unwrap() : null);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeFirewall()
        {
            return this.Firewall != null;
        }

        [Description("Instructs the component to accept the server host key that matches the supplied key.")]
        [Browsable(true)]
        [Category("SExec")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
        public Certificate SSHAcceptServerHostKey
        {
            get
            {
                try
                {
                    CertificateData data = ((SshClient)obj).GetHostName();
                    return data != null ? new Certificate(data) : null;
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    obj.SetExpectedHostKey(value != null ? value.Unwrap() : null);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSHAcceptServerHostKey()
        {
            return SSHAcceptServerHostKey != null;
        }

        [Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("A certificate to be used for authenticating the SSHUser.")]
        [Browsable(true)]
        [Category("SExec")]
        public Certificate SSHCert
        {
            get
            {
                try
                {
                    CertificateData data = ((SshSessionBase)obj).GetCertificate();
                    return data != null ? new Certificate(data) : null;
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    obj.SetCertificate(value != null ? value.Unwrap() : null);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private bool ShouldSerializeSSHCert()
        {
            return SSHCert != null;
        }

        [Description("The command to be sent to the remote host.")]
        [DefaultValue("")]
        [Category("SExec")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Command
        {
            get
            {
                try
                {
                    return ((ICommandSettings)obj).GetHostName();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    obj.RunCommand(value);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [Description("Triggers a connection or disconnection.")]
        [DefaultValue(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("SExec")]
        public bool Connected
        {
            get
            {
                try
                {
                    return obj.IsConnected();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    obj.ToggleConnection(value);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [DefaultValue("")]
        [Browsable(true)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("SExec")]
        [Description("The error message returned by the server along with the ExitStatus.")]
        public string ErrorMessage
        {
            get
            {
                try
                {
                    return obj.GetKeyExchangeAlgorithms();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The exit code for the last executed command.")]
        [DefaultValue(0)]
        [Category("SExec")]
        [Browsable(true)]
        public int ExitStatus
        {
            get
            {
                try
                {
                    return obj.GetEncryptionAlgorithms();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Description("The name of the local host or user-assigned IP interface through which connections are initiated or accepted.")]
        [Category("SExec")]
        [DefaultValue("")]
        [Browsable(true)]
        public string LocalHost
        {
            get
            {
                try
                {
                    return obj.Jg();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    obj.e(value);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [Category("SExec")]
        [Description("The TCP port in the local host where IPPort binds.")]
        [Browsable(true)]
        [DefaultValue(0)]
        public int LocalPort
        {
            get
            {
                try
                {
                    return obj.Ju();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    obj.Q(value);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [Browsable(true)]
        [Description("The authentication method to be used the component when performing an SSHLogon.")]
        [DefaultValue(SexecSSHAuthModes.amPassword)]
        [Category("SExec")]
        public SexecSSHAuthModes SSHAuthMode
        {
            get
            {
                try
                {
                    return (SexecSSHAuthModes)((SshClient)obj).GetKeyExchangeAlgorithms();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    ((SshClient)obj).SetAuthMethod((int)value);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [Browsable(true)]
        [DefaultValue("none")]
        [Description("A comma-separated list containing all allowable compression algorithms.")]
        [Category("SExec")]
        public string SSHCompressionAlgorithms
        {
            get
            {
                try
                {
                    return ((SshSessionBase)obj).GetCompressionAlgorithms();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    ((SshSessionBase)obj).SetCompressionAlgorithms(value);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [Description("A comma-separated list containing all allowable compression algorithms.")]
        [DefaultValue("aes256-ctr,aes256-cbc,3des-cbc")]
        [Category("SExec")]
        [Browsable(true)]
        public string SSHEncryptionAlgorithms
        {
            get
            {
                try
                {
                    return ((SshSessionBase)obj).GetEncryptionAlgorithms();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    ((SshSessionBase)obj).SetEncryptionAlgorithms(value);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [Category("SExec")]
        [Description("The address of the SSH host.")]
        [Browsable(true)]
        [DefaultValue("")]
        public string SSHHost
        {
            get
            {
                try
                {
                    return ((SshSessionBase)obj).GetHostName();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    ((SshSessionBase)obj).SetBanner(value);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [Description("The password for SSH password-based authentication.")]
        [DefaultValue("")]
        [Category("SExec")]
        [Browsable(true)]
        public string SSHPassword
        {
            get
            {
                try
                {
                    return ((SshClient)obj).GetEncryptionAlgorithms();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    ((SshClient)obj).SetCompressionAlgorithms(value);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [Description("The port on the SSH server where the SSH service is running; by default, 22.")]
        [DefaultValue(22)]
        [Browsable(true)]
        [Category("SExec")]
        public int SSHPort
        {
            get
            {
                try
                {
                    return ((SshSessionBase)obj).GetReadTimeout();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    obj.SetReadTimeout(value);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [Description("The username for SSH authentication.")]
        [DefaultValue("")]
        [Browsable(true)]
        [Category("SExec")]
        public string SSHUser
        {
            get
            {
                try
                {
                    return ((SshClient)obj).GetCompressionAlgorithms();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    ((SshClient)obj).SetUserName(value);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Description("A string of data to be sent to the remote host while connected.")]
        [Category("SExec")]
        public byte[] StdinB
        {
            get
            {
                return new byte[0];
            }
            set
            {
                try
                {
                    obj.SendStdIn(value != null ? (byte[])value.Clone() : null);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Category("SExec")]
        [Browsable(false)]
        [Description("A string of data to be sent to the remote host while connected.")]
        public string Stdin
        {
            get
            {
                return "";
            }
            set
            {
                try
                {
                    obj.SendStdIn(CertificateEncoder.ToBytes(value, CurrentCharset()));
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        public void SetStdin(byte[] value, int offset, int length)
        {
            try
            {
                obj.SendStdIn(ByteSegments.CopyRange(value, offset, length));
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        [Category("SExec")]
        [Description("A timeout for the component.")]
        [Browsable(true)]
        [DefaultValue(0)]
        public int Timeout
        {
            get
            {
                try
                {
                    return ((TimedCodec)obj).GetTimeout();
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
            set
            {
                try
                {
                    obj.SetTimeout(value);
                }
                catch (EngineException ex)
                {
                    throw new RaldaRixSexecException(ex);
                }
            }
        }

        public string Config(string configurationString)
        {
            EnsureRuntimeLicense();
            if (configurationString == "NodeID")
            {
                return NodeIdProvider.GetNodeId();
            }
            try
            {
                return ((CodecBase)obj).ApplyConfigText(configurationString);
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        public byte[] DecodePacket(string encodedPacket)
        {
            EnsureRuntimeLicense();
            try
            {
                return obj.TextToBytes(encodedPacket);
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        public void DoEvents()
        {
            EnsureRuntimeLicense();
            try
            {
                ((TimedCodec)obj).WaitBriefly();
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        public string EncodePacket(byte[] packet)
        {
            EnsureRuntimeLicense();
            try
            {
                return obj.BytesToText(packet);
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        public void Execute(string command)
        {
            EnsureRuntimeLicense();
            try
            {
                obj.RunCommand(command);
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        public string GetSSHParam(byte[] payload, string @field)
        {
            EnsureRuntimeLicense();
            try
            {
                return obj.DecodeBytes(payload, @field);
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        public byte[] GetSSHParamBytes(byte[] payload, string @field)
        {
            EnsureRuntimeLicense();
            try
            {
                return obj.EncodeBytes(payload, @field);
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        public void Interrupt()
        {
            EnsureRuntimeLicense();
            try
            {
                obj.Interrupt();
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        public void Send(byte[] text)
        {
            EnsureRuntimeLicense();
            try
            {
                obj.WriteStdIn(text);
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        public byte[] SetSSHParam(byte[] payload, string fieldType, string fieldValue)
        {
            EnsureRuntimeLicense();
            try
            {
                return obj.ComputeHmac(payload, fieldType, fieldValue);
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        public void SSHLogoff()
        {
            EnsureRuntimeLicense();
            try
            {
                ((SshClient)obj).GetHostKeyAlgorithms();
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        public void SSHLogon(string SSHHost, int SSHPort)
        {
            EnsureRuntimeLicense();
            try
            {
                obj.ConnectWithCredentials(SSHHost, SSHPort);
            }
            catch (EngineException ex)
            {
                throw new RaldaRixSexecException(ex);
            }
        }

        public delegate void OnConnectedHandler(object sender, SexecConnectedEventArgs e);
        public delegate void OnConnectionStatusHandler(object sender, SexecConnectionStatusEventArgs e);
        public delegate void OnDisconnectedHandler(object sender, SexecDisconnectedEventArgs e);
        public delegate void OnErrorHandler(object sender, SexecErrorEventArgs e);
        public delegate void OnSSHCustomAuthHandler(object sender, SexecSSHCustomAuthEventArgs e);
        public delegate void OnSSHKeyboardInteractiveHandler(object sender, SexecSSHKeyboardInteractiveEventArgs e);
        public delegate void OnSSHServerAuthenticationHandler(object sender, SexecSSHServerAuthenticationEventArgs e);
        public delegate void OnSSHStatusHandler(object sender, SexecSSHStatusEventArgs e);
        public delegate void OnStderrHandler(object sender, SexecStderrEventArgs e);
        public delegate void OnStdoutHandler(object sender, SexecStdoutEventArgs e);
    }
}
