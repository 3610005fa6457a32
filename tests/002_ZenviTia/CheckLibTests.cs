using System;
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>
    /// CheckLib against Mono's registry in a scratch folder, with the regsvr32.exe stand-in (stubs/regsvr32) that the
    /// build puts in the test folder, where CheckLib's Process.Start finds it. Mono fixes its registry folder at the
    /// first registry use of an AppDomain, so the checks run in a new AppDomain made after MONO_REGISTRY_PATH is set;
    /// the stand-in inherits the variable.
    /// </summary>
    [Collection("Mono registry")]
    public class CheckLibTests
    {
        [Fact]
        public void RegisterCheckUnregister()
        {
            string scratch = Path.Combine(Path.GetTempPath(), "checklib-" + Guid.NewGuid().ToString("N"));
            string old = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(scratch, "registry"));
            AppDomain domain = AppDomain.CreateDomain("CheckLib", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                domain.SetData("dll", Path.Combine(scratch, "Lib", "Sample.dll"));
                domain.DoCallBack(Scenario);
                Assert.Equal(new[] { true, true, false, false }, (bool[])domain.GetData("results"));
            }
            finally
            {
                AppDomain.Unload(domain);
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", old);
                Directory.Delete(scratch, true);
            }
        }

        private static void Scenario()
        {
            string dll = (string)AppDomain.CurrentDomain.GetData("dll");
            ZenviTia.CheckLib lib = new ZenviTia.CheckLib();
            lib.RegisterDLL(dll.Replace("Sample", "Other"));
            Directory.CreateDirectory(Path.GetDirectoryName(dll));
            File.WriteAllBytes(dll, new byte[] { 77, 90 });
            lib.RegisterDLL(dll);
            bool[] results = new bool[4];
            results[0] = lib.IsDLLRegistered(dll);
            results[1] = lib.IsDLLRegistered("  " + dll.ToUpperInvariant() + " ");
            results[2] = lib.IsDLLRegistered(dll.Replace("Sample", "Other"));
            lib.UnregisterDLL(dll);
            results[3] = lib.IsDLLRegistered(dll);
            AppDomain.CurrentDomain.SetData("results", results);
        }
    }
}
