/*
 * Hosts an MMC snap-in that loads a native device library, checks that the user is an
 * administrator, and shows a scope tree of one system node with a child node for each card in the
 * data model. The constructor's order matters: it loads the library and binds Common's delegates,
 * checks admin rights, loads images, initializes the SDK, builds the data model, builds the tree,
 * then starts a 10-second refresh timer and registers a native device-event callback. The timer
 * tick, the native callback and onRefreshCardsList all work on cardScopeNodeList, which each tree
 * rebuild replaces. Common.autoRefreshMutex serializes callback handling. Card and system nodes
 * turn action-pane tags into calls on the view controls that are attached to them.
 */
namespace fenbeTor
{
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.ComponentModel;
    using System.Collections.Generic;
    using Microsoft.ManagementConsole;
    using System.Windows.Forms;
    using System.Threading;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using fenbeTor.DataModel;
    using FirmwareUtility;


    /// <summary>
    /// These attributes register the snap-in with MMC. The About-box strings and bitmaps come from
    /// resource IDs in a separate resource library, which is found relative to the application
    /// base, as is the help file.
    /// </summary>
    [SnapInSettings("{44E633D0-04D4-417E-9063-FAAD8CFAD7E0}",
    DisplayName = "FlashMAX II Manager",
    Description = "Windows Management Console for FlashMAX II",
    Vendor = "Dalvarex Systems")]
    [SnapInAbout(DisplayNameId = 1000, VendorId = 1001,
    IconId = 1009, DescriptionId = 1002, VersionId = 1003,
    LargeFolderBitmapId = 1007, SmallFolderBitmapId = 1006,
    SmallFolderSelectedBitmapId = 1006, ApplicationBaseRelative = true,
    LibraryFileName = "welrobex-snapinrc.dll")]
    [SnapInHelpTopic("Dalvarex FlashMAX II Help.chm", ApplicationBaseRelative = true)]
    [SnapInLinkedHelpTopic("Dalvarex FlashMAX II Help.chm", ApplicationBaseRelative = true)]

