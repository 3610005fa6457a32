/*
 * Gives handlers the server host key as raw bytes, its fingerprint and its key algorithm, along
 * with a settable Accept flag that starts false.
 */
namespace nsoftware.RaldaRix {

using System;

public class SftpSSHServerAuthenticationEventArgs : EventArgs {
  public byte[] HostKeyB { get {return _HostKeyB;} }
  /// <summary>
  /// HostKey is recomputed on every read by converting the raw bytes to text with the stored
  /// Charset.
  /// </summary>
  public string HostKey { get {return App.Certificates.CertificateEncoder.ToText(this.HostKeyB, this.Charset);} }
  public string Fingerprint { get {return _Fingerprint;} }
  public string KeyAlgorithm { get {return _KeyAlgorithm;} }
  public bool Accept { 
    get {
      return _Accept;
    }
    set {
      _Accept = (value);
    }
  }
  internal string Charset = null;
  internal byte[] _HostKeyB = null;
  internal string _Fingerprint = null;
  internal string _KeyAlgorithm = null;
  internal bool _Accept = false;
}
}
