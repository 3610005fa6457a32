/*
 * Adapts a dictionary enumerator so each value read runs through the supplied converter, while
 * keys, MoveNext and Reset go straight to the wrapped enumerator.
 */
namespace App.Certificates {
	internal sealed class DictionaryEnumeratorWrapper :
	System.Collections.IDictionaryEnumerator, System.Collections.IEnumerator {
		private ElementConverter converter; System.Collections.IDictionaryEnumerator inner = null;
		internal DictionaryEnumeratorWrapper(System.Collections.IDictionaryEnumerator inner, ElementConverter converter) { this.inner = inner; this.converter = converter; }
		/// <summary>
		/// Null values skip the converter and come back as null.
		/// </summary>
		protected object ConvertValue(object value) { return (value != null) ? converter(value) : null; }
		/// <summary>
		/// A new entry is built on every read, so the converter runs again each time Entry or
		/// Current is read.
		/// </summary>
		public System.Collections.DictionaryEntry Entry { get {
		return new System.Collections.DictionaryEntry(this.Key, this.Value); } }
		public object Key { get { return inner.Key; } }public object Value {
		get { return ConvertValue(inner.Value); } }
		public bool MoveNext() { return inner.MoveNext(); }public void Reset()
		{ inner.Reset(); } public object Current { get { return this.Entry; } }
	}

}
