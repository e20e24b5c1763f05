/*
 * Lets the user pick a performance or capacity mode, either when splitting a card into two
 * partitions (CREATE) or when changing the mode of an existing partition (MODIFY). The
 * constructors record the card, dialog mode and partition, then read the current mode from the
 * card's partition list to preset the labels and radio buttons. On OK, the device state is checked
 * through DataFromCard and the checked radio button's text becomes the new mode. After the user
 * confirms the data loss, a worker thread calls the card's modifyCardSettings with this form, then
 * closes the form through Invoke. DaltevikShowProgress switches to the UI thread when called from
 * another thread, so code running on that worker can toggle the progress display.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using fenbeTor.DataModel;
using System.Management;
using System.Threading;
using fenbeTor.Controls;

namespace fenbeTor
{
    public partial class CreateModifyPartitionForm : Form
    {
        public enum CreateModify   //Use to distinguish the behavior of this Form when either creating or modifying a new card partition
        {
            CREATE,
            MODIFY
        }
        public DalvarexCard Card
        {
            get;
            set;
        }
        public CreateModify DialogMode
        {
            get;
            set;
        }

        /// <summary>
        /// Only chooses which message is shown for code 0x964 from the state check; it is assigned
        /// after dialogSetup, which does not read it.
        /// </summary>
        bool OsNewerThanWin7 = false;


        /// <summary>
        /// Text of the checked radio button, filled by getNewCardSettings on OK and passed as the
        /// mode to modifyCardSettings.
        /// </summary>
        private string newMode;
        /// <summary>
        /// Mode shown as current; empty in CREATE mode.
        /// </summary>
        private string currentModeSetting;
        private int partitionNumber;
        /// <summary>
        /// True when the whole card is configured; the state check then passes -1 instead of a
        /// partition number.
        /// </summary>
        private bool configCardLevel = true;
        private string dialogTitle = "Partition for Device";

        private delegate void DaltevikShowProgressDelegate(bool value);

        public CreateModifyPartitionForm() //empty constructor just to get code designer before being passed data
        {
            // Required to get Layout Designer to work. Do not delete.
            InitializeComponent();
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Card-level constructor: targets partition 0 and checks the whole card's state.
        /// </summary>
        public CreateModifyPartitionForm(DalvarexCard card, CreateModify dlgMode, bool osNewerThanWin7)
        {
            Card = card;
            DialogMode = dlgMode;
            this.partitionNumber = 0;
            this.configCardLevel = true;

            // Must run before dialogSetup, which writes to the controls that InitializeComponent
            // creates.
            InitializeComponent();
            dialogSetup();
            OsNewerThanWin7 = osNewerThanWin7;
        }

        /// <summary>
        /// Partition-level constructor: checks only partNum's state, and the mode shown and
        /// compared is that of partition 0 or 1.
        /// </summary>
        public CreateModifyPartitionForm(DalvarexCard card, CreateModify dlgMode, int partNum, bool osNewerThanWin7)
        {
            Card = card;
            DialogMode = dlgMode;
            this.partitionNumber = partNum;
            this.configCardLevel = false;

            InitializeComponent();
            dialogSetup();
            OsNewerThanWin7 = osNewerThanWin7;
        }

        private void dialogSetup()
        {
            determineCurrentMode();
            populateCardInfo();

            //Center the dialog box to the Tool Window
            StartPosition = FormStartPosition.CenterParent;
        }

        private void determineCurrentMode()
        {
            List<DalvarexCardPartition> partitions = Card.getCardPartitionsList();
            // Requires at least one partition in the list, because index 0 is read
            // unconditionally.
            DalvarexCardPartition pZero = partitions[0];

            if (partitionNumber == 0)
            {
                currentModeSetting = pZero.Mode;
            }

            if (this.DialogMode == CreateModify.MODIFY)
            {
                if (partitionNumber == 1)
                {
                    DalvarexCardPartition pOne = partitions[1];
                    currentModeSetting = pOne.Mode;
                }
            }
            
            // Runs last, so CREATE clears the mode even when the partition number is 0.
            if (this.DialogMode == CreateModify.CREATE)
            {
                currentModeSetting = "";
            }
        }


        private void onClickOK(object sender, EventArgs e)
        {
            // Both buttons are disabled before the check so a second click cannot start it again;
            // they are re-enabled only if the check fails.
            okBtn.Enabled = false;
            cancelBtn.Enabled = false;

            //early reject if card is mounted, is running API to format or pt, or is busy doing a seiral IO
            if (!canDeviceBeConfigured())
            {
                okBtn.Enabled = true;
                cancelBtn.Enabled = true;
                return;
            }

            getNewCardSettings();

            // For a card named N with two partitions, modifying partition 1 warns about N1, while
            // CREATE or a single-partition card warns about N0.
            var lostPartitionNumber = 0;

            if (DialogMode == CreateModify.MODIFY)
            {
                if (Card.NumberOfPartitions > 1)
                {
                    lostPartitionNumber = partitionNumber;
                }
            }

            string caption = "Modify Device Configuration";
            string message = "All the data from partition \"" + Card.Name + lostPartitionNumber + "\" will be lost. \n\nAre you sure, you would like to proceed?";

            //confirmation dialog pops up asking if want to delete data and continue
            DialogResult answer = MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            
            //if yes, apply the new settings
            if (DialogResult.Yes == answer)
            {
                // Starts the worker thread; the buttons stay disabled because the form closes when
                // the worker finishes.
                onClickApply(this, null);
            }
            else //if no, close the dialog without applying the settings
            {
                this.Close();
            }
        }


        //Check if:
        // * the DaltevikDiskStateAllowsConfig corrrectly reports that the device is not mounted, doing a format/pt, or busy doing a serial IO."
        // returns true if the card does not fail the check above.
        private bool canDeviceBeConfigured()
        {
            bool success = false;
            DataFromCard dxc = new DataFromCard();
            int res = 0;

            // -1 asks about the whole card; otherwise only the given partition is checked.
            if(configCardLevel)
            {
                 res = dxc.call_DaltevikDiskStateAllowsConfig(Card.CardGW,-1);
            }
            else
            {
                res = dxc.call_DaltevikDiskStateAllowsConfig(Card.CardGW, partitionNumber);
            }

            // Only 0 counts as success. -1 means the call itself failed, the listed codes get
            // specific messages, and any other value is shown as a Win32 error.
            switch (res)
            {
                case -1:
                    {
                        Common.showErrorCallingAPIOwner(this,dialogTitle,"DaltevikDiskStateAllowsConfig");
                        break;
                    }
                case 0:
                    {
                        success = true;
                        break;
                    }
                case 743:
                    {
                        Common.showErrorOwner(this,Common.ERROR_VOLUME_MOUNTED_STR, dialogTitle);
                        break;
                    }
                case 4304:
                    {
                        Common.showErrorOwner(this,Common.ERROR_MEDIA_OFFLINE_STR,dialogTitle);
                        break;
                    }
                case (0x00000964):
                    {  
                       // Uses the form's caption rather than dialogTitle; populateCardInfo sets
                       // both to the same text.
                       if (OsNewerThanWin7)  Common.showErrorOwner(this, Common.ERROR_STORAGEPOOL_MOUNTED_STR, this.Text);
                       else                  Common.showWin32ErrorOwner(this,dialogTitle,res);
                       break;
                    }
                default:
                    {
                        Common.showWin32ErrorOwner(this,dialogTitle, res);
                        break;
                    }
            }

            return success;
        }

        /// <summary>
        /// Reports whether newMode differs from the mode of the targeted partition: partition 0 for
        /// a single-partition card or when partitionNumber is 0, otherwise partition 1.
        /// </summary>
        private bool anyNewSettings()
        {
            bool newSettings = false;

            List<DalvarexCardPartition> partitions = Card.getCardPartitionsList();
            DalvarexCardPartition pZero = partitions[0];
            if (Card.NumberOfPartitions == 1)
            {
                if (!newMode.Equals(pZero.Mode))
                {
                    newSettings = true;
                }
            }
            else
            {
                if (partitionNumber == 0)
                {
                    if (!newMode.Equals(pZero.Mode))
                    {
                        newSettings = true;
                    }
                }
                else
                {
                    DalvarexCardPartition pOne = partitions[1];
                    if (!newMode.Equals(pOne.Mode))
                    {
                        newSettings = true;
                    }
                }
            }

            return newSettings;
        }

        private void onClickCancel(object sender, EventArgs e)
        {
            Close();
        }


        private void populateCardInfo()
        {
            List<DalvarexCardPartition> partitions = Card.getCardPartitionsList();
            DalvarexCardPartition pZero = partitions[0];

            // When this form is shown after a split command the title reads 'Spilt Partitions ...'.
            // Otherwise, the title reads 'Modify Partition ...'.
            if (this.DialogMode == CreateModify.CREATE)
            {
                dialogTitle = "Spilt Partitions for Device - " + Card.Name;
                this.Text = dialogTitle;
                partitionNameLabelLB.Visible = false;
                partitionNameLB.Visible = false;
                currentModeLB.Visible = false;
                currentModeLabelLB.Visible = true;
                currentModeLabelLB.Text = "The following Mode will apply to both partitions.";
                p0modeLabelLB.Visible = true;
                p0modeValueLB.Visible = false;
                // With a card named N this reads "The device will have 2 partitions - N0 and N1.";
                // the ints are concatenated as text.
                p0modeLabelLB.Text = "The device will have 2 partitions - " + Card.Name + 0 + " and " + Card.Name + 1 + ".";
                modeGB.Text = "Partitions Mode";
            }
            else
            {
                dialogTitle = "Modify Partition for Device - " + Card.Name;
                this.Text = dialogTitle;
                currentModeLB.Visible = true;
                currentModeLabelLB.Text = "Current Mode:";
                p0modeValueLB.Visible = false;
                p0modeLabelLB.Visible = false;
            }

            cardNameLB.Text = Card.Name;
            // The partition label is the card name plus the number, so N and 1 give N1; in CREATE
            // mode it is hidden.
            partitionNameLB.Text = Card.Name + partitionNumber;
            maxPerformanceRB.Text = Common.MODE_MAX_PERFORMANCE_STR;
            maxCapacityRB.Text = Common.MODE_MAX_CAPACITY_STR;
            currentModeLB.Text = currentModeSetting;

            // Any other mode, including the empty CREATE mode, checks Maximum Capacity.
            if (currentModeSetting.Equals(Common.MODE_MAX_PERFORMANCE_STR))
            {
                maxPerformanceRB.Checked = true;
                maxCapacityRB.Checked = false;
            }
            else
            {
                maxPerformanceRB.Checked = false;
                maxCapacityRB.Checked = true;
            }

            // turn off until user decides to reconfigure device
            waitLB.Visible = false;
        }

        private void onClickApply(object sender, EventArgs e)
        {
            // Runs the reconfiguration off the UI thread so the form keeps painting while the card
            // is changed.
            Thread modifyCardSettings = new Thread(new ThreadStart(StartModifyCardSettings));
            modifyCardSettings.Start();
        }

        /// <summary>
        /// UI-thread body of DaltevikShowProgress; it also toggles the wait label and hides the
        /// close box so the dialog cannot be closed during the change.
        /// </summary>
        private void DaltevikShowProgressBar(bool value)
        {
            progressBar.Visible = value;
            okBtn.Enabled = !value;
            cancelBtn.Enabled = !value;
            this.ControlBox = !value; //turns off close button
            waitLB.Visible = value;

            Refresh();
        }

        /// <summary>
        /// Callable from the worker thread: it marshals through Invoke, which blocks until the UI
        /// thread has applied the change.
        /// </summary>
        internal void DaltevikShowProgress(bool value)
        {
            // only if needed
            if (this.InvokeRequired)
            {
                DaltevikShowProgressDelegate d = new DaltevikShowProgressDelegate(DaltevikShowProgressBar);
                this.Invoke(d, new object[] { value });
            }
            else
            {
                // Already on the UI thread, so the controls are updated directly.
                progressBar.Visible = value;
                okBtn.Enabled = !value;
                cancelBtn.Enabled = !value;
                this.ControlBox = !value; //turns off close button
                Refresh();
            }
        }
        private void StartModifyCardSettings()
        {
            // Invoke the modify method
            Card.modifyCardSettings(this, newMode, partitionNumber, this.DialogMode);

            // Close must run on the UI thread, so it is invoked rather than called from the
            // worker.
            Invoke((MethodInvoker)Close);
        }

        private void getNewCardSettings()
        {
            // newMode takes the text of the checked radio button, which populateCardInfo set to
            // the Common mode strings, so it can be compared with partition modes. If no button is
            // checked, newMode keeps its earlier value.
            foreach (Control ctr in modeGB.Controls)
            {
                if (ctr is RadioButton)
                {
                    RadioButton rb = ctr as RadioButton;
                    if (rb.Checked)
                    {
                        newMode = rb.Text;
                    }
                }
            }
        }
    }
}
