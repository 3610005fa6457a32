using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using App.Certificates;
using nsoftware.RaldaRix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Sshdaemon checks its runtime licence when Listening is set, and no key passes; so the tests
    /// start its engine, SshTransport, behind that check, with the component as the engine's event
    /// sink. Debian's ssh client is the peer.
    /// </summary>
    public class SshdaemonTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "sshd" + Guid.NewGuid().ToString("N"));
        private readonly Sshdaemon daemon = new Sshdaemon();
        private readonly SshTransport engine;
        private readonly List<string> seen = new List<string>();

        public SshdaemonTests()
        {
            Directory.CreateDirectory(dir);
            engine = new SshTransport(daemon, new object());
            engine.SetCertificate(new Certificate(CertStoreTypes.cstPEMKeyFile, SftpserverTests.NewPemKey(dir), "", "*").Unwrap());
            engine.SetLocalHost("127.0.0.1");
            engine.SetLocalPort(SftpserverTests.FreePort());
            daemon.OnSSHUserAuthRequest += (s, e) => { if (e.AuthMethod == "password") e.Accept = e.User == "tester" && e.AuthParam == "pw"; };
            daemon.OnSSHServiceRequest += (s, e) => e.Accept = true;
            daemon.OnSSHChannelOpenRequest += (s, e) => { Seen("open " + e.Service); e.Accept = e.Service == "session"; };
            daemon.OnSSHChannelRequest += (s, e) => { if (e.RequestType == "exec") { Seen("exec " + Encoding.ASCII.GetString(e.PacketB).EndsWith("greet")); e.Success = true; } };
            daemon.OnSSHChannelDataIn += (s, e) => Seen("data " + Encoding.ASCII.GetString(e.DataB));
        }

        public void Dispose()
        {
            engine.StartListening(false);
            engine.Dispose();
            daemon.Dispose();
            Directory.Delete(dir, true);
        }

        private void Seen(string what)
        {
            lock (seen) seen.Add(what);
        }

        private Process Ssh(string password, string command)
        {
            ProcessStartInfo psi = new ProcessStartInfo("sshpass", "-p " + password + " ssh -T -p " + engine.GetLocalPort() + " " + SftpserverTests.SshOptions + " tester@127.0.0.1 " + command);
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            return Process.Start(psi);
        }

        [Fact]
        public void SessionChannel_DataReachesTheEvent_AndTheAnswerReachesTheClient()
        {
            string channelId = null;
            ManualResetEvent eof = new ManualResetEvent(false), closed = new ManualResetEvent(false);
            daemon.OnSSHChannelEOF += (s, e) => { channelId = e.ChannelId; eof.Set(); };
            daemon.OnSSHChannelClosed += (s, e) => { if (e.ChannelId == channelId) closed.Set(); };
            engine.StartListening(true);
            using (Process ssh = Ssh("pw", "greet"))
            {
                ssh.StandardInput.Write("hello daemon\n");
                ssh.StandardInput.Close();
                Assert.True(eof.WaitOne(60000), "no EOF");
                engine.SendChannelData(channelId, Encoding.ASCII.GetBytes("answer\n"));
                engine.CloseChannel(channelId);
                Assert.True(ssh.WaitForExit(20000), "no exit");
                Assert.Equal("answer\n", ssh.StandardOutput.ReadToEnd());
            }
            Assert.True(closed.WaitOne(10000), "no channel close");
            Assert.Equal(new[] { "open session", "exec True", "data hello daemon\n" }, seen.ToArray());
        }

        [Fact]
        public void Listening_IsRefusedWithoutARuntimeLicence()
        {
            Assert.Throws<System.ComponentModel.LicenseException>(() => daemon.Listening = true);
            Assert.False(daemon.Listening);
        }

        [Fact]
        public void LogonWithoutNone_GetsOneFailureReplyForTheUnlistedMethod()
        {
            engine.StartListening(true);
            Sshclient ssh = new Sshclient();
            ssh.SSHUser = "tester";
            ssh.SSHPassword = "pw";
            ssh.SSHAuthMode = SshclientSSHAuthModes.amPassword;
            ssh.Timeout = 30;
            // Without "none" the client first asks with an empty method name, which the daemon does not list.
            ssh.Config("UseNone=false");
            ssh.OnSSHServerAuthentication += (s, e) => e.Accept = true;
            ssh.SSHLogon("127.0.0.1", engine.GetLocalPort());
            Assert.True(ssh.Connected);
            ssh.SSHLogoff();
        }

        [Fact]
        public void WrongPassword_IsRefused()
        {
            engine.StartListening(true);
            using (Process ssh = Ssh("wrong", "greet"))
            {
                ssh.StandardInput.Close();
                string error = ssh.StandardError.ReadToEnd();
                Assert.True(ssh.WaitForExit(20000));
                Assert.NotEqual(0, ssh.ExitCode);
                Assert.Contains("Permission denied", error);
            }
            Assert.Empty(seen);
        }
    }
}
