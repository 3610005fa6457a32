using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using nsoftware.RaldaRix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The shell (Sshell over SshellEngine), SCP (Scp over ScpCore) and reverse-tunnel
    /// (Sshreversetunnel over SshTunnelEngine) jobs, and the stderr of an exec (Sexec), against the
    /// test sshd on 127.0.0.1. Events arrive on the engine's receive thread, so the tests collect
    /// them under a lock and poll with DoEvents.
    /// </summary>
    public class ShellScpTunnelTests : IClassFixture<SshServerFixture>
    {
        private readonly SshServerFixture server;

        public ShellScpTunnelTests(SshServerFixture server)
        {
            this.server = server;
        }

        private static bool WaitFor(Func<bool> done, Action doEvents)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            while (!done() && DateTime.UtcNow < end)
            {
                doEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        private Sshell LogonShell(StringBuilder stdout)
        {
            Sshell shell = new Sshell();
            shell.OnSSHServerAuthentication += (s, e) => e.Accept = true;
            shell.OnStdout += (s, e) => { lock (stdout) stdout.Append(e.Text); };
            shell.SSHUser = SshServerFixture.User;
            shell.SSHPassword = SshServerFixture.Password;
            shell.SSHLogon(SshServerFixture.Host, server.Port);
            return shell;
        }

        [Fact]
        public void Shell_RunsCommandsInOneShell()
        {
            StringBuilder stdout = new StringBuilder();
            Sshell shell = LogonShell(stdout);
            Assert.True(shell.Connected);
            // The shell keeps its state between commands; the arithmetic shows the output is
            // the command's, not the terminal's echo of it.
            shell.Execute("X=40");
            shell.Execute("echo hello-$((X+2))");
            Assert.True(WaitFor(() => { lock (stdout) return stdout.ToString().Contains("hello-42"); }, shell.DoEvents), stdout.ToString());
            shell.SSHLogoff();
            Assert.False(shell.Connected);
        }

        [Fact]
        public void Shell_InterruptStopsTheRunningCommand_AndExitOpensANewShell()
        {
            StringBuilder stdout = new StringBuilder();
            Sshell shell = LogonShell(stdout);
            shell.Execute("sleep 30; echo after-$((5+5))");
            Thread.Sleep(500);
            shell.Interrupt();
            shell.Execute("echo alive-$((1+1))");
            Assert.True(WaitFor(() => { lock (stdout) return stdout.ToString().Contains("alive-2"); }, shell.DoEvents), stdout.ToString());
            Assert.DoesNotContain("after-10", stdout.ToString());

            shell.Execute("exit");
            Thread.Sleep(2000);
            shell.Execute("echo again-$((2+1))");
            Assert.True(WaitFor(() => { lock (stdout) return stdout.ToString().Contains("again-3"); }, shell.DoEvents), stdout.ToString());
            shell.SSHLogoff();
        }

        private Scp LogonScp()
        {
            Scp scp = new Scp();
            scp.OnSSHServerAuthentication += (s, e) => e.Accept = true;
            scp.SSHUser = SshServerFixture.User;
            scp.SSHPassword = SshServerFixture.Password;
            scp.SSHLogon(SshServerFixture.Host, server.Port);
            return scp;
        }

        private static string LocalFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "scp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void Scp_UploadThenDownload_CopiesTheFileWithItsMode()
        {
            string local = Path.Combine(LocalFolder(), "up.bin");
            byte[] data = new byte[100000];
            new Random(5).NextBytes(data);
            File.WriteAllBytes(local, data);
            string remote = server.NewRemoteFolder() + "/it's a copy.bin";

            Scp scp = LogonScp();
            long lastCount = 0;
            int starts = 0, ends = 0;
            scp.OnStartTransfer += (s, e) => starts++;
            scp.OnTransfer += (s, e) => lastCount = e.BytesTransferred;
            scp.OnEndTransfer += (s, e) => ends++;
            scp.LocalFile = local;
            scp.RemoteFile = remote;
            scp.FileMode = "0640";
            scp.Upload();
            Assert.Equal(data, File.ReadAllBytes(remote));
            Assert.Equal("640", Stat(remote));
            Assert.Equal(data.Length, lastCount);

            string back = Path.Combine(Path.GetDirectoryName(local), "down.bin");
            scp.LocalFile = back;
            scp.Download();
            scp.SSHLogoff();
            Assert.Equal(data, File.ReadAllBytes(back));
            Assert.Equal(2, starts);
            Assert.Equal(2, ends);
        }

        [Fact]
        public void Scp_Download_RefusesAnExistingLocalFile_AndReportsTheServersError()
        {
            string remote = server.NewRemoteFolder() + "/there.txt";
            File.WriteAllText(remote, "x");
            string local = Path.Combine(LocalFolder(), "exists.txt");
            File.WriteAllText(local, "keep");

            Scp scp = LogonScp();
            scp.LocalFile = local;
            scp.RemoteFile = remote;
            RaldaRixScpException refused = Assert.Throws<RaldaRixScpException>(() => scp.Download());
            Assert.Contains("Overwrite", refused.Message);
            Assert.Equal("keep", File.ReadAllText(local));

            scp.Overwrite = true;
            scp.RemoteFile = remote + ".missing";
            RaldaRixScpException missing = Assert.Throws<RaldaRixScpException>(() => scp.Download());
            Assert.Contains("No such file", missing.Message);
            scp.SSHLogoff();
        }

        [Fact]
        public void ReverseTunnel_RelaysAConnectionMadeToTheServersPort()
        {
            Sshreversetunnel tunnel = new Sshreversetunnel();
            bool refuse = false, eof = false, closed = false;
            tunnel.OnSSHServerAuthentication += (s, e) => e.Accept = true;
            tunnel.OnSSHChannelOpenRequest += (s, e) => e.Accept = !refuse;
            tunnel.OnSSHChannelData += (s, e) => tunnel.SendChannelData(e.ChannelId, Encoding.ASCII.GetBytes("pong:" + e.ChannelData));
            tunnel.OnSSHChannelEOF += (s, e) => { eof = true; tunnel.CloseChannel(e.ChannelId); };
            tunnel.OnSSHChannelClosed += (s, e) => closed = true;
            tunnel.SSHUser = SshServerFixture.User;
            tunnel.SSHPassword = SshServerFixture.Password;
            tunnel.SSHLogon(SshServerFixture.Host, server.Port);
            int port = FreePort();
            tunnel.RequestTcpIpForwarding(SshServerFixture.Host, port);

            using (TcpClient client = new TcpClient(SshServerFixture.Host, port))
            {
                NetworkStream stream = client.GetStream();
                stream.ReadTimeout = 10000;
                stream.Write(Encoding.ASCII.GetBytes("ping"), 0, 4);
                StringBuilder reply = new StringBuilder();
                byte[] buffer = new byte[64];
                int count;
                while (reply.Length < 9 && (count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    reply.Append(Encoding.ASCII.GetString(buffer, 0, count));
                Assert.Equal("pong:ping", reply.ToString());
            }
            Assert.True(WaitFor(() => closed, tunnel.DoEvents));
            Assert.True(eof);

            // A refused channel: the server drops the connection it accepted.
            refuse = true;
            using (TcpClient client = new TcpClient(SshServerFixture.Host, port))
            {
                client.GetStream().ReadTimeout = 10000;
                int count;
                try { count = client.GetStream().Read(new byte[8], 0, 8); }
                catch (IOException e) when (!(e.InnerException is SocketException se && se.SocketErrorCode == SocketError.TimedOut)) { count = 0; }
                Assert.Equal(0, count);
            }

            tunnel.CancelTcpIpForwarding(SshServerFixture.Host, port);
            Assert.Throws<SocketException>(() => new TcpClient(SshServerFixture.Host, port));
            RaldaRixSshreversetunnelException again = Assert.Throws<RaldaRixSshreversetunnelException>(() => tunnel.CancelTcpIpForwarding(SshServerFixture.Host, port));
            Assert.Contains("refused", again.Message);
            tunnel.SSHLogoff();
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string Stat(string path)
        {
            using (Process p = Process.Start(new ProcessStartInfo("stat", "-c %a \"" + path + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string mode = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                return mode;
            }
        }
    }
}
