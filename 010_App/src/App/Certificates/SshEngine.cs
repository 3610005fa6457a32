/*
 * Runs commands through an interactive shell channel and turns the text that comes back into a
 * list of output items. RunCommand connects if no session is open, which opens a "session" channel
 * with an 80x24 terminal and the "shell" subsystem, then sends the command with a NUL at the end.
 * OnChannelData decodes each reply with the configured encoding and feeds it to an XML parser. The
 * parser calls OnStartElement and OnEndElement, which build OutputItem objects and raise an
 * event for each finished one. The shared exited flag ends the wait loop, and errors met in
 * callbacks are kept in PendingException and thrown after cleanup.
 */
using System;
using System.IO;
using System.Collections;
using System.Windows.Forms;

namespace App.Certificates {
    internal sealed class SshEngine : SshClient, IParserHandler
    {
        /// <summary>
        /// Values held in _Mode. OnChannelData parses replies as XML only outside MODE_SEND and
        /// MODE_RECEIVE.
        /// </summary>
        private const int MODE_IDLE = 1;
        private const int MODE_SEND = 2;
        private const int MODE_RECEIVE = 3;
        /// <summary>
        /// Values of base.GetKeyExchangeAlgorithms() that ConnectWithCredentials rejects with error
        /// 702.
        /// </summary>
        private const int AUTH_MULTIFACTOR = 1;
        private const int AUTH_KEYBOARD_INTERACTIVE = 4;
        /// <summary>
        /// Element names the parser callbacks react to; the callbacks pass over any other element.
        /// </summary>
        private static string PSOBJECT_LIST_NODE = "psobjlist";
        private static string PROPERTY_NODE = "prop";
        private static string PSOBJECT_NODE = "psobj";
        private static string NETOBJECT_NODE = "netobj";
        private static string EXCEPTION_NODE = "exception";
        /// <summary>
        /// The sink is null unless the core object implements IClientEventSink, and every
        /// notification is skipped while it is null.
        /// </summary>
        private IClientEventSink events;
        /// <summary>
        /// Name of the open shell channel; null or empty means no shell is open, which
        /// SendInterrupt tests.
        /// </summary>
        private string chan;
        private string previousChan;
        /// <summary>
        /// Set when the reply is complete, the channel closes, an interrupt is sent or a transfer
        /// fails. NormalExecute waits until it is true, and OnChannelData drops data once it is
        /// set.
        /// </summary>
        private bool exited;
        /// <summary>
        /// Created in NormalExecute and set back to null when InternalExecute ends, so data
        /// arriving between commands is not parsed.
        /// </summary>
        private XmlTextParser ps;
        /// <summary>
        /// Object started by the latest psobj or netobj tag; prop elements add to it, and its end
        /// tag publishes it.
        /// </summary>
        private OutputItem item;
        private ByteSink fileWriter;
        private bool statusPending;
        /// <summary>
        /// Cleared at the start of each command and, in streaming mode, before each new item.
        /// </summary>
        private readonly NativeObjectList _outputItems = new NativeObjectList();
        /// <summary>
        /// Cursor read by every accessor that works on the current item.
        /// </summary>
        private int _autoPollOutputIndex = 0;
        private bool streamingMode = false;
        private string _OEMSerialNumber = "";
        /// <summary>
        /// Name of the encoding used both to encode outgoing commands and to decode replies.
        /// </summary>
        private string _Encoding = "ISO-8859-1";
        private int _Mode = MODE_IDLE;

        public SshEngine(object sshCore, object parentControl) : base(sshCore, parentControl)
        {
            // AttachListeners can replace the sink chosen here.
            if (sshCore is IClientEventSink) this.events = (IClientEventSink)sshCore;
        }

