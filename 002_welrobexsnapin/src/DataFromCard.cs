#region Using directives

using System;

using System.Windows.Forms;
using System.Management;
using System.Diagnostics;
using System.Runtime.InteropServices;
using fenbeTor.DataModel;

using System.Security;
#endregion


namespace fenbeTor
{
    #region DataFromCard CLASS

    [System.Security.SuppressUnmanagedCodeSecurity]
	public class DataFromCard
	{


        /// <summary>
        /// Gateway name given to the one-argument constructor; the parameterless constructor leaves
        /// this default of "a" in place.
        /// </summary>
        string m_gwName = "a";
        /// <summary>
        /// Card model built or updated by the last call to addUserCardInfoData_IntoDataModel that
        /// got past its first SMART query. It is null until then. A later failed query does not
        /// reset it, so it keeps the previous card.
        /// </summary>
        DalvarexCard dalvarexCard = null;

        /// <summary>
        /// Writes a field-by-field dump of a card structure to the results log. Three of the blocks
        /// (the first, partition 0's first block and DB 0) also appear in message boxes, which
        /// block the UI until each is dismissed. Only parts[0] and db_info[0] are read, so both
        /// arrays need at least one element or indexing throws.
        /// </summary>
        private void dumpUserCardInfoData(Common.welrobex_user_card_info_t retCardData)
        {

            // Each block is built as a composite format string with numbered placeholders and then
            // filled by string.Format on the next line, so placeholder count and argument order
            // must stay in step.
            string retString = "from VQGUI--> " + "version = " + "{0}" + " \n " + "raw_capacity = " + "{1}" + " \n " + "max_pe_count =" + "{2}" ;
            retString = string.Format(retString, retCardData.version, retCardData.raw_capacity, retCardData.max_pe_count);
            MessageBox.Show(retString);
            logToResults(retString);


            retString = "from VQGUI--> " + "gw = " + "{0}" + " \n " + "num_zones = " + "{1}" + " \n " + "temperature =" + " {2}" + " \n " + "max_flash_modules =" + " {3} ";
            retString = string.Format(retString, retCardData.gw, retCardData.num_zones, retCardData.temperature, retCardData.max_flash_modules);
            logToResults(retString);


            retString = "from VQGUI--> " + "tachion_controller_freq = " + "{0}" + " \n " + "module_controller_revision = " + "{1}" + " \n "
                        + "module_ucode_revision =" + " {2}" + " \n " + "current_fw_revision =" + " {3} ";
            retString = string.Format(retString, retCardData.tachion_controller_freq, retCardData.module_controller_revision, retCardData.module_ucode_revision, retCardData.current_fw_revision);
            logToResults(retString);


            retString = "from VQGUI--> " + "health_status = " + "{0}" + " \n " + "num_dbs = " + "{1}" + " \n "
                        + "working_slicemask =" + " {2}" + " \n " + "watermark_slicemask =" + " {3} ";
            retString = string.Format(retString, retCardData.health_status, retCardData.num_dbs, retCardData.working_slicemask, retCardData.watermark_slicemask);
            logToResults(retString);


            retString = "from VQGUI--> " + "slices_per_db = " + "{0}" + " \n " + "channels_per_slice = " + "{1}" + " \n "
                       + "decker_type =" + " {2}" + " \n " + "num_raid_groups =" + " {3} ";
            retString = string.Format(retString, retCardData.slices_per_db, retCardData.channels_per_slice, retCardData.decker_type, retCardData.num_raid_groups);
            logToResults(retString);


            retString = "from VQGUI--> " + "max_pe_count = " + "{0}" + " \n " + "slice_size = " + "{1}" + " \n "
                       + "raw_capacity =" + " {2}" + " \n " + "logical_size =" + " {3} ";
            retString = string.Format(retString, retCardData.max_pe_count, retCardData.slice_size, retCardData.raw_capacity, retCardData.logical_size);
            logToResults(retString);


            // card_health is converted using the array's own length, while the string fields below
            // pass the fixed DEFAULT_DATA_COLLECTION_API_STR_LENGTH constant.
            string cardHealthString = Common.getStringFromCharArray(retCardData.card_health, retCardData.card_health.Length);
            logToResults("card_health = " + cardHealthString);



            logToResults("card_serial = " + Common.getStringFromCharArray(retCardData.card_serial, Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH));
            logToResults("manufacturer = " + Common.getStringFromCharArray(retCardData.manufacturer, Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH));
            logToResults("board_type = " + Common.getStringFromCharArray(retCardData.board_type, Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH));
            logToResults("flash_type = " + Common.getStringFromCharArray(retCardData.flash_type, Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH));
            logToResults("marketing_name = " + Common.getStringFromCharArray(retCardData.marketing_name, Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH));


            // Only the first partition is dumped, whatever num_zones says.
            Common.part_info_t partition = retCardData.parts[0];
            logToResults("Card-Partition--- 0 ----DATA ");
            retString = "part = " + "{0}" + " \n " + "db_count = " + "{1}" + " \n "
                       + "flags =" + " {2}" + " \n " + "valid =" + " {3} ";

            retString = string.Format(retString, partition.part, partition.db_count, partition.flags, partition.valid);
            logToResults(retString);
            MessageBox.Show(retString);

            retString = "raw_capacity = " + "{0}" + " \n " + "read_bytes = " + "{1}" + " \n "
                       + "write_bytes =" + " {2}" + " \n " + "usable_capacity =" + " {3} ";
            retString = string.Format(retString, partition.raw_capacity, partition.read_bytes, partition.write_bytes, partition.usable_capacity);
            logToResults(retString);

            retString = "dbs_belongs_to_part = " + "{0}" + " \n " + "remaining_life = " + "{1}" + " \n "
                       + "ftl_sector =" + " {2} ";
            retString = string.Format(retString, partition.dbs_belongs_to_part, partition.remaining_life, partition.ftl_sector);
            logToResults(retString);


            retString = "gc_spare_pct = " + "{0} ";
            retString = string.Format(retString, partition.gc_spare_pct);
            logToResults(retString);


            logToResults("partition.health = " + Common.getStringFromCharArray(partition.health, Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH));
            logToResults("partition.state = " + Common.getStringFromCharArray(partition.state, Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH));


            // Only the first DB entry is dumped, whatever num_dbs says.
            Common.db_info_t dbInfo = retCardData.db_info[0];
            logToResults("Card-DB-INFO--- 0 ----DATA ");
            retString = "dbInfo.fm_id = " + "{0}" + " \n " + "dbInfo.raw_cap = " + "{1}" + " \n "
                       + "dbInfo.life_left =" + " {2}" + " \n " + "dbInfo.status =" + " {3} ";
            retString = string.Format(retString, dbInfo.fm_id, dbInfo.raw_cap, dbInfo.life_left, dbInfo.status);
            logToResults(retString);
            MessageBox.Show(retString);

            logToResults("dbInfo.health = " + Common.getStringFromCharArray(dbInfo.health, Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH));
        }

