using System;
using System.Text;
using nsoftware.RaldaRix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SSH client job: Sshclient logs on to the test sshd on 127.0.0.1 by password,
    /// keyboard-interactive and public key, checks the offered host key, runs a command on an exec channel
    /// and logs off. On Mono the component's own licence check is skipped by its constructor (CodecBase.IsMonoRuntime).
    /// </summary>
    public class SshclientTests : IClassFixture<SshServerFixture>
    {
        private readonly SshServerFixture sshd;

        public SshclientTests(SshServerFixture sshd)
        {
            this.sshd = sshd;
        }

        private Sshclient NewClient(SshclientSSHAuthModes mode)
        {
            Sshclient ssh = new Sshclient();
            ssh.SSHUser = SshServerFixture.User;
            ssh.SSHAuthMode = mode;
            ssh.Timeout = 30;
            ssh.OnSSHServerAuthentication += (s, e) => e.Accept = e.Fingerprint == sshd.HostKeyFingerprintMd5;
            return ssh;
        }

        private void Logon(Sshclient ssh)
        {
            try
            {
                ssh.SSHLogon(SshServerFixture.Host, sshd.Port);
            }
            catch (RaldaRixException e)
            {
                throw new Exception(e.Code + " " + e.Message + "\n" + sshd.Log, e);
            }
            Assert.True(ssh.Connected);
        }

        [Fact]
        public void PasswordLogon_ExecOutputArrivesThroughChannelData()
        {
            Sshclient ssh = NewClient(SshclientSSHAuthModes.amPassword);
            ssh.SSHPassword = SshServerFixture.Password;
            string fingerprint = null;
            ssh.OnSSHServerAuthentication += (s, e) => fingerprint = e.Fingerprint;
            StringBuilder output = new StringBuilder();
            bool closed = false;
            ssh.OnSSHChannelData += (s, e) => output.Append(Encoding.ASCII.GetString(e.ChannelDataB));
            ssh.OnSSHChannelClosed += (s, e) => closed = true;
            Logon(ssh);
            Assert.Equal(sshd.HostKeyFingerprintMd5, fingerprint);

            string channel = ssh.OpenChannel("session");
            ssh.StartService(channel, "exec", "echo hello-$USER");
            DateTime end = DateTime.UtcNow.AddSeconds(20);
            while (!closed && DateTime.UtcNow < end)
                ssh.DoEvents();

            Assert.True(closed);
            Assert.Equal("hello-" + SshServerFixture.User + "\n", output.ToString());
            ssh.SSHLogoff();
            Assert.False(ssh.Connected);
        }

        [Fact]
        public void KeyboardInteractiveLogon_AnswersThePrompt()
        {
            Sshclient ssh = NewClient(SshclientSSHAuthModes.amKeyboardInteractive);
            string prompt = null;
            // PAM asks "Password: "; OpenSSH then sends a request with no prompts, which the handler also sees.
            ssh.OnSSHKeyboardInteractive += (s, e) => { if (e.Prompt != "") prompt = e.Prompt; e.Response = SshServerFixture.Password; };
            Logon(ssh);
            Assert.Equal("Password: ", prompt);
            ssh.SSHLogoff();
        }

        [Fact]
        public void PublicKeyLogon_WithOpensslPemKey_AndItsSshComForm()
        {
            // The same key as an ssh.com private key (puttygen), which RsaKeyBlob reads.
            string sshcom = sshd.UserKeyFile + ".sshcom";
            SshServerFixture.Run("puttygen", sshd.UserKeyFile + " -O private-sshcom -o " + sshcom);
            foreach (string keyFile in new[] { sshd.UserKeyFile, sshcom })
            {
                Sshclient ssh = NewClient(SshclientSSHAuthModes.amPublicKey);
                ssh.SSHCert = new Certificate(CertStoreTypes.cstPEMKeyFile, keyFile, "", "*");
                Logon(ssh);
                ssh.SSHLogoff();
            }
        }

        [Fact]
        public void WrongPassword_RaisesSshclientException()
        {
            Sshclient ssh = NewClient(SshclientSSHAuthModes.amPassword);
            ssh.SSHPassword = "wrong";
            RaldaRixSshclientException e = Assert.Throws<RaldaRixSshclientException>(() => ssh.SSHLogon(SshServerFixture.Host, sshd.Port));
            Assert.False(ssh.Connected);
            // 1032 with the methods the server's USERAUTH_FAILURE still offers.
            Assert.Equal(1032, e.Code);
            Assert.Contains("publickey,password,keyboard-interactive", e.Message);
        }
    }
}
