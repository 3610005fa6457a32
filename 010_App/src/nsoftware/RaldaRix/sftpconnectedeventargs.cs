/*
 * Carries the status code and description of a connection to event handlers as read-only values.
 */
namespace nsoftware.RaldaRix {

using System;

public class SftpConnectedEventArgs : EventArgs {
  public int StatusCode { get {return _StatusCode;} }
  public string Description { get {return _Description;} }
  internal string Charset = null;
  internal int _StatusCode = 0;
  internal string _Description = null;
}
}
