/*
 * Adapts a non-generic IEnumerator to IEnumerator<object> by forwarding Current, MoveNext and
 * Reset. Dispose drops the wrapped enumerator, so any call made after Dispose throws
 * NullReferenceException.
 */
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;

namespace App.Certificates
{
	internal class ObjectEnumerator : System.Collections.Generic.IEnumerator<object>
	{
		private IEnumerator inner = null;

		internal ObjectEnumerator(IEnumerator inner)
		{
			this.inner = inner;
		}

		public object Current
		{
			get { return inner.Current; }
		}

		public bool MoveNext()
		{
			return inner.MoveNext();
		}

		public void Reset()
		{
			inner.Reset();
		}

		public void Dispose()
		{
			inner = null;
		}
	}
}
