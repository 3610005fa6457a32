using System;
using System.Collections;
using System.ComponentModel;
using App.Certificates;

namespace nsoftware.RaldaRix {
	/// <summary>
	/// Public wrapper around one engine attribute record. It holds a reference, not a copy, so
	/// every change made through this object lands in the engine record it was built from.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class SFTPFileAttributes : ICloneable, global::System.IDisposable, IDescriptiveProps    {
		private SftpAttributes obj = null;
		/// <summary>
		/// Stores the reference as given. Two wrappers built on the same engine record see each
		/// other's changes.
		/// </summary>
		internal SFTPFileAttributes(SftpAttributes obj) {
			this.obj = obj;
		}
		/// <summary>
		/// Gives back the same engine record, not a copy. The list and map types use this so they
		/// store engine objects rather than wrappers.
		/// </summary>
		internal SftpAttributes Unwrap() {
			return obj;
		}
		[DefaultValue(0)]
		public long AccessTime { 
			get {
				// Every accessor turns an EngineException into an RaldaRixException, so callers
				// only see toolkit exceptions. After Dispose the inner reference is null, and the
				// resulting NullReferenceException is not translated.
				try {
					return obj.AccessTimeValue();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetAccessTimeValue(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue(0)]
		public int AccessTimeNanos { 
			get {
				try {
					return obj.AccessExtension();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetAccessExtension(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue("")]
		public string ACL { 
			get {
				try {
					return obj.Path();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetPath(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue(0)]
		public long AllocationSize { 
			get {
				try {
					return obj.CreateTime();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue(0)]
		public int AttributeBits { 
			get {
				try {
					return obj.Uid();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue(0)]
		public int AttributeBitsValid { 
			get {
				try {
					return obj.Gid();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue(0)]
		public long CreationTime { 
			get {
				try {
					return obj.ModifyTime();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetModifyTime(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue(0)]
		public int CreationTimeNanos { 
			get {
				try {
					return obj.ModifyExtension();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetModifyExtension(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue((SFTPFileTypes)0)]
		public SFTPFileTypes FileType { 
			get {
				try {
					// The engine's integer is cast straight to the enum, so an integer with no
					// named member still comes back as an SFTPFileTypes value.
					return (SFTPFileTypes)obj.Version();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue(0)]
		public int Flags { 
			get {
				try {
					return obj.Flags();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetFlags(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue("")]
		public string GroupId { 
			get {
				try {
					return obj.Group();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetGroup(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue(false)]
		public bool IsDir { 
			get {
				try {
					return obj.IsDirectory();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue(0)]
		public int LinkCount { 
			get {
				try {
					return obj.Mode();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue("")]
		public string MIMEType { 
			get {
				try {
					return obj.Checksum();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetChecksum(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue(0)]
		public long ModifiedTime { 
			get {
				try {
					return obj.ChangeTime();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetChangeTime(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue(0)]
		public int ModifiedTimeNanos { 
			get {
				try {
					return obj.CreateExtension();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetCreateExtension(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue("")]
		public string OwnerId { 
			get {
				try {
					return obj.Owner();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetOwner(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue(0)]
		public int Permissions { 
			get {
				try {
					return obj.Permissions();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
			set
				{
				try {
					obj.SetPermissions(value);
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
			}
		}

		[DefaultValue(0)]
		public long Size { 
			get {
				try {
					return obj.Size();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue(0)]
		public int TextHint { 
			get {
				try {
					return obj.ExtFlags();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}

		[DefaultValue("")]
		public string UntranslatedName { 
			get {
				try {
					return obj.UntranslatedName();
				}
				catch(EngineException ex) {
					throw new RaldaRixException(ex);
				}
				}
		}
		/// <summary>
		/// Disposes the engine record only when it implements IDisposable. The reference is cleared
		/// either way, so a second Dispose call does nothing.
		/// </summary>
		public void Dispose() {
			if (!(obj == null) & obj is global::System.IDisposable) {
				((global::System.IDisposable)obj).Dispose();
			}
			obj = null;
		}
		/// <summary>
		/// Deep copy made through the engine record's Copy, so the clone and the original no longer
		/// share state.
		/// </summary>
		public object Clone() {
			return new SFTPFileAttributes((SftpAttributes)this.obj.Clone());
		}


				 [EditorBrowsable(EditorBrowsableState.Never)]
				 public string[] GetDescriptiveProps() {
					 // Designer support. It delegates when the engine record supports the
					 // interface and otherwise falls back to an empty array, or to false in
					 // GetShouldSerialize.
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
	/// List view over an engine list. It stores engine records and hands out a fresh wrapper on
	/// every read, so two reads of the same index give different wrapper objects that share one
	/// record.
	/// </summary>
	public sealed class SFTPFileAttributesList: ICloneable, global::System.Collections.Generic.IList<SFTPFileAttributes>, IList {
		private global::System.Collections.IList m_List = null;
		private bool readOnly = false;
		/// <summary>
		/// The list is kept by reference, so changes made here show up in the engine list. The
		/// readOnly flag is the only thing that blocks writes.
		/// </summary>
		internal SFTPFileAttributesList(IList list, bool readOnly) {
			m_List = list;
			this.readOnly = readOnly;
		}
		public void Add(SFTPFileAttributes value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Add(UnwrapHelper(value));
		}
		public bool Contains(SFTPFileAttributes value) {
      // Matching is done on the unwrapped engine records, so any wrapper of a stored record is
      // found. A null value is passed through as null.
      return m_List.Contains(UnwrapHelper(value));
		}
		public int IndexOf(SFTPFileAttributes value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		public void Insert(int index, SFTPFileAttributes value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}
		public bool Remove(SFTPFileAttributes value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			// Membership is checked before removing so the method can report whether anything was
			// there. Only the first matching entry is removed.
			bool retVal = m_List.Contains(UnwrapHelper(value));
			m_List.Remove(UnwrapHelper(value));
			return retVal;
		}
		public void CopyTo(SFTPFileAttributes[] array, int index) {
			// Stops quietly when the array is full, so extra elements are dropped rather than
			// raising an error. For example, 5 items copied at index 3 into a length-6 array keep
			// only the first 3.
			IEnumerator e = GetEnumerator();
			while (e.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(e.Current), index++);
		}
		public global::System.Collections.Generic.IEnumerator<SFTPFileAttributes> GetEnumerator() {
			return new SFTPFileAttributesEnumerator(m_List.GetEnumerator(), new ElementConverter(Wrap));
		}
		public int Add(object value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			return m_List.Add(UnwrapHelper(value));
		}
		public bool Contains(object value) {
			return m_List.Contains(UnwrapHelper(value));
		}
		public int IndexOf(object value) {
			return m_List.IndexOf(UnwrapHelper(value));
		}
		public void Insert(int index, object value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Insert(index, UnwrapHelper(value));
		}
		object IList.this[int index] {
			get {return WrapHelper(m_List[index]);}
			set {
	                	if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}
		public void Remove(object value) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Remove(UnwrapHelper(value));
		}
		public void CopyTo(Array array, int index) {
			IEnumerator e = m_List.GetEnumerator();
			while (e.MoveNext() && index < array.Length)
				array.SetValue(WrapHelper(e.Current), index++);
		}
		/// <summary>
		/// Values that are already wrappers pass through unchanged. Anything else must be an
		/// SftpAttributes, or the cast throws.
		/// </summary>
		private static object Wrap(object o) {
			if (o is SFTPFileAttributes) return o;
			return new SFTPFileAttributes((SftpAttributes)o);
		}
		/// <summary>
		/// The mirror of Wrap. Engine records pass through, and anything else must be an
		/// SFTPFileAttributes.
		/// </summary>
		private static object Unwrap(object o) {
			if (o is SftpAttributes) return o;
			return ((SFTPFileAttributes)o).Unwrap();
		}
		/// <summary>
		/// Null stays null in both directions, so null entries can be stored and read back.
		/// </summary>
		private object WrapHelper(object o) {
			return (o==null ? null : Wrap(o));
		}
		private object UnwrapHelper(object o) {
			return (o==null ? null : Unwrap(o));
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
		/// Each element is cloned so the two lists never share an engine record. This goes through
		/// Add, so it throws when this list is read-only.
		/// </summary>
		public void AddRange(SFTPFileAttributesList coll) {
			foreach (SFTPFileAttributes value in coll) {
				this.Add((SFTPFileAttributes)value.Clone());
			}
		}
		public void Clear() {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.Clear();
		}
		public bool IsFixedSize {
			get { return m_List.IsFixedSize; }
		}
		public bool IsReadOnly {
			get { return readOnly; }
		}
		public void RemoveAt(int index) {
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			m_List.RemoveAt(index);
		}
		public SFTPFileAttributes this[int index] {
			get {return (SFTPFileAttributes) WrapHelper(m_List[index]);}
			set {
				if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
				m_List[index] = UnwrapHelper(value);
			}
		}
    IEnumerator IEnumerable.GetEnumerator() {
      return new ConvertingEnumerator(m_List.GetEnumerator(), new ElementConverter(Wrap));
    }
		/// <summary>
		/// Deep copy into a new engine list. The read-only flag carries over to the copy.
		/// </summary>
		public object Clone() {
			NativeObjectList list = new NativeObjectList();
			for (int i = 0; i < this.Count; i++) {
				list.Add(UnwrapHelper(this[i].Clone()));
			}
			return new SFTPFileAttributesList(list, this.readOnly);
		}
	}

	/// <summary>
	/// Converts each engine element to a wrapper as it is read. Moving and resetting are passed
	/// straight to the inner enumerator.
	/// </summary>
	public class SFTPFileAttributesEnumerator: global::System.Collections.Generic.IEnumerator<SFTPFileAttributes> {
		private ElementConverter Wrap;
		private global::System.Collections.IEnumerator m_Enumerator = null;
		internal SFTPFileAttributesEnumerator(IEnumerator enumerator, ElementConverter wrap) {
			m_Enumerator = enumerator;
			this.Wrap = wrap;
		}
		protected object WrapHelper(object o) {
			return (o==null ? null : Wrap(o));
		}
    public SFTPFileAttributes Current { 
      get {
				return (SFTPFileAttributes)WrapHelper(m_Enumerator.Current);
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
		/// Only drops the inner enumerator. Any use after this throws NullReferenceException.
		/// </summary>
		public void Dispose() {
			m_Enumerator = null;
		}
	}
}