    public class welrobexSnapIn : SnapIn
    {
        /// <summary>
        /// Stays null until addLHSTreeCardNodes first runs. After that it is replaced by a fresh
        /// list on every rebuild, so any reference taken earlier points at detached nodes.
        /// </summary>
        private List<CardScopeNode> cardScopeNodeList = null;
        private DalvarexDataModel dataModel = null;
	/// <summary>
	/// This is the single child of RootNode, so RootNode.Children[0] elsewhere refers to this node,
	/// and all card nodes hang under it.
	/// </summary>
	internal SystemScopeNode systemNode = null;
        /// <summary>
        /// Handle returned by Common.loadFMDLL. Zero means the load failed. It is passed to
        /// Common.unLoadFMDLL at shutdown.
        /// </summary>
        private IntPtr dllHandle = IntPtr.Zero;
        private string helpTopic = "";
        /// <summary>
        /// Receives the message of any exception thrown while checking the administrator role.
        /// </summary>
        private string adminMessage = "";
	/// <summary>
	/// While true, the timer tick skips querying the cards but still repaints the views that exist.
	/// </summary>
	internal bool ConfigureInProgress = false;
        /// <summary>
        /// Asks whether the current Windows identity is in the built-in Administrators role. Any
        /// exception counts as not an administrator, and its message is kept in adminMessage.
        /// </summary>
        public bool IsUserAdministrator()
        {
            bool isAdmin;
            try
            {
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(user);
                isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (UnauthorizedAccessException ex)
            {
                adminMessage = ex.Message;
                isAdmin = false;
            }
            catch (Exception ex)
            {
                adminMessage = ex.Message;
                isAdmin = false;
            }
        
            return isAdmin;
        }

        /// <summary>
        /// The delegate is held in a field so the garbage collector does not reclaim it while the
        /// native library still holds the function pointer made from it.
        /// </summary>
        private Common.welrobexRegisterDevAppEvent_CALLBACK callback;
        /// <summary>
        /// Context value passed to the native registration. It is set to zero before use.
        /// </summary>
        private IntPtr ctx;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public welrobexSnapIn()
                : base()
        {
            // The exception handlers are hooked first so that failures in the rest of construction
            // surface as message boxes.
            AppDomain domain = AppDomain.CurrentDomain;
            domain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
        
            String htmlURL = "::/welrobex-snapin.htm";

            // The "::/" form names a page inside the compiled help file. Every node in the tree
            // uses this as its HelpTopic.
            helpTopic = Common.helpFileName() + htmlURL;
            dllHandle = Common.loadFMDLL();
            // If the library cannot be loaded, construction stops after the message: no delegates
            // are bound and no tree, timer or callback is created.
            if (dllHandle == IntPtr.Zero)
            {
                MessageBox.Show("welrobex-snapin failed to load welrobex.dll");
                return;
            }
            // Binds Common's function delegates to entry points in the loaded library. Every later
            // Common.*_Func call depends on this step.
            Common.SetDelegatesFunctionPointers(dllHandle);
        
            // A non-administrator gets a warning and construction ends before RootNode or any node
            // is created.
            if (IsUserAdministrator() == false) {
        	    MessageBox.Show("You need to be administrator to run this application!!!", "Critical Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

        	    return;
            }
        
            RootNode = new ScopeNode();
            RootNode.DisplayName = Common.getOEMProductName() + " Manager";
            /// ********************* Load small Icon 16 images************
            Color small_transparent_color = Color.White;
            Bitmap picture;

            // The 16-pixel strip is chosen by OEM vendor name, with a default strip otherwise.
            // AddStrip slices it into images: index 0 serves the root and index 2 serves card
            // nodes.
            if (Common.getOEMVendorName().Equals("RENRILIO")) picture = new Bitmap(typeof(welrobexSnapIn).Assembly.GetManifestResourceStream("fenbeTor.RENRILIOImages16.bmp"));
            else if (Common.getOEMVendorName().Equals("Dalvetia")) picture = new Bitmap(typeof(welrobexSnapIn).Assembly.GetManifestResourceStream("fenbeTor.DalvetiaImages16.bmp"));
            else picture = new Bitmap(typeof(welrobexSnapIn).Assembly.GetManifestResourceStream("fenbeTor.Images16.bmp"));

            SmallImages.TransparentColor = small_transparent_color;
            SmallImages.AddStrip(picture);
            RootNode.ImageIndex = 0;
        
            /// ********************* Load Large Icon 32 images************
            Color large_transparent_color = Color.FromArgb(0, 255, 0);

            if (Common.getOEMVendorName().Equals("RENRILIO")) picture = new Bitmap(typeof(welrobexSnapIn).Assembly.GetManifestResourceStream("fenbeTor.RENRILIOImages32.bmp"));
            else if (Common.getOEMVendorName().Equals("Dalvetia")) picture = new Bitmap(typeof(welrobexSnapIn).Assembly.GetManifestResourceStream("fenbeTor.DalvetiaImages32.bmp"));
            else picture = new Bitmap(typeof(welrobexSnapIn).Assembly.GetManifestResourceStream("fenbeTor.Images32.bmp"));
 
            LargeImages.TransparentColor = large_transparent_color;
            LargeImages.AddStrip(picture);
            OperatingSystemVersion version = OperatingSystemVersion.Current;
            Boolean osNewerThanWin7 = false;
            // The flag is true only for versions above 6.1. For example, 6.1 gives false, while
            // 6.2 and 10.0 give true. The flag is passed to the data model factory.
            if ((version.OSMajorVersion > 6) || (version.OSMajorVersion == 6 && version.OSMinorVersion > 1))
            {
                osNewerThanWin7 = true;
            }

            /// welrobex SDK initialization
            welrobexSdkInit();

            // SDK initialization has already run at this point. If it failed, it only showed a
            // message, and the model is still created.
            dataModel = DalvarexDataModel.createDalvarexDataModel(osNewerThanWin7);
            // The model gets its back-reference to the snap-in before createDataModel fills it.
            dataModel.DalvarexSnapInView = this;
            // Create Data objects in the Data model
            dataModel.createDataModel();

            RootNode.HelpTopic = helpTopic;
            systemNode = new SystemScopeNode();
            // The system node's name comes from the model, so the model must be built before this
            // line.
            systemNode.DisplayName = dataModel.getDalvarexSystem().Name;
            systemNode.HelpTopic = helpTopic;
            RootNode.Children.Add(systemNode);
            /// Create System overview Entry for FormView 
            FormViewDescription sysOverViewFormView = new FormViewDescription();
            sysOverViewFormView.DisplayName = "System Overview dashboard";
            sysOverViewFormView.ViewType = typeof(fenbeTor.SystemOverviewFormView);
            sysOverViewFormView.ControlType = typeof(fenbeTor.SystemOverviewControl);
            systemNode.ViewDescriptions.Add(sysOverViewFormView);
            // DefaultIndex 0 makes the overview dashboard the view MMC opens when the system node
            // is selected.
            systemNode.ViewDescriptions.DefaultIndex = 0;
            //Add card ScopeNodeList
            addLHSTreeCardNodes();

            // A Windows Forms timer raises Tick on the UI thread. Its interval of 10000 ms means a
            // refresh every 10 seconds.
            System.Windows.Forms.Timer autoUpdateTimer = new System.Windows.Forms.Timer();
            autoUpdateTimer.Interval = 10000;
            autoUpdateTimer.Tick += new EventHandler(autoUpdateTimer_Tick);
            autoUpdateTimer.Start();

            // The callback is registered last, after cardScopeNodeList exists and the mutex is
            // created, because the callback reads the list and waits on the mutex.
            callback = new Common.welrobexRegisterDevAppEvent_CALLBACK(welrobexRegisterDevAppEvent_CALLBACK_Function);
            ctx = new IntPtr(0);
            Common.autoRefreshMutex = new Mutex();
            Common.welrobexRegisterDevAppEvent_Func(Marshal.GetFunctionPointerForDelegate(callback), ctx);
        }

        /// <summary>
        /// Only reports the exception's message and does nothing else with it.
        /// </summary>
        private static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            MessageBox.Show("UnhandledExceptionHandler caught : " + e.Message);
        }		

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            MessageBox.Show("Application_ThreadException caught : " + e.Exception.Message);
        }		


