/*
 * Declares a contract, tied to a fixed COM interface Guid, that reports each attribute of one
 * barcode read as a string, including page and coordinates.
 */
using System;
using System.Runtime.InteropServices;
namespace telbeTo.Inbound
{
	[Guid("20BCEAE0-5119-4ffe-B3E0-D8E2D68C02DF")]
	public interface IBarcode
	{
		string GetKey();
		string GetReadSequence();
		string GetReadDirection();
		string GetSymbology();
		string GetPageNumber();
		string GetXStartPointA();
		string GetXStartPointB();
		string GetYStartPointA();
		string GetYStartPointB();
		string GetXEndPointA();
		string GetXEndPointB();
		string GetYEndPointA();
		string GetYEndPointB();
	}
}
