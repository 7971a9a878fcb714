/*
 * Shows a fixed-size about dialog that fills its title and version labels from the assembly's
 * product data and turns the running runtime version into display text through a static lookup
 * table. The constructor builds the controls, sets the label texts and stores a target string in
 * the first link of each link label. The click handlers later read those strings back and pass
 * them to Process.Start; the mail link does so only after the user answers Yes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace EasyMonitor
{
	public class FormAbout : System.Windows.Forms.Form {
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelVersion;
		private System.Windows.Forms.Label labelNetVersion;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelNetVersionInfo;
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelBeruf;
		private System.Windows.Forms.LinkLabel linkEMail;
		private System.Windows.Forms.Label labelAutor;
		private System.Windows.Forms.Label labelDesign;
		private System.Windows.Forms.LinkLabel linkSeldevio;

		private System.ComponentModel.Container components = null;
		
		public FormAbout() {
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			labelVersion.Text = "Version " + this.ProductVersion;
			labelTitle.Text = this.ProductName;
			
			string s = null;
			// All four version parts must match exactly; with no matching entry s stays null and
			// only the raw version is shown.
			foreach(VersionInfo vi in verInfo) {
				if( vi.v.Equals(Environment.Version) ) {
					s = vi.s;
					break;
				}
			}
			// With a match, the friendly text goes in the main label and the raw number goes in
			// parentheses in the second label, so both stay visible.
			if(s != null) {
				labelNetVersion.Text = "Version " + s;
				labelNetVersionInfo.Text = "(" + Environment.Version.ToString() + ")";
			} else {
			 	labelNetVersion.Text = "Version " + Environment.Version.ToString();
			}
			// The subject is the product name and version joined by a space, carried in the link
			// data that the click handler reads.
			linkEMail.Links[0].LinkData = "mailto:author@monitor.example?Subject=" + this.ProductName + " " + this.ProductVersion;
			linkSeldevio.Links[0].LinkData = "http://www.vendor.example/";
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// The form has no control box, so the OK button, whose DialogResult closes the form when
		/// it is shown modally, is the button that closes it.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAbout));
			this.btnOK = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelVersion = new System.Windows.Forms.Label();
			this.labelNetVersion = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.labelNetVersionInfo = new System.Windows.Forms.Label();
			this.labelName = new System.Windows.Forms.Label();
			this.labelBeruf = new System.Windows.Forms.Label();
			this.linkEMail = new System.Windows.Forms.LinkLabel();
			this.labelAutor = new System.Windows.Forms.Label();
			this.labelDesign = new System.Windows.Forms.Label();
			this.linkSeldevio = new System.Windows.Forms.LinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.BackColor = System.Drawing.Color.Transparent;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.Name = "btnOK";
			this.btnOK.UseVisualStyleBackColor = false;
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// labelTitle
			// 
			this.labelTitle.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Name = "labelTitle";
			// 
			// labelVersion
			// 
			this.labelVersion.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelVersion, "labelVersion");
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.UseMnemonic = false;
			this.labelVersion.Click += new System.EventHandler(this.labelVersion_Click);
			// 
			// labelNetVersion
			// 
			this.labelNetVersion.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelNetVersion, "labelNetVersion");
			this.labelNetVersion.Name = "labelNetVersion";
			this.labelNetVersion.Click += new System.EventHandler(this.labelNetVersion_Click);
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// labelNetVersionInfo
			// 
			this.labelNetVersionInfo.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelNetVersionInfo, "labelNetVersionInfo");
			this.labelNetVersionInfo.Name = "labelNetVersionInfo";
			// 
			// labelName
			// 
			this.labelName.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelName, "labelName");
			this.labelName.Name = "labelName";
			// 
			// labelBeruf
			// 
			resources.ApplyResources(this.labelBeruf, "labelBeruf");
			this.labelBeruf.BackColor = System.Drawing.Color.Transparent;
			this.labelBeruf.Name = "labelBeruf";
			// 
			// linkEMail
			// 
			resources.ApplyResources(this.linkEMail, "linkEMail");
			this.linkEMail.BackColor = System.Drawing.Color.Transparent;
			this.linkEMail.Name = "linkEMail";
			this.linkEMail.TabStop = true;
			this.linkEMail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkEMail_LinkClicked);
			// 
			// labelAutor
			// 
			this.labelAutor.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelAutor, "labelAutor");
			this.labelAutor.Name = "labelAutor";
			// 
			// labelDesign
			// 
			this.labelDesign.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.labelDesign, "labelDesign");
			this.labelDesign.Name = "labelDesign";
			// 
			// linkSeldevio
			// 
			this.linkSeldevio.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.linkSeldevio, "linkSeldevio");
			this.linkSeldevio.Name = "linkSeldevio";
			this.linkSeldevio.TabStop = true;
			this.linkSeldevio.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSeldevio_LinkClicked);
			// 
			// FormAbout
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(252)), ((System.Byte)(254)), ((System.Byte)(253)));
			this.ControlBox = false;
			this.Controls.Add(this.linkSeldevio);
			this.Controls.Add(this.labelDesign);
			this.Controls.Add(this.labelAutor);
			this.Controls.Add(this.labelNetVersionInfo);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelVersion);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.labelNetVersion);
			this.Controls.Add(this.linkEMail);
			this.Controls.Add(this.labelName);
			this.Controls.Add(this.labelBeruf);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAbout";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
		private void labelNetVersion_Click(object sender, System.EventArgs e)
		{
		}

		private void labelVersion_Click(object sender, System.EventArgs e)
		{
		}

		private void linkEMail_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			if( MessageBox.Show( this, EasyMonitor.Properties.Resources.EMailQuestion, EasyMonitor.Properties.Resources.Question, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
				Process.Start(linkEMail.Links[0].LinkData.ToString());
			}
		}

		private void linkSeldevio_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			Process.Start(linkSeldevio.Links[0].LinkData.ToString());
		}
		
		/// <summary>
		/// Pairs one exact runtime version with its display text.
		/// </summary>
		private class VersionInfo {
			public Version	v;
			public string	s;
			public VersionInfo( int n1, int n2, int n3, int n4, string s ) {
				v = new Version(n1, n2, n3, n4);
				this.s = s;
			}
		}
		private static VersionInfo[] verInfo = new VersionInfo[] {
			new VersionInfo(	1,	0,	2204,	0,	"1.0 Beta1" ),
			new VersionInfo(	1,	1,	2914,	0,	"1.0 Beta2" ),
			new VersionInfo(	1,	1,	3328,	0,	"1.0 RC1" ),
			new VersionInfo(	1,	1,	3705,	0,	"1.0" ),
			new VersionInfo(	1,	1,	3705,	1,	"1.0 SP1" ),
			new VersionInfo(	1,	1,	3705,	2,	"1.0 SP2" ),
			new VersionInfo(	1,	1,	3705,	3,	"1.0 SP3" ),
			new VersionInfo(	1,	1,	4322,	0,	"1.1 Beta1" ),
			new VersionInfo(	1,	1,	4322,	510,	"1.1 Beta2" ),
			new VersionInfo(	1,	1,	4322,	573,	"1.1" ),
			new VersionInfo(	1,	1,	4322,	2032,	"1.1 SP1" ),
			new VersionInfo(	1,	2,	30730,	0,	"2.0 Alpha" ),
			new VersionInfo(	2,	0,	40301,	0,	"2.0 CommunityDrop März 2004" )
			
		};
	}
}
