#pragma warning disable 0169, 0420,1591

using System;
using System.Threading;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;

namespace App.Certificates{
/// <summary>
/// Ring buffer layout: ReadStart..WritePosition holds bytes not yet delivered, and ReadPosition is
/// the scan cursor inside that span. One slot is always left empty, so equal indexes mean empty.
/// </summary>
internal abstract class SocketConnectionBase: CodecBase{
  int syncMode;
  bool flagged;
  
  protected TimedCodec Manager = null; //our attached component (the creator)
  
  protected System.Net.Sockets.Socket ActiveSocket = null;
  
  protected System.Net.Sockets.Socket Socket = null;

  protected bool WouldBlock = false;
  
  protected bool SendBlocking = true;
  
  protected int ConnectionLevel = 0;  

  /* Indicates whether data is supposed to be read from the socket
     in the background. */  
  protected bool AutoReceive = true;

  /* Buffer containing the data incoming from the socket. */
  protected byte[] ReceiveBuffer;

  /* The region of ReceiveBuffer from index ReadStart to index WritePosition
     is the data which has been read off the socket so far, but has not yet
     been delivered. */
  protected int ReadStart = 0; 
  protected int ReadPosition = 0; 
  protected int WritePosition = 0; 

  protected int CloseState;

  protected bool HasDataReceived = false;

  /* Indicates whether the user requested that received data be held in
     the buffer. */
  protected bool IsTerminated = false;

  protected EngineException LastError = null;

  protected bool IsRetrying = false;
  
  protected bool RetryPending = false;
  
  protected bool IsEnabled = true;
  
  bool readFlag = false;
  
  bool paused = false;
  
  bool suspended = false;
  
  int maxReadLength = 2048;

  byte[] pendingBuffer = CodecBase.EmptyBytes;
  
  
  int readLimit = 0;

  int pendingTerminator = -1;
  
  
  protected long bytesInWindow, rateLimit, rateStartTime, windowStartTime;
  
  bool isProcessing = false;

  
  public SocketConnectionBase(TimedCodec manager, System.Net.Sockets.Socket socket, object syncRoot):base(syncRoot){
    Manager = manager;

    Socket = socket;
    
    // 65537 bytes gives 65536 usable bytes, because one slot stays empty to tell full from empty.
    ReceiveBuffer = new byte[65537];
  }
  
  public void AttachSocket(object socket) { 
    this.Disconnect(false, false);
    ActiveSocket = null;
    Socket = (System.Net.Sockets.Socket) socket;
  }

  public object GetRemoteSocket() { return ActiveSocket; }
  
  /// <summary>Indicates whether arriving data will be delivered right away as it is received, or kept in the internal buffer.</summary>
  public void SetAutoReceive(bool value) {
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      AutoReceive = value;
      if (value) {
        this.RequestProcessing();      
      }
    } finally {
      Monitor.Exit(obj);
    }
  }

  public bool GetReadFlag() {
    return readFlag;
  }
  
  public void SetReadFlag(bool value) {
    readFlag = value;
  }

  public bool GetPaused() {
    return paused;
  }

  public void SetPaused(bool value) {
    paused = value;
  }
  
  public bool GetSuspended() {
    return suspended;
  }

