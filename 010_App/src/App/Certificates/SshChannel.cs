using System;

namespace App.Certificates {
/**
 * SSH part, represents an ssh channel - a data flow that can be multiplexed over one connection
 */
// Not sealed: the SSHChannel wrapper tests it for IDisposable and IDescriptiveProps, which a sealed
// class that lacks them could not even be cast to.
internal class SshChannel : CloneableConstants  {

	/// <summary>Reference to the transport layer</summary>
	private SshSessionBase session; 

	/// <summary>type of the channel</summary>
	private String channelType;

	/// <summary>name of the channel</summary>
	private String channelName;

	/// <summary>window size of the channel</summary>
	private int windowSize;

	/// <summary>part of the window that is still available</summary>
	private int remainingWindow;

	/// <summary>maximum packet size of the channel</summary>
	private int maxPacketSize;

	/// <summary>id of the channel at the peer</summary>
	private int remoteChannelId;

	/// <summary>window size of the peer</summary>
	private long remoteWindow;

	/// <summary>value reported by Constants</summary>
	private int remoteMaxPacketSize;

	/// <summary>true - end of data was sent</summary>
	private bool eofSent;

	/// <summary>true - close was sent and the channel was detached from the transport</summary>
	private bool closed;

	/// <summary>incoming data that was not yet taken by the application</summary>
	private byte[] pendingData = App.Certificates.CodecBase.EmptyBytes;


	/**
	 * Constructor, used while the channel is created by the transport
	 */
	internal SshChannel (SshSessionBase session, String channelType, String channelName) {
		// The session may be null; SendData, SendClose and SendEof then do nothing, while
		// SendPacket would throw.
		this.session = session;
		this.channelType = channelType;
		this.channelName = channelName;
	}

	/**
	 * sets the local window values
	 */
	public void SetLocalWindow (int windowSize, int remainingWindow, int maxPacketSize) {
		// Values are stored as given; nothing checks that remainingWindow stays within windowSize.
		this.windowSize = windowSize;
		this.maxPacketSize = maxPacketSize;
		this.remainingWindow = remainingWindow;

	}

	/**
	 * sets the values received from the peer
	 */

	public void SetRemoteWindow (int remoteChannelId, long remoteWindow, int remoteMaxPacketSize) {
		// Called once the peer's reply gives its channel id; close and eof packets carry this id.
		this.remoteChannelId = remoteChannelId;
		this.remoteMaxPacketSize = remoteMaxPacketSize;
		this.remoteWindow = remoteWindow;
	}

	/**
	 * takes the buffered data and empties the buffer
	 */

	public byte[] TakePendingData() {
		// Returns the buffer itself and swaps in the shared empty array, so a later append never
		// changes data already handed out.
		byte[] data = pendingData;
		pendingData = App.Certificates.CodecBase.EmptyBytes;
		return data;
	}

	/**
	 * returns true if there is buffered data to deliver
	 */

	public bool HasPendingData() {
		return pendingData.Length > 0;
	}

	/**
	 * used to append data to buffer
	 */

	public void AppendPendingData (byte[] data, int offset, int count) {
		// With an empty buffer the input is copied once; otherwise a new array of old length plus
		// count is built, e.g. 10 buffered plus 5 new gives 15 bytes.
		if (pendingData.Length > 0) {
			byte[] combined = new byte [pendingData.Length + count];
			ArrayHelper.Copy (pendingData, 0, combined, 0, pendingData.Length);
			ArrayHelper.Copy (data, offset, combined, pendingData.Length, count);
			pendingData = combined;
		} else {
			pendingData = ByteSegments.CopyRange (data, offset, count);
		}
	}
	 	
	
	/** ************************** Properties  *****************************/

    /// <summary>channel type</summary>
    public String GetChannelType(){
		return channelType;
	} 
	
	/// <summary>channel name</summary>
    public String GetChannelName(){
		return channelName;
	} 

	/// <summary>charset of the session, which the SSHChannel wrapper encodes DataToSend with; null without a session</summary>
    public String GetCharset(){
		return session != null ? session.GetEncoding() : null;
	} 
	
	/// <summary>window size</summary>
    public int GetWindowSize(){
		return windowSize;
	} 
	
	/// <summary>remaining window</summary>
    public int GetRemainingWindow(){
		return remainingWindow;
	} 
	
	/// <summary>maximum packet size</summary>
    public int GetMaxPacketSize(){
		return maxPacketSize;
	} 
	
	/// <summary>peer's channel id</summary>
    public int GetRemoteChannelId(){
		return remoteChannelId;
	} 
	
	/// <summary>peer's window size</summary>
    public long GetRemoteWindow(){
		return remoteWindow;
	} 
	
	/// <summary>peer's maximum packet size</summary>
    public int Constants(){
		return remoteMaxPacketSize;
	} 
	
	/// <summary>shrinks the remaining window</summary>
	public void ConsumeWindow(int count) {
		// No lower bound is checked; a count beyond the remaining window leaves a negative value.
		remainingWindow -= count;
	}
	
	/// <summary>shrinks the peer's window</summary>
	public void ConsumeRemoteWindow(int count) {
		// The peer's window is a long; a negative result is not checked here.
		remoteWindow -= count;
	}
	
	/// <summary>grows the remaining window</summary>
	public void GrowWindow(int count) {
		remainingWindow += count;
	}
	
	/// <summary>grows the peer's window</summary>
	public void GrowRemoteWindow(int count) {
		remoteWindow += count;
	}
	
	/// <summary>writes data into the channel [byte buffer]</summary>
	public void Send(byte[] data) {
		SendData(data, 0, data.Length);
	}
	
	/// <summary>writes data into the channel</summary>
	public void SendData(byte[] data, int offset, int count) {
		if (this.session != null) {
			// The session splits the data into chunks; with no session the data is dropped
			// silently.
			this.session.SendChannelDataChunks(this, data, offset, count);
		} 
	}
	
	/// <summary>sends close and detaches the channel from the transport</summary>
	public void SendClose() {
		if (!closed && session != null) {
			// The session is cleared and closed set before sending, so a second call, or a send
			// during the close, finds the channel detached.
			SshSessionBase current = session;
			session = null;
			closed = true;
			ByteBuffer packet = SshSessionBase.CreatePacket((byte) 97);
			packet.WriteInt32(remoteChannelId);
			// If the connection is gone, the channel is still marked closed and detached without
			// sending.
			if (current.IsConnected()) {
				current.SendPacket(packet);
			} 
		}
	}
	
	/// <summary>sends end of data</summary>
	public void SendEof() {		
		if (!eofSent && session !=null) {
			ByteBuffer packet = SshSessionBase.CreatePacket((byte) 96);
			packet.WriteInt32(remoteChannelId);
			if (session.IsConnected()) {
				session.SendPacket(packet);
			}
		}
		// Set even when nothing was sent, so a later call never sends eof, even after a session is
		// attached.
		eofSent = true;
	}
	
	/// <summary>writes the message directly to the transport connection</summary>
	public void SendPacket(ByteBuffer packet) {
		// No null check: throws once SendClose has detached the session.
		this.session.SendPacket(packet);
	}

	/// <summary>channels cannot be cloned</summary>
	public object Clone2() {
		throw new EngineException(702, "Clone is not supported by SSHChannel.");
	}

}

}