        public override void AttachListeners(object core)
        {
            if (core is IClientEventSink) this.events = (IClientEventSink)core;
            base.AttachListeners(core);
        }
        public string GetHostName()
        {
            return this._Encoding;
        }
        public void SetEncoding(string s)
        {
            this._Encoding = s;
        }
        public int GetReadTimeout()
        {
            // Returns _outputItems.GetCount(), the bound that GetOutputItem and SetOutputIndex test the
            // cursor against.
            return _outputItems.GetCount();
        }
        public OutputItem GetOutputItem()
        {
            // Returns null when the cursor is not below that bound, for example right after
            // GetLocalVersion empties the list and sets the cursor to 0.
            if(_autoPollOutputIndex < _outputItems.GetCount())
                return (OutputItem)_outputItems.GetItem(_autoPollOutputIndex);
            return null;
        }
        /// <summary>
        /// Returns the current item's own property table, not a copy, so a caller's changes show in
        /// the item; null when there is no current item.
        /// </summary>
        public System.Collections.Hashtable GetEncryptionAlgorithms()
        {
            OutputItem item = GetOutputItem();
            if(item == null) return null;
            return item.GetParameters();
        }
        /// <summary>
        /// Returns the current item's name, or an empty string when there is none.
        /// </summary>
        public string GetKeyExchangeAlgorithms()
        {
            OutputItem item = GetOutputItem();
            if(item == null) return "";
            return item.GetName();
        }
        /// <summary>
        /// Returns the current item's value, or an empty string when there is none.
        /// </summary>
        public string GetMacAlgorithms()
        {
            OutputItem item = GetOutputItem();
            if(item == null) return "";
            return item.GetValue();
        }
        /// <summary>
        /// Reports the cursor, not anything about the connection.
        /// </summary>
        public int GetHostKeyAlgorithms()
        {
            return _autoPollOutputIndex;
        }
        public void SetOutputIndex(int s)
        {
            // If GetReadTimeout() returns 3, indexes 0 to 2 are accepted, and 3 or -1 throw error
            // 1501.
            if(!(s >= 0 && s < GetReadTimeout())) {
                throw new EngineException(1501, "Invalid output item index");
            }
            _autoPollOutputIndex = s;
        }
        public void ConnectWithCredentials(string user, int count)
        {

            // A configured serial number is appended to the local version string; a null or empty
            // value leaves that string unchanged.
            if(!(this._OEMSerialNumber == null || this._OEMSerialNumber.Length <= 0)) {
                this.SetLocalVersion2("SSH-2.0-IPWorks! SSH sno=" + this._OEMSerialNumber);
            }
            // Rejected authentication choices throw before any connection attempt, so nothing
            // needs undoing.
            switch(base.GetKeyExchangeAlgorithms())
            {
            case AUTH_KEYBOARD_INTERACTIVE:
                throw new EngineException(702, "\'Keyboard-Interactive\' authentication not supported at this time.");
            case AUTH_MULTIFACTOR:
                throw new EngineException(702, "\'Multifactor\' authentication not supported at this time.");
            }

            // Once connected, a shell is started on a new session channel. An EngineException from
            // these steps first runs GetCertificate, which clears the channel names, and is then
            // rethrown.
            base.ConnectWithCredentials(user, count);
            try
            {
                this.previousChan = null;
                this.chan = SetHostKeyAlgorithms("session");
                OpenTerminal(this.chan, "psterm", 80, 24, false, "\0");
                StartSubsystem(this.chan, "shell", "");
            }
            catch (EngineException ex)
            {
                this.GetCertificate();
                throw ex;
            }
        }

        public override void SendInterrupt()
        {
            // With a shell open, sends the single Ctrl+C byte and marks the command finished even
            // if the send fails, so the wait in NormalExecute returns; without a shell it calls
            // base.Jk() instead.
            if(!(this.chan == null || this.chan.Length <= 0)) {
                byte[] ctrlC;
                byte[] localArray = new byte[1];
                localArray[0] = (byte)3;
                ctrlC = localArray;
                try {
                    SendDataToChannel(this.chan, ctrlC);
                }
                catch (System.Exception) {}
                exited = true;
            }
            else {
                base.Jk();
            }
        }

        /// <summary>
        /// Calls base.GetHostKeyAlgorithms() and forgets both channel names. It runs only where
        /// this engine made the connection: after a failed shell setup, or at the end of a command
        /// that connected first.
        /// </summary>
        public void GetCertificate()
        {
            base.GetHostKeyAlgorithms();
            this.previousChan = this.chan = null;
        }

        /// <summary>
        /// Empties the collected items and sets the cursor back to 0.
        /// </summary>
        public void GetLocalVersion()
        {
            _outputItems.Clear();
            _autoPollOutputIndex = 0;

        }
        /// <summary>
        /// Throws error 143 when _Mode is not MODE_IDLE.
        /// </summary>
        public void RunCommand(string user)
        {
            this.RequireIdle();
            this.InternalExecute(user);
        }

