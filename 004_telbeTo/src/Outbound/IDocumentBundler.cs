/*
 * Declares a document collector that takes paths, or strings or bytes with a file type, and
 * exposes a count and a java.util.Map.
 */
using System;
using System.Runtime.InteropServices;
namespace telbeTo.Outbound
{
   [Guid("9E1D311B-1163-4595-A2EA-FE85495306F6")]
   public interface IDocumentBundler
   {
		void Add(string documentPath);
		void Add(string contentString, string fileType);
		void Add(byte[] bytes,         string fileType);
		int Size();
		java.util.Map Get();
   }
}
