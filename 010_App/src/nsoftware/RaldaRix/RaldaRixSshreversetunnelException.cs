using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using App.Certificates;

namespace nsoftware.RaldaRix {
	/// <summary>
	/// Exception for reverse-tunnel client component errors; serializable so it can cross application domains.
	/// </summary>
	[Serializable]
    public class RaldaRixSshreversetunnelException : RaldaRixException {
		public RaldaRixSshreversetunnelException() : base() {}
		public RaldaRixSshreversetunnelException(string msg) : base(msg) {}
		public RaldaRixSshreversetunnelException(string msg, Exception e) : base(msg, e) {}
		protected RaldaRixSshreversetunnelException(SerializationInfo info, StreamingContext context) : base(info, context) {}
		/// <summary>
		/// Only callers granted serialization formatter permission may read the object data.
		/// </summary>
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter=true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			base.GetObjectData(info, context);
		}
		/// <summary>
		/// Wraps an internal engine error in the public exception type.
		/// </summary>
		internal RaldaRixSshreversetunnelException(EngineException e) : base(e) {}
	}
}
