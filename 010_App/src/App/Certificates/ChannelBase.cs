using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace App.Certificates {
  /// <summary>
  /// The socket component base of every client engine (SshSessionBase), every server engine
  /// (TcpServer) and every accepted connection (ClientConnection). It owns one ClientEventBridge,
  /// the TcpConnection that holds the socket, and turns that connection's callbacks into the
  /// virtual hooks its subclasses override. Several members carry two or three names, because the
  /// callers were renamed separately; each extra name forwards to the one that does the work.
  /// </summary>
  internal abstract class ChannelBase : TimedCodec {
    private ClientEventBridge connection = null;
    private DeferredNotice notice = null;
    protected internal object Owner = null;

    /// <summary>
    /// The local host configured on a server. TcpServer keeps it here instead of on the
    /// connection, because the listener binds its own socket.
    /// </summary>
    protected internal string og = CodecBase.EmptyString;

    /// <summary>
    /// Whether a stream handed to a transfer is closed with it.
    /// </summary>
    protected internal bool pi = false;

    private FirewallSettings firewall = new FirewallSettings();
    private string kerberosSpn = CodecBase.EmptyString;
    private bool noDelay = false;
    private Socket acceptedSocket = null;

    // While a connection runs through a firewall, the connection itself points at the firewall and
    // these hold the host and port the tunnel leads to.
    private string tunnelHost = null;
    private int tunnelPort = 0;

    // Connection state as this channel sees it: set when the connect completes, cleared when the
    // connection closes. closing is set only while a local close runs.
    private bool connected = false;
    private bool closing = false;

    // AutoReceive as the engine asked for it. ReadLine turns the connection's AutoReceive on only
    // for as long as it waits for a line.
    private bool receiveEnabled = true;
    private bool lineMode = false;
    private bool rawMode = false;
    private Queue lines = new Queue();
    private System.IO.MemoryStream partialLine = new System.IO.MemoryStream();

    internal ChannelBase(object owner, object syncRoot) : this(owner, null, syncRoot) {
    }

    /// <summary>
    /// A socket passed here is one a server accepted. Its peer address becomes the remote host, so
    /// that connecting on it (SetServerMode, or Disconnect(true, ...)) finds a valid address.
    /// </summary>
    internal ChannelBase(object owner, Socket socket, object syncRoot) : base(syncRoot) {
      Owner = owner;
      connection = new ClientEventBridge(this, socket, SyncRoot);
      notice = new DeferredNotice(this);
      acceptedSocket = socket;
      if (socket != null && socket.RemoteEndPoint != null) {
        IPEndPoint peer = (IPEndPoint)socket.RemoteEndPoint;
        connection.SetRemoteHost(peer.Address.ToString());
        connection.SetRemotePort(peer.Port);
      }
    }

    // OWNER AND CONFIGURATION

    public virtual void AttachListeners(object owner) {
      Owner = owner;
    }

    public virtual void B(object owner) {
      AttachListeners(owner);
    }

    protected internal override string ApplyConfig(ChannelOptions option) {
      if (option.NameEquals("KerberosSPN")) {
        if (option.IsQuery()) {
          return kerberosSpn;
        }
        kerberosSpn = option.GetValue();
      } else {
        return base.ApplyConfig(option);
      }
      return CodecBase.EmptyString;
    }

    /// <summary>
    /// The Kerberos service principal name (config KerberosSPN).
    /// </summary>
    public string Jy() {
      return kerberosSpn;
    }

    public virtual FirewallSettings Jf() {
      return firewall;
    }

    public virtual void c(FirewallSettings value) {
      firewall = value;
    }

    public FirewallSettings GetFirewall() {
      return Jf();
    }

    public void SetFirewall(FirewallSettings value) {
      c(value);
    }

    // ADDRESSES

    /// <summary>
    /// Sets the remote host. The SSH chain reaches it as SetBanner, so the name stays.
    /// </summary>
    public void SetBannerText(string host) {
      EndTunnel();
      connection.SetRemoteHost(host);
    }

    public string GetRemoteHost() {
      return (tunnelHost != null) ? tunnelHost : connection.GetRemoteHost();
    }

    /// <summary>
    /// Sets the remote port. The SSH chain reaches it as SetReadTimeout, so the name stays.
    /// </summary>
    public void SetSocketTimeout(int port) {
      EndTunnel();
      connection.SetRemotePort(port);
    }

    public int GetSocketTimeout() {
      return GetRemotePort();
    }

    public int GetRemotePort() {
      return (tunnelHost != null) ? tunnelPort : connection.GetRemotePort();
    }

    /// <summary>
    /// Sets the default remote port.
    /// </summary>
    public void JO(int port) {
      SetSocketTimeout(port);
    }

    /// <summary>
    /// Remote host of an accepted connection.
    /// </summary>
    public string Je() {
      return GetRemoteHost();
    }

    /// <summary>
    /// Remote port of an accepted connection.
    /// </summary>
    public int JQ() {
      return GetRemotePort();
    }

    public virtual string GetLocalHost() {
      return connection.GetLocalHost();
    }

    public virtual void SetLocalHost(string host) {
      connection.SetLocalHost(host);
    }

    public virtual int GetLocalPort() {
      return connection.GetLocalPort();
    }

    public virtual void SetLocalPort(int port) {
      connection.SetLocalPort(port);
    }

    public string Jg() {
      return GetLocalHost();
    }

    public void e(string host) {
      SetLocalHost(host);
    }

    public int Ju() {
      return GetLocalPort();
    }

    public void Q(int port) {
      SetLocalPort(port);
    }

    /// <summary>
    /// The IPv6 flag of the connection; TcpServer binds and resolves IPv6 addresses when it is set.
    /// </summary>
    protected internal bool GetIPv6() {
      return connection.GetIPv6();
    }

    // SOCKET OPTIONS

    public void SetKeepAlive(bool value) {
      connection.SetKeepAlive(value);
    }

    public bool GetKeepAlive() {
      return connection.GetKeepAlive();
    }

    public void SetKeepAliveTime(int value) {
      connection.SetKeepAliveTime(value);
    }

    public int GetKeepAliveTime() {
      return connection.GetKeepAliveTime();
    }

    public void SetKeepAliveInterval(int value) {
      connection.SetKeepAliveInterval(value);
    }

    public int GetKeepAliveInterval() {
      return connection.GetKeepAliveInterval();
    }

    public void SetLinger(bool value) {
      connection.SetLingerEnabled(value);
    }

    public bool GetLinger() {
      return connection.GetLingerEnabled();
    }

    public void SetLingerTime(int value) {
      connection.SetLingerTime(value);
    }

    public int GetLingerTime() {
      return connection.GetLingerTime();
    }

    /// <summary>
    /// The connection has no NoDelay option of its own, so the value is applied to the socket
    /// here, now if it is connected and again when a connect completes.
    /// </summary>
    public void SetNoDelay(bool value) {
      lock (SyncRoot) {
        noDelay = value;
        ApplyNoDelay();
      }
    }

    public bool GetNoDelay() {
      return noDelay;
    }

    public void SetReceiveBufferSize(int value) {
      connection.SetReceiveBufferSize(value);
    }

    public int GetReceiveBufferSize() {
      return connection.GetReceiveBufferSize();
    }

    public void SetSendBufferSize(int value) {
      connection.SetSendBufferSize(value);
    }

    public int GetSendBufferSize() {
      return connection.GetSendBufferSize();
    }

    public void JM(int size) {
      SetReceiveBufferSize(size);
    }

    public void Jz(int size) {
      SetSendBufferSize(size);
    }

    /// <summary>
    /// The largest block, or line, handed to the data-in callback at once.
    /// </summary>
    public void SetBufferSize(int size) {
      connection.SetMaxReadLength(size);
    }

    public void SetMaxLineLength(int length) {
      connection.SetMaxReadLength(length);
    }

    public int GetMaxLineLength() {
      return connection.GetMaxReadLength();
    }

    /// <summary>
    /// In single line mode the connection splits incoming data at CR or LF.
    /// </summary>
    public void SetSingleLineMode(bool value) {
      connection.SetSuspended(value);
    }

    public bool GetSingleLineMode() {
      return connection.GetSuspended();
    }

    public void SetSuspended(bool value) {
      SetSingleLineMode(value);
    }

    public bool GetUseAbsoluteTimeout() {
      return GetAbsoluteTimeout();
    }

    public virtual void SetReadTimeout2(int timeout) {
      SetTimeout(timeout);
    }

    /// <summary>
    /// SocketServer hands its default charset mode to each accepted connection here.
    /// </summary>
    public void SetDefaultCharsetMode(int mode) {
      SetCharsetMode(mode);
    }

    // END OF LINE

    /// <summary>
    /// The delimiter at which incoming data is split. An empty one hands data on as it arrives.
    /// All the names below set the same delimiter.
    /// </summary>
    public void SetLineTerminator(byte[] terminator) {
      connection.SetPendingBuffer(terminator != null ? terminator : CodecBase.EmptyBytes);
    }

    public void SetEOL(byte[] eol) {
      SetLineTerminator(eol);
    }

    public void SetEOLRange(byte[] eol, int offset, int length) {
      SetLineTerminator(ByteSegments.CopyRange(eol, offset, length));
    }

    public void JA(byte[] eol) {
      SetLineTerminator(eol);
    }

    public void SetBuffer(byte[] eol) {
      SetLineTerminator(eol);
    }

    public byte[] GetEOL() {
      return connection.GetPendingBuffer();
    }

    public byte[] ks() {
      return GetEOL();
    }

    // CONNECTION CONTROL

    /// <summary>
    /// Connects when connect is true, closes otherwise. With wait set, a connect blocks until the
    /// socket is connected or the connect fails, and throws that failure.
    /// </summary>
    public void I(bool connect, bool wait) {
      lock (SyncRoot) {
        if (connect) {
          EndTunnel();
          // A firewall is used only by a waiting connect, which can run the handshake.
          bool tunnel = wait && firewall != null && firewall.GetProxyType() != 0 && firewall.GetHost().Length > 0;
          if (tunnel) {
            string host = connection.GetRemoteHost();
            int port = connection.GetRemotePort();
            connection.SetRemoteHost(firewall.GetHost());
            connection.SetRemotePort(firewall.GetPort());
            tunnelHost = host;
            tunnelPort = port;
          }
          connection.SetAutoReceive(receiveEnabled);
          if (firewall != null) {
            firewall.SetConnected(true);
          }
          try {
            connection.Disconnect(true, wait);
            if (tunnel) {
              Traverse(tunnelHost, tunnelPort);
            }
          } catch (Exception) {
            if (firewall != null) {
              firewall.SetConnected(false);
            }
            if (tunnel) {
              I(false, false);
            }
            throw;
          }
        } else {
          closing = true;
          try {
            connection.Disconnect(false, false);
          } finally {
            closing = false;
            connected = false;
          }
        }
      }
    }

    /// <summary>
    /// Points the connection back at the host a previous tunnel led to, once it is closed.
    /// </summary>
    private void EndTunnel() {
      if (tunnelHost != null && connection.GetRemoteSocket() == null) {
        string host = tunnelHost;
        tunnelHost = null;
        connection.SetRemoteHost(host);
        connection.SetRemotePort(tunnelPort);
      }
    }

    /// <summary>
    /// Asks the firewall, just connected to, for a tunnel to host:port: type 1 is an HTTP
    /// CONNECT tunnel, 2 is SOCKS4 and 3 is SOCKS5. Receiving is held off meanwhile, so data the
    /// far end sends after the firewall's answer waits for the data-in callback.
    /// </summary>
    private void Traverse(string host, int port) {
      bool receive = receiveEnabled;
      byte[] eol = GetEOL();
      int maxLength = connection.GetMaxReadLength();
      receiveEnabled = false;
      connection.SetAutoReceive(false);
      try {
        if (firewall.GetProxyType() == 1) {
          SetLineTerminator(CodecBase.CrLfBytes);
          SetLineMode(true);
          SendText("CONNECT " + host + ":" + port + " HTTP/1.0");
          if (firewall.GetAuthorization().Length > 0) {
            SendText("Proxy-Authorization: Basic " + firewall.GetAuthorization());
          }
          SendText(CodecBase.EmptyString);
          string status = ReadLine();
          while (ReadLine().Length > 0) {
          }
          string[] parts = status.Split(' ');
          if (parts.Length < 2 || parts[1] != "200") {
            throw new EngineException(700, "Firewall error: " + status);
          }
          return;
        }
        SetLineTerminator(CodecBase.EmptyBytes);
        byte[] portBytes = new byte[] { (byte)(port >> 8), (byte)port };
        if (firewall.GetProxyType() == 2) {
          IPAddress address = null;
          foreach (IPAddress candidate in Dns.GetHostAddresses(host)) {
            if (candidate.AddressFamily == AddressFamily.InterNetwork) {
              address = candidate;
              break;
            }
          }
          if (address == null) {
            throw new EngineException(102, "The RemoteHost address is invalid.");
          }
          SendBlock(new byte[] { 4, 1 }, portBytes, address.GetAddressBytes(), ByteSegments.GetBytes(firewall.GetUser()), new byte[1]);
          if (ReadBytes(8)[1] != 90) {
            throw new EngineException(700, "Firewall error: the SOCKS4 server refused the connection.");
          }
          return;
        }
        byte[] user = ByteSegments.GetBytes(firewall.GetUser());
        byte[] password = ByteSegments.GetBytes(firewall.GetPassword());
        bool login = user.Length > 0;
        SendBlock(login ? new byte[] { 5, 2, 0, 2 } : new byte[] { 5, 1, 0 });
        byte[] reply = ReadBytes(2);
        if (reply[1] == 2) {
          SendBlock(new byte[] { 1, (byte)user.Length }, user, new byte[] { (byte)password.Length }, password);
          if (ReadBytes(2)[1] != 0) {
            throw new EngineException(700, "Firewall error: SOCKS5 authentication failed.");
          }
        } else if (reply[1] != 0) {
          throw new EngineException(700, "Firewall error: no SOCKS5 authentication method accepted.");
        }
        byte[] hostBytes = ByteSegments.GetBytes(host);
        SendBlock(new byte[] { 5, 1, 0, 3, (byte)hostBytes.Length }, hostBytes, portBytes);
        reply = ReadBytes(4);
        if (reply[1] != 0) {
          throw new EngineException(700, "Firewall error: the SOCKS5 server answered " + reply[1] + ".");
        }
        // The bound address that follows is read and dropped: 4 bytes for IPv4, 16 for IPv6, or a
        // length-prefixed name, then the port.
        ReadBytes(reply[3] == 1 ? 6 : reply[3] == 4 ? 18 : ReadBytes(1)[0] + 2);
      } finally {
        SetLineMode(false);
        SetLineTerminator(eol);
        connection.SetMaxReadLength(maxLength);
        SetReceiveEnabled(receive);
      }
    }

    private void SendBlock(params byte[][] parts) {
      System.IO.MemoryStream block = new System.IO.MemoryStream();
      foreach (byte[] part in parts) {
        block.Write(part, 0, part.Length);
      }
      SetDataToSend(block.ToArray());
    }

    /// <summary>
    /// Reads exactly count bytes while receiving is off. Each delivery is capped at the bytes still
    /// wanted, so nothing after them is taken from the connection.
    /// </summary>
    private byte[] ReadBytes(int count) {
      lock (SyncRoot) {
        partialLine.SetLength(0);
        rawMode = true;
        try {
          while (partialLine.Length < count) {
            if (!IsConnected()) {
              throw new EngineException(1120, "Connection dropped by remote host.");
            }
            connection.SetMaxReadLength(count - (int)partialLine.Length);
            connection.SetAutoReceive(true);
            if (partialLine.Length < count) {
              WaitRemaining();
            }
          }
          return partialLine.ToArray();
        } finally {
          rawMode = false;
          partialLine.SetLength(0);
        }
      }
    }

    public void Disconnect(bool connect, bool wait) {
      I(connect, wait);
    }

    public void CloseConnection(bool connect, bool wait) {
      I(connect, wait);
    }

    public void Close(bool connect, bool wait) {
      I(connect, wait);
    }

    public void Jt(bool wait) {
      I(false, wait);
    }

    public void SetConnected(bool value) {
      I(value, true);
    }

    /// <summary>
    /// Closes the connection. Enabling only stores the connection's flag.
    /// </summary>
    public void SetEnabled(bool value) {
      connection.SetEnabled(value);
      if (!value) {
        I(false, false);
      }
    }

    /// <summary>
    /// Servers start and stop listening here.
    /// </summary>
    public virtual void SetAccepting(bool value) {
      if (this is TcpServer) {
        ((TcpServer)this).StartListening(value);
      }
    }

    public bool IsConnected() {
      return connected;
    }

    public bool GetConnected() {
      return IsConnected();
    }

    public bool JM() {
      return IsConnected();
    }

    public bool IsClosing() {
      return closing;
    }

    /// <summary>
    /// Server mode runs the channel on the socket its server accepted: setting it connects on that
    /// socket, so the protocol can start.
    /// </summary>
    public void SetServerMode(bool value) {
      if (value && acceptedSocket != null && !IsConnected()) {
        I(true, true);
      }
    }

    /// <summary>
    /// Serves an accepted connection until it closes. Incoming data is processed by the
    /// connection's callbacks; this loop only waits, and an error raised by them ends the
    /// connection.
    /// </summary>
    public void StartMessageLoop() {
      lock (SyncRoot) {
        try {
          while (IsConnected()) {
            WaitFor(100);
          }
        } catch (EngineException ex) {
          ReportException(ex);
          I(false, false);
        }
      }
    }

    /// <summary>
    /// Begins a blocking operation: restarts the timeout and clears old errors.
    /// </summary>
    public void Jh() {
      ResetTimeoutState();
    }

    /// <summary>
    /// Ends a blocking operation: raises a deferred event, releases the master thread, lets the
    /// connection deliver what it held for that thread, and throws a pending error.
    /// </summary>
    public void JA() {
      lock (SyncRoot) {
        notice.Flush();
        base.RestoreThread();
        connection.RequestProcessing();
      }
      ThrowPendingErrors();
    }

    /// <summary>
    /// While a master thread is bound, the connection delivers data only on that thread, so the
    /// thread does the delivery each time it wakes here.
    /// </summary>
    internal override void WaitFor(int milliseconds) {
      base.WaitFor(milliseconds);
      lock (SyncRoot) {
        if (MasterThread != null && MasterThread == Thread.CurrentThread) {
          notice.Flush();
          connection.RequestProcessing();
        }
      }
    }

    public override void Interrupt() {
      SendInterrupt();
    }

    public virtual void SendInterrupt() {
      Jk();
    }

    public virtual void Cancel() {
      Jk();
    }

    /// <summary>
    /// Interrupts the blocking operation in progress.
    /// </summary>
    internal virtual void Jk() {
      RaiseInterrupt();
    }

    public override void ReleaseResources(bool disposing) {
      if (disposing && !IsDisposed && connection.GetRemoteSocket() != null) {
        try {
          I(false, false);
        } catch (Exception) {
        }
      }
      base.ReleaseResources(disposing);
    }

    // SENDING AND RECEIVING

    public void SendRaw(byte[] data, int offset, int length, int priority) {
      connection.SendWithPriority(data, offset, length, priority);
    }

    public void t(byte[] data, int priority) {
      SendRaw(data, 0, data.Length, priority);
    }

    /// <summary>
    /// Sends one line of text followed by CRLF.
    /// </summary>
    public void SendText(string text) {
      byte[] data = ByteSegments.GetBytes(text + CodecBase.NewLine);
      connection.SendBytes(data, 0, data.Length);
    }

    public void SetDataToSend(byte[] data) {
      connection.Send(data);
    }

    public void SetDataToSend(byte[] data, int offset, int length) {
      connection.SendBytes(data, offset, length);
    }

    public void SetDataToSendRange(byte[] data, int offset, int length) {
      SetDataToSend(data, offset, length);
    }

    /// <summary>
    /// Sends everything the stream holds, up to its end.
    /// </summary>
    public void Jd(ByteSink source) {
      byte[] buffer = new byte[16384];
      int count;
      while ((count = source.u(buffer, 0, buffer.Length)) > 0) {
        SetDataToSend(buffer, 0, count);
      }
    }

    public int GetBytesSent() {
      return connection.GetLevel();
    }

    /// <summary>
    /// With receiving off, incoming data is held by the connection and handed on once it is
    /// turned back on.
    /// </summary>
    public void SetReceiveEnabled(bool value) {
      lock (SyncRoot) {
        receiveEnabled = value;
        connection.SetAutoReceive(value);
      }
    }

    public void SetAcceptData(bool value) {
      SetReceiveEnabled(value);
    }

    public bool GetAcceptData() {
      return receiveEnabled;
    }

    /// <summary>
    /// In line mode incoming lines are kept for ReadLine instead of going to the data-in callback.
    /// </summary>
    public void SetLineMode(bool value) {
      lock (SyncRoot) {
        lineMode = value;
        if (!value) {
          partialLine.SetLength(0);
        }
      }
    }

    /// <summary>
    /// Waits for the next line (split at the line terminator) and returns it without the
    /// terminator. While receiving is off, the connection is let go only until that line arrives,
    /// so the bytes after it stay held for the data-in callback.
    /// </summary>
    public string ReadLine() {
      lock (SyncRoot) {
        while (lines.Count == 0) {
          if (!IsConnected()) {
            throw new EngineException(1120, "Connection dropped by remote host.");
          }
          connection.SetAutoReceive(true);
          if (lines.Count == 0) {
            WaitRemaining();
          }
        }
        return (string)lines.Dequeue();
      }
    }

    /// <summary>
    /// The data-in callback. The default hands the data to ForwardData.
    /// </summary>
    public virtual void f(byte[] data, bool endOfLine) {
      ForwardData(data, endOfLine);
    }

    // CALLBACKS FROM THE CONNECTION (ClientEventBridge)

    internal void HandleData(byte[] data, bool endOfLine) {
      if (rawMode) {
        partialLine.Write(data, 0, data.Length);
        connection.SetAutoReceive(false);
        ThreadWaiter.PulseAll(SyncRoot);
        return;
      }
      if (lineMode) {
        partialLine.Write(data, 0, data.Length);
        if (endOfLine) {
          lines.Enqueue(ByteSegments.GetString(partialLine.ToArray()));
          partialLine.SetLength(0);
          if (!receiveEnabled) {
            connection.SetAutoReceive(false);
          }
        }
        ThreadWaiter.PulseAll(SyncRoot);
        return;
      }
      f(data, endOfLine);
    }

    /// <summary>
    /// The connect finished: error is null on success.
    /// </summary>
    internal void HandleErrorChanged(EngineException error) {
      if (error == null) {
        connected = true;
        ApplyNoDelay();
      } else if (firewall != null) {
        firewall.SetConnected(false);
      }
      if (IsDeferred()) {
        notice.SetFailure(error);
      } else {
        RaiseFailure(error);
      }
    }

    internal void HandleClosing(EngineException error) {
      connected = false;
      if (firewall != null) {
        firewall.SetConnected(false);
      }
      ThreadWaiter.PulseAll(SyncRoot);
      if (IsDeferred()) {
        notice.SetAbort(error);
      } else {
        RaiseAbort(error);
      }
    }

    internal void HandleFault(EngineException error) {
      if (IsDeferred()) {
        notice.SetMessage(error.GetDescription(), error);
      } else {
        RaiseMessage(error.GetDescription(), error);
      }
    }

    /// <summary>
    /// The socket can take data again.
    /// </summary>
    internal void HandleConnected() {
      NotifyClosed();
    }

    /// <summary>
    /// Reports how much a send with a priority other than 1 wrote. No engine class listens.
    /// </summary>
    internal void HandleTransfer(int count, byte[] data) {
    }

    // Events are held for the master thread while one is bound and the callback runs elsewhere.
    private bool IsDeferred() {
      return MasterThread != null && MasterThread != Thread.CurrentThread;
    }

    internal void RaiseFailure(EngineException error) {
      int code = (error == null) ? 0 : error.GetCode();
      string description = (error == null) ? "OK" : error.GetDescription();
      OnServiceEvent("Remote host connection complete", code, description, GetRemoteHost());
      OnStatusMessage(code, description);
    }

    internal void RaiseAbort(EngineException error) {
      if (error == null) {
        OnDisconnect(0, "OK");
      } else {
        OnDisconnect(error.GetCode(), error.GetDescription());
      }
    }

    internal void RaiseMessage(string message, EngineException error) {
      ReportError(error != null ? error.GetCode() : 0, message);
    }

    private void ApplyNoDelay() {
      Socket socket = connection.GetRemoteSocket() as Socket;
      if (socket != null && connected) {
        try {
          socket.NoDelay = noDelay;
        } catch (Exception) {
        }
      }
    }

    // HOOKS. Each event has up to three names, one per family of subclasses; each default hands
    // over to the next name, so whichever one a subclass overrides is reached.

    /// <summary>
    /// Connected: OnStatusMessage, then NotifyStatus, then NotifyDisconnect.
    /// </summary>
    public virtual void OnStatusMessage(int code, string message) {
      NotifyStatus(code, message);
    }

    public virtual void NotifyStatus(int code, string message) {
      NotifyDisconnect(code, message);
    }

    public virtual void NotifyDisconnect(int code, string description) {
    }

    /// <summary>
    /// Disconnected: OnDisconnect, then NotifyFailure, then NotifyError.
    /// </summary>
    public virtual void OnDisconnect(int code, string description) {
      NotifyFailure(code, description);
    }

    public virtual void NotifyFailure(int code, string message) {
      NotifyError(code, message);
    }

    public virtual void NotifyError(int code, string description) {
    }

    /// <summary>
    /// Error: ReportError, then OnErrorOccurred, then OnLocalError, then NotifyWarning.
    /// </summary>
    public override void ReportError(int code, string description) {
      OnErrorOccurred(code, description);
    }

    public virtual void OnErrorOccurred(int code, string description) {
      OnLocalError(code, description);
    }

    public virtual void OnLocalError(int code, string description) {
      NotifyWarning(code, description);
    }

    public virtual void NotifyWarning(int code, string message) {
    }

    /// <summary>
    /// ConnectionStatus.
    /// </summary>
    public virtual void OnServiceEvent(string name, int code, string description, string details) {
    }

    /// <summary>
    /// ReadyToSend.
    /// </summary>
    public virtual void NotifyClosed() {
    }

    /// <summary>
    /// DataIn, for subclasses that do not override f.
    /// </summary>
    public virtual void ForwardData(byte[] data, bool endOfLine) {
    }
  }
}