        /// <summary>
        /// Calls the SDK init with the API version the code expects. On failure it builds one
        /// message: a platform error adds the platform's own error text and the raw code to the
        /// reason text, and any other failure shows the reason with the status. Construction then
        /// continues.
        /// </summary>
        private unsafe void welrobexSdkInit() 
        {
	    string errString = string.Empty;
            Common.welrobex_version version = new Common.welrobex_version();
            Common.welrobex_result result = new Common.welrobex_result();		
            Common.WELROBEX_STATUS status = Common.WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS;
            IntPtr platformError = IntPtr.Zero;
            status = Common.welrobex_sdk_init_Func(Common.WELROBEX_API_VERSION, ref version, ref result);

            if (status != Common.WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS) 
            {				
                if (Common.WELROBEX_STATUS.WELROBEX_STATUS_PLATFORM_ERROR == status)
                {
                    errString = string.Format("Error: Initilization failed. {0}. {1}. (rc = {2})", 
                        Common.getStringFromCharArray(result.reason, Common.WELROBEX_REASON_MAX_LEN), 
                        Common.getStringFromCharArray(Common.welrobex_sdk_get_platform_error_Func(result.platform_error), Common.WELROBEX_REASON_MAX_LEN),
                        result.platform_error);
                }
                else
                {
                    errString = string.Format("Error: Initilization failed. {0}. (rc = {1})", 
                        Common.getStringFromCharArray(result.reason, Common.WELROBEX_REASON_MAX_LEN),
                        status);
                }
                MessageBox.Show(errString);
                return;
            }
        } /* welrobexSdkInit */


