/*
 * Public RaldaRix types here sit in front of engine objects from App.Certificates: SSHChannel and
 * SSHConnection each hold one engine object, and every call is passed on to it. Any
 * EngineException from the engine is rethrown as RaldaRixException. The list and map classes hold
 * the raw engine objects. They unwrap wrappers on the way in and build a fresh wrapper on every
 * read. Each collection shares its private Wrap and Unwrap pair with an enumerator class. The
 * enumerator receives Wrap as an ElementConverter delegate, so elements met while iterating are
 * converted the same way as those read by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
namespace nsoftware.RaldaRix {
/// <summary>
/// List of SSHPrompt that stores App.Certificates.KeyboardPrompt objects in a shared inner IList.
/// It enforces its own read-only flag on every mutating member, both generic and non-generic.
/// </summary>
public sealed class SSHPromptList : System.ICloneable, IList<SSHPrompt>, System.Collections.IList //IList
{
    /// <summary>
    /// Holds unwrapped KeyboardPrompt objects or nulls, never SSHPrompt wrappers, because every
    /// write goes through UnwrapHelper.
    /// </summary>
    private System.Collections.IList m_List = null;
    /// <summary>
    /// Set only by the constructor. When true, each mutator throws NotSupportedException before it
    /// touches m_List, while reads still work.
    /// </summary>
    private bool readOnly = false;

    /// <summary>
    /// Keeps the caller's list by reference, so changes made here show up in whatever else holds
    /// that list, and the reverse.
    /// </summary>
    internal SSHPromptList(System.Collections.IList list, bool readOnly)
	{ 
		m_List = list; 
		this.readOnly = readOnly;
	}

    public void Add(SSHPrompt value) // Add
	{
        // This guard comes before any change and is repeated in every mutator, so a read-only list
        // stays untouched even when the value given is invalid.
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Add(UnwrapHelper(value));
	}
                 
	public bool Contains(SSHPrompt value) // Contains
	{
		// Unwrapping first makes the test run against engine objects. Two different SSHPrompt
		// wrappers around the same KeyboardPrompt therefore both count as found.
		return m_List.Contains(UnwrapHelper(value));
	}

	public int IndexOf(SSHPrompt value) // IndexOf
	{
		return m_List.IndexOf(UnwrapHelper(value));
	}

	public void Insert(int index, SSHPrompt value) // Insert
	{
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Insert(index, UnwrapHelper(value));
	}

	public bool Remove(SSHPrompt value) // Remove
	{
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
        // Reports whether the item was present before removal, as ICollection<T>.Remove requires.
        // A missing item returns false and leaves the list unchanged.
        bool bContains = m_List.Contains(UnwrapHelper(value));
		m_List.Remove(UnwrapHelper(value));
        return bContains;
	}

	public void CopyTo(SSHPrompt[] array, int index)// CopyTo
	{
		System.Collections.IEnumerator e = GetEnumerator();
		// Stops at whichever runs out first, the source or the array. With 5 prompts, a 4-slot
		// array and index 2, only the first two prompts are written. Elements from GetEnumerator
		// are already wrapped, so WrapHelper returns them as they are.
		while (e.MoveNext() && index < array.Length)
			array.SetValue(WrapHelper(e.Current), index++);
	}

	public IEnumerator<SSHPrompt> GetEnumerator()
	{
		// Each read of Current wraps the element again, so iterating twice gives different
		// SSHPrompt instances for the same engine prompt.
		return new SSHPromptEnumerator(
			m_List.GetEnumerator(),
			new App.Certificates.ElementConverter(Wrap));
    }

    // System.Collections.IList Members
    
	public int Add(object value) // Add
	{
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		// Returns the position reported by the inner list. The value may be an SSHPrompt, a raw
		// KeyboardPrompt or null, since Unwrap passes engine objects through unchanged.
		return m_List.Add(UnwrapHelper(value));
	}

	public bool Contains(object value) // Contains
	{
		return m_List.Contains(UnwrapHelper(value));
	}

	public int IndexOf(object value) // IndexOf
	{
		return m_List.IndexOf(UnwrapHelper(value));
	}

	public void Insert(int index, object value) // Insert
	{
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Insert(index, UnwrapHelper(value));
	}

    /// <summary>
    /// Explicit non-generic indexer. It returns a new SSHPrompt wrapper on each get and stores the
    /// unwrapped engine object on set.
    /// </summary>
    object System.Collections.IList.this[int index]  // Item
    {
        get
        {
            return WrapHelper(m_List[index]);
        }
        set
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            m_List[index] = UnwrapHelper(value);
        }
    }

	public void Remove(object value) // Remove
	{

        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            m_List.Remove(UnwrapHelper(value));
	}

	public void CopyTo(System.Array array, int index)// CopyTo
	{
		// Reads the raw inner enumerator and wraps each element itself, with the same early stop
		// as the generic overload.
		System.Collections.IEnumerator e = m_List.GetEnumerator();
		while (e.MoveNext() && index < array.Length)
			array.SetValue(WrapHelper(e.Current), index++);
	}
                

	/// <summary>
	/// Wrappers pass through unchanged and anything else is cast to KeyboardPrompt. Any other type
	/// throws InvalidCastException.
	/// </summary>
	private static object Wrap(object o)
    {
        if (o is SSHPrompt)
				return o;
            return new SSHPrompt((App.Certificates.KeyboardPrompt)o);
    }

    /// <summary>
    /// The reverse of Wrap: engine prompts pass through and any other object must be an SSHPrompt,
    /// otherwise the cast throws InvalidCastException.
    /// </summary>
    private static object Unwrap(object o)
    {
        if (o is App.Certificates.KeyboardPrompt)
            return o;
            return ((SSHPrompt)o).Unwrap();
    }

    /// <summary>
    /// Null is let through here so that null slots in the inner list never reach the casts in Wrap.
    /// </summary>
    private object WrapHelper(object o)
    {
        return (o == null ? null : Wrap(o));
    }

    private object UnwrapHelper(object o)
    {
        return (o == null ? null : Unwrap(o));
    }

	// System.Collections.ICollection Members

	public int Count 
	{ 
		get 
		{ 
			return m_List.Count; 
		} 
	} 
    
	public bool IsSynchronized 
	{ 
		get 
		{ 
			return m_List.IsSynchronized; 
		} 
	} 

	public object SyncRoot 
	{ 
		get 
		{
			return m_List.SyncRoot; 
		} 
	} 
    
	/// <summary>
	/// Adds a clone of each item rather than the item itself. Add still applies the read-only
	/// check, so a read-only target throws on the first item.
	/// </summary>
	public void AddRange(SSHPromptList coll) // AddRange
	{
		foreach (SSHPrompt item in coll)
			Add((SSHPrompt) item.Clone());
	}

	public  void Clear() // Clear
	{
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Clear();
	}

	// System.Collections.IList Members

	public bool IsFixedSize 
	{ 
		get 
		{ 
			return m_List.IsFixedSize; 
		} 
	} 

	public bool IsReadOnly 
	{ 
		get 
		{ 
			// Reports the wrapper's own flag, not the inner list's IsReadOnly.
			return readOnly;
		} 
	} 

	public void RemoveAt(int index) // RemoveAt
	{
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.RemoveAt(index);
	}

    public SSHPrompt this[int index]
    {
        get
        {
            return (SSHPrompt)WrapHelper(m_List[index]);
        }
        set
        {
            if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
            m_List[index] = UnwrapHelper(value);
        }
    }

	/* Default IEnumerable Members */
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		// Non-generic enumeration uses ConvertingEnumerator with the same Wrap delegate, so
		// callers of either GetEnumerator get SSHPrompt elements.
		return new App.Certificates.ConvertingEnumerator(
			m_List.GetEnumerator(),
			new App.Certificates.ElementConverter(Wrap));
	}


    public Object Clone()
	{
        // Builds a new NativeObjectList holding a clone of each prompt, unwrapped again for
        // storage, and keeps the same read-only flag. The copy shares no prompt objects with this
        // list.
        System.Collections.IList list = new App.Certificates.NativeObjectList();
        for (int i = 0; i < this.Count; i++)
		{
            list.Add(UnwrapHelper(this[i].Clone()));
		}
		return new SSHPromptList(list, readOnly);
    }
}

	/// <summary>
	/// Enumerator over an untyped inner enumerator that converts each element through the given
	/// delegate when Current is read.
	/// </summary>
	public class SSHPromptEnumerator: IEnumerator<SSHPrompt>, System.Collections.IEnumerator // Enumerator
	{
	    /// <summary>
	    /// Supplied by the owning list. It turns a raw engine element into its SSHPrompt wrapper.
	    /// </summary>
	    private App.Certificates.ElementConverter Wrap;
    	private System.Collections.IEnumerator m_Enumerator = null;
    	
		internal SSHPromptEnumerator(System.Collections.IEnumerator enumerator, App.Certificates.ElementConverter wrap)
        {
        	m_Enumerator = enumerator;
            this.Wrap = wrap;
        }
    
    	protected object WrapHelper(object o)
	    {
        	return (o == null ? null : Wrap(o));
	    }
        
        public SSHPrompt Current  // Current
    	{
    		get
    		{
				return (SSHPrompt)WrapHelper(m_Enumerator.Current);    
    		}
		}

    	object System.Collections.IEnumerator.Current
    	{
    		get
    		{
				return WrapHelper(m_Enumerator.Current);    
    		}
		}
        
    	public bool MoveNext()  // MoveNext
    	{
    		return m_Enumerator.MoveNext();
    	}
    	
    	public void Reset()  // Reset
    	{
    		m_Enumerator.Reset();
    	}
    	
    	public void Dispose()
    	{
    		// Drops the inner enumerator. Any later MoveNext, Reset or Current throws
    		// NullReferenceException.
    		m_Enumerator = null;
    	}
	}

