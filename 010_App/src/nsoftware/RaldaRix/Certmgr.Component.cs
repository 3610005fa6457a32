using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using App.Certificates;

namespace nsoftware.RaldaRix {
	/// <summary>
	/// Certificate-manager component: lists certificate stores, the certificates of one store, key
	/// containers and the chain of Cert, raising one event per entry and returning the listing as
	/// text. It drives the engine's CertificateManager. Its exception and event classes are in
	/// Certmgr.cs. The code holds no licence provider or product code for it, so it has no
	/// licence check.
	/// </summary>
	[DefaultEvent("OnCertList")]
	public class Certmgr : System.ComponentModel.Component, ICertmgrEventSink {

		private CertificateManager obj;
		private readonly object syncObj = new object();

		#region IDisposable methods
		protected override void Dispose(bool disposing) {
			try {
				if(obj != null)
					this.obj.Dispose();
			}
			finally {
				base.Dispose(disposing);
			}
		}
		#endregion
		#region Constructors
		public Certmgr() : this(null) { }

		public Certmgr(System.ComponentModel.IContainer container) {
			if (container != null) {
				container.Add(this);
			}
			this.obj = new CertificateManager(this, syncObj);
		}
		#endregion

		#region Events

		public delegate void OnCertChainHandler(object sender, CertmgrCertChainEventArgs e);
		[Description("Fired for each certificate in the chain of Cert.")]
		public event OnCertChainHandler OnCertChain;

		public delegate void OnCertListHandler(object sender, CertmgrCertListEventArgs e);
		[Description("Fired for each certificate in the store.")]
		public event OnCertListHandler OnCertList;

		public delegate void OnErrorHandler(object sender, CertmgrErrorEventArgs e);
		[Description("Information about errors during the operation.")]
		public event OnErrorHandler OnError;

		public delegate void OnKeyListHandler(object sender, CertmgrKeyListEventArgs e);
		[Description("Fired for each key container.")]
		public event OnKeyListHandler OnKeyList;

		public delegate void OnStoreListHandler(object sender, CertmgrStoreListEventArgs e);
		[Description("Fired for each certificate store.")]
		public event OnStoreListHandler OnStoreList;
		#endregion

		#region INotification impl
		private System.Windows.Forms.Control invoker = null;

		[DefaultValue(null)]
		[Description("If set to a valid Control, all event calls are synchronized through it.")]
		[Browsable(true)]
		public System.Windows.Forms.Control InvokeThrough {
			get { return this.invoker; }
			set { this.invoker = value; }
		}
		#endregion

		/// <summary>
		/// Calls one event handler, through InvokeThrough when that control needs it. An exception
		/// from the handler becomes engine error -1: it is reported through OnError (unless OnError
		/// itself threw) and handed to the engine.
		/// </summary>
		private void FireEvent(Delegate handler, EventArgs e) {
			try {
				try {
					if (invoker != null && invoker.InvokeRequired) {
						lock (this.syncObj) {
							IAsyncResult result = invoker.BeginInvoke(handler, new Object[] {this, e});
							while (!result.IsCompleted)
								ThreadWaiter.Wait(syncObj, 10);

							invoker.EndInvoke(result);
						}
					}else
						handler.DynamicInvoke(this, e);
				}catch (TargetInvocationException tie) {
					throw tie.InnerException;
				}
			}catch (Exception ex) {
				EngineException ee = new EngineException(ex, -1, "External application error: " + ex.Message);
				if (OnError != null && !(e is CertmgrErrorEventArgs)) {
					CertmgrErrorEventArgs errev = new CertmgrErrorEventArgs();
					errev._ErrorCode = ee.GetCode();
					errev._Description = ee.GetDescription();
					OnError(this, errev);
				}
				obj.SetError(ee);
			}
		}

		// The engine calls this for each certificate of a verified chain (VerifyChain), with the
		// chain's trust error and info status in the last two arguments.
		void ICertmgrEventSink.OnCertificate(byte[] encoded, string subject, string issuer, string serialNumber, int keyType, int flags) {
			if (OnCertChain != null) {
				CertmgrCertChainEventArgs e = new CertmgrCertChainEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._CertEncodedB = encoded;
				e._CertSubject = subject;
				e._CertIssuer = issuer;
				e._CertSerialNumber = serialNumber;
				e._TrustStatus = keyType;
				e._TrustInfo = flags;
				FireEvent(OnCertChain, e);
			}
		}

