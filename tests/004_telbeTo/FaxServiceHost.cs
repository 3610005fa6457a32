namespace Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;

    /// <summary>
    /// Starts the fax-service stand-in (stubs/FaxService, copied to the test output) on
    /// 127.0.0.1:443 with the test account 1001 / acme / secret, and stops it afterwards. The
    /// host name secure.fax-service.example points at 127.0.0.1 and the certificate
    /// /etc/ssl/fax-standin/standin.pfx is trusted by the machine and by Mono: .ci/run sets both up.
    /// </summary>
    public sealed class FaxServiceHost : IDisposable
    {
        public readonly string Outbox = Path.Combine(Path.GetTempPath(), "faxservice-" + Guid.NewGuid().ToString("N"));
        private readonly Process service;

        public FaxServiceHost()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FaxService.exe");
            service = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" port=443 account=1001 user=acme password=secret \"outbox=" + Outbox + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            string line = service.StandardOutput.ReadLine();
            if (line == null || !line.StartsWith("listening"))
                throw new InvalidOperationException("The fax service stand-in did not start (is port 443 free and the certificate made?)");
        }

        public void Dispose()
        {
            service.Kill();
            service.WaitForExit();
            service.Dispose();
            if (Directory.Exists(Outbox))
                Directory.Delete(Outbox, true);
        }
    }
}
