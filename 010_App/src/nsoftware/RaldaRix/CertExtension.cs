/*
 * Wraps an engine-side TaggedBytes record as a public CertExtension whose getters turn each
 * EngineException into a RaldaRixException. CertExtensionList exposes these records through an
 * underlying untyped IList that stores the unwrapped TaggedBytes objects. Values are unwrapped on
 * the way in (add, insert, search, remove) and wrapped on the way out. Each read builds a fresh
 * CertExtension around the stored item, so two reads of one index give distinct wrappers over the
 * same TaggedBytes. CertExtensionEnumerator applies the same wrapping during enumeration, and
 * every mutating list member checks a read-only flag fixed at construction.
 */
using System;

namespace nsoftware.RaldaRix {
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class CertExtension  : System.ICloneable, System.IDisposable, App.Certificates.IDescriptiveProps {

		/// <summary>
		/// The engine object every member delegates to; Dispose sets it back to null.
		/// </summary>
		private App.Certificates.TaggedBytes obj = null;

		public CertExtension(String oid, byte[] value, bool critical) {
			// The caller's array is cloned, so later writes to it do not reach the stored
			// extension; a null value is passed on as null.
			obj = new App.Certificates.TaggedBytes(oid, value!=null ? (byte[])value.Clone() : null, critical);
		}
		/// <summary>
		/// Adopts the given engine object without copying it, so this wrapper and any other holder
		/// share its state; the list's Wrap builds wrappers this way.
		/// </summary>
		internal CertExtension(App.Certificates.TaggedBytes obj) {
			this.obj = obj;
		}

		/// <summary>
		/// Hands out the engine object itself, which lets CertExtensionList store native objects
		/// rather than wrappers.
		/// </summary>
		internal App.Certificates.TaggedBytes Unwrap() {
			return obj;
		}


        /// <summary>
        /// DefaultValue only tells designers and serializers which value need not be persisted; it
        /// sets nothing. The flag is read from the engine object's GetIsMarked.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
		public bool Critical {
			
			get {
				try {
					return obj.GetIsMarked();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

        [System.ComponentModel.DefaultValue("")]
		public string OID {
			
			get {
				try {
					return obj.GetName();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>
		/// Returns whatever GetData yields; unlike the constructor, this getter makes no copy of
		/// its own.
		/// </summary>
		public byte[] ValueB {
			
			get {
				try {
					return obj.GetData();
				}catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
			
		}

		/// <summary>
		/// Text form of the bytes ValueB returns, converted by CertificateEncoder.ToText with the
		/// charset the engine object reports.
		/// </summary>
		public string Value {
			get {
				try {
					return App.Certificates.CertificateEncoder.ToText(obj.GetData(), obj.GetCharset());
				}
				catch (App.Certificates.EngineException e) {
					throw new RaldaRixException(e);
				}
			}
		}

		
		/// <summary>Releases all resources used by this object.</summary>
		public void Dispose() {
			// The engine object is disposed only when it implements IDisposable, but obj is
			// cleared either way, so a second Dispose call does nothing.
			if (obj != null) {
				if (obj is IDisposable) {
					((IDisposable)obj).Dispose();
				}
			}
			obj = null;
		}
		
		/// <summary>Creates a copy of the object.</summary>
		public object Clone() {
			// Wraps the object returned by TaggedBytes.Clone, so the copy and this instance hold
			// different engine objects.
			return new CertExtension((App.Certificates.TaggedBytes)obj.Clone());
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public string[] GetDescriptiveProps() {
			// Forwards to the engine object when it also implements IDescriptiveProps; otherwise
			// it reports an empty array.
			if (obj is App.Certificates.IDescriptiveProps) {
				return ((App.Certificates.IDescriptiveProps)obj).GetDescriptiveProps();
			}
			else return new string[]{};
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool GetShouldSerialize() {
			// Reports false when the engine object does not implement IDescriptiveProps.
			if (obj is App.Certificates.IDescriptiveProps) {
				return ((App.Certificates.IDescriptiveProps)obj).GetShouldSerialize();
			}
			else return false;
		}
	}

	/// <summary>
	/// Typed list view whose storage is m_List of TaggedBytes; the owner that builds it decides
	/// both the backing list and whether writes are allowed.
	/// </summary>
	public sealed class CertExtensionList : ICloneable, System.Collections.Generic.IList<CertExtension> 
			           , System.Collections.IList {

		private System.Collections.IList m_List = null;
		/// <summary>
		/// Fixed at construction; every mutating member checks it first and throws
		/// NotSupportedException before m_List is touched.
		/// </summary>
		private bool readOnly = false;

		internal CertExtensionList(System.Collections.IList list, bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}

		public void Add(CertExtension value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}

		public bool Contains(CertExtension value) {
			// The search compares the unwrapped TaggedBytes, so a different wrapper around the
			// same engine object is still found; a null value searches for null.
			return m_List.Contains(UnwrapHelper(value));
		}

		public int IndexOf(CertExtension value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}

		public void Insert(int index, CertExtension value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}

		public bool Remove(CertExtension value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
			// Presence is tested before removal because IList.Remove returns nothing. The result
			// is true only if the item was in the list beforehand.
			bool r = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return r;
		}

		public void CopyTo(CertExtension[] array, int index) {
			System.Collections.IEnumerator enumerator = this.GetEnumerator();
			// Copying stops when the array is full instead of throwing: five items into a
			// four-slot array from index 2 copy only the first two. Items from the generic
			// enumerator are already wrappers, and Wrap returns those unchanged.
			while (enumerator.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(enumerator.Current), index++);
		}

		public System.Collections.Generic.IEnumerator<CertExtension> GetEnumerator() {
			return new CertExtensionEnumerator(m_List.GetEnumerator(), new App.Certificates.ElementConverter(Wrap));
		}

		/// <summary>
		/// Non-generic overload. Unwrap accepts a TaggedBytes or a CertExtension; any other type
		/// fails its cast with InvalidCastException.
		/// </summary>
		public int Add(Object value) {
			if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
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

		/// <summary>
		/// The explicit IList indexer wraps and unwraps exactly as the typed indexer does.
		/// </summary>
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
		/// Accepts either form, so a value that is already a wrapper passes through without being
		/// wrapped twice.
		/// </summary>
		private static object Wrap(object o) {
			if (o is CertExtension) return o;
			else return new CertExtension((App.Certificates.TaggedBytes)o);
		}

		private static object Unwrap(object o) {
			if (o is App.Certificates.TaggedBytes) return o;
			else return (((CertExtension)o).Unwrap());
		}

		/// <summary>
		/// Null entries stay null rather than reaching the casts in Wrap or Unwrap.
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

		/// <summary>
		/// Clones each source item before adding it, so the two lists never share engine objects;
		/// each Add still enforces this list's read-only flag.
		/// </summary>
		public void AddRange(CertExtensionList coll) {
			foreach (CertExtension obj in coll) {
				Add((CertExtension)obj.Clone());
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

		public CertExtension this[int index] {
			// Every read allocates a new wrapper, so reference equality between two reads of one
			// index is false.
			get { return (CertExtension)WrapHelper(m_List[index]); }
			set { if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value); }
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return new App.Certificates.ConvertingEnumerator(m_List.GetEnumerator(), new App.Certificates.ElementConverter(Wrap));
		}

		public Object Clone() {
			// Deep copy that keeps the read-only flag. Entries are stored as native objects, like
			// the original list.
			App.Certificates.NativeObjectList proplist = new App.Certificates.NativeObjectList();
			// The copy is always a NativeObjectList, whatever type m_List has.
			for (int i = 0; i < this.Count; i++) {
				proplist.Add(UnwrapHelper(((CertExtension)this[i]).Clone()));
			}
			return new CertExtensionList(proplist, readOnly);
		}

	}

	/// <summary>
	/// Adapts an untyped enumerator over stored TaggedBytes into one yielding CertExtension, using
	/// the converter delegate the list passes in.
	/// </summary>
	public class CertExtensionEnumerator : System.Collections.Generic.IEnumerator<CertExtension>  {
		private System.Collections.IEnumerator m_Enumerator = null;

		/// <summary>
		/// Conversion delegate from the list; it turns a stored TaggedBytes into a CertExtension.
		/// </summary>
		private App.Certificates.ElementConverter Wrap;

		internal CertExtensionEnumerator(System.Collections.IEnumerator enumerator, App.Certificates.ElementConverter wrap) {
			this.m_Enumerator = enumerator;
			this.Wrap = wrap;
		}

		protected object WrapHelper(object o) {
			return o == null ? null : this.Wrap(o);
		}

		public CertExtension Current {
			get { return (CertExtension)WrapHelper(m_Enumerator.Current); }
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
		/// Only drops the reference to the inner enumerator; it does not dispose that enumerator.
		/// </summary>
		public void Dispose() {
			this.m_Enumerator = null;
		}
	}
}
