/*
 * Builds and holds the data model behind the snap-in: system name and driver version, the cards
 * that answered a data query, the cards that did not start or could not be read, and drive
 * mappings. createDataModel replaces the DataFromCard object, runs fetchSystemData, then
 * fetchLatestCardData, which rebuilds both card lists, warns if any card needs attention, and
 * aggregates the worst temperature, remaining life and status into the DalvarexSystem.
 * calculateSystemData writes into dalvarexSystem, so fetchSystemData must have run at least once
 * before it. A single shared instance is kept in a static field.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using fenbeTor;
using FirmwareUtility;

namespace fenbeTor.DataModel
{
    /**
     * DalvarexDataModel is the class that fetches and stores card data
     * It also maintains system and card status variables
     */
    public class DalvarexDataModel
    {
        /// <summary>
        /// Upper bound on the gateway indices fetchCardData scans; indices run from 0 to MAX_GW -
        /// 1.
        /// </summary>
        private const int MAX_GW = 64;      // max gateways

		/// <summary>
		/// Shared instance, replaced by each createDalvarexDataModel call and created lazily by
		/// getDalvarexDataModel.
		/// </summary>
		public static DalvarexDataModel dalvarexDataModel = null;
        private DalvarexSystem dalvarexSystem;

        /// <summary>
        /// Passed into every placeholder DalvarexCard this class creates for non-functional or
        /// undetected cards.
        /// </summary>
        private welrobexSnapIn snapInView;
        public welrobexSnapIn DalvarexSnapInView
        {
            get { return (snapInView); }
            set { snapInView = value; }
        }

        private List<DalvarexCard> daltevikCardsList = null;                      // card set from card data
        private List<DalvarexCard> daltevikNonFunctionalCardsList = null;  // card set for other stats
        /// <summary>
        /// Performs the per-card gateway query and hands back the resulting card object; replaced
        /// on every CheckCommunicationWithCards call.
        /// </summary>
        internal DataFromCard dataFromCard = new DataFromCard();
        private List<CardDiskMapping> cardDiskMappingList = null;     //  contains mapping for badswapping or diskmissing
        public bool OsNewerThanWin7 = false;

        // method to initialize the data model
        private DalvarexDataModel(bool osNewerThanWin7)
        {
            OsNewerThanWin7 = osNewerThanWin7;
        }
        /// <summary>
        /// Replaces any existing shared instance, so earlier references to the old model stop
        /// matching the static field.
        /// </summary>
        public static DalvarexDataModel createDalvarexDataModel(bool osNewerThanWin7)
        {
            dalvarexDataModel = new DalvarexDataModel(osNewerThanWin7);
            return dalvarexDataModel;
        }
        // method to get the dataModel
        public static DalvarexDataModel getDalvarexDataModel()
        {
            // Falls back to a model with OsNewerThanWin7 false when createDalvarexDataModel has
            // not been called.
            if (dalvarexDataModel == null)
            {
                dalvarexDataModel = new DalvarexDataModel(false);
            }
            return dalvarexDataModel;
        }

        public List<DalvarexCard> getCardsList()
        {
            return daltevikCardsList;
        }

        public List<DalvarexCard> getDaltevikNonFunctionalCardsList()
        {
            return daltevikNonFunctionalCardsList;
        }

        public DalvarexSystem getDalvarexSystem()
        {
            return dalvarexSystem;
        }

        public List<CardDiskMapping> getCardDiskMappingList()
        {
            return cardDiskMappingList;
        }

        // method to reset the communication with the cards
        public void CheckCommunicationWithCards()
        {
            // reset the data from cards
            dataFromCard = new DataFromCard();
        }

        // create the Data model: fetch the system data, then the card data
        public void createDataModel()
        {
            // Swaps in a new DataFromCard before querying, so the card queries of this pass go
            // through a new object.
            CheckCommunicationWithCards();
            // fetch the system data
            fetchSystemData();

            // then fetch the card data
            fetchLatestCardData();
        }

        // fetch card data
        public void fetchLatestCardData()
        {
            // fetchCardData must run first, because the warning check and the aggregation both
            // read the lists it rebuilds.
            fetchCardData();
            showMessageForNeedingAttn();
            // this should be done after fetchCardData 
            // calculate the system data. EG : card with worst life, card with worst temp, overall system status etc.
            calculateSystemData();
        }

        internal static bool DiskMgmtStuck()
        {
            int retVal = Common.DaltevikIsDiskMgmtStuck_Func();
            // Only a return value of exactly 1 counts as stuck; any other value is treated as not
            // stuck.
            if (retVal == 1)
            {
                string message = "SYSTEM FROZEN: At least one device is in FREEZE or READ-ONLY state! all other calls will fail.";
                Common.logToResults(message);
                return true;
            }
            return false;
        }

        private void showMessageForNeedingAttn()
        {
            bool systemNeedsAttn = false;
            // Logs just the first working card whose Status does not contain "Good", then stops
            // scanning; one such card is enough to flag the system.
            if (daltevikCardsList != null)
            {
                foreach (DalvarexCard card in daltevikCardsList)
                {
                    if (!(card.Status.Contains("Good")))
                    {
                        Common.logToResults("NEED_ATTN: card needs attn--= " + card.Name);
                        systemNeedsAttn = true;
                        break;
                    }
                }
            }
            if (daltevikNonFunctionalCardsList != null)
            {
                if (daltevikNonFunctionalCardsList.Count > 0)
                {
                    Common.logToResults("NEED_ATTN: daltevikNonFunctionalCardsList--- card needs attn--= ");
                    systemNeedsAttn = true;
                }
            }

            // The warning dialog appears only when Common.refreshFromCard is false; the log lines
            // above are written either way.
            if (systemNeedsAttn && Common.refreshFromCard == false)
            {
                string captionText = Common.getOEMProductName() + " Manager - Overall Server Status";
                Common.showWarning(Common.SYSTEM_NEEDS_ATTENTION, captionText);
            }
        }

        // fetch the system data
        public void fetchSystemData()
        {
            // Creates a new DalvarexSystem on every call, discarding any aggregates from an
            // earlier pass until calculateSystemData runs again.
            dalvarexSystem = new DalvarexSystem();

            // fetch the system name
            dalvarexSystem.Name = fetchSystemName();
            // software (driver) version
            dalvarexSystem.SWVersion = Common.getDriverVersionFromFile();
        }

        // calculate the system status
        private void calculateSystemData()
        {
            // write the system data
            dalvarexSystem.TimeStampOfFetchedData = DateTime.Now.ToLocalTime().ToLongTimeString();
            // check if the list contains any cards (or if it is null)
            if (daltevikCardsList == null || daltevikCardsList.Count == 0)
            {
                // With no working cards, every aggregate is reset to zero or "unknown" and the
                // status calculation is skipped.
                dalvarexSystem.NumberOfEnabledCards = 0;
                dalvarexSystem.Temperature = 0;
                dalvarexSystem.CardWithWorstTemperature = "unknown";
                dalvarexSystem.RemainingLifeDbl = 0.0;
                dalvarexSystem.RemainingLifeInt = 0;
                dalvarexSystem.CardWithWorstLife = "unknown";
                dalvarexSystem.setSystemStatusEnumFromString("unknown");   // system status
                dalvarexSystem.CardWithWorstStatus = "unknown";
                dalvarexSystem.FWVersion = "unknown";                       // firmware version
            }
            else
            {
                // calculate the number of enabled cards
                dalvarexSystem.NumberOfEnabledCards = daltevikCardsList.Count;

                // calculate the card with least remaining life and max temperature
                int maxTempIntVal = 0;
                string cardWithWorstTemp = "";
                foreach (DalvarexCard card in daltevikCardsList) {
                    // Strictly greater with a start value of 0 keeps the first card on ties and
                    // leaves the name empty when no card reports a temperature above 0; for
                    // temperatures 41, 55, 55 the result is 55 and the second card's name.
                    if (card.Temperature > maxTempIntVal)
                    {
                        maxTempIntVal = card.Temperature;
                        cardWithWorstTemp = card.Name;
                    }
                }

                dalvarexSystem.Temperature = maxTempIntVal;
                dalvarexSystem.CardWithWorstTemperature = cardWithWorstTemp;

                // Starts at 100.0, so only a card reporting less than 100 replaces the starting
                // name; for lives 80.5 and 37.9 the minimum is 37.9.
                double minLifeDblVal = 100.0;
                string cardWithWorstLife = cardWithWorstTemp;
                foreach (DalvarexCard card in daltevikCardsList) {
                    if (card.LifeRemainingDbl < minLifeDblVal)
                    {
                        minLifeDblVal = card.LifeRemainingDbl;
                        cardWithWorstLife = card.Name;
                    }
                }
                dalvarexSystem.RemainingLifeDbl = minLifeDblVal;
                // The cast truncates toward zero, so 37.9 becomes 37.
                dalvarexSystem.RemainingLifeInt = (int)minLifeDblVal;
                dalvarexSystem.CardWithWorstLife = cardWithWorstLife;
                DalvarexCard firstCard = daltevikCardsList[0];
                // The firmware version shown for the system comes from the first card in the list
                // only.
                dalvarexSystem.FWVersion = firstCard.FlashMAXController;

                // calculate the system status and store in numerical form
                determineSystemStatus();
            }
        }

        private void determineSystemStatus()
        {
            if (daltevikCardsList.Count == 0)
            {
                dalvarexSystem.setSystemStatusEnumFromString("unknown");
                dalvarexSystem.CardWithWorstStatus = "unknown";
                return;
            }

            // A single card's status and name become the system's directly, without comparing
            // severities.
            if (daltevikCardsList.Count == 1)
            {
                DalvarexCard card = daltevikCardsList[0];
                dalvarexSystem.setSystemStatusEnumFromString(card.Status);
                dalvarexSystem.CardWithWorstStatus = card.Name;
                return;
            }

            // else there are more than 1 card
            DalvarexCard cardWithWorstStatus = daltevikCardsList[0];
            int maxRank = cardWithWorstStatus.StatusSeverity;
            // The highest StatusSeverity wins; strict comparison keeps the earliest card on ties,
            // so severities 2, 5, 5 select the second card.
            foreach (DalvarexCard card1 in daltevikCardsList)
            {
                if (maxRank < card1.StatusSeverity)
                {
                    maxRank = card1.StatusSeverity;
                    cardWithWorstStatus = card1;
                }
            }
            dalvarexSystem.setSystemStatusEnumFromString(cardWithWorstStatus.Status);
            dalvarexSystem.CardWithWorstStatus = cardWithWorstStatus.Name;
        }

        // fetch the system name
        public string fetchSystemName()
        {
            return (Common.getComputerName());
        }

        // fetch the card data
        public void fetchCardData()
        {
            int numEnumeratedCards = 0;
            PCILocationData cardPCILocObj = new PCILocationData();
            List<CardPCILocation> cardPCILocList = null;
            // If the gateway and PCI query returns false, cardPCILocList stays null and every card
            // is queried with a null PCI location.
            if ( cardPCILocObj.call_DaltevikGetGWIDandPCI(ref numEnumeratedCards) )
                cardPCILocList = cardPCILocObj.getCardPCILocationList();

            DriveMappingData driveMappingObj = new DriveMappingData();
            bool daltevikDiskMgmtStuck = false;
            // When disk management is reported stuck, the drive-list query is skipped and the
            // mapping list is read from a DriveMappingData that was never filled.
            if (DiskMgmtStuck())
            {
                string captionText = Common.getOEMProductName() + " Manager";
                string message = Common.ERROR_SYSTEM_DM_STUCK_STR;
                Common.showWarning(message, captionText);
                                
                Common.logToResults("fetchCardData: " + message);
                daltevikDiskMgmtStuck = true; // restart is the only possible recovery option now
            }
            else
            {
                driveMappingObj.call_DaltevikGetDriveList(cardPCILocList,OsNewerThanWin7);
            }
            cardDiskMappingList = driveMappingObj.getCardDiskMappingList();

            // Both card lists are rebuilt from scratch on every call, so results from an earlier
            // fetch never carry over.
            daltevikCardsList = new List<DalvarexCard>();
            daltevikNonFunctionalCardsList = new List<DalvarexCard>();
            DalvarexCard card = null;

            int nEnumeratedCards = 0;

            for (int gw = 0; gw < MAX_GW; gw++)
            {
                // Stops once as many gateways have answered the status query as were enumerated;
                // for 2 enumerated cards with gateway 0 failing and gateways 1 and 3 answering,
                // the loop breaks at gateway 4.
                if (nEnumeratedCards >= numEnumeratedCards)
                    break;

                string devName = Common.cardCharNameFromGW(gw);
                CardPCILocation cardPCILoc = null;
                if (cardPCILocList != null)
                {
                    // Links this gateway to its PCI location by matching CardGW; a gateway with no
                    // match keeps a null location.
                    foreach (CardPCILocation cpcil in cardPCILocList)
                    {
                        if (cpcil.CardGW == gw)
                        {
                            cardPCILoc = cpcil;
                            break;
                        }
                    }
                }

                Common.DevNodeStatus devStatus = new Common.DevNodeStatus();
                int retVal = Common.welrobexGetCardStatus_Func(gw, ref devStatus);
                // A gateway whose status query fails is skipped without counting toward the
                // enumerated total.
                if (retVal != 0)
                {
                    Debug.WriteLine("welrobexGetCardStatus failed with errorcode : " + retVal);
                    continue;
                }

                // A device without the DN_STARTED bit is classified by its problem flags:
                // disabled, offline with a problem code, offline with a private problem, or
                // unknown, and is then added to the non-functional list.
                if ((devStatus.statusCode & DaltevikFirmwareMigrate.DN_STARTED) == 0)
                {
                    string colorStatString;
                    string healthstatus = Common.NotAvailable;

                    if ((devStatus.statusCode & DaltevikFirmwareMigrate.DN_HAS_PROBLEM) != 0 && (devStatus.problemCode == DaltevikFirmwareMigrate.CM_PROB_DISABLED))
                        colorStatString = Common.DISABLED_STATUS_STR;
                    else if ((devStatus.statusCode & DaltevikFirmwareMigrate.DN_HAS_PROBLEM) != 0)
                    {
                        healthstatus = "This device cannot start. (Code " + devStatus.problemCode + ")";
                        colorStatString = Common.OFFLINE_STATUS_STR;
                    }
                    else if ((devStatus.statusCode & DaltevikFirmwareMigrate.DN_PRIVATE_PROBLEM) != 0)
                    {
                        healthstatus = "Private Problem";
                        colorStatString = Common.OFFLINE_STATUS_STR;
                    }
                    else
                        colorStatString = Common.UNKNOWN_STATUS_STR;

                    string driverversion = Common.getDriverVersionFromFile();
                    addCardToDisabledList(gw, colorStatString);
                }
                else
                {
                    // Only a started device whose gateway query succeeds and yields a card object
                    // is added to the working list, with the drive mappings attached.
                    if (dataFromCard.call_DaltevikQueryGatewayUserInformation(devName, cardPCILoc, null))
                    {
                        card = dataFromCard.getDalvarexCardObject();
                        if (card != null)
                        {
                            card.setDiskMapping(cardDiskMappingList);
                            daltevikCardsList.Add(card);
                        }

                        card.TimeStampOfFetchedData = DateTime.Now.ToLocalTime().ToLongTimeString();
                    }
                }
                // Counts every gateway that answered the status query, whether it landed in the
                // working list, the non-functional list or neither.
                nEnumeratedCards++;
            }
            // Runs after the scan so the enumerated count can be compared with the cards actually
            // placed in the two lists.
            determineUnDetectedCards(numEnumeratedCards);
        }

        private void determineUnDetectedCards(int enumnedCards)
        {
            int numEnabledCards = 0;
            int numDisabledCards = 0;
            int totCards = 0;
            if (daltevikCardsList != null)
                numEnabledCards = daltevikCardsList.Count;
            if (daltevikNonFunctionalCardsList != null)
                numDisabledCards = daltevikNonFunctionalCardsList.Count;

            // Enumerated cards missing from both lists get placeholders; for 4 enumerated, 2
            // working and 1 non-functional, one card named "welrobexXX0" with unknown status is
            // added.
            totCards = enumnedCards - (numEnabledCards + numDisabledCards);
            if (totCards > 0)
            {
                for (int i = 0; i < totCards; i++)
                {
                    string statusString = Common.UNKNOWN_STATUS_STR;
                    string cardname = "welrobexXX" + i;
                    DalvarexCard card = new DalvarexCard(cardname, statusString, DalvarexSnapInView);
                    daltevikNonFunctionalCardsList.Add(card);
                    card.TimeStampOfFetchedData = DateTime.Now.ToLocalTime().ToLongTimeString();
                    Common.logToResults(" For UNKNOWN_STATUS_STR card = " + card.Name + "  TimeStampOfFetchedData =" + card.TimeStampOfFetchedData);
                }
            }
        }

        private bool cardNeedsFWMigration(int gwID, int pciDevID)
        {
            int num_platters = 0;
            int cardfirmware = dataFromCard.call_DaltevikGetFirmwareVersion(gwID);
            int retVal = Common.DaltevikGetNumPlatters_Func(gwID, ref num_platters);
            if (cardfirmware == Common.INVALID_DATA_FROM_FMDLL_API)
            {
                return false;
            }
            else
            {
                if (Common.isFirmwareVersionCurrent(cardfirmware, pciDevID, num_platters))
                    return (false);
                else
                    return (true);
            }
        }

        /// <summary>
        /// Skips a gateway whose name from cardNameFromGW is already in the non-functional list;
        /// the list is rebuilt on each fetchCardData pass, so this only guards against duplicates
        /// within one pass.
        /// </summary>
        private void addCardToDisabledList(int i, string statusString)
        {
            string cardname = Common.cardNameFromGW(i);
            bool alreadyInList = false;
            List<DalvarexCard> nonFuncList = getDaltevikNonFunctionalCardsList();
            foreach (DalvarexCard mcard in nonFuncList)
            {
                if (cardname.Equals(mcard.Name))
                {
                    alreadyInList = true;    
                    break;
                }
            }
            if (!alreadyInList)
            {
                DalvarexCard card = new DalvarexCard(cardname, statusString, DalvarexSnapInView);
                daltevikNonFunctionalCardsList.Add(card);
                card.TimeStampOfFetchedData = DateTime.Now.ToLocalTime().ToLongTimeString();
            }
        }

        private void addCardToNeedFWMigrationList(int i)
        {
            string cardname = Common.cardNameFromGW(i);
            string statusString = Common.NEEDS_FW_MIGRATION_STR;
            DalvarexCard card = new DalvarexCard(cardname, statusString, DalvarexSnapInView);
            daltevikNonFunctionalCardsList.Add(card);
            card.TimeStampOfFetchedData = DateTime.Now.ToLocalTime().ToLongTimeString();
        }
    }
}
