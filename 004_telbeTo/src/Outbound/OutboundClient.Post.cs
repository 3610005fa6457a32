using System;
using System.IO;
using System.Net;
using System.Web;
using System.Xml;
using System.Text;
namespace telbeTo.Outbound
{
/// <summary>
/// The other half of OutboundClient: sends the request and the status query to the fax service
/// and reads its reply.
/// </summary>
/// <remarks>
/// Both are form POSTs (application/x-www-form-urlencoded) to protocol://HOSTNAME. Action is
/// SEND or STATUS; the other fields are named after the setters (AccountID, UserName, Password,
/// TransmissionID, CustomerID, NoDuplicates, DOCID, Resolution, Priority, SelfBusy, FaxHeader,
/// DispositionURL, DispositionLevel, DispositionMethod, RecipientName, RecipientCompany,
/// RecipientFax, ResponseType); each document goes as Document{key} (base64) with
/// DocumentType{key} (its extension), keys as in the DocumentBundler, and each disposition
/// e-mail as DispositionEmail{n} with DispositionRecipient{n}. An XML reply has one element per
/// value under its root, named after the getter (Success, TransmissionID, CustomerID, DOCID,
/// StatusCode, StatusDescription, ErrorLevel, ErrorMessage, and for a status RecipientName,
/// RecipientCompany, FaxNumber, Message, Classification, Outcome, LastDate, LastTime, NextDate,
/// NextTime, PagesScheduled, PagesSent, BaudRate, Duration, Retries, RemoteCSID).
/// </remarks>
public partial class OutboundClient
{
	/// <summary>
	/// Checks the request (validateRequest throws on the first rule that fails), sends it and
	/// reads the reply into the response values, or keeps it as HTML.
	/// </summary>
	public virtual void PostRequest()
	{
		validateRequest();
		StringBuilder form = new StringBuilder();
		addField(form, "Action", "SEND");
		addField(form, "ResponseType", reqResponseType);
		addField(form, "AccountID", reqAccountID);
		addField(form, "UserName", reqUserName);
		addField(form, "Password", reqPassword);
		addField(form, "TransmissionID", reqTranID);
		addField(form, "CustomerID", reqCustID);
		addField(form, "NoDuplicates", reqNoDuplicates);
		addField(form, "DOCID", reqDocID);
		addField(form, "Resolution", reqResolution);
		addField(form, "Priority", reqPriority);
		addField(form, "SelfBusy", reqSelfBusy);
		addField(form, "FaxHeader", reqFaxHeader);
		addField(form, "DispositionURL", reqDispURL);
		addField(form, "DispositionLevel", reqDispLevel);
		addField(form, "DispositionMethod", reqDispMethod);
		addField(form, "RecipientName", reqRecipientName);
		addField(form, "RecipientCompany", reqRecipientCompany);
		addField(form, "RecipientFax", reqRecipientFax);
		// Documents keep the bundler's keys and order ("1", "2", ...).
		java.util.Map documents = reqDocuments.Get();
		java.util.Iterator keys = documents.keySet().iterator();
		while(keys.hasNext())
		{
			string key = (string)keys.next();
			Base64Doc doc = (Base64Doc)documents.get(key);
			addField(form, "Document"+key, doc.GetB64Document());
			addField(form, "DocumentType"+key, doc.GetExtenstion());
		}
		// The e-mail bundler maps recipient name to address.
		if(reqDispEmails!=null)
		{
			java.util.Map emails = reqDispEmails.Get();
			java.util.Iterator recipients = emails.keySet().iterator();
			for(int n=1; recipients.hasNext(); n++)
			{
				string recipient = (string)recipients.next();
				addField(form, "DispositionEmail"+n, (string)emails.get(recipient));
				addField(form, "DispositionRecipient"+n, recipient);
			}
		}
		readResponse(postForm(form.ToString()));
	}
	/// <summary>
	/// Asks for the status of a fax: the one named by SetTransmissionID/SetDOCID, or else the one
	/// the last PostRequest sent.
	/// </summary>
	public virtual void PostStatus()
	{
		StringBuilder form = new StringBuilder();
		addField(form, "Action", "STATUS");
		addField(form, "ResponseType", reqResponseType);
		addField(form, "AccountID", reqAccountID);
		addField(form, "UserName", reqUserName);
		addField(form, "Password", reqPassword);
		addField(form, "TransmissionID", reqTranID.Length>0 ? reqTranID : respTranID);
		addField(form, "DOCID", reqDocID.Length>0 ? reqDocID : respDocID);
		readResponse(postForm(form.ToString()));
	}
	private void addField(StringBuilder form, string name, string value)
	{
		if(form.Length>0)
			form.Append('&');
		form.Append(name).Append('=').Append(HttpUtility.UrlEncode(value ?? ""));
	}
	/// <summary>
	/// An HTTP error status from the service throws WebException.
	/// </summary>
	private string postForm(string form)
	{
		HttpWebRequest request = (HttpWebRequest)WebRequest.Create(protocol + "://" + HOSTNAME);
		request.Method = "POST";
		request.ContentType = "application/x-www-form-urlencoded";
		byte[] body = Encoding.UTF8.GetBytes(form);
		request.ContentLength = body.Length;
		using(Stream requestStream = request.GetRequestStream())
			requestStream.Write(body, 0, body.Length);
		using(HttpWebResponse response = (HttpWebResponse)request.GetResponse())
		using(StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
			return reader.ReadToEnd();
	}
	/// <summary>
	/// Every response value is set anew from the reply; a value the reply lacks becomes null.
	/// </summary>
	private void readResponse(string reply)
	{
		if(!IsXMLResponse())
		{
			respHTML = reply;
			return;
		}
		XmlElement root = stringToDOM(reply).DocumentElement;
		respSuccess = "true".Equals(responseValue(root, "Success"), StringComparison.OrdinalIgnoreCase);
		respTranID = responseValue(root, "TransmissionID");
		respCustID = responseValue(root, "CustomerID");
		respDocID = responseValue(root, "DOCID");
		respStatusCode = responseValue(root, "StatusCode");
		respStatusDescription = responseValue(root, "StatusDescription");
		respErrorLevel = responseValue(root, "ErrorLevel");
		respErrorMessage = responseValue(root, "ErrorMessage");
		respName = responseValue(root, "RecipientName");
		respCompany = responseValue(root, "RecipientCompany");
		respFax = responseValue(root, "FaxNumber");
		respMessage = responseValue(root, "Message");
		respClassification = responseValue(root, "Classification");
		respOutcome = responseValue(root, "Outcome");
		respLastDate = responseValue(root, "LastDate");
		respLastTime = responseValue(root, "LastTime");
		respNextDate = responseValue(root, "NextDate");
		respNextTime = responseValue(root, "NextTime");
		respScheduled = responseValue(root, "PagesScheduled");
		respSent = responseValue(root, "PagesSent");
		respBaudRate = responseValue(root, "BaudRate");
		respDuration = responseValue(root, "Duration");
		respRetries = responseValue(root, "Retries");
		respRemoteCSID = responseValue(root, "RemoteCSID");
	}
	private string responseValue(XmlElement root, string name)
	{
		XmlNode node = root[name];
		return node==null ? null : node.InnerText.Trim();
	}
}
}
