namespace fenbeTor
{
    partial class CreateModifyPartitionForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateModifyPartitionForm));
            this.okBtn = new System.Windows.Forms.Button();
            this.modeGB = new System.Windows.Forms.GroupBox();
            this.currentModeLB = new System.Windows.Forms.Label();
            this.currentModeLabelLB = new System.Windows.Forms.Label();
            this.maxPerformanceRB = new System.Windows.Forms.RadioButton();
            this.maxCapacityRB = new System.Windows.Forms.RadioButton();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.cardNameLB11 = new System.Windows.Forms.Label();
            this.cardNameLB = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.waitLB = new System.Windows.Forms.Label();
            this.partitionNameLabelLB = new System.Windows.Forms.Label();
            this.partitionNameLB = new System.Windows.Forms.Label();
            this.p0modeLabelLB = new System.Windows.Forms.Label();
            this.p0modeValueLB = new System.Windows.Forms.Label();
            this.dataLostWarningBox = new fenbeTor.Controls.DaltevikWarningBox();
            this.modeGB.SuspendLayout();
            this.SuspendLayout();
            // 
            // okBtn
            // 
            this.okBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.okBtn.Location = new System.Drawing.Point(153, 225);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(73, 23);
            this.okBtn.TabIndex = 7;
            this.okBtn.Text = "&OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.onClickOK);
            // 
            // modeGB
            // 
            this.modeGB.Controls.Add(this.currentModeLB);
            this.modeGB.Controls.Add(this.currentModeLabelLB);
            this.modeGB.Controls.Add(this.maxPerformanceRB);
            this.modeGB.Controls.Add(this.maxCapacityRB);
            this.modeGB.Location = new System.Drawing.Point(24, 54);
            this.modeGB.Name = "modeGB";
            this.modeGB.Size = new System.Drawing.Size(284, 68);
            this.modeGB.TabIndex = 5;
            this.modeGB.TabStop = false;
            this.modeGB.Text = "Mode Setting";
            // 
            // currentModeLB
            // 
            this.currentModeLB.AutoSize = true;
            this.currentModeLB.Location = new System.Drawing.Point(83, 22);
            this.currentModeLB.Name = "currentModeLB";
            this.currentModeLB.Size = new System.Drawing.Size(113, 13);
            this.currentModeLB.TabIndex = 3;
            this.currentModeLB.Text = "max_cap_hard_coded";
            // 
            // currentModeLabelLB
            // 
            this.currentModeLabelLB.AutoSize = true;
            this.currentModeLabelLB.Location = new System.Drawing.Point(9, 22);
            this.currentModeLabelLB.Name = "currentModeLabelLB";
            this.currentModeLabelLB.Size = new System.Drawing.Size(74, 13);
            this.currentModeLabelLB.TabIndex = 2;
            this.currentModeLabelLB.Text = "Current Mode:";
            // 
            // maxPerformanceRB
            // 
            this.maxPerformanceRB.AutoSize = true;
            this.maxPerformanceRB.Location = new System.Drawing.Point(142, 41);
            this.maxPerformanceRB.Name = "maxPerformanceRB";
            this.maxPerformanceRB.Size = new System.Drawing.Size(132, 17);
            this.maxPerformanceRB.TabIndex = 1;
            this.maxPerformanceRB.Text = "Maximum Performance";
            this.maxPerformanceRB.UseVisualStyleBackColor = true;
            // 
            // maxCapacityRB
            // 
            this.maxCapacityRB.AutoSize = true;
            this.maxCapacityRB.Checked = true;
            this.maxCapacityRB.Location = new System.Drawing.Point(9, 41);
            this.maxCapacityRB.Name = "maxCapacityRB";
            this.maxCapacityRB.Size = new System.Drawing.Size(113, 17);
            this.maxCapacityRB.TabIndex = 0;
            this.maxCapacityRB.TabStop = true;
            this.maxCapacityRB.Text = "Maximum Capacity";
            this.maxCapacityRB.UseVisualStyleBackColor = true;
            // 
            // cancelBtn
            // 
            this.cancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cancelBtn.Location = new System.Drawing.Point(234, 225);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 8;
            this.cancelBtn.Text = "&Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.onClickCancel);
            // 
            // cardNameLB11
            // 
            this.cardNameLB11.AutoSize = true;
            this.cardNameLB11.Location = new System.Drawing.Point(24, 10);
            this.cardNameLB11.Name = "cardNameLB11";
            this.cardNameLB11.Size = new System.Drawing.Size(75, 13);
            this.cardNameLB11.TabIndex = 11;
            this.cardNameLB11.Text = "Device Name:";
            // 
            // cardNameLB
            // 
            this.cardNameLB.AutoSize = true;
            this.cardNameLB.Location = new System.Drawing.Point(110, 10);
            this.cardNameLB.Name = "cardNameLB";
            this.cardNameLB.Size = new System.Drawing.Size(32, 13);
            this.cardNameLB.TabIndex = 12;
            this.cardNameLB.Text = "welrobexX";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(24, 150);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(284, 23);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 13;
            this.progressBar.Visible = false;
            // 
            // waitLB
            // 
            this.waitLB.AutoSize = true;
            this.waitLB.Location = new System.Drawing.Point(24, 133);
            this.waitLB.Name = "waitLB";
            this.waitLB.Size = new System.Drawing.Size(252, 13);
            this.waitLB.TabIndex = 14;
            this.waitLB.Text = "Please wait while this device is being reconfigured...";
            // 
            // partitionNameLabelLB
            // 
            this.partitionNameLabelLB.AutoSize = true;
            this.partitionNameLabelLB.Location = new System.Drawing.Point(201, 10);
            this.partitionNameLabelLB.Name = "partitionNameLabelLB";
            this.partitionNameLabelLB.Size = new System.Drawing.Size(51, 13);
            this.partitionNameLabelLB.TabIndex = 15;
            this.partitionNameLabelLB.Text = "Partition: ";
            // 
            // partitionNameLB
            // 
            this.partitionNameLB.AutoSize = true;
            this.partitionNameLB.Location = new System.Drawing.Point(259, 10);
            this.partitionNameLB.Name = "partitionNameLB";
            this.partitionNameLB.Size = new System.Drawing.Size(50, 13);
            this.partitionNameLB.TabIndex = 16;
            this.partitionNameLB.Text = "<welrobexXn>";
            // 
            // p0modeLabelLB
            // 
            this.p0modeLabelLB.AutoSize = true;
            this.p0modeLabelLB.Location = new System.Drawing.Point(24, 34);
            this.p0modeLabelLB.Name = "p0modeLabelLB";
            this.p0modeLabelLB.Size = new System.Drawing.Size(80, 13);
            this.p0modeLabelLB.TabIndex = 18;
            this.p0modeLabelLB.Text = "welrobex<X> Mode: ";
            this.p0modeLabelLB.Visible = false;
            // 
            // p0modeValueLB
            // 
            this.p0modeValueLB.AutoSize = true;
            this.p0modeValueLB.Location = new System.Drawing.Point(267, 34);
            this.p0modeValueLB.Name = "p0modeValueLB";
            this.p0modeValueLB.Size = new System.Drawing.Size(45, 13);
            this.p0modeValueLB.TabIndex = 19;
            this.p0modeValueLB.Text = "<mode>";
            this.p0modeValueLB.Visible = false;
            // 
            // dataLostWarningBox
            // 
            this.dataLostWarningBox.BackColor = System.Drawing.Color.FromArgb(196, 219, 249);
            this.dataLostWarningBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dataLostWarningBox.BackgroundImage")));
            this.dataLostWarningBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.dataLostWarningBox.Image = ((System.Drawing.Image)(resources.GetObject("dataLostWarningBox.Image")));
            this.dataLostWarningBox.Location = new System.Drawing.Point(24, 176);
            this.dataLostWarningBox.Name = "dataLostWarningBox";
            this.dataLostWarningBox.PageEndColor = System.Drawing.Color.FromArgb(192, 245, 220);
            this.dataLostWarningBox.PageStartColor = System.Drawing.Color.White;
            this.dataLostWarningBox.Size = new System.Drawing.Size(284, 37);
            this.dataLostWarningBox.TabIndex = 17;
            // 
            // CreateModifyPartitionForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.ClientSize = new System.Drawing.Size(330, 260);
            this.Controls.Add(this.p0modeValueLB);
            this.Controls.Add(this.p0modeLabelLB);
            this.Controls.Add(this.dataLostWarningBox);
            this.Controls.Add(this.partitionNameLB);
            this.Controls.Add(this.partitionNameLabelLB);
            this.Controls.Add(this.waitLB);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.cardNameLB);
            this.Controls.Add(this.cardNameLB11);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.modeGB);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "CreateModifyPartitionForm";
            this.ShowInTaskbar = false;
            this.Text = "Device Partition Properties";
            this.modeGB.ResumeLayout(false);
            this.modeGB.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.GroupBox modeGB;
        private System.Windows.Forms.RadioButton maxPerformanceRB;
        private System.Windows.Forms.RadioButton maxCapacityRB;
        private System.Windows.Forms.Button cancelBtn;
        private System.Windows.Forms.Label cardNameLB11;
        private System.Windows.Forms.Label cardNameLB;
        private System.Windows.Forms.Label currentModeLB;
        private System.Windows.Forms.Label currentModeLabelLB;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label waitLB;
        private System.Windows.Forms.Label partitionNameLabelLB;
        private System.Windows.Forms.Label partitionNameLB;
        private fenbeTor.Controls.DaltevikWarningBox dataLostWarningBox;
        private System.Windows.Forms.Label p0modeLabelLB;
        private System.Windows.Forms.Label p0modeValueLB;
    }
}
