/*
 * Holds one card as the snap-in shows it, along with the actions that can be run on it. The short
 * constructor describes a card that cannot be read: only its name and status are set. The full
 * constructor goes through SetVariables, which is also used to refresh the card; it empties the
 * partition list, so partitions must be added again afterwards with addPartition. Beacon and boot
 * requests go to DataFromCard through the data model singleton. Partition configuration and
 * factory reset both go through reconfigure. It wraps one SDK call with the dialog's progress
 * display and the ConfigureInProgress flag, logs the outcome, and shows any error on the form's
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace fenbeTor.DataModel
{
    /// <summary>
    /// A card as the snap-in shows it: what DataFromCard read from the SDK, its partitions and disk
    /// mappings, and what can be done to it: beacon, boot, partition configuration, factory reset.
    /// </summary>
    public class DalvarexCard
    {
        // a double-decker card (two flash boards) can be split into two partitions
        private const uint DOUBLE_DECKER = 2;

        /// <summary>
        /// This same instance is returned by getCardPartitionsList. SetVariables clears it without
        /// replacing it, so a caller holding the list sees it empty after a refresh.
        /// </summary>
        public List<DalvarexCardPartition> daltevikCardPartitionsList = new List<DalvarexCardPartition>();
        /// <summary>
        /// setDiskMapping turns null into an empty list, so getCardDiskMappingList never returns
        /// null.
        /// </summary>
        private List<CardDiskMapping> cardDiskMappingList = new List<CardDiskMapping>();

        /// <summary>
        /// The shape of one SDK configuration call: the callee fills the result and returns the
        /// status that reconfigure checks.
        /// </summary>
        private delegate Common.WELROBEX_STATUS SdkCall(ref Common.welrobex_result result);

        /// <summary>A card that cannot be read: disabled, offline or unknown.</summary>
        public DalvarexCard(string name, string statusString, welrobexSnapIn dalvarexSnapInView)
        {
            // Everything else keeps its default. CardPCILocation is null, so the beacon methods do
            // nothing and setBoot passes device id 0.
            Name = name;
            Status = statusString;
            // DisabledStatus is set only by this constructor; on a card built from read data it
            // stays null.
            DisabledStatus = statusString;
            DalvarexSnapInView = dalvarexSnapInView;
        }

        public DalvarexCard(string name, string status, string serialNumber, int temperature, Common.TemperatureStatusEnum temperatureStatus,
            string tempThrottle, double lifeRemaining, int rawCapacityGB, string model, string vendorSpec, string modelDescription,
            ulong usableCapacityGB, string usableCapacityUnitsStr, string softwareVersion, string hardwareVersion, string flashMAXController,
            int numberOfPartitions, int lowTempWarning, int lowTempShutdown, int highTempWarning, int highTempShutdown, string cardDetails,
            string actionRequired, uint deckerType, welrobexSnapIn dalvarexSnapInView, CardPCILocation cardPCILocation, uint romVersion, uint bootable)
        {
            // The full constructor and a later refresh share SetVariables, so both leave the card
            // in the same state.
            SetVariables(name, status, serialNumber, temperature, temperatureStatus, tempThrottle, lifeRemaining, rawCapacityGB, model, vendorSpec,
                modelDescription, usableCapacityGB, usableCapacityUnitsStr, softwareVersion, hardwareVersion, flashMAXController, numberOfPartitions,
                lowTempWarning, lowTempShutdown, highTempWarning, highTempShutdown, cardDetails, actionRequired, deckerType, dalvarexSnapInView,
                cardPCILocation, romVersion, bootable);
        }

        /// <summary>Takes what was read from the card again; its partitions are added after.</summary>
        public void SetVariables(string name, string status, string serialNumber, int temperature, Common.TemperatureStatusEnum temperatureStatus,
            string tempThrottle, double lifeRemaining, int rawCapacityGB, string model, string vendorSpec, string modelDescription,
            ulong usableCapacityGB, string usableCapacityUnitsStr, string softwareVersion, string hardwareVersion, string flashMAXController,
            int numberOfPartitions, int lowTempWarning, int lowTempShutdown, int highTempWarning, int highTempShutdown, string cardDetails,
            string actionRequired, uint deckerType, welrobexSnapIn dalvarexSnapInView, CardPCILocation cardPCILocation, uint romVersion, uint bootable)
        {
            Name = name;
            Status = status;
            SerialNumber = serialNumber;
            Temperature = temperature;
            TemperatureStatus = temperatureStatus;
            TempThrottle = tempThrottle;
            LifeRemainingDbl = lifeRemaining;
            Model = model;
            VendorSpec = vendorSpec;
            ModelDescription = modelDescription;
            UsableCapacityUnitsStr = usableCapacityUnitsStr;
            SoftwareVersion = softwareVersion;
            FlashMAXController = flashMAXController;
            NumberOfPartitions = numberOfPartitions;
            HighTempWarning = highTempWarning;
            HighTempShutdown = highTempShutdown;
            CardDetails = cardDetails;
            ActionRequired = actionRequired;
            // Only a deckerType of exactly 2 makes the card partitionable; for example, 1 gives
            // false.
            Partitionable = deckerType == DOUBLE_DECKER;
            DalvarexSnapInView = dalvarexSnapInView;
            CardPCILocation = cardPCILocation;
            ROMVersion = romVersion;
            Bootable = bootable;
            // The list is emptied so that a refresh does not duplicate partitions. The disk
            // mappings, however, are kept until setDiskMapping replaces them.
            daltevikCardPartitionsList.Clear();
        }

        public string Name { get; private set; }
        public string Status { get; private set; }
        public string DisabledStatus { get; private set; }
        public string SerialNumber { get; private set; }
        public int Temperature { get; private set; }
        public Common.TemperatureStatusEnum TemperatureStatus { get; private set; }
        public string TempThrottle { get; private set; }
        public int HighTempWarning { get; private set; }
        public int HighTempShutdown { get; private set; }
        public double LifeRemainingDbl { get; private set; }
        public string Model { get; private set; }
        public string VendorSpec { get; private set; }
        public string ModelDescription { get; private set; }
        public string UsableCapacityUnitsStr { get; private set; }
        public string SoftwareVersion { get; private set; }
        public string FlashMAXController { get; private set; }
        public uint ROMVersion { get; private set; }
        public uint Bootable { get; set; }
        public int NumberOfPartitions { get; private set; }
        public bool Partitionable { get; private set; }
        public string CardDetails { get; private set; }
        public string ActionRequired { get; private set; }
        public welrobexSnapIn DalvarexSnapInView { get; private set; }
        public CardPCILocation CardPCILocation { get; private set; }
        public string TimeStampOfFetchedData { get; set; }
        public bool BeaconState { get; private set; }
        public bool CardDataChanged { get; set; }

        public int CardGW
        {
            // The id is worked out from Name on every read, so changing Name through SetVariables
            // changes the id used for every SDK call.
            get { return Common.cardGWFromName(Name); }
        }

        /// <summary>How bad the status is: Good 0, Unknown 1, Warning 2, Offline 3, Critical 4.</summary>
        public int StatusSeverity
        {
            get
            {
                string[] ranks = { Common.GOOD_STATUS_STR, Common.UNKNOWN_STATUS_STR, Common.WARNING_STATUS_STR, Common.OFFLINE_STATUS_STR, Common.Critical_STATUS_STR };
                // The loop scans from the highest rank down and the first case-insensitive
                // substring match wins. A status with both "Warning" and "Critical" ranks 4, and a
                // status matching none of ranks 1 to 4 ranks 0, the same as Good.
                for (int rank = ranks.Length - 1; rank > 0; rank--)
                    if (Status.IndexOf(ranks[rank], StringComparison.OrdinalIgnoreCase) >= 0)
                        return rank;
                return 0;
            }
        }

        /// <summary>Whether a device is in FREEZE or READ-ONLY state: then the disk manager is stuck and no mapping is read.</summary>
        public bool CardFreezeOrReadOnly
        {
            // The question goes to the data model as a whole, so every card gives the same answer.
            get { return DalvarexDataModel.DiskMgmtStuck(); }
        }

        public List<DalvarexCardPartition> getCardPartitionsList()
        {
            return daltevikCardPartitionsList;
        }

        public void addPartition(DalvarexCardPartition partition)
        {
            daltevikCardPartitionsList.Add(partition);
        }

        public void setDiskMapping(List<CardDiskMapping> mappings)
        {
            // Null is stored as an empty list.
            cardDiskMappingList = mappings ?? new List<CardDiskMapping>();
        }

        public List<CardDiskMapping> getCardDiskMappingList()
        {
            return cardDiskMappingList;
        }

        /// <summary>Describes each partition's status and state for the card view.</summary>
        public void determinePartitionErrors()
        {
            foreach (DalvarexCardPartition partition in daltevikCardPartitionsList)
            {
                // Health is upper-cased and matched by substring, so the match ignores case, and
                // the first test that hits wins: a health of "good/warning" is described as Good.
                string health = partition.Health.ToUpperInvariant();
                if (health.Contains("GOOD"))
                    partition.PartitionStatusDescription = "Good: the partition is healthy.";
                else if (health.Contains("WARNING"))
                    partition.PartitionStatusDescription = "Warning: the partition needs attention (" + ActionRequired + ")";
                else if (health.Contains("CRITICAL"))
                    partition.PartitionStatusDescription = "Critical: the partition has failed (" + ActionRequired + ")";
                else
                    partition.PartitionStatusDescription = "Unknown: the health of the partition cannot be read.";

                string state = partition.PartitionState.ToUpperInvariant();
                // Readiness is tested first, on the upper-cased state. The other tests follow in
                // order, so a state containing both "OFFLINE" and "NOT READY" is described as
                // offline. The fallback quotes the state in its original case.
                if (Common.welrobex_is_drive_ready(state))
                    partition.PartitionStateDescription = "Ready: the partition can be read and written.";
                else if (state.Contains("OFFLINE"))
                    partition.PartitionStateDescription = "Offline: the partition was taken offline by the administrator.";
                else if (state.Contains("NOT READY"))
                    partition.PartitionStateDescription = "Not ready: the partition is starting or recovering.";
                else if (state.Contains("READ ONLY"))
                    partition.PartitionStateDescription = "Read-only: the partition can only be read.";
                else if (state.Contains("UNRECOVERABLE"))
                    partition.PartitionStateDescription = "Unrecoverable read errors were reported on the partition.";
                else
                    partition.PartitionStateDescription = "The state of the partition is " + partition.PartitionState + ".";
            }
        }

        private DataFromCard dataFromCard()
        {
            // The data model singleton is fetched on every call, not cached.
            return DalvarexDataModel.getDalvarexDataModel().dataFromCard;
        }

        /// <summary>Reads the beacon from the card.</summary>
        public void getBeaconState()
        {
            // With no PCI location, the beacon is not read and BeaconState keeps its last value,
            // which is false on a new card. The last argument, -1, asks only to read the beacon.
            if (CardPCILocation != null)
                BeaconState = dataFromCard().updateBeaconState(CardGW, CardPCILocation.Bus, CardPCILocation.Device, CardPCILocation.Function, -1);
        }

        /// <summary>Turns the card's beacon on or off.</summary>
        public void changeBeaconState(bool on)
        {
            // 1 asks for on and 0 for off, and BeaconState takes whatever value updateBeaconState
            // returns.
            if (CardPCILocation != null)
                BeaconState = dataFromCard().updateBeaconState(CardGW, CardPCILocation.Bus, CardPCILocation.Device, CardPCILocation.Function, on ? 1 : 0);
        }

        /// <summary>Enables booting from the card when it is disabled, disables it when enabled.</summary>
        public bool setBoot()
        {
            // The current Bootable is passed so that OnsetBoot can decide which way to switch.
            // Bootable itself is not changed by this method.
            return dataFromCard().OnsetBoot(CardGW, CardPCILocation != null ? CardPCILocation.DevId : 0, Bootable);
        }

        /// <summary>
        /// Splits the card into two partitions (CREATE), or sets the mode of the card (one partition) or of
        /// one of its two partitions (MODIFY), through the SDK; called from the dialog's thread.
        /// </summary>
        public void modifyCardSettings(CreateModifyPartitionForm form, string newMode, int partitionNumber, CreateModifyPartitionForm.CreateModify dialogMode)
        {
            // Any mode text other than MODE_MAX_PERFORMANCE_STR, including null, selects max
            // capacity.
            Common.welrobex_drive_mode mode = newMode == Common.MODE_MAX_PERFORMANCE_STR ?
                Common.welrobex_drive_mode.WELROBEX_MODE_MAX_PERFORMANCE : Common.welrobex_drive_mode.WELROBEX_MODE_MAX_CAPACITY;
            reconfigure(form, form.DaltevikShowProgress, "Modify Device Configuration", delegate (ref Common.welrobex_result result)
            {
                // CREATE configures two drives. MODIFY on a one-partition card reconfigures the
                // whole card as one drive. Otherwise only drive partitionNumber gets the new mode;
                // for example, MODIFY on a two-partition card with partitionNumber 1 changes only
                // drive 1.
                if (dialogMode == CreateModifyPartitionForm.CreateModify.CREATE)
                    return Common.welrobex_controller_config_drives_Func(CardGW, 2, mode, ref result);
                if (NumberOfPartitions == 1)
                    return Common.welrobex_controller_config_drives_Func(CardGW, 1, mode, ref result);
                return Common.welrobex_drive_set_mode_Func(CardGW, partitionNumber, mode, ref result);
            });
        }

        /// <summary>Returns the card to its factory settings (one partition, default mode) through the SDK.</summary>
        public void resetCardSettings(ResetFactorySettingsForm form)
        {
            reconfigure(form, form.DaltevikShowProgress, "Reset Device", delegate (ref Common.welrobex_result result)
            {
                return Common.welrobex_controller_factory_reset_Func(CardGW, ref result);
            });
        }

        // Runs a configuration call with the dialog's progress shown and the auto-refresh held off.
        private void reconfigure(Form owner, Action<bool> showProgress, string title, SdkCall call)
        {
            // The SDK fills result, and its reason and platform_error are read only on failure.
            Common.welrobex_result result = new Common.welrobex_result();
            Common.WELROBEX_STATUS status;
            // The flag is set before the call and cleared in finally, so progress and the flag are
            // reset even when the call throws. An exception still propagates, though, and skips
            // the logging below.
            if (DalvarexSnapInView != null)
                DalvarexSnapInView.ConfigureInProgress = true;
            showProgress(true);
            try
            {
                status = call(ref result);
            }
            finally
            {
                showProgress(false);
                if (DalvarexSnapInView != null)
                    DalvarexSnapInView.ConfigureInProgress = false;
            }
            // On success, CardDataChanged marks the card for a new read, and no dialog is shown.
            if (status == Common.WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS)
            {
                CardDataChanged = true;
                Common.DaltevikSetEventLog(title + ": " + Name + " reconfigured successfully.", EventLogEntryType.Information);
                return;
            }
            // A positive platform error is reported in preference to the status; for example,
            // platform_error 0 with status 5 gives rc=5.
            int rc = (result.platform_error > 0) ? result.platform_error : (int)status;
            string message = "Error: Failed to configure " + Name + ". rc=" + rc + " : " + Common.getStringFromCharArray(result.reason, Common.WELROBEX_REASON_MAX_LEN);
            Common.DaltevikSetEventLog(message, EventLogEntryType.Error);
            // Invoke runs the error box on the thread that owns the form and waits until it
            // closes, whichever thread reconfigure runs on.
            owner.Invoke((MethodInvoker)delegate { Common.showErrorOwner(owner, message, title); });
        }
    }
}
