/*
 * Provides RC4 encrypt and decrypt entry points that do no work: both methods throw, whatever key
 * and data are passed.
 */
namespace App.Certificates
{
    using System;

    internal sealed class Rc4Stub
    {
        public static byte[] Encrypt(byte[] key, byte[] data)
        {
            throw new Exception("RC4 is not supported unless UseCryptoAPI is true.");
        }

        public static byte[] Decrypt(byte[] key, byte[] data)
        {
            throw new Exception("RC4 is not supported unless UseCryptoAPI is true.");
        }
    }
}
