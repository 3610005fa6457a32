/*
 * Carries the outcome of one connection to handlers: its id, a numeric status code and the
 * description text, all read-only.
 */
using System;

using App.Certificates;

namespace nsoftware.RaldaRix {
	public class SshdaemonConnectedEventArgs : EventArgs {
		public string ConnectionId { get { return _ConnectionId; } }
		public int StatusCode { get { return _StatusCode; } }
		public string Description { get { return _Description; } }
		internal string Charset = null;
		internal string _ConnectionId = null;
		internal int _StatusCode = 0;
		internal string _Description = null;
	}
}
