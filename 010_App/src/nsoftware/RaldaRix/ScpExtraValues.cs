/*
 * Supplies the runtime license for the Scp component and defines the event-argument classes its
 * Sexec events carry. At runtime GetLicense returns a blob built from a key saved in the license
 * context. When no such key exists, it asks LicenseKeyStore for one and stores any key it gets
 * back in the context. Each event-args class exposes internal fields that the component fills in.
 * A few properties have setters so handlers can write a reply back.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using App.Certificates;
namespace nsoftware.RaldaRix {
internal sealed class ScpExtraValues : LicenseProvider {
/// <summary>
/// Returns null when context is null. In runtime mode, a saved key is wrapped and returned, and it
/// is also copied onto the Scp instance. In every other case the method returns an empty
/// LicenseBlob.
/// </summary>
public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions){
int j = 0;
LicenseBlob pkg = null;
bool rrr = (null == context);
if (rrr) {
return null;
 }
rrr = (context.UsageMode == LicenseUsageMode.Runtime);
if (rrr) {
string key;
key = context.GetSavedLicenseKey(type, null);
rrr = (null != key);
if (rrr) {
// The key gets a trailing '\0' before it is encoded with Encoding.Default. For a key "AB" that
// gives the bytes of 'A', 'B' and 0.
pkg = new LicenseBlob(Encoding.Default.GetBytes(key + '\0'));
Scp obj = (Scp)instance;
obj.RuntimeLicense = key;
}
rrr = (null != pkg);
if (rrr) {
return pkg;
}
}
// This check always passes at this point, because a non-null pkg has already been returned above.
// Design mode and a runtime context with no saved key both reach here.
rrr = (null == pkg);
if (rrr) {
string key = null;
// Any exception from the key store is swallowed, so key stays null and nothing is saved.
try {
key = LicenseKeyStore.GetRuntimeKey(18, type, ref j);
}
catch (Exception){
}
rrr = (null != key);
if (rrr) {
// Storing the key lets a later runtime call find it through GetSavedLicenseKey.
context.SetSavedLicenseKey(type, key);
}
}
// The caller gets an empty blob whether or not a key was found and saved.
return new LicenseBlob(null);
}
}
[ComVisible(false)]
public class AboutScpTypeEditor : AboutUITypeEditor {
public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
// 18 is the same value GetLicense passes to GetRuntimeKey.
return ShowAbout(18, context, provider, value);
}
}

/// <summary>
/// StatusCode and Description are read-only to handlers. The component sets them through the
/// internal fields.
/// </summary>
public class SexecConnectedEventArgs : System.EventArgs {
  public int StatusCode {
      get {
        return _StatusCode;
      }
    }
  public string Description {
      get {
        return _Description;
      }
    }
  internal string Charset = null;
  internal int _StatusCode = 0;
  internal string _Description = null;
}

public class SexecConnectionStatusEventArgs : System.EventArgs {
  public string ConnectionEvent {
      get {
        return _ConnectionEvent;
      }
    }
  public int StatusCode {
      get {
        return _StatusCode;
      }
    }
  public string Description {
      get {
        return _Description;
      }
    }
  internal string Charset = null;
  internal string _ConnectionEvent = null;
  internal int _StatusCode = 0;
  internal string _Description = null;
}

public class SexecDisconnectedEventArgs : System.EventArgs {
  public int StatusCode {
      get {
        return _StatusCode;
      }
    }
  public string Description {
      get {
        return _Description;
      }
    }
  internal string Charset = null;
  internal int _StatusCode = 0;
  internal string _Description = null;
}

public class SexecErrorEventArgs : System.EventArgs {
  public int ErrorCode {
      get {
        return _ErrorCode;
      }
    }
  public string Description {
      get {
        return _Description;
      }
    }
  internal string Charset = null;
  internal int _ErrorCode = 0;
  internal string _Description = null;
}

/// <summary>
/// Packet can be written by the handler, so a reply to a custom auth step can be passed back.
/// </summary>
public class SexecSSHCustomAuthEventArgs : System.EventArgs {
  public string Packet {
      get {
        return _Packet;
      }
      set {
        _Packet = value;
      }
    }
  internal string Charset = null;
  internal string _Packet = null;
}

/// <summary>
/// Response is the only settable member. EchoResponse reports whether the prompt's answer may be
/// shown.
/// </summary>
public class SexecSSHKeyboardInteractiveEventArgs : System.EventArgs {
  public string Name {
      get {
        return _Name;
      }
    }
  public string Instructions {
      get {
        return _Instructions;
      }
    }
  public string Prompt {
      get {
        return _Prompt;
      }
    }
  public string Response {
      get {
        return _Response;
      }
      set {
        _Response = value;
      }
    }
  public bool EchoResponse {
      get {
        return _EchoResponse;
      }
    }
  internal string Charset = null;
  internal string _Name = null;
  internal string _Instructions = null;
  internal string _Prompt = null;
  internal string _Response = null;
  internal bool _EchoResponse = false;
}

public class SexecSSHServerAuthenticationEventArgs : System.EventArgs {
  public byte[] HostKeyB {
      get {
        return _HostKeyB;
      }
    }
  /// <summary>
  /// HostKey is rebuilt on each read from HostKeyB and Charset through CertificateEncoder.ToText,
  /// so it follows later changes to either field.
  /// </summary>
  public string HostKey {
      get {
        return CertificateEncoder.ToText(HostKeyB, Charset);
      }
    }
  public string Fingerprint {
      get {
        return _Fingerprint;
      }
    }
  public string KeyAlgorithm {
      get {
        return _KeyAlgorithm;
      }
    }
  /// <summary>
  /// The handler sets Accept to approve the server's host key. It defaults to false.
  /// </summary>
  public bool Accept {
      get {
        return _Accept;
      }
      set {
        _Accept = value;
      }
    }
  internal string Charset = null;
  internal byte[] _HostKeyB = null;
  internal string _Fingerprint = null;
  internal string _KeyAlgorithm = null;
  internal bool _Accept = false;
}

public class SexecSSHStatusEventArgs : System.EventArgs {
  public string Message {
      get {
        return _Message;
      }
    }
  internal string Charset = null;
  internal string _Message = null;
}

public class SexecStderrEventArgs : System.EventArgs {
  public byte[] TextB {
      get {
        return _TextB;
      }
    }
  /// <summary>
  /// Text is converted from TextB on every read, using Charset, and nothing is cached.
  /// </summary>
  public string Text {
      get {
        return CertificateEncoder.ToText(TextB, Charset);
      }
    }
  internal string Charset = null;
  internal byte[] _TextB = null;
}

public class SexecStdoutEventArgs : System.EventArgs {
  public byte[] TextB {
      get {
        return _TextB;
      }
    }
  /// <summary>
  /// Text is the decoded form of TextB for standard output, built the same way as in the stderr
  /// args.
  /// </summary>
  public string Text {
      get {
        return CertificateEncoder.ToText(TextB, Charset);
      }
    }
  internal string Charset = null;
  internal byte[] _TextB = null;
}
}
