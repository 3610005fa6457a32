using System.Security.Cryptography;

namespace App.Certificates {

/// <summary>
/// Triple DES (EDE, 128 or 192-bit keys) of the default provider, for SSH 3des-cbc and 3des-ctr and
/// for PEM and PKCS#12 decryption. The transforms come from the framework's
/// TripleDESCryptoServiceProvider with this object's mode, padding and feedback size.
/// </summary>
internal sealed class TripleDesAlgorithm : TripleDES {
    public override ICryptoTransform CreateEncryptor(byte[] key, byte[] iv) {
        return CreateProvider().CreateEncryptor(key, iv);
    }
    public override ICryptoTransform CreateDecryptor(byte[] key, byte[] iv) {
        return CreateProvider().CreateDecryptor(key, iv);
    }
    public override void GenerateKey() {
        KeyValue = CryptoUtil.GenerateRandomBytes(KeySizeValue / 8);
    }
    public override void GenerateIV() {
        IVValue = CryptoUtil.GenerateRandomBytes(BlockSizeValue / 8);
    }
    /// <summary>
    /// A fresh provider per transform; it is not disposed, because a transform may read the
    /// provider's mode and padding while it runs.
    /// </summary>
    private TripleDESCryptoServiceProvider CreateProvider() {
        TripleDESCryptoServiceProvider provider = new TripleDESCryptoServiceProvider();
        provider.Mode = ModeValue;
        provider.Padding = PaddingValue;
        provider.FeedbackSize = FeedbackSizeValue;
        return provider;
    }
}

}
