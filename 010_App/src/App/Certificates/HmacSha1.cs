namespace App.Certificates {

/// <summary>
/// HMAC-SHA1 for the default provider and the PKCS#12 MAC; the framework's HMACSHA1 does the work.
/// The SSH MAC path sets the key afterwards through Key (CryptoUtil.SetHmacKey).
/// </summary>
internal sealed class HmacSha1 : System.Security.Cryptography.HMACSHA1 {
    public HmacSha1() {
    }
    public HmacSha1(byte[] key) : base(key) {
    }
}

}
