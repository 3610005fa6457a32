/*
 * Delivers the bytes received on a channel, which is named by its connection id and channel id.
 */
using System;

using App.Certificates;

namespace nsoftware.RaldaRix {
	public class SshdaemonSSHChannelDataInEventArgs : EventArgs {
		public string ConnectionId { get { return _ConnectionId; } }
		public string ChannelId { get { return _ChannelId; } }
		public byte[] DataB { get { return _DataB; } }
		/// <summary>
		/// Decodes DataB with the Charset field on every read, without caching, so the text always
		/// comes from the current byte buffer.
		/// </summary>
		public string Data { get { return CertificateEncoder.ToText(DataB, Charset); } }
		internal string Charset = null;
		internal string _ConnectionId = null;
		internal string _ChannelId = null;
		internal byte[] _DataB = null;
	}
}
