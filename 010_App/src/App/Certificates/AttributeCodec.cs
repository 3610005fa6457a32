/*
 * Static helpers of the SFTP server session: SFTP path arithmetic (join, compose, normalize, map
 * into the local root), reading and writing the attributes of a local file, and the text form of
 * the attributes that the server events pass as "other attributes". SFTP paths use "/" and times
 * are milliseconds since 1970-01-01 UTC, as SftpAttributes holds them.
 */
using System;
using System.IO;
using System.Text;

namespace App.Certificates {
  internal sealed class AttributeCodec {
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>True when the SFTP path is absolute.</summary>
    public static bool pA(string path) {
      return path != null && path.StartsWith("/");
    }

    /// <summary>
    /// Joins a directory and a name with one separator between them: "/" when sftpSeparator is
    /// set, the local one otherwise.
    /// </summary>
    public static string y(string directory, string name, bool sftpSeparator) {
      string separator = sftpSeparator ? "/" : "" + Path.DirectorySeparatorChar;
      if (directory == null || directory.Length == 0) return name;
      if (name == null || name.Length == 0) return directory;
      if (directory.EndsWith(separator)) directory = directory.Substring(0, directory.Length - 1);
      if (name.StartsWith(separator)) name = name.Substring(1);
      return directory + separator + name;
    }

    /// <summary>
    /// Applies the compose-path elements of an SFTP version 6 realpath request in order; an
    /// absolute element starts over from the root.
    /// </summary>
    public static string Jw(string path, string[] composePath) {
      if (composePath == null) return path;
      for (int i = 0; i < composePath.Length; i++) {
        if (composePath[i] == null || composePath[i].Length == 0) continue;
        path = pA(composePath[i]) ? composePath[i] : y(path, composePath[i], true);
      }
      return path;
    }

    /// <summary>
    /// Normalizes an absolute SFTP path: empty and "." parts are dropped, ".." removes the part
    /// before it and never climbs above the root. The result has no trailing "/" except "/".
    /// </summary>
    public static string pd(string path) {
      string[] parts = (path == null ? "" : path).Split('/');
      NativeObjectList kept = new NativeObjectList();
      for (int i = 0; i < parts.Length; i++) {
        if (parts[i].Length == 0 || parts[i].Equals(".")) continue;
        if (parts[i].Equals("..")) {
          if (kept.GetCount() > 0) kept.RemoveItem(kept.GetCount() - 1);
          continue;
        }
        kept.Add(parts[i]);
      }
      StringBuilder result = new StringBuilder();
      for (int i = 0; i < kept.GetCount(); i++) result.Append('/').Append((string)kept.GetItem(i));
      return result.Length == 0 ? "/" : result.ToString();
    }

    /// <summary>The local path of a normalized SFTP path under the local root directory.</summary>
    public static string Jk(string rootPath, string path) {
      return rootPath + path.Replace('/', Path.DirectorySeparatorChar);
    }

    /// <summary>
    /// Fills the attributes from the local file or directory: type, size, permissions and the
    /// access, modification and creation times. False when nothing exists at the path.
    /// </summary>
    public static bool B(string localPath, SftpAttributes attributes, int protocolVersion) {
      bool isDirectory = Directory.Exists(localPath);
      if (!isDirectory && !File.Exists(localPath)) return false;
      try {
        FileSystemInfo info = isDirectory ? (FileSystemInfo)new DirectoryInfo(localPath) : new FileInfo(localPath);
        bool readOnly = (info.Attributes & FileAttributes.ReadOnly) != 0;
        attributes.isDirectory = isDirectory;
        // The file type: 1 regular file, 2 directory.
        attributes.SetVersion(isDirectory ? 2 : 1);
        attributes.SetSize(isDirectory ? 0L : ((FileInfo)info).Length);
        attributes.SetPermissions(isDirectory ? 0x1ed : (readOnly ? 0x124 : 0x1a4));
        attributes.SetAccessTimeValue(ToMillis(info.LastAccessTimeUtc));
        // ChangeTime carries the modification time and ModifyTime the creation time, in the order
        // the attributes are read and written on the wire.
        attributes.SetChangeTime(ToMillis(info.LastWriteTimeUtc));
        attributes.SetModifyTime(ToMillis(info.CreationTimeUtc));
      } catch (IOException ex) {
        throw new EngineException((System.Exception) ex);
      }
      return true;
    }

    public static bool c(LocalFileInfo file, SftpAttributes attributes, int protocolVersion) {
      return B(file.pR(), attributes, protocolVersion);
    }

