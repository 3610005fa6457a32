// Stand-in for regsvr32.exe, the Windows program that registers and unregisters a COM library.
// Windows reads the library's own class IDs; this stand-in derives one class ID from the path instead and writes
// HKCR\CLSID\{guid}\InProcServer32 with the path as default value into Mono's registry (MONO_REGISTRY_PATH),
// or removes HKCR\CLSID\{guid} with /u. Switches are two characters (/u, /s); /s (silent) is accepted, as the stand-in
// never shows anything. Any other argument is the path, which on this machine may itself begin with '/'. As regsvr32
// does, it fails (exit code 3) and writes nothing when the library can't be found.
using System;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace Regsvr32
{
    static class Program
    {
        static int Main(string[] args)
        {
            string path = null;
            bool unregister = false;
            foreach (string arg in args)
            {
                if (arg.Equals("/u", StringComparison.OrdinalIgnoreCase))
                    unregister = true;
                else if (!(arg.Length == 2 && arg[0] == '/'))
                    path = arg;
            }
            if (path == null)
                return 1;
            if (!System.IO.File.Exists(path))
                return 3;

            string clsid;
            using (MD5 md5 = MD5.Create())
                clsid = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(path))).ToString("B").ToUpperInvariant();

            using (RegistryKey classes = Registry.ClassesRoot.CreateSubKey("CLSID"))
            {
                if (unregister)
                {
                    classes.DeleteSubKeyTree(clsid, false);
                }
                else
                {
                    using (RegistryKey server = classes.CreateSubKey(clsid + "\\InProcServer32"))
                    {
                        server.SetValue("", path);
                        // Mono's registry writes values only on a timer or on Flush.
                        server.Flush();
                    }
                }
            }
            return 0;
        }
    }
}