  public void SetSuspended(bool value) {
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      suspended = value;
      if (AutoReceive) {
        this.RequestProcessing();
      }
    } finally {
      Monitor.Exit(obj);
    }
  }

  public byte[] GetPendingBuffer() {
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      return pendingBuffer;
    } finally {
      Monitor.Exit(obj);
    }
  }
  public void SetPendingBuffer(byte[] value) {
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      pendingBuffer = value;
      if (AutoReceive) {
        this.RequestProcessing();
      }
    } finally {
      Monitor.Exit(obj);
    }
  }
  
  public int GetMaxReadLength() {
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      return maxReadLength;
    } finally {
      Monitor.Exit(obj);
    }
  }
  
  public void SetMaxReadLength(int length) {
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      // Capped at one less than the buffer length because a single block can never be larger than
      // the buffer's usable space.
      if (length >= ReceiveBuffer.Length) length = ReceiveBuffer.Length - 1;
      maxReadLength = length;
      if (AutoReceive) {
        this.RequestProcessing();
      }
    } finally {
      Monitor.Exit(obj);
    }
  }
  
  public int GetReadLimit() {
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      return readLimit;
    } finally {
      Monitor.Exit(obj);
    }
  }
  
  public void SetReadLimit(int limit) {
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      readLimit = limit;
      if (AutoReceive) {
        this.RequestProcessing();
      }
    } finally {
      Monitor.Exit(obj);
    }
  }

  public bool CheckRetrying() {
    return IsRetrying;
  }
  
  public void SetRetrying(bool value) {
    // Any change to the retry state also clears a pending retry.
    RetryPending = false;
    IsRetrying = value;
  }
  
  public int GetLevel() {
    return ConnectionLevel;
  }

  public bool GetFlagged() {
    return flagged;
  }

  public void SetFlagged(bool value) {
    flagged = value;
  }

  public long GetRateLimit() {
    return rateLimit;
  }
  
  public void SetRateLimit(long limit) {
    rateLimit = limit;
  }

  public bool GetEnabled() {
    return IsEnabled;
  }
  
  public void SetEnabled(bool value) {
    IsEnabled = value;
  }

  public void RequestProcessing() { this.ProcessReceived(true); }
  
  public void Disconnect(bool connect, bool wait) {
    if (connect){
      // A true wait gives syncMode 0, which blocks below until the close state becomes 1 and makes
      // Cleanup and FailWith wake waiters.
      syncMode = wait ? 0 : 1;
      WouldBlock = false;
      try{
        this.OnConnecting();
        if (syncMode==0){
          while (!this.IsCloseRequested()){
            if (ActiveSocket == null) {
              // Losing the socket while waiting ends the wait with an error instead of spinning
              // forever.
              throw new EngineException(1120, "Connection dropped by remote host.");
            }
            
            Manager.WaitRemaining();
          }
        }
      }
      catch(EngineException e){
        this.CloseSafely();
        // The socket is reset before the error is rethrown, so a failed connect leaves nothing
        // open.
        throw e;
      }
    } else {
      if (ActiveSocket == null) return;
      
      this.CloseSafely();
      this.OnClosing(LastError);
    }
  }  
  
  public void Send(byte[] data) {
    this.SendBytes(data, 0, data.Length);
  }
  
  public void SendBytes(byte[] data, int offset, int length) {
    
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try  {
      if(ActiveSocket == null){
        throw new EngineException(1117, "Action impossible while not connected.");
      }
    }
    finally {
      Monitor.Exit(obj);
    }      
    
    this.SendInternal(data, offset, length, 1, SendBlocking);
  }    

  public void SendWithPriority(byte[] data, int offset, int length, int priority){
    this.SendInternal(data, offset, length, priority, true);
  }
  
  public void SendInternal(byte[] data, int offset, int length, int priority, bool blocking){
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      // A non-blocking send fails unless WouldBlock was set since the last send; each send clears
      // it again.
      if (!WouldBlock && !blocking) {
        throw new EngineException(135, "Operation would block.");
      }
      WouldBlock = false;
    }
    finally {
      Monitor.Exit(obj);
    }

    Manager.RecordData(0, data, offset, length);
    
    this.OnSend(data, offset, length, priority, blocking);
              
  }
  
  protected void CopyFromBuffer(byte[] dest, int count) {
    int rest;
    
    // The copy is split in two only when the data wraps past the end of the buffer. For example,
    // with a 10-byte buffer, ReadStart 8 and count 4, bytes 8..9 are copied, then 0..1.
    if(WritePosition > ReadStart){
      Array.Copy(ReceiveBuffer, ReadStart, dest, 0, count);
    }
    else if((ReadStart+count) <= ReceiveBuffer.Length){
      Array.Copy(ReceiveBuffer, ReadStart, dest, 0, count);
    }
    else{
      Array.Copy(ReceiveBuffer, ReadStart, dest, 0, ReceiveBuffer.Length-ReadStart);
      rest = count-(ReceiveBuffer.Length-ReadStart);
      Array.Copy(ReceiveBuffer, 0, dest, (ReceiveBuffer.Length-ReadStart), rest);
    }
  }
  
  protected byte[] ReadUntilSequence(byte[] sequence, ref bool matched) {
    int next = ReadPosition;
    int step = 0 ;
    int seqLength = sequence.Length;
    byte[] result = null;
    int maxLength = GetMaxReadLength();
    
    /* Use smaller of MaxLength is MaxCount */
    if (GetReadLimit() > 0) {
      maxLength = System.Math.Min(GetReadLimit(), maxLength);
    }

    while((next = this.FindMatch(ReadPosition, step, seqLength)) != -1){
      ReadPosition = next;
      
      // Once the scanned span reaches maxLength without a delimiter, that many bytes are delivered
      // as an unterminated chunk and matched stays false.
      if(maxLength > 0 && this.WrapIndex(ReadPosition, -ReadStart) == maxLength){
        result = new byte[maxLength];
        this.CopyFromBuffer(result, maxLength);
        break;
      }

      //test string for a match, spanning the ring buffer
      int pos = ReadPosition;
      int matchedCount;
      // The comparison steps with WrapIndex so that a delimiter split across the end of the buffer
      // still matches.
      for (matchedCount = 0; matchedCount<seqLength && ReceiveBuffer[pos] == sequence[matchedCount]; matchedCount++)
        pos = this.WrapIndex(pos, 1);
      
      if (matchedCount == seqLength){
        // The result is the span before the delimiter. For example, 5 bytes then a 2-byte
        // delimiter gives offset 7, minus 2, so 5 bytes.
        int count = (this.WrapIndex(pos, -ReadStart) - seqLength);

        result = new byte[count];
        this.CopyFromBuffer(result, count);                          

        ReadPosition = pos;
        matched = true;      
        break;
      }
        
      step = 1;
    }
    
    return result;
  }
  
  protected int FindMatch(int index, int offset, int needed) {
    int pos = this.WrapIndex(index, offset);
    // Returns -1 when fewer than the needed bytes remain unread between pos and WritePosition.
    return this.WrapIndex(WritePosition, -pos)>=needed ? pos : -1;
  }
    
  protected int WrapIndex(int index, int delta) {
    // Handles only a delta smaller than the buffer length; one add or subtract brings the value
    // back into range.
    int result = index + delta;         
    if(result < 0){
      result += ReceiveBuffer.Length;
    }
    else if(result >= ReceiveBuffer.Length){
      result -= ReceiveBuffer.Length;
    }
    return result;
  }

  protected byte[] GetCharsetMode() {
    int next = ReadPosition;
    int step = 0;
    int ch;
    byte[] line=null;
      
    while((next = this.FindMatch(ReadPosition, step, 1)) != -1){
      ReadPosition = next;

      ch = ReceiveBuffer[ReadPosition];
      // Either CR or LF ends a line. The terminator is remembered so that an LF following a CR can
      // be skipped on the next pass.
      if(ch == '\n' || ch == '\r'){        
        
        ReadPosition = this.WrapIndex(ReadPosition, 1);
        // Minus 1 drops the terminator itself from the line.
        int count = this.WrapIndex(ReadPosition, -ReadStart) - 1;
        line = new byte[count];
        this.CopyFromBuffer(line, count);
        pendingTerminator = ch;
        break;
      }
      
      step = 1;
    }
    
    return line;
  }
  
  protected byte[] GetEncoding() {
    byte[] block;
    int maxLength = this.GetMaxReadLength();
    
    /* Use smaller of MaxLength is MaxCount */
    if (GetReadLimit() > 0) {
      maxLength = System.Math.Min(GetReadLimit(), maxLength);
    }
    
    // Data of at least maxLength bytes is delivered as a full block. A smaller remainder is
    // delivered only when no delimiter is set; otherwise it waits for more data.
    if(this.WrapIndex(WritePosition, -ReadStart) >= maxLength){
      block = new byte[maxLength];
      this.CopyFromBuffer(block, maxLength);
      ReadPosition = this.WrapIndex(ReadStart, maxLength);              
      return block;
    }
    else if(pendingBuffer.Length == 0){
      int count = this.WrapIndex(WritePosition, -ReadStart);
      block = new byte[count];
      this.CopyFromBuffer(block, count);
      ReadPosition = WritePosition;
      return block;
    }
    else return null;
  }
  
  protected int ThrowPendingErrors() {    
    // Free space to the physical end, or up to ReadStart, less one slot so that WritePosition
    // never catches up with ReadStart.
    int free = WritePosition<ReadStart ? ReadStart-WritePosition-1 : (ReceiveBuffer.Length-WritePosition-(ReadStart==0 ? 1:0));
    return free; 
  }

  protected bool HasUnreadData() {
    return (ReadStart!=WritePosition);
  }

  protected bool IsCloseRequested() {    
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      return (CloseState == 1); 
    } finally {
      Monitor.Exit(obj);
    }
  }

  protected void CloseSafely() {    
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      this.OnReset();
    } finally {
      Monitor.Exit(obj);
    }
  }

  protected void Cleanup() {
    if(syncMode == 0){
      ThreadWaiter.PulseAll(SyncRoot);
    }
 
    Manager.CheckTimeout(0);
    
    this.OnErrorChanged(null);
    
    if (ActiveSocket != null)
    {
          this.OnConnected();
    }
  }

  protected void FailWith(EngineException error) {

    if(syncMode == 0){
      if(Manager.PendingException == null) {
        Manager.PendingException = error;
      }
    }

    this.OnErrorChanged(error);

    ThreadWaiter.PulseAll(SyncRoot);
  }

  protected void ThrottleWait() {    
    long rate = this.GetCurrentRate();
    if (rate < 0) return;
    
    while (rate > rateLimit) {
      Manager.WaitRemaining();
      rate = this.GetCurrentRate();
    }
  }
  
  protected void SetCharsetMode(int count)
  {
    try {
      if (count > 0){
        Manager.RecordData(1, ReceiveBuffer, WritePosition, count);

        WritePosition = this.WrapIndex(WritePosition, count);
        
        HasDataReceived = true;
      } else {
        // A zero count means the peer closed; state 2 lets ProcessReceived drain the buffer before
        // closing.
        CloseState = 2;
      }

      this.RequestProcessing();
    } catch (Exception) {
    }
  }

  void ProcessReceived(bool sync)
  {
    byte[] data;
    bool matched;
    
    // A sync call does nothing while CloseState is 0.
    if (sync && CloseState == 0) return;

    if (!IsTerminated)
    {
      // Only one thread drains at a time, and only the master thread when one is set; other
      // callers just wake waiters.
      if (isProcessing || (Manager.MasterThread != null && Thread.CurrentThread != Manager.MasterThread))
      {
        ThreadWaiter.PulseAll(SyncRoot);
        return;
      }

      isProcessing = true; 
      try
      {
        object conn = ActiveSocket;
        int ofs;
        
        // Stops if the socket is swapped during an OnData callback, so stale buffer positions are
        // not used with a new socket.
        while (conn == ActiveSocket)
        {      
          if (pendingTerminator != -1)
          { //handle lines which were not finished with full CR/LF (for example CR w/o LF)
            if (!this.HasUnreadData())
            {
              break;
            }
            if (pendingTerminator == '\r' && ReceiveBuffer[ReadPosition] == '\n')
            { //consume LF after CR
              // Skips one byte, the LF, and moves ReadStart past it so it is never delivered.
              ReadPosition = ofs = this.FindMatch(ReadPosition, 1, 0);
              ReadStart = ofs;
            }          
            pendingTerminator = -1;
          }
          
          if (!AutoReceive)
          {        
            break;
          }       

          /* first, double check whether we have any data */
          if (this.HasUnreadData())
          {
          
            // Order of checks: line mode first, then delimiter, then fixed or remaining block.
            // Each delivery moves ReadStart up and loops again.
            if(this.GetSuspended()){
              data = this.GetCharsetMode();
              if(data != null){
                ReadStart = ReadPosition;
                Manager.CheckTimeout(data.Length);
                this.OnData(data, true);
                continue;
              }
            }
            
            if(pendingBuffer.Length > 0){
              matched = false;
              data = this.ReadUntilSequence(pendingBuffer, ref matched);
              if(data != null){
                ReadStart = ReadPosition;
                Manager.CheckTimeout(data.Length);
                this.OnData(data, matched);
                continue;
              }
            }
            
            data = this.GetEncoding();
            if(data != null){
              ReadStart = ReadPosition;
              Manager.CheckTimeout(data.Length);
              this.OnData(data, false);
              continue;
            }

          }

          if (sync && CloseState == 2)
          {
            // On a sync drain during close, any undelivered remainder is discarded.
            ReadStart = ReadPosition = WritePosition;
          }

          break;
        }
      }
      finally {
        isProcessing = false;
        // A retry held back while data was unread runs once the buffer is empty.
        if (IsRetrying && RetryPending && !this.HasUnreadData())
        {
          RetryPending = false; 
          this.Disconnect(false, false);
        } 
      }
    }
        
    if (sync && CloseState == 2 && this.HasUnreadData()==false)
    {
      this.CloseSafely();
      this.OnClosing(LastError);
      LastError = null;
    }

    if (sync && CloseState == 1)
    {
      this.OnIdle();
    }
  }

  long GetCurrentRate() {
    long now;
    
    object obj;
    
    Monitor.Enter(obj = SyncRoot);
    try {
      now = ArrayHelper.GetTimeMillis();
      // A window older than 60 seconds resets the counters, which also covers clock jumps.
      if((now-windowStartTime) > 60000){
        /* time has jumped forward or back a lot...probably a clock
        change. Nothing we can do but reset */
        windowStartTime=rateStartTime=now;
        bytesInWindow=0;
      }
      
      // A return of -1 means no rate limit, and ThrottleWait skips waiting.
      if (rateLimit <= 0) return -1;
      if (now-rateStartTime <= 0) return 0;
      if (bytesInWindow < 0) {
        bytesInWindow = 0; // reset 32-bit overflow oddities
      }
      // Bytes per second over the time since the rate start. For example, 5000 bytes over 2000 ms
      // gives 2500.
      return (long)( ((double)bytesInWindow)/(((double)(now-rateStartTime))/1000.0) );     
    } finally {
      Monitor.Exit(obj);
    }
  }

  protected virtual void OnConnecting() {}
  protected virtual void OnReset() {}
  public virtual void OnIdle() {}
  public virtual void OnSend(byte[] data, int offset, int length, int priority, bool blocking) {}
  public virtual void OnErrorChanged(EngineException error) {}
  public virtual void OnClosing(EngineException error) {}
  public virtual void OnData(byte[] data, bool eol) {}
  public virtual void OnFault(EngineException error) {}
  
  public virtual void OnConnected() {}
  public virtual void OnReceive(int count, byte[] data) {}
}
}
