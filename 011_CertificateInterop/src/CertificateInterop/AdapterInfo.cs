using System;

namespace CertificateInterop
{
	/// <summary>
	/// One network adapter as AdapterInfoConverter fills it from an adapter record. Text fields
	/// start empty, since the converter appends to them and tests their Length.
	/// </summary>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	internal sealed class AdapterInfo
	{
		internal string AdapterName = "";
		internal string AdapterType = "";
		internal int ComboIndex;
		internal string Description = "";
		internal string PhysicalAddress = "";
		internal int Index;
		internal int Luid;
		internal int ZoneId;
		internal bool DhcpEnabled;
		internal string IpAddress = "";
		internal string IpV6Address = "";
		internal string SubnetMask = "";
		internal string OtherIPAddresses = "";
		internal string Gateways = "";
		internal string DhcpServers = "";
		internal string DnsServers = "";
		internal bool UsesWINS;
		internal string PrimaryWINSServer = "";
		internal string SecondaryWINSServer = "";
		internal string LeaseObtained = "";
		internal string LeaseExpires = "";
	}
}
