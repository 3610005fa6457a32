/*
 * SCP client engine. A copy runs the server's scp program on an "exec" channel ("scp -t <path>" to
 * upload, "scp -f <path>" to download) and speaks its protocol over that channel: one control line
 * per file ("C<mode> <size> <name>\n"), then the file bytes, each step answered by a status byte
 * (0 ok, 1 warning, 2 error, the last two followed by a message line). Progress goes to the
 * IScpEvents sink of the core object. FileTransfer does the local file side.
 */
using System;
using System.IO;

namespace App.Certificates {
    internal sealed class ScpCore : SshClient
    {
        /// <summary>
        /// Directions reported in the transfer events, as SftpTransfer reports them.
        /// </summary>
        private const int DIRECTION_UPLOAD = 0;
        private const int DIRECTION_DOWNLOAD = 1;
        private IScpEvents events = null;
        private string fileMode = "0644";
        private string localFile = CodecBase.EmptyString;
        private string remoteFile = CodecBase.EmptyString;
        private bool overwrite = false;
        private ByteSink uploadStream = null;
        private ByteSink downloadStream = null;
        /// <summary>
        /// The exec channel of the copy in progress, the bytes it has delivered and not yet been
        /// read, and whether the server has closed it.
        /// </summary>
        private SshChannel scpChannel = null;
        private byte[] received = new byte[65536];
        private int receivedCount = 0;
        private bool channelClosed = false;

        public ScpCore(object sshCore, object parentControl) : base(sshCore, parentControl)
        {
            if(sshCore is IScpEvents) {
                events = (IScpEvents)sshCore;
            }
        }
        public override void AttachListeners(object core)
        {
            if(core is IScpEvents) {
                events = (IScpEvents)core;
            }
            base.AttachListeners(core);
        }
        public string GetFileMode()
        {
            return fileMode;
        }
        public void SetFileMode(string value)
        {
            fileMode = value;
        }
        public string GetLocalFile()
        {
            return localFile;
        }
        public void SetLocalFile(string value)
        {
            localFile = value;
        }
        public string GetRemoteFile()
        {
            return remoteFile;
        }
        public void SetRemoteFile(string value)
        {
            remoteFile = value;
        }
        public bool GetOverwrite()
        {
            return overwrite;
        }
        public void SetOverwrite(bool value)
        {
            overwrite = value;
        }
        /// <summary>
        /// A stream set here is used instead of LocalFile until it is set back to null. The
        /// engine does not close it.
        /// </summary>
        public void SetUploadStream(ByteSink stream)
        {
            uploadStream = stream;
        }
        public void SetDownloadStream(ByteSink stream)
        {
            downloadStream = stream;
        }

        /// <summary>
        /// Copies LocalFile (or the upload stream) to RemoteFile with FileMode. The file is named
        /// after LocalFile, or after RemoteFile when a stream is used; when RemoteFile names a
        /// directory the server stores it there under that name.
        /// </summary>
        public void Upload()
        {
            lock(SyncRoot) {
                ByteSink source = uploadStream;
                long size;
                string name;
                if(source != null) {
                    // The size has to be known before the first byte is sent, so the stream is
                    // read to its end first.
                    MemoryStream data = new MemoryStream();
                    byte[] chunk = new byte[16384];
                    int count;
                    while((count = source.u(chunk, 0, chunk.Length)) > 0) {
                        data.Write(chunk, 0, count);
                    }
                    source = new ByteStreamReader(data.ToArray());
                    size = data.Length;
                    name = Path.GetFileName(remoteFile);
                }
                else {
                    long[] fileSize = new long[1];
                    source = FileTransfer.Upload(localFile, fileSize, 0L);
                    size = fileSize[0];
                    name = Path.GetFileName(localFile);
                }
                bool connected = Begin("scp -t");
                try {
                    ReadStatus();
                    WriteText("C" + fileMode + " " + size + " " + name + "\n");
                    ReadStatus();
                    if(events != null) {
                        events.OnStartTransfer(DIRECTION_UPLOAD);
                    }
                    byte[] buffer = new byte[16384];
                    long sent = 0;
                    int count;
                    while(sent < size && (count = source.u(buffer, 0, (int)Math.Min(buffer.Length, size - sent))) > 0) {
                        scpChannel.SendData(buffer, 0, count);
                        sent += count;
                        if(events != null) {
                            byte[] text = new byte[count];
                            Array.Copy(buffer, 0, text, 0, count);
                            events.OnTransfer(DIRECTION_UPLOAD, sent, size == 0 ? 100 : (int)(sent * 100 / size), text);
                        }
                    }
                    scpChannel.Send(new byte[] { 0 });
                    ReadStatus();
                    if(events != null) {
                        events.OnEndTransfer(DIRECTION_UPLOAD);
                    }
                    Finish();
                }
                finally {
                    End(connected);
                    if(uploadStream == null) {
                        source.kQ();
                    }
                }
            }
        }

