/*
 * Asks handlers about a service requested on a connection; the service name is read-only, and
 * Accept, which starts false, is the writable answer.
 */
using System;

using App.Certificates;

namespace nsoftware.RaldaRix {
	public class SshdaemonSSHServiceRequestEventArgs : EventArgs {
		public string ConnectionId { get { return _ConnectionId; } }
		public string Service { get { return _Service; } }
		public bool Accept { get { return _Accept; } set { _Accept = value; } }
		internal string Charset = null;
		internal string _ConnectionId = null;
		internal string _Service = null;
		internal bool _Accept = false;
	}
}
