/*
 * Turns a fax disposition XML string into eleven string values that are read back through getters.
 * The string constructor rejects null or blank input, stores the XML, then calls
 * processDisposition. That method loads the XML through stringToDOM and reads only the attributes
 * of the root element, copying each known name into its field. Namespace declarations are skipped,
 * any other attribute stops construction with an exception, and child elements are never read. The
 * parameterless constructor parses nothing, so every getter on such an instance returns null.
 */
using System;
using System.Xml;
namespace telbeTo.Outbound
{
	
	/// <summary>
	/// Used to catch dispositions sent from MTI.
	/// </summary>
	public class DispositionCatcher : telbeTo.Outbound.IDispositionCatcher
	{
		/// <summary>
		/// Raw XML read by processDisposition; only the string constructor sets it, and it must be
		/// set before parsing.
		/// </summary>
		private System.String dispositionXML;
		private System.String userName;
		private System.String password;
		private System.String tranID;
		private System.String docID;
		private System.String faxNumber;
		/// <summary>
		/// Values are kept as the attribute text, so dates, durations and counts are neither parsed
		/// nor range-checked here.
		/// </summary>
		private System.String completionDate;
		private System.String faxStatus;
		private System.String recipientCSID;
		private System.String duration;
		private System.String pagesSent;
		private System.String numberOfRetries;
		
		public DispositionCatcher()
		{
			//NOOP
		}
		
		/// <summary>
		/// Constructor that takes the disposition XML sent by MTI to your dispositionURL.
		/// </summary>
		/// <param name="dispositionXML">The disposition XML sent by MTI
		/// </param>
		public DispositionCatcher(System.String dispositionXML)
		{
			DispositionCatcher enclosingInstance = this;
			// Whitespace-only input such as "   " counts as empty and throws before any parsing,
			// while non-empty text that is not well-formed XML fails later inside LoadXml.
			if (dispositionXML != null && (System.Convert.ToString(dispositionXML).Trim()).Length > 0)
			{
				this.dispositionXML = dispositionXML;
				// Parsing runs inside the constructor, so any exception it raises leaves the
				// caller with no instance.
				enclosingInstance.processDisposition();
			}
			else
				throw new java.lang.Exception("No disposition XML found to process");
		}
		
		public virtual System.String GetUserName()
		{
			return userName;
		}
		
		public virtual System.String GetPassword()
		{
			return password;
		}
		
		public virtual System.String GetTransmissionID()
		{
			return tranID;
		}
		
		public virtual System.String GetDOCID()
		{
			return docID;
		}
		
		public virtual System.String GetFaxNumber()
		{
			return faxNumber;
		}
		
		public virtual System.String GetCompletionDate()
		{
			return completionDate;
		}
		
		public virtual System.String GetFaxStatus()
		{
			return faxStatus;
		}
		
		public virtual System.String GetRecipientCSID()
		{
			return recipientCSID;
		}
		
		public virtual System.String GetDuration()
		{
			return duration;
		}
		
		public virtual System.String GetPagesSent()
		{
			return pagesSent;
		}
		
		public virtual System.String GetNumberOfRetries()
		{
			return numberOfRetries;
		}
		
		private void  processDisposition()
		{
			DispositionCatcher enclosingInstance = this;
			System.Xml.XmlDocument dDOM = enclosingInstance.stringToDOM(dispositionXML);
			XmlNode disposition = dDOM.DocumentElement;
			XmlNamedNodeMap attributes = disposition.Attributes;
			
			// Attribute order does not matter, and a field whose attribute is absent stays null.
			for (int i = 0; i < attributes.Count; i++)
			{
				System.Xml.XmlAttribute attribute = (System.Xml.XmlAttribute) attributes.Item(i);
				// Names are compared case-sensitively, so "faxstatus" would fall through to the
				// final else and throw.
				if (System.Convert.ToString(attribute.Name).Equals((System.Object) "UserName"))
					userName = attribute.Value;
				else if (System.Convert.ToString(attribute.Name).Equals((System.Object) "Password"))
					password = attribute.Value;
				else if (System.Convert.ToString(attribute.Name).Equals((System.Object) "TransmissionID"))
					tranID = attribute.Value;
				else if (System.Convert.ToString(attribute.Name).Equals((System.Object) "DOCID"))
					docID = attribute.Value;
				else if (System.Convert.ToString(attribute.Name).Equals((System.Object) "FaxNumber"))
					faxNumber = attribute.Value;
				else if (System.Convert.ToString(attribute.Name).Equals((System.Object) "CompletionDate"))
					completionDate = attribute.Value;
				else if (System.Convert.ToString(attribute.Name).Equals((System.Object) "FaxStatus"))
					faxStatus = attribute.Value;
				else if (System.Convert.ToString(attribute.Name).Equals((System.Object) "RecipientCSID"))
					recipientCSID = attribute.Value;
				else if (System.Convert.ToString(attribute.Name).Equals((System.Object) "Duration"))
					duration = attribute.Value;
				else if (System.Convert.ToString(attribute.Name).Equals((System.Object) "PagesSent"))
					pagesSent = attribute.Value;
				else if (System.Convert.ToString(attribute.Name).Equals((System.Object) "NumberOfRetries"))
					numberOfRetries = attribute.Value;
				else if (System.Convert.ToString(attribute.Name).Equals((System.Object) "xmlns") || attribute.Prefix == "xmlns")
					continue;
				else
					throw new java.lang.Exception("Unexpected attribute encountered: " + attribute.Name);
			}
		}
		
		private System.Xml.XmlDocument stringToDOM(System.String xml)
		{
			XmlDocument doc = new XmlDocument();
			// A null XmlResolver stops LoadXml from fetching external resources such as a
			// referenced DTD.
			doc.XmlResolver = null;
			doc.LoadXml(xml);
			return doc;
		}
		
		/// <summary>
		/// Same shallow copy as the other classes, so a clone shares the parsed strings.
		/// </summary>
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
