// Stands in for IIS / xsp4 (Debian's xsp4 4.2 does not start under Mono 6.8): serves the .asmx web services of a
// site folder (one-line .asmx files plus bin/ with the service assemblies) on 127.0.0.1 through Mono's own ASP.NET
// (System.Web.Hosting) behind an HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace AsmxHost
{
    /// <summary>
    /// Serves the site folder on http://127.0.0.1:port/. Use it in-process (<c>using (Server.Start(port, dir))</c>)
    /// or as a process: <c>mono AsmxHost.exe port dir [seconds]</c> (prints "ready" once it listens).
    /// </summary>
    public sealed class Server : IDisposable
    {
        private readonly Host host;

        private Server(Host host)
        {
            this.host = host;
        }

        /// <summary>Starts serving <paramref name="siteDir"/> on 127.0.0.1:<paramref name="port"/>.</summary>
        public static Server Start(int port, string siteDir)
        {
            siteDir = Path.GetFullPath(siteDir);
            // The ASP.NET app domain loads the host type from the site's bin folder.
            string bin = Path.Combine(siteDir, "bin");
            Directory.CreateDirectory(bin);
            string self = typeof(Server).Assembly.Location;
            File.Copy(self, Path.Combine(bin, Path.GetFileName(self)), true);
            Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", siteDir);
            host.Listen(port);
            return new Server(host);
        }

        /// <summary>
        /// Builds a scratch site holding <paramref name="asmxName"/> for the web service class
        /// <paramref name="service"/> (its assembly and the non-GAC assemblies it references go to bin/) and serves it.
        /// </summary>
        public static Server Serve(int port, string asmxName, Type service)
        {
            string site = Path.Combine(Path.GetTempPath(), "asmxhost_" + port);
            string bin = Path.Combine(site, "bin");
            Directory.CreateDirectory(bin);
            File.Copy(service.Assembly.Location, Path.Combine(bin, Path.GetFileName(service.Assembly.Location)), true);
            foreach (AssemblyName name in service.Assembly.GetReferencedAssemblies())
            {
                Assembly reference = Assembly.Load(name);
                if (!reference.GlobalAssemblyCache)
                    File.Copy(reference.Location, Path.Combine(bin, Path.GetFileName(reference.Location)), true);
            }
            File.WriteAllText(Path.Combine(site, asmxName), "<%@ WebService Class=\"" + service.FullName + "\" %>");
            return Start(port, site);
        }

        /// <summary>Stops the listener.</summary>
        public void Dispose()
        {
            this.host.Stop();
        }

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: AsmxHost.exe port siteDir [seconds]");
                return 2;
            }
            using (Start(int.Parse(args[0]), args[1]))
            {
                Console.WriteLine("ready");
                Console.Out.Flush();
                Thread.Sleep(args.Length > 2 ? int.Parse(args[2]) * 1000 : Timeout.Infinite);
            }
            return 0;
        }
    }

    /// <summary>Lives in the ASP.NET app domain; feeds each HttpListener request to HttpRuntime.</summary>
    public sealed class Host : MarshalByRefObject
    {
        private HttpListener listener;

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Listen(int port)
        {
            this.listener = new HttpListener();
            this.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            this.listener.Start();
            Thread thread = new Thread(this.Loop);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop()
        {
            this.listener.Close();
        }

        private void Loop()
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = this.listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(delegate { HttpRuntime.ProcessRequest(new ListenerWorkerRequest(context)); });
            }
        }
    }

    /// <summary>The request and response of one HttpListener exchange, as ASP.NET asks for them.</summary>
    internal sealed class ListenerWorkerRequest : SimpleWorkerRequest
    {
        private readonly HttpListenerContext context;

        public ListenerWorkerRequest(HttpListenerContext context)
            : base(context.Request.Url.AbsolutePath.TrimStart('/'), context.Request.Url.Query.TrimStart('?'), null)
        {
            this.context = context;
        }

        public override string GetHttpVerbName() { return this.context.Request.HttpMethod; }
        public override string GetHttpVersion() { return "HTTP/" + this.context.Request.ProtocolVersion; }
        public override string GetRawUrl() { return this.context.Request.RawUrl; }
        public override string GetUriPath() { return this.context.Request.Url.AbsolutePath; }
        public override string GetLocalAddress() { return this.context.Request.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return this.context.Request.LocalEndPoint.Port; }
        public override string GetRemoteAddress() { return this.context.Request.RemoteEndPoint.Address.ToString(); }
        public override int GetRemotePort() { return this.context.Request.RemoteEndPoint.Port; }
        public override string GetServerName() { return "127.0.0.1"; }

        public override string GetKnownRequestHeader(int index)
        {
            return this.context.Request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return this.context.Request.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> list = new List<string[]>();
            foreach (string name in this.context.Request.Headers.AllKeys)
            {
                if (GetKnownRequestHeaderIndex(name) < 0)
                    list.Add(new string[] { name, this.context.Request.Headers[name] });
            }
            return list.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return null; }
        public override bool IsEntireEntityBodyIsPreloaded() { return false; }

        public override int ReadEntityBody(byte[] buffer, int size)
        {
            return this.context.Request.InputStream.Read(buffer, 0, size);
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            this.context.Response.StatusCode = statusCode;
            this.context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            this.SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase))
                return;
            if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
                this.context.Response.ContentType = value;
            else
                this.context.Response.Headers[name] = value;
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            this.context.Response.OutputStream.Write(data, 0, length);
        }

        public override void FlushResponse(bool finalFlush) { }

        public override void EndOfRequest()
        {
            this.context.Response.OutputStream.Close();
            this.context.Response.Close();
        }
    }
}
