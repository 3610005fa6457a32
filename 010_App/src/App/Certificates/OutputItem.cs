/*
 * Defines the item and property types that parsed shell output is stored in, and a second engine
 * that runs one remote command on an "exec" channel. OutputItem keeps a name, a value and a table
 * of NativePSProperty entries. ICommandSettings keeps the command text, its line ending, terminal
 * modes, exit information and optional streams. It sends data from the command channel to those
 * streams and to abstract byte callbacks, and records exit details from channel requests.
 * SshEngine2 connects when needed, opens the channel, sends buffered input and EOF, and when
 * Timeout is positive waits for the channel to close.
 */
using System;
using System.IO;
using System.Linq;

namespace App.Certificates {
    /// <summary>
    /// Name and value start as empty strings and keep them until the parser sets them.
    /// </summary>
    internal sealed class OutputItem {

        public string GetName()
        {
            return this.sType;
        }
        public void SetName(string s)
        {
            this.sType = s;
        }
        public string GetValue()
        {
            return this.sValue;
        }
        public void SetValue(string s)
        {
            this.sValue = s;
        }
        public void AddParameter(NativePSProperty pProperty)
        {
            // Passes the table, the property's own name and the property to ThreadWaiter.SetValue;
            // GetParameter passes the same table and a key to ThreadWaiter.GetValue.
            ThreadWaiter.SetValue(_pProp, pProperty.GetName(), pProperty);
        }
        public NativePSProperty GetParameter(string key)
        {
            
            return (NativePSProperty)ThreadWaiter.GetValue(_pProp, key);
        }
        public System.Collections.Hashtable GetParameters()
        {
            // Returns the internal table itself, so callers can see and change the item's
            // properties.
            return this._pProp;
        }
        private string sType = "";
        private string sValue = "";
        private readonly System.Collections.Hashtable _pProp = new System.Collections.Hashtable();

        public OutputItem()
        {
        }
    }

    /// <summary>
    /// One property of an output item. _IsNull records a null flag apart from _Value, so a value
    /// can be present while the property is flagged null.
    /// Not sealed: its public wrapper tests it for IDisposable and IDescriptiveProps.
    /// </summary>
    internal class NativePSProperty
    {
        private string _Name;
        private string _DataType;
        private string _Value;
        private bool _IsNull;

