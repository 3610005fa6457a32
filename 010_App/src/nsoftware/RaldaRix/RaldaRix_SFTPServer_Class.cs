using System;
using nsoftware.RaldaRix;
using App.Certificates;
using System.Text;
using System.Runtime.InteropServices;

namespace nsoftware.RaldaRix {
internal sealed class SftpserverExtraValues : System.ComponentModel.LicenseProvider {
  /// <summary>
  /// Design-time and runtime licence lookup for Sftpserver. At runtime a saved key is tried first;
  /// otherwise a key is looked up and saved, and a blob with no data is returned.
  /// </summary>
  public override System.ComponentModel.License GetLicense(System.ComponentModel.LicenseContext context, Type type,Object instance, bool allowExceptions) {
    int __pos = 0;
    LicenseBlob lic = null;
    string skey;
    // With no licence context there is nothing to read or save, so null is returned rather than a
    // blob.
    if (null == context) return null;
    if (context.UsageMode == System.ComponentModel.LicenseUsageMode.Runtime) {
      // Only runtime usage consults the saved key; at design time this branch is skipped and the
      // lookup below always runs.
      skey = context.GetSavedLicenseKey(type, null);
      if (skey != null) {
        // The key is terminated with a NUL before encoding with the system default code page, so
        // the blob holds a terminated byte string.
        lic = new LicenseBlob(Encoding.Default.GetBytes(skey + "\0"));
        // The cast assumes instance is an Sftpserver; any other non-null instance throws
        // InvalidCastException, and a null instance throws NullReferenceException at the
        // assignment below.
        Sftpserver ctl = (Sftpserver)instance;
        ctl.RuntimeLicense = skey;
      }
      // A saved runtime key short-circuits the lookup below.
      if (lic != null) return lic;
    }
    if (lic == null) {
      String data = null;
      // Lookup failures are swallowed so that licensing problems never raise from here; data then
      // stays null and nothing is saved.
      try {
        data = LicenseKeyStore.GetRuntimeKey(74, type, ref __pos);
      } catch (Exception) {
      }
      // The key is saved only when the lookup returned one, so a failed lookup leaves any earlier
      // saved key untouched.
      if (data != null) context.SetSavedLicenseKey(type, data);
    }
    // This path always returns an empty blob, even when a key was just saved; the saved key is
    // picked up through the runtime branch on a later call.
    return new LicenseBlob(null);
  }
}

[ComVisible(false)]
public class AboutSftpserverTypeEditor : AboutUITypeEditor {
  /// <summary>
  /// Shows the About dialog for this component when the property is edited in the designer; the
  /// value returned by ShowAbout becomes the property value.
  /// </summary>
  public override Object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, Object value) {
    return ShowAbout(74, context, provider, value);
  }
}

///<summary>
///Provides data for the Connected event.
///</summary>
public class SshclientConnectedEventArgs: EventArgs {

  ///<summary>The numeric code of the status event.</summary>
  public int StatusCode {
    get {
      return _StatusCode;
    }
  }

  ///<summary>Description of the event.</summary>
  public string Description {
    get {
      return _Description;
    }
  }


  /// <summary>
  /// Charset is the character set used to turn byte payloads into the string properties; null
  /// leaves the choice to CertificateEncoder.ToText. The same field appears in each class below.
  /// </summary>
  internal String Charset = null;


  internal int _StatusCode = 0;
  internal string _Description = null;
}

///<summary>
///Provides data for the ConnectionStatus event.
///</summary>
public class SshclientConnectionStatusEventArgs: EventArgs {

  ///<summary>Reports the state of the SFTPServer control's connection to the client when the ConnectionStatus event fires.</summary>
  public string ConnectionEvent {
    get {
      return _ConnectionEvent;
    }
  }

  ///<summary>The numeric code of the status event.</summary>
  public int StatusCode {
    get {
      return _StatusCode;
    }
  }

  ///<summary>Description of the event.</summary>
  public string Description {
    get {
      return _Description;
    }
  }


