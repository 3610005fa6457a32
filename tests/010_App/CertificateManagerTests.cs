using System;
using System.IO;
using System.Text;
using App.Certificates;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Certmgr's engine, CertificateManager, on Mono: the user store is Mono's X509Store and key
    /// containers are Mono's key-pair files, both under XDG_CONFIG_HOME, which points at a scratch
    /// folder here. openssl checks what it writes. The Certmgr component has no public member for
    /// these jobs yet, so the tests drive the engine.
    /// </summary>
    public class CertificateManagerTests : IDisposable
    {
        private static readonly string Scratch = Path.Combine(Path.GetTempPath(), "certmgr" + Guid.NewGuid().ToString("N"));
        private readonly string dir = Path.Combine(Scratch, Guid.NewGuid().ToString("N"));

        static CertificateManagerTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Scratch, "config"));
            AppDomain.CurrentDomain.DomainUnload += (s, e) => Directory.Delete(Scratch, true);
        }

        public CertificateManagerTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static CertificateManager UserStore()
        {
            CertificateManager mgr = new CertificateManager(null, new object());
            mgr.SetStoreType(0);
            mgr.SetStoreBytes(Encoding.ASCII.GetBytes("MY"));
            return mgr;
        }

        [Fact]
        public void SelfSignedCertificate_ExportedAsPemAndPfx_OpensslVerifiesAndReadsThem()
        {
            CertificateManager mgr = UserStore();
            string subject = "CN=Self " + Guid.NewGuid().ToString("N") + ", O=Probe";
            mgr.ImportCertificate(subject, 4711);
            string pem = Path.Combine(dir, "self.pem"), pfx = Path.Combine(dir, "self.pfx");
            mgr.ExportCertificate(pem);
            mgr.ProtectPrivateKey(pfx, "expw");
            Assert.Contains(": OK", CertificateTests.Openssl("verify -CAfile " + pem + " " + pem));
            Assert.Equal("1267", CertificateTests.OpensslField(pem, "-serial"));
            Assert.Equal(subject, CertificateTests.OpensslField(pem, "-subject -nameopt oneline").Replace(" = ", "="));
            string fromPfx = CertificateTests.Openssl("pkcs12 -in " + pfx + " -passin pass:expw -nokeys");
            Assert.Contains(File.ReadAllText(pem).Replace("\r", "").Trim(), fromPfx);
        }

        [Fact]
        public void DsaKey_ExportedAsOpenSshPublicKey_IsTheLineSshKeygenWrites()
        {
            string key = Path.Combine(dir, "dsa"), line = Path.Combine(dir, "dsa.line");
            int rc;
            SftpserverTests.Run("ssh-keygen", "-q -t dsa -m PEM -N \"\" -C \"\" -f " + key, out rc);
            CertificateManager mgr = new CertificateManager(null, new object());
            mgr.SetCertificate(new CertificateData(7, File.ReadAllBytes(key), "", "*"));
            mgr.ApplyConfigText("CertificateOutputFormat=OpenSSHPublicKey");
            mgr.ExportCertificate(line);
            Assert.Equal(File.ReadAllText(key + ".pub").Trim(), File.ReadAllText(line));
        }

        [Fact]
        public void SigningRequest_OpensslVerifiesItsSignature()
        {
            CertificateManager mgr = UserStore();
            string container = "req" + Guid.NewGuid().ToString("N");
            try
            {
                string csr = Path.Combine(dir, "req.pem");
                File.WriteAllText(csr, mgr.CreateCertificateRequest("CN=Requester, O=Probe", container));
                string output = CertificateTests.Openssl("req -in " + csr + " -noout -verify -subject -nameopt oneline");
                Assert.Contains("verify OK", output);
                Assert.Contains("CN = Requester, O = Probe", output);
            }
            finally
            {
                mgr.DeleteKeyContainer(container);
            }
        }
    }
}
