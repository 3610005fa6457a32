using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace VisionUpdate
{
	/// <summary>
	/// Lists the modules in dataSet1 (columns module and description) as "description (module)" to be checked
	/// for download; continueform is set when the user goes on.
	/// </summary>
	public class verifyproducts : System.Windows.Forms.Form
	{
		public System.Data.DataSet dataSet1;
		public System.Windows.Forms.CheckedListBox checkedListBox1;
		public bool continueform=false;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;

		public verifyproducts()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.dataSet1 = new System.Data.DataSet();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.label1 = new System.Windows.Forms.Label();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
			this.SuspendLayout();
			//
			// dataSet1
			//
			this.dataSet1.DataSetName = "NewDataSet";
			//
			// label1
			//
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 16);
			this.label1.Text = "Check the modules to download:";
			//
			// checkedListBox1
			//
			this.checkedListBox1.CheckOnClick = true;
			this.checkedListBox1.Location = new System.Drawing.Point(8, 32);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(320, 124);
			this.checkedListBox1.TabIndex = 0;
			//
			// button1
			//
			this.button1.Location = new System.Drawing.Point(172, 168);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(75, 23);
			this.button1.TabIndex = 1;
			this.button1.Text = "Download";
			this.button1.Click += new System.EventHandler(this.button1_Click);
			//
			// button2
			//
			this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button2.Location = new System.Drawing.Point(253, 168);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(75, 23);
			this.button2.TabIndex = 2;
			this.button2.Text = "Cancel";
			//
			// verifyproducts
			//
			this.CancelButton = this.button2;
			this.ClientSize = new System.Drawing.Size(336, 200);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.checkedListBox1);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "verifyproducts";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Additional Products";
			this.Load += new System.EventHandler(this.verifyproducts_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
			this.ResumeLayout(false);
		}

		private void verifyproducts_Load(object sender, System.EventArgs e)
		{
			checkedListBox1.Items.Clear();
			if(dataSet1.Tables.Count > 0)
			{
				foreach(DataRow dr in dataSet1.Tables[0].Rows)
				{
					checkedListBox1.Items.Add(dr["description"] + " (" + dr["module"] + ")");
				}
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			continueform=true;
			DialogResult=DialogResult.OK;
		}
	}
}
