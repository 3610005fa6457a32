using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ALVORIARestClient;
using RestSharp;
using Xunit;

namespace Tests
{
    /// <summary>
    /// An HttpListener on 127.0.0.1 that answers each request with what it received:
    /// the request line, the headers and the body.
    /// </summary>
    public class EchoHttpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Thread thread;
        public readonly string Url;

        public EchoHttpServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                var sb = new StringBuilder();
                sb.Append(ctx.Request.HttpMethod).Append(' ').Append(ctx.Request.RawUrl).Append('\n');
                foreach (string name in ctx.Request.Headers.AllKeys)
                    sb.Append(name).Append(": ").Append(ctx.Request.Headers[name]).Append('\n');
                sb.Append('\n');
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    sb.Append(reader.ReadToEnd());
                byte[] answer = Encoding.UTF8.GetBytes(sb.ToString());
                ctx.Response.ContentType = "text/plain";
                ctx.Response.OutputStream.Write(answer, 0, answer.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    public class RClientTests : IClassFixture<EchoHttpServer>
    {
        private readonly EchoHttpServer server;

        public RClientTests(EchoHttpServer server)
        {
            this.server = server;
        }

        private RClient Client(string method, string resource)
        {
            return new RClient { restUrl = server.Url, restResource = resource, method = method };
        }

        [Fact]
        public void GetSendsUrlSegmentParameterAndHeader()
        {
            var c = Client("GET", "items/{id}");
            c.init();
            c.addUrlSegment("id", "42");
            c.addParameter("q", "word");
            c.addHeader("X-Test", "yes");
            string body = c.execute();

            Assert.StartsWith("GET /items/42?q=word\n", body);
            Assert.Contains("X-Test: yes\n", body);
            Assert.Equal("OK", c.statuscode);
            Assert.Equal(HttpStatusCode.OK, ((IRestResponse)c.httpResponse).StatusCode);
        }

        [Fact]
        public void PostSendsXmlPayloadWithBasicCredentials()
        {
            var c = Client("POST", "orders");
            c.payload = "<order id=\"7\"/>";
            c.restUser = "alice";
            c.restPass = "secret";
            c.init();
            string body = c.execute();

            Assert.StartsWith("POST /orders\n", body);
            Assert.Contains("Content-Type: text/xml", body);
            Assert.Contains("Authorization: Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("alice:secret")) + "\n", body);
            Assert.EndsWith("\n\n<order id=\"7\"/>", body);
        }

        public class Item
        {
            public string Name { get; set; }
            public int Count { get; set; }
        }

        [Fact]
        public void PutSendsJsonBody()
        {
            var c = Client("PUT", "items/9");
            c.init();
            c.addBody(new Item { Name = "bolt", Count = 3 });
            string body = c.execute();

            Assert.StartsWith("PUT /items/9\n", body);
            Assert.Contains("Content-Type: application/json", body);
            Assert.EndsWith("\n\n{\"Name\":\"bolt\",\"Count\":3}", body);
        }

        [Fact]
        public void DeleteSendsDelete()
        {
            var c = Client("DELETE", "items/9");
            c.init();
            Assert.StartsWith("DELETE /items/9\n", c.execute());
        }

        [Fact]
        public void InitWithEmptyUrlThrows()
        {
            var c = Client("GET", "items");
            c.restUrl = "";
            Assert.Throws<UriFormatException>(() => c.init());
        }

        /// <summary>Runs inside the new domain: creates an RClient there and unloads the domain through it.</summary>
        private static void UnloadFromInside()
        {
            new RClient().UnloadApp();
        }

        private static bool IsUnloaded(AppDomain domain)
        {
            try { var name = domain.FriendlyName; return false; }
            catch (AppDomainUnloadedException) { return true; }
            // Mono may instead find the domain's remoting server gone.
            catch (System.Runtime.Remoting.RemotingException) { return true; }
        }

        [Fact]
        public void UnloadAppUnloadsTheDomainTheClientLivesIn()
        {
            AppDomain domain = AppDomain.CreateDomain("rclient", null, AppDomain.CurrentDomain.SetupInformation);
            // The domain unloads itself, so the call into it ends with the domain gone.
            Assert.Throws<AppDomainUnloadedException>(() => domain.DoCallBack(UnloadFromInside));
            // The unload finishes on another thread.
            for (int i = 0; i < 50 && !IsUnloaded(domain); i++)
                Thread.Sleep(100);
            Assert.True(IsUnloaded(domain));
        }
    }
}
