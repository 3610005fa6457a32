namespace Tests
{
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading.Tasks;
    using telbeTo.Outbound;
    using Xunit;

    /// <summary>
    /// 004 telbeTo: building and sending an outbound fax request, asking for its status, and
    /// catching its disposition, against the fax-service stand-in.
    /// </summary>
    public class OutboundClientTests : IClassFixture<FaxServiceHost>
    {
        private readonly FaxServiceHost host;

        public OutboundClientTests(FaxServiceHost host)
        {
            this.host = host;
        }

        private static OutboundClient NewRequest()
        {
            OutboundClient client = new OutboundClient();
            client.SetAccountID("1001");
            client.SetUserName("acme");
            client.SetPassword("secret");
            client.SetRecipientName("John Doe");
            client.SetRecipientCompany("Example Ltd");
            client.SetRecipientFax("+1 (555) 010-0199");
            return client;
        }

        [Fact]
        public void PostsARequestThenAsksForItsStatus()
        {
            DocumentBundler documents = new DocumentBundler();
            byte[] pdf = { 0x25, 0x50, 0x44, 0x46, 0x2D, 0x31, 0x2E, 0x34 };
            documents.Add(pdf, "pdf");
            documents.Add("<html><body>Cover page</body></html>", ".xhtml");
            EmailBundler emails = new EmailBundler();
            emails.Add("ops@localhost", "Ops");
            OutboundClient client = NewRequest();
            client.SetXMLResponse(true);
            client.SetCustomerID("C-77");
            client.SetDocuments(documents);
            client.SetDispositionLevel("both");
            client.SetDispositionMethod("email");
            client.SetDispositionEmails(emails);

            client.PostRequest();

            Assert.True(client.IsGoodResponse(), client.GetErrorMessage());
            Assert.Equal("C-77", client.GetCustomerID());
            string docID = client.GetDOCID();
            Assert.Equal(pdf, File.ReadAllBytes(Path.Combine(host.Outbox, docID + "-1.pdf")));
            Assert.Equal("<html><body>Cover page</body></html>", File.ReadAllText(Path.Combine(host.Outbox, docID + "-2.xhtml")));

            client.PostStatus();

            Assert.True(client.IsGoodResponse(), client.GetErrorMessage());
            Assert.Equal(docID, client.GetDOCID());
            Assert.Equal("+15550100199", client.GetStatusFaxNumber());
            Assert.Equal("John Doe", client.GetStatusRecipientName());
            Assert.Equal("2", client.GetStatusPagesSent());
        }

        [Fact]
        public void KeepsTheDocumentsInTheOrderAdded()
        {
            DocumentBundler documents = new DocumentBundler();
            for (int n = 1; n <= 10; n++)
            {
                documents.Add("Page " + n, "xhtml");
            }
            java.util.Iterator keys = documents.Get().keySet().iterator();
            for (int n = 1; n <= 10; n++)
            {
                Assert.Equal(n.ToString(), keys.next());
            }
        }

        [Fact]
        public void KeepsAnHtmlReplyAsIs()
        {
            DocumentBundler documents = new DocumentBundler();
            documents.Add("Hello", "xhtml");
            OutboundClient client = NewRequest();
            client.SetPassword("wrong");
            client.SetDocuments(documents);

            client.PostRequest();

            Assert.False(client.IsXMLResponse());
            Assert.Contains("Invalid AccountID, UserName or Password", client.GetHTMLResponse());
            Assert.Null(client.GetTransmissionID());
        }

        [Fact]
        public void RefusesAPostDispositionWithoutUrl()
        {
            DocumentBundler documents = new DocumentBundler();
            documents.Add("Hello", "xhtml");
            OutboundClient client = NewRequest();
            client.SetDocuments(documents);
            client.SetDispositionLevel("BOTH");
            client.SetDispositionMethod("POST");

            Exception e = Assert.Throws<Exception>(() => client.PostRequest());
            Assert.Contains("requires a DispositionURL", e.Message);
        }

        [Fact]
        public async Task CatchesTheDispositionPostedToTheUrl()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/disposition/");
                listener.Start();
                Task<HttpListenerContext> posted = listener.GetContextAsync();
                DocumentBundler documents = new DocumentBundler();
                documents.Add("Hello", "xhtml");
                OutboundClient client = NewRequest();
                client.SetXMLResponse(true);
                client.SetTransmissionID("TX-1");
                client.SetDocuments(documents);
                client.SetDispositionLevel("BOTH");
                client.SetDispositionMethod("POST");
                client.SetDispositionURL("http://127.0.0.1:" + port + "/disposition/");

                client.PostRequest();

                Assert.True(await Task.WhenAny(posted, Task.Delay(10000)) == posted, "no disposition was posted");
                HttpListenerContext context = await posted;
                string xml = new StreamReader(context.Request.InputStream).ReadToEnd();
                context.Response.Close();
                DispositionCatcher disposition = new DispositionCatcher(xml);
                Assert.Equal("TX-1", disposition.GetTransmissionID());
                Assert.Equal(client.GetDOCID(), disposition.GetDOCID());
                Assert.Equal("+15550100199", disposition.GetFaxNumber());
                Assert.Equal("1", disposition.GetPagesSent());
            }
        }

        [Fact]
        public void ReadsADispositionThatDeclaresANamespace()
        {
            DispositionCatcher disposition = new DispositionCatcher("<Disposition xmlns=\"urn:fax\" TransmissionID=\"T1\" PagesSent=\"2\"/>");
            Assert.Equal("T1", disposition.GetTransmissionID());
            Assert.Equal("2", disposition.GetPagesSent());
        }

        [Fact]
        public void RefusesANullDocumentOrType()
        {
            DocumentBundler documents = new DocumentBundler();
            Assert.Throws<java.io.IOException>(() => documents.Add((string)null, "pdf"));
            Assert.Throws<java.io.IOException>(() => documents.Add(new byte[] { 1 }, null));
            Assert.Equal(0, documents.Size());
        }

        [Fact]
        public void RefusesADispositionWithAnUnknownAttribute()
        {
            java.lang.Exception e = Assert.Throws<java.lang.Exception>(() => new DispositionCatcher(
                "<Disposition UserName=\"acme\" TransmissionID=\"T1\" Foo=\"bar\"/>"));
            Assert.Contains("Foo", e.Message);
        }
    }
}