        /*----------------------------------------------------------
         * Shutdown welrobex SDK.
         *-------------------------------------------------------*/
        private void welrobexSdkUninit()
        {
            // Asks the SDK to shut down. The filled result is not examined.
            Common.welrobex_result result = new Common.welrobex_result();
            Common.welrobex_sdk_uninit_Func(ref result);
        }

        // A timer based event to do the autoupate of the GUI
        private void autoUpdateTimer_Tick(object sender, EventArgs e)
        {
            
            // Unless configuration is in progress, it asks the model to update gateway user
            // information for each card. It then refreshes volatile fields on the overview control
            // and on each card control that exists. The empty catch means any exception ends this
            // tick silently, and the timer fires again later.
            try {
		if (!ConfigureInProgress)
		{
                foreach (CardScopeNode cardScopeNode in cardScopeNodeList)
                {
                    dataModel.dataFromCard.update_DaltevikQueryGatewayUserInformation(cardScopeNode.Card);
                }    
		}
            /// Refresh SystemOverview display
            if (systemNode.SystemOverviewControl != null ) {
                    systemNode.SystemOverviewControl.RefreshVolatileFields();
            }

            /// Refresh Cards display 
            foreach (CardScopeNode cardScopeNode in cardScopeNodeList)
            {
               if (cardScopeNode.CardControl != null )
                cardScopeNode.CardControl.RefreshVolatileFields();		
            }
            }catch { } ;
        
        }
        /// <summary>
        /// Parameterless delegate used to run work on the snap-in's thread through Invoke.
        /// </summary>
        delegate void InvokeRefresh();
        /// <summary>
        /// Entry point the native library calls with a notification reason and device id. The mutex
        /// makes overlapping notifications run one at a time. Each Invoke blocks until the delegate
        /// has run on the snap-in's thread.
        /// </summary>
        private void welrobexRegisterDevAppEvent_CALLBACK_Function(IntPtr Context, Common.WELROBEX_NOTIF_REASON Reason, UInt64 DevId)
        {
        	
            Common.autoRefreshMutex.WaitOne();
            try
            {
                // A device-change event touches only the card whose gateway number equals DevId.
                // If that card's control is open it is refreshed with counters reset; otherwise
                // the whole card list is rebuilt.
                if (Common.WELROBEX_NOTIF_REASON.WELROBEX_NOTIF_DEV_CHANGE == Reason)
                {
			if (cardScopeNodeList != null)
			{
			foreach (CardScopeNode cardScopeNode in cardScopeNodeList)
			{
                    // The card name is turned into a gateway number with Common.cardGWFromName,
                    // and the 64-bit DevId is truncated to int for the comparison.
                    if (Common.cardGWFromName(cardScopeNode.Card.Name) == (int)DevId)
		    {
		    	InvokeRefresh i = new InvokeRefresh(delegate()
		    	{
				if(cardScopeNode.CardControl != null )
		    			cardScopeNode.CardControl.onRefreshBtn("ResetCounters", null);
				else 
				onRefreshCardsList();
		    	});
			this.Invoke(i);
		    }
			}
			}

                }
		else if (Common.WELROBEX_NOTIF_REASON.WELROBEX_NOTIF_INTERNAL_ERROR != Reason)
		{
			/// Refresh Cards list 
			/// Completely re-construct the card list 
		InvokeRefresh i = new InvokeRefresh(delegate()
				{
				onRefreshCardsList();
				});
			this.Invoke(i);
		}
            }
            catch (Exception e)
            {
                // Exceptions are logged instead of being rethrown into the native caller.
                Common.logToResults("Exception Raised in welrobexRegisterDevAppEvent_CALLBACK_Function. Exception = " + e.ToString());
            }
            // The release sits after the try/catch, so the mutex is freed even when the handler
            // threw.
            Common.autoRefreshMutex.ReleaseMutex();
        }


