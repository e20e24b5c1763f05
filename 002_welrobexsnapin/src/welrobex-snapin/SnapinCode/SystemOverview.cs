/*
 * Shows a system summary and a grid of per-card details, and refreshes both from a shared data
 * model. The constructor builds the controls, turns off column sorting, applies vendor branding
 * and then runs refreshSystemData. refreshSystemData runs getDataModel, which fills the dataModel
 * and two card-list fields, and then populateData, which reads them. Functional cards fill the
 * first grid rows and non-functional cards are appended after them. onCellFormatting relies on
 * that layout by using the row index as an index into daltevikCardsList. The Refresh button goes
 * through SystemScopeNode, which SystemOverviewFormView.OnInitialize assigns only when its scope
 * node is a SystemScopeNode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using fenbeTor.DataModel;
using fenbeTor.Properties;
using static fenbeTor.welrobexSnapIn;
using Microsoft.Win32;

using System.Management;


namespace fenbeTor
{
    public partial class SystemOverviewControl : UserControl, IFormViewControl
    {
           

        #region DataModel and global vars       
        /// <summary>
        /// Set by getDataModel and reused by every populate step; RefreshVolatileFields does not
        /// fetch it again.
        /// </summary>
        fenbeTor.DataModel.DalvarexDataModel dataModel;
        /// <summary>
        /// Grid row i shows element i of this list, for i below its Count.
        /// </summary>
        List<fenbeTor.DataModel.DalvarexCard> daltevikCardsList;
        /// <summary>
        /// May be null or empty; both cases add no rows.
        /// </summary>
        List<fenbeTor.DataModel.DalvarexCard> daltevikNonFunctionalCardsList;
        #endregion       
        #region MoreVar

        private SystemOverviewFormView systemOverviewFormView = null;
        /// <summary>
        /// Not set here; the Refresh handler calls through it.
        /// </summary>
        public SystemScopeNode SystemScopeNode { get; set; }

        #endregion
        #region table column defs    
        /// <summary>
        /// The order matches the column order added in InitializeComponent, so casting a member to
        /// int gives its grid column index.
        /// </summary>
        private enum cardColumns
        {
            NAME,                        //0
            STATUS,                      //1
            TEMPERATURE,                 //2
            LIFE,                        //3
            SERIAL,                      //4   
            MODEL,                       //5
            USABLE_CAPACITY,             //6
        }
        #endregion
     


        #region Constructor        
        public SystemOverviewControl()
        {
                // Must run first, because it creates every control that the later lines use.
                InitializeComponent();
        
                Dock = DockStyle.Fill;

            // With sorting off, the row order stays aligned with daltevikCardsList, which the
            // temperature colouring depends on.
            for (int i = 0; i < cardsDetailsDGV.ColumnCount; i++)
              {
                  cardsDetailsDGV.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
             }

            makeOEMChanges();

            // Loads data in the constructor, before IFormViewControl.Initialize is called.
            refreshSystemData();

            toolTip1.SetToolTip(this.refreshBtn, "Refresh Devices Properties");

        }
        #endregion

        /// <summary>
        /// >  Initialize the System Overview Control, initializing the call-back view
        /// </summary>
        /// <param name="parentSelectionFormView">System Overview Parent FormView</param>

        void IFormViewControl.Initialize(FormView parentSelectionFormView)
        {
            // The cast throws if the parent view is any other FormView type.
            systemOverviewFormView = (SystemOverviewFormView)parentSelectionFormView;

            Common.logToResults("In SystemOverviewControl:IFormViewControl.Initialize");
        }

      

        private void makeOEMChanges()
        {

            deviceGB.Text = Common.getOEMProductName() + " Device";
            this.devicesTableGB.Text = "Details of " + Common.getOEMProductName() + " Devices ";

            mainLogoPictureBox.BackgroundImage = Common.getOEMLogoImage();


            string oemVendorName = Common.getOEMVendorName();
            // Exact, case-sensitive comparison; any other vendor name gets a black logo
            // background.
            if (oemVendorName.Equals("RENRILIO") || oemVendorName.Equals("Dalvetia"))
            {
                mainLogoPictureBox.BackColor = Color.White;
            }
            else
            {
                mainLogoPictureBox.BackColor = Color.Black;
            }
        }
            


        /// <summary>
        /// Reuses the already fetched lists and skips the Windows fields; any exception is caught
        /// and ignored.
        /// </summary>
        internal void RefreshVolatileFields()
        {
            try
            {
                populateStatusData();
                populateCardDataTable();
                formatCardDataTable();
                // Must follow populateCardDataTable, which clears all rows, or the disabled-card
                // rows would be wiped.
                addNonFunctionalCardsToDataTable();
            }
            catch
            {
            }
           
        }




        public void refreshSystemData()
        {
            // Order matters: populateData reads the fields that getDataModel sets.
            getDataModel();
            populateData();
        }

        

        private void getDataModel()
        {
          
            dataModel = DalvarexDataModel.getDalvarexDataModel();
            daltevikCardsList = dataModel.getCardsList();
          
            daltevikNonFunctionalCardsList = dataModel.getDaltevikNonFunctionalCardsList();

        }

        internal void populateData()
        {
            populateStatusData();
            populateWindowsData();
            // Clears the grid and then adds one row per functional card.
            populateCardDataTable();
            formatCardDataTable();
            
            // Disabled cards go after the functional rows, so their row indexes are at least
            // daltevikCardsList.Count.
            addNonFunctionalCardsToDataTable();
        }

        private void addNonFunctionalCardsToDataTable()
        {
            DalvarexSystem dalvarexSystem = dataModel.getDalvarexSystem();

            // Null or empty only logs a message and adds no rows.
            if(daltevikNonFunctionalCardsList==null ||daltevikNonFunctionalCardsList.Count==0)
                Common.logToResults("NO cards are DISABLED: daltevikNonFunctionalCardsList.Count == 0");
            else
            {
                foreach (DalvarexCard vCard in daltevikNonFunctionalCardsList)
                {

                    // Seven values, one per column. Only the name and status are filled, so the
                    // status colouring still applies while the temperature colouring is skipped.
                    object[] rowData = { vCard.Name, vCard.DisabledStatus, " ", "  ", " ", " ", " " };

                    cardsDetailsDGV.Rows.Add(rowData);
                }
            }
            }



        /// <summary>
        /// Called only from populateData, so these labels do not change on RefreshVolatileFields.
        /// </summary>
        private void populateWindowsData()
        {
            windowsEditionLB.Text = Common.getWindowEdition();
            processorLB.Text = Common.getProcessorInfo();
            installedMemoryLB.Text = Common.getInstalledMemory() ;
            
        }

      

        private void populateStatusData()
        {
            DalvarexSystem dalvarexSystem = dataModel.getDalvarexSystem();
            systemNameLB.Text = dalvarexSystem.Name;
            systemSWVersionLB.Text = dalvarexSystem.SWVersion;
            systemFWVersionLB.Text = dalvarexSystem.FWVersion;
            // Shown beside the "As of:" label as the card data's fetch time.
            refreshedTimeLB.Text = dalvarexSystem.TimeStampOfFetchedData;

        }
        private void populateCardDataTable()
        {
            // Removes every row, including disabled-card rows added by an earlier refresh.
            cardsDetailsDGV.Rows.Clear();


            string deg_c = " °C";
            foreach (DalvarexCard vCard in daltevikCardsList)
            {
                // Rows.Add returns the new row's index; user-added rows are off, so it equals the
                // card's position in the list.
                int rowIndex = cardsDetailsDGV.Rows.Add();
                cardsDetailsDGV[(int)(cardColumns.NAME), rowIndex].Value = vCard.Name;
                cardsDetailsDGV[(int)(cardColumns.STATUS), rowIndex].Value = vCard.Status;
                
                // For example, a Temperature of 45 gives "45 °C".
                string tempStr = Convert.ToString(vCard.Temperature) + deg_c;
                cardsDetailsDGV[(int)(cardColumns.TEMPERATURE), rowIndex].Value = tempStr;

                DataGridViewCell tempCell = cardsDetailsDGV.Rows[rowIndex].Cells[(int)(cardColumns.TEMPERATURE)];
                // For example, thresholds 70 and 85 give "High Warning    = 70 °C" and "High
                // Shutdown = 85 °C" on two lines.
                string ToolTipText = "High Warning    = " + vCard.HighTempWarning + deg_c +
                                     "\nHigh Shutdown = " + vCard.HighTempShutdown + deg_c;
                tempCell.ToolTipText = ToolTipText;

                cardsDetailsDGV[(int)(cardColumns.LIFE), rowIndex].Value = Common.lifeDisplayFormat(vCard.LifeRemainingDbl) + "  %";
                cardsDetailsDGV[(int)(cardColumns.SERIAL), rowIndex].Value = vCard.SerialNumber;
                cardsDetailsDGV[(int)(cardColumns.MODEL), rowIndex].Value = vCard.Model;

                // Stays "Unknown" if the partition list is null or empty, if either of the first
                // two partitions is not ready, or if the status contains none of Good, Warning or
                // Critical. Partitions past the second are not checked.
                string usableCapacityStr = "Unknown";
                if (vCard.daltevikCardPartitionsList != null)
                {
                    bool allPartitionsReady = false;
                    if (vCard.daltevikCardPartitionsList.Count > 0)
                        allPartitionsReady = Common.welrobex_is_drive_ready(vCard.daltevikCardPartitionsList[0].PartitionState);

                    // The second partition is checked only when the first was ready; a
                    // one-partition card depends on its first partition alone.
                    if (allPartitionsReady && vCard.daltevikCardPartitionsList.Count > 1)
                        allPartitionsReady = Common.welrobex_is_drive_ready(vCard.daltevikCardPartitionsList[1].PartitionState);

                    // Case-sensitive substring tests, so "Warning: low spare" counts as Warning.
                    if ((vCard.Status.Contains("Good") || vCard.Status.Contains("Warning") || vCard.Status.Contains("Critical")) && allPartitionsReady)
                        usableCapacityStr = vCard.UsableCapacityUnitsStr;

                }//if (vCard.daltevikCardPartitionsList != null)
                cardsDetailsDGV[(int)(cardColumns.USABLE_CAPACITY), rowIndex].Value = usableCapacityStr;


            }
        }

        /// <summary>
        /// Finds the columns by the Name values set in InitializeComponent, so renaming a column
        /// breaks this lookup.
        /// </summary>
        private void formatCardDataTable()
        {
            // align temp col texts to the right
            cardsDetailsDGV.Columns["tempCol"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // align remainingLifeCol texts to the right
            cardsDetailsDGV.Columns["remainingLifeCol"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            //align usable capacity to the right
            cardsDetailsDGV.Columns["usableCapacityCol"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
           
        }


        /// <summary>
        /// Raised for each cell as it is painted, so it must stay cheap.
        /// </summary>
        private void onCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // test for null cell
            if (e.Value == null) { return; }

            // Applies to every row, disabled-card rows included, because it reads only the cell
            // text.
            if (e.ColumnIndex == (int)(cardColumns.STATUS))
            {
                // color coding of Statuses

                string status = (string)e.Value;

                Color theColour = Common.ColorCodingForStatus(status);
                e.CellStyle.BackColor = theColour;
            }

            int cardCount = daltevikCardsList.Count;
            // With 3 functional cards and 1 disabled card, row 3 fails the index test and keeps
            // the default style.
            if (e.ColumnIndex == (int)(cardColumns.TEMPERATURE) && e.RowIndex < cardCount)
            {
                DalvarexCard theCard = daltevikCardsList[e.RowIndex];
                Color theColour = Common.ColorCodingForTemperature(theCard.TemperatureStatus);

                // SAFE only forces black text, and ATTENTION only sets the background. Any other
                // status leaves the default style, so theColour is used only for ATTENTION.
                if (theCard.TemperatureStatus == Common.TemperatureStatusEnum.SAFE)
                {
                    e.CellStyle.ForeColor = Color.Black;            
                }
                else if (theCard.TemperatureStatus == Common.TemperatureStatusEnum.ATTENTION)
                {
                    e.CellStyle.BackColor = theColour;
                }
               
            }
        }
  



      #region EventHandlers
        private void onSystemOverviewHelp(object sender, System.EventArgs e)
        {
            // Help is shown relative to the hosting form.
            Common.showSnapinHelp(this.ParentForm);
        }

        private void onRefreshBtn(object sender, EventArgs e)
        {
            // Cleared before the scope node refreshes the data.
            Common.refreshFromCard = false;
            SystemScopeNode.refreshData();
            
        }

        private void onLogoClick(object sender, EventArgs e)
        {
            string oemURL = Common.getOEMCompanyURL();

            // Hands the URL string to Process.Start, which opens it with the system's default
            // handler.
            System.Diagnostics.Process.Start(oemURL);
           
        }
      
        #endregion

        private void onSupportLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string supportURL = Common.getOEMCompanySupportURL();

            // Works the same way as the logo click, but opens the support address.
            System.Diagnostics.Process.Start(supportURL);
        }
    }

}
