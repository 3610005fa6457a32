/*
 * Provides the license provider and about-box type editor for the Sshell component, plus the
 * event-argument classes raised by a reverse SSH tunnel. The license provider reuses a license key
 * already saved in the license context when running, and otherwise asks LicenseKeyStore for one
 * and records it in the context. In each event-argument class, internal underscore fields are
 * filled by the code that raises the event, and public properties expose them. Only Accept,
 * Response and the custom-auth Packet have setters, so a handler can pass a decision back.
 * Byte-array properties have text twins that convert the bytes with that instance's Charset.
 */
namespace nsoftware.RaldaRix {
  using System;
  using System.Text;
  using System.Runtime.InteropServices;
  using System.ComponentModel;
  using System.ComponentModel.Design.Serialization;
  using System.Drawing.Design;
  using nsoftware.RaldaRix;
  using App.Certificates;
    internal sealed class SshellExtraValues : LicenseProvider {
        /// <summary>
        /// Returns null only when context is null. At runtime with a saved key, it returns a blob
        /// built from that key and also stores the key on the Sshell instance. In every other case
        /// it may save a freshly obtained key into the context, then returns a blob built from
        /// null.
        /// </summary>
        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions) {
            int r = 0;
            LicenseBlob l = null;
            string s;
            Sshell c;
            if (null == context) return null;
            if (context.UsageMode==LicenseUsageMode.Runtime){
                s = context.GetSavedLicenseKey(type, null);
                if (s != null) {       
                    // The key string is turned into bytes with the platform default encoding,
                    // followed by one NUL byte, so the blob sees a terminated string.
                    l = new LicenseBlob(System.Text.Encoding.Default.GetBytes(s+"\0"));
                    // Here instance must be a non-null Sshell; otherwise the cast or the following
                    // assignment throws.
                    c = (Sshell)instance;
                    c.RuntimeLicense = s;
                }
                // l is non-null only when a saved key was found, so this returns only on that
                // path.
                if (l != null) return l;
            }
            // Reached in design-time mode, or at runtime when no key was saved; l is null on both
            // paths.
            if (l == null) {
                s = null;
                try {
                    // Any exception from the key lookup is swallowed, so s stays null and nothing
                    // is saved.
                    s = LicenseKeyStore.GetRuntimeKey(63,type, ref r);
                }
                catch (Exception) {
                }
                // Records the key under this type so that later GetSavedLicenseKey calls on the
                // same context can return it.
                if (s != null)
                    context.SetSavedLicenseKey(type, s);
            }
            // Returned whether or not a key was obtained, so this path never yields null.
            return new LicenseBlob(null);
        }
    }

    /// <summary>
    /// A designer type editor that shows the about display instead of editing a value;
    /// ComVisible(false) keeps it out of COM type exposure.
    /// </summary>
    [ComVisible(false)]
    public class AboutSshellTypeEditor : AboutUITypeEditor {
        /// <summary>
        /// Forwards context, provider and value unchanged to the base ShowAbout, and returns its
        /// result as the edited value.
        /// </summary>
        override public object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
          return ShowAbout(63, context, provider, value);
        }
    }
    
	public class SshreversetunnelConnectedEventArgs : System.EventArgs {
		public int StatusCode { get { return _StatusCode; } }
		public string Description { get { return _Description; } }
    internal string Charset = null;

    internal int _StatusCode = 0;
    internal string _Description = null;

  }
	public class SshreversetunnelConnectionStatusEventArgs : System.EventArgs {
		public string ConnectionEvent { get { return _ConnectionEvent; } }
		public int StatusCode { get { return _StatusCode; } }
		public string Description { get { return _Description; } }
    internal string Charset = null;

    internal string _ConnectionEvent = null;
    internal int _StatusCode = 0;
    internal string _Description = null;

  }
	public class SshreversetunnelDisconnectedEventArgs : System.EventArgs {
		public int StatusCode { get { return _StatusCode; } }
		public string Description { get { return _Description; } }
    internal string Charset = null;

    internal int _StatusCode = 0;
    internal string _Description = null;

  }
	public class SshreversetunnelErrorEventArgs : System.EventArgs {
		public int ErrorCode { get { return _ErrorCode; } }
		public string Description { get { return _Description; } }
    internal string Charset = null;

    internal int _ErrorCode = 0;
    internal string _Description = null;

  }
	public class SshreversetunnelSSHChannelClosedEventArgs : System.EventArgs {
		public string ChannelId { get { return _ChannelId; } }
    internal string Charset = null;

    internal string _ChannelId = null;

  }
	public class SshreversetunnelSSHChannelDataEventArgs : System.EventArgs {
		public string ChannelId { get { return _ChannelId; } }
		public byte[] ChannelDataB { get { return _ChannelDataB; } }
		/// <summary>
		/// Converts ChannelDataB to text with Charset each time it is read, so every read runs the
		/// conversion again.
		/// </summary>
		public string ChannelData { get { return CertificateEncoder.ToText(ChannelDataB, Charset); } }
    internal string Charset = null;

    internal string _ChannelId = null;
    internal byte[] _ChannelDataB = null;

  }
	public class SshreversetunnelSSHChannelEOFEventArgs : System.EventArgs {
		public string ChannelId { get { return _ChannelId; } }
    internal string Charset = null;

    internal string _ChannelId = null;

  }
	public class SshreversetunnelSSHChannelOpenedEventArgs : System.EventArgs {
		public string ChannelId { get { return _ChannelId; } }
    internal string Charset = null;

    internal string _ChannelId = null;

  }
	public class SshreversetunnelSSHChannelOpenRequestEventArgs : System.EventArgs {
		public string ChannelId { get { return _ChannelId; } }
		public string Service { get { return _Service; } }
		public string ConnectedAddress { get { return _ConnectedAddress; } }
		public int ConnectedPort { get { return _ConnectedPort; } }
		public string OriginAddress { get { return _OriginAddress; } }
		public int OriginPort { get { return _OriginPort; } }
		/// <summary>
		/// Starts false. A handler sets it through this setter into _Accept, where the raising code
		/// can read it once the event returns.
		/// </summary>
		public bool Accept { get { return _Accept; } set { _Accept = value; } }
    internal string Charset = null;

    internal string _ChannelId = null;
    internal string _Service = null;
    internal string _ConnectedAddress = null;
    internal int _ConnectedPort = 0;
    internal string _OriginAddress = null;
    internal int _OriginPort = 0;
    internal bool _Accept = false;

  }
	public class SshreversetunnelSSHChannelRequestedEventArgs : System.EventArgs {
		public string ChannelId { get { return _ChannelId; } }
		public string RequestType { get { return _RequestType; } }
		public byte[] PacketB { get { return _PacketB; } }
		/// <summary>
		/// Rebuilt from PacketB with Charset on each read; it is a view of the bytes and cannot be
		/// set.
		/// </summary>
		public string Packet { get { return CertificateEncoder.ToText(PacketB, Charset); } }
    internal string Charset = null;

    internal string _ChannelId = null;
    internal string _RequestType = null;
    internal byte[] _PacketB = null;

  }
	public class SshreversetunnelSSHCustomAuthEventArgs : System.EventArgs {
		/// <summary>
		/// Read-write, so a handler can replace the packet text in _Packet for the raising code to
		/// pick up.
		/// </summary>
		public string Packet { get { return _Packet; } set { _Packet = value; } }
    internal string Charset = null;

    internal string _Packet = null;

  }
	public class SshreversetunnelSSHKeyboardInteractiveEventArgs : System.EventArgs {
		public string Name { get { return _Name; } }
		public string Instructions { get { return _Instructions; } }
		public string Prompt { get { return _Prompt; } }
		/// <summary>
		/// The only writable member here; a handler writes its answer to Prompt into _Response,
		/// while EchoResponse only reports a flag set by the raising code.
		/// </summary>
		public string Response { get { return _Response; } set { _Response = value; } }
		public bool EchoResponse { get { return _EchoResponse; } }
    internal string Charset = null;

    internal string _Name = null;
    internal string _Instructions = null;
    internal string _Prompt = null;
    internal string _Response = null;
    internal bool _EchoResponse = false;

  }
	public class SshreversetunnelSSHServerAuthenticationEventArgs : System.EventArgs {
		public byte[] HostKeyB { get { return _HostKeyB; } }
		/// <summary>
		/// Text form of HostKeyB, produced with Charset on every read; Fingerprint and KeyAlgorithm
		/// are stored strings.
		/// </summary>
		public string HostKey { get { return CertificateEncoder.ToText(HostKeyB, Charset); } }
		public string Fingerprint { get { return _Fingerprint; } }
		public string KeyAlgorithm { get { return _KeyAlgorithm; } }
		/// <summary>
		/// Defaults to false, so the host key counts as accepted only when a handler sets this to
		/// true.
		/// </summary>
		public bool Accept { get { return _Accept; } set { _Accept = value; } }
    internal string Charset = null;

    internal byte[] _HostKeyB = null;
    internal string _Fingerprint = null;
    internal string _KeyAlgorithm = null;
    internal bool _Accept = false;

  }
	public class SshreversetunnelSSHStatusEventArgs : System.EventArgs {
		public string Message { get { return _Message; } }
    internal string Charset = null;

    internal string _Message = null;

  }

}
