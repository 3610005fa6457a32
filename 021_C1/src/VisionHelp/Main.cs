/*
 * Hosts the help window for a startup context number. Main reads an optional first argument as
 * that number, or uses 0, and passes it to the form. When the form loads, it adds one combo entry
 * for that number, set for full help in the embedded browser, and selects it. It then runs the Go
 * handler, so the help page opens without user input. The handler passes either the embedded
 * browser or null to D2H_ShowHelp, which picks in-window display or the system browser.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.D2H;
using System;

namespace VisionHelp 
{
	public class frmMain : System.Windows.Forms.Form 
	{
		#region constants
		const string helpURL = "http://vendor.example/help/default.htm";
		#endregion
		#region members
		private System.Windows.Forms.Label lblSelectType;
		private System.Windows.Forms.ComboBox cbCtxtType;
		private System.Windows.Forms.Button btnGo;
		private System.Windows.Forms.Panel pnlCommand;
		private AxSHDocVw.AxWebBrowser webBrowser;
		private System.Windows.Forms.Panel pnlWebCtrl;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.GroupBox gbAbout;
        /// <summary>
        /// The constructor always replaces this default with the startup value.
        /// </summary>
        public int ccontextid = 100;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		public frmMain(int contextid)
		{
            // Stored before InitializeComponent; OnLoad reads it to build the single combo entry.
            ccontextid = contextid;
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
			this.lblSelectType = new System.Windows.Forms.Label();
			this.cbCtxtType = new System.Windows.Forms.ComboBox();
			this.btnGo = new System.Windows.Forms.Button();
			this.pnlCommand = new System.Windows.Forms.Panel();
			this.webBrowser = new AxSHDocVw.AxWebBrowser();
			this.pnlWebCtrl = new System.Windows.Forms.Panel();
			this.lblInfo = new System.Windows.Forms.Label();
			this.gbAbout = new System.Windows.Forms.GroupBox();
			this.pnlCommand.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.webBrowser)).BeginInit();
			this.pnlWebCtrl.SuspendLayout();
			this.gbAbout.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblSelectType
			// 
			this.lblSelectType.Location = new System.Drawing.Point(8, 16);
			this.lblSelectType.Name = "lblSelectType";
			this.lblSelectType.Size = new System.Drawing.Size(192, 23);
			this.lblSelectType.TabIndex = 0;
			this.lblSelectType.Text = "Select Context-Sensitive Help Type:";
			this.lblSelectType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbCtxtType
			// 
			this.cbCtxtType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCtxtType.ItemHeight = 13;
			this.cbCtxtType.Location = new System.Drawing.Point(208, 16);
			this.cbCtxtType.Name = "cbCtxtType";
			this.cbCtxtType.Size = new System.Drawing.Size(288, 21);
			this.cbCtxtType.TabIndex = 1;
			// 
			// btnGo
			// 
			this.btnGo.Location = new System.Drawing.Point(504, 16);
			this.btnGo.Name = "btnGo";
			this.btnGo.Size = new System.Drawing.Size(75, 21);
			this.btnGo.TabIndex = 2;
			this.btnGo.Text = "Go";
			this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
			// 
			// pnlCommand
			// 
			this.pnlCommand.Controls.Add(this.lblSelectType);
			this.pnlCommand.Controls.Add(this.cbCtxtType);
			this.pnlCommand.Controls.Add(this.btnGo);
			this.pnlCommand.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlCommand.Location = new System.Drawing.Point(4, 46);
			this.pnlCommand.Name = "pnlCommand";
			this.pnlCommand.Size = new System.Drawing.Size(770, 48);
			this.pnlCommand.TabIndex = 1;
			this.pnlCommand.Visible = false;
			// 
			// webBrowser
			// 
			this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser.Enabled = true;
			this.webBrowser.Location = new System.Drawing.Point(0, 0);
			this.webBrowser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("webBrowser.OcxState")));
			this.webBrowser.Size = new System.Drawing.Size(770, 430);
			this.webBrowser.TabIndex = 0;
			// 
			// pnlWebCtrl
			// 
			this.pnlWebCtrl.Controls.Add(this.webBrowser);
			this.pnlWebCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlWebCtrl.Location = new System.Drawing.Point(4, 94);
			this.pnlWebCtrl.Name = "pnlWebCtrl";
			this.pnlWebCtrl.Size = new System.Drawing.Size(770, 430);
			this.pnlWebCtrl.TabIndex = 2;
			// 
			// lblInfo
			// 
			this.lblInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblInfo.Location = new System.Drawing.Point(3, 16);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(764, 33);
			this.lblInfo.TabIndex = 0;
			this.lblInfo.Text = "Online help documentation for ALVORIA Vision";
			this.lblInfo.Click += new System.EventHandler(this.LblInfoClick);
			// 
			// gbAbout
			// 
			this.gbAbout.Controls.Add(this.lblInfo);
			this.gbAbout.Dock = System.Windows.Forms.DockStyle.Top;
			this.gbAbout.Location = new System.Drawing.Point(4, 4);
			this.gbAbout.Name = "gbAbout";
			this.gbAbout.Size = new System.Drawing.Size(770, 42);
			this.gbAbout.TabIndex = 0;
			this.gbAbout.TabStop = false;
			// 
			// frmMain
			// 
			this.AcceptButton = this.btnGo;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(778, 528);
			this.Controls.Add(this.pnlWebCtrl);
			this.Controls.Add(this.pnlCommand);
			this.Controls.Add(this.gbAbout);
			this.Name = "frmMain";
			this.Padding = new System.Windows.Forms.Padding(4);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "ALVORIA Vision Online Help";
			this.pnlCommand.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.webBrowser)).EndInit();
			this.pnlWebCtrl.ResumeLayout(false);
			this.gbAbout.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		[STAThread]
		static void Main(string[] args) {
            int contextID = 0;
            
            if (args.Length == 0)
                contextID = 0;
            else
                contextID = Convert.ToInt32(args[0]);

			System.Windows.Forms.Application.Run(new frmMain(contextID));
		}
       

		protected override void OnLoad(System.EventArgs e)
		{
            base.OnLoad(e);
            cbCtxtType.Items.Add(new CtxtInfo("Main Page", ccontextid, true, Display.FullHelp));
            // btnGo_Click casts SelectedItem and reads its properties, so an item must be selected
            // before that call.
            cbCtxtType.SelectedIndex = 0; 
            object nMiss = System.Reflection.Missing.Value;
            object unknown = null;
            webBrowser.Navigate("about:blank", ref unknown, ref unknown, ref unknown, ref unknown);
    	    btnGo_Click(this, e);
		}

        private void btnGo_Click(object sender, EventArgs e)
        {
            CtxtInfo ctInfo = (CtxtInfo)cbCtxtType.SelectedItem;
            // Passing null instead of webBrowser sends the request to the system browser; the
            // success result is ignored.
            D2H_ctxt.D2H_ShowHelp(ctInfo.ContextID, helpURL, ctInfo.ShowInInternalWindow ? webBrowser : null, ctInfo.Display);
        }

		private void LblInfoClick(object sender, System.EventArgs e)
		{
			
		}

	}

	/// <summary>
	/// Combo box item pairing a label with the context number, window choice and display mode that
	/// btnGo_Click forwards.
	/// </summary>
	internal class CtxtInfo
	{
		string _text;
		int _contextID;
		bool _internalWindow;
		C1.D2H.Display _display;

		public CtxtInfo(string text, int contextID, bool isInternalWindow, Display type)
		{
			_text = text;
			_contextID = contextID;
			_internalWindow = isInternalWindow;
			_display = type;
		}

		public string Text { get{ return _text; } set{ _text = value; } }
		public int ContextID { get{ return _contextID; } set{ _contextID = value; } }
		public bool ShowInInternalWindow { get{ return _internalWindow; } set{ _internalWindow = value; } }
		public Display Display { get{ return	_display; } set{ _display = value; } }

		/// <summary>
		/// The combo box shows each item through ToString, so this text is what the list displays.
		/// </summary>
		public override string ToString()
		{
			return _text;
		}
	}
}
