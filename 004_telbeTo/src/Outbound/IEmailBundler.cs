/*
 * Declares an email address collector, each address optionally named, with a count and a
 * java.util.Map view.
 */
using System;
using System.Runtime.InteropServices;
namespace telbeTo.Outbound
{
   [Guid("DCE73BB7-EBF9-425b-812A-A95E471AD632")]
   public interface IEmailBundler
   {
		void Add(string address, string recipient);
		void Add(string address);
		int Size();
		java.util.Map Get();
   }
}
