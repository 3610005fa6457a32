/*
 * Wraps one Kerberos object per instance. The constructor creates it, each instance method
 * forwards to it, and ReleaseResources disposes it. The static methods forward to Kerberos's
 * static credential-cache settings, which every instance shares. SshClient uses it for GSS-API
 * login in the order SetProtocol, optional SetCredentials, AcquireCredentials, repeated
 * Authenticate, SignData, then ReleaseResources in a finally block.
 */
namespace App.Certificates {
using System;
using nsoftware.Sys.Internal.Public;
using nsoftware;
internal sealed class KerberosCredentials {
  private Kerberos kerberos = null;
  public KerberosCredentials() {
    kerberos = new Kerberos();
  }
  /// <summary>
  /// Disposes the wrapped object, so the instance methods cannot be used afterwards; call this
  /// last.
  /// </summary>
  public void ReleaseResources() {
    kerberos.Dispose();
  }
  public static void SetCacheCredentials(bool value) {
    Kerberos.SetCacheCredentials(value);
  }
  public static bool GetCacheCredentials() {
    return Kerberos.GetCacheCredentials();
  }
  public static void ReleaseCachedCredentials() {
    Kerberos.ReleaseCachedCredentials();
  }
  public static int GetCredentialExpiration() {
    return Kerberos.GetCredentialExpiration();
  }
  public static void SetCredentialExpiration(int value) {
    Kerberos.SetCredentialExpiration(value);
  }
  public bool IsKerberos() {
    return kerberos.IsKerberos();
  }
  public void SetProtocol(string protocol) {
    kerberos.SetProtocol(protocol);
  }
  public void SetCredentials(string user, string domain, string password) {
    kerberos.SetCredentials(user, domain, password);
  }
  public void AcquireCredentials(string servicePrincipal, bool inbound) {
    kerberos.AcquireCredentials(servicePrincipal, inbound);
  }
  public string GetUserName() {
    return kerberos.GetUserName();
  }
  public System.IntPtr GetTokenHandle() {
    return kerberos.GetTokenHandle();
  }
  public void CloseTokenHandle(System.IntPtr handle) {
    kerberos.CloseTokenHandle(handle);
  }
  /// <summary>
  /// Returns true while another round trip is needed, with outputToken holding the token to send.
  /// SshClient passes a null inputToken on the first call.
  /// </summary>
  public bool Authenticate(string servicePrincipal, bool delegation, bool mutual, byte[] inputToken, out byte[] outputToken) {
    return kerberos.Authenticate(servicePrincipal, delegation, mutual, inputToken, out outputToken);
  }
  /// <summary>
  /// SshClient signs the GSS-API MIC data with this.
  /// </summary>
  public byte[] SignData(byte[] data) {
    return kerberos.Sign(data);
  }
  public void VerifySignature(byte[] data, byte[] signature) {
    kerberos.VerifySignature(data, signature);
  }
  public string GetDefaultRealm(string host) {
    return kerberos.GetDefaultRealm(host);
  }
}

}
