using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Tests
{
    /// <summary>
    /// The VConnect stand-in (stubs/VConnect) served by stubs/AsmxHost on a free loopback port from a scratch site whose
    /// store is seeded by the test; Files is the folder the update download server serves (022).
    /// </summary>
    public sealed class VConnectSite : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "vconnect_" + Guid.NewGuid().ToString("N"));
        public readonly string Files;
        public readonly string Url;
        private readonly AsmxHost.Server server;

        public VConnectSite(string storeXml)
        {
            string site = Path.Combine(Root, "site");
            Files = Path.Combine(Root, "files");
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            Directory.CreateDirectory(Path.Combine(site, "App_Data"));
            Directory.CreateDirectory(Files);
            File.Copy(typeof(VConnectStandIn.VConnect).Assembly.Location, Path.Combine(site, "bin", "VConnectService.dll"), true);
            File.WriteAllText(Path.Combine(site, "VConnect.asmx"), "<%@ WebService Class=\"VConnectStandIn.VConnect\" %>");
            File.WriteAllText(Path.Combine(site, "web.config"), "<configuration><appSettings>"
                + "<add key=\"VConnect.Data\" value=\"App_Data/vconnect.xml\" /><add key=\"VConnect.Files\" value=\"../files\" />"
                + "</appSettings></configuration>");
            File.WriteAllText(StoreFile, storeXml);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = AsmxHost.Server.Start(port, site);
            Url = "http://127.0.0.1:" + port + "/VConnect.asmx";
        }

        public string StoreFile
        {
            get { return Path.Combine(Root, "site", "App_Data", "vconnect.xml"); }
        }

        /// <summary>Points a part's web-service URL setting (internal Settings class) at the stand-in.</summary>
        public void PointSetting(Type typeInPart, string settingsType, string name)
        {
            object settings = typeInPart.Assembly.GetType(settingsType).GetProperty("Default").GetValue(null, null);
            ((ApplicationSettingsBase)settings)[name] = Url;
        }

        public void Dispose()
        {
            server.Dispose();
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    /// <summary>Mono's registry stands for the Windows one; keep it in a scratch folder (read once per process).</summary>
    public static class ScratchRegistry
    {
        public static void Ensure()
        {
            if (Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "registry_" + Guid.NewGuid().ToString("N")));
        }
    }
}
