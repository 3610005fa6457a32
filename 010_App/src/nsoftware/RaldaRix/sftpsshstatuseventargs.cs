/*
 * Carries one status message text to handlers as a read-only value.
 */
namespace nsoftware.RaldaRix {

using System;

public class SftpSSHStatusEventArgs : EventArgs {
  public string Message { get {return _Message;} }
  internal string Charset = null;
  internal string _Message = null;
}
}
