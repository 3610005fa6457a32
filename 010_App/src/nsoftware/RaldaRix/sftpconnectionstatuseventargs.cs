/*
 * Passes a connection event name, a status code and a description to handlers as read-only values
 * backed by internal fields set within the assembly.
 */
namespace nsoftware.RaldaRix {

using System;

public class SftpConnectionStatusEventArgs : EventArgs {
  public string ConnectionEvent { get {return _ConnectionEvent;} }
  public int StatusCode { get {return _StatusCode;} }
  public string Description { get {return _Description;} }
  internal string Charset = null;
  internal string _ConnectionEvent = null;
  internal int _StatusCode = 0;
  internal string _Description = null;
}
}
