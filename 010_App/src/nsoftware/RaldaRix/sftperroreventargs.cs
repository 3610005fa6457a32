/*
 * Carries an error code and description, along with the local and remote file paths involved, each
 * exposed read-only and set through internal fields.
 */
namespace nsoftware.RaldaRix {

using System;

public class SftpErrorEventArgs : EventArgs {
  public int ErrorCode { get {return _ErrorCode;} }
  public string Description { get {return _Description;} }
  public string LocalFile { get {return _LocalFile;} }
  public string RemoteFile { get {return _RemoteFile;} }
  internal string Charset = null;
  internal int _ErrorCode = 0;
  internal string _Description = null;
  internal string _LocalFile = null;
  internal string _RemoteFile = null;
}
}
