/*
 * Defines event argument classes for Sshell events, each holding an internal Charset plus internal
 * backing fields that are filled in before the event is raised. Most values are read-only to
 * handlers. Packet, Response and Accept have setters, so a handler can write a value back into the
 * arguments. Byte-array payloads also get a string view that CertificateEncoder.ToText decodes
 * with the instance's Charset.
 */
using System;
using App.Certificates;

namespace nsoftware.RaldaRix {
	public class SshellConnectedEventArgs : EventArgs {
		internal string Charset = null;

		internal int _StatusCode = 0;
		public int StatusCode { get { return _StatusCode; } }

		internal string _Description = null;
		public string Description { get { return _Description; } }

	}

	public class SshellConnectionStatusEventArgs : EventArgs {
		internal string Charset = null;

		internal string _ConnectionEvent = null;
		public string ConnectionEvent { get { return _ConnectionEvent; } }

		internal int _StatusCode = 0;
		public int StatusCode { get { return _StatusCode; } }

		internal string _Description = null;
		public string Description { get { return _Description; } }

	}

	public class SshellDisconnectedEventArgs : EventArgs {
		internal string Charset = null;

		internal int _StatusCode = 0;
		public int StatusCode { get { return _StatusCode; } }

		internal string _Description = null;
		public string Description { get { return _Description; } }

	}

	public class SshellErrorEventArgs : EventArgs {
		internal string Charset = null;

		internal int _ErrorCode = 0;
		public int ErrorCode { get { return _ErrorCode; } }

		internal string _Description = null;
		public string Description { get { return _Description; } }

	}

	public class SshellSSHCustomAuthEventArgs : EventArgs {
		internal string Charset = null;

		internal string _Packet = null;
		/// <summary>
		/// Writable, so a handler can replace the packet value held in these arguments.
		/// </summary>
		public string Packet { 
			get { return _Packet; }
			set { _Packet = value; }
		}

	}

	public class SshellSSHKeyboardInteractiveEventArgs : EventArgs {
		internal string Charset = null;

		internal string _Name = null;
		public string Name { get { return _Name; } }

		internal string _Instructions = null;
		public string Instructions { get { return _Instructions; } }

		internal string _Prompt = null;
		public string Prompt { get { return _Prompt; } }

		internal string _Response = null;
		/// <summary>
		/// Starts as null and stays null unless a handler assigns it.
		/// </summary>
		public string Response { 
			get { return _Response; }
			set { _Response = value; }
		}

		internal bool _EchoResponse = false;
		/// <summary>
		/// Read-only, unlike Response beside it.
		/// </summary>
		public bool EchoResponse { get { return _EchoResponse; } }

	}

	public class SshellSSHServerAuthenticationEventArgs : EventArgs {
		internal string Charset = null;

		internal byte[] _HostKeyB = null;
		public byte[] HostKeyB { get { return _HostKeyB; } }
		/// <summary>
		/// Decodes HostKeyB with Charset again on every read, so the text always follows the
		/// current bytes and Charset.
		/// </summary>
		public string HostKey { get { return CertificateEncoder.ToText(HostKeyB, Charset); } }

		internal string _Fingerprint = null;
		public string Fingerprint { get { return _Fingerprint; } }

		internal string _KeyAlgorithm = null;
		public string KeyAlgorithm { get { return _KeyAlgorithm; } }

		internal bool _Accept = false;
		/// <summary>
		/// Defaults to false, so a handler that never sets it leaves false in place.
		/// </summary>
		public bool Accept {
			get { return _Accept; }
			set { _Accept = value; }
		}

	}

	public class SshellSSHStatusEventArgs : EventArgs {
		internal string Charset = null;

		internal string _Message = null;
		public string Message { get { return _Message; } }

	}

	public class SshellStderrEventArgs : EventArgs {
		internal string Charset = null;

		internal byte[] _TextB = null;
		public byte[] TextB { get { return _TextB; } }
		/// <summary>
		/// Decodes TextB again on each access. Cache the result when reading it repeatedly.
		/// </summary>
		public string Text { get { return CertificateEncoder.ToText(TextB, Charset); } }
	}

	public class SshellStdoutEventArgs : EventArgs {
		internal string Charset = null;

		internal byte[] _TextB = null;
		public byte[] TextB { get { return _TextB; } }
		/// <summary>
		/// Works the same way as the stderr Text property, decoding TextB with Charset on every
		/// read.
		/// </summary>
		public string Text { get { return CertificateEncoder.ToText(TextB, Charset); } }
	}

}
