/*
 * Shows a dialog that collects diagnostic logs into a folder the user picks, either for one card
 * or for all cards. The constructors set the mode and prefill the folder box. OK checks that the
 * folder exists and asks for confirmation. It then starts a worker thread that disables the
 * controls, shows the marquee progress bar, calls the native log extractor, reports the outcome
 * and closes the form. The enable, progress and close steps the worker performs go through helpers
 * that check InvokeRequired and marshal the call to the form's thread with Invoke, using the
 * private delegate types.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using fenbeTor.DataModel;
using System.Threading;

namespace fenbeTor
{
	/// <summary>
	/// Behaviour depends on dialogMode, which the constructor fixes: CARD targets selectedCard, and
	/// ALL_CARDS targets every card.
	/// </summary>
	public class DiagsForm : System.Windows.Forms.Form
	{
		public enum DiagMode
		{
			CARD,
			ALL_CARDS
		}

        #region Delegate Methods
        /// <summary>
        /// Signatures used with Control.Invoke so the worker thread can run EnableControlFunction,
        /// DaltevikShowProgressBar and CloseDialog on the UI thread.
        /// </summary>
        private delegate void EnableControlDelegate(Control control, bool value);
        private delegate void DaltevikShowProgressDelegate(bool value);
        private delegate void CloseDialogDelegate();
        #endregion Delegate Methods

		private DiagMode dialogMode;
		private DalvarexCard selectedCard;
	    private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox verboseModeCB;
		private System.Windows.Forms.Button cancelBtn;
		private System.Windows.Forms.Button okBtn;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private System.Windows.Forms.TextBox reportsDirTB;
		private System.Windows.Forms.Button folderBrowseBtn;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
        private ProgressBar progressBar;
		private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Caption shared by the confirmation, verbose-warning and exception message boxes; the
        /// success and failure messages use their own caption.
        /// </summary>
        private string msgBoxTitle = "Diagnostic Report";

		public DalvarexCard Card
		{
			get { return selectedCard; }
			set { selectedCard = value; }
		}

		public DiagMode DialogMode
		{
			get { return dialogMode; }
			set { dialogMode = value; }
		}

		/// <summary>
		/// Opens in ALL_CARDS mode, so Card stays null; populateCardInfo and the worker read Card
		/// only in CARD mode.
		/// </summary>
		public DiagsForm ()
		{
			InitializeComponent();
            DialogMode = DiagMode.ALL_CARDS;
            populateCardInfo();
            StartPosition = FormStartPosition.CenterParent;
		}

		public DiagsForm (DalvarexCard card)
		{
			InitializeComponent();
			DialogMode = DiagMode.CARD;
			// Card must be set before populateCardInfo, which reads Card.Name for the title in
			// CARD mode.
			Card = card;

            populateCardInfo();
            StartPosition = FormStartPosition.CenterParent;
		}

        private void populateCardInfo()
        {
            if(DialogMode == DiagMode.CARD)
            {
                this.Text = "Diagnostic Report for - " + Card.Name;
            }
            else
            {
                this.Text = "Diagnostic Report for all drives ";
            }

            string utilsDir = Common.getPathToUtilsDir();
            string reportsDir = System.IO.Path.GetDirectoryName(utilsDir);
            reportsDirTB.Text = reportsDir;
        }

		private void onOKButton(object sender, System.EventArgs e)
		{
			string diagsDir = reportsDirTB.Text;

			// A missing folder shows an error and returns, so the dialog stays open for another
			// choice.
			if (Directory.Exists(diagsDir))
			{
				DirectoryInfo dirInfo = new DirectoryInfo(diagsDir);

				if (dirInfo.Attributes == FileAttributes.ReadOnly) 
				{
					Common.showError(this, diagsDir + " Folder is ReadOnly. Specify other location to Collect Diagnostic logs", "Diagnostic Log Collection");
					return;
				}			
			}
			else
			{
					Common.showError(this, diagsDir + " Folder doesnot Exists. Specify other location to Collect Diagnostic logs", "Diagnostic Log Collection");
					return;
			}

            String msg = "Generation of diagnostic information may take several minutes.\nPlease wait until the completion of the process.";
            // Nothing starts unless the user confirms with OK; Cancel leaves the form open with
            // its controls enabled.
            DialogResult diagsRes = MessageBox.Show(this, msg, msgBoxTitle, System.Windows.Forms.MessageBoxButtons.OKCancel);
            if (diagsRes == DialogResult.OK)
            {
                Thread daltevikDiagThread = new Thread(invokeWelrobexDiagsProcess);
                // The apartment state can only be set before Start; the thread is not marked as
                // background, so the process stays alive until it finishes.
                daltevikDiagThread.SetApartmentState(ApartmentState.STA);
                daltevikDiagThread.Start();
            }
		}

        /// <summary>
        /// Runs on the worker thread: locks the controls, maps the mode to a card id and a log
        /// level, calls the native extractor synchronously and reports the result. The close step
        /// sits after the try/catch, so the form closes whether the call succeeds, fails or throws.
        /// </summary>
        private void invokeWelrobexDiagsProcess()
        {
            // Hiding and disabling controls when progress bar shows up
            DaltevikShowProgress(true);
            EnableControl(okBtn, false);
            EnableControl(cancelBtn, false);
            EnableControl(reportsDirTB, false);
            EnableControl(folderBrowseBtn, false);
            EnableControl(verboseModeCB, false);

            // dataDir and tempDir append a backslash and temp\ to this folder, e.g. D:\logs gives
            // D:\logs\ and D:\logs\temp\.
            string diagsDir = reportsDirTB.Text;

            int cardId = -1;
            Common.WELROBEX_LOGGING_LEVEL logLevel = Common.WELROBEX_LOGGING_LEVEL.WELROBEX_DEBUGLOG_NORMAL;
            string dataDir = diagsDir + "\\";
            string tempDir = diagsDir + "\\temp\\";
            Common.welrobex_result resultStruct = new Common.welrobex_result();

            // CARD mode resolves the id from the card name through Common.cardGWFromName;
            // ALL_CARDS passes the fixed value 128.
            if (DialogMode == DiagMode.CARD)
            {
                 cardId = Common.cardGWFromName(Card.Name);
            }
            else
                cardId = 128;

            if (verboseModeCB.Checked)
                logLevel = Common.WELROBEX_LOGGING_LEVEL.WELROBEX_DEBUGLOG_VERBOSE;

            try
            {
                // Blocks this worker until the native call returns; resultStruct is passed by ref
                // so the callee can fill platform_error and reason.
                Common.WELROBEX_STATUS err = Common.welrobex_controller_extract_debug_log_Func(cardId, logLevel, dataDir, tempDir, ref resultStruct);
                
                DaltevikShowProgress(false);

                if (err == Common.WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS)
                {
                    MessageBox.Show(this, "Diagnostic logs collected successfully.", "Diagnostic Log Collection", MessageBoxButtons.OK);
                }
                else
                {
                    // Prefers the platform error when it is positive, e.g. platform_error 5 gives
                    // rc=5, while 0 falls back to the numeric status code.
                    int rc = (resultStruct.platform_error > 0) ? resultStruct.platform_error : (int)err;

                    string msg = "Error: Failed to Collect Diagnostic logs." 
                                + "rc=" + rc + " : "
                                + Common.getStringFromCharArray(resultStruct.reason, Common.WELROBEX_REASON_MAX_LEN);
                    Common.showError(this, msg, "Diagnostic Log Collection");
                }
            }
            catch (Exception ex)
            {
                DaltevikShowProgress(false);
                string msg = "Error while starting the welrobex-diags" +  "\nSystem-Message: " + ex.Message;
                Common.showError(this, msg, msgBoxTitle);
            }

            // If called from BackgroundThread, we need a wrapper
            if (this.InvokeRequired)
            {
                CloseDialogDelegate del = new CloseDialogDelegate(CloseDialog);
                this.Invoke(del);
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Invoke target for EnableControl; it has the same body as that method's direct branch.
        /// </summary>
        private void EnableControlFunction(Control control, bool value)
        {
            control.Enabled = value;
            this.Refresh();
        }

        /// <summary>
        /// Toggles a control from any thread. Off the UI thread it blocks in Invoke until
        /// EnableControlFunction has run there, and Refresh repaints at once so the change shows
        /// during the long native call.
        /// </summary>
        internal void EnableControl(Control control, bool value)
        {
            if (this.InvokeRequired)
            {
                EnableControlDelegate del = new EnableControlDelegate(this.EnableControlFunction);
                this.Invoke(del, control, value);
            }
            else
            {
                control.Enabled = value;
                this.Refresh();
            }
        }

        private void DaltevikShowProgressBar(bool value)
        {
            progressBar.Visible = value;
            this.Refresh();
        }

        private void CloseDialog()
        {
            Close();
        }

        /// <summary>
        /// Shows or hides the marquee bar, with the same thread handling as EnableControl, through
        /// DaltevikShowProgressBar.
        /// </summary>
        internal void DaltevikShowProgress(bool value)
        {
            // If called from BackgroundThread, we need a wrapper
            if (this.InvokeRequired)
            {
                DaltevikShowProgressDelegate del = new DaltevikShowProgressDelegate(this.DaltevikShowProgressBar);
                this.Invoke(del, value);
            }
            else
            {
                progressBar.Visible = value;
                this.Refresh();
            }
        }

        private void onCancelButton(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// SelectedPath is reset to C: on each open. A cancelled browse leaves the folder box and
		/// the OK button as they were, while OK copies the choice and enables the OK button.
		/// </summary>
		private void onClickBrowseBtn(object sender, System.EventArgs e)
		{
			string reportsDir = "";
			folderBrowserDialog.SelectedPath = "C:";		
			folderBrowserDialog.Description = "Please select a directory where diagnostic information will be saved.";
			DialogResult result = folderBrowserDialog.ShowDialog();
			
			if(result == DialogResult.OK)
			{
				reportsDir = folderBrowserDialog.SelectedPath;
				reportsDirTB.Text = reportsDir;
                okBtn.Enabled = true; 
			}
		}

		/// <summary>
		/// Warns only when the box becomes checked. No is the default button, and answering No
		/// unchecks the box again; unchecking needs no confirmation.
		/// </summary>
		private void onClickVerbose(object sender, System.EventArgs e)
		{
			if (verboseModeCB.Checked)
			{
                String msg = "Generation of detailed verbose diagnostics will result in large amount of information (100s of MB). \n\nAre you sure, you would like the detailed information?";
                DialogResult warnRes = MessageBox.Show(msg, msgBoxTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if (warnRes == DialogResult.No)
				{
					verboseModeCB.Checked = false;
				}
			}
		}

		/// <summary>
		/// Disposes the designer container only on explicit disposal, not from a finalizer, then
		/// lets the base Form release its own resources.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Builds the fixed layout. cancelBtn is also the form's CancelButton, so Esc runs
		/// onCancelButton, and the progress bar starts hidden in marquee style until the worker
		/// shows it.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.verboseModeCB = new System.Windows.Forms.CheckBox();
			this.cancelBtn = new System.Windows.Forms.Button();
			this.okBtn = new System.Windows.Forms.Button();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.reportsDirTB = new System.Windows.Forms.TextBox();
			this.folderBrowseBtn = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(346, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "A diagnostic report can be generated with system and driver information.";
			// 
			// verboseModeCB
			// 
			this.verboseModeCB.AutoSize = true;
			this.verboseModeCB.Location = new System.Drawing.Point(16, 145);
			this.verboseModeCB.Name = "verboseModeCB";
			this.verboseModeCB.Size = new System.Drawing.Size(168, 17);
			this.verboseModeCB.TabIndex = 1;
			this.verboseModeCB.Text = "Generate verbose information ";
			this.verboseModeCB.UseVisualStyleBackColor = true;
			this.verboseModeCB.Click += new System.EventHandler(this.onClickVerbose);
			// 
			// cancelBtn
			// 
			this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelBtn.Location = new System.Drawing.Point(355, 201);
			this.cancelBtn.Name = "cancelBtn";
			this.cancelBtn.Size = new System.Drawing.Size(53, 25);
			this.cancelBtn.TabIndex = 2;
			this.cancelBtn.Text = "&Cancel";
			this.cancelBtn.UseVisualStyleBackColor = true;
			this.cancelBtn.Click += new System.EventHandler(this.onCancelButton);
			// 
			// okBtn
			// 
			this.okBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okBtn.Location = new System.Drawing.Point(295, 201);
			this.okBtn.Name = "okBtn";
			this.okBtn.Size = new System.Drawing.Size(54, 25);
			this.okBtn.TabIndex = 3;
			this.okBtn.Text = "&OK";
			this.okBtn.UseVisualStyleBackColor = true;
			this.okBtn.Click += new System.EventHandler(this.onOKButton);
			// 
			// reportsDirTB
			// 
			this.reportsDirTB.Location = new System.Drawing.Point(11, 38);
			this.reportsDirTB.Name = "reportsDirTB";
			this.reportsDirTB.Size = new System.Drawing.Size(289, 20);
			this.reportsDirTB.TabIndex = 5;
			// 
			// folderBrowseBtn
			// 
			this.folderBrowseBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.folderBrowseBtn.Location = new System.Drawing.Point(306, 37);
			this.folderBrowseBtn.Name = "folderBrowseBtn";
			this.folderBrowseBtn.Size = new System.Drawing.Size(75, 23);
			this.folderBrowseBtn.TabIndex = 6;
			this.folderBrowseBtn.Text = "&Browse...";
			this.folderBrowseBtn.UseVisualStyleBackColor = true;
			this.folderBrowseBtn.Click += new System.EventHandler(this.onClickBrowseBtn);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.reportsDirTB);
			this.groupBox1.Controls.Add(this.folderBrowseBtn);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Location = new System.Drawing.Point(16, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(392, 89);
			this.groupBox1.TabIndex = 7;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Reports Location";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 62);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(274, 13);
			this.label2.TabIndex = 8;
			this.label2.Text = "Please ensure that at least 100 MB of space is available.";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(10, 21);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(294, 13);
			this.label4.TabIndex = 7;
			this.label4.Text = "The  information will be stored  in the \"welrobex-diags-data\" folder.";
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(16, 168);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(392, 23);
			this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progressBar.TabIndex = 16;
			this.progressBar.Visible = false;
			// 
			// DiagsForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.CancelButton = this.cancelBtn;
			this.ClientSize = new System.Drawing.Size(421, 238);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.okBtn);
			this.Controls.Add(this.cancelBtn);
			this.Controls.Add(this.verboseModeCB);
			this.Controls.Add(this.label1);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiagsForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Diagnostic Report for - <card>";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
