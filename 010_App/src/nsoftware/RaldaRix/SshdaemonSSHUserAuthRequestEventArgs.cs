/*
 * Carries one user authentication attempt: the user, the target service, the method and its
 * parameter, all read-only to handlers.
 */
using System;

using App.Certificates;

namespace nsoftware.RaldaRix {
	public class SshdaemonSSHUserAuthRequestEventArgs : EventArgs {
		public string ConnectionId { get { return _ConnectionId; } }
		public string User { get { return _User; } }
		public string Service { get { return _Service; } }
		public string AuthMethod { get { return _AuthMethod; } }
		public string AuthParam { get { return _AuthParam; } }
		/// <summary>
		/// Starts false, so the attempt stays unaccepted unless a handler sets it.
		/// </summary>
		public bool Accept { get { return _Accept; } set { _Accept = value; } }
		/// <summary>
		/// Writable like Accept, and null until a handler assigns a value.
		/// </summary>
		public string AvailableMethods { get { return _AvailableMethods; } set { _AvailableMethods = value; } }
		internal string Charset = null;
		internal string _ConnectionId = null;
		internal string _User = null;
		internal string _Service = null;
		internal string _AuthMethod = null;
		internal string _AuthParam = null;
		internal bool _Accept = false;
		internal string _AvailableMethods = null;
	}
}
