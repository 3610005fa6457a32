/*
 * Event argument types for an SSH client: keyboard-interactive prompts, server host key checks and
 * status messages. Handlers can set only Response and Accept; every other value is filled through
 * internal fields within the assembly and is read-only to outside handlers.
 */
using System;
using App.Certificates;
namespace nsoftware.RaldaRix
{
	public class PsclientSSHKeyboardInteractiveEventArgs : EventArgs {
    
	
	
	  public string Name
	  { get { return _Name; } }
	  internal string _Name = null;
	
	  public string Instructions
	  { get { return _Instructions; } }
	  internal string _Instructions = null;
	
	  public string Prompt
	  { get { return _Prompt; } }
	  internal string _Prompt = null;
	
	  /// <summary>
	  /// Response starts null and is the one member a handler writes to answer Prompt.
	  /// </summary>
	  public string Response
	  { get { return _Response; } set { _Response = value; } }
	  internal string _Response = null;
	
	  public bool EchoResponse
	  { get { return _EchoResponse; } }
	  internal bool _EchoResponse = false;
	  
	  internal string Charset = null;
	  
	  public PsclientSSHKeyboardInteractiveEventArgs() : base () {
    }
  }
	public class PsclientSSHServerAuthenticationEventArgs : EventArgs {
    
	
	
	  public byte[] HostKeyB
	  { get { return _HostKeyB; } }
	  internal byte[] _HostKeyB = null;
	  /// <summary>
	  /// Converts the raw HostKeyB bytes to text with Charset on every read, so the result follows
	  /// whatever Charset holds at that moment.
	  /// </summary>
	  public String HostKey
	  { get { return CertificateEncoder.ToText(HostKeyB, Charset); } }
	
	  public string Fingerprint
	  { get { return _Fingerprint; } }
	  internal string _Fingerprint = null;
	
	  public string KeyAlgorithm
	  { get { return _KeyAlgorithm; } }
	  internal string _KeyAlgorithm = null;
	
	  public bool Accept
	  { get { return _Accept; } set { _Accept = value; } }
	  /// <summary>
	  /// Accept starts false and stays so unless a handler sets it.
	  /// </summary>
	  internal bool _Accept = false;
	  
	  
	  internal string Charset = null;
	  
	  public PsclientSSHServerAuthenticationEventArgs() : base () {
    }
  }
	public class PsclientSSHStatusEventArgs : EventArgs {
    
	
	
	  public string Message
	  { get { return _Message; } }
	  internal string _Message = null;
	  
	  internal string Charset = null;
	  
	  public PsclientSSHStatusEventArgs() : base () {
    }
  }
}
