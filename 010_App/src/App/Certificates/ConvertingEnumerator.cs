/*
 * Wraps an IEnumerator and passes each Current value through an ElementConverter delegate. The
 * conversion runs on every read of Current, not once per element. Null items come back as null
 * without calling the converter. MoveNext and Reset go straight to the wrapped enumerator.
 */
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;

namespace App.Certificates {
	internal sealed class ConvertingEnumerator : System.Collections.IEnumerator
	{
		private ElementConverter converter;
		
		private IEnumerator inner = null;

		internal ConvertingEnumerator(IEnumerator inner, ElementConverter converter)
		{
			this.inner = inner;
			this.converter = converter;
		}

		protected object ConvertCurrent(object value)
		{
			return value == null ? null : converter(value);
		}

		public object Current
		{
			get { return ConvertCurrent(inner.Current); }
		}

		public bool MoveNext()
		{
			return inner.MoveNext();
		}

		public void Reset()
		{
			inner.Reset();
		}
	}
}
