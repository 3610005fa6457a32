using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using App.Certificates;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ChannelBase, the 010 engine's socket base, against TCP peers the tests start on 127.0.0.1: the client
    /// side as the SSH client engines drive it (host through SetBannerText, port through SetSocketTimeout,
    /// Jh then I to connect), the accept side through SocketServer, and the HTTP tunnel firewall.
    /// </summary>
    public class ChannelBaseTests
    {
        internal class Client : ChannelBase
        {
            public MemoryStream DataIn = new MemoryStream();
            public int ConnectedCode = -1;
            public int Disconnects;

            public Client() : base(null, new object())
            {
                SetReceiveEnabled(false);
                SetTimeout(10);
            }

            public override void f(byte[] data, bool eol) { lock (DataIn) DataIn.Write(data, 0, data.Length); }
            public override void OnStatusMessage(int code, string message) { ConnectedCode = code; }
            public override void OnDisconnect(int code, string description) { Disconnects++; }
            public string Text() { lock (DataIn) return Encoding.ASCII.GetString(DataIn.ToArray()); }

            public void Connect(string host, int port)
            {
                SetBannerText(host);
                SetSocketTimeout(port);
                lock (SyncRoot)
                {
                    Jh();
                    I(true, true);
                }
            }
        }

        internal class Events : ServerListener
        {
            public string Id;
            public int ConnectedCode = -1;
            public int Disconnects;
            public MemoryStream Data = new MemoryStream();
            public void OnConnected(string id, int code, string description) { Id = id; ConnectedCode = code; }
            public void OnConnectionRequest(string address, int port, bool[] accept) { }
            public void OnDataIn(string id, byte[] data, bool eol) { lock (Data) Data.Write(data, 0, data.Length); }
            public void OnDisconnected(string id, int code, string description) { Disconnects++; }
            public void OnError(string id, int code, string description) { }
            public void OnReadyToSend(string id) { }
        }

        private static void WaitUntil(Func<bool> done)
        {
            for (int i = 0; i < 250 && !done(); i++) Thread.Sleep(20);
        }

        // A one-shot peer: sends the greeting, hands on the first line it reads, then waits for the close.
        private static TcpListener Peer(string greeting, Action<string> lineRead)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            new Thread(() =>
            {
                using (TcpClient s = listener.AcceptTcpClient())
                {
                    NetworkStream ns = s.GetStream();
                    ns.Write(Encoding.ASCII.GetBytes(greeting), 0, greeting.Length);
                    StringBuilder line = new StringBuilder();
                    int b;
                    while ((b = ns.ReadByte()) >= 0) { line.Append((char)b); if (b == '\n') break; }
                    lineRead(line.ToString());
                    ns.ReadByte();
                }
            }).Start();
            return listener;
        }

        private static int PortOf(TcpListener listener)
        {
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        [Fact]
        public void ClientConnectsAndExchangesVersionLines()
        {
            string lineRead = null;
            TcpListener peer = Peer("banner\r\nSSH-2.0-Peer\r\nKEX", l => lineRead = l);
            Client c = new Client();
            c.Connect("127.0.0.1", PortOf(peer));
            lock (c.SyncRoot)
            {
                c.SendText("SSH-2.0-Engine");
                c.SetLineTerminator(CodecBase.CrLfBytes);
                c.SetLineMode(true);
                Assert.Equal("banner", c.ReadLine());
                Assert.Equal("SSH-2.0-Peer", c.ReadLine());
                c.SetLineMode(false);
                c.SetLineTerminator(CodecBase.EmptyBytes);
            }
            Thread.Sleep(200);
            Assert.Equal("", c.Text());   // held while receiving is off
            c.SetReceiveEnabled(true);
            WaitUntil(() => c.Text().Length == 3 && lineRead != null);
            Assert.Equal("KEX", c.Text());
            Assert.Equal("SSH-2.0-Engine\r\n", lineRead);
            Assert.Equal(0, c.ConnectedCode);
            c.I(false, false);
            Assert.False(c.IsConnected());
            Assert.Equal(1, c.Disconnects);
            peer.Stop();
        }

        [Fact]
        public void RefusedConnectThrows()
        {
            // A port bound but not listening refuses, and stays held so no other test takes it meanwhile.
            using (Socket closed = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                closed.Bind(new IPEndPoint(IPAddress.Loopback, 0));
                int port = ((IPEndPoint)closed.LocalEndPoint).Port;
                Client c = new Client();
                EngineException e = Assert.Throws<EngineException>(() => c.Connect("127.0.0.1", port));
                Assert.Equal(700, e.GetCode());
                Assert.Equal(700, c.ConnectedCode);
                Assert.False(c.IsConnected());
            }
        }

        [Fact]
        public void ServerAcceptsClient()
        {
            Events events = new Events();
            SocketServer server = new SocketServer(events, new object());
            server.SetLocalHost("127.0.0.1");
            server.SetLocalPort(0);
            server.StartListening(true);
            try
            {
                using (TcpClient client = new TcpClient("127.0.0.1", server.GetLocalPort()))
                {
                    NetworkStream ns = client.GetStream();
                    ns.Write(Encoding.ASCII.GetBytes("hello"), 0, 5);
                    WaitUntil(() => events.Data.Length == 5);
                    Assert.Equal(0, events.ConnectedCode);
                    Assert.Equal("hello", Encoding.ASCII.GetString(events.Data.ToArray()));
                    ((ChannelBase)server.GetConnections()[events.Id]).SetDataToSend(Encoding.ASCII.GetBytes("back"));
                    byte[] reply = new byte[4];
                    int n = 0;
                    ns.ReadTimeout = 5000;
                    while (n < 4) n += ns.Read(reply, n, 4 - n);
                    Assert.Equal("back", Encoding.ASCII.GetString(reply));
                }
                WaitUntil(() => events.Disconnects == 1);
                Assert.Equal(1, events.Disconnects);
                Assert.Empty(server.GetConnections());
            }
            finally
            {
                server.StartListening(false);
            }
        }

        [Fact]
        public void ConnectsThroughHttpTunnelFirewall()
        {
            string lineRead = null;
            TcpListener target = Peer("SSH-2.0-Target\r\n", l => lineRead = l);
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            string request = null;
            new Thread(() =>
            {
                using (TcpClient s = proxy.AcceptTcpClient())
                {
                    NetworkStream ns = s.GetStream();
                    StringBuilder head = new StringBuilder();
                    while (!head.ToString().EndsWith("\r\n\r\n")) head.Append((char)ns.ReadByte());
                    request = head.ToString();
                    byte[] ok = Encoding.ASCII.GetBytes("HTTP/1.0 200 Connection established\r\n\r\n");
                    ns.Write(ok, 0, ok.Length);
                    using (TcpClient up = new TcpClient("127.0.0.1", PortOf(target)))
                    {
                        NetworkStream us = up.GetStream();
                        byte[] buf = new byte[256];
                        int n = us.Read(buf, 0, buf.Length);
                        ns.Write(buf, 0, n);
                        n = ns.Read(buf, 0, buf.Length);
                        us.Write(buf, 0, n);
                        ns.ReadByte();
                    }
                }
            }).Start();
            Client c = new Client();
            FirewallSettings fw = new FirewallSettings();
            fw.SetProxyType(1);
            fw.SetHost("127.0.0.1");
            fw.SetPort(PortOf(proxy));
            fw.SetUser("u1");
            fw.SetPassword("p1");
            c.SetFirewall(fw);
            c.Connect("127.0.0.1", PortOf(target));
            lock (c.SyncRoot)
            {
                c.SetLineTerminator(CodecBase.CrLfBytes);
                c.SetLineMode(true);
                Assert.Equal("SSH-2.0-Target", c.ReadLine());
                c.SendText("SSH-2.0-Engine");
            }
            WaitUntil(() => lineRead != null);
            Assert.Equal("CONNECT 127.0.0.1:" + PortOf(target) + " HTTP/1.0\r\nProxy-Authorization: Basic dTE6cDE=\r\n\r\n", request);
            Assert.Equal("SSH-2.0-Engine\r\n", lineRead);
            Assert.Equal(PortOf(target), c.GetRemotePort());
            c.I(false, false);
            proxy.Stop();
            target.Stop();
        }
    }
}
