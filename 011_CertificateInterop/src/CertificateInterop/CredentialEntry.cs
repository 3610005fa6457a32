using System;
using nsoftware.Sys.Internal.Public;
using System.Runtime.CompilerServices;

namespace CertificateInterop {
  /*
   * This class stores a cached credentials handle for a security package.
   */
  internal sealed class CredentialEntry{
    private string key = null;
    private SecHandle credentialHandle = null;

    private int referenceCount = 0;
    private bool valid = false;

    private DateTime expires;

    private Object syncRoot;

    /*
     * A new entry holds the credential under the key of its user, domain and package. It counts as
     * valid only once SetValid(true) is called, and expires the cache lifetime after creation.
     */
    public CredentialEntry(string serverName, string domainName, string packageName, SecHandle credentialHandle) {
      this.key = BuildKey(serverName, domainName, packageName);
      this.credentialHandle = credentialHandle;
      this.syncRoot = new Object();
      this.expires = DateTime.Now.AddSeconds(SecuritySession.GetCacheLifetime());
    }

    public string GetKey() {
      return key;
    }
    public SecHandle GetCredentialHandle() {
      return credentialHandle;
    }

    public int AddReference() {
      lock (syncRoot) {
        // Returns the count after the increment; for example, a first reference returns 1.
        return referenceCount = referenceCount + 1;
      }
    }
    public void ReleaseReference() {
      lock (syncRoot) {
        referenceCount--;
      }
    }

    public bool IsInUse() {
      lock (syncRoot) {
        return referenceCount > 0;
      }
    }
    public void SetValid(bool value) {
      lock (syncRoot) {
        valid = value;
      }
    }
    public bool IsValid() {
      lock (syncRoot) {
        // Compares against local time, so expires must be set in local time as well.
        return valid && expires > (DateTime.Now);
      }
    }

    public static string BuildKey(string serverName, string domainName, string packageName) {
      // The server and domain parts are prefixed with their lengths, so parts that contain '-'
      // cannot run together.
      return String.Format("{0}:{1}-{2}:{3}-{4}", (serverName ?? "").Length, serverName, (domainName ?? "").Length, domainName, packageName);
    }

    /*
     * Frees a credential's managed resources, namely its credentials handle.
     */
    public void FreeCredentials() {
      lock (syncRoot) {
        // Clearing the handle makes repeated calls harmless and keeps the handle from being freed
        // twice.
        if (credentialHandle != null) {
          SecurityBase.FreeCredentialsHandle(credentialHandle);
          credentialHandle = null;
          valid = false;
        }
      }
    }
  }
}
