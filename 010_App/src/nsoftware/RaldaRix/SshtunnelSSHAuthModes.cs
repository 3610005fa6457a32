namespace nsoftware.RaldaRix{
	/// <summary>
	/// Enumeration for the authentication mode setting for SSH authentication
	/// </summary>
	public enum SshtunnelSSHAuthModes{
		/// <summary>No authentication is attempted.</summary>
		amNone = 0,
		/// <summary>MultiFactor</summary>
		amMultiFactor = 1,
		/// <summary>Password authentication.</summary>
		amPassword = 2,
		/// <summary>PublicKey authentication.</summary>
		amPublicKey = 3,
		/// <summary>KeyboardInteractive authentication.</summary>
		amKeyboardInteractive = 4,
		/// <summary>Authentication with Kerberos GSSAPI using MICs (Method Invocation Contexts).</summary>
		amGSSAPIWithMic = 5,
		/// <summary>Authentication with users custom SendAuthRequest event handler.</summary>
		amCustom = 6,
	} //SshtunnelSSHAuthModes
}
