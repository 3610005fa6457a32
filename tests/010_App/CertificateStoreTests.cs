using System;
using System.IO;
using System.Text;
using nsoftware.RaldaRix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Keys and certificates loaded through the engine's stores (CertStoreBase, Pkcs12KeyStore):
    /// the SSH host-key blob every connection checks, PEM keys for public-key login and a PFX. The
    /// key material was made with ssh-keygen and openssl (1024-bit RSA, a self-signed certificate
    /// with serial 0x1234, "openssl pkcs12 -export -legacy").
    /// </summary>
    public class CertificateStoreTests
    {
        private const string SshPublicKeyLine = "ssh-rsa AAAAB3NzaC1yc2EAAAADAQABAAAAgQDGsWsZVsh4EbPO+0CaQc0l7gf7+ZtUdsK3Ekr8vK5QCuWxQ6JvX7K6gEmOoKSWktF1liSA2rMVwzkGADEgnoqkE8FJlkJcJm/o2i/k+Ng4w7IOY82DYBYYvctGhsKWQeuC8OxyIzFyw26USLJnFBFUF4y9d29jiLOSxPsOpZpgTQ== t";

        private const string PemKey =
            "-----BEGIN RSA PRIVATE KEY-----\n" +
            "MIICXAIBAAKBgQDGsWsZVsh4EbPO+0CaQc0l7gf7+ZtUdsK3Ekr8vK5QCuWxQ6Jv\n" +
            "X7K6gEmOoKSWktF1liSA2rMVwzkGADEgnoqkE8FJlkJcJm/o2i/k+Ng4w7IOY82D\n" +
            "YBYYvctGhsKWQeuC8OxyIzFyw26USLJnFBFUF4y9d29jiLOSxPsOpZpgTQIDAQAB\n" +
            "AoGADdcL4770xdBN2wwLSvNsa8jxy25ukGqZU5E1ofcumSq5JyjT5rgexfjrpsCv\n" +
            "1kExz+P+dO9G7CwmC7H1uhTxCS8gJ9oIuE2NE5pdd4SPldTOBZzRoZSHvBfZhHnT\n" +
            "V3vM0myTHfbXRQVRdSDpjUJpgyffu+TpplBv5ucZpyYXvqECQQD/tMwJu41QSYir\n" +
            "UaGpHZIgvVJByYejXdBzwtMYh4OJTOzMP+YVDNNgK1vhE23m0NV+neUzjjbOUiPA\n" +
            "cvIJq6FJAkEAxuvakrgjcb9ZpzWj7wsaIxq7oxhuBFCdGo5ZVa2uVQGb9AX2cG+p\n" +
            "9CS+lKuU2oxkuS88f3X+y2qcjbm6QtRK5QJBAOCOFJUDeMEmInhY0sAiMN7Bg8g0\n" +
            "RAJqc5IFaL5k21WrEVT5VIPt5H7S9Pf+yQfnI2XzIYIaBPVBWxY5m2Z0q8kCQDgV\n" +
            "28SuYl/54Z9Bgn0tlir7qJftlWdmC0WniQydMaAKGhyNadR9x19s1Mc6MXgFSYjl\n" +
            "BpuxeyuDXaygByI8lPkCQBu0MQWiObz/7OtUjXS6gFYrI1qpNMVDBI4/ALJrijKG\n" +
            "gDy3ZnZU19283bTeAsS0LsS+jo1Y3R8xQsvBD8HIC58=\n" +
            "-----END RSA PRIVATE KEY-----\n";

        private const string EncryptedPemKey =
            "-----BEGIN RSA PRIVATE KEY-----\n" +
            "Proc-Type: 4,ENCRYPTED\n" +
            "DEK-Info: DES-EDE3-CBC,FC39D09D1484F850\n" +
            "\n" +
            "ULc9NBPV9k6fblaZK0R/zA/hXvq3e3kXLzx4owTbuojb0FV34Etq3uiFIqyPrLqW\n" +
            "FAp0eC+Jt2djrFUz7vJJZIjzSSdrhaZ0WSNxVQqeBadb8k7MVX4bXg+eUOOThvpH\n" +
            "cAHhcHkWlaYrv+IP9Xq3DFMqvXwJoLYEWDKpAFhLQABVVMquanzYSIbydkBOzScd\n" +
            "GLHRLj25BhP+AmA2OmkbIgiiMv0ApSZxDjpO4JzpgqQmcz2Mto06ICWWSoFLQEKY\n" +
            "/CVtCd0BBc2Ju4xguVHTNHA4GLFfmVwUpTupDHSZ+YVfdj23DlMDbrWRytiM+7/e\n" +
            "wkVwunpiYFa4YkREL6OFNnPSLa1flE1GAKaLMgCbTLTB9k5lw1BBYfxhHvGoR0kf\n" +
            "YqktwPH0w1DFEa+ugNFpHc/nkNIbGC+dFtHs1yWC4ALG7lWFRwSOvPSda1JJ+dpN\n" +
            "Dbnl0I2DHrei4g2uNFbGpEdA+ygszPH9Hd+Km+xTHRfprfb0EB+w3N/KfnQt0V9W\n" +
            "CeeXfVwVV+q0Vjk0hatXrMUnQAnY0GmrtjR8y19mzlbwQV7+z6y7o1T1bQlaiwW7\n" +
            "G2jGzVONXTduEdE3KjfURqMmKV2n+2apyvEMt9MkVpDqtIGvrfUrm0qPNnSapNzi\n" +
            "tj94NkM5gRvWqIREYbWUEVPhqC8ga+WQrAsicOdHWKd0y3IiYdDZ0aXZ38BDBXUM\n" +
            "CE5Oid8H46VObChaAQq8tCmWSEQ+vI7OLQgluFAp2FvKwKoAapt8DH/l9/uk8Vtt\n" +
            "e9pLGSPdB6h+VVBvYtqsVJzupwsw+qPGNukEdQ6oBEenstGYoVOj6w==\n" +
            "-----END RSA PRIVATE KEY-----\n";

        private const string PfxBase64 =
            "MIIGcgIBAzCCBjgGCSqGSIb3DQEHAaCCBikEggYlMIIGITCCAv8GCSqGSIb3DQEHBqCCAvAwggLsAgEAMIIC5QYJKoZIhvcNAQcB" +
            "MBwGCiqGSIb3DQEMAQYwDgQIdOj71z+DSC4CAggAgIICuGfehEqWK3RnmDW7ZeHh/lybgDSNLzj5yD81V3096bxKjoLdFqRqhc44" +
            "uA2knZUW7wCxES4KjHlwHaR6J0dx0JsrAAFgPIXZ9296Z9LR0AGmfIA6GD6xcfifoSeb+/JYdiPTQesbQAeOGNRYU9fWaMxvN7Ee" +
            "1QNMc89Tca0h0hL05KcV3eyFuHTL/YLVCGnHXJW27gTgjLgVADtBFB230Ij8p30DZlEhgoPCNoYEYwuNv18DMv9riXLU75FV5DJy" +
            "JMv6QwXfINISrFgenoHuK5FLvvu2hVVV8Suzgwx8jaXS20zD2wg4TOb39NfglTOSfpq3yL8arfyHOkkAFkANALZUKqd5xTvOvRQw" +
            "Ke2lg5pwl43rLwy/GhTcYIOjC2zkxRragPyCgrJxSZ8xEeZcnd8jzXUBMiUX7Y7T4DsAcDhqKnavwRPbpnja+EmF4UOcl8oNKvY2" +
            "u0Tfa+mhqr/s71mnuPKW7Q04HqdGwqwC3lbW6bKPO5NWKalJMBJQxNNzrmYxMfa4z1oR9nM8nuRmEqgyISZaGmunLdeliza6wFVG" +
            "3tCZGAm6oHadE8A9JJC8goR04j0dIhVvLDoBXxdlIg04DdAlmS+bJCBF9VkDijn/9sTejxObxbUz+6Pcf0XQbApohQoiat9R9voF" +
            "+dHTmODwhHKeOGrj3TJi7hik6htAHK+/DAT4iv14ExRvzMY8oZqgm1X9ZpheD4JOXLMk5a0I4dqajaO1HTaq/XBOiaURbioVFOp+" +
            "3KPvUfNUnL2TYSreXzZCRHxjYBSc96SD7TkCupFSV6ANah7Nr941goRx212TmgkrwgTPPX7p7H2378MoGfA9YwxoWq4i9QyOSfTE" +
            "PeB0hZnMXMput+X77KLJQnvcPdQT5heZvCELZyrMn6F5ipewqh9iKLPyMnIg0klG6QpNEOYHwjCCAxoGCSqGSIb3DQEHAaCCAwsE" +
            "ggMHMIIDAzCCAv8GCyqGSIb3DQEMCgECoIICpjCCAqIwHAYKKoZIhvcNAQwBAzAOBAiOS7HgZbbfHwICCAAEggKAF2ythNiDlOUx" +
            "ps4fp5QI/H83Kg4BvxgIJetVq8kCkrDwnvt320SIuuX7yj1mtB5K6skgRK8+S72vajlzmSEuy7ote0oodt4c6iZ3YpyRvBpRmWFD" +
            "9fTER8vkWxCqf/x2CixSQ63sYCTb0MRRL+OKvtAgKhb7fVpqRJuDKgE0QegkCLSRRLkIqLJYuWcNm2yb5bUeoCvzQBKKsOK5In9x" +
            "MXrjzj/7QxIULyYMVGlzgLKhuAoFQ058YJUbeTGntxv6RpxjuWs/KUJySzlcJhgzlrPMz6+yxmtMcObv6Aq/Z7hw9z0+VhKl6aMv" +
            "/fzFoOXZDpZQ9nVKMFaISRWJSKovm+gNUK8U69wVgjCXYbuVN8bTsH7t84rhg+iK0KHxdYcOEpa84U0Yv73QpYS2KaevG14INL9f" +
            "NT3TXvc/hBgCYx/atov+X8kDf5gF/YaX6WScoiE9JC9XK7+BmD4/6qcXt0JSqvZAjgT+AKzEJAgqAgRjevF4ZmduHWutO5RlOV5M" +
            "MLmFGKHvkVdbgpe+cG6G8YRM+RBJGq693tQrBUAyDsRFBSqody7iEIfCu7AOsoT/UYViJUfCDMGbFyXvLd6BvosfB4QyADylnSPy" +
            "JBh1wYMFLlQjpsZrRh6hGHTCzRnWcUxGxz6ehk3EIlt0SxAiTxRswPyNuPAteTlreezk1nxEkb60+uNfRNBmJfRAO50lmmahYDpB" +
            "0wzja1Kd7mncvAj2JOjvMbxby7Nj0IqP9TxcmPhK+aWRaMPq4pGmgxuFXHeJUOqTgn/mI3SRbDxu8ifR/zBsNNfhMtp4GghhXNEl" +
            "5E+CP3BVjgjmSK8MAtfvQPgh9i31tA1Uv01nEqewhDFGMB8GCSqGSIb3DQEJFDESHhAAZgByAGkAZQBuAGQAbAB5MCMGCSqGSIb3" +
            "DQEJFTEWBBT0svBgUO8uhYNp7LwiPlKVnSUmWjAxMCEwCQYFKw4DAhoFAAQUGOzF476M2cOnDojqstk+OX+VopUECITFKpAjeo0Z" +
            "AgIIAA==";

        private static byte[] SshBlob()
        {
            return Convert.FromBase64String(SshPublicKeyLine.Split(' ')[1]);
        }

        [Fact]
        public void SshPublicKeyBlob_GivesKeyTypeBitsAndMd5Fingerprint()
        {
            Certificate key = new Certificate(CertStoreTypes.cstSSHPublicKeyBlob, SshBlob(), "", "");
            Assert.Equal("RSA_RSA", key.PublicKeyAlgorithm);
            Assert.Equal(1024, key.PublicKeyLength);
            // ssh-keygen -l -E md5: e3:5f:c9:46:dc:e9:1b:01:42:3e:d9:dc:95:6d:e5:6d
            Assert.Equal("e35fc946dce91b01423ed9dc956de56d", key.ThumbprintMD5);
            Assert.False(key.PrivateKeyAvailable);
        }

        [Fact]
        public void SshPublicKeyFile_ReadsTheOpenSshLine()
        {
            string file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, SshPublicKeyLine + "\n");
                Certificate fromFile = new Certificate(CertStoreTypes.cstSSHPublicKeyFile, file, "", "");
                Certificate fromBlob = new Certificate(CertStoreTypes.cstSSHPublicKeyBlob, SshBlob(), "", "");
                Assert.Equal(fromBlob.PublicKey, fromFile.PublicKey);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PemKey_HasPrivateKeyOfTheSshPublicKey()
        {
            Certificate key = new Certificate(CertStoreTypes.cstPEMKeyBlob, Encoding.ASCII.GetBytes(PemKey), "", "*");
            Assert.True(key.PrivateKeyAvailable);
            Assert.Equal(1024, key.PublicKeyLength);
            Certificate blob = new Certificate(CertStoreTypes.cstSSHPublicKeyBlob, SshBlob(), "", "");
            Assert.Equal(blob.PublicKey, key.PublicKey);
            // Set through the properties, with no store password set, the subject opens the store.
            Certificate set = new Certificate();
            set.StoreType = CertStoreTypes.cstPEMKeyBlob;
            set.StoreB = Encoding.ASCII.GetBytes(PemKey);
            set.Subject = "*";
            Assert.Equal(key.PublicKey, set.PublicKey);
        }

        [Fact]
        public void EncryptedPemKey_OpensWithItsPasswordOnly()
        {
            byte[] data = Encoding.ASCII.GetBytes(EncryptedPemKey);
            Certificate key = new Certificate(CertStoreTypes.cstPEMKeyBlob, data, "secret", "*");
            Assert.True(key.PrivateKeyAvailable);
            Assert.Equal(new Certificate(CertStoreTypes.cstPEMKeyBlob, Encoding.ASCII.GetBytes(PemKey), "", "*").PublicKey, key.PublicKey);
            Assert.ThrowsAny<Exception>(() => new Certificate(CertStoreTypes.cstPEMKeyBlob, data, "wrong", "*"));
        }

        [Fact]
        public void PfxBlob_GivesCertificateAndPrivateKey()
        {
            Certificate pfx = new Certificate(CertStoreTypes.cstPFXBlob, Convert.FromBase64String(PfxBase64), "pfxpass", "*");
            Assert.Equal("C=US, O=Test Org, CN=test.example", pfx.Subject);
            Assert.Equal("1234", pfx.SerialNumber);
            // openssl x509 -fingerprint -sha1
            Assert.Equal("f4b2f06050ef2e858369ecbc223e52959d25265a", pfx.ThumbprintSHA1);
            Assert.Equal(1024, pfx.PublicKeyLength);
            Assert.True(pfx.PrivateKeyAvailable);
        }
    }
}
