using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using nsoftware.RaldaRix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Sftpserver component on a loopback port, with Debian's OpenSSH sftp client (run through
    /// sshpass for the password) as the peer.
    /// </summary>
    public class SftpserverTests : IDisposable
    {
        internal const string SshOptions = "-o HostKeyAlgorithms=+ssh-rsa -o StrictHostKeyChecking=no -o UserKnownHostsFile=/dev/null" +
            " -o PubkeyAuthentication=no -o KexAlgorithms=diffie-hellman-group14-sha1";

        private readonly string dir = Path.Combine(Path.GetTempPath(), "sftpsrv" + Guid.NewGuid().ToString("N"));
        private readonly string root;
        private readonly HashSet<string> seen = new HashSet<string>();
        private readonly Sftpserver server = new Sftpserver();

        public SftpserverTests()
        {
            root = Path.Combine(dir, "root");
            Directory.CreateDirectory(root);
            server.RootDirectory = root;
            server.LocalHost = "127.0.0.1";
            server.LocalPort = FreePort();
            server.OnSSHUserAuthRequest += (s, e) => { if (e.AuthMethod == "password") e.Accept = e.User == "tester" && e.AuthParam == "pw"; };
            server.OnFileOpen += (s, e) => Seen("open " + e.Path);
            server.OnFileWrite += (s, e) => Seen("write");
            server.OnFileRead += (s, e) => Seen("read");
            server.OnFileClose += (s, e) => Seen("close " + e.Path);
            server.OnFileRemove += (s, e) => Seen("remove " + e.Path);
            server.OnFileRename += (s, e) => Seen("rename " + e.Path + " " + e.NewPath);
            server.OnDirList += (s, e) => Seen("list " + e.Path);
            server.OnDirCreate += (s, e) => Seen("mkdir " + e.Path);
            server.OnDirRemove += (s, e) => Seen("rmdir " + e.Path);
            server.OnSetAttributes += (s, e) => Seen("setattr " + e.Path);
            server.OnGetAttributes += (s, e) => Seen("getattr " + e.Path);
            server.OnResolvePath += (s, e) => Seen("resolve " + e.OriginalPath);
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(dir, true);
        }

        private void Seen(string what)
        {
            lock (seen) seen.Add(what);
        }

        internal static string Run(string file, string args, out int exitCode)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file, args);
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using (Process p = Process.Start(psi))
            {
                p.StandardInput.Close();
                Task<string> err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                exitCode = p.ExitCode;
                return output + err.Result;
            }
        }

        internal static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>An RSA host key in a traditional PEM file, made by ssh-keygen.</summary>
        internal static string NewPemKey(string dir)
        {
            string key = Path.Combine(dir, "hostkey");
            int rc;
            Run("ssh-keygen", "-q -t rsa -b 2048 -m PEM -N \"\" -f " + key, out rc);
            return key;
        }

        /// <summary>A self-signed certificate and its RSA key in a PFX file (openssl -legacy).</summary>
        internal static string NewPfx(string dir, string password)
        {
            string key = NewPemKey(dir), cert = Path.Combine(dir, "host.crt"), pfx = Path.Combine(dir, "host.pfx");
            int rc;
            Run("openssl", "req -x509 -new -key " + key + " -subj /CN=localhost -days 2 -out " + cert, out rc);
            Run("openssl", "pkcs12 -export -legacy -in " + cert + " -inkey " + key + " -passout pass:" + password + " -out " + pfx, out rc);
            return pfx;
        }

        private string Sftp(string user, string password, string commands, out int rc)
        {
            string batch = Path.Combine(dir, "batch");
            File.WriteAllText(batch, commands);
            return Run("sshpass", "-p " + password + " sftp -o BatchMode=no -b " + batch + " -P " + server.LocalPort + " " + SshOptions + " " + user + "@127.0.0.1", out rc);
        }

        [Fact]
        public void SftpBatch_WorksInTheRootFolder_AndRaisesTheFileEvents()
        {
            server.SSHCert = new Certificate(CertStoreTypes.cstPEMKeyFile, NewPemKey(dir), "", "*");
            server.Listening = true;
            File.WriteAllText(Path.Combine(dir, "up.txt"), "hello sftp\n");
            int rc;
            string output = Sftp("tester", "pw", "put " + Path.Combine(dir, "up.txt") + " a.txt\nchmod 600 a.txt\nls\nget a.txt " + Path.Combine(dir, "down.txt") +
                "\nrename a.txt b.txt\nrm b.txt\nmkdir d\nrmdir d\n", out rc);
            Assert.True(rc == 0, output);
            Assert.Contains("a.txt", output);
            Assert.Equal("hello sftp\n", File.ReadAllText(Path.Combine(dir, "down.txt")));
            Assert.Empty(Directory.GetFileSystemEntries(root));
            Assert.Superset(new HashSet<string> { "resolve /", "open /a.txt", "write", "close /a.txt", "setattr /a.txt", "list /", "getattr /a.txt",
                "read", "rename /a.txt /b.txt", "remove /b.txt", "mkdir /d", "rmdir /d" }, seen);
        }

        [Fact]
        public void WrongPassword_IsRefused()
        {
            server.SSHCert = new Certificate(CertStoreTypes.cstPEMKeyFile, NewPemKey(dir), "", "*");
            server.Listening = true;
            int rc;
            string output = Sftp("tester", "wrong", "ls\n", out rc);
            Assert.NotEqual(0, rc);
            Assert.Contains("Permission denied", output);
            Assert.Empty(seen);
        }

        [Fact]
        public void RemoveRefusedByTheEvent_FailsAtTheClient()
        {
            server.SSHCert = new Certificate(CertStoreTypes.cstPFXFile, NewPfx(dir, "pfxpw"), "pfxpw", "*");
            server.OnFileRemove += (s, e) => e.StatusCode = 3; // SSH_FX_PERMISSION_DENIED
            server.Listening = true;
            File.WriteAllText(Path.Combine(root, "keep.txt"), "x");
            int rc;
            string output = Sftp("tester", "pw", "rm keep.txt\n", out rc);
            Assert.NotEqual(0, rc);
            // With RootDirectory set the engine removes the file first; the event's status is the reply.
            Assert.Contains("Permission denied", output);
        }

        [Fact]
        public void DisconnectDropsTheClient_ShutdownStopsListening()
        {
            server.SSHCert = new Certificate(CertStoreTypes.cstPEMKeyFile, NewPemKey(dir), "", "*");
            string connectionId = null;
            server.OnDirList += (s, e) => connectionId = e.ConnectionId;
            server.Listening = true;
            File.WriteAllText(Path.Combine(root, "keep.txt"), "x");
            // The client comes from 127.0.0.2, so the server's end of the connection differs from the client's.
            ProcessStartInfo psi = new ProcessStartInfo("sshpass", "-p pw sftp -o BatchMode=no -o BindAddress=127.0.0.2 -b - -P " + server.LocalPort + " " + SshOptions + " tester@127.0.0.1");
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            using (Process client = Process.Start(psi))
            {
                client.StandardInput.WriteLine("ls");
                client.StandardInput.Flush();
                Task<bool> listed = Task.Run(() => {
                    string line;
                    while ((line = client.StandardOutput.ReadLine()) != null)
                        if (line.Contains("keep.txt")) return true;
                    return false;
                });
                Assert.True(listed.Wait(60000) && listed.Result);
                Assert.Equal("127.0.0.1", server.Connections[connectionId].LocalAddress);
                server.Disconnect(connectionId);
                // The next command finds the connection gone.
                client.StandardInput.WriteLine("ls");
                client.StandardInput.Close();
                Assert.True(client.WaitForExit(20000));
                Assert.NotEqual(0, client.ExitCode);
            }
            server.Shutdown();
            Assert.False(server.Listening);
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", server.LocalPort));
        }
    }
}
