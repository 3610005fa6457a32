/*
 * Runs a TCP connection on a System.Net.Sockets.Socket on top of SocketConnectionBase. Host, port,
 * buffer, linger, keep-alive, debug and blocking settings are kept in fields, and several of them
 * are also applied to a connected socket. Host names are resolved by a pool-thread DNS lookup that
 * the setter waits for. OnConnecting creates or adopts the socket and queues ConnectSocket, which
 * binds and connects outside the lock and then hands off to CompleteConnect to apply stored
 * options and start processing; after that, OnIdle issues receives that complete in
 * OnReceiveCompleted, and OnSend writes data. Pool-thread work carries the socket or token it was
 * queued for and returns once ActiveSocket or that token has changed, so a replaced connection's
 * results are dropped.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace App.Certificates {
  internal class TcpConnection : SocketConnectionBase, IConnection {

    internal TcpConnection(TimedCodec parent, System.Net.Sockets.Socket sckt, object obj) : base(parent, sckt, obj) {
      // The delegates are built once, so BeginReceive and every queued work item reuse the same
      // callback objects.
      receiveCallback = new System.AsyncCallback(this.OnReceiveCompleted);
      localLookupCallback = new System.Threading.WaitCallback(this.ResolveLocalHost);
      remoteLookupCallback = new System.Threading.WaitCallback(this.ResolveRemoteHost);
      writableCallback = new System.Threading.WaitCallback(this.WaitForWritable);
      connectCallback = new System.Threading.WaitCallback(this.ConnectSocket);
    }

    // PROPERTIES
    public string GetRemoteHost() {
      lock (SyncRoot) {
        
        // A socket that has an endpoint wins over the stored setting, so once connected this
        // reports the address actually used, even when RemoteHost was given as a name.
        Socket s = ActiveSocket;
        if (s != null && s.RemoteEndPoint != null) {
          try {
            return (((IPEndPoint)s.RemoteEndPoint).Address).ToString();
          } catch (Exception e) {
            throw new EngineException(e);
          }
        }

        return remoteHost;
      }
    }

    public void SetRemoteHost(string value) {
      lock (SyncRoot) {
      
        if (ActiveSocket != null) {
          throw new EngineException(101, "Cannot change the RemoteHost at this time. A connection is in progress.");
        }

        // Any new value drops the earlier resolved address. An empty host leaves remoteAddress
        // null, which OnConnecting rejects with error 102.
        remoteHost = value ?? "";
        remoteAddress = null;

        if (remoteHost.Length == 0) {
          return;
        }

        if (IPAddress.TryParse(remoteHost, out remoteAddress)) {
          return;
        }

        remoteAddress = null;
        // A fresh token marks this lookup, and ResolveRemoteHost ignores any work item whose token
        // is no longer current. The finally block clears the token, so a lookup that runs late
        // cannot write the field.
        remoteLookupToken = new object();
        try {
          Manager.ResetTimeoutState();
          ThreadPool.QueueUserWorkItem(remoteLookupCallback, remoteLookupToken);

          // Waits for ResolveRemoteHost to set remoteAddress and pulse SyncRoot. Unlike
          // SetLocalHost, this loop does not test Manager.PendingException, so after a failed
          // lookup only WaitRemaining can end the wait.
          while (remoteAddress == null) {
            Manager.WaitRemaining();
          }
        } finally {
          remoteLookupToken = null;
        }

      }
    }

    public int GetRemotePort() {
      lock (SyncRoot) {
        
        Socket s = ActiveSocket;
        if (s != null && s.RemoteEndPoint != null) {
          try {
            return (((IPEndPoint)s.RemoteEndPoint).Port);
          } catch (Exception e) {
            throw new EngineException(e);
          }
        }

        return remotePort;
      }
    }

    public void SetRemotePort(int value) {
      lock (SyncRoot) {

        if (ActiveSocket == null) {
          remotePort = value;
        } else {
          string sEx = "Cannot change the RemotePort at this time. A connection is in progress.";
          throw new EngineException(100, sEx);
        }

      }
    }

    public string GetLocalHost() {
      lock (SyncRoot) {

        Socket s = ActiveSocket;
        if (s != null && s.LocalEndPoint != null) {
          try {
            return (((IPEndPoint)s.LocalEndPoint).Address).ToString();
          } catch (Exception e) {
            throw new EngineException(e);
          }
        }
        // Fallback order: the bound local endpoint, then the configured LocalHost, then the
        // machine name from Dns.GetHostName.
        if (localHost.Length > 0) {
          return localHost;
        }

        return Dns.GetHostName();
      }
    }

    public void SetIPv6(bool value) {
      // This setter takes no lock and is not blocked while connected. It only affects the
      // address-family choice in later DNS lookups and the wildcard address OnConnecting picks
      // when no local address is set.
      useIPv6 = value;
    }

    public bool GetIPv6() {
      return useIPv6;
    }

    public void SetLocalHost(string value) {
      lock (SyncRoot) {
        
        if (ActiveSocket != null) {
          string sEx = "Cannot change the LocalHost at this time. A connection is in progress.";
          throw new EngineException(1119, sEx);
        }

        value = (value != null) ? value : "";
        localHost = value;
        localAddress = null;

        if (localHost.Length == 0) {
          return;
        }

        if (IPAddress.TryParse(localHost, out localAddress)) {
          return;
        }        
        
        this.localLookupToken = new object();
        try {
          Manager.ResetTimeoutState();
          ThreadPool.QueueUserWorkItem(localLookupCallback, this.localLookupToken);

          // The loop also stops when ResolveLocalHost records a failure in
          // Manager.PendingException. localAddress then stays null, and OnConnecting falls back to
          // the wildcard address.
          while (localAddress == null && Manager.PendingException == null) {
            Manager.WaitRemaining();
          }
        } finally {
          this.localLookupToken = null;
        }

      }
    }

    public int GetLocalPort() {
      lock (SyncRoot) {
        
        Socket s = ActiveSocket;
        if (s != null && s.LocalEndPoint != null) {
          try {
            return (((IPEndPoint)s.LocalEndPoint).Port);
          } catch (Exception e) {
            throw new EngineException(e);
          }
        }

        return localPort;        
      }
    }

    public void SetLocalPort(int value) {
      lock (SyncRoot) {

        if (ActiveSocket != null) {
          string sEx = "Cannot change the LocalPort at this time. A connection is in progress.";
          throw new EngineException(106, sEx);
        }

        // A port of 0 makes ConnectSocket either scan for a port or let the system choose one,
        // depending on GetReadFlag().
        localPort = value;

      }
    }

    public void SetReceiveBufferSize(int value) {
      lock (SyncRoot) {

        if (ActiveSocket != null && ActiveSocket.Connected) {
          try {
            // Sizes of 2048 or less are stored and returned by the getter, but neither this setter
            // nor ApplySocketOptions applies them to a socket.
            if (value > 2048)
              ActiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, value);
          } catch (Exception ex) {
            //ignore
          }
        }
        // Stored even when the live socket rejects it or no socket exists, so ApplySocketOptions
        // applies it at the next connect.
        receiveBufferSize = value;

      }
    }

    public int GetReceiveBufferSize() {
      lock (SyncRoot) {
        return receiveBufferSize;
      }
    }

    public void SetSendBufferSize(int value) {
      lock (SyncRoot) {

        if (ActiveSocket != null && ActiveSocket.Connected) {
          try {
            if (value > 2048)
              ActiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, value);
          } catch (Exception ex) {
            //ignore
          }
        }
        sendBufferSize = value;

      }
    }

    public int GetSendBufferSize() {
      lock (SyncRoot) {
        return sendBufferSize;
      }
    }

    public void SetOutOfBandInline(bool value) {
      lock (SyncRoot) {

        // The value is applied only while IsCloseRequested() is true; otherwise it is neither
        // applied nor stored. A failure here surfaces as error 202.
        if (IsCloseRequested()) {
          try {
            ActiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.OutOfBandInline, value ? 1 : 0);
          } catch (Exception ex) {
            string sEx = "Could not set OutOfBand: " + ex.Message;
            throw new EngineException(202, sEx);
          }
        }

      }
    }

    public bool GetOutOfBandInline() {
      lock (SyncRoot) {

        if (IsCloseRequested()) {
          // Any nonzero option value reads as true. When IsCloseRequested() is false the answer is
          // false, whatever was set before.
          return (!(((int)ActiveSocket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.OutOfBandInline)) == 0));
        }

        return false;
        
      }
    }

    public void SetLingerEnabled(bool value) {
      lock (SyncRoot) {

        if (ActiveSocket != null && ActiveSocket.Connected) {
          try {
            LingerOption lo = null;
            // This mapping matches ApplySocketOptions. Enabled with lingerTime 0 gives
            // LingerOption(false, 0), enabled with lingerTime 5 gives LingerOption(true, 5), and
            // disabled gives LingerOption(true, 0).
            if (value) {
              if (lingerTime == 0) {
                lo = new LingerOption(false, 0);
              } else {
                lo = new LingerOption(true, lingerTime);
              }
            } else {
              lo = new LingerOption(true, 0);
            }
            ActiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, lo);
          } catch (Exception ex) {
            //ignore
          }
        }
        lingerEnabled = value;

      }
    }

    public bool GetLingerEnabled() {
      lock (SyncRoot) {
        return lingerEnabled;
      }
    }

    public void SetLingerTime(int value) {
      // Stored without the lock, then re-applied through SetLingerEnabled with the current flag so
      // a connected socket gets the new time.
      lingerTime = value;
      SetLingerEnabled(lingerEnabled);
    }

    public int GetLingerTime() {
      lock (SyncRoot) {
        return lingerTime;
      }
    }

    public void SetKeepAlive(bool value) {
      lock (SyncRoot) {

        if (ActiveSocket != null && ActiveSocket.Connected) {
          // if Keep Alive has an interval we must change it.
          try {
            // With a time or interval set, enabling writes three uint values with BitConverter:
            // the on flag, the time and the interval, using 7200000 and 1000 for whichever is 0.
            // For example, keepAliveTime 30000 with interval 0 gives {1, 30000, 1000}. Otherwise
            // only the plain KeepAlive option is set.
            if (value && (keepAliveTime > 0 || keepAliveInterval > 0)) {
              byte[] keepAliveValues = new byte[12];
              BitConverter.GetBytes((uint)(value ? 1 : 0)).CopyTo(keepAliveValues, 0);
              BitConverter.GetBytes((uint)(keepAliveTime > 0 ? keepAliveTime : 7200000)).CopyTo(keepAliveValues, 4);
              BitConverter.GetBytes((uint)(keepAliveInterval > 0 ? keepAliveInterval : 1000)).CopyTo(keepAliveValues, 8);
              ActiveSocket.IOControl(IOControlCode.KeepAliveValues, keepAliveValues, null);
            } else {
              ActiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, value ? 1 : 0);
            }
          } catch (Exception ex) {
            //ignore
          }
        }
        // The flag is stored even if the socket rejected the option. ApplySocketOptions sets only
        // the plain KeepAlive option at connect, so the time and interval reach a socket only
        // through this method while connected.
        keepAliveEnabled = value;

      }
    }

    public bool GetKeepAlive() {
      lock (SyncRoot) {
        return keepAliveEnabled;
      }
    }

    public void SetKeepAliveTime(int value) {
      lock (SyncRoot) {
        keepAliveTime = value;
        // A positive time turns keep-alive on, while a time of 0 keeps the current state unless
        // the interval is positive. For example, time 0, interval 0 and enabled false call
        // SetKeepAlive(false). Re-entering SyncRoot inside SetKeepAlive is allowed on the same
        // thread.
        SetKeepAlive(value > 0 || keepAliveInterval > 0 || keepAliveEnabled);
      }
    }
    
    public int GetKeepAliveTime() {
      lock (SyncRoot) {
        return keepAliveTime;
      }
    }

    public void SetKeepAliveInterval(int value) {
      lock (SyncRoot) {
        keepAliveInterval = value;
        SetKeepAlive(keepAliveTime > 0 || value > 0 || keepAliveEnabled);
      }
    }

    public int GetKeepAliveInterval() {
      lock (SyncRoot) {
        return keepAliveInterval;
      }
    }

    public void SetDebug(bool value) {
      lock (SyncRoot) {

        if (ActiveSocket != null && ActiveSocket.Connected) {
          try {
            ActiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Debug, value);
          } catch (Exception ex) {
            //ignore
          }
        }
        debugEnabled = value;

      }
    }

    public bool GetDebug() {
      lock (SyncRoot) {
        return debugEnabled;
      }
    }

    // METHODS
    public void SetBlocking(bool blocking) {
      lock (SyncRoot) {

        // The live socket changes only while IsCloseRequested() is true, but SendBlocking is
        // always stored, and ApplySocketOptions copies it to the socket after connecting.
        if (IsCloseRequested()) {
          ActiveSocket.Blocking = blocking;
        }
        SendBlocking = blocking;

      }
    }

    public bool GetBlocking() {
      lock (SyncRoot) {

        if (ActiveSocket != null) {
          // With a socket present, its own mode is reported. This can differ from SendBlocking if
          // SetBlocking ran while IsCloseRequested() was false.
          return ActiveSocket.Blocking;
        } else {
          return SendBlocking;
        }

      }
    }

    public override void OnIdle() {
      // CompleteConnect sets HasDataReceived. Clearing it here before BeginReceive means no
      // further receive is issued from here until something sets it again, and OnReset clears it
      // to stop reading.
      if (!HasDataReceived) {
        return;
      }

      // ThrowPendingErrors gives the number of bytes to read, and 0 or less issues no receive. The
      // data lands in ReceiveBuffer starting at WritePosition.
      int toread = ThrowPendingErrors();
      if (toread > 0) {
        HasDataReceived = false;
        byte[] b = ReceiveBuffer;
        int i = WritePosition;
        try {
          // The socket is passed as state so OnReceiveCompleted can drop a completion from a
          // socket that has since been replaced.
          ActiveSocket.BeginReceive(b, i, toread, System.Net.Sockets.SocketFlags.None, receiveCallback, ActiveSocket);
        } catch (Exception e) {
          OnFault(new EngineException(e));

          try {
            // After the fault is reported, unread data under IsRetrying marks RetryPending instead
            // of disconnecting. Errors from either step are ignored.
            if (IsRetrying && HasUnreadData()) {
              RetryPending = true;
            } else {
              Disconnect(false, false);
            }
          } catch {
            //ignore
          }
        }
      }
    }

    public void SendOutOfBand(byte[] b) {
      if (b != null && b.Length > 0 && IsCloseRequested()) {
        try {
          ActiveSocket.Send(b, 0, b.Length, System.Net.Sockets.SocketFlags.OutOfBand);
        } catch (Exception e) {
          string sEx = "Error sending TCP urgent data: " + e.Message;
          throw new EngineException(0, sEx);
        }
      }
    }

    public override void OnSend(byte[] buffer, int offset, int count, int mode, bool blocking) {
      // ConnectionLevel counts the bytes this call sent, so after a partial non-blocking send it
      // tells how many went out.
      ConnectionLevel = 0;
      try {
        // IsTerminated stays true while the send runs. OnReset's wait and OnReceiveCompleted's
        // error filter both test it, and the finally block clears it.
        IsTerminated = true;

        // The entry socket is kept so that a reconnect during the send ends it with error 1117
        // instead of writing to the new socket.
        Socket socket = ActiveSocket;

        while (count > 0) {
          lock (SyncRoot) {
            // In blocking mode, polls for writability in 1 ms steps until the socket is writable,
            // an error is recorded, or the socket is replaced or removed.
            while (LastError == null && blocking && ActiveSocket != null && socket == ActiveSocket
                   && !ActiveSocket.Poll(1000, System.Net.Sockets.SelectMode.SelectWrite)) {
              Manager.WaitRemaining();
            }
            if (LastError != null) {
              // A LastError recorded by another thread, such as by a failed receive or connect, is
              // thrown here to the sender.
              throw LastError;
            }
            ThrottleWait();

            if (!(socket == ActiveSocket && ActiveSocket != null)) {
              throw new EngineException(1117, "Action impossible while not connected.");
            }
          }
          
          try {
            int sent = ActiveSocket.Send(buffer, offset, count, System.Net.Sockets.SocketFlags.None);
            Manager.CheckTimeout(sent);

            // Unless mode is 1, the sent bytes are reported through OnReceive, which
            // ClientEventBridge forwards to HandleTransfer. When fewer than buffer.Length bytes
            // were sent, a copy made by ByteSegments.CopyRange from offset and sent is passed;
            // otherwise the buffer itself is passed.
            if (mode != 1) {
              byte[] n;
              if (sent < buffer.Length) {
                n = ByteSegments.CopyRange(buffer, offset, sent);
              } else {
                n = buffer;
              }
              OnReceive(sent, n);
            }

            ConnectionLevel += sent;
            offset += sent;
            count -= sent;

            lock (SyncRoot) {
              windowStartTime = ArrayHelper.GetTimeMillis();
              bytesInWindow += sent;
            }

            // A non-blocking send makes one Send call and returns, even if only part of count went
            // out.
            if (!blocking) {
              break;
            }
          } catch (Exception e) {
            // Error 10035 is the case handled below. Any other failure clears IsTerminated first
            // so OnReset does not wait on this send, resets and reports closing if the socket is
            // still connected, and is rethrown.
            if (!(e is System.Net.Sockets.SocketException && ((System.Net.Sockets.SocketException)e).ErrorCode == 10035)) {
              EngineException x = new EngineException(e);
              lock (SyncRoot) {
                IsTerminated = false;
                if (ActiveSocket != null && ActiveSocket.Connected) {
                  OnReset();
                  OnClosing(x);
                }
              }
              throw x;
            }

            // The raw Socket has returned WOULDBLOCK
            lock (SyncRoot) {
              // WaitForWritable polls on a pool thread. A non-blocking caller gets error 135 at
              // once and is told through OnConnected when that thread finds the socket writable.
              PollState state = new PollState(ActiveSocket, blocking);
              ThreadPool.QueueUserWorkItem(writableCallback, state);
              if (!blocking) {
                throw new EngineException(135, "Operation would block.");
              }
              // WaitForWritable sets WouldBlock once Poll reports the socket writable, then pulses
              // SyncRoot. If this wait throws, state.Blocking is cleared so that thread raises
              // OnConnected when it finishes.
              while (!WouldBlock) {
                try {
                  Manager.WaitRemaining();
                } catch (Exception eInterruption) {
                  state.Blocking = false;
                  throw eInterruption;
                }
              }
              WouldBlock = false;
            }
          }
        }
        WouldBlock = true;
      } finally {
        IsTerminated = false;
        // ProcessReceived holds data back while a send runs. What arrived meanwhile is delivered
        // now, on a pool thread, so that a send made from another connection's callback does not
        // wait for it.
        if (HasUnreadData()) {
          ThreadPool.QueueUserWorkItem(delegate(object state) { this.RequestProcessing(); });
        }
      }
    }

    protected override void OnConnecting() {
      // Each connect starts with no pending error and zeroed buffer positions.
      Manager.PendingException = null;
      ReadStart = ReadPosition = WritePosition = 0;
      CloseState = 0;

      // remoteAddress comes from SetRemoteHost, so an empty or unresolved RemoteHost fails here.
      if (remoteAddress == null) {
        throw new EngineException(102, "The RemoteHost address is invalid.");
      }
      if (localAddress == null) {
        // The wildcard address is written into the field, so it stays for later connects even if
        // SetIPv6 changes afterwards.
        localAddress = useIPv6 ? IPAddress.IPv6Any : IPAddress.Any;
      }

      // A socket held in Socket is adopted once and the property cleared, so a later connect
      // creates a new socket in remoteAddress's address family.
      if (Socket != null) {
        ActiveSocket = Socket;
        Socket = null;
      } else {
        ActiveSocket = new Socket(remoteAddress.AddressFamily, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
      }
      // The socket queued as state is what ConnectSocket and CompleteConnect compare with
      // ActiveSocket to drop stale work.
      ThreadPool.QueueUserWorkItem(connectCallback, ActiveSocket);
    }

    protected override void OnReset() {
      HasDataReceived = AutoReceive = false;

      if (ActiveSocket != null) {
        // A socket that is still connecting and not yet connected skips both shutdowns and is only
        // closed.
        if (!connecting || ActiveSocket.Connected) {
          try {
            ActiveSocket.Shutdown(SocketShutdown.Receive);
          } catch (Exception e) {
            OnFault(new EngineException(e));
          }
          // Between the two shutdowns, waits while a send is running and CloseState is neither 0
          // nor 2.
          while (IsTerminated && CloseState != 0 && CloseState != 2) {
            Manager.WaitRemaining();
          }
          try {
            ActiveSocket.Shutdown(SocketShutdown.Send);
          } catch (Exception e) {
            OnFault(new EngineException(e));
          }
        }
        // Each failure goes to OnFault and the reset continues, so the socket is still closed and
        // released.
        try {
          ActiveSocket.Close();
        } catch (Exception e) {
          OnFault(new EngineException(e));
        }
        // With ActiveSocket null, pending callbacks for the old socket see a mismatch and return,
        // and the host and port setters accept changes again.
        ActiveSocket = null;
      }

      ReadStart = ReadPosition = WritePosition = 0;
      CloseState = 0;
    }

    private void ResolveLocalHost(object stateInfo) {
      // using a WaitCallback so that we can wait on this DNS lookup
      lock (SyncRoot) {

        if (stateInfo != localLookupToken) {
          return;
        }
        try {
          IPHostEntry he = Dns.GetHostEntry(localHost);
          localAddress = he.AddressList[0];

          for (int ai = 0; ai < he.AddressList.Length; ai++) {
            if (he.AddressList[ai].AddressFamily == (useIPv6 ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork)) {
              localAddress = he.AddressList[ai];
              break;
            }
          }
        } catch (Exception ex) {
          // A failure goes to Manager.PendingException, which SetLocalHost's wait loop checks, and
          // localAddress stays null.
          Manager.PendingException = new EngineException(ex);
        }
        // Clearing the token makes a duplicate work item return, and the pulse wakes
        // SetLocalHost's wait.
        localLookupToken = null;
        ThreadWaiter.PulseAll(SyncRoot);

      }
    }

    private void ResolveRemoteHost(object stateInfo) {
      // using a WaitCallback so that we can wait on this DNS lookup
      lock (SyncRoot) {

        // Address choice matches ResolveLocalHost, but here the token is cleared by
        // SetRemoteHost's finally block, not by this method.
        if (stateInfo != remoteLookupToken) {
          return;
        }
        try {
          IPHostEntry he = Dns.GetHostEntry(remoteHost);
          remoteAddress = he.AddressList[0];

          for (int ai = 0; ai < he.AddressList.Length; ai++) {
            if (he.AddressList[ai].AddressFamily == (useIPv6 ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork)) {
              remoteAddress = he.AddressList[ai];
              break;
            }
          }
        } catch (Exception ex) {
          Manager.PendingException = new EngineException(ex);
        }
        ThreadWaiter.PulseAll(SyncRoot);

      }
    }

    private void OnReceiveCompleted(IAsyncResult ar) //CALLBACK used for BeginReceive
    {
      lock (SyncRoot) {
        // A completion for a socket replaced or removed since BeginReceive is dropped.
        if (ar.AsyncState != ActiveSocket) {
          return;
        }

        int recvd = 0;
        try {
          recvd = ActiveSocket.EndReceive(ar);
        } catch (Exception ex) {
          // Codes 10052, 10053 and 10054 are dropped when GetEnabled() is true and no send is
          // running, leaving recvd at 0. Any other failure becomes LastError, which OnSend throws
          // on its next pass.
          if (GetEnabled()) {
            if (ex is System.Net.Sockets.SocketException) {
              switch (((System.Net.Sockets.SocketException)ex).ErrorCode) {
                case 10052:
                case 10053:
                case 10054: if (!IsTerminated) {
                    ex = null;
                  }
                  break;
              }
            }
          }

          if (ex != null) {
            LastError = new EngineException(ex);
          }
        }

        // Every completion that passed the socket check, including a failed one with recvd 0,
        // reaches SetCharsetMode(recvd) under the lock.
        SetCharsetMode(recvd);
      }
    }

    private void WaitForWritable(object stateObject) //THREAD
    {
      PollState state = (PollState)stateObject;
      object target = state.Target;
      lock (SyncRoot) {
        while (!WouldBlock) {
          if (!(ActiveSocket != null && target == ActiveSocket)) {
            return;
          }
          try {
            // Each round polls for 1 ms, then waits up to 10 ms on SyncRoot, and a non-blocking
            // caller's state adds Manager.WaitFor(1). Exceptions are ignored and the loop retries.
            WouldBlock = ActiveSocket.Poll(1000, System.Net.Sockets.SelectMode.SelectWrite);
            ThreadWaiter.Wait(SyncRoot, 10);
            if (!state.Blocking) {
              Manager.WaitFor(1);
            }
          } catch (Exception ex) {
            //ignore
          }
        }

        // Re-checked after the loop, since the socket may have been replaced while waiting.
        if (target != ActiveSocket) {
          return;
        }
        WouldBlock = true;
        if (!state.Blocking) {
          // Only a caller that has become non-blocking is told through OnConnected. A blocking
          // OnSend is woken by the pulse instead.
          OnConnected();
        }
        ThreadWaiter.PulseAll(SyncRoot);
      }
    }

    private void ConnectSocket(object stateInfo) //THREAD
    {
      // The socket this work item was queued for; a newer connect may replace ActiveSocket.
      Socket socket = (Socket)stateInfo;
      lock (SyncRoot) {

        // A work item for a socket that has since been replaced does nothing. connecting tells
        // OnReset to skip shutdowns on a socket that is not yet connected.
        if (stateInfo != ActiveSocket) {
          return;
        }
        connecting = true;

      }

      try {
        // An already-connected socket skips bind and connect and goes straight to CompleteConnect.
        if (!socket.Connected) {
          if (localPort == 0 && GetReadFlag()) {
            bool success = false;
            // Scans local ports from 512 plus the current time in milliseconds modulo 300, up to
            // 999, keeping the first that binds. For example, with time % 300 equal to 123, ports
            // 635 through 999 are tried. Each failed bind calls CheckTimeout(0).
            for (int pi = (512 + (int)(ArrayHelper.GetTimeMillis() % 300)); !success && pi < 1000; pi++) {
              try {
                socket.Bind(new IPEndPoint(localAddress, pi));
                success = true;
              } catch (System.Net.Sockets.SocketException) {
                Manager.CheckTimeout(0);
              }
            }
            if (!success) {
              LastError = new EngineException(5001, "All addresses are in use at this moment.");
            }
          } else {
            try {
              // A set localPort, or 0 when GetReadFlag() is false, binds once. Port 0 lets the
              // system pick.
              socket.Bind(new IPEndPoint(localAddress, localPort));
            } catch (Exception ex) {
              LastError = new EngineException(ex, 5001, "Could not bind to LocalPort.");
            }
          }

          if (LastError == null) {
            try {
              // Bind and connect run outside the lock, so OnReset can run while the connect
              // blocks.
              socket.Connect(new IPEndPoint(remoteAddress, remotePort));
            } catch (Exception ex) {
              // A superseded socket was closed by OnReset, and its failure must not reach the new one.
              if (socket == ActiveSocket) {
                LastError = new EngineException(ex, 700, "Connection failed: " + ex.Message);
              }
            }
          }
        }

        // CompleteConnect runs on this pool thread whether the connect succeeded or failed.
        // Exceptions from the whole attempt are ignored.
        CompleteConnect(stateInfo);
      } catch {
        //ignore
      }
    }

    private void CompleteConnect(object sckt) //THREAD
    {
      try {
        lock (SyncRoot) {

          // A result for a superseded socket stops here, before options, RequestProcessing and
          // the pulse.
          if (sckt != (object)ActiveSocket) {
            return;
          }
          connecting = false;
          // On success, options are applied before reads start.
          if (ActiveSocket != null && ActiveSocket.Connected) {
            ApplySocketOptions();
            CloseState = 1;
            // HasDataReceived lets OnIdle issue the first receive, and WouldBlock true ends the
            // waits in OnSend and WaitForWritable.
            WouldBlock = HasDataReceived = true;
            Cleanup();
            // Checked again after Cleanup, so RequestProcessing runs only for a socket that is
            // still active.
            if (sckt != (object)ActiveSocket) {
              return;
            }

            RequestProcessing();
          }
          else {
            // On failure the socket is closed and the recorded error goes to FailWith. LastError
            // is then cleared so the next connect starts without it.
            CloseSafely();
            FailWith(LastError);
            LastError = null;
          }
          ThreadWaiter.PulseAll(SyncRoot);

        }
      } catch {
        //ignore
      }
    }

    private void ApplySocketOptions() {
      ActiveSocket.Blocking = SendBlocking; // Blocking must be set in connected method
      // A failed set reads the socket's actual value back into the field, so the getters then
      // report what the socket has.
      try {
        ActiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Debug, debugEnabled ? 1 : 0);
      } catch {
        try { debugEnabled = (int)ActiveSocket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Debug) == 1; }
        catch { }
      }
      // Only the plain KeepAlive option is applied here. keepAliveTime and keepAliveInterval reach
      // the socket only through SetKeepAlive while connected.
      try {
        ActiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, keepAliveEnabled ? 1 : 0);
      } catch {
        try { keepAliveEnabled = (int)ActiveSocket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive) == 1; }
        catch { }
      }

      try {
        // Uses the same 2048 threshold as the setters, so a size of 0 leaves the system default.
        if (receiveBufferSize > 2048)
          ActiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, receiveBufferSize);
      } catch {
        try { receiveBufferSize = (int)ActiveSocket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer); }
        catch { }
      }
      try {
        if (sendBufferSize > 2048)
          ActiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, sendBufferSize);
      } catch {
        try { sendBufferSize = (int)ActiveSocket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer); }
        catch { }
      }

      // Uses the same linger mapping as SetLingerEnabled. A failure here is ignored without
      // reading the value back.
      LingerOption lo = null;
      try {
        if (lingerEnabled) {
          if (lingerTime == 0) {
            lo = new LingerOption(false, 0);
          } else {
            lo = new LingerOption(true, lingerTime);
          }
        } else {
          lo = new LingerOption(true, 0);
        }
        ActiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, lo);
      } catch { }
    }

    // THREAD
    private sealed class PollState {
      public Object Target = null;
      /// <summary>
      /// Blocking is shared between threads. OnSend clears it when its wait is interrupted, and
      /// WaitForWritable reads it each round to decide on WaitFor(1) and on raising OnConnected.
      /// </summary>
      public bool Blocking = false;

      public PollState(Object target, bool blocking) {
        this.Target = target;
        this.Blocking = blocking;
      }
    }

    /// <summary>
    /// The object's identity marks the current remote lookup, and the new object made by each
    /// SetRemoteHost call makes older work items stale.
    /// </summary>
    private object remoteLookupToken = null;
    private System.Net.IPAddress remoteAddress = null;
    private string remoteHost = "";
    private int remotePort = 0;

    private object localLookupToken = null;
    private System.Net.IPAddress localAddress = null;
    private bool useIPv6 = false;
    private string localHost = "";
    private int localPort = 0;

    /// <summary>
    /// The default is 65536 when the OS major version is below 6, otherwise 0. Since 0 is not above
    /// 2048, it is never applied and the socket keeps the system's buffer size.
    /// </summary>
    private int receiveBufferSize = (App.Certificates.SystemConstants.GetOsMajorVersion() < 6) ? 65536 : 0;
    private int sendBufferSize = (App.Certificates.SystemConstants.GetOsMajorVersion() < 6) ? 65536 : 0;

    private bool lingerEnabled = true;
    private int lingerTime = 0;

    private bool debugEnabled = false;
    private bool keepAliveEnabled = false;
    /// <summary>
    /// With time and interval both 0, SetKeepAlive sets only the plain option. A positive value
    /// selects the IOControl path, with the other value filled by its default.
    /// </summary>
    private int keepAliveTime = 0;
    private int keepAliveInterval = 0;
    /// <summary>
    /// Set in ConnectSocket and cleared by CompleteConnect for the active socket. OnReset uses it
    /// to skip shutdowns on a socket that is not yet connected.
    /// </summary>
    private bool connecting = false;

    private System.AsyncCallback receiveCallback = null;
    private System.Threading.WaitCallback remoteLookupCallback = null;
    private System.Threading.WaitCallback localLookupCallback = null;
    private System.Threading.WaitCallback writableCallback = null;
    private System.Threading.WaitCallback connectCallback = null;
  }
}