        /// <summary>
        /// Keeps the gateway name and starts with no card model; dalvarexCard is only set by a
        /// later successful query.
        /// </summary>
        public DataFromCard(string gwName)
        {
            m_gwName = gwName;
            dalvarexCard = null;
        }



        /// <summary>
        /// Starts with no card model and keeps the default gateway name.
        /// </summary>
        public DataFromCard()
		{
            dalvarexCard = null;
        }



        /// <summary>
        /// Returns true only when the native check returns DALTEVIK_RUNTIME_SUCCESS. The raw status
        /// is logged for every call. Any other status also logs a card-unreachable message that
        /// uses the card name derived from the id.
        /// </summary>
        public bool call_DaltevikIsGwExist(int id)
        {

            int retVal = (int)Common.DaltevikIsGwExist_Func(id);
            String temMsg = "For id: " + id + "  DaltevikIsGwExist= " + retVal;
            logToResults(temMsg);
            if (retVal == (int)Common.DALTEVIK_STATUS.DALTEVIK_RUNTIME_SUCCESS)
                return true;
            else
            {
                String sCardName = Common.cardNameFromGW(id);
                string msg = "Card - " + sCardName + " - may be disabled or malfunctioning. Unable to communicate with this card.";
                logToResults(msg);
                return false;
            }
        }

        /// <summary>
        /// Same success rule as call_DaltevikIsGwExist, but the raw status is not logged; only a
        /// failure writes the card-unreachable message.
        /// </summary>
        public bool call_DaltevikIsGwBusDeviceExist(int id)
        {

            int retVal = (int)Common.DaltevikIsGwBusDeviceExist_Func(id);


            if (retVal == (int)Common.DALTEVIK_STATUS.DALTEVIK_RUNTIME_SUCCESS)
            {
                return true;
            }
            else
            {
                String sCardName = Common.cardNameFromGW(id);
                string msg = "Card - " + sCardName + " - may be disabled or malfunctioning. Unable to communicate with this card.";
                logToResults(msg);
                return false;
            }
        }

        /// <summary>
        /// Passes the native result back unchanged; the initial -1 is always overwritten because
        /// both branches assign it. A partition number of -1 asks about the whole gateway: for
        /// example (id, -1) calls the native function with (gwChar, 0, daltevik_total_gw). Any
        /// other value is passed through with the daltevik_partition_1_online selector, so (id, 1)
        /// becomes (gwChar, 1, daltevik_partition_1_online).
        /// </summary>
        public int call_DaltevikDiskStateAllowsConfig(int id, int partitionNumber)
        {
            int retVal = -1;
            String gwChar = Common.cardCharNameFromGW(id);

            if (partitionNumber == -1)
                // compute for total gw
                retVal = Common.DaltevikDiskStateAllowsConfig_Func(gwChar, 0, (int)Common.DaltevikDiskStateAllowsConfig.daltevik_total_gw);
            else       // else for the given partition
                retVal = Common.DaltevikDiskStateAllowsConfig_Func(gwChar, partitionNumber, (int)Common.DaltevikDiskStateAllowsConfig.daltevik_partition_1_online);

            return retVal;

        }

        /// <summary>
        /// The native call writes the revision into an IntPtr out value. On WELROBEX_STATUS_SUCCESS
        /// the pointer-sized value itself, not memory it points to, is returned as an int; any
        /// other status returns INVALID_DATA_FROM_FMDLL_API after logging an error line.
        /// </summary>
        public int call_DaltevikGetFirmwareVersion(int id)
        {
            int retVal = Common.INVALID_DATA_FROM_FMDLL_API;
            IntPtr gwRtlRev = IntPtr.Zero;

            int ret = Common.DaltevikGetFirmwareVersion_Func(id, ref gwRtlRev);
            String temMsg = " For id: " + id + "  DaltevikGetFirmwareVersion= " + ret + "  gwRtlRev = " + gwRtlRev;
            logToResults(temMsg);
            if (ret == (int)Common.WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS)
            {
                // The explicit IntPtr-to-int conversion throws OverflowException in a 64-bit
                // process when the value lies outside the int range.
                retVal = (int)gwRtlRev;
            }
            else
            {
                logToResults("!!Error!! DaltevikGetFirmwareVersion failed-see previous trace ");
            }

            return retVal;
        }



        /// <summary>
        /// Refreshes an existing card: the gateway name is derived from Card.CardGW and the card
        /// itself is passed on, so the data model takes the SetVariables path rather than
        /// constructing a new card. A null Card throws here when CardGW is read.
        /// </summary>
        public bool update_DaltevikQueryGatewayUserInformation(DalvarexCard Card)
        {
            return call_DaltevikQueryGatewayUserInformation(Common.cardCharNameFromGW(Card.CardGW), Card.CardPCILocation, Card);
        }

