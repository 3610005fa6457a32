/*
 * Passes one status message for a connection to handlers; both the id and the message are
 * read-only.
 */
using System;

using App.Certificates;

namespace nsoftware.RaldaRix {
	public class SshdaemonSSHStatusEventArgs : EventArgs {
		public string ConnectionId { get { return _ConnectionId; } }
		public string Message { get { return _Message; } }
		internal string Charset = null;
		internal string _ConnectionId = null;
		internal string _Message = null;
	}
}