        /// Called by the Manager runtime core during deconstruction of MMC snapins.
        protected override void OnShutdown(AsyncStatus status)
        {
            try {
        	// Unregistering first stops notifications before the SDK shuts down and the library is
        	// unloaded. Any failure in this order only goes to debug output.
        	Common.welrobexUnregisterDevAppEvent_Func();
                welrobexSdkUninit();
                Common.unLoadFMDLL(dllHandle);
            } catch (Exception e) {
                System.Diagnostics.Debug.WriteLine("welrobex-snapin OnShutdown exception: "+e.ToString());
            }
        }

        /// <summary>
        /// Rebuilds the card view from fresh data. It shows progress on the system node, fetches
        /// the latest card data, refreshes the overview if it is displayed, then replaces all card
        /// nodes. It is reached from the native callback and from the system node's Refresh action.
        /// </summary>
        public void onRefreshCardsList()
        {
            DalvarexDataModel dalvarexDataModel = DalvarexDataModel.getDalvarexDataModel();
            CustomStatus status = null;
            if (systemNode != null)
            {
                status = new CustomStatus();
                status.Start(systemNode);
                status.ReportProgress(0, 1, "Refreshing all Devices.");
            }
            dalvarexDataModel.fetchLatestCardData();
            // The overview control is set only once the system node has been shown, so a null
            // control is logged rather than treated as fatal.
            if(systemNode.SystemOverviewControl == null) {
        	string Msg = "!!INTERNAL ERROR!!!  welrobexSnapIn-onRefreshCardsList: systemNode.SystemOverviewControl == null \n It happens when system-node was not clicked.";
        	Common.logToResults(Msg);
            } 
            if (systemNode != null && systemNode.SystemOverviewControl != null)
            {
                systemNode.SystemOverviewControl.refreshSystemData();
            }
            // Removal must come first: addLHSTreeCardNodes replaces cardScopeNodeList, and after
            // that the old nodes could no longer be found to remove.
            removeLHSTreeCardNodes();
            addLHSTreeCardNodes();
            if (status != null)
                status.Complete("Successfully Refreshed all Devices.", true /*expected*/);
        }

        /// <summary>
        /// Detaches every node in the current list from the system node, RootNode.Children[0].
        /// </summary>
        private void removeLHSTreeCardNodes() {
            foreach (CardScopeNode node in cardScopeNodeList)
            {
                RootNode.Children[0].Children.Remove(node);	            
            }		
        }

        /// <summary>
        /// Creates one CardScopeNode per card in getCardsList order, under the system node. Each
        /// node's Index is its position, so three cards get 0, 1 and 2. All of them use image 2
        /// from the strips.
        /// </summary>
        private void addLHSTreeCardNodes() {
            List<DalvarexCard> cards = dataModel.getCardsList();
            cardScopeNodeList = new List<CardScopeNode>();

            int index = 0;
            foreach (DalvarexCard curCard in cards)
            {
                CardScopeNode node = new CardScopeNode(index, curCard);
                node.DisplayName = curCard.Name;
                node.ImageIndex = 2;
                node.SelectedImageIndex = 2;
                node.HelpTopic = helpTopic;
                RootNode.Children[0].Children.Add(node);
                index++;
                cardScopeNodeList.Add(node);
            }
        }


        /// <summary>
        /// Returns the live list. A later rebuild replaces it rather than changing it in place.
        /// </summary>
        public List<CardScopeNode> getCardScopeNodeList()
        {
            return cardScopeNodeList;
        }

