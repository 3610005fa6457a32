/*
 * Holds the settings for an outbound fax request as string fields and the values of its response
 * as separate fields. The constructor gives every request string a non-null default, which
 * validateRequest relies on. The setters ignore null or blank input, so a value that has been set
 * cannot be cleared. The boolean setters only move a flag away from its default. validateRequest
 * checks how the settings combine and throws on the first broken rule. Response fields start unset
 * and are read back through plain getters.
 */
using System;
using System.Web;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Text;
namespace telbeTo.Outbound
{
public partial class OutboundClient : telbeTo.Outbound.IOutboundClient
{
	// CONSTANTS
	readonly string VALIDCHARACTERS;
	/// <summary>
	/// Host and path with no scheme; the scheme is kept separately in protocol.
	/// </summary>
	readonly string HOSTNAME;
	string protocol;
	/// <summary>
	/// Starts as "HTML" and can only become "xml"; IsXMLResponse lower-cases it before comparing,
	/// so the difference in case does not matter.
	/// </summary>
	string reqResponseType;
	// :::::::::::::(request parameters)::::::::::::::::::
	string reqAccountID;
	string reqUserName;
	string reqPassword;
	string reqTranID;
	string reqCustID;
	/// <summary>
	/// Holds "ENABLE" or "DISABLE" rather than a bool; validateRequest compares it to "ENABLE"
	/// ignoring case.
	/// </summary>
	string reqNoDuplicates;
	string reqDocID;
	string reqResolution;
	string reqPriority;
	string reqSelfBusy;
	string reqFaxHeader;
	string reqDispURL;
	/// <summary>
	/// Stored upper-cased but untrimmed, and compared to "NONE" in validateRequest.
	/// </summary>
	string reqDispLevel;
	string reqDispMethod;
	/// <summary>
	/// Left null by the constructor; validateRequest treats null the same as an empty bundle.
	/// </summary>
	EmailBundler reqDispEmails;
	string reqRecipientName;
	string reqRecipientCompany;
	/// <summary>
	/// Holds only characters from VALIDCHARACTERS, because SetRecipientFax passes its input through
	/// cleanFaxNumber.
	/// </summary>
	string reqRecipientFax;
	DocumentBundler reqDocuments;
	// :::::::::::::(response values)::::::::::::::::::
	bool respSuccess;
	string respTranID;
	string respCustID;
	string respDocID;
	string respName;
	string respCompany;
	string respFax;
	string respMessage;
	string respClassification;
	string respOutcome;
	string respLastDate;
	string respLastTime;
	string respNextDate;
	string respNextTime;
	string respScheduled;
	string respSent;
	string respBaudRate;
	string respDuration;
	string respRetries;
	string respRemoteCSID;
	string respStatusCode;
	string respStatusDescription;
	string respErrorLevel;
	string respErrorMessage;
	string respHTML;
	// ::::::::::::::(private methods)::::::::::::::::::::::
	private string cleanFaxNumber(string faxNumber)
	{
		// Keeps '+' and digits in their original order and drops everything else. For example, "
		// (012) 345-6789 " becomes "0123456789". Null or blank input returns an empty string.
		StringBuilder validOnly = new StringBuilder();
		if(faxNumber!=null && faxNumber.Trim().Length>0)
		{
			faxNumber = faxNumber.Trim();
			for(int i=0; i<faxNumber.Length; i++)
				if(VALIDCHARACTERS.IndexOf(faxNumber[i])>=0)
					validOnly.Append(faxNumber[i]);
		}
		else
			validOnly.Append("");
		return validOnly.ToString();
	}
	/// <summary>
	/// Checks the rules one at a time and throws on the first that fails. It also changes
	/// reqDispURL as a side effect.
	/// </summary>
	private void validateRequest()
	{
        // A URL is kept only for POST, so any other method blanks it before the checks below can
        // read it.
        if(!reqDispMethod.Equals("POST", StringComparison.OrdinalIgnoreCase) && reqDispURL.Length>0)
			reqDispURL="";
		// Duplicate suppression needs a transmission ID to match against, so ENABLE with a blank
		// ID is rejected.
		if(reqNoDuplicates.Equals("ENABLE", StringComparison.OrdinalIgnoreCase)
		&&reqTranID.Trim().Length==0)
			throw new Exception(
			"TransmissionID required (due to setNoDuplicates() method being called)");
		// Method and email checks run only when a level other than "NONE" has been set. With level
		// "NONE", a method of "EMAIL" and no emails passes.
		if(!reqDispLevel.Equals("NONE", StringComparison.OrdinalIgnoreCase))
		{
			if(reqDispMethod.Equals("EMAIL", StringComparison.OrdinalIgnoreCase)
			&&(reqDispEmails==null
			||reqDispEmails.Size()==0))
				throw new Exception(
				"DispositionMethod of \"EMAIL\" requires at least one DispositionEmail be provided");
			if(reqDispMethod.Equals("POST", StringComparison.OrdinalIgnoreCase)
			&&reqDispURL.Length==0)
				throw new Exception(
				"DispositionMethod of \"POST\" requires a DispositionURL be provided");
            // The method defaults to "NONE", so setting only a level fails here. For example,
            // SetDispositionLevel("all") stores "ALL", and with the method still "NONE" this
            // throws.
            if(reqDispMethod.Equals("NONE", StringComparison.OrdinalIgnoreCase))
                throw new Exception("DispositionLevel \""+reqDispLevel+"\" requires a DispositionMethod be provided");
		}
		// Empty if SetRecipientFax was never called or its input had no usable characters; for
		// example, "abc" cleans to "".
		if(reqRecipientFax.Length==0)
			throw new Exception("RecipientFax must be a valid fax number");
		if((reqDocuments==null||reqDocuments.Size()==0))
			throw new Exception("No document(s) were provided to fax");
	}
    /// <summary>
    /// LoadXml throws on malformed input and does not catch the error, so the exception reaches the
    /// caller.
    /// </summary>
    private XmlDocument stringToDOM(string xml)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);                         // LOAD XML string into DOM
            return xmlDoc;                                              // RETURN DOM tree
        }
	// :::::::::::::(public methods)::::::::::::::::
	public OutboundClient()
	{
		// Every request string gets a non-null default so that validateRequest can call Equals and
		// Length without null checks. Both bundlers and all response fields stay null.
		VALIDCHARACTERS            = "+0123456789";
		HOSTNAME                = "secure.fax-service.example/WebFax.serv";
		protocol                = "https";
		reqResponseType            = "HTML";
		reqAccountID            = "";
		reqUserName                = "";
		reqPassword                = "";
		reqTranID                = "";
		reqCustID                = "";
		reqNoDuplicates            = "DISABLE";
		reqDocID                = "";
		reqResolution            = "STANDARD";
		reqPriority                = "NORMAL";
		reqSelfBusy                = "ENABLE";
		reqFaxHeader            = "";
		reqDispURL                = "";
		reqDispLevel            = "NONE";
		reqDispMethod            = "NONE";
		reqRecipientName        = "";
		reqRecipientCompany        = "";
		reqRecipientFax            = "";
	}
	/// <summary>
	/// One-way switch: a later call with false does not undo an earlier true.
	/// </summary>
	public virtual void SetXMLResponse(bool useXML)
	{
            if (useXML)
                reqResponseType = "xml";
	}
	public virtual void SetAccountID(string accountID)
	{
            // Null or blank input is ignored rather than clearing the stored value, and accepted
            // input is trimmed. Most string setters below follow this pattern.
            if (accountID != null && accountID.Trim().Length > 0)
                reqAccountID = accountID.Trim();
	}
	public virtual void SetUserName(string userName)
	{
            if (userName != null && userName.Trim().Length > 0)
                reqUserName = userName.Trim();
	}
	public virtual void SetPassword(string password)
	{
            if (password != null && password.Trim().Length > 0)
                reqPassword = password.Trim();
	}
	public virtual void SetTransmissionID(string transmissionID)
	{
            if (transmissionID != null && transmissionID.Trim().Length > 0)
                reqTranID = transmissionID.Trim();
	}
	public virtual void SetCustomerID(string customerID)
	{
            if (customerID != null && customerID.Trim().Length > 0)
                reqCustID = customerID.Trim();
	}
	public virtual void SetNoDuplicates(bool noDuplicates)
	{
		// Only true changes the field, so "ENABLE" cannot be turned back to "DISABLE" on the same
		// client.
		if(noDuplicates)
			reqNoDuplicates="ENABLE";
	}
	public virtual void SetDOCID(string docID)
	{
            if (docID != null && docID.Trim().Length > 0)
                reqDocID = docID.Trim();
	}
	public virtual void SetFineResolution(bool useFine)
	{
		if(useFine)
			reqResolution="FINE";
	}
	public virtual void SetHighPriority(bool useHigh)
	{
		if(useHigh)
			reqPriority="HIGH";
	}
	public virtual void SetSelfBusy(bool useSelfBusy)
	{
		// Inverted, because the default is "ENABLE": only false changes it.
		if(!useSelfBusy)
			reqSelfBusy="DISABLE";
	}
	public virtual void SetFaxHeader(string faxHeader)
	{
            if (faxHeader != null && faxHeader.Trim().Length > 0)
                reqFaxHeader = faxHeader.Trim();
	}
	public virtual void SetDispositionURL(string dispositionURL)
	{
            if (dispositionURL != null && dispositionURL.Trim().Length > 0)
                reqDispURL = dispositionURL.Trim();
	}
	public virtual void SetDispositionLevel(string dispositionLevel)
	{
            // Unlike the other string setters, this one stores the upper-cased input without
            // trimming it; trimming is used only for the blank test.
            if (dispositionLevel != null && dispositionLevel.Trim().Length > 0)
                reqDispLevel = dispositionLevel.ToUpper();
	}
	public virtual void SetDispositionMethod(string dispositionMethod)
	{
            if (dispositionMethod != null && dispositionMethod.Trim().Length > 0)
			reqDispMethod = dispositionMethod.ToUpper();
	}
	public virtual void SetDispositionEmails(EmailBundler dispositionEmails)
	{
		// A null or empty bundle is ignored, and any bundle set earlier is kept.
		if(dispositionEmails!=null&&dispositionEmails.Size()>0)
			reqDispEmails = dispositionEmails;
	}
	public virtual void SetRecipientName(string recipientName)
	{
            if (recipientName != null && recipientName.Trim().Length > 0)
                reqRecipientName = recipientName.Trim();
	}
	public virtual void SetRecipientCompany(string recipientCompany)
	{
            if (recipientCompany != null && recipientCompany.Trim().Length > 0)
                reqRecipientCompany = recipientCompany.Trim();
	}
	public virtual void SetRecipientFax(string recipientFax)
	{
            // Input that passes the blank test can still clean to "", which validateRequest later
            // rejects.
            if (recipientFax != null && recipientFax.Trim().Length > 0)
                reqRecipientFax = this.cleanFaxNumber(recipientFax);
	}
	public virtual void SetDocuments(DocumentBundler documents)
	{
		if(documents!=null&&documents.Size()>0)
			reqDocuments = documents;
	}
	public virtual bool IsGoodResponse()
	{
		return respSuccess;
	}
	public virtual bool IsXMLResponse()
	{
		bool ans = false;
                // Lower-cases before comparing, so any casing of "xml" counts as an XML response.
                if (reqResponseType.ToLower().Equals("xml"))
                    ans = true;
		return ans;
	}
	public virtual string GetTransmissionID()
	{
		// Each response getter returns a field that the constructor leaves null, so on a new
		// client these getters return null.
		return respTranID;
	}
	public virtual string GetCustomerID()
	{
		return respCustID;
	}
	public virtual string GetDOCID()
	{
		return respDocID;
	}
	public virtual string GetStatusCode()
	{
		return respStatusCode;
	}
	public virtual string GetStatusDescription()
	{
		return respStatusDescription;
	}
	public virtual string GetErrorLevel()
	{
		return respErrorLevel;
	}
	public virtual string GetErrorMessage()
	{
		return respErrorMessage;
	}
	public virtual string GetStatusRecipientName()
	{
		return respName;
	}
	public virtual string GetStatusRecipientCompany()
	{
		return respCompany;
	}
	public virtual string GetStatusFaxNumber()
	{
		return respFax;
	}
	public virtual string GetStatusMessage()
	{
		return respMessage;
	}
	public virtual string GetStatusClassification()
	{
		return respClassification;
	}
	public virtual string GetStatusOutcome()
	{
		return respOutcome;
	}
	public virtual string GetStatusLastDate()
	{
		return respLastDate;
	}
	public virtual string GetStatusLastTime()
	{
		return respLastTime;
	}
	public virtual string GetStatusNextDate()
	{
		return respNextDate;
	}
	public virtual string GetStatusNextTime()
	{
		return respNextTime;
	}
	public virtual string GetStatusPagesScheduled()
	{
		return respScheduled;
	}
	public virtual string GetStatusPagesSent()
	{
		return respSent;
	}
	public virtual string GetStatusBaudRate()
	{
		return respBaudRate;
	}
	public virtual string GetStatusDuration()
	{
		return respDuration;
	}
	public virtual string GetStatusRetries()
	{
		return respRetries;
	}
	public virtual string GetStatusRemoteCSID()
	{
		return respRemoteCSID;
	}
	public virtual string GetHTMLResponse()
	{
		return respHTML;
	}
}
}
