#pragma warning disable 0169, 0420,1591

using System;
using System.Threading;
using System.Collections;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;

namespace App.Certificates{
/// <summary>
/// Keeps one connection per accepted socket in Connections, keyed by a string id, and copies the
/// server's socket settings onto each before its worker is queued.
/// </summary>
internal class SocketServer: TcpServer{

  protected internal int MaxConnections = 100000; /* max # of connections */
  
  public Hashtable Connections = new Hashtable(); /* connectionID -> connection */
  
  protected internal int ActiveCount = 0; /* # of active connections */  
  
  bool isClosingAll = false;  
  
  byte[] buffer = CodecBase.EmptyBytes;

  bool connectionOption = false;

  int throttleLimit = 0;
  
  int maxLineLength = 2048; //DefaultMaxLineLength

  ServerListener listener;
  
  public SocketServer(object owner, object state):base(owner, state){
   
    // Events are forwarded only when the owner is a ServerListener; any other owner leaves
    // listener null and every On* hook becomes a no-op.
    bool skip = !(owner is ServerListener);
    if (!skip) {
      listener = (ServerListener)owner;

    }
    /* Set a default timeout of 0 seconds. */
    this.SetTimeout(0);
    // Buffer sizes are set only when the OS major version is 6 or higher; older systems keep the
    // socket defaults.
    skip = SystemConstants.GetOsMajorVersion() < 6;
    if (!skip) {
      this.SetReceiveBufferSize(16384);
      this.SetSendBufferSize(16384);
    }
    UseDefaultHost = false;
    AllowIPv4Fallback = true;
  }
  
  public override void SetAccepting(bool value){
    // Turning accepting on first drops every existing connection, so a restart never carries
    // clients over; turning it off leaves them connected.
    if(value && !IsDisposed){
      this.CloseAllConnections();
    }
    base.SetAccepting(value);
  }
  
  public void DisconnectClient(object connectionId) { this.GetConnection(connectionId).SetEnabled(false); }
  
  public void UseIPv6() { this.CloseAllConnections(); }

  /// <summary>Disconnects all the connected clients.</summary>
  public virtual void CloseAllConnections(){
    object obj;
    
    // The isClosingAll flag is tested and set under SyncRoot so that only one caller runs the
    // close loop at a time; a nested or concurrent call returns at once.
    Monitor.Enter(obj = SyncRoot);
    try {
      if (isClosingAll) {
        return;
      }

      isClosingAll = true;
      try {
        /* Stop the listening thread if it is running. */
        this.StartListening(false);
      } catch (EngineException) {
      }
    } finally {
      Monitor.Exit(obj);
    }
    
    try {
      // Iterates over a copy because Disconnect raises events that remove entries from Connections
      // while the loop runs; the ContainsKey check skips ids already gone.
      Hashtable clt = (Hashtable)Connections.Clone();
      IEnumerator it = ThreadWaiter.GetKeyEnumerator(clt);
      while (it.MoveNext()) {
        object conID = it.Current;
        if (Connections.ContainsKey(conID)) {
          this.GetConnection(conID).Disconnect(false, false);
        }
      }

      // Blocks until every connection has removed itself; this never ends if a connection fails to
      // leave the table.
      while(ThreadWaiter.GetCount(Connections) > 0)
        ((TimedCodec)this).WaitRemaining();
      
      ActiveCount = 0;
    }
    finally {      
      // Cleared in finally so a throw from a disconnect does not leave later calls returning
      // early.
      isClosingAll = false;
    }
  }

  protected internal override string ApplyConfig(ChannelOptions option) {
    // A query returns the current value as a string; any other use sets the value and returns the
    // empty string. Unknown names go to the base class.
    bool skip = !(option.NameEquals("MaxConnections"));
    if (!skip) {
      skip = !(option.IsQuery());
      if (!skip) {
        return CodecBase.EmptyString+this.AcceptConnections();
      }
      else {
        this.SetMaxConnections(option.GetIntValue());
      }
    }
    else {
      skip = !(option.NameEquals("DefaultMaxLineLength") || option.NameEquals("MaxLineLength"));
      if (!skip) {
        skip = !(option.IsQuery());
        if (!skip) {
          return ""+this.StopListening();
        }
        else {
          this.SetMaxLineLength(option.GetIntValue());        
        }
      }
      else {
        return base.ApplyConfig(option);
      }
    }
    return CodecBase.EmptyString;
  }

  public byte[] GetBackLog() {
    return buffer;
  }

  public void SetBuffer(byte[] value) {
    buffer = value;
  }

  public bool GetExclusiveAddress() {
    return connectionOption;
  }

  public void CloseListener(bool value) {
    connectionOption = value;
  }
  
  public int IsListening2() {
    return throttleLimit;
  }

  public virtual void SetThrottleLimit(int limit) {
    throttleLimit = limit;
    // Zero or a negative limit turns the throttle controller off.
    ThrottleController.SetEnabled(limit > 0);
  }
  
  public int StopListening() {
    return maxLineLength;
  }

  public void SetMaxLineLength(int length) {
    maxLineLength = length;
  }

  protected internal override bool CanAccept() {
    return (Connections.Count < this.MaxConnections);
  }

