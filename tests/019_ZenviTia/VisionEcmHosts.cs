namespace Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;

    /// <summary>
    /// Starts the Debian hosts that VisionEcm talks to, on loopback ports, with their config in a
    /// temp folder: aiosmtpd keeping every mail it receives in a Maildir, and dovecot serving IMAP
    /// over SSL for the user faxuser (password faxpass), whose inbox holds one delivered fax mail.
    /// Dovecot runs as root and keeps the mail as nobody; its certificate is the one .ci/run makes
    /// and adds to the machine's and Mono's trust stores.
    /// </summary>
    public sealed class VisionEcmHosts : IDisposable
    {
        public const string CertFile = "/usr/local/share/ca-certificates/zenvitia-imap.crt";
        public const string KeyFile = "/etc/ssl/private/zenvitia-imap.key";

        /// <summary>The fax mail in the inbox: HTML and text bodies, a PDF, and an attachment whose name leads out of its folder.</summary>
        public const string FaxMail =
            "From: Fax Gateway <fax@gateway.example>\n" +
            "To: faxuser@localhost\n" +
            "Subject: Fax from 5550199\n" +
            "Message-ID: <fax-1@gateway.example>\n" +
            "MIME-Version: 1.0\n" +
            "Content-Type: multipart/mixed; boundary=\"mix\"\n\n" +
            "--mix\n" +
            "Content-Type: multipart/alternative; boundary=\"alt\"\n\n" +
            "--alt\nContent-Type: text/plain; charset=utf-8\n\nA fax of 1 page.\n" +
            "--alt\nContent-Type: text/html; charset=utf-8\n\n<p>A fax of 1 page.</p>\n" +
            "--alt--\n" +
            "--mix\nContent-Type: application/pdf\nContent-Disposition: attachment; filename=\"fax.pdf\"\n" +
            "Content-Transfer-Encoding: base64\n\nJVBERi0xLjQK\n" +
            "--mix\nContent-Type: application/pdf\nContent-Disposition: attachment; filename=\"../evil.pdf\"\n" +
            "Content-Transfer-Encoding: base64\n\nJVBERi0xLjQK\n" +
            "--mix--\n";

        public readonly string Dir = Path.Combine(Path.GetTempPath(), "visionecm-" + Guid.NewGuid().ToString("N"));
        public readonly int SmtpPort = FreePort();
        public readonly int ImapPort = FreePort();
        private readonly Process smtp;
        private readonly Process dovecot;

        public VisionEcmHosts()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "home"));
            Directory.CreateDirectory(Path.Combine(Dir, "attach"));
            // Dovecot makes the user's home as nobody.
            Run("chmod", "777 " + Path.Combine(Dir, "home"));
            smtp = Process.Start(new ProcessStartInfo("/usr/bin/python3",
                "-m aiosmtpd -n -l 127.0.0.1:" + SmtpPort + " -c aiosmtpd.handlers.Mailbox " + SmtpMaildir) { UseShellExecute = false });

            File.WriteAllText(Path.Combine(Dir, "users"), "faxuser:{PLAIN}faxpass\n");
            File.WriteAllText(DovecotConf, string.Join("\n",
                "protocols = imap",
                "listen = 127.0.0.1",
                "base_dir = " + Dir + "/run",
                "state_dir = " + Dir + "/state",
                "log_path = " + Dir + "/dovecot.log",
                "ssl = required",
                "ssl_cert = <" + CertFile,
                "ssl_key = <" + KeyFile,
                "mail_location = maildir:~/Maildir",
                "service imap-login {",
                "  inet_listener imap {", "    port = 0", "  }",
                "  inet_listener imaps {", "    port = " + ImapPort, "    ssl = yes", "  }",
                "}",
                "passdb {", "  driver = passwd-file", "  args = scheme=PLAIN " + Dir + "/users", "}",
                "userdb {", "  driver = static", "  args = uid=nobody gid=nogroup home=" + Dir + "/home/%u", "}",
                ""));
            dovecot = Process.Start(new ProcessStartInfo("/usr/sbin/dovecot", "-F -c " + DovecotConf) { UseShellExecute = false });
            WaitForPort(SmtpPort);
            WaitForPort(ImapPort);
            // doveadm looks the user up through the running server's auth service.
            Run("doveadm", "-c " + DovecotConf + " save -u faxuser -m INBOX", FaxMail);
        }

        public string SmtpMaildir
        {
            get { return Path.Combine(Dir, "smtp"); }
        }

        private string DovecotConf
        {
            get { return Path.Combine(Dir, "dovecot.conf"); }
        }

        /// <summary>A loopback port that nothing listens on.</summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void Run(string file, string arguments, string input = null)
        {
            var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardInput = input != null };
            using (Process process = Process.Start(info))
            {
                if (input != null)
                {
                    process.StandardInput.Write(input);
                    process.StandardInput.Close();
                }
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(file + " " + arguments + " exited with " + process.ExitCode);
                }
            }
        }

        private static void WaitForPort(int port)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    using (var client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, port);
                        return;
                    }
                }
                catch (SocketException) when (i < 100)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            smtp.Kill();
            // The master stops its login, auth and imap children with it.
            Run("doveadm", "-c " + DovecotConf + " stop");
            dovecot.WaitForExit(10000);
            Directory.Delete(Dir, true);
        }
    }
}