        /// <summary>
        /// One scope node per card. Its actions forward to CardControl, which is assigned from
        /// outside this class. Card, and the partition data behind it, decides which menu items it
        /// shows.
        /// </summary>
        public class CardScopeNode : ScopeNode
        {
            /// <summary>
            /// Only one index property.  Get-only for it to be read-only everywhere.
            /// </summary>
            public int Index
            {
                // Set only by the constructor and never changed afterwards.
                get { return index; }
            }
            private int index = 0;
       
            private DalvarexCard card = null;
            public DalvarexCard Card
            {
                get { return card; }
                set { card = value; }			
            }

            private CardFormView cardFormView = null;
            public CardFormView CardFormView
            {
                get { return cardFormView; }
                set { cardFormView = value; }
            }

            /// <summary>
            /// Null until a card view attaches itself. Every action handler below checks it before
            /// use.
            /// </summary>
            private CardControl cardControl;
            public CardControl CardControl
            {
                get { return cardControl; }
                set { cardControl = value; }
            }

            private SystemOverviewControl sysOverViewControl;
            public SystemOverviewControl SystemOverviewControl
            {
                get { return sysOverViewControl; }
                set { sysOverViewControl = value; }
            }


            /// <summary>
            /// Card must be assigned before addCardPopupMenuItems runs, since that method reads the
            /// card's partitions.
            /// </summary>
            public CardScopeNode(int index, DalvarexCard card)
            {
                this.index = index;
                this.Card = card;
        
                addCardPopupMenuItems();

                // Create ViewDescription for FormView 
                FormViewDescription cardFormView = new FormViewDescription();
                cardFormView.DisplayName = "Card (FormView)";
                cardFormView.ViewType = typeof(fenbeTor.CardFormView);
                cardFormView.ControlType = typeof(fenbeTor.CardControl);
                ViewDescriptions.Add(cardFormView);
                ViewDescriptions.DefaultIndex = 0;
            }
        
            /// <summary>
            /// Builds the action pane from the card's partitions, and assumes partition 0 exists.
            /// Refresh and Diagnostics are always added. If partition 0 is not admin-offline, Reset
            /// is added; if in addition its mode is not balanced, Modify Partition 0 is added, plus
            /// either Split (partitionable, one partition) or Modify Partition 1 (partitionable,
            /// two partitions). Example: an online, non-balanced card with two partitions gets five
            /// items, while an offline card gets two.
            /// </summary>
            private void addCardPopupMenuItems()
            {
                List<DalvarexCardPartition> cardPartitionList = Card.getCardPartitionsList();
                DalvarexCardPartition partition0 = cardPartitionList[0];
                String menuName = "Modify Partition " + partition0.PartitionName + "...";
                String menuName1 = "";
                String menuDesc1 = "";
                String menuTag1 = "";

                if (Card.Partitionable == true && Card.NumberOfPartitions == 1)
                {
                    menuName1 = "Split " + Card.Name + "...";
                    menuDesc1 = "Split the device into 2 partitions";
                    menuTag1 = "CREATE";                
                }
                if (Card.Partitionable == true && Card.NumberOfPartitions == 2)
                {
                    DalvarexCardPartition partition1 = cardPartitionList[1];
                    menuName1 = "Modify Partition " + partition1.PartitionName + "...";
                    menuDesc1 = "Modify " + partition1.PartitionName + " Partition Settings";                    
                    menuTag1 = "MODIFY_1";
                }

                String MenuResetName = "Reset " + Card.Name + "...";
                // The offline test is a case-insensitive substring match on the partition state.
                if (partition0.PartitionState.ToLower().Contains(Common.ADMIN_OFFLINE_STR.ToLower()) == false){	/* its online */
                	// The balanced-mode test, unlike the state test, is an exact and
                	// case-sensitive comparison.
                	if (partition0.Mode.Equals(Common.MODE_BALANCED_STR) == false){	/* not balanced */
                		this.ActionsPaneItems.Add(new Microsoft.ManagementConsole.Action(menuName, "Modify Partition 0 Settings", 0, "MODIFY_0"));
                		if (menuTag1.Length > 0)
                		{
                			ActionsPaneItems.Add(new Microsoft.ManagementConsole.Action(menuName1, menuDesc1, 0, menuTag1));
                		}
                	}
                	ActionsPaneItems.Add(new Microsoft.ManagementConsole.Action(MenuResetName, "Reset the device to factory settings", 0, "RESET"));
                }
                ActionsPaneItems.Add(new Microsoft.ManagementConsole.Action("Refresh", "Refresh Device Properties", 0, "REFRESH_CARD_PROPERTIES"));
                ActionsPaneItems.Add(new Microsoft.ManagementConsole.Action("Generate Diagnostics...","Generate Diagnostic report for this drive", 0, "WELROBEX_DIAGS"));
            }

