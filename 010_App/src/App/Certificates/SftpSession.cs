/*
 * Serves SFTP requests carried on one SSH channel of a connection. OnChannelData rebuilds
 * length-prefixed packets from channel data, and HandlePacket sends each packet by its type byte
 * to a handler. Each handler parses the fields, calls a worker method and answers through
 * SendResponse. When a root path is set, the workers act on local files through LocalFileInfo and
 * FileHandle; most of them then pass the request to an SftpServerHandler event method, which gets
 * the same status array and can change it. Requests share fields such as attributes, fileContent,
 * listing and lastMessage, so the processing flag lets only one request run at a time. The sending
 * flag, together with a wait on KexState, keeps replies in order. Open files and directories are
 * kept as FileHandle objects in a table, keyed by counter-based id strings.
 */
namespace App.Certificates
{
// Not sealed: its public wrapper tests it for IDisposable and IDescriptiveProps.
internal class SftpSession : SshConnection
{
    /// <summary>
    /// Highest protocol version this session agrees to, set through SetTimeout and used as the cap
    /// in HandleInit. With the default 0, Math.Min makes the negotiated version 0 whatever the
    /// client sends.
    /// </summary>
    private int maxVersion = 0;
    /// <summary>
    /// Version negotiated by HandleInit. It decides which optional request fields are parsed (flags
    /// above 3, access from 5) and how names and attributes are encoded.
    /// </summary>
    private int version = 0;
    /// <summary>
    /// Set only when the owner given to the constructor is an SftpServerHandler. Every worker
    /// reports to it, and GetMaxPacketSize looks up the channel through it.
    /// </summary>
    private SftpServerHandler server = null;
    /// <summary>
    /// Name of the channel that carries SFTP traffic. Data on other channels goes to the base
    /// class, and an empty value makes GetMaxPacketSize return null.
    /// </summary>
    private string channelId = CodecBase.EmptyString;
    /// <summary>
    /// True while one thread is writing a reply. SendResponse waits on it so that replies do not
    /// interleave on the channel.
    /// </summary>
    private bool sending = false;
    /// <summary>
    /// Holds the 4-byte length prefix, which may arrive split over several data events; lengthRead
    /// counts how many of its bytes have arrived.
    /// </summary>
    private byte[] lengthBuffer = new byte[4];
    private int lengthRead = 0;
    /// <summary>
    /// Body length taken from the prefix. packetRead counts the body bytes gathered so far into
    /// packetBuffer, which starts at 4096 bytes and grows on demand.
    /// </summary>
    private int packetLength = 0;
    private byte[] packetBuffer = new byte[4096];
    private int packetRead = 0;
    /// <summary>
    /// 0 while collecting the length prefix, 1 while collecting the body.
    /// </summary>
    private int readState = 0;
    /// <summary>
    /// Set while HandlePacket runs a request. Because the handlers share the fields below, only one
    /// request is processed at a time.
    /// </summary>
    private bool processing = false;
    /// <summary>
    /// Written after the message text in every status reply.
    /// </summary>
    private string languageTag = CodecBase.EmptyString;
    /// <summary>
    /// Text describing a failure of the current request. HandlePacket empties it before each
    /// request.
    /// </summary>
    private string lastMessage = CodecBase.EmptyString;
    /// <summary>
    /// Attributes of the current request. Each handler that needs attributes rebuilds them, and
    /// WriteName reads them.
    /// </summary>
    private SftpAttributes attributes = null;
    /// <summary>
    /// Data of the current read or write. HandleWrite fills it from the request before calling
    /// WriteFile; ReadFile fills it and HandleRead sends it.
    /// </summary>
    private byte[] fileContent = CodecBase.EmptyBytes;
    /// <summary>
    /// Local directory that request paths are mapped under. When it is empty, no local file access
    /// happens and only the server callbacks decide the results.
    /// </summary>
    private string rootPath = CodecBase.EmptyString;
    /// <summary>
    /// Open FileHandle objects, keyed by their handle id string.
    /// </summary>
    private System.Collections.Hashtable handles = new System.Collections.Hashtable();
    /// <summary>
    /// Last handle number issued. It only counts up, so ids are not repeated within a session.
    /// </summary>
    private int handleCounter = 0;
    /// <summary>
    /// Names supplied for a directory handle that is not backed by local files. OpenDirectory
    /// empties it both before and after calling OnOpenDirectory.
    /// </summary>
    private string[] listing = EmptyStrings;
    /// <summary>
    /// Directory that relative request paths are joined to. It is set from the home directory at
    /// authentication.
    /// </summary>
    private string currentDirectory = CodecBase.EmptyString;
    /// <summary>
    /// Authenticated user name, passed to each server callback through GetChannels().
    /// </summary>
    private string userName = CodecBase.EmptyString;
    internal SftpSession(object owner, System.Net.Sockets.Socket socket, string connectionId) : base(owner, socket, connectionId) 
    {
        if (owner is SftpServerHandler)
        {
            server = (SftpServerHandler) owner;
        }
    }
    /// <summary>
    /// Sets maxVersion, the cap HandleInit applies to the client's version.
    /// </summary>
    public void SetTimeout(int value)
    {
        this.maxVersion = value;
    }
    /// <summary>
    /// Returns the negotiated SFTP version held in version.
    /// </summary>
    public int GetHostName()
    {
        return version;
    }
    public string GetReadTimeout()
    {
        return channelId;
    }
    /// <summary>
    /// Sets the SFTP channel name that OnChannelData accepts and GetMaxPacketSize looks up.
    /// </summary>
    public void SetBanner(string value)
    {
        channelId = value;
    }
    /// <summary>
    /// Returns the failure text kept for the current request.
    /// </summary>
    public string GetCompressionAlgorithms()
    {
        return this.lastMessage;
    }
    public void SetLastPath(string value)
    {
        this.lastMessage = value;
    }
    /// <summary>
    /// Returns fileContent, the data of the current read or write request.
    /// </summary>
    public byte[] GetEncryptionAlgorithms()
    {
        return fileContent;
    }
    /// <summary>
    /// Null or empty input gives the shared empty array; otherwise the whole array goes through
    /// AssignFileContent.
    /// </summary>
    public void SetFileContent(byte[] data)
    {
        this.AssignFileContent(data, 0, data != null ? data.Length : 0);
    }
    public void AssignFileContent(byte[] data, int offset, int length)
    {
        // When data is null or length is 0, the field gets the shared empty array. Otherwise it
        // gets what ByteSegments.CopyRange returns for data from offset for length bytes.
        if ((data == null) || (length == 0))
        {
            fileContent = CodecBase.EmptyBytes;
        }
        else
        {
            fileContent = ByteSegments.CopyRange(data, offset, length);
        }
    }
    public string[] GetKeyExchangeAlgorithms()
    {
        return listing;
    }
    public void SetPathFilters(string[] entries)
    {
        // Null becomes EmptyStrings, so GetKeyExchangeAlgorithms returns an array after any call
        // here.
        listing = (entries != null) ? entries : EmptyStrings;
    }
    public string GetMacAlgorithms()
    {
        return this.rootPath;
    }
    public void SetKeyExchangeAlgorithms(string path)
    {
        // A non-empty path is replaced by the pu() result, with one trailing slash or backslash
        // removed: a result of "/srv/" is stored as "/srv". An empty path is stored as it is and
        // turns local mode off. A null path throws NullReferenceException on Length.
        if (path.Length > 0)
        {
            LocalFileInfo file = new LocalFileInfo(path);
            try
            {
                path = file.pu();
                if ((path.EndsWith("\\")) || (path.EndsWith("/")))
                {
                    path = ByteSegments.Substring(path, 0, path.Length - 1);
                }
            }
            catch (System.IO.IOException ex)
            {
                // The IOException from pu() is rethrown wrapped in an EngineException.
                throw new EngineException((System.Exception) ex);
            }
        }
        this.rootPath = path;
    }
    public bool GetHostKeyAlgorithms()
    {
        // True when a root path is set. Every worker uses this to decide whether to touch local
        // files before its server callback.
        return this.rootPath.Length > 0;
    }
    public string GetCertificate()
    {
        return this.currentDirectory;
    }
    public void SetMacAlgorithms(string path)
    {
        // The current directory is the result of joining "/" and path with AttributeCodec.y.
        this.currentDirectory = AttributeCodec.y("/", path, true);
    }
    private string NextHandleId()
    {
        // The counter is incremented under SyncRoot, so two threads cannot get the same number.
        // The pre-increment makes the first id "1".
        lock (SyncRoot)
        {
            return "" + (++handleCounter);
        }
    }
    public string GetChannels()
    {
        return this.userName;
    }
    /// <summary>
    /// Stores the user name that every server callback receives as GetChannels().
    /// </summary>
    public void SetHostKeyAlgorithms(string value)
    {
        this.userName = value;
    }
    private void SendResponse(ByteBuffer packet)
    {
        // First waits until no other thread is sending, then waits until KexState equals 4. Both
        // checks run under SyncRoot before the slot is claimed.
        lock (SyncRoot)
        {
            while (sending)
            {
                WaitRemaining();
            }
            if (!sending)
            {
                while (KexState != 4)
                {
                    WaitRemaining();
                }
            }
            // The sender slot is claimed while the lock is still held, so only one thread at a
            // time gets past this point.
            sending = true;
        }
        try
        {
            // Back-fills the placeholder written by CreateResponse with the length minus the
            // prefix itself. For example, a version reply of 9 bytes (4 prefix, 1 type, 4 version)
            // gets 5.
            packet.PutInt32At(0, packet.GetLength() - 4);
            // Sends the whole buffer on the channel that GetMaxPacketSize finds by name.
            SendChannelDataChunks(GetMaxPacketSize(), packet.GetBuffer(), 0, packet.GetLength());
        }
        finally
        {
            // Released in finally, so a send that throws does not leave later replies waiting.
            // PulseAll wakes the threads waiting on SyncRoot so they check sending again.
            lock (SyncRoot)
            {
                sending = false;
                ThreadWaiter.PulseAll(SyncRoot);
            }
        }
    }
    protected internal SshChannel GetMaxPacketSize()
    {
        // Without a channel name there is nothing to look up, for example after OnChannelClosed
        // has cleared the name.
        if ((channelId == null) || (channelId.Length == 0))
        {
            return null;
        }
        return server.GetChannel(channelId);
    }
    protected internal byte ReadPacketType(ByteBuffer packet)
    {
        // Reads the type at absolute index 0, so it still works after the read position has moved
        // past the type byte.
        return packet.ByteAt(0);
    }
    private ByteBuffer CreateResponse(byte type)
    {
        // Starts every reply with a zero length placeholder, which SendResponse overwrites,
        // followed by the type byte.
        ByteBuffer packet = new ByteBuffer();
        packet.WriteInt32(0);
        packet.AppendByte(type);
        return packet;
    }
    private string[] ReadStringList(ByteBuffer packet)
    {
        // Counting pass: it walks the length prefixes from the current position without moving the
        // position. For example, remaining bytes 00 00 00 02 'a' 'b' 00 00 00 00 give steps of 6
        // and 4, so the count is 2.
        int count = 0;
        for (int position = packet.GetPosition(); position < packet.GetLength(); )
        {
            int length = packet.ReadInt32At(position);
            position += 4 + length;
            count++;
        }
        string[] items = new string[count];
        for (int index = 0; index < count; index++)
        {
            // Second pass: reads each counted string as UTF-8 and advances the position.
            items[index] = packet.ReadEncodedString(ByteSegments.Utf8Charset);
        }
        return items;
    }
    private string GetStatusMessage(int code)
    {
        // Message text for status replies. Code 4 and any unlisted code fall to "Server error.",
        // which is what the workers' generic failure status 4 produces.
        switch (code)
        {
            case 0:
                return "OK";
            case 1:
                return "End of file reached.";
            case 2:
                return "File does not exist.";
            case 3:
                return "Permission denied.";
            case 5:
                return "Bad message received.";
            case 6:
                return "No connection.";
            case 7:
                return "Connection lost";
            case 8:
                return "Operation not supported.";
            case 9:
                return "The handle value was invalid.";
            case 10:
                return "The file path does not exist or is invalid.";
            case 11:
                return "File already exists.";
            case 12:
                return "The file is on read-only media, or the media is write protected.";
            case 13:
                return "The requested operation cannot be completed because there is no" +
                    "media available in the drive.";
            case 14:
                return "Out of space.";
            case 15:
                return "Quota exceeded.";
            case 16:
                return "The principal specified is unknown.";
            case 17:
                return "The file could not be opened because it is locked by another proce" +
                    "ss.";
            case 18:
                return "The directory is not empty.";
            case 19:
                return "The specified file is not a directory.";
            case 20:
                return "The filename is not valid.";
            case 21:
                return "Too many symbolic links.";
            case 22:
                return "The file cannot be deleted.";
            case 23:
                return "One of the parameters was invalid.";
            case 24:
                return "The specified file is a directory.";
            case 25:
            case 26:
                return "The byte range could not be locked.";
            case 27:
                return "An operation was attempted on a file for which a delete operation i" +
                    "s pending.";
            case 28:
                return "File is corrupt.";
            case 29:
                return "The specified owner is not valid.";
            case 30:
                return "The specified group is not valid.";
            case 31:
                return "The byte range lock could not be obtained.";
            default:
                return "Server error.";
        }
    }
    private void SendStatus(int requestId, int code)
    {
        // Status reply: type 101, the request id, the code, the UTF-8 message from
        // GetStatusMessage, then languageTag.
        ByteBuffer packet = CreateResponse(101);
        packet.WriteInt32(requestId);
        packet.WriteInt32(code);
        packet.WriteEncodedString(GetStatusMessage(code), ByteSegments.Utf8Charset);
        packet.WriteString(languageTag);
        SendResponse(packet);
    }
    private void WriteName(ByteBuffer packet, string name)
    {
        // Writes the name itself; the extra fields that follow depend on version and attributes.
        packet.WriteEncodedString(name, ByteSegments.Utf8Charset);
        // For version 3 and below, a second listing-style string follows the name. Without
        // attributes, that string is just the name.
        if (version <= 3)
        {
            string longName = name;
            if (attributes != null)
            {
                // Builds "<ToText()> 1 <owner or 0> <group or 0> <size> <change time as MMM d
                // HH:mm> <name>". For example, an empty owner and the group "staff" give "... 1 0
                // staff ...".
                longName = attributes.ToText() + " 1";
                longName = longName + " " + ((attributes.Owner().Length > 0) ? attributes.Owner() : "0");
                longName = longName + " " + ((attributes.Group().Length > 0) ? attributes.Group() : "0");
                longName = longName + " " + attributes.Size();
                string prefix = longName;
                string[] parts = new string[5];
                parts[0] = prefix;
                parts[1] = " ";
                parts[2] = DateTimeValue.FormatDateTime(new System.DateTime(UnixTime.kh(attributes.ChangeTime())), "MMM d HH:mm");
                parts[3] = " ";
                parts[4] = name;
                longName = string.Concat(parts);
            }
            packet.WriteEncodedString(longName, ByteSegments.Utf8Charset);
        }
        // Attributes are written after the name in every version, so an empty SftpAttributes is
        // supplied when none was set.
        if (attributes == null)
        {
            attributes = new SftpAttributes();
        }
        attributes.WriteTo(packet, version);
    }
    private void AdjustAttributes(SftpAttributes fileAttributes)
    {
        // Every attribute set returned to the client gets the flags value 0x12bf here, after the
        // local lookup and the server callback have run.
        fileAttributes.SetFlags(0x12bf);
        // For version 3 and below, 0x4000 is ORed into the permissions when Version() returns 2,
        // and 0x8000 when it returns 1.
        if (version <= 3)
        {
            if (fileAttributes.Version() == 2)
            {
                fileAttributes.SetPermissions(fileAttributes.Permissions() | 0x4000);
            }
            if (fileAttributes.Version() == 1)
            {
                fileAttributes.SetPermissions(fileAttributes.Permissions() | 0x8000);
            }
        }
    }
    protected internal void HandlePacket(ByteBuffer packet)
    {
        // Loops until it can claim processing under the lock. WaitRemaining runs outside the lock
        // between attempts.
        while (true)
        {
            lock (SyncRoot)
            {
                if (!processing)
                {
                    processing = true;
                    break;
                }
            }
            WaitRemaining();
        }
        // Cleared for each request, so a message describes only the request that set it.
        lastMessage = CodecBase.EmptyString;
        try
        {
            // OnChannelData has already read past the type byte, so each handler starts with the
            // request id. Types 7, 8 and 17 share HandleStat, and 9 and 10 share HandleSetStat;
            // those handlers tell them apart by reading the type again.
            switch (this.ReadPacketType(packet))
            {
                case 1:
                    HandleInit(packet);
                    break;
                case 16:
                    HandleRealPath(packet);
                    break;
                case 11:
                    HandleOpenDir(packet);
                    break;
                case 12:
                    // Type 12 returns one directory entry through SendPacket.
                    SendPacket(packet);
                    break;
                case 4:
                    HandleClose(packet);
                    break;
                case 7:
                case 8:
                case 17:
                    HandleStat(packet);
                    break;
                case 13:
                    HandleRemove(packet);
                    break;
                case 18:
                    HandleRename(packet);
                    break;
                case 15:
                    HandleRmDir(packet);
                    break;
                case 14:
                    HandleMkDir(packet);
                    break;
                case 9:
                case 10:
                    HandleSetStat(packet);
                    break;
                case 3:
                    HandleOpen(packet);
                    break;
                case 5:
                    HandleRead(packet);
                    break;
                case 6:
                    HandleWrite(packet);
                    break;
                default:
                    // Unknown types are logged and answered with status 8 ("Operation not
                    // supported."). The next four bytes are taken as the request id.
                    LogMessage("Received unsupported SFTP packet type: " + this.ReadPacketType(packet) + ".");
                    SendStatus(packet.ReadInt32(), 8);
                    break;
            }
        }
        finally
        {
            // Released in finally, so a handler that throws still lets the next request run.
            lock (SyncRoot)
            {
                processing = false;
            }
        }
    }
    protected internal void HandleInit(ByteBuffer packet)
    {
        // A client version of 0 or below is treated as 1, and the result is the smaller of that
        // and maxVersion. For example, client 6 with maxVersion 3 gives 3.
        int clientVersion = packet.ReadInt32();
        if (clientVersion <= 0)
        {
            clientVersion = 1;
        }
        version = System.Math.Min(clientVersion, maxVersion);
        LogMessage("Negotiated SFTP protocol draft version: " + version);
        // The version reply is type 2 and carries only the negotiated version.
        packet = CreateResponse(2);
        packet.WriteInt32(version);
        SendResponse(packet);
    }
    protected internal void HandleRealPath(ByteBuffer packet)
    {
        int requestId = packet.ReadInt32();
        string path = packet.ReadEncodedString(ByteSegments.Utf8Charset);
        int control = 0;
        string[] composePath = EmptyStrings;
        // The control byte and the compose-path list are optional and are read only while bytes
        // remain.
        if (packet.GetRemaining() > 0)
        {
            control = packet.ReadByte();
        }
        if (packet.GetRemaining() > 0)
        {
            composePath = ReadStringList(packet);
        }
        int[] status = new int[]{0};
        string[] resolved = new string[]{CodecBase.EmptyString};
        // A fresh attribute set, so that WriteName does not reuse the attributes of an earlier
        // request.
        attributes = new SftpAttributes();
        RealPath(path, control, composePath, resolved, status);
        // Success gives a type 104 reply with count 1 and one name; failure gives a status reply
        // with the worker's code.
        if (status[0] == 0)
        {
            GetFileStatus(resolved[0], false, 0, attributes, status);
            ByteBuffer response = CreateResponse(104);
            response.WriteInt32(requestId);
            response.WriteInt32(1);
            WriteName(response, resolved[0]);
            SendResponse(response);
        }
        else
        {
            SendStatus(requestId, status[0]);
        }
    }
    protected internal void HandleOpenDir(ByteBuffer packet)
    {
        int requestId = packet.ReadInt32();
        string path = packet.ReadEncodedString(ByteSegments.Utf8Charset);
        // One-element arrays act as out values, filled by OpenDirectory and its server callback.
        string[] handle = new string[]{""};
        int[] status = new int[]{0};
        OpenDirectory(path, handle, status);
        if (status[0] == 0)
        {
            ByteBuffer response = CreateResponse(102);
            response.WriteInt32(requestId);
            // The reply is type 102 and carries the handle id string.
            response.WriteString(handle[0]);
            SendResponse(response);
        }
        else
        {
            SendStatus(requestId, status[0]);
        }
    }
    protected internal void HandleClose(ByteBuffer packet)
    {
        int requestId = packet.ReadInt32();
        string handle = packet.ReadPrefixedString();
        int[] status = new int[]{0};
        CloseHandle(handle, status);
        // Close always answers with a status: 0 on success, or 9 when the id is unknown.
        SendStatus(requestId, status[0]);
    }
    protected internal void SendPacket(ByteBuffer packet)
    {
        // Each reply to a directory read holds exactly one entry. Status 1 from ReadDirectory is
        // sent once the entries run out.
        int requestId = packet.ReadInt32();
        string handle = packet.ReadPrefixedString();
        int[] status = new int[]{0};
        string[] name = new string[]{""};
        attributes = new SftpAttributes();
        ReadDirectory(handle, name, attributes, status);
        if (status[0] == 0)
        {
            ByteBuffer response = CreateResponse(104);
            response.WriteInt32(requestId);
            response.WriteInt32(1);
            WriteName(response, name[0]);
            SendResponse(response);
        }
        else
        {
            SendStatus(requestId, status[0]);
        }
    }
    protected internal void HandleStat(ByteBuffer packet)
    {
        int requestId = packet.ReadInt32();
        string path = packet.ReadEncodedString(ByteSegments.Utf8Charset);
        // Requests below version 4 carry no flags field, so all 16 low bits are passed on as
        // requested.
        int flags = 0xffff;
        if (version > 3)
        {
            flags = packet.ReadInt32();
        }
        // Of the three types routed here, only 8 treats the path field as a handle id.
        bool isHandle = ReadPacketType(packet) == 8;
        int[] status = new int[]{0};
        attributes = new SftpAttributes();
        GetFileStatus(path, isHandle, flags, attributes, status);
        if (status[0] == 0)
        {
            ByteBuffer response = CreateResponse(105);
            response.WriteInt32(requestId);
            attributes.WriteTo(response, version);
            SendResponse(response);
        }
        else
        {
            SendStatus(requestId, status[0]);
        }
    }
    protected internal void HandleSetStat(ByteBuffer packet)
    {
        int requestId = packet.ReadInt32();
        string path = packet.ReadEncodedString(ByteSegments.Utf8Charset);
        bool isHandle = ReadPacketType(packet) == 10;
        // The attributes follow the path in the request and are decoded for the negotiated
        // version.
        attributes = new SftpAttributes(packet, version);
        int[] status = new int[]{0};
        SetFileStatus(path, isHandle, attributes, status);
        SendStatus(requestId, status[0]);
    }
    protected internal void HandleMkDir(ByteBuffer packet)
    {
        int requestId = packet.ReadInt32();
        string path = packet.ReadEncodedString(ByteSegments.Utf8Charset);
        attributes = new SftpAttributes(packet, version);
        int[] status = new int[]{0};
        MakeDirectory(path, attributes, status);
        SendStatus(requestId, status[0]);
    }
    protected internal void HandleRename(ByteBuffer packet)
    {
        int requestId = packet.ReadInt32();
        string oldPath = packet.ReadEncodedString(ByteSegments.Utf8Charset);
        string newPath = packet.ReadEncodedString(ByteSegments.Utf8Charset);
        // Rename flags are present only above version 3; otherwise the callback receives 0.
        int flags = 0;
        if (version > 3)
        {
            flags = packet.ReadInt32();
        }
        int[] status = new int[]{0};
        RenameFile(oldPath, newPath, flags, status);
        SendStatus(requestId, status[0]);
    }
    protected internal void HandleRemove(ByteBuffer packet)
    {
        int requestId = packet.ReadInt32();
        string path = packet.ReadEncodedString(ByteSegments.Utf8Charset);
        int[] status = new int[]{0};
        RemoveFile(path, status);
        SendStatus(requestId, status[0]);
    }
    protected internal void HandleRmDir(ByteBuffer packet)
    {
        int requestId = packet.ReadInt32();
        string path = packet.ReadEncodedString(ByteSegments.Utf8Charset);
        int[] status = new int[]{0};
        RemoveDirectory(path, status);
        SendStatus(requestId, status[0]);
    }
    protected internal void HandleOpen(ByteBuffer packet)
    {
        int requestId = packet.ReadInt32();
        string path = packet.ReadPrefixedString();
        int access = 0;
        // The access mask is present only from version 5 on. The open flags follow it in every
        // version.
        if (version >= 5)
        {
            access = packet.ReadInt32();
        }
        int flags = packet.ReadInt32();
        attributes = new SftpAttributes(packet, version);
        int[] status = new int[]{0};
        string[] handle = new string[]{CodecBase.EmptyString};
        OpenFile(path, access, flags, attributes, handle, status);
        if (status[0] == 0)
        {
            ByteBuffer response = CreateResponse(102);
            response.WriteInt32(requestId);
            response.WriteString(handle[0]);
            SendResponse(response);
        }
        else
        {
            SendStatus(requestId, status[0]);
        }
    }
    protected internal void HandleRead(ByteBuffer packet)
    {
        int requestId = packet.ReadInt32();
        string handle = packet.ReadPrefixedString();
        long offset = packet.ReadInt64();
        int length = packet.ReadInt32();
        // Cleared first, so that an empty data block is sent if neither the local read nor the
        // callback supplies data.
        fileContent = CodecBase.EmptyBytes;
        int[] status = new int[]{0};
        ReadFile(handle, offset, length, status);
        if (status[0] == 0)
        {
            ByteBuffer response = CreateResponse(103);
            response.WriteInt32(requestId);
            // Type 103 reply carrying the bytes as one length-prefixed block.
            response.WriteLengthPrefixed(fileContent);
            SendResponse(response);
        }
        else
        {
            SendStatus(requestId, status[0]);
        }
    }
    protected internal void HandleWrite(ByteBuffer packet)
    {
        int requestId = packet.ReadInt32();
        string handle = packet.ReadPrefixedString();
        long offset = packet.ReadInt64();
        // The payload is left in fileContent, which is where WriteFile takes it from.
        fileContent = packet.ReadPrefixedBytes();
        int[] status = new int[]{0};
        WriteFile(handle, offset, status);
        SendStatus(requestId, status[0]);
    }
    protected internal override void OnChannelClosed(SshChannel channel)
    {
        // A case-insensitive name match clears channelId, so later replies find no channel.
        if (ByteSegments.EqualsIgnoreCase(channelId, channel.GetChannelName()))
        {
            channelId = CodecBase.EmptyString;
        }
        base.OnChannelClosed(channel);
    }
    protected internal override void OnChannelData(SshChannel channel, ByteBuffer data)
    {
        if (channelId.Equals(channel.GetChannelName()))
        {
            // The first 32-bit value read from data is taken as the number of stream bytes that
            // follow in this event.
            int remaining = data.ReadInt32();
            int count = 0;
            for (; remaining > 0; )
            {
                switch (readState)
                {
                    case 0:
                        // State 0 takes at most the missing prefix bytes, so a prefix split across
                        // events, for example 3 bytes now and 1 later, is rebuilt in lengthBuffer.
                        count = System.Math.Min(remaining, 4 - lengthRead);
                        data.ReadInto(lengthBuffer, lengthRead, count);
                        lengthRead += count;
                        remaining -= count;
                        if (lengthRead >= 4)
                        {
                            packetLength = ByteSegments.ReadInt32(lengthBuffer, 0);
                            packetRead = 0;
                            readState = 1;
                        }
                        break;
                    case 1:
                        // State 1 copies at most the rest of the body. The loop keeps going
                        // afterwards, so several packets in one event are handled in turn.
                        count = System.Math.Min(remaining, packetLength - packetRead);
                        if (packetRead + count > packetBuffer.Length)
                        {
                            // Grows to at least what is needed, doubling up to packetLength. For
                            // example, with 4096 bytes, packetRead 4000, count 500 and
                            // packetLength 10000, the new size is max(4500, min(10000, 8192)) =
                            // 8192.
                            int newSize = (int) System.Math.Max((long) (packetRead + count), System.Math.Min((long) packetLength, packetBuffer.Length * 2L));
                            System.Array.Resize(ref packetBuffer, newSize);
                        }
                        data.ReadInto(packetBuffer, packetRead, count);
                        packetRead += count;
                        remaining -= count;
                        if (packetRead == packetLength)
                        {
                            // Wraps the reused buffer. HandlePacket finishes before the loop reads
                            // more data into that buffer.
                            ByteBuffer packet = new ByteBuffer(packetBuffer, 0, packetLength);
                            // Skips the type byte so the handlers begin at the request id;
                            // ReadPacketType still reads index 0.
                            packet.ReadByte();
                            // Reset before dispatch, so the next bytes are read as a new length
                            // prefix.
                            lengthRead = 0;
                            readState = 0;
                            HandlePacket(packet);
                        }
                        break;
                }
            }
        }
        else
        {
            base.OnChannelData(channel, data);
        }
    }
    private void AddHandle(FileHandle handle)
    {
        lock (SyncRoot)
        {
            // The id is issued and stored under SyncRoot, the same lock NextHandleId uses for the
            // counter.
            handle.SetHandleId(NextHandleId());
            ThreadWaiter.SetValue(handles, handle.GetHandleId(), handle);
        }
    }
    private FileHandle FindHandle(string handleId)
    {
        return (FileHandle) ThreadWaiter.GetValue(handles, handleId);
    }
    private void RemoveHandle(FileHandle handle)
    {
        // Its only caller, CloseHandle, holds SyncRoot around this call.
        handles.Remove(handle.GetHandleId());
    }
    private void CloseAllHandles()
    {
        // Closes each open stream, then empties the table. An exception while iterating ends the
        // loop, and Clear still runs after the catch.
        lock (SyncRoot)
        {
            System.Collections.IEnumerator keys = ThreadWaiter.GetKeyEnumerator(handles);
            try
            {
                while (keys.MoveNext())
                {
                    string key = (string) keys.Current;
                    FileHandle handle = (FileHandle) ThreadWaiter.GetValue(handles, key);
                    handle.CloseStream();
                }
            }
            catch (System.Exception )
            {
            }
            handles.Clear();
        }
    }
    private string ResolvePath(string path)
    {
        // Paths for which AttributeCodec.pA is false are joined onto the current directory with y;
        // the result is then passed through pd.
        if (!AttributeCodec.pA(path))
        {
            path = AttributeCodec.y(GetCertificate(), path, true);
        }
        return AttributeCodec.pd(path);
    }
    private string ToLocalPath(string path)
    {
        if (!AttributeCodec.pA(path))
        {
            path = AttributeCodec.y(GetCertificate(), path, true);
        }
        // Does the same join, then Jk combines rootPath with the path to give the local path.
        return AttributeCodec.Jk(GetMacAlgorithms(), path);
    }
    private static string[] EmptyStrings = new string[0];
    public void ReportError(EngineException error)
    {
        // Forwards the code and description to server.OnError, together with base.GetHostName().
        server.OnError(base.GetHostName(), error.GetCode(), error.GetDescription());
    }
    public override void NotifyError(int code, string description)
    {
        // Closes every open handle before the base class handles the error.
        CloseAllHandles();
        base.NotifyError(code, description);
    }
    protected internal override void NotifyAuthenticate(string user, string service, string method, string password, bool[] accept, string[] info)
    {
        // homeDirectory is an out slot the callback can fill; accept[0] is read after the callback
        // returns.
        string[] homeDirectory = new string[]{CodecBase.EmptyString};
        server.OnUserAuthRequest(base.GetHostName(), user, service, method, password, accept, info, homeDirectory);
        if (accept[0])
        {
            // On acceptance, the home directory becomes the current directory and the user name is
            // stored for later callbacks.
            SetMacAlgorithms(homeDirectory[0]);
            SetHostKeyAlgorithms(user);
        }
    }
    protected internal void RealPath(string path, int control, string[] composePath, string[] resolved, int[] status)
    {
        // The compose list is joined in by Jw and the result resolved. resolved[0] is preset so
        // that the callback sees it and can replace it.
        path = ResolvePath(AttributeCodec.Jw(path, composePath));
        resolved[0] = path;
        server.OnResolvePath(base.GetHostName(), GetChannels(), path, control, resolved, status);
    }
    protected internal void GetFileStatus(string path, bool isHandle, int flags, SftpAttributes fileAttributes, int[] status)
    {
        string resolved = null;
        // Handle ids are looked up in the table. An unknown id gives status 9 and no callback.
        if (isHandle)
        {
            FileHandle handle = FindHandle(path);
            if (handle == null)
            {
                status[0] = 9;
                return;
            }
            resolved = handle.GetPath();
        }
        else
        {
            resolved = ResolvePath(path);
        }
        // Local step: a false result from B gives 2 ("File does not exist."). An EngineException
        // also gives 2 and is reported.
        if (GetHostKeyAlgorithms())
        {
            try
            {
                string localPath = ToLocalPath(resolved);
                if (!AttributeCodec.B(localPath, fileAttributes, version))
                {
                    status[0] = 2;
                }
            }
            catch (EngineException ex)
            {
                status[0] = 2;
                ReportError(ex);
            }
        }
        // The callback runs after the local step with the same status array, and AdjustAttributes
        // is applied afterwards.
        server.OnGetAttributes(base.GetHostName(), GetChannels(), resolved, flags, fileAttributes, status);
        AdjustAttributes(fileAttributes);
    }
    protected internal void SetFileStatus(string path, bool isHandle, SftpAttributes fileAttributes, int[] status)
    {
        string resolved = null;
        if (isHandle)
        {
            FileHandle handle = FindHandle(path);
            if (handle == null)
            {
                status[0] = 9;
                return;
            }
            resolved = handle.GetPath();
        }
        else
        {
            resolved = ResolvePath(path);
        }
        if (GetHostKeyAlgorithms())
        {
            try
            {
                string localPath = ToLocalPath(resolved);
                // Jf applies the attributes to the local path. An EngineException gives status 2
                // and is reported.
                AttributeCodec.Jf(localPath, fileAttributes);
            }
            catch (EngineException ex)
            {
                status[0] = 2;
                ReportError(ex);
            }
        }
        server.OnSetAttributes(base.GetHostName(), GetChannels(), resolved, fileAttributes, status);
    }
    protected internal void MakeDirectory(string path, SftpAttributes fileAttributes, int[] status)
    {
        path = ResolvePath(path);
        if (GetHostKeyAlgorithms())
        {
            try
            {
                string localPath = ToLocalPath(path);
                // Calls pO on the local path, then applies the request attributes through
                // SetFileStatus. That call runs OnSetAttributes before OnMakeDirectory below.
                LocalFileInfo directory = new LocalFileInfo(localPath);
                directory.pO();
                SetFileStatus(path, false, fileAttributes, status);
            }
            catch (System.Exception ex)
            {
                // Any exception in the local step gives status 2 and is reported with code 2002.
                string message = "Could not create directory \"" + path + "\": " + EngineException.FormatMessage(ex);
                status[0] = 2;
                ReportError(2002, message);
            }
        }
        server.OnMakeDirectory(base.GetHostName(), GetChannels(), path, fileAttributes, status);
    }
    protected internal void RemoveDirectory(string path, int[] status)
    {
        path = ResolvePath(path);
        if (GetHostKeyAlgorithms())
        {
            try
            {
                string localPath = ToLocalPath(path);
                LocalFileInfo directory = new LocalFileInfo(localPath);
                // A false result from pw() gives 22 ("The file cannot be deleted.").
                if (!directory.pw())
                {
                    status[0] = 22;
                }
            }
            catch (EngineException ex)
            {
                status[0] = 2;
                ReportError(ex);
            }
        }
        server.OnRemoveDirectory(base.GetHostName(), GetChannels(), path, status);
    }
    protected internal void OpenDirectory(string path, string[] handleId, int[] status)
    {
        try
        {
            path = ResolvePath(path);
            // The listing is emptied so that the callback starts with no names.
            SetPathFilters(EmptyStrings);
            FileHandle handle = new FileHandle(path, true);
            if (GetHostKeyAlgorithms())
            {
                string localPath = ToLocalPath(path);
                handle.SetListingPath(localPath);
                // In local mode, OpenHandle loads the directory entries and returns 19 ("not a
                // directory") when pI() is false.
                status[0] = handle.OpenHandle(0, 0, null, version);
            }
            else
            {
                // Without a root path, the handle is marked listed so that its names come from
                // listing instead of local files.
                handle.MarkListed();
            }
            server.OnOpenDirectory(base.GetHostName(), GetChannels(), path, status);
            if (status[0] == 0)
            {
                // Only listed handles take their entries from listing after the callback. The
                // listing is then emptied again so the next open starts clean.
                if (handle.IsListed())
                {
                    handle.SetEntries(GetKeyExchangeAlgorithms());
                }
                AddHandle(handle);
                SetPathFilters(EmptyStrings);
                handleId[0] = handle.GetHandleId();
            }
        }
        catch (EngineException ex)
        {
            // Failures become status 4, which GetStatusMessage shows as "Server error."; the
            // description is kept through SetLastPath.
            status[0] = 4;
            SetLastPath(ex.GetDescription());
            ReportError(ex.GetCode(), ex.GetDescription());
        }
        catch (System.Exception ex)
        {
            string message = "Could not get directory listing: " + EngineException.FormatMessage(ex);
            status[0] = 4;
            SetLastPath(message);
            ReportError(-1, message);
        }
    }
    protected internal void ReadDirectory(string handleId, string[] name, SftpAttributes fileAttributes, int[] status)
    {
        // The lookup and the advance of entryIndex both happen under SyncRoot.
        lock (SyncRoot)
        {
            FileHandle handle = FindHandle(handleId);
            // An unknown id, or a handle without the directory bit, gives status 9.
            if ((handle == null) || (!handle.IsDirectory()))
            {
                status[0] = 9;
                return;
            }
            if (handle.NextEntry(name, fileAttributes))
            {
                // The entry name is joined to the handle's path, and GetFileStatus then fills the
                // attributes with the same local and callback steps as a stat.
                string path = AttributeCodec.y(handle.GetPath(), name[0], true);
                GetFileStatus(path, false, 0, fileAttributes, status);
                AdjustAttributes(fileAttributes);
            }
            else
            {
                // When no entries remain, status 1 ("End of file reached.") is returned, and
                // SendPacket answers with it.
                status[0] = 1;
            }
        }
    }
    protected internal void OpenFile(string path, int access, int flags, SftpAttributes fileAttributes, string[] handleId, int[] status)
    {
        FileHandle handle = null;
        try
        {
            path = ResolvePath(path);
            // false leaves the directory bit clear, so this handle can be used for reads and
            // writes.
            handle = new FileHandle(path, false);
            if (GetHostKeyAlgorithms())
            {
                string localPath = ToLocalPath(path);
                handle.SetListingPath(localPath);
                // A local open above version 4 reaches OpenExtended, which throws an
                // EngineException; the catch below turns it into status 4.
                status[0] = handle.OpenHandle(access, flags, fileAttributes, version);
            }
            else
            {
                handle.MarkListed();
            }
            // The callback also receives handleId, which still holds the empty preset at this
            // point.
            server.OnOpenFile(base.GetHostName(), GetChannels(), path, access, flags, fileAttributes, handleId, status);
            if (status[0] == 0)
            {
                AddHandle(handle);
                handleId[0] = handle.GetHandleId();
            }
        }
        catch (EngineException ex)
        {
            status[0] = 4;
            SetLastPath(ex.GetDescription());
            ReportError(ex.GetCode(), ex.GetDescription());
        }
        catch (System.Exception ex)
        {
            string message = "Could not open file: " + EngineException.FormatMessage(ex);
            SetLastPath(message);
            status[0] = 4;
            ReportError(-1, message);
        }
        finally
        {
            // Any nonzero status, whether from the local open or the callback, closes the stream.
            // The handle was never added, so no id is handed out.
            if ((status[0] != 0) && (handle != null))
            {
                handle.CloseStream();
            }
        }
    }
    protected internal void CloseHandle(string handleId, int[] status)
    {
        lock (SyncRoot)
        {
            FileHandle handle = FindHandle(handleId);
            if (handle == null)
            {
                status[0] = 9;
                return;
            }
            // The stream is closed and the handle removed before the callback, which receives only
            // the path.
            handle.CloseStream();
            RemoveHandle(handle);
            server.OnCloseHandle(base.GetHostName(), GetChannels(), handle.GetPath(), status);
        }
    }
    protected internal void ReadFile(string handleId, long offset, int length, int[] status)
    {
        lock (SyncRoot)
        {
            FileHandle handle = FindHandle(handleId);
            // Needs the read bit 1 in the handle flags, which OpenLegacy sets when bit 1 of the
            // open flags is set.
            if ((handle == null) || handle.IsDirectory() || (!handle.CanRead()))
            {
                status[0] = 9;
                return;
            }
            if (!handle.IsListed())
            {
                try
                {
                    // The buffer is sized by GetReadSize. A count of 0 means the offset is at or
                    // beyond the end, giving status 1; otherwise the data is trimmed to the bytes
                    // actually read.
                    fileContent = new byte[GetReadSize(handle, offset, length)];
                    int count = handle.ReadBytes(fileContent, offset);
                    if (count == 0)
                    {
                        status[0] = 1;
                    }
                    else
                    {
                        fileContent = ByteSegments.CopyRange(fileContent, 0, count);
                    }
                }
                catch (System.IO.IOException ex)
                {
                    string message = "Can't read from file \"" + handle.GetPath() + "\": " + EngineException.FormatMessage(ex);
                    // An I/O failure is reported with code 305 and gives status 4, with the
                    // message kept.
                    ReportError(305, message);
                    status[0] = 4;
                    SetLastPath(message);
                }
            }
            // The callback always runs for a valid handle and can change the status the reply
            // uses.
            server.OnReadFile(base.GetHostName(), GetChannels(), handleId, offset, length, status);
        }
    }
    private static int GetReadSize(FileHandle handle, long offset, int length)
    {
        // No stream, or a length of 0 or less, gives an empty buffer.
        if ((handle.stream == null) || (length <= 0))
        {
            return 0;
        }
        // For example, for a 100-byte file, offset 90 and length 32 give 10, while offset 120
        // gives -20, which is clamped to 0.
        long available = handle.stream.Length() - offset;
        if (available < length)
        {
            return (int) System.Math.Max(0L, available);
        }
        return length;
    }
    protected internal void WriteFile(string handleId, long offset, int[] status)
    {
        lock (SyncRoot)
        {
            FileHandle handle = FindHandle(handleId);
            // Needs the write bit 2, which OpenLegacy sets when bit 2 of the open flags is set.
            if ((handle == null) || handle.IsDirectory() || (!handle.CanWrite()))
            {
                status[0] = 9;
                return;
            }
            if (!handle.IsListed())
            {
                try
                {
                    // Writes the request payload that HandleWrite left in fileContent.
                    handle.WriteBytes(fileContent, offset);
                }
                catch (System.IO.IOException ex)
                {
                    string message = "Can't write to file \"" + handle.GetPath() + "\": " + EngineException.FormatMessage(ex);
                    // An I/O failure is reported with code 304 and gives status 4.
                    ReportError(304, message);
                    status[0] = 4;
                    SetLastPath(message);
                }
            }
            server.OnWriteFile(base.GetHostName(), GetChannels(), handleId, offset, status);
        }
    }
    protected internal void RenameFile(string oldPath, string newPath, int flags, int[] status)
    {
        oldPath = ResolvePath(oldPath);
        newPath = ResolvePath(newPath);
        if (GetHostKeyAlgorithms())
        {
            try
            {
                string localOld = ToLocalPath(oldPath);
                string localNew = ToLocalPath(newPath);
                LocalFileInfo file = new LocalFileInfo(localOld);
                // A false result from kh gives status 4 with a message kept. An EngineException
                // gives status 2 and is reported.
                if (!file.kh(new LocalFileInfo(localNew)))
                {
                    status[0] = 4;
                    SetLastPath("Cannot rename file \"" + oldPath + "\" to \"" + newPath + "\".");
                }
            }
            catch (EngineException ex)
            {
                status[0] = 2;
                ReportError(ex);
            }
        }
        server.OnRenameFile(base.GetHostName(), GetChannels(), oldPath, newPath, flags, status);
    }
    protected internal void RemoveFile(string path, int[] status)
    {
        path = ResolvePath(path);
        if (GetHostKeyAlgorithms())
        {
            try
            {
                string localPath = ToLocalPath(path);
                LocalFileInfo file = new LocalFileInfo(localPath);
                // A false result from pw() gives status 4. An EngineException also gives 4, and
                // its description is kept.
                if (!file.pw())
                {
                    status[0] = 4;
                }
            }
            catch (EngineException ex)
            {
                status[0] = 4;
                SetLastPath(ex.GetDescription());
                ReportError(ex);
            }
        }
        server.OnRemoveFile(base.GetHostName(), GetChannels(), path, status);
    }
}
/// <summary>
/// One open file or directory. Its flags bits are 1 read, 2 write, 4 directory and 0x80 listed
/// (names supplied by the server instead of local files). Files use stream; directories use entries
/// and entryIndex.
/// </summary>
internal sealed class FileHandle
{
    public string handleId;
    public string path;
    public string listingPath;
    public int flags = 0;
    public RandomAccessFile stream = null;
    public string[] entries;
    public int entryIndex;
    /// <summary>
    /// Saved by OpenHandle so that NextEntry can pass it to AttributeCodec.c.
    /// </summary>
    private int protocolVersion;
    /// <summary>
    /// When set, every write goes to the current end of the stream.
    /// </summary>
    private bool appendMode = false;
    public FileHandle(string path, bool isDirectory)
    {
        if (isDirectory)
        {
            // Directory handles get bit 4 only, so CanRead and CanWrite stay false for them.
            flags = 4;
        }
        this.path = path;
    }
    public string GetHandleId()
    {
        return this.handleId;
    }
    public void SetHandleId(string value)
    {
        this.handleId = value;
    }
    public string GetPath()
    {
        return this.path;
    }
    public string GetListingPath()
    {
        return this.listingPath;
    }
    public void SetListingPath(string value)
    {
        this.listingPath = value;
    }
    public void SetEntries(string[] value)
    {
        entries = value;
    }
    public bool IsListed()
    {
        return (flags & 0x80) != 0;
    }
    public void MarkListed()
    {
        flags = flags | 0x80;
    }
    public bool IsDirectory()
    {
        return (flags & 4) != 0;
    }
    public bool CanRead()
    {
        return (flags & 1) != 0;
    }
    public bool CanWrite()
    {
        return (flags & 2) != 0;
    }
    public int OpenHandle(int access, int openFlags, SftpAttributes attributes, int version)
    {
        protocolVersion = version;
        // A listed handle returns success without touching local files.
        if (IsListed())
        {
            return 0;
        }
        LocalFileInfo file = new LocalFileInfo(GetListingPath());
        if (IsDirectory())
        {
            return LoadEntries(file);
        }
        // Version 4 and below use OpenLegacy. Higher versions reach OpenExtended, which throws.
        if (version <= 4)
        {
            return OpenLegacy(file, openFlags, attributes);
        }
        return OpenExtended(file, access, openFlags, attributes);
    }
    public int ReadBytes(byte[] buffer, long offset)
    {
        if (stream == null)
        {
            return 0;
        }
        // An offset at or past the end gives 0, which ReadFile treats as end of file.
        if (offset >= stream.Length())
        {
            return 0;
        }
        stream.Seek(offset);
        return stream.Read(buffer);
    }
    public void WriteBytes(byte[] buffer, long offset)
    {
        if (stream == null)
        {
            return;
        }
        // An offset beyond the end extends the file first. For example, with length 10 and offset
        // 15, SetLength(15) runs and the write starts at 15.
        if (offset > stream.Length())
        {
            stream.SetLength(offset);
        }
        // Append mode ignores the requested offset.
        if (appendMode)
        {
            offset = stream.Length();
        }
        stream.Seek(offset);
        stream.Write(buffer);
    }
    public bool NextEntry(string[] name, SftpAttributes attributes)
    {
        if ((IsDirectory()) && (entries != null))
        {
            // entryIndex moves before each check, so skipped entries are not visited again. Listed
            // handles return every name; local ones return only names for which c returns true,
            // which also fills the attributes.
            while (entryIndex < entries.Length)
            {
                name[0] = entries[entryIndex++];
                if (IsListed())
                {
                    return true;
                }
                LocalFileInfo file = new LocalFileInfo(this.listingPath, name[0]);
                if (AttributeCodec.c(file, attributes, protocolVersion))
                {
                    return true;
                }
            }
        }
        return false;
    }
    public void CloseStream()
    {
        if (stream != null)
        {
            try
            {
                stream.Close();
            }
            catch (System.IO.IOException )
            {
            }
            // Setting stream to null makes repeat calls do nothing; IOExceptions from Close are
            // dropped.
            stream = null;
        }
    }
    private int OpenLegacy(LocalFileInfo file, int openFlags, SftpAttributes attributes)
    {
        // Mode starts as "r", and "w" is appended when bit 2 is set. Bit 1 adds the read bit to
        // flags.
        string mode = "r";
        if ((openFlags & 1) != 0)
        {
            flags = flags | 1;
        }
        if ((openFlags & 2) != 0)
        {
            mode = mode + "w";
            flags = flags | 2;
        }
        // When bit 8 of the open flags is clear, pp() must be true; otherwise status 2 ("File does
        // not exist.") is returned.
        if ((openFlags & 8) == 0)
        {
            if (!file.pp())
            {
                return 2;
            }
        }
        // When bit 16 is set and pp() is true, pw() is called before the stream is opened.
        if ((openFlags & 16) != 0)
        {
            if (file.pp())
            {
                file.pw();
            }
        }
        if ((openFlags & 4) != 0)
        {
            appendMode = true;
        }
        stream = new RandomAccessFile(file, mode);
        return 0;
    }
    private int OpenExtended(LocalFileInfo file, int access, int openFlags, SftpAttributes attributes)
    {
        throw new EngineException(-1, "Not supported yet");
    }
    private int LoadEntries(LocalFileInfo directory)
    {
        // A false result from pI() gives 19 ("The specified file is not a directory.").
        if (!directory.pI())
        {
            return 19;
        }
        entryIndex = 0;
        // Entries come from pt(), and each is replaced by GetEntryName. Resetting the index makes
        // the listing start at the first entry.
        entries = directory.pt();
        for (int index = 0; index < entries.Length; index++)
        {
            entries[index] = GetEntryName(entries[index]);
        }
        return 0;
    }
    private string GetEntryName(string entry)
    {
        // The stored name is what pk() returns for a LocalFileInfo built from the raw entry.
        LocalFileInfo file = new LocalFileInfo(entry);
        return file.pk();
    }
}
}
