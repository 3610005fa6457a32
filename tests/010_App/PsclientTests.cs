using System;
using App.Certificates;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Psclient's job, PowerShell over SSH. Psclient keeps its runtime licence check on every
    /// runtime, so the tests begin behind it, at the engine it drives (SshEngine, set up through the names
    /// Psclient's constructor, SSHUser, SSHPassword, SSHLogon and SSHLogoff call). The host is the test sshd,
    /// whose PsUser gets the PowerShell endpoint stand-in (stubs/PsTerm) as the shell of the "psterm" terminal.
    /// </summary>
    public class PsclientTests : IClassFixture<SshServerFixture>
    {
        private readonly SshServerFixture server;

        public PsclientTests(SshServerFixture server)
        {
            this.server = server;
        }

        internal class Sink : IClientEventSink
        {
            public string Fingerprint;
            public string Errors = "";
            public void OnServerAuthentication(byte[] hostKey, string fingerprint, string keyAlgorithm, bool[] accept)
            {
                accept[0] = string.Equals(fingerprint, Fingerprint, StringComparison.OrdinalIgnoreCase);
            }
            public void OnError(int errorCode, string description) { Errors += errorCode + " " + description + "\n"; }
            public void OnConnected(int statusCode, string description) { }
            public void OnDisconnected(int statusCode, string description) { }
            public void OnConnectionStatus(string connectionEvent, int statusCode, string description) { }
            public void OnLog(string logType, string message) { }
            public void OnKeyboardInteractive(string name, string instructions, string prompt, string[] response, bool echoResponse) { }
            public void OnSshStatus(string message) { }
        }

        private SshEngine Logon(Sink sink)
        {
            SshEngine engine = new SshEngine(sink, new object());
            engine.SetAuthMethod(2);
            ((SshClient)engine).SetUserName(SshServerFixture.PsUser);
            ((SshClient)engine).SetCompressionAlgorithms(SshServerFixture.Password);
            engine.ConnectWithCredentials(SshServerFixture.Host, server.Port);
            return engine;
        }

        [Fact]
        public void RunsCommandsAndReadsTheOutputObjects()
        {
            SshEngine engine = Logon(new Sink { Fingerprint = server.HostKeyFingerprintMd5 });
            engine.RunCommand("Get-Date -Year 2024 -Month 2 -Day 29");
            Assert.Equal(1, engine.GetReadTimeout());
            Assert.Equal("System.DateTime", engine.GetKeyExchangeAlgorithms());
            Assert.Equal("Thursday", engine.GetOutputParameterValue("DayOfWeek"));

            engine.RunCommand("'a<b & \"c\" ''d''', 2");
            Assert.Equal(2, engine.GetReadTimeout());
            Assert.Equal("a<b & \"c\" 'd'", engine.GetMacAlgorithms());
            engine.SetOutputIndex(1);
            Assert.Equal("System.Int32", engine.GetKeyExchangeAlgorithms());
            Assert.Equal("2", engine.GetMacAlgorithms());
            engine.GetCertificate();
            Assert.False(engine.IsConnected());
        }

        [Fact]
        public void FailingCommandRaisesItsError()
        {
            Sink sink = new Sink { Fingerprint = server.HostKeyFingerprintMd5 };
            SshEngine engine = Logon(sink);
            EngineException e = Assert.Throws<EngineException>(() => engine.RunCommand("Get-NoSuchCommand"));
            Assert.Equal(1503, e.GetCode());
            Assert.StartsWith("CommandNotFoundException: ", e.Message);
            Assert.StartsWith("1503 CommandNotFoundException: ", sink.Errors);
            engine.GetCertificate();
        }
    }
}
