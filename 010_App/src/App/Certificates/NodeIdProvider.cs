namespace App.Certificates {
using System;
using System.Net.NetworkInformation;


/// <summary>
/// Identifies this machine for the About box and the "NodeID" configuration setting: the
/// hardware address of the first network interface that has one, else the machine name.
/// </summary>
/// <exclude/>
internal static class NodeIdProvider
{
    public static string GetNodeId()
    {
        try {
            foreach( NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces() ) {
                if( nic.NetworkInterfaceType == NetworkInterfaceType.Loopback ) {
                    continue;
                }
                byte[] address = nic.GetPhysicalAddress().GetAddressBytes();
                if( address.Length > 0 ) {
                    return BitConverter.ToString(address);
                }
            }
        }
        catch( NetworkInformationException ) {
        }
        return Environment.MachineName;
    }
}
}
