namespace ID5000_CONFIG
{
    partial class Form1
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lstBaudrate = new System.Windows.Forms.ComboBox();
            this.lstPorts = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnConnect = new System.Windows.Forms.Button();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblMBStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tpSetup = new System.Windows.Forms.TabPage();
            this.btnClose = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtSlaveID = new System.Windows.Forms.TextBox();
            this.tpRW = new System.Windows.Forms.TabPage();
            this.btnSyncToPC = new System.Windows.Forms.Button();
            this.btnReadSelected = new System.Windows.Forms.Button();
            this.btnWriteSelected = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Enable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Desc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Value = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnSelectNone = new System.Windows.Forms.Button();
            this.btnSelectAll = new System.Windows.Forms.Button();
            this.tpRO = new System.Windows.Forms.TabPage();
            this.button_LiveView = new System.Windows.Forms.Button();
            this.btnPoll = new System.Windows.Forms.Button();
            this.btnROReadSelected = new System.Windows.Forms.Button();
            this.dataGridViewRO = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.btnBoolReadSelected = new System.Windows.Forms.Button();
            this.btnBoolWriteSelected = new System.Windows.Forms.Button();
            this.btnBoolSelectNone = new System.Windows.Forms.Button();
            this.btnBoolSelectAll = new System.Windows.Forms.Button();
            this.dataGridViewBools = new System.Windows.Forms.DataGridView();
            this.dataGridViewCheckBoxColumn2 = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ValOn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.tpEvents = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_Password = new System.Windows.Forms.TextBox();
            this.button_PlotEventData = new System.Windows.Forms.Button();
            this.btnClearEventStore = new System.Windows.Forms.Button();
            this.btnReadEventDate = new System.Windows.Forms.Button();
            this.eventListView = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.btnReadEventData = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.PollTimer = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tpSetup.SuspendLayout();
            this.tpRW.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tpRO.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRO)).BeginInit();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBools)).BeginInit();
            this.tpEvents.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lstBaudrate);
            this.groupBox1.Controls.Add(this.lstPorts);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(154, 100);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(178, 68);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Port Info";
            // 
            // lstBaudrate
            // 
            this.lstBaudrate.Enabled = false;
            this.lstBaudrate.FormattingEnabled = true;
            this.lstBaudrate.Location = new System.Drawing.Point(90, 40);
            this.lstBaudrate.Name = "lstBaudrate";
            this.lstBaudrate.Size = new System.Drawing.Size(82, 21);
            this.lstBaudrate.TabIndex = 3;
            // 
            // lstPorts
            // 
            this.lstPorts.FormattingEnabled = true;
            this.lstPorts.Location = new System.Drawing.Point(90, 13);
            this.lstPorts.Name = "lstPorts";
            this.lstPorts.Size = new System.Drawing.Size(82, 21);
            this.lstPorts.TabIndex = 2;
            this.lstPorts.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstPorts_MouseDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Baudrate:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Port:";
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(154, 232);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(90, 40);
            this.btnConnect.TabIndex = 4;
            this.btnConnect.Text = "Open";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus,
            this.lblMBStatus,
            this.toolStripProgressBar1});
            this.statusStrip.Location = new System.Drawing.Point(0, 469);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(548, 22);
            this.statusStrip.Stretch = false;
            this.statusStrip.TabIndex = 5;
            this.statusStrip.Text = "statusStrip";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = false;
            this.lblStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(100, 17);
            this.lblStatus.Text = "Port closed";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMBStatus
            // 
            this.lblMBStatus.AutoSize = false;
            this.lblMBStatus.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.lblMBStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblMBStatus.Name = "lblMBStatus";
            this.lblMBStatus.Size = new System.Drawing.Size(200, 17);
            this.lblMBStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.AutoSize = false;
            this.toolStripProgressBar1.Maximum = 39;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(150, 16);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tpSetup);
            this.tabControl1.Controls.Add(this.tpRW);
            this.tabControl1.Controls.Add(this.tpRO);
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tpEvents);
            this.tabControl1.Location = new System.Drawing.Point(12, 43);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(524, 422);
            this.tabControl1.TabIndex = 7;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tpSetup
            // 
            this.tpSetup.Controls.Add(this.btnClose);
            this.tpSetup.Controls.Add(this.label3);
            this.tpSetup.Controls.Add(this.txtSlaveID);
            this.tpSetup.Controls.Add(this.groupBox1);
            this.tpSetup.Controls.Add(this.btnConnect);
            this.tpSetup.Location = new System.Drawing.Point(4, 22);
            this.tpSetup.Name = "tpSetup";
            this.tpSetup.Padding = new System.Windows.Forms.Padding(3);
            this.tpSetup.Size = new System.Drawing.Size(516, 396);
            this.tpSetup.TabIndex = 0;
            this.tpSetup.Text = "Setup";
            this.tpSetup.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Enabled = false;
            this.btnClose.Location = new System.Drawing.Point(250, 232);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(90, 40);
            this.btnClose.TabIndex = 10;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(160, 187);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(81, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Slave Address:";
            // 
            // txtSlaveID
            // 
            this.txtSlaveID.Location = new System.Drawing.Point(244, 184);
            this.txtSlaveID.MaxLength = 3;
            this.txtSlaveID.Name = "txtSlaveID";
            this.txtSlaveID.Size = new System.Drawing.Size(46, 22);
            this.txtSlaveID.TabIndex = 8;
            this.txtSlaveID.Text = "1";
            this.txtSlaveID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSlaveID_KeyPress);
            this.txtSlaveID.Leave += new System.EventHandler(this.txtSlaveID_Leave);
            // 
            // tpRW
            // 
            this.tpRW.Controls.Add(this.btnSyncToPC);
            this.tpRW.Controls.Add(this.btnReadSelected);
            this.tpRW.Controls.Add(this.btnWriteSelected);
            this.tpRW.Controls.Add(this.dataGridView1);
            this.tpRW.Controls.Add(this.btnSelectNone);
            this.tpRW.Controls.Add(this.btnSelectAll);
            this.tpRW.Location = new System.Drawing.Point(4, 22);
            this.tpRW.Name = "tpRW";
            this.tpRW.Padding = new System.Windows.Forms.Padding(3);
            this.tpRW.Size = new System.Drawing.Size(516, 396);
            this.tpRW.TabIndex = 1;
            this.tpRW.Text = "Read/Write";
            this.tpRW.UseVisualStyleBackColor = true;
            // 
            // btnSyncToPC
            // 
            this.btnSyncToPC.Enabled = false;
            this.btnSyncToPC.Location = new System.Drawing.Point(409, 325);
            this.btnSyncToPC.Name = "btnSyncToPC";
            this.btnSyncToPC.Size = new System.Drawing.Size(90, 40);
            this.btnSyncToPC.TabIndex = 6;
            this.btnSyncToPC.Text = "Sync to PC Time";
            this.btnSyncToPC.UseVisualStyleBackColor = true;
            this.btnSyncToPC.Click += new System.EventHandler(this.btnSyncToPC_Click);
            // 
            // btnReadSelected
            // 
            this.btnReadSelected.Enabled = false;
            this.btnReadSelected.Location = new System.Drawing.Point(313, 325);
            this.btnReadSelected.Name = "btnReadSelected";
            this.btnReadSelected.Size = new System.Drawing.Size(90, 40);
            this.btnReadSelected.TabIndex = 5;
            this.btnReadSelected.Text = "Read";
            this.btnReadSelected.UseVisualStyleBackColor = true;
            this.btnReadSelected.Click += new System.EventHandler(this.btnReadSelected_Click);
            // 
            // btnWriteSelected
            // 
            this.btnWriteSelected.Enabled = false;
            this.btnWriteSelected.Location = new System.Drawing.Point(217, 325);
            this.btnWriteSelected.Name = "btnWriteSelected";
            this.btnWriteSelected.Size = new System.Drawing.Size(90, 40);
            this.btnWriteSelected.TabIndex = 4;
            this.btnWriteSelected.Text = "Write Selected";
            this.btnWriteSelected.UseVisualStyleBackColor = true;
            this.btnWriteSelected.Click += new System.EventHandler(this.btnWriteSelected_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Enable,
            this.Desc,
            this.Value});
            this.dataGridView1.Location = new System.Drawing.Point(65, 10);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.ShowEditingIcon = false;
            this.dataGridView1.Size = new System.Drawing.Size(387, 304);
            this.dataGridView1.TabIndex = 3;
            this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            // 
            // Enable
            // 
            this.Enable.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Enable.HeaderText = "Select";
            this.Enable.Name = "Enable";
            this.Enable.Width = 50;
            // 
            // Desc
            // 
            this.Desc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Desc.HeaderText = "Description";
            this.Desc.Name = "Desc";
            this.Desc.ReadOnly = true;
            // 
            // Value
            // 
            this.Value.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Value.HeaderText = "Value";
            this.Value.Name = "Value";
            // 
            // btnSelectNone
            // 
            this.btnSelectNone.Location = new System.Drawing.Point(121, 325);
            this.btnSelectNone.Name = "btnSelectNone";
            this.btnSelectNone.Size = new System.Drawing.Size(90, 40);
            this.btnSelectNone.TabIndex = 2;
            this.btnSelectNone.Text = "Select None";
            this.btnSelectNone.UseVisualStyleBackColor = true;
            this.btnSelectNone.Click += new System.EventHandler(this.btnSelectNone_Click);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Location = new System.Drawing.Point(25, 325);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(90, 40);
            this.btnSelectAll.TabIndex = 1;
            this.btnSelectAll.Text = "Select All";
            this.btnSelectAll.UseVisualStyleBackColor = true;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // tpRO
            // 
            this.tpRO.Controls.Add(this.button_LiveView);
            this.tpRO.Controls.Add(this.btnPoll);
            this.tpRO.Controls.Add(this.btnROReadSelected);
            this.tpRO.Controls.Add(this.dataGridViewRO);
            this.tpRO.Location = new System.Drawing.Point(4, 22);
            this.tpRO.Name = "tpRO";
            this.tpRO.Size = new System.Drawing.Size(516, 396);
            this.tpRO.TabIndex = 2;
            this.tpRO.Text = "Read Only";
            this.tpRO.UseVisualStyleBackColor = true;
            // 
            // button_LiveView
            // 
            this.button_LiveView.Enabled = false;
            this.button_LiveView.Location = new System.Drawing.Point(119, 293);
            this.button_LiveView.Name = "button_LiveView";
            this.button_LiveView.Size = new System.Drawing.Size(90, 40);
            this.button_LiveView.TabIndex = 12;
            this.button_LiveView.Text = "Plot";
            this.button_LiveView.UseVisualStyleBackColor = true;
            this.button_LiveView.Click += new System.EventHandler(this.button_LiveView_Click);
            // 
            // btnPoll
            // 
            this.btnPoll.Enabled = false;
            this.btnPoll.Location = new System.Drawing.Point(215, 293);
            this.btnPoll.Name = "btnPoll";
            this.btnPoll.Size = new System.Drawing.Size(90, 40);
            this.btnPoll.TabIndex = 11;
            this.btnPoll.Text = "Poll";
            this.btnPoll.UseVisualStyleBackColor = true;
            this.btnPoll.Click += new System.EventHandler(this.btnPoll_Click);
            // 
            // btnROReadSelected
            // 
            this.btnROReadSelected.Enabled = false;
            this.btnROReadSelected.Location = new System.Drawing.Point(311, 293);
            this.btnROReadSelected.Name = "btnROReadSelected";
            this.btnROReadSelected.Size = new System.Drawing.Size(90, 40);
            this.btnROReadSelected.TabIndex = 10;
            this.btnROReadSelected.Text = "Read";
            this.btnROReadSelected.UseVisualStyleBackColor = true;
            this.btnROReadSelected.Click += new System.EventHandler(this.btnROReadSelected_Click);
            // 
            // dataGridViewRO
            // 
            this.dataGridViewRO.AllowUserToAddRows = false;
            this.dataGridViewRO.AllowUserToDeleteRows = false;
            this.dataGridViewRO.AllowUserToResizeRows = false;
            this.dataGridViewRO.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewRO.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            this.dataGridViewRO.Location = new System.Drawing.Point(65, 10);
            this.dataGridViewRO.Name = "dataGridViewRO";
            this.dataGridViewRO.RowHeadersVisible = false;
            this.dataGridViewRO.ShowEditingIcon = false;
            this.dataGridViewRO.Size = new System.Drawing.Size(387, 221);
            this.dataGridViewRO.TabIndex = 4;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn1.HeaderText = "Description";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.btnBoolReadSelected);
            this.tabPage1.Controls.Add(this.btnBoolWriteSelected);
            this.tabPage1.Controls.Add(this.btnBoolSelectNone);
            this.tabPage1.Controls.Add(this.btnBoolSelectAll);
            this.tabPage1.Controls.Add(this.dataGridViewBools);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(516, 396);
            this.tabPage1.TabIndex = 4;
            this.tabPage1.Text = "Booleans";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // btnBoolReadSelected
            // 
            this.btnBoolReadSelected.Enabled = false;
            this.btnBoolReadSelected.Location = new System.Drawing.Point(356, 299);
            this.btnBoolReadSelected.Name = "btnBoolReadSelected";
            this.btnBoolReadSelected.Size = new System.Drawing.Size(90, 40);
            this.btnBoolReadSelected.TabIndex = 12;
            this.btnBoolReadSelected.Text = "Read";
            this.btnBoolReadSelected.UseVisualStyleBackColor = true;
            this.btnBoolReadSelected.Click += new System.EventHandler(this.btnBoolReadSelected_Click);
            // 
            // btnBoolWriteSelected
            // 
            this.btnBoolWriteSelected.Enabled = false;
            this.btnBoolWriteSelected.Location = new System.Drawing.Point(260, 299);
            this.btnBoolWriteSelected.Name = "btnBoolWriteSelected";
            this.btnBoolWriteSelected.Size = new System.Drawing.Size(90, 40);
            this.btnBoolWriteSelected.TabIndex = 11;
            this.btnBoolWriteSelected.Text = "Write Selected";
            this.btnBoolWriteSelected.UseVisualStyleBackColor = true;
            this.btnBoolWriteSelected.Click += new System.EventHandler(this.btnBoolWriteSelected_Click);
            // 
            // btnBoolSelectNone
            // 
            this.btnBoolSelectNone.Location = new System.Drawing.Point(164, 299);
            this.btnBoolSelectNone.Name = "btnBoolSelectNone";
            this.btnBoolSelectNone.Size = new System.Drawing.Size(90, 40);
            this.btnBoolSelectNone.TabIndex = 10;
            this.btnBoolSelectNone.Text = "Select None";
            this.btnBoolSelectNone.UseVisualStyleBackColor = true;
            this.btnBoolSelectNone.Click += new System.EventHandler(this.btnBoolSelectNone_Click);
            // 
            // btnBoolSelectAll
            // 
            this.btnBoolSelectAll.Location = new System.Drawing.Point(68, 299);
            this.btnBoolSelectAll.Name = "btnBoolSelectAll";
            this.btnBoolSelectAll.Size = new System.Drawing.Size(90, 40);
            this.btnBoolSelectAll.TabIndex = 9;
            this.btnBoolSelectAll.Text = "Select All";
            this.btnBoolSelectAll.UseVisualStyleBackColor = true;
            this.btnBoolSelectAll.Click += new System.EventHandler(this.btnBoolSelectAll_Click);
            // 
            // dataGridViewBools
            // 
            this.dataGridViewBools.AllowUserToAddRows = false;
            this.dataGridViewBools.AllowUserToDeleteRows = false;
            this.dataGridViewBools.AllowUserToResizeRows = false;
            this.dataGridViewBools.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewBools.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewCheckBoxColumn2,
            this.dataGridViewTextBoxColumn3,
            this.ValOn});
            this.dataGridViewBools.Location = new System.Drawing.Point(65, 10);
            this.dataGridViewBools.Name = "dataGridViewBools";
            this.dataGridViewBools.RowHeadersVisible = false;
            this.dataGridViewBools.ShowEditingIcon = false;
            this.dataGridViewBools.Size = new System.Drawing.Size(387, 265);
            this.dataGridViewBools.TabIndex = 8;
            // 
            // dataGridViewCheckBoxColumn2
            // 
            this.dataGridViewCheckBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.dataGridViewCheckBoxColumn2.HeaderText = "Select";
            this.dataGridViewCheckBoxColumn2.Name = "dataGridViewCheckBoxColumn2";
            this.dataGridViewCheckBoxColumn2.Width = 50;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn3.HeaderText = "Description";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            // 
            // ValOn
            // 
            this.ValOn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ValOn.HeaderText = "On";
            this.ValOn.Name = "ValOn";
            this.ValOn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ValOn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ValOn.Width = 50;
            // 
            // tpEvents
            // 
            this.tpEvents.Controls.Add(this.label4);
            this.tpEvents.Controls.Add(this.textBox_Password);
            this.tpEvents.Controls.Add(this.button_PlotEventData);
            this.tpEvents.Controls.Add(this.btnClearEventStore);
            this.tpEvents.Controls.Add(this.btnReadEventDate);
            this.tpEvents.Controls.Add(this.eventListView);
            this.tpEvents.Controls.Add(this.btnReadEventData);
            this.tpEvents.Location = new System.Drawing.Point(4, 22);
            this.tpEvents.Name = "tpEvents";
            this.tpEvents.Size = new System.Drawing.Size(516, 396);
            this.tpEvents.TabIndex = 3;
            this.tpEvents.Text = "Events";
            this.tpEvents.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(444, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "PWD";
            // 
            // textBox_Password
            // 
            this.textBox_Password.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.textBox_Password.Location = new System.Drawing.Point(443, 26);
            this.textBox_Password.MaxLength = 3;
            this.textBox_Password.Name = "textBox_Password";
            this.textBox_Password.Size = new System.Drawing.Size(35, 22);
            this.textBox_Password.TabIndex = 12;
            this.textBox_Password.Text = "   ";
            this.textBox_Password.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox_Password.UseSystemPasswordChar = true;
            this.textBox_Password.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textBox_Password_MouseClick);
            this.textBox_Password.Enter += new System.EventHandler(this.textBox_Password_Enter);
            // 
            // button_PlotEventData
            // 
            this.button_PlotEventData.Enabled = false;
            this.button_PlotEventData.Location = new System.Drawing.Point(262, 321);
            this.button_PlotEventData.Name = "button_PlotEventData";
            this.button_PlotEventData.Size = new System.Drawing.Size(90, 40);
            this.button_PlotEventData.TabIndex = 11;
            this.button_PlotEventData.Text = "Plot Selected";
            this.button_PlotEventData.UseVisualStyleBackColor = true;
            this.button_PlotEventData.Click += new System.EventHandler(this.button_PlotEventData_Click);
            // 
            // btnClearEventStore
            // 
            this.btnClearEventStore.Enabled = false;
            this.btnClearEventStore.Location = new System.Drawing.Point(70, 321);
            this.btnClearEventStore.Name = "btnClearEventStore";
            this.btnClearEventStore.Size = new System.Drawing.Size(90, 40);
            this.btnClearEventStore.TabIndex = 10;
            this.btnClearEventStore.Text = "Erase All";
            this.btnClearEventStore.UseVisualStyleBackColor = true;
            this.btnClearEventStore.Click += new System.EventHandler(this.btnClearEventStore_Click);
            // 
            // btnReadEventDate
            // 
            this.btnReadEventDate.Enabled = false;
            this.btnReadEventDate.Location = new System.Drawing.Point(358, 321);
            this.btnReadEventDate.Name = "btnReadEventDate";
            this.btnReadEventDate.Size = new System.Drawing.Size(90, 40);
            this.btnReadEventDate.TabIndex = 8;
            this.btnReadEventDate.Text = "Read";
            this.btnReadEventDate.UseVisualStyleBackColor = true;
            this.btnReadEventDate.Click += new System.EventHandler(this.btnReadEvents_Click);
            // 
            // eventListView
            // 
            this.eventListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader1});
            this.eventListView.FullRowSelect = true;
            this.eventListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.eventListView.HideSelection = false;
            this.eventListView.Location = new System.Drawing.Point(109, 10);
            this.eventListView.Name = "eventListView";
            this.eventListView.Size = new System.Drawing.Size(300, 293);
            this.eventListView.TabIndex = 7;
            this.eventListView.UseCompatibleStateImageBehavior = false;
            this.eventListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "No.";
            this.columnHeader4.Width = 50;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Date";
            this.columnHeader5.Width = 130;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Time";
            this.columnHeader1.Width = 90;
            // 
            // btnReadEventData
            // 
            this.btnReadEventData.Enabled = false;
            this.btnReadEventData.Location = new System.Drawing.Point(166, 321);
            this.btnReadEventData.Name = "btnReadEventData";
            this.btnReadEventData.Size = new System.Drawing.Size(90, 40);
            this.btnReadEventData.TabIndex = 6;
            this.btnReadEventData.Text = "Save Selected";
            this.btnReadEventData.UseVisualStyleBackColor = true;
            this.btnReadEventData.Click += new System.EventHandler(this.btnReadEventData_Click);
            // 
            // PollTimer
            // 
            this.PollTimer.Interval = 500;
            this.PollTimer.Tick += new System.EventHandler(this.PollTimer_Tick);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(35)))), ((int)(((byte)(44)))));
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(548, 42);
            this.panel1.TabIndex = 8;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::ID5001P_CONFIG.Properties.Resources.NorleRo_logo_liggende_rgb_white;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox1.Location = new System.Drawing.Point(4, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(91, 35);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(548, 491);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.statusStrip);
            this.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(564, 530);
            this.MinimumSize = new System.Drawing.Size(564, 530);
            this.Name = "Form1";
            this.Text = "ID5001P CONFIG | norlero.com | ID5001P_3003_C03";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tpSetup.ResumeLayout(false);
            this.tpSetup.PerformLayout();
            this.tpRW.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.tpRO.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewRO)).EndInit();
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewBools)).EndInit();
            this.tpEvents.ResumeLayout(false);
            this.tpEvents.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox lstBaudrate;
        private System.Windows.Forms.ComboBox lstPorts;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tpSetup;
        private System.Windows.Forms.TabPage tpRW;
        private System.Windows.Forms.Button btnSelectNone;
        private System.Windows.Forms.Button btnSelectAll;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button btnWriteSelected;
        private System.Windows.Forms.Button btnReadSelected;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Enable;
        private System.Windows.Forms.DataGridViewTextBoxColumn Desc;
        private System.Windows.Forms.DataGridViewTextBoxColumn Value;
        private System.Windows.Forms.Button btnSyncToPC;
        private System.Windows.Forms.TabPage tpRO;
        private System.Windows.Forms.TabPage tpEvents;
        private System.Windows.Forms.Button btnROReadSelected;
        private System.Windows.Forms.DataGridView dataGridViewRO;
        private System.Windows.Forms.Button btnReadEventData;
        private System.Windows.Forms.ListView eventListView;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ToolStripStatusLabel lblMBStatus;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.Button btnReadEventDate;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtSlaveID;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnPoll;
        private System.Windows.Forms.Timer PollTimer;
        private System.Windows.Forms.DataGridView dataGridViewBools;
        private System.Windows.Forms.Button btnBoolReadSelected;
        private System.Windows.Forms.Button btnBoolWriteSelected;
        private System.Windows.Forms.Button btnBoolSelectNone;
        private System.Windows.Forms.Button btnBoolSelectAll;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.Button btnClearEventStore;
        private System.Windows.Forms.Button button_PlotEventData;
        private System.Windows.Forms.DataGridViewCheckBoxColumn dataGridViewCheckBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ValOn;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox_Password;
        private System.Windows.Forms.Button button_LiveView;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
