/*
 * An ICollection<object> backed by a private ArrayList, copied from the given collection at
 * construction, so later changes to the source are not seen. The readOnly flag is fixed by the
 * constructor. When it is set, Add, Remove and Clear throw NotSupportedException, while reads
 * still work. Enumeration goes through ObjectEnumerator.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;

namespace App.Certificates {
	internal class ReadOnlyObjectList : System.Collections.Generic.ICollection<object>
	{
		private IList items = null;

		private bool readOnly = false;

		internal ReadOnlyObjectList(ICollection items, bool readOnly)
		{
			this.items = new System.Collections.ArrayList(items);
			this.readOnly = readOnly;
		}

		public void Add(object value)
		{
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			items.Add(value);
		}

		public bool Contains(object item)
		{
			return this.items.Contains(item);
		}

		/// <summary>
		/// Returns whether the item was present beforehand; only its first occurrence is removed.
		/// </summary>
		public bool Remove(object item)
		{
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			bool contained = this.items.Contains(item);
			this.items.Remove(item);
			return contained;
		}

		/// <summary>
		/// Copies from index onward and stops once the array is full, dropping whatever remains.
		/// For example, 3 items copied into a length-4 array at index 2 fill only slots 2 and 3.
		/// </summary>
		public void CopyTo(object[] array, int index)
		{
			IEnumerator enumerator = this.GetEnumerator();
			while (enumerator.MoveNext() & index < array.Length) array.SetValue(enumerator.Current, index++);
		}
		
		public int Count
		{
			get { return items.Count; }
		}

		public bool IsReadOnly
		{
			get { return readOnly; }
		}

		public void Clear()
		{
			if (readOnly) throw new NotSupportedException("Operation prohibited: list is read-only.");
			items.Clear();
		}

		public IEnumerator<object> GetEnumerator()
		{
			return new ObjectEnumerator(items.GetEnumerator());
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() 
		{
			return new ObjectEnumerator(items.GetEnumerator());
		}
	}
}
