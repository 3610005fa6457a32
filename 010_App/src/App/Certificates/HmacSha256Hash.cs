namespace App.Certificates {

/// <summary>
/// HMAC-SHA256 for the default provider; the key is set afterwards through Key (CryptoUtil.SetHmacKey).
/// </summary>
internal sealed class HmacSha256Hash : System.Security.Cryptography.HMACSHA256 {
}

}