        private void InternalExecute(string command)
        {
            bool connected = false;
            // IsConnected() returning false counts as no connection, the same test
            // NormalExecute uses to detect a disconnect. A connection made here uses
            // the host and port SshSessionBase holds and is undone in the finally block.
            bool connect = !this.IsConnected();
            if (connect)
            {                
                this.ConnectWithCredentials(((SshSessionBase)this).GetHostName(), ((SshSessionBase)this).GetReadTimeout());
                connected = true;
            }
            try
            {
                PendingException = null;
                ChangeMode(MODE_IDLE);
                NormalExecute(command);
            }
            finally
            {
                // Runs whether the command finished or threw: dropping the parser makes late data
                // be ignored, and the mode returns to idle.
                ps = null;
                ChangeMode(MODE_IDLE);
                if (connected)
                {
                    this.GetCertificate();
                }
            }

            // Errors that callbacks recorded, such as an exception element, are thrown only here
            // after cleanup. An exception thrown by NormalExecute itself leaves before this check.
            if (PendingException != null)
            {
                throw PendingException;
            }
        }
        public string GetOutputParameterValue(string name)
        {
            OutputItem item = GetOutputItem();
            NativePSProperty prop;
            // Returns an empty string for no current item, an unknown name, or a property flagged
            // null, so callers cannot tell these cases from an empty value.
            if (item == null) return "";
            prop = item.GetParameter(name);
            if (prop == null || prop.GetIsNull()) return "";
            return prop.GetValue();
        }

        /// <summary>
        /// Handles three options. If e.IsQuery() is true it returns the current value; otherwise it
        /// stores the value taken from e and returns an empty string. Encoding goes through
        /// GetHostName and SetEncoding, and every other option is passed to base.ApplyConfig.
        /// </summary>
        protected internal override string ApplyConfig(ChannelOptions e)
        {
            if(e.NameEquals("StreamingMode")) {
                if(e.IsQuery()) return "" + this.streamingMode;
                this.streamingMode = e.GetBoolValue();
            }
            else if(e.NameEquals("Encoding")) {
                if(e.IsQuery()) return this.GetHostName();
                this.SetEncoding(e.GetValue());
            }
            else if(e.NameEquals("OEMSerialNumber")) {
                if(e.IsQuery()) return this._OEMSerialNumber;
                this._OEMSerialNumber = e.GetValue();
            }
            else {
                return base.ApplyConfig(e);
            }
            return "";
        }
        private void ChangeMode(int newMode)
        {
            _Mode = newMode;
            // Only a switch to a non-idle mode clears PendingException; returning to idle keeps
            // it.
            if(newMode != MODE_IDLE) PendingException = null;
        }
        private void RequireIdle()
        {
            if(_Mode != MODE_IDLE) {
                throw new EngineException(143, "Component is busy.");
            }
        }

        private void NormalExecute(string command)
        {
            // Each command starts with an empty item list, a cleared finished flag and a new
            // parser that reports to this engine. Tree building is off, so items are built only in
            // the callbacks.
            this.GetLocalVersion();
            exited = false;
            ps = new XmlTextParser(this, this);
            ps.SetBuildTree(false);
            // A null or empty command sends nothing and returns at once, with no items.
            if (command == null || command.Length == 0) return;
            // A NUL is added as the end marker, so "dir" is sent as "dir\0" in _Encoding.
            byte[] x = ByteSegments.GetBytes(command + "\0", _Encoding);
            SendDataToChannel(chan, x);
            // If the connection drops during the wait, error 1502 is thrown, and InternalExecute's
            // finally block still cleans up.
            while (!exited)
            {
                WaitRemaining();
                if (!this.IsConnected())
                {
                    throw new EngineException(1502, "Server disconnected while waiting for command to finish");
                }
            }
        }

        /// <summary>
        /// Starts a new item for a psobj element and names it from the first baseType attribute;
        /// later attributes are not read, and without one the name stays empty.
        /// </summary>
        private void ElementObject(NativeObjectList obEl)
        {
            item = new OutputItem();
            for (int i = 0; i < obEl.GetCount(); i++)
            {
                XmlDeclaration att = (XmlDeclaration)obEl.GetItem(i);
                if (att.pk().Equals("baseType"))
                {
                    item.SetName(att.pw());
                    return;
                }
            }
        }

