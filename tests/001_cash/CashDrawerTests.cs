using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs CashDrawer.exe under Mono against the usbcr stand-in (stubs/usbcr), whose drawer states live in the
    /// file named by USBCR_STATE.
    /// </summary>
    public class CashDrawerTests : IDisposable
    {
        private readonly string stateFile = Path.Combine(Path.GetTempPath(), "usbcr-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            File.Delete(stateFile);
        }

        private string Run(params string[] args)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono");
            info.Arguments = "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CashDrawer.exe") + "\" " + string.Join(" ", args);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.EnvironmentVariables["USBCR_STATE"] = stateFile;
            using (Process proc = Process.Start(info))
            {
                // Closed input ends the "Press Any Key" wait.
                proc.StandardInput.Close();
                string output = proc.StandardOutput.ReadToEnd();
                Assert.True(proc.WaitForExit(60000));
                return output.Replace("\r", "");
            }
        }

        [Fact]
        public void Code0_ReportsEveryDrawer()
        {
            string output = Run("0");
            for (int i = 1; i <= 7; i++)
            {
                Assert.Contains("Checking drawer " + i + "\nStatus = 0\n", output);
            }
            Assert.Contains("Press Any Key to Exit....", output);
        }

        [Fact]
        public void Code1_OpensPresentDrawers()
        {
            File.WriteAllText(stateFile, "0\n-1\n0\n0\n0\n0\n0\n");
            Assert.Equal("", Run("1"));
            string output = Run("0");
            Assert.Contains("Checking drawer 1\nStatus = 1\n", output);
            Assert.Contains("Checking drawer 2\nStatus = -1\n", output);
            Assert.Contains("Checking drawer 7\nStatus = 1\n", output);
        }

        [Fact]
        public void NoArgument_PrintsUsage()
        {
            Assert.Equal("Please pass the proper cash drawer code as a parameter\n", Run());
        }
    }
}
