/*
 * Runs an SFTP client over an SSH session channel, with file transfer, directory listing and
 * remote file management. Public setters store arguments in fields, and the action methods pass a
 * numeric action code to PerformAction, which lets only one action run at a time and connects
 * first when JM() returns false. Requests are built by CreateRequest, given their length and id in
 * WritePacket, and sent by SendRequest. OnChannelData turns the incoming channel data back into
 * packets, which ReceiveResponse takes in arrival order. DownloadFiles and UploadFiles run either
 * one main transfer or batches taken from a queue of path pairs, and progress and results go to
 * the owner's ISftpEvents callbacks.
 */
using System;
using System.IO;
using System.Security;
using System.Threading;

namespace App.Certificates {
    internal sealed class SftpTransfer : SshClient {
		/// <summary>
		/// Path.Combine inserts a backslash on Windows, so it is replaced with the separator text:
		/// "/home/u" plus "docs" becomes "/home/u", the separator, then "docs". A rooted name is
		/// returned by Path.Combine unchanged.
		/// </summary>
		private static string CombinePath(string basePath, string name)
		{ 
			string combined = System.IO.Path.Combine(basePath, name);
			return combined.Replace("\\", SshAlgorithms.PathSeparatorText); 
		}

		/// <summary>
		/// Set to the lower of the requested and server versions during action 1; later request and
		/// reply layouts branch on thresholds of this value.
		/// </summary>
		public int NegotiatedVersion = 0; // SFTP protocol version negotiated with the server

		// the SFTP protocol version to request from the server
		private int requestedVersion = 3; 
		/// <summary>
		/// Only 0 or 1, enforced by SetTransferMode; 1 turns on the text-mode open flag and
		/// line-ending conversion.
		/// </summary>
		private int transferMode = 0;
		/// <summary>
		/// True while WritePacket is writing, so concurrent writers wait instead of interleaving
		/// packet bytes.
		/// </summary>
		private bool sending = false;
		private bool waitingForResponse = false;
		/// <summary>
		/// Set by Jk, checked by CheckInterrupted, and cleared at the start of each action so an
		/// earlier cancel does not abort the next one.
		/// </summary>
		private bool interrupted = false;
		/// <summary>
		/// Status code of the last status reply; SendRequest resets it to 0, so callers that allow
		/// a non-zero status read it right after the call.
		/// </summary>
		private int statusCode = 0;
		private int responseId = 0;
		/// <summary>
		/// 0 means idle; otherwise the running action code, which PerformAction puts back to its
		/// earlier value when the action ends.
		/// </summary>
		private int currentAction = 0;
		private SshChannel sessionChannel = null; // our session channel
		private bool resolvePaths = true;
		/// <summary>
		/// Working directory that relative names are combined with; empty until action 1 resolves
		/// it.
		/// </summary>
		private string remotePath = "";
		private string remoteFile = CodecBase.EmptyString;
		/// <summary>
		/// Argument for the next action, set through SetBanner and cleared after every action.
		/// </summary>
		private string actionArgument = CodecBase.EmptyString;
		private string localFile = CodecBase.EmptyString;
		private bool ignoreMaskCase = true;
		/// <summary>
		/// Set through SetUploadSource; DownloadFiles passes it to the transfer as the destination
		/// in place of the local file.
		/// </summary>
		private ByteSink downloadStream = null;
		/// <summary>
		/// Set through SetDownloadTarget; UploadFiles reads from it in place of the local file.
		/// </summary>
		private ByteSink uploadStream = null;
		/// <summary>
		/// Offset for the next single transfer; both transfer methods reset it to 0 once the main
		/// transfer is open.
		/// </summary>
		private long startByte = 0L;
		/// <summary>
		/// Largest data size asked for or sent in one read or write request, kept between 4096 and
		/// 131072 by SetChunkSize.
		/// </summary>
		private int maxFileData = 0;
		/// <summary>
		/// The reassembly fields below keep their state across OnChannelData calls, because one
		/// packet can arrive over several channel messages.
		/// </summary>
		private byte[] lengthHeader = null;
		private int lengthHeaderCount = 0;
		private int packetLength = 0;
		private byte[] packetBuffer = null;
		private int packetReceived = 0;
		/// <summary>
		/// Complete packets in arrival order; OnChannelData appends and ReceiveResponse removes
		/// from the front.
		/// </summary>
		private NativeObjectList receivedPackets = new NativeObjectList();
		/// <summary>
		/// 0 while the 4-byte length header is being collected, 1 while the packet body is being
		/// collected.
		/// </summary>
		private int receiveState = 0;
		/// <summary>
		/// Incremented by WritePacket for every packet except the init request; SendRequest expects
		/// the reply to carry the same value.
		/// </summary>
		private int requestId = 0;
		/// <summary>
		/// Empty when no directory is open, which makes CloseHandle do nothing.
		/// </summary>
		private byte[] directoryHandle = CodecBase.EmptyBytes; // open dir handle
		private static string NewlineExtension = "newline";
		/// <summary>
		/// Cached attributes of the remote file; cleared when the remote file name changes so
		/// GetCertificateKeySize fetches them again.
		/// </summary>
		private SftpAttributes fileAttributes = null;
		/// <summary>
		/// Indexed by status code to build error text when the negotiated version is 2 or lower and
		/// the reply holds no message.
		/// </summary>
		private static string[] StatusMessages = new string[]{ /*0*/"OK" , /*1*/"end of file reached" , /*2*/"no such file" , /*3*/"permission denied" , /*4*/"general failure" , /*5*/"bad message" , /*6*/"no connection" , /*7*/"connection lost" , /*8*/"unsupported" };

		/// <summary>
		/// Empty means FormatFileTime falls back to the format its caller passes.
		/// </summary>
		private string fileTimeFormat = CodecBase.EmptyString;
		private NativeObjectList directoryEntries = new NativeObjectList();
		/// <summary>
		/// Set through SetResumeAllowed; picks the open flags for uploads and is passed to Download
		/// for local files.
		/// </summary>
		private bool overwrite = false;
		private ISftpEvents events = null;
		/// <summary>
		/// serverEol can be replaced by the value of the newline extension in the server's version
		/// reply.
		/// </summary>
		private byte[] serverEol = CodecBase.CrLfBytes;
		private byte[] localEol = CodecBase.NewLineBytes;
		/// <summary>
		/// When on, an upload whose source returns no data stays open until realTimeUploadAgeLimit
		/// seconds have passed since the last write.
		/// </summary>
		private bool realTimeUpload = false;
		private int realTimeUploadAgeLimit = 1;
		/// <summary>
		/// Flat list read two items at a time, remote path first and then local path, by
		/// QueueTransfers.
		/// </summary>
		private NativeObjectList transferQueue = new NativeObjectList(); // queue of (remote path, local path) pairs
		/// <summary>
		/// Most transfers QueueTransfers keeps open at once; with 5, a sixth queued pair waits
		/// until a transfer finishes.
		/// </summary>
		private int simultaneousTransferLimit = 5;

	/* public functions */
		public SftpTransfer(object owner, object parent) : base(owner, parent)
		{
			// Callbacks go only to an owner that implements ISftpEvents; otherwise every Report
			// and On handler below does nothing.
			if (owner is ISftpEvents) {
				events = (ISftpEvents)owner;
			}
			// Holds the big-endian length of the packet being assembled, filled across
			// OnChannelData calls.
			lengthHeader = new byte[4];
			((TimedCodec)this).SetSynchronizeEvents(true);
			((TimedCodec)this).SetUseMasterThread(true);
			// Also allocates packetBuffer, which OnChannelData needs before any data arrives.
			this.SetChunkSize(32768);

			// Paths and names in requests and replies are encoded with this charset.
			this.SetEncoding(ByteSegments.Utf8Charset);

			this.JM(262144);
			this.Jz(262144);

		}
		/// <summary>
		/// Rebinds the event target in the same way as the constructor before handing the owner to
		/// the base class.
		/// </summary>
		public override void AttachListeners(object owner)
		{
			if (owner is ISftpEvents) {
				events = (ISftpEvents)owner;
			}
			base.AttachListeners(owner);
		}

		/// <summary>
		/// Runs the action on the calling thread and returns only after it ends or throws.
		/// </summary>
		public void BeginAction(int action)
		{
			this.PerformAction(action);
		}

