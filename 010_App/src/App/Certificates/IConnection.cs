/*
 * Declares the internal contract for one socket-level connection. Most members are Get/Set pairs
 * for the endpoints, blocking and rate limits, buffer sizes, linger and keep-alive settings, and
 * pause, suspend and retry flags. The rest are send and disconnect calls, and On* callbacks that
 * receive data, a connect notice or an EngineException.
 */
namespace App.Certificates {
  #region IPWorksOnlyAndObjectHelper


  internal interface IConnection {
    object GetRemoteSocket();
    /// <summary>
    /// Paired with GetRemoteSocket. Both type the socket as object, so the implementer and its
    /// callers must agree on the concrete socket type.
    /// </summary>
    void AttachSocket(object socket);
    string GetLocalHost();
    void SetLocalHost(string host);
    int GetLocalPort();
    void SetLocalPort(int port);
    string GetRemoteHost();
    void SetRemoteHost(string host);
    int GetRemotePort();
    void SetRemotePort(int port);
    bool GetReadFlag();
    void SetReadFlag(bool value);
    bool GetBlocking();
    void SetBlocking(bool value);
    long GetRateLimit();
    void SetRateLimit(long value);
    bool GetEnabled();
    void SetEnabled(bool value);
    bool GetFlagged();
    void SetFlagged(bool value);
    bool GetIPv6();
    void SetIPv6(bool value);
    bool GetSuspended();
    void SetSuspended(bool value);
    int GetMaxReadLength();
    void SetMaxReadLength(int value);
    bool GetPaused();
    void SetPaused(bool value);
    bool GetLingerEnabled();
    void SetLingerEnabled(bool value);
    int GetLingerTime();
    void SetLingerTime(int value);
    bool GetOutOfBandInline();
    void SetOutOfBandInline(bool value);
    bool GetDebug();
    void SetDebug(bool value);
    bool GetKeepAlive();
    void SetKeepAlive(bool value);
    int GetKeepAliveTime();
    void SetKeepAliveTime(int value);
    int GetKeepAliveInterval();
    void SetKeepAliveInterval(int value);
    int GetReceiveBufferSize();
    void SetReceiveBufferSize(int value);
    int GetSendBufferSize();
    void SetSendBufferSize(int value);
    /// <summary>
    /// GetPendingBuffer and SetPendingBuffer pass a whole byte array rather than an offset and
    /// length range.
    /// </summary>
    byte[] GetPendingBuffer();
    void SetPendingBuffer(byte[] buffer);
    int GetReadLimit();
    void SetReadLimit(int value);
    bool CheckRetrying();
    void SetRetrying(bool value);
    void RequestProcessing();
    void SetAutoReceive(bool value);
    void Disconnect(bool graceful, bool notify);
    void SendOutOfBand(byte[] data);
    /// <summary>
    /// SendBytes and SendWithPriority take an offset and length into data, so the caller keeps
    /// ownership of the full array.
    /// </summary>
    void SendBytes(byte[] data, int offset, int length);
    void SendWithPriority(byte[] data, int offset, int length, int priority);
    int GetLevel();
    void Send(byte[] data);
    /// <summary>
    /// The four error-related callbacks (OnErrorChanged, OnClosing, OnFault and OnConnected) are
    /// declared separately, so an implementer must supply each of them.
    /// </summary>
    void OnErrorChanged(EngineException error);
    void OnClosing(EngineException error);
    void OnData(byte[] data, bool endOfLine);
    void OnFault(EngineException error);
    void OnConnected();
    void OnReceive(int code, byte[] data);
  }
  #endregion
}
