using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using App.Certificates;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 010 engine crypto as the SSH session and the key stores reach it: the default CryptoProvider through
    /// CryptoUtil, the session's CreateCipher/TransformPacket, and BigNumber's Java BigInteger rules. The RSA
    /// key and its signature were made with openssl (1024-bit, "openssl dgst -sha1 -sign"; the session signs and checks ssh-rsa with SHA-1).
    /// </summary>
    public class CryptoTests
    {
        private const string RsaModulus =
            "c028252dce95f0f6d8bc0a73f4c82a97940aab4a99c8967269ad2e6d70dad657ced67930d0f06a450dedcc5b51bedf4e" +
            "f1b7e9d7fd5645f745bec9b6a2754c31c62bb4c01bf756bcfc2b02c375a8631a4d496b09ef41736cd62d8a65952b5045" +
            "2764a3d867a69e12c898ca3ca4306371ee1896f9f9c0d625456bf714e3d1829d";
        private const string RsaD =
            "3e54474b0679a881c967a5545b901a10b4da891957acb2f045cb01064ad71133c649d761b844639426a27de91928fab2" +
            "56c1bb3e6e546fb9778c1d4dfa8065c82772d32681d26e7599380be28f0c89de3825edad379fa6e80817ba247e4a5065" +
            "b8509de7e9edab1d33a0022abb4470d426d7625dfa4555c482a3e7eb27327619";
        private const string RsaP =
            "e5375e0f3962e1f23051bca9fa9e9a5a4e9a5cfd47725e18cad3678d61c2f116faa981eb0be72ea002104bac1ee7f782" +
            "6fceb0bf58db0ec84a07a72fd215c74b";
        private const string RsaQ =
            "d69c34480e23721e4d9338a0f2a1a11ef646bea091fa3697f3c06c28224604ab18662e90c0dca3512b005e41f01c2d1d" +
            "54c58994de14f5fe6524f006073ca4b7";
        private const string RsaDP =
            "7e2d184df11d099bb4158a7157506f4f3eeda23a9a55ce8e7f38184caf800c0ec635011b4e161888641a6c4d7745e1ed" +
            "9f767bbd19409cc68c59e22264d73039";
        private const string RsaDQ =
            "66c21c7673ee9cf1cd8b348e3c1f101ad729409579d028dbd126cda2d9e654cde7bce5870211a351761993085783e646" +
            "2914fcaf7f36e2229123829a2054f539";
        private const string RsaInverseQ =
            "16dee5ac01ec8c4872f6c2a37c44abc3fa78e86d969af7dab13c48cf911e2e0b466c097ebdc134d4aad468f87515eb66" +
            "cb2f57f876d517b1e2ab967d9246b93d";
        private const string SignedData = "hello ssh host key";
        private const string OpensslSha1Signature =
            "a4b50f0b82bfac36207823bfc8ffb4796aa98555c938063de667985178255f307fcd2c6d3b99e0f1e3164f8a0e23f369" +
            "aed339457012ebad2339c9d96853b23ec3d785cf681a7d1ec95d03244be6c6002649b00eb2a9b1c36248ca1d20974e6e" +
            "087dd69d3c93d0905a5ae19b086b0b43b1ec92d2cf7b0363a11f8e765945f157";

        private static byte[] Bytes(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
        }

        private static string Hex(byte[] data)
        {
            return BitConverter.ToString(data).Replace("-", "").ToLower();
        }

        [Theory]
        [InlineData("sha1", "a9993e364706816aba3e25717850c26c9cd0d89d")]
        [InlineData("sha-256", "ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad")]
        [InlineData("sha512", "ddaf35a193617abacc417349ae20413112e6fa4e89a97ea20a9eeee64b55d39a2192992a274fc1a836ba3c23a3feebbd454d4423643ce80e2a9ac94fa54ca49f")]
        public void HashNamesGiveKnownDigests(string name, string digest)
        {
            Assert.Equal(digest, Hex(CryptoUtil.CreateHashAlgorithm(name).ComputeHash(Encoding.ASCII.GetBytes("abc"))));
        }

        [Fact]
        public void HmacSha1MacsEveryPacketWithOneObject()
        {
            // As SshSessionBase does for "hmac-sha1": keyed once, then Initialize and the pieces per packet (RFC 2202 #1).
            KeyedHashAlgorithm mac = CryptoUtil.CreateKeyedHashAlgorithm("hmacsha1");
            CryptoUtil.SetHmacKey(mac, Enumerable.Repeat((byte)0x0b, 20).ToArray());
            byte[] data = Encoding.ASCII.GetBytes("Hi There");
            for (int packet = 0; packet < 2; packet++)
            {
                mac.Initialize();
                mac.TransformBlock(data, 0, 4, data, 0);
                mac.TransformBlock(data, 4, 4, data, 4);
                mac.TransformFinalBlock(new byte[0], 0, 0);
                Assert.Equal("b617318655057264e28bc0b6fb378c8ef146be00", Hex(CryptoUtil.GetHash(mac)));
            }
        }

        // AES-CBC: NIST SP 800-38A F.2.1; AES-CTR with a counter whose low word carries, and 3DES-CBC: made by "openssl enc -nopad".
        [Theory]
        [InlineData("aes128-cbc", "2b7e151628aed2a6abf7158809cf4f3c", "000102030405060708090a0b0c0d0e0f",
            "6bc1bee22e409f96e93d7e117393172aae2d8a571e03ac9c9eb76fac45af8e51", "7649abac8119b246cee98e9b12e9197d5086cb9b507219ee95db113a917678b2")]
        [InlineData("aes128-ctr", "2b7e151628aed2a6abf7158809cf4f3c", "000102030405060708090a0bffffffff",
            "6bc1bee22e409f96e93d7e117393172aae2d8a571e03ac9c9eb76fac45af8e51", "d6767e0d6731e6d4155590a00501ebde40d514c38ac2a4b62cca223cd0517131")]
        [InlineData("3des-cbc", "0123456789abcdeffedcba987654321089abcdef01234567", "1122334455667788",
            "5353482d322e302d336465732d63626320626c6f636b20746573742033326279", "6fac0d219ff6e86bdcda48b359612462f408374cd09332b281535c2d8afbd016")]
        public void SessionCiphersEncryptAndDecryptPackets(string cipher, string key, string iv, string plain, string encrypted)
        {
            SshClient session = new SshClient(null, new object());
            ICryptoTransform encryptor = session.CreateCipher(cipher, 1, Bytes(key), Bytes(iv));
            byte[] output = new byte[plain.Length / 2];
            session.TransformPacket(encryptor, session.CounterOut, Bytes(plain), 0, output.Length, output, 0);
            Assert.Equal(encrypted, Hex(output));
            ICryptoTransform decryptor = session.CreateCipher(cipher, 0, Bytes(key), Bytes(iv));
            session.TransformPacket(decryptor, session.CounterIn, Bytes(encrypted), 0, output.Length, output, 0);
            Assert.Equal(plain, Hex(output));
        }

        [Fact]
        public void AesTransformStartsEachMessageFromItsIv()
        {
            // NIST SP 800-38A F.2.1, first block: a reusable transform starts every message from its IV.
            SymmetricAlgorithm aes = CryptoUtil.CreateSymmetricAlgorithm("aes");
            CryptoUtil.SetMode(aes, CipherMode.CBC);
            CryptoUtil.SetPadding(aes, PaddingMode.None);
            ICryptoTransform encryptor = aes.CreateEncryptor(Bytes("2b7e151628aed2a6abf7158809cf4f3c"), Bytes("000102030405060708090a0b0c0d0e0f"));
            ICryptoTransform decryptor = aes.CreateDecryptor(Bytes("2b7e151628aed2a6abf7158809cf4f3c"), Bytes("000102030405060708090a0b0c0d0e0f"));
            for (int message = 0; message < 2; message++)
            {
                Assert.Equal("7649abac8119b246cee98e9b12e9197d", Hex(encryptor.TransformFinalBlock(Bytes("6bc1bee22e409f96e93d7e117393172a"), 0, 16)));
                Assert.Equal("6bc1bee22e409f96e93d7e117393172a", Hex(decryptor.TransformFinalBlock(Bytes("7649abac8119b246cee98e9b12e9197d"), 0, 16)));
            }
        }

        [Fact]
        public void OpensslRsaSignatureVerifies()
        {
            RSAParameters key = new RSAParameters { Modulus = Bytes(RsaModulus), Exponent = Bytes("010001") };
            byte[] data = Encoding.ASCII.GetBytes(SignedData);
            Assert.True(CryptoUtil.VerifyData(key, Bytes(OpensslSha1Signature), data, "SHA1"));
            Assert.False(CryptoUtil.VerifyData(key, Bytes(OpensslSha1Signature), data, "SHA256"));
            byte[] tampered = Bytes(OpensslSha1Signature);
            tampered[10] ^= 1;
            Assert.False(CryptoUtil.VerifyData(key, tampered, data, "SHA1"));
        }

        [Fact]
        public void RsaSignatureEqualsOpenssls()
        {
            RSAParameters key = new RSAParameters { Modulus = Bytes(RsaModulus), Exponent = Bytes("010001"), D = Bytes(RsaD),
                P = Bytes(RsaP), Q = Bytes(RsaQ), DP = Bytes(RsaDP), DQ = Bytes(RsaDQ), InverseQ = Bytes(RsaInverseQ) };
            Assert.Equal(OpensslSha1Signature, Hex(CryptoUtil.SignData(key, Encoding.ASCII.GetBytes(SignedData), "SHA1")));
        }

        [Fact]
        public void BigNumberUsesJavaBytes()
        {
            Assert.Equal("-1", new BigNumber(new byte[] { 0xFF }).ToRadixString(10));
            Assert.Equal("255", new BigNumber(new byte[] { 0x00, 0xFF }).ToRadixString(10));
            Assert.Equal("0080", Hex(new BigNumber(1, new byte[] { 0x80 }).ToByteArray()));
            Assert.Equal("ff7f", Hex(new BigNumber(-1, new byte[] { 0x81 }).ToByteArray()));
            Assert.Equal("80", Hex(CryptoUtil.GetValueBytes(new BigNumber(1, new byte[] { 0x80 }))));
        }

        [Fact]
        public void BigNumberModPowFollowsJava()
        {
            BigNumber seven = new BigNumber("7", 10);
            Assert.Equal("5", new BigNumber("3", 10).ModPow(new BigNumber("-1", 10), seven).ToRadixString(10));
            Assert.Equal("4", new BigNumber("-3", 10).ModPow(BigNumber.iw, seven).ToRadixString(10));
            Assert.Throws<ArithmeticException>(() => new BigNumber("2", 10).ModPow(new BigNumber("-1", 10), new BigNumber("4", 10)));
        }
    }
}