		// The engine calls this for each certificate a store lists, with whether it has a private
		// key in the last argument.
		void ICertmgrEventSink.OnCertificateChain(byte[] encoded, string subject, string issuer, string serialNumber, bool trusted) {
			if (OnCertList != null) {
				CertmgrCertListEventArgs e = new CertmgrCertListEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._CertEncodedB = encoded;
				e._CertSubject = subject;
				e._CertIssuer = issuer;
				e._CertSerialNumber = serialNumber;
				e._HasPrivateKey = trusted;
				FireEvent(OnCertList, e);
			}
		}

		void ICertmgrEventSink.OnKeyInfo(string keyContainer, int keyType, string algorithm, int keySize) {
			if (OnKeyList != null) {
				CertmgrKeyListEventArgs e = new CertmgrKeyListEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._KeyContainer = keyContainer;
				e._KeyType = keyType;
				e._AlgId = algorithm;
				e._KeyLen = keySize;
				FireEvent(OnKeyList, e);
			}
		}

		void ICertmgrEventSink.OnError(int errorCode, string description) {
			if (OnError != null) {
				CertmgrErrorEventArgs e = new CertmgrErrorEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._ErrorCode = errorCode;
				e._Description = description;
				FireEvent(OnError, e);
			}
		}

		void ICertmgrEventSink.OnStoreFound(string storeName) {
			if (OnStoreList != null) {
				CertmgrStoreListEventArgs e = new CertmgrStoreListEventArgs();
				e.Charset = ((CodecBase)obj).GetEncoding();
				e._CertStore = storeName;
				FireEvent(OnStoreList, e);
			}
		}

		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("CertMgr")]
		[Description("The current certificate.")]
		[Editor(typeof(CertificateUITypeEditor), typeof(UITypeEditor))]
		public Certificate Cert {
			get {
				try {
					CertificateData ret = obj.GetCertificate();
					return ret == null ? null : new Certificate(ret);
				}
				catch(EngineException ex) {
					throw new RaldaRixCertmgrException(ex);
				}
			}
			set {
				try {
					obj.SetCertificate(value == null ? null : value.Unwrap());
				}
				catch(EngineException ex) {
					throw new RaldaRixCertmgrException(ex);
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool ShouldSerializeCert() {
			return this.Cert != null;
		}

		[Browsable (true)]
		[Category("CertMgr")]
		[Description("The name of the certificate store (or the file or blob holding it).")]
		[DefaultValue("MY")]
		public string CertStore {
			get {
				try {
					return CertificateEncoder.ToText(obj.GetStoreBytes(), ((CodecBase)obj).GetEncoding());
				}
				catch(EngineException ex) {
					throw new RaldaRixCertmgrException(ex);
				}
			}
			set {
				try {
					obj.SetStoreBytes(CertificateEncoder.ToBytes(value, ((CodecBase)obj).GetEncoding()));
				}
				catch(EngineException ex) {
					throw new RaldaRixCertmgrException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("CertMgr")]
		[Description("The password of the certificate store, if it has one.")]
		[DefaultValue("")]
		public string CertStorePassword {
			get {
				try {
					return obj.GetStoreLocation();
				}
				catch(EngineException ex) {
					throw new RaldaRixCertmgrException(ex);
				}
			}
			set {
				try {
					obj.SetStoreLocation(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixCertmgrException(ex);
				}
			}
		}

		[Browsable (true)]
		[Category("CertMgr")]
		[Description("The type of the certificate store.")]
		[DefaultValue(CertStoreTypes.cstUser)]
		public CertStoreTypes CertStoreType {
			get {
				try {
					return (CertStoreTypes)obj.GetStoreType();
				}
				catch(EngineException ex) {
					throw new RaldaRixCertmgrException(ex);
				}
			}
			set {
				try {
					obj.SetStoreType((int)value);
				}
				catch(EngineException ex) {
					throw new RaldaRixCertmgrException(ex);
				}
			}
		}

		public string ListCertificateStores() {
			try {
				return obj.EnumerateUserStores();
			}
			catch(EngineException ex) {
				throw new RaldaRixCertmgrException(ex);
			}
		}

		public string ListKeys() {
			try {
				return obj.EnumerateKeyContainers();
			}
			catch(EngineException ex) {
				throw new RaldaRixCertmgrException(ex);
			}
		}

		public string ListMachineStores() {
			try {
				return obj.EnumerateMachineStores();
			}
			catch(EngineException ex) {
				throw new RaldaRixCertmgrException(ex);
			}
		}

		public string ListStoreCertificates() {
			try {
				return obj.EnumerateStoreCertificates();
			}
			catch(EngineException ex) {
				throw new RaldaRixCertmgrException(ex);
			}
		}

		public string ShowCertificateChain() {
			try {
				return obj.VerifyChain();
			}
			catch(EngineException ex) {
				throw new RaldaRixCertmgrException(ex);
			}
		}

	}
}
