using System.Text;
using nsoftware.RaldaRix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The remote-command job (Sexec over SshEngine2) against the test sshd: the command's input,
    /// its two output streams and its exit status.
    /// </summary>
    public class SexecTests : IClassFixture<SshServerFixture>
    {
        private readonly SshServerFixture server;

        public SexecTests(SshServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void Execute_FeedsStdin_AndSplitsStdoutFromStderr_WithTheExitStatus()
        {
            StringBuilder stdout = new StringBuilder();
            StringBuilder stderr = new StringBuilder();
            Sexec exec = new Sexec();
            exec.OnSSHServerAuthentication += (s, e) => e.Accept = true;
            exec.OnStdout += (s, e) => { lock (stdout) stdout.Append(e.Text); };
            exec.OnStderr += (s, e) => { lock (stderr) stderr.Append(e.Text); };
            exec.SSHUser = SshServerFixture.User;
            exec.SSHPassword = SshServerFixture.Password;
            exec.SSHLogon(SshServerFixture.Host, server.Port);
            // With a positive Timeout Execute returns once the command's channel has closed.
            exec.Timeout = 20;
            exec.Stdin = "typed-in\n";
            exec.Execute("cat; echo to-err 1>&2; exit 3");
            exec.SSHLogoff();
            Assert.Equal("typed-in\n", stdout.ToString());
            Assert.Equal("to-err\n", stderr.ToString());
            Assert.Equal(3, exec.ExitStatus);
        }

        [Fact]
        public void OneObject_LogsOnAgain_AfterARefusedLogon_AndAfterSSHLogoff()
        {
            StringBuilder stdout = new StringBuilder();
            Sexec exec = new Sexec();
            exec.OnSSHServerAuthentication += (s, e) => e.Accept = true;
            exec.OnStdout += (s, e) => { lock (stdout) stdout.Append(e.Text); };
            exec.Timeout = 20;
            exec.SSHUser = SshServerFixture.User;
            exec.SSHPassword = "wrong";
            Assert.Throws<RaldaRixSexecException>(() => exec.SSHLogon(SshServerFixture.Host, server.Port));
            exec.SSHPassword = SshServerFixture.Password;
            exec.SSHLogon(SshServerFixture.Host, server.Port);
            exec.Execute("echo one");
            exec.SSHLogoff();
            exec.SSHLogon(SshServerFixture.Host, server.Port);
            exec.Execute("echo two");
            exec.SSHLogoff();
            Assert.Equal("one\ntwo\n", stdout.ToString());
        }
    }
}