        /// <summary>
        /// Copies RemoteFile to LocalFile (or the download stream). An existing LocalFile is
        /// replaced only when Overwrite is set.
        /// </summary>
        public void Download()
        {
            lock(SyncRoot) {
                FileTransfer transfer = new FileTransfer(remoteFile, null);
                bool connected = Begin("scp -f");
                try {
                    scpChannel.Send(new byte[] { 0 });
                    // The server answers with the control line of the file, or with a status byte
                    // and a message when it cannot send it.
                    string line = ReadLine();
                    if(line.Length == 0 || line[0] != 'C') {
                        throw new EngineException(1100, "SCP error: " + line.Substring(Math.Min(1, line.Length)));
                    }
                    string[] fields = line.Substring(1).Split(new char[] { ' ' }, 3);
                    long size = long.Parse(fields[1]);
                    if(downloadStream != null) {
                        transfer.SetDownloadStream(downloadStream, false);
                    }
                    else {
                        transfer.Download(localFile, overwrite);
                    }
                    try {
                        scpChannel.Send(new byte[] { 0 });
                        if(events != null) {
                            events.OnStartTransfer(DIRECTION_DOWNLOAD);
                        }
                        long done = 0;
                        byte[] buffer = new byte[16384];
                        while(done < size) {
                            int count = Read(buffer, (int)Math.Min(buffer.Length, size - done));
                            transfer.LocalWriter().R(buffer, 0, count);
                            done += count;
                            if(events != null) {
                                byte[] text = new byte[count];
                                Array.Copy(buffer, 0, text, 0, count);
                                events.OnTransfer(DIRECTION_DOWNLOAD, done, (int)(done * 100 / size), text);
                            }
                        }
                    }
                    catch(IOException e) {
                        throw new EngineException(e, 304, "Cannot write LocalFile: " + EngineException.FormatMessage(e));
                    }
                    finally {
                        transfer.Close();
                    }
                    ReadStatus();
                    scpChannel.Send(new byte[] { 0 });
                    if(events != null) {
                        events.OnEndTransfer(DIRECTION_DOWNLOAD);
                    }
                    Finish();
                }
                finally {
                    End(connected);
                }
            }
        }

        /// <summary>
        /// Connects when there is no connection and starts the remote scp program with RemoteFile
        /// as one word for the server's POSIX shell: in single quotes, each single quote written as
        /// '\''. Returns whether this call made the connection, so that End can undo it.
        /// </summary>
        private bool Begin(string command)
        {
            if(remoteFile == null || remoteFile.Length == 0) {
                throw new EngineException(1107, "You must set RemoteFile before attempting a transfer.");
            }
            bool connected = false;
            if(!JM()) {
                ToggleConnection(true);
                connected = true;
            }
            try {
                receivedCount = 0;
                channelClosed = false;
                scpChannel = OpenChannel("session");
                StartSubsystemChannel(scpChannel, "exec", command + " '" + remoteFile.Replace("'", "'\\''") + "'");
            }
            catch(EngineException) {
                End(connected);
                throw;
            }
            return connected;
        }