    /// <summary>
    /// Applies the attributes whose flags are set to the local file: the size truncates or
    /// extends it, permissions without the owner's write bit make it read-only, and the times are
    /// set (flag 8 carries the access and, in version 3, the modification time; flag 16 the
    /// creation and flag 32 the modification time).
    /// </summary>
    public static void Jf(string localPath, SftpAttributes attributes) {
      int flags = attributes.Flags();
      try {
        bool isDirectory = Directory.Exists(localPath);
        if ((flags & 1) == 1 && !isDirectory) {
          using (FileStream stream = new FileStream(localPath, FileMode.Open, FileAccess.Write)) {
            stream.SetLength(attributes.Size());
          }
        }
        if ((flags & 4) == 4 && !isDirectory) {
          FileAttributes fileAttributes = File.GetAttributes(localPath);
          if ((attributes.Permissions() & 0x80) == 0) fileAttributes |= FileAttributes.ReadOnly;
          else fileAttributes &= ~FileAttributes.ReadOnly;
          File.SetAttributes(localPath, fileAttributes);
        }
        if ((flags & 8) == 8) {
          SetTime(localPath, isDirectory, 0, attributes.AccessTimeValue());
          SetTime(localPath, isDirectory, 1, attributes.ChangeTime());
        }
        if ((flags & 16) == 16) SetTime(localPath, isDirectory, 2, attributes.ModifyTime());
        if ((flags & 32) == 32) SetTime(localPath, isDirectory, 1, attributes.ChangeTime());
      } catch (IOException ex) {
        throw new EngineException((System.Exception) ex);
      } catch (UnauthorizedAccessException ex) {
        throw new EngineException((System.Exception) ex);
      }
    }

    /// <summary>
    /// The attributes that the server events do not pass one by one, as "Name=Value" lines:
    /// AccessTimeNanos, CreationTimeNanos, ModifiedTimeNanos, ACL, AllocationSize, TextHint,
    /// MimeType, LinkCount and UntranslatedName. Values that are zero or empty are left out.
    /// </summary>
    public static string pV(SftpAttributes attributes) {
      StringBuilder text = new StringBuilder();
      AppendPair(text, "AccessTimeNanos", attributes.AccessExtension());
      AppendPair(text, "CreationTimeNanos", attributes.ModifyExtension());
      AppendPair(text, "ModifiedTimeNanos", attributes.CreateExtension());
      AppendPair(text, "ACL", attributes.Path());
      AppendPair(text, "AllocationSize", attributes.CreateTime());
      AppendPair(text, "TextHint", attributes.ExtFlags());
      AppendPair(text, "MimeType", attributes.Checksum());
      AppendPair(text, "LinkCount", attributes.Mode());
      AppendPair(text, "UntranslatedName", attributes.UntranslatedName());
      return text.ToString();
    }

    /// <summary>Reads back the text that pV writes; unknown names and malformed lines are skipped.</summary>
    public static void Jg(SftpAttributes attributes, string text) {
      if (text == null) return;
      string[] lines = text.Split('\n');
      for (int i = 0; i < lines.Length; i++) {
        int equals = lines[i].IndexOf('=');
        if (equals <= 0) continue;
        string name = lines[i].Substring(0, equals).Trim();
        string value = lines[i].Substring(equals + 1).TrimEnd('\r');
        long number;
        bool isNumber = long.TryParse(value, out number);
        if (name.Equals("ACL")) attributes.SetPath(value);
        else if (name.Equals("MimeType")) attributes.SetChecksum(value);
        else if (name.Equals("UntranslatedName")) attributes.SetUntranslatedName(value);
        else if (!isNumber) continue;
        else if (name.Equals("AccessTimeNanos")) attributes.SetAccessExtension((int)number);
        else if (name.Equals("CreationTimeNanos")) attributes.SetModifyExtension((int)number);
        else if (name.Equals("ModifiedTimeNanos")) attributes.SetCreateExtension((int)number);
        else if (name.Equals("AllocationSize")) attributes.SetCreateTime(number);
        else if (name.Equals("TextHint")) attributes.SetExtFlags((int)number);
        else if (name.Equals("LinkCount")) attributes.SetMode((int)number);
      }
    }

    private static void AppendPair(StringBuilder text, string name, long value) {
      if (value != 0) AppendPair(text, name, "" + value);
    }

    private static void AppendPair(StringBuilder text, string name, string value) {
      if (value == null || value.Length == 0) return;
      if (text.Length > 0) text.Append('\n');
      text.Append(name).Append('=').Append(value);
    }

    private static long ToMillis(DateTime utc) {
      return (long)(utc - Epoch).TotalMilliseconds;
    }

    /// <summary>which: 0 access, 1 modification, 2 creation. A time of 0 is left alone.</summary>
    private static void SetTime(string localPath, bool isDirectory, int which, long millis) {
      if (millis == 0) return;
      DateTime time = Epoch.AddMilliseconds(millis);
      if (isDirectory) {
        if (which == 0) Directory.SetLastAccessTimeUtc(localPath, time);
        else if (which == 1) Directory.SetLastWriteTimeUtc(localPath, time);
        else Directory.SetCreationTimeUtc(localPath, time);
      } else {
        if (which == 0) File.SetLastAccessTimeUtc(localPath, time);
        else if (which == 1) File.SetLastWriteTimeUtc(localPath, time);
        else File.SetCreationTimeUtc(localPath, time);
      }
    }
  }
}
