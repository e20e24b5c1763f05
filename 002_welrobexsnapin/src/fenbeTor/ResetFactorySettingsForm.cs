using System;
using System.Threading;
using System.Windows.Forms;
using fenbeTor.DataModel;

namespace fenbeTor
{
    /// <summary>
    /// Resets a card to its factory settings (one partition, default mode): checks that the device may be
    /// configured, asks for confirmation, then resets it through the SDK with the progress shown.
    /// </summary>
    public class ResetFactorySettingsForm : Form
    {
        private delegate void DaltevikShowProgressDelegate(bool value);

        private bool osNewerThanWin7;
        private System.Windows.Forms.Label infoLB;
        private System.Windows.Forms.Label dataLostLB;
        private System.Windows.Forms.Label waitLB;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Button okBtn;
        private System.Windows.Forms.Button cancelBtn;

        public ResetFactorySettingsForm(DalvarexCard card, bool osNewerThanWin7)
        {
            Card = card;
            this.osNewerThanWin7 = osNewerThanWin7;
            InitializeComponent();
            this.Text = "Reset Device - " + card.Name;
            infoLB.Text = "The device " + card.Name + " will return to its factory settings:\none partition, in " + Common.MODE_MAX_CAPACITY_STR + " mode.";
        }

        public DalvarexCard Card { get; private set; }

        private void onClickOK(object sender, EventArgs e)
        {
            okBtn.Enabled = false;
            cancelBtn.Enabled = false;
            if (!canDeviceBeConfigured())
            {
                okBtn.Enabled = true;
                cancelBtn.Enabled = true;
                return;
            }
            string message = "All the data on the device \"" + Card.Name + "\" will be lost. \n\nAre you sure, you would like to proceed?";
            if (MessageBox.Show(this, message, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                Close();
                return;
            }
            Thread reset = new Thread(new ThreadStart(StartResetCardSettings));
            reset.Start();
        }

        // The device may be configured: no mounted volume, online media, not in a storage pool.
        private bool canDeviceBeConfigured()
        {
            int res = new DataFromCard().call_DaltevikDiskStateAllowsConfig(Card.CardGW, -1);
            if (res == 0)
                return true;
            if (res == -1)
                Common.showErrorCallingAPIOwner(this, Text, "DaltevikDiskStateAllowsConfig");
            else if (res == 743)
                Common.showErrorOwner(this, Common.ERROR_VOLUME_MOUNTED_STR, Text);
            else if (res == 4304)
                Common.showErrorOwner(this, Common.ERROR_MEDIA_OFFLINE_STR, Text);
            else if (res == 0x964 && osNewerThanWin7)
                Common.showErrorOwner(this, Common.ERROR_STORAGEPOOL_MOUNTED_STR, Text);
            else
                Common.showWin32ErrorOwner(this, Text, res);
            return false;
        }

        private void StartResetCardSettings()
        {
            Card.resetCardSettings(this);
            Invoke((MethodInvoker)Close);
        }

        private void DaltevikShowProgressBar(bool value)
        {
            progressBar.Visible = value;
            waitLB.Visible = value;
            this.ControlBox = !value;
            Refresh();
        }

        internal void DaltevikShowProgress(bool value)
        {
            if (this.InvokeRequired)
                this.Invoke(new DaltevikShowProgressDelegate(DaltevikShowProgressBar), value);
            else
                DaltevikShowProgressBar(value);
        }

        private void onClickCancel(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.infoLB = new System.Windows.Forms.Label();
            this.dataLostLB = new System.Windows.Forms.Label();
            this.waitLB = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // infoLB
            // 
            this.infoLB.Location = new System.Drawing.Point(24, 14);
            this.infoLB.Name = "infoLB";
            this.infoLB.Size = new System.Drawing.Size(290, 32);
            this.infoLB.TabIndex = 0;
            // 
            // dataLostLB
            // 
            this.dataLostLB.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.dataLostLB.Location = new System.Drawing.Point(24, 52);
            this.dataLostLB.Name = "dataLostLB";
            this.dataLostLB.Size = new System.Drawing.Size(290, 16);
            this.dataLostLB.TabIndex = 1;
            this.dataLostLB.Text = "All the data on the device will be lost.";
            // 
            // waitLB
            // 
            this.waitLB.Location = new System.Drawing.Point(24, 76);
            this.waitLB.Name = "waitLB";
            this.waitLB.Size = new System.Drawing.Size(290, 13);
            this.waitLB.TabIndex = 2;
            this.waitLB.Text = "Resetting the device. Please wait ...";
            this.waitLB.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(24, 92);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(290, 23);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar.TabIndex = 3;
            this.progressBar.Visible = false;
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(158, 126);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(75, 23);
            this.okBtn.TabIndex = 4;
            this.okBtn.Text = "&OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.onClickOK);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Location = new System.Drawing.Point(239, 126);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(75, 23);
            this.cancelBtn.TabIndex = 5;
            this.cancelBtn.Text = "&Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.onClickCancel);
            // 
            // ResetFactorySettingsForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.ClientSize = new System.Drawing.Size(330, 160);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.waitLB);
            this.Controls.Add(this.dataLostLB);
            this.Controls.Add(this.infoLB);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ResetFactorySettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
