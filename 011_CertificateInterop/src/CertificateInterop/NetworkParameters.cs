using System;

namespace CertificateInterop
{
	/// <summary>
	/// The machine's network parameters as IpHelperNative.GetNetworkParameters reads them from
	/// FixedNetworkInfo. otherDNSServers lists the further DNS servers separated by spaces.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class NetworkParameters
	{
		internal string hostName = "";
		internal string domainName = "";
		internal int nodeType;
		internal string dnsServer = "";
		internal string otherDNSServers = "";
		internal string scopeId = "";
		internal bool routingEnabled;
		internal bool proxyEnabled;
		internal bool dnsEnabled;
	}
}
