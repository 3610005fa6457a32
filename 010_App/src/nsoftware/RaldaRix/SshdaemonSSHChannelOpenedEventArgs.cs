/*
 * Tells handlers that a channel in a connection was opened, giving the connection and channel ids
 * read-only.
 */
using System;

using App.Certificates;

namespace nsoftware.RaldaRix {
	public class SshdaemonSSHChannelOpenedEventArgs : EventArgs {
		public string ConnectionId { get { return _ConnectionId; } }
		public string ChannelId { get { return _ChannelId; } }
		internal string Charset = null;
		internal string _ConnectionId = null;
		internal string _ChannelId = null;
	}
}
