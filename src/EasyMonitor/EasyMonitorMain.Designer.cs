namespace EasyMonitor
{
    partial class EasyMonitorMain
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EasyMonitorMain));
            System.Windows.Forms.ToolStripStatusLabel tsStatusPortLabel;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.ToolStripMenuItem smFile;
            System.Windows.Forms.ToolStripMenuItem miSaveLog;
            System.Windows.Forms.ToolStripMenuItem miDeleteLog;
            System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
            System.Windows.Forms.ToolStripMenuItem miExit;
            System.Windows.Forms.ToolStripMenuItem miOptions;
            System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
            System.Windows.Forms.ToolStripMenuItem miInfo;
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStripContainerMain = new System.Windows.Forms.ToolStripContainer();
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.tsStatusPortName = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainerMain = new System.Windows.Forms.SplitContainer();
            this.splitContainerTop = new System.Windows.Forms.SplitContainer();
            this.controlSlaveAddr = new EasyMonitor.ControlSlaveAddr();
            this.controlManufacturer = new EasyMonitor.ControlManufacturer();
            this.smiData = new EasyMonitor.SMIData();
            this.labelAuswahl = new System.Windows.Forms.Label();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.pageDrive = new System.Windows.Forms.TabPage();
            this.groupBoxInfo = new System.Windows.Forms.GroupBox();
            this.tbDiagAnswer = new System.Windows.Forms.TextBox();
            this.btnDiag = new System.Windows.Forms.Button();
            this.groupBoxGetPos = new System.Windows.Forms.GroupBox();
            this.checkBoxGetPos = new System.Windows.Forms.CheckBox();
            this.tbReqPosition = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBoxDrive = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnDownStep = new System.Windows.Forms.Button();
            this.tbUpDegree = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.tbDownDegree = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnPos1 = new System.Windows.Forms.Button();
            this.btnPos2Store = new System.Windows.Forms.Button();
            this.btnPos1Store = new System.Windows.Forms.Button();
            this.btnGotoPos = new System.Windows.Forms.Button();
            this.btnPos2 = new System.Windows.Forms.Button();
            this.btnUpStep = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.tbTargetPos = new System.Windows.Forms.TextBox();
            this.pageConfig = new System.Windows.Forms.TabPage();
            this.label5 = new System.Windows.Forms.Label();
            this.dgvParams = new System.Windows.Forms.DataGridView();
            this.adresseDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.wertDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataViewParams = new System.Data.DataView();
            this.labelParamFile = new System.Windows.Forms.Label();
            this.labelManuSyn = new System.Windows.Forms.Label();
            this.btnSendParams = new System.Windows.Forms.Button();
            this.btnReadParams = new System.Windows.Forms.Button();
            this.btnLoadParams = new System.Windows.Forms.Button();
            this.btnSaveParams = new System.Windows.Forms.Button();
            this.pageAdrConfig = new System.Windows.Forms.TabPage();
            this.dgvAddr = new System.Windows.Forms.DataGridView();
            this.iDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.manuDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.typeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.slaveDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.commentDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataViewAddr = new System.Data.DataView();
            this.btnPrintAddrConfig = new System.Windows.Forms.Button();
            this.btnSendSlaveAddresses = new System.Windows.Forms.Button();
            this.labelProgressAddr = new System.Windows.Forms.Label();
            this.btnSaveAddrConfig = new System.Windows.Forms.Button();
            this.btnResolveConflicts = new System.Windows.Forms.Button();
            this.btnSearchSlaves = new System.Windows.Forms.Button();
            this.progressAddr = new System.Windows.Forms.ProgressBar();
            this.dgLog = new System.Windows.Forms.DataGridView();
            this._colTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._colMonitor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._colCommand = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._colAnswer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelLog = new System.Windows.Forms.Label();
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.timeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rawMsgDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rawAnswerDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.messageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.answerDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timerNoAnswer = new System.Timers.Timer();
            this.timerGetPos = new System.Timers.Timer();
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.serialPortDebug = new System.IO.Ports.SerialPort(this.components);
            this.timerSendDelay = new System.Timers.Timer();
            tsStatusPortLabel = new System.Windows.Forms.ToolStripStatusLabel();
            smFile = new System.Windows.Forms.ToolStripMenuItem();
            miSaveLog = new System.Windows.Forms.ToolStripMenuItem();
            miDeleteLog = new System.Windows.Forms.ToolStripMenuItem();
            toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            miExit = new System.Windows.Forms.ToolStripMenuItem();
            miOptions = new System.Windows.Forms.ToolStripMenuItem();
            helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            miInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainerMain.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainerMain.ContentPanel.SuspendLayout();
            this.toolStripContainerMain.TopToolStripPanel.SuspendLayout();
            this.toolStripContainerMain.SuspendLayout();
            this.statusStripMain.SuspendLayout();
            this.splitContainerMain.Panel1.SuspendLayout();
            this.splitContainerMain.Panel2.SuspendLayout();
            this.splitContainerMain.SuspendLayout();
            this.splitContainerTop.Panel1.SuspendLayout();
            this.splitContainerTop.Panel2.SuspendLayout();
            this.splitContainerTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.smiData)).BeginInit();
            this.tabMain.SuspendLayout();
            this.pageDrive.SuspendLayout();
            this.groupBoxInfo.SuspendLayout();
            this.groupBoxGetPos.SuspendLayout();
            this.groupBoxDrive.SuspendLayout();
            this.pageConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataViewParams)).BeginInit();
            this.pageAdrConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataViewAddr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgLog)).BeginInit();
            this.menuStripMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timerNoAnswer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timerGetPos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timerSendDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainerMain
            // 
            // 
            // toolStripContainerMain.BottomToolStripPanel
            // 
            this.toolStripContainerMain.BottomToolStripPanel.Controls.Add(this.statusStripMain);
            // 
            // toolStripContainerMain.ContentPanel
            // 
            this.toolStripContainerMain.ContentPanel.Controls.Add(this.splitContainerMain);
            resources.ApplyResources(this.toolStripContainerMain.ContentPanel, "toolStripContainerMain.ContentPanel");
            resources.ApplyResources(this.toolStripContainerMain, "toolStripContainerMain");
            this.toolStripContainerMain.Name = "toolStripContainerMain";
            // 
            // toolStripContainerMain.TopToolStripPanel
            // 
            this.toolStripContainerMain.TopToolStripPanel.Controls.Add(this.menuStripMain);
            // 
            // statusStripMain
            // 
            resources.ApplyResources(this.statusStripMain, "statusStripMain");
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            tsStatusPortLabel,
            this.tsStatusPortName});
            this.statusStripMain.Name = "statusStripMain";
            // 
            // tsStatusPortLabel
            // 
            tsStatusPortLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            tsStatusPortLabel.Name = "tsStatusPortLabel";
            resources.ApplyResources(tsStatusPortLabel, "tsStatusPortLabel");
            // 
            // tsStatusPortName
            // 
            resources.ApplyResources(this.tsStatusPortName, "tsStatusPortName");
            this.tsStatusPortName.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.tsStatusPortName.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsStatusPortName.Name = "tsStatusPortName";
            // 
            // splitContainerMain
            // 
            resources.ApplyResources(this.splitContainerMain, "splitContainerMain");
            this.splitContainerMain.Name = "splitContainerMain";
            // 
            // splitContainerMain.Panel1
            // 
            this.splitContainerMain.Panel1.Controls.Add(this.splitContainerTop);
            // 
            // splitContainerMain.Panel2
            // 
            this.splitContainerMain.Panel2.Controls.Add(this.dgLog);
            this.splitContainerMain.Panel2.Controls.Add(this.labelLog);
            // 
            // splitContainerTop
            // 
            resources.ApplyResources(this.splitContainerTop, "splitContainerTop");
            this.splitContainerTop.Name = "splitContainerTop";
            // 
            // splitContainerTop.Panel1
            // 
            this.splitContainerTop.Panel1.Controls.Add(this.controlSlaveAddr);
            this.splitContainerTop.Panel1.Controls.Add(this.controlManufacturer);
            this.splitContainerTop.Panel1.Controls.Add(this.labelAuswahl);
            // 
            // splitContainerTop.Panel2
            // 
            this.splitContainerTop.Panel2.Controls.Add(this.tabMain);
            // 
            // controlSlaveAddr
            // 
            resources.ApplyResources(this.controlSlaveAddr, "controlSlaveAddr");
            this.controlSlaveAddr.Name = "controlSlaveAddr";
            this.controlSlaveAddr.Selection = -1;
            this.controlSlaveAddr.CheckCountChanged += new System.EventHandler<System.EventArgs>(this.controlSlaveAddr_CheckCountChanged);
            // 
            // controlManufacturer
            // 
            this.controlManufacturer.DataSource = this.smiData.Manufacturers;
            resources.ApplyResources(this.controlManufacturer, "controlManufacturer");
            this.controlManufacturer.Name = "controlManufacturer";
            this.controlManufacturer.Selection = 0;
            this.controlManufacturer.CheckChanged += new System.EventHandler<System.EventArgs>(this.controlManufacturer_CheckChanged);
            // 
            // smiData
            // 
            this.smiData.DataSetName = "SMIData";
            this.smiData.Locale = new System.Globalization.CultureInfo("de-DE");
            this.smiData.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // labelAuswahl
            // 
            this.labelAuswahl.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelAuswahl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.labelAuswahl, "labelAuswahl");
            this.labelAuswahl.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelAuswahl.Name = "labelAuswahl";
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.pageDrive);
            this.tabMain.Controls.Add(this.pageConfig);
            this.tabMain.Controls.Add(this.pageAdrConfig);
            resources.ApplyResources(this.tabMain, "tabMain");
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
            // 
            // pageDrive
            // 
            this.pageDrive.Controls.Add(this.groupBoxInfo);
            this.pageDrive.Controls.Add(this.groupBoxDrive);
            resources.ApplyResources(this.pageDrive, "pageDrive");
            this.pageDrive.Name = "pageDrive";
            this.pageDrive.UseVisualStyleBackColor = true;
            // 
            // groupBoxInfo
            // 
            this.groupBoxInfo.Controls.Add(this.tbDiagAnswer);
            this.groupBoxInfo.Controls.Add(this.btnDiag);
            this.groupBoxInfo.Controls.Add(this.groupBoxGetPos);
            resources.ApplyResources(this.groupBoxInfo, "groupBoxInfo");
            this.groupBoxInfo.Name = "groupBoxInfo";
            this.groupBoxInfo.TabStop = false;
            // 
            // tbDiagAnswer
            // 
            resources.ApplyResources(this.tbDiagAnswer, "tbDiagAnswer");
            this.tbDiagAnswer.Name = "tbDiagAnswer";
            this.tbDiagAnswer.ReadOnly = true;
            // 
            // btnDiag
            // 
            resources.ApplyResources(this.btnDiag, "btnDiag");
            this.btnDiag.Name = "btnDiag";
            this.btnDiag.Click += new System.EventHandler(this.btnDiag_Click);
            // 
            // groupBoxGetPos
            // 
            this.groupBoxGetPos.Controls.Add(this.checkBoxGetPos);
            this.groupBoxGetPos.Controls.Add(this.tbReqPosition);
            this.groupBoxGetPos.Controls.Add(this.label3);
            resources.ApplyResources(this.groupBoxGetPos, "groupBoxGetPos");
            this.groupBoxGetPos.Name = "groupBoxGetPos";
            this.groupBoxGetPos.TabStop = false;
            // 
            // checkBoxGetPos
            // 
            resources.ApplyResources(this.checkBoxGetPos, "checkBoxGetPos");
            this.checkBoxGetPos.Name = "checkBoxGetPos";
            this.checkBoxGetPos.CheckedChanged += new System.EventHandler(this.checkBoxGetPos_CheckedChanged);
            // 
            // tbReqPosition
            // 
            resources.ApplyResources(this.tbReqPosition, "tbReqPosition");
            this.tbReqPosition.Name = "tbReqPosition";
            this.tbReqPosition.ReadOnly = true;
            this.tbReqPosition.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // groupBoxDrive
            // 
            this.groupBoxDrive.Controls.Add(this.label4);
            this.groupBoxDrive.Controls.Add(this.btnDownStep);
            this.groupBoxDrive.Controls.Add(this.tbUpDegree);
            this.groupBoxDrive.Controls.Add(this.label1);
            this.groupBoxDrive.Controls.Add(this.btnStop);
            this.groupBoxDrive.Controls.Add(this.btnUp);
            this.groupBoxDrive.Controls.Add(this.tbDownDegree);
            this.groupBoxDrive.Controls.Add(this.label2);
            this.groupBoxDrive.Controls.Add(this.btnPos1);
            this.groupBoxDrive.Controls.Add(this.btnPos2Store);
            this.groupBoxDrive.Controls.Add(this.btnPos1Store);
            this.groupBoxDrive.Controls.Add(this.btnGotoPos);
            this.groupBoxDrive.Controls.Add(this.btnPos2);
            this.groupBoxDrive.Controls.Add(this.btnUpStep);
            this.groupBoxDrive.Controls.Add(this.btnDown);
            this.groupBoxDrive.Controls.Add(this.tbTargetPos);
            resources.ApplyResources(this.groupBoxDrive, "groupBoxDrive");
            this.groupBoxDrive.Name = "groupBoxDrive";
            this.groupBoxDrive.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // btnDownStep
            // 
            resources.ApplyResources(this.btnDownStep, "btnDownStep");
            this.btnDownStep.Name = "btnDownStep";
            this.btnDownStep.Click += new System.EventHandler(this.DriveButton_Click);
            // 
            // tbUpDegree
            // 
            resources.ApplyResources(this.tbUpDegree, "tbUpDegree");
            this.tbUpDegree.Name = "tbUpDegree";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.Click += new System.EventHandler(this.DriveButton_Click);
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.Click += new System.EventHandler(this.DriveButton_Click);
            // 
            // tbDownDegree
            // 
            resources.ApplyResources(this.tbDownDegree, "tbDownDegree");
            this.tbDownDegree.Name = "tbDownDegree";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnPos1
            // 
            resources.ApplyResources(this.btnPos1, "btnPos1");
            this.btnPos1.Name = "btnPos1";
            this.btnPos1.Click += new System.EventHandler(this.DriveButton_Click);
            // 
            // btnPos2Store
            // 
            resources.ApplyResources(this.btnPos2Store, "btnPos2Store");
            this.btnPos2Store.Name = "btnPos2Store";
            this.btnPos2Store.Click += new System.EventHandler(this.btnPosStore_Click);
            // 
            // btnPos1Store
            // 
            resources.ApplyResources(this.btnPos1Store, "btnPos1Store");
            this.btnPos1Store.Name = "btnPos1Store";
            this.btnPos1Store.Click += new System.EventHandler(this.btnPosStore_Click);
            // 
            // btnGotoPos
            // 
            resources.ApplyResources(this.btnGotoPos, "btnGotoPos");
            this.btnGotoPos.Name = "btnGotoPos";
            this.btnGotoPos.Click += new System.EventHandler(this.DriveButton_Click);
            // 
            // btnPos2
            // 
            resources.ApplyResources(this.btnPos2, "btnPos2");
            this.btnPos2.Name = "btnPos2";
            this.btnPos2.Click += new System.EventHandler(this.DriveButton_Click);
            // 
            // btnUpStep
            // 
            resources.ApplyResources(this.btnUpStep, "btnUpStep");
            this.btnUpStep.Name = "btnUpStep";
            this.btnUpStep.Click += new System.EventHandler(this.DriveButton_Click);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.Click += new System.EventHandler(this.DriveButton_Click);
            // 
            // tbTargetPos
            // 
            resources.ApplyResources(this.tbTargetPos, "tbTargetPos");
            this.tbTargetPos.Name = "tbTargetPos";
            // 
            // pageConfig
            // 
            this.pageConfig.Controls.Add(this.label5);
            this.pageConfig.Controls.Add(this.dgvParams);
            this.pageConfig.Controls.Add(this.labelParamFile);
            this.pageConfig.Controls.Add(this.labelManuSyn);
            this.pageConfig.Controls.Add(this.btnSendParams);
            this.pageConfig.Controls.Add(this.btnReadParams);
            this.pageConfig.Controls.Add(this.btnLoadParams);
            this.pageConfig.Controls.Add(this.btnSaveParams);
            resources.ApplyResources(this.pageConfig, "pageConfig");
            this.pageConfig.Name = "pageConfig";
            this.pageConfig.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.label5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label5.Name = "label5";
            // 
            // dgvParams
            // 
            this.dgvParams.AllowUserToAddRows = false;
            this.dgvParams.AllowUserToDeleteRows = false;
            this.dgvParams.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.dgvParams.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dgvParams, "dgvParams");
            this.dgvParams.AutoGenerateColumns = false;
            this.dgvParams.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.adresseDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.wertDataGridViewTextBoxColumn});
            this.dgvParams.DataSource = this.dataViewParams;
            this.dgvParams.Name = "dgvParams";
            this.dgvParams.RowHeadersVisible = false;
            this.dgvParams.ShowEditingIcon = false;
            this.dgvParams.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvParams_CellBeginEdit);
            this.dgvParams.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvParams_CellFormatting);
            this.dgvParams.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dgvParams_CellParsing);
            this.dgvParams.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvParams_CellValidating);
            // 
            // adresseDataGridViewTextBoxColumn
            // 
            this.adresseDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.adresseDataGridViewTextBoxColumn.DataPropertyName = "Adresse";
            dataGridViewCellStyle2.Format = "x2";
            dataGridViewCellStyle2.NullValue = null;
            this.adresseDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.adresseDataGridViewTextBoxColumn.FillWeight = 121.8274F;
            resources.ApplyResources(this.adresseDataGridViewTextBoxColumn, "adresseDataGridViewTextBoxColumn");
            this.adresseDataGridViewTextBoxColumn.Name = "adresseDataGridViewTextBoxColumn";
            this.adresseDataGridViewTextBoxColumn.ReadOnly = true;
            this.adresseDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.FillWeight = 89.0863F;
            resources.ApplyResources(this.nameDataGridViewTextBoxColumn, "nameDataGridViewTextBoxColumn");
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            this.nameDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // wertDataGridViewTextBoxColumn
            // 
            this.wertDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.wertDataGridViewTextBoxColumn.DataPropertyName = "Wert";
            dataGridViewCellStyle3.Format = "x2h";
            dataGridViewCellStyle3.NullValue = "?";
            this.wertDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            this.wertDataGridViewTextBoxColumn.FillWeight = 89.0863F;
            resources.ApplyResources(this.wertDataGridViewTextBoxColumn, "wertDataGridViewTextBoxColumn");
            this.wertDataGridViewTextBoxColumn.MaxInputLength = 32;
            this.wertDataGridViewTextBoxColumn.Name = "wertDataGridViewTextBoxColumn";
            this.wertDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataViewParams
            // 
            this.dataViewParams.AllowDelete = false;
            this.dataViewParams.AllowNew = false;
            this.dataViewParams.Table = this.smiData.Params;
            // 
            // labelParamFile
            // 
            resources.ApplyResources(this.labelParamFile, "labelParamFile");
            this.labelParamFile.Name = "labelParamFile";
            // 
            // labelManuSyn
            // 
            resources.ApplyResources(this.labelManuSyn, "labelManuSyn");
            this.labelManuSyn.Name = "labelManuSyn";
            // 
            // btnSendParams
            // 
            resources.ApplyResources(this.btnSendParams, "btnSendParams");
            this.btnSendParams.Name = "btnSendParams";
            this.btnSendParams.Click += new System.EventHandler(this.btnSendParams_Click);
            // 
            // btnReadParams
            // 
            resources.ApplyResources(this.btnReadParams, "btnReadParams");
            this.btnReadParams.Name = "btnReadParams";
            this.btnReadParams.Click += new System.EventHandler(this.btnReadParams_Click);
            // 
            // btnLoadParams
            // 
            resources.ApplyResources(this.btnLoadParams, "btnLoadParams");
            this.btnLoadParams.Name = "btnLoadParams";
            this.btnLoadParams.Click += new System.EventHandler(this.btnLoadParams_Click);
            // 
            // btnSaveParams
            // 
            resources.ApplyResources(this.btnSaveParams, "btnSaveParams");
            this.btnSaveParams.Name = "btnSaveParams";
            this.btnSaveParams.Click += new System.EventHandler(this.btnSaveParams_Click);
            // 
            // pageAdrConfig
            // 
            this.pageAdrConfig.Controls.Add(this.dgvAddr);
            this.pageAdrConfig.Controls.Add(this.btnPrintAddrConfig);
            this.pageAdrConfig.Controls.Add(this.btnSendSlaveAddresses);
            this.pageAdrConfig.Controls.Add(this.labelProgressAddr);
            this.pageAdrConfig.Controls.Add(this.btnSaveAddrConfig);
            this.pageAdrConfig.Controls.Add(this.btnResolveConflicts);
            this.pageAdrConfig.Controls.Add(this.btnSearchSlaves);
            this.pageAdrConfig.Controls.Add(this.progressAddr);
            resources.ApplyResources(this.pageAdrConfig, "pageAdrConfig");
            this.pageAdrConfig.Name = "pageAdrConfig";
            this.pageAdrConfig.UseVisualStyleBackColor = true;
            // 
            // dgvAddr
            // 
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.dgvAddr.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.dgvAddr, "dgvAddr");
            this.dgvAddr.AutoGenerateColumns = false;
            this.dgvAddr.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvAddr.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAddr.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.iDDataGridViewTextBoxColumn,
            this.manuDataGridViewTextBoxColumn,
            this.typeDataGridViewTextBoxColumn,
            this.slaveDataGridViewTextBoxColumn,
            this.commentDataGridViewTextBoxColumn});
            this.dgvAddr.DataSource = this.dataViewAddr;
            this.dgvAddr.Name = "dgvAddr";
            this.dgvAddr.RowHeadersVisible = false;
            this.dgvAddr.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvAddr_CellFormatting);
            this.dgvAddr.SizeChanged += new System.EventHandler(this.dgvAddr_SizeChanged);
            // 
            // iDDataGridViewTextBoxColumn
            // 
            this.iDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.iDDataGridViewTextBoxColumn.DataPropertyName = "ID";
            dataGridViewCellStyle5.Format = "X";
            dataGridViewCellStyle5.NullValue = null;
            this.iDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.iDDataGridViewTextBoxColumn, "iDDataGridViewTextBoxColumn");
            this.iDDataGridViewTextBoxColumn.MaxInputLength = 32;
            this.iDDataGridViewTextBoxColumn.Name = "iDDataGridViewTextBoxColumn";
            this.iDDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // manuDataGridViewTextBoxColumn
            // 
            this.manuDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.manuDataGridViewTextBoxColumn.DataPropertyName = "Manu";
            resources.ApplyResources(this.manuDataGridViewTextBoxColumn, "manuDataGridViewTextBoxColumn");
            this.manuDataGridViewTextBoxColumn.MaxInputLength = 2;
            this.manuDataGridViewTextBoxColumn.Name = "manuDataGridViewTextBoxColumn";
            this.manuDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // typeDataGridViewTextBoxColumn
            // 
            this.typeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.typeDataGridViewTextBoxColumn.DataPropertyName = "Type";
            resources.ApplyResources(this.typeDataGridViewTextBoxColumn, "typeDataGridViewTextBoxColumn");
            this.typeDataGridViewTextBoxColumn.MaxInputLength = 4;
            this.typeDataGridViewTextBoxColumn.Name = "typeDataGridViewTextBoxColumn";
            this.typeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // slaveDataGridViewTextBoxColumn
            // 
            this.slaveDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.slaveDataGridViewTextBoxColumn.DataPropertyName = "Slave";
            resources.ApplyResources(this.slaveDataGridViewTextBoxColumn, "slaveDataGridViewTextBoxColumn");
            this.slaveDataGridViewTextBoxColumn.MaxInputLength = 2;
            this.slaveDataGridViewTextBoxColumn.Name = "slaveDataGridViewTextBoxColumn";
            // 
            // commentDataGridViewTextBoxColumn
            // 
            this.commentDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.commentDataGridViewTextBoxColumn.DataPropertyName = "Comment";
            resources.ApplyResources(this.commentDataGridViewTextBoxColumn, "commentDataGridViewTextBoxColumn");
            this.commentDataGridViewTextBoxColumn.Name = "commentDataGridViewTextBoxColumn";
            // 
            // dataViewAddr
            // 
            this.dataViewAddr.AllowDelete = false;
            this.dataViewAddr.AllowNew = false;
            this.dataViewAddr.Table = this.smiData.Addr;
            // 
            // btnPrintAddrConfig
            // 
            resources.ApplyResources(this.btnPrintAddrConfig, "btnPrintAddrConfig");
            this.btnPrintAddrConfig.Name = "btnPrintAddrConfig";
            this.btnPrintAddrConfig.Click += new System.EventHandler(this.btnPrintAddrConfig_Click);
            // 
            // btnSendSlaveAddresses
            // 
            resources.ApplyResources(this.btnSendSlaveAddresses, "btnSendSlaveAddresses");
            this.btnSendSlaveAddresses.Name = "btnSendSlaveAddresses";
            this.btnSendSlaveAddresses.Click += new System.EventHandler(this.btnSendSlaveAddresses_Click);
            // 
            // labelProgressAddr
            // 
            resources.ApplyResources(this.labelProgressAddr, "labelProgressAddr");
            this.labelProgressAddr.Name = "labelProgressAddr";
            // 
            // btnSaveAddrConfig
            // 
            resources.ApplyResources(this.btnSaveAddrConfig, "btnSaveAddrConfig");
            this.btnSaveAddrConfig.Name = "btnSaveAddrConfig";
            this.btnSaveAddrConfig.Click += new System.EventHandler(this.btnSaveAddrConfig_Click);
            // 
            // btnResolveConflicts
            // 
            resources.ApplyResources(this.btnResolveConflicts, "btnResolveConflicts");
            this.btnResolveConflicts.Name = "btnResolveConflicts";
            this.btnResolveConflicts.Click += new System.EventHandler(this.btnResolveConflicts_Click);
            // 
            // btnSearchSlaves
            // 
            resources.ApplyResources(this.btnSearchSlaves, "btnSearchSlaves");
            this.btnSearchSlaves.Name = "btnSearchSlaves";
            this.btnSearchSlaves.Click += new System.EventHandler(this.btnSearchSlaves_Click);
            // 
            // progressAddr
            // 
            resources.ApplyResources(this.progressAddr, "progressAddr");
            this.progressAddr.Maximum = 32;
            this.progressAddr.Name = "progressAddr";
            this.progressAddr.Step = 1;
            // 
            // dgLog
            // 
            this.dgLog.AllowUserToAddRows = false;
            this.dgLog.AllowUserToDeleteRows = false;
            this.dgLog.AllowUserToOrderColumns = true;
            this.dgLog.AllowUserToResizeRows = false;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.dgLog.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle6;
            this.dgLog.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgLog.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._colTime,
            this._colMonitor,
            this._colCommand,
            this._colAnswer});
            resources.ApplyResources(this.dgLog, "dgLog");
            this.dgLog.Name = "dgLog";
            this.dgLog.ReadOnly = true;
            this.dgLog.RowHeadersVisible = false;
            this.dgLog.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgLog_RowsAdded);
            // 
            // _colTime
            // 
            this._colTime.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._colTime.DataPropertyName = "Time";
            dataGridViewCellStyle7.Format = "T";
            dataGridViewCellStyle7.NullValue = null;
            this._colTime.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this._colTime, "_colTime");
            this._colTime.Name = "_colTime";
            this._colTime.ReadOnly = true;
            // 
            // _colMonitor
            // 
            this._colMonitor.DataPropertyName = "Sent";
            resources.ApplyResources(this._colMonitor, "_colMonitor");
            this._colMonitor.Name = "_colMonitor";
            this._colMonitor.ReadOnly = true;
            // 
            // _colCommand
            // 
            this._colCommand.DataPropertyName = "Message";
            resources.ApplyResources(this._colCommand, "_colCommand");
            this._colCommand.Name = "_colCommand";
            this._colCommand.ReadOnly = true;
            // 
            // _colAnswer
            // 
            this._colAnswer.DataPropertyName = "Answer";
            resources.ApplyResources(this._colAnswer, "_colAnswer");
            this._colAnswer.Name = "_colAnswer";
            this._colAnswer.ReadOnly = true;
            // 
            // labelLog
            // 
            this.labelLog.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.labelLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.labelLog, "labelLog");
            this.labelLog.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.labelLog.Name = "labelLog";
            // 
            // menuStripMain
            // 
            resources.ApplyResources(this.menuStripMain, "menuStripMain");
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            smFile,
            miOptions,
            helpToolStripMenuItem});
            this.menuStripMain.Name = "menuStripMain";
            // 
            // smFile
            // 
            smFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            miSaveLog,
            miDeleteLog,
            toolStripSeparator1,
            miExit});
            smFile.Name = "smFile";
            resources.ApplyResources(smFile, "smFile");
            // 
            // miSaveLog
            // 
            miSaveLog.Name = "miSaveLog";
            resources.ApplyResources(miSaveLog, "miSaveLog");
            miSaveLog.Click += new System.EventHandler(this.miSaveLog_Click);
            // 
            // miDeleteLog
            // 
            miDeleteLog.Name = "miDeleteLog";
            resources.ApplyResources(miDeleteLog, "miDeleteLog");
            miDeleteLog.Click += new System.EventHandler(this.miDeleteLog_Click);
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(toolStripSeparator1, "toolStripSeparator1");
            // 
            // miExit
            // 
            miExit.Name = "miExit";
            resources.ApplyResources(miExit, "miExit");
            miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // miOptions
            // 
            miOptions.Name = "miOptions";
            resources.ApplyResources(miOptions, "miOptions");
            miOptions.Click += new System.EventHandler(this.miOptions_Click);
            // 
            // helpToolStripMenuItem
            // 
            helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            miInfo});
            helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // miInfo
            // 
            miInfo.Name = "miInfo";
            resources.ApplyResources(miInfo, "miInfo");
            miInfo.Click += new System.EventHandler(this.miInfo_Click);
            // 
            // timeDataGridViewTextBoxColumn
            // 
            this.timeDataGridViewTextBoxColumn.DataPropertyName = "Time";
            dataGridViewCellStyle8.Format = "HH:mm:ss,ff";
            dataGridViewCellStyle8.NullValue = "?";
            this.timeDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle8;
            resources.ApplyResources(this.timeDataGridViewTextBoxColumn, "timeDataGridViewTextBoxColumn");
            this.timeDataGridViewTextBoxColumn.Name = "timeDataGridViewTextBoxColumn";
            this.timeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // rawMsgDataGridViewTextBoxColumn
            // 
            this.rawMsgDataGridViewTextBoxColumn.DataPropertyName = "RawMsg";
            resources.ApplyResources(this.rawMsgDataGridViewTextBoxColumn, "rawMsgDataGridViewTextBoxColumn");
            this.rawMsgDataGridViewTextBoxColumn.Name = "rawMsgDataGridViewTextBoxColumn";
            this.rawMsgDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // rawAnswerDataGridViewTextBoxColumn
            // 
            this.rawAnswerDataGridViewTextBoxColumn.DataPropertyName = "RawAnswer";
            resources.ApplyResources(this.rawAnswerDataGridViewTextBoxColumn, "rawAnswerDataGridViewTextBoxColumn");
            this.rawAnswerDataGridViewTextBoxColumn.Name = "rawAnswerDataGridViewTextBoxColumn";
            this.rawAnswerDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // messageDataGridViewTextBoxColumn
            // 
            this.messageDataGridViewTextBoxColumn.DataPropertyName = "Message";
            this.messageDataGridViewTextBoxColumn.FillWeight = 200F;
            resources.ApplyResources(this.messageDataGridViewTextBoxColumn, "messageDataGridViewTextBoxColumn");
            this.messageDataGridViewTextBoxColumn.Name = "messageDataGridViewTextBoxColumn";
            this.messageDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // answerDataGridViewTextBoxColumn
            // 
            this.answerDataGridViewTextBoxColumn.DataPropertyName = "Answer";
            resources.ApplyResources(this.answerDataGridViewTextBoxColumn, "answerDataGridViewTextBoxColumn");
            this.answerDataGridViewTextBoxColumn.Name = "answerDataGridViewTextBoxColumn";
            this.answerDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // timerNoAnswer
            // 
            this.timerNoAnswer.AutoReset = false;
            this.timerNoAnswer.SynchronizingObject = this;
            this.timerNoAnswer.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Elapsed);
            // 
            // timerGetPos
            // 
            this.timerGetPos.Interval = 500D;
            this.timerGetPos.SynchronizingObject = this;
            this.timerGetPos.Elapsed += new System.Timers.ElapsedEventHandler(this.timerGetPos_Elapsed);
            // 
            // serialPort
            // 
            this.serialPort.BaudRate = 2400;
            this.serialPort.DtrEnable = true;
            this.serialPort.ReadTimeout = 10;
            this.serialPort.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(this.serialPort_ErrorReceived);
            // 
            // serialPortDebug
            // 
            this.serialPortDebug.BaudRate = 2400;
            this.serialPortDebug.DtrEnable = true;
            // 
            // timerSendDelay
            // 
            this.timerSendDelay.AutoReset = false;
            this.timerSendDelay.Interval = 25D;
            this.timerSendDelay.SynchronizingObject = this;
            this.timerSendDelay.Elapsed += new System.Timers.ElapsedEventHandler(this.timerSendDelay_Elapsed);
            // 
            // EasyMonitorMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainerMain);
            this.MainMenuStrip = this.menuStripMain;
            this.Name = "EasyMonitorMain";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.EasyMonitorMain_FormClosed);
            this.Load += new System.EventHandler(this.EasyMonitorMain_Load);
            this.toolStripContainerMain.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainerMain.BottomToolStripPanel.PerformLayout();
            this.toolStripContainerMain.ContentPanel.ResumeLayout(false);
            this.toolStripContainerMain.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainerMain.TopToolStripPanel.PerformLayout();
            this.toolStripContainerMain.ResumeLayout(false);
            this.toolStripContainerMain.PerformLayout();
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.splitContainerMain.Panel1.ResumeLayout(false);
            this.splitContainerMain.Panel2.ResumeLayout(false);
            this.splitContainerMain.ResumeLayout(false);
            this.splitContainerTop.Panel1.ResumeLayout(false);
            this.splitContainerTop.Panel2.ResumeLayout(false);
            this.splitContainerTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.smiData)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.pageDrive.ResumeLayout(false);
            this.groupBoxInfo.ResumeLayout(false);
            this.groupBoxInfo.PerformLayout();
            this.groupBoxGetPos.ResumeLayout(false);
            this.groupBoxGetPos.PerformLayout();
            this.groupBoxDrive.ResumeLayout(false);
            this.groupBoxDrive.PerformLayout();
            this.pageConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataViewParams)).EndInit();
            this.pageAdrConfig.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataViewAddr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgLog)).EndInit();
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.timerNoAnswer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timerGetPos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timerSendDelay)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripContainer toolStripContainerMain;
        private System.Windows.Forms.StatusStrip statusStripMain;
        private System.Windows.Forms.SplitContainer splitContainerMain;
        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.SplitContainer splitContainerTop;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage pageDrive;
        private System.Windows.Forms.GroupBox groupBoxInfo;
        private System.Windows.Forms.TextBox tbDiagAnswer;
        private System.Windows.Forms.Button btnDiag;
        private System.Windows.Forms.GroupBox groupBoxGetPos;
        private System.Windows.Forms.CheckBox checkBoxGetPos;
        private System.Windows.Forms.TextBox tbReqPosition;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBoxDrive;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnDownStep;
        private System.Windows.Forms.TextBox tbUpDegree;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.TextBox tbDownDegree;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnPos1;
        private System.Windows.Forms.Button btnPos2Store;
        private System.Windows.Forms.Button btnPos1Store;
        private System.Windows.Forms.Button btnGotoPos;
        private System.Windows.Forms.Button btnPos2;
        private System.Windows.Forms.Button btnUpStep;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.TextBox tbTargetPos;
        private System.Windows.Forms.TabPage pageConfig;
        private System.Windows.Forms.Label labelParamFile;
        private System.Windows.Forms.Label labelManuSyn;
        private System.Windows.Forms.Button btnSendParams;
        private System.Windows.Forms.Button btnReadParams;
        private System.Windows.Forms.Button btnLoadParams;
        private System.Windows.Forms.Button btnSaveParams;
        private System.Windows.Forms.TabPage pageAdrConfig;
        private System.Windows.Forms.Button btnPrintAddrConfig;
        private System.Windows.Forms.Button btnSendSlaveAddresses;
        private System.Windows.Forms.Label labelProgressAddr;
        private System.Windows.Forms.Button btnSaveAddrConfig;
        private System.Windows.Forms.Button btnResolveConflicts;
        private System.Windows.Forms.Button btnSearchSlaves;
        private System.Windows.Forms.ProgressBar progressAddr;
        private System.Windows.Forms.Label labelAuswahl;
        private ControlSlaveAddr controlSlaveAddr;
        private ControlManufacturer controlManufacturer;
        private System.Windows.Forms.Label labelLog;
        private System.Windows.Forms.DataGridView dgLog;
        private System.Windows.Forms.DataGridViewTextBoxColumn timeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn rawMsgDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn rawAnswerDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn messageDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn answerDataGridViewTextBoxColumn;
        private System.Timers.Timer timerNoAnswer;
        private System.Data.DataView dataViewParams;
        private SMIData smiData;
        private System.Data.DataView dataViewAddr;
        private System.Timers.Timer timerGetPos;
        private System.IO.Ports.SerialPort serialPort;
        private System.Windows.Forms.ToolStripStatusLabel tsStatusPortName;
        private System.Windows.Forms.DataGridView dgvParams;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.DataGridView dgvAddr;
        private System.Windows.Forms.DataGridViewTextBoxColumn adresseDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn wertDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _colTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn _colMonitor;
        private System.Windows.Forms.DataGridViewTextBoxColumn _colCommand;
        private System.Windows.Forms.DataGridViewTextBoxColumn _colAnswer;
        private System.IO.Ports.SerialPort serialPortDebug;
        private System.Windows.Forms.DataGridViewTextBoxColumn iDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn manuDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn typeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn slaveDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn commentDataGridViewTextBoxColumn;
        private System.Timers.Timer timerSendDelay;
    }
}
