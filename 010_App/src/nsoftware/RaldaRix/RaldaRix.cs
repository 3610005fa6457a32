/*
 * Wraps native engine objects (FirewallSettings, NativePSProperty, ConnectionSettings) in public
 * classes and exposes collections of them through list, map and enumerator adapters. Each
 * collection keeps native objects in an inner IList or IDictionary. Public objects passed in are
 * unwrapped before storage or lookup, and stored native objects are wrapped in a new public object
 * each time they are read or enumerated. Null passes through both directions unchanged. List
 * mutators check a read-only flag fixed at construction, and the element classes rethrow
 * EngineException from the native object as RaldaRixException.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using App.Certificates;

namespace nsoftware.RaldaRix {
  /// <summary>
  /// Elements are kept unwrapped, so reading the same index twice returns two distinct Firewall
  /// wrappers around the same settings object; compare contents or settings, not wrapper
  /// references.
  /// </summary>
  public sealed class FirewallList : System.ICloneable, System.Collections.Generic.IList<Firewall>, ICollection, IList, IEnumerable {
    /// <summary>
    /// Held by reference, not copied: changes made through this list reach whoever supplied the
    /// IList, and changes they make show up here.
    /// </summary>
    private System.Collections.IList m_List = null;
    /// <summary>
    /// Set once in the constructor and checked by every mutating member before m_List is touched;
    /// reads, lookups and CopyTo ignore it.
    /// </summary>
    private bool readOnly = false;

    internal FirewallList(System.Collections.IList list, bool readOnly) {
      m_List = list;
      this.readOnly = readOnly;
    }

    public void Add(Firewall value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      // Unwrapping first means the inner list only ever receives the settings object (or null),
      // never a Firewall wrapper.
      m_List.Add(UnwrapHelper(value));
    }

    public bool Contains(Firewall value) {
      // Matching is done by the inner list on settings objects, so a different Firewall wrapper
      // around the same settings object is still found.
      return m_List.Contains(UnwrapHelper(value));
    }

    public int IndexOf(Firewall value) {
      return m_List.IndexOf(UnwrapHelper(value));
    }

    public void Insert(int index, Firewall value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Insert(index, UnwrapHelper(value));
    }

    public bool Remove(Firewall value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      // The return value comes from this check, made before removal, because the non-generic
      // IList.Remove reports nothing.
      bool contained = m_List.Contains(UnwrapHelper(value));
      m_List.Remove(UnwrapHelper(value));
      return contained;
    }

    public void CopyTo(Firewall[] array, int index) {
      // The generic enumerator already wraps each element, and WrapHelper below then leaves it
      // unchanged because Wrap returns Firewall instances as they are.
      IEnumerator enumerator = GetEnumerator();
      // Copying stops silently at the array's end: with 5 elements, a 4-slot array and index 2,
      // only the first two elements land in slots 2 and 3 and the rest are skipped.
      while (enumerator.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(enumerator.Current), index++);
    }

    public IEnumerator<Firewall> GetEnumerator() {
      // Conversion happens lazily, on each read of Current, through a delegate over the static
      // Wrap.
      return new FirewallEnumerator(m_List.GetEnumerator(), new ElementConverter(Wrap));
    }

    public int Add(object value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      // Returns the position reported by the inner list, after the value is unwrapped the same way
      // as in the typed Add.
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
      get {
        // Untyped view of the typed indexer below; the getter yields a Firewall (or null) boxed as
        // object.
        return WrapHelper(m_List[index]);
      }
      set {
        if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
        // The value is unwrapped, so it must be a Firewall, a FirewallSettings or null; any other
        // type fails the cast in Unwrap.
        m_List[index] = UnwrapHelper(value);
      }
    }

    public void Remove(object value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Remove(UnwrapHelper(value));
    }

    public void CopyTo(Array array, int index) {
      // Reads the inner enumerator directly, so each element is wrapped exactly once here, with
      // the same silent stop at the array's end as the typed CopyTo.
      IEnumerator enumerator = m_List.GetEnumerator();
      while (enumerator.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(enumerator.Current), index++);
    }

    /// <summary>
    /// Accepts an existing Firewall unchanged; anything else is cast to FirewallSettings, so an
    /// element of another type throws InvalidCastException when read.
    /// </summary>
    private static object Wrap(object o) {
      if (o is Firewall)
        return o;

      return new Firewall((FirewallSettings)o);
    }

    /// <summary>
    /// Mirror of Wrap: a settings object passes through, a Firewall yields the settings object it
    /// holds.
    /// </summary>
    private static object Unwrap(object o) {
      if (o is FirewallSettings)
        return o;
      return ((Firewall)o).Unwrap();
    }

    private object WrapHelper(object o) {
      // Keeps null elements as null instead of letting Wrap cast or construct on them.
      return (o == null) ? null : Wrap(o);
    }

    private object UnwrapHelper(object o) {
      return (o == null) ? null : Unwrap(o);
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
    /// Each item is cloned before adding, so the two lists never share settings objects afterwards.
    /// The read-only check runs inside Add, so a read-only list throws on the first item but
    /// accepts an empty coll without error.
    /// </summary>
    public void AddRange(FirewallList coll) {
      foreach (Firewall item in coll) {
        Add((Firewall)item.Clone());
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

    /// <summary>
    /// No unwrapping is needed because removal is by position.
    /// </summary>
    public void RemoveAt(int index) {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.RemoveAt(index);
    }

    public Firewall this[int index] {
      get {
        // The cast cannot fail for non-null results, since Wrap only returns Firewall instances.
        return (Firewall)WrapHelper(m_List[index]);
      }
      set {
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        m_List[index] = UnwrapHelper(value);
      }
    }

    IEnumerator IEnumerable.GetEnumerator() {
      // Non-generic enumeration uses the shared ConvertingEnumerator with the same Wrap delegate,
      // so it yields the same wrappers as the typed enumerator.
      return new ConvertingEnumerator(m_List.GetEnumerator(), new ElementConverter(Wrap));
    }

    public object Clone() {
      // Builds a separate native list from clones of every element and carries the read-only flag
      // over, so the copy shares no elements and no inner list with this one.
      NativeObjectList list = new NativeObjectList();
      for (int i = 0; i < Count; ++i) {
        list.Add(UnwrapHelper(this[i].Clone()));
      }
      return new FirewallList(list, readOnly);
    }
  }

}

namespace nsoftware.RaldaRix {
  /// <summary>
  /// Adapts a non-generic enumerator over native objects to IEnumerator&lt;Firewall&gt;, converting
  /// each element through the supplied delegate when Current is read.
  /// </summary>
  public class FirewallEnumerator :
    IEnumerator<Firewall>,
    System.IDisposable,
    IEnumerator {

    /// <summary>
    /// Delegate supplied by the owning collection; calling it turns a raw element into a Firewall.
    /// </summary>
    private ElementConverter Wrap;
    private IEnumerator m_Enumerator = null;

    internal FirewallEnumerator(IEnumerator enumerator, ElementConverter wrap) {
      m_Enumerator = enumerator;
      Wrap = wrap;
    }

    protected object WrapHelper(object o) {
      // Null elements bypass the delegate and come back as null.
      return (o == null) ? null : Wrap(o);
    }

    public Firewall Current {
      // Each read of Current calls the delegate again, so two reads of the same position return
      // different wrapper objects.
      get { return (Firewall)WrapHelper(m_Enumerator.Current); }
    }

    object IEnumerator.Current {
      get { return WrapHelper(m_Enumerator.Current); }
    }

    public bool MoveNext() {
      // Movement and reset go straight to the inner enumerator, so its rules on concurrent changes
      // to the underlying list apply here unchanged.
      return m_Enumerator.MoveNext();
    }

    public void Reset() {
      m_Enumerator.Reset();
    }

    public void Dispose() {
      // Only drops the reference to the inner enumerator without disposing it; after this, any
      // call to MoveNext, Reset or Current fails with NullReferenceException.
      m_Enumerator = null;
    }
  }
}

namespace nsoftware.RaldaRix {
  /// <summary>
  /// Read-only public view of one NativePSProperty. Every getter forwards to the native object and
  /// converts its EngineException into RaldaRixException.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class PSProperty : System.ICloneable, IDescriptiveProps, System.IDisposable {
    /// <summary>
    /// Set by one of the two constructors and cleared by Dispose; all members read through it.
    /// </summary>
    private NativePSProperty obj = null;

    public PSProperty() : base() {
      // The public constructor creates its own native object, while the internal one adopts an
      // existing one and shares it with whoever passed it in.
      obj = new NativePSProperty();
    }

    internal PSProperty(NativePSProperty obj) : base() {
      this.obj = obj;
    }

    internal NativePSProperty Unwrap() {
      // Returns the same native instance, not a copy; collections store this object in place of
      // the wrapper.
      return obj;
    }

    [DefaultValue("")]
    public string DataType {
      get {
        // The same try/catch shape is used by every getter in this class, so callers see only
        // RaldaRixException and never the engine's own exception type.
        try {
          return obj.GetParameterType();
        } catch (EngineException exc) {
          throw new RaldaRixException(exc);
        }
      }
    }

    [DefaultValue(false)]
    public bool IsNull {
      get {
        try {
          return obj.GetIsNull();
        } catch (EngineException exc) {
          throw new RaldaRixException(exc);
        }
      }
    }

    [DefaultValue("")]
    public string Name {
      get {
        try {
          return obj.GetName();
        } catch (EngineException exc) {
          throw new RaldaRixException(exc);
        }
      }
    }

    [DefaultValue("")]
    public string Value {
      get {
        try {
          return obj.GetValue();
        } catch (EngineException exc) {
          throw new RaldaRixException(exc);
        }
      }
    }

    public void Dispose() {
      // Disposes the native object only if it implements IDisposable, then clears the reference;
      // later property reads or Clone fail because obj is null.
      if (obj != null && obj is System.IDisposable)
      {
        ((System.IDisposable)obj).Dispose();
      }
      obj = null;
    }

    public object Clone() {
      // The copy wraps a new native object from CloneParameter, so disposing either PSProperty
      // leaves the other usable.
      return new PSProperty((NativePSProperty)obj.CloneParameter());
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string[] GetDescriptiveProps() {
      // Native objects that do not implement IDescriptiveProps report an empty property list here
      // and false from GetShouldSerialize.
      if (obj is IDescriptiveProps) {
        return ((IDescriptiveProps)obj).GetDescriptiveProps();
      }
      return new string[]{};
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetShouldSerialize() {
      if (obj is IDescriptiveProps) {
        return ((IDescriptiveProps)obj).GetShouldSerialize();
      }
      return false;
    }
  }

}

namespace nsoftware.RaldaRix {
  /// <summary>
  /// Dictionary view over an inner IDictionary whose values are NativePSProperty objects and whose
  /// keys pass through unwrapped. Unlike the lists, it has no read-only flag of its own and leaves
  /// mutation rules to the inner map.
  /// </summary>
  public sealed class PSPropertyMap : System.ICloneable, IDictionary<object, PSProperty>, ICollection<KeyValuePair<object, PSProperty>>, IEnumerable<KeyValuePair<object, PSProperty>>, IEnumerable {
    public void Add(object key, PSProperty value) {
      // There is no read-only check here; whether the add is allowed, and what happens on a
      // duplicate key, is decided by the inner map.
      map.Add(key, UnwrapHelper(value));
    }

    public void Add(KeyValuePair<object, PSProperty> item) {
      Add(item.Key, item.Value);
    }

    public bool ContainsKey(object key) {
      return map.Contains(key);
    }

    public bool Contains(KeyValuePair<object, PSProperty> item) {
      // Matches by key alone; the value in the pair is not compared.
      return map.Contains(item.Key);
    }

    public ICollection<object> Keys {
      get { return new ReadOnlyObjectList(map.Keys, true); }
    }

    public bool Remove(object key) {
      // The result is taken before removal because IDictionary.Remove returns nothing; removing a
      // missing key returns false.
      bool contained = ContainsKey(key);
      map.Remove(key);
      return contained;
    }

    public bool TryGetValue(object key, out PSProperty value) {
      bool contained = ContainsKey(key);
      // The indexer runs whether or not the key exists, so what value holds for a missing key
      // depends on how the inner map answers a missing key; the returned flag is the reliable
      // signal.
      value = this[key];
      return contained;
    }

    public void CopyTo(KeyValuePair<object, PSProperty>[] array, int index) {
      IEnumerator<KeyValuePair<object, PSProperty>> enumerator = ((IEnumerable<KeyValuePair<object, PSProperty>>)this).GetEnumerator();
      try {
        // There is no bound check here, unlike the list CopyTo methods: running past the array's
        // end makes SetValue throw.
        while (enumerator.MoveNext())
          array.SetValue((KeyValuePair<object, PSProperty>)enumerator.Current, index++);
      } finally {
        // The enumerator is disposed even when SetValue throws partway through the copy.
        if (enumerator is IDisposable) ((IDisposable)enumerator).Dispose();
      }
    }

    public bool Remove(KeyValuePair<object, PSProperty> item) {
      bool contained = ContainsKey(item.Key);
      map.Remove(item.Key);
      return contained;
    }

    IEnumerator<KeyValuePair<object, PSProperty>> IEnumerable<KeyValuePair<object, PSProperty>>.GetEnumerator() {
      // Yields key/value pairs with the key unchanged and the value wrapped on each read.
      return new PSPropertyMapEnumerator(map.GetEnumerator(), new ElementConverter(Wrap));
    }

    public ICollection<PSProperty> Values {
      // Returns a read-only PSPropertyList built as a snapshot copy of the map's values, so later
      // changes to the map do not appear in it.
      get { return new PSPropertyList(map.Values, true); }
    }

    public IEnumerator GetEnumerator() {
      // The public untyped enumerator takes another path from the generic one, going through
      // DictionaryEnumeratorWrapper with the same Wrap delegate.
      return new DictionaryEnumeratorWrapper(map.GetEnumerator(), new ElementConverter(Wrap));
    }

    /// <summary>
    /// Held by reference from the constructor, so this view and the inner map change together.
    /// </summary>
    IDictionary map = null;

    internal PSPropertyMap(IDictionary map) {
      this.map = map;
    }

    private static object Wrap(object o) {
      if (o is PSProperty)
        return o;

      return new PSProperty((NativePSProperty)o);
    }

    private static object Unwrap(object o) {
      if (o is NativePSProperty)
        return o;
      return ((PSProperty)o).Unwrap();
    }

    private object WrapHelper(object o) {
      return (o == null) ? null : Wrap(o);
    }

    private object UnwrapHelper(object o) {
      return (o == null) ? null : Unwrap(o);
    }

    public void Clear() {
      map.Clear();
    }

    public bool IsReadOnly {
      // Taken from the inner map, since this class enforces no read-only state itself.
      get { return map.IsReadOnly; }
    }

    public PSProperty this[object key] {
      get {
        // Each read wraps the stored native object anew; a null entry comes back as null.
        return (PSProperty)WrapHelper(map[key]);
      }
      set {
        // Stores the unwrapped native object, so setting a PSProperty and reading it back yields a
        // different wrapper around the same native object.
        map[key] = UnwrapHelper(value);
      }
    }

    public int Count {
      get { return map.Count; }
    }

    public object Clone() {
      // The copy always uses a Hashtable, whatever map type backs this instance, and every value
      // is a cloned PSProperty; keys are shared, not cloned.
      Hashtable copymap = new Hashtable();
      ICollection<object> keys = Keys;
      IEnumerator iterator = keys.GetEnumerator();
      while (iterator.MoveNext()) {
        object key = iterator.Current;
        PSProperty value = this[key];
        // The PSProperty clone is added as it is, not unwrapped; Wrap and Unwrap accept both
        // forms, so reads from the copy still return PSProperty.
        copymap.Add(key, value.Clone());
      }
      return new PSPropertyMap(copymap);
    }
  }

}

namespace nsoftware.RaldaRix {
  /// <summary>
  /// Same adapter pattern as FirewallEnumerator, yielding PSProperty; used by PSPropertyList.
  /// </summary>
  public class PSPropertyEnumerator :
    IEnumerator<PSProperty>,
    System.IDisposable,
    IEnumerator {

    private ElementConverter Wrap;
    private IEnumerator m_Enumerator = null;

    internal PSPropertyEnumerator(IEnumerator enumerator, ElementConverter wrap) {
      m_Enumerator = enumerator;
      Wrap = wrap;
    }

    protected object WrapHelper(object o) {
      return (o == null) ? null : Wrap(o);
    }

    public PSProperty Current {
      get { return (PSProperty)WrapHelper(m_Enumerator.Current); }
    }

    object IEnumerator.Current {
      get { return WrapHelper(m_Enumerator.Current); }
    }

    public bool MoveNext() {
      return m_Enumerator.MoveNext();
    }

    public void Reset() {
      m_Enumerator.Reset();
    }

    public void Dispose() {
      // As with the other enumerators, this leaves the instance unusable without disposing the
      // inner enumerator.
      m_Enumerator = null;
    }
  }
}

namespace nsoftware.RaldaRix {
  /// <summary>
  /// Enumerates an inner dictionary enumerator as key/value pairs, wrapping only the value.
  /// </summary>
  public class PSPropertyMapEnumerator :
    IEnumerator<KeyValuePair<object, PSProperty>>,
    System.IDisposable,
    IEnumerator {

    private ElementConverter Wrap;
    private IEnumerator m_Enumerator = null;

    internal PSPropertyMapEnumerator(IEnumerator enumerator, ElementConverter wrap) {
      m_Enumerator = enumerator;
      Wrap = wrap;
    }

    protected object WrapHelper(object o) {
      return (o == null) ? null : Wrap(o);
    }

    public KeyValuePair<object, PSProperty> Current {
      get {
        // The cast requires the inner enumerator to yield DictionaryEntry items, as IDictionary
        // enumerators do.
        DictionaryEntry entry = (DictionaryEntry)m_Enumerator.Current;
        return new KeyValuePair<object, PSProperty>(entry.Key, (PSProperty)WrapHelper(entry.Value));
      }
    }

    object IEnumerator.Current {
      get {
        DictionaryEntry entry = (DictionaryEntry)m_Enumerator.Current;
        // The untyped Current yields just the wrapped value and drops the key, so untyped callers
        // cannot see keys.
        return WrapHelper(entry.Value);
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

namespace nsoftware.RaldaRix {
  /// <summary>
  /// Collection (not list) view used for map values; no indexer or insert is offered.
  /// </summary>
  public sealed class PSPropertyList : System.Collections.Generic.ICollection<PSProperty>, IEnumerable<PSProperty>, IEnumerable {
    private System.Collections.IList m_List = null;
    private bool readOnly = false;

    internal PSPropertyList(System.Collections.ICollection list, bool readOnly) {
      // Copies the given collection into a new ArrayList, so this is a snapshot: changes here do
      // not reach the source, and later changes to the source do not show here.
      m_List = new System.Collections.ArrayList(list);
      this.readOnly = readOnly;
    }

    public void Add(PSProperty value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Add(UnwrapHelper(value));
    }

    public bool Contains(PSProperty value) {
      return m_List.Contains(UnwrapHelper(value));
    }

    public bool Remove(PSProperty value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      // As in FirewallList.Remove, the return value comes from a Contains check made before
      // removal.
      bool contained = m_List.Contains(UnwrapHelper(value));
      m_List.Remove(UnwrapHelper(value));
      return contained;
    }

    public void CopyTo(PSProperty[] array, int index) {
      IEnumerator enumerator = GetEnumerator();
      // Stops silently at the array's end; elements that do not fit are skipped.
      while (enumerator.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(enumerator.Current), index++);
    }

    public IEnumerator<PSProperty> GetEnumerator() {
      return new PSPropertyEnumerator(m_List.GetEnumerator(), new ElementConverter(Wrap));
    }

    private static object Wrap(object o) {
      if (o is PSProperty)
        return o;

      // Any non-null element other than PSProperty or NativePSProperty fails this cast when read.
      return new PSProperty((NativePSProperty)o);
    }

    private static object Unwrap(object o) {
      if (o is NativePSProperty)
        return o;
      return ((PSProperty)o).Unwrap();
    }

    private object WrapHelper(object o) {
      return (o == null) ? null : Wrap(o);
    }

    private object UnwrapHelper(object o) {
      return (o == null) ? null : Unwrap(o);
    }

    public int Count {
      get { return m_List.Count; }
    }

    public void Clear() {
      if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Clear();
    }

    public bool IsReadOnly {
      get { return readOnly; }
    }

    IEnumerator IEnumerable.GetEnumerator() {
      // Untyped enumeration goes through ConvertingEnumerator and yields the same wrapped elements
      // as the typed one.
      return new ConvertingEnumerator(m_List.GetEnumerator(), new ElementConverter(Wrap));
    }
  }

}

namespace nsoftware.RaldaRix {
  /// <summary>
  /// Read-only public view of one ConnectionSettings object, with the same wrapping, exception
  /// translation, disposal and cloning pattern as PSProperty.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class DirEntry : System.ICloneable, IDescriptiveProps, System.IDisposable {
    /// <summary>
    /// Shared with whoever supplied it through the internal constructor; Unwrap hands out this same
    /// instance.
    /// </summary>
    private ConnectionSettings obj = null;

    public DirEntry() : base() {
      obj = new ConnectionSettings();
    }

    internal DirEntry(ConnectionSettings obj) : base() {
      this.obj = obj;
    }

    internal ConnectionSettings Unwrap() {
      return obj;
    }

    [DefaultValue("")]
    public string Entry {
      get {
        try {
          return obj.GetHost();
        } catch (EngineException exc) {
          throw new RaldaRixException(exc);
        }
      }
    }

    [DefaultValue("")]
    public string FileName {
      get {
        try {
          return obj.GetDomain();
        } catch (EngineException exc) {
          throw new RaldaRixException(exc);
        }
      }
    }

    [DefaultValue(0)]
    public long FileSize {
      get {
        try {
          return obj.GetTimeout();
        } catch (EngineException exc) {
          throw new RaldaRixException(exc);
        }
      }
    }

    [DefaultValue("")]
    public string FileTime {
      get {
        try {
          return obj.GetLabel();
        } catch (EngineException exc) {
          throw new RaldaRixException(exc);
        }
      }
    }

    [DefaultValue(false)]
    public bool IsDir {
      get {
        try {
          return obj.IsSecure();
        } catch (EngineException exc) {
          throw new RaldaRixException(exc);
        }
      }
    }

    public void Dispose() {
      // Disposes the settings object only if it implements IDisposable, then clears the reference,
      // so later getters fail.
      if (obj != null && obj is System.IDisposable)
      {
        ((System.IDisposable)obj).Dispose();
      }
      obj = null;
    }

    public object Clone() {
      // The copy wraps a clone of the settings object, so the two DirEntry instances share no
      // native state.
      return new DirEntry((ConnectionSettings)obj.Clone());
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public string[] GetDescriptiveProps() {
      // Without IDescriptiveProps on the settings object, this returns an empty array and
      // GetShouldSerialize returns false.
      if (obj is IDescriptiveProps) {
        return ((IDescriptiveProps)obj).GetDescriptiveProps();
      }
      return new string[]{};
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetShouldSerialize() {
      if (obj is IDescriptiveProps) {
        return ((IDescriptiveProps)obj).GetShouldSerialize();
      }
      return false;
    }
  }

}

namespace nsoftware.RaldaRix {
  /// <summary>
  /// Same adapter as FirewallList, over an inner IList of ConnectionSettings: DirEntry values are
  /// unwrapped on the way in, and each read wraps the element in a new DirEntry.
  /// </summary>
  public sealed class DirEntryList : System.ICloneable, System.Collections.Generic.IList<DirEntry>, ICollection, IList, IEnumerable {
    private System.Collections.IList m_List = null;
    private bool readOnly = false;

    internal DirEntryList(System.Collections.IList list, bool readOnly) {
      // Kept by reference, so the caller's list and this view see each other's changes.
      m_List = list;
      this.readOnly = readOnly;
    }

    public void Add(DirEntry value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Add(UnwrapHelper(value));
    }

    public bool Contains(DirEntry value) {
      return m_List.Contains(UnwrapHelper(value));
    }

    public int IndexOf(DirEntry value) {
      return m_List.IndexOf(UnwrapHelper(value));
    }

    public void Insert(int index, DirEntry value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      m_List.Insert(index, UnwrapHelper(value));
    }

    public bool Remove(DirEntry value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      // The result is computed before removal because the inner Remove returns nothing.
      bool contained = m_List.Contains(UnwrapHelper(value));
      m_List.Remove(UnwrapHelper(value));
      return contained;
    }

    public void CopyTo(DirEntry[] array, int index) {
      IEnumerator enumerator = GetEnumerator();
      // Elements past the array's end are skipped without error; the extra WrapHelper call leaves
      // DirEntry instances unchanged.
      while (enumerator.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(enumerator.Current), index++);
    }

    public IEnumerator<DirEntry> GetEnumerator() {
      return new DirEntryEnumerator(m_List.GetEnumerator(), new ElementConverter(Wrap));
    }

    public int Add(object value) {
      if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
      // Returns the inner list's index for the new element; an object that is neither DirEntry,
      // ConnectionSettings nor null fails the cast in Unwrap.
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
      get {
        return WrapHelper(m_List[index]);
      }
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
      IEnumerator enumerator = m_List.GetEnumerator();
      while (enumerator.MoveNext() && index < array.Length)
        array.SetValue(WrapHelper(enumerator.Current), index++);
    }

    private static object Wrap(object o) {
      if (o is DirEntry)
        return o;

      // Any element that is not a DirEntry or ConnectionSettings throws InvalidCastException here
      // when read.
      return new DirEntry((ConnectionSettings)o);
    }

    private static object Unwrap(object o) {
      if (o is ConnectionSettings)
        return o;
      return ((DirEntry)o).Unwrap();
    }

    private object WrapHelper(object o) {
      return (o == null) ? null : Wrap(o);
    }

    private object UnwrapHelper(object o) {
      return (o == null) ? null : Unwrap(o);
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

    public void AddRange(DirEntryList coll) {
      // Adds clones, so entries are not shared with coll; on a read-only list the first item
      // throws, while an empty coll passes without error.
      foreach (DirEntry item in coll) {
        Add((DirEntry)item.Clone());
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

    public DirEntry this[int index] {
      get {
        return (DirEntry)WrapHelper(m_List[index]);
      }
      set {
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        m_List[index] = UnwrapHelper(value);
      }
    }

    IEnumerator IEnumerable.GetEnumerator() {
      return new ConvertingEnumerator(m_List.GetEnumerator(), new ElementConverter(Wrap));
    }

    public object Clone() {
      // Clones each entry into a new native list and keeps the read-only flag, so the copy is
      // fully independent of this list and its inner list.
      NativeObjectList list = new NativeObjectList();
      for (int i = 0; i < Count; ++i) {
        list.Add(UnwrapHelper(this[i].Clone()));
      }
      return new DirEntryList(list, readOnly);
    }
  }

}

namespace nsoftware.RaldaRix {
  /// <summary>
  /// Typed enumerator for DirEntryList; converts each raw element through the delegate on every
  /// read of Current.
  /// </summary>
  public class DirEntryEnumerator :
    IEnumerator<DirEntry>,
    System.IDisposable,
    IEnumerator {

    private ElementConverter Wrap;
    private IEnumerator m_Enumerator = null;

    internal DirEntryEnumerator(IEnumerator enumerator, ElementConverter wrap) {
      m_Enumerator = enumerator;
      Wrap = wrap;
    }

    protected object WrapHelper(object o) {
      return (o == null) ? null : Wrap(o);
    }

    public DirEntry Current {
      get { return (DirEntry)WrapHelper(m_Enumerator.Current); }
    }

    object IEnumerator.Current {
      get { return WrapHelper(m_Enumerator.Current); }
    }

    public bool MoveNext() {
      return m_Enumerator.MoveNext();
    }

    public void Reset() {
      m_Enumerator.Reset();
    }

    public void Dispose() {
      // Drops the inner enumerator without disposing it; later calls fail with
      // NullReferenceException.
      m_Enumerator = null;
    }
  }
}
