using System;
namespace telbeTo.Outbound
{
	
	/// <summary>
	/// Used to bundle email addresses and recipient names for sending a fax via
	/// zenbeRex Developer.
	/// </summary>
	public class EmailBundler : telbeTo.Outbound.IEmailBundler
	{
		private java.util.Map emails;
		
		public EmailBundler()
		{
			emails = new java.util.TreeMap();
		}
		
		/// <param name="address">
		/// The email address of a HylaFAX server or a standard email server
		/// hosting a fax address of the form "destinationFax@server".
		/// </param>
		/// <param name="recipient">
		/// A name given to the recipient of the document such as "John Doe"
		/// </param>
		public virtual void  Add(System.String address, System.String recipient)
		{
			// A blank or null recipient falls back to the address as the key.
			if (recipient == null || (System.Convert.ToString(recipient).Trim()).Length == 0)
				recipient = address;
			// Recipient names are the map keys, so adding a second address under an existing name
			// replaces the first one.
			emails.put((System.Object) recipient, (System.Object) address);
		}
		
		/// <param name="address">
		/// The email address of a HylaFAX server or a standard email server
		/// hosting a fax address of the form "destinationFax@server".
		/// </param>
		public virtual void  Add(System.String address)
		{
			// The address is its own key, so adding the same address twice keeps one entry.
			emails.put((System.Object) address, (System.Object) address);
		}
		
		public virtual int Size()
		{
			return emails.size();
		}
		
		/// <summary>
		/// Returns the live map, keyed by recipient name and mapping to the address.
		/// </summary>
		public virtual java.util.Map Get()
		{
			return emails;
		}
		
		public new virtual System.Object MemberwiseClone()
		{
			com.ms.vjsharp.lang.ObjectImpl.clone(this);
			return base.MemberwiseClone();
		}
		
		public override System.String ToString()
		{
			return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
		}
	}
}
