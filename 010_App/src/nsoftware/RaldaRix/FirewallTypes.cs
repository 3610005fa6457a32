namespace nsoftware.RaldaRix{
	/// <summary>
	/// Enumeration for the types of firewalls
	/// </summary>
	public enum FirewallTypes{
		/// <summary>No firewall.</summary>
		fwNone = 0,
		/// <summary>Tunnel firewall.</summary>
		fwTunnel = 1,
		/// <summary>SOCKS v.4.</summary>
		fwSOCKS4 = 2,
		/// <summary>SOCKS v.5.</summary>
		fwSOCKS5 = 3,
	} //FirewallTypes
}
