// Stands in for the Visual J# runtime (vjslib.dll), namespace java.util: only the members that
// 004_telbeTo calls, behaving as Java does.
using System.Collections.Generic;

namespace java.util
{
	/// <summary>
	/// A point in time, as SimpleDateFormat reads and writes it.
	/// </summary>
	public class Date
	{
		internal readonly System.DateTime value;

		internal Date( System.DateTime value )
		{
			this.value = value;
		}
	}

	public interface Iterator
	{
		bool hasNext();
		object next();
	}

	public interface Set
	{
		int size();
		Iterator iterator();
	}

	public interface Map
	{
		/// <summary>
		/// Stores value under key and returns the value it replaced, or null.
		/// </summary>
		object put( object key, object value );
		object get( object key );
		int size();
		/// <summary>
		/// The keys, in the map's order.
		/// </summary>
		Set keySet();
	}

	/// <summary>
	/// Orders two keys for a TreeMap: negative, zero or positive, as Java's Comparator does.
	/// </summary>
	public interface Comparator
	{
		int compare( object a, object b );
		bool equals( object obj );
	}

	public interface List
	{
		bool add( object o );
		/// <summary>
		/// Throws IndexOutOfBoundsException (here ArgumentOutOfRangeException) for an index
		/// outside 0..size()-1.
		/// </summary>
		object get( int index );
		int size();
	}

	public class ArrayList : List
	{
		private readonly List<object> items = new List<object>();

		public bool add( object o )
		{
			items.Add( o );
			return true;
		}

		public object get( int index )
		{
			return items[index];
		}

		public int size()
		{
			return items.Count;
		}
	}

	/// <summary>
	/// A map kept sorted by the keys' natural order. Strings compare as Java's String.compareTo
	/// does, char by char (ordinal), so "10" sorts before "2". A Comparator given to the constructor
	/// orders them instead.
	/// </summary>
	public class TreeMap : Map
	{
		private readonly SortedDictionary<object, object> entries = new SortedDictionary<object, object>( new NaturalOrder() );

		public TreeMap()
		{
		}

		public TreeMap( Comparator comparator )
		{
			entries = new SortedDictionary<object, object>( new ComparatorOrder( comparator ) );
		}

		public object put( object key, object value )
		{
			object previous;
			entries.TryGetValue( key, out previous );
			entries[key] = value;
			return previous;
		}

		public object get( object key )
		{
			object value;
			entries.TryGetValue( key, out value );
			return value;
		}

		public int size()
		{
			return entries.Count;
		}

		public Set keySet()
		{
			return new KeySet( new List<object>( entries.Keys ) );
		}

		private sealed class NaturalOrder : IComparer<object>
		{
			public int Compare( object a, object b )
			{
				if( a == null || b == null )
				{
					// TreeMap refuses null keys in Java.
					throw new System.NullReferenceException();
				}
				string sa = a as string;
				string sb = b as string;
				if( sa != null && sb != null )
				{
					return string.CompareOrdinal( sa, sb );
				}
				return ( (System.IComparable)a ).CompareTo( b );
			}
		}

		private sealed class ComparatorOrder : IComparer<object>
		{
			private readonly Comparator comparator;

			internal ComparatorOrder( Comparator comparator )
			{
				this.comparator = comparator;
			}

			public int Compare( object a, object b )
			{
				return comparator.compare( a, b );
			}
		}

		private sealed class KeySet : Set
		{
			private readonly List<object> keys;

			internal KeySet( List<object> keys )
			{
				this.keys = keys;
			}

			public int size()
			{
				return keys.Count;
			}

			public Iterator iterator()
			{
				return new ListIterator( keys );
			}
		}

		private sealed class ListIterator : Iterator
		{
			private readonly List<object> items;
			private int position;

			internal ListIterator( List<object> items )
			{
				this.items = items;
			}

			public bool hasNext()
			{
				return position < items.Count;
			}

			/// <summary>
			/// Throws NoSuchElementException (here InvalidOperationException) past the end.
			/// </summary>
			public object next()
			{
				if( position >= items.Count )
				{
					throw new System.InvalidOperationException( "NoSuchElementException" );
				}
				return items[position++];
			}
		}
	}
}
