/*
 * Wraps an engine-side CertificateData as a public Certificate. Its constructors load from
 * nothing, a file, raw bytes or a certificate store, and its properties forward to the engine
 * object, turning each EngineException into a RaldaRixException. Byte arrays passed to
 * constructors and whole-array setters are cloned first. Text variants of byte properties convert
 * with the charset the engine object reports, while the offset/length setters pass the caller's
 * array as given. CertificateList stores unwrapped CertificateData objects in an underlying IList
 * and builds a new Certificate wrapper on every read, as CertificateEnumerator does during
 * enumeration.
 */
using System;

namespace nsoftware.RaldaRix {
	/// <summary>
	/// Design-time type conversion and code serialization go to types named by assembly-qualified
	/// strings, resolved only when a designer asks for them.
	/// </summary>
	[System.ComponentModel.TypeConverter("nsoftware.RaldaRix.ObjectInstanceConverter, nsoftware.RaldaRix.Design, Version=9.0.0.0, Culture=neutral, PublicKeyToken=cdc168f89cffe9cf")]
	[System.ComponentModel.Design.Serialization.DesignerSerializer("nsoftware.RaldaRix.ObjectInstanceSerializer, nsoftware.RaldaRix.Design, Version=9.0.0.0, Culture=neutral, PublicKeyToken=cdc168f89cffe9cf", "System.ComponentModel.Design.Serialization.CodeDomSerializer, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
	public class Certificate  : System.ICloneable, System.IDisposable, App.Certificates.IDescriptiveProps {

		/// <summary>
		/// The engine object behind every property; Dispose sets it to null.
		/// </summary>
		private App.Certificates.CertificateData obj = null;

		/// <summary>Constructor for creating new certificate.</summary>
		public Certificate() {
			// Creates an empty engine certificate, ready for properties such as Subject or Encoded
			// to be filled in.
			obj = new App.Certificates.CertificateData();
		}

		/// <summary>Constructor for loading certificate from file.</summary>
		/// <param name="certificateFile">Name of file containing the certificate.</param>
		public Certificate(String certificateFile) {
			// Loading and parsing happen inside the engine constructor, so a bad file surfaces
			// here as RaldaRixException and no Certificate is produced.
			try {
				obj = new App.Certificates.CertificateData(certificateFile);
			}catch (App.Certificates.EngineException e) {
				throw new RaldaRixException(e);
			}
		}

		/// <summary>Constructor for loading certificate from byte array.</summary>
		/// <param name="certificateData">Byte array to load certificate from.</param>
		public Certificate(byte[] certificateData) {
			try {
				// The input array is cloned before the engine sees it, so the caller may reuse it
				// afterwards; null is passed on unchanged.
				obj = new App.Certificates.CertificateData(certificateData!=null ? (byte[])certificateData.Clone() : null);
			}catch (App.Certificates.EngineException e) {
				throw new RaldaRixException(e);
			}
		}

		/// <summary>Constructor for loading certificate from a cryptographic store.</summary>
		/// <param name="certStoreType">Cryptographic store type of the cert store to load certificate from.</param>
		/// <param name="store">Name of the store to load certificate from.</param>
		/// <param name="storePassword">Password for cryptographic store.</param>
		/// <param name="subject">Subject of the certificate to get.</param>
		public Certificate(CertStoreTypes certStoreType, String store, String storePassword, String subject) {
			try {
				// The store type enum is handed over as its underlying integer, the same
				// conversion the StoreType setter uses.
				obj = new App.Certificates.CertificateData((int)certStoreType, store, storePassword, subject);
			}catch (App.Certificates.EngineException e) {
				throw new RaldaRixException(e);
			}
		}

		/// <summary>Constructor for loading certificate from a cryptographic store.</summary>
		/// <param name="certStoreType">Cryptographic store type of the cert store to load certificate from.</param>
		/// <param name="store">Name of the store to load certificate from.</param>
		/// <param name="storePassword">Password for cryptographic store.</param>
		/// <param name="encoded">Encoded representation of certificate.</param>
		public Certificate(CertStoreTypes certStoreType, String store, String storePassword, byte[] encoded) {
			try {
				// Same store lookup as the subject overload, but the certificate is identified by
				// its encoded bytes, which are cloned like any other incoming array.
				obj = new App.Certificates.CertificateData((int)certStoreType, store, storePassword, encoded!=null ? (byte[])encoded.Clone() : null);
			}catch (App.Certificates.EngineException e) {
				throw new RaldaRixException(e);
			}
		}

		/// <summary>Constructor for loading certificate from a cryptographic store.</summary>
		/// <param name="certStoreType">Cryptographic store type of the cert store to load certificate from.</param>
		/// <param name="storeBlob">Byte array containing the certificate store.</param>
		/// <param name="storePassword">Password for cryptographic store.</param>
		/// <param name="subject">Subject of the certificate to get.</param>
		public Certificate(CertStoreTypes certStoreType, byte[] storeBlob, String storePassword, String subject) {
			try {
				// Here the store itself comes as a byte array, cloned so the engine keeps its own
				// copy, and the certificate is chosen by subject.
				obj = new App.Certificates.CertificateData((int)certStoreType, storeBlob!=null ? (byte[])storeBlob.Clone() : null, storePassword, subject);
			}catch (App.Certificates.EngineException e) {
				throw new RaldaRixException(e);
			}
		}

		/// <summary>Constructor for loading certificate from a cryptographic store.</summary>
		/// <param name="certStoreType">Cryptographic store type of the cert store to load certificate from.</param>
		/// <param name="storeBlob">Byte array containing the certificate store.</param>
		/// <param name="storePassword">Password for cryptographic store.</param>
		/// <param name="encoded">Encoded representation of certificate.</param>
		public Certificate(CertStoreTypes certStoreType, byte[] storeBlob, String storePassword, byte[] encoded) {
			try {
				// Both arrays, the store blob and the encoded certificate, are cloned
				// independently; either may be null.
				obj = new App.Certificates.CertificateData((int)certStoreType, storeBlob!=null ? (byte[])storeBlob.Clone() : null, storePassword, encoded!=null ? (byte[])encoded.Clone() : null);
			}catch (App.Certificates.EngineException e) {
				throw new RaldaRixException(e);
			}
		}
		/// <summary>
		/// Adopts an existing engine object without copying, so state is shared with whoever else
		/// holds it; CertificateList's Wrap uses this.
		/// </summary>
		internal Certificate(App.Certificates.CertificateData obj) {
			this.obj = obj;
		}

		/// <summary>
		/// Returns the engine object itself so CertificateList can store it natively.
		/// </summary>
		internal App.Certificates.CertificateData Unwrap() {
			return obj;
		}

		/// <summary>The date on which the certificate becomes valid.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string EffectiveDate {
			
			// Read-only; the value is whatever the engine's GetNotBefore returns, as a string.
			get {
				try {
					return obj.GetNotBefore();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}
	
		/// <summary>The encoded certificate.</summary>
		public byte[] EncodedB {
			
			// The getter returns GetEncoded's result directly; only the setter below adds a
			// defensive copy.
			get {
				try {
					return obj.GetEncoded();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					// Assigning a new encoding clones the array first; a null array is passed on
					// as null.
					obj.SetEncoded(value!=null ? (byte[])value.Clone() : null);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>
		/// Text view of the same encoded bytes, converted with the engine object's charset; the
		/// setter reverses the conversion with that same charset, so the two round-trip under one
		/// charset.
		/// </summary>
		public string Encoded {
			get {
				try {
					return App.Certificates.CertificateEncoder.ToText(obj.GetEncoded(), obj.GetCharset());
				}
				catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetEncoded(App.Certificates.CertificateEncoder.ToBytes(value, obj.GetCharset()));
				}
				catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
		}

		/// <summary>The encoded certificate.</summary>
		public void SetEncoded(byte[] encoded, int offset, int length) {
			// Sets the encoding from a slice of the caller's array. Unlike the EncodedB setter, no
			// clone is taken here, and offset and length go to the engine unchecked by this
			// wrapper.
			try {
				obj.SetEncoded(encoded, offset, length);
			}catch (App.Certificates.EngineException e) {
				throw new RaldaRixException(e);
			}
		}

		/// <summary>The date after which the certificate expires.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string ExpirationDate {
			
			get {
				try {
					// Read-only; taken from the engine's GetNotAfter.
					return obj.GetNotAfter();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The extended key usage of the certificate.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string ExtendedKeyUsage {
			
			// Read and written as a string through the engine; the wrapper does no parsing or
			// validation of it.
			get {
				try {
					return obj.GetExtendedKeyUsage();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetExtendedKeyUsage(value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>Issuer of the certificate.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string Issuer {
			
			get {
				try {
					return obj.GetDistinguishedName();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The private key of the certificate.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string PrivateKey {
			
			// Read-only string from the engine; no setter exists on this wrapper.
			get {
				try {
					return obj.GetPrivateKey();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>Whether the private key is available or not.</summary>
        [System.ComponentModel.DefaultValue(false)]
		public bool PrivateKeyAvailable {
			
			// Lets callers test for a private key before reading PrivateKey or
			// PrivateKeyContainer.
			get {
				try {
					return obj.HasPrivateKey();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>A reference to the container of the key pair.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string PrivateKeyContainer {
			
			get {
				try {
					return obj.GetKeyContainerName();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The public key of the certificate.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string PublicKey {
			
			// Read-only; the string comes from the engine's GetPublicKeyPem.
			get {
				try {
					return obj.GetPublicKeyPem();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The public key algorithm for the public key.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string PublicKeyAlgorithm {
			
			get {
				try {
					return obj.GetKeyAlgorithm();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			// Writable, unlike the other key properties; the string goes to the engine unchanged.
			set {
				try {
					obj.SetKeyAlgorithm(value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The length of the public key.</summary>
        [System.ComponentModel.DefaultValue(0)]
		public int PublicKeyLength {
			
			// Read-only integer from the engine; DefaultValue(0) only affects designer
			// serialization.
			get {
				try {
					return obj.GetKeyLength();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The serial number of the certificate.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string SerialNumber {
			
			get {
				try {
					return obj.GetSerialNumber();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The signature algorithm of the certificate.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string SignatureAlgorithm {
			
			get {
				try {
					return obj.GetSignatureAlgorithm();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The cert store as a byte array.</summary>
		public byte[] StoreB {
			
			// The whole store as bytes; the getter returns the engine's array as given, while the
			// setter below clones before storing.
			get {
				try {
					return obj.GetStoreData();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetStoreData(value!=null ? (byte[])value.Clone() : null);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>
		/// Text view of the store bytes, converted both ways with the engine object's charset.
		/// </summary>
		public string Store {
			get {
				try {
					return App.Certificates.CertificateEncoder.ToText(obj.GetStoreData(), obj.GetCharset());
				}
				catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetStoreData(App.Certificates.CertificateEncoder.ToBytes(value, obj.GetCharset()));
				}
				catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
		}

		/// <summary>The cert store as a byte array.</summary>
		public void SetStore(byte[] store, int offset, int length) {
			// Slice-based store setter; the caller's array is passed without cloning, the same as
			// SetEncoded.
			try {
				obj.SetStoreData(store, offset, length);
			}catch (App.Certificates.EngineException e) {
				throw new RaldaRixException(e);
			}
		}

		/// <summary>The password to the cert store (if required).</summary>
        [System.ComponentModel.DefaultValue("")]
		public string StorePassword {
			
			// Passed to the engine as plain text in both directions.
			get {
				try {
					return obj.GetStorePassword();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetStorePassword(value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The type of certificate store.</summary>
        [System.ComponentModel.DefaultValue(CertStoreTypes.cstUser)]
		public CertStoreTypes StoreType {
			
			// Converts between the engine's integer and CertStoreTypes by a plain cast, so an
			// engine value with no matching enum member is still returned without error.
			get {
				try {
					return (CertStoreTypes)obj.GetStoreType();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetStoreType((int)value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The subject of the certificate.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string Subject {
			
			// Both directions go straight to the engine; unlike Issuer, Subject is writable.
			get {
				try {
					return obj.GetSubject();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetSubject(value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The subject alternative name(s) of the certificate.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string SubjectAltNames {
			
			get {
				try {
					return obj.GetSubjectAltNames();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The MD5 thumbprint of the certificate.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string ThumbprintMD5 {
			
			get {
				try {
					return obj.GetAvailability();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The SHA1 thumbprint of the certificate.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string ThumbprintSHA1 {
			
			get {
				try {
					return obj.GetValidity();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The key usage of the certificate.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string Usage {
			
			// Usage (text) and UsageFlags (integer) each have their own engine accessor; this
			// wrapper does not tie one to the other.
			get {
				try {
					return obj.GetUsageText();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetUsageText(value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The key usage flags of the certificate.</summary>
        [System.ComponentModel.DefaultValue(0)]
		public int UsageFlags {
			
			// Read and written as a raw integer; any bit combination is passed to the engine
			// unchecked here.
			get {
				try {
					return obj.GetUsageFlags();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			set {
				try {
					obj.SetUsageFlags(value);
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>The version of the encoded certificate.</summary>
        [System.ComponentModel.DefaultValue("")]
		public string Version {
			
			get {
				try {
					return obj.GetStoreName();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		
		/// <summary>Releases all resources used by this object.</summary>
		public void Dispose() {
			// The engine object is disposed only when it implements IDisposable; obj is nulled in
			// all cases, so repeated calls do nothing.
			if (obj != null) {
				if (obj is IDisposable) {
					((IDisposable)obj).Dispose();
				}
			}
			obj = null;
		}
		
		/// <summary>Creates a copy of the object.</summary>
		public object Clone() {
			// Wraps the engine's clone, so the new Certificate does not share this wrapper's
			// engine object.
			return new Certificate((App.Certificates.CertificateData)obj.Clone());
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			// Delegates when the engine object implements IDescriptiveProps; otherwise it reports
			// an empty array.
			if (obj is App.Certificates.IDescriptiveProps) {
				return ((App.Certificates.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			else return new string[]{};
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			// False when the engine object lacks IDescriptiveProps.
			if (obj is App.Certificates.IDescriptiveProps) {
				return ((App.Certificates.IDescriptiveProps)obj).GetShouldSerialize();
			}
			else return false;
		}
	}

	/// <summary>
	/// Typed list over an untyped IList of CertificateData. Its backing list and read-only flag
	/// come from the internal constructor and do not change afterwards.
	/// </summary>
	public sealed class CertificateList : ICloneable, System.Collections.Generic.IList<Certificate> 
			           , System.Collections.IList {

		private System.Collections.IList m_List = null;
		private bool readOnly = false;

		internal CertificateList(System.Collections.IList list, bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}

		public void Add(Certificate value) {
			// Each mutating member checks readOnly before touching m_List and throws
			// NotSupportedException when it is set.
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}

		public bool Contains(Certificate value) {
			// Matches on the unwrapped CertificateData, so any wrapper around the same engine
			// object counts as contained.
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(Certificate value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, Certificate value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		public bool Remove(Certificate value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			// IList.Remove gives no result, so presence is checked first; true means the item was
			// present before removal.
			bool r = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return r;
		}

		public void CopyTo(Certificate[] array, int index) {
			System.Collections.IEnumerator enumerator = this.GetEnumerator();
			// Copying ends quietly once the array is full: three certificates into a two-slot
			// array from index 1 copy just the first one.
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}

		public System.Collections.Generic.IEnumerator<Certificate> GetEnumerator() {
			return new CertificateEnumerator(m_List.GetEnumerator(), new App.Certificates.ElementConverter(Wrap));
		}

		public int Add(Object value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			// Non-generic Add; values other than CertificateData or Certificate fail the cast in
			// Unwrap.
			return m_List.Add(UnwrapHelper(value));
		}

		public bool Contains(Object value) {
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(Object value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, Object value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		Object System.Collections.IList.this[int index] {
			get { return WrapHelper(m_List[index]); }
			set { if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value); }
		}


		public void Remove(Object value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Remove(UnwrapHelper(value));
		}

		public void CopyTo(System.Array array, int index) {
			System.Collections.IEnumerator enumerator = m_List.GetEnumerator();
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}

		/// <summary>
		/// An object that is already a Certificate is returned as is, so a wrapper is never wrapped
		/// twice.
		/// </summary>
		private static object Wrap(object o) {
			if (o is Certificate) return o;
			else return new Certificate((App.Certificates.CertificateData)o);
		}

		private static object Unwrap(object o) {
			if (o is App.Certificates.CertificateData) return o;
			else return (((Certificate)o).Unwrap());
		}

		/// <summary>
		/// Null stays null, so the casts in Wrap and Unwrap are reached only for real items.
		/// </summary>
		private object WrapHelper(object o) {
			return o == null ? null : Wrap(o);
		}

		private object UnwrapHelper(object o) {
			return o == null ? null : Unwrap(o);
		}

		public int Count {
			get { return m_List.Count; }
		}

		public bool IsSynchronized {
			get { return m_List.IsSynchronized; }
		}

		public object SyncRoot {
			get { return m_List.SyncRoot; }
		}

		public void AddRange(CertificateList coll) {
			// Each source certificate is cloned before it is added, so the lists share no engine
			// objects; the read-only check in Add still applies.
			foreach (Certificate obj in coll) {
				Add((Certificate)obj.Clone());
			}
		}

		public void Clear() {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}

		public bool IsFixedSize {
			get { return m_List.IsFixedSize; }
		}

		public bool IsReadOnly {
			get { return readOnly; }
		}

		public void RemoveAt(int index) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}

		public Certificate this[int index] {
			// A new wrapper is created per read; two reads of one index are different objects over
			// the same CertificateData.
			get { return (Certificate)WrapHelper(m_List[index]); }
			set { if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value); }
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new App.Certificates.ConvertingEnumerator(m_List.GetEnumerator(), new App.Certificates.ElementConverter(Wrap));
		}

		public Object Clone() {
			// A deep copy into a new native list that keeps this list's read-only flag. The clones
			// are unwrapped to native objects before they are stored.
			App.Certificates.NativeObjectList proplist = new App.Certificates.NativeObjectList();
			for (int i = 0; i < this.Count; i++) {
				proplist.Add(UnwrapHelper(((Certificate)this[i]).Clone()));
			}
			return new CertificateList(proplist, readOnly);
		}

	}

	/// <summary>
	/// Turns an untyped enumerator over stored CertificateData into one yielding Certificate, via
	/// the converter delegate the list supplies.
	/// </summary>
	public class CertificateEnumerator : System.Collections.Generic.IEnumerator<Certificate>  {
		private System.Collections.IEnumerator m_Enumerator = null;

		private App.Certificates.ElementConverter Wrap;

		internal CertificateEnumerator(System.Collections.IEnumerator enumerator, App.Certificates.ElementConverter wrap) {
			this.m_Enumerator = enumerator;
			this.Wrap = wrap;
		}

		protected object WrapHelper(object o) {
			return o == null ? null : this.Wrap(o);
		}

		public Certificate Current {
			get { return (Certificate)WrapHelper(m_Enumerator.Current); }
		}

		object System.Collections.IEnumerator.Current {
			get { return WrapHelper(m_Enumerator.Current); }
		}

		public bool MoveNext() {
			return m_Enumerator.MoveNext();
		}

		public void Reset() {
			m_Enumerator.Reset();
		}

		/// <summary>
		/// Drops the inner enumerator reference without disposing it.
		/// </summary>
		public void Dispose() {
			this.m_Enumerator = null;
		}
	}
}