        /// <summary>
        /// Sends EOF and waits until the server has closed the channel, which it does once its scp
        /// program has exited.
        /// </summary>
        private void Finish()
        {
            scpChannel.SendEof();
            while(!channelClosed) {
                WaitRemaining();
                if(!JM()) {
                    break;
                }
            }
        }

        /// <summary>
        /// Closes the channel if it is still open, and the connection if Begin made it.
        /// </summary>
        private void End(bool connected)
        {
            if(scpChannel != null && !channelClosed && JM()) {
                scpChannel.SendEof();
                scpChannel.SendClose();
            }
            scpChannel = null;
            if(connected) {
                ToggleConnection(false);
            }
        }

        private void WriteText(string text)
        {
            scpChannel.Send(CertificateEncoder.ToBytes(text, GetEncoding()));
        }

        /// <summary>
        /// Waits for at least one byte from the channel and moves up to max of them into buffer.
        /// A channel that closes or a connection that drops first is an error.
        /// </summary>
        private int Read(byte[] buffer, int max)
        {
            while(receivedCount == 0) {
                if(channelClosed || !JM()) {
                    throw new EngineException(1100, "SCP error: the server closed the channel before the transfer was complete.");
                }
                WaitRemaining();
            }
            int count = Math.Min(max, receivedCount);
            Array.Copy(received, 0, buffer, 0, count);
            Array.Copy(received, count, received, 0, receivedCount - count);
            receivedCount -= count;
            return count;
        }

        /// <summary>
        /// Reads bytes up to a line feed, which is not included.
        /// </summary>
        private string ReadLine()
        {
            MemoryStream line = new MemoryStream();
            byte[] one = new byte[1];
            while(Read(one, 1) == 1 && one[0] != (byte)'\n') {
                line.WriteByte(one[0]);
            }
            return CertificateEncoder.ToText(line.ToArray(), GetEncoding());
        }

        /// <summary>
        /// Reads one status byte. 0 is success; 1 and 2 carry a message line and become error
        /// 1100 with that message.
        /// </summary>
        private void ReadStatus()
        {
            byte[] status = new byte[1];
            Read(status, 1);
            if(status[0] != 0) {
                throw new EngineException(1100, "SCP error: " + ReadLine());
            }
        }

        protected internal override void OnChannelData(SshChannel channel, ByteBuffer packet)
        {
            if(channel != scpChannel) {
                return;
            }
            byte[] data = packet.ReadPrefixedBytes();
            lock(SyncRoot) {
                if(receivedCount + data.Length > received.Length) {
                    byte[] larger = new byte[Math.Max(received.Length * 2, receivedCount + data.Length)];
                    Array.Copy(received, 0, larger, 0, receivedCount);
                    received = larger;
                }
                Array.Copy(data, 0, received, receivedCount, data.Length);
                receivedCount += data.Length;
                ThreadWaiter.PulseAll(SyncRoot);
            }
        }
        protected internal override void OnChannelClosed(SshChannel channel)
        {
            if(channel == scpChannel) {
                channelClosed = true;
                ThreadWaiter.PulseAll(SyncRoot);
            }
        }
        /// <summary>
        /// These overrides only forward to the sink and do nothing when none is attached.
        /// </summary>
        public override void OnStatusMessage(int statusCode, string description)
        {
            if(events != null) {
                events.OnConnected(statusCode, description);
            }
        }
        public override void OnServiceEvent(string description, int statusCode, string data, string detailedData)
        {
            if(events != null) {
                events.OnConnectionStatus(description, statusCode, data);
            }
        }
        public override void OnDisconnect(int statusCode, string description)
        {
            if(events != null) {
                events.OnDisconnected(statusCode, description);
            }
            base.OnDisconnect(statusCode, description);
        }
        public override void OnErrorOccurred(int errorCode, string description)
        {
            if(events != null) {
                events.OnError(errorCode, description);
            }
        }
    }
}
