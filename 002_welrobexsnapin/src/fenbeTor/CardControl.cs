/*
 * Shows one card's properties, health, partitions, disk mappings and live I/O charts as a WinForms
 * user control hosted in an MMC form view. IFormViewControl.Initialize selects the card by
 * CardIndex from the shared data model, creates PhysicalDisk performance counters for the card's
 * mapped disks, and starts a one-second thread-pool timer that feeds read/write samples into the
 * charts. populateCardProperties fills the labels and both grids, and RefreshVolatileFields later
 * updates only the fast-changing cells. The buttons open modal forms and then call onRefreshBtn,
 * which refetches all card data, rebinds Card by name and can rebuild the counters. The eight
 * counter fields are shared by the UI thread and the timer thread and are only touched under
 * perfLock.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using fenbeTor.DataModel;
using fenbeTor.Controls;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Management;

namespace fenbeTor
{
	/// <summary>
	/// Card detail view. CardIndex must be set before the MMC calls Initialize, because every
	/// populate method dereferences Card and dataModel.
	/// </summary>
	public class CardControl : UserControl,IFormViewControl
	{
		#region User Controls from Designer

		/// <summary>
		/// These tooltips are created in the constructor before InitializeComponent rather than in
		/// the designer code, so they exist before any populate method calls SetToolTip on them.
		/// </summary>
		private DaltevikToolTip modelToolTip;
		private DaltevikToolTip temperatureToolTip;
		private DaltevikToolTip beaconToolTip;
		private DaltevikToolTip modifyPartToolTip;
		private DaltevikToolTip splitToolTip;
		private DaltevikToolTip modifyPart1ToolTip;
		private DaltevikToolTip modifyPart2ToolTip;
		private DaltevikToolTip resetToolTip;

		/// <summary>
		/// Assigned only by setupCurrentCard, so it stays null until Initialize runs.
		/// RefreshVolatileFields, populateDriveMappingData and the form-opening handlers all
		/// dereference it.
		/// </summary>
		private fenbeTor.DataModel.DalvarexDataModel dataModel;

		private Label label2;
		private Label label6;
		private Label label4;
		private Label cardDescriptionLB;
		private Label cardModelLB;
		private Label label5;
		private Label cardSerialLB;
		private Label label3;
		private Label rawCapacityLB;
		private Label label16;		
		private Label label20;
		private Label cardStatusLB;
		private Label cardNameLB;
		private Label temperatureLabelLB;
		private Label temperatureLB;
		private GroupBox groupBox3;
		private Label cardVersionLB;
		private Label label22;
		private GroupBox groupBox9;
		private Label flashMAXControllerLB;
		private Label label33;		
		private DaltevikLed beaconLED_LB;
		private CheckBox beaconOnOffCB;
		private Label label31;
		private Label pciLocationLB;
		private Label label30;
		private GroupBox groupBox11;
		private GroupBox groupBox12;
		private Label label29;
		private Label refreshedTimeLB;
		private DaltevikToolTip refreshToolTip;
		private Label degreeCLB;
		private Label computerNameLB;
		private Label label21;
		private Button refreshBtn;
		/// <summary>
		/// Its callbacks run on thread-pool threads, not the UI thread. It is created once in
		/// Initialize and disposed in Dispose.
		/// </summary>
		private System.Threading.Timer perfTimer;
		
		private Label lbPart;
		private Label lbvPart;
		private TabPage tpPerformance;
		private SplitContainer splPerformance;
		private SplitContainer splPerformancePartition1;
		private DaltevikChart chartIOpsPartition1;
		private DaltevikChart chartBandwidthPartition1;
		/// <summary>
		/// Layout widths for partitionsDGV and partitionsSettingsGB, chosen by
		/// populatePartitionPropertiesDGV depending on whether the card has one partition or two.
		/// </summary>
		private int PART_SETTINGS_GB_WIDTH = 268;
		private int TWO_PART_SETTINGS_GB_WIDTH = 390;
		private int TWO_PART_TABLE_WIDTH = 379;
		private int ONE_PART_TABLE_WIDTH = 255;
		
		#endregion		

		/// <summary>
		/// Index into dataModel.getCardsList(). If it is out of range, setupCurrentCard leaves Card
		/// unchanged.
		/// </summary>
		public int CardIndex { get; set; }
		/// <summary>
		/// Replaced by onRefreshBtn with the freshly fetched card object that has the same Name, so
		/// references held elsewhere can point to an older instance.
		/// </summary>
		public DalvarexCard Card { get; set; }
		/// <summary>
		/// Optional. When it is null, a refresh shows no progress status and logs instead of
		/// updating the node's menu items.
		/// </summary>
		public welrobexSnapIn.CardScopeNode CardScopeNode { get; set; }

		private CardFormView cardFormView = null;
		private TabPage cardConfigTab;
		private Button deviceMappingHelpBtn;
		private GroupBox deviceMappingGB;
		private Label label23;
		private DataGridView partitionMappingDGV;
		private DataGridViewTextBoxColumn dalvarexDriveCol;
		private DataGridViewTextBoxColumn windowsDiskCol;
		private DataGridViewTextBoxColumn logicalDriveCol;
		private DataGridViewTextBoxColumn storagePool;
		private TabPage cardPartitionTab;
		private GroupBox statusStateInfoGB;
		private GroupBox partitionPropertiesGB;
		private Label lbtempThrottleValue;
		private Label lbTempThrottle;
		private Label label38;
		private TextBox actionRequiredTB;
		private Label label37;
		private TextBox cardStateDetailsTB;
		private Label label36;
		private Label label32;
		private Label label24;
		private Label userGuideLB;
		private TextBox partition2InfoTB;
		private TextBox partition1InfoTB;
		private Label partition2InfoLabel;
		private Label partition1InfoLabel;
		private Button partitionsHelpBtn;
		private DataGridView partitionsDGV;
		private GroupBox groupBox13;
		private Label createPartitionHelpTextLB;
		private Button button4;
        private Button button2;
		private Button createPartitionsBtn;
		private Button modifyPart1Btn;
		private GroupBox partitionsSettingsGB;
		private Label label35;
		private Label lastPartitionSeparatorBarLB;
		private DataGridViewTextBoxColumn propertyColumn;
		private DataGridViewTextBoxColumn partition1Column;
		private DataGridViewTextBoxColumn partition2Column;
		private Button modifyPart2Btn;
		private GroupBox deviceConfigGB;
		private Button createBtn;
		private Button resetBtn;
		private Button bootBtn;
		private Label cardBootLB;
		private Label cardBootvLB;
		private TabControl cardPropertiesTabCTRL;
		private ComboBox cbPartition;
		private DaltevikChartLegend daltevikChartLegend;
		private Label lbPartition;
		private SplitContainer splPerformancePartition2;
		private DaltevikChart chartIOpsPartition2;
		private DaltevikChart chartBandwidthPartition2;
		private Label lb60Secs1;
		private DaltevikLabel lbFreezePerformance;
		private DaltevikLabel lbFreezeDiskMap;
		
		/// <summary>
		/// Bounds used by SetParitionDgvWidth: the drive-path column ranges from 104 up to the
		/// maximum, and the mapping grid is minMappingDgvWidth wide when that column is at its
		/// minimum. Initialize raises the grid minimum and lowers the column maximum when it adds
		/// the storage pool column.
		/// </summary>
		private int minDrivePathColumnWidth = 104;
		private int maxDrivePathColumnWidth = 450;
		private int minMappingDgvWidth = 284;
		/// <summary>
		/// Holds the PhysicalDisk instance name of the last mapping processed by
		/// SetupPerformanceCounter.
		/// </summary>
		private string currentInstance = "";

		/// <summary>
		/// Only builds and styles the controls here. Card is not yet known, so no card data is
		/// shown until Initialize or populateCardProperties runs.
		/// </summary>
		public CardControl()
		{
			modelToolTip = new DaltevikToolTip();
			temperatureToolTip = new DaltevikToolTip();
			beaconToolTip = new DaltevikToolTip();
			modifyPartToolTip = new DaltevikToolTip();
			splitToolTip = new DaltevikToolTip();
			modifyPart1ToolTip = new DaltevikToolTip();
			modifyPart2ToolTip = new DaltevikToolTip();
			resetToolTip = new DaltevikToolTip();

			InitializeComponent();
			// Starting at the minimum width makes SetParitionDgvWidth's growth offset begin at
			// zero.
			logicalDriveCol.Width = minDrivePathColumnWidth;

			Dock = DockStyle.Fill;
			Common.refreshFromCard = true;

			makeOEMChanges();
		}

		/// <summary>
		/// Filled by initCardPerfMonMapping with the data model's mappings for all cards, not only
		/// this one.
		/// </summary>
		private System.Collections.Generic.List<CardDiskMapping> cardDiskMappingList = null;
		/// <summary>
		/// Null when no disk mappings exist. Otherwise it holds one entry per match between this
		/// card's drives and PhysicalDisk counter instances.
		/// </summary>
		private List<CardPerfMonMapping> cardPerfMonMappingList = null;

		/// <summary>
		/// Rebuilds cardPerfMonMappingList. For every PhysicalDisk instance, each mapping belonging
		/// to this card has its first 12 characters of WindowsDisk removed, and the remainder is
		/// compared with the instance name's first space-separated token. For example, instance "3
		/// E:" gives token "3" and matches a WindowsDisk whose text after those 12 characters is
		/// "3". Card must be non-null. A WindowsDisk shorter than 12 characters makes Substring
		/// throw, and SetupPerformanceCounter catches that.
		/// </summary>
		private void initCardPerfMonMapping()
		{
			// Cleared first so an early return leaves no stale matches, and
			// SetupPerformanceCounter then creates no counters.
			cardPerfMonMappingList = null;

			DalvarexDataModel dataModel = DalvarexDataModel.getDalvarexDataModel();
			cardDiskMappingList = dataModel.getCardDiskMappingList ();

			if ((cardDiskMappingList == null) || (cardDiskMappingList.Count <= 0)) return;

			PerformanceCounterCategory physicalDisk = new PerformanceCounterCategory ("PhysicalDisk");
			String[] instances = physicalDisk.GetInstanceNames();
			string cardName = string.Empty;

			cardPerfMonMappingList = new List<CardPerfMonMapping>();

			for (int j=0; j < instances.Length; j++)
			{
				string temp;
				foreach (CardDiskMapping cardDiskMapping in cardDiskMappingList)
				{
					if (cardDiskMapping.CardName == this.Card.Name)
					{
						temp = cardDiskMapping.WindowsDisk.Substring(12, cardDiskMapping.WindowsDisk.Length - 12);
						if (instances[j].Split(' ')[0] == temp)
						{
							this.cardPerfMonMappingList.Add(new CardPerfMonMapping(cardDiskMapping.DalvarexDrive, cardDiskMapping.WindowsDisk,  instances[j]));
						}
					}
				}
			}
		}

		// The counters are set up on the UI thread and read by the timer's: one at a time.
		private readonly object perfLock = new object();

		/// <summary>
		/// The first four counters serve partition 0 and the "2" set serves partition 1. Each set
		/// is created as a group, and perfTimer_Tick tests only the read-bytes counter of a set
		/// before reading all four.
		/// </summary>
		PerformanceCounter readPerSecCounter = null;
		PerformanceCounter writePerSecCounter = null;

		PerformanceCounter readBytesPerSecCounter = null;
		PerformanceCounter writeBytesPerSecCounter = null;

		PerformanceCounter readPerSecCounter2 = null;
		PerformanceCounter writePerSecCounter2 = null;

		PerformanceCounter readBytesPerSecCounter2 = null;
		PerformanceCounter writeBytesPerSecCounter2 = null;

		/// <summary>
		/// Disposes and nulls all eight counters, so a later tick sees null and skips that set.
		/// Callers hold perfLock.
		/// </summary>
		private void ClearCounters()
		{
			if (readPerSecCounter != null)
			{
				readPerSecCounter.Dispose();
				readPerSecCounter = null;
			}

			if (writePerSecCounter != null)
			{
				writePerSecCounter.Dispose();
				writePerSecCounter = null;
			}

			if (readBytesPerSecCounter != null)
			{
				readBytesPerSecCounter.Dispose ();
				readBytesPerSecCounter = null;	
			}

			if (writeBytesPerSecCounter != null)
			{
				writeBytesPerSecCounter.Dispose ();
				writeBytesPerSecCounter = null;	
			}

			if (readPerSecCounter2 != null)
			{
				readPerSecCounter2.Dispose();
				readPerSecCounter2 = null;
			}

			if (writePerSecCounter2 != null)
			{
				writePerSecCounter2.Dispose();
				writePerSecCounter2 = null;
			}

			if (readBytesPerSecCounter2 != null)
			{
				readBytesPerSecCounter2.Dispose ();
				readBytesPerSecCounter2 = null;	
			}

			if (writeBytesPerSecCounter2 != null)
			{
				writeBytesPerSecCounter2.Dispose ();
				writeBytesPerSecCounter2 = null;	
			}
		}

		// helper functions
		private bool SetupPerformanceCounter ()
		{
			// Returns false when any step throws. Counters created before the exception are kept,
			// and the failure is logged. It is called from Initialize, after refreshes, and from
			// perfTimer_Tick's catch; that last call works because C# locks are reentrant on the
			// same thread.
			bool returnResult=true;
			lock (perfLock)
			{
				try
				{
					initCardPerfMonMapping();

					int vdiskNum = 0;
					ClearCounters();

					if (cardPerfMonMappingList != null)
					{
						for (int i = 0; i < cardPerfMonMappingList.Count; i++)
						{
							CardPerfMonMapping cardPerfMonMapping = cardPerfMonMappingList[i];
							// The drive number is the DalvarexDrive text after the card name. For
							// example, card "x" with drive "x1" gives "1", so vdiskNum is 1. A
							// non-numeric suffix throws FormatException, which the catch below
							// handles. Numbers other than 0 and 1 create no counters.
							vdiskNum = int.Parse(cardPerfMonMappingList[i].DalvarexDrive.Substring(Card.Name.Length, cardPerfMonMappingList[i].DalvarexDrive.Length - Card.Name.Length));
							currentInstance = cardPerfMonMappingList[i].PerfMonInstance;
							if (vdiskNum == 0)
							{
								readPerSecCounter = new PerformanceCounter("PhysicalDisk", "Disk Reads/sec", currentInstance);
								writePerSecCounter = new PerformanceCounter("PhysicalDisk", "Disk Writes/sec", currentInstance);

								readBytesPerSecCounter = new PerformanceCounter("PhysicalDisk", "Disk Read Bytes/sec", currentInstance);
								writeBytesPerSecCounter = new PerformanceCounter("PhysicalDisk", "Disk Write Bytes/sec", currentInstance);
							}
							else if (vdiskNum == 1)
							{
								readPerSecCounter2 = new PerformanceCounter("PhysicalDisk", "Disk Reads/sec", currentInstance);
								writePerSecCounter2 = new PerformanceCounter("PhysicalDisk", "Disk Writes/sec", currentInstance);

								readBytesPerSecCounter2 = new PerformanceCounter("PhysicalDisk", "Disk Read Bytes/sec", currentInstance);
								writeBytesPerSecCounter2 = new PerformanceCounter("PhysicalDisk", "Disk Write Bytes/sec", currentInstance);
							}
						}
					}
				}
				catch (Exception ex)
				{
					returnResult=false;
				  Common.logToResults ("Failed to Initialize Performance Charts with Exception: " + ex.ToString ());
				}
			}
			return returnResult;
		}

		/// <summary>
		/// Runs once a second on the timer thread. Read values go to AddValue and write values to
		/// AddValue2 on the bandwidth (bytes/sec) and IOPS charts. A newly created rate counter's
		/// first NextValue returns 0, so each rebuild starts the charts with a zero point.
		/// </summary>
		private void perfTimer_Tick(object state)
		{
			lock (perfLock)
			{
				try
				{
					// Sampling pauses while the snap-in is configuring the card, which keeps
					// counters from being read during partition changes.
					if (Card != null && Card.DalvarexSnapInView != null && !Card.DalvarexSnapInView.ConfigureInProgress)
					{
						if (readBytesPerSecCounter != null)
						{
							chartBandwidthPartition1.AddValue((decimal)readBytesPerSecCounter.NextValue());
							chartBandwidthPartition1.AddValue2((decimal)writeBytesPerSecCounter.NextValue());

							chartIOpsPartition1.AddValue((decimal)readPerSecCounter.NextValue());
							chartIOpsPartition1.AddValue2((decimal)writePerSecCounter.NextValue());
						}

						// The second set is read only while the card reports more than one
						// partition, even if those counters still exist.
						if (Card.NumberOfPartitions > 1)
						{
							if (readBytesPerSecCounter2 != null)
							{
								chartBandwidthPartition2.AddValue((decimal)readBytesPerSecCounter2.NextValue());
								chartBandwidthPartition2.AddValue2((decimal)writeBytesPerSecCounter2.NextValue());

								chartIOpsPartition2.AddValue((decimal)readPerSecCounter2.NextValue());
								chartIOpsPartition2.AddValue2((decimal)writePerSecCounter2.NextValue());
							}
						}
					}
				}
				catch (Exception e)
				{
					// Any read failure, for example a disk instance that disappeared after
					// repartitioning, triggers a full rebuild of the counters from the current
					// mappings.
					Common.logToResults ("Refreshing Performance Counter since got Exception: " + e.ToString ());
					SetupPerformanceCounter();
				}
			}
		}
		#region IFormViewControl Members

		/// <summary>
		/// The order matters: the form view sets its card context, then setupCurrentCard assigns
		/// dataModel and Card, which the OsNewerThanWin7 check and the counter setup below need.
		/// </summary>
		void IFormViewControl.Initialize(FormView parentSelectionFormView)
		{
			cardFormView = (CardFormView)parentSelectionFormView;
			cardFormView.setupCurrentCardContext();
			
			setupCurrentCard();
			
			if (dataModel.OsNewerThanWin7)
			{
				// modification of column to accomodate storage pool on windows 8, server 2012 and beyond
				partitionMappingDGV.Columns.Add(storagePool);
				// With the storage pool column the grid's minimum width becomes 427. The
				// drive-path column's maximum shrinks by the pool column's width (140 in the
				// designer, so 450 becomes 310), which keeps the fully widened grid the same size
				// as before.
				minMappingDgvWidth = 427;
				maxDrivePathColumnWidth -= storagePool.Width;
				partitionMappingDGV.Width = minMappingDgvWidth;
				deviceMappingGB.Width = partitionMappingDGV.Width + 20;
			}

			// The timer is created only here and only if counter setup succeeds. The null check
			// avoids a second timer if Initialize runs again.
			if (SetupPerformanceCounter() && perfTimer == null)
			{
				perfTimer = new System.Threading.Timer(perfTimer_Tick, null, 0, 1000); // 1 second update time 
			}

			// For this one vendor name the boot button is hidden, matching the branch in
			// UpdateBootVariables that shows boot as NA.
			if (Common.getOEMVendorName().Equals("RENRILIO")) {
				bootBtn.Visible = false;
			}

			// Sorting is disabled so mapping rows stay in the order populateDriveMappingData adds
			// them.
			for (int i = 0; i < partitionMappingDGV.ColumnCount; i++) { 
				partitionMappingDGV.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
			}
		}

		#endregion

		/// <summary>
		/// Puts the product name into texts that do not depend on the card, so it can run from the
		/// constructor.
		/// </summary>
		private void makeOEMChanges()
		{			
			deviceMappingGB.Text = Common.getOEMProductName() + " Device Mappings ";
			userGuideLB.Text = "For more information, refer to the " + Common.getOEMProductName() + " user's guide." ;
		}

		/// <summary>
		/// Light refresh that asks the card for updated status and rewrites only the volatile
		/// values: temperature, status, throttle, state text, boot and beacon, plus rows 0, 5 and 6
		/// of the partition grid. It assumes populatePartitionPropertiesDGV has already built that
		/// grid. Any exception is swallowed, so a failure can leave the view partly updated.
		/// </summary>
		internal void RefreshVolatileFields()
		{
			try
			{
				if (Card != null && Card.DalvarexSnapInView != null && !Card.DalvarexSnapInView.ConfigureInProgress)
				{
					refreshedTimeLB.Text = DateTime.Now.ToLocalTime().ToLongTimeString();
					dataModel.dataFromCard.update_DaltevikQueryGatewayUserInformation (Card);
					temperatureLB.Text = "" + Card.Temperature;
					cardStatusLB.Text = Card.Status;
					lbtempThrottleValue.Text = Card.TempThrottle;
					setCardStatusColor();
					setCardTemperatureColor();
					setCardTempThrottleColor();
					populateCardStateNActionInfo();

					UpdateBootVariables ();

					List<DalvarexCardPartition> partitionsList = Card.getCardPartitionsList();
					DalvarexCardPartition partition1 = partitionsList[0];
					// The indexer is [column, row]. The row numbers follow the order
					// populatePartitionPropertiesDGV adds rows: 0 state, 1 mode, 2 remaining life,
					// 3 reserves, 4 usable capacity, 5 bytes read, 6 bytes written.
					partitionsDGV[1, 0].Value = partition1.PartitionState;
					partitionsDGV[1, 5].Value = partition1.TotalBytesReadStr;
					partitionsDGV[1, 6].Value = partition1.TotalBytesWrittenStr;

					if (Card.NumberOfPartitions == 2)
					{
						DalvarexCardPartition partition2 = partitionsList[1];
						partitionsDGV[2, 0].Value = partition2.PartitionState;
						partitionsDGV[2, 5].Value = partition2.TotalBytesReadStr;
						partitionsDGV[2, 6].Value = partition2.TotalBytesWrittenStr;
					}
					setCurrentBeaconState();
				}
			}
			catch { }
		}

		public void refreshCardProperties()
		{
			populateCardProperties();
		}

		/// <summary>
		/// Three cases for the normal vendor path. ROMVersion 0 or below disables the button and
		/// shows NA. Bootable nonzero shows "Enabled" and makes the button offer disabling.
		/// Bootable zero shows "Disabled" and offers enabling. For example, ROMVersion 3 with
		/// Bootable 1 sets the controller label to "&lt;controller&gt;/3", the state to "Enabled"
		/// and the button to "Boot Disable".
		/// </summary>
		private void UpdateBootVariables ()
		{
			// Always set variables to default value if boot not bootable (OEM verion)
			if (!Common.getOEMVendorName().Equals ("RENRILIO")) {
			
				// This "&Boot ..." text stays only when ROMVersion is 0 or below; the other two
				// branches overwrite it.
				bootBtn.Text = "&Boot " + Card.Name + "...";

				if (Card.ROMVersion <= 0) {
					bootBtn.Enabled = false;
					cardBootvLB.Text = "NA";
				} else if (Card.Bootable != 0 && Card.ROMVersion != 0) {
					flashMAXControllerLB.Text = Card.FlashMAXController + "/" + Card.ROMVersion;
					cardBootvLB.Text = "Enabled";
					bootBtn.Text = "Boot Disable";
					bootBtn.Enabled = true;
				} else if (Card.Bootable == 0 && Card.ROMVersion != 0) {
					flashMAXControllerLB.Text = Card.FlashMAXController + "/" + Card.ROMVersion;
					cardBootvLB.Text = "Disabled";
					bootBtn.Text = "Boot Enable";
					bootBtn.Enabled = true;
				}
			} else {
				cardBootvLB.Text = "NA";
				flashMAXControllerLB.Text = Card.FlashMAXController + "/" + "NA";
			}
		}

		/// <summary>
		/// Full repopulation of every section from Card. It does nothing when Card is null. The
		/// partition grid is rebuilt here, which RefreshVolatileFields depends on. The time label
		/// shows the card data's fetch timestamp rather than the current clock.
		/// </summary>
		public void populateCardProperties()
		{
			if (Card == null)
			{
				return;
			}

			cardNameLB.Text = Card.Name;
			cardVersionLB.Text = Card.SoftwareVersion;

			temperatureLB.Text = "" + Card.Temperature;
			cardStatusLB.Text = Card.Status;
			lbtempThrottleValue.Text = Card.TempThrottle;

			setCardStatusColor();
			setCardTemperatureColor();
			setTemperatureTooltip();
			setCardTempThrottleColor();

			cardSerialLB.Text = Card.SerialNumber;
			cardModelLB.Text = Card.Model;
			cardDescriptionLB.Text = Card.ModelDescription;
			lbvPart.Text = Card.VendorSpec;
			// The "/ NA" suffix remains unless UpdateBootVariables finds a positive ROMVersion.
			flashMAXControllerLB.Text = Card.FlashMAXController + "/ NA";

			int PCIDeviceID = (Card.CardPCILocation != null) ? Card.CardPCILocation.DevId : 0;

			UpdateBootVariables ();

			computerNameLB.Text = Common.getComputerName();

			// Without a PCI location the beacon cannot be addressed: the toggle is disabled,
			// setCurrentBeaconState is skipped, and a modal warning appears on every populate.
			if (Card.CardPCILocation == null)
			{
				pciLocationLB.Text = "unknown";
				beaconOnOffCB.Enabled = false;
				MessageBox.Show(this, "Unable to get the PCI location information for the card - \n" + Card.Name + "\nIt will affect the beacon functionality.",
				"Card Properties", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else
			{
				pciLocationLB.Text = Card.CardPCILocation.PCILocation;
				setCurrentBeaconState();
			}

			// The time label set at the end of this method comes from Card; RefreshVolatileFields
			// later overwrites it with the current time.
			refreshToolTip.SetToolTip(refreshBtn, "Refresh Device Properties");
			// populateData

			populateCardStateNActionInfo();
			populatePartitionPropertiesDGV();
			populateConfiguration();
			refreshedTimeLB.Text = Card.TimeStampOfFetchedData;
		}

		private void populateCardStateNActionInfo()
		{
			cardStateDetailsTB.Text = Card.CardDetails;
			actionRequiredTB.Text = Card.ActionRequired;
		}

		private void setTemperatureTooltip()
		{
			string deg = " °C";
			string text = "High Warning    = " + Card.HighTempWarning + deg + "\n" +
						  "High Shutdown = " + Card.HighTempShutdown + deg;

			temperatureToolTip.SetToolTip(temperatureLabelLB, text);
			temperatureToolTip.SetToolTip(temperatureLB, text);
		}

		private void setCardStatusColor()
		{
			string statusString = Card.Status;
			Color color = Common.ColorCodingForStatus(statusString);
			cardStatusLB.BackColor = color;
		}

		private void setCardTempThrottleColor()
		{
			Color color = Common.ColorCodingForTempThrottle(Card.TempThrottle);
			lbtempThrottleValue.BackColor = color;
		}
		
		private void setCardTemperatureColor()
		{
			Color color = Common.ColorCodingForTemperature(Card.TemperatureStatus);
			temperatureLB.BackColor = color;
		}

		/// <summary>
		/// Queries the card for its beacon state first, then mirrors that state into the toggle and
		/// the LED.
		/// </summary>
		private void setCurrentBeaconState()
		{
			string beaconToolTipStr = "To identify this device in the server, turn the beacon on and off.";
			beaconToolTip.SetToolTip(beaconOnOffCB, beaconToolTipStr);
			Card.getBeaconState();
			beaconOnOffCB.Checked = Card.BeaconState;
			setBeaconUIControls();
		}

		#region Device Configuration

		/// <summary>
		/// Fills the mapping grid before setting button states; both read the current Card.
		/// </summary>
		private void populateConfiguration()
		{
			populateDriveMappingData();
			showHidePartitionButtons();
		}

		/// <summary>
		/// Requires at least one partition in the list, and two whenever NumberOfPartitions is
		/// above 1, because it indexes them directly.
		/// </summary>
		private void showHidePartitionButtons()
		{
			modifyPart2Btn.Visible = (Card.NumberOfPartitions > 1) ? true : false;
		
			List<DalvarexCardPartition> partitionsList = Card.getCardPartitionsList();
			DalvarexCardPartition partition1 = partitionsList[0];
			if (Card.NumberOfPartitions > 1)
			{
				// Keeps the chosen chart partition across repopulation when it is still valid. For
				// example, index 1 on a two-partition card stays 1. Setting SelectedIndex below
				// fires cmbPartition_SelectedIndexChanged, which switches the visible charts.
				int selectedItem = 0;
				if (cbPartition.SelectedIndex > 0 && cbPartition.SelectedIndex < Card.NumberOfPartitions)
					selectedItem = cbPartition.SelectedIndex;

				cbPartition.Items.Clear();
				cbPartition.Items.Add(partitionsList[0].PartitionName);
				cbPartition.Items.Add(partitionsList[1].PartitionName);
				cbPartition.SelectedIndex = selectedItem;
				cbPartition.Visible = true;
				lbPartition.Visible = true;
			}
			else
			{
				cbPartition.Items.Clear();
				cbPartition.Items.Add(partitionsList[0].PartitionName);
				cbPartition.SelectedIndex = 0;
				cbPartition.Visible = false;
				lbPartition.Visible = false;

				// With one partition the second counter set's references are dropped here, outside
				// perfLock, so ticks stop reading them. ClearCounters no longer sees those
				// objects.
				readPerSecCounter2 = null;
				writePerSecCounter2 = null;					
				readBytesPerSecCounter2 = null;
				writeBytesPerSecCounter2 = null;	
			}

			string modifyPart1Str = "&Modify " + partition1.PartitionName + "...";
			string modifyPart2Str = "";
			string modifyPartToolTip1 = "Modify Settings of Partition 0";
			string modifyPartToolTip2 = "Modify Settings of Partition 1";
			string resetStr = "&Reset " + Card.Name + "...";
			string createPartStr = "&Split " + Card.Name + "...";
			string createPartToolTip = "Split the device into 2 partitions";

			if (Card.Partitionable && Card.NumberOfPartitions == 2)
			{
				DalvarexCardPartition partition2 = partitionsList[1];
				modifyPart2Str = "Modify " + partition2.PartitionName + "...";
			}

			modifyPart1Btn.Text = modifyPart1Str;
			modifyPart2Btn.Text = modifyPart2Str;
			resetBtn.Text = resetStr;

			// The offline check is case-insensitive because both sides are lowered. An offline
			// first partition disables every action button, including reset.
			if (partition1.PartitionState.ToLower ().Contains (Common.ADMIN_OFFLINE_STR.ToLower ()))
			{
				modifyPart1Btn.Enabled = false;
				modifyPart2Btn.Enabled = false;
				resetBtn.Enabled = false;
				createBtn.Enabled = false;
			}
			else
			{
				// Mode is compared case-sensitively. Balanced mode blocks modify and split, but
				// reset stays available.
				if (!partition1.Mode.Equals (Common.MODE_BALANCED_STR))
				{
					modifyPart1Btn.Enabled = true;
					modifyPart2Btn.Enabled = true;
					createBtn.Enabled = true;
					modifyPartToolTip.SetToolTip (modifyPart1Btn, modifyPartToolTip1);
					modifyPartToolTip.SetToolTip (modifyPart2Btn, modifyPartToolTip2);
				}
				else
				{
					modifyPart1Btn.Enabled = false;
					modifyPart2Btn.Enabled = false;
					createBtn.Enabled = false;
				}
				resetBtn.Enabled = true;
			}

			// Splitting is offered only for a partitionable card that currently has exactly one
			// partition.
			if (Card.Partitionable && Card.NumberOfPartitions == 1)
			{
				createBtn.Visible = true;
				createBtn.Text = createPartStr;
				splitToolTip.SetToolTip(createBtn, createPartToolTip);
			}
			else
			{
				createBtn.Visible = false;
			}

			Size partGBsz = new Size (PART_SETTINGS_GB_WIDTH, deviceConfigGB.Size.Height);
		}

		/// <summary>
		/// Clears and rebuilds the mapping grid. When the card is frozen or read-only, both warning
		/// labels are shown and the grid stays empty. Otherwise each mapping whose CardName equals
		/// Card.Name becomes a row, and the widest drive-path text decides the column width.
		/// </summary>
		private void populateDriveMappingData()
		{
			partitionMappingDGV.Rows.Clear();
			List<DalvarexCardPartition> partitionsList = Card.getCardPartitionsList();
			DalvarexCardPartition partition1 = partitionsList[0];
			int colWidth = minDrivePathColumnWidth;

			if (Card.CardFreezeOrReadOnly)
			{
				lbFreezeDiskMap.Visible = true;
				lbFreezePerformance.Visible = true;
			}
			else
			{
				List<CardDiskMapping> mappingList = Card.getCardDiskMappingList ();
				
				lbFreezeDiskMap.Visible = false;
				lbFreezePerformance.Visible = false;
				
				foreach (CardDiskMapping mapping in mappingList)
				{
					if (mapping.CardName.Equals (Card.Name))
					{
						object[] values = null;
						if (dataModel.OsNewerThanWin7 && partitionMappingDGV.Columns.Contains(storagePool)) // Mono refuses values past the columns, .NET drops them
						{
							values = new Object[] {mapping.DalvarexDrive, mapping.WindowsDisk, mapping.LogicalDrive, mapping.StoragePool};
						}
						else
						{
							values = new Object[] {mapping.DalvarexDrive, mapping.WindowsDisk, mapping.LogicalDrive};
						}
						// colWidth starts at the 104 minimum and only grows, so
						// SetParitionDgvWidth never receives a width below the minimum.
						colWidth = Math.Max(colWidth, MeasureColumnWidth(mapping.LogicalDrive));
						partitionMappingDGV.Rows.Add(values);
					}
				}
			}

			SetParitionDgvWidth(colWidth);
		}
				
		/// <summary>
		/// Returns the rendered pixel width of the text plus 20 pixels of cell padding.
		/// </summary>
		private int MeasureColumnWidth(string text)
		{
			return TextRenderer.MeasureText(text, logicalDriveCol.InheritedStyle.Font ?? partitionMappingDGV.DefaultCellStyle.Font).Width + 20; // Mono: InheritedStyle lacks the grid's font
		}

		/// <summary>
		/// Clamps the column to its maximum and widens the grid by the amount the column exceeds
		/// its minimum; the group box stays 20 pixels wider than the grid. Example without the
		/// storage pool column: width 180 gives an increase of 76, a grid of 284+76=360 and a box
		/// of 380. With it: 500 clamps to 310, giving an increase of 206 and a grid of 427+206=633.
		/// </summary>
		private void SetParitionDgvWidth(int width)
		{
			width = Math.Min(width, maxDrivePathColumnWidth);
			int increaseInWidth = width - minDrivePathColumnWidth;
			logicalDriveCol.Width = width;
			partitionMappingDGV.Width = minMappingDgvWidth + increaseInWidth;
			deviceMappingGB.Width = partitionMappingDGV.Width + 20;
		}

		/// <summary>
		/// Rebuilds the seven property rows in a fixed order that RefreshVolatileFields relies on.
		/// Mode and usable capacity are shown only when the card status contains Good, Warning or
		/// Critical and the partition is ready. Reserves are shown only when the partition is ready
		/// and the reserve value is not negative.
		/// </summary>
		private void populatePartitionPropertiesDGV()
		{
			List<DalvarexCardPartition> partitionsList = Card.getCardPartitionsList();
			DalvarexCardPartition partition1 = partitionsList[0];
			bool isDriveReady = Common.welrobex_is_drive_ready(partition1.PartitionState);

			partitionsDGV.Rows.Clear();
			Object[] headingRow = {" ", " ", " "};
			partition1Column.HeaderText = "Partition - " + partition1.PartitionName;
			Object[] row = {"State:", partition1.PartitionState, ""};
			partitionsDGV.Rows.Add(row);

			if ((Card.Status.Contains("Good") || Card.Status.Contains("Warning") || Card.Status.Contains("Critical")) && isDriveReady)
			{
				row = new Object[] {"Mode:", partition1.Mode, ""};
			}
			else
			{
				row = new Object[] {"Mode:", "unknown", ""};
			}
			partitionsDGV.Rows.Add(row);

			row = new Object[] {"Remaining Life:", Common.lifeDisplayFormat(partition1.LifeRemainingDbl) + "  %" , ""};
			partitionsDGV.Rows.Add(row);

			string flashReserveLeft = "unknown";
			// Only change flash Reserve Left value if in a good health
			if (isDriveReady && partition1.ReserveLeftDbl >= 0)
			{
				flashReserveLeft = Common.lifeDisplayFormat(partition1.ReserveLeftDbl)  + "  %";
			}

			row = new Object[] {"Flash Reserves Left:", flashReserveLeft, ""};
			partitionsDGV.Rows.Add(row);

			if ((Card.Status.Contains("Good") || Card.Status.Contains("Warning") || Card.Status.Contains("Critical")) && isDriveReady)
			{
				row = new Object[] {"Usable Capacity:", partition1.UsableCapacityUnitsStr, ""};
			}
			else
			{
				row = new Object[] {"Usable Capacity:", "Unknown", ""};
			}
			partitionsDGV.Rows.Add(row);

			row = new Object[] {"Total Bytes Read:", partition1.TotalBytesReadStr, ""};
			partitionsDGV.Rows.Add(row);

			row = new Object[] {"Total Bytes Written:", partition1.TotalBytesWrittenStr, ""};
			partitionsDGV.Rows.Add(row);

			// Rows 0 to 2 are centred first, and then rows 2 onward are right-aligned, so row 2
			// ends up right-aligned.
			for (int i = 0; i <= 2; i++)
			{
				for (int j = 1; j <= 2; j++)
				{
					DataGridViewCell cell = partitionsDGV.Rows[i].Cells[j];
					cell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				}
			}

			for (int i = 2; i < partitionsDGV.Rows.Count; i++)
			{
				for (int j = 1; j <= 2; j++)
				{
					DataGridViewCell cell = partitionsDGV.Rows[i].Cells[j];
					cell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;
				}
			}

			// Partition 2 values go into column 2 of the rows already added, and the table and
			// group box widen to 379 and 390. With one partition the column is hidden and they
			// shrink to 255 and 268.
			if (Card.NumberOfPartitions == 2)
			{
				Common.logToResults ("C-control:populatePartitionPropertiesDGV: Card.NumberOfPartitions == 2 ");
				// The column is looked up by its designer Name string, so renaming the column in
				// the designer breaks this line.
				partitionsDGV.Columns["partition2Column"].Visible = true;
			
				DalvarexCardPartition partition2 = partitionsList[1];
				partition2Column.HeaderText = "Partition - " + partition2.PartitionName;
				partitionsDGV[2, 0].Value = partition2.PartitionState;

				isDriveReady = Common.welrobex_is_drive_ready(partition2.PartitionState);
				if ((Card.Status.Contains("Good") || Card.Status.Contains("Warning") || Card.Status.Contains("Critical")) && isDriveReady)
				{
					partitionsDGV[2, 1].Value = partition2.Mode;
					partitionsDGV[2, 4].Value = partition2.UsableCapacityUnitsStr;
				}
				else
				{
					partitionsDGV[2, 1].Value = "unknown";
					partitionsDGV[2, 4].Value = "unknown";
				}

				partitionsDGV[2, 2].Value = Common.lifeDisplayFormat(partition2.LifeRemainingDbl) + "  %";

				flashReserveLeft = "unknown";
				// Only change flash Reserve Left value if in a good health
				if (isDriveReady && partition2.ReserveLeftDbl >= 0)
				{
					flashReserveLeft = Common.lifeDisplayFormat(partition2.ReserveLeftDbl)  + "  %";
				}
				partitionsDGV[2, 3].Value = flashReserveLeft;

				partitionsDGV[2, 5].Value = partition2.TotalBytesReadStr;
				partitionsDGV[2, 6].Value = partition2.TotalBytesWrittenStr;

				Size newSize = new Size(TWO_PART_TABLE_WIDTH, partitionsDGV.Size.Height);
				partitionsDGV.Size = newSize;

				newSize = new Size(TWO_PART_SETTINGS_GB_WIDTH, partitionsSettingsGB.Size.Height);
				partitionsSettingsGB.Size = newSize;
			}
			else
			{
				partitionsDGV.Columns["partition2Column"].Visible = false;

				Size newSize = new Size(ONE_PART_TABLE_WIDTH, partitionsDGV.Size.Height);
				partitionsDGV.Size = newSize;

				newSize = new Size(PART_SETTINGS_GB_WIDTH, partitionsSettingsGB.Size.Height);
				partitionsSettingsGB.Size = newSize;
			}
		}

		/// <summary>
		/// Writes a two-line status/state summary per partition into the info text boxes. With one
		/// partition it hides the second box and sets the group box height to 120.
		/// </summary>
		private void showPartitionErrors()
		{
			List<DalvarexCardPartition> partitionsList = Card.getCardPartitionsList();
			DalvarexCardPartition partition1 = partitionsList[0];

			partition1InfoLabel.Text = "Partition " + partition1.PartitionName + " : ";
			string[] lines = new string[] {" L1", "L2"};
			lines[0] = "Status : " + partition1.PartitionStatusDescription;
			lines[1] = "State  : " + partition1.PartitionStateDescription;

			partition1InfoTB.Lines = lines;

			if (Card.NumberOfPartitions == 1)
			{
				partition2InfoLabel.Visible = false;
				partition2InfoTB.Visible = false;
				Size statusInfoGBSize = new Size(statusStateInfoGB.Size.Width, 120);
				statusStateInfoGB.Size = statusInfoGBSize;
			}
			else
			{
				DalvarexCardPartition partition2 = partitionsList[1];
				partition2InfoLabel.Visible = true;
				partition2InfoLabel.Text = "Partition " + partition2.PartitionName + " : ";
				partition2InfoTB.Visible = true;
				lines[0] = "Status : " + partition2.PartitionStatusDescription;
				lines[1] = "State  : " + partition2.PartitionStateDescription;

				partition2InfoTB.Lines = lines;
			}
		}

		/// <summary>
		/// Uses the shared data model and takes the card at CardIndex. An out-of-range index leaves
		/// Card as it was, which may be null.
		/// </summary>
		public void setupCurrentCard()
		{
			dataModel = DalvarexDataModel.getDalvarexDataModel();
			List<DalvarexCard> cardsList = dataModel.getCardsList();
			if (CardIndex >= 0 && CardIndex < cardsList.Count)
			{
				Card = cardsList[CardIndex];
			}
		}

		private void onClickCreatePartitions(object sender, System.EventArgs e)
		{
			onCreatePartitions();
		}
		
		/// <summary>
		/// The string sender "ResetCounters" makes onRefreshBtn rebuild the performance counters
		/// after the card changes.
		/// </summary>
		public void onCreatePartitions()
		{
			CreateModifyPartitionForm createModifyPartitionForm = new CreateModifyPartitionForm(Card, CreateModifyPartitionForm.CreateModify.CREATE, dataModel.OsNewerThanWin7);
			createModifyPartitionForm.ShowDialog(this);
			if (Card.CardDataChanged)
			{
				onRefreshBtn("ResetCounters", null);
			}
		}

		/// <summary>
		/// Unlike the other form handlers, a change here refreshes the snap-in's whole card list
		/// instead of only this view.
		/// </summary>
		private void onClickModifyPartitions(object sender, System.EventArgs e)
		{
			CreateModifyPartitionForm createModifyPartitionForm = new CreateModifyPartitionForm(Card, CreateModifyPartitionForm.CreateModify.MODIFY, dataModel.OsNewerThanWin7);
			createModifyPartitionForm.ShowDialog(this);
			if (Card.CardDataChanged)
			{
				Card.DalvarexSnapInView.onRefreshCardsList();
			}
		}

		private void onClickResetSettings(object sender, System.EventArgs e)
		{
			onResetCard();
		}

		/// <summary>
		/// Exceptions from the reset dialog are shown to the user instead of propagating.
		/// </summary>
		public void onResetCard()
		{
			try
			{
				ResetFactorySettingsForm resetFactorySettingsForm = new ResetFactorySettingsForm(Card, dataModel.OsNewerThanWin7);
				resetFactorySettingsForm.ShowDialog(this);
				if (Card.CardDataChanged)
				{
					onRefreshBtn("ResetCounters", null);
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show ("Reset Window Exception: " + ex.ToString () + ". Try again later.");
			}
		}

		/// <summary>
		/// The local Bootable flag and labels are toggled only when setBoot reports success. A
		/// failure changes nothing and shows no message.
		/// </summary>
		private void onClickBoot(object sender, System.EventArgs e)
		{
			if (Card.setBoot()) {
				if (Card.Bootable != 0) {
					MessageBox.Show("Boot Disabled Successfully");
					Card.Bootable = 0;
					bootBtn.Text = "Boot Enable";
					cardBootvLB.Text = "Disabled";
				} else if (Card.Bootable == 0) {
					MessageBox.Show("Boot Enabled Successfully");
					Card.Bootable = 1;
					bootBtn.Text = "Boot Disable";
					cardBootvLB.Text = "Enabled";
				}
			}
		}

		#endregion

		/// <summary>
		/// The checkbox is drawn as a button, so a click toggles Checked by itself. It is then
		/// overwritten with whatever state the card now reports.
		/// </summary>
		private void onBeaconOnOff(object sender, EventArgs e)
		{
			Card.changeBeaconState(!(Card.BeaconState));
			beaconOnOffCB.Checked = Card.BeaconState;
			setBeaconUIControls();
		}

		//added function to enable/disable beacon
		public void setBeaconUIControls()
		{
			if (beaconOnOffCB.Checked)
			{
				beaconOnOffCB.Text = "&Off";
				beaconLED_LB.State = DaltevikLed.LedState.Blink;
            }
			else
			{
				beaconOnOffCB.Text = "&On";
				beaconLED_LB.State = DaltevikLed.LedState.Off;
            }
		}

		/// <summary>
		/// Colours only row 0, the state row, in the two partition columns, using the same status
		/// colour map as the card status label. The cast assumes those cells hold strings.
		/// </summary>
		private void onCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex == 0)
			{
				if (e.Value != null && (e.ColumnIndex == (int)partitionColumns.PARTITION_1 || e.ColumnIndex == (int)partitionColumns.PARTITION_2))
				{
					String valueStr = (string)e.Value;
					Color color = Common.ColorCodingForStatus(valueStr);
					e.CellStyle.BackColor = color;
				}
			}
		}

		/// <summary>
		/// Partition numbers passed on are zero-based: 0 is the first partition.
		/// </summary>
		private void onModifyPartition1(object sender, EventArgs e)
		{
			int partitionNumberToModify = 0;
			onModifyPartionNumber(partitionNumberToModify);
		}

		private void onModifyPartition2(object sender, EventArgs e)
		{
			int partitionNumberToModify = 1;
			onModifyPartionNumber(partitionNumberToModify);
		}

		/// <summary>
		/// Asking to modify the second partition of a one-partition card opens the form in create
		/// mode, which amounts to a split. A change triggers a refresh that rebuilds the counters.
		/// </summary>
		public void onModifyPartionNumber(int partitionNumberToModify)
		{
			CreateModifyPartitionForm createModifyPartitionNumberForm = null;
			if (partitionNumberToModify == 1 && Card.NumberOfPartitions == 1)
			{
				// Get warning from create Partition if there is valid data to be erased
				createModifyPartitionNumberForm = new CreateModifyPartitionForm(Card, CreateModifyPartitionForm.CreateModify.CREATE, partitionNumberToModify, dataModel.OsNewerThanWin7);
			}
			else
			{
				createModifyPartitionNumberForm = new CreateModifyPartitionForm(Card, CreateModifyPartitionForm.CreateModify.MODIFY, partitionNumberToModify, dataModel.OsNewerThanWin7);
			}

			createModifyPartitionNumberForm.ShowDialog(this);
			if (Card.CardDataChanged)
			{
				onRefreshBtn("ResetCounters", null);
			}
		}

		private void onPartitionsHelp(object sender, EventArgs e)
		{
			Common.showSnapinHelp (this.ParentForm);
		}

		private void onDeviceMappingHelp(object sender, EventArgs e)
		{
			Common.showSnapinHelp (this.ParentForm);
		}

		/// <summary>
		/// Does nothing while the snap-in is configuring. It fetches fresh data for every card. If
		/// the card count is unchanged, it rebinds Card to the new object with the same name,
		/// repopulates and refreshes the system overview; otherwise it warns and reloads the whole
		/// card list. Counters are rebuilt when sender is a Button or anything whose ToString
		/// contains "ResetCounters".
		/// </summary>
		public void onRefreshBtn(object sender, EventArgs e)
		{

			if (Card != null && Card.DalvarexSnapInView != null && !Card.DalvarexSnapInView.ConfigureInProgress)
			{
				CustomStatus customStatus = null;
				if (CardScopeNode != null)
				{
					customStatus = new CustomStatus();
					customStatus.Start(CardScopeNode);
					customStatus.ReportProgress(0,1,"Refreshing Card Details.");
				}

				DalvarexDataModel dataModel = DalvarexDataModel.getDalvarexDataModel();
				welrobexSnapIn dalvarexSnapInView = dataModel.DalvarexSnapInView;

				List <DalvarexCard> oldCardList = dataModel.getCardsList();

				dataModel.fetchLatestCardData ();
				List <DalvarexCard> currentCardList = dataModel.getCardsList();

				// Only a change in count counts as a list change. When the count is the same,
				// cards are matched by name.
				bool listChanged = false;
				if (currentCardList.Count != oldCardList.Count)
				{
					listChanged = true;
				}

				if (Card != null && !listChanged)
				{
					Common.refreshFromCard = true;
					// If no fetched card has the old name, Card keeps the old object and nothing
					// is repopulated.
					foreach (DalvarexCard listcard in currentCardList)
					{
						if (Card.Name == listcard.Name) 
						{
							Card = listcard;
							refreshCardProperties();
							if (CardScopeNode != null)
							{
								CardScopeNode.updateMenuItemsOnRefresh(Card);
							}
							else
								Common.logToResults ("CardScopeNode is null. So, not called CardScopeNode.updateMenuItemsOnRefresh for card " + Card.Name);

							break;
						}
					}
				
					if (dalvarexSnapInView != null)
					{
						if (dalvarexSnapInView.systemNode != null && dalvarexSnapInView.systemNode.SystemOverviewControl != null)
						{
							dalvarexSnapInView.systemNode.SystemOverviewControl.refreshSystemData();
						}
					}
				}
				else
				{
					string title = "Device Status Update  ";
					Common.showWarning(Common.INFO_DEVICES_TOBE_REFRESHED, title);
					if (dalvarexSnapInView != null)
					{	
						dalvarexSnapInView.onRefreshCardsList();
					}
				}
				if (customStatus!=null) customStatus.Complete("Successfully Refreshed Card Details.", true);
				
				// Reset performance charts when trigger was by refresh
				if (sender != null && (sender.ToString().Contains("ResetCounters") || (sender is Button)))
					SetupPerformanceCounter();
			}
		}
		/// <summary>
		/// Keeps each chart pair split roughly in half. For example, height 322 and splitter width
		/// 2 give 322/2−2 = 159.
		/// </summary>
		private void CardControl_SizeChanged(object sender, EventArgs e)
		{
			splPerformancePartition1.SplitterDistance = splPerformancePartition1.Height / 2 - splPerformancePartition1.SplitterWidth;
			splPerformancePartition2.SplitterDistance = splPerformancePartition2.Height / 2 - splPerformancePartition2.SplitterWidth;
		}

		/// <summary>
		/// Only one chart pair is visible at a time: index 1 shows the second partition's charts
		/// and any other index shows the first.
		/// </summary>
		private void cmbPartition_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbPartition.SelectedIndex == 1)
			{
				splPerformancePartition2.Visible = true;
				splPerformancePartition1.Visible = false;
			}
			else
			{
				splPerformancePartition1.Visible = true;
				splPerformancePartition2.Visible = false;
			}
		}

		#region Designer

		/// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The timer is disposed first so no new ticks start. The counters are then cleared
            // under perfLock, so a tick already running finishes before they are disposed.
            if (disposing)
            {
                if (perfTimer != null)
                    perfTimer.Dispose();
                lock (perfLock)
                    ClearCounters();
            }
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
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
			this.label2 = new System.Windows.Forms.Label();
			this.rawCapacityLB = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.label21 = new System.Windows.Forms.Label();
			this.beaconOnOffCB = new System.Windows.Forms.CheckBox();
			this.label31 = new System.Windows.Forms.Label();
			this.pciLocationLB = new System.Windows.Forms.Label();
			this.label30 = new System.Windows.Forms.Label();
			this.computerNameLB = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.lbPart = new System.Windows.Forms.Label();
			this.lbvPart = new System.Windows.Forms.Label();
			this.cardSerialLB = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.cardModelLB = new System.Windows.Forms.Label();
			this.cardBootLB = new System.Windows.Forms.Label();
			this.cardBootvLB = new System.Windows.Forms.Label();
			this.cardDescriptionLB = new System.Windows.Forms.Label();
			this.flashMAXControllerLB = new System.Windows.Forms.Label();
			this.label33 = new System.Windows.Forms.Label();
			this.cardVersionLB = new System.Windows.Forms.Label();
			this.label22 = new System.Windows.Forms.Label();
			this.label20 = new System.Windows.Forms.Label();
			this.cardStatusLB = new System.Windows.Forms.Label();
			this.cardNameLB = new System.Windows.Forms.Label();
			this.temperatureLabelLB = new System.Windows.Forms.Label();
			this.temperatureLB = new System.Windows.Forms.Label();
			this.groupBox11 = new System.Windows.Forms.GroupBox();
			this.degreeCLB = new System.Windows.Forms.Label();
			this.groupBox12 = new System.Windows.Forms.GroupBox();
			this.label29 = new System.Windows.Forms.Label();
			this.refreshedTimeLB = new System.Windows.Forms.Label();
			this.refreshBtn = new System.Windows.Forms.Button();
			this.tpPerformance = new System.Windows.Forms.TabPage();
			this.splPerformance = new System.Windows.Forms.SplitContainer();
			this.lb60Secs1 = new System.Windows.Forms.Label();
			this.lbPartition = new System.Windows.Forms.Label();
			this.cbPartition = new System.Windows.Forms.ComboBox();
			this.splPerformancePartition2 = new System.Windows.Forms.SplitContainer();
			this.splPerformancePartition1 = new System.Windows.Forms.SplitContainer();
			this.cardConfigTab = new System.Windows.Forms.TabPage();
			this.deviceMappingHelpBtn = new System.Windows.Forms.Button();
			this.deviceMappingGB = new System.Windows.Forms.GroupBox();
			this.label23 = new System.Windows.Forms.Label();
			this.partitionMappingDGV = new System.Windows.Forms.DataGridView();
			this.dalvarexDriveCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.windowsDiskCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.logicalDriveCol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.storagePool = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.cardPartitionTab = new System.Windows.Forms.TabPage();
			this.statusStateInfoGB = new System.Windows.Forms.GroupBox();
			this.lbtempThrottleValue = new System.Windows.Forms.Label();
			this.lbTempThrottle = new System.Windows.Forms.Label();
			this.actionRequiredTB = new System.Windows.Forms.TextBox();
			this.cardStateDetailsTB = new System.Windows.Forms.TextBox();
			this.label32 = new System.Windows.Forms.Label();
			this.label24 = new System.Windows.Forms.Label();
			this.userGuideLB = new System.Windows.Forms.Label();
			this.partition2InfoTB = new System.Windows.Forms.TextBox();
			this.partition1InfoTB = new System.Windows.Forms.TextBox();
			this.partition2InfoLabel = new System.Windows.Forms.Label();
			this.partition1InfoLabel = new System.Windows.Forms.Label();
			this.partitionPropertiesGB = new System.Windows.Forms.GroupBox();
			this.partitionsHelpBtn = new System.Windows.Forms.Button();
			this.label38 = new System.Windows.Forms.Label();
			this.label37 = new System.Windows.Forms.Label();
			this.label36 = new System.Windows.Forms.Label();
			this.groupBox13 = new System.Windows.Forms.GroupBox();
			this.createPartitionHelpTextLB = new System.Windows.Forms.Label();
			this.button4 = new System.Windows.Forms.Button();
			this.button2 = new System.Windows.Forms.Button();
			this.createPartitionsBtn = new System.Windows.Forms.Button();
			this.partitionsSettingsGB = new System.Windows.Forms.GroupBox();
			this.lastPartitionSeparatorBarLB = new System.Windows.Forms.Label();
			this.partitionsDGV = new System.Windows.Forms.DataGridView();
			this.propertyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.partition1Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.partition2Column = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.label35 = new System.Windows.Forms.Label();
			this.modifyPart2Btn = new System.Windows.Forms.Button();
			this.modifyPart1Btn = new System.Windows.Forms.Button();
			this.deviceConfigGB = new System.Windows.Forms.GroupBox();
			this.createBtn = new System.Windows.Forms.Button();
			this.resetBtn = new System.Windows.Forms.Button();
			this.bootBtn = new System.Windows.Forms.Button();
			this.cardPropertiesTabCTRL = new System.Windows.Forms.TabControl();
			this.beaconLED_LB = new fenbeTor.Controls.DaltevikLed();
			this.lbFreezeDiskMap = new fenbeTor.Controls.DaltevikLabel();
			this.lbFreezePerformance = new fenbeTor.Controls.DaltevikLabel();
			this.daltevikChartLegend = new fenbeTor.Controls.DaltevikChartLegend();
			this.chartIOpsPartition2 = new fenbeTor.Controls.DaltevikChart();
			this.chartBandwidthPartition2 = new fenbeTor.Controls.DaltevikChart();
			this.chartIOpsPartition1 = new fenbeTor.Controls.DaltevikChart();
			this.chartBandwidthPartition1 = new fenbeTor.Controls.DaltevikChart();
			this.refreshToolTip = new fenbeTor.DaltevikToolTip();
			this.groupBox9.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox11.SuspendLayout();
			this.groupBox12.SuspendLayout();
			this.tpPerformance.SuspendLayout();
			this.splPerformance.Panel1.SuspendLayout();
			this.splPerformance.Panel2.SuspendLayout();
			this.splPerformance.SuspendLayout();
			this.splPerformancePartition2.Panel1.SuspendLayout();
			this.splPerformancePartition2.Panel2.SuspendLayout();
			this.splPerformancePartition2.SuspendLayout();
			this.splPerformancePartition1.Panel1.SuspendLayout();
			this.splPerformancePartition1.Panel2.SuspendLayout();
			this.splPerformancePartition1.SuspendLayout();
			this.cardConfigTab.SuspendLayout();
			this.deviceMappingGB.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.partitionMappingDGV)).BeginInit();
			this.cardPartitionTab.SuspendLayout();
			this.statusStateInfoGB.SuspendLayout();
			this.partitionPropertiesGB.SuspendLayout();
			this.groupBox13.SuspendLayout();
			this.partitionsSettingsGB.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.partitionsDGV)).BeginInit();
			this.deviceConfigGB.SuspendLayout();
			this.cardPropertiesTabCTRL.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(41, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(78, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "Device Name: ";
			// 
			// rawCapacityLB
			// 
			this.rawCapacityLB.AutoSize = true;
			this.rawCapacityLB.Location = new System.Drawing.Point(174, 311);
			this.rawCapacityLB.Name = "rawCapacityLB";
			this.rawCapacityLB.Size = new System.Drawing.Size(41, 13);
			this.rawCapacityLB.TabIndex = 13;
			this.rawCapacityLB.Text = "label24";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.Location = new System.Drawing.Point(38, 311);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(76, 13);
			this.label16.TabIndex = 5;
			this.label16.Text = "Raw Capacity:";
			// 
			// groupBox9
			// 
			this.groupBox9.Controls.Add(this.label21);
			this.groupBox9.Controls.Add(this.beaconOnOffCB);
			this.groupBox9.Controls.Add(this.beaconLED_LB);
			this.groupBox9.Controls.Add(this.label31);
			this.groupBox9.Controls.Add(this.pciLocationLB);
			this.groupBox9.Controls.Add(this.label30);
			this.groupBox9.Controls.Add(this.computerNameLB);
			this.groupBox9.Controls.Add(this.label6);
			this.groupBox9.Location = new System.Drawing.Point(399, 92);
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.Size = new System.Drawing.Size(370, 110);
			this.groupBox9.TabIndex = 10;
			this.groupBox9.TabStop = false;
			this.groupBox9.Text = "Location and Beacon";
			// 
			// label21
			// 
			this.label21.AutoSize = true;
			this.label21.Location = new System.Drawing.Point(19, 27);
			this.label21.Name = "label21";
			this.label21.Size = new System.Drawing.Size(86, 13);
			this.label21.TabIndex = 12;
			this.label21.Text = "Computer Name:";
			// 
			// beaconOnOffCB
			// 
			this.beaconOnOffCB.Appearance = System.Windows.Forms.Appearance.Button;
			this.beaconOnOffCB.AutoSize = true;
			this.beaconOnOffCB.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.beaconOnOffCB.Location = new System.Drawing.Point(104, 71);
			this.beaconOnOffCB.Name = "beaconOnOffCB";
			this.beaconOnOffCB.Size = new System.Drawing.Size(31, 23);
			this.beaconOnOffCB.TabIndex = 11;
			this.beaconOnOffCB.Text = "&On";
			this.beaconOnOffCB.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.beaconOnOffCB.UseVisualStyleBackColor = true;
			this.beaconOnOffCB.Click += new System.EventHandler(this.onBeaconOnOff);
			// 
			// label31
			// 
			this.label31.AutoSize = true;
			this.label31.Location = new System.Drawing.Point(182, 51);
			this.label31.Name = "label31";
			this.label31.Size = new System.Drawing.Size(115, 13);
			this.label31.TabIndex = 9;
			this.label31.Text = "[Bus:Device.Function] ";
			// 
			// pciLocationLB
			// 
			this.pciLocationLB.AutoSize = true;
			this.pciLocationLB.Location = new System.Drawing.Point(104, 51);
			this.pciLocationLB.Name = "pciLocationLB";
			this.pciLocationLB.Size = new System.Drawing.Size(73, 13);
			this.pciLocationLB.TabIndex = 8;
			this.pciLocationLB.Text = " 006:00.0_HC";
			// 
			// label30
			// 
			this.label30.AutoSize = true;
			this.label30.Location = new System.Drawing.Point(19, 51);
			this.label30.Name = "label30";
			this.label30.Size = new System.Drawing.Size(77, 13);
			this.label30.TabIndex = 7;
			this.label30.Text = "PCIe Location:";
			// 
			// computerNameLB
			// 
			this.computerNameLB.AutoSize = true;
			this.computerNameLB.Location = new System.Drawing.Point(105, 27);
			this.computerNameLB.Name = "computerNameLB";
			this.computerNameLB.Size = new System.Drawing.Size(95, 13);
			this.computerNameLB.TabIndex = 13;
			this.computerNameLB.Text = "<Computer Name>";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(19, 76);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(50, 13);
			this.label6.TabIndex = 6;
			this.label6.Text = "Beacon: ";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.lbPart);
			this.groupBox3.Controls.Add(this.lbvPart);
			this.groupBox3.Controls.Add(this.cardSerialLB);
			this.groupBox3.Controls.Add(this.label3);
			this.groupBox3.Controls.Add(this.label5);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.cardModelLB);
			this.groupBox3.Controls.Add(this.cardBootLB);
			this.groupBox3.Controls.Add(this.cardBootvLB);
			this.groupBox3.Controls.Add(this.cardDescriptionLB);
			this.groupBox3.Location = new System.Drawing.Point(40, 92);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(346, 110);
			this.groupBox3.TabIndex = 8;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "Card Info";
			// 
			// lbPart
			// 
			this.lbPart.AutoSize = true;
			this.lbPart.Location = new System.Drawing.Point(18, 64);
			this.lbPart.Name = "lbPart";
			this.lbPart.Size = new System.Drawing.Size(29, 13);
			this.lbPart.TabIndex = 7;
			this.lbPart.Text = "Part:";
			// 
			// lbvPart
			// 
			this.lbvPart.AutoSize = true;
			this.lbvPart.Location = new System.Drawing.Point(98, 64);
			this.lbvPart.Name = "lbvPart";
			this.lbvPart.Size = new System.Drawing.Size(25, 13);
			this.lbvPart.TabIndex = 6;
			this.lbvPart.Text = "-xyz";
			// 
			// cardSerialLB
			// 
			this.cardSerialLB.AutoSize = true;
			this.cardSerialLB.Location = new System.Drawing.Point(98, 24);
			this.cardSerialLB.Name = "cardSerialLB";
			this.cardSerialLB.Size = new System.Drawing.Size(35, 13);
			this.cardSerialLB.TabIndex = 1;
			this.cardSerialLB.Text = "S-123";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(17, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(79, 13);
			this.label3.TabIndex = 0;
			this.label3.Text = "Serial Number: ";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(17, 44);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(59, 13);
			this.label5.TabIndex = 2;
			this.label5.Text = "Card Type:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(253, 87);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(63, 13);
			this.label4.TabIndex = 5;
			this.label4.Text = "Description:";
			this.label4.Visible = false;
			// 
			// cardModelLB
			// 
			this.cardModelLB.AutoSize = true;
			this.cardModelLB.Location = new System.Drawing.Point(98, 44);
			this.cardModelLB.Name = "cardModelLB";
			this.cardModelLB.Size = new System.Drawing.Size(56, 13);
			this.cardModelLB.TabIndex = 3;
			this.cardModelLB.Text = "model-345";
			// 
			// cardBootLB
			// 
			this.cardBootLB.AutoSize = true;
			this.cardBootLB.Location = new System.Drawing.Point(17, 82);
			this.cardBootLB.Name = "cardBootLB";
			this.cardBootLB.Size = new System.Drawing.Size(32, 13);
			this.cardBootLB.TabIndex = 2;
			this.cardBootLB.Text = "Boot:";
			// 
			// cardBootvLB
			// 
			this.cardBootvLB.AutoSize = true;
			this.cardBootvLB.Location = new System.Drawing.Point(98, 82);
			this.cardBootvLB.Name = "cardBootvLB";
			this.cardBootvLB.Size = new System.Drawing.Size(22, 13);
			this.cardBootvLB.TabIndex = 2;
			this.cardBootvLB.Text = "NA";
			// 
			// cardDescriptionLB
			// 
			this.cardDescriptionLB.AutoSize = true;
			this.cardDescriptionLB.Location = new System.Drawing.Point(333, 87);
			this.cardDescriptionLB.Name = "cardDescriptionLB";
			this.cardDescriptionLB.Size = new System.Drawing.Size(81, 13);
			this.cardDescriptionLB.TabIndex = 4;
			this.cardDescriptionLB.Text = "Description--xyz";
			this.cardDescriptionLB.Visible = false;
			// 
			// flashMAXControllerLB
			// 
			this.flashMAXControllerLB.AutoSize = true;
			this.flashMAXControllerLB.Location = new System.Drawing.Point(262, 20);
			this.flashMAXControllerLB.Name = "flashMAXControllerLB";
			this.flashMAXControllerLB.Size = new System.Drawing.Size(37, 13);
			this.flashMAXControllerLB.TabIndex = 5;
			this.flashMAXControllerLB.Text = "33248";
			// 
			// label33
			// 
			this.label33.AutoSize = true;
			this.label33.Location = new System.Drawing.Point(153, 20);
			this.label33.Name = "label33";
			this.label33.Size = new System.Drawing.Size(107, 13);
			this.label33.TabIndex = 4;
			this.label33.Text = "Firmware/Boot ROM:";
			// 
			// cardVersionLB
			// 
			this.cardVersionLB.AutoSize = true;
			this.cardVersionLB.Location = new System.Drawing.Point(51, 20);
			this.cardVersionLB.Name = "cardVersionLB";
			this.cardVersionLB.Size = new System.Drawing.Size(55, 13);
			this.cardVersionLB.TabIndex = 1;
			this.cardVersionLB.Text = "2.2.34567";
			// 
			// label22
			// 
			this.label22.AutoSize = true;
			this.label22.Location = new System.Drawing.Point(9, 20);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(41, 13);
			this.label22.TabIndex = 0;
			this.label22.Text = "Driver: ";
			// 
			// label20
			// 
			this.label20.AutoSize = true;
			this.label20.Location = new System.Drawing.Point(16, 20);
			this.label20.Name = "label20";
			this.label20.Size = new System.Drawing.Size(43, 13);
			this.label20.TabIndex = 3;
			this.label20.Text = "Status: ";
			// 
			// cardStatusLB
			// 
			this.cardStatusLB.AutoSize = true;
			this.cardStatusLB.Location = new System.Drawing.Point(59, 20);
			this.cardStatusLB.Name = "cardStatusLB";
			this.cardStatusLB.Size = new System.Drawing.Size(145, 13);
			this.cardStatusLB.TabIndex = 4;
			this.cardStatusLB.Text = "NEEDS_ATTENTION [STA] ";
			// 
			// cardNameLB
			// 
			this.cardNameLB.AutoSize = true;
			this.cardNameLB.Location = new System.Drawing.Point(115, 20);
			this.cardNameLB.Name = "cardNameLB";
			this.cardNameLB.Size = new System.Drawing.Size(32, 13);
			this.cardNameLB.TabIndex = 5;
			this.cardNameLB.Text = "welrobexZ";
			// 
			// temperatureLabelLB
			// 
			this.temperatureLabelLB.AutoSize = true;
			this.temperatureLabelLB.Location = new System.Drawing.Point(232, 20);
			this.temperatureLabelLB.Name = "temperatureLabelLB";
			this.temperatureLabelLB.Size = new System.Drawing.Size(70, 13);
			this.temperatureLabelLB.TabIndex = 6;
			this.temperatureLabelLB.Text = "Temperature:";
			// 
			// temperatureLB
			// 
			this.temperatureLB.AutoSize = true;
			this.temperatureLB.Location = new System.Drawing.Point(303, 20);
			this.temperatureLB.Name = "temperatureLB";
			this.temperatureLB.Size = new System.Drawing.Size(19, 13);
			this.temperatureLB.TabIndex = 7;
			this.temperatureLB.Text = "92";
			// 
			// groupBox11
			// 
			this.groupBox11.Controls.Add(this.degreeCLB);
			this.groupBox11.Controls.Add(this.label20);
			this.groupBox11.Controls.Add(this.temperatureLB);
			this.groupBox11.Controls.Add(this.cardStatusLB);
			this.groupBox11.Controls.Add(this.temperatureLabelLB);
			this.groupBox11.Location = new System.Drawing.Point(40, 40);
			this.groupBox11.Name = "groupBox11";
			this.groupBox11.Size = new System.Drawing.Size(346, 46);
			this.groupBox11.TabIndex = 8;
			this.groupBox11.TabStop = false;
			this.groupBox11.Text = "Health";
			// 
			// degreeCLB
			// 
			this.degreeCLB.AutoSize = true;
			this.degreeCLB.Location = new System.Drawing.Point(320, 20);
			this.degreeCLB.Name = "degreeCLB";
			this.degreeCLB.Size = new System.Drawing.Size(18, 13);
			this.degreeCLB.TabIndex = 8;
			this.degreeCLB.Text = "°C";
			// 
			// groupBox12
			// 
			this.groupBox12.Controls.Add(this.cardVersionLB);
			this.groupBox12.Controls.Add(this.label22);
			this.groupBox12.Controls.Add(this.flashMAXControllerLB);
			this.groupBox12.Controls.Add(this.label33);
			this.groupBox12.Location = new System.Drawing.Point(399, 40);
			this.groupBox12.Name = "groupBox12";
			this.groupBox12.Size = new System.Drawing.Size(370, 46);
			this.groupBox12.TabIndex = 9;
			this.groupBox12.TabStop = false;
			this.groupBox12.Text = "Version";
			// 
			// label29
			// 
			this.label29.AutoSize = true;
			this.label29.Location = new System.Drawing.Point(563, 20);
			this.label29.Name = "label29";
			this.label29.Size = new System.Drawing.Size(34, 13);
			this.label29.TabIndex = 10;
			this.label29.Text = "As of:";
			// 
			// refreshedTimeLB
			// 
			this.refreshedTimeLB.AutoSize = true;
			this.refreshedTimeLB.Location = new System.Drawing.Point(599, 20);
			this.refreshedTimeLB.Name = "refreshedTimeLB";
			this.refreshedTimeLB.Size = new System.Drawing.Size(68, 13);
			this.refreshedTimeLB.TabIndex = 11;
			this.refreshedTimeLB.Text = "11:59:59 AM";
			// 
			// refreshBtn
			// 
			this.refreshBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.refreshBtn.Location = new System.Drawing.Point(674, 15);
			this.refreshBtn.Name = "refreshBtn";
			this.refreshBtn.Size = new System.Drawing.Size(75, 23);
			this.refreshBtn.TabIndex = 12;
			this.refreshBtn.Text = "&Refresh";
			this.refreshBtn.UseVisualStyleBackColor = true;
			this.refreshBtn.Click += new System.EventHandler(this.onRefreshBtn);
			// 
			// tpPerformance
			// 
			this.tpPerformance.Controls.Add(this.splPerformance);
			this.tpPerformance.Location = new System.Drawing.Point(4, 22);
			this.tpPerformance.Name = "tpPerformance";
			this.tpPerformance.Padding = new System.Windows.Forms.Padding(3);
			this.tpPerformance.Size = new System.Drawing.Size(758, 360);
			this.tpPerformance.TabIndex = 8;
			this.tpPerformance.Text = "Performance";
			this.tpPerformance.UseVisualStyleBackColor = true;
			// 
			// splPerformance
			// 
			this.splPerformance.BackColor = System.Drawing.Color.White;
			this.splPerformance.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splPerformance.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.splPerformance.IsSplitterFixed = true;
			this.splPerformance.Location = new System.Drawing.Point(3, 3);
			this.splPerformance.Name = "splPerformance";
			this.splPerformance.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splPerformance.Panel1
			// 
			this.splPerformance.Panel1.Controls.Add(this.lbFreezePerformance);
			this.splPerformance.Panel1.Controls.Add(this.lb60Secs1);
			this.splPerformance.Panel1.Controls.Add(this.lbPartition);
			this.splPerformance.Panel1.Controls.Add(this.cbPartition);
			this.splPerformance.Panel1.Controls.Add(this.daltevikChartLegend);
			this.splPerformance.Panel1MinSize = 29;
			// 
			// splPerformance.Panel2
			// 
			this.splPerformance.Panel2.Controls.Add(this.splPerformancePartition2);
			this.splPerformance.Panel2.Controls.Add(this.splPerformancePartition1);
			this.splPerformance.Size = new System.Drawing.Size(752, 354);
			this.splPerformance.SplitterDistance = 30;
			this.splPerformance.SplitterWidth = 2;
			this.splPerformance.TabIndex = 0;
			// 
			// lb60Secs1
			// 
			this.lb60Secs1.AutoSize = true;
			this.lb60Secs1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(115)))), ((int)(((byte)(113)))), ((int)(((byte)(115)))));
			this.lb60Secs1.Location = new System.Drawing.Point(3, 8);
			this.lb60Secs1.Name = "lb60Secs1";
			this.lb60Secs1.Size = new System.Drawing.Size(64, 13);
			this.lb60Secs1.TabIndex = 6;
			this.lb60Secs1.Text = "60 Seconds";
			// 
			// lbPartition
			// 
			this.lbPartition.AutoSize = true;
			this.lbPartition.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(115)))), ((int)(((byte)(113)))), ((int)(((byte)(115)))));
			this.lbPartition.Location = new System.Drawing.Point(491, 8);
			this.lbPartition.Name = "lbPartition";
			this.lbPartition.Size = new System.Drawing.Size(45, 13);
			this.lbPartition.TabIndex = 5;
			this.lbPartition.Text = "Partition";
			this.lbPartition.Visible = false;
			// 
			// cbPartition
			// 
			this.cbPartition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPartition.Location = new System.Drawing.Point(538, 5);
			this.cbPartition.Name = "cbPartition";
			this.cbPartition.Size = new System.Drawing.Size(71, 21);
			this.cbPartition.TabIndex = 1;
			this.cbPartition.Visible = false;
			this.cbPartition.SelectedIndexChanged += new System.EventHandler(this.cmbPartition_SelectedIndexChanged);
			// 
			// splPerformancePartition2
			// 
			this.splPerformancePartition2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splPerformancePartition2.Location = new System.Drawing.Point(0, 0);
			this.splPerformancePartition2.Name = "splPerformancePartition2";
			this.splPerformancePartition2.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splPerformancePartition2.Panel1
			// 
			this.splPerformancePartition2.Panel1.Controls.Add(this.chartIOpsPartition2);
			// 
			// splPerformancePartition2.Panel2
			// 
			this.splPerformancePartition2.Panel2.Controls.Add(this.chartBandwidthPartition2);
			this.splPerformancePartition2.Size = new System.Drawing.Size(752, 322);
			this.splPerformancePartition2.SplitterDistance = 115;
			this.splPerformancePartition2.SplitterWidth = 2;
			this.splPerformancePartition2.TabIndex = 2;
			this.splPerformancePartition2.Visible = false;
			// 
			// splPerformancePartition1
			// 
			this.splPerformancePartition1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splPerformancePartition1.Location = new System.Drawing.Point(0, 0);
			this.splPerformancePartition1.Name = "splPerformancePartition1";
			this.splPerformancePartition1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splPerformancePartition1.Panel1
			// 
			this.splPerformancePartition1.Panel1.Controls.Add(this.chartIOpsPartition1);
			// 
			// splPerformancePartition1.Panel2
			// 
			this.splPerformancePartition1.Panel2.Controls.Add(this.chartBandwidthPartition1);
			this.splPerformancePartition1.Size = new System.Drawing.Size(752, 322);
			this.splPerformancePartition1.SplitterDistance = 116;
			this.splPerformancePartition1.SplitterWidth = 2;
			this.splPerformancePartition1.TabIndex = 1;
			// 
			// cardConfigTab
			// 
			this.cardConfigTab.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.cardConfigTab.Controls.Add(this.lbFreezeDiskMap);
			this.cardConfigTab.Controls.Add(this.deviceMappingHelpBtn);
			this.cardConfigTab.Controls.Add(this.deviceMappingGB);
			this.cardConfigTab.Location = new System.Drawing.Point(4, 22);
			this.cardConfigTab.Name = "cardConfigTab";
			this.cardConfigTab.Padding = new System.Windows.Forms.Padding(3);
			this.cardConfigTab.Size = new System.Drawing.Size(758, 360);
			this.cardConfigTab.TabIndex = 6;
			this.cardConfigTab.Text = "Device Mapping";
			// 
			// deviceMappingHelpBtn
			// 
			this.deviceMappingHelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.deviceMappingHelpBtn.Location = new System.Drawing.Point(668, 216);
			this.deviceMappingHelpBtn.Name = "deviceMappingHelpBtn";
			this.deviceMappingHelpBtn.Size = new System.Drawing.Size(75, 23);
			this.deviceMappingHelpBtn.TabIndex = 5;
			this.deviceMappingHelpBtn.Text = "&Help";
			this.deviceMappingHelpBtn.UseVisualStyleBackColor = true;
			this.deviceMappingHelpBtn.Click += new System.EventHandler(this.onDeviceMappingHelp);
			// 
			// deviceMappingGB
			// 
			this.deviceMappingGB.Controls.Add(this.label23);
			this.deviceMappingGB.Controls.Add(this.partitionMappingDGV);
			this.deviceMappingGB.Location = new System.Drawing.Point(18, 20);
			this.deviceMappingGB.Name = "deviceMappingGB";
			this.deviceMappingGB.Size = new System.Drawing.Size(304, 219);
			this.deviceMappingGB.TabIndex = 2;
			this.deviceMappingGB.TabStop = false;
			this.deviceMappingGB.Text = "FlashMAX Device Mappings";
			// 
			// label23
			// 
			this.label23.AutoSize = true;
			this.label23.Location = new System.Drawing.Point(11, 14);
			this.label23.Name = "label23";
			this.label23.Size = new System.Drawing.Size(404, 13);
			this.label23.TabIndex = 1;
			this.label23.Text = "FlashMAX device can be partitioned. These partitions are mapped to Windows Disk.";
			this.label23.Visible = false;
			// 
			// partitionMappingDGV
			// 
			this.partitionMappingDGV.AllowUserToAddRows = false;
			this.partitionMappingDGV.AllowUserToDeleteRows = false;
			this.partitionMappingDGV.AllowUserToResizeRows = false;
			dataGridViewCellStyle1.BackColor = System.Drawing.Color.WhiteSmoke;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.partitionMappingDGV.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
			this.partitionMappingDGV.BackgroundColor = System.Drawing.SystemColors.Control;
			this.partitionMappingDGV.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.partitionMappingDGV.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.partitionMappingDGV.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
			this.partitionMappingDGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.partitionMappingDGV.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dalvarexDriveCol,
            this.windowsDiskCol,
            this.logicalDriveCol});
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.partitionMappingDGV.DefaultCellStyle = dataGridViewCellStyle3;
			this.partitionMappingDGV.Location = new System.Drawing.Point(10, 29);
			this.partitionMappingDGV.Name = "partitionMappingDGV";
			this.partitionMappingDGV.ReadOnly = true;
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.partitionMappingDGV.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
			this.partitionMappingDGV.RowHeadersVisible = false;
			this.partitionMappingDGV.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.partitionMappingDGV.Size = new System.Drawing.Size(284, 181);
			this.partitionMappingDGV.TabIndex = 0;
			// 
			// dalvarexDriveCol
			// 
			this.dalvarexDriveCol.HeaderText = "Device Name";
			this.dalvarexDriveCol.Name = "dalvarexDriveCol";
			this.dalvarexDriveCol.ReadOnly = true;
			this.dalvarexDriveCol.Width = 90;
			// 
			// windowsDiskCol
			// 
			this.windowsDiskCol.HeaderText = "Windows Disk";
			this.windowsDiskCol.Name = "windowsDiskCol";
			this.windowsDiskCol.ReadOnly = true;
			this.windowsDiskCol.Width = 90;
			// 
			// logicalDriveCol
			// 
			this.logicalDriveCol.HeaderText = "Drive Letter/Path";
			this.logicalDriveCol.Name = "logicalDriveCol";
			this.logicalDriveCol.ReadOnly = true;
			// 
			// storagePool
			// 
			this.storagePool.HeaderText = "Storage Pool";
			this.storagePool.Name = "storagePool";
			this.storagePool.ReadOnly = true;
			this.storagePool.Width = 140;
			// 
			// cardPartitionTab
			// 
			this.cardPartitionTab.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.cardPartitionTab.Controls.Add(this.statusStateInfoGB);
			this.cardPartitionTab.Controls.Add(this.partitionPropertiesGB);
			this.cardPartitionTab.Location = new System.Drawing.Point(4, 22);
			this.cardPartitionTab.Name = "cardPartitionTab";
			this.cardPartitionTab.Padding = new System.Windows.Forms.Padding(3);
			this.cardPartitionTab.Size = new System.Drawing.Size(758, 360);
			this.cardPartitionTab.TabIndex = 7;
			this.cardPartitionTab.Text = "Physical Partitions";
			// 
			// statusStateInfoGB
			// 
			this.statusStateInfoGB.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.statusStateInfoGB.Controls.Add(this.lbtempThrottleValue);
			this.statusStateInfoGB.Controls.Add(this.lbTempThrottle);
			this.statusStateInfoGB.Controls.Add(this.actionRequiredTB);
			this.statusStateInfoGB.Controls.Add(this.cardStateDetailsTB);
			this.statusStateInfoGB.Controls.Add(this.label32);
			this.statusStateInfoGB.Controls.Add(this.label24);
			this.statusStateInfoGB.Controls.Add(this.userGuideLB);
			this.statusStateInfoGB.Controls.Add(this.partition2InfoTB);
			this.statusStateInfoGB.Controls.Add(this.partition1InfoTB);
			this.statusStateInfoGB.Controls.Add(this.partition2InfoLabel);
			this.statusStateInfoGB.Controls.Add(this.partition1InfoLabel);
			this.statusStateInfoGB.Location = new System.Drawing.Point(407, 20);
			this.statusStateInfoGB.Name = "statusStateInfoGB";
			this.statusStateInfoGB.Size = new System.Drawing.Size(332, 252);
			this.statusStateInfoGB.TabIndex = 12;
			this.statusStateInfoGB.TabStop = false;
			this.statusStateInfoGB.Text = "Additional  Information ";
			// 
			// lbtempThrottleValue
			// 
			this.lbtempThrottleValue.AutoSize = true;
			this.lbtempThrottleValue.Location = new System.Drawing.Point(109, 183);
			this.lbtempThrottleValue.Name = "lbtempThrottleValue";
			this.lbtempThrottleValue.Size = new System.Drawing.Size(45, 13);
			this.lbtempThrottleValue.TabIndex = 10;
			this.lbtempThrottleValue.Text = "Inactive";
			// 
			// lbTempThrottle
			// 
			this.lbTempThrottle.AutoSize = true;
			this.lbTempThrottle.Location = new System.Drawing.Point(8, 183);
			this.lbTempThrottle.Name = "lbTempThrottle";
			this.lbTempThrottle.Size = new System.Drawing.Size(76, 13);
			this.lbTempThrottle.TabIndex = 9;
			this.lbTempThrottle.Text = "Temp Throttle:";
			// 
			// actionRequiredTB
			// 
			this.actionRequiredTB.BackColor = System.Drawing.SystemColors.Control;
			this.actionRequiredTB.Location = new System.Drawing.Point(109, 117);
			this.actionRequiredTB.Multiline = true;
			this.actionRequiredTB.Name = "actionRequiredTB";
			this.actionRequiredTB.ReadOnly = true;
			this.actionRequiredTB.Size = new System.Drawing.Size(212, 63);
			this.actionRequiredTB.TabIndex = 8;
			this.actionRequiredTB.Text = "HC: Improve airflow. Consider changing system BIOS settings to increase fan spee" +
    "d or using different PCI slot";
			// 
			// cardStateDetailsTB
			// 
			this.cardStateDetailsTB.BackColor = System.Drawing.SystemColors.Control;
			this.cardStateDetailsTB.Location = new System.Drawing.Point(109, 48);
			this.cardStateDetailsTB.Multiline = true;
			this.cardStateDetailsTB.Name = "cardStateDetailsTB";
			this.cardStateDetailsTB.ReadOnly = true;
			this.cardStateDetailsTB.Size = new System.Drawing.Size(212, 63);
			this.cardStateDetailsTB.TabIndex = 7;
			this.cardStateDetailsTB.Text = "HC: Maximum allowed temperature exceeded. The card may be shut down soon";
			// 
			// label32
			// 
			this.label32.AutoSize = true;
			this.label32.Location = new System.Drawing.Point(8, 142);
			this.label32.Name = "label32";
			this.label32.Size = new System.Drawing.Size(86, 13);
			this.label32.TabIndex = 6;
			this.label32.Text = "Action Required:";
			// 
			// label24
			// 
			this.label24.AutoSize = true;
			this.label24.Location = new System.Drawing.Point(8, 73);
			this.label24.Name = "label24";
			this.label24.Size = new System.Drawing.Size(95, 13);
			this.label24.TabIndex = 5;
			this.label24.Text = "Card State Details:";
			// 
			// userGuideLB
			// 
			this.userGuideLB.AutoSize = true;
			this.userGuideLB.Location = new System.Drawing.Point(8, 21);
			this.userGuideLB.Name = "userGuideLB";
			this.userGuideLB.Size = new System.Drawing.Size(275, 13);
			this.userGuideLB.TabIndex = 4;
			this.userGuideLB.Text = "For more information, refer to the FlashMAX  user\'s guide.";
			// 
			// partition2InfoTB
			// 
			this.partition2InfoTB.Location = new System.Drawing.Point(94, 229);
			this.partition2InfoTB.Multiline = true;
			this.partition2InfoTB.Name = "partition2InfoTB";
			this.partition2InfoTB.ReadOnly = true;
			this.partition2InfoTB.Size = new System.Drawing.Size(230, 13);
			this.partition2InfoTB.TabIndex = 3;
			this.partition2InfoTB.Text = "DEFAULTS  health = NEEDS ATTENTION [DIEA:BBD:STA] state =  READY (needs attent" +
    "ion: too many flash units have gone bad)";
			this.partition2InfoTB.Visible = false;
			// 
			// partition1InfoTB
			// 
			this.partition1InfoTB.Location = new System.Drawing.Point(95, 211);
			this.partition1InfoTB.Multiline = true;
			this.partition1InfoTB.Name = "partition1InfoTB";
			this.partition1InfoTB.ReadOnly = true;
			this.partition1InfoTB.Size = new System.Drawing.Size(231, 15);
			this.partition1InfoTB.TabIndex = 2;
			this.partition1InfoTB.Text = "DEFAULTS   health = NEEDS ATTENTION [DIEA:BBD:STA] state =  READY (needs attent" +
    "ion: too many flash units have gone bad)";
			this.partition1InfoTB.Visible = false;
			// 
			// partition2InfoLabel
			// 
			this.partition2InfoLabel.AutoSize = true;
			this.partition2InfoLabel.Location = new System.Drawing.Point(6, 229);
			this.partition2InfoLabel.Name = "partition2InfoLabel";
			this.partition2InfoLabel.Size = new System.Drawing.Size(82, 13);
			this.partition2InfoLabel.TabIndex = 1;
			this.partition2InfoLabel.Text = "Partition welrobexXn:";
			this.partition2InfoLabel.Visible = false;
			// 
			// partition1InfoLabel
			// 
			this.partition1InfoLabel.AutoSize = true;
			this.partition1InfoLabel.Location = new System.Drawing.Point(6, 214);
			this.partition1InfoLabel.Name = "partition1InfoLabel";
			this.partition1InfoLabel.Size = new System.Drawing.Size(82, 13);
			this.partition1InfoLabel.TabIndex = 0;
			this.partition1InfoLabel.Text = "Partition welrobexXn:";
			this.partition1InfoLabel.Visible = false;
			// 
			// partitionPropertiesGB
			// 
			this.partitionPropertiesGB.Controls.Add(this.partitionsHelpBtn);
			this.partitionPropertiesGB.Controls.Add(this.label38);
			this.partitionPropertiesGB.Controls.Add(this.label37);
			this.partitionPropertiesGB.Controls.Add(this.label36);
			this.partitionPropertiesGB.Controls.Add(this.groupBox13);
			this.partitionPropertiesGB.Controls.Add(this.createPartitionsBtn);
			this.partitionPropertiesGB.Controls.Add(this.partitionsSettingsGB);
			this.partitionPropertiesGB.Controls.Add(this.deviceConfigGB);
			this.partitionPropertiesGB.Location = new System.Drawing.Point(2, 2);
			this.partitionPropertiesGB.Name = "partitionPropertiesGB";
			this.partitionPropertiesGB.Size = new System.Drawing.Size(746, 341);
			this.partitionPropertiesGB.TabIndex = 13;
			this.partitionPropertiesGB.TabStop = false;
			this.partitionPropertiesGB.Text = "Device Details";
			// 
			// partitionsHelpBtn
			// 
			this.partitionsHelpBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.partitionsHelpBtn.Location = new System.Drawing.Point(659, 298);
			this.partitionsHelpBtn.Name = "partitionsHelpBtn";
			this.partitionsHelpBtn.Size = new System.Drawing.Size(75, 23);
			this.partitionsHelpBtn.TabIndex = 12;
			this.partitionsHelpBtn.Text = "&Help";
			this.partitionsHelpBtn.UseVisualStyleBackColor = true;
			this.partitionsHelpBtn.Click += new System.EventHandler(this.onPartitionsHelp);
			// 
			// label38
			// 
			this.label38.AutoSize = true;
			this.label38.Location = new System.Drawing.Point(402, 296);
			this.label38.Name = "label38";
			this.label38.Size = new System.Drawing.Size(86, 13);
			this.label38.TabIndex = 1;
			this.label38.Text = "Factory Settings ";
			this.label38.Visible = false;
			// 
			// label37
			// 
			this.label37.AutoSize = true;
			this.label37.Location = new System.Drawing.Point(20, 245);
			this.label37.Name = "label37";
			this.label37.Size = new System.Drawing.Size(88, 13);
			this.label37.TabIndex = 6;
			this.label37.Text = "Change Settings ";
			this.label37.Visible = false;
			// 
			// label36
			// 
			this.label36.Enabled = false;
			this.label36.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label36.Location = new System.Drawing.Point(252, 233);
			this.label36.Name = "label36";
			this.label36.Size = new System.Drawing.Size(18, 31);
			this.label36.TabIndex = 4;
			this.label36.Text = "|";
			this.label36.Visible = false;
			// 
			// groupBox13
			// 
			this.groupBox13.Controls.Add(this.createPartitionHelpTextLB);
			this.groupBox13.Controls.Add(this.button4);
			this.groupBox13.Controls.Add(this.button2);
			this.groupBox13.Location = new System.Drawing.Point(430, 312);
			this.groupBox13.Name = "groupBox13";
			this.groupBox13.Size = new System.Drawing.Size(133, 22);
			this.groupBox13.TabIndex = 11;
			this.groupBox13.TabStop = false;
			this.groupBox13.Text = "Partition Management";
			this.groupBox13.Visible = false;
			// 
			// createPartitionHelpTextLB
			// 
			this.createPartitionHelpTextLB.Location = new System.Drawing.Point(6, 33);
			this.createPartitionHelpTextLB.Name = "createPartitionHelpTextLB";
			this.createPartitionHelpTextLB.Size = new System.Drawing.Size(200, 13);
			this.createPartitionHelpTextLB.TabIndex = 11;
			this.createPartitionHelpTextLB.Text = "A card can have at most 2 partitions. ";
			// 
			// button4
			// 
			this.button4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button4.Location = new System.Drawing.Point(46, 7);
			this.button4.Name = "button4";
			this.button4.Size = new System.Drawing.Size(33, 23);
			this.button4.TabIndex = 6;
			this.button4.Text = "&Modify ...";
			this.button4.UseVisualStyleBackColor = true;
			this.button4.Click += new System.EventHandler(this.onClickModifyPartitions);
			// 
			// button2
			// 
			this.button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.button2.Location = new System.Drawing.Point(136, 260);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(65, 23);
			this.button2.TabIndex = 9;
			this.button2.Text = "&Remove...";
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.onClickResetSettings);
			// 
			// createPartitionsBtn
			// 
			this.createPartitionsBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.createPartitionsBtn.Location = new System.Drawing.Point(386, 312);
			this.createPartitionsBtn.Name = "createPartitionsBtn";
			this.createPartitionsBtn.Size = new System.Drawing.Size(38, 23);
			this.createPartitionsBtn.TabIndex = 10;
			this.createPartitionsBtn.Text = "&Create ...";
			this.createPartitionsBtn.UseVisualStyleBackColor = true;
			this.createPartitionsBtn.Visible = false;
			this.createPartitionsBtn.Click += new System.EventHandler(this.onClickCreatePartitions);
			// 
			// partitionsSettingsGB
			// 
			this.partitionsSettingsGB.Controls.Add(this.lastPartitionSeparatorBarLB);
			this.partitionsSettingsGB.Controls.Add(this.partitionsDGV);
			this.partitionsSettingsGB.Controls.Add(this.label35);
			this.partitionsSettingsGB.Controls.Add(this.modifyPart2Btn);
			this.partitionsSettingsGB.Controls.Add(this.modifyPart1Btn);
			this.partitionsSettingsGB.Location = new System.Drawing.Point(4, 20);
			this.partitionsSettingsGB.Name = "partitionsSettingsGB";
			this.partitionsSettingsGB.Size = new System.Drawing.Size(390, 252);
			this.partitionsSettingsGB.TabIndex = 8;
			this.partitionsSettingsGB.TabStop = false;
			this.partitionsSettingsGB.Text = "Partition Settings ";
			// 
			// lastPartitionSeparatorBarLB
			// 
			this.lastPartitionSeparatorBarLB.Enabled = false;
			this.lastPartitionSeparatorBarLB.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lastPartitionSeparatorBarLB.Location = new System.Drawing.Point(370, 211);
			this.lastPartitionSeparatorBarLB.Name = "lastPartitionSeparatorBarLB";
			this.lastPartitionSeparatorBarLB.Size = new System.Drawing.Size(18, 36);
			this.lastPartitionSeparatorBarLB.TabIndex = 5;
			this.lastPartitionSeparatorBarLB.Text = "|";
			this.lastPartitionSeparatorBarLB.Visible = false;
			// 
			// partitionsDGV
			// 
			this.partitionsDGV.AllowUserToAddRows = false;
			this.partitionsDGV.AllowUserToDeleteRows = false;
			this.partitionsDGV.AllowUserToResizeColumns = false;
			this.partitionsDGV.AllowUserToResizeRows = false;
			this.partitionsDGV.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
			this.partitionsDGV.BackgroundColor = System.Drawing.SystemColors.Control;
			this.partitionsDGV.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.partitionsDGV.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.partitionsDGV.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
			this.partitionsDGV.ColumnHeadersHeight = 25;
			this.partitionsDGV.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.partitionsDGV.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.propertyColumn,
            this.partition1Column,
            this.partition2Column});
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle6.ForeColor = System.Drawing.Color.Black;
			dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.partitionsDGV.DefaultCellStyle = dataGridViewCellStyle6;
			this.partitionsDGV.Location = new System.Drawing.Point(6, 16);
			this.partitionsDGV.Name = "partitionsDGV";
			this.partitionsDGV.ReadOnly = true;
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.partitionsDGV.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
			this.partitionsDGV.RowHeadersVisible = false;
			this.partitionsDGV.RowHeadersWidth = 10;
			this.partitionsDGV.RowTemplate.Height = 24;
			this.partitionsDGV.ScrollBars = System.Windows.Forms.ScrollBars.None;
			this.partitionsDGV.Size = new System.Drawing.Size(379, 178);
			this.partitionsDGV.TabIndex = 0;
			this.partitionsDGV.TabStop = false;
			this.partitionsDGV.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.onCellFormatting);
			// 
			// propertyColumn
			// 
			dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
			this.propertyColumn.DefaultCellStyle = dataGridViewCellStyle8;
			this.propertyColumn.Frozen = true;
			this.propertyColumn.HeaderText = "";
			this.propertyColumn.Name = "propertyColumn";
			this.propertyColumn.ReadOnly = true;
			this.propertyColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.propertyColumn.Width = 125;
			// 
			// partition1Column
			// 
			this.partition1Column.HeaderText = "Physical Partition 1";
			this.partition1Column.Name = "partition1Column";
			this.partition1Column.ReadOnly = true;
			this.partition1Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.partition1Column.Width = 125;
			// 
			// partition2Column
			// 
			this.partition2Column.HeaderText = "Physical Partition 2";
			this.partition2Column.Name = "partition2Column";
			this.partition2Column.ReadOnly = true;
			this.partition2Column.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.partition2Column.Width = 125;
			// 
			// label35
			// 
			this.label35.Enabled = false;
			this.label35.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label35.Location = new System.Drawing.Point(112, 212);
			this.label35.Name = "label35";
			this.label35.Size = new System.Drawing.Size(18, 32);
			this.label35.TabIndex = 3;
			this.label35.Text = "|";
			this.label35.Visible = false;
			// 
			// modifyPart2Btn
			// 
			this.modifyPart2Btn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.modifyPart2Btn.Location = new System.Drawing.Point(271, 220);
			this.modifyPart2Btn.Name = "modifyPart2Btn";
			this.modifyPart2Btn.Size = new System.Drawing.Size(98, 23);
			this.modifyPart2Btn.TabIndex = 2;
			this.modifyPart2Btn.Text = "Modify vgca1...";
			this.modifyPart2Btn.UseVisualStyleBackColor = true;
			this.modifyPart2Btn.Click += new System.EventHandler(this.onModifyPartition2);
			// 
			// modifyPart1Btn
			// 
			this.modifyPart1Btn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.modifyPart1Btn.Location = new System.Drawing.Point(149, 220);
			this.modifyPart1Btn.Name = "modifyPart1Btn";
			this.modifyPart1Btn.Size = new System.Drawing.Size(98, 23);
			this.modifyPart1Btn.TabIndex = 1;
			this.modifyPart1Btn.Text = "Modify vgca0...";
			this.modifyPart1Btn.UseVisualStyleBackColor = true;
			this.modifyPart1Btn.Click += new System.EventHandler(this.onModifyPartition1);
			// 
			// deviceConfigGB
			// 
			this.deviceConfigGB.Controls.Add(this.createBtn);
			this.deviceConfigGB.Controls.Add(this.resetBtn);
			this.deviceConfigGB.Controls.Add(this.bootBtn);
			this.deviceConfigGB.Location = new System.Drawing.Point(6, 278);
			this.deviceConfigGB.Name = "deviceConfigGB";
			this.deviceConfigGB.Size = new System.Drawing.Size(390, 56);
			this.deviceConfigGB.TabIndex = 7;
			this.deviceConfigGB.TabStop = false;
			this.deviceConfigGB.Text = "Device Settings";
			// 
			// createBtn
			// 
			this.createBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.createBtn.Location = new System.Drawing.Point(148, 18);
			this.createBtn.Name = "createBtn";
			this.createBtn.Size = new System.Drawing.Size(98, 23);
			this.createBtn.TabIndex = 2;
			this.createBtn.Text = "Split <welrobexX>";
			this.createBtn.UseVisualStyleBackColor = true;
			this.createBtn.Click += new System.EventHandler(this.onClickCreatePartitions);
			// 
			// resetBtn
			// 
			this.resetBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.resetBtn.Location = new System.Drawing.Point(23, 18);
			this.resetBtn.Name = "resetBtn";
			this.resetBtn.Size = new System.Drawing.Size(98, 23);
			this.resetBtn.TabIndex = 0;
			this.resetBtn.Text = "Reset vgca...";
			this.resetBtn.UseVisualStyleBackColor = true;
			this.resetBtn.Click += new System.EventHandler(this.onClickResetSettings);
			// 
			// bootBtn
			// 
			this.bootBtn.Enabled = false;
			this.bootBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.bootBtn.Location = new System.Drawing.Point(270, 18);
			this.bootBtn.Name = "bootBtn";
			this.bootBtn.Size = new System.Drawing.Size(98, 23);
			this.bootBtn.TabIndex = 0;
			this.bootBtn.Text = "Boot vgca...";
			this.bootBtn.UseVisualStyleBackColor = true;
			this.bootBtn.Click += new System.EventHandler(this.onClickBoot);
			// 
			// cardPropertiesTabCTRL
			// 
			this.cardPropertiesTabCTRL.Controls.Add(this.cardPartitionTab);
			this.cardPropertiesTabCTRL.Controls.Add(this.cardConfigTab);
			this.cardPropertiesTabCTRL.Controls.Add(this.tpPerformance);
			this.cardPropertiesTabCTRL.Location = new System.Drawing.Point(17, 211);
			this.cardPropertiesTabCTRL.Name = "cardPropertiesTabCTRL";
			this.cardPropertiesTabCTRL.SelectedIndex = 0;
			this.cardPropertiesTabCTRL.Size = new System.Drawing.Size(766, 386);
			this.cardPropertiesTabCTRL.TabIndex = 2;
			// 
			// beaconLED_LB
			// 
			this.beaconLED_LB.BackColor = System.Drawing.Color.Transparent;
			this.beaconLED_LB.BlinkInterval = 300;
			this.beaconLED_LB.ForeColor = System.Drawing.SystemColors.Desktop;
			this.beaconLED_LB.Label = " ";
			this.beaconLED_LB.LabelPosition = fenbeTor.Controls.DaltevikLed.LedLabelPosition.Left;
			this.beaconLED_LB.LedColor = System.Drawing.Color.GreenYellow;
			this.beaconLED_LB.LedSize = new System.Drawing.SizeF(20F, 20F);
			this.beaconLED_LB.Location = new System.Drawing.Point(140, 69);
			this.beaconLED_LB.Margin = new System.Windows.Forms.Padding(7, 5, 7, 5);
			this.beaconLED_LB.Name = "beaconLED_LB";
			this.beaconLED_LB.Size = new System.Drawing.Size(31, 26);
			this.beaconLED_LB.State = fenbeTor.Controls.DaltevikLed.LedState.Off;
			this.beaconLED_LB.Style = fenbeTor.Controls.DaltevikLed.LedStyle.Circular;
			this.beaconLED_LB.TabIndex = 9;
			// 
			// lbFreezeDiskMap
			// 
			this.lbFreezeDiskMap.AutoSize = true;
			this.lbFreezeDiskMap.ForeColor = System.Drawing.Color.Red;
			this.lbFreezeDiskMap.Location = new System.Drawing.Point(18, 242);
			this.lbFreezeDiskMap.Name = "lbFreezeDiskMap";
			this.lbFreezeDiskMap.Size = new System.Drawing.Size(453, 13);
			this.lbFreezeDiskMap.TabIndex = 6;
			this.lbFreezeDiskMap.Text = "At least one device is in either FREEZE or READ-ONLY state! Failed to retrieve di" +
    "sk mappings.";
			this.lbFreezeDiskMap.Visible = false;
			// 
			// lbFreezePerformance
			// 
			this.lbFreezePerformance.ForeColor = System.Drawing.Color.Red;
			this.lbFreezePerformance.Location = new System.Drawing.Point(3, 8);
			this.lbFreezePerformance.Name = "lbFreezePerformance";
			this.lbFreezePerformance.Size = new System.Drawing.Size(459, 13);
			this.lbFreezePerformance.TabIndex = 7;
			this.lbFreezePerformance.Text = "At least one device is in either FREEZE or READ-ONLY state! Failed to retrieve d" +
    "isk mappings.";
			this.lbFreezePerformance.Visible = false;
			// 
			// daltevikChartLegend
			// 
			this.daltevikChartLegend.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.daltevikChartLegend.BackColor = System.Drawing.Color.Transparent;
			this.daltevikChartLegend.Location = new System.Drawing.Point(619, 0);
			this.daltevikChartLegend.Name = "daltevikChartLegend";
			this.daltevikChartLegend.Size = new System.Drawing.Size(130, 30);
			this.daltevikChartLegend.TabIndex = 0;
			// 
			// chartIOpsPartition2
			// 
			this.chartIOpsPartition2.BackColor = System.Drawing.Color.White;
			this.chartIOpsPartition2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chartIOpsPartition2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.chartIOpsPartition2.Indent = 3;
			this.chartIOpsPartition2.Location = new System.Drawing.Point(0, 0);
			this.chartIOpsPartition2.Name = "chartIOpsPartition2";
			this.chartIOpsPartition2.PerfChartStyle.AntiAliasing = true;
			this.chartIOpsPartition2.PerfChartStyle.BackgroundColorBottom = System.Drawing.Color.White;
			this.chartIOpsPartition2.PerfChartStyle.BackgroundColorTop = System.Drawing.Color.White;
			this.chartIOpsPartition2.PerfChartStyle.ShowAverageLine = true;
			this.chartIOpsPartition2.PerfChartStyle.ShowHorizontalGridLines = true;
			this.chartIOpsPartition2.PerfChartStyle.ShowVerticalGridLines = true;
			this.chartIOpsPartition2.ScaleMode = fenbeTor.Controls.ScaleMode.Relative;
			this.chartIOpsPartition2.Size = new System.Drawing.Size(752, 115);
			this.chartIOpsPartition2.TabIndex = 2;
			this.chartIOpsPartition2.TimerInterval = 100;
			this.chartIOpsPartition2.TimerMode = fenbeTor.Controls.TimerMode.Disabled;
			this.chartIOpsPartition2.Title = "IOPS";
			this.chartIOpsPartition2.TitleHeight = 15;
			this.chartIOpsPartition2.UnitDivident = 1000;
			this.chartIOpsPartition2.Units = "";
			// 
			// chartBandwidthPartition2
			// 
			this.chartBandwidthPartition2.BackColor = System.Drawing.Color.White;
			this.chartBandwidthPartition2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chartBandwidthPartition2.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.chartBandwidthPartition2.Indent = 3;
			this.chartBandwidthPartition2.Location = new System.Drawing.Point(0, 0);
			this.chartBandwidthPartition2.Name = "chartBandwidthPartition2";
			this.chartBandwidthPartition2.PerfChartStyle.AntiAliasing = true;
			this.chartBandwidthPartition2.PerfChartStyle.BackgroundColorBottom = System.Drawing.Color.White;
			this.chartBandwidthPartition2.PerfChartStyle.BackgroundColorTop = System.Drawing.Color.White;
			this.chartBandwidthPartition2.PerfChartStyle.ShowAverageLine = true;
			this.chartBandwidthPartition2.PerfChartStyle.ShowHorizontalGridLines = true;
			this.chartBandwidthPartition2.PerfChartStyle.ShowVerticalGridLines = true;
			this.chartBandwidthPartition2.ScaleMode = fenbeTor.Controls.ScaleMode.Relative;
			this.chartBandwidthPartition2.Size = new System.Drawing.Size(752, 205);
			this.chartBandwidthPartition2.TabIndex = 1;
			this.chartBandwidthPartition2.TimerInterval = 100;
			this.chartBandwidthPartition2.TimerMode = fenbeTor.Controls.TimerMode.Disabled;
			this.chartBandwidthPartition2.Title = "Bandwidth";
			this.chartBandwidthPartition2.TitleHeight = 15;
			this.chartBandwidthPartition2.UnitDivident = 1024;
			this.chartBandwidthPartition2.Units = "B/s";
			// 
			// chartIOpsPartition1
			// 
			this.chartIOpsPartition1.BackColor = System.Drawing.Color.White;
			this.chartIOpsPartition1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chartIOpsPartition1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.chartIOpsPartition1.Indent = 3;
			this.chartIOpsPartition1.Location = new System.Drawing.Point(0, 0);
			this.chartIOpsPartition1.Name = "chartIOpsPartition1";
			this.chartIOpsPartition1.PerfChartStyle.AntiAliasing = true;
			this.chartIOpsPartition1.PerfChartStyle.BackgroundColorBottom = System.Drawing.Color.White;
			this.chartIOpsPartition1.PerfChartStyle.BackgroundColorTop = System.Drawing.Color.White;
			this.chartIOpsPartition1.PerfChartStyle.ShowAverageLine = true;
			this.chartIOpsPartition1.PerfChartStyle.ShowHorizontalGridLines = true;
			this.chartIOpsPartition1.PerfChartStyle.ShowVerticalGridLines = true;
			this.chartIOpsPartition1.ScaleMode = fenbeTor.Controls.ScaleMode.Relative;
			this.chartIOpsPartition1.Size = new System.Drawing.Size(752, 116);
			this.chartIOpsPartition1.TabIndex = 2;
			this.chartIOpsPartition1.TimerInterval = 100;
			this.chartIOpsPartition1.TimerMode = fenbeTor.Controls.TimerMode.Disabled;
			this.chartIOpsPartition1.Title = "IOPS";
			this.chartIOpsPartition1.TitleHeight = 15;
			this.chartIOpsPartition1.UnitDivident = 1000;
			this.chartIOpsPartition1.Units = "";
			// 
			// chartBandwidthPartition1
			// 
			this.chartBandwidthPartition1.BackColor = System.Drawing.Color.White;
			this.chartBandwidthPartition1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chartBandwidthPartition1.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.chartBandwidthPartition1.Indent = 3;
			this.chartBandwidthPartition1.Location = new System.Drawing.Point(0, 0);
			this.chartBandwidthPartition1.Name = "chartBandwidthPartition1";
			this.chartBandwidthPartition1.PerfChartStyle.AntiAliasing = true;
			this.chartBandwidthPartition1.PerfChartStyle.BackgroundColorBottom = System.Drawing.Color.White;
			this.chartBandwidthPartition1.PerfChartStyle.BackgroundColorTop = System.Drawing.Color.White;
			this.chartBandwidthPartition1.PerfChartStyle.ShowAverageLine = true;
			this.chartBandwidthPartition1.PerfChartStyle.ShowHorizontalGridLines = true;
			this.chartBandwidthPartition1.PerfChartStyle.ShowVerticalGridLines = true;
			this.chartBandwidthPartition1.ScaleMode = fenbeTor.Controls.ScaleMode.Relative;
			this.chartBandwidthPartition1.Size = new System.Drawing.Size(752, 204);
			this.chartBandwidthPartition1.TabIndex = 1;
			this.chartBandwidthPartition1.TimerInterval = 100;
			this.chartBandwidthPartition1.TimerMode = fenbeTor.Controls.TimerMode.Disabled;
			this.chartBandwidthPartition1.Title = "Bandwidth";
			this.chartBandwidthPartition1.TitleHeight = 15;
			this.chartBandwidthPartition1.UnitDivident = 1024;
			this.chartBandwidthPartition1.Units = "B/s";
			// 
			// refreshToolTip
			// 
			this.refreshToolTip.AutoPopDelay = 8000;
			this.refreshToolTip.AutoSize = true;
			this.refreshToolTip.BorderColor = System.Drawing.Color.Red;
			this.refreshToolTip.InitialDelay = 500;
			this.refreshToolTip.IsBalloon = true;
			this.refreshToolTip.ReshowDelay = 100;
			this.refreshToolTip.ShowAlways = true;
			this.refreshToolTip.Size = new System.Drawing.Size(200, 60);
			// 
			// CardControl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
			this.Controls.Add(this.refreshBtn);
			this.Controls.Add(this.refreshedTimeLB);
			this.Controls.Add(this.groupBox9);
			this.Controls.Add(this.label29);
			this.Controls.Add(this.groupBox12);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox11);
			this.Controls.Add(this.cardNameLB);
			this.Controls.Add(this.cardPropertiesTabCTRL);
			this.Controls.Add(this.label2);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "CardControl";
			this.Size = new System.Drawing.Size(800, 600);
			this.SizeChanged += new System.EventHandler(this.CardControl_SizeChanged);
			this.groupBox9.ResumeLayout(false);
			this.groupBox9.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox11.ResumeLayout(false);
			this.groupBox11.PerformLayout();
			this.groupBox12.ResumeLayout(false);
			this.groupBox12.PerformLayout();
			this.tpPerformance.ResumeLayout(false);
			this.splPerformance.Panel1.ResumeLayout(false);
			this.splPerformance.Panel1.PerformLayout();
			this.splPerformance.Panel2.ResumeLayout(false);
			this.splPerformance.ResumeLayout(false);
			this.splPerformancePartition2.Panel1.ResumeLayout(false);
			this.splPerformancePartition2.Panel2.ResumeLayout(false);
			this.splPerformancePartition2.ResumeLayout(false);
			this.splPerformancePartition1.Panel1.ResumeLayout(false);
			this.splPerformancePartition1.Panel2.ResumeLayout(false);
			this.splPerformancePartition1.ResumeLayout(false);
			this.cardConfigTab.ResumeLayout(false);
			this.cardConfigTab.PerformLayout();
			this.deviceMappingGB.ResumeLayout(false);
			this.deviceMappingGB.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.partitionMappingDGV)).EndInit();
			this.cardPartitionTab.ResumeLayout(false);
			this.statusStateInfoGB.ResumeLayout(false);
			this.statusStateInfoGB.PerformLayout();
			this.partitionPropertiesGB.ResumeLayout(false);
			this.partitionPropertiesGB.PerformLayout();
			this.groupBox13.ResumeLayout(false);
			this.partitionsSettingsGB.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.partitionsDGV)).EndInit();
			this.deviceConfigGB.ResumeLayout(false);
			this.cardPropertiesTabCTRL.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion

		#endregion

		/// <summary>
		/// Column indexes in partitionsDGV used by onCellFormatting. Index 0 is the property-name
		/// column.
		/// </summary>
		private enum partitionColumns
		{
			PARTITION_1 = 1,
			PARTITION_2 = 2,
		}
	}
}
