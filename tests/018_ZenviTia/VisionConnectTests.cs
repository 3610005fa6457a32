using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public sealed class VisionConnectFixture : IDisposable
    {
        public readonly VConnectSite Site;

        public VisionConnectFixture()
        {
            ScratchRegistry.Ensure();
            Site = new VConnectSite("<vconnect>"
                + "<customer><acct>C100</acct><password>pw</password><name>Acme Dental</name></customer>"
                + "<subscription><acct>C100</acct><product>VISIONMICRO</product></subscription>"
                + "<product><product>A0</product><version>1.2.4</version><url>/downloads/a0/</url></product>"
                + "</vconnect>");
            Site.PointSetting(typeof(ZenviTia.VisionConnect), "VisionConnect.Properties.Settings", "VisionConnect_brisavel_com_VConnect");
        }

        public void Dispose()
        {
            Site.Dispose();
        }
    }

    public class VisionConnectTests : IClassFixture<VisionConnectFixture>
    {
        private readonly ZenviTia.VisionConnect vc = new ZenviTia.VisionConnect();
        private readonly VisionConnectFixture fx;

        public VisionConnectTests(VisionConnectFixture fixture)
        {
            fx = fixture;
        }

        [Fact]
        public void GetProductUrl_ReturnsTheServiceUrlOfTheProduct()
        {
            Assert.Equal("/downloads/a0/", vc.get_product_url("A0"));
            Assert.Equal("", vc.get_product_url("ZZ"));
        }

        [Fact]
        public void RegisterUser_ThenCheckUserFindsIt()
        {
            string acct = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            Assert.Equal("Not Found", vc.check_user(acct));
            Assert.Equal("Registered", vc.register_user(acct, "Smile Clinic", "1 Main St", "Springfield", "IL", "62701", "Ann", "US", "ann@example.org", ""));
            Assert.Equal("Found", vc.check_user(acct));
            Assert.Equal("Exists", vc.register_user(acct, "Other", "", "", "", "", "", "", "", ""));
        }

        [Fact]
        public void SubmitRequest_BothOverloadsAreFiledInTurn()
        {
            int first = int.Parse(vc.submit_request("C100", "Acme Dental", "bob", "support", "Printing", "Invoices do not print"));
            int second = int.Parse(vc.submit_request("C100", "bob", "support", "Backup", "Backup fails"));
            Assert.Equal(first + 1, second);
            XElement filed = XDocument.Load(fx.Site.StoreFile).Root.Elements("request").Single(r => (string)r.Element("id") == second.ToString());
            Assert.Equal("Acme Dental", (string)filed.Element("company"));
            Assert.Equal("Backup fails", (string)filed.Element("detail"));
        }

        [Fact]
        public void SubmitError_ThenCheckErrorFindsIt()
        {
            Assert.Equal("Not Found", vc.check_error("C100", 91, 120, "posting.prg", "1.2.3"));
            Assert.True(vc.submit_error("C100", 91, 120, "posting.prg", "1.2.3", "bob", "after month end"));
            Assert.Equal("Found", vc.check_error("C100", 91, 120, "posting.prg", "1.2.3"));
            Assert.True(vc.submit_error("C100", 91, 121, "posting.prg", "1.2.3", "bob"));
            Assert.Equal("Found", vc.check_error("C100", 91, 121, "posting.prg", "1.2.3"));
            Assert.Equal("Not Found", vc.check_error("C100", 91, 120, "posting.prg", "1.2.4"));
        }

        [Fact]
        public void ValidateProduct_AnswersFromTheSubscriptions()
        {
            Assert.Contains("Auth", vc.validateproduct("C100", "VISIONMICRO"));
            Assert.DoesNotContain("Auth", vc.validateproduct("C100", "VISIONPAYROLL"));
        }

        [Fact]
        public void RegUserAndPass_ComeFromTheMicroUpdaterKey_OrAreEmpty()
        {
            const string key = @"Software\Eltalio Corp\Micro Updater";
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key))
            {
                k.SetValue("username", "C100");
                k.SetValue("password", "pw");
            }
            Assert.Equal("C100", vc.getreguser());
            Assert.Equal("pw", vc.getregpass());
            Registry.LocalMachine.DeleteSubKeyTree(key);
            Assert.Equal("", vc.getreguser());
            Assert.Equal("", vc.getregpass());
        }

        [Fact]
        public void TwitterUpdate_PutIsReadBack_AndWrittenToTwitterUpdate()
        {
            string account = "alvoria" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string put = vc.put_twitter_update(account, "secret", "Version 1.2.4 is out");
            Assert.EndsWith(" : Version 1.2.4 is out", put);
            string read = vc.get_twitter_updates(account, "secret");
            Assert.Equal(put, read);
            string file = Directory.GetParent(Directory.GetCurrentDirectory()) + "/twitter.update";
            Assert.Contains("Version 1.2.4 is out", File.ReadAllText(file));
            File.Delete(file);
        }
    }
}
