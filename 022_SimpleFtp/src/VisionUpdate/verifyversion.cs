using System;
using System.Drawing;
using System.Windows.Forms;

namespace VisionUpdate
{
	/// <summary>
	/// Shows the current release, the installed version and the beta, and lets the user choose the release
	/// (continueform) or the beta (continuebeta), or neither.
	/// </summary>
	public class verifyversion : System.Windows.Forms.Form
	{
		public string currentversion="";
		public string lastversion="";
		public string betaversion="";
		public bool continueform=false;
		public bool continuebeta=false;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button3;

		public verifyversion()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 64);
			//
			// button1
			//
			this.button1.Location = new System.Drawing.Point(16, 96);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(120, 23);
			this.button1.TabIndex = 0;
			this.button1.Text = "Update to release";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			//
			// button2
			//
			this.button2.Location = new System.Drawing.Point(144, 96);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(104, 23);
			this.button2.TabIndex = 1;
			this.button2.Text = "Update to beta";
			this.button2.Click += new System.EventHandler(this.button2_Click);
			//
			// button3
			//
			this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button3.Location = new System.Drawing.Point(256, 96);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(80, 23);
			this.button3.TabIndex = 2;
			this.button3.Text = "Cancel";
			//
			// verifyversion
			//
			this.CancelButton = this.button3;
			this.ClientSize = new System.Drawing.Size(352, 136);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "verifyversion";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ALVORIA Vision Update";
			this.Load += new System.EventHandler(this.verifyversion_Load);
			this.ResumeLayout(false);
		}

		private void verifyversion_Load(object sender, System.EventArgs e)
		{
			label1.Text="Current release: " + currentversion + "\nYour version: " + lastversion + "\nBeta: " + betaversion;
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			continueform=true;
			DialogResult=DialogResult.OK;
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
			continuebeta=true;
			DialogResult=DialogResult.OK;
		}
	}
}
