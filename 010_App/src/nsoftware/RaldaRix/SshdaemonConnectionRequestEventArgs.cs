/*
 * Describes an incoming connection attempt by remote address and port; Accept starts false and is
 * the one value a handler can change.
 */
using System;

using App.Certificates;

namespace nsoftware.RaldaRix {
	public class SshdaemonConnectionRequestEventArgs : EventArgs {
		public string Address { get { return _Address; } }
		public int Port { get { return _Port; } }
		public bool Accept { get { return _Accept; } set { _Accept = value; } }
		internal string Charset = null;
		internal string _Address = null;
		internal int _Port = 0;
		internal bool _Accept = false;
	}
}
