using System;
using System.Xml;
using System.Collections;
using java.text;
using com.ms.vjsharp.lang;

namespace telbeTo.Inbound
{
	/// <summary>
	/// The other half of InboundClient: reads the inbound fax XML into the fields, and gives the
	/// dates as text in a chosen format.
	/// </summary>
	/// <remarks>
	/// The inbound XML has one element per field under the root, named after its getter:
	/// UserName, Password, RequestDate, RequestType, AccountID, NumberDialed, DateReceived,
	/// FaxName, FileType, PageCount, CSID, ANI, Status, MCFID; then
	/// UserFields/UserField/{Name, Value}, Barcodes/Barcode/{Key, ReadSequence, ReadDirection,
	/// Symbology, PageNumber, X/YStart/EndPointA/B}, and either FileContents (the whole document
	/// as base64) or PageSplits/Page (one base64 page each) when the account splits pages.
	/// </remarks>
	public partial class InboundClient
	{
		/// <summary>
		/// The request date re-formatted with a Java date pattern, normally one of DF_01..DF_20.
		/// A missing date or a pattern with an unknown letter throws.
		/// </summary>
		public virtual System.String GetRequestDateAsString( System.String format )
		{
			return FormatDate( requestDate, format );
		}

		public virtual System.String GetDateReceivedAsString( System.String format )
		{
			return FormatDate( dateReceived, format );
		}

		/// <summary>
		/// The stored text is in DEFAULT_DATE_FORMAT; it is parsed with it and written again in
		/// the given format.
		/// </summary>
		private System.String FormatDate( System.String date, System.String format )
		{
			SimpleDateFormat parser = new SimpleDateFormat( DEFAULT_DATE_FORMAT );
			java.util.Date parsed = parser.parse( date );
			SimpleDateFormat formatter = new SimpleDateFormat( format );
			return formatter.format( parsed );
		}

		/// <summary>
		/// Fills every field from the stored XML. All parsed fields are set anew, so nothing from
		/// an earlier load is kept; a missing element gives "" (or 0 for the page count).
		/// </summary>
		private void parseXML()
		{
			XmlDocument xmlDoc = StringToDOM();
			XmlNode root = xmlDoc.DocumentElement;

			userName = getValue( getChildNode( root, "UserName" ) );
			password = getValue( getChildNode( root, "Password" ) );
			requestDate = getValue( getChildNode( root, "RequestDate" ) );
			requestType = getValue( getChildNode( root, "RequestType" ) );
			accountID = getValue( getChildNode( root, "AccountID" ) );
			numberDialed = getValue( getChildNode( root, "NumberDialed" ) );
			dateReceived = getValue( getChildNode( root, "DateReceived" ) );
			faxName = getValue( getChildNode( root, "FaxName" ) );
			fileType = getValue( getChildNode( root, "FileType" ) );
			System.String pages = getValue( getChildNode( root, "PageCount" ) );
			pageCount = pages.Length > 0 ? Int32.Parse( pages ) : 0;
			CSID = getValue( getChildNode( root, "CSID" ) );
			ANI = getValue( getChildNode( root, "ANI" ) );
			status = getValue( getChildNode( root, "Status" ) );
			MCFID = getValue( getChildNode( root, "MCFID" ) );

			// User fields are name/value pairs; a repeated name keeps the last value.
			userFieldsHash = new System.Collections.Hashtable();
			XmlNode userFields = getChildNode( root, "UserFields" );
			if( userFields != null )
			{
				for( XmlNode field = userFields.FirstChild; field != null; field = field.NextSibling )
				{
					if( StringImpl.equals( field.Name, "UserField" ) )
					{
						userFieldsHash[ getValue( getChildNode( field, "Name" ) ) ] = getValue( getChildNode( field, "Value" ) );
					}
				}
			}
			userFieldsRead = userFieldsHash.Count;
			hasUserFields = userFieldsRead > 0;

			barcodeQueue = new Queue();
			XmlNode barcodes = getChildNode( root, "Barcodes" );
			if( barcodes != null )
			{
				for( XmlNode node = barcodes.FirstChild; node != null; node = node.NextSibling )
				{
					if( StringImpl.equals( node.Name, "Barcode" ) )
					{
						Barcode barcode = new Barcode();
						barcode.SetKey( getValue( getChildNode( node, "Key" ) ) );
						barcode.SetReadSequence( getValue( getChildNode( node, "ReadSequence" ) ) );
						barcode.SetReadDirection( getValue( getChildNode( node, "ReadDirection" ) ) );
						barcode.SetSymbology( getValue( getChildNode( node, "Symbology" ) ) );
						barcode.SetPageNumber( getValue( getChildNode( node, "PageNumber" ) ) );
						barcode.SetXStartPointA( getValue( getChildNode( node, "XStartPointA" ) ) );
						barcode.SetXStartPointB( getValue( getChildNode( node, "XStartPointB" ) ) );
						barcode.SetYStartPointA( getValue( getChildNode( node, "YStartPointA" ) ) );
						barcode.SetYStartPointB( getValue( getChildNode( node, "YStartPointB" ) ) );
						barcode.SetXEndPointA( getValue( getChildNode( node, "XEndPointA" ) ) );
						barcode.SetXEndPointB( getValue( getChildNode( node, "XEndPointB" ) ) );
						barcode.SetYEndPointA( getValue( getChildNode( node, "YEndPointA" ) ) );
						barcode.SetYEndPointB( getValue( getChildNode( node, "YEndPointB" ) ) );
						barcodeQueue.Enqueue( barcode );
					}
				}
			}
			barcodesRead = barcodeQueue.Count;
			hasBarcodes = barcodesRead > 0;

			// An account set to split pages sends PageSplits instead of FileContents.
			fileContents = getValue( getChildNode( root, "FileContents" ) );
			pageSplits = new java.util.ArrayList();
			XmlNode splits = getChildNode( root, "PageSplits" );
			if( splits != null )
			{
				for( XmlNode page = splits.FirstChild; page != null; page = page.NextSibling )
				{
					if( StringImpl.equals( page.Name, "Page" ) )
					{
						pageSplits.add( getValue( page ) );
					}
				}
			}
			isPageSplitting = pageSplits.size() > 0;
		}
	}
}
