/*
 * Interactive shell engine. Connecting opens a "session" channel with a pseudo-terminal and the
 * "shell" request on it; commands and input are then written to that channel, and everything the
 * shell prints comes back through the ISessionEvents sink of the core object.
 */
using System;

namespace App.Certificates {
    /// <summary>
    /// Keeps one shell channel open per connection, in ICommandSettings.Channel. The channel is
    /// opened as part of the connect (ResetSession), and opened again by the next command if the
    /// shell has exited in the meantime.
    /// </summary>
    internal sealed class SshellEngine : ICommandSettings
    {
        /// <summary>
        /// Terminal type and size sent in the pty-req request.
        /// </summary>
        private const string TerminalType = "vt100";
        private const int TerminalWidth = 80;
        private const int TerminalHeight = 24;
        private ISessionEvents events = null;
        public SshellEngine(object sshCore, object parentControl) : base(sshCore, parentControl)
        {
            if(sshCore is ISessionEvents) {
                events = (ISessionEvents)sshCore;
            }
        }
        public override void AttachListeners(object core)
        {
            if(core is ISessionEvents) {
                events = (ISessionEvents)core;
            }
            base.AttachListeners(core);
        }
        /// <summary>
        /// The connect sequence of SshClient (key exchange and authentication), followed by the
        /// shell. A failure here makes ToggleConnection tear the connection down again.
        /// </summary>
        protected internal override void ResetSession()
        {
            base.ResetSession();
            OpenShell();
        }
        /// <summary>
        /// Opens the session channel, asks for the terminal with the configured TerminalModes and
        /// starts the shell. Input that SendStdIn buffered while no channel was open goes out
        /// right after.
        /// </summary>
        private void OpenShell()
        {
            SshChannel channel = OpenChannel("session");
            RequestPseudoTerminal(channel, TerminalType, TerminalWidth, TerminalHeight, false, TerminalModes);
            StartSubsystemChannel(channel, "shell", "");
            Channel = channel;
            GetMacAlgorithms();
            StdInStream = null;
        }
        /// <summary>
        /// Writes the command, with CommandEol appended when it does not already end with it, to
        /// the shell. Connects first when there is no connection. A null or empty command does
        /// nothing. The output arrives later through the Stdout and Stderr events.
        /// </summary>
        public override void ExecuteCommand(string command)
        {
            lock(SyncRoot) {
                if(command == null || command.Length == 0) {
                    return;
                }
                try {
                    try {
                        GetHostKeyAlgorithms();
                        if(!command.EndsWith(CommandEol)) {
                            command += CommandEol;
                        }
                        this.CommandText = command;
                        if(!JM()) {
                            this.ToggleConnection(true);
                        }
                        else if(Channel == null) {
                            OpenShell();
                        }
                        Channel.Send(CertificateEncoder.ToBytes(command, GetEncoding()));
                    }
                    catch(System.Exception e) {
                        string ex = "Error executing command: " + EngineException.FormatMessage(e);
                        if(e is EngineException && ((EngineException)e).GetCode() == 301) {
                            ex = EngineException.FormatMessage(e);
                        }
                        this.SetError(new EngineException(e, 1033, ex));
                    }
                }
                finally {
                    this.ThrowPendingErrors();
                }
            }
        }
        /// <summary>
        /// With a shell open, interrupting sends Ctrl+C to it; without one it interrupts the
        /// current wait like any other engine.
        /// </summary>
        public override void SendInterrupt()
        {
            if(Channel != null) {
                Channel.Send(new byte[] { 3 });
            }
            else {
                base.SendInterrupt();
            }
        }
        /// <summary>
        /// Once the shell has exited, the next command opens a new one.
        /// </summary>
        protected internal override void OnChannelClosed(SshChannel channel)
        {
            base.OnChannelClosed(channel);
            if(channel == Channel) {
                Channel = null;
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
            Channel = null;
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
        /// <summary>
        /// ICommandSettings hands channel data (the shell's standard output) to OnStdErrBytes and
        /// extended data (its standard error) to OnStdOutBytes, the same way SshEngine2 relays
        /// them, so each is raised here as the event it really is.
        /// </summary>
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
