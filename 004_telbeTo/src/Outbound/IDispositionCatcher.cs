/*
 * Declares string-only accessors for one fax disposition report: credentials, IDs, fax number,
 * completion date, status, recipient CSID, duration, pages sent and retries.
 */
using System;
using System.Runtime.InteropServices;
using System.Web;
namespace telbeTo.Outbound
{
	[Guid("4CFF9CF5-E5A4-4b0b-B998-D8F44349FC3F")]
	public interface IDispositionCatcher
	{
		string GetUserName();
		string GetPassword();
		string GetTransmissionID();
		string GetDOCID();
		string GetFaxNumber();
		string GetCompletionDate();
		string GetFaxStatus();
		string GetRecipientCSID();
		string GetDuration();
		string GetPagesSent();
		string GetNumberOfRetries();
	}
}