  internal String Charset = null;


  internal string _ConnectionEvent = null;
  internal int _StatusCode = 0;
  internal string _Description = null;
}

///<summary>
///Provides data for the Disconnected event.
///</summary>
public class SshclientDisconnectedEventArgs: EventArgs {

  ///<summary>The numeric code of the status event.</summary>
  public int StatusCode {
    get {
      return _StatusCode;
    }
  }

  ///<summary>Description of the event.</summary>
  public string Description {
    get {
      return _Description;
    }
  }


  internal String Charset = null;


  internal int _StatusCode = 0;
  internal string _Description = null;
}

///<summary>
///Provides data for the Error event.
///</summary>
public class SshclientErrorEventArgs: EventArgs {

  ///<summary>The error code supplied with this event.</summary>
  public int ErrorCode {
    get {
      return _ErrorCode;
    }
  }

  ///<summary>A text description of the error.</summary>
  public string Description {
    get {
      return _Description;
    }
  }


  internal String Charset = null;


  internal int _ErrorCode = 0;
  internal string _Description = null;
}

///<summary>
///Provides data for the SSHChannelClosed event.
///</summary>
public class SshclientSSHChannelClosedEventArgs: EventArgs {

  ///<summary>Contains the ID of the channel that was closed.</summary>
  public string ChannelId {
    get {
      return _ChannelId;
    }
  }


  internal String Charset = null;


  internal string _ChannelId = null;
}

///<summary>
///Provides data for the SSHChannelData event.
///</summary>
public class SshclientSSHChannelDataEventArgs: EventArgs {

  ///<summary>Contains the ID of the channel sending the data.</summary>
  public string ChannelId {
    get {
      return _ChannelId;
    }
  }

  /// <summary>
  /// Raw channel bytes; ChannelData is a decoded view of the same array.
  /// </summary>
  public byte[] ChannelDataB {
    get {
      return _ChannelDataB;
    }
  }

  /// <summary>
  /// Decoded again on every read with the current Charset, so the result depends on Charset at the
  /// time of access rather than when the event was raised.
  /// </summary>
  public string ChannelData {
    get {
      return CertificateEncoder.ToText(ChannelDataB, Charset);
    }
  }


  internal String Charset = null;


  internal string _ChannelId = null;
  internal byte[] _ChannelDataB = null;
}

///<summary>
///Provides data for the SSHChannelEOF event.
///</summary>
public class SshclientSSHChannelEOFEventArgs: EventArgs {

  ///<summary>Contains the ID of the channel that will receive no more data.</summary>
  public string ChannelId {
    get {
      return _ChannelId;
    }
  }


  internal String Charset = null;


  internal string _ChannelId = null;
}

///<summary>
///Provides data for the SSHChannelOpened event.
///</summary>
public class SshclientSSHChannelOpenedEventArgs: EventArgs {

  ///<summary>Contains the ID of the channel that was opened.</summary>
  public string ChannelId {
    get {
      return _ChannelId;
    }
  }


  internal String Charset = null;


  internal string _ChannelId = null;
}

///<summary>
///Provides data for the SSHChannelRequest event.
///</summary>
public class SshclientSSHChannelRequestEventArgs: EventArgs {

  ///<summary>Indicates the ID of the channel on which the request was sent.</summary>
  public string ChannelId {
    get {
      return _ChannelId;
    }
  }

  ///<summary>Indicates the type of request that was received.</summary>
  public string RequestType {
    get {
      return _RequestType;
    }
  }

  /// <summary>
  /// Raw request packet; Packet below is its decoded text.
  /// </summary>
  public byte[] PacketB {
    get {
      return _PacketB;
    }
  }

  public string Packet {
    get {
      return CertificateEncoder.ToText(PacketB, Charset);
    }
  }

  ///<summary>Indicates whether the request succeeded. Default is false.</summary>
  public bool Success {
    get {
      return _Success;
    }
    set {
      _Success = value;
    }
  }


