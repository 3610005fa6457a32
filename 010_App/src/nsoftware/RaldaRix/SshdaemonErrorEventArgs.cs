/*
 * Reports an error on a connection to handlers as a read-only connection id, numeric error code
 * and description text.
 */
using System;

using App.Certificates;

namespace nsoftware.RaldaRix {
	public class SshdaemonErrorEventArgs : EventArgs {
		public string ConnectionId { get { return _ConnectionId; } }
		public int ErrorCode { get { return _ErrorCode; } }
		public string Description { get { return _Description; } }
		internal string Charset = null;
		internal string _ConnectionId = null;
		internal int _ErrorCode = 0;
		internal string _Description = null;
	}
}
