/*
 * Passes the status code and description of a disconnect to handlers as read-only values backed by
 * internal fields.
 */
namespace nsoftware.RaldaRix {

using System;

public class SftpDisconnectedEventArgs : EventArgs {
  public int StatusCode { get {return _StatusCode;} }
  public string Description { get {return _Description;} }
  internal string Charset = null;
  internal int _StatusCode = 0;
  internal string _Description = null;
}
}