  internal String Charset = null;


  internal string _ChannelId = null;
  internal string _RequestType = null;
  internal byte[] _PacketB = null;
  internal bool _Success = false;
}

///<summary>
///Provides data for the SSHChannelRequested event.
///</summary>
public class SshclientSSHChannelRequestedEventArgs: EventArgs {

  ///<summary>Indicates the ID of the channel for which the request was sent.</summary>
  public string ChannelId {
    get {
      return _ChannelId;
    }
  }

  ///<summary>Indicates the type of request that was sent.</summary>
  public string RequestType {
    get {
      return _RequestType;
    }
  }

  public byte[] PacketB {
    get {
      return _PacketB;
    }
  }

  public string Packet {
    get {
      return CertificateEncoder.ToText(PacketB, Charset);
    }
  }


  internal String Charset = null;


  internal string _ChannelId = null;
  internal string _RequestType = null;
  internal byte[] _PacketB = null;
}

///<summary>
///Provides data for the SSHCustomAuth event.
///</summary>
public class SshclientSSHCustomAuthEventArgs: EventArgs {

  ///<summary>Contains the custom authentication packet received from the server.</summary>
  public string Packet {
    get {
      return _Packet;
    }
    // Settable so a handler can replace the packet with its own reply.
    set {
      _Packet = value;
    }
  }


  internal String Charset = null;


  internal string _Packet = null;
}

///<summary>
///Provides data for the SSHKeyboardInteractive event.
///</summary>
public class SshclientSSHKeyboardInteractiveEventArgs: EventArgs {

  ///<summary>Contains the name of the prompt.</summary>
  public string Name {
    get {
      return _Name;
    }
  }

  ///<summary>Contains the instructions from the server.</summary>
  public string Instructions {
    get {
      return _Instructions;
    }
  }

  ///<summary>Contains the prompt from the server.</summary>
  public string Prompt {
    get {
      return _Prompt;
    }
  }

  ///<summary>Contains the response to be sent to the server.</summary>
  public string Response {
    get {
      return _Response;
    }
    set {
      _Response = value;
    }
  }

  ///<summary>Indicates if the response should be echoed on the screen.</summary>
  public bool EchoResponse {
    get {
      return _EchoResponse;
    }
  }


  internal String Charset = null;


  internal string _Name = null;
  internal string _Instructions = null;
  internal string _Prompt = null;
  internal string _Response = null;
  internal bool _EchoResponse = false;
}

///<summary>
///Provides data for the SSHServerAuthentication event.
///</summary>
public class SshclientSSHServerAuthenticationEventArgs: EventArgs {

  /// <summary>
  /// Raw host key bytes; HostKey decodes them on each read using Charset.
  /// </summary>
  public byte[] HostKeyB {
    get {
      return _HostKeyB;
    }
  }


  public string HostKey {
    get {
      return CertificateEncoder.ToText(HostKeyB, Charset);
    }
  }

  ///<summary>Provides the fingerprint that identifies the key.</summary>
  public string Fingerprint {
    get {
      return _Fingerprint;
    }
  }

  ///<summary>Provides the public key algorithm of the key sent by the SSH server.</summary>
  public string KeyAlgorithm {
    get {
      return _KeyAlgorithm;
    }
  }

  ///<summary>Indicates the disposition of the key.</summary>
  public bool Accept {
    get {
      return _Accept;
    }
    set {
      _Accept = value;
    }
  }


  internal String Charset = null;


  internal byte[] _HostKeyB = null;
  internal string _Fingerprint = null;
  internal string _KeyAlgorithm = null;
  internal bool _Accept = false;
}

///<summary>
///Provides data for the SSHStatus event.
///</summary>
public class SshclientSSHStatusEventArgs: EventArgs {

  ///<summary>A message describing the status.</summary>
  public string Message {
    get {
      return _Message;
    }
  }


  internal String Charset = null;


  internal string _Message = null;
}


}
