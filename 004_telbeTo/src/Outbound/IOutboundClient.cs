/*
 * Declares the contract for an outbound fax client. Setters supply account, credentials,
 * transmission options, disposition settings, recipient and documents. PostRequest and PostStatus
 * take no arguments and return void, so they depend on values set beforehand, and the getters are
 * the only way to read results. Documents and disposition emails are passed as the concrete
 * DocumentBundler and EmailBundler classes, not as their interfaces.
 */
using System;
using System.Runtime.InteropServices;
namespace telbeTo.Outbound
{
	[Guid("42C2F684-0C6B-430d-826C-B9C05CD006AB")]
	public interface IOutboundClient
	{
		void SetXMLResponse(bool useXML);
		void SetAccountID(string accountID);
		void SetUserName(string userName);
		void SetPassword(string password);
		void SetTransmissionID(string transmissionID);
		void SetCustomerID(string customerID);
		void SetNoDuplicates(bool noDuplicates);
		void SetDOCID(string docID);
		void SetFineResolution(bool useFine);
		void SetHighPriority(bool useHigh);
		void SetSelfBusy(bool useSelfBusy);
		void SetFaxHeader(string faxHeader);
		void SetDispositionURL(string dispositionURL);
		void SetDispositionLevel(string dispositionLevel);
		void SetDispositionMethod(string dispositionMethod);
		/// <summary>
		/// Takes the concrete EmailBundler, so any implementation of this interface depends on that
		/// class.
		/// </summary>
		void SetDispositionEmails(EmailBundler dispositionEmails);
		void SetRecipientName(string recipientName);
		void SetRecipientCompany(string recipientCompany);
		void SetRecipientFax(string recipientFax);
		void SetDocuments(DocumentBundler documents);
		bool IsGoodResponse();
		bool IsXMLResponse();
		string GetTransmissionID();
		string GetCustomerID();
		string GetDOCID();
		string GetStatusCode();
		string GetStatusDescription();
		string GetErrorLevel();
		string GetErrorMessage();
		string GetStatusRecipientName();
		string GetStatusRecipientCompany();
		string GetStatusFaxNumber();
		string GetStatusMessage();
		string GetStatusClassification();
		string GetStatusOutcome();
		string GetStatusLastDate();
		string GetStatusLastTime();
		string GetStatusNextDate();
		string GetStatusNextTime();
		string GetStatusPagesScheduled();
		string GetStatusPagesSent();
		string GetStatusBaudRate();
		string GetStatusDuration();
		string GetStatusRetries();
		string GetStatusRemoteCSID();
		string GetHTMLResponse();
		void PostRequest();
		void PostStatus();
	}
}