        public void updateMenuItemsOnRefresh(DalvarexCard card) 
        {
                // The log line reports the card as it was before the replacement below.
                Common.logToResults("cardScopeNode::updateMenuItemsOnRefresh --card =" + Card.Name + " Partiitons = " + Card.NumberOfPartitions);
                Card = card;
                // The pane is cleared and rebuilt so that the items match the new card's partition
                // layout and state.
                ActionsPaneItems.Clear();
                addCardPopupMenuItems();
        }

            /// <summary>
            /// Dispatches on the action's string tag. These tags must match the ones created in
            /// addCardPopupMenuItems; a null or unknown tag does nothing.
            /// </summary>
            protected override void OnAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
            {
                String tag = (String)action.Tag;
                if (tag == null)
                    return;

                switch (tag)
                {
                    case "CREATE":
                        onCreatePartition();
                        break;
                    case "MODIFY_0":
                        onModifyPartition(0);
                        break;
                    case "MODIFY_1":
                        onModifyPartition(1);
                        break;
                    case "RESET":
                        onResetCard();
                        break;
                    case "REFRESH_CARD_PROPERTIES":
                        // The refresh runs synchronously between the progress report and
                        // completion, so the status shows as completed only after the card control
                        // has refreshed.
                        status.ReportProgress(0, 1, "Refreshing Card Details.");
                        onCardRefreshButton();
                        status.Complete("Successfully Refreshed Card Details.", true /*expected*/);
                        break;
                   case "WELROBEX_DIAGS":
                           // Opens the diagnostics dialog for this card only, as a modal dialog.
                           DiagsForm diagForm = new DiagsForm(Card);
                           diagForm.ShowDialog();
                         break;
                    default:
                        return;
                }
            }


           /// <summary>
           /// Each forwarding method below calls the matching CardControl method, or logs an error
           /// if no card view is attached.
           /// </summary>
           private void onCreatePartition() {
        	if(this.CardControl != null ) {
			this.CardControl.onCreatePartitions();			
		} else {
                	String Msg = "UNEXPECTED ERROR !!!!!  In V-Snapin::CardScopeNode::onCreatePartition:: this.CardControl == null) ";
                	Common.logToResults(Msg);
		}
            }

           private void onResetCard() {
        	if(this.CardControl != null ) {
			this.CardControl.onResetCard();			
		} else {
                	String Msg = "UNEXPECTED ERROR !!!!!  In V-Snapin::CardScopeNode::onResetCard:: this.CardControl == null) ";
                	Common.logToResults(Msg);
		}
            }

            private void onModifyPartition(int p)
            {
                if (this.CardControl != null)
                {
                    this.CardControl.onModifyPartionNumber(p);
                }
                else
                {
                    String Msg = "UNEXPECTED ERROR !!!!!  In V-Snapin::CardScopeNode::onModifyPartition:: this.CardControl == null) ";
                    Common.logToResults(Msg);
                }
            }

