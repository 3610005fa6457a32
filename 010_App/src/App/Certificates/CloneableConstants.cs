/*
 * Abstract SystemConstants subtype that can be cloned. Clone makes a shallow MemberwiseClone, so
 * reference fields are shared with the copy. Equals and GetHashCode simply defer to the base, and
 * the instance GetNewLine returns null.
 */
using System;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Security.Principal;

namespace App.Certificates
{
	internal abstract class CloneableConstants : SystemConstants, System.ICloneable
	{
		protected CloneableConstants()
		{
		}

		public virtual object Clone()
		{
			return this.MemberwiseClone();
		}

		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public virtual string GetNewLine()
		{
			return null;
		}
	}
}
