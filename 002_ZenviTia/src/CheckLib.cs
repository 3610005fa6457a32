using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.Runtime.InteropServices;
namespace ZenviTia
{
    [ProgId("ZenviTia.CheckLib")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CheckLib
    {

        public CheckLib()
        {

        }
        /// <summary>
        /// Returns true if the named DLL exists and is registered
        /// </summary>
        /// <param name="DLLFullName">A fully qualified path to the file</param>
        /// <returns>True if registered</returns>
        public bool IsDLLRegistered(string DLLFullName)
        {
            //First get the GUID associated with this filename
            RegistryKey rk1 = Registry.ClassesRoot.OpenSubKey("CLSID");
            string[] GUIDs = rk1.GetSubKeyNames();
            rk1.Close();
            string GUIDstr = "";
            bool bResult = false;
            for (int i = 0; i < GUIDs.Length; i++)
            {
                GUIDstr = GUIDs[i];
                // Only keys beginning with "{" are treated as class IDs; any other subkey name is
                // skipped. An empty subkey name would throw here, because Substring(0, 1) needs at
                // least one character.
                if (GUIDstr.Substring(0, 1) == "{")
                {
                    RegistryKey rk2 = Registry.ClassesRoot.OpenSubKey("CLSID\\" + GUIDstr + "\\InProcServer32");
                    if (rk2 != null)
                    {
                        // The default value of InProcServer32 holds the library path. A missing
                        // value becomes "", which never matches a non-empty path.
                        string regStr = rk2.GetValue("", "").ToString();
                        rk2.Close();

                        // The comparison ignores case and surrounding spaces, but the paths must
                        // otherwise match exactly. A relative or differently written path will not
                        // match.
                        if (regStr.ToUpper().Trim() == DLLFullName.ToUpper().Trim()) //We have a match
                        {
                            bResult = true;
                            break;
                        }
                    }
                }

            }


            return bResult;
        }
        /// <summary>
        /// Calls regsvr32.exe to register the file
        /// </summary>
        /// <param name="DLLFullName">Fully qualified path to a DLL</param>
        public void RegisterDLL(string DLLFullName)
        {
            Process proc = new Process();
            proc.StartInfo.FileName = @"regsvr32.exe";
            // Embedded quotes are removed so the path can be wrapped in a single pair of quotes.
            // /s suppresses the result dialog, so success or failure is not reported.
            proc.StartInfo.Arguments = "\"" + DLLFullName.Trim().Replace("\"", "") + "\"" + @" /s";
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
            // This blocks until regsvr32 exits, and its exit code is never read.
            proc.WaitForExit();
            proc.Dispose();
        }
        /// <summary>
        /// Calls regsvr32.exe to unregister the file
        /// </summary>
        /// <param name="DLLFullName">Fully qualified path to a DLL</param>
        public void UnregisterDLL(string DLLFullName)
        {
            Process proc = new Process();
            proc.StartInfo.FileName = @"regsvr32.exe";
            proc.StartInfo.Arguments = "\"" + DLLFullName.Trim().Replace("\"", "") + "\"" + @" /u /s";
            proc.StartInfo.CreateNoWindow = true;
            proc.Start();
            proc.WaitForExit();
            proc.Dispose();
        }
    }
}