/// <summary>
/// ExpandableObjectConverter lets a property grid show this object as an expandable node of its
/// properties.
/// </summary>
[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
public class SSHChannel : System.ICloneable, System.IDisposable, App.Certificates.IDescriptiveProps
{
    //Private Member
    private App.Certificates.SshChannel obj = null;

	internal SSHChannel(App.Certificates.SshChannel obj)
	{
		this.obj = obj;
	}
    
    /// <summary>
    /// Hands out the held engine channel so that collections can store the raw object in place of
    /// the wrapper.
    /// </summary>
    internal App.Certificates.SshChannel Unwrap()
    {
        return this.obj;
    }

	[DefaultValue("")]
	public string ChannelId 
	{ 
		get 
		{ 
			try
			{
				// Read from the engine's channel name. Engine errors become RaldaRixException, and
				// other exception types pass through unchanged.
				string retVal = obj.GetChannelName();
				return retVal;
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
	} 

	public byte[] DataToSendB 
	{ 
		set 
		{
			try
			{
				// The array is copied before sending, so changes the caller makes later do not
				// reach the engine. Null is passed on as null.
				obj.Send(value != null ? (byte[])(value.Clone()) : null);
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
	} 

	public string DataToSend 
	{ 
		set 
		{
			try
			{
				// The string is encoded with the charset the engine channel reports, so the bytes
				// depend on that channel's setting.
				obj.Send(App.Certificates.CertificateEncoder.ToBytes(value, obj.GetCharset()));
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
	} 

	public void SetDataToSend(byte[] dataToSend, int offset, int length)
	{
		try
		{
			// Unlike DataToSendB, the caller's buffer is passed without copying, together with the
			// offset and length range.
			obj.SendData(dataToSend, offset, length);
		}
		catch(App.Certificates.EngineException e)
		{
			throw new RaldaRixException(e);
		}
	}
    
    public void Dispose()
    {
        // Disposes the engine channel only if it implements IDisposable, then clears the
        // reference. Later property access throws NullReferenceException, which is not wrapped.
        if ((!object.ReferenceEquals(obj, null)) && (obj is System.IDisposable))
        {
            ((System.IDisposable)(obj)).Dispose();
        }
            
        obj = null;
    }

    public Object Clone()
    {
        // Wraps the engine's Clone2 result, so the copy holds its own engine channel.
        return new SSHChannel((App.Certificates.SshChannel) obj.Clone2());
    }

	[EditorBrowsable(EditorBrowsableState.Never)]
	public string[] GetDescriptiveProps()
    {
		// Delegates to the engine object when it implements IDescriptiveProps, otherwise returns
		// an empty array. EditorBrowsable hides this member from IntelliSense.
		if (obj is App.Certificates.IDescriptiveProps)
		{
			return ((App.Certificates.IDescriptiveProps)obj).GetDescriptiveProps();
		}
		else 
		{
			return new string[0]{};
		}
	}
	
	[EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetShouldSerialize()
	{
		// Returns false when the engine object has no IDescriptiveProps, so nothing is reported
		// for serialization.
		if (obj is App.Certificates.IDescriptiveProps)
		{
			return ((App.Certificates.IDescriptiveProps)obj).GetShouldSerialize();
		}
		else 
		{
			return false;
		}
    }
}

/// <summary>
/// Dictionary of SSHChannel keyed by arbitrary objects. It stores the unwrapped engine channels in
/// an IDictionary supplied by the caller and has no read-only flag of its own.
/// </summary>
public sealed class SSHChannelMap : System.ICloneable, IDictionary<object, SSHChannel>
{
    /// <summary>
    /// Values here are raw SshChannel objects or nulls. Wrappers never reach it.
    /// </summary>
    private System.Collections.IDictionary map = null;

    // IDictionary<TKey, TValue> Members

    public void Add(object key, SSHChannel value) // Add
    {
        // Duplicate keys and null keys are handled by the inner dictionary's Add.
        map.Add(key, UnwrapHelper(value));
    }

    public void Add(KeyValuePair<object, SSHChannel> item) // Add
	{
		Add(item.Key, item.Value);
	}

	public bool ContainsKey (object key) // ContainsKey
    {
        return map.Contains(key);
    }

	public bool Contains(KeyValuePair<object, SSHChannel> item) // Contains
	{
		// Only the key is checked. The value in item plays no part in the result.
		return map.Contains(item.Key);
	}
        
    public ICollection<object> Keys // Keys
    {
        get
        {
			// Hands map.Keys to a ReadOnlyObjectList and does not copy it first.
			return new App.Certificates.ReadOnlyObjectList(map.Keys, true);
        }
    }

	public bool Remove(object key) // Remove
	{
		// Returns whether the key existed before removal. A missing key gives false.
		bool bContains = ContainsKey(key);
        map.Remove(key);
        return bContains;
	}

	public bool TryGetValue(object key, out SSHChannel value) // TryGetValue
	{
		bool bContains = ContainsKey(key);
        // The indexer runs even when the key is absent, so value is whatever the inner dictionary
        // returns for a missing key, wrapped, or null when that result is null.
        value = this[key];
        return bContains;
	}

	public void CopyTo(KeyValuePair<object, SSHChannel>[] array, int index) // CopyTo	
	{
		// Writes one pair per entry from index onward. The array needs room for Count entries past
		// index, or SetValue throws.
		foreach (KeyValuePair<object, SSHChannel> kvp in (IEnumerable<KeyValuePair<object, SSHChannel>>)this)
		{
			array.SetValue(kvp, index++);
		}
	}

	public bool Remove(KeyValuePair<object, SSHChannel> item) // Remove
	{
		bool bContains = ContainsKey(item.Key);
        map.Remove(item.Key);
        return bContains;
	}
    
	IEnumerator<KeyValuePair<object, SSHChannel>> IEnumerable<KeyValuePair<object, SSHChannel>>.GetEnumerator()
	{
		// The generic enumerator yields key/value pairs whose values are wrapped when read.
		return new SSHChannelMapEnumerator(
			map.GetEnumerator(),
			new App.Certificates.ElementConverter(Wrap));
	}

    public ICollection<SSHChannel> Values // Values
    {
        get
        {
			// SSHChannelList copies map.Values into a new ArrayList, so the result is a read-only
			// snapshot. Later changes to the map do not appear in it.
			return new SSHChannelList(map.Values, true);
        }
    }
	// IEnumerable Members

	public IEnumerator GetEnumerator()
	{
		// Non-generic enumeration goes through DictionaryEnumeratorWrapper with the same Wrap
		// converter.
		return new App.Certificates.DictionaryEnumeratorWrapper(
			map.GetEnumerator(),
			new App.Certificates.ElementConverter(Wrap));
	}
		

	internal SSHChannelMap(System.Collections.IDictionary map)
	{
		this.map = map;
	}

    private static object Wrap(object o) {
		if (o is SSHChannel)
			return o;
        // Each call makes a new SSHChannel, so two reads of the same key return different wrapper
        // instances.
        return new SSHChannel((App.Certificates.SshChannel)o);
    }

    private static object Unwrap(object o) {
        if (o is App.Certificates.SshChannel)
            return o;
        return ((SSHChannel)o).Unwrap();
    }

    private object WrapHelper(object o)
    {
        return (o == null ? null : Wrap(o));
    }

    private object UnwrapHelper(object o)
    {
        return (o == null ? null : Unwrap(o));
    }

	public void Clear() // Clear
    {
		map.Clear();
    }

	public bool IsReadOnly // IsReadOnly
	{
		get
		{
			// Reflects only the inner dictionary. No check here stops Add, Clear or the setter.
			return map.IsReadOnly;
		}
	}

    public SSHChannel this[object key] // Item
    {
        get
        {
			return (SSHChannel)WrapHelper(map[key]);
        }
        set
        {
			// Stores the unwrapped engine channel. A null value is stored as null.
			map[key] = UnwrapHelper(value);
        }
    }

    public int Count // Count
    {
        get 
		{
			return map.Count;
		}
    }
    
    public Object Clone()
	{
		// The new map is a Hashtable holding a clone of each channel under the same key objects.
		// Keys are shared and not cloned.
		System.Collections.Hashtable result = new System.Collections.Hashtable();
		ICollection<object> keys = Keys;
		foreach (Object key in keys)
		{
			result.Add(key, ((SSHChannel)this[key]).Clone());
		}
		return new SSHChannelMap(result);
    }    
}

/// <summary>
/// Collection of SSHChannel built over a private ArrayList copy of a given collection. It is used
/// by SSHChannelMap.Values.
/// </summary>
public sealed class SSHChannelList : ICollection<SSHChannel>, System.Collections.IEnumerable
{
	private System.Collections.IList m_List = null;
	
    private bool readOnly = false;
    internal SSHChannelList(System.Collections.ICollection list, bool readOnly)
	{ 
		// The copy cuts this list off from the source collection, so adds and removes here never
		// affect a map.
		m_List = new System.Collections.ArrayList(list);
		this.readOnly = readOnly;
	}

    public void Add(SSHChannel value) // Add
	{
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Add(UnwrapHelper(value));
	}
                 
	public bool Contains(SSHChannel value) // Contains
	{
		return m_List.Contains(UnwrapHelper(value));
	}

	public bool Remove(SSHChannel value) // Remove
	{
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		bool bContains = m_List.Contains(UnwrapHelper(value));
		m_List.Remove(UnwrapHelper(value));
        return bContains;
	}

	public void CopyTo(SSHChannel[] array, int index)// CopyTo
	{
		System.Collections.IEnumerator e = GetEnumerator();
		// Writes wrapped channels from index onward and ends once the source is exhausted or the
		// array is full.
		while (e.MoveNext() & index < array.Length)
			array.SetValue(WrapHelper(e.Current), index++);
	}

	public IEnumerator<SSHChannel> GetEnumerator()
	{
		return new SSHChannelEnumerator(
			m_List.GetEnumerator(),
			new App.Certificates.ElementConverter(Wrap));
    }

	private static object Wrap(object o)
    {
        if (o is SSHChannel)
				return o;
        return new SSHChannel((App.Certificates.SshChannel)o);
    }

    private static object Unwrap(object o)
    {
        if (o is App.Certificates.SshChannel)
				return o;
        return ((SSHChannel)o).Unwrap();
    }

    private object WrapHelper(object o)
    {
        return (o == null ? null : Wrap(o));
    }

    private object UnwrapHelper(object o)
    {
        return (o == null ? null : Unwrap(o));
    }

	public int Count // Count
	{ 
		get 
		{ 
			return m_List.Count; 
		} 
	} 
 
    
	public void Clear() // Clear
	{
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Clear();
	}

	public bool IsReadOnly // IsReadOnly
	{ 
		get 
		{ 
			return readOnly;
		} 
	} 

	/* Default IEnumerable Members */
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return new App.Certificates.ConvertingEnumerator(
			m_List.GetEnumerator(),
			new App.Certificates.ElementConverter(Wrap));
	}

}

	/// <summary>
	/// Typed enumerator that converts each raw channel through the supplied Wrap delegate when
	/// Current is read.
	/// </summary>
	public class SSHChannelEnumerator: IEnumerator<SSHChannel> // Enumerator
	{
	    private App.Certificates.ElementConverter Wrap;
    	private System.Collections.IEnumerator m_Enumerator = null;
    	
		internal SSHChannelEnumerator(System.Collections.IEnumerator enumerator, App.Certificates.ElementConverter wrap)
        {
        	m_Enumerator = enumerator;
            this.Wrap = wrap;
        }
    
    	protected object WrapHelper(object o)
	    {
        	return (o == null ? null : Wrap(o));
	    }
        
        public SSHChannel Current  // Current
    	{
    		get
    		{
				return (SSHChannel)WrapHelper(m_Enumerator.Current);    
    		}
		}

    	object System.Collections.IEnumerator.Current
    	{
    		get
    		{
				return WrapHelper(m_Enumerator.Current);    
    		}
		}
        
    	public bool MoveNext()  // MoveNext
    	{
    		return m_Enumerator.MoveNext();
    	}
    	
    	public void Reset()  // Reset
    	{
    		m_Enumerator.Reset();
    	}
    	
    	public void Dispose()
    	{
    		m_Enumerator = null;
    	}
	}

	/// <summary>
	/// Enumerator over a dictionary enumerator whose elements must be DictionaryEntry values.
	/// Otherwise the casts in Current throw InvalidCastException.
	/// </summary>
	public class SSHChannelMapEnumerator: IEnumerator<KeyValuePair<object, SSHChannel>> // MapEnumerator
	{
	    private App.Certificates.ElementConverter Wrap;
    	private System.Collections.IEnumerator m_Enumerator = null;
    	
		internal SSHChannelMapEnumerator(System.Collections.IEnumerator enumerator, App.Certificates.ElementConverter wrap)
        {
        	m_Enumerator = enumerator;
            this.Wrap = wrap;
        }
    
    	protected object WrapHelper(object o)
	    {
        	return (o == null ? null : Wrap(o));
	    }
        
        public KeyValuePair<object, SSHChannel> Current  // Current
    	{
    		get
    		{
				// The key is passed through unchanged and only the value is wrapped into an
				// SSHChannel.
				DictionaryEntry de = (DictionaryEntry) m_Enumerator.Current;
				return new KeyValuePair<object, SSHChannel>(de.Key, (SSHChannel)WrapHelper(de.Value));
    		}
		}

    	object System.Collections.IEnumerator.Current
    	{
    		get
    		{
				// The non-generic Current returns only the wrapped value, not the key or a pair.
				DictionaryEntry de = (DictionaryEntry) m_Enumerator.Current;
				return WrapHelper(de.Value);
    		}
		}
        
    	public bool MoveNext()  // MoveNext
    	{
    		return m_Enumerator.MoveNext();
    	}
    	
    	public void Reset()  // Reset
    	{
    		m_Enumerator.Reset();
    	}
    	
    	public void Dispose()
    	{
    		m_Enumerator = null;
    	}
	}
/// <summary>
/// Holds one engine SSH connection. Each property reads or writes it through the engine, and engine
/// errors are rethrown as RaldaRixException.
/// </summary>
[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
public class SSHConnection : System.ICloneable, System.IDisposable, App.Certificates.IDescriptiveProps
{
    //Private Member
    private App.Certificates.SshConnection obj = null;

	internal SSHConnection(App.Certificates.SshConnection obj)
	{
		this.obj = obj;
	}
    
    internal App.Certificates.SshConnection Unwrap()
    {
        return this.obj;
    }

	[DefaultValue(false)]
	public bool Connected 
	{ 
		get 
		{ 
			try
			{
				// Asks the engine for its current state each time. Nothing is cached in this
				// wrapper.
				bool retVal = obj.GetConnected();
				return retVal;
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
		// Setting this property drives the engine's connect or disconnect, and an engine error
		// surfaces as RaldaRixException.
		set 
		{ 
			try
			{
				obj.SetConnected(value);
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
	} 

	[DefaultValue("")]
	public string ConnectionId 
	{ 
		get 
		{ 
			try
			{
				// Taken from the engine's host name.
				string retVal = obj.GetHostName();
				return retVal;
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
	} 

	public byte[] DataToSendB 
	{ 
		set 
		{
			try
			{
				// Copies the array before handing it to the engine, so later changes by the caller
				// are not seen. Null stays null.
				obj.SetDataToSend(value != null ? (byte[])(value.Clone()) : null);
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
	} 

	public string DataToSend 
	{ 
		set 
		{
			try
			{
				// The encoding comes from casting the engine connection to CodecBase. If it is not
				// one, the uncaught InvalidCastException reaches the caller unwrapped.
				obj.SetDataToSend(App.Certificates.CertificateEncoder.ToBytes(value, ((App.Certificates.CodecBase)obj).GetEncoding()));
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
	} 

	public void SetDataToSend(byte[] dataToSend, int offset, int length)
	{
		try
		{
			// Passes the caller's buffer and range directly, without a copy.
			obj.SetDataToSend(dataToSend, offset, length);
		}
		catch(App.Certificates.EngineException e)
		{
			throw new RaldaRixException(e);
		}
	}

	[DefaultValue("")]
	public string LocalAddress 
	{ 
		get 
		{ 
			try
			{
				string retVal = obj.GetReadTimeout();
				return retVal;
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
	} 

	[DefaultValue("")]
	public string RemoteHost 
	{ 
		get 
		{ 
			try
			{
				// Read directly from the engine and not cached, so it can change as the connection
				// changes.
				string retVal = obj.GetRemoteHost();
				return retVal;
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
	} 

	[DefaultValue(0)]
	public int RemotePort 
	{ 
		get 
		{ 
			try
			{
				// Read from the engine on each access. The designer default is 0.
				int retVal = obj.GetRemotePort();
				return retVal;
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
	} 

	[DefaultValue(0)]
	public int Timeout 
	{ 
		get 
		{ 
			try
			{
				// Reading casts the engine object to TimedCodec. A failed cast throws
				// InvalidCastException, which is not wrapped.
				int retVal = ((App.Certificates.TimedCodec)obj).GetTimeout();
				return retVal;
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
		set 
		{ 
			try
			{
				// Writing goes through SetReadTimeout2 on the engine connection.
				obj.SetReadTimeout2(value);
			}
			catch(App.Certificates.EngineException e)
			{
				throw new RaldaRixException(e);
			}
		} 
	} 
    
    public void Dispose()
    {
        // Casts to IDisposable whenever obj is not null, so the engine connection must implement
        // it. The reference is cleared afterwards in every case.
        if ((!object.ReferenceEquals(obj, null)) && (!object.ReferenceEquals(obj, null)))
        {
            ((System.IDisposable)(obj)).Dispose();
        }
            
        obj = null;
    }

    public Object Clone()
    {
        // Uses the engine's Clone, not Clone2 as SSHChannel does, and wraps the result in a new
        // SSHConnection.
        return new SSHConnection((App.Certificates.SshConnection) obj.Clone());
    }

	[EditorBrowsable(EditorBrowsableState.Never)]
	public string[] GetDescriptiveProps()
    {
		// Same fallback as SSHChannel: an empty array when the engine object lacks
		// IDescriptiveProps.
		if (obj is App.Certificates.IDescriptiveProps)
		{
			return ((App.Certificates.IDescriptiveProps)obj).GetDescriptiveProps();
		}
		else 
		{
			return new string[0]{};
		}
	}
	
	[EditorBrowsable(EditorBrowsableState.Never)]
    public bool GetShouldSerialize()
	{
		if (obj is App.Certificates.IDescriptiveProps)
		{
			return ((App.Certificates.IDescriptiveProps)obj).GetShouldSerialize();
		}
		else 
		{
			return false;
		}
    }
}

/// <summary>
/// Dictionary of SSHConnection keyed by objects. It stores raw SshConnection values and mirrors
/// SSHChannelMap member for member.
/// </summary>
public sealed class SSHConnectionMap : System.ICloneable, IDictionary<object, SSHConnection>
{
    private System.Collections.IDictionary map = null;

    // IDictionary<TKey, TValue> Members

    public void Add(object key, SSHConnection value) // Add
    {
        map.Add(key, UnwrapHelper(value));
    }

    public void Add(KeyValuePair<object, SSHConnection> item) // Add
	{
		Add(item.Key, item.Value);
	}

	public bool ContainsKey (object key) // ContainsKey
    {
        return map.Contains(key);
    }

	public bool Contains(KeyValuePair<object, SSHConnection> item) // Contains
	{
		// Tests the key only. The connection given in item is ignored.
		return map.Contains(item.Key);
	}
        
    public ICollection<object> Keys // Keys
    {
        get
        {
			return new App.Certificates.ReadOnlyObjectList(map.Keys, true);
        }
    }

	public bool Remove(object key) // Remove
	{
		bool bContains = ContainsKey(key);
        map.Remove(key);
        return bContains;
	}

	public bool TryGetValue(object key, out SSHConnection value) // TryGetValue
	{
		bool bContains = ContainsKey(key);
        // Reads through the indexer whether or not the key is present. The boolean returned is the
        // only sure sign of presence.
        value = this[key];
        return bContains;
	}

	public void CopyTo(KeyValuePair<object, SSHConnection>[] array, int index) // CopyTo	
	{
		foreach (KeyValuePair<object, SSHConnection> kvp in (IEnumerable<KeyValuePair<object, SSHConnection>>)this)
		{
			array.SetValue(kvp, index++);
		}
	}

	public bool Remove(KeyValuePair<object, SSHConnection> item) // Remove
	{
		bool bContains = ContainsKey(item.Key);
        map.Remove(item.Key);
        return bContains;
	}
    
	IEnumerator<KeyValuePair<object, SSHConnection>> IEnumerable<KeyValuePair<object, SSHConnection>>.GetEnumerator()
	{
		return new SSHConnectionMapEnumerator(
			map.GetEnumerator(),
			new App.Certificates.ElementConverter(Wrap));
	}

    public ICollection<SSHConnection> Values // Values
    {
        get
        {
			// Returns a read-only SSHConnectionList that is a copy of map.Values at the moment of
			// the call.
			return new SSHConnectionList(map.Values, true);
        }
    }
	// IEnumerable Members

	public IEnumerator GetEnumerator()
	{
		return new App.Certificates.DictionaryEnumeratorWrapper(
			map.GetEnumerator(),
			new App.Certificates.ElementConverter(Wrap));
	}
		

	internal SSHConnectionMap(System.Collections.IDictionary map)
	{
		this.map = map;
	}

    /// <summary>
    /// Passes an existing wrapper through and wraps an engine connection in a new SSHConnection.
    /// Other types fail the cast.
    /// </summary>
    private static object Wrap(object o) {
		if (o is SSHConnection)
			return o;
        return new SSHConnection((App.Certificates.SshConnection)o);
    }

    private static object Unwrap(object o) {
        if (o is App.Certificates.SshConnection)
            return o;
        return ((SSHConnection)o).Unwrap();
    }

    private object WrapHelper(object o)
    {
        return (o == null ? null : Wrap(o));
    }

    private object UnwrapHelper(object o)
    {
        return (o == null ? null : Unwrap(o));
    }

	public void Clear() // Clear
    {
		map.Clear();
    }

	public bool IsReadOnly // IsReadOnly
	{
		get
		{
			return map.IsReadOnly;
		}
	}

    public SSHConnection this[object key] // Item
    {
        get
        {
			return (SSHConnection)WrapHelper(map[key]);
        }
        set
        {
			map[key] = UnwrapHelper(value);
        }
    }

    public int Count // Count
    {
        get 
		{
			return map.Count;
		}
    }
    
    public Object Clone()
	{
		// Keys are reused and each connection is cloned through SSHConnection.Clone, which wraps
		// the engine's Clone.
		System.Collections.Hashtable result = new System.Collections.Hashtable();
		ICollection<object> keys = Keys;
		foreach (Object key in keys)
		{
			result.Add(key, ((SSHConnection)this[key]).Clone());
		}
		return new SSHConnectionMap(result);
    }    
}

/// <summary>
/// Collection of SSHConnection over a private ArrayList copy. Its read-only flag guards Add, Remove
/// and Clear.
/// </summary>
public sealed class SSHConnectionList : ICollection<SSHConnection>, System.Collections.IEnumerable
{
	private System.Collections.IList m_List = null;
	
    private bool readOnly = false;
    internal SSHConnectionList(System.Collections.ICollection list, bool readOnly)
	{ 
		// Copying here means later edits to the source dictionary do not change this list.
		m_List = new System.Collections.ArrayList(list);
		this.readOnly = readOnly;
	}

    public void Add(SSHConnection value) // Add
	{
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Add(UnwrapHelper(value));
	}
                 
	public bool Contains(SSHConnection value) // Contains
	{
		return m_List.Contains(UnwrapHelper(value));
	}

	public bool Remove(SSHConnection value) // Remove
	{
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		bool bContains = m_List.Contains(UnwrapHelper(value));
		m_List.Remove(UnwrapHelper(value));
        return bContains;
	}

	public void CopyTo(SSHConnection[] array, int index)// CopyTo
	{
		System.Collections.IEnumerator e = GetEnumerator();
		// Copies wrapped connections into the array starting at index and ends when the source or
		// the array is exhausted.
		while (e.MoveNext() & index < array.Length)
			array.SetValue(WrapHelper(e.Current), index++);
	}

	public IEnumerator<SSHConnection> GetEnumerator()
	{
		return new SSHConnectionEnumerator(
			m_List.GetEnumerator(),
			new App.Certificates.ElementConverter(Wrap));
    }

	private static object Wrap(object o)
    {
        if (o is SSHConnection)
				return o;
        return new SSHConnection((App.Certificates.SshConnection)o);
    }

    private static object Unwrap(object o)
    {
        if (o is App.Certificates.SshConnection)
				return o;
        return ((SSHConnection)o).Unwrap();
    }

    private object WrapHelper(object o)
    {
        return (o == null ? null : Wrap(o));
    }

    private object UnwrapHelper(object o)
    {
        return (o == null ? null : Unwrap(o));
    }

	public int Count // Count
	{ 
		get 
		{ 
			return m_List.Count; 
		} 
	} 
 
    
	public void Clear() // Clear
	{
        if (readOnly) throw new System.NotSupportedException("Operation prohibited: list is read-only.");
		m_List.Clear();
	}

	public bool IsReadOnly // IsReadOnly
	{ 
		get 
		{ 
			return readOnly;
		} 
	} 

	/* Default IEnumerable Members */
	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return new App.Certificates.ConvertingEnumerator(
			m_List.GetEnumerator(),
			new App.Certificates.ElementConverter(Wrap));
	}

}

	/// <summary>
	/// Typed enumerator that wraps each raw connection through the supplied delegate when Current
	/// is read.
	/// </summary>
	public class SSHConnectionEnumerator: IEnumerator<SSHConnection> // Enumerator
	{
	    private App.Certificates.ElementConverter Wrap;
    	private System.Collections.IEnumerator m_Enumerator = null;
    	
		internal SSHConnectionEnumerator(System.Collections.IEnumerator enumerator, App.Certificates.ElementConverter wrap)
        {
        	m_Enumerator = enumerator;
            this.Wrap = wrap;
        }
    
    	protected object WrapHelper(object o)
	    {
        	return (o == null ? null : Wrap(o));
	    }
        
        public SSHConnection Current  // Current
    	{
    		get
    		{
				return (SSHConnection)WrapHelper(m_Enumerator.Current);    
    		}
		}

    	object System.Collections.IEnumerator.Current
    	{
    		get
    		{
				return WrapHelper(m_Enumerator.Current);    
    		}
		}
        
    	public bool MoveNext()  // MoveNext
    	{
    		return m_Enumerator.MoveNext();
    	}
    	
    	public void Reset()  // Reset
    	{
    		m_Enumerator.Reset();
    	}
    	
    	public void Dispose()
    	{
    		m_Enumerator = null;
    	}
	}

	/// <summary>
	/// Turns DictionaryEntry elements into key/connection pairs. The elements must be
	/// DictionaryEntry values or the casts throw.
	/// </summary>
	public class SSHConnectionMapEnumerator: IEnumerator<KeyValuePair<object, SSHConnection>> // MapEnumerator
	{
	    private App.Certificates.ElementConverter Wrap;
    	private System.Collections.IEnumerator m_Enumerator = null;
    	
		internal SSHConnectionMapEnumerator(System.Collections.IEnumerator enumerator, App.Certificates.ElementConverter wrap)
        {
        	m_Enumerator = enumerator;
            this.Wrap = wrap;
        }
    
    	protected object WrapHelper(object o)
	    {
        	return (o == null ? null : Wrap(o));
	    }
        
        public KeyValuePair<object, SSHConnection> Current  // Current
    	{
    		get
    		{
				DictionaryEntry de = (DictionaryEntry) m_Enumerator.Current;
				return new KeyValuePair<object, SSHConnection>(de.Key, (SSHConnection)WrapHelper(de.Value));
    		}
		}

    	object System.Collections.IEnumerator.Current
    	{
    		get
    		{
				DictionaryEntry de = (DictionaryEntry) m_Enumerator.Current;
				// Non-generic callers receive only the wrapped connection, without its key.
				return WrapHelper(de.Value);
    		}
		}
        
    	public bool MoveNext()  // MoveNext
    	{
    		return m_Enumerator.MoveNext();
    	}
    	
    	public void Reset()  // Reset
    	{
    		m_Enumerator.Reset();
    	}
    	
    	public void Dispose()
    	{
    		// After this call the enumerator cannot be used. Any further member access throws
    		// NullReferenceException.
    		m_Enumerator = null;
    	}
	}
}
