using System;
namespace telbeTo.Outbound
{
	
	/// <summary>
	/// Used to bundle documents for sending fax via zenbeRex Developer.
	/// </summary>
	public class DocumentBundler : telbeTo.Outbound.IDocumentBundler
	{
		/// <summary>
		/// Keys are the running count as strings, and TreeMap orders them by their numeric value.
		/// </summary>
		private java.util.Map documents;
		private int docCount;
		
		private class NumericKeyComparator : java.util.Comparator
		{
			public int compare(System.Object a, System.Object b)
			{
				return System.Convert.ToInt32((System.String) a).CompareTo(System.Convert.ToInt32((System.String) b));
			}
			
			public bool equals(System.Object obj)
			{
				return base.Equals(obj);
			}
		}
		
		public DocumentBundler()
		{
			documents = new java.util.TreeMap(new NumericKeyComparator());
			docCount = 0;
		}
		
		/// <param name="documentPath">
		/// Takes the file path and will attempt to open and bind the
		/// file as a Base64 encoded PDF, BMP, TIF, or XHTML document.
		/// </param>
		/// <throws>  java.io.IOException </throws>
		public virtual void  Add(System.String documentPath)
		{
			try
			{
				Base64Doc doc = new Base64Doc(documentPath);
				// The count rises only after Base64Doc succeeds, so a failed add leaves no gap in
				// the keys.
				docCount++;
				documents.put((System.Object) System.Convert.ToString(docCount), (System.Object) doc);
			}
			catch (java.io.IOException)
			{
				// The rethrow drops the original exception's message and cause.
				throw new java.io.IOException();
			}
		}
		
		/// <param name="contentString">
		/// A String that will be contained in the fax document.
		/// </param>
		/// <param name="fileType">
		/// Argument required to append proper file extension when sent
		/// to the MTI.  Must be one of "xhtml", "pdf", "tif", or "bmp" without 
		/// any preceeding periods.
		/// </param>
		/// <throws>  java.io.IOException </throws>
		public virtual void  Add(System.String contentString, System.String fileType)
		{
			// A null contentString becomes "" through Convert.ToString and is rejected here rather
			// than throwing NullReferenceException.
			if ((System.Convert.ToString((object) contentString).Trim()).Length > 0 && (System.Convert.ToString((object) fileType).Trim()).Length > 0)
			{
				Base64Doc doc = new Base64Doc(contentString, fileType);
				docCount++;
				documents.put((System.Object) System.Convert.ToString(docCount), (System.Object) doc);
			}
			else
				throw new java.io.IOException("contentString and fileType arguments are required");
		}
		
		/// <param name="bytes">
		/// A byte array that will be contained in the fax document.
		/// The array must be a readable PDF, XHTML, BMP or TIF image.
		/// </param>
		/// <param name="fileType">
		/// Argument required to append proper file extension when sent
		/// to the MTI.  Must be one of "xhtml", "pdf", "tif", or "bmp" without 
		/// any preceeding periods.
		/// </param>
		/// <throws>  java.io.IOException </throws>
		public virtual void  Add(System.Byte[] bytes, System.String fileType)
		{
			// A null array throws NullReferenceException here rather than the IOException.
			if (bytes.Length > 0)
			{
				if ((System.Convert.ToString((object) fileType).Trim()).Length > 0)
				{
					Base64Doc doc = new Base64Doc(bytes, fileType);
					docCount++;
					documents.put((System.Object) System.Convert.ToString(docCount), (System.Object) doc);
				}
				else
					throw new java.io.IOException("fileType argument is required");
			}
			else
				throw new java.io.IOException("bytes array argument is required");
		}
		
		public virtual int Size()
		{
			return documents.size();
		}
		
		/// <summary>
		/// Returns the live map; changes made by the caller affect this bundler.
		/// </summary>
		public virtual java.util.Map Get()
		{
			return documents;
		}
		
		public new virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