        /// <summary>
        /// Returns false when the native query fails, leaving dalvarexCard untouched. Otherwise it
        /// returns whatever the model-building step returns. A null card argument makes that step
        /// create a new DalvarexCard; a non-null one is updated in place.
        /// </summary>
        public bool call_DaltevikQueryGatewayUserInformation(string gwName, CardPCILocation cardPCILocation, DalvarexCard card)
        {
            //initalize to 0 and allocate different card info
            Common.welrobex_user_card_info_t retCardData = new Common.welrobex_user_card_info_t();

            // Each array field is given its full fixed length before the structure is copied to
            // unmanaged memory by StructureToPtr below.
            retCardData.card_health = new char[Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH];
            retCardData.card_serial = new char[Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH];
            retCardData.manufacturer = new char[Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH];
            retCardData.board_type = new char[Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH];
            retCardData.flash_type = new char[Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH];
            retCardData.marketing_name = new char[Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH];
            retCardData.product_iden = new char[Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH];
            retCardData.cfi = new char[Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH];
            retCardData.parts = new Common.part_info_t[Common.WELROBEX_MAX_PARTITIONS_PER_GATEWAY];
            retCardData.db_info = new Common.db_info_t[Common.MAX_NUM_DB_PER_GATEWAY];

            // A new array's elements are default structs whose own char arrays are null, so each
            // DB entry and, in the next loop, each partition entry gets its health and state
            // arrays allocated too.
            for (int i = 0; i < Common.MAX_NUM_DB_PER_GATEWAY; i++)
            {
                Common.db_info_t gdbInfo = new Common.db_info_t();
                gdbInfo.health = new char[Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH];
                retCardData.db_info[i] = gdbInfo;
            }

            for (int i = 0; i < Common.WELROBEX_MAX_PARTITIONS_PER_GATEWAY; i++)
            {
                Common.part_info_t partInfo = new Common.part_info_t();
                partInfo.health = new char[Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH];
                partInfo.state = new char[Common.DEFAULT_DATA_COLLECTION_API_STR_LENGTH];

                retCardData.parts[i] = partInfo;
            }


            // The block is sized to the structure's marshalled size. fDeleteOld is false because
            // the freshly allocated block holds no earlier structure whose contents would need
            // releasing.
            IntPtr gCard_info = Marshal.AllocCoTaskMem(Marshal.SizeOf(retCardData));
            Marshal.StructureToPtr(retCardData, gCard_info, false);
            // The native call fills the block in place for the named gateway; zero means success.
            int ret = Common.DaltevikQueryGatewayUserInformation_Func(gwName, gCard_info);
            // if returns success ret = 0 then take proceed to format data

            if (ret != 0)
            {
                // Freed on the failure path as well, so every exit from this method releases the
                // block exactly once.
                Marshal.FreeCoTaskMem(gCard_info);
                return false;
            }

            // PtrToStructure builds a separate managed copy with its own arrays, which is why the
            // block can be freed on the next line before the data is used.
            Common.welrobex_user_card_info_t unmanagedCardInfo = (Common.welrobex_user_card_info_t)Marshal.PtrToStructure(gCard_info, typeof(Common.welrobex_user_card_info_t));
            // release the unmanaged memory here immediately after reading it.
            Marshal.FreeCoTaskMem(gCard_info);

            return addUserCardInfoData_IntoDataModel(unmanagedCardInfo, cardPCILocation, card);
        }

       