        /// <summary>
        /// Starts a new item for a netobj element from its type and value attributes; if an
        /// attribute repeats, the last one wins.
        /// </summary>
        private void ElementNetObject(NativeObjectList obEl)
        {
            item = new OutputItem();
            for (int i = 0; i < obEl.GetCount(); i++)
            {
                XmlDeclaration att = (XmlDeclaration)obEl.GetItem(i);
                if (att.pk().Equals("type"))
                {
                    item.SetName(att.pw());
                }
                else if (att.pk().Equals("value"))
                {
                    item.SetValue(att.pw());
                }
            }
        }
        /// <summary>
        /// Builds a property from the element's name, type, isnull and value attributes. It adds
        /// the property to the item started by the latest psobj or netobj tag, so a prop must come
        /// after its object's start tag.
        /// </summary>
        private void ElementProperty(NativeObjectList obEl)
        {
            NativePSProperty prop = new NativePSProperty();
            for (int i = 0; i < obEl.GetCount(); i++)
            {
                XmlDeclaration att = (XmlDeclaration)obEl.GetItem(i);
                if (att.pk().Equals("name"))
                {
                    prop.SetName(att.pw());
                }
                else if (att.pk().Equals("type"))
                {
                    prop.SetParameterType(att.pw());
                }
                else if (att.pk().Equals("isnull"))
                {
                    bool bNull = ByteSegments.EqualsIgnoreCase("true", att.pw());
                    prop.SetIsNull(bNull);
                }
                else if (att.pk().Equals("value"))
                {
                    prop.SetValue(att.pw());
                }
            }
            item.AddParameter(prop);
        }
        /// <summary>
        /// Joins type and message as "type: message": type "Fault" with message "denied" gives
        /// "Fault: denied", and a missing type gives ": denied". The text is reported at once
        /// through OnErrorOccurred and also kept for InternalExecute to throw.
        /// </summary>
        private void ElementException(NativeObjectList el)
        {
            string sType = "";
            string sMessage = "";
            for (int i = 0; i < el.GetCount(); i++)
            {
                XmlDeclaration att = (XmlDeclaration)el.GetItem(i);
                if (att.pk().Equals("type"))
                {
                    sType = att.pw();
                }
                else if (att.pk().Equals("message"))
                {
                    sMessage = att.pw();
                }
            }
            string sError = sType + ": " + sMessage;
            this.OnErrorOccurred(1503, sError);
            PendingException = new EngineException(1503, sError);
        }
        /// <summary>
        /// In streaming mode the list is emptied first, so it holds only the newest item, at index
        /// 0. The item is then stored and announced with its name and value.
        /// </summary>
        private void IterateStream(OutputItem newItem)
        {
            if(streamingMode) {
                GetLocalVersion();
            }
            _outputItems.Add(newItem);
            FireOutputItem(newItem.GetName(), newItem.GetValue());
        }
        protected internal override void OnInteractivePrompt(string name, string instructions, string prompt, string[] response, bool echoResponse)
        {
            // Every interactive prompt gets an empty answer in the first slot only.
            response[0] = "";
        }
        /// <summary>
        /// These notification overrides only forward to the sink and do nothing without one;
        /// OnDisconnect also runs the base handler afterwards.
        /// </summary>
        protected internal override void LogMessage(string message)
        {
            if(events != null) {
                events.OnSshStatus(message);
            }
        }
        protected internal override void OnHostKeyPrompt(byte[] hostKey, string fingerprint, string algorithm, bool[] accept)
        {
            if(events != null) {
                events.OnServerAuthentication(hostKey, fingerprint, algorithm, accept);
            }
        }
        public override void OnStatusMessage(int statusCode, string description)
        {
            if(events != null) {
                events.OnConnected(statusCode, description);
            }
        }
        public override void OnServiceEvent(string description, int codeType, string data, string detailedData)
        {
            if(events != null) {
                events.OnConnectionStatus(description, codeType, data);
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

        protected internal override void OnChannelData(SshChannel channel, ByteBuffer packet)
        {
            try {
                int val;
                string status;
                byte [] incoming, outBytes;
                string request;
                // Once the command is finished, further packets are ignored.
                if(exited) return;
                if(_Mode == MODE_RECEIVE) {
                    // A pending status is read as an Int32 and then a status byte. A byte of 99
                    // reads a prefixed message, records error 1504 and ends the wait; in either
                    // case the status is consumed only once.
                    if(statusPending) {
                        packet.ReadInt32();
                        val = packet.ReadByte();
                        if(val == 99) {
                            status = "Could not download file: " + packet.ReadPrefixedString();
                            PendingException = new EngineException(1504, status);
                            exited = true;
                        }
                        statusPending = false;
                    }
                    else {
                        // Without a pending status, receive mode writes the packet's bytes to
                        // fileWriter.
                        incoming = packet.ReadPrefixedBytes();
                        fileWriter.R(incoming, 0, incoming.Length);
                    }
                }
                else if(_Mode == MODE_SEND) {
                    if(statusPending) {
                        packet.ReadInt32();
                        val = packet.ReadByte();
                        if(val == 99) {
                            status = "Could not upload file: " + packet.ReadPrefixedString();
                            PendingException = new EngineException(1504, status);
                            exited = true;
                        }
                        statusPending = false;
                    }
                }
                else {
                    // Outside transfer modes, bytes are decoded with _Encoding and appended to the
                    // parser. Empty packets and packets that arrive while no parser exists are
                    // dropped, and a chunk ending in NUL ends the wait.
                    outBytes = packet.ReadPrefixedBytes();
                    if(outBytes == null || outBytes.Length == 0) return;
                    request = ByteSegments.GetString(outBytes, _Encoding);
                    if(request == null || ps == null) return;
                    ps.AppendText(request);
                    if(request.EndsWith("\0")) {
                        exited = true;
                    }
                }
            } catch(System.IO.IOException e) {
                PendingException = new EngineException(e);
            }
        }

        protected internal override void OnChannelClosed(SshChannel channel)
        {
            // A closed channel ends the wait and clears any status still expected.
            statusPending = false;
            exited = true;
        }
        public void FireOutputItem(string propname, string propvalue)
        {
            if(events != null) {
                events.OnLog(propname, propvalue);
            }
        }
        /// <summary>
        /// Runs at each element start, takes the element's active declarations from the parser and
        /// dispatches on the local name.
        /// </summary>
        public void OnStartElement(string namespaceUri, string name, string qualifiedName, bool isEmpty)
        {
            NativeObjectList obe = ps.GetActiveDeclarations();

            if(name.Equals(PSOBJECT_NODE)) {
                ElementObject(obe);
            }
            else if(name.Equals(NETOBJECT_NODE)) {
                ElementNetObject(obe);
            }
            else if(name.Equals(PROPERTY_NODE)) {
                ElementProperty(obe);
            }
            else if(name.Equals(EXCEPTION_NODE)) {
                ElementException(obe);
            }
        }
        /// <summary>
        /// The end tag of psobj or netobj publishes the item, and the end of psobjlist ends the
        /// wait; an exception element has nothing to do here because ElementException already
        /// acted.
        /// </summary>
        public void OnEndElement(string namespaceUri, string name, string qualifiedName, bool isEmpty)
        {
            if(name.Equals(PSOBJECT_NODE) || name.Equals(NETOBJECT_NODE)) {
                IterateStream(item);
            }
            else if(name.Equals(PSOBJECT_LIST_NODE)) {
                exited = true;
            }
        }
        /// <summary>
        /// The remaining IParserHandler callbacks have empty bodies, so those parser events have no
        /// effect.
        /// </summary>
        public void OnCharacters(byte[] data)
        {
        }
        public void OnComment(string s)
        {
        }
        public void OnEndPrefixMapping(string s)
        {
        }
        public void OnEvalEntity(string name, string[] values)
        {
        }
        public void OnIgnorableWhitespace(string s)
        {
        }
        public void OnMeta(string s)
        {
        }
        public void OnProcessingInstruction(string s)
        {
        }
        public void OnSpecialSection(string s, string t)
        {
        }
        public void OnStartPrefixMapping(string s, string t)
        {
        }
    }
}
