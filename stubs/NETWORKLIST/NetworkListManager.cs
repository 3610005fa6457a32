// Stand-in for NETWORKLIST.NetworkListManager, the Windows Network List Manager (a COM service of the OS), which
// 005 ConnectLib asks whether the system is connected to the internet. Only the member the code calls is here. The
// answer comes from this machine's own network state, and nothing is sent anywhere.
using System.Net;
using System.Net.NetworkInformation;

namespace NETWORKLIST
{
    public class NetworkListManager
    {
        /// <summary>
        /// True when some interface other than loopback is up and has a default gateway.
        /// </summary>
        public bool IsConnectedToInternet
        {
            get
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                        continue;
                    foreach (GatewayIPAddressInformation gateway in nic.GetIPProperties().GatewayAddresses)
                    {
                        if (!gateway.Address.Equals(IPAddress.Any) && !gateway.Address.Equals(IPAddress.IPv6Any))
                            return true;
                    }
                }
                return false;
            }
        }
    }
}