        /// <summary>
        /// Builds or refreshes the card model from one card structure. The order matters: overall
        /// status comes first because it sets the Common strings passed to the card. The
        /// partition-0 SMART query comes next, and if it fails the method returns false before the
        /// model is touched. After the card is built and partition 0 added, a card with exactly two
        /// zones queries and adds partition 1. determinePartitionErrors runs last. A failure on the
        /// partition-1 query returns false after the card has already been stored and given
        /// partition 0.
        /// </summary>
        private bool addUserCardInfoData_IntoDataModel(Common.welrobex_user_card_info_t retCardData, CardPCILocation cardPCILocation, DalvarexCard card)
        {
            // Must run before the DalvarexCard constructor or SetVariables below, because it
            // stores the action-required and card-details strings in Common.CARD_action_reqd_str
            // and Common.CARD_card_details_str, which both calls read.
            string cardOverallStatus = getCardOverallStatus(retCardData);
            string cardNameFromGW = Common.cardNameFromGW(retCardData.gw);

            logToResults("Returned card GW  = " + retCardData.gw + " data for card = " + cardNameFromGW);

            string cardSerialNumber = Common.getStringFromCharArray(retCardData.card_serial, retCardData.card_serial.Length);
            // A serial with fewer than two non-blank characters after trimming is shown as
            // "unknown"; for example " A " trims to "A", length 1, and is replaced.
            if (!(cardSerialNumber.Trim().Length > 1))
            {
                cardSerialNumber = "unknown";
            }



            // various fields that are needed for the gui.

            Common.part_info_t part0Info = retCardData.parts[0];


            // QUERY InfoFromGetSmartStats dll API to  get getInfoFromGetStatus.
            // initalize to 0 and allocate different card info
            Common.welrobex_drive_smart_stats driveSmartStatsGetStats = new Common.welrobex_drive_smart_stats();
            Common.welrobex_result welrobex_result = new Common.welrobex_result();
            // Port index 0 asks for partition 0's SMART statistics. welrobex_result is reused for
            // the partition-1 query further down.
            Common.WELROBEX_STATUS ret = Common.welrobex_drive_get_smart_stats_Func(retCardData.gw, 0, ref driveSmartStatsGetStats, ref welrobex_result); //ace_port

            if (ret != Common.WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS)
            {
                // The reported code prefers the platform error when it is positive and otherwise
                // falls back to the returned status. For example platform_error 5 reports 5, while
                // platform_error 0 reports (int)ret.
                int errorRC = (int)((welrobex_result.platform_error > 0) ? (Common.WELROBEX_STATUS)welrobex_result.platform_error : ret);
                string eventMessage = "welrobex_drive_get_smart_stats failed with " + "Errorrc=" + errorRC + " : " + Common.getStringFromCharArray(welrobex_result.reason, Common.WELROBEX_REASON_MAX_LEN);
                System.Diagnostics.Debug.WriteLine(eventMessage);                             
                // The failure goes to the debug output and the event log only, not to the results
                // log.
                Common.DaltevikSetEventLog(eventMessage, System.Diagnostics.EventLogEntryType.Error);    


                return false;
            }


            // Life shown for the card is the lowest remaining life among its first two partitions.
            double cardLife = computeCardLife(retCardData);

            ulong cardUsableCapacity = part0Info.usable_capacity;
            int cardNumZones = retCardData.num_zones;
            if (cardNumZones > 1)
            {
                Common.part_info_t part1Info = retCardData.parts[1];
                cardUsableCapacity = cardUsableCapacity + part1Info.usable_capacity;
            }
            // Displayed capacity comes from getCardUsableCapacityGB, which sums partition 0 and,
            // for more than one zone, partition 1 before converting to GB.
            ulong cardUsableCapacityGB = getCardUsableCapacityGB(retCardData);

            // Capacity text stays "Unknown" unless the status string contains "Good", "Warning" or
            // "Critical". The test is a case-sensitive substring match on whatever text
            // Local_DaltevikGetHealthString produced.
            String cardCapGB = "Unknown";

            // capacity should always be known anytime OK, Warning or Critical
            if ((cardOverallStatus.Contains("Good")) ||
                (cardOverallStatus.Contains("Warning")) ||
                (cardOverallStatus.Contains("Critical"))
                )
            {
                // The "#,##0" format groups thousands with the current culture's separator and
                // drops decimals; for example 1100 becomes "1,100 GB" under an English culture.
                string cardCapGBstr = cardUsableCapacityGB.ToString("#,##0");
                cardCapGB = cardCapGBstr + " GB";
            }

            // pci link width is combination of speed and width
            Common.daltevik_pci_status_s pciStatus = retCardData.pci_status;

            // PCIe link width and speed are only logged; they are not stored in the card model.
            string TempStr = " pcie_status.link_width = " + pciStatus.link_width + " " + "  pci_info.pcie_status.link_speed  = " + pciStatus.link_speed;

            logToResults(TempStr);

            // raw_capacity is in bytes. convert to giga bytes by dividing 1000 * 1000 * 1000
            int totalGigs = (int)(retCardData.raw_capacity / 1000000000);


            //card model description e.g.N2-LP-550 shortened 
            string cardModel = "";


            //Marketing name is the vendor-specific string
            string cardMarketingName = "";

            //"Low Profile 550 GB SLC Card" e.g.
            string cardDescription = "";
            // The model string is taken from the marketing_name field, and the marketing name
            // below is taken from the vendor_spec field.
            cardModel = Common.getStringFromCharArray(retCardData.marketing_name, retCardData.marketing_name.Length);
            cardDescription = getCardDescriptionFromModel(cardModel);

            //Void fields defaulted to "None"
            cardMarketingName = Common.getStringFromCharArray(retCardData.vendor_spec, retCardData.vendor_spec.Length);

            // we have to use partition-0 raid status. since raid status comes from the card-attribute struct
            //Added in 3.2.0
            string health0String = Common.getStringFromCharArray(part0Info.health, part0Info.health.Length);

            // A state containing "READY" is replaced by "UNRECOVERABLE READ ERROR" when SMART
            // reports a nonzero total_reported_ue count. This is a substring test, so any state
            // text that includes READY qualifies; a state without it keeps its text even when
            // errors are reported.
            string state0String = Common.getStringFromCharArray(part0Info.state, part0Info.state.Length);
            if (state0String.Contains("READY"))
                if (driveSmartStatsGetStats.total_reported_ue != 0)
                    state0String = "UNRECOVERABLE READ ERROR";

            // Mode and RAID are derived per partition from the partition flags, and the mode also
            // depends on a controller-wide query.
            string mode0 = getPartitionMode(retCardData.gw, part0Info);
            string raid0 = getPartitionRAID(part0Info);

            // Partition 0 capacities and byte counters are converted to comma-grouped GB strings
            // for display.
            string rawCapacityInGB_p0 = Common.covertNumberToGBStrWithComma(part0Info.raw_capacity);
            string usableCapacityInGB_p0 = Common.covertNumberToGBStrWithComma(part0Info.usable_capacity);
            string readBytes_p0 = Common.covertNumberToGBStrWithComma(part0Info.read_bytes);
            string writeBytes_p0 = Common.covertNumberToGBStrWithComma(part0Info.write_bytes);

            // Driver version is read by Common from a file, not from the card structure.
            string driverVersionString = Common.getDriverVersionFromFile();



            // Concatenating with the empty string turns the numeric revision into its decimal
            // text.
            string fwRevision = "" + retCardData.current_fw_revision;

            int temperature = retCardData.temperature;
            int lowTempWarn = retCardData.low_temp_warn;
            int lowTempShutdown = retCardData.low_temp_shutdown;
            int highTempWarn = retCardData.high_temp_warn;
            int highTempShutdown = retCardData.high_temp_shutdown;

            Common.TemperatureStatusEnum temperature_status;
            // Only SAFE and ATTN are mapped; every other temperature status value becomes UNKNOWN.
            if (retCardData.temperature_status == Common.welrobex_temp_status_t.WELROBEX_TEMP_SAFE)
            {
                temperature_status = Common.TemperatureStatusEnum.SAFE;
            }
            else if (retCardData.temperature_status == Common.welrobex_temp_status_t.WELROBEX_TEMP_ATTN)
            {
                temperature_status = Common.TemperatureStatusEnum.ATTENTION;
            }
            else
            {
                temperature_status = Common.TemperatureStatusEnum.UNKNOWN;
            }

            string temperature_throttle_status = String.Empty;
            // A throttle status of exactly 1 is reported as active with the performance ratio,
            // e.g. perf_ratio 80 gives "Active (Performance Level = 80%)". Any other value is
            // shown as "Inactive".
            if (retCardData.temp_throttle_status == 1)
                temperature_throttle_status = "Active (Performance Level = " + retCardData.perf_ratio + "%)";    //Performance Mode Change#
            else
                temperature_throttle_status = "Inactive";

            // Both branches pass identical argument lists; the only difference is whether a new
            // card is constructed or the caller's card is updated in place. In either case the
            // result is kept in dalvarexCard.
            if (card == null)
            {
                dalvarexCard = null;
                dalvarexCard = new DalvarexCard(cardNameFromGW, cardOverallStatus, cardSerialNumber,
                            temperature, temperature_status, temperature_throttle_status, cardLife, totalGigs, cardModel, cardMarketingName, cardDescription, cardUsableCapacityGB, cardCapGB, driverVersionString,
                            "33195-hardcoded", fwRevision, cardNumZones, lowTempWarn, lowTempShutdown, highTempWarn, highTempShutdown,
                            Common.CARD_card_details_str, Common.CARD_action_reqd_str, retCardData.decker_type,
                            DalvarexDataModel.getDalvarexDataModel().DalvarexSnapInView, cardPCILocation, retCardData.rom_svn_rev, retCardData.bootable);
            }
            else
            {
                dalvarexCard = card;

                dalvarexCard.SetVariables(cardNameFromGW, cardOverallStatus, cardSerialNumber,
                            temperature, temperature_status, temperature_throttle_status, cardLife, totalGigs, cardModel, cardMarketingName, cardDescription, cardUsableCapacityGB, cardCapGB, driverVersionString,
                            "33195-hardcoded", fwRevision, cardNumZones, lowTempWarn, lowTempShutdown, highTempWarn, highTempShutdown,
                            Common.CARD_card_details_str, Common.CARD_action_reqd_str, retCardData.decker_type,
                            DalvarexDataModel.getDalvarexDataModel().DalvarexSnapInView, cardPCILocation, retCardData.rom_svn_rev, retCardData.bootable);
            }

            // Partition 0 is always added, even when num_zones is 0 or 1.
            DalvarexCardPartition dalvarexCardPartition = new DalvarexCardPartition(cardNameFromGW, 0, health0String, part0Info.remaining_life, rawCapacityInGB_p0, usableCapacityInGB_p0, mode0, state0String, raid0, writeBytes_p0, readBytes_p0,
                                                                                    part0Info.spare_reserve_pct);

            dalvarexCard.addPartition(dalvarexCardPartition);

            // if second partition exist , then look for the part 2 data
            if (cardNumZones == 2)
            {
                // The second partition is handled only when num_zones is exactly 2, while capacity
                // and life above use parts[1] whenever num_zones is greater than 1.
                Common.part_info_t part1Info = retCardData.parts[1];


                // QUERY InfoFromGetSmartStats dll API to  get getInfoFromGetStatus.
                // initalize to 0 and allocate different card info
                Common.welrobex_drive_smart_stats driveSmartStatsGetStats_part1 = new Common.welrobex_drive_smart_stats();
                // Port index 1 requests partition 1's SMART statistics into a fresh stats struct.
                ret = Common.welrobex_drive_get_smart_stats_Func(retCardData.gw, 1, ref driveSmartStatsGetStats_part1, ref welrobex_result);

                if (ret != Common.WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS)
                {
                    int errorRC = (int)((welrobex_result.platform_error > 0) ? (Common.WELROBEX_STATUS)welrobex_result.platform_error : ret);
                    string eventMessage = "welrobex_drive_get_smart_stats failed with " + "Errorrc=" + errorRC +" : " + Common.getStringFromCharArray(welrobex_result.reason, Common.WELROBEX_REASON_MAX_LEN);
                    System.Diagnostics.Debug.WriteLine(eventMessage);
                    Common.DaltevikSetEventLog(eventMessage, System.Diagnostics.EventLogEntryType.Error);    


                    // On this path the card has already been stored and given partition 0, but
                    // determinePartitionErrors is not called.
                    return false;
                }



                string health1String = Common.getStringFromCharArray(part1Info.health, part1Info.health.Length);
                string state1String = Common.getStringFromCharArray(part1Info.state, part1Info.state.Length);

                // Same READY-plus-error override as for partition 0, using partition 1's own SMART
                // count.
                if (state1String.Contains("READY"))
                    if (driveSmartStatsGetStats_part1.total_reported_ue != 0)
                        state1String = "UNRECOVERABLE READ ERROR";

                string mode1 = getPartitionMode(retCardData.gw, part1Info);
                string raid1 = getPartitionRAID(part1Info);


                string rawCapacityInGB_p1 = Common.covertNumberToGBStrWithComma(part1Info.raw_capacity);
                string usableCapacityInGB_p1 = Common.covertNumberToGBStrWithComma(part1Info.usable_capacity);
                string readBytes_p1 = Common.covertNumberToGBStrWithComma(part1Info.read_bytes);
                string writeBytes_p1 = Common.covertNumberToGBStrWithComma(part1Info.write_bytes);
                // Partition number 1 is passed here, matching port index 1 used in the SMART
                // query.
                DalvarexCardPartition dalvarexCardPartition_p1 = new DalvarexCardPartition(cardNameFromGW, 1, health1String, part1Info.remaining_life, rawCapacityInGB_p1, usableCapacityInGB_p1, mode1, state1String, raid1, writeBytes_p1, readBytes_p1, part1Info.spare_reserve_pct);

                dalvarexCard.addPartition(dalvarexCardPartition_p1);


            }

            // set the overall drive error status before populating the form
            dalvarexCard.determinePartitionErrors();

            // True means both the card and every partition it handled were filled; partition
            // errors have been evaluated on the card.
            return true;
        }

