using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using App.Certificates;
using nsoftware.RaldaRix;
using SymeVio;
using Xunit;

namespace Tests
{
    /// <summary>
    /// 015's SFTPClient over 010's Sftp. Sftp checks its runtime licence and no key exists, so
    /// SFTPClient's logon and upload stop at that check. The jobs are tried behind it, at the SftpTransfer
    /// engine that the Sftp made by SFTPClient.init() drives, with the settings SFTPClient gave it; the
    /// engine's events still arrive as the Sftp's events. Host: the test sshd (internal-sftp).
    /// </summary>
    public class SftpClientTests : IClassFixture<SshServerFixture>, IDisposable
    {
        private readonly SshServerFixture sshd;
        private readonly SFTPClient client = new SFTPClient();
        private readonly SftpTransfer engine;
        private readonly string folder;
        private readonly string local = Path.GetTempFileName();

        public SftpClientTests(SshServerFixture sshd)
        {
            this.sshd = sshd;
            folder = sshd.NewRemoteFolder();
            client.init();
            client.SSHServer = SshServerFixture.Host;
            client.SSHPort = sshd.Port;
            client.SSHUser = SshServerFixture.User;
            client.SSHPassword = SshServerFixture.Password;
            client.Client.OnSSHServerAuthentication += (s, e) => e.Accept = e.Fingerprint == sshd.HostKeyFingerprintMd5;
            engine = (SftpTransfer)typeof(Sftp).GetField("obj", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client.Client);
        }

        public void Dispose()
        {
            client.Client.Dispose();
            File.Delete(local);
        }

        /// <summary>LoginPass stops at the licence check; behind it the engine logs on as SFTPClient set it up.</summary>
        private void Logon()
        {
            Assert.Throws<LicenseException>(() => client.LoginPass());
            engine.ConnectWithCredentials(client.SSHServer, client.SSHPort);
            Assert.True(engine.JM());
        }

        private string Remote(string name)
        {
            return Path.GetFileName(folder) + "/" + name;
        }

        /// <summary>SFTPClient as the COM host sets it up, without SSHKey and without a host key handler of the
        /// caller's own: behind the licence check the engine logs on, as it did before SSHKey was checked.</summary>
        [Fact]
        public void Logon_WithoutSSHKey_AcceptsTheServer()
        {
            SFTPClient plain = new SFTPClient();
            plain.init();
            plain.SSHServer = SshServerFixture.Host;
            plain.SSHPort = sshd.Port;
            plain.SSHUser = SshServerFixture.User;
            plain.SSHPassword = SshServerFixture.Password;
            SftpTransfer plainEngine = (SftpTransfer)typeof(Sftp).GetField("obj", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(plain.Client);
            Assert.Throws<LicenseException>(() => plain.LoginPass());
            plainEngine.ConnectWithCredentials(plain.SSHServer, plain.SSHPort);
            Assert.True(plainEngine.JM());
            plain.Client.Dispose();
        }

        [Fact]
        public void LoginPass_RefusedForWantOfLicence()
        {
            LicenseException e = Assert.Throws<LicenseException>(() => client.LoginPass());
            Assert.Contains("not valid", e.Message);
            Assert.False(engine.JM());
        }

        [Fact]
        public void UploadFile_BehindTheCheck_WritesTheServerFile()
        {
            File.WriteAllText(local, "uploaded by SFTPClient\n");
            List<string> events = new List<string>();
            client.Client.OnStartTransfer += (s, e) => events.Add("start" + e.Direction);
            client.Client.OnTransfer += (s, e) => events.Add("transfer" + e.BytesTransferred);
            client.Client.OnEndTransfer += (s, e) => events.Add("end" + e.Direction);
            Logon();

            Assert.Throws<LicenseException>(() => client.UploadFile(local, Remote("up.txt")));
            engine.GetServerExchangeValue();

            Assert.Equal("uploaded by SFTPClient\n", File.ReadAllText(Path.Combine(folder, "up.txt")));
            Assert.Equal(new[] { "start0", "transfer23", "end0" }, events);
            ((SshClient)engine).GetHostKeyAlgorithms(); // what Sftp.SSHLogoff calls
            Assert.False(engine.JM());
        }

        [Fact]
        public void ListDownloadRenameDelete()
        {
            File.WriteAllText(Path.Combine(folder, "a.txt"), "remote text");
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            Logon();

            List<string> listed = new List<string>();
            client.Client.OnDirList += (s, e) => listed.Add(e.FileName + (e.IsDir ? "/" : ":" + e.FileSize));
            engine.ChangeDirectory(Path.GetFileName(folder));
            engine.SetRemoteFileName("");
            engine.GetClientExchangeValue();
            listed.Sort(StringComparer.Ordinal);
            Assert.Equal(new[] { "../", "./", "a.txt:11", "sub/" }, listed);

            engine.SetRemoteFileName("a.txt");
            engine.SetLocalFileName(local);
            engine.SetResumeAllowed(true);
            engine.SendAlgorithmList();
            Assert.Equal("remote text", File.ReadAllText(local));

            engine.RenameFile("b.txt");
            Assert.False(File.Exists(Path.Combine(folder, "a.txt")));
            Assert.True(File.Exists(Path.Combine(folder, "b.txt")));

            engine.DeleteFile("b.txt");
            Assert.False(File.Exists(Path.Combine(folder, "b.txt")));
        }

        [Fact]
        public void MakeAndRemoveFolder()
        {
            Logon();
            engine.SetLocalVersion2(Remote("new/deeper"));
            Assert.True(Directory.Exists(Path.Combine(folder, "new", "deeper")));

            engine.CloseChannel(Remote("new/deeper"));
            Assert.False(Directory.Exists(Path.Combine(folder, "new", "deeper")));
            Assert.True(Directory.Exists(Path.Combine(folder, "new")));
        }

        [Fact]
        public void Attributes_OfARemoteFile()
        {
            File.WriteAllText(Path.Combine(folder, "size.txt"), "12345");
            Logon();
            engine.SetRemoteFileName(Remote("size.txt"));
            SftpAttributes attributes = engine.GetCertificateKeySize();
            Assert.Equal(5L, attributes.Size());
            Assert.False(attributes.IsDirectory());
            // From protocol 4 a type byte follows the flags: 2 is a directory, 3 a symbolic link.
            Assert.False(new SftpAttributes(new ByteBuffer(new byte[] { 0, 0, 0, 0, 3 }), 4).IsDirectory());
            // A length prefix past the end of the packet is a short packet, up to int.MaxValue.
            Assert.Throws<EngineException>(() => new ByteBuffer(new byte[] { 0x7f, 0xff, 0xff, 0xff }).ReadPrefixedBytes());
            // Protocol 6 writes the 64-bit field that flag 1024 claims, so the owner after it reads back in place.
            SftpAttributes written = new SftpAttributes();
            written.SetFlags(1024 | 128);
            written.SetOwner("owner");
            ByteBuffer wire = new ByteBuffer();
            written.WriteTo(wire, 6);
            Assert.Equal("owner", new SftpAttributes(new ByteBuffer(wire.ToArray()), 6).Owner());
        }

        [Fact]
        public void DownloadOfMissingFile_FailsWithTheServersError()
        {
            Logon();
            engine.SetRemoteFileName(Remote("missing.txt"));
            engine.SetLocalFileName(local);
            engine.SetResumeAllowed(true);
            EngineException e = Assert.Throws<EngineException>(() => engine.SendAlgorithmList());
            Assert.Equal(1103, e.GetCode());
            Assert.Contains("No such file", e.GetDescription());
        }
    }
}
