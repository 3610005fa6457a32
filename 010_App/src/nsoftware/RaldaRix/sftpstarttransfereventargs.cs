/*
 * Reports the start of a transfer with its direction code and local and remote file paths, all
 * read-only outside the assembly.
 */
namespace nsoftware.RaldaRix {

using System;

public class SftpStartTransferEventArgs : EventArgs {
  public int Direction { get {return _Direction;} }
  public string LocalFile { get {return _LocalFile;} }
  public string RemoteFile { get {return _RemoteFile;} }
  internal string Charset = null;
  internal int _Direction = 0;
  internal string _LocalFile = null;
  internal string _RemoteFile = null;
}
}
