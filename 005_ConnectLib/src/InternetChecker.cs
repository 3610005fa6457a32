using System.Runtime.InteropServices;

namespace ConnectLib
{
    /// <summary>
    /// The ProgId is the name late-bound COM clients use to create this class, so renaming it
    /// breaks existing callers.
    /// </summary>
    [ProgId("ZenviTia.ConnectLib")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class InternetChecker
    {
        public bool CheckConnection(string cani)//recieves the imput
        {
            //code to check is connected to internet
            NETWORKLIST.NetworkListManager connObj = new NETWORKLIST.NetworkListManager();

            // The result only reflects the system's own connectivity status; the cani argument is
            // never read.
            bool conn = (bool)connObj.IsConnectedToInternet;

            return conn;
        }
    }
}
