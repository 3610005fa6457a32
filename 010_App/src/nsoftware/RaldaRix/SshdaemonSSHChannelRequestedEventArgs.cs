/*
 * Holds the same ids, request type and packet as SshdaemonSSHChannelRequestEventArgs, but with no
 * Success flag, so handlers can only read it.
 */
using System;

using App.Certificates;

namespace nsoftware.RaldaRix {
	public class SshdaemonSSHChannelRequestedEventArgs : EventArgs {
		public string ConnectionId { get { return _ConnectionId; } }
		public string ChannelId { get { return _ChannelId; } }
		public string RequestType { get { return _RequestType; } }
		public byte[] PacketB { get { return _PacketB; } }
		/// <summary>
		/// Decoded from PacketB with Charset each time it is read.
		/// </summary>
		public string Packet { get { return CertificateEncoder.ToText(PacketB, Charset); } }
		internal string Charset = null;
		internal string _ConnectionId = null;
		internal string _ChannelId = null;
		internal string _RequestType = null;
		internal byte[] _PacketB = null;
	}
}
