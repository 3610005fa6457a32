using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Tests
{
    /// <summary>
    /// The test SSH host of the 010 client jobs: Debian's openssh-server (/usr/sbin/sshd, installed by .ci/run),
    /// started as "sshd -D -e -f config" on 127.0.0.1 and a free port, with its own configuration and keys in a
    /// temp folder: an RSA host key with HostKeyAlgorithms +ssh-rsa, password, keyboard-interactive (PAM) and
    /// public-key login (PubkeyAcceptedAlgorithms +ssh-rsa), internal-sftp and TCP forwarding. The test user is
    /// made with useradd/chpasswd when missing (tests run as root). The user's RSA key is made by openssl in the
    /// traditional PEM format ("BEGIN RSA PRIVATE KEY") and is the one authorized key.
    /// Use it as IClassFixture&lt;SshServerFixture&gt;; it stops sshd on Dispose.
    /// </summary>
    public sealed class SshServerFixture : IDisposable
    {
        public const string Host = "127.0.0.1";
        public const string User = "rrtest";
        public const string Password = "rrtest-Pass1";
        /// <summary>A second user (same password) whose shell on a "psterm" terminal is the PowerShell endpoint
        /// stand-in stubs/PsTerm/psterm.ps1, run by the PowerShell global tool that .ci/run installs in PwshFolder.</summary>
        public const string PsUser = "rrps";
        public const string PwshFolder = "/opt/pwsh";

        private static readonly object userLock = new object();
        private static bool userReady;

        private readonly Process sshd;
        private readonly StringBuilder log = new StringBuilder();
        private readonly System.Collections.Generic.List<string> remoteFolders = new System.Collections.Generic.List<string>();

        /// <summary>The port sshd listens on (127.0.0.1 only).</summary>
        public int Port { get; private set; }
        /// <summary>Temp folder holding sshd_config, the host key, the user's key and authorized_keys.</summary>
        public string Folder { get; private set; }
        /// <summary>The test user's home: the folder SFTP starts in and exec commands run in.</summary>
        public string HomeDir { get; private set; }
        /// <summary>The user's RSA private key, PEM made by "openssl genrsa -traditional", no passphrase.</summary>
        public string UserKeyFile { get; private set; }
        /// <summary>The host key's MD5 fingerprint as "xx:xx:...", lower case (from ssh-keygen -l -E md5).</summary>
        public string HostKeyFingerprintMd5 { get; private set; }
        /// <summary>sshd's own log (stderr, LogLevel VERBOSE) so far, for failure messages.</summary>
        public string Log { get { lock (log) return log.ToString(); } }

        public SshServerFixture()
        {
            EnsureUser();
            Folder = Path.Combine(Path.GetTempPath(), "sshd-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Run("chmod", "755 " + Folder);
            Directory.CreateDirectory("/run/sshd");

            string hostKey = Path.Combine(Folder, "host_rsa");
            Run("ssh-keygen", "-q -t rsa -b 2048 -N \"\" -f " + hostKey);
            string fp = Run("ssh-keygen", "-l -E md5 -f " + hostKey + ".pub");
            // "2048 MD5:aa:bb:... comment (RSA)"
            HostKeyFingerprintMd5 = fp.Split(' ')[1].Substring(4).ToLowerInvariant();

            UserKeyFile = Path.Combine(Folder, "user_rsa.pem");
            Run("openssl", "genrsa -traditional -out " + UserKeyFile + " 2048");
            Run("chmod", "600 " + UserKeyFile);
            string authorized = Path.Combine(Folder, "authorized_keys");
            File.WriteAllText(authorized, Run("ssh-keygen", "-y -f " + UserKeyFile).Trim() + " test\n");
            Run("chmod", "644 " + authorized);

            Port = FreePort();
            string config = Path.Combine(Folder, "sshd_config");
            File.WriteAllText(config, string.Join("\n", new[]
            {
                "Port " + Port,
                "ListenAddress " + Host,
                "HostKey " + hostKey,
                "HostKeyAlgorithms +ssh-rsa",
                "PubkeyAcceptedAlgorithms +ssh-rsa",
                "KexAlgorithms +diffie-hellman-group14-sha1,diffie-hellman-group-exchange-sha1",
                "PidFile " + Path.Combine(Folder, "sshd.pid"),
                "AuthorizedKeysFile " + authorized,
                "StrictModes no",
                "UsePAM yes",
                "PasswordAuthentication yes",
                "KbdInteractiveAuthentication yes",
                "PubkeyAuthentication yes",
                "PermitRootLogin no",
                "AllowUsers " + User + " " + PsUser,
                "MaxAuthTries 20",
                "MaxStartups 50",
                "AllowTcpForwarding yes",
                "GatewayPorts no",
                "X11Forwarding no",
                "PrintMotd no",
                "Subsystem sftp internal-sftp",
                "LogLevel VERBOSE",
                "Match User " + PsUser,
                // The terminal stays raw and silent; pwsh reads and writes pipes, so its console does not take the terminal.
                "    ForceCommand stty raw -echo; cat | " + PwshFolder + "/pwsh -NoLogo -NoProfile -NonInteractive -File " + PsTermScript() + " | cat",
                ""
            }));

            sshd = new Process();
            sshd.StartInfo = new ProcessStartInfo("/usr/sbin/sshd", "-D -e -f " + config)
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            };
            sshd.OutputDataReceived += (s, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
            sshd.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (log) log.AppendLine(e.Data); };
            sshd.Start();
            sshd.BeginOutputReadLine();
            sshd.BeginErrorReadLine();
            WaitForBanner();
        }

        /// <summary>A fresh folder in the user's home, owned by the user (removed on Dispose); returns its full path.</summary>
        public string NewRemoteFolder()
        {
            string dir = Path.Combine(HomeDir, "t" + Guid.NewGuid().ToString("N").Substring(0, 12));
            Directory.CreateDirectory(dir);
            Run("chown", User + ": " + dir);
            lock (remoteFolders) remoteFolders.Add(dir);
            return dir;
        }

        public void Dispose()
        {
            try
            {
                if (!sshd.HasExited)
                {
                    Run("kill", "-TERM " + sshd.Id, false);
                    if (!sshd.WaitForExit(5000))
                        sshd.Kill();
                }
            }
            catch (InvalidOperationException) { }
            sshd.Dispose();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
            foreach (string dir in remoteFolders)
                try { Directory.Delete(dir, true); } catch (IOException) { }
        }

        private void EnsureUser()
        {
            lock (userLock)
            {
                if (!userReady)
                {
                    foreach (string user in new[] { User, PsUser })
                    {
                        if (Run("id", "-u " + user, false) == null)
                            Run("useradd", "-m -s /bin/sh " + user);
                        Run("sh", "-c \"echo '" + user + ":" + Password + "' | chpasswd\"");
                    }
                    userReady = true;
                }
            }
            HomeDir = Run("sh", "-c \"getent passwd " + User + " | cut -d: -f6\"").Trim();
        }

        private void WaitForBanner()
        {
            DateTime end = DateTime.UtcNow.AddSeconds(15);
            while (true)
            {
                try
                {
                    using (TcpClient c = new TcpClient())
                    {
                        c.Connect(Host, Port);
                        byte[] buf = new byte[64];
                        c.GetStream().ReadTimeout = 5000;
                        int n = c.GetStream().Read(buf, 0, buf.Length);
                        if (Encoding.ASCII.GetString(buf, 0, n).StartsWith("SSH-2.0"))
                            return;
                    }
                }
                catch (Exception) when (DateTime.UtcNow < end && !sshd.HasExited) { }
                catch (Exception e)
                {
                    throw new InvalidOperationException("sshd did not start: " + e.Message + "\n" + Log);
                }
                Thread.Sleep(100);
            }
        }

        /// <summary>Copies the repository's stubs/PsTerm/psterm.ps1 into Folder, where the PowerShell user can read it.</summary>
        private string PsTermScript()
        {
            string script = Path.Combine(Folder, "psterm.ps1");
            for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string source = Path.Combine(dir.FullName, "stubs", "PsTerm", "psterm.ps1");
                if (File.Exists(source))
                {
                    File.Copy(source, script);
                    break;
                }
            }
            return script;
        }

        private static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>Runs a tool and returns its stdout; a non-zero exit throws (or returns null when check is false).</summary>
        internal static string Run(string file, string args, bool check = true)
        {
            using (Process p = new Process())
            {
                p.StartInfo = new ProcessStartInfo(file, args)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                p.Start();
                var err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                {
                    if (!check)
                        return null;
                    throw new InvalidOperationException(file + " " + args + " failed: " + err.Result);
                }
                return output;
            }
        }
    }
}
