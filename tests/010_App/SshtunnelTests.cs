using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using nsoftware.RaldaRix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Local port forwarding (Sshtunnel over PortForwarder): each connection accepted on the local
    /// port goes through the test sshd on a direct-tcpip channel to a TCP echo target on 127.0.0.1.
    /// </summary>
    public class SshtunnelTests : IClassFixture<SshServerFixture>
    {
        private readonly SshServerFixture server;

        public SshtunnelTests(SshServerFixture server)
        {
            this.server = server;
        }

        /// <summary>The log so far, read under its lock, as the tunnel's threads may still add to it.</summary>
        private static string Joined(List<string> log)
        {
            lock (log) return string.Join(", ", log);
        }

        private Sshtunnel Listen(int forwardPort, List<string> log)
        {
            Sshtunnel tunnel = new Sshtunnel();
            tunnel.OnSSHServerAuthentication += (s, e) => e.Accept = true;
            tunnel.OnConnected += (s, e) => { lock (log) log.Add("connected " + e.ConnectionId); };
            tunnel.OnDisconnected += (s, e) => { lock (log) log.Add("disconnected " + e.ConnectionId); };
            tunnel.OnError += (s, e) => { lock (log) log.Add("error " + e.ErrorCode); };
            tunnel.SSHUser = SshServerFixture.User;
            tunnel.SSHPassword = SshServerFixture.Password;
            tunnel.SSHHost = SshServerFixture.Host;
            tunnel.SSHPort = server.Port;
            tunnel.SSHForwardHost = SshServerFixture.Host;
            tunnel.SSHForwardPort = forwardPort;
            tunnel.LocalHost = SshServerFixture.Host;
            tunnel.Listening = true;
            return tunnel;
        }

        private static bool WaitFor(Func<bool> done, Sshtunnel tunnel)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            while (!done() && DateTime.UtcNow < end)
            {
                tunnel.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        /// <summary>
        /// A TCP echo target on 127.0.0.1 for one connection; returns its port.
        /// </summary>
        private static TcpListener StartEcho()
        {
            TcpListener echo = new TcpListener(IPAddress.Loopback, 0);
            echo.Start();
            new Thread(() =>
            {
                using (TcpClient peer = echo.AcceptTcpClient())
                {
                    NetworkStream s = peer.GetStream();
                    byte[] b = new byte[4096];
                    int n;
                    while ((n = s.Read(b, 0, b.Length)) > 0) s.Write(b, 0, n);
                }
            }) { IsBackground = true }.Start();
            return echo;
        }

        private static byte[] ReadAll(NetworkStream stream, int length)
        {
            byte[] reply = new byte[length];
            int got = 0, count;
            while (got < length && (count = stream.Read(reply, got, length - got)) > 0) got += count;
            return reply;
        }

        [Fact]
        public void BytesSentToTheLocalPort_ComeBackFromTheEchoTarget()
        {
            TcpListener echo = StartEcho();
            List<string> log = new List<string>();
            Sshtunnel tunnel = Listen(((IPEndPoint)echo.LocalEndpoint).Port, log);
            try
            {
                using (TcpClient client = new TcpClient(SshServerFixture.Host, tunnel.LocalPort))
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 10000;
                    byte[] sent = Encoding.ASCII.GetBytes("through-the-tunnel");
                    stream.Write(sent, 0, sent.Length);
                    Assert.Equal(sent, ReadAll(stream, sent.Length));
                    // The open connection, copied out of Connections (ToArray goes through CopyTo).
                    Assert.Single(tunnel.Connections.ToArray());
                }
                Assert.True(WaitFor(() => { lock (log) return log.Count == 2; }, tunnel), Joined(log));
                Assert.StartsWith("connected ", log[0]);
                Assert.Equal("dis" + log[0], log[1]);
            }
            finally
            {
                tunnel.Listening = false;
                echo.Stop();
            }
        }

        [Fact]
        public void AClientThatReadsLate_StillGetsEveryByteBack()
        {
            // While the tunnel's write to this client is blocked, the bytes the client goes on
            // sending are held back; they must go through once the client reads again.
            byte[] sent = new byte[400000];
            new Random(3).NextBytes(sent);
            TcpListener echo = StartEcho();
            Sshtunnel tunnel = Listen(((IPEndPoint)echo.LocalEndpoint).Port, new List<string>());
            try
            {
                using (TcpClient client = new TcpClient(SshServerFixture.Host, tunnel.LocalPort))
                {
                    NetworkStream stream = client.GetStream();
                    stream.ReadTimeout = 10000;
                    new Thread(() => stream.Write(sent, 0, sent.Length)) { IsBackground = true }.Start();
                    Thread.Sleep(3000);
                    Assert.Equal(sent, ReadAll(stream, sent.Length));
                }
            }
            finally
            {
                tunnel.Listening = false;
                echo.Stop();
            }
        }

        [Fact]
        public void ATargetThatRefuses_ClosesTheLocalConnection_WithError1201()
        {
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int deadPort = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            List<string> log = new List<string>();
            Sshtunnel tunnel = Listen(deadPort, log);
            try
            {
                using (TcpClient client = new TcpClient(SshServerFixture.Host, tunnel.LocalPort))
                {
                    client.GetStream().ReadTimeout = 10000;
                    Assert.Equal(0, client.GetStream().Read(new byte[8], 0, 8));
                }
                Assert.True(WaitFor(() => { lock (log) return log.Contains("error 1201"); }, tunnel), Joined(log));
            }
            finally
            {
                tunnel.Listening = false;
            }
        }
    }
}
