using System;
using System.Windows.Forms;

namespace EasyMonitor
{
	/// <summary>
	/// Check boxes for the slave numbers 0..15, in two columns of eight that fill the control.
	/// </summary>
	internal class ControlSlaveAddr : UserControl
	{
		private System.ComponentModel.Container components = null;
        public event EventHandler<EventArgs> CheckCountChanged;
        private CheckBox[] aCheck;

		public ControlSlaveAddr()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.aCheck = new CheckBox[16];
			for (int i = 0; i < 16; i++)
			{
				CheckBox c = new CheckBox();
				c.Name = "cbSlave" + i;
				c.Text = "Slave " + i;
				c.TabIndex = i;
				c.CheckedChanged += new EventHandler(c_CheckedChanged);
				this.aCheck[i] = c;
				this.Controls.Add(c);
			}
			this.Name = "ControlSlaveAddr";
			this.Size = new System.Drawing.Size(160, 160);
			this.ResumeLayout(false);
		}
		#endregion

        #region OnLayout
        protected override void OnLayout(LayoutEventArgs e)
        {
            int nWidth = ClientSize.Width / 2;
            int nHeight = ClientSize.Height / 8;
            // Slaves 0..7 go down the left column, 8..15 down the right one.
            for (int i = 0; i < 16; i++)
            {
                aCheck[i].SetBounds((i / 8) * nWidth, (i % 8) * nHeight, nWidth, nHeight);
            }
            base.OnLayout(e);
        }
        #endregion

        #region public Count
        public int Count
        {
            get
            {
                int n = 0;
                foreach (CheckBox c in aCheck)
                {
                    if (c.Checked)
                        n++;
                }
                return n;
            }
        }
        #endregion

        #region public Selection
        /// <summary>
        /// The one checked slave, or -1 unless exactly one is checked. Setting checks just that
        /// slave; -1 clears all.
        /// </summary>
        public int Selection
        {
            get
            {
                int nSel = -1;
                for (int i = 0; i < 16; i++)
                {
                    if (aCheck[i].Checked)
                    {
                        if (nSel >= 0)
                            return -1;
                        nSel = i;
                    }
                }
                return nSel;
            }
            set
            {
                for (int i = 0; i < 16; i++)
                {
                    aCheck[i].Checked = (i == value);
                }
            }
        }
        #endregion

        #region public GroupKey
        /// <summary>
        /// Bit n is set for slave n checked.
        /// </summary>
        public ushort GroupKey
        {
            get
            {
                ushort nKey = 0;
                for (int i = 0; i < 16; i++)
                {
                    if (aCheck[i].Checked)
                        nKey |= (ushort)(1 << i);
                }
                return nKey;
            }
        }
        #endregion

        #region c_CheckedChanged
        private void c_CheckedChanged(object sender, System.EventArgs e)
        {
            if (CheckCountChanged != null)
            {
                CheckCountChanged(this, new EventArgs());
            }
        }
        #endregion
	}
}
