/*
 * Describes one directory listing entry to handlers: its raw entry text plus a file name,
 * directory flag, size and time, all read-only and backed by internal fields.
 */
namespace nsoftware.RaldaRix {

using System;

public class SftpDirListEventArgs : EventArgs {
  public string DirEntry { get {return _DirEntry;} }
  public string FileName { get {return _FileName;} }
  public bool IsDir { get {return _IsDir;} }
  public long FileSize { get {return _FileSize;} }
  public string FileTime { get {return _FileTime;} }
  internal string Charset = null;
  internal string _DirEntry = null;
  internal string _FileName = null;
  internal bool _IsDir = false;
  internal long _FileSize = 0;
  internal string _FileTime = null;
}
}
