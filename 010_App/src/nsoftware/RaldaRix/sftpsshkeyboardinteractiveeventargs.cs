/*
 * Presents one keyboard-interactive prompt with its name, instructions and echo flag as read-only
 * values. Response is the only publicly settable property, so a handler answers by assigning it.
 */
namespace nsoftware.RaldaRix {

using System;

public class SftpSSHKeyboardInteractiveEventArgs : EventArgs {
  public string Name { get {return _Name;} }
  public string Instructions { get {return _Instructions;} }
  public string Prompt { get {return _Prompt;} }
  /// <summary>
  /// Response starts null until a handler assigns it.
  /// </summary>
  public string Response { 
    get {
      return _Response;
    }
    set {
      _Response = (value);
    }
  }
  public bool EchoResponse { get {return _EchoResponse;} }
  internal string Charset = null;
  internal string _Name = null;
  internal string _Instructions = null;
  internal string _Prompt = null;
  internal string _Response = null;
  internal bool _EchoResponse = false;
}
}
