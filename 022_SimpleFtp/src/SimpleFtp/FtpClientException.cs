/*
 * Declares an exception type whose constructors only forward a message and an optional inner
 * exception to System.Exception.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;

namespace SimpleFtp {
  #region FtpClientException

  public class FtpClientException : System.Exception {
    public FtpClientException(string sMsg) : base(sMsg){
    }
    public FtpClientException(string sMsg, System.Exception ex) : base(sMsg, ex){
    }
  } // FtpClientException
  #endregion
}
