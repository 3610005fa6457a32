namespace nsoftware.RaldaRix {
using App.Certificates;
using System;
using System.ComponentModel.Design;
using System.Security;
using System.Security.Permissions;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;


/// <summary>
/// <i>The exception that is the base class for all exceptions that are specific to one of the RaldaRix components. </i>
/// </summary>
/// <remarks>
///  All RaldaRix classes throw one of the many classes deriving from this base class.
/// </remarks>
[Serializable]
public class RaldaRixException : System.SystemException
{
	private int code = -1;

	protected RaldaRixException(SerializationInfo si, StreamingContext sc) : base(si, sc)
	{
		// The code must be written under "code" by GetObjectData, or deserialization throws.
		code = (int)si.GetValue("code", typeof(int));
	}

	[SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter=true)]
	public override void GetObjectData(SerializationInfo info, StreamingContext context) 
	{
		base.GetObjectData(info, context);
		info.AddValue("code", code);
	}

	private static Exception GetOriginalException(Exception e)
	{
		// Nested EngineException wrappers are unwrapped so InnerException holds the first
		// non-engine cause, or null.
		while(e != null && e is EngineException)
			e = e.InnerException;
		
		return e;
	}

		public RaldaRixException() : base()
		{
        
		}

		public RaldaRixException(string msg) : this(msg, null)
		{
        
		}

		internal RaldaRixException(EngineException e) : this(e.GetDescription(), e)
		{
        
		}
        
		public RaldaRixException(string msg, Exception e) 
			: base(msg, GetOriginalException(e))
		{
			// The code is taken from the direct engine exception only; otherwise it stays -1.
			if(e != null && e is EngineException)
				code = ((EngineException)e).GetCode();
		}

		public int Code
		{
			get 
			{ 
				return code;
			}
		}
}
}
