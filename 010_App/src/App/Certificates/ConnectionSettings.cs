using System;

namespace App.Certificates {
	/// <summary>
	/// Clone is a shallow memberwise copy. Since all fields are strings or values, a copy shares no
	/// mutable state.
	/// </summary>
	// Not sealed: its public wrapper tests it for IDisposable and IDescriptiveProps.
	internal class ConnectionSettings : CloneableConstants {

		protected internal string Host;

		public string GetHost() {
			return Host;
		}

		protected internal string Domain;

		public string GetDomain() {
			return Domain;
		}

		protected internal bool Secure;

		public bool IsSecure() {
			return Secure;
		}

		protected internal long Timeout;

		public long GetTimeout() {
			return Timeout;
		}

		protected internal string Label;

		public string GetLabel() {
			return Label;
		}

		public ConnectionSettings(string host, string domain, bool secure, long timeout, string label) {
			this.Host = host;
			this.Domain = domain;
			this.Secure = secure;
			this.Timeout = timeout;
			this.Label = label;
		}

		/// <summary>
		/// Default settings use empty strings, not null, so callers can test Length without a null
		/// check.
		/// </summary>
		public ConnectionSettings() {
			Host = "";
			Domain = "";
			Secure = false;
			Timeout = 0;
			Label = "";
		}

		public override Object Clone() {
			return this.MemberwiseClone();
		}
	}
}