  protected internal override bool IsClientAllowed(Socket socket){
    bool[] accept;
    // The accept flag is passed as a one-element array so the connection-request handler can
    // overwrite it. It starts true only while below MaxConnections.
    bool[] initial = new bool[]{(Connections.Count < this.MaxConnections)};
    
    accept = initial;
    this.OnAccepting(ThreadWaiter.GetRemoteAddress(socket), ThreadWaiter.GetRemotePort(socket), accept);
    if (accept[0]) {       
      // The socket's hash code serves as the id; if two live sockets share a hash code, the later
      // Put replaces the earlier entry.
      string connectionId = CodecBase.EmptyString+socket.GetHashCode();      
      ChannelBase connection = this.CreateConnection(socket, connectionId);      
      
      connection.SetUseMasterThread(false);
      
      connection.SetTimeout(this.IsListening2());

      connection.SetBuffer(this.GetBackLog());
      
      connection.SetSuspended(this.GetExclusiveAddress());      

      connection.SetMaxLineLength(this.StopListening());
      connection.SetKeepAlive(this.GetKeepAlive());

      connection.SetKeepAliveTime(this.GetKeepAliveTime());
      connection.SetKeepAliveInterval(this.GetKeepAliveInterval());

      connection.SetLinger(this.GetLinger());
      connection.SetLingerTime(this.GetLingerTime());
      connection.SetSendBufferSize(this.GetSendBufferSize());
      connection.SetReceiveBufferSize(this.GetReceiveBufferSize());

      connection.SetAbsoluteTimeout(((ChannelBase)this).GetUseAbsoluteTimeout());
      connection.SetNoDelay(this.GetNoDelay());
      connection.SetDefaultCharsetMode(this.GetDefaultCharsetMode());

      // Registered before the worker is queued so that events raised from ProcessConnection find
      // the id in Connections.
      ThreadWaiter.SetValue(Connections, connectionId, connection);

      ThreadPool.QueueUserWorkItem(new WaitCallback(this.ProcessConnection), connection);
    }
    return accept[0] ;
  }
  
  /// <summary>
  /// Runs on a pool thread and holds the connection's lock for the whole Disconnect(true, false)
  /// call.
  /// </summary>
  protected internal virtual void ProcessConnection(object state) {
    ClientConnection conn = (ClientConnection)state;
    
    lock(((CodecBase)conn).GetSyncRoot()) {
      conn.Disconnect(true, false);
    }
  }
  
  protected internal virtual ChannelBase CreateConnection(Socket socket, string connectionId) {
    return new ClientConnection(this, socket, SyncRoot, connectionId);
  }

  public void SetMaxConnections(int count) {
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      this.MaxConnections = count;
    } finally {
      Monitor.Exit(obj);
    }
  }
  
  public int AcceptConnections() {
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      return MaxConnections;
    } finally {
      Monitor.Exit(obj);
    }
  }
  
  /// <summary>A list of all the connections</summary>
  public Hashtable GetConnections() { return Connections; }

  protected internal ChannelBase GetConnection(object connectionId) { 
    object found = null;
  
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      found = ThreadWaiter.GetValue(Connections, connectionId);
    } finally {
      Monitor.Exit(obj);
    }

    // A missing id throws rather than returning null, so callers such as DisconnectClient need no
    // null check.
    if (found == null) {
      throw new EngineException(126, "Invalid connectionID.");
    }

    return (ChannelBase)found;
  }
  
  protected internal virtual void OnAccepting(string address, int port, bool[] accept) {
    if (listener != null) {
      listener.OnConnectionRequest(address, port, accept);
    }
  }
  
  public void ReleaseConnection(object connectionId, int code, string description){
    bool skip = !(Connections.ContainsKey(connectionId));
    if (!skip) {
      // Only code 0 increments ActiveCount. A nonzero code removes the entry after the event
      // fires; code 0 keeps it.
      skip = !(code == 0);
      if (!skip) {
        ActiveCount++;
      }          
      
      // Raised before removal so the handler can still look up the connection.
      this.OnDisconnected((string)connectionId, code, description);
      skip = !(code != 0 && Connections.ContainsKey(connectionId));
      if (!skip) {      
        Connections.Remove(connectionId);
      }
    }
  }
  
  protected internal virtual void OnDisconnected(string connectionId, int code, string description) {
    if (listener != null) {
      listener.OnConnected(connectionId, code, description);
    }
  }
  
  public void SendData(object connectionId, byte[] data, bool eol){
    this.OnDataSent((string)connectionId, data, eol);
  }
    
  protected internal virtual void OnDataSent(string connectionId, byte[] data, bool eol) {
    if (listener != null) {
      listener.OnDataIn(connectionId, data, eol);
    }
  }
  
  public void DropConnection(object connectionId, int code, string description){
    if(Connections.ContainsKey(connectionId)){
      this.OnConnectionDropped((string)connectionId, code, description);
      
      // Decremented without a lower bound; a drop after CloseAllConnections reset the count can
      // take it below zero.
      ActiveCount--;
      
      Connections.Remove(connectionId);
    }
  }
    
  protected internal virtual void OnConnectionDropped(string connectionId, int code, string description) {
    if (listener != null) {
      listener.OnDisconnected(connectionId, code, description);
    }
  }
  
  public void HandleClosed(object connectionId) {
    this.OnClosed((string)connectionId);
  }
  
  public virtual void OnClosed(string connectionId) {
    if (listener != null) {
      listener.OnReadyToSend(connectionId);
    }
  }
  
  public void ReportError(object connectionId, int code, string description){
    this.OnError((string)connectionId, code, description);
  }
  
  protected internal virtual void OnError(string connectionId, int code, string description) {
    if (listener != null) {
      listener.OnError(connectionId, code, connectionId + ": " + description);
    }
  }

  public override void OnLocalError(int code, string description){
    // Errors not tied to a connection are reported under the id "0".
    this.OnError("0", code, description);
  }
}
}
