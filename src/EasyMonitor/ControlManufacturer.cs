/*
 * Shows a vertical list of radio buttons: a first button named "0", then one for each DataSource
 * item that has both a "Manu" and a "Name" property. Each button's Name holds the number it stands
 * for. Checking a button parses that name into Selection and raises CheckChanged. Setting
 * DataSource rebuilds the list through CreateControls. Setting Selection checks the button with
 * the matching name, and that button's CheckedChanged handler then stores the value.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using EasyMonitor.Properties;

namespace EasyMonitor
{
	internal class ControlManufacturer : UserControl
	{
		private System.ComponentModel.Container components = null;
        public event EventHandler<EventArgs> CheckChanged;
        /// <summary>
        /// Written only by r_CheckedChanged.
        /// </summary>
        private int nSelection;
        private object dataSource;

		public ControlManufacturer()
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
			this.Name = "ControlManufacturer";
			this.Size = new System.Drawing.Size(56, 336);
		}
		#endregion

        #region public Selection
        public int Selection
        {
            get { return nSelection;}
            // Does not store the value itself; the button that becomes checked updates nSelection
            // through r_CheckedChanged. If no name matches, every button is unchecked and
            // nSelection keeps its old value.
            set 
            {
                string strNumSel = value.ToString(Thread.CurrentThread.CurrentUICulture);
                foreach(Control ctrl in Controls)
                {
                    RadioButton r = ctrl as RadioButton;
                    if(r != null)
                    {
                        r.Checked = (r.Name == strNumSel);
                    }
                }
            }
        }
        #endregion

        #region CreateControls
        public void CreateControls()
        {
            SuspendLayout();
            // Removes and disposes the old buttons when the data source changes, so the list is
            // never duplicated.
            while(Controls.Count > 0)
                Controls[0].Dispose();
            Size sBtn = new Size(200, 20);
            Point aPos = new Point(8,0);
            RadioButton r = new RadioButton();
            r.Name     = "0";
            r.Location = new Point(aPos.X, aPos.Y);
            r.Size     = sBtn;
            r.Text     = Resources.AllManu;
            r.TabIndex = 0;
            r.TabStop  = true;
            r.CheckedChanged += new EventHandler(r_CheckedChanged);
            // The handler is attached first, so every rebuild resets the selection to 0 and raises
            // CheckChanged.
            r.Checked  = true;
            r.CheckAlign = ContentAlignment.MiddleLeft;
            // Buttons are stacked 20 pixels apart, which matches their height.
            aPos.Offset(0,20);
            Controls.Add(r);

            int nTabIdx = 1;
            IList dataSourceAsList = null;
            // An IListSource such as a DataTable is asked for its list first; a plain IList is
            // used only when that gives no list.
            IListSource dataSourceAsListSource = dataSource as IListSource;
            if(dataSourceAsListSource  != null)
            {
                dataSourceAsList = dataSourceAsListSource.GetList();
            }   
            if(dataSourceAsList == null)
            {
                dataSourceAsList = dataSource as IList;
            }
            if(dataSourceAsList != null)
            {
                foreach(object o in dataSourceAsList)
                {
                    PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(o);
                    PropertyDescriptor pdNum = pdc.Find("Manu", false);
                    PropertyDescriptor pdName = pdc.Find("Name", false);
                    // Items lacking either property get no button and use up no tab index.
                    if(pdNum != null && pdName != null)
                    {
                        r = new RadioButton();
                        // r_CheckedChanged parses this name with Convert.ToInt16, so Manu values
                        // must be whole numbers from -32768 to 32767.
                        r.Name      = pdNum.GetValue(o).ToString();
                        r.Location  = new Point(aPos.X, aPos.Y);
                        r.Size      = sBtn;
                        // Doubling "&" shows it literally instead of making it an access-key
                        // marker.
                        r.Text      = ((string)pdName.GetValue(o)).Replace("&", "&&");
                        r.TabIndex  = nTabIdx++;
                        // Only the first button is a tab stop.
                        r.TabStop   = false;
                        r.CheckAlign = ContentAlignment.MiddleLeft;
                        r.CheckedChanged += new EventHandler(r_CheckedChanged);
                        aPos.Offset(0,20);
                        Controls.Add(r);
                    }
                }
            }

            ResumeLayout(false);
        }
        #endregion

        #region r_CheckedChanged
        private void r_CheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton r = (RadioButton)sender;
            // Both the unchecked and the newly checked button raise CheckedChanged; acting only on
            // the checked one raises a single CheckChanged per change.
            if(r.Checked)
            {
                nSelection = Convert.ToInt16(r.Name, Thread.CurrentThread.CurrentUICulture);
                if(CheckChanged != null)
                {
                    CheckChanged(this, new EventArgs());
                }
            }
        }
        #endregion
		
		#region public DataSource
        [TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
        [Category("Data")] 
        public object DataSource 
        {
            get {return dataSource;}
            set 
            {
                // This is a reference comparison, so assigning the same object again does not
                // rebuild the list.
                if(dataSource != value)
                {
                    // Null is accepted and leaves only the first button after the rebuild.
                    if(value != null && 
                        !(value is IList) && 
                        !(value is IListSource) )
                    {
                        throw new ArgumentException("Data source must be IList or IListSource");
                    }
                    dataSource = value;
                    CreateControls();
                }
            }
        }
		#endregion
	}
}
