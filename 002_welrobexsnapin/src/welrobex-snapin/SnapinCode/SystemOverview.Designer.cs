namespace fenbeTor
{
    partial class SystemOverviewControl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle alternatingCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowsCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.refreshBtn = new System.Windows.Forms.Button();
            this.sysHelpBtn = new System.Windows.Forms.Button();
            this.refreshedTimeLB = new System.Windows.Forms.Label();
            this.cardsTablePanel = new System.Windows.Forms.Panel();
            this.devicesTableGB = new System.Windows.Forms.GroupBox();
            this.cardsDetailsDGV = new System.Windows.Forms.DataGridView();
            this.nameCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tempCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.remainingLifeCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.serialCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.modelCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.usableCapacityCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label8 = new System.Windows.Forms.Label();
            this.deviceGB = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.processorLB = new System.Windows.Forms.Label();
            this.systemFWVersionLB = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.windowsEditionLB = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.systemSWVersionLB = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.installedMemoryLB = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.systemNameLB = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.mainLogoPictureBox = new System.Windows.Forms.PictureBox();
            this.toolTip1 = new DaltevikToolTip();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.groupBox1.SuspendLayout();
            this.cardsTablePanel.SuspendLayout();
            this.devicesTableGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cardsDetailsDGV)).BeginInit();
            this.deviceGB.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainLogoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.refreshBtn);
            this.groupBox1.Controls.Add(this.sysHelpBtn);
            this.groupBox1.Controls.Add(this.refreshedTimeLB);
            this.groupBox1.Controls.Add(this.cardsTablePanel);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.deviceGB);
            this.groupBox1.Location = new System.Drawing.Point(12, 128);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(770, 480);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // refreshBtn
            // 
            this.refreshBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.refreshBtn.Location = new System.Drawing.Point(682, 11);
            this.refreshBtn.Name = "refreshBtn";
            this.refreshBtn.Size = new System.Drawing.Size(75, 23);
            this.refreshBtn.TabIndex = 18;
            this.refreshBtn.Text = "&Refresh";
            this.refreshBtn.UseVisualStyleBackColor = true;
            this.refreshBtn.Click += new System.EventHandler(this.onRefreshBtn);
            // 
            // sysHelpBtn
            // 
            this.sysHelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.sysHelpBtn.Location = new System.Drawing.Point(680, 409);
            this.sysHelpBtn.Name = "sysHelpBtn";
            this.sysHelpBtn.Size = new System.Drawing.Size(75, 23);
            this.sysHelpBtn.TabIndex = 17;
            this.sysHelpBtn.Text = "&Help";
            this.sysHelpBtn.UseVisualStyleBackColor = true;
            this.sysHelpBtn.Click += new System.EventHandler(this.onSystemOverviewHelp);
            // 
            // refreshedTimeLB
            // 
            this.refreshedTimeLB.AutoSize = true;
            this.refreshedTimeLB.Location = new System.Drawing.Point(610, 16);
            this.refreshedTimeLB.Name = "refreshedTimeLB";
            this.refreshedTimeLB.Size = new System.Drawing.Size(68, 13);
            this.refreshedTimeLB.TabIndex = 16;
            this.refreshedTimeLB.Text = "11.59:59 PM";
            // 
            // cardsTablePanel
            // 
            this.cardsTablePanel.Controls.Add(this.devicesTableGB);
            this.cardsTablePanel.Location = new System.Drawing.Point(6, 157);
            this.cardsTablePanel.Name = "cardsTablePanel";
            this.cardsTablePanel.Size = new System.Drawing.Size(758, 250);
            this.cardsTablePanel.TabIndex = 4;
            // 
            // devicesTableGB
            // 
            this.devicesTableGB.Controls.Add(this.cardsDetailsDGV);
            this.devicesTableGB.Location = new System.Drawing.Point(14, 13);
            this.devicesTableGB.Name = "devicesTableGB";
            this.devicesTableGB.Size = new System.Drawing.Size(741, 228);
            this.devicesTableGB.TabIndex = 0;
            this.devicesTableGB.TabStop = false;
            this.devicesTableGB.Text = "Details of FlashMAX Devices";
            // 
            // cardsDetailsDGV
            // 
            this.cardsDetailsDGV.AllowUserToAddRows = false;
            this.cardsDetailsDGV.AllowUserToDeleteRows = false;
            this.cardsDetailsDGV.AllowUserToOrderColumns = true;
            this.cardsDetailsDGV.AllowUserToResizeRows = false;
            alternatingCellStyle.BackColor = System.Drawing.Color.WhiteSmoke;
            alternatingCellStyle.ForeColor = System.Drawing.Color.Black;
            alternatingCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.cardsDetailsDGV.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
            this.cardsDetailsDGV.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.cardsDetailsDGV.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.cardsDetailsDGV.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerCellStyle.BackColor = System.Drawing.SystemColors.Control;
            headerCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.cardsDetailsDGV.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.cardsDetailsDGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.cardsDetailsDGV.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameCol,
            this.statusCol,
            this.tempCol,
            this.remainingLifeCol,
            this.serialCol,
            this.modelCol,
            this.usableCapacityCol});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.Color.Black;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.cardsDetailsDGV.DefaultCellStyle = defaultCellStyle;
            this.cardsDetailsDGV.Location = new System.Drawing.Point(6, 16);
            this.cardsDetailsDGV.Name = "cardsDetailsDGV";
            this.cardsDetailsDGV.ReadOnly = true;
            this.cardsDetailsDGV.RowHeadersVisible = false;
            this.cardsDetailsDGV.RowHeadersWidth = 30;
            rowsCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowsCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowsCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.cardsDetailsDGV.RowsDefaultCellStyle = rowsCellStyle;
            this.cardsDetailsDGV.Size = new System.Drawing.Size(729, 206);
            this.cardsDetailsDGV.TabIndex = 0;
            this.cardsDetailsDGV.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.onCellFormatting);
            // 
            // nameCol
            // 
            this.nameCol.HeaderText = "Name";
            this.nameCol.Name = "nameCol";
            this.nameCol.ReadOnly = true;
            this.nameCol.Width = 60;
            // 
            // statusCol
            // 
            this.statusCol.HeaderText = "Status";
            this.statusCol.Name = "statusCol";
            this.statusCol.ReadOnly = true;
            this.statusCol.Width = 138;
            // 
            // tempCol
            // 
            this.tempCol.HeaderText = "Temperature";
            this.tempCol.Name = "tempCol";
            this.tempCol.ReadOnly = true;
            this.tempCol.Width = 80;
            // 
            // remainingLifeCol
            // 
            this.remainingLifeCol.HeaderText = "Remaining Life";
            this.remainingLifeCol.Name = "remainingLifeCol";
            this.remainingLifeCol.ReadOnly = true;
            this.remainingLifeCol.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.remainingLifeCol.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.remainingLifeCol.Width = 104;
            // 
            // serialCol
            // 
            this.serialCol.HeaderText = "Serial Number";
            this.serialCol.Name = "serialCol";
            this.serialCol.ReadOnly = true;
            this.serialCol.Width = 110;
            // 
            // modelCol
            // 
            this.modelCol.HeaderText = "Card Type";
            this.modelCol.Name = "modelCol";
            this.modelCol.ReadOnly = true;
            this.modelCol.Width = 120;
            // 
            // usableCapacityCol
            // 
            this.usableCapacityCol.HeaderText = "Usable Capacity";
            this.usableCapacityCol.Name = "usableCapacityCol";
            this.usableCapacityCol.ReadOnly = true;
            this.usableCapacityCol.Width = 112;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(573, 16);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(34, 13);
            this.label8.TabIndex = 15;
            this.label8.Text = "As of:";
            // 
            // deviceGB
            // 
            this.deviceGB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.deviceGB.Controls.Add(this.label10);
            this.deviceGB.Controls.Add(this.processorLB);
            this.deviceGB.Controls.Add(this.systemFWVersionLB);
            this.deviceGB.Controls.Add(this.label6);
            this.deviceGB.Controls.Add(this.windowsEditionLB);
            this.deviceGB.Controls.Add(this.label13);
            this.deviceGB.Controls.Add(this.systemSWVersionLB);
            this.deviceGB.Controls.Add(this.label5);
            this.deviceGB.Controls.Add(this.installedMemoryLB);
            this.deviceGB.Controls.Add(this.label4);
            this.deviceGB.Controls.Add(this.systemNameLB);
            this.deviceGB.Controls.Add(this.label11);
            this.deviceGB.Location = new System.Drawing.Point(19, 32);
            this.deviceGB.Name = "deviceGB";
            this.deviceGB.Size = new System.Drawing.Size(738, 109);
            this.deviceGB.TabIndex = 3;
            this.deviceGB.TabStop = false;
            this.deviceGB.Text = "FlashMAX Device ";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(256, 22);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(89, 13);
            this.label10.TabIndex = 12;
            this.label10.Text = "Windows Edition:";
            // 
            // processorLB
            // 
            this.processorLB.Location = new System.Drawing.Point(348, 52);
            this.processorLB.Name = "processorLB";
            this.processorLB.Size = new System.Drawing.Size(384, 31);
            this.processorLB.TabIndex = 11;
            this.processorLB.Text = "Intel (R) Xeon(R) CPU   E5645  @ 2.40 GHz (2 processors) ";
            // 
            // systemFWVersionLB
            // 
            this.systemFWVersionLB.AutoSize = true;
            this.systemFWVersionLB.Location = new System.Drawing.Point(107, 52);
            this.systemFWVersionLB.Name = "systemFWVersionLB";
            this.systemFWVersionLB.Size = new System.Drawing.Size(37, 13);
            this.systemFWVersionLB.TabIndex = 5;
            this.systemFWVersionLB.Text = "43095";
            this.systemFWVersionLB.Visible = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(14, 52);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(93, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "Firmware Version: ";
            this.label6.Visible = false;
            // 
            // windowsEditionLB
            // 
            this.windowsEditionLB.Location = new System.Drawing.Point(348, 22);
            this.windowsEditionLB.Name = "windowsEditionLB";
            this.windowsEditionLB.Size = new System.Drawing.Size(384, 26);
            this.windowsEditionLB.TabIndex = 7;
            this.windowsEditionLB.Text = "Windows Server 2008 R2 Enterprise. Service Pack 1, Build  7601";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(256, 52);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(60, 13);
            this.label13.TabIndex = 10;
            this.label13.Text = "Processor :";
            // 
            // systemSWVersionLB
            // 
            this.systemSWVersionLB.AutoSize = true;
            this.systemSWVersionLB.Location = new System.Drawing.Point(107, 22);
            this.systemSWVersionLB.Name = "systemSWVersionLB";
            this.systemSWVersionLB.Size = new System.Drawing.Size(64, 13);
            this.systemSWVersionLB.TabIndex = 3;
            this.systemSWVersionLB.Text = "2.1.0.30360";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(79, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "Driver Version: ";
            // 
            // installedMemoryLB
            // 
            this.installedMemoryLB.AutoSize = true;
            this.installedMemoryLB.Location = new System.Drawing.Point(348, 85);
            this.installedMemoryLB.Name = "installedMemoryLB";
            this.installedMemoryLB.Size = new System.Drawing.Size(40, 13);
            this.installedMemoryLB.TabIndex = 9;
            this.installedMemoryLB.Text = "16 GB ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(86, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Computer Name:";
            // 
            // systemNameLB
            // 
            this.systemNameLB.AutoSize = true;
            this.systemNameLB.Location = new System.Drawing.Point(107, 52);
            this.systemNameLB.Name = "systemNameLB";
            this.systemNameLB.Size = new System.Drawing.Size(48, 13);
            this.systemNameLB.TabIndex = 0;
            this.systemNameLB.Text = "HOST-01";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(256, 85);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(92, 13);
            this.label11.TabIndex = 8;
            this.label11.Text = "Installed Memory: ";
            // 
            // mainLogoPictureBox
            // 
            this.mainLogoPictureBox.BackColor = System.Drawing.Color.Black;
            this.mainLogoPictureBox.BackgroundImage = global::fenbeTor.Properties.Resources.DalvarexNameLogo;
            this.mainLogoPictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.mainLogoPictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mainLogoPictureBox.Location = new System.Drawing.Point(12, 11);
            this.mainLogoPictureBox.Name = "mainLogoPictureBox";
            this.mainLogoPictureBox.Size = new System.Drawing.Size(770, 100);
            this.mainLogoPictureBox.TabIndex = 5;
            this.mainLogoPictureBox.TabStop = false;
            this.mainLogoPictureBox.Click += new System.EventHandler(this.onLogoClick);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 8000;
            this.toolTip1.AutoSize = true;
            this.toolTip1.BorderColor = System.Drawing.Color.Red;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ShowAlways = true;
            this.toolTip1.Size = new System.Drawing.Size(200, 60);
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Location = new System.Drawing.Point(699, 116);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(65, 13);
            this.linkLabel1.TabIndex = 6;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Support Site";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.onSupportLinkClicked);
            // 
            // SystemOverviewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.mainLogoPictureBox);
            this.Controls.Add(this.groupBox1);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "SystemOverviewControl";
            this.Size = new System.Drawing.Size(796, 611);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.cardsTablePanel.ResumeLayout(false);
            this.devicesTableGB.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cardsDetailsDGV)).EndInit();
            this.deviceGB.ResumeLayout(false);
            this.deviceGB.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainLogoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox deviceGB;
        private System.Windows.Forms.Label systemSWVersionLB;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label systemNameLB;
        private System.Windows.Forms.Panel cardsTablePanel;
        private System.Windows.Forms.GroupBox devicesTableGB;
        public System.Windows.Forms.DataGridView cardsDetailsDGV;
        private System.Windows.Forms.Label refreshedTimeLB;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label processorLB;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label installedMemoryLB;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label windowsEditionLB;
        private System.Windows.Forms.Label systemFWVersionLB;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox mainLogoPictureBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button sysHelpBtn;
        private System.Windows.Forms.Button refreshBtn;
        private DaltevikToolTip toolTip1;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn statusCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn tempCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn remainingLifeCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn serialCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn modelCol;
        private System.Windows.Forms.DataGridViewTextBoxColumn usableCapacityCol;
    }
}
