namespace App.Certificates {

/// <summary>
/// HMAC-MD5 for the default provider; the key is set afterwards through Key (CryptoUtil.SetHmacKey).
/// </summary>
internal sealed class HmacMd5Hash : System.Security.Cryptography.HMACMD5 {
}

}
