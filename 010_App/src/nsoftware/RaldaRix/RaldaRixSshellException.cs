using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using App.Certificates;

namespace nsoftware.RaldaRix {
	/// <summary>
	/// Exception for shell client component errors; serializable so it can cross application domains.
	/// </summary>
	[Serializable]
    public class RaldaRixSshellException : RaldaRixException {
		public RaldaRixSshellException() : base() {}
		public RaldaRixSshellException(string msg) : base(msg) {}
		public RaldaRixSshellException(string msg, Exception e) : base(msg, e) {}
		protected RaldaRixSshellException(SerializationInfo info, StreamingContext context) : base(info, context) {}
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
		internal RaldaRixSshellException(EngineException e) : base(e) {}
	}
}
