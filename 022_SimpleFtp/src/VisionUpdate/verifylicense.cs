using System;
using System.Drawing;
using System.Windows.Forms;

namespace VisionUpdate
{
	/// <summary>
	/// The licence agreement; continueform is set when the user accepts it.
	/// </summary>
	public class verifylicense : System.Windows.Forms.Form
	{
		public bool continueform=false;

		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;

		public verifylicense()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// textBox1
			//
			this.textBox1.Location = new System.Drawing.Point(8, 8);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(376, 160);
			this.textBox1.Text = "ALVORIA Vision is licensed, not sold. The update is covered by the licence agreement of your subscription. Click \"I Accept\" to accept it and continue.";
			//
			// button1
			//
			this.button1.Location = new System.Drawing.Point(208, 176);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(85, 23);
			this.button1.TabIndex = 0;
			this.button1.Text = "I Accept";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			//
			// button2
			//
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(299, 176);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(85, 23);
			this.button2.TabIndex = 1;
			this.button2.Text = "I Decline";
			//
			// verifylicense
			//
			this.CancelButton = this.button2;
			this.ClientSize = new System.Drawing.Size(392, 208);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.textBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "verifylicense";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "License Agreement";
			this.ResumeLayout(false);
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			continueform=true;
			DialogResult=DialogResult.OK;
		}
	}
}
