using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using nsoftware.RaldaRix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Certificates made by openssl in a temp folder, loaded through the Certificate component and
    /// listed through Certmgr; each field is compared with what openssl prints.
    /// </summary>
    public class CertificateTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "certs" + Guid.NewGuid().ToString("N"));

        public CertificateTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        internal static string Openssl(string args)
        {
            int rc;
            string output = SftpserverTests.Run("openssl", args, out rc);
            Assert.True(rc == 0, "openssl " + args + ": " + output);
            return output;
        }

        /// <summary>The value openssl prints after "name=" for one -noout option.</summary>
        internal static string OpensslField(string file, string option)
        {
            string line = Openssl("x509 -in " + file + " -noout " + option).Trim();
            return line.Substring(line.IndexOf('=') + 1);
        }

        /// <summary>A self-signed certificate with key usages and alternative names, its key in
        /// traditional (PKCS#1) PEM form.</summary>
        private string NewCertificate(string name, string subject, string serial)
        {
            string key = Path.Combine(dir, name + ".key"), cert = Path.Combine(dir, name + ".crt");
            Openssl("req -x509 -newkey rsa:2048 -nodes -keyout " + key + ".p8 -out " + cert + " -subj \"" + subject + "\" -days 30 -set_serial " + serial +
                " -addext subjectAltName=DNS:probe.test,DNS:alt.probe.test -addext keyUsage=critical,digitalSignature,keyEncipherment" +
                " -addext extendedKeyUsage=serverAuth,clientAuth,2.999.1");
            Openssl("rsa -in " + key + ".p8 -traditional -out " + key);
            return cert;
        }

        private static string Hex(string fingerprint)
        {
            return fingerprint.Replace(":", "").ToLowerInvariant();
        }

        private static DateTime Date(string opensslDate)
        {
            return DateTime.ParseExact(opensslDate, "yyyy-MM-dd HH:mm:ss'Z'", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        private static DateTime LocalDate(string componentDate)
        {
            return DateTime.ParseExact(componentDate, "dd-MMM-yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal).ToUniversalTime();
        }

        [Fact]
        public void PemCertificateFile_FieldsMatchOpenssl()
        {
            string file = NewCertificate("probe", "/C=DE/O=Probe Org/CN=probe.test", "0x5A17");
            Certificate cert = new Certificate(file);
            Assert.Equal(OpensslField(file, "-subject -nameopt oneline").Replace(" = ", "="), cert.Subject);
            Assert.Equal(OpensslField(file, "-issuer -nameopt oneline").Replace(" = ", "="), cert.Issuer);
            Assert.Equal(OpensslField(file, "-serial"), cert.SerialNumber);
            Assert.Equal(Date(OpensslField(file, "-startdate -dateopt iso_8601")), LocalDate(cert.EffectiveDate));
            Assert.Equal(Date(OpensslField(file, "-enddate -dateopt iso_8601")), LocalDate(cert.ExpirationDate));
            Assert.Equal(Hex(OpensslField(file, "-fingerprint -sha1")), cert.ThumbprintSHA1);
            Assert.Equal(Hex(OpensslField(file, "-fingerprint -md5")), cert.ThumbprintMD5);
            Assert.Equal("RSA_RSA", cert.PublicKeyAlgorithm);
            Assert.Contains("Public-Key: (" + cert.PublicKeyLength + " bit)", Openssl("x509 -in " + file + " -noout -text"));
            Assert.Equal("V3", cert.Version);
            Assert.Equal("probe.test, alt.probe.test", cert.SubjectAltNames);
            Assert.Equal("1.3.6.1.5.5.7.3.1, 1.3.6.1.5.5.7.3.2, 2.999.1", cert.ExtendedKeyUsage);
            Assert.Equal(0x80 | 0x20, cert.UsageFlags); // digitalSignature, keyEncipherment
            Assert.False(cert.PrivateKeyAvailable);
        }

        [Fact]
        public void PfxFile_OpensWithItsPasswordOnly()
        {
            string cert = NewCertificate("pfx", "/CN=pfx.test", "7");
            string pfx = Path.Combine(dir, "pfx.pfx");
            Openssl("pkcs12 -export -legacy -in " + cert + " -inkey " + Path.Combine(dir, "pfx.key") + " -passout pass:right -out " + pfx);
            Certificate loaded = new Certificate(CertStoreTypes.cstPFXFile, pfx, "right", "*");
            Assert.True(loaded.PrivateKeyAvailable);
            Assert.Equal(Hex(OpensslField(cert, "-fingerprint -sha1")), loaded.ThumbprintSHA1);
            Assert.Throws<RaldaRixException>(() => new Certificate(CertStoreTypes.cstPFXFile, pfx, "wrong", "*"));
        }

        [Fact]
        public void P7bFile_OpensThroughTheStoreProperties_AndCertmgrListsIt()
        {
            string cert = NewCertificate("p7b", "/CN=p7b.test", "9");
            string p7b = Path.Combine(dir, "bundle.p7b");
            Openssl("crl2pkcs7 -nocrl -certfile " + cert + " -out " + p7b);
            Certificate loaded = new Certificate { StoreType = CertStoreTypes.cstP7BFile, Store = p7b, StorePassword = "", Subject = "*" };
            Assert.Equal(Hex(OpensslField(cert, "-fingerprint -sha1")), loaded.ThumbprintSHA1);
            List<string> listed = new List<string>();
            using (Certmgr mgr = new Certmgr())
            {
                mgr.OnCertList += (s, e) => listed.Add(e.CertSubject);
                mgr.CertStoreType = CertStoreTypes.cstP7BFile;
                mgr.CertStore = p7b;
                mgr.ListStoreCertificates();
            }
            Assert.Equal(new[] { "CN=p7b.test" }, listed.ToArray());
        }

        [Fact]
        public void Certmgr_ListsTheCertificatesOfAPemFile_WithTheOneItsKeyBelongsTo()
        {
            string first = NewCertificate("first", "/CN=first.test", "1");
            string second = NewCertificate("second", "/CN=second.test", "2");
            string bundle = Path.Combine(dir, "bundle.pem");
            File.WriteAllText(bundle, File.ReadAllText(first) + File.ReadAllText(Path.Combine(dir, "second.key")) + File.ReadAllText(second));
            List<string> listed = new List<string>();
            using (Certmgr mgr = new Certmgr())
            {
                mgr.OnCertList += (s, e) => listed.Add(e.CertSubject + " " + e.CertSerialNumber + " " + e.HasPrivateKey);
                mgr.CertStoreType = CertStoreTypes.cstPEMKeyFile;
                mgr.CertStore = bundle;
                string text = mgr.ListStoreCertificates();
                Assert.Equal(new[] { "CN=first.test 01 False", "CN=second.test 02 True" }, listed.ToArray());
                Assert.Equal(2, text.Trim().Split('\n').Length);
            }
        }
    }
}
