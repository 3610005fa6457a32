/*
 * Runs a Windows Forms updater that, one timer tick after the form loads, probes the update server
 * over HTTP, checks the stored account through the VConnect service, and then lets the user
 * upgrade the installed executable and download extra modules. The account, password and installed
 * version come from vauth.xml in the parent directory. When no version is found there, they come
 * from registry keys instead, and the file is rewritten. An upgrade asks the server to build a
 * patch from the local version to the chosen stable or beta version, downloads it, applies it with
 * an external delta tool, and compares the result's size with the server's figure. If any step
 * fails, it downloads the whole executable instead. Success records the version on the server and
 * writes the new executable name into vlauncher.txt, which getexefile reads back; label3 serves
 * throughout as a running log.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using VisionUpdate.vconnect;
using System.Xml;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Net;
using SimpleFtp;

namespace VisionUpdate
{
	/// <summary>
	/// The form is both the whole user interface and the program's entry point; every step runs
	/// synchronously on the UI thread, kept responsive by rfresh pumping messages between steps.
	/// </summary>
	public class update : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.Label label3;

		private System.Windows.Forms.LinkLabel linkLabel2;

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Product code passed to GetCurrentVer and SetCurrentVer for the stable release line.
		/// </summary>
		private string software = "PTMVISION";
		/// <summary>
		/// Product code used to fetch the beta version offered alongside the stable one.
		/// </summary>
		private string betasoftware = "VISIONBETA";
		/// <summary>
		/// Product code sent to ValidateProduct; the account must return a result containing "Auth"
		/// for this product before any patching starts.
		/// </summary>
		private string micro = "VISIONMICRO";
		/// <summary>
		/// Filled by load_xml, by the registry fallback, or live by namechanged while the account
		/// dialog is open; create_xml writes it back to vauth.xml.
		/// </summary>
		private string updaccount;
		/// <summary>
		/// Same sources and lifetime as updaccount, updated live by passchanged.
		/// </summary>
		private string updpass;
		/// <summary>
		/// Dotted version of the installed program, for example "2.3.15"; empty means unknown,
		/// which sends the constructor to the registry.
		/// </summary>
		private string current_version="";
		/// <summary>
		/// Set from IntPtr.Size in the constructor.
		/// </summary>
		private bool is64bit=false;

		/// <summary>
		/// Proxy for every server call: account checks, version lookups, patch creation, file sizes
		/// and module lists; its Timeout is raised only around createpatch.
		/// </summary>
		private VConnect vconnect = new VConnect();
		private System.Windows.Forms.Button button1;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.Button button3;
		/// <summary>
		/// A new document is assigned after each save, so every create_xml call builds from an
		/// empty one.
		/// </summary>
		private XmlDocument authdoc =new XmlDocument();
		/// <summary>
		/// Holds the current account dialog so namechanged and passchanged can read its text boxes;
		/// Verify replaces it on each call.
		/// </summary>
		private verifyaccount verify;
		private System.Windows.Forms.Timer timer2;
		private System.Windows.Forms.LinkLabel linkLabel3;
		private System.Windows.Forms.PictureBox pictureBox1;

		private SimpleFtp.FtpClient client=new FtpClient();

		private System.Data.DataSet dataSet1;


		#region StandardEnd

		public update()
		{
			try
			{
				InitializeComponent();

				Microsoft.Win32.RegistryKey myKey;
				Microsoft.Win32.RegistryKey myKey2;

				Microsoft.Win32.RegistryKey os=Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node");

				is64bit=false;

				// The relative path resolves against the working directory, so the updater must be
				// started from a folder directly below the install directory.
				if(File.Exists(@"..\vauth.xml"))
				{
					load_xml();
					// IntPtr.Size reports the bitness of the process, 4 bytes for a 32-bit process
					// and 8 for a 64-bit one.
					if (System.IntPtr.Size == 4)
					{
						label3.Text=label3.Text + "\nRunning on 32bit OS.";
						is64bit=false;
                       
					}
					else
					{
						label3.Text=label3.Text + "\nRunning on 64bit OS.";
						is64bit=true;
						
					}
				}

				// Empty when vauth.xml is absent or load_xml could not read a vVer element; only
				// then are the registry keys consulted.
				if(current_version!=null && current_version!=String.Empty )
				{
                    
				}
				else
				{

					if (System.IntPtr.Size == 4)
					{
						label3.Text=label3.Text + "\nRunning on 32bit OS.";
						is64bit=false;

						// A missing key is created so the GetValue calls below always have a key
						// to read; creating under LocalMachine can throw without write rights, and
						// the catch blocks at the end then leave the fields as they were.
						myKey=Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Eltalio Corp\ALVORIA Vision");
						if(myKey==null)
						{
							myKey =Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Eltalio Corp\ALVORIA Vision");
						}

						myKey2=Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Eltalio Corp\Micro Updater");
						if(myKey2==null)
						{
							myKey2 =Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Eltalio Corp\Micro Updater");
						}
                        
					}
					else
					{
						label3.Text=label3.Text + "\nRunning on 64bit OS.";
						is64bit=true;
						// A 64-bit process reads the Wow6432Node branch explicitly, where keys
						// written by 32-bit programs are kept.
						myKey=Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Eltalio Corp\ALVORIA Vision");
						if(myKey==null)
						{
							myKey =Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Wow6432Node\Eltalio Corp\ALVORIA Vision");
						}

						myKey2=Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\Eltalio Corp\Micro Updater");
						if(myKey2==null)
						{
							myKey2 =Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\Wow6432Node\Eltalio Corp\Micro Updater");
						}
					}


                
					if(myKey.GetValue("version")!=null)
					{
						current_version=myKey.GetValue("version").ToString();
					}
					else
					{
						current_version="";
					}

					// Username and password are assigned only when the values exist; otherwise the
					// fields stay null, create_xml's Trim throws, and the NullReferenceException
					// catch leaves vauth.xml unwritten.
					if(myKey2.GetValue("username")!=null)
					{
						updaccount=myKey2.GetValue("username").ToString();
					}

					if (myKey2.GetValue("password")!=null)
					{
						updpass=myKey2.GetValue("password").ToString();
					}
					myKey.Close();
					myKey2.Close();

					// Saving here means the next start finds a vVer in vauth.xml and skips the
					// registry.
					bool success=create_xml(updaccount,updpass);


				}
			}
			catch(NullReferenceException)
			{

			}
			catch(System.Exception)
			{
			}


		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(update));
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.label1 = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.label3 = new System.Windows.Forms.Label();
			this.linkLabel2 = new System.Windows.Forms.LinkLabel();
			this.button1 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.timer2 = new System.Windows.Forms.Timer(this.components);
			this.linkLabel3 = new System.Windows.Forms.LinkLabel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.dataSet1 = new System.Data.DataSet();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).BeginInit();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar1.Location = new System.Drawing.Point(64, 368);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(424, 24);
			this.progressBar1.TabIndex = 0;
			this.progressBar1.Visible = false;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
			this.label1.Location = new System.Drawing.Point(60, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(448, 32);
			this.label1.TabIndex = 1;
			this.label1.Text = "Please wait while we verify your account.....";
			this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.ForeColor = System.Drawing.SystemColors.ControlLight;
			this.label2.Location = new System.Drawing.Point(200, 224);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(152, 17);
			this.label2.TabIndex = 3;
			this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.label2.Visible = false;
			// 
			// linkLabel1
			// 
			this.linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.linkLabel1.BackColor = System.Drawing.Color.Transparent;
			this.linkLabel1.DisabledLinkColor = System.Drawing.Color.White;
			this.linkLabel1.Enabled = false;
			this.linkLabel1.LinkColor = System.Drawing.Color.Blue;
			this.linkLabel1.Location = new System.Drawing.Point(472, 408);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(100, 16);
			this.linkLabel1.TabIndex = 4;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Please wait...";
			this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// label3
			// 
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label3.BackColor = System.Drawing.Color.LightGray;
			this.label3.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.label3.Location = new System.Drawing.Point(0, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(576, 309);
			this.label3.TabIndex = 5;
			this.label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// linkLabel2
			// 
			this.linkLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.linkLabel2.BackColor = System.Drawing.Color.Transparent;
			this.linkLabel2.DisabledLinkColor = System.Drawing.Color.White;
			this.linkLabel2.LinkColor = System.Drawing.Color.White;
			this.linkLabel2.Location = new System.Drawing.Point(480, 2);
			this.linkLabel2.Name = "linkLabel2";
			this.linkLabel2.Size = new System.Drawing.Size(100, 16);
			this.linkLabel2.TabIndex = 6;
			this.linkLabel2.TabStop = true;
			this.linkLabel2.Text = "Verify Account";
			this.linkLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
			// 
			// button1
			// 
			this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button1.Location = new System.Drawing.Point(488, 128);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(80, 23);
			this.button1.TabIndex = 7;
			this.button1.Text = "button1";
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.button1_Click_1);
			// 
			// button2
			// 
			this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button2.Location = new System.Drawing.Point(488, 152);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(80, 23);
			this.button2.TabIndex = 8;
			this.button2.Text = "Create Patch";
			this.button2.Visible = false;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button3
			// 
			this.button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.button3.Location = new System.Drawing.Point(488, 176);
			this.button3.Name = "button3";
			this.button3.Size = new System.Drawing.Size(80, 24);
			this.button3.TabIndex = 9;
			this.button3.Text = "Patch Exe";
			this.button3.Visible = false;
			this.button3.Click += new System.EventHandler(this.button3_Click);
			// 
			// timer2
			// 
			this.timer2.Interval = 300;
			this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
			// 
			// linkLabel3
			// 
			this.linkLabel3.BackColor = System.Drawing.Color.Transparent;
			this.linkLabel3.DisabledLinkColor = System.Drawing.Color.White;
			this.linkLabel3.Enabled = false;
			this.linkLabel3.LinkColor = System.Drawing.Color.White;
			this.linkLabel3.Location = new System.Drawing.Point(488, 24);
			this.linkLabel3.Name = "linkLabel3";
			this.linkLabel3.Size = new System.Drawing.Size(88, 16);
			this.linkLabel3.TabIndex = 10;
			this.linkLabel3.TabStop = true;
			this.linkLabel3.Text = "Check Modules";
			this.linkLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.linkLabel3.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel3_LinkClicked_1);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(58, 56);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 11;
			this.pictureBox1.TabStop = false;
			// 
			// dataSet1
			// 
			this.dataSet1.DataSetName = "NewDataSet";
			// 
			// update
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.ClientSize = new System.Drawing.Size(576, 430);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.linkLabel3);
			this.Controls.Add(this.button3);
			this.Controls.Add(this.button2);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.linkLabel2);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.linkLabel1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.progressBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "update";
			this.Text = "Eltalio Software Updater: ALVORIA Vision";
			this.Load += new System.EventHandler(this.update_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataSet1)).EndInit();
			this.ResumeLayout(false);

		}


		#endregion


		/// <summary>
		/// Windows Forms requires a single-threaded apartment for its message loop and the common
		/// dialogs.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Application.Run returns when this form closes, so any Close call in the code below
			// ends the program.
			Application.Run(new update());
		}




		/// <summary>
		/// Gets the executable filename we will launch
		/// </summary>
		private string getexefile()
		{

			// Reads the first line of vlauncher.txt in the parent of the working directory, the
			// same file the update path writes the new executable name to; there is no catch, so a
			// missing file throws to the caller.
			string exefilename="";
			string G_App_Root=System.IO.Directory.GetParent(System.IO.Directory.GetCurrentDirectory()).ToString();

			Application.DoEvents();

			System.IO.StreamReader file= System.IO.File.OpenText(G_App_Root + "\\" + "vlauncher.txt");
			exefilename=file.ReadLine();
			file.Close();
			Application.DoEvents();
			MessageBox.Show("Exefilename: = " + exefilename);
			return exefilename;


		}

		/// <summary>
		/// Load form event
		/// </summary>
		private void update_Load(object sender, System.EventArgs e)
		{
			// timer1 has a 1000 ms interval, so connect starts about a second after the form first
			// appears.
			timer1.Enabled=true;
		}

		// Handle delta max events
		private void DeltaMAX_OnProgress(double dPctComplete)
		{
			// The percentage is truncated to int; the bar's Maximum is the default 100, so a value
			// outside 0 to 100 throws ArgumentOutOfRangeException.
			progressBar1.Value=(int)dPctComplete;
			Application.DoEvents();
		}


		// Handle delta max events
		private void DeltaMAX_OnMessage(int nMessage)
		{
			Application.DoEvents();

		}

		/// <summary>
		/// Startup sequence. First it probes the server, then authenticates. It enables "Check
		/// Updates" and "Check Modules", and finally compares the updater's own version with the
		/// server's. On failure it turns linkLabel1 into a Quit link.
		/// </summary>
		private void connect()
		{
			if(IsConnectionAvailable("http://updates.vendor.example/"))
			{
				label3.Text=label3.Text + "\nConnection established to eltalio.";
				// authenticate can Close the form after three failed attempts; the IsDisposed
				// check stops the code from touching disposed controls, which would throw
				// ObjectDisposedException.
				authenticate();
				if(IsDisposed)
				{
					return;
				}
				linkLabel1.Text="Check Updates";
				linkLabel1.Enabled=true;
				linkLabel1.Update();
				label1.Text="Account authorized.  You may proceed to update";
				label3.Text=label3.Text + "\nLogged on using account " + updaccount + ".";
				if (label3.Text==null)
				{
					label3.Text="";
				}

				linkLabel3.Enabled=true;

		
				try
				{

					// Application.ProductVersion is the updater's own version; Version needs two
					// to four numeric parts, so a malformed server string throws and is shown by
					// the catch below.
					string currentversion = Application.ProductVersion;
					Version localversion = new Version( currentversion );
					Version serverversion = new Version(vconnect.getversion());

					// Example: local 1.0.5 and server 1.0.6 compare as newer, so updatelib
					// downloads and starts the replacement updater and closes this form.
					if(serverversion > localversion)
					{
						label3.Text="";
						label1.Text="An update for the updater is required.";
						updatelib();			
					}
				}
				catch(System.Exception e)
				{
					MessageBox.Show(e.Message + "\n" + e.ToString());
				}


			}
			else
			{
		
				// Offline branch: setting the link text to "Quit" makes linkLabel1_LinkClicked run
				// cleanup and exit instead of updating.
				MessageBox.Show(this,"Cannot connect to download server.  Please check your internet connection and try again later.","Server unavailable..",MessageBoxButtons.OK,MessageBoxIcon.Warning);
				label3.Text="\nCannot access download server.  Please contact support.";

				linkLabel1.Enabled=true;
				linkLabel1.Text="Quit";
				rfresh();
			}


		}

		/// <summary>
		/// Performs the same credential check and three-attempt loop as authenticate.
		/// </summary>
		private void proceed()
		{
			int i=0;

			if (vconnect.ValidateCustomer(updaccount)!="Found" || vconnect.ValidatePassword(updaccount,updpass)!="Authenticated")
			{
				MessageBox.Show(this,"Your account and/or password are incorrect");
				do
				{
					i=i+1;
				}while(!Verify() && i < 3);
			}

			if (i==3 && (vconnect.ValidateCustomer(updaccount)!="Found" || vconnect.ValidatePassword(updaccount,updpass)!="Authenticated"))
			{
				MessageBox.Show(this,"To many failed attempts, we will now exit the program!","Security Warning!",MessageBoxButtons.OK,MessageBoxIcon.Hand);
				Close();
			}
		}

		/// <summary>
		/// i counts account dialogs. It stays 0 when the stored credentials pass, so the exit
		/// branch is skipped. Example: failing three dialogs leaves i at 3, the re-check fails, and
		/// the form closes; succeeding on the second dialog stops the loop at i=2. Each Validate
		/// call is a separate server round trip.
		/// </summary>
		private void authenticate()
		{
			int i=0;
			if (vconnect.ValidateCustomer(updaccount)!="Found" || vconnect.ValidatePassword(updaccount,updpass)!="Authenticated")
			{
				MessageBox.Show(this,"Your account and/or password are incorrect");
				do
				{
					i=i+1;
				}while(!Verify() && i<3);
			}

			if (i==3 && (vconnect.ValidateCustomer(updaccount)!="Found" || vconnect.ValidatePassword(updaccount,updpass)!="Authenticated"))
			{
				MessageBox.Show(this,"To many failed attempts, we will now exit the program!","Security Warning!",MessageBoxButtons.OK,MessageBoxIcon.Hand);
				Close();
			}
		}


		/// <summary>
		/// Pumps pending messages and repaints, so log text appears during long synchronous work;
		/// DoEvents can also deliver clicks, which is why the update link is disabled while it
		/// runs.
		/// </summary>
		private void rfresh()
		{
			Application.DoEvents();
			Refresh();
			Update();
		}

		/// <summary>
		/// The timer is disabled before connect so its blocking calls and dialogs run only once and
		/// are not re-entered by the next tick.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled=false;
			connect();
		}

		/// <summary>
		/// Returns an empty string when the file does not exist; otherwise returns the version
		/// resource's FileVersion text.
		/// </summary>
		private string getfileversion(string cFilename)
		{
			string t="";
			if(File.Exists(cFilename))
			{
				FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(cFilename);
				t=fvi.FileVersion;
			}
			return t;
		}

		/// <summary>
		/// Downloads file_uri into destpath through FileDownloader and returns false on any
		/// exception. Errors whose message contains "404" are dropped silently; all others are
		/// shown.
		/// </summary>
		private bool downloadfile(string file_uri,string destpath)
		{
			try
			{
				string dfile="";
				string[] urisegs=file_uri.Split('/');
				
				for(int i=1;i<=urisegs.GetUpperBound(0);i++)
				{
					dfile=destpath + "\\" + urisegs[i].ToString().Trim();
				}

				label3.Text=label3.Text + "\nDownloading " + file_uri;
				label3.Update();

				CodeProject.Downloader.FileDownloader downloader=new CodeProject.Downloader.FileDownloader();
                // Any earlier copy of the target is removed before the download writes into
                // destpath.
                if (File.Exists(dfile)) { File.Delete(dfile); }
				// Handlers are attached to a fresh downloader on each call, so progress and
				// completion events reach this form's bar and log.
				downloader.DownloadComplete+=new EventHandler(downloader_DownloadedComplete);
				downloader.ProgressChanged+=new global::CodeProject.Downloader.DownloadProgressHandler(downloader_ProgressChanged);
				downloader.Download(file_uri,destpath);
				rfresh();

				

				return true;
			}
			catch(Exception e)
			{
				if(e.Message.Contains("404"))
				{
				}
				else
				{
					MessageBox.Show(this,e.Message);
				}
				return false;
			}
		}


		/// <summary>
		/// Uses the same FileDownloader over the given URI as downloadfile; the only difference is
		/// that every exception, 404 included, is shown to the user.
		/// </summary>
		private bool ftpdownloadfile(string file_uri,string destpath)
		{
			try
			{
				string dfile="";
				string[] urisegs=file_uri.Split('/');
				
				for(int i=1;i<=urisegs.GetUpperBound(0);i++)
				{
					dfile=destpath + "\\" + urisegs[i].ToString().Trim();
				}

				label3.Text=label3.Text + "\nDownloading " + file_uri;
				label3.Update();

				
				CodeProject.Downloader.FileDownloader downloader=new CodeProject.Downloader.FileDownloader();
				if (File.Exists(dfile)){File.Delete(dfile);}
				else {}
				downloader.DownloadComplete+=new EventHandler(downloader_DownloadedComplete);
				downloader.ProgressChanged+=new global::CodeProject.Downloader.DownloadProgressHandler(downloader_ProgressChanged);

				downloader.Download(file_uri,destpath);


				rfresh();

				return true;
			}
			catch(Exception e)
			{
				MessageBox.Show(this,e.Message);
				return false;
			}
		}

		/// <summary>
		/// The first progress event makes the bar and percentage label visible; the repaint is done
		/// only when the percentage changed, which limits redraws on frequent events.
		/// </summary>
		private void downloader_ProgressChanged(object sender, CodeProject.Downloader.DownloadEventArgs e)
		{
			int iCurrentPercentage=progressBar1.Value;
			if(!this.progressBar1.Visible)
			{
				progressBar1.Visible=true;
				label2.Visible=true;
			}


			if(iCurrentPercentage!=e.PercentDone)
			{
				progressBar1.Value=(int)e.PercentDone;
			}
			// Set some extra information values in the UI
			label2.Text=e.PercentDone.ToString() + "% Complete";

			// update screen if value changed
			if(iCurrentPercentage!=e.PercentDone)
			{
				label2.Update();
				progressBar1.Update();
				rfresh();
			}

		}

		/// <summary>
		/// Hides the progress controls again so the next download starts from a clean display.
		/// </summary>
		private void downloader_DownloadedComplete(object sender, EventArgs e)
		{
			// Reset the UI, as we have finished the download
			this.progressBar1.Visible=false;
			this.label2.Visible=false;
			label3.Text=label3.Text + "\nDownload Complete.";
			label3.Update();
			label3.Update();
			progressBar1.Update();
			rfresh();
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The link does two jobs, chosen by its text. "Quit" cleans up the update folders and
		/// exits. Any other text runs the whole update: credential check, version choice, licence,
		/// patch or full download, then module offers.
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if (linkLabel1.Text =="Quit")
			{
				cleanup();
				Application.Exit();
				Close();
				
			}
			else
			{
				label1.Text="Please wait while we update your software..";
				label1.Update();
				linkLabel1.Text="Please wait...";
				linkLabel1.Enabled=false;
				linkLabel1.Update();

				// Credentials are checked again because they may have changed since startup; after
				// three rejected dialogs the link is restored and nothing is updated.
				if (vconnect.ValidateCustomer(updaccount)!="Found" || vconnect.ValidatePassword(updaccount,updpass)!="Authenticated")
				{
					MessageBox.Show("Your account and/or password are incorrect");
					int tries=0;
					bool verified;
					do
					{

						tries=tries+1;
						verified=Verify();
					}while(!verified && tries<3);
					if(!verified)
					{
						linkLabel1.Text="Check Updates";
						linkLabel1.Enabled=true;
						linkLabel1.Update();
						return;
					}

				}


				// The local copy shadows the field with the same value.
				string current_version=this.current_version;
				string lastversion=vconnect.GetCurrentVer(software);
				string betaversion=vconnect.GetCurrentVer(betasoftware);

				string [] aCurrentVersion=new string[0];	
				string [] aLastVersion=new string[0];
				string [] aBetaVersion=new string[0];

				// Splitting into at most three parts leaves any further dots in the last part.
				// Example: "2.3.15" gives revision 3 and change 15. Missing local parts count as
				// 0, while a server version with fewer than three parts throws on indexing.
				aCurrentVersion=current_version.Split(".".ToCharArray(),3);
				aLastVersion=lastversion.Split(".".ToCharArray(),3);
				aBetaVersion=betaversion.Split(".".ToCharArray(),3);

				int iCurRev=aCurrentVersion.Length>1 ? Convert.ToInt16(aCurrentVersion[1]) : 0;
				int iLastRev=Convert.ToInt16(aLastVersion[1]);
				int iCurChg=aCurrentVersion.Length>2 ? Convert.ToInt16(aCurrentVersion[2]) : 0;
				int iLastChg=Convert.ToInt16(aLastVersion[2]);
				

				
				
				// Versions containing "1.1." use verifyversion2, all others verifyversion. Both
				// dialogs get the same values: their currentversion property receives the server's
				// stable version and lastversion the local one. The non-short-circuit | and & give
				// the same result as || and && here.
				if(current_version.Contains("1.1.") | lastversion.Contains("1.1.") )
				{
					verifyversion2 vv2=new verifyversion2();
					vv2.currentversion=lastversion;
					vv2.lastversion=current_version;
					vv2.betaversion=betaversion;
					vv2.continueform=false;
					vv2.continuebeta=false;
					vv2.ShowDialog(this);

					// The dialog sets continueform to take the stable version or continuebeta to
					// take the beta; leaving both false cancels the update.
					if(!vv2.continueform & !vv2.continuebeta)
					{
						linkLabel1.Text="Check Updates";
						linkLabel1.Enabled=true;
						linkLabel1.Update();
						return;
					}

					if(vv2.continuebeta)
					{

						// Choosing beta replaces the target version and its revision and change
						// numbers, so all later steps use the beta.
						lastversion=betaversion;
						iLastRev=Convert.ToInt16(aBetaVersion[1]);
						iLastChg=Convert.ToInt16(aBetaVersion[2]);

					}


				}
				else
				{
					verifyversion vv=new verifyversion();

					vv.currentversion=lastversion;
					vv.lastversion=current_version;
					vv.betaversion=betaversion;
					vv.continueform=false;
					vv.continuebeta=false;
					vv.ShowDialog(this);
			
					if(!vv.continueform & !vv.continuebeta)
					{
						linkLabel1.Text="Check Updates";
						linkLabel1.Enabled=true;
						linkLabel1.Update();
						return;
					}

					if(vv.continuebeta)
					{

						lastversion=betaversion;
						iLastRev=Convert.ToInt16(aBetaVersion[1]);
						iLastChg=Convert.ToInt16(aBetaVersion[2]);

					}
				}


				// Equal versions after trimming mean there is nothing to install.
				if (current_version.Trim()==lastversion.Trim())
				{
					MessageBox.Show("You are already on that version.  Update will cancel.");
					linkLabel1.Text="Check Updates";
					linkLabel1.Enabled=true;
					linkLabel1.Update();
				}
				else
				{
					// check if license agreement has been accepted

                    verifylicense vl = new verifylicense();
                    vl.continueform=false;

                    vl.ShowDialog(this);

                    // Declining the licence restores "Check Updates" rather than Quit, so the user
                    // can retry.
                    if(vl.continueform==false)
                    {
                        linkLabel1.Text="Check Updates";
                        linkLabel1.Enabled=true;
                        linkLabel1.Update();
                    }
                    else
                    {



					label3.Text=label3.Text + "\nLocal version is " + current_version + ".";



					// upgrade available
					string accountresult=vconnect.ValidateProduct(updaccount,micro);	


					// Any result containing "Auth" counts as authorised; anything else is logged
					// verbatim and no patch is attempted.
					if(accountresult.IndexOf("Auth") >= 0)
					{	
						label3.Text=label3.Text + "\nAccount status is " + accountresult + ".";
						label3.Text=label3.Text + "\nRemote version is " + lastversion +".";	

						rfresh();

						bool patched=false;



						// create the patch
						if (iCurRev > iLastRev && (!current_version.Contains("1.1.") && !lastversion.Contains("1.1.")) )
						{
							label3.Text=label3.Text + "\nYou are running on an extremely new revision.  Please do a full update.";
							rfresh();
						}
						else
						{
							label3.Text=label3.Text + "\nPlease wait while update files are downloaded.";
							// timer2 calls rfresh every 300 ms and is switched on only around the
							// patch request.
							timer2.Enabled=true;
							rfresh();

							label3.Text=label3.Text + "\nCreating patch from " + current_version + " to " + lastversion + ".";

							rfresh();
							// Building the patch can take much longer than other calls, so the
							// timeout is raised to 300000 ms (five minutes) and then set back to
							// 100000 ms.
							vconnect.Timeout=300000;
							string patchname=vconnect.createpatch(current_version,lastversion);
							vconnect.Timeout=100000;

							label3.Text=label3.Text + "\nServer responded with " + patchname + ".";

							rfresh();


							timer2.Enabled=false;

							rfresh();
							string patchuri="";
							string exeuri="";
							// An empty name means the server produced no patch, which leads
							// straight to the full download below.
							if(patchname != "")
							{
								label3.Text=label3.Text + "\n" + patchname + " Created.";
								exeuri="http://updates.vendor.example/VisionUpdate/Exes/" + lastversion.Replace(".","") + ".exe";
								// Only the file name of the server's returned path is kept; the
								// patch is fetched from the fixed patches folder.
								patchuri="http://updates.vendor.example/VisionUpdate/patches/" + Path.GetFileName(patchname);

								if(downloadfile(patchuri,Directory.GetCurrentDirectory()))
								{
									label3.Text=label3.Text + "\nUpdate file " + lastversion.Replace(".","") + ".exe downloaded.";

									// check for access/update exes
									string execurrent="ptmvision.exe";
									if(File.Exists(@"..\" + current_version.Replace(".","") + ".exe"))
									{
										execurrent=current_version.Replace(".","") + ".exe";
									}

									// The target name has the dots removed, for example 2.4.1
									// becomes 241.exe, and patch resolves it against the updater's
									// working directory.
									if(patch("..\\" + execurrent,Directory.GetCurrentDirectory() + "\\" + Path.GetFileName(patchname),lastversion.Replace(".","") + ".exe"))
									{



										string exepatch=Directory.GetCurrentDirectory() + "\\" + lastversion.Replace(".","") + ".exe";

										if(File.Exists(exepatch))
										{

											// The server's size string must equal the local byte
											// count as text; on mismatch both the output and the
											// patch file are deleted, so the full-download
											// fallback starts clean.
											string cFileSize=vconnect.GetFileSize(lastversion);
											FileInfo filePatch=new FileInfo(exepatch);
											string cLocalFileSize=filePatch.Length.ToString();
											
											if(cFileSize==cLocalFileSize)
											{
												patched=true;
											}
											else
											{
												File.Delete(exepatch);
												if(File.Exists(Directory.GetCurrentDirectory() + "\\" + Path.GetFileName(patchname)))
												{
													File.Delete(Directory.GetCurrentDirectory() + "\\" + Path.GetFileName(patchname));
												}
												MessageBox.Show("A problem occured downloading and patching your executable.  Please make sure your antivirus is setup to exclude ALVORIA Vision paths and executables and try again");
												patched=false;
											}

                                        


										}
										else
										{
											patched=false;
										}

										
										if(patched)
										{

											// Records the installed version on the server for this
											// account before any local launcher files are touched.
											vconnect.SetCurrentVer(updaccount,software,lastversion);


											try
											{
												// vlauncher.txt in the install directory now names
												// the new executable, for example 241.exe, and
												// getexefile reads this name.
												StreamWriter fileVersion=new StreamWriter(Directory.GetParent(Directory.GetCurrentDirectory()) + "/vlauncher.txt");
												fileVersion.WriteLine(lastversion.Replace(".","") + ".exe");
												fileVersion.Close();

											}
											catch(System.Exception ex)
											{
												MessageBox.Show(this,"The launcher file vlauncher.txt could not be updated, so the previous version may still start: " + ex.Message);
											}
											
											// The launcher is looked for in the updater's
											// directory and fetched only if absent.
											if(!System.IO.File.Exists(System.IO.Directory.GetCurrentDirectory() + @"/vlauncher.exe"))
											{
												getlauncher();
											}

											try
											{
												// Copies from updates\ under the install directory
												// to the install directory, which matches where the
												// executable was written only when the updater runs
												// from that updates folder. File.Copy without
												// overwrite throws if the target exists, and that is
												// ignored.
												File.Copy(Directory.GetParent(Directory.GetCurrentDirectory()) + @"/updates/" + lastversion.Replace(".","") + ".EXE",Directory.GetParent(Directory.GetCurrentDirectory()) + @"/" + lastversion.Replace(".","") + ".EXE");
											}
											catch(System.Exception)
											{
											}






											try
											{
												// label3 is reset here, so the log restarts with the
												// release-notes download into the updates folder.
												label3.Text="\nDownloading http://updates.vendor.example/VisionUpdate/updates.txt";
												string cDownloadFile="http://updates.vendor.example/VisionUpdate/updates.txt";

												if(ftpdownloadfile(cDownloadFile,Directory.GetParent(Directory.GetCurrentDirectory()) + @"/updates"))
												{
													label3.Text=label3.Text + "\nUpdate Notes downloaded successfully!";
												}
												else
												{	
													label3.Text=label3.Text + "\nProblems occured downloading the update notes";
												}
											}
											catch(Exception d)
											{
											}


										}

									}
									else
									{
										label3.Text=label3.Text + "\nSystem could not be patched.";
										patched=false;


									}
								}
								else
								{
									label3.Text=label3.Text + "\nPatch file could not be downloaded";
									patched=false;
								}



							}
							else
							{
								label3.Text=label3.Text + "\nAn error occured dowloading the patchfile";
								patched=false;
							}

							// Reached when the patch could not be created, downloaded, applied or
							// size-checked; the whole executable is fetched and checked in the
							// same way.
							if(!patched)
							{
								// download entire thing since we cannot patch it

								

								bool downloaded=false;


								exeuri="http://updates.vendor.example/VisionUpdate/Exes/" + lastversion.Replace(".","") + ".exe";
								if(downloadfile(exeuri,Directory.GetCurrentDirectory()))
								{
									string exepatch=Directory.GetCurrentDirectory() + "\\" + lastversion.Replace(".","") + ".exe";

									if(File.Exists(exepatch))
									{

										string cFileSize=vconnect.GetFileSize(lastversion);
										FileInfo filePatch=new FileInfo(exepatch);
										string cLocalFileSize=filePatch.Length.ToString();
											
										if(cFileSize==cLocalFileSize)
										{
											downloaded=true;
										}
										else
										{
											MessageBox.Show("A problem occured downloading the executable.  Please make sure your antivirus is setup to exclude ALVORIA Vision paths and executables and try again");
											File.Delete(exepatch);
											downloaded=false;
										}


									}
									else
									{
										downloaded=false;
									}

									if(downloaded)
									{
										vconnect.SetCurrentVer(updaccount,software,lastversion);

										if(!System.IO.File.Exists(System.IO.Directory.GetCurrentDirectory() + @"/vlauncher.exe"))
										{
											getlauncher();
										}

										try
										{
											StreamWriter fileVersion=new StreamWriter(Directory.GetParent(Directory.GetCurrentDirectory()) + "/vlauncher.txt");
											fileVersion.WriteLine(lastversion.Replace(".","") + ".exe");
											fileVersion.Close();

										}
										catch(System.Exception ex)
										{
											MessageBox.Show(this,"The launcher file vlauncher.txt could not be updated, so the previous version may still start: " + ex.Message);
										}

										try
										{
											File.Copy(Directory.GetParent(Directory.GetCurrentDirectory()) + @"/updates/" + lastversion.Replace(".","") + ".EXE",Directory.GetParent(Directory.GetCurrentDirectory()) + @"/" + lastversion.Replace(".","") + ".EXE");
										}
										catch(System.Exception )
										{
										}
									}
									
								}
								
							}



						}


					}
					else
					{
						label3.Text="\nYour account status cannot be verified.  Please contact support.";
						label3.Text=label3.Text + "\n" + accountresult;




					}
					
					// Module offers follow every accepted licence, whether or not the executable
					// was updated, and the link then becomes Quit.
					chkproducts();

					linkLabel1.Enabled=true;
					linkLabel1.Text="Quit";
					rfresh();
                    }

				}
			}
		}

		/// <summary>
		/// Fetches vlauncher.exe into the working directory and checks its size against the
		/// server's "vlauncher" entry. Only then does it copy the file, with overwrite, from
		/// updates\ into the install directory. It returns true only when the sizes match.
		/// </summary>
		private bool getlauncher()
		{
			bool downloaded=false;
			string exeuri="http://updates.vendor.example/VisionUpdate/Exes/vlauncher.exe";
			if(downloadfile(exeuri,Directory.GetCurrentDirectory()))
			{
				string exepatch=Directory.GetCurrentDirectory() + "\\vlauncher.exe";

				if(File.Exists(exepatch))
				{

					string cFileSize=vconnect.GetFileSize("vlauncher");
					FileInfo filePatch=new FileInfo(exepatch);
					string cLocalFileSize=filePatch.Length.ToString();
											
					if(cFileSize==cLocalFileSize)
					{
						downloaded=true;
					}
					else
					{
						MessageBox.Show("A problem occured downloading the v2 launcher.  Please make sure your antivirus is setup to exclude ALVORIA Vision paths and executables and try again");
						File.Delete(exepatch);
						downloaded=false;
					}


				}
				else
				{
					downloaded=false;
				}

				if(downloaded)
				{
	

					try
					{
						File.Copy(Directory.GetParent(Directory.GetCurrentDirectory()) + @"/updates/vlauncher.EXE",Directory.GetParent(Directory.GetCurrentDirectory()) + @"/vlauncher.EXE",true);
					}
					catch(System.Exception )
					{
					}
				}
									
			}
			return downloaded;
		}


		/// <summary>
		/// Runs the delta tool from the updater directory to rebuild targetfile from sourcefile and
		/// patchfile, blocking until the tool exits; success is judged only by whether the target
		/// file exists afterwards.
		/// </summary>
		bool patch(string sourcefile,string patchfile,string targetfile)
		{

			DateTime t1=System.DateTime.Now;
							
			// Paths are made absolute first because the child process's working directory is the
			// parent folder, where relative paths would point elsewhere.
			sourcefile=Path.GetFullPath(sourcefile);
			targetfile= Path.GetFullPath(targetfile);
			patchfile=Path.GetFullPath(patchfile);
			this.progressBar1.Value=0;



			Process filepatch=new Process();
			filepatch.StartInfo.WorkingDirectory=Directory.GetParent(Directory.GetCurrentDirectory()).ToString();
			filepatch.StartInfo.FileName=Directory.GetCurrentDirectory().ToString() + @"\xdelta.exe";
			// Each path is wrapped in quotes so folders containing spaces stay single arguments.
			filepatch.StartInfo.Arguments= "-d -s \"" + sourcefile + "\" \"" + patchfile + "\" \"" + targetfile + "\"";
			filepatch.StartInfo.CreateNoWindow=true;
			filepatch.StartInfo.UseShellExecute=false;
			filepatch.Start();

			filepatch.WaitForExit();





			if(File.Exists(targetfile))
			{
				return true;
			}
			else
			{
				return false;
			}

		}


		/// <summary>
		/// Applies a patch through the native ApplyPatchToFileW call with the
		/// APPLY_OPTION_FAIL_IF_CLOSE flag, returning its success as a bool.
		/// </summary>
		public bool ApplyPatch(string patchFile, string baseFile, string targetFile)
		{
			bool success=NativeMethods.ApplyPatchToFileW(patchFile,baseFile,targetFile,(uint)NativeMethods.APPLY_OPTION_FLAGS.APPLY_OPTION_FAIL_IF_CLOSE );
			if(!success)
			{
				uint winError = (uint)Marshal.GetLastWin32Error();
				return false;

			}

			return true;
		}



		/// <summary>
		/// Builds a patch from a single base file with the native CreatePatchFileExW, which is why
		/// the base list has exactly one entry and the count argument is 1.
		/// </summary>
		public void CreatePatchFile(string baseFile, string targetFile, string patchFile)
		{
			// Setup the PATCH_BASE_FILE_INFO_W instance
			NativeMethods.PATCH_BASE_FILE_INFO_W baseFileInfo;
			baseFileInfo = new NativeMethods.PATCH_BASE_FILE_INFO_W();
			baseFileInfo.oldFileName = baseFile;
			baseFileInfo.ignoreRangeArray = IntPtr.Zero;
			baseFileInfo.ignoreRangeCount = 0;
			baseFileInfo.retainRangeArray = IntPtr.Zero;
			baseFileInfo.retainRangeCount = 0;
			// The struct's own size is filled in because the native API reads sizeOfThisStruct to
			// know the layout it was given.
			baseFileInfo.sizeOfThisStruct = (uint)Marshal.SizeOf(baseFileInfo);

			NativeMethods.PATCH_BASE_FILE_INFO_W[] baseFileList = new NativeMethods.PATCH_BASE_FILE_INFO_W[1];
			baseFileList[0] = baseFileInfo;

			// Create the progress callback delegate
			NativeMethods.ProgressCallBack progressCallbackDelegate = new NativeMethods.ProgressCallBack(this.patchProgress);

			// Now, call the native CreatePatchFileExW method
			bool success = NativeMethods.CreatePatchFileExW(1, baseFileList, targetFile, patchFile,
				(uint)(NativeMethods.PATCH_OPTION_FLAGS.PATCH_OPTION_USE_LZX_BEST
					| NativeMethods.PATCH_OPTION_FLAGS.PATCH_OPTION_USE_LZX_LARGE
					| NativeMethods.PATCH_OPTION_FLAGS.PATCH_OPTION_NO_BINDFIX
					| NativeMethods.PATCH_OPTION_FLAGS.PATCH_OPTION_NO_LOCKFIX
					| NativeMethods.PATCH_OPTION_FLAGS.PATCH_OPTION_NO_REBASE
					| NativeMethods.PATCH_OPTION_FLAGS.PATCH_OPTION_FAIL_IF_SAME_FILE
					| NativeMethods.PATCH_OPTION_FLAGS.PATCH_OPTION_FAIL_IF_BIGGER
					| NativeMethods.PATCH_OPTION_FLAGS.PATCH_OPTION_NO_CHECKSUM
					| NativeMethods.PATCH_OPTION_FLAGS.PATCH_OPTION_NO_RESTIMEFIX
					| NativeMethods.PATCH_OPTION_FLAGS.PATCH_OPTION_NO_TIMESTAMP
					| NativeMethods.PATCH_OPTION_FLAGS.PATCH_OPTION_RESERVED1), IntPtr.Zero, progressCallbackDelegate, IntPtr.Zero);
			if (!success)
			{
			}


            
			FileInfo f=new FileInfo(patchFile);
			FileInfo fs=new FileInfo(targetFile);
			// Guards the ratio of patch size to target size against dividing by zero when the
			// target file is empty.
			if(fs.Length > 0)
			{
				decimal pct=(decimal)f.Length/(decimal)fs.Length;
			}




		}

        
		/// <summary>
		/// Returning true tells the native patch routine to keep going.
		/// </summary>
		private bool patchProgress(IntPtr context, uint currentPos, uint maxPos)
		{				

			return true;
		}

		/// <summary>
		/// Downloads Updlib.exe into the working directory and starts it through the shell, then
		/// closes this form whether or not the download worked, which ends the program.
		/// </summary>
		private void updatelib()
		{
			string exeuri="http://updates.vendor.example/VisionUpdate/Exes/Updlib.exe";

			if(ftpdownloadfile(exeuri,Directory.GetCurrentDirectory()))
			{
				string exepatch=Directory.GetCurrentDirectory() + "\\Updlib.exe";
				Process ulib=new Process();
				ulib.StartInfo.FileName=exepatch;
				ulib.StartInfo.UseShellExecute=true;
				ulib.Start();
				Close();
			}
			else
			{
				MessageBox.Show("Could not download and run updlib.exe..");
				Close();
			}
		}

		/// <summary>
		/// getplist returns XML for the account's products. The row count of its first table
		/// decides whether the verifyproducts dialog appears. Each checked item is then downloaded
		/// through download_module.
		/// </summary>
		private void chkproducts()
		{

			int iCount=0;
			// check products
			
			string installed=vconnect.getplist(updaccount);
			DataSet dsProgInstalled=new DataSet();
			if(installed != "")
			{

				dsProgInstalled.ReadXml(new StringReader(installed));

				if(dsProgInstalled.Tables.Count > 0)
				{
					iCount=dsProgInstalled.Tables[0].Rows.Count;
				}

			}

			if(iCount > 0)
			{

				verifyproducts verifyp=new verifyproducts();

				verifyp.dataSet1.ReadXml(new StringReader(installed));

				verifyp.continueform=false;

				verifyp.ShowDialog(this);
				if(verifyp.continueform)
				{

					for (int i=0;i<verifyp.checkedListBox1.CheckedItems.Count;i++)
					{
						string parsestring=verifyp.checkedListBox1.CheckedItems[i].ToString();
						// The module name is the text between the first "(" and the first ")".
						// Example: "Module A (mod1)" yields "mod1". An item without parentheses
						// gives Substring a length of -1 and throws.
						string filename=parsestring.Substring(parsestring.IndexOf("(")+1,parsestring.IndexOf(")")-parsestring.IndexOf("(")-1);
						download_module(filename);
					}

				}

			}
			else
			{
				label3.Text=label3.Text + "\nNo additional products to download";
			}


		}
		// Cleanup any file downloads, etc.
		private void cleanup()
		{

            // Deletes the Unlockme.on marker in the install directory before clearing update
            // files.
            if (File.Exists(@"..\Unlockme.on"))
                File.Delete(@"..\Unlockme.on");

			// In updates\ under the install directory, it removes names starting ES1, ending .PAT,
			// F*.TXT and 2*.EXE, compared in upper case. GetFiles throws if the folder is missing,
			// and that is not caught here.
			string[] sFiles=Directory.GetFiles(Directory.GetParent(Directory.GetCurrentDirectory()) + "\\updates");
			foreach(string file in sFiles)
			{
				try
				{
					if (Path.GetFileName(file).ToUpper().StartsWith("ES1"))
					{
						File.Delete(file);
					}
					else if (Path.GetFileName(file).ToUpper().EndsWith(".PAT"))
					{
						File.Delete(file);
					}
					else if (Path.GetFileName(file).ToUpper().EndsWith(".TXT") & Path.GetFileName(file).ToUpper().StartsWith("F"))
					{
						File.Delete(file);
					}
					else if (Path.GetFileName(file).ToUpper().EndsWith(".EXE") & Path.GetFileName(file).ToUpper().StartsWith("2"))
					{
						File.Delete(file);
					}

				}
				catch(System.Exception e)
				{
					// A failed delete is logged and the loop moves on to the next file.
					label3.Text=label3.Text + "\nError in cleanup routine:" + e.Message;

				}
			}

			// In the updater's own directory, it removes versioned executables whose names start
			// with 11 or 20.
			string[] sFileUpd=Directory.GetFiles(Directory.GetCurrentDirectory());
			foreach(string file in sFileUpd)
			{
				try
				{
					if (Path.GetFileName(file).ToUpper().EndsWith(".EXE") & Path.GetFileName(file).ToUpper().StartsWith("11"))
					{
						File.Delete(file);
					}
					else if (Path.GetFileName(file).ToUpper().EndsWith(".EXE") & Path.GetFileName(file).ToUpper().StartsWith("20"))
					{
						File.Delete(file);
					}

				}
				catch(System.Exception e)
				{
					label3.Text=label3.Text + "\nError in UPDATE cleanup routine:" + e.Message;

				}
			}

		}

		/// <summary>
		/// getpfiles returns XML rows with filename, filefrom and fileto for one module; each file
		/// is fetched from filefrom into the install directory plus fileto, and the server is
		/// notified after each successful file.
		/// </summary>
		private void download_module(string cmodule)
		{




			int iCount=0;
			// check products
			
			string installed=vconnect.getpfiles(cmodule);
			DataSet dsProgInstalled=new DataSet();
			if(installed != "")
			{

				dsProgInstalled.ReadXml(new StringReader(installed));

				if(dsProgInstalled.Tables.Count > 0)
				{
					iCount=dsProgInstalled.Tables[0].Rows.Count;
				}

			}

			if(iCount > 0)
			{

				foreach(DataRow dr in dsProgInstalled.Tables[0].Rows)
				{
					// label3 is reset for each row, so the log shows only the file currently being
					// fetched.
					label3.Text="\nDownloading " + dr["filename"];

					// Appending an empty string turns a DBNull or null column into "" instead of
					// failing.
					string filefrom=dr["filefrom"] + "";
					string fileto=dr["fileto"] + "";
					// fileto is appended directly, so it must begin with a path separator.
					// Example: "\taxtable" under C:\App gives C:\App\taxtable.
					string filedir=Directory.GetParent(Directory.GetCurrentDirectory()) + fileto;
					label3.Text=label3.Text + "\nChecking directory..";
					label3.Text=label3.Text + "\n"  + filedir.Trim();
					if(!Directory.Exists(filedir))
					{
						label3.Text=label3.Text + "\nDirectory missing...Building directory..";
						Directory.CreateDirectory(filedir);
					}

					if(ftpdownloadfile(filefrom,Directory.GetParent(Directory.GetCurrentDirectory()) + fileto))
					{

						// For tax-table destinations, the newtables.on marker is also fetched, but
						// only if it is not already in the taxtable folder.
						if(fileto.ToUpper().Contains("TAXTABLE"))
						{
							if(File.Exists(Directory.GetParent(Directory.GetCurrentDirectory()) + @"\taxtable\newtables.on"))
							{
							}
							else
							{
								ftpdownloadfile("http://updates.vendor.example/visionupdate/source/taxtable/newtables.on",Directory.GetParent(Directory.GetCurrentDirectory())+ fileto);
							}
						}
						label3.Text=label3.Text + "\nModule file downloaded successfully!";



						vconnect.notifysub(updaccount,cmodule);



					}
					else
					{	
						label3.Text=label3.Text + "\nProblems occured downloading the resource files";
					}
				}

			}


		}

		private void linkLabel2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Clearing the password makes authenticate check the account with an empty password;
			// when the server rejects it, the account dialog opens with an empty password box.
			updpass="";
			authenticate();
			
		}



		/// <summary>
		/// Treats any response as available. GetResponse throws WebException for error status
		/// codes, so a server answering with an error also counts as unavailable. The Uri is built
		/// outside the try, so a malformed address throws to the caller.
		/// </summary>
		private bool IsConnectionAvailable(string server_uri)
		{
			//create the URI object (connection address)
			Uri objUri = new Uri(server_uri);
			//create the web request object and assign connection address
			System.Net.WebRequest objWebReq = System.Net.WebRequest.Create(objUri);
			try
			{
				//try to create webresponse object to test connection
				System.Net.WebResponse objResponse = objWebReq.GetResponse();
				objResponse.Close();
				objWebReq = null;
				rfresh();
				return true;//if we get here, then the response worked.
			}
			catch(Exception ex)
			{
				//is any exception occurred, return out that the connection was not available
				objWebReq=null;
				rfresh();
				return false;
			}




		}

		/// <summary>
		/// Takes the parent of the working directory by cutting at the last backslash and reads the
		/// first line of each *.rev file there. The last file read wins, and an empty string means
		/// none was found.
		/// </summary>
		private string local_version(string cproduct)
		{
			String path=Directory.GetCurrentDirectory();
			string ppath=path.Substring(0,path.LastIndexOf("\\"));

			String[] revfile=System.IO.Directory.GetFiles(ppath,"*.rev");

			string revnum="";


			if(revfile.Length>0)
			{
				foreach(string revf in revfile)
				{
					StreamReader strrev=File.OpenText(revf);
					revnum=strrev.ReadLine();
					strrev.Close();
				}
			}


			return revnum;



		}

		/// <summary>
		/// Copies the typed name into the field on every change, so edits stay in the field even if
		/// the dialog is cancelled.
		/// </summary>
		private void namechanged(object sender, System.EventArgs e)
		{
			updaccount=verify.textBox1.Text;
		}

		/// <summary>
		/// Copies the typed password into the field on every change, like namechanged.
		/// </summary>
		private void passchanged(object sender, System.EventArgs e)
		{
			updpass=verify.textBox2.Text;
		}	

		/// <summary>
		/// Shows the raw server answer for the product and always returns true.
		/// </summary>
		private bool VerifyProduct(string cproduct)
		{
			MessageBox.Show(vconnect.ValidateProduct(updaccount,cproduct));
			return true;
		}
		
		private string check_version(string cproduct)
		{
			return vconnect.GetCurrentVer(cproduct);
		}

		/// <summary>
		/// Opens a new account dialog. Its text boxes are filled before the handlers are attached,
		/// so the initial values fire no change events. It returns true only after both server
		/// checks pass and vauth.xml is rewritten.
		/// </summary>
		private bool Verify()
		{

			verify=new verifyaccount();
			verify.textBox1.Text=updaccount;
			verify.textBox2.Text=updpass;
			verify.textBox1.TextChanged+=new EventHandler(namechanged);
			verify.textBox2.TextChanged+=new EventHandler(passchanged);
			verify.textBox1.Update();
			verify.textBox2.Update();
			rfresh();
			verify.ShowDialog(this);
			rfresh();

			// A blank account returns false without asking the server.
			if(updaccount==null || updaccount.Trim().Length==0)
			{
				return false;
			}

			if (vconnect.ValidateCustomer(updaccount)=="Found" && vconnect.ValidatePassword(updaccount,updpass)=="Authenticated")
			{
				rfresh();
				verify.Dispose();
				bool success=create_xml(updaccount,updpass);
				if (!success)
				{
					MessageBox.Show(this,"A problem occured saving your account details.  Please contact Eltalio Support for help.");
				}
				else{}


				return success;




			}
			else
			{
				MessageBox.Show(this,"Your account and/or password are incorrect");
				rfresh();
				verify.Dispose();
				return false;
			}

		}

		private void button1_Click_1(object sender, System.EventArgs e)
		{
		
		
		}

		private void button2_Click(object sender, System.EventArgs e)
		{
		}



		/// <summary>
		/// Reads account, password and version from ..\vauth.xml in three separate passes. Each
		/// pass finds an Auth element and reads the named child, so with several Auth elements the
		/// last one wins. A missing account or password element throws and reports failure. A
		/// missing version is ignored and leaves current_version empty, which sends the constructor
		/// to the registry.
		/// </summary>
		private bool load_xml()
		{

			bool success=false;


			try
			{
                
				//Create an XmlReader.
				XmlReaderSettings settings=new XmlReaderSettings();
				settings.IgnoreWhitespace=true;
				settings.IgnoreComments=true;

				string furi="..\\vauth.xml";


				updaccount="";
				using (XmlReader reader = XmlReader.Create(furi, settings))
				{
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element && reader.LocalName=="Auth")
						{
							reader.ReadToFollowing("vAcct");
							updaccount=reader.ReadElementContentAsString();
						}
					}
				}

				updpass="";
				using (XmlReader reader = XmlReader.Create(furi,settings))
				{
					while (reader.Read())
					{
						if (reader.NodeType == XmlNodeType.Element && reader.LocalName=="Auth")
						{
							reader.ReadToFollowing("vPass");
							updpass=reader.ReadElementContentAsString();
						}
					}
				}


				current_version="";
				try
				{
					using (XmlReader reader = XmlReader.Create(furi,settings))
					{
						while (reader.Read())
						{
							if (reader.NodeType == XmlNodeType.Element && reader.LocalName=="Auth")
							{
								reader.ReadToFollowing("vVer");
								current_version=reader.ReadElementContentAsString();
							}
						}
					}	

				}
				catch(System.Exception e)
				{
				}

				success=true;
			}
			catch(Exception e)
			{
				MessageBox.Show(e.Message);

				success=false;
			}
			return success;
		}


		/// <summary>
		/// Rebuilds vauth.xml from the trimmed values, escaping XML special characters; for example
		/// "a&amp;b" is stored as "a&amp;amp;b". The file is overwritten, null arguments throw on
		/// Trim, and the method returns true whenever it completes.
		/// </summary>
		private bool create_xml(string cAcct,string cPass)
		{
			authdoc.LoadXml("<Auth type='regular'><vAcct>" + System.Security.SecurityElement.Escape(cAcct.Trim()) + "</vAcct><vPass>" + System.Security.SecurityElement.Escape(cPass.Trim()) + "</vPass><vVer>" + System.Security.SecurityElement.Escape(current_version.Trim()) + "</vVer></Auth>");
			authdoc.Save("..\\vauth.xml");
			authdoc=new XmlDocument();
			return true;
		}

		private void button3_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Sets Maximum before Value so the new value is in range, and hides the bar once the
		/// current position reaches the maximum.
		/// </summary>
		private void cpatch_OnProgress(int CurrentPosition, int MaximumPosition)
		{
			if(CurrentPosition==MaximumPosition)
			{
				progressBar1.Visible=false;
			}
			else
			{
				progressBar1.Visible=true;
			}
			progressBar1.Maximum=MaximumPosition;
			progressBar1.Value=CurrentPosition;

			// Multiplying as long avoids int overflow: 30,000,000 × 100 exceeds int.MaxValue.
			// Example: 512 of 2048 gives 25%. A MaximumPosition of 0 throws DivideByZeroException.
			int pct=(int)((long)CurrentPosition * 100 / MaximumPosition);
			label2.Text = pct.ToString().Trim() + "% Complete";
			label2.Update();
			progressBar1.Update();
			rfresh();

		}

		/// <summary>
		/// Keeps the window repainting while timer2 is enabled around the patch request.
		/// </summary>
		private void timer2_Tick(object sender, System.EventArgs e)
		{
			rfresh();
		}

		/// <summary>
		/// Reads the response in 8 KB chunks until Read returns 0 and joins them as ASCII text, so
		/// any byte above 127 becomes '?'.
		/// </summary>
		private string webfetch(string fetchurl)
		{
			StringBuilder sb=new StringBuilder();
			byte[] buf= new byte[8192];

			// Send the request to the server
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(fetchurl);
			// Get the response from the server
			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			Stream resStream = response.GetResponseStream();
			string tempString = null;
			int count = 0;

			do
			{
				// Fill the buffer with data
				count = resStream.Read(buf, 0, buf.Length);
				// make sure we read some data
				if (count != 0)
				{
					// Translate from bytes to ASCII text
					tempString = Encoding.ASCII.GetString(buf, 0, count);

					// Continue building the string
					sb.Append(tempString);
				}
			}
			while (count > 0); // any more data to read?

			resStream.Close();
			response.Close();
			return sb.ToString();
		}




		private void linkLabel3_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{


		}

		private void button4_Click(object sender, System.EventArgs e)
		{
			chkproducts();
		}

		/// <summary>
		/// Lets the user run the module check again on demand; the link is enabled only after
		/// connect has authenticated.
		/// </summary>
		private void linkLabel3_LinkClicked_1(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			chkproducts();
		}
	}
}
