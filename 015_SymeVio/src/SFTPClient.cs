/*
 * Wraps the Sftp component as a COM-visible class for password logon and single-file upload. init
 * or recycle must run first, since Client starts null and the credential properties read and write
 * straight through to it. Logon and upload failures are caught and recorded in Error and
 * ErrorMessage instead of being thrown. Nothing shown here sets Error back to false. Host keys are
 * checked against SSHKey through the server-authentication handler.
 */
using System;
using System.Runtime.InteropServices;
using nsoftware.RaldaRix;

namespace SymeVio
{
	[ClassInterface(ClassInterfaceType.AutoDual)]
	[ProgId("ZenviTia.PTMSFTPlient")]
	public class SFTPClient
	{
		// Class Instance
		public Sftp Client;
		public string SSHServer;
		public int SSHPort;
		public string SSHUser
		{
			get{return Client.SSHUser;}
			set{Client.SSHUser = value;}
		}
		public string SSHPassword
		{
			get{return Client.SSHPassword;}
			set{Client.SSHPassword = value;}
		}
		public string ErrorMessage;
		public bool Error;
		public string SSHKey;
		
		public void LoginTest()
		{
			Client.SSHAuthMode = SftpSSHAuthModes.amPassword;
		}
	
		public string LoginPass()
		{
			string retVal = "";
			
			Client.SSHAuthMode = SftpSSHAuthModes.amPassword;
			SSHLogon(SSHServer, SSHPort);
			return retVal;
		}
		
		
		public string LoginKey(string username, string password)
		{
			string retVal = "";
			
			return retVal;
		}
		
		public void Interurupt()
		{
			Client.Interrupt();
		}
		
		public void SSHLogoff()
		{
			Client.SSHLogoff();
		}
		
		public void SSHLogon(string sshHost, int sshPort)
		{
			try
			{
				Client.SSHLogon(sshHost, sshPort);
			}
			catch (RaldaRixException e)
			{
				Error = true;
				// A failure with Code 5 and Message "x" is stored as "Error: 5 x".
				ErrorMessage = "Error: " + e.Code + " " + e.Message;
			}
		}

		// ActiveX init
		public void init()
		{
			recycle();
		}
		
		public bool UploadFile(string localFile, string remoteFile)
		{
			Client.LocalFile = localFile;
            Client.RemoteFile = remoteFile;
            // An existing file at remoteFile is replaced.
            Client.Overwrite = true;
			
			try
			{
				Client.Upload();
			}
			catch (RaldaRixException e)
			{
				Error = true;
				ErrorMessage = "Error: " + e.Code + " " + e.Message;
				// Only RaldaRixException is turned into false; any other exception propagates to
				// the caller.
				return false;
			}
            
            return true;
		}
	
		
		// Create an instance of the machinery component
		public void recycle()
		{
			// A new instance is created, so credentials and file settings stored on the previous
			// Client are lost.
			Client = new Sftp();
			// Set runtime license.
			Client.RuntimeLicense = "YOUR_RUNTIME_LICENSE";
			Client.OnSSHServerAuthentication += new Sftp.OnSSHServerAuthenticationHandler(Client_OnSSHServerAuthentication);
			Client.OnSSHStatus += new Sftp.OnSSHStatusHandler(Client_OnSSHStatus);
			Client.OnError += new Sftp.OnErrorHandler(Client_OnError);
			Client.OnConnectionStatus += new Sftp.OnConnectionStatusHandler(Client_OnConnectionStatus);
		}
		
		private void Client_OnConnectionStatus(object sender, SftpConnectionStatusEventArgs e)
		{
			Console.WriteLine(e.StatusCode + " " + e.ConnectionEvent + " " + e.Description);
		}
			
		private void Client_OnError(object sender, SftpErrorEventArgs e)
		{
			Console.WriteLine(e.ErrorCode + e.Description);

		}
			
		private void Client_OnSSHStatus(object sender, SftpSSHStatusEventArgs e)
		{
			Console.WriteLine(e.Message);
		}
			
		private void Client_OnSSHServerAuthentication(object sender, SftpSSHServerAuthenticationEventArgs e)
		{
			// A null or empty SSHKey accepts any server; otherwise the fingerprint must match
			// ignoring case, so "AB:CD" accepts "ab:cd".
			e.Accept = string.IsNullOrEmpty(SSHKey) || string.Equals(SSHKey, e.Fingerprint, StringComparison.OrdinalIgnoreCase);
		}

		// Close Application Domain
		public void UnloadApp()
		{
			AppDomain MyDomain = AppDomain.CurrentDomain;
			// The default domain cannot be unloaded, so only a secondary domain is unloaded.
			if (!MyDomain.IsDefaultAppDomain())
				AppDomain.Unload(MyDomain);
		}
	}
}
