/*
 * Stand-in for AxSHDocVw.AxWebBrowser, the Windows Forms wrapper of Internet Explorer's WebBrowser
 * ActiveX control, which does not exist under Mono. It renders no pages: it keeps and shows the
 * address it was last sent to, with the members the help window's designer code and
 * D2H_ShowHelp use.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : Control, ISupportInitialize
	{
		private Label lblAddress;
		private AxHost.State ocxState;

		public AxWebBrowser()
		{
			lblAddress = new Label();
			lblAddress.Dock = DockStyle.Fill;
			// The address as it is: an '&' in it is no mnemonic.
			lblAddress.UseMnemonic = false;
			Controls.Add(lblAddress);
		}

		/// <summary>
		/// The control's persisted state, as the designer stores it in the form's resources.
		/// </summary>
		public AxHost.State OcxState
		{
			get { return ocxState; }
			set { ocxState = value; }
		}

		/// <summary>
		/// The address of the page last navigated to.
		/// </summary>
		public string LocationURL
		{
			get { return lblAddress.Text; }
		}

		/// <summary>
		/// Goes to the address; the flags, target frame, post data and headers are not used here.
		/// </summary>
		public virtual void Navigate(string uRL, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
		{
			lblAddress.Text = uRL;
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
