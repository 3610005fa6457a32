/*
 * Sets up a write-only file sink, creating the file by default or appending, with no sharing
 * unless a FileShare is given.
 */
using System;
namespace App.Certificates {
internal sealed class CertFileWriter : ByteSink {
internal CertFileWriter(string path) : this(path,false) {
}

internal CertFileWriter(string path, bool append) : this(path,append,System.IO.FileShare.None) {
}

internal CertFileWriter(string path, bool append, System.IO.FileShare share) { try {
  // Any exception is rethrown as IOException with the same message, keeping the original as its
  // inner exception.
  this.s = LocalFileInfo.R(path, (append?System.IO.FileMode.Append:System.IO.FileMode.Create), System.IO.FileAccess.Write, share); }
catch(Exception ex) { throw new System.IO.IOException(ex.Message, ex); } 
}

}
}
