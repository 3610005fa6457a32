using System;
using System.Collections;

namespace CertificateInterop {
  /*
   * This is a global cache of existing credentials handles to Windows security credentials. This class is thread-safe only because we control the calling
   * code.
   */
  internal sealed class CredentialCache{
    private ArrayList entries = new ArrayList();

    public CredentialCache() {
    }

    //Adds an entry; lookups return it while it is valid.
    public void AddCredential(CredentialEntry entry) {
      lock (this) {
        this.entries.Add(entry);
      }
    }

    //Queries for a token under the key CredentialEntry.BuildKey gives. Returns a token.
    public CredentialEntry FindCredential(String serverName, String domainName, String packageName) {
      // Locks on the instance, which is the single static cache held by SecuritySession.
      lock (this) {
        string key = CredentialEntry.BuildKey(serverName, domainName, packageName);

        foreach (CredentialEntry entry in this.entries) {
          // Expired or invalidated entries are skipped. They stay in the list until RemoveExpired
          // runs.
          if (key == entry.GetKey() && entry.IsValid()) {
            return entry;
          }
        }

        return null;
      }
    }

    //Iterates set of known handles. Frees a handle if it is no longer valid or not in use.
    public void RemoveExpired() {
      lock (this) {
        // The loop walks backward so RemoveAt does not shift entries that have not been visited
        // yet.
        for (int k = entries.Count - 1; k >= 0; k--) {
          CredentialEntry h = (CredentialEntry)this.entries[k];

          // An entry is dropped when it has expired or when nobody holds a reference. An unused
          // entry is therefore freed even if it is still valid.
          if (!h.IsValid() || !h.IsInUse()) {
            this.entries.RemoveAt(k);

            // The entry is removed from the list before its handle is freed, so lookups in the
            // same lock cannot return a freed handle.
            h.FreeCredentials();
          }
        }
      }
    }
  }
}
