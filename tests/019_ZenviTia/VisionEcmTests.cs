namespace Tests
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Xml;
    using MimeKit;
    using Xunit;
    using ZenviTia;

    public class VisionEcmTests : IClassFixture<VisionEcmHosts>
    {
        private readonly VisionEcmHosts hosts;

        public VisionEcmTests(VisionEcmHosts hosts)
        {
            this.hosts = hosts;
        }

        private VisionEcm FaxReader(string password)
        {
            return new VisionEcm
            {
                ecm_faxserver = "127.0.0.1",
                ecm_faxport = hosts.ImapPort,
                ecm_faxuser = "faxuser",
                ecm_faxpass = password,
                ecm_tempdir = Path.Combine(hosts.Dir, "attach"),
            };
        }

        [Fact]
        public void SendDeliversHtmlMailWithAttachmentsToEveryRecipient()
        {
            string file = Path.Combine(hosts.Dir, "scan.pdf");
            File.WriteAllText(file, "%PDF-1.4\n");
            var ecm = new VisionEcm
            {
                ecm_server = "127.0.0.1",
                ecm_serverport = hosts.SmtpPort,
                ecm_mailfrom = "ecm@vision.example",
                ecm_mailsubject = "Invoice 42",
                ecm_mailbody = "<b>Invoice</b>",
            };
            ecm.connect();
            ecm.createmail();
            ecm.attach(file, "invoice.pdf");
            ecm.attach(file);
            ecm.add_recipient("to@example.com");
            ecm.add_cc("cc@example.com");
            ecm.add_bcc("bcc@example.com");
            ecm.set_delivery(false);

            // A send that failed (no server on the port) does not mark the next, delivered one as failed.
            ecm.ecm_serverport = VisionEcmHosts.FreePort();
            ecm.connect();
            Assert.True(ecm.Send());
            ecm.ecm_serverport = hosts.SmtpPort;
            ecm.connect();
            Assert.False(ecm.Send(), ecm.ecm_mailerror);

            string newDir = Path.Combine(hosts.SmtpMaildir, "new");
            for (int i = 0; i < 100 && (!Directory.Exists(newDir) || Directory.GetFiles(newDir).Length == 0); i++)
            {
                Thread.Sleep(100);
            }
            MimeMessage got = MimeMessage.Load(Directory.GetFiles(newDir).Single());
            Assert.Equal(new[] { "bcc@example.com", "cc@example.com", "to@example.com" },
                got.Headers["X-RcptTo"].Split(',').Select(a => a.Trim()).OrderBy(a => a));
            Assert.Equal("ecm@vision.example", got.From.Mailboxes.Single().Address);
            Assert.Equal("cc@example.com", got.Cc.Mailboxes.Single().Address);
            Assert.Equal("Invoice 42", got.Subject);
            Assert.Equal("<b>Invoice</b>", got.HtmlBody.Trim());
            MimePart[] parts = got.Attachments.OfType<MimePart>().ToArray();
            Assert.Equal(new[] { "invoice.pdf", "scan.pdf" }, parts.Select(p => p.FileName));
            Assert.All(parts, p => Assert.Equal("application/octet-stream", p.ContentType.MimeType));
        }

        [Fact]
        public void SendToClosedPortReportsTheError()
        {
            var ecm = new VisionEcm { ecm_server = "127.0.0.1", ecm_serverport = VisionEcmHosts.FreePort(), ecm_mailfrom = "ecm@vision.example" };
            ecm.connect();
            ecm.createmail();
            ecm.add_recipient("to@example.com");

            Assert.True(ecm.Send());
            Assert.NotEqual("", ecm.ecm_mailerror);
        }

        [Fact]
        public void GetMessageCollectionReturnsUnseenFaxesSavesAttachmentsAndMarksThemSeen()
        {
            VisionEcm ecm = FaxReader("faxpass");

            var xml = new XmlDocument();
            xml.LoadXml(ecm.getMessageCollection("INBOX", "UNSEEN"));

            XmlNode message = xml.SelectSingleNode("/Mail/Messages[@MessageType='Email']");
            Assert.Equal("fax-1@gateway.example", message["MessageID"].InnerText);
            Assert.Equal("fax@gateway.example", message["FromAddress"].InnerText);
            Assert.Equal("Fax Gateway", message["FromName"].InnerText);
            Assert.Equal("Fax from 5550199", message["Subject"].InnerText);
            Assert.Equal("<p>A fax of 1 page.</p>", message["HtmlBody"].InnerText.Trim());
            Assert.Equal("A fax of 1 page.", message["TextBody"].InnerText.Trim());
            // The attachment named "../evil.pdf" would land outside ecm_tempdir: neither listed nor saved.
            XmlNode attachment = message.SelectSingleNode("Attachments/Attachment");
            Assert.Single(message.SelectNodes("Attachments/Attachment").Cast<XmlNode>());
            Assert.Equal("fax.pdf", attachment["FileName"].InnerText);
            Assert.Equal("application/pdf", attachment["FileType"].InnerText);
            Assert.Equal("base64", attachment["FileEncoding"].InnerText);
            Assert.Equal(ecm.ecm_tempdir + @"\fax.pdf", attachment["FileData"].InnerText);
            Assert.Equal("%PDF-1.4\n", File.ReadAllText(Path.Combine(ecm.ecm_tempdir, "fax.pdf")));
            Assert.False(File.Exists(Path.Combine(hosts.Dir, "evil.pdf")));

            Assert.Equal("<?xml version=\"1.0\"?><Mail />", ecm.getMessageCollection("INBOX", "UNSEEN"));
        }

        [Fact]
        public void GetMessageCollectionWithWrongPasswordFailsLogin()
        {
            Assert.Equal("02:Login Failed", FaxReader("wrong").getMessageCollection("INBOX", "ALL"));
        }

        [Fact]
        public void GetMessageCollectionWithNoServerFailsConnection()
        {
            VisionEcm ecm = FaxReader("faxpass");
            ecm.ecm_faxport = VisionEcmHosts.FreePort();

            Assert.Equal("01:Connection Failed", ecm.getMessageCollection("INBOX", "ALL"));
        }

        [Fact]
        public void ObjectToXmlLeavesOutTheDefaultNamespaces()
        {
            Assert.Equal("<?xml version=\"1.0\" encoding=\"utf-16\"?>\n<ArrayOfString>\n  <string>fax</string>\n</ArrayOfString>",
                VisionEcm.ObjectToXml(new List<string> { "fax" }).Replace("\r\n", "\n"));
        }
    }
}
