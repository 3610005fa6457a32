/*
 * Reads an inbound document notification supplied as XML text, a file or a stream, optionally
 * validated against an XSD schema, and exposes its account, call and status values, user fields,
 * barcodes and document contents. Every constructor and LoadXML overload funnels into ProcessXML,
 * which stores the raw text in xmlString and calls parseXML. When a schema path is given,
 * ValidateXSD runs first, so hasXSD and xsdPath are already set when the text is parsed. Document
 * contents are held as base64 text, whole in fileContents or per page in pageSplits, and the
 * retrieval methods decode them to bytes or write them to disk.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using java.lang;
using java.io;
using java.text;
using java.util;
using java.sql;
using com.ms.vjsharp.lang;

namespace telbeTo.Inbound
{
	public partial class InboundClient : IInboundClient
	{
		#region Default Date Format
		/// <summary>
		/// Default date format used during processing: MM/dd/yyyy HH:mm:ss
		/// </summary>
		private const String DEFAULT_DATE_FORMAT		= "MM/dd/yyyy HH:mm:ss";

		/// <summary>
		/// Pattern for page numbers in file names, which zero-pads to four digits: page 3 becomes
		/// 0003 and page 12 becomes 0012, while larger numbers keep all their digits.
		/// </summary>
		private const String DEFAULT_DECIMAL_FORMAT		= "0000";
		#endregion

		#region Date Format Constants

		/// <summary>
		/// MM/dd/yyyy HH:mm:ss
		/// </summary>
		public const String DF_01	 = "MM/dd/yyyy HH:mm:ss";

		/// <summary>
		/// MM/dd/yyyy HH:mm
		/// </summary>
		public const String DF_02			= "MM/dd/yyyy HH:mm";

		/// <summary>
		/// MM/dd/yyyy hh:mm:ss a
		/// </summary>
		public const String DF_03			= "MM/dd/yyyy hh:mm:ss a";

		/// <summary>
		/// MM/dd/yyyy hh:mm a
		/// </summary>
		public const String DF_04			= "MM/dd/yyyy hh:mm a";

		/// <summary>
		/// MM/dd/yyyy
		/// </summary>
		public const String DF_05			= "MM/dd/yyyy";



		/// <summary>
		/// yyyy/MM/dd HH:mm:ss
		/// </summary>
		public const String DF_06			= "yyyy/MM/dd HH:mm:ss";

		/// <summary>
		/// yyyy/MM/dd HH:mm
		/// </summary>
		public const String DF_07			= "yyyy/MM/dd HH:mm";

		/// <summary>
		/// yyyy/MM/dd hh:mm:ss a
		/// </summary>
		public const String DF_08			= "yyyy/MM/dd hh:mm:ss a";

		/// <summary>
		/// yyyy/MM/dd hh:mm a
		/// </summary>
		public const String DF_09			= "yyyy/MM/dd hh:mm a";

		/// <summary>
		/// yyyy/MM/dd
		/// </summary>
		public const String DF_10			= "yyyy/MM/dd";



		/// <summary>
		/// MMMMM d, yyyy HH:mm:ss
		/// </summary>
		public const String DF_11			= "MMMMM d, yyyy HH:mm:ss";

		/// <summary>
		/// MMMMM d, yyyy HH:mm
		/// </summary>
		public const String DF_12			= "MMMMM d, yyyy HH:mm";

		/// <summary>
		/// MMMMM d, yyyy hh:mm:ss a
		/// </summary>
		public const String DF_13			= "MMMMM d, yyyy hh:mm:ss a";

		/// <summary>
		/// MMMMM d, yyyy hh:mm a
		/// </summary>
		public const String DF_14			= "MMMMM d, yyyy hh:mm a";

		/// <summary>
		/// MMMMM d, yyyy
		/// </summary>
		public const String DF_15			= "MMMMM d, yyyy";



		/// <summary>
		/// MMM d, yyyy HH:mm:ss
		/// </summary>
		public const String DF_16			= "MMM d, yyyy HH:mm:ss";

		/// <summary>
		/// MMM d, yyyy HH:mm
		/// </summary>
		public const String DF_17			= "MMM d, yyyy HH:mm";

		/// <summary>
		/// MMM d, yyyy hh:mm:ss a
		/// </summary>
		public const String DF_18			= "MMM d, yyyy hh:mm:ss a";

		/// <summary>
		/// MMM d, yyyy hh:mm a
		/// </summary>
		public const String DF_19			= "MMM d, yyyy hh:mm a";

		/// <summary>
		/// MMM d, yyyy
		/// </summary>

    public const String DF_20			= "MMM d, yyyy";
		#endregion Date Format Constants

		#region Class Variables
		/// <summary>
		/// Path of the schema accepted by ValidateXSD; it is read only while hasXSD is true.
		/// </summary>
		private String xsdPath;
		private System.String xmlString;
		private System.String userName;
		private System.String password;
		private System.String requestDate;
		private System.String requestType;
		private System.String accountID;
		private System.String numberDialed;
		private System.String dateReceived;
		private System.String faxName;
		private System.String fileType;
		private int pageCount;
		private System.String CSID;
		private System.String ANI;
		private System.String status;
		private System.String MCFID;
		private int userFieldsRead;
		private int barcodesRead;
		private System.Collections.Hashtable userFieldsHash;		
		/// <summary>
		/// Holds Barcode objects; GetBarcodesByPage enumerates it without dequeuing, so its
		/// contents stay intact.
		/// </summary>
		private Queue barcodeQueue;
		/// <summary>
		/// Whole document as base64 text; each GetDocument method checks that it is not blank
		/// before using it.
		/// </summary>
		private System.String fileContents;
		/// <summary>
		/// One base64 string per page in page order, with index 0 holding page 1; it is read
		/// through GetTrueIndex so that page numbers are clamped.
		/// </summary>
		private List pageSplits;
		/// <summary>
		/// Set by ValidateXSD and never cleared here, so after one load with a schema, later loads
		/// without a schema still validate against the same xsdPath.
		/// </summary>
		private bool hasXSD;
		private bool hasUserFields;
		private bool hasBarcodes;
		private bool isPageSplitting;
		#endregion
		
		/// <summary>
		/// Leaves every field at its default value; call a LoadXML overload to read a document.
		/// </summary>
		public InboundClient()
		{
		}

		public InboundClient( System.String xml )
		{
			ProcessXML( xml );
		}
		
		public InboundClient( java.io.File xml )
		{
			ProcessXML( xml );
		}

		public InboundClient( StreamReader xmlStream )
		{
			ProcessXML( xmlStream );
		}
		
		/// <summary>
		/// The schema check comes first so that hasXSD and xsdPath are set before ProcessXML
		/// parses; a blank, missing or unreadable path throws before any XML is read.
		/// </summary>
		public InboundClient( System.String xml, System.String xsdPath )
		{
			ValidateXSD( xsdPath );
			ProcessXML( xml );
		}
		
		public InboundClient( java.io.File xml, System.String xsdPath )
		{
			ValidateXSD( xsdPath );
			ProcessXML( xml );
		}

		public InboundClient( StreamReader xmlStream, System.String xsdPath )
		{
			ValidateXSD( xsdPath );
			ProcessXML( xmlStream );
		}

		/// <summary>
		/// Can be called repeatedly on one instance; each call replaces xmlString and calls
		/// parseXML again.
		/// </summary>
		public virtual void LoadXML( System.String xml )
		{
			ProcessXML( xml );
		}
		
		public virtual void LoadXML( java.io.File xml )
		{
			ProcessXML( xml );
		}
		
		public virtual void LoadXML( StreamReader xmlStream )
		{
			ProcessXML( xmlStream );
		}
		
		public virtual void LoadXML( System.String xml, System.String xsdPath )
		{
			ValidateXSD( xsdPath );
			ProcessXML( xml );
		}
		
		public virtual void LoadXML( java.io.File xml, System.String xsdPath )
		{
			ValidateXSD( xsdPath );
			ProcessXML( xml );
		}

		public virtual void LoadXML( StreamReader xmlStream, System.String xsdPath )
		{
			ValidateXSD( xsdPath );
			ProcessXML( xmlStream );
		}

		/// <summary>
		/// Accepts the path only if it is non-blank, exists and is readable, and then records it;
		/// every other case throws java.lang.Exception and leaves hasXSD unchanged.
		/// </summary>
		private void ValidateXSD( System.String xsdPath )
		{
			if( xsdPath != System.Convert.ToString( null ) && StringImpl.trim( xsdPath ).Length > 0 )
			{
				java.io.File xsdFile = new java.io.File( xsdPath );
				if( xsdFile.exists() )
				{
					if( xsdFile.canRead() )
					{
						hasXSD = true;
						this.xsdPath = xsdPath;
					}
					else
					{
						throw new java.lang.Exception( xsdPath + " could not be read." );
					}
				}
				else
				{
					throw new java.lang.Exception( xsdPath + " could not be found." );
				}
			}
			else
			{
				throw new java.lang.Exception( "The XSD path cannot be null or empty when instantiating with constructor InboundClient(String xsdPath)." );
			}
		}
		
		/// <summary>
		/// Blank or whitespace-only text throws before xmlString is touched, so the previous text
		/// survives a rejected load.
		/// </summary>
		private void ProcessXML( System.String xmlString )
		{
			if( xmlString != System.Convert.ToString( null ) && StringImpl.trim( xmlString ).Length > 0 )
			{
				this.xmlString = xmlString;
				parseXML();
			}
			else
			{
				throw new java.lang.Exception( "XML string not provided" );
			}
		}
		
		/// <summary>
		/// A missing or unreadable file throws an exception carrying its path; otherwise the file's
		/// full text replaces xmlString.
		/// </summary>
		private void ProcessXML( java.io.File xmlFile )
		{
			if( xmlFile.exists() && xmlFile.canRead() )
			{
				StringBuffer buffer = new StringBuffer();
				BufferedReader reader = new BufferedReader( new FileReader( xmlFile ) );
				System.String line;
				// Each line is appended with a line break, so a tag or text that spans lines keeps
				// its separation.
				while( ( line = reader.readLine()) != System.Convert.ToString( null ) )
				{
					buffer.append( line + "\n" );
				}
				reader.close();
				this.xmlString = buffer.ToString();
				parseXML();
			}
			else
			{
				System.String path = xmlFile.getPath();
				throw new java.lang.Exception( path + " does not exist or could not be read." );
			}
		}
		
		/// <summary>
		/// A null stream throws before any state changes.
		/// </summary>
		private void ProcessXML( StreamReader xmlStream )
		{
			if( xmlStream != null )
			{
				StringBuffer buffer = new StringBuffer();
				System.String line;
				// Lines are appended with a line break, just as in the file overload. The stream is
				// closed here, so the caller must not reuse it.
				while( ( line = xmlStream.ReadLine() ) != System.Convert.ToString( null ) )
				{
					buffer.append( line + "\n" );
				}
				xmlStream.Close();
				this.xmlString = buffer.ToString();
				parseXML();
			}
			else
			{
				throw new java.lang.Exception( "NULL StreamReader encountered." );
			}
		}
		
		/// <summary>
		/// With a schema, the text is read through an XmlValidatingReader in Schema mode, and
		/// Schemas.Add with a null namespace takes the namespace from the schema itself. No
		/// ValidationEventHandler is attached, so the first validation error throws an
		/// XmlSchemaException out of Load. Without a schema, LoadXml checks only well-formedness.
		/// </summary>
		private XmlDocument StringToDOM()
		{
			XmlDocument xmlDoc = new XmlDocument();
			// With no resolver, on the document and (once the schema is added) on the text reader,
			// external DTDs and entities referenced by the posted XML are not fetched.
			xmlDoc.XmlResolver = null;
			if( hasXSD )
			{
				System.IO.StringReader inString = new System.IO.StringReader( xmlString );
				XmlTextReader xmlReader = new XmlTextReader( inString );
				XmlValidatingReader reader = new XmlValidatingReader( xmlReader );
				reader.ValidationType = ValidationType.Schema;
				reader.Schemas.Add( null, xsdPath );
				xmlReader.XmlResolver = null;
				xmlDoc.Load( reader );
				// Both readers are closed only after Load has consumed the whole document.
				xmlReader.Close();
				reader.Close();
			}
			else
			{
				xmlDoc.LoadXml( xmlString );
			}
			return xmlDoc;
		}
		
		/// <summary>
		/// Searches direct children only, not deeper descendants, and returns the first one whose
		/// Name equals nodeName exactly, including case and any prefix. A null parent or no match
		/// gives null. For example, in &lt;a&gt;&lt;c/&gt;&lt;c/&gt;&lt;/a&gt;, asking for c
		/// returns the first c.
		/// </summary>
		private XmlNode getChildNode( XmlNode parent, System.String nodeName )
		{
			XmlNode xrefNode = null;
			if( parent != null )
			{
				XmlNode childNode = null;
				for( childNode = parent.FirstChild; childNode != null; childNode = childNode.NextSibling )
				{
					if( StringImpl.equals( childNode.Name, nodeName ) )
					{
		               	xrefNode = childNode;
						break;
					}
				}
			}
			return xrefNode;
		}
		
		/// <summary>
		/// Reads only the first child of node and trims its value, so &lt;x&gt;  123  &lt;/x&gt;
		/// yields 123. A null node or a childless node yields an empty string, and text split by a
		/// child element is not joined.
		/// </summary>
		private System.String getValue( XmlNode node )
		{
			System.String nodeValue = "";
			XmlNodeList textNodeList = null;
			if( node != null )
			{
				textNodeList = node.ChildNodes;
			}
			if( textNodeList != null && textNodeList.Count > 0 )
			{
				XmlNode textNode = textNodeList.Item( 0 );
				if( textNode != null )
				{
					nodeValue = textNode.Value;
				}
			}
			return StringImpl.trim( nodeValue );
		}

		public virtual System.String GetUserName()
		{
			return userName;
		}
		
		public virtual System.String GetPassword()
		{
			return password;
		}

		public virtual System.String GetRequestDateAsString()
		{
			return requestDate;
		}
		
		/// <summary>
		/// Parses the stored string with DateTime.Parse under the current culture, so a null or
		/// unparseable requestDate throws instead of returning a default value.
		/// </summary>
		public virtual DateTime GetRequestDateAsDate()
		{
			DateTime cDate = new DateTime();
			cDate = DateTime.Parse(requestDate);

			return cDate;
		}
		
		public virtual System.String GetRequestType()
		{
			return requestType;
		}

		public virtual System.String GetAccountID()
		{
			return accountID;
		}
		
		public virtual System.String GetNumberDialed()
		{
			return numberDialed;
		}
		
		public virtual System.String GetDateReceivedAsString()
		{
			return dateReceived;
		}
		
		/// <summary>
		/// Applies the same parsing rule as GetRequestDateAsDate, here to dateReceived.
		/// </summary>
		public virtual DateTime GetDateReceivedAsDate()
		{
			DateTime cDate = new DateTime();
			cDate = DateTime.Parse(dateReceived);

			return cDate;
		}
		
		public virtual System.String GetFaxName()
		{
			return faxName;
		}
		
		public virtual System.String GetFileType()
		{
			return fileType;
		}
		
		public virtual int GetPageCount()
		{
			return pageCount;
		}
		
		public virtual System.String GetCSID()
		{
			return CSID;
		}
		
		public virtual System.String GetANI()
		{
			return ANI;
		}
		
		public virtual System.String GetStatus()
		{
			return status;
		}
		
		public virtual System.String GetMCFID()
		{
			return MCFID;
		}
		
		public virtual bool HasUserFields()
		{
			return hasUserFields;
		}
		
		public virtual int GetUserFieldsRead()
		{
			return userFieldsRead;
		}
		
		public virtual int GetBarcodesRead()
		{
			return barcodesRead;
		}
		
		/// <summary>
		/// Returns the field itself, so changes made by the caller show up in later calls.
		/// </summary>
		public virtual System.Collections.Hashtable GetUserFields()
		{
			return userFieldsHash;
		}

		public virtual bool HasBarcodes()
		{
			return hasBarcodes;
		}
		
		/// <summary>
		/// Returns the queue itself; a caller that dequeues from it empties it for
		/// GetBarcodesByPage as well.
		/// </summary>
		public virtual Queue GetBarcodes()
		{
			return barcodeQueue;
		}

		/// <summary>
		/// Clamps page into the range 1 to pageCount, then returns a new queue, in the original
		/// order, of the barcodes whose page-number text equals that number, ignoring case. For
		/// example, with pageCount 3, page 7 is treated as 3 and page 0 as 1.
		/// </summary>
		public virtual Queue GetBarcodesByPage( int page )
		{
			if( page < 1 )
			{
				page = 1;
			}
			else if( page > pageCount )
			{
				page = pageCount;
			}

			// The match compares text, so a barcode page stored as 03 does not match page 3.
			System.String pageString = StringImpl.valueOf( page ).ToString();

			Queue barcodesByPageQueue = new Queue();
			System.Collections.IEnumerator iter = barcodeQueue.GetEnumerator();
			while( iter.MoveNext() ) 
			{
				Barcode barcode = (Barcode)iter.Current;
				if( StringImpl.equalsIgnoreCase( barcode.GetPageNumber(), pageString ) )
				{
					barcodesByPageQueue.Enqueue( barcode );
				}
			}
			return barcodesByPageQueue;
		}
		
		public virtual bool IsPageSplitting()
		{
			return isPageSplitting;
		}
		
		/// <summary>
		/// Throws unless isPageSplitting is set; GetPage then picks the entry through GetTrueIndex,
		/// so an out-of-range page is clamped rather than rejected.
		/// </summary>
		public virtual System.String GetPageAsBase64( int page )
		{
			if( !isPageSplitting )
			{
				throw new java.lang.Exception( "zenbeRex Developer account not set to " +
											"returned page splits. Use getDocumentAsBase64()"+
											" instead." );
			}
			return GetPage( page );
		}
		
		/// <summary>
		/// Blank page text throws an exception naming the requested page, and malformed base64
		/// makes Convert.FromBase64String throw a FormatException.
		/// </summary>
		public virtual byte[] GetPageAsBytes( int page )
		{
			if( !isPageSplitting )
			{
				throw new java.lang.Exception( "zenbeRex Developer account not set to " +
											"returned page splits. Use getDocumentAsBytes()" +
											" instead." );
			}
			System.String fileContents = GetPage( page );
			if( fileContents != System.Convert.ToString( null ) && StringImpl.trim( fileContents ).Length > 0 )
			{
				return Convert.FromBase64String(fileContents);
			}
			else
			{
				throw new java.lang.Exception( "Page contents not retrieved for page " +
											page + "." );
			}
		}

		/// <summary>
		/// Writes each entry of pageSplits to pagePath\faxName-NNNN.fileType, where NNNN is the
		/// 1-based position, and FileMode.Create overwrites existing files. For example, pagePath
		/// C:\out, faxName in and fileType tif give C:\out\in-0001.tif, C:\out\in-0002.tif and so
		/// on.
		/// </summary>
		public virtual void GetPagesAsFiles( System.String pagePath )
		{
			if( !isPageSplitting )
			{
				throw new java.lang.Exception( "zenbeRex Developer account not set to " +
											"returned page splits. Use getDocumentAsFile()" +
											" instead." );
			}
			if( pagePath != System.Convert.ToString( null ) && StringImpl.trim( pagePath ).Length > 0 )
			{
				java.text.DecimalFormat df = new java.text.DecimalFormat();
				df.applyPattern( DEFAULT_DECIMAL_FORMAT ); // for page numbers
				System.String pageFile = "";
				System.String fileContents = "";
				// Both name parts are checked before the loop, so an invalid character throws
				// before any page file is created.
				CheckFileNamePart( faxName );
				CheckFileNamePart( fileType );
				for( int i = 0; i < pageSplits.size(); ++i )
				{
					pageFile = pagePath + "\\" + faxName
							 + "-" + df.format( (long)( i + 1 ) ) + "." + fileType;
					fileContents = (System.String)pageSplits.get( i );
					byte[] fileBytes = Convert.FromBase64String(fileContents);
					FileStream fileStream = new FileStream( pageFile, FileMode.Create );
					BinaryWriter writer = new BinaryWriter( fileStream );
					writer.Write( fileBytes );
					fileStream.Close();
					writer.Close();
				}
			}
			else
			{
				throw new java.lang.Exception( "The pagePath parameter is null or empty." );
			}
		}

		/// <summary>
		/// The number in the file name comes from GetTrueIndex rather than from page, so the name
		/// matches the page actually written: asking for page 9 with four splits saves the file as
		/// faxName-0004.
		/// </summary>
		public virtual void GetPageAsFile( System.String pagePath, int page )
		{
			if( !isPageSplitting )
			{
				throw new java.lang.Exception( "zenbeRex Developer account not set to " +
											"returned page splits. Use getDocumentAsFile()" +
											" instead." );
			}
			if( pagePath != System.Convert.ToString( null ) && StringImpl.trim( pagePath ).Length > 0 )
			{
				java.text.DecimalFormat df = new java.text.DecimalFormat();
				df.applyPattern( DEFAULT_DECIMAL_FORMAT ); // for page numbers
				System.String fileContents = GetPage( page );
				if( fileContents != System.Convert.ToString( null ) && StringImpl.trim( fileContents ).Length > 0 )
				{
					CheckFileNamePart( faxName );
					CheckFileNamePart( fileType );
					System.String pageFile = pagePath + "\\" + faxName
										   + "-" + df.format( (long)( GetTrueIndex( page ) + 1 ) )
										   + "." + fileType;
					byte[] fileBytes = Convert.FromBase64String(fileContents);
					FileStream fileStream = new FileStream( pageFile, FileMode.Create );
					BinaryWriter writer = new BinaryWriter( fileStream );
					writer.Write( fileBytes );
					fileStream.Close();
					writer.Close();
				}
				else
				{
					throw new java.lang.Exception( "Page contents not retrieved for page " +
												page + "." );
				}
			}
			else
			{
				throw new java.lang.Exception( "The pagePath parameter is null or empty." );
			}
		}

		/// <summary>
		/// Returns null when page splitting is off; otherwise it returns the entry at the clamped
		/// index. With an empty pageSplits the index is 0, and get throws.
		/// </summary>
		private System.String GetPage( int page )
		{
			System.String fileContents = null;
			if( isPageSplitting && pageSplits.size() >= 0 )
			{
				fileContents = (System.String)pageSplits.get( GetTrueIndex( page ) );
			}
			return fileContents;
		}
		
		/// <summary>
		/// Throws when namePart contains any character that Path.GetInvalidFileNameChars reports
		/// for the platform, such as a directory separator; a null value passes unchecked.
		/// </summary>
		private static void CheckFileNamePart( System.String namePart )
		{
			if( namePart != null && namePart.IndexOfAny( System.IO.Path.GetInvalidFileNameChars() ) >= 0 )
			{
				throw new java.lang.Exception( namePart + " is not a valid file name." );
			}
		}

		/// <summary>
		/// Converts a 1-based page number to a 0-based index clamped to the list. With 5 splits,
		/// page 3 gives 2, page 9 gives 4, and page 0 or a negative page gives 0.
		/// </summary>
		private int GetTrueIndex( int page )
		{
			int index = page - 1;
			if( index >= pageSplits.size() )
			{
				index = pageSplits.size() - 1;
			}
			if( index < 1 )
			{
				index = 0;
			}
			return index;
		}
		

		/// <summary>
		/// Returns the base64 text as stored. When that text is blank, the exception message
		/// depends on isPageSplitting and points to the per-page method when splitting is on.
		/// </summary>
		public virtual System.String GetDocumentAsBase64()
		{
			if( fileContents == System.Convert.ToString( null ) || StringImpl.trim( fileContents ).Length == 0 )
			{
				if( !isPageSplitting )
				{
					throw new java.lang.Exception( "Null or empty file contents " +
												"received." );
				}
				else
				{
					throw new java.lang.Exception( "zenbeRex Developer account set to " +
												"returned page splits. Use " +
												"getPageAsBase64(int) instead." );
				}
			}
			return fileContents;
		}

		/// <summary>
		/// Decodes the same text as GetDocumentAsBase64 and follows the same rule for blank
		/// content.
		/// </summary>
		public virtual byte[] GetDocumentAsBytes()
		{
			if( fileContents != System.Convert.ToString( null ) && StringImpl.trim( fileContents ).Length > 0 )
			{
				return Convert.FromBase64String(fileContents);
			}
			else
			{
				if( !isPageSplitting )
				{
					throw new java.lang.Exception( "Null or empty file contents " +
												"received." );
				}
				else
				{
					throw new java.lang.Exception( "zenbeRex Developer account set to " +
												"returned page splits. Use " +
												"getPageAsBytes(int) instead." );
				}
			}
		}

		/// <summary>
		/// The file name is documentPath followed directly by faxName, a dot and fileType, with no
		/// separator inserted, so documentPath must end with its own separator. For example,
		/// C:\out\ with in and tif gives C:\out\in.tif. The contents are decoded before the name
		/// parts are checked, so malformed base64 throws first.
		/// </summary>
		public virtual void GetDocumentAsFile( System.String documentPath )
		{
			if( documentPath != System.Convert.ToString( null ) && StringImpl.trim( documentPath ).Length > 0 )
			{
				if( fileContents != System.Convert.ToString( null ) && StringImpl.trim( fileContents ).Length > 0 )
				{
					byte[] fileBytes = Convert.FromBase64String(fileContents);
					CheckFileNamePart( faxName );
					CheckFileNamePart( fileType );
					System.String docFile = documentPath + faxName
										  + "." + fileType;
					FileStream fileStream = new FileStream( docFile, FileMode.Create );
					BinaryWriter writer = new BinaryWriter( fileStream );
					writer.Write( fileBytes );
					fileStream.Close();
					writer.Close();
				}
				else
				{
					if( !isPageSplitting )
					{
						throw new java.lang.Exception( "Null or empty file contents " +
													"received." );
					}
					else
					{
						throw new java.lang.Exception( "zenbeRex Developer account set to " +
													"returned page splits. Use " +
													"getPagesAsFiles(String)" +
													" instead." );
					}
				}
			}
			else
			{
				throw new java.lang.Exception( "The documentPath parameter is null or empty." );
			}
		}

		/// <summary>
		/// The object returned by the base MemberwiseClone is a shallow copy, so it shares the
		/// Hashtable, Queue and List with the original.
		/// </summary>
		public new virtual System.Object MemberwiseClone()
		{
			ObjectImpl.clone( this );
			return base.MemberwiseClone();
		}
		
		public override System.String ToString()
		{
			return ObjectImpl.jloToString( this );
		}
	}
}