        /// <summary>
        /// Computes the card's overall health text and, as a side effect, sets
        /// Common.CARD_action_reqd_str and Common.CARD_card_details_str. Only health_status,
        /// num_zones and each zone's health_status are copied into a fresh structure. That
        /// structure is marshalled and passed to the native health-summary call, which returns
        /// health, details and action codes that the Local_ helpers map to strings. A num_zones
        /// larger than either parts array throws IndexOutOfRangeException in the loop.
        /// </summary>
        private string getCardOverallStatus(Common.welrobex_user_card_info_t retCardData)
        {
            string cardOverallHealth = "unknown";

            string driverString = "from VQGUI--> " + "health_status = " + "{0}  ";

            driverString = string.Format(driverString, retCardData.health_status);

            logToResults(driverString);

            // These defaults are what gets mapped if the native call leaves the out values
            // unchanged: health value 0, action GOOD and details GOOD.
            Common.di_health_t health = (Common.di_health_t)0;
            Common.di_action_reqd_t ar = Common.di_action_reqd_t.DI_ACTION_REQD_GOOD;
            Common.di_card_details_t cd = Common.di_card_details_t.DI_CARD_DETAILS_GOOD;

            // new structure created as unmanaged card issues outputted elsewise while doing Marshal stuff
            Common.welrobex_user_card_info_t copyCardStruct = new Common.welrobex_user_card_info_t();
            copyCardStruct.health_status = retCardData.health_status;
            // The copy's parts array is sized by MAX_PARTITIONS_PER_CARD, and only the first
            // num_zones entries are filled.
            copyCardStruct.parts = new Common.part_info_t[Common.MAX_PARTITIONS_PER_CARD];
            copyCardStruct.num_zones = retCardData.num_zones;

            for (int k = 0; k < retCardData.num_zones; k++)
            {
                Common.part_info_t part = retCardData.parts[k];

                // new structure created so as to avoid implicit struct marshalling causing changes to issues element
                // contents in data advancement
                Common.part_info_t unmanagedPartition = new Common.part_info_t();
                unmanagedPartition.health_status = part.health_status;
               

                copyCardStruct.parts[k] = unmanagedPartition;

                logToResults("partition health_status = " + copyCardStruct.parts[k].health_status + " for partition = " + k);
    
            }
            
            // managed structure created outside of and encompasses unmanaged structs - to avoid copy of unmanaged structs for marshaling due to increased space, etc.
            IntPtr welrobexMgmtCardInfoptr = Marshal.AllocCoTaskMem(Marshal.SizeOf( copyCardStruct));
            Marshal.StructureToPtr(copyCardStruct, welrobexMgmtCardInfoptr, false);
            Common.DaltevikGetHealthSummary_Func(welrobexMgmtCardInfoptr, ref health, ref cd, ref ar);
            Marshal.FreeCoTaskMem(welrobexMgmtCardInfoptr);
    

            // Each code is turned into display text by a switch, and an unlisted value falls
            // through to an unknown string.
            cardOverallHealth = Local_DaltevikGetHealthString(health);
            string cardActionRequired = Local_DaltevikGetActionReqdStr(ar,retCardData);
            string cardDetails = Local_DaltevikGetCardDetailsStr(cd );
            // These static fields are shared state: the card constructor and SetVariables read
            // them after this method returns, so the last card processed decides their contents.
            Common.CARD_action_reqd_str = cardActionRequired;
            Common.CARD_card_details_str = cardDetails;


            return cardOverallHealth;

        }
        /// <summary>
        /// Picks a description by testing the model text for each known code in turn, and the first
        /// substring match wins. "N2-LP-1100" does not contain "N2-LP-550", so it reaches its own
        /// branch. The chosen text starts with a space and is appended to the OEM product name from
        /// Common, giving for example the product name followed by " Low Profile 550 GB SLC Card".
        /// </summary>
        private string getCardDescriptionFromModel(String cardModel)
        {
            string descriptionString = "unknown";

            if (cardModel.Contains("N2-LP-550"))
                descriptionString = " Low Profile 550 GB SLC Card";
            else if (cardModel.Contains("M2-LP-550"))
                descriptionString = " Low Profile 550 GB MLC Card";
            else if (cardModel.Contains("N2-LP-1100"))
                descriptionString = " Low Profile 1100 GB SLC Card";
            else if (cardModel.Contains("M2-LP-1100"))
                descriptionString = " Low Profile 1100 GB MLC Card";
            else if (cardModel.Contains("M2-LP-2200"))
                descriptionString = " Low Profile 2200 GB MLC Card";
            else
                descriptionString = " Unknown device description";


            return Common.getOEMProductName() + descriptionString;
        }

