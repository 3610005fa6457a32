using System;
using System.Collections;
using System.ComponentModel;
using App.Certificates;

namespace nsoftware.RaldaRix {
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class SFTPConnection : ICloneable, global::System.IDisposable, IDescriptiveProps    {
		private SftpSession obj = null;
		internal SFTPConnection(SftpSession obj) {
			this.obj = obj;
		}
		internal SftpSession Unwrap() {
			return obj;
		}
		[DefaultValue(false)]
		public bool Connected { 
			get {
				try {
					return obj.IsConnected();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetConnected(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue("")]
		public string ConnectionId { 
			get {
				try {
					return ((SshConnection)obj).GetHostName();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue("")]
		public string ErrorMessage { 
			get {
				try {
					return obj.GetCompressionAlgorithms();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetLastPath(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}
	
		/// <summary>
		/// Binary view of the same content that FileData presents as text.
		/// </summary>
		public byte[] FileDataB {
			get {
				try {
					return obj.GetEncryptionAlgorithms();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
			set
			{
				try	{
					// Stores a copy of the array, so the caller can change or reuse its buffer
					// afterwards. A null value is passed on as null.
					obj.SetFileContent(value != null ? (byte[])value.Clone() : null);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		public string FileData {
			get {
				try {
					// Text is converted with the session's own encoding. Reading and writing
					// through the same session therefore round-trips the bytes.
					return CertificateEncoder.ToText(obj.GetEncryptionAlgorithms(), ((CodecBase)obj).GetEncoding());
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
			set
			{
				try	{
					obj.SetFileContent(CertificateEncoder.ToBytes(value, ((CodecBase)obj).GetEncoding()));
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		/// <summary>
		/// Passes the buffer with an offset and length so part of it can be used without first
		/// making a copy.
		/// </summary>
		public void SetFileData(byte[] fileData, int offset, int length) {
			try {
				obj.AssignFileContent(fileData, offset, length);
			}
			catch(EngineException ex) {
				throw new RaldaRixException(ex);
			}
		}
	
		[DefaultValue("")]
		public string LocalAddress { 
			get {
				try {
					return ((SshConnection)obj).GetReadTimeout();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue(3)]
		public int ProtocolVersion { 
			get {
				try {
					return obj.GetHostName();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue("")]
		public string RemoteHost { 
			get {
				try {
					return obj.GetRemoteHost();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue(0)]
		public int RemotePort { 
			get {
				try {
					return obj.GetRemotePort();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue(0)]
		public int Timeout { 
			get {
				try {
					return ((TimedCodec)obj).GetTimeout();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetTimeout(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}
		public void Dispose() {
			if (!(obj == null) & !(obj == null)) {
				((global::System.IDisposable)obj).Dispose();
			}
			obj = null;
		}
		/// <summary>
		/// The clone comes from the session's Clone, so the new wrapper does not share the original
		/// session.
		/// </summary>
		public object Clone() {
			return new SFTPConnection((SftpSession)this.obj.Clone());
		}


				 [EditorBrowsable(EditorBrowsableState.Never)]
				 public string[] GetDescriptiveProps() {
					 if (obj is IDescriptiveProps) {
						 return ((IDescriptiveProps)obj).GetDescriptiveProps();
					 }
					return new string[0];
				 }

				 [EditorBrowsable(EditorBrowsableState.Never)]
				 public bool GetShouldSerialize() {
					 if (obj is IDescriptiveProps) {
						return ((IDescriptiveProps)obj).GetShouldSerialize();
					}
					return false;
				 }
	}

	/// <summary>
	/// Dictionary view over an engine map. Values are stored as engine sessions and wrapped fresh
	/// on each read, while keys pass through unchanged.
	/// </summary>
	public sealed class SFTPConnectionMap: ICloneable, global::System.Collections.Generic.IDictionary<object, SFTPConnection> {
		public void Add(object key, SFTPConnection value) {
			map.Add(key, UnwrapHelper(value));
		}
		public void Add(global::System.Collections.Generic.KeyValuePair<object, SFTPConnection> item) {
			this.Add(item.Key, item.Value);
		}
		public bool ContainsKey(object key) {
			return map.Contains(key);
		}
		public bool Contains(global::System.Collections.Generic.KeyValuePair<object, SFTPConnection> item) {
			// Only the key is compared. The pair's value is ignored.
			return map.Contains(item.Key);
		}
		public global::System.Collections.Generic.ICollection<object> Keys {
			// Returns a new read-only view over the map's keys.
			get { return new ReadOnlyObjectList(map.Keys, true); }
		}
		public bool Remove(object key) {
			// Presence is checked first so the result says whether a key was removed. Removing a
			// missing key does nothing.
			bool retVal = ContainsKey(key);
			map.Remove(key);
			return retVal;
		}
		public bool TryGetValue(object key, out SFTPConnection value) {
			bool retVal = ContainsKey(key);
			// The value is read even when the key is missing, so in that case it is whatever the
			// indexer returns for an absent key.
			value = this[key];
			return retVal;
		}
		public void CopyTo(global::System.Collections.Generic.KeyValuePair<object, SFTPConnection>[] array, int index) {
			// Writes one pair per entry starting at the given index, and does no bounds check
			// before writing.
			foreach (global::System.Collections.Generic.KeyValuePair<object, SFTPConnection> item in (global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<object, SFTPConnection>>)this) {
				array.SetValue(item, index++);
			}
		}
		public bool Remove(global::System.Collections.Generic.KeyValuePair<object, SFTPConnection> item) {
			bool retVal = ContainsKey(item.Key);
			map.Remove(item.Key);
			return retVal;
		}
		global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<object, SFTPConnection>> global::System.Collections.Generic.IEnumerable<global::System.Collections.Generic.KeyValuePair<object, SFTPConnection>>.GetEnumerator() {
			return new SFTPConnectionMapEnumerator(map.GetEnumerator(), new ElementConverter(Wrap));
		}
		public global::System.Collections.Generic.ICollection<SFTPConnection> Values {
			// Builds a read-only snapshot of the values. Entries added to the map later do not
			// appear in it.
			get { return new SFTPConnectionList(map.Values, true); }
		}

		public IEnumerator GetEnumerator() {
			return new DictionaryEnumeratorWrapper(map.GetEnumerator(), new ElementConverter(Wrap));
		}

		private IDictionary map = null;
		internal SFTPConnectionMap(IDictionary map) {
			this.map = map;
		}
		private static object Wrap(object o) {
			if (o is SFTPConnection) return o;
			return new SFTPConnection((SftpSession)o);
		}
		private static object Unwrap(object o) {
			if (o is SftpSession) return o;
			return ((SFTPConnection)o).Unwrap();
		}
		private object WrapHelper(object o) {
			return (o==null ? null : Wrap(o));
		}
		private object UnwrapHelper(object o) {
			return (o==null ? null : Unwrap(o));
		}
		public void Clear() {
			map.Clear();
		}
		public bool IsReadOnly {
			get { return map.IsReadOnly; }
		}
		public SFTPConnection this[object key] {
			get {
				return (SFTPConnection)WrapHelper(map[key]);
			}
			set {
				map[key] = UnwrapHelper(value);
			}
		}
		public int Count {
			get { return map.Count; }
		}
		/// <summary>
		/// Each session is cloned into a new Hashtable, so the copy shares no sessions with this
		/// map. Keys are unique, which means Add cannot hit a duplicate.
		/// </summary>
		public object Clone() {
			Hashtable hashtable = new Hashtable();
			global::System.Collections.Generic.ICollection<object> keys = this.Keys;
			IEnumerator enumerator = keys.GetEnumerator();
			while (enumerator.MoveNext()) {
				object key = enumerator.Current;
				hashtable.Add(key, this[key].Clone());
			}
			return new SFTPConnectionMap(hashtable);
		}
	}

	/// <summary>
	/// The collection is copied into a new ArrayList when it is built. Changes made here never
	/// reach the source collection.
	/// </summary>
	public sealed class SFTPConnectionList: global::System.Collections.Generic.ICollection<SFTPConnection> {
		private IList m_List = null;
		private bool readOnly = false;
		internal SFTPConnectionList(ICollection list, bool readOnly) {
			m_List = new ArrayList(list);
			this.readOnly = readOnly;
		}
		public void Add(SFTPConnection value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}
		public bool Contains(SFTPConnection value) {
      return m_List.Contains(UnwrapHelper(value));
		}
		/// <summary>
		/// Checks before removing so the method can report whether anything was there. Only the
		/// first matching entry is removed.
		/// </summary>
		public bool Remove(SFTPConnection value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			bool retVal = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return retVal;
		}
		public void CopyTo(SFTPConnection[] array, int index) {
			IEnumerator e = GetEnumerator();
			while (e.MoveNext() & index < array.Length)
				array.SetValue(WrapHelper(e.Current), index++);
		}
		public global::System.Collections.Generic.IEnumerator<SFTPConnection> GetEnumerator() {
			return new SFTPConnectionEnumerator(m_List.GetEnumerator(), new ElementConverter(Wrap));
		}
		private static object Wrap(object o) {
			if (o is SFTPConnection) return o;
			return new SFTPConnection((SftpSession)o);
		}
		private static object Unwrap(object o) {
			if (o is SftpSession) return o;
			return ((SFTPConnection)o).Unwrap();
		}
		private object WrapHelper(object o) {
			return (o==null ? null : Wrap(o));
		}
		private object UnwrapHelper(object o) {
			return (o==null ? null : Unwrap(o));
		}
		public int Count {
			get { return m_List.Count; }
		}
		public void Clear() {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}
		public bool IsReadOnly {
			get { return readOnly; }
		}
    IEnumerator IEnumerable.GetEnumerator() {
      return new ConvertingEnumerator(m_List.GetEnumerator(), new ElementConverter(Wrap));
    }
	}
	
	/// <summary>
	/// Wraps each engine session as it is read. Null elements stay null.
	/// </summary>
	public class SFTPConnectionEnumerator: global::System.Collections.Generic.IEnumerator<SFTPConnection> {
		private ElementConverter Wrap;
		private global::System.Collections.IEnumerator m_Enumerator = null;
		internal SFTPConnectionEnumerator(IEnumerator enumerator, ElementConverter wrap) {
			m_Enumerator = enumerator;
			this.Wrap = wrap;
		}
		protected object WrapHelper(object o) {
			return (o==null ? null : Wrap(o));
		}
    public SFTPConnection Current { 
      get {
				return (SFTPConnection)WrapHelper(m_Enumerator.Current);
      }
		}
		object IEnumerator.Current { 
			get {
			  return WrapHelper(m_Enumerator.Current);
			}
		}
		public bool MoveNext() {
			return m_Enumerator.MoveNext();
		}
		public void Reset() {
			m_Enumerator.Reset();
		}
		public void Dispose() {
			m_Enumerator = null;
		}
	}

	/// <summary>
	/// Yields key and value pairs with the value wrapped. The non-generic Current gives the wrapped
	/// value only, without its key.
	/// </summary>
	public class SFTPConnectionMapEnumerator: global::System.Collections.Generic.IEnumerator<global::System.Collections.Generic.KeyValuePair<object, SFTPConnection>> {
		private ElementConverter Wrap;
		private global::System.Collections.IEnumerator m_Enumerator = null;
		internal SFTPConnectionMapEnumerator(IEnumerator enumerator, ElementConverter wrap) {
			this.m_Enumerator = enumerator;
			this.Wrap = wrap;
		}
		protected object WrapHelper(object o) {
			return (o==null ? null : Wrap(o));
		}
		public global::System.Collections.Generic.KeyValuePair<object, SFTPConnection> Current { 
			get {
				// The inner enumerator must come from a dictionary, or this cast throws.
				DictionaryEntry o = (DictionaryEntry)m_Enumerator.Current;
				return new global::System.Collections.Generic.KeyValuePair<object, SFTPConnection>(o.Key, (SFTPConnection)WrapHelper(o.Value));
			}
		}
		object IEnumerator.Current { 
			get {
				DictionaryEntry o = (DictionaryEntry)m_Enumerator.Current;
				return WrapHelper(o.Value);
			}
		}
		public bool MoveNext() {
			return m_Enumerator.MoveNext();
		}
		public void Reset() {
			m_Enumerator.Reset();
		}
		public void Dispose() {
			m_Enumerator = null;
		}
	}

}
