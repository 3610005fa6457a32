/*
 * Carries a request made on a channel: its type and the raw packet, which Packet also shows as
 * text decoded with Charset.
 */
using System;

using App.Certificates;

namespace nsoftware.RaldaRix {
	public class SshdaemonSSHChannelRequestEventArgs : EventArgs {
		public string ConnectionId { get { return _ConnectionId; } }
		public string ChannelId { get { return _ChannelId; } }
		public string RequestType { get { return _RequestType; } }
		public byte[] PacketB { get { return _PacketB; } }
		public string Packet { get { return CertificateEncoder.ToText(PacketB, Charset); } }
		/// <summary>
		/// This is the only writable member; it starts false and stays false unless a handler sets
		/// it.
		/// </summary>
		public bool Success { get { return _Success; } set { _Success = value; } }
		internal string Charset = null;
		internal string _ConnectionId = null;
		internal string _ChannelId = null;
		internal string _RequestType = null;
		internal byte[] _PacketB = null;
		internal bool _Success = false;
	}
}
