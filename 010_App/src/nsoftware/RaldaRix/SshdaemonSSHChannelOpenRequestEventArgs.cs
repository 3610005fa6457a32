/*
 * Describes a request to open a channel for a named service, along with its raw parameters; a
 * handler answers through Accept, which starts false.
 */
using System;

using App.Certificates;

namespace nsoftware.RaldaRix {
	public class SshdaemonSSHChannelOpenRequestEventArgs : EventArgs {
		public string ConnectionId { get { return _ConnectionId; } }
		public string ChannelId { get { return _ChannelId; } }
		public string Service { get { return _Service; } }
		public byte[] ParametersB { get { return _ParametersB; } }
		/// <summary>
		/// This is a text view of ParametersB, decoded with Charset on each read rather than
		/// stored.
		/// </summary>
		public string Parameters { get { return CertificateEncoder.ToText(ParametersB, Charset); } }
		public bool Accept { get { return _Accept; } set { _Accept = value; } }
		internal string Charset = null;
		internal string _ConnectionId = null;
		internal string _ChannelId = null;
		internal string _Service = null;
		internal byte[] _ParametersB = null;
		internal bool _Accept = false;
	}
}
