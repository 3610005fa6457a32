/*
 * Wraps one EncodedNameBlob that the constructor creates, and forwards allocating, name encoding
 * and CRYPT_BLOB retrieval to it, so the blob's contents come entirely from that helper.
 */
using System;
using System.Net.Sockets;
using System.ComponentModel;
using nsoftware.Sys.Internal.Public;
using CertificateInterop;
using nsoftware.Sys.Internal.Private;

namespace nsoftware.Sys.Internal.Public
{
	////////////////////////////////////////////////////////////////////////
	// class CAPIBlob
	// 
	/// <summary>
	/// A CryptoAPI BLOB
	/// </summary>
	////////////////////////////////////////////////////////////////////////
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class CAPIBlob
	{
		/// <summary>
		/// Set in the only constructor, so it is non-null for every instance and each method can
		/// forward to it without a check.
		/// </summary>
		EncodedNameBlob blob = null;
	    
		#region  Constructors

		public CAPIBlob()
		{
			blob = new EncodedNameBlob();
		}


		#endregion

		#region  Methods
        
		public void Allocate(int size)
		{
			blob.Allocate(size);
		}
        
		public CRYPT_BLOB GetBlob()
		{
			return blob.GetBlob();
		}
        
		public void EncodeName(String name)
		{
			blob.Encode(name);
		}
        
		#endregion
	}
}
