/*
 * Stores proxy settings (host, port, proxy type, user, password, authorization string and
 * auto-detect flag) in private fields behind get and set methods. The active flag written by
 * SetConnected gates every setter, and each one throws EngineException 211 while that flag is
 * true. Null strings are stored as SystemConstants.EmptyString. Setting the user or password
 * recomputes the authorization string from both, and setting the proxy type supplies a default
 * port when none is set.
 */
using System;

namespace App.Certificates {
	/// <summary>
	/// Proxy settings, which cannot be changed while SetConnected(true) is in effect.
	/// </summary>
	// Not sealed: its public wrapper tests it for IDisposable and IDescriptiveProps.
	internal class FirewallSettings : CloneableConstants {

		public FirewallSettings() {

		}
		
		// PROPERTIES
		public string GetAuthorization() {
			return strFirewallAuthorization;
		}

		public string GetHost() {
			return strFirewallHost;
		}

		public string GetPassword() {
			return strFirewallPassword;
		}

		public int GetPort() {
			return intFirewallPort;
		}

		public int GetProxyType() {
			return intFirewallType;
		}

		public string GetUser() {
			return strFirewallUser;
		}

    public bool GetAutoDetect() {
      return boolFirewallAutoDetect;
    }

    public void SetAuthorization(string value) {
			if (active) {
				throw new EngineException(211, "Cannot change Firewall Authorization while connected.");
			}
			
			// Stored as given, but a later SetUser or SetPassword replaces it with a value
			// computed from the credentials.
			strFirewallAuthorization = (value != null) ? value : App.Certificates.SystemConstants.EmptyString;
		}

		public void SetHost(string value) {
			if (active) {
				throw new EngineException(211, "Cannot change Firewall Host while connected.");
			}
			
			strFirewallHost = (value != null) ? value : App.Certificates.SystemConstants.EmptyString;
		}

		public void SetPassword(string value) {
			if (active) {
				throw new EngineException(211, "Cannot change Firewall Password while connected.");
			}
			
			strFirewallPassword = (value != null) ? value : App.Certificates.SystemConstants.EmptyString;
			UpdateAuthorization();
		}

    public void SetPort(int value) {
			if (active) {
				throw new EngineException(211, "Cannot change Firewall Port while connected.");
			}
			
			intFirewallPort = value;
		}

		public void SetProxyType(int value) {
			if (active) {
				throw new EngineException(211, "Cannot change Firewall Type while connected.");
			}

			intFirewallType = value;
			// Port 0 counts as unset, so a port set earlier is kept. With port 0, type 1 gets 80
			// and any other type gets 1080.
			if (intFirewallPort == 0) {
				intFirewallPort = (value == 1 ? 80 : 1080);
			}
		}

		public void SetUser(string value) {
			if (active) {
				throw new EngineException(211, "Cannot change Firewall User while connected.");
			}
			
			strFirewallUser = (value != null) ? value : App.Certificates.SystemConstants.EmptyString;
			UpdateAuthorization();
		}

    public void SetAutoDetect(bool value) {
      if (active) {
        throw new EngineException(211, "Cannot change Firewall AutoDetect while connected.");
      }

      boolFirewallAutoDetect = value;
    }

    // METHODS
    private void UpdateAuthorization() {

			// With both credentials empty the authorization is cleared rather than encoding a lone
			// colon. One empty side still encodes, so user "a" with no password gives "a:".
			if (strFirewallUser.Length == 0 && strFirewallPassword.Length == 0) {
        strFirewallAuthorization = App.Certificates.SystemConstants.EmptyString;
        return;
      }

      // The encoder gets a null first argument and serves only to transform the joined bytes:
      // Format 1, then Process(2), and its output bytes become the authorization string.
      ProxyConnection encoder = new ProxyConnection(null, new object());
			encoder.Format = 1;
			byte[] bytes = ByteSegments.GetBytes(strFirewallUser + ":" + strFirewallPassword);
			encoder.SetInput(bytes);
			
			try {
				// An EngineException from Process is caught, so SetUser and SetPassword do not
				// throw from encoding, and the string is built from whatever GetOutput holds.
				encoder.Process(2);
      } catch (EngineException ex) {
      }
      
			strFirewallAuthorization = ByteSegments.GetString(encoder.GetOutput());
		}

		public void SetConnected(bool value) {
			active = value;
		}

		// FIELDS
		private bool active = false;

		// PROPERTIES
		private string strFirewallAuthorization = "";
		private string strFirewallHost = "";
		private string strFirewallPassword = "";
		private int intFirewallPort = 0;
		private int intFirewallType = 0;
		private string strFirewallUser = "";
    private bool boolFirewallAutoDetect = false;
  }
}
