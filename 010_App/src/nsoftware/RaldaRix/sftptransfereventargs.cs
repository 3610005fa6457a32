/*
 * Reports transfer progress to handlers: direction, file paths, a byte count, a percent value and
 * raw text bytes. Cancel, which starts false, is the only publicly settable property.
 */
namespace nsoftware.RaldaRix {

using System;

public class SftpTransferEventArgs : EventArgs {
  public int Direction { get {return _Direction;} }
  public string LocalFile { get {return _LocalFile;} }
  public string RemoteFile { get {return _RemoteFile;} }
  public long BytesTransferred { get {return _BytesTransferred;} }
  public int PercentDone { get {return _PercentDone;} }
  /// <summary>
  /// TextB returns the stored array itself, so any change a caller makes to its elements also shows
  /// up through Text.
  /// </summary>
  public byte[] TextB { get {return _TextB;} }
  /// <summary>
  /// Text is decoded from TextB on every read using Charset, so no decoded copy is cached.
  /// </summary>
  public string Text { get {return App.Certificates.CertificateEncoder.ToText(this.TextB, this.Charset);} }
  public bool Cancel { 
    get {
      return _Cancel;
    }
    set {
      _Cancel = (value);
    }
  }
  internal string Charset = null;
  internal int _Direction = 0;
  internal string _LocalFile = null;
  internal string _RemoteFile = null;
  internal long _BytesTransferred = 0;
  internal int _PercentDone = 0;
  internal byte[] _TextB = null;
  internal bool _Cancel = false;
}
}
