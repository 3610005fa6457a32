/*
 * The engine's java.io.File: a path with the exists, length, delete, mkdir, list and rename calls
 * the SFTP server and the file transfers make. Like Java's File, the checks answer false instead of
 * throwing.
 */
using System;
using System.IO;

namespace App.Certificates {
  internal sealed class LocalFileInfo {
    private string path;

    public LocalFileInfo(string path) {
      this.path = path;
    }

    public LocalFileInfo(string directory, string name) {
      this.path = Path.Combine(directory, name);
    }

    /// <summary>The path as given.</summary>
    public string pR() {
      return this.path;
    }

    /// <summary>The absolute path.</summary>
    public string pu() {
      return Path.GetFullPath(this.path);
    }

    /// <summary>The last part of the path: the file or directory name.</summary>
    public string pk() {
      return Path.GetFileName(this.path);
    }

    /// <summary>True when a file or directory exists at the path.</summary>
    public bool pp() {
      return File.Exists(this.path) || Directory.Exists(this.path);
    }

    public bool pI() {
      return Directory.Exists(this.path);
    }

    /// <summary>The length of the file in bytes; 0 when there is no file.</summary>
    public long pf() {
      FileInfo info = new FileInfo(this.path);
      return info.Exists ? info.Length : 0L;
    }

    /// <summary>Deletes the file or the empty directory; false when nothing was deleted.</summary>
    public bool pw() {
      try {
        if (Directory.Exists(this.path)) {
          Directory.Delete(this.path, false);
          return true;
        }
        if (File.Exists(this.path)) {
          File.Delete(this.path);
          return true;
        }
      } catch (IOException) {
      } catch (UnauthorizedAccessException) {
      }
      return false;
    }

    /// <summary>Creates the directory; a failure throws, so the caller can report it.</summary>
    public void pO() {
      Directory.CreateDirectory(this.path);
    }

    /// <summary>The names of the entries of the directory.</summary>
    public string[] pt() {
      string[] entries = Directory.GetFileSystemEntries(this.path);
      for (int i = 0; i < entries.Length; i++) entries[i] = Path.GetFileName(entries[i]);
      return entries;
    }

    /// <summary>Moves the file or directory to the other path; false when that fails.</summary>
    public bool kh(LocalFileInfo destination) {
      try {
        if (Directory.Exists(this.path)) Directory.Move(this.path, destination.path);
        else File.Move(this.path, destination.path);
        return true;
      } catch (IOException) {
      } catch (UnauthorizedAccessException) {
      }
      return false;
    }

    public static FileStream R(string path, FileMode mode, FileAccess access, FileShare share) {
      return new FileStream(path, mode, access, share);
    }
  }
}
