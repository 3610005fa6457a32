/*
 * Declares the contract for reading an inbound fax payload given as XML. The LoadXML overloads
 * accept a string, a java.io.File or a StreamReader, each with or without an XSD path. The other
 * members return header values, user fields, barcodes and page or whole-document content. Dates
 * are offered both as DateTime and as strings, optionally in a format the caller supplies.
 */
using System;
using System.Runtime.InteropServices;
namespace telbeTo.Inbound
{
	[Guid("4C11F291-9BCC-4aa3-AF74-43BCB2417F77")]
	public interface IInboundClient
	{
		void LoadXML(string xml);
		void LoadXML(java.io.File xml);
		void LoadXML(System.IO.StreamReader xmlStream);
		void LoadXML(string xml, string xsdPath);
		void LoadXML(java.io.File xml, string xsdPath);
		void LoadXML(System.IO.StreamReader xmlStream, string xsdPath);
		string GetUserName();
		string GetPassword();
		string GetRequestDateAsString();
		string GetRequestDateAsString(string format);
		DateTime GetRequestDateAsDate();
		string GetRequestType();
		string GetAccountID();
		string GetNumberDialed();
		string GetDateReceivedAsString();
		string GetDateReceivedAsString(string format);
		DateTime GetDateReceivedAsDate();
		string GetFaxName();
		string GetFileType();
		int GetPageCount();
		string GetCSID();
		string GetANI();
		string GetStatus();
		string GetMCFID();
		bool HasUserFields();
		int GetUserFieldsRead();
		int GetBarcodesRead();
		System.Collections.Hashtable GetUserFields();
		bool HasBarcodes();
		System.Collections.Queue GetBarcodes();
		System.Collections.Queue GetBarcodesByPage(int page);
		bool IsPageSplitting();
		string GetPageAsBase64(int page);
		byte[] GetPageAsBytes(int page);
		/// <summary>
		/// Returns void, so results can only reach the caller through files under pagePath.
		/// </summary>
		void GetPagesAsFiles(string pagePath);
		void GetPageAsFile(string pagePath, int page);
		string GetDocumentAsBase64();
		byte[] GetDocumentAsBytes();
		void GetDocumentAsFile(string documentPath);
	}
}