        public string GetName()
        {
            return this._Name;
        }
        public void SetName(string s)
        {
            this._Name = s;
        }
        public string GetParameterType()
        {
            return this._DataType;
        }
        public void SetParameterType(string s)
        {
            this._DataType = s;
        }
        public string GetValue()
        {
            return this._Value;
        }
        public void SetValue(string s)
        {
            this._Value = s;
        }
        public bool GetIsNull()
        {
            return _IsNull;
        }
        public void SetIsNull(bool s)
        {
            _IsNull = s;
        }
        /// <summary>
        /// Builds a new property with the same four fields; strings are immutable, so sharing them
        /// keeps the copy independent.
        /// </summary>
        public Object CloneParameter()
        {
            NativePSProperty ret = new NativePSProperty();
            ret.SetName(this.GetName());
            ret.SetParameterType(this.GetParameterType());
            ret.SetValue(this.GetValue());
            ret.SetIsNull(this.GetIsNull());
            return ret;
        }
        public NativePSProperty()
        {
        }
    }
    /// <summary>
    /// Base for engines that run one command on its own channel. Subclasses provide ExecuteCommand
    /// and the two byte callbacks, which OnChannelData and OnChannelExtendedData call with each chunk
    /// from that channel.
    /// </summary>
    internal abstract class ICommandSettings : SshClient
    {
        public abstract void ExecuteCommand(string value);
        public abstract void OnStdOutBytes(byte[] value);
        public abstract void OnStdErrBytes(byte[] value);
        /// <summary>
        /// Line ending that SshEngine2 appends to a command that does not already end with it.
        /// </summary>
        protected internal string CommandEol = CodecBase.LineFeed;
        protected internal string CommandText = CodecBase.EmptyString;
        protected internal SshChannel Channel = null;
        /// <summary>
        /// Encoded as entries of one opcode byte plus an Int32, ended by a zero byte; the initial
        /// single zero byte means no modes.
        /// </summary>
        protected internal byte [] TerminalModes = new byte[1]; 
        /// <summary>
        /// Exit details filled by OnChannelRequest; nothing shown resets them between commands, so
        /// a command that reports none leaves the earlier values.
        /// </summary>
        protected internal int ExitStatus = 0;
        protected internal string ExitSignal = CodecBase.EmptyString;
        /// <summary>
        /// Set when the command channel closes. CloseStdIn waits for it, and GetHostKeyAlgorithms
        /// clears it before each command.
        /// </summary>
        protected internal bool CommandFinished = false;
        /// <summary>
        /// StdInStream holds input buffered by SendStdIn before a channel exists. The two output
        /// streams are optional, and one whose write fails is dropped.
        /// </summary>
        protected internal ByteSink StdInStream = null;
        protected internal ByteSink StdOutStream = null;
        protected internal ByteSink StdErrStream = null;
        public ICommandSettings(object sshCore, object parentControl) : base(sshCore, parentControl)
        {
        }
        /// <summary>
        /// Returns the command text last prepared, including the appended line ending.
        /// </summary>
        public string GetHostName()
        {
            return this.CommandText;
        }
        public void RunCommand(string command)
        {
            this.ExecuteCommand(command);
        }
        public string GetReadTimeout()
        {
            return this.CommandEol;
        }
        public void SetCommandEol(string value)
        {
            // A null value is stored as CodecBase.EmptyString.
            this.CommandEol = (value != null ? value : CodecBase.EmptyString);
        }
        public string GetCompressionAlgorithms()
        {
            // Reads opcode bytes until a zero byte, and reads an Int32 after each one. Opcode 1
            // with 3 and opcode 2 with 28 give "1=3,2=28", and the initial single zero byte gives
            // an empty result.
            ByteBuffer db = new ByteBuffer(TerminalModes);
            byte b = 0;
            TextBuilder sbModes = new TextBuilder();
            while((b = db.ReadByte()) != 0) {
                if(sbModes.GetLength() > 0) {
                    sbModes.Append(",");
                }
                sbModes.Append(b + "=" + db.ReadInt32());
            }
            return sbModes.ToText();
        }
        public void SetUserName(string value)
        {
            // Each piece from ByteSegments.Split must give a byte opcode and an Int32 value, or Parse
            // throws; an opcode above 255 overflows. A zero opcode stops the loop and drops later
            // pieces, and the closing zero byte is always written.
            string [] mode = ByteSegments.Split(value, ",", true);
            ByteBuffer db = new ByteBuffer();
            byte op;
            for(int i = 0; i < mode.Length; i++) {
                string [] opcode = ByteSegments.Split(mode[i], "=", true);
                op = byte.Parse(opcode[0]);
                if(op == 0) {
                    break;
                }
                db.AppendByte(op);
                db.WriteInt32(int.Parse(opcode[1]));
            }
            db.WriteByte(0);
            TerminalModes = db.ToArray();
        }
        public int GetEncryptionAlgorithms()
        {
            return ExitStatus;
        }
        public string GetKeyExchangeAlgorithms()
        {
            return ExitSignal;
        }
        public void SendStdIn(byte[] buffer)
        {
            // Data goes straight to an open channel. Without one it replaces any earlier buffered
            // input, and GetMacAlgorithms sends it once the exec channel exists.
            if(Channel != null) {
                Channel.SendData(buffer, 0, buffer.Length);
            }
            else {
                StdInStream = new ByteStreamReader(buffer);
            }
        }
        protected internal void GetMacAlgorithms()
        {
            // Sends the buffered input in chunks of up to 16384 bytes for as long as StdInStream.u
            // returns a positive count. It needs Channel to be open, so ExecuteCommand calls it
            // after OpenChannel, and an IOException becomes error 305.
            if(StdInStream != null) {
                int cnt;
                byte[] buf;
                try {
                    cnt = 0;
                    buf = new byte[16384];
                    while((cnt = StdInStream.u(buf, 0, buf.Length)) > 0) {
                        Channel.SendData(buf, 0, cnt);
                    }
                }
                catch(System.IO.IOException e) {
                    string opt = "Could not send std in to executing command: " + EngineException.FormatMessage(e);
                    throw new EngineException(e, 305, opt);
                }
            }
        }
        public void WriteStdIn(byte[] buffer)
        {
            this.WriteRaw(buffer, 0, buffer.Length);
        }
        /// <summary>
        /// Unlike SendStdIn, data written while no channel is open is dropped instead of buffered.
        /// </summary>
        public virtual void WriteRaw(byte[] buffer, int offset, int count)
        {
            if(Channel != null) {
                Channel.SendData(buffer, offset, count);
            }
        }
        public override void SendInterrupt()
        {
            this.Jk();
        }
        /// <summary>
        /// CommandEOL reads or sets the line ending. TerminalModes uses the text form through
        /// GetCompressionAlgorithms and SetUserName, and EncodedTerminalModes passes the raw bytes
        /// through ByteSegments.GetString and ByteSegments.GetBytes. If e.IsQuery() is false the value is stored and
        /// an empty string is returned; other options go to base.ApplyConfig.
        /// </summary>
        protected internal override string ApplyConfig(ChannelOptions e)
        {
            if(e.NameEquals("CommandEOL")) {
                if(e.IsQuery()) {
                    return this.GetReadTimeout();
                }
                this.SetCommandEol(e.GetValue());
            }
            else if(e.NameEquals("TerminalModes")) {
                if(e.IsQuery()) {
                    return this.GetCompressionAlgorithms();
                }
                this.SetUserName(e.GetValue());
            }
            else if(e.NameEquals("EncodedTerminalModes")) {
                if(e.IsQuery()) {
                    return ByteSegments.GetString(TerminalModes);
                }
                TerminalModes = ByteSegments.GetBytes(e.GetValue());
            }
            else {
                return base.ApplyConfig(e);
            }
            return CodecBase.EmptyString;
        }
        public void GetHostKeyAlgorithms()
        {
            // Resets the per-command state before each run, then calls WaitBriefly.
            this.CommandText = CodecBase.EmptyString;
            CommandFinished = false;
            this.WaitBriefly();
        }
        protected internal override void OnChannelClosed(SshChannel channel)
        {
            // Only the command's own channel counts. Setting CommandFinished is what lets
            // CloseStdIn stop waiting, and ThreadWaiter.PulseAll is then called on SyncRoot.
            if(channel == Channel) {
                CommandFinished = true;
                ThreadWaiter.PulseAll(SyncRoot);
            }
        }
        protected internal override void OnChannelData(SshChannel channel, ByteBuffer args)
        {
            byte[] incoming;
            if(channel == Channel) {
                // Data from other channels is ignored. If writing to StdOutStream fails, error 304
                // is reported and the stream is dropped so later chunks skip it, but the chunk is
                // still handed to the byte callback.
                incoming = args.ReadPrefixedBytes();
                if(StdOutStream != null) {
                    try {
                        StdOutStream.R(incoming, 0, incoming.Length);
                    }
                    catch(System.IO.IOException e) {
                        this.OnErrorOccurred(304, "Could not write to StdOutStream: " + EngineException.FormatMessage(e));
                        StdOutStream = null;
                    }
                }
                this.OnStdErrBytes(incoming);
            }
        }
        protected internal override void OnChannelExtendedData(SshChannel channel, ByteBuffer args)
        {
            int extendedDataType;
            byte[] incoming;
            if(channel == Channel) {
                // Reads the Int32 data type first. Only type 1, which SSH uses for standard error,
                // is relayed; any other type reports error 304 and its bytes are not read.
                extendedDataType = args.ReadInt32();
                if(extendedDataType == 1) {
                    incoming = args.ReadPrefixedBytes();
                    if(StdErrStream != null) {
                        try {
                            StdErrStream.R(incoming, 0, incoming.Length);
                        }
                        catch(System.IO.IOException e) {
                            this.OnErrorOccurred(304, "Could not write to StdErrStream: " + EngineException.FormatMessage(e));
                            StdErrStream = null;
                        }
                    }
                    this.OnStdOutBytes(incoming);
                }
                else {
                    this.OnErrorOccurred(304, "Unexpected channel extended data type: " + extendedDataType + ".");
                }
            }
        }
        protected internal override void OnChannelRequest(SshChannel channel, string requestType, ByteBuffer args, bool[] wantreply)
        {
            // exit-status sets ExitStatus. exit-signal reads four fields in order and keeps only
            // the third in ExitSignal; the reads must stay in this order because each one moves
            // past its field in args. Every request on every channel gets wantreply[0] = true.
            if(channel == Channel) {
                if(requestType.Equals("exit-status")) {
                    ExitStatus = args.ReadInt32();
                }
                else if(requestType.Equals("exit-signal")) {
                    args.ReadPrefixedString();
                    args.ReadBool();
                    ExitSignal = args.ReadEncodedString(ByteSegments.Utf8Charset);
                    args.ReadPrefixedString();
                }
            }
            wantreply[0] = true;
        }
        protected internal static string NullChar = "\0";
        protected internal static byte[] NullCharBytes = ByteSegments.GetBytes(NullChar);
    }
    /// <summary>
    /// Runs one command per call and relays its output, errors and status to an ISexecEvents sink
    /// when the core object provides one.
    /// </summary>
    internal sealed class SshEngine2 : ICommandSettings
    {
        private ISexecEvents events = null;
        public SshEngine2(object sshCore, object parentControl) : base(sshCore, parentControl)
        {
            if(sshCore is ISexecEvents) {
                events = (ISexecEvents)sshCore;
            }
            SetSynchronizeEvents(true);
            SetUseMasterThread(true);
        }
        public override void AttachListeners(object core)
        {
            if(core is ISexecEvents) {
                events = (ISexecEvents)core;
            }
            base.AttachListeners(core);
        }
        protected internal override string ApplyConfig(ChannelOptions e)
        {
            // CommandHasExited returns CommandFinished as text. CloseStdIn waits for the command
            // and closes its channel, and GetAbsoluteTimeout runs even if that throws.
            if(e.NameEquals("CommandHasExited")) {
                return "" + this.CommandFinished;
            }
            else if(e.NameEquals("CloseStdIn")) {
                try {
                    this.CloseStdIn();
                }
                finally {
                    this.GetAbsoluteTimeout();
                }
            }
            else {
                return base.ApplyConfig(e);
            }
            return "";
        }
        
