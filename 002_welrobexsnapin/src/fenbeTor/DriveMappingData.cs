/*
 * Builds the list of card-to-Windows-disk mappings from native queries. call_DaltevikGetDriveList
 * gets a fixed-size marshalled table of gateways and partitions. For each partition,
 * getDiskMappingFromDiskList asks for the drive letters and mounted volume folders of its disk and
 * adds one CardDiskMapping per letter or folder, or a single no-volume entry. On newer systems it
 * then asks about concrete storage pool use for drives 0 and 1 of each card. The mounted lists are
 * instance fields rewritten by each query and read right after it, so a query must run before its
 * lists are read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using fenbeTor.DataModel;
using System.Windows.Forms;

namespace fenbeTor
{
    #pragma warning disable 1591
    /// <summary>
    /// Lets calls into unmanaged code from this class skip the runtime's code-access security stack
    /// walk.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    class DriveMappingData
    {
        /// <summary>
        /// These fix the inline array lengths, and so the marshalled sizes, of the structs below;
        /// MAX_PATH is the per-entry width, in UTF-16 characters, of the volume-name buffer.
        /// </summary>
        const int MAX_GW                = 256;
        const int MAX_PARTITIONS        = 2;
        const int MAX_PATH              = 260;

        // Drive-Mapping
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct per_partition_disknumlist
        {
            /// <summary>
            /// One gateway entry holds 8 bytes each for gatewayId and partCount plus three inline
            /// arrays of 2 UInt64, 64 bytes in all; index j selects the same partition in all three
            /// arrays.
            /// </summary>
            public UInt64 gatewayId;
            public UInt64 partCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PARTITIONS)]
            public UInt64[] PartitionNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PARTITIONS)]
            public UInt64[] DiskNumber;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PARTITIONS)]
            public UInt64[] PhysicalDriveNumber;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct diskNumList
        {
            /// <summary>
            /// gwCount is followed by 256 inline entries, so the struct marshals to 8 + 256 × 64 =
            /// 16392 bytes.
            /// </summary>
            public UInt64 gwCount;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_GW)]
            public per_partition_disknumlist[] disklist;
        }

        // New Data members
        private List<char> mountedDrivesList = null;
        /// <summary>
        /// Scratch results of the latest native query. call_DaltevikGetMountedDrives replaces the
        /// drive letters and folders, and UpdateStoragePoolsMounted replaces the storage pools. All
        /// start null, and the drive and folder lists become null again after a failed query.
        /// </summary>
        private List<string> mountedFoldersList = null;
        private List<StoragePoolData> mountedStoragePoolList = null;
        /// <summary>
        /// Accumulated result rows; this list only grows.
        /// </summary>
        private List<CardDiskMapping> cardDiskMappingList = null;

        /// <summary>
        /// Only the result list is created up front; the getters for the other lists return null
        /// until a query has run.
        /// </summary>
        public DriveMappingData()
        {
            cardDiskMappingList = new List<CardDiskMapping>();
        }

        public List<char> getMountedDrivesList()
        {
            return mountedDrivesList;
        }

        public List<string> getMountedFoldersList()
        {
            return mountedFoldersList;
        }

        public List<StoragePoolData> getMountedStoragePoolList()
        {
            return mountedStoragePoolList;
        }

        public List<CardDiskMapping> getCardDiskMappingList()
        {
            return cardDiskMappingList;
        }

        public void addDiskMapping(CardDiskMapping diskMap)
        {
            cardDiskMappingList.Add(diskMap);
        }

        // New Code Of Drives ... Start

        public void call_DaltevikGetDriveList(List<CardPCILocation> cardPCILocationsList, bool osNewerThanWin7)
        {
            // The table is copied into a CoTaskMem block of Marshal.SizeOf bytes (16392) that the
            // native call fills in place. The block is read back only on a zero return code and
            // freed on both paths.
            diskNumList ret_dnl = new diskNumList();
            // disklist must hold MAX_GW elements, because StructureToPtr rejects an embedded
            // ByValArray shorter than its SizeConst.
            ret_dnl.disklist = new per_partition_disknumlist[MAX_GW];
            for (int i = 0; i < MAX_GW; i++)
            {
                per_partition_disknumlist ppd = new per_partition_disknumlist();
                ppd.PartitionNumber = new UInt64[MAX_PARTITIONS];
                ppd.DiskNumber = new UInt64[MAX_PARTITIONS];
                ppd.PhysicalDriveNumber = new UInt64[MAX_PARTITIONS];
            }

            // allocaing memory for input
            IntPtr input_ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf(ret_dnl));
            // fDeleteOld is false because the freshly allocated block holds no earlier structure
            // whose contents would need freeing.
            Marshal.StructureToPtr(ret_dnl, input_ptr, false);

            int ret_code;
            ret_code = Common.DaltevikGetDriveList_Func(input_ptr);
            if (ret_code == 0)
            {
                // Processing output
                diskNumList retData = (diskNumList)Marshal.PtrToStructure(input_ptr, typeof(diskNumList));

                addDiskNumListData_IntoDataModel(cardPCILocationsList, retData, osNewerThanWin7);
            }
            else
            {
                // A non-zero code is shown and logged, and no mappings are added.
                string errMsg = "Unable to communicate with the system to get the Drive-Mapping information. Error code: " + ret_code;
                MessageBox.Show(errMsg, "Drive Mapping", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Common.logToResults(errMsg);
            }
            Marshal.FreeCoTaskMem(input_ptr);
        } 

        /// <summary>
        /// Walks all MAX_GW slots rather than gwCount, which is only logged. Slots with a partCount
        /// of 0 are skipped, and each partition of the rest yields rows through
        /// getDiskMappingFromDiskList. A second pass then adds storage pool rows per card.
        /// </summary>
        private void addDiskNumListData_IntoDataModel(List<CardPCILocation> cardPCILocationsList, diskNumList ret_dnl, bool osNewerThanWin7)
        {
            string msg = String.Format("from VGDl-->  ret_dnl.gwCount = {0}", ret_dnl.gwCount);
            Common.logToResults(msg);

            for (int i = 0; i < MAX_GW; i++)
            {
                per_partition_disknumlist ppd = ret_dnl.disklist[i];
                string cardName = Common.cardNameFromGW((int)ppd.gatewayId);

                if (ppd.partCount == 0)
                {
                    msg = "Breaking out of Partition loop--ppd.partCount == 0 for card = " + cardName;
                    continue;
                }

                // j walks the partitions of this slot; the same j indexes PartitionNumber,
                // DiskNumber and PhysicalDriveNumber.
                for (int j = 0; j < (int)ppd.partCount; j++)
                {                    
                    msg = String.Format("P-Num = {0}  DISK num - = {1} PHY-DR-NUM= {2}", ppd.PartitionNumber[j], ppd.DiskNumber[j], ppd.PhysicalDriveNumber[j]);

                    msg += "  card-name= " + cardName + "  ppd.partCount = " + ppd.partCount;
                    Common.logToResults(msg);                    

                    Common.logToResults(String.Format("Check for Calling getDiskMappingFromDiskList: cardName = {0}, j = {1}, ppd.DiskNumber[j] = {2}", cardName, j, ppd.DiskNumber[j]));
                    if(ppd.DiskNumber[j] >= 0)
                        getDiskMappingFromDiskList(cardName, ppd, j, osNewerThanWin7);
                }
            }

            // get the mapped information for Vols and Folders
            foreach(CardPCILocation cardPCI in cardPCILocationsList)
            {
                // Drives 0 and 1 of each card are queried, and only when osNewerThanWin7 is true.
                for(int driveId=0;driveId < 2; driveId++)
                {
                    if(osNewerThanWin7)
                    {                        
                        // Replaces mountedStoragePoolList, so the loop below sees only the pools
                        // for this card and drive.
                        UpdateStoragePoolsMounted((UInt64)cardPCI.CardGW, (UInt64)driveId);
                        if (mountedStoragePoolList != null) // Storage Pool
                        {
                            foreach (StoragePoolData sp in mountedStoragePoolList)
                            {
                                // The drive label is the card name with the drive index appended,
                                // e.g. a card name cardX with driveId 1 gives cardX1.
                                String dalvarexDrive = cardPCI.CardName + driveId;
                                // Pool rows carry String.Empty for the device path and the logical
                                // drive, and take the Windows disk and pool name from the query.
                                CardDiskMapping cardDiskMap = new CardDiskMapping(cardPCI.CardName, dalvarexDrive, sp.WindowsDisk, String.Empty, String.Empty, sp.StoragePool);
                                addDiskMapping(cardDiskMap);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds three names for one partition. Then it adds one row per mounted letter and per
        /// mounted folder of its disk, or one no-volume row when the disk has neither. E.g.
        /// gatewayId 2, partition 1, disk 3 and physical drive 3 give welrobexc1, PhysicalDisk3 and
        /// \\.\PhysicalDrive3.
        /// </summary>
        private void getDiskMappingFromDiskList(string cardName, per_partition_disknumlist ppd, int j, bool osNewerThanWin7)
        {
            // Gateway ids map to lowercase letters counted from a: 0 gives a, and 2 gives c.
            char driveLetter = (char)('a' + ppd.gatewayId);
            string dalvarexDrive = "welrobex" + driveLetter.ToString() + ppd.PartitionNumber[j];            
            string windowsDisk   = "PhysicalDisk" + ppd.DiskNumber[j];
            string diskPathName  = "\\\\.\\PhysicalDrive" + ppd.PhysicalDriveNumber[j];
            UInt64 diskNum = ppd.DiskNumber[j];

            // Must run first: it refreshes the drive and folder lists read just below. On failure
            // it leaves them null, which leads to the no-volume row unless the storage pool list
            // is non-empty.
            call_DaltevikGetMountedDrives(diskNum);

            Common.logToResults(String.Format("getDiskMappingFromDiskList: windowsDisk = {0},ppd.gatewayId = {1}, ppd.PartitionNumber[j] = {2}", windowsDisk, ppd.gatewayId, ppd.PartitionNumber[j]));

            // These locals shadow the fields and hold the same references.
            List<char> mountedDrivesList = getMountedDrivesList();
            List<string> mountedFoldersList = getMountedFoldersList();
            List<StoragePoolData> mountedStoragePoolList = getMountedStoragePoolList();

            if ((mountedDrivesList != null && mountedDrivesList.Count != 0) || (mountedFoldersList != null && mountedFoldersList.Count != 0) || (mountedStoragePoolList != null && mountedStoragePoolList.Count != 0))
            {   // Either Standard drive / Volume / Storage Pool is Mounted
                if (mountedDrivesList != null)
                {
                    foreach(char driveChar in mountedDrivesList)
                    {
                        // Each letter becomes a drive spec with a colon, e.g. E gives E:.
                        string driveLetter_pluscolon = driveChar + ":";
                        CardDiskMapping cardDiskMapping = new CardDiskMapping(cardName, dalvarexDrive, windowsDisk, diskPathName, driveLetter_pluscolon);
                        addDiskMapping(cardDiskMapping);

                        String msg = String.Format("cardName={0}  dalvarexDrive = {1}  windowsDisk ={2}  diskPathName = {3}  logicalDrive = {4}",
                                        cardName, dalvarexDrive, windowsDisk, diskPathName, driveLetter_pluscolon);
                    }
                }

                if (mountedFoldersList != null)
                {
                    foreach (string folderName in mountedFoldersList)
                    {
                        CardDiskMapping cardMap = new CardDiskMapping(cardName, dalvarexDrive, windowsDisk, diskPathName, folderName);
                        addDiskMapping(cardMap);

                        string msg = String.Format("cardName={0}  dalvarexDrive = {1}  windowsDisk ={2}  diskPathName = {3}  logicalDrive = {4}",
                                        cardName, dalvarexDrive, windowsDisk, diskPathName, folderName);
                    }
                }                

            }
            else
            {   // No volume/standard disks are Mounted
                // The device path is a single space, and the logical drive is
                // Common.NO_VOLUME_STR.
                CardDiskMapping cardMap = new CardDiskMapping(cardName, dalvarexDrive, windowsDisk, " ", Common.NO_VOLUME_STR);
                addDiskMapping(cardMap);
            }
        }

        /// <summary>
        /// When the native call fails, it clears the drive and folder lists and returns false. On
        /// success it decodes the returned bit mask into letters, then fills the folder list for
        /// the same disk; mountedStoragePoolList is left as it was.
        /// </summary>
        public bool call_DaltevikGetMountedDrives(UInt64 diskNum)
        {
            UInt64 mDrives = 0;
            Int32 rc = Common.DaltevikGetMountedDrives_Func(diskNum, ref mDrives);
            if (rc != 0)
            {
                mountedDrivesList = null;
                mountedFoldersList = null;
                return false;
            }

            mountedDrivesList = new List<char>();
            string msg=string.Empty;
            char driveLetter = 'A';
            int i = 0;
            // Each pass advances the letter and shifts before testing the new low bit, so bit n (n
            // ≥ 1) yields letter A + n. A mask of 0b110 gives B then C, and bit 0 is shifted out
            // without a test.
            while (mDrives != 0)
            {
                driveLetter++;
                mDrives = (mDrives >> 1);
                if ((mDrives & 1) != 0)
                {
                    msg = "driver_letter = " + driveLetter;
                    Common.logToResults(msg);
                    mountedDrivesList.Add(driveLetter);
                }
                i++;
            }

            // getting All volume foldersupdateMounted
            UpdateFoldersMounted(diskNum);

            return true;
        }

        /// <summary>
        /// Uses a size-then-fill sequence. The first call passes capacity 0 and a null buffer and
        /// gets the entry count in size. The second passes an HGlobal buffer of size × MAX_PATH × 2
        /// bytes, with pos starting at 0 as its by-ref argument; e.g. 3 entries take 1560 bytes.
        /// </summary>
        private bool UpdateFoldersMounted(UInt64 diskNum)
        {
            Int32 size = 0;
            int pos = 0;

            // The list is replaced up front, so a disk with no folders ends with an empty list,
            // not null.
            mountedFoldersList = new List<string>();
            IntPtr ptr = IntPtr.Zero;

            // get the array size before looping from here for next GW
            Int32 rc = Common.DaltevikGetVolumeNames_Func(diskNum, ref size, 0, ptr);
            if (size > 0)
            {
                ptr = Marshal.AllocHGlobal(MAX_PATH * size * 2);
                rc = Common.DaltevikGetVolumeNames_Func(diskNum, ref pos, size, ptr);
                for (int i = 0; i < size; i++)
                {
                    // Entry i starts i × 520 bytes into the buffer, since each entry holds
                    // MAX_PATH UTF-16 characters.
                    IntPtr newPtr = new IntPtr(ptr.ToInt64() + i * MAX_PATH * 2);
                    string info = Marshal.PtrToStringUni(newPtr, MAX_PATH);

                    // The fixed-length read includes trailing NULs, so the text is cut at the
                    // first NUL. Substring(0, len-1) also drops the last character before it, e.g.
                    // 10 characters keep 9.
                    int len = 0;
                    while (info[len] != 0)
                        len++;
                    info = info.Substring(0, len-1);
                    mountedFoldersList.Add(info);
                }
                Marshal.FreeHGlobal(ptr);
            }
            return true;
        }

        /// <summary>
        /// Asks the native layer whether the given card and drive use a concrete storage pool. The
        /// ids are narrowed to Int32 and the name buffers are passed with their 520-character
        /// capacity. The list is rebuilt with one entry when cspUsage comes back true and with none
        /// otherwise.
        /// </summary>
        private bool UpdateStoragePoolsMounted(UInt64 ctrl_id, UInt64 drive_id)
        {
            Int32 MAX_LEN = 520;

            StringBuilder diskName = new StringBuilder(MAX_LEN);
            StringBuilder cspName = new StringBuilder(MAX_LEN);

            bool cspUsage = false;

            mountedStoragePoolList = new List<StoragePoolData>();
            IntPtr ptr = IntPtr.Zero;

            Int32 rc = Common.DaltevikGetConcreteStorPoolInfo_Func((Int32)ctrl_id, (Int32)drive_id, ref cspUsage, diskName, MAX_LEN, cspName, MAX_LEN);
            Common.logToResults(String.Format("Executed DaltevikGetConcreteStorPoolInfo: csp_usage = {0},  disk_name = {1}, csp_name = {2}, ctrl_id = {3}, drive_id = {4}", cspUsage, diskName, cspName, ctrl_id, drive_id));

            // Convert.ToString on a StringBuilder yields its current text.
            if (cspUsage)
                mountedStoragePoolList.Add(new StoragePoolData(Convert.ToString(diskName), Convert.ToString(cspName)));
            return true;
        }
        // New Code Of Drives ... End
    }
#pragma warning restore 1591
}
