/*
 * Loads the stored port settings into the dialog's controls when it is built and writes them back
 * from btnOK_Click. The constructor offers every serial port name found on the machine in both
 * port lists, copies in the saved values, and then runs the check box handler once so that the
 * enabled state of the debug port box and the timeout field matches the loaded settings. Each
 * check box change calls the same handler again later.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using EasyMonitor.Properties;

namespace EasyMonitor
{
	/// <summary>
	/// Edits the port settings; OK stores them in Settings.Default, Cancel leaves them.
	/// </summary>
	public class FormOptions : System.Windows.Forms.Form {
		private System.Windows.Forms.Label labelComPort;
		private System.Windows.Forms.ComboBox cbComPort;
		private System.Windows.Forms.Label labelComPortDebug;
		private System.Windows.Forms.ComboBox cbComPortDebug;
		private System.Windows.Forms.CheckBox chkEnableComDebug;
		private System.Windows.Forms.CheckBox chkExpertSettings;
		private System.Windows.Forms.Label labelTimeout;
		private System.Windows.Forms.NumericUpDown nudTimeout;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public FormOptions()
		{
			InitializeComponent();
			string[] saPorts = SerialPort.GetPortNames();
			cbComPort.Items.AddRange(saPorts);
			cbComPortDebug.Items.AddRange(saPorts);
			// Setting Text rather than picking an item means a saved port that is not connected
			// right now still shows, because the combo boxes keep the default editable style.
			cbComPort.Text = Settings.Default.ComPort;
			cbComPortDebug.Text = Settings.Default.ComPortDebug;
			chkEnableComDebug.Checked = Settings.Default.EnableComDebug;
			chkExpertSettings.Checked = Settings.Default.ExpertSettings;
			nudTimeout.Value = Settings.Default.Timeout;
			// This explicit call is needed because assigning Checked above raises CheckedChanged
			// only when the value actually changes, and both boxes start unchecked.
			chk_CheckedChanged(this, EventArgs.Empty);
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Forms Designer generated code
		private void InitializeComponent()
		{
			this.labelComPort = new System.Windows.Forms.Label();
			this.cbComPort = new System.Windows.Forms.ComboBox();
			this.labelComPortDebug = new System.Windows.Forms.Label();
			this.cbComPortDebug = new System.Windows.Forms.ComboBox();
			this.chkEnableComDebug = new System.Windows.Forms.CheckBox();
			this.chkExpertSettings = new System.Windows.Forms.CheckBox();
			this.labelTimeout = new System.Windows.Forms.Label();
			this.nudTimeout = new System.Windows.Forms.NumericUpDown();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).BeginInit();
			this.SuspendLayout();
			// 
			// labelComPort
			// 
			this.labelComPort.AutoSize = true;
			this.labelComPort.Location = new System.Drawing.Point(12, 16);
			this.labelComPort.Name = "labelComPort";
			this.labelComPort.Text = "COM-Port:";
			// 
			// cbComPort
			// 
			this.cbComPort.Location = new System.Drawing.Point(150, 12);
			this.cbComPort.Name = "cbComPort";
			this.cbComPort.Size = new System.Drawing.Size(180, 21);
			this.cbComPort.TabIndex = 0;
			// 
			// labelComPortDebug
			// 
			this.labelComPortDebug.AutoSize = true;
			this.labelComPortDebug.Location = new System.Drawing.Point(12, 49);
			this.labelComPortDebug.Name = "labelComPortDebug";
			this.labelComPortDebug.Text = "Debug-Port:";
			// 
			// cbComPortDebug
			// 
			this.cbComPortDebug.Location = new System.Drawing.Point(150, 45);
			this.cbComPortDebug.Name = "cbComPortDebug";
			this.cbComPortDebug.Size = new System.Drawing.Size(180, 21);
			this.cbComPortDebug.TabIndex = 1;
			// 
			// chkEnableComDebug
			// 
			this.chkEnableComDebug.Location = new System.Drawing.Point(12, 74);
			this.chkEnableComDebug.Name = "chkEnableComDebug";
			this.chkEnableComDebug.Size = new System.Drawing.Size(318, 24);
			this.chkEnableComDebug.TabIndex = 2;
			this.chkEnableComDebug.Text = "Debug-Port verwenden";
			this.chkEnableComDebug.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
			// 
			// chkExpertSettings
			// 
			this.chkExpertSettings.Location = new System.Drawing.Point(12, 110);
			this.chkExpertSettings.Name = "chkExpertSettings";
			this.chkExpertSettings.Size = new System.Drawing.Size(318, 24);
			this.chkExpertSettings.TabIndex = 3;
			this.chkExpertSettings.Text = "Experteneinstellungen";
			this.chkExpertSettings.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
			// 
			// labelTimeout
			// 
			this.labelTimeout.AutoSize = true;
			this.labelTimeout.Location = new System.Drawing.Point(12, 143);
			this.labelTimeout.Name = "labelTimeout";
			this.labelTimeout.Text = "Telegramm-Timeout (ms):";
			// 
			// nudTimeout
			// 
			this.nudTimeout.Location = new System.Drawing.Point(250, 140);
			this.nudTimeout.Maximum = new decimal(1000);
			this.nudTimeout.Minimum = new decimal(1);
			this.nudTimeout.Name = "nudTimeout";
			this.nudTimeout.Size = new System.Drawing.Size(80, 20);
			this.nudTimeout.TabIndex = 4;
			this.nudTimeout.Value = new decimal(20);
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(164, 180);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 25);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(250, 180);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(80, 25);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Abbrechen";
			// 
			// FormOptions
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(342, 217);
			this.Controls.Add(this.labelComPort);
			this.Controls.Add(this.cbComPort);
			this.Controls.Add(this.labelComPortDebug);
			this.Controls.Add(this.cbComPortDebug);
			this.Controls.Add(this.chkEnableComDebug);
			this.Controls.Add(this.chkExpertSettings);
			this.Controls.Add(this.labelTimeout);
			this.Controls.Add(this.nudTimeout);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormOptions";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Optionen";
			((System.ComponentModel.ISupportInitialize)(this.nudTimeout)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		void chk_CheckedChanged(object sender, EventArgs e)
		{
			cbComPortDebug.Enabled = chkEnableComDebug.Checked;
			nudTimeout.Enabled = chkExpertSettings.Checked;
		}

		void btnOK_Click(object sender, EventArgs e)
		{
			Settings.Default.ComPort = cbComPort.Text;
			Settings.Default.ComPortDebug = cbComPortDebug.Text;
			Settings.Default.EnableComDebug = chkEnableComDebug.Checked;
			Settings.Default.ExpertSettings = chkExpertSettings.Checked;
			Settings.Default.Timeout = nudTimeout.Value;
			// Without Save the new values would last only until the program exits.
			Settings.Default.Save();
		}
	}
}