        public override void ExecuteCommand(string command)
        {
            bool callerManagedCtl;
            string ex;
            lock(SyncRoot) {
                // True only when there was no connection and Timeout is positive; the connection
                // opened for this call is then toggled off in finally. With Timeout 0 a connection
                // opened here stays up, because the command may still be running when this method
                // returns.
                callerManagedCtl = !this.IsConnected() && Timeout > 0;
                // A null or empty command does nothing, not even a reset.
                if(command != null && command.Length > 0) {
                    try {
                        try {
                            GetHostKeyAlgorithms();
                            // With CommandEol "\n", "ls" is sent as "ls\n", while "ls\n" stays as
                            // it is.
                            if(!command.EndsWith(GetReadTimeout())) {
                                command += GetReadTimeout();
                            }
                            this.CommandText = command;
                            // Connects if needed, then waits until IsConnected() reports the
                            // connection is ready.
                            if (!this.IsConnected()) {
                                this.ToggleConnection(true);
                            }
                            while(!this.IsConnected()) {
                                WaitRemaining();
                            }
                            if(Timeout == 0) {
                                this.GetAbsoluteTimeout();
                            }
                            // Opens the exec channel, sends buffered input, then EOF. With a
                            // positive Timeout the call blocks in CloseStdIn until the command's
                            // channel closes.
                            Channel = OpenChannel("session");
                            StartSubsystemChannel(Channel, "exec", this.CommandText);
                            GetMacAlgorithms();
                            Channel.SendEof();
                            if(Timeout > 0) {
                                CloseStdIn();
                            }
                        }
                        catch(System.Exception e) {
                            // Any failure becomes error 1033 with the prefix "Error executing
                            // command: ", except an EngineException whose GetCode() is 301, which keeps
                            // its own message. The result is passed to SetError, and
                            // ThrowPendingErrors runs last in finally.
                            ex = "Error executing command: " + EngineException.FormatMessage(e);
                            if(e is EngineException && ((EngineException)e).GetCode() == 301) {
                                ex = EngineException.FormatMessage(e);
                            }
                            this.SetError(new EngineException(e, 1033, ex));
                        }
                    }
                    finally {
                        if(callerManagedCtl) {
                            ToggleConnection(false);
                        }
                        if(Timeout > 0) {
                            GetAbsoluteTimeout();
                        }
                        this.ThrowPendingErrors();
                    }
                }
            }
        }
        private void CloseStdIn()
        {
            string description;
            lock(SyncRoot) {
                // Waits under SyncRoot until OnChannelClosed sets CommandFinished; if the
                // connection is lost first, Channel is cleared and error 1001 is thrown.
                while(!CommandFinished) {
                    WaitRemaining();
                    if(!this.IsConnected()) {
                        Channel = null;
                        description = "Command execution failed: server disconnected before the process exited.";
                        throw new EngineException(1001, description);
                    }
                }
                try {
                    // A failure to send the close is reported through OnErrorOccurred instead of
                    // thrown. Channel is always cleared, so later WriteRaw calls are dropped and
                    // SendStdIn buffers again.
                    if(Channel != null) {
                        Channel.SendClose();
                    }
                }
                catch(EngineException e) {
                    OnErrorOccurred(e.GetCode(), e.GetDescription());
                }
                finally {
                    Channel = null;
                }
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
        public override void OnDisconnect(int statusCode, string description)
        {
            if(events != null) {
                events.OnDisconnected(statusCode, description);
            }
        }
        public override void OnErrorOccurred(int errorCode, string description)
        {
            if(events != null) {
                events.OnError(errorCode, description);
            }
        }
        public override void OnStdOutBytes(byte[] data)
        {
            if(events != null) {
                events.OnStderr(data);
            }
        }
        public override void OnStdErrBytes(byte[] data)
        {
            if(events != null) {
                events.OnStdout(data);
            }
        }

    }
}
