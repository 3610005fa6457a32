/*
 * Holds one custom authentication packet as text that a handler can both read and replace.
 */
namespace nsoftware.RaldaRix {

using System;

public class SftpSSHCustomAuthEventArgs : EventArgs {
  public string Packet { 
    get {
      return _Packet;
    }
    set {
      _Packet = (value);
    }
  }
  internal string Charset = null;
  internal string _Packet = null;
}
}
