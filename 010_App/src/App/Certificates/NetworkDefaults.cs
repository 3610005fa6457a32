/*
 * The address a server binds to when none is configured and the first socket could not be made.
 */
using System.Net;

namespace App.Certificates {
  internal sealed class NetworkDefaults {
    /// <summary>Any IPv4 address.</summary>
    public static IPAddress pw() {
      return IPAddress.Any;
    }
  }
}