		/// <summary>
		/// The value is used only by the next action, which clears it when done.
		/// </summary>
		public void SetBanner(string value)
		{
			actionArgument = value;
		}

		/// <summary>
		/// Returns the list that listings fill; the next listing or directory change clears it.
		/// </summary>
		public NativeObjectList GetHostName()
		{
			return directoryEntries;
		}

		/// <summary>
		/// True only when no action is running.
		/// </summary>
		public bool GetReadTimeout()
		{
			return this.currentAction == 0;
		}

		public void SetIgnoreCase(bool value)
		{
			ignoreMaskCase = value;
		}

		public bool GetCompressionAlgorithms()
		{
			return ignoreMaskCase;
		}

		/// <summary>
		/// Clamps and then sizes the receive buffer: 1000 gives 4096 with a 32768-byte buffer, and
		/// 200000 gives 131072 with a 131328-byte buffer.
		/// </summary>
		public void SetChunkSize(int size)
		{
			this.maxFileData = System.Math.Max( 4096 , System.Math.Min( size , 131072 ) );
			int bufferSize = System.Math.Max( this.maxFileData + 256, 32768 );
			packetBuffer = new byte[bufferSize]; // (MaxFileData + 256) or 32k, whichever is larger
		}

		public int GetEncryptionAlgorithms()
		{
			return this.maxFileData;
		}

		private string GetLocalEol()
		{
			return ByteSegments.GetString(localEol);
		}

		private void SetLocalEol(string value)
		{
			localEol = ByteSegments.GetBytes(value);
		}

		private string GetServerEol()
		{
			return ByteSegments.GetString(serverEol);
		}

		private void SetServerEol(string value)
		{
			serverEol = ByteSegments.GetBytes(value);
		}

		public void SetTransferMode(int mode)
		{
			// Values other than 0 and 1 throw error 202 and leave the mode unchanged.
			if (!( mode == 0 ? true : mode == 1 )){
				throw new EngineException(202, "TransferMode must be either tmBinary or tmASCII."); 
			}
			this.transferMode = mode;
		}

		public int GetHostKeyAlgorithms()
		{
			return this.transferMode;
		}

		public void SetResumeAllowed(bool value)
		{
			overwrite = value;
		}

		public bool GetCertificate()
		{
			return overwrite;
		}

		public void SetLocalFileName(string value)
		{
			localFile = value;
		}

		public string GetLocalVersion()
		{
			return localFile;
		}

		/// <summary>
		/// Clears the cached attributes so they are not reused for a different file.
		/// </summary>
		public void SetRemoteFileName(string value)
		{
			remoteFile = value;
			fileAttributes = null;
		}

		public string GetChannels()
		{
			return remoteFile;
		}

		public long GetMaxPacketSize()
		{
			return startByte;
		}

		public void SetStartOffset(long value)
		{
			startByte = value;
		}

		/// <summary>
		/// Holds SyncRoot for the whole directory change; Monitor locks are re-entrant, so
		/// PerformAction can take it again.
		/// </summary>
		public void ChangeDirectory(string path)
		{
			object lockObject;
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			this.SetBanner(path);
			this.PerformAction( 11 );
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }
		}