        /// <summary>
        /// Maps the device's config space, optionally writes the beacon value, then reads it back.
        /// It returns true only when the stored value is 1, and false when it holds any other value
        /// or when mapping fails. A newBeaconState of -1 means read only; any other value is
        /// written. Convert.ToUInt64 throws OverflowException for other negative values such as -2.
        /// </summary>
        public unsafe bool  updateBeaconState( int gwName, int bus, int device, int function, int newBeaconState)
        {
            bool retStatus = false;
            void* config_space = null;
            int ret = 0;

            // maps bus devices to variables which can be read and written 
            ret = Common.DaltevikInitBusFirmwareGUI_Func(gwName, bus, device, function, ref config_space);
            if (ret == (int)Common.DALTEVIK_RESULT.DALTEVIK_SUCCESS)
            {
                // The cast applies before the addition, so this is ulong* arithmetic: 1280/8 = 160
                // elements of 8 bytes each, which puts the pointer 1280 bytes past the start of
                // the mapped space.
                ulong* beaconState = (((ulong*)config_space + 1280/8));

                // Here we check to see if we need to and if set or get value.
                if (newBeaconState != -1)
                {
                    *beaconState = Convert.ToUInt64(newBeaconState);
                }

                if (*beaconState == 1)
                {
                    retStatus = true;
                }

                // Unmapping happens only inside the success branch, after the value has been read,
                // so the pointer is never used after the mapping is released.
                Common.DaltevikUnmapDeviceGUI_Func(gwName, bus, device, function);
            }
            return retStatus;
        }


        /// <summary>
        /// RAID is reported from the flag bit with value 2: flags 0x3 gives 3 &amp; 2 = 2 and
        /// "Enabled", while flags 0x1 gives 0 and "Disabled".
        /// </summary>
        private string getPartitionRAID(Common.part_info_t partition)
        {

            string raid_status = "";

            // flag bit 1 indicates set = raid enable, reset = raid disabled.

            uint PART_FLAG_RAID_ENABLE = 2;

            uint raidEnabled = partition.flags & PART_FLAG_RAID_ENABLE;

            if (raidEnabled != 0)
            {
                raid_status = "Enabled";
            }
            else
            {
                raid_status = "Disabled";
            }


            return raid_status;
        }

