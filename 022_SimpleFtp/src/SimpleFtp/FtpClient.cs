/*
 * The FTP client the updater holds (update.cs creates one); no member of it is called yet.
 */
using System;

namespace SimpleFtp {
  #region FtpClient

  public class FtpClient {
    public FtpClient(){
    }
  } // FtpClient
  #endregion
}
