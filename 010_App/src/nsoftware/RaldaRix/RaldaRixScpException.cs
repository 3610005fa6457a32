using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

using App.Certificates;

namespace nsoftware.RaldaRix {
	/// <summary>
	/// Exception for SCP client component errors; serializable so it can cross application domains.
	/// </summary>
	[Serializable]
    public class RaldaRixScpException : RaldaRixException {
		public RaldaRixScpException() : base() {}
		public RaldaRixScpException(string msg) : base(msg) {}
		public RaldaRixScpException(string msg, Exception e) : base(msg, e) {}
		protected RaldaRixScpException(SerializationInfo info, StreamingContext context) : base(info, context) {}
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
		internal RaldaRixScpException(EngineException e) : base(e) {}
	}
}