		private void onCardRefreshButton() {
        	if(this.CardControl != null ) {
			this.CardControl.onRefreshBtn("ResetCounters", null);
		} else {
                	String Msg = "UNEXPECTED ERROR !!!!!  In V-Snapin::CardScopeNode::onCardRefreshButton:: this.CardControl == null) ";
                	Common.logToResults(Msg);
		}

		}
        } // CardScopeNode



        /// <summary>
        /// Node holding the system-wide actions. Its overview view and control are assigned from
        /// outside and read by the snap-in's refresh code.
        /// </summary>
        public class SystemScopeNode : ScopeNode
        { 
            
            private SystemOverviewFormView overView = null;
            public SystemOverviewFormView SystemOverviewFormView
            {
                get { return overView; }
                set { overView = value; }			
            }

            private SystemOverviewControl overViewControl;
            public SystemOverviewControl SystemOverviewControl
            {
                get { return overViewControl; }
                set { overViewControl = value; }
            }

            public SystemScopeNode()
            {
                      
                // Each action's tag string is what OnAction below switches on.
                ActionsPaneItems.Add(new Microsoft.ManagementConsole.Action("Firmware Migration...", "Firmware Migration", 0, "FW_MIGRATION"));
                ActionsPaneItems.Add(new Microsoft.ManagementConsole.Action("Refresh", "Refresh Devices Properties", 0, "REFRESH_DATA"));
                ActionsPaneItems.Add(new Microsoft.ManagementConsole.Action("Generate Diagnostics...", "Generate Diagnostics for all drives", 0, "WELROBEX_DIAGS_ALL"));
            }

            protected override void OnAction(Microsoft.ManagementConsole.Action action, AsyncStatus status)
            {
                String tag = (String)action.Tag;
                if (tag == null)
                    return;

                switch (tag)
                {
                   case "FW_MIGRATION":
                        launchFWMigrationTool();
                        break;
                   case "REFRESH_DATA":
                        status.ReportProgress(0, 1, "Refreshing all Devices.");
                        refreshData();
                        status.Complete("Successfully Refreshed all Devices.", true /*expected*/);
                        break;
                   case "WELROBEX_DIAGS_ALL":
                           // Created without a card, the diagnostics dialog covers all drives, as
                           // the action's description states.
                           DiagsForm diagForm = new DiagsForm();
                           diagForm.ShowDialog();
                        break;
                    default:
                        return;
                }
            }

            public void refreshData()
            {
                // The parent is RootNode, which gives access to the snap-in. If that snap-in is
                // not a welrobexSnapIn, nothing is refreshed.
                welrobexSnapIn parentWelrobexSnapIn = this.Parent.SnapIn as welrobexSnapIn;
                if (parentWelrobexSnapIn != null )
                {
                    parentWelrobexSnapIn.onRefreshCardsList();
                }
            }

            /// <summary>
            /// Starts the firmware migration tool at the path Common supplies, without waiting for
            /// it. A missing file gets an error dialog. A Win32Exception from Process.Start is
            /// shown with the path and the system message, and ErrorDialog also lets the system
            /// show its own dialog if the process cannot start.
            /// </summary>
            private void launchFWMigrationTool()
            {
                string fw_migration_path = Common.getPathToFWMigrationTool();
                try {
                    if(System.IO.File.Exists(fw_migration_path)) {
                        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                        startInfo.FileName = fw_migration_path;
                        startInfo.WindowStyle = ProcessWindowStyle.Normal;
                        startInfo.ErrorDialog = true;
                        startInfo.WindowStyle = ProcessWindowStyle.Normal;
                        Process proc = Process.Start(startInfo);
                    } else {
                        Common.showError(null, "Firmware Update Tool's Executable not found with welrobex-snapin.dll", "Firmware Update Tool");
                    }
                } catch (System.ComponentModel.Win32Exception e) {
                    string msg = "Error while starting the Firmware Tool: PATH :  " + fw_migration_path + "\n\n System-Message: " + e.Message;
                    MessageBox.Show(msg);                
                }

            }

        } /// SystemScopeNode
        }
}
