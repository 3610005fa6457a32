/*
 * The engine's java.util.Vector: an ArrayList with the Vector calls its callers use. The
 * component layer takes it as an IList.
 */
using System;
using System.Collections;

namespace App.Certificates {
  internal sealed class NativeObjectList : ArrayList {
    public int GetCount() {
      return this.Count;
    }

    public object GetItem(int index) {
      return this[index];
    }

    public void RemoveItem(int index) {
      this.RemoveAt(index);
    }

    /// <summary>Replaces the element at index (Vector.setElementAt).</summary>
    public void l(object value, int index) {
      this[index] = value;
    }

    /// <summary>True when the list is empty.</summary>
    public bool pw() {
      return this.Count == 0;
    }

    /// <summary>The last element (Vector.lastElement); an empty list throws.</summary>
    public object pp() {
      return this[this.Count - 1];
    }
  }
}
