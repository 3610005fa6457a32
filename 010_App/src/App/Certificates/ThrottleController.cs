/*
 * Process-wide throttle state of the servers: whether a throttle limit is in force, and the local
 * host the last server was set to.
 */
namespace App.Certificates {
  internal sealed class ThrottleController {
    private static bool enabled = false;
    private static string localHost = "";

    public static void SetEnabled(bool value) {
      enabled = value;
    }

    public static void JV(string host) {
      localHost = host;
    }
  }
}