        /// <summary>
        /// The result is the balanced mode string whenever the controller-wide balanced query
        /// succeeds, regardless of the partition's flags. Only when that query returns a
        /// non-success status does the flag bit with value 2 decide: clear gives max capacity, set
        /// gives max performance. The query uses the gateway id, so both partitions of a card go
        /// through the same query.
        /// </summary>
        private String getPartitionMode(int gwId, Common.part_info_t partition)
        {

            string Mode_status = Common.MODE_BALANCED_STR;

            Common.welrobex_result welrobex_result = new Common.welrobex_result();
            Common.WELROBEX_STATUS welrobex_err = Common.welrobex_controller_is_mode_balanced_Func(gwId, ref welrobex_result);
            if (welrobex_err != Common.WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS)
            {
                uint interleaved_mode = partition.flags & 2u;
                if (interleaved_mode == 0)
                {
                    Mode_status = Common.MODE_MAX_CAPACITY_STR;
                }
                else
                {
                    Mode_status = Common.MODE_MAX_PERFORMANCE_STR;
                }
            }

            return Mode_status;
        }


        /// <summary>
        /// Adds partition 1's usable bytes only when num_zones is greater than 1; partitions beyond
        /// index 1 are never counted. The byte total is then converted to a GB number by Common.
        /// </summary>
        private ulong getCardUsableCapacityGB( Common.welrobex_user_card_info_t retCardData)
        {
            Common.part_info_t part0Info = retCardData.parts[0];
            ulong cardUsableCapacity = part0Info.usable_capacity;
            int cardNumZones = retCardData.num_zones;    
            if (cardNumZones > 1)
            {
                Common.part_info_t part1Info = retCardData.parts[1];
                cardUsableCapacity = cardUsableCapacity + part1Info.usable_capacity;
            }
            return Common.covertNumberToGBNumber(cardUsableCapacity);

        }


        /// <summary>
        /// A bConfig of 0 requests boot enable, and any nonzero value requests disable. The two
        /// branches cover every value, so the UNSPECIFIED default is never sent. The gateway id,
        /// the chosen setting and true go to the native call. A non-success status shows a message
        /// box naming the requested setting and returns false.
        /// </summary>
        public bool OnsetBoot(int gwID, int devID, uint bConfig)
        {
            // start with dll functions
            String bootMsg = "";
            Common.welrobex_boot_config bootVal = Common.welrobex_boot_config.WELROBEX_BOOTABLE_UNSPECIFIED;
            if (bConfig == 0)
            {
                bootMsg = "Enabled";
                bootVal = Common.welrobex_boot_config.WELROBEX_BOOTABLE_ENABLE;
            }
            else if (bConfig != 0)
            {
                bootMsg = "Disabled";
                bootVal = Common.welrobex_boot_config.WELROBEX_BOOTABLE_DISABLE;
            }

            Common.welrobex_result welrobex_result = new Common.welrobex_result();
            Common.WELROBEX_STATUS welrobex_err = Common.welrobex_controller_set_bootable_Func(gwID, bootVal, true, ref welrobex_result);

            if (welrobex_err == Common.WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS)
            {
                return true;
            }
            else
            {
                MessageBox.Show("Boot " + bootMsg + " failed");
                return false;
            }
        }

        /// <summary>
        /// Starts from partition 0's remaining life and, when num_zones is greater than 1, keeps
        /// the smaller of that and partition 1's. For example 92 and 87 give 87. The double return
        /// value keeps any fraction in remaining_life.
        /// </summary>
        private double computeCardLife(Common.welrobex_user_card_info_t retCardData)
        {
            // we will display the oldest live out of the two partitions 
            Common.part_info_t part0Info = retCardData.parts[0];
            double remainingLife = part0Info.remaining_life;

            ulong cardUsableCapacity = part0Info.usable_capacity;
            int cardNumZones = retCardData.num_zones;
          
            if (cardNumZones > 1)
            {
                Common.part_info_t part1Info = retCardData.parts[1];
                if (remainingLife > part1Info.remaining_life)
                {
                    remainingLife = part1Info.remaining_life;
                }
                cardUsableCapacity = cardUsableCapacity + part1Info.usable_capacity;
            }


            return remainingLife;

        }
        /// <summary>
        /// Returns the card kept in dalvarexCard, which is null if no query has yet reached the
        /// model-building step.
        /// </summary>
        public DalvarexCard getDalvarexCardObject()
        {
            return dalvarexCard;
        }

        public bool canConnectToCards()
        {
            bool retVal = false;
            return retVal;
        }

        /// <summary>
        /// Every log line from this class goes through Common.logToResults by way of this helper.
        /// </summary>
        private void logToResults(String line)
        {
            Common.logToResults(line);
        }

