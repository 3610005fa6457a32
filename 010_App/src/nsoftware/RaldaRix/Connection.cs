/*
 * Exposes engine connections to public callers. Connection wraps one ClientConnection, forwards
 * each member to it, and turns EngineException into RaldaRixException. Text properties are
 * converted to and from bytes with the connection's current encoding, and whole byte arrays set by
 * the caller are cloned first. ConnectionList and ConnectionMap store bare ClientConnection
 * objects, wrapping them on the way out and unwrapping them on the way in. Because each read
 * builds a fresh Connection, two reads of the same element give different wrapper objects.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using App.Certificates;

namespace nsoftware.RaldaRix {
	/// <summary>
	/// Public wrapper around one ClientConnection. Every member forwards to the wrapped object and
	/// rethrows EngineException as RaldaRixException, so callers only ever see the public
	/// exception type.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Connection : App.Certificates.IDescriptiveProps, IDisposable, ICloneable {

		#region Managed Code
		/// <summary>
		/// Null after Dispose. Any member used after that throws NullReferenceException, not
		/// RaldaRixException.
		/// </summary>
		private App.Certificates.ClientConnection obj = null;

		/// <summary>
		/// No null check is made here, so a null obj fails only when a member is first used.
		/// </summary>
		internal Connection(App.Certificates.ClientConnection obj) {
		  this.obj = obj;
		}

		/// <summary>
		/// Used by the list and map Unwrap helpers to store the engine object instead of the
		/// wrapper.
		/// </summary>
		internal App.Certificates.ClientConnection Unwrap() {
		  return obj;
		}

		[DefaultValue(true)]
		public bool AcceptData { 
		  get { 
			try {
			  return obj.GetAcceptData();
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		  set {
			try {
			  obj.SetAcceptData(value);
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		[DefaultValue(0)]
		public int BytesSent { 
		  get { 
			try {
			  return obj.GetBytesSent();
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		[DefaultValue(false)]
		public bool Connected { 
		  get { 
			try {
			  return obj.GetConnected();
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		  set {
			try {
			  obj.SetConnected(value);
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		[DefaultValue("")]
		public string ConnectionId { 
		  get { 
			try {
			  return obj.GetConnectionId();
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		/// <summary>
		/// Cloning means later changes to the caller's array do not reach the connection. A null
		/// value passes through as null.
		/// </summary>
		public byte[] DataToSendB { 
		  set {
			try {
			  obj.SetDataToSend(value!=null ? ((byte[])(value.Clone())) : null);
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		/// <summary>
		/// The string is converted with the encoding current at the moment of the set.
		/// </summary>
		public string DataToSend { 
		  set {
			try {
			  obj.SetDataToSend(App.Certificates.CertificateEncoder.ToBytes(value, obj.GetEncoding()));
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		/// <summary>
		/// Unlike DataToSendB, the array is forwarded without cloning.
		/// </summary>
		public void SetDataToSend(byte[] dataToSend, int offset, int length) {
		  try {
			obj.SetDataToSendRange(dataToSend, offset, length);
		  }
		  catch (App.Certificates.EngineException e) {
			throw new RaldaRixException(e);
		  }
		}
		
		/// <summary>
		/// The getter returns GetEOL's array as is, while the setter stores a clone.
		/// </summary>
		public byte[] EOLB { 
		  get { 
			try {
			  return obj.GetEOL();
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		  set {
			try {
			  obj.SetEOL(value!=null ? ((byte[])(value.Clone())) : null);
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		/// <summary>
		/// Reads and writes go through the same obj.GetEncoding(), so text round-trips only as far
		/// as that encoding allows.
		/// </summary>
		public string EOL { 
		  get { 
			try {
			  return App.Certificates.CertificateEncoder.ToText(obj.GetEOL(), obj.GetEncoding());
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		  set {
			try {
			  obj.SetEOL(App.Certificates.CertificateEncoder.ToBytes(value, obj.GetEncoding()));
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		public void SetEOL(byte[] EOL, int offset, int length) {
		  try {
			obj.SetEOLRange(EOL, offset, length);
		  }
		  catch (App.Certificates.EngineException e) {
			throw new RaldaRixException(e);
		  }
		}
		
		/// <summary>
		/// Reads GetConnectionName, not a separate address getter.
		/// </summary>
		[DefaultValue("")]
		public string LocalAddress { 
		  get { 
			try {
			  return obj.GetConnectionName();
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		[DefaultValue(2048)]
		public int MaxLineLength { 
		  get { 
			try {
			  return obj.GetMaxLineLength();
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		  set {
			try {
			  obj.SetMaxLineLength(value);
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		[DefaultValue("")]
		public string RemoteHost { 
		  get { 
			try {
			  return obj.GetRemoteHost();
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		[DefaultValue(0)]
		public int RemotePort { 
		  get { 
			try {
			  return obj.GetRemotePort();
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		[DefaultValue(false)]
		public bool SingleLineMode { 
		  get { 
			try {
			  return obj.GetSingleLineMode();
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		  set {
			try {
			  obj.SetSingleLineMode(value);
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		[DefaultValue(0)]
		public int Timeout { 
		  get { 
			try {
			  return obj.GetTimeout();
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		  set {
			try {
			  obj.SetTimeout(value);
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.IO.Stream UploadStream { 
		  set {
			try {
			  obj.HandleMessage(((App.Certificates.ByteSink)(value)));
			}
			catch (App.Certificates.EngineException e) {
			  throw new RaldaRixException(e);
			}
		  }
		}
		
		/// <summary>
		/// The null check makes a second Dispose call a no-op.
		/// </summary>
		public void Dispose() {
		  if (obj != null)
			((IDisposable)obj).Dispose();
		  this.obj = null;
		}
		
		/// <summary>
		/// Clones the engine object and wraps the copy. After Dispose this throws
		/// NullReferenceException.
		/// </summary>
		public object Clone() {
		  return new Connection((App.Certificates.ClientConnection)this.obj.Clone());
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
		  // Falls back to an empty array when the wrapped object does not implement
		  // IDescriptiveProps.
		  if (obj is App.Certificates.IDescriptiveProps) return ((App.Certificates.IDescriptiveProps)obj).GetDescriptiveProps();
		  return new string[]{};
		}
	
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
		  if (obj is App.Certificates.IDescriptiveProps) return ((App.Certificates.IDescriptiveProps)obj).GetShouldSerialize();
		  return false;
		}	
		#endregion
	}

	/// <summary>
	/// Wraps each element through the supplied converter every time Current is read. Null elements
	/// come back as null.
	/// </summary>
	public class ConnectionEnumerator : IEnumerator<Connection> {
		#region Managed Code
		private IEnumerator m_Enumerator = null;
		private App.Certificates.ElementConverter Wrap;

		internal ConnectionEnumerator(IEnumerator enumerator, App.Certificates.ElementConverter wrap) {
		  m_Enumerator = enumerator;
		  Wrap = wrap;
		}

		protected object WrapHelper(object o) {
		  return (o == null) ? null : Wrap((o));
		}

		public Connection Current {
		  get {
			return (Connection)WrapHelper(m_Enumerator.Current);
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

		/// <summary>
		/// Drops the inner enumerator, so any MoveNext or Current call after this throws
		/// NullReferenceException.
		/// </summary>
		public void Dispose() {
		  m_Enumerator = null;
		}
		#endregion
	}

	/// <summary>
	/// Copies the given collection into a new ArrayList, so later changes to the source are not
	/// seen. Only the engine objects are kept.
	/// </summary>
	public sealed class ConnectionList : ICollection<Connection> {
		#region Managed Code
		IList m_List = null;
		bool readOnly = false;

		internal ConnectionList(ICollection list, bool readOnly) {
		  m_List = new System.Collections.ArrayList(list);
		  this.readOnly = readOnly;
		}

		public void Add(Connection value) {
		  if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
		  m_List.Add(UnwrapHelper(value));
		}

		/// <summary>
		/// Matching uses ArrayList.Contains on the unwrapped objects, so two different wrappers of
		/// one ClientConnection both match.
		/// </summary>
		public bool Contains(Connection value) {
		  return m_List.Contains(UnwrapHelper(value));
		}

		public bool Remove(Connection value) {
		  if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
		  // IList.Remove returns nothing, so membership is checked first to produce the result.
		  bool b = m_List.Contains(UnwrapHelper(value));
		  m_List.Remove(UnwrapHelper(value));
		  return b;
		}

		/// <summary>
		/// The enumerator already yields Connection objects, which Wrap passes through unchanged.
		/// Copying stops quietly at the array's end: with 3 items, a length-2 array and index 0,
		/// two items are copied and no exception is thrown.
		/// </summary>
		public void CopyTo(Connection[] array, int index) {
		  System.Collections.IEnumerator e = this.GetEnumerator();
		  while (e.MoveNext() && index < array.Length) array.SetValue(WrapHelper(e.Current), index++);
		}

		public IEnumerator<Connection> GetEnumerator() {
		  return new ConnectionEnumerator(m_List.GetEnumerator(), new App.Certificates.ElementConverter(Wrap));
		}

		/// <summary>
		/// A Connection passes through unchanged. Any other non-null object is cast to
		/// ClientConnection, so a foreign type throws InvalidCastException.
		/// </summary>
		private static object Wrap(object o) {
		  if (o is Connection) return o;
		  return new Connection((App.Certificates.ClientConnection)o);
		}

		private static object Unwrap(object o) {
		  if (o is App.Certificates.ClientConnection) return o;
		  return ((Connection)o).Unwrap();
		}

		private object WrapHelper(object o) {
		  return (o == null) ? null : Wrap(o);
		}
		private object UnwrapHelper(object o) {
		  return (o == null) ? null : Unwrap(o);
		}

		public int Count {
		  get {
			return m_List.Count;
		  }
		}

		public void Clear() {
		  if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
		  m_List.Clear();
		}

		public bool IsReadOnly {
		  get {
			return readOnly;
		  }
		}

		/// <summary>
		/// The non-generic path uses ConvertingEnumerator with the same Wrap converter.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
		  return new App.Certificates.ConvertingEnumerator(this.m_List.GetEnumerator(), new App.Certificates.ElementConverter(Wrap));
		}
		#endregion
	}

	public class ConnectionMapEnumerator : IEnumerator<KeyValuePair<object,Connection>> {
		#region Managed Code
		private IEnumerator m_Enumerator = null;
		private App.Certificates.ElementConverter Wrap;

		internal ConnectionMapEnumerator(IEnumerator enumerator, App.Certificates.ElementConverter wrap) {
		  m_Enumerator = enumerator;
		  Wrap = wrap;
		}

		protected object WrapHelper(object o) {
		  return (o == null) ? null : Wrap((o));
		}

		public KeyValuePair<object,Connection> Current {
		  get {
			DictionaryEntry e = (DictionaryEntry)m_Enumerator.Current;
			return new KeyValuePair<object, Connection>(e.Key, (Connection)WrapHelper(e.Value));
		  }
		}
		object IEnumerator.Current {
		  get {
			DictionaryEntry e = (DictionaryEntry)m_Enumerator.Current;
			return WrapHelper(e.Value);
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
		#endregion
	}

	/// <summary>
	/// Keeps a reference to the given dictionary without copying it, so changes made through this
	/// map affect that dictionary. Values are stored unwrapped.
	/// </summary>
	public sealed class ConnectionMap : IDictionary<object,Connection>, ICloneable {
		#region Managed Code
		IDictionary map = null;

		internal ConnectionMap(IDictionary map) {
		  this.map = map;
		}

		private static object Wrap(object o) {
		  if (o is Connection) return o;
		  return new Connection((App.Certificates.ClientConnection)o);
		}

		private static object Unwrap(object o) {
		  if (o is App.Certificates.ClientConnection) return o;
		  return ((Connection)o).Unwrap();
		}

		private object WrapHelper(object o) {
		  return (o == null) ? null : Wrap(o);
		}
		private object UnwrapHelper(object o) {
		  return (o == null) ? null : Unwrap(o);
		}

		public void Add(object key, Connection value) {
		  map.Add(key, UnwrapHelper(value));
		}

		public void Add(KeyValuePair<object,Connection> item) {
		  this.Add(item.Key, item.Value);
		}

		public void Clear() {
		  map.Clear();
		}

		public bool ContainsKey(object key) {
		  return map.Contains(key);
		}

		/// <summary>
		/// Only the key is checked; item.Value is ignored. Remove(item) below behaves the same way.
		/// </summary>
		public bool Contains(KeyValuePair<object,Connection> item) {
		  return map.Contains(item.Key);
		}

		/// <summary>
		/// Builds a new read-only list over map.Keys on every access.
		/// </summary>
		public ICollection<object> Keys {
			get {
			  return new App.Certificates.ReadOnlyObjectList(map.Keys, true);
			}
		}

		/// <summary>
		/// Checks the key first because IDictionary.Remove returns nothing.
		/// </summary>
		public bool Remove(object key) {
		  bool b = this.ContainsKey(key);
		  map.Remove(key);
		  return b;
		}

		/// <summary>
		/// Reads the indexer even when the key is missing. With a Hashtable that read gives null,
		/// so value ends up null and the method returns false.
		/// </summary>
		public bool TryGetValue(object key, out Connection value) {
		  bool b = this.ContainsKey(key);
		  value =  (Connection)this[key];
		  return b;
		}

		/// <summary>
		/// No bounds check is made, so Array.SetValue throws once index passes the array's end.
		/// </summary>
		public void CopyTo(KeyValuePair<object,Connection>[] array, int index) {
			KeyValuePair<object,Connection> o;
			IEnumerator<KeyValuePair<object,Connection>> e = ((IEnumerable<KeyValuePair<object,Connection>>)this).GetEnumerator();
			try {
				while (e.MoveNext()) {
					o = (KeyValuePair<object,Connection>)e.Current;
					array.SetValue(o, index++);
				}
			}
			finally {
				IDisposable d = e as IDisposable;
				if (d != null) d.Dispose();
			}
		}

		public bool Remove(KeyValuePair<object,Connection> item) {
		  bool b = this.ContainsKey(item.Key);
		  map.Remove(item.Key);
		  return b;
		}

		IEnumerator<KeyValuePair<object,Connection>> IEnumerable<KeyValuePair<object,Connection>>.GetEnumerator() {
		  return new ConnectionMapEnumerator(map.GetEnumerator(), new App.Certificates.ElementConverter(Wrap));
		}

		public bool IsReadOnly {
		  get {
			return map.IsReadOnly;
		  }
		}

		public Connection this[object key] {
			get {
			  return (Connection)WrapHelper(map[key]);
			}
			set {
			  map[key] = UnwrapHelper(value);
			}
		}

		public int Count {
		  get {
			return map.Count;
		  }
		}

		/// <summary>
		/// A read-only ConnectionList copied from map.Values at the moment of the call.
		/// </summary>
		public ICollection<Connection> Values {
			get {
			  return new ConnectionList(map.Values, true);
			}
		}

		/// <summary>
		/// The non-generic enumerator wraps values through DictionaryEnumeratorWrapper.
		/// </summary>
		public IEnumerator GetEnumerator() {
		  return new App.Certificates.DictionaryEnumeratorWrapper(this.map.GetEnumerator(), new App.Certificates.ElementConverter(Wrap));
		}

		/// <summary>
		/// Builds a new Hashtable in which keys are shared and each value is cloned through
		/// Connection.Clone. A null value makes this[key] null, so its Clone call throws
		/// NullReferenceException.
		/// </summary>
		public object Clone() {
		  Hashtable col = new Hashtable();
		  ICollection<object> keys = this.Keys;
		  System.Collections.IEnumerator e = keys.GetEnumerator();
		  while (e.MoveNext()) {
			object key = e.Current;
			col.Add(key, this[key].Clone());
		  }
		  return new ConnectionMap(col);
		}
		#endregion
	}


}
