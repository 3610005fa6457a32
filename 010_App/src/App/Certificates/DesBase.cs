using System.Security.Cryptography;

namespace App.Certificates {

/// <summary>
/// Base of the 64-bit block ciphers CheckedDes (DES) and Rc2Cipher (RC2). Key and IV pass through
/// SetKey and w, so a subclass can check a key before it is kept (CheckedDes refuses weak and
/// semi-weak keys), also when a caller assigns Key.
/// </summary>
internal abstract class DesBase : SymmetricAlgorithm {
    public override byte[] Key {
        get { return base.Key; }
        set { SetKey(value); }
    }
    public override byte[] IV {
        get { return base.IV; }
        set { w(value); }
    }
    /// <summary>
    /// Keeps a copy of the key and takes its length as the key size; a length outside the legal
    /// sizes throws.
    /// </summary>
    public virtual void SetKey(byte[] key) {
        if (key == null)
            throw new System.ArgumentNullException("key");
        if (!ValidKeySize(key.Length * 8))
            throw new CryptographicException("Specified key is not a valid size for this algorithm.");
        KeyValue = (byte[])key.Clone();
        KeySizeValue = key.Length * 8;
    }
    /// <summary>
    /// Keeps a copy of the IV, which must be one block long (8 bytes).
    /// </summary>
    public void w(byte[] iv) {
        if (iv == null)
            throw new System.ArgumentNullException("iv");
        if (iv.Length != BlockSizeValue / 8)
            throw new CryptographicException("Specified initialization vector (IV) does not match the block size for this algorithm.");
        IVValue = (byte[])iv.Clone();
    }
}

}