        /// <summary>
        /// Maps the action-required code to display text. Both capture-diagnostics codes, with and
        /// without reboot, share one string. The firmware-update case appends
        /// card_info.latest_fw_revision to its text, which is the only use of card_info. Unlisted
        /// codes give the literal "Unknown".
        /// </summary>
        private string Local_DaltevikGetActionReqdStr(Common.di_action_reqd_t ar, Common.welrobex_user_card_info_t card_info)
        {
            switch (ar)
            {
                case Common.di_action_reqd_t.DI_ACTION_REQD_GOOD:
                    return Common.DI_ACTION_REQD_GOOD_STR;

                case Common.di_action_reqd_t.DI_ACTION_REQD_CAPTUREDIAGS_REPLACE:
                    return Common.DI_ACTION_REQD_CAPTUREDIAGS_REPLACE_STR;

                case Common.di_action_reqd_t.DI_ACTION_REQD_RUNDIAGS_SEND2SUPPORT:
                    return Common.DI_ACTION_REQD_RUNDIAGS_SEND2SUPPORT_STR;

                case Common.di_action_reqd_t.DI_ACTION_REQD_CAPTUREDIAGS_REPLACE_REBOOT:
                    return Common.DI_ACTION_REQD_CAPTUREDIAGS_REPLACE_STR;

                case Common.di_action_reqd_t.DI_ACTION_REQD_IMPAIRFLOW_BIOS_FANSPEED_DIFFPCISLOT:
                    return Common.DI_ACTION_REQD_IMPAIRFLOW_BIOS_FANSPEED_DIFFPCISLOT_STR;

                case Common.di_action_reqd_t.DI_ACTION_REQD_RUNRESTART:
                    return Common.DI_ACTION_REQD_RUNRESTART_STR;

                case Common.di_action_reqd_t.DI_ACTION_REQD_PLANREPLACE:
                    return Common.DI_ACTION_REQD_PLANREPLACE_STR;

                case Common.di_action_reqd_t.DI_ACTION_REQD_UPDATECTRLRFW:
                    return Common.DI_ACTION_REQD_UPDATECTRLRFW_STR;
                case Common.di_action_reqd_t.DI_ACTION_REQD_INSTALL_UPDATEDDRIVER_UTILS:
                    return Common.DI_ACTION_REQD_INSTALL_UPDATEDDRIVER_UTILS_STR;
                case Common.di_action_reqd_t.DI_ACTION_REQD_INSTALL_ADDL_DRAM:
                    return Common.DI_ACTION_REQD_INSTALL_ADDL_DRAM_STR;
                case Common.di_action_reqd_t.DI_ACTION_REQD_CONTACTSUPPORT:
                    return Common.DI_ACTION_REQD_CONTACTSUPPORT_STR;

                case Common.di_action_reqd_t.DI_ACTION_REQD_FIRMWRE_UPDATE:
                    return Common.DI_ACTION_REQD_FIRMWARE_UPDATE_STR + card_info.latest_fw_revision;

            }
            return "Unknown";

        }

        /// <summary>
        /// Maps the card-details code to display text. FIRMWARE_MISMATCH is shown with the GOOD
        /// text. Unlisted codes give the literal "UNKNOWN" rather than the
        /// DI_CARD_DETAILS_UNKNOWN_STR constant used for the explicit unknown case.
        /// </summary>
        private string Local_DaltevikGetCardDetailsStr(Common.di_card_details_t cd)
        {
            switch (cd)
            {
                case Common.di_card_details_t.DI_CARD_DETAILS_MISSING_FLASH_SLICES:
                    return Common.DI_CARD_DETAILS_MISSING_FLASH_SLICES_STR;

                case Common.di_card_details_t.DI_CARD_DETAILS_CANNOT_ACCESS_FLASH_MODULES:
                    return Common.DI_CARD_DETAILS_CANNOT_ACCESS_FLASH_MODULES_STR;

                case Common.di_card_details_t.DI_CARD_DETAILS_CARD_FROZEN:
                    return Common.DI_CARD_DETAILS_CARD_FROZEN_STR;

                case Common.di_card_details_t.DI_CARD_DETAILS_SHUTDOWN_HIGH_TEMP:
                    return Common.DI_CARD_DETAILS_SHUTDOWN_HIGH_TEMP_STR;

                case Common.di_card_details_t.DI_CARD_DETAILS_TEMP_THRESHOLD_EXCEEDED:
                    return Common.DI_CARD_DETAILS_TEMP_THRESHOLD_EXCEEDED_STR;

                case Common.di_card_details_t.DI_CARD_DETAILS_ADMIN_OFFLINE:
                    return Common.DI_CARD_DETAILS_ADMIN_OFFLINE_STR;

                case Common.di_card_details_t.DI_CARD_DETAILS_PARTITION_STATE_NOT_READY:
                    return Common.DI_CARD_DETAILS_PARTITION_STATE_NOT_READY_STR;

                case Common.di_card_details_t.DI_CARD_DETAILS_LOW_FLASH_RESERVES:
                    return Common.DI_CARD_DETAILS_LOW_FLASH_RESERVES_STR;

                case Common.di_card_details_t.DI_CARD_DETAILS_LOW_REMAINING_LIFE:
                    return Common.DI_CARD_DETAILS_LOW_REMAINING_LIFE_STR;

                case Common.di_card_details_t.DI_CARD_DETAILS_GOOD:
                    return Common.DI_CARD_DETAILS_GOOD_STR;

                case Common.di_card_details_t.DI_CARD_DETAILS_UNKNOWN:
                    return Common.DI_CARD_DETAILS_UNKNOWN_STR;

                case Common.di_card_details_t.DI_CARD_DETAILS_FIRMWARE_MISMATCH:
                    return Common.DI_CARD_DETAILS_GOOD_STR;

                case Common.di_card_details_t.DI_CARD_DETAILS_UNRECOVERABLE_DPP_RAID_ERROR:
                    return Common.DI_CARD_DETAILS_UNRRECOVERABLE_DPP_RAID_STR;
            }
            return "UNKNOWN";
        }


        /// <summary>
        /// Maps the health code to one of the Common status strings, and an unlisted code gives the
        /// same text as DI_UNKNOWN. The returned text is what addUserCardInfoData_IntoDataModel
        /// checks for "Good", "Warning" or "Critical" before showing capacity.
        /// </summary>
        private string Local_DaltevikGetHealthString(Common.di_health_t h)
        {
            switch (h)
            {
                case Common.di_health_t.DI_CRITICAL:
                    return Common.Critical_STATUS_STR;

                case Common.di_health_t.DI_WARNING:
                    return Common.WARNING_STATUS_STR;

                case Common.di_health_t.DI_GOOD:
                    return Common.GOOD_STATUS_STR;

                case Common.di_health_t.DI_OFFLINE:
                    return Common.OFFLINE_STATUS_STR;

                case Common.di_health_t.DI_UNKNOWN:
                    return Common.UNKNOWN_STATUS_STR;
            }
            return Common.UNKNOWN_STATUS_STR;
        }
    }
    #endregion
}
