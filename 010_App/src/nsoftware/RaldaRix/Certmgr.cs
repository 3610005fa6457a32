/*
 * Declares the exception type for the certificate manager and the argument classes for its events.
 * Each argument class exposes read-only properties backed by internal fields, which are filled by
 * code in this assembly before an event is raised. The certificate classes keep the encoded
 * certificate as bytes and turn it into text on demand, using their Charset.
 */
using System;
using System.ComponentModel;

using App.Certificates;
namespace nsoftware.RaldaRix {
	/// <summary>
	/// Serializable, and has the protected serialization constructor below, so instances can cross
	/// serialization boundaries.
	/// </summary>
	[Serializable]
    public class RaldaRixCertmgrException : RaldaRixException {

    	public RaldaRixCertmgrException() : base() {}

		public RaldaRixCertmgrException(string msg) : base(msg) {}

		public RaldaRixCertmgrException(string msg, Exception e) : base(msg, e) {}		

		protected RaldaRixCertmgrException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context):base(info, context){}

		/// <summary>
		/// Demands serialization-formatter permission before adding state to the SerializationInfo,
		/// then defers entirely to the base class.
		/// </summary>
		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter=true)]
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context){
			base.GetObjectData(info, context);
		}

		/// <summary>
		/// Internal, so only this assembly can build one from an engine error.
		/// </summary>
		internal RaldaRixCertmgrException(EngineException e) : base(e) {}
	}

	public class CertmgrCertChainEventArgs : EventArgs {
		/// <summary>
		/// Null until set internally; ToText receives it as is.
		/// </summary>
		internal string Charset = null;
		
		public byte[] CertEncodedB {
			get {return _CertEncodedB;}
		}
		public string CertEncoded {
			// Recomputed on every read from the stored bytes, so changes to _CertEncodedB or
			// Charset show up on the next read.
			get {return CertificateEncoder.ToText(CertEncodedB, Charset);}
		}
		internal byte[] _CertEncodedB = null;

		public string CertSubject {
			get {return _CertSubject;}
		}
		internal string _CertSubject = null;

		public string CertIssuer {
			get {return _CertIssuer;}
		}
		internal string _CertIssuer = null;

		public string CertSerialNumber {
			get {return _CertSerialNumber;}
		}
		internal string _CertSerialNumber = null;

		public int TrustStatus {
			get {return _TrustStatus;}
		}
		/// <summary>
		/// Stays 0 unless set internally before the event is raised; the same holds for TrustInfo.
		/// </summary>
		internal int _TrustStatus = 0;

		public int TrustInfo {
			get {return _TrustInfo;}
		}
		internal int _TrustInfo = 0;

		public CertmgrCertChainEventArgs() : base() {
		}
	}

	/// <summary>
	/// Differs from the chain arguments by reporting HasPrivateKey in place of trust fields.
	/// </summary>
	public class CertmgrCertListEventArgs : EventArgs {
		internal string Charset = null;
		
		public byte[] CertEncodedB {
			get {return _CertEncodedB;}
		}
		public string CertEncoded {
			get {return CertificateEncoder.ToText(CertEncodedB, Charset);}
		}
		internal byte[] _CertEncodedB = null;

		public string CertSubject {
			get {return _CertSubject;}
		}
		internal string _CertSubject = null;

		public string CertIssuer {
			get {return _CertIssuer;}
		}
		internal string _CertIssuer = null;

		public string CertSerialNumber {
			get {return _CertSerialNumber;}
		}
		internal string _CertSerialNumber = null;

		public bool HasPrivateKey {
			get {return _HasPrivateKey;}
		}
		internal bool _HasPrivateKey = false;

		public CertmgrCertListEventArgs() : base() {
		}
	}

	/// <summary>
	/// Carries only a numeric code and text; Charset is declared but neither property reads it.
	/// </summary>
	public class CertmgrErrorEventArgs : EventArgs {
		internal string Charset = null;
		
		public int ErrorCode {
			get {return _ErrorCode;}
		}
		internal int _ErrorCode = 0;

		public string Description {
			get {return _Description;}
		}
		internal string _Description = null;

		public CertmgrErrorEventArgs() : base() {
		}
	}

	/// <summary>
	/// Describes one key container; KeyType and KeyLen default to 0 when not set.
	/// </summary>
	public class CertmgrKeyListEventArgs : EventArgs {
		internal string Charset = null;
		
		public string KeyContainer {
			get {return _KeyContainer;}
		}
		internal string _KeyContainer = null;

		public int KeyType {
			get {return _KeyType;}
		}
		internal int _KeyType = 0;

		public string AlgId {
			get {return _AlgId;}
		}
		internal string _AlgId = null;

		public int KeyLen {
			get {return _KeyLen;}
		}
		internal int _KeyLen = 0;

		public CertmgrKeyListEventArgs() : base() {
		}
	}

	/// <summary>
	/// Carries just one store name per event.
	/// </summary>
	public class CertmgrStoreListEventArgs : EventArgs {
		internal string Charset = null;
		
		public string CertStore {
			get {return _CertStore;}
		}
		internal string _CertStore = null;

		public CertmgrStoreListEventArgs() : base() {
		}
	}

}
