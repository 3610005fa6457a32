// Stand-in for the chat controls' Eltalio_ChatControls.Eltalio_ChatContact (the chat controls are not part of the
// project): a plain contact entry with the members SendChat uses.
using System.Windows.Forms;

namespace Eltalio_ChatControls
{
	/// <summary>
	/// A contact entry of the chat contact list: it shows the contact's name.
	/// </summary>
	public class Eltalio_ChatContact : UserControl
	{
		private Label lblContact;

		public Eltalio_ChatContact()
		{
			lblContact = new Label();
			lblContact.Dock = DockStyle.Fill;
			Controls.Add(lblContact);
		}

		/// <summary>
		/// The contact's user name, as the chat server knows it.
		/// </summary>
		public string Contact
		{
			get { return lblContact.Text; }
			set { lblContact.Text = value; }
		}
	}
}