		public string GetMaxWindowSize()
		{
			object lockObject;
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			return remotePath;
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }
		}

		public void SetResolvePaths(bool value)
		{
			resolvePaths = value;
		}

		public bool WaitForPacket()
		{
			return resolvePaths;
		}

		/// <summary>
		/// Action 5 is the resumed upload: OpenRemoteFile starts at the size of the existing remote
		/// file.
		/// </summary>
		public void ExchangeVersions()
		{
			this.PerformAction( 5 );
		}

		public void DeleteFile(string path)
		{
			this.SetBanner(path);
			this.PerformAction( 6 );
		}

		public void SendAlgorithmList()
		{
			this.PerformAction( 3 );
		}

		/// <summary>
		/// Action 0 skips the busy check in PerformAction and goes straight to Jk.
		/// </summary>
		public override void Cancel()
		{
			this.PerformAction( 0 );
		}

		public void GetClientExchangeValue()
		{
			this.PerformAction( 8 );
		}

		/// <summary>
		/// Action 1 opens the sftp session and runs version negotiation.
		/// </summary>
		protected internal override void ResetSession()
		{
			this.PerformAction( 1 );
		}

		public void SetLocalVersion2(string path)
		{
			this.SetBanner(path);
			this.PerformAction( 9 );
		}

		public void CloseChannel(string path)
		{
			this.SetBanner(path);
			this.PerformAction( 10 );
		}

		/// <summary>
		/// Renames the current remote file, taken from RemoteFile, to newName.
		/// </summary>
		public void RenameFile(string newName)
		{
			this.SetBanner(newName);
			this.PerformAction( 7 );
		}

		public void SetUploadSource(ByteSink stream)
		{
			downloadStream = stream;
		}

		public void GetServerExchangeValue()
		{
			this.PerformAction( 4 );
		}

		public void SetDownloadTarget(ByteSink stream)
		{
			uploadStream = stream;
		}

		/// <summary>
		/// Action 12 writes fileAttributes to the remote file.
		/// </summary>
		public void GetSharedSecretHex()
		{
			this.BeginAction( 12 );
		}

		/// <summary>
		/// Stores the remote path before the local one because QueueTransfers reads the pair in
		/// that order.
		/// </summary>
		public void EnqueueTransfer(string localPath, string remotePathName)
		{
			object lockObject;
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			transferQueue.Add(remotePathName);
			transferQueue.Add(localPath);
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }
		}

		public void GenerateExchangeValue()
		{
			object lockObject;
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			transferQueue.Clear();
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }
		}

		/// <summary>
		/// A get-or-set dispatcher: an option with no value returns the current setting as text,
		/// one with a value changes the setting and returns an empty string, and unknown names go
		/// to the base class.
		/// </summary>
		protected internal override string ApplyConfig(ChannelOptions option)
		{ 
			if (option.NameEquals("FileTimeFormat")) {
				if (!option.HasValue())
					{ return fileTimeFormat; }
				fileTimeFormat = option.GetValue();
			}
			else
			if (option.NameEquals("TransferMode")) {
				if (!option.HasValue()) {
					return "" + this.GetHostKeyAlgorithms();
				}
				this.SetTransferMode( option.GetIntValue() );
			}
			else
			if (option.NameEquals("DisableRealPath")) {
				if (!option.HasValue()) {
					// Reported and stored inverted: DisableRealPath true means resolvePaths false.
					return CodecBase.EmptyString + !this.WaitForPacket();
				}
				this.SetResolvePaths( !option.GetBoolValue() );
			}
			else
			if (option.NameEquals("MaxFileData")) {
				if (!option.HasValue()) {
					return CodecBase.EmptyString + this.GetEncryptionAlgorithms();
				}
				this.SetChunkSize( option.GetIntValue() );
			}
			else
			if (option.NameEquals("ProtocolVersion")) {
				if (!option.HasValue()) {
					return CodecBase.EmptyString + this.requestedVersion;
				}
				// Takes effect at the next version negotiation in action 1.
				this.requestedVersion = option.GetIntValue();
			}
			else
			if (option.NameEquals("IgnoreFileMaskCasing")) {
				if (!option.HasValue()) {
					return CodecBase.EmptyString + this.GetCompressionAlgorithms();
				}
				this.SetIgnoreCase(option.GetBoolValue());
			}
			else
			if (option.NameEquals("StartByte")) {
				if (!option.HasValue()) {
					return CodecBase.EmptyString + this.GetMaxPacketSize();
				}
				this.SetStartOffset( option.GetLongValue() );
			}
			else
			if (option.NameEquals("ResetRemotePath")) {
				if (!option.HasValue()) {
					return remotePath;
				}
				// Sets remotePath without asking the server to resolve it.
				this.SetRemotePath( option.GetValue() );
			}
			else
			if (option.NameEquals("LocalEOL")) {
				if (!option.HasValue()) {
					return CodecBase.EmptyString + this.GetLocalEol();
				}
				this.SetLocalEol(option.GetValue());
			}
			else
			if (option.NameEquals("ServerEOL")) {
				if (!option.HasValue()) {
					return CodecBase.EmptyString + this.GetServerEol();
				}
				this.SetServerEol(option.GetValue());
			}
			else
			if (option.NameEquals("RealTimeUpload")) {
				if (!option.HasValue()) {
					return CodecBase.EmptyString + realTimeUpload;
				}
				realTimeUpload = option.GetBoolValue();
			}
			else
			if (option.NameEquals("RealTimeUploadAgeLimit")) {
				if (!option.HasValue()) {
					return CodecBase.EmptyString + realTimeUploadAgeLimit;
				}
				realTimeUploadAgeLimit = option.GetIntValue();
			}
			else
			if (option.NameEquals("SimultaneousTransferLimit")) {
				if (!option.HasValue()) {
					return CodecBase.EmptyString + simultaneousTransferLimit;
				}
				simultaneousTransferLimit = option.GetIntValue();
			}
			else
				{ return base.ApplyConfig(option); }

			return CodecBase.EmptyString; 
		}

	/* private functions */
		private void SetRemotePath(string path)
		{
			remotePath = path;
		}

		// returns true while a transfer or listing is in progress
		private bool IsTransferring()
		{
			object lockObject;
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			// Counts only download (3), upload (4) and listing (8); Jk uses this to choose between
			// interrupting and closing.
			return this.currentAction == 3 || this.currentAction == 4 || this.currentAction == 8;
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }
		}

		/// <summary>
		/// Cancels work. During a download, upload or listing it only sets interrupted, so the
		/// running loop stops at its next CheckInterrupted with error 301. Otherwise it also calls
		/// base.Jk and I(false, false). A second call while interrupted is already set returns
		/// early.
		/// </summary>
		internal override void Jk()
		{
			if (!this.JM()) return;

			// Read before the lock is taken, because IsTransferring takes SyncRoot itself.
			bool closeConnection = !this.IsTransferring();
			object lockObject;
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			if (interrupted) return; else interrupted = true;
			// Wakes waiters so they look at the state again.
			ThreadWaiter.PulseAll(SyncRoot);
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }

			if (closeConnection) {
				base.Jk();
				this.I(false, false);
			}
		}

		/// <summary>
		/// Runs one action code to the end on the calling thread, reporting errors through SetError
		/// and ThrowPendingErrors. Callers throw error 143 while another action is running.
		/// </summary>
		private void PerformAction(int action)
		{
			int previousAction = this.currentAction;
			object lockObject;
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			if (action == 0) {
				this.Jk();
				return;
			}

			if (this.currentAction != 0) { throw new EngineException( 143 , "Busy performing current action.") ; }

			switch( action ){
			case 1:
			case 2:
			case 11:
				break;
			default:
				// Every action except 1, 2 and 11 connects first when JM() returns false. The
				// nested call sees currentAction still at its old value, so it passes the busy
				// check and restores that value when it ends.
				if (!this.JM()) {
					this.BeginAction(1);
				}
				break;
			}

			// Set before the lock is released, so a second caller gets the busy error instead of
			// starting a second action.
			this.currentAction = action;
			interrupted = false;
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }

			this.Jh();

			try {
			ByteBuffer request, response;
			string path;
			string message;
			switch ( action ) {
			case 1:
				{
				// reset session channel so we can request subsystem "sftp"
				base.ResetSession();
				this.Jh();

				// Create "session" channel.
				sessionChannel = this.OpenChannel("session");

				// Request "sftp" subsystem.
				try {
					// If the subsystem request is refused, a shell request on the same channel is
					// tried instead.
					this.StartSubsystemChannel(sessionChannel, "subsystem", "sftp");
				}
				catch (EngineException) {
					this.LogMessage("Request for sftp subsystem failed; attempting fallback.");
					this.StartSubsystemChannel(sessionChannel, "shell", null);
				}

				// init fxp
				request = this.CreateRequest((byte)1);
				request.WriteInt32(this.requestedVersion); // set version
				response = this.SendRequest(request, 2, 0, "FXP initialization");
				int serverVersion = response.ReadInt32(); // returned version

				// determine negotiated protocol version
				NegotiatedVersion = System.Math.Min(this.requestedVersion, serverVersion);
				// Extension name and value pairs follow the version only above 3; the scan stops
				// at the newline extension and takes its value as the server's line ending.
				if (NegotiatedVersion > 3) {
					while (response.GetPosition() < response.GetLength()) {
						string extensionName = response.ReadPrefixedString();
						string extensionValue = response.ReadPrefixedString();
						if ( extensionName.Equals(NewlineExtension) ) {
							serverEol = ByteSegments.GetBytes(extensionValue);
							break;
						}
					}
				}
				this.LogMessage( "Negotiated SFTP protocol draft version: " + NegotiatedVersion );

				// First tries the configured path, then ".", and leaves remotePath empty if both
				// fail; failures are reported through OnErrorOccurred and do not end the action.
				if ( resolvePaths ) {
					bool resolved = false;
					try {
						remotePath = this.ResolvePath(remotePath);
						resolved = true;
					}
					catch ( EngineException e ) {
						message = "Could not resolve initial remote path \"" + remotePath + "\": " + e.GetDescription();
						this.OnErrorOccurred(e.GetCode(), message);
					}
					if (!resolved) {
						try {
							// If the path that just failed was already ".", it is not tried a
							// second time.
							if (!remotePath.Equals(".")) {
								remotePath = this.ResolvePath(".");
								resolved = true;
							}
						}
						catch ( EngineException e ) {
							message = "Could not resolve initial remote path \".\": " + e.GetDescription();
							this.OnErrorOccurred(e.GetCode(), message);
						}
						if (!resolved) {
							remotePath = "";
						}
					}
				} // end of if
				}
				break;
			case 2:
				break;
			case 3:
				this.DownloadFiles();
				break;
			case 4:
			case 5:
				this.UploadFiles();
				break;
			case 6:
				// remove file
				path = "";
				// An argument starting with CodecBase.Backslash is sent unchanged; anything else
				// is combined with remotePath.
				if ( actionArgument.StartsWith( CodecBase.Backslash ) ) {
					path = actionArgument;
				}
				else {
					path = CombinePath( remotePath, actionArgument );
				}
				request = this.CreateRequest((byte)13);
				request.WriteEncodedString( path , ((CodecBase)this).GetEncoding() );
				this.SendRequest(request, 101, 0, "File delete");
				break;
			case 7:
				{
				// rename
				string newPath = actionArgument;
				if (!actionArgument.StartsWith(CodecBase.Backslash)) {
					newPath = CombinePath(remotePath, newPath);
				}

				// Version 1 cannot rename, so error 1104 is thrown before any request is sent.
				if (NegotiatedVersion == 1) {
					message = "Server does not support renaming (version " + NegotiatedVersion + ").";
					throw new EngineException( 1104 , message);
				}
				// The source is always RemoteFile under remotePath, and the argument gives only
				// the new name.
				path = CombinePath(remotePath, remoteFile);
				request = this.CreateRequest((byte)18);
				request.WriteEncodedString( path , ((CodecBase)this).GetEncoding() );
				request.WriteEncodedString( newPath , ((CodecBase)this).GetEncoding() );
				this.SendRequest(request, 101, 0, "File rename");
				}
				break;
			case 8:
				this.ListDirectory();
				break;
			case 9:

				{ // make dir
					path = null;
					// Walks the path one segment at a time and creates each missing directory.
					// With remotePath "/home/u/" and argument "a/b", it checks and creates
					// "/home/u/a" and then "/home/u/a/b".
					if (actionArgument.StartsWith(SshAlgorithms.PathSeparatorText)) {
						path = "/";
					}
					else {
						path = remotePath;
					}
					string[] parts = ByteSegments.Split(actionArgument, SshAlgorithms.PathSeparatorText);
					for (int index = 0; index < parts.Length; index++) {
						path = CombinePath(path, parts[index]) ;
						if (!this.RemoteExists(path)) {
							request = this.CreateRequest((byte)14);
							request.WriteEncodedString( path , ((CodecBase)this).GetEncoding() );
							request.WriteInt32(0); // attrib mask
							// From version 4 an extra byte follows the attribute mask.
							if ( NegotiatedVersion >= 4 ) {
								request.WriteByte(2);
							}
							this.SendRequest(request, 101, 0, "Make directory");
						}
					}
				}
				break;
			case 10:

				{ // remove dir
					path = "";
					if (actionArgument.StartsWith(SshAlgorithms.PathSeparatorText)) {
						path = actionArgument;
					}
					else {
						path = CombinePath(remotePath, actionArgument);
					}
					request = this.CreateRequest((byte)15);
					request.WriteEncodedString( path , ((CodecBase)this).GetEncoding() );
					this.SendRequest(request, 101, 0, "Remove directory");
				}
				break;
			case 11:

				// change dir
				path = actionArgument;
				// An empty argument means "." and re-resolves the current directory.
				if (path == null || path.Length == 0) {
					path = ".";
				}
				if (remotePath != null && remotePath.Length > 0) path = CombinePath(remotePath, path);
				// The path is resolved on the server only when JM() is true and resolvePaths is
				// on; otherwise the combined text is stored as it is.
				if (this.JM() && resolvePaths) {
					path = this.ResolvePath(path);
				}
				remotePath = path;
				// Entries from the earlier directory are cleared.
				directoryEntries.Clear();
				break;
			case 12:
				{
				// set properties
				if ( fileAttributes == null ) {
					message = "FileAttributes must be set to a valid value before attempting to update remote file properties.";
					throw new EngineException( 1100 , message );
				}

				FileTransfer transfer = null;
				try {
					// From version 4 the attributes are set through a handle from OpenRemoteFile;
					// earlier versions use a path-based request.
					if ( NegotiatedVersion >= 4 ) {
						transfer = this.OpenRemoteFile(remoteFile, startByte);
					}
					if (transfer != null) {
						request = this.CreateRequest((byte)10);
						request.WriteLengthPrefixed( transfer.Data() );
					} else {
						path = CombinePath(remotePath, remoteFile);
						request = this.CreateRequest((byte)9);
						request.WriteEncodedString( path , ((CodecBase)this).GetEncoding() );
					}
					fileAttributes.WriteTo( request , this.NegotiatedVersion );
					this.SendRequest(request, 101, 0, "Set file properties");
				}
				finally {
					// The handle is closed even when the set request fails, but only if one was
					// opened and JM() is still true.
					if ( this.NegotiatedVersion >= 4 && this.JM() && transfer != null) {
						this.ReleaseHandle( transfer.Data() );
					}
				}

				// Attributes are read again so the cache shows what the server actually stored.
				fileAttributes = this.GetRemoteAttributes(remoteFile); // update fileattributes
				}
				break;
			case 13:
				// get properties
				fileAttributes = this.GetRemoteAttributes(remoteFile);
				break;
			} // end of switch
			} // end of try
			catch (EngineException e) {
				// Errors are passed to SetError; ThrowPendingErrors in the finally block runs
				// after the state is restored.
				this.SetError(e);
			}
			finally {
				this.JA();

				System.Threading.Monitor.Enter(lockObject = SyncRoot);
				try {
				// Clearing the argument and restoring the earlier action happen on every path, so
				// a failed action does not leave the object busy.
				actionArgument = "";
				this.currentAction = previousAction;
				((CodecBase)this).ThrowPendingErrors();
				} // end of lock
				finally { System.Threading.Monitor.Exit(lockObject); }
			}

		}

		/// <summary>
		/// Runs a file-properties request for the path, combining relative names with remotePath,
		/// and parses the reply using the negotiated version. Any status other than 0 throws.
		/// </summary>
		private SftpAttributes GetRemoteAttributes(string path)
		{ 
			if (!path.StartsWith(CodecBase.Backslash)) {
				path = CombinePath(remotePath, path);
			}

			ByteBuffer request = this.CreateRequest((byte)17);
			request.WriteEncodedString( path , ((CodecBase)this).GetEncoding() );
			if ( NegotiatedVersion >= 4 ) {
				// From version 4 a mask with the low 16 bits set goes after the path.
				request.WriteInt32( 65535 ); // attrib mask
			}

			ByteBuffer response = this.SendRequest(request, 105, 0, "Get file properties");
			return new SftpAttributes( response , this.NegotiatedVersion );
		}


		/// <summary>
		/// Layout: a 4-byte length placeholder at offset 0, the type byte at 4, and except for type
		/// 1 a 4-byte request id placeholder at 5. WritePacket writes into those same offsets.
		/// </summary>
		private ByteBuffer CreateRequest(byte type)
		{
			ByteBuffer request = new ByteBuffer();
			request.WriteInt32(0); // include length for later
			request.AppendByte(type); // type
			if (type != 1) {
				request.WriteInt32(0); // request ID later
			}
			return request;
		}

		/// <summary>
		/// Writes the request and waits for the reply. requestId is read after WritePacket has
		/// incremented it, so the expected id is the one just sent.
		/// </summary>
		private ByteBuffer SendRequest(ByteBuffer request, byte expectedType, int allowedStatus, string operation)
		{
			object lockObject;
			try {
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			waitingForResponse = true;
			// Reset so a status check after this call sees this reply's code, not an older one.
			statusCode = 0;
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }
			this.WritePacket(request);
			return this.ReceiveResponse(expectedType, allowedStatus, requestId, operation);
			}
			finally {
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			// Cleared and pulsed in finally so waiters are released even when the exchange throws.
			waitingForResponse = false;
			ThreadWaiter.PulseAll(SyncRoot);
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }
			}
		}

		private void WritePacket(ByteBuffer packet)
		{
			object lockObject;
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			// Waits until no other packet is being written and KexState is 4.
			while ( sending ) {
				((TimedCodec)this).WaitRemaining();
			}
			while ( KexState != 4 ) {
				((TimedCodec)this).WaitRemaining();
			}
			sending = true;
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }

			try {
			// The length does not count its own 4 bytes: a request with only the header and id, 9
			// bytes in all, gets length 5.
			packet.PutInt32At(0, packet.GetLength() - 4); // length, not counting the length field itself
			if (packet.ByteAt(4) != 1) {
				// Pre-increment, so the first numbered request carries id 1.
				packet.PutInt32At( 5 , requestId = requestId + 1 ); // request ID
			}
			sessionChannel.SendData(packet.GetBuffer(), 0, packet.GetLength());
			} // end of try
			finally {
				System.Threading.Monitor.Enter(lockObject = SyncRoot);
				try {
				sending = false;
				ThreadWaiter.PulseAll(SyncRoot);
				} // end of lock
				finally { System.Threading.Monitor.Exit(lockObject); }
			}
		}

		/// <summary>
		/// Waits until a packet has been queued and throws 1001 if JM() becomes false meanwhile. It
		/// takes the oldest packet, checks its id against expectedId (except for the version reply,
		/// type 2), then its type. A status reply with code 0 or allowedStatus is returned so the
		/// caller can check statusCode; any other status throws 1103.
		/// </summary>
		protected internal ByteBuffer ReceiveResponse(int expectedType, int allowedStatus, int expectedId, string operation)
		{
			string message;
			ByteBuffer packet;
			int type;
			string statusText;
			object lockObject;
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			waitingForResponse = true;
			try {
			while (receivedPackets.GetCount() == 0) {
				((TimedCodec)this).WaitRemaining();
				if ( ! this.JM() ) {
					message = "Encountered error while waiting for packet: server disconnected.";
					throw new EngineException(1001, message);
				}
			}
			}
			finally {
				waitingForResponse = false;
				ThreadWaiter.PulseAll(SyncRoot);
			}
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }

			packet = (ByteBuffer)receivedPackets.GetItem(0);
			receivedPackets.RemoveItem(0);

			type = SshSessionBase.GetPacketType( packet );

			if (type != 2) {
				responseId = packet.ReadInt32();
				if ( responseId != expectedId ) {
					message = operation + " failed: received invalid response from server (expected response id " + expectedId + "; received " + responseId + ").";
					throw new EngineException( 1105 , message);
				}
			}

			if ( type == 101 ){
				statusCode = packet.ReadInt32();
				if (0 != statusCode && allowedStatus != statusCode) {
					statusText = null;
					if (NegotiatedVersion > 2) {
						statusText = packet.ReadEncodedString( ((CodecBase)this).GetEncoding() );
					} else {
						// With version 2 or lower and status 3, the message reads "File delete
						// failed [3]: permission denied." with the final period added below.
						statusText = StatusMessages[ statusCode ];
					}
					message = operation + " failed [" + statusCode + "]";
					if (statusText != null && statusText.Length > 0) {
						message += ": " + statusText;
					}
					if (!message.EndsWith(".")) {
						message += ".";
					}
					throw new EngineException( 1103 , message);
				}

			}
			else {
				// A reply that is not a status reply must have exactly the expected type, or error
				// 1105 is thrown.
				if (type != expectedType) {
					message = operation + " failed: received invalid response from server (expected response type " + expectedType + "; received " + type + ").";
					throw new EngineException( 1105 , message);
				}
			}

			// Returns only after the channel's remote window is above zero.
			while (sessionChannel.GetRemoteWindow() <= 0L) {
				((TimedCodec)this).WaitRemaining();
			}
			return packet;
		}

		/// <summary>
		/// Does nothing if JM() returns false or the handle is empty, so calling it for a handle
		/// that is already cleared does no harm.
		/// </summary>
		private void CloseHandle(byte[] handle)
		{
			ByteBuffer request;
			if (!this.JM()) return;

			if (!ByteBuilder.ArrayEquals(handle, CodecBase.EmptyBytes)) {
				request = this.CreateRequest((byte)4);
				request.WriteLengthPrefixed(handle);
				this.SendRequest(request, 101, 0, "Close file handle");
			}
		}


		private void OpenDirectory(string path)
		{
			ByteBuffer request = this.CreateRequest((byte)11);
			request.WriteEncodedString( path , ((CodecBase)this).GetEncoding() );
			ByteBuffer response = this.SendRequest(request, 102, 0, "Open remote directory");
			// Stores the handle from the reply; CloseDirectory must run to release it.
			directoryHandle = response.ReadPrefixedBytes();
		}

		private void CloseDirectory()
		{
			this.CloseHandle(directoryHandle);
			// Cleared after closing so a second CloseDirectory sends nothing.
			directoryHandle = CodecBase.EmptyBytes;
		}

		/// <summary>
		/// Lists remotePath. An empty RemotePath throws 1106. Read requests repeat until a status
		/// reply of 0 or 1 arrives, with 1 allowed through as the end of the listing. Each reply
		/// can hold several entries. The directory handle is closed in finally even when the
		/// listing is cancelled or fails.
		/// </summary>
		private void ListDirectory()
		{
			directoryEntries.Clear();

			string message;
			if ( remotePath == null || remotePath.Length == 0) {
				message = "You must set RemotePath before attempting to list the directory.";
				throw new EngineException( 1106 , message );
			}

			this.OpenDirectory( remotePath );
			bool done = false;
			try {
				this.ReportOperation( 1, CodecBase.EmptyString, remotePath );
				do {
					// Checked once per read request, so Cancel stops a long listing between
					// replies.
					this.CheckInterrupted(); // check for interruption

					ByteBuffer request = this.CreateRequest((byte)12);
					request.WriteLengthPrefixed( directoryHandle );
					ByteBuffer response = this.SendRequest(request, 104, 1, "Read remote directory");
					if (SshSessionBase.GetPacketType(response) == 104) {
						int count = response.ReadInt32(); // number of directory entries returned
						for (int index = 0 ; index < count ; index++) {
							string fileName = response.ReadEncodedString( ((CodecBase)this).GetEncoding() );
							string longName = fileName;
							// Up to version 3 each entry carries a long-name string after the file
							// name; later versions reuse the file name.
							if ( NegotiatedVersion <= 3 ) {
								longName = response.ReadEncodedString( ((CodecBase)this).GetEncoding() );
							}
							SftpAttributes attributes = new SftpAttributes( response , this.NegotiatedVersion );
							ConnectionSettings entry = new ConnectionSettings( longName , fileName , attributes.isDirectory , attributes.size , this.FormatFileTime(attributes.changeTime, "MM/dd/yyyy HH:mm:ss"));
							// An empty RemoteFile keeps every entry; otherwise it is used as a
							// wildcard mask, with case ignored when ignoreMaskCase is set.
							if ( remoteFile == null || remoteFile.Length == 0 || WildcardMatcher.IsWildcardMatch( fileName , remoteFile , ignoreMaskCase ) ) {
								this.AddDirectoryEntry( entry ) ;
							}
						}
					}
					else {
						if (SshSessionBase.GetPacketType(response) == 101) {
							done = ( statusCode == 1 || statusCode == 0 );
						}
					}
				} while (!done ) ;
			}
			finally {
				this.CloseDirectory();
			}
			this.ReportPathStatus( 1 , CodecBase.EmptyString , remotePath );
		}

		/// <summary>
		/// Opens name, combined with remotePath when relative, for the running action. Error 1107
		/// is thrown for an empty name. The open flags depend on currentAction and the version, and
		/// from version 5 an extra access word comes before them. Text mode adds one more flag from
		/// version 4. The transfer's start offset and size come from the existing remote file where
		/// one is read.
		/// </summary>
		private FileTransfer OpenRemoteFile(string name, long offset)
		{
			string message, path;
			if ( name.Length == 0 ) {
				message = "You must set RemoteFile before attempting a download or upload.";
				throw new EngineException( 1107 , message );
			}

			// absolutise path if needed
			path = name;
			if (!path.StartsWith(CodecBase.Backslash)) {
				path = CombinePath(remotePath, name);
			}

			SftpAttributes existing = null;
			// Attributes are read for every download, and for a resumed upload only when the
			// remote file exists.
			if (this.currentAction == 3 || ( this.currentAction == 5 && this.RemoteExists(path)) ) {
				existing = this.GetRemoteAttributes( path );
			}

			ByteBuffer request = this.CreateRequest((byte)3);
			request.WriteEncodedString( path, ((CodecBase)this).GetEncoding() );
			int flags = 0;
			switch (this.currentAction) {
			case 3: // download
				if (this.NegotiatedVersion >= 5) {
					request.WriteInt32(129);
				}
				if (this.NegotiatedVersion <= 4) {
					flags = 1;
				} else {
					flags = 2;
				}
				break;
			case 12: // set properties
				if (this.NegotiatedVersion >= 5) {
					request.WriteInt32(258);
				}
				if (this.NegotiatedVersion <= 4) {
					flags = 1;
				} else {
					flags = 2;
				}
				break;
			case 4: // upload
				if (this.NegotiatedVersion >= 5) {
					int access = 258;
					if (offset > 0L) {
						access |= 4;
					}
					request.WriteInt32(access);
				}
				if (this.NegotiatedVersion <= 4) {
					flags = 2;
					// At versions up to 4, an upload from offset 0 adds creation flags that differ
					// by whether overwrite is set.
					if (offset == 0L) {
						flags |= 8;
						if ( overwrite ) {
							flags |= 16;
						} else {
							flags |= 32;
						}
					}
				} else {
					if (this.overwrite) {
						flags = 1;
					} else {
						flags = 0;
					}
				}
				break;
			case 5: // resume upload
				if (this.NegotiatedVersion >= 5) {
					request.WriteInt32(262);
				}
				if (this.NegotiatedVersion <= 4) {
					flags = 14;
				} else {
					flags = 11;
				}
				break;
			}
			if ( this.transferMode == 1 && this.NegotiatedVersion >= 4 ) {
				// text mode
				if (this.NegotiatedVersion == 4) {
					flags |= 64;
				} else {
					flags |= 32;
				}
			}
			request.WriteInt32(flags); // flags

			SftpAttributes attributes = new SftpAttributes();
			attributes.SetVersion(1);
			attributes.SetFlags(0);
			attributes.WriteTo(request, NegotiatedVersion);

			ByteBuffer response = this.SendRequest(request, 102, 0,"Open remote file");

			FileTransfer transfer = new FileTransfer( name , response.ReadPrefixedBytes() );
			if (this.currentAction == 5 && existing != null) {
				// A resumed upload over an existing 1000-byte remote file starts writing at 1000;
				// in all other cases the given offset is used.
				transfer.SetStartByte(existing.size);
			} else {
				transfer.SetStartByte(offset);
			}
			if (existing != null) {
				// For downloads this remote size is the denominator of the progress percentage.
				transfer.SetBytesTransferred(existing.size);
			}

			return transfer;
		}

		private void ReleaseHandle(byte[] handle)
		{
			this.CloseHandle(handle);
		}

		/// <summary>
		/// Opens transfers from the queue until fewer than two items remain or the number open
		/// reaches simultaneousTransferLimit. With a limit of 5, 3 open and 3 queued pairs, it
		/// opens 2 and leaves 1. A failing pair is reported through ReportDetailedStatus and
		/// skipped, but a lost connection throws 32000.
		/// </summary>
		private void QueueTransfers(NativeObjectList transfers)
		{
			string message, remoteName, localName;
			object lockObject;
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			while (transferQueue.GetCount() >= 2 && transfers.GetCount() < simultaneousTransferLimit) {
				if (!this.JM()) {
					message = "Connection closed unexpectedly.";
					throw new EngineException(32000, message);
				}

				remoteName = (string)transferQueue.GetItem(0);
				localName = (string)transferQueue.GetItem(1);
				transferQueue.RemoveItem(0);
				transferQueue.RemoveItem(0);

				try {
				FileTransfer transfer = null;
				// currentAction 3 means download; any other action is treated as an upload from
				// offset 0.
				if (this.currentAction == 3) { // download
					transfer = this.OpenRemoteFile(remoteName, 0L);
					try {
						transfer.Download(localName, overwrite);
					}
					catch (EngineException e) {
						// A failed download is closed and its handle released before the error is
						// passed on to the per-pair handler.
						try {
							transfer.Close();
							this.ReleaseHandle( transfer.Data() );
						}
						catch (EngineException) {}
						throw e;
					}
					this.ReportOperation(1, transfer.LocalFile(), transfer.RemoteName());
				}
				else {
					long[] localSize = new long[1];
					ByteSink source = null;
					try {
						source = FileTransfer.Upload(localName, localSize, 0L);
						transfer = this.OpenRemoteFile(remoteName, 0L);
						transfer.SetUploadStream(localName, source , true);
						transfer.SetBytesTransferred(localSize[0]);
						this.ReportOperation(0, transfer.LocalFile(), transfer.RemoteName());
					}
					catch ( EngineException e ) {
						// The opened source has kQ called on it before the error is passed on, and
						// IOException is ignored.
						if (source != null) {
							try {
								source.kQ();
							}
							catch (IOException) {}
						}
						throw e;
					}
				}
				if (transfer != null) {
					transfers.Add(transfer);
				}
				} // end of try
				catch (EngineException e) {
					this.ReportDetailedStatus(e.GetCode(), e.GetDescription(), localName, remoteName);
				}
			}
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }
		}

		/// <summary>
		/// Downloads either the queued pairs or, with an empty queue, RemoteFile from startByte
		/// into downloadStream or LocalFile. It then loops, sending one read request per active
		/// transfer each pass and dropping finished ones. After each pass it takes more from the
		/// queue, and it stops when no transfers are left. Any transfer still open when the loop
		/// exits is closed in finally.
		/// </summary>
		private void DownloadFiles()
		{
			NativeObjectList transfers = new NativeObjectList();
			bool mainTransfer = false;
			string message;
			FileTransfer transfer;
			object lockObject = SyncRoot;

			System.Threading.Monitor.Enter(lockObject);
			try {
			if (transferQueue.GetCount() > 0) {
				this.QueueTransfers(transfers);
			}
			else {
				mainTransfer = true;

				transfer = this.OpenRemoteFile(remoteFile, startByte);
				try {
					if (this.downloadStream != null) {
						transfer.SetDownloadStream( this.downloadStream, this.pi);
					}
					else {
						transfer.Download( this.localFile , this.overwrite );
					}
				}
				catch (EngineException e) {
					try {
						transfer.Close();
						this.ReleaseHandle( transfer.Data() );
					}
					catch (EngineException) {}
					throw e;
				}

				transfers.Add(transfer);
				this.ReportOperation(1, transfer.LocalFile(), transfer.RemoteName());
				// The offset applies to one download only.
				this.startByte = 0L; // reset
			}
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }

			if (!this.JM()) {
				message = "Connection closed unexpectedly.";
				throw new EngineException(32000, message);
			}

			lockObject = SyncRoot;
			System.Threading.Monitor.Enter(lockObject);
			try {
			try {
			while (true) {
				bool finished = false;
				for (int index = 0; index < transfers.GetCount(); index++) {
					if (!this.JM()) {
						message = "Connection closed unexpectedly.";
						throw new EngineException(32000, message);
					}
					this.CheckInterrupted(); // check for cancel
					((CodecBase)this).ThrowPendingErrors();
					transfer = (FileTransfer)transfers.GetItem(index);
					if (transfer.IsIdle()) {
						finished = true;
						continue;
					}

					EngineException error = null;
					bool done = false;
					try {
						ByteBuffer request = this.CreateRequest((byte)5);
						request.WriteLengthPrefixed( transfer.Data() );
						request.WriteInt64( transfer.StartByte() );
						request.WriteInt32( this.maxFileData );
						// Reads up to maxFileData bytes at the transfer's offset; status 1 is
						// allowed through and marks end of file.
						ByteBuffer response = this.SendRequest(request, 103, 1, "Remote remote file");
						if ( SshSessionBase.GetPacketType( response ) == 103 ) {
							byte[] data = response.ReadPrefixedBytes();
							transfer.SetStartByte( transfer.StartByte() + data.Length );

							// In text mode with differing line endings, server terminators are
							// rewritten to local ones as the chunk is written.
							if ( this.transferMode == 1 && this.NeedsEolConversion() ) {
								WriteConvertedLineEndings(transfer.LocalWriter(), data, this.serverEol, this.localEol);
							}
							else {
								transfer.LocalWriter().kR( data );
							}
							int percent = 0;
							if (transfer.BytesTransferred() == 0L) {
								percent = -1;
							} else {
								// With a remote size of 200000, after 65536 bytes the percentage
								// is 32; an unknown size of 0 reports -1.
								percent = (int)((double)transfer.StartByte() / (double)transfer.BytesTransferred() * 100d);
							}
							bool[] stop = new bool[1];
							this.ReportTransferProgress(1, transfer.LocalFile(), transfer.RemoteName(), transfer.StartByte(), percent, data, stop);
							// The handler can set stop[0] to end this transfer after the current
							// chunk.
							done = stop[0];
						}
						else if ( SshSessionBase.GetPacketType( response ) == 101 ) {
							done = this.statusCode == 1; // end of file
						}
					}
					catch (EngineException e) {
						error = e;
					} catch (IOException e) {
						message = "Cannot write LocalFile: " + EngineException.FormatMessage( e );
						error = new EngineException( 304 , message );
					}
					if (done || error != null) {
						finished = true;
						transfer.Close();

						// After error 201 the handle is not released; every other ending releases
						// it.
						if ( !(error != null && error.GetCode() == 201) ) // 201 is cancel
						{
							try {
								this.ReleaseHandle(transfer.Data());
							}
							catch (EngineException e) {
								error = e;
							}
						}
					}
					if (error != null) {
						// An error on the main transfer ends the action; errors on queued
						// transfers are reported and the loop goes on.
						if (mainTransfer) {
							throw error;
						}
						this.ReportDetailedStatus( error.GetCode() , error.GetDescription() , transfer.LocalFile() , transfer.RemoteName() );
					}
					else if (done) {
						this.ReportPathStatus( 1 , transfer.LocalFile() , transfer.RemoteName() );
					}
				} // end of for

				if (finished) {
					int position = 0;
					while (position < transfers.GetCount()) {
						transfer = (FileTransfer)transfers.GetItem(position);
						if (transfer.IsIdle()) {
							transfers.RemoveItem(position);
						} else {
							position++;
						}
					}
				}

				// tick-over to next queue
				((TimedCodec)this).WaitRemaining();
				this.QueueTransfers( transfers );
				if (transfers.GetCount() <= 0) break;
				// After the first pass, errors on every transfer are reported through events
				// instead of thrown.
				mainTransfer = false;
			}
			} // end of try
			finally {
				for (int index = 0; index < transfers.GetCount(); index++) {
					transfer = (FileTransfer)transfers.GetItem(index);
					if (!transfer.IsIdle()) {
						transfer.Close();
					}
				}
			}
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }
		}

		/// <summary>
		/// Mirrors DownloadFiles for writes. The source is uploadStream or LocalFile opened at
		/// startByte, with its size stored as BytesTransferred. Each pass sends one write request
		/// of up to maxFileData bytes per active transfer. A read count of 0 or less ends a
		/// transfer unless real-time upload is still waiting for more data.
		/// </summary>
		private void UploadFiles()
		{
			NativeObjectList transfers = new NativeObjectList();
			bool mainTransfer = false;
			string message;
			FileTransfer transfer;
			object lockObject = SyncRoot;

			System.Threading.Monitor.Enter(lockObject);
			try {
			this.Jh();
			if (transferQueue.GetCount() > 0) {
				this.QueueTransfers(transfers);
			} else {
				mainTransfer = true;

				long[] localSize = new long[1];
				ByteSink source = null;
				try {
					if ( uploadStream == null ) {
						source = FileTransfer.Upload(localFile, localSize, startByte);
					}
					transfer = this.OpenRemoteFile(remoteFile, startByte);
				}
				catch (EngineException e) {
					try {
						if (source != null) {
							source.kQ();
						}
					}
					catch (IOException) {}
					throw e;
				}
				try {
					if (this.uploadStream != null) {
						transfer.SetUploadStream( CodecBase.EmptyString , this.uploadStream, this.pi);
					}
					else {
						transfer.SetUploadStream( localFile , source , true );
						transfer.SetBytesTransferred(localSize[0]);
					}
				}
				catch (EngineException e) {
					try {
						transfer.Close();
						this.ReleaseHandle( transfer.Data() );
					}
					catch (EngineException) {}
					throw e;
				}

				transfers.Add(transfer);
				this.ReportOperation(0, transfer.LocalFile(), transfer.RemoteName());
				this.startByte = 0L; // reset
			}
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }

			if (!this.JM()) {
				message = "Connection closed unexpectedly.";
				throw new EngineException(32000, message);
			}

			lockObject = SyncRoot;
			System.Threading.Monitor.Enter(lockObject);
			try {
			try {
			byte[] buffer = new byte[this.maxFileData];
			while (true) {
				bool finished = false;
				for (int index = 0; index < transfers.GetCount(); index++) {
					if (!this.JM()) {
						message = "Connection closed unexpectedly.";
						throw new EngineException(32000, message);
					}
					this.CheckInterrupted(); // check for cancel
					((CodecBase)this).ThrowPendingErrors();
					transfer = (FileTransfer)transfers.GetItem(index);
					if (transfer.IsIdle()) {
						finished = true;
						continue;
					}
					if ( this.realTimeUpload && transfer.Options() == null ) {
						// The real-time deadline is set when the transfer is first seen and moved
						// forward after every write; with a limit of 1, an empty source is polled
						// until 1 second after the last write.
						transfer.SetOptions(new DateTimeValue().AddSeconds(realTimeUploadAgeLimit));
					}

					EngineException error = null;
					bool stop = false;
					byte[] chunk = null;
					try {
						int count = transfer.UploadReader().u(buffer, 0, buffer.Length);
						if (count <= 0) {
							if (this.realTimeUpload && transfer.Options().CompareWith(DateTimeValue.CreateNow()) > 0) {
								// Skips this transfer for the current pass only, leaving it open.
								continue; // wait for more data from the source
							}
							stop = true;
						}
						if ( ! stop ) {
							ByteBuffer request = this.CreateRequest((byte)6);
							request.WriteLengthPrefixed( transfer.Data() );	// file handle
							request.WriteInt64( transfer.StartByte() ); // offset
							if (this.transferMode == 1 && this.NeedsEolConversion()) {
								int readCount = count;
								// Local terminators are rewritten to server ones. If each 1-byte
								// terminator becomes 2 bytes, a 10-byte read with two terminators
								// sends 12 bytes, and the expected total grows by 2 so the
								// percentage still ends at 100.
								chunk = ConvertLineEndings(buffer, this.localEol, this.serverEol, count);
								count = chunk.Length;
								request.WriteLengthPrefixedRange(chunk, 0, count);
								if (!realTimeUpload) {
									transfer.SetBytesTransferred(transfer.BytesTransferred() + (count - readCount) );
								}
							} else {
								request.WriteLengthPrefixedRange(buffer, 0, count);
								chunk = new byte[count];
								ArrayHelper.Copy(buffer, 0, chunk, 0, count);
							}
							this.statusCode = 0;
							this.SendRequest(request, 101, 0, "Write remote file");
							// The offset moves by the bytes actually sent, which after conversion
							// can differ from the bytes read.
							transfer.SetStartByte(transfer.StartByte() + count);
							transfer.SetTotalSize( transfer.TotalSize() + count );

							int percent = 0;
							// Real-time uploads have no known final size, so -1 is reported.
							if (transfer.BytesTransferred() == 0L || this.realTimeUpload) {
								percent = -1;
							} else {
								percent = (int)((double)transfer.TotalSize() / (double)transfer.BytesTransferred() * 100d);
							}
							bool[] cancel = new bool[1];
							this.ReportTransferProgress( 0 , transfer.LocalFile() , transfer.RemoteName() , transfer.TotalSize() , percent , chunk , cancel );
							stop = cancel[0];
							if (this.realTimeUpload ) {
								// refresh the age limit
								transfer.SetOptions(new DateTimeValue().AddSeconds(realTimeUploadAgeLimit));
							}
						} // end of if
					}
					catch (EngineException e) {
						error = e;
					} catch (IOException e) {
						message = "Cannot read LocalFile: " + EngineException.FormatMessage(e);
						error = new EngineException(305, message);
					}
					// Unlike downloads, every ending here, including cancel, closes and releases
					// the handle.
					if (stop || error != null) {
						finished = true;
						transfer.Close();
						try {
							this.ReleaseHandle(transfer.Data());
						}
						catch (EngineException e) {
							error = e;
						}
					}
					if (error != null) {
						if (mainTransfer) {
							throw error;
						}
						this.ReportDetailedStatus( error.GetCode() , error.GetDescription() , transfer.LocalFile() , transfer.RemoteName() );
					}
					else if (stop) {
						this.ReportPathStatus( 0 , transfer.LocalFile() , transfer.RemoteName() );
					}
				} // end of for

				if (finished) {
					int position = 0;
					while (position < transfers.GetCount()) {
						transfer = (FileTransfer)transfers.GetItem(position);
						if (transfer.IsIdle()) {
							transfers.RemoveItem(position);
						} else {
							position++;
						}
					}
				}

				// tick-over to next queue
				((TimedCodec)this).WaitRemaining();
				this.QueueTransfers(transfers);
				if (transfers.GetCount() <= 0) break;
				mainTransfer = false;
			}
			} // end of try
			finally {
				for (int index = 0; index < transfers.GetCount(); index++) {
					transfer = (FileTransfer)transfers.GetItem(index);
					if (!transfer.IsIdle()) {
						transfer.Close();
					}
				}
			}
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }
		}

		/// <summary>
		/// Throws 301 once Jk has set the interrupted flag; the transfer and listing loops call it
		/// once per pass.
		/// </summary>
		private void CheckInterrupted()
		{
			object lockObject;
			System.Threading.Monitor.Enter(lockObject = SyncRoot);
			try {
			ThreadWaiter.Wait( SyncRoot , 0 );
			if ( this.interrupted ) { throw new EngineException( 301 , "Interrupted."); }
			} // end of lock
			finally { System.Threading.Monitor.Exit(lockObject); }
		}


		// FXP functions
		private string ResolvePath(string path)
		{
			ByteBuffer request = this.CreateRequest((byte)16);
			request.WriteEncodedString( path , ((CodecBase)this).GetEncoding() );
			ByteBuffer response = this.SendRequest(request, 104, 2, "Canonicalize path");
			string message;
			if (statusCode == 2) {
				message = "Cannot resolve path \"" + path + "\": path does not exist.";
				throw new EngineException( 1106 , message);
			}

			response.ReadInt32();
			path = response.ReadEncodedString( ((CodecBase)this).GetEncoding() );

			if (!path.EndsWith(SshAlgorithms.PathSeparatorText)) {
				path += SshAlgorithms.PathSeparatorText;
			}

			return path;
		}

		/// <summary>
		/// Checks whether RemoteFile exists, relative to remotePath.
		/// </summary>
		public  bool DeriveKeys()
		{
			return this.RemoteExists( remoteFile );
		}

		/// <summary>
		/// Returns false without sending anything when JM() returns false. It sends a
		/// file-properties request with an empty mask from version 4, and status 2 is allowed
		/// through so a missing file gives false instead of an error.
		/// </summary>
		public  bool RemoteExists(string path) // fileExists
		{
			if (!this.JM()) { return false; }

			// absolutise path if needed
			if (!path.StartsWith(CodecBase.Backslash)) {
				path = CombinePath(remotePath, path);
			}

			ByteBuffer request = this.CreateRequest((byte)17);
			request.WriteEncodedString( path , ((CodecBase)this).GetEncoding() );
			if (NegotiatedVersion >= 4) {
				request.WriteInt32(0); // attrib mask
			}
			ByteBuffer response = this.SendRequest(request, 105, 2, "Get file properties");
			if (SshSessionBase.GetPacketType(response) == 101) {
				// A status reply of 0 also counts as existing; only status 2 gives false here.
				return statusCode != 2;
			}
			if (SshSessionBase.GetPacketType(response) != 105) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads attributes through action 13 only when nothing is cached; SetRemoteFileName or
		/// SetFileAttributes replaces the cache.
		/// </summary>
		public SftpAttributes GetCertificateKeySize()
		{
			if ( fileAttributes == null) {
				this.BeginAction( 13 );
			}
			return fileAttributes;
		}

		public void SetFileAttributes(SftpAttributes attributes)
		{
			fileAttributes = attributes;
		}

	// private functions
		private string FormatFileTime(long time, string defaultFormat)
		{
			DateTimeValue now = new DateTimeValue();
			DateTimeValue fileTime = new DateTimeValue("19700101000000+00:00").AddMilliseconds(time);

			// use user format
			if (fileTimeFormat.Length > 0) {
				return fileTime.FormatAs(fileTimeFormat);
			}

			if ( defaultFormat != null && defaultFormat.Length > 0) {
				return fileTime.FormatAs(defaultFormat);
			}

			// use unix-utility default time format
			if (fileTime.GetYear() < now.GetYear()) {
				return fileTime.FormatAs("MMM dd  yyyy");
			} else {
				return fileTime.FormatAs("MMM dd HH:mm");
			}
		}

		/// <summary>
		/// Writes data to target with every occurrence of from replaced by to. With from {13,10}
		/// and to {10}, the bytes 61 13 10 62 become 61 10 62. A terminator split across two chunks
		/// is not matched. from must be non-empty, which NeedsEolConversion ensures before either
		/// caller gets here.
		/// </summary>
		private static void WriteConvertedLineEndings(ByteSink target, byte[] data, byte[] from, byte[] to)
		{
			int position = 0;
			while (position < data.Length) {
				bool matches = true;
				int index = 0;
				while (matches && index < from.Length) {
					matches = position + index < data.Length && data[position + index] == from[index];
					index++;
				}
				if (matches) {
					target.kR(to);
					position += from.Length;
				}
				else {
					target.R(data, position, 1);
					position += 1;
				}
			}
		}

		/// <summary>
		/// Converts only the first count bytes of data; the rest of the buffer is ignored. growth
		/// tracks the change in length, so the result is exactly count plus growth bytes: 10 bytes
		/// with two 1-byte terminators turned into 2-byte ones give 12 bytes.
		/// </summary>
		private static byte[] ConvertLineEndings(byte[] data, byte[] from, byte[] to, int count)
		{
			ByteBuilder builder = new ByteBuilder();
			int position = 0;
			int growth = 0;
			while (position < count) {
				bool matches = true;
				int index = 0;
				while (matches && index < from.Length) {
					matches = position + index < count && data[position + index] == from[index];
					index++;
				}
				if (matches) {
					for (index = 0; index < to.Length; index++) {
						builder.AppendByte(to[index]);
					}
					growth += to.Length - from.Length;
					position += from.Length;
				} else {
					builder.AppendByte(data[position]);
					position++;
				}
			}

			byte[] result = new byte[count + growth];
			ArrayHelper.Copy(builder.ToArray(), 0, result, 0, result.Length);
			return result;
		}

		// decide if we need to convert line terminators or not
		private bool NeedsEolConversion()
		{
			string localText = this.GetLocalEol();
			string serverText = this.GetServerEol();
			return localText != null && localText.Length > 0
			&& serverText != null && serverText.Length > 0
			&& !localText.Equals(serverText);
		}

	// handlers

		public override void OnStatusMessage(int code, string text)
		{
			if (events != null) { events.OnConnected(code, text); }
		}
		/// <summary>
		/// The first integer of data is the number of bytes that follow. Those bytes can hold part
		/// of a packet or several packets, so length bytes and body bytes are collected across
		/// calls. Each complete packet is queued with its type byte already read, and waiting
		/// readers are pulsed.
		/// </summary>
		protected internal override void OnChannelData(SshChannel channel, ByteBuffer data)
		{
			int remaining = data.ReadInt32();
			int count = 0;
			while (remaining > 0) {
				if (this.receiveState == 0) {
					count = System.Math.Min( remaining , 4 - lengthHeaderCount );
					// get length header
					data.ReadInto( this.lengthHeader , lengthHeaderCount , count);
					lengthHeaderCount += count;
					remaining -= count;
					if (lengthHeaderCount < 4) {
						continue;
					}
					this.packetLength = ByteSegments.ReadInt32( this.lengthHeader , 0 );
					// A length below 1 cannot hold a type byte and throws 1105.
					if (this.packetLength < 1) {
						throw new EngineException( 1105 , "Received invalid packet length from server (" + this.packetLength + ")." );
					}
					this.packetReceived = 0;
					this.receiveState = 1;
				}
				else {
					count = System.Math.Min( remaining , this.packetLength - this.packetReceived);
					// grow the packet buffer only as far as the data actually received
					int needed = this.packetReceived + count;
					if (needed > packetBuffer.Length) {
						// Grows toward the packet length only as data arrives: with a 32768-byte
						// buffer and a 100000-byte packet, receiving 30000 and then 10000 bytes
						// needs 40000, so the buffer grows to 65536.
						int grownSize = System.Math.Min( this.packetLength , System.Math.Max( needed , packetBuffer.Length * 2 ) );
						byte[] grown = new byte[grownSize];
						System.Array.Copy( packetBuffer , 0 , grown , 0 , this.packetReceived );
						packetBuffer = grown;
					}
					// get packet
					data.ReadInto( packetBuffer , this.packetReceived , count);
					this.packetReceived += count;
					remaining -= count;
					if (this.packetReceived == this.packetLength) {
						ByteBuffer packet = new ByteBuffer( this.packetBuffer , 0 , this.packetLength);
						packet.ReadByte();
						this.receivedPackets.Add(packet);
						// Resetting the header count and state lets the bytes that follow in the
						// same chunk start the next packet.
						lengthHeaderCount = 0;
						this.receiveState = 0;
						ThreadWaiter.PulseAll( SyncRoot );
					}
				}
			}
		}

		public override void OnServiceEvent(string name, int code, string text, string detail)
		{
			if (events != null) {	events.OnConnectionStatus( name , code , text ); }
		}

	// Fires once for each entry found in a directory listing
		public void AddDirectoryEntry(ConnectionSettings entry)
		{
			directoryEntries.Add(entry);
			if (events != null) {	events.OnDirList( entry.Host , entry.Domain , entry.Secure , entry.Timeout , entry.Label ); }
		}
		public override void OnDisconnect(int code, string text)
		{
			if (events != null) {	events.OnDisconnected( code , text ); }
		}
		public void ReportPathStatus(int code, string localName, string remoteName)
		{
			if (events != null) {	events.OnEndTransfer( code , localName , remoteName ); }
		}
		/// <summary>
		/// Errors without a transfer attached are reported with empty local and remote names.
		/// </summary>
		public override void OnErrorOccurred(int code, string text)
		{
			this.ReportDetailedStatus( code, text, CodecBase.EmptyString, CodecBase.EmptyString);
		}
		public void ReportDetailedStatus(int code, string text, string localName, string remoteName)
		{
			if (events != null) {	events.OnError( code , text , localName , remoteName ); }
		}
		/// <summary>
		/// Callers pass 0 for uploads and 1 for downloads and listings.
		/// </summary>
		public void ReportOperation(int direction, string localName, string remoteName)
		{
			if (events != null) {	events.OnStartTransfer( direction , localName , remoteName ); }
		}
		/// <summary>
		/// The handler can set cancel[0] to true to stop this transfer once the current chunk is
		/// done.
		/// </summary>
		public void ReportTransferProgress(int direction, string localName, string remoteName, long bytesTransferred, int percentDone, byte[] data, bool[] cancel)
		{
			if (events != null) {	events.OnTransfer( direction , localName , remoteName , bytesTransferred , percentDone , data , cancel ); }
		}
    }
}
