using System.Security.Cryptography;

namespace App.Certificates {

/// <summary>
/// Base of AesCore, the AES algorithm of the default provider: 128-bit blocks and 128, 192 or
/// 256-bit keys, CBC without padding by default. Its transforms are AesEncryptor and AesDecryptor,
/// which run AesCore's block functions; the SSH CTR modes use the ECB encryptor on the counter.
/// </summary>
internal abstract class AesBase : SymmetricAlgorithm {
    protected AesBase() {
        LegalKeySizesValue = new KeySizes[] { new KeySizes(128, 256, 64) };
        LegalBlockSizesValue = new KeySizes[] { new KeySizes(128, 128, 0) };
        BlockSizeValue = 128;
        FeedbackSizeValue = 128;
        KeySizeValue = 256;
        ModeValue = CipherMode.CBC;
        PaddingValue = PaddingMode.None;
    }
    public override ICryptoTransform CreateEncryptor(byte[] key, byte[] iv) {
        return new AesEncryptor(key, iv, ModeValue, PaddingValue);
    }
    public override ICryptoTransform CreateDecryptor(byte[] key, byte[] iv) {
        return new AesDecryptor(key, iv, ModeValue, PaddingValue);
    }
    public override void GenerateKey() {
        KeyValue = CryptoUtil.GenerateRandomBytes(KeySizeValue / 8);
    }
    public override void GenerateIV() {
        IVValue = CryptoUtil.GenerateRandomBytes(BlockSizeValue / 8);
    }
}

}
