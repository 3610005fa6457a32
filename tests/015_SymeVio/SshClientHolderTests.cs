using nsoftware.RaldaRix;
using SymeVio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 015's SSHClient (ProgId ZenviTia.SymeVio): init() creates the Sshclient the COM host drives, with the
    /// placeholder runtime licence; on Mono the component's own rule skips its check, so it logs on.
    /// </summary>
    public class SshClientHolderTests : IClassFixture<SshServerFixture>
    {
        private readonly SshServerFixture sshd;

        public SshClientHolderTests(SshServerFixture sshd)
        {
            this.sshd = sshd;
        }

        [Fact]
        public void Init_GivesAnSshclientThatLogsOn()
        {
            SSHClient holder = new SSHClient();
            holder.init();
            Sshclient ssh = holder.Client;
            ssh.SSHUser = SshServerFixture.User;
            ssh.SSHPassword = SshServerFixture.Password;
            ssh.OnSSHServerAuthentication += (s, e) => e.Accept = e.Fingerprint == sshd.HostKeyFingerprintMd5;
            ssh.SSHLogon(SshServerFixture.Host, sshd.Port);
            Assert.True(ssh.Connected);
            ssh.SSHLogoff();
            Assert.False(ssh.Connected);
        }
    }
}
