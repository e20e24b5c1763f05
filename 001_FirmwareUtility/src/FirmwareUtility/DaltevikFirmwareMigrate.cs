/*
 * Shows a dialog that lists the controller cards reported by the native welrobex library, compares
 * each card's installed firmware revision with the images shipped beside the tool, and flashes the
 * cards the user ticks. On Load, DaltevikGetDaltevikCards builds one Card and one Beacon per
 * gateway through P/Invoke. DaltevikLoadDataGridView then turns them into grid rows with the same
 * index, and a background thread blinks the Device cell of every card whose beacon is on. The
 * Update button gathers the ticked rows into migratingCards and runs DaltevikFlashCards on its own
 * thread. That method initialises the SDK, flashes each card in turn, reports through
 * Invoke-marshalled UI helpers and uninitialises the SDK at the end. In downgrade mode the grid
 * offers older images instead. Some cards are deferred through a RunOnce entry that relaunches the
 * tool with their PCI addresses after a reboot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Reflection;
using System.Management;
using System.IO;
using System.Linq;
using System.Security.Principal;

namespace FirmwareUtility
{
    /// <summary>
    /// Holds the interop declarations, grid setup, event handlers and flashing logic together. The
    /// lists cards, beacons and beaconsBackUp are filled side by side, and the grid rows are added
    /// in the same order, so row index i refers to cards[i] and beacons[i] throughout.
    /// </summary>
    public class DaltevikFirmwareMigrate : Form
    {
        /// <summary>
        /// Used only with WM_SETREDRAW by the blink thread: false stops the grid from repainting
        /// while several cell colours change, and true turns painting back on before Invalidate
        /// redraws it once.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        /// <summary>
        /// Fills cardtype, isB4 and devId for one PCI location. The caller passes a StringBuilder
        /// created with capacity 10 and shortens any type containing "lp00" to "lp". devId becomes
        /// Card.DeviceId, which drives every per-device switch in this class.
        /// </summary>
        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern void DaltevikGetCardTypeGUI(int bus, int dev, int fn, int num_cards, StringBuilder cardtype, ref bool isB4, ref UInt16 devId);

        /// <summary>
        /// Writes the platter count for a gateway id into no_of_platters. A count of 1 is what
        /// makes 0x40 and 0x41 cards eligible for the extra older-version choices.
        /// </summary>
        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern void DaltevikGetNumPlatters(int controller_id, ref int no_of_platters);

        /// <summary>
        /// Reads the running revisions, flash id and current beacon state of one card. The first
        /// revision becomes the installed version shown in the Current column, and beacon seeds
        /// both the Beacon entry and beaconsBackUp.
        /// </summary>
        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern int DaltevikGetFirmwareVerAndFlashTypeVerGUI(int cardName, int cardBus, int cardDevice, int cardFunction, bool isB4, ref ulong gwRtlRev, ref ulong sydRtlRev, ref UInt16 flashId, ref bool beacon, UInt16 devId);

        /// <summary>
        /// Fills DevNodeStatus for a gateway id. DaltevikGetDeviceStatus treats a non-zero return
        /// as Unknown and then decodes the status flags.
        /// </summary>
        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern int welrobexGetCardStatus(int ID, ref DevNodeStatus status);

        /// <summary>
        /// Receives a pointer, by reference, to an unmanaged buffer laid out as CardData. A return
        /// of zero means the buffer now holds numCards and the per-card arrays.
        /// </summary>
        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern int DaltevikGetGWIDandPCI(ref IntPtr cardData);

        /// <summary>
        /// Takes the gateway letters, meaning the card name without its eight-character prefix, and
        /// a buffer sized to welrobex_user_card_info_t. DaltevikGetNewFirmwares marks the card's
        /// offered version as Unknown when this returns non-zero.
        /// </summary>
        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern int DaltevikQueryGatewayUserInformation(string gw_name,
                   IntPtr card_data_buffer);
        /// <summary>
        /// Mirrors a native structure field for field. The buffer is sized with Marshal.SizeOf and
        /// read back with PtrToStructure, so the order, types and inline array lengths here set
        /// every later offset. Adding, removing or resizing a field shifts latest_fw_revision and
        /// everything after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct welrobex_user_card_info_t
        {
            public UInt16 version;
            public UInt16 gw;
            public UInt16 num_zones;
            public Int32 temperature;
            public Int32 low_temp_warn;
            public Int32 low_temp_shutdown;
            public Int32 high_temp_warn;
            public Int32 high_temp_shutdown;
            public Int32 freeze;
            public welrobex_temp_status_t temperature_status;
            public UInt32 max_flash_modules;
            public UInt32 module_controller_revision;
            public UInt32 module_ucode_revision;
            public UInt32 tachion_controller_freq;
            public di_health_code_t health_status;
            public UInt32 num_dbs;
            public UInt32 decc_enable;
            public UInt32 working_slicemask;
            public UInt32 watermark_slicemask;
            public UInt32 slices_per_db;
            public UInt32 channels_per_slice;
            public UInt32 subchannels_per_channel;
            public UInt32 decker_type;
            public UInt32 num_raid_groups;
            public UInt32 temp_throttle_status;
            public UInt32 perf_ratio;
            public UInt64 max_pe_count;
            public UInt64 slice_size;
            public UInt64 raw_capacity;
            public UInt64 logical_size;
            public UInt64 current_fw_revision;
            /// <summary>
            /// latest_fw_revision is the only field of this structure that the form reads.
            /// DaltevikGetNewFirmwares formats it as a decimal string and matches it against
            /// firmware file names.
            /// </summary>
            public UInt64 latest_fw_revision;
            public UInt32 rom_svn_rev;
            public UInt32 bootable;

            /// <summary>
            /// With CharSet.Ansi on the structure, each ByValArray char buffer here occupies its
            /// SizeConst in single bytes inline, not a pointer, so these arrays contribute most of
            /// the structure's size.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] card_health;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] card_serial;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] manufacturer;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] board_type;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] flash_type;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] marketing_name;

            /// <summary>
            /// This buffer is 64 entries long, the same count as DI_OEM_IDENT_LEN, unlike the
            /// 128-entry buffers around it.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public char[] vendor_spec;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] product_iden;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] cfi;

            /// <summary>
            /// Sixteen part_info_t records are stored inline. Each record carries its own two
            /// 128-byte text buffers, so any change to part_info_t multiplies by MAX_PARTITIONS in
            /// the outer layout.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PARTITIONS)]
            public part_info_t[] parts;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PARTITIONS)]
            public db_info_t[] db_info;
            /// <summary>
            /// Two inline arrays of 512 64-bit entries, 4096 bytes each, sit between db_info and
            /// the trailing nested structures.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
            public UInt64[] rd_only_raid_group;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
            public UInt64[] multi_failure_raid_group;
            /// <summary>
            /// The trailing nested structures are embedded by value, so their own field order and
            /// padding bytes are part of the outer layout.
            /// </summary>
            public driver_uptime_t driver_uptime;
            public flash_info_s flash_info;
            public daltevik_pci_status_s pci_status;
            public daltevik_pci_id_s pci_id;
        };
        /// <summary>
        /// Numbering starts at 1, so a zeroed field does not match either named value.
        /// </summary>
        public enum welrobex_temp_status_t
        {
            WELROBEX_TEMP_SAFE = 1,
            WELROBEX_TEMP_ATTN
        };

        /// <summary>
        /// This struct has no StructLayout attribute, but C# structs default to sequential layout,
        /// so it marshals in declaration order inside the outer structure.
        /// </summary>
        public struct part_info_t
        {
            public UInt16 part;
            public UInt16 db_count;
            public uint flags;
            public UInt64 valid;
            public UInt64 raw_capacity;
            public UInt64 read_bytes;
            public UInt64 write_bytes;
            public UInt64 usable_capacity;
            public UInt64 dbs_belongs_to_part;
            public UInt64 flash_read_bytes;
            public UInt64 flash_write_bytes;
            public UInt64 user_read_bytes;
            public UInt64 user_write_bytes;
            public UInt64 num_unrecoverable_errors;
            public UInt64 num_recovered_errors;
            public double remaining_life;
            public UInt32 gc_spare_pct;
            public UInt32 data_attribute;
            public UInt64 ftl_sector;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] health;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] state;
            public double spare_left_pct;
            public double spare_reserve_pct;
            public di_health_t consolidated_health;
            public di_health_code_t health_status;

        };


        /// <summary>
        /// Per-module record. Sixteen of these are embedded in welrobex_user_card_info_t.
        /// </summary>
        public struct db_info_t
        {

            public UInt32 fm_id;
            public UInt64 raw_cap;
            public double life_left;
            public UInt32 status;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] health;
        };

        /// <summary>
        /// Driver uptime split into days, hours, minutes and seconds as four separate 32-bit
        /// counters.
        /// </summary>
        public struct driver_uptime_t
        {
            public UInt32 up_day;
            public UInt32 up_hr;
            public UInt32 up_min;
            public UInt32 up_sec;
        };

        public struct flash_info_s
        {
            public flash_type_e flash_type;
        };

        /// <summary>
        /// Eight single-byte fields, with alignment_dummy filling the structure out to eight bytes.
        /// </summary>
        public struct daltevik_pci_status_s
        {
            public byte irq;
            public byte link_width;
            public byte link_speed;
            public byte ce;
            public byte nfe;
            public byte fe;
            public byte unsup;
            public byte alignment_dummy;
        };

        /// <summary>
        /// Four 16-bit ids and a revision byte total nine bytes, and the three-byte alignment_dummy
        /// brings the structure to twelve.
        /// </summary>
        public struct daltevik_pci_id_s
        {
            public UInt16 vendor;
            public UInt16 device;
            public UInt16 subsystem_vendor;
            public UInt16 subsystem_device;
            public byte revision;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] alignment_dummy;
        };

        /// <summary>
        /// Values count up from 0, so MAX_FLASH_TYPE equals the number of real entries before it,
        /// which is 6.
        /// </summary>
        public enum flash_type_e
        {
            DALTEVIK_UNKNOWN = 0,
            DALTEVIK_SLC,
            DALTEVIK_MLC,
            DALTEVIK_SLC_V2,
            DALTEVIK_MLC_V2,
            DALTEVIK_MLC_V2_WEB,
            MAX_FLASH_TYPE
        };
        /// <summary>
        /// Numbering starts at 1, as in welrobex_temp_status_t, so a zero value has no name.
        /// </summary>
        public enum di_health_t
        {
            DI_CRITICAL = 1,
            DI_WARNING,
            DI_GOOD,
            DI_OFFLINE,
            DI_UNKNOWN,
        };

        /* db attn codes same as card atten */
        public enum di_health_code_t
        {
            /// <summary>
            /// Each value here is a distinct single bit, so several codes can be present in one
            /// health_status word without overlapping.
            /// </summary>
            DI_HC_INVALID = 0x2,
            DI_HC_MISSING_DB = 0x20,
            DI_HC_PARTIAL_MISSING_DB = 0x40,
            DI_HC_WATERMARK_SLICE_MASK_ATTN = 0x80,
            DI_HC_FREEZE_ATTN = 0x100,
            DI_HC_PARTITION_STATE_UNKNOWN = 0x400,
            DI_HC_PARTITION_STATE_NOT_READY = 0x800,
            DI_HC_PARTITION_STATE_RO = 0x1000,
            DI_HC_SPARE_LEFT_PCT = 0x2000,
            DI_HC_PARTITION_STATE_ADMIN_OFFLINE = 0x100000,
            DI_HC_TEMP_ABOVE_THRESHOLD = 0x200000,
            DI_HC_LIFE_LEFT_PCTAGE = 0x400000,
            DI_HC_FIRMWARE_UPGRADE = 0x800000,
            DI_HC_GOOD = 0x40000000,
        };
        /// <summary>
        /// DaltevikGetDeviceStatus stores these StringValue texts in Card.Status through
        /// StringEnum.GetStringValue, and GetFirmwareUpdateStatus searches Card.Status for the
        /// Disabled and Offline texts. Renaming a text changes how cards are classified, and the NA
        /// text equals NoFirmwareVersion.
        /// </summary>
        public enum FirmwareStatus
        {
            [StringValue("N.A.")]
            NA = 0,
            [StringValue("Update Recommended")]
            UpdateRecommended = 1,
            [StringValue("Downgrade Recommended")]
            DowngradeRecommended = 2,
            [StringValue("Up to Date")]
            UpToDate = 3,
            [StringValue("Device Disabled")]
            DeviceDisabled = 4,
            [StringValue("Device Offline")]
            DeviceOffline = 5,
            [StringValue("Unknown")]
            Unknown = 6,
        }

        /// <summary>
        /// Status flags and problem code for a card's device node, as filled by
        /// welrobexGetCardStatus.
        /// </summary>
        internal struct DevNodeStatus
        {
            public uint statusCode;
            public uint problemCode;
        }

		/// <summary>
		/// Bit masks tested against DevNodeStatus.statusCode. The names match the Windows
		/// configuration-manager device-node flags, and only DN_STARTED, DN_HAS_PROBLEM and
		/// DN_PRIVATE_PROBLEM are checked in this class.
		/// </summary>
		internal const ulong DN_DRIVER_LOADED = 0x00000002,
							DN_STARTED = 0x00000008,
							DN_HAS_PROBLEM = 0x00000400,
							DN_PRIVATE_PROBLEM = 0x00008000;
		/// <summary>
		/// Problem code 0x16, or 22 decimal, compared with problemCode only when DN_HAS_PROBLEM is
		/// set, to tell a disabled device from one that is offline.
		/// </summary>
		internal const ulong CM_PROB_DISABLED = 0x00000016;

        /// <summary>
        /// Sets the length of the three CardData arrays. The card loop reads entries 0 to
        /// numCards-1 of these 64-element arrays.
        /// </summary>
        private const int MAXCARDS = 64;
        /// <summary>
        /// Sets the inline length of the parts and db_info arrays in welrobex_user_card_info_t.
        /// </summary>
        private const int MAX_PARTITIONS = 16;
        internal const int STRING_MAX = 128;
        private const int DI_OEM_IDENT_LEN = 64;
        internal const int MAX_DBS_PER_GW = 16;
        private const int MAX_PART_PER_GW = 2;
        private const int MULTI_RAIDGROUP_SIZE = 256;
        /// <summary>
        /// These two lengths set the inline char arrays of welrobex_result and welrobex_version.
        /// The reason length also caps every getStringFromCharArray read of native text.
        /// </summary>
        internal const int WELROBEX_REASON_MAX_LEN = 255;
        internal const int WELROBEX_SW_VERSION_LEN = 255;
        /// <summary>
        /// Packs the Major_Ver resource into the high bits and Minor_Ver into the low 16 bits. For
        /// example, 3 and 2 give 3&lt;&lt;16 | 2 = 196610 (0x30002), which is sent to
        /// welrobex_sdk_init as the API version.
        /// </summary>
        private static readonly UInt64 WELROBEX_API_VERSION = Convert.ToUInt32(global::FirmwareUtility.Properties.Resources.Major_Ver.ToString()) << 16 | Convert.ToUInt32(global::FirmwareUtility.Properties.Resources.Minor_Ver.ToString());

        /// <summary>
        /// Pack = 1 removes padding, so the native side sees an 8-byte sdk_version followed
        /// directly by 255 single-byte characters, 263 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        internal unsafe struct welrobex_version
        {
            public UInt64 sdk_version;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = WELROBEX_SW_VERSION_LEN)]
            public char[] sw_version;
        }

        /// <summary>
        /// Pack = 1 places the 255-byte reason immediately after the 4-byte platform_error, 259
        /// bytes in all. The reason is read back only up to its first NUL.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        internal unsafe struct welrobex_result
        {
            public int platform_error;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = WELROBEX_REASON_MAX_LEN)]
            public char[] reason;
        }

        /// <summary>
        /// Values run from 0 to 17 in declaration order, so the order must match the native enum.
        /// Only SUCCESS and PLATFORM_ERROR are tested here. Error texts format the value with {0},
        /// which prints the member name, for example WELROBEX_STATUS_INVALID_FIRMWARE, or the bare
        /// number for a value with no name.
        /// </summary>
        internal enum WELROBEX_STATUS
        {
            WELROBEX_STATUS_SUCCESS = 0,                     /* operation executed with success */
            WELROBEX_STATUS_INVALID_PARAMETER,               /* operation failed because one of the params was out of range */
            WELROBEX_STATUS_SDK_NOT_INITIALIZED,             /* operation failed because SDK was not initialized */
            WELROBEX_STATUS_INVALID_DEVICE_NAME,             /* operation failed because device name given as param is not in range or not existant */
            WELROBEX_STATUS_INVALID_MODE,                    /* operation failed because input was pointing to non existant mode */
            WELROBEX_STATUS_INVALID_REQUEST,
            WELROBEX_STATUS_INVALID_CONTROLLER_ID,           /* operation failed because the specified controller id was out of range */
            WELROBEX_STATUS_INVALID_DRIVE_ID,                /* operation failed because the specified drive is out of range based on the existing raid mode */
            WELROBEX_STATUS_INVALID_DRIVES,                  /* operation failed because invalid set of drives(either more number than maximum allowed or less than minimum required) was provided for the specified raid mode */
            WELROBEX_STATUS_INVALID_BEACON_STATE,            /* operation failed because the specified beacon state is either out of range or already in required state */
            WELROBEX_STATUS_CONTROLLER_STATE_ERROR,
            WELROBEX_STATUS_OPERATION_IN_PROGRESS,
            WELROBEX_STATUS_API_MISMATCH,
            WELROBEX_STATUS_FILE_SIGN_ERROR,
            WELROBEX_STATUS_INVALID_LOGGING_LEVEL,
            WELROBEX_STATUS_DRIVER_NOT_LOADED,
            WELROBEX_STATUS_INVALID_FIRMWARE,                /* operation failed because firmware file specified in params is invalid. */
            WELROBEX_STATUS_PLATFORM_ERROR,                  /* operation failed because due to some platform error. For detailed error report see [@ref welrobex_result_s] */
        };
        /// <summary>
        /// Progress callback handed to welrobex_controller_do_firmware_update_ex. An empty msg
        /// carries a numerator/denom fraction, and a non-empty msg names the current flashing
        /// phase. callback_fun_show_progress is the handler passed in.
        /// </summary>
        internal delegate void p_callback_fun_show_progress([MarshalAs(UnmanagedType.LPStr)] ref int cursor, uint numerator, uint denom, [MarshalAs(UnmanagedType.LPStr)] string msg);

        /// <summary>
        /// First phase of a downgrade for 0x41 single-platter cards in a relaunched run. Its int
        /// result is compared with the SUCCESS value before the older image is flashed.
        /// </summary>
        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        internal static extern unsafe int welrobex_controller_do_nor_migration_from_v6_to_v5(int gwID, ref welrobex_result result);

        /// <summary>
        /// Must return SUCCESS before any controller update call. DaltevikFlashCards pairs it with
        /// welrobex_sdk_uninit after the card loop.
        /// </summary>
        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        internal static extern unsafe WELROBEX_STATUS welrobex_sdk_init(UInt64 api_version, ref welrobex_version welrobex_version, ref welrobex_result result);

        /// <summary>
        /// Returns a pointer to native text describing a platform error code, read with the char*
        /// overload of getStringFromCharArray and capped at WELROBEX_REASON_MAX_LEN characters.
        /// </summary>
        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        internal static extern unsafe char* welrobex_sdk_get_platform_error(int platform_error);

        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        internal static extern unsafe WELROBEX_STATUS welrobex_sdk_uninit(ref welrobex_result result);

        /// <summary>
        /// Flashes the file named by fw_filename onto one controller and reports progress through
        /// call_back. The same call writes both the controller image and the boot ROM file.
        /// </summary>
        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        internal static extern unsafe WELROBEX_STATUS welrobex_controller_do_firmware_update_ex(int controller_id, string fw_filename, ref welrobex_result result, p_callback_fun_show_progress call_back);



        /// <summary>
        /// Maps the card's device memory and returns its base address in addr. DaltevikBeaconWrite
        /// treats a return of 1 as success and unmaps afterwards with DaltevikUnmapDeviceGUI.
        /// </summary>
        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        public static extern unsafe int DaltevikInitBusFirmwareGUI(int cardName, int cardBus, int cardDevice, int cardFunction, ref void* addr);

        [DllImport("welrobex.dll", CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        public static extern unsafe bool DaltevikUnmapDeviceGUI(int cardName, int cardBus, int cardDevice, int cardFunction);

        /// <summary>
        /// Set by btnUpgrade_Click. FormClosing checks IsAlive to refuse closing while cards are
        /// being flashed.
        /// </summary>
        private Thread thread_Flash = null;
        /// <summary>
        /// When true, btnHelp_Click opens help with this form as owner. Otherwise it creates a
        /// separate hidden Form to own the help window.
        /// </summary>
        internal bool InstallerParent = false;

        /// <summary>
        /// Changes the process DLL search path. P/Invoke loads welrobex.dll on its first call, so
        /// Load calls this before enumerating cards so the library is resolved from the system
        /// directory.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);

        /// <summary>
        /// Native card list of 4 + 3 × 64 × 4 = 772 bytes. Each pciDevices entry packs the device
        /// number in its high 16 bits and the function in its low 16 bits, which the card loop
        /// splits apart.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct CardData
        {
            public Int32 numCards;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAXCARDS)]
            public Int32[] gwIds;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAXCARDS)]
            public Int32[] pciBuses;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAXCARDS)]
            public Int32[] pciDevices;
        };

        /// <summary>
        /// Fill colours for the Status cell: light green after a successful flash, orange when an
        /// update or downgrade is recommended or a flash failed, pale yellow while a card is in
        /// progress or waits for restart, red for unknown or disabled, yellow for offline.
        /// </summary>
        private Color migratedColor = Color.FromArgb(147, 255, 147);
        private Color needsMigrationColor = Color.Orange;
        /// <summary>
        /// Placeholder version meaning no image applies. It is put first in NewRTLVersion and in
        /// the New combo, unticks the row in RowPostPaint, and keeps the row out of migratingCards.
        /// </summary>
        internal static string NoFirmwareVersion = "N.A.";
        /// <summary>
        /// Written as the first offered version when the gateway query fails.
        /// GetFirmwareUpdateStatus maps it to FirmwareStatus.Unknown.
        /// </summary>
        internal static string UnknownFirmwareVersion = "Unknown";
        private Color migratingColor = Color.FromArgb(253, 255, 165);
        private Color unknownFirmwareVerColor = Color.Red;
        private Color deviceOfflineColor = Color.Yellow;

        private string vendorName = global::FirmwareUtility.Properties.Resources.Vendor;
        private string productName = global::FirmwareUtility.Properties.Resources.Product;
        /// <summary>
        /// The PnP id fragment that disk PNPDeviceID values are matched against,
        /// case-insensitively, by the disk online and offline helpers.
        /// </summary>
        private string productPnpId = global::FirmwareUtility.Properties.Resources.ProductPnpId;
        private List<Card> cards;
        private List<Beacon> beacons;
        /// <summary>
        /// Beacon states as read when the cards were enumerated. RollBackBeacons writes them back,
        /// index by index.
        /// </summary>
        private List<bool> beaconsBackUp;
        private Icon vendorIcon;
        private string parentWindowTitle;
        private Color backColor;
        private Image bgImage;
        /// <summary>
        /// True when the OS version is above 6.1. Only then does btnUpgrade_Click check
        /// storage-pool membership before a downgrade.
        /// </summary>
        private bool osNewerThanWin7 = false;
        /// <summary>
        /// Mirrors ckbDowngrade.Checked. DaltevikFlashCards reads it from the worker thread to
        /// choose between the update and downgrade paths.
        /// </summary>
        bool downgrade = false;
        string downgradeVersions = "3.2.5";
        string downgradeFrom = string.Empty;
        /// <summary>
        /// Null in a normal run. It is non-null, even if empty, when the form was built with
        /// command-line arguments, and that switches on the relaunch path. The relaunch path skips
        /// the gateway query, checks Downgrade on Shown, selects cards by PCI address and runs
        /// phase 1 directly.
        /// </summary>
        List<string> pciAddressesForDowngrade=null;
        /// <summary>
        /// Set by DaltevikFlashCards when a card was deferred. After the loop it triggers the
        /// registry and RunOnce setup and the reboot prompt.
        /// </summary>
        bool restartToDowngrade = false;
        private string helpChm;
        private string cardMissMessage;

        /// <summary>
        /// Captured from row 0's checkbox once the grid is filled, so RowPostPaint can restore the
        /// normal look after greying out rows that have no usable version.
        /// </summary>
        private FlatStyle ckbFlatStyle;
        private Color ckbForeColor;
        /// <summary>
        /// Background thread running DaltevikBlinkBeacon. It is aborted in FormClosing when no
        /// flash is running.
        /// </summary>
        Thread gridBlinkThread = null;

        /// <summary>
        /// Row indices of the cards to flash. DaltevikCheckMigratingCards walks it with one forward
        /// cursor, so it expects ascending indices, which the row scan in
        /// DaltevikLoadMigratingCards produces.
        /// </summary>
        List<int> migratingCards = new List<int>();

        /// <summary>
        /// True from the start of flashing until DaltevikFlashCards returns. It keeps
        /// DaltevikUpdateCheckAllAndUpdateBtn from re-enabling Update during a flash.
        /// </summary>
        bool updateInProgress = false;

        /// <summary>
        /// Shared between the flashing thread and the progress callback. They hold the card name,
        /// the flash region and the phase that make up the status line.
        /// </summary>
        string statusCard = string.Empty;
        string statusFlashType = string.Empty;
        string statusProcess = string.Empty;

        /// <summary>
        /// Value 11 is the Windows WM_SETREDRAW message id.
        /// </summary>
        private const int WM_SETREDRAW = 11;
        /// <summary>
        /// Byte offset from the mapped base address where DaltevikBeaconWrite stores the 64-bit
        /// beacon flag.
        /// </summary>
        private const int BEACON_LOCATION = 0x500; // Location of beacon in Drive memory

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnUpgrade;
        private System.Windows.Forms.Button btnCancel;
        private DaltevikProgressBar progressBar;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.Label lbErrorMessage;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox gpStatus;
        private System.Windows.Forms.Button btnHelp;
        private DaltevikDataGridView dgvCards;
        private DaltevikButton btnInfo;
        private System.Windows.Forms.Panel panelCards;
        private System.Windows.Forms.CheckBox ckbDowngrade;


        /// <summary>
        /// Normal start: pciAddressesForDowngrade stays null, so versions are queried and nothing
        /// is selected or started automatically.
        /// </summary>
        public DaltevikFirmwareMigrate()
        {
            DaltevikFirmwareWindow();
        }

        /// <summary>
        /// Relaunch start. args[0] is the mode word that DaltevikFlashCards writes into the RunOnce
        /// command and is skipped, and the rest are PCI addresses. For example, "downgrade 4:0.0
        /// 5:0.0" yields ["4:0.0", "5:0.0"].
        /// </summary>
        public DaltevikFirmwareMigrate(string[] args)
        {
            pciAddressesForDowngrade = new List<string>(args.Length);
            for (int i = 1; i < args.Length; i++)
            {
                pciAddressesForDowngrade.Add(args[i]);
            }
            DaltevikFirmwareWindow();
        }

        /// <summary>
        /// Shared by both constructors. It builds the controls, derives window and help names,
        /// picks branding from the Vendor resource, records the OS level and sets the icon.
        /// </summary>
        void DaltevikFirmwareWindow()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterScreen;

            // DaltevikFindParent looks for an msiexec main window whose title contains this text.
            parentWindowTitle = vendorName + " " + productName + " Driver Package Setup";
            this.helpChm = vendorName + " " + productName + " Help.chm";
            Assembly assembly = Assembly.GetExecutingAssembly();
            AssemblyName an = assembly.GetName();
            Version ver = an.Version;

            downgradeFrom = ver.Major + "." + ver.Minor;
            // Each branch picks the logo icon, banner image, banner colour and missing-card text
            // for one Vendor value. The first branch also replaces downgradeVersions.
            if (global::FirmwareUtility.Properties.Resources.Vendor == "RENRILIO")
            {
                vendorIcon = global::FirmwareUtility.Properties.Resources.RenrilioLogo;
                backColor = Color.White;
                bgImage = global::FirmwareUtility.Properties.Resources.RenrilioHorLogo;
                downgradeVersions = "1.1";
                cardMissMessage = "Missing " + productName + " card(s)\nContact support.";
            }
            else if (global::FirmwareUtility.Properties.Resources.Vendor == "Dalvetia")
            {
                vendorIcon = global::FirmwareUtility.Properties.Resources.DalvetiaLogo;
                backColor = Color.White;
                bgImage = global::FirmwareUtility.Properties.Resources.DalvetiaHorLogo;
                cardMissMessage = "Missing " + productName + " card(s)\nContact support.";

            }
            else
            {
                vendorIcon = global::FirmwareUtility.Properties.Resources.DaltevikLogo;
                backColor = Color.Black;
                bgImage = global::FirmwareUtility.Properties.Resources.DaltevikHorLogo;
                cardMissMessage = "Missing " + productName + " card(s)\nContact support@vendor.example";
            }
            OperatingSystemVersion osVersion = OperatingSystemVersion.Current;
            // Windows 7 reports 6.1, so 6.2 and any major version above 6 set the flag, while 6.1
            // and below leave it false.
            if (osVersion.OSMajorVersion > 6 || (osVersion.OSMajorVersion == 6 && osVersion.OSMinorVersion > 1))
            {
                osNewerThanWin7 = true;
            };

            // The window icon is set only when the OS caption test in DaltevikCheckHyperV fails.
            // Otherwise the form shows no icon at all.
            if (!DaltevikCheckHyperV())
            {
                Icon = vendorIcon;
            }
            else
                ShowIcon = false;
            this.Text = productName + " Firmware Update Tool";

            pictureBox1.BackColor = backColor;
            pictureBox1.BackgroundImage = bgImage;
        }

        /// <summary>
        /// The order matters. Cards must exist before the grid, because the grid reads cards and
        /// assigns each beacon's BlinkCell, and the blink thread starts only after that. Update is
        /// enabled only when some row is pre-ticked and no error text is showing.
        /// </summary>
        private void DaltevikFirmwareMigrate_Load(object sender, EventArgs e)
        {
            // Force loading native dlls
            SetDllDirectory(Environment.SystemDirectory);
            DaltevikGetDaltevikCards();
            DaltevikLoadDataGridView(true);

            // IsBackground lets the process exit while this endless loop is still running.
            gridBlinkThread = new Thread(new ThreadStart(DaltevikBlinkBeacon));
            gridBlinkThread.IsBackground = true;
            gridBlinkThread.Start();

            // Rebuilt after the grid exists, because it reads the ticked Migrate cells.
            DaltevikLoadMigratingCards();
            if (migratingCards.Count > 0 && lbErrorMessage.Text == string.Empty)
                btnUpgrade.Enabled = true;
            else
                btnUpgrade.Enabled = false;
        }

        /// <summary>
        /// Runs only in a relaunched run. Checking the box raises ckbDowngrade_CheckedChanged,
        /// which rebuilds the version combos. The cards are then selected by PCI address, and
        /// btnUpgrade_Click receives the form as sender, so its confirmation dialog is skipped.
        /// </summary>
        private void DaltevikFirmwareMigrate_Shown(object sender, EventArgs e)
        {
            if (pciAddressesForDowngrade != null)
            {
                ckbDowngrade.CheckState = CheckState.Checked;
                DaltevikCheckDowngradeCard(pciAddressesForDowngrade);
                btnUpgrade_Click(sender, null);
            }
        }

        /// <summary>
        /// Queries WMI Win32_OperatingSystem, joins every Caption returned and searches the
        /// lower-cased result, so the match ignores case. No instances gives an empty name and
        /// false.
        /// </summary>
        private bool DaltevikCheckHyperV()
        {
            string name = string.Empty;
            ManagementObjectSearcher Searcher = new ManagementObjectSearcher("select * from Win32_OperatingSystem");

            foreach (ManagementObject mo in Searcher.Get())
            {
                name += mo["Caption"];
            }

            if (name != string.Empty && name.ToLower().Contains("hyper-v"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the columns in a fixed order: Migrate (when migrateColumns is true), Device,
        /// Installed, New, Status. The hard-coded index 3 in the editing and painting handlers and
        /// Cells[0] in RowPostPaint depend on this order. It then adds one row per card.
        /// </summary>
        private void DaltevikLoadDataGridView(bool migrateColumns)
        {
            btnUpgrade.Enabled = migrateColumns;

            dgvCards.Location = new Point(0, -1);
            dgvCards.Size = panelCards.Size;
            // The handler is added on every call. Load calls this method once.
            dgvCards.CellPainting += new DataGridViewCellPaintingEventHandler(dgvCards_CellPainting);

            if (migrateColumns)
            {
                // The header cell hosts a select-all checkbox whose click is routed to
                // ckbSelectAll_CheckedChanged.
                DataGridViewCheckBoxColumn checkCol = new DataGridViewCheckBoxColumn();
                DatagridViewCheckBoxHeaderCell headerCell = new DatagridViewCheckBoxHeaderCell();
                headerCell.OnCheckBoxClicked += new CheckBoxClickedHandler(ckbSelectAll_CheckedChanged);
                checkCol.HeaderCell = headerCell;
                checkCol.Name = "Migrate";
                checkCol.HeaderText = "";
                checkCol.Width = 40;
                // Read-only stops in-place editing. Clicks are turned into toggles by
                // DaltevikProcessDataGridViewCheckBox instead.
                checkCol.ReadOnly = true;
                checkCol.ToolTipText = "Select to update card(s) Firmware";
                dgvCards.Columns.Add(checkCol);
            }

            DataGridViewCell textCell = new DataGridViewTextBoxCell();
            DataGridViewButtonColumn deviceColumn = new DataGridViewButtonColumn();
            deviceColumn.FlatStyle = FlatStyle.Popup;
            deviceColumn.HeaderText = "Device";
            deviceColumn.Name = "Device";
            deviceColumn.Visible = true;
            deviceColumn.ReadOnly = true;
            deviceColumn.Width = 60;
            deviceColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            deviceColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            deviceColumn.ToolTipText = "Click on Device to toggle Beacon";

            dgvCards.Columns.Add(deviceColumn);

            DataGridViewColumn column = new DataGridViewColumn();
            textCell = new DataGridViewTextBoxCell();
            column.CellTemplate = textCell;
            column.HeaderText = "Current";
            column.Name = "Installed";
            column.Visible = true;
            column.ReadOnly = true;
            column.Width = 120;
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            column.ToolTipText = "Currently Installed Firmware Version";
            dgvCards.Columns.Add(column);

            DataGridViewComboBoxColumn cmbColumn;
            cmbColumn = new DataGridViewComboBoxColumn();
            textCell = new DataGridViewComboBoxCell();
            cmbColumn.CellTemplate = textCell;
            cmbColumn.HeaderText = "New";
            cmbColumn.Name = "New";
            cmbColumn.Visible = true;
            cmbColumn.ReadOnly = false;
            cmbColumn.Width = 120;
            cmbColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cmbColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            cmbColumn.ToolTipText = "Firmware Version required for the Driver";
            dgvCards.Columns.Add(cmbColumn);

            DataGridViewColumn statusColumn = new DataGridViewColumn();
            textCell = new DataGridViewTextBoxCell();
            statusColumn.CellTemplate = textCell;
            statusColumn.HeaderText = "Status";
            statusColumn.Name = "Status";
            statusColumn.Visible = true;
            statusColumn.ReadOnly = true;
            statusColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            statusColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvCards.Columns.Add(statusColumn);

            // Each status uses an empty selection, so GetFirmwareUpdateStatus compares against
            // NewRTLVersion[0], and a recommended update or downgrade pre-ticks the row.
            for (int i = 0; i < cards.Count; i++)
            {
                Card card = cards[i];
                FirmwareStatus fwStatus = GetFirmwareUpdateStatus(card, string.Empty);
                bool updateRecommended;

                if (fwStatus == FirmwareStatus.UpdateRecommended || fwStatus == FirmwareStatus.DowngradeRecommended)
                    updateRecommended = true;
                else
                    updateRecommended = false;

                string currVersion = card.CtrlrRTLVersion;
                List<string> verList = new List<string>();

                foreach (string value in card.NewRTLVersion)
                    verList.Add(value);

                DataGridViewCheckBoxCell checkCell = new DataGridViewCheckBoxCell();
                checkCell.Value = updateRecommended;

                DataGridViewButtonCell devCell = new DataGridViewButtonCell();
                devCell.Value = card.Name;
                devCell.FlatStyle = Type.GetType("Mono.Runtime") == null ? FlatStyle.Popup : FlatStyle.Flat; // Mono: a button cell has no Popup style

                DataGridViewTextBoxCell rtlCell = new DataGridViewTextBoxCell();
                rtlCell.Value = currVersion;

                DataGridViewComboBoxCell newVersionCell = new DataGridViewComboBoxCell();
                newVersionCell.DataSource = verList;
                // DaltevikGetNewFirmwares adds an entry to NewRTLVersion on each of its paths, so
                // verList has an element 0 to preselect.
                newVersionCell.Value = verList[0];

                DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
                cell.Value = StringEnum.GetStringValue(fwStatus);

                DataGridViewRow row = new DataGridViewRow();
                // The cells are added in column order, so checkCell lands in Migrate and cell in
                // Status.
                row.Cells.AddRange(checkCell, devCell, rtlCell, newVersionCell, cell);
                dgvCards.Rows.Add(row);

                // Links the beacon with the same index to this row's Device cell, which is the
                // cell the blink thread recolours.
                this.beacons[dgvCards.Rows.Count - 1].BlinkCell = new DataGridCell(dgvCards.Rows.Count - 1, dgvCards.Columns["Device"].Index);

                // A recommended row is coloured orange. Unknown or disabled cards are red and
                // offline cards yellow. Up-to-date and N.A. rows keep the default colour.
                if (updateRecommended)
                    DaltevikGridRowColor(dgvCards.Rows.Count - 1, needsMigrationColor);
                else if (fwStatus == FirmwareStatus.Unknown || fwStatus == FirmwareStatus.DeviceDisabled)
                    DaltevikGridRowColor(i, unknownFirmwareVerColor);
                else if (fwStatus == FirmwareStatus.DeviceOffline)
                    DaltevikGridRowColor(i, deviceOfflineColor);
            }

            if (migrateColumns)
            {
                statusColumn.Width = 160;
            }

            if (dgvCards.Rows.Count > 0)
            {
                dgvCards.Rows[0].Selected = true;
                // Sizes the grid to fit every row without scrolling. For example, a 23-pixel
                // header and four 22-pixel rows give 23 + 88 = 111.
                this.dgvCards.Height = dgvCards.ColumnHeadersHeight + dgvCards.Rows[0].Height * dgvCards.Rows.Count;
            }

            // If the rows overflow the panel by no more than half a row, the panel grows to fit.
            // Otherwise the Status column and the grid narrow by 18 pixels, and the panel, which
            // has AutoScroll, scrolls the taller grid.
            if (this.dgvCards.Height > panelCards.Height)
            {
                if (this.dgvCards.Height <= (panelCards.Height + (dgvCards.Rows[0].Height / 2)))
                    this.panelCards.Height = this.dgvCards.Height;
                else
                {
                    statusColumn.Width -= 18;
                    this.dgvCards.Width -= 18;
                }
            }

            // The default checkbox look is taken from the first row before any greying. The row
            // post-paint handler is attached only when rows exist.
            if (dgvCards.Rows.Count > 0)
            {
                DataGridViewCheckBoxCell cell = dgvCards.Rows[0].Cells[0] as DataGridViewCheckBoxCell;
                ckbFlatStyle = cell.FlatStyle;
                ckbForeColor = cell.Style.ForeColor;

                dgvCards.RowPostPaint += dgvCards_RowPostPaint;
            }
            DaltevikUpdateCheckAllAndUpdateBtn();
        }

        private void dgvCards_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Index 3 is the New combo column. The shared editing ComboBox is tagged with the
            // row's device name so the value-changed handler can find the matching card.
            if (this.dgvCards.CurrentCell.ColumnIndex == 3) //Desired Column
            {
                ComboBox combo = e.Control as ComboBox;
                combo.Name = Convert.ToString(this.dgvCards["Device", this.dgvCards.CurrentCell.RowIndex].Value);
                combo.SelectedValueChanged += cmbox_SelectedValueChanged;
            }
        }

        /// <summary>
        /// Recomputes status and colour for the card whose name the editing ComboBox carries. It
        /// then detaches itself and clears the name, because the grid reuses one editing control
        /// for every row and a leftover handler would act on the wrong card.
        /// </summary>
        void cmbox_SelectedValueChanged(object sender, EventArgs e)
        {
            ComboBox combo = sender as ComboBox;

            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i].Name == combo.Name)
                {
                    string value = Convert.ToString(combo.SelectedValue);
                    if (!string.IsNullOrEmpty(value))
                    {
                        FirmwareStatus fwStatus = GetFirmwareUpdateStatus(cards[i], value);

                        if (fwStatus == FirmwareStatus.UpdateRecommended ||
                            fwStatus == FirmwareStatus.DowngradeRecommended)
                            DaltevikGridRowColor(i, needsMigrationColor);
                        else if (fwStatus == FirmwareStatus.Unknown || fwStatus == FirmwareStatus.DeviceDisabled)
                            DaltevikGridRowColor(i, unknownFirmwareVerColor);
                        else if (fwStatus == FirmwareStatus.DeviceOffline)
                            DaltevikGridRowColor(i, deviceOfflineColor);
                        else
                            DaltevikGridRowColor(i, dgvCards.Rows[i].DefaultCellStyle.BackColor);

                        // The status text comes from the same FirmwareStatus value that chose the
                        // colour, so the text and colour agree.
                        DaltevikMigrateStatus(i, StringEnum.GetStringValue(fwStatus));
                    }
                }
            }
            combo.SelectedValueChanged -= cmbox_SelectedValueChanged;
            combo.Name = string.Empty;
            combo.Refresh();
        }

        /// <summary>
        /// A New cell with one choice or none is drawn as plain text with no drop-down arrow. Two
        /// or more choices show a normal combo.
        /// </summary>
        private void dgvCards_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.ColumnIndex == 3 && e.RowIndex >= 0)
            {
                DataGridViewComboBoxCell cell = dgvCards.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewComboBoxCell;
                if (cell.Items.Count <= 1)
                    cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing;
                else
                    cell.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;

            }
        }
        /// <summary>
        /// Runs after each row paint. A row whose New value is N.A., Unknown or empty is forced
        /// unticked and its checkbox greyed. Other rows get back the captured style. It then
        /// re-syncs the header checkbox and the Update button.
        /// </summary>
        void dgvCards_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGridView sourceGrid = sender as DataGridView;
            DataGridViewCell cell = sourceGrid.Rows[e.RowIndex].Cells[0];
            DataGridViewCheckBoxCell checkboxCell = cell as DataGridViewCheckBoxCell;

            string newVersion = Convert.ToString(sourceGrid["New", e.RowIndex].Value);
            if ((newVersion.Contains(NoFirmwareVersion) || newVersion.Contains(UnknownFirmwareVersion) || newVersion == string.Empty))
            {
                if (!false.Equals(checkboxCell.Value)) checkboxCell.Value = false; // Mono repaints at every Value set, and this runs at every paint
                checkboxCell.FlatStyle = FlatStyle.Flat;
                checkboxCell.Style.ForeColor = System.Drawing.Color.DarkGray;
            }
            else
            {
                checkboxCell.FlatStyle = ckbFlatStyle;
                checkboxCell.Style.ForeColor = ckbForeColor;
            }
            DaltevikUpdateCheckAllAndUpdateBtn();
        }

        /// <summary>
        /// Clears the selection at once so rows never stay highlighted. The click is used to
        /// refresh the error text for that card, on the UI thread only.
        /// </summary>
        void DaltevikDgvCards_SelectionChanged(object sender, System.EventArgs e)
        {
            if (!InvokeRequired)
            {
                if (dgvCards.SelectedRows.Count > 0)
                {
                    int i = dgvCards.SelectedRows[0].Index;
                    dgvCards.ClearSelection();
                    DaltevikSetErrorMessage(string.Empty);
                    DaltevikSetCardError(cards[i]);
                }
            }
        }

        /// <summary>
        /// Clicking a Device cell flips the beacon flag and writes it to the card. The blink thread
        /// shows the new state on its next pass.
        /// </summary>
        void DaltevikDgvCards_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex == dgvCards.Columns["Device"].Index)
            {
                beacons[e.RowIndex].Value = !beacons[e.RowIndex].Value;
                DaltevikBeaconWrite(cards[e.RowIndex], beacons[e.RowIndex].Value);
            }
        }


        /// <summary>
        /// updateEnable becomes true if any row is ticked, and checkEnable stays true only if all
        /// rows are. For example, with 3 rows and 2 ticked, Update is enabled (when no error shows
        /// and no flash runs) and the header box is cleared.
        /// </summary>
        void DaltevikUpdateCheckAllAndUpdateBtn()
        {
            bool updateEnable = false;
            bool checkEnable = true;
            for (int i = 0; i < this.dgvCards.Rows.Count; i++)
            {
                DataGridViewCheckBoxCell checkcell = (DataGridViewCheckBoxCell)this.dgvCards.Rows[i].Cells["Migrate"];
                if (Convert.ToBoolean(checkcell.Value))
                    updateEnable = true;
                else
                    checkEnable = false;
            }


            if (updateEnable && lbErrorMessage.Text == string.Empty)
            {
                if (!updateInProgress)
                    btnUpgrade.Enabled = true;
                if (checkEnable)
                    ((DatagridViewCheckBoxHeaderCell)this.dgvCards.Columns["Migrate"].HeaderCell).Checked = true;
                else
                    ((DatagridViewCheckBoxHeaderCell)this.dgvCards.Columns["Migrate"].HeaderCell).Checked = false;
            }
            else
            {
                btnUpgrade.Enabled = false;
                ((DatagridViewCheckBoxHeaderCell)this.dgvCards.Columns["Migrate"].HeaderCell).Checked = false;
            }
        }
        /// <summary>
        /// Flips the clicked checkbox cell between true and false. The bool assigned last is the
        /// value that stays in the cell.
        /// </summary>
        void DaltevikProcessDataGridViewCheckBox(DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0 &&
                e.ColumnIndex >= 0 &&
                this.dgvCards.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewCheckBoxCell)
            {
                DataGridViewCheckBoxCell checkcell =
                  (DataGridViewCheckBoxCell)this.dgvCards.Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (this.dgvCards.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.Equals(false))
                {
                    checkcell.Value = CheckState.Checked;
                    this.dgvCards.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = true;
                }
                else
                {
                    checkcell.Value = CheckState.Unchecked;
                    this.dgvCards.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = false;
                }
            }
        }


        /// <summary>
        /// Content clicks are the only way a user tick changes a Migrate cell, because the column
        /// is read-only.
        /// </summary>
        void DaltevikDgvCards_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DaltevikProcessDataGridViewCheckBox(e);
        }

        /// <summary>
        /// Double clicks go to the same toggle so the second click of a fast pair also flips the
        /// box.
        /// </summary>
        void DaltevikDgvCards_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            DaltevikProcessDataGridViewCheckBox(e);
        }

        /// <summary>
        /// Shows a hand cursor only over Device cells, which are the clickable beacon toggles.
        /// Header and row-header positions are ignored.
        /// </summary>
        private void dgvCards_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;

            DataGridView dataGridView = sender as DataGridView;

            if (e.ColumnIndex == dataGridView.Columns["Device"].Index)
                dataGridView.Cursor = Cursors.Hand;
            else
                dataGridView.Cursor = Cursors.Default;
        }

        private void dgvCards_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = sender as DataGridView;
            dataGridView.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Clears the error label, then for a Good card checks the files the current mode needs.
        /// Because DaltevikSetErrorMessageFunction keeps the first non-empty text, the first
        /// missing item found is the one shown, and Update is disabled.
        /// </summary>
        private void DaltevikSetCardError(Card nextCard)
        {
            DaltevikSetErrorMessage("");

            if (nextCard.Status.Contains("Good"))
            {
                // In downgrade mode each device id checks its own older-version file and revision.
                // An N.A. version means nothing to check. 0x41 cards are checked only when they
                // have one platter.
                if (ckbDowngrade.Checked)
                {
                    switch (nextCard.DeviceId)
                    {
                        case 0x40: //Old Beta
                            if (nextCard.OldRTLVersionNonBoot != NoFirmwareVersion)
                            {
                                if (nextCard.OldRTLFileNonBoot == null || nextCard.OldRTLFileNonBoot == string.Empty)
                                {
                                    DaltevikSetErrorMessage(string.Format("Failed to get " + productName + " Controller RTL File for {0}", nextCard.Name));
                                }
                                else if (nextCard.OldRTLVersionNonBoot == null || nextCard.OldRTLVersionNonBoot == string.Empty)
                                {
                                    DaltevikSetErrorMessage(string.Format("Failed to get " + productName + " Controller RTL revision for {0}", nextCard.Name));
                                }
                            }
                            break;
                        case 0x41://Production release
                            if (nextCard.OldRTLVersionBootSP != NoFirmwareVersion)
                            {
                                if (nextCard.Platter == 1)
                                {
                                    if (nextCard.OldRTLFileBootSP == null || nextCard.OldRTLFileBootSP == string.Empty)
                                    {
                                        DaltevikSetErrorMessage(string.Format("Failed to get " + productName + " Controller RTL File for {0}", nextCard.Name));
                                    }
                                    else if (nextCard.OldRTLVersionBootSP == null || nextCard.OldRTLVersionBootSP == string.Empty)
                                    {
                                        DaltevikSetErrorMessage(string.Format("Failed to get " + productName + " Controller RTL revision for {0}", nextCard.Name));
                                    }
                                }
                            }
                            break;
                        case 0x42://18pkg
                            if (nextCard.OldRTLVersion18Pkg != NoFirmwareVersion)
                            {
                                if (nextCard.OldRTLFile18Pkg == null || nextCard.OldRTLFile18Pkg == string.Empty)
                                {
                                    DaltevikSetErrorMessage(string.Format("Failed to get " + productName + " Controller RTL File for {0}", nextCard.Name));
                                }
                                else if (nextCard.OldRTLVersion18Pkg == null || nextCard.OldRTLVersion18Pkg == string.Empty)
                                {
                                    DaltevikSetErrorMessage(string.Format("Failed to get " + productName + " Controller RTL revision for {0}", nextCard.Name));
                                }
                            }
                            break;
                        case 0x43://18pkg no decc mode
                            if (nextCard.OldRTLVersionNoDecc != NoFirmwareVersion)
                            {
                                if (nextCard.OldRTLFileNoDecc == null || nextCard.OldRTLFileNoDecc == string.Empty)
                                {
                                    DaltevikSetErrorMessage(string.Format("Failed to get " + productName + " Controller RTL File for {0}", nextCard.Name));
                                }
                                else if (nextCard.OldRTLVersionNoDecc == null || nextCard.OldRTLVersionNoDecc == string.Empty)
                                {
                                    DaltevikSetErrorMessage(string.Format("Failed to get " + productName + " Controller RTL revision for {0}", nextCard.Name));
                                }
                            }
                            break;
                    }
                }
                else
                {

                    // Normal mode checks only the first offered version and file. An N.A. first
                    // version skips the check.
                    if (nextCard.NewRTLVersion.Count > 0 && nextCard.NewRTLVersion[0] != NoFirmwareVersion)
                    {
                        if (nextCard.NewRTLFile.Count > 0 && nextCard.NewRTLFile[0] == string.Empty)
                        {
                            DaltevikSetErrorMessage(string.Format("Failed to get " + productName + " Controller RTL File for {0}", nextCard.Name));
                        }
                        else if (nextCard.NewRTLVersion == null || nextCard.NewRTLVersion[0] == string.Empty)
                        {
                            DaltevikSetErrorMessage(string.Format("Failed to get " + productName + " Controller RTL revision for {0}", nextCard.Name));
                        }
                    }
                }

                // Every card with one of these device ids needs a boot ROM file unless the Vendor
                // resource equals the one excluded value. Here 80 is decimal, or 0x50.
                if (global::FirmwareUtility.Properties.Resources.Vendor != "RENRILIO" && (nextCard.DeviceId == 0x40 || nextCard.DeviceId == 0x41 || nextCard.DeviceId == 0x43 || nextCard.DeviceId == 80))
                {
                    if (String.IsNullOrEmpty(nextCard.OptRomFilename))
                    {
                        DaltevikSetErrorMessage(string.Format("Failed to get " + productName + " Boot ROM File for {0}", nextCard.Name));
                    }

                }
            }
        }

        delegate void DaltevikSetErrorDelegate(string status);
        /// <summary>
        /// Marshals to the UI thread when called from the flashing thread. Invoke blocks until the
        /// label is updated.
        /// </summary>
        private void DaltevikSetErrorMessage(string text)
        {
            if (InvokeRequired)
            {
                DaltevikSetErrorDelegate del = new DaltevikSetErrorDelegate(DaltevikSetErrorMessageFunction);
                this.Invoke(del, text);
            }
            else
            {
                DaltevikSetErrorMessageFunction(text);
            }
        }

        /// <summary>
        /// Empty text clears the label. Non-empty text is written only if the label is empty, so
        /// the first error stays, and Update is disabled while its caption is still "&amp;Update".
        /// </summary>
        private void DaltevikSetErrorMessageFunction(string text)
        {
            if (text == string.Empty)
            {
                lbErrorMessage.Text = text;
            }
            else
            {
                if (lbErrorMessage.Text == null || lbErrorMessage.Text == string.Empty)
                    lbErrorMessage.Text = text;
                if (btnUpgrade.Text == "&Update")
                    btnUpgrade.Enabled = false;
            }
        }

        /// <summary>
        /// Writes one entry under the Welrobex-Migrate source and closes the log each time, so no
        /// EventLog object stays open between calls.
        /// </summary>
        internal static void DaltevikSetEventLog(string message, EventLogEntryType logEntryType)
        {
            EventLog log = new EventLog("");
            log.Source = "Welrobex-Migrate";
            log.WriteEntry(message, logEntryType);
            log.Close();
        }

        void DaltevikSetLabelStatus(string status)
        {
            lbStatus.Text = status;
            lbStatus.Refresh();
        }
        delegate void DaltevikSetStatusDelegate(string status);
        /// <summary>
        /// Sets the status line above the progress bar. Refresh repaints it at once, because the
        /// flashing thread blocks in native calls between updates.
        /// </summary>
        private void DaltevikSetStatus(string status)
        {
            if (InvokeRequired)
            {
                DaltevikSetStatusDelegate del = new DaltevikSetStatusDelegate(DaltevikSetLabelStatus);
                this.Invoke(del, status);
            }
            else
            {
                this.lbStatus.Text = status;
                this.lbStatus.Refresh();
            }
        }

        /// <summary>
        /// Despite the name, no row is selected: the selection is cleared and the card's Status
        /// cell is painted in the in-progress colour.
        /// </summary>
        void DaltevikSelectRow(int index)
        {
            this.dgvCards.ClearSelection();
            this.dgvCards.Rows[index].Cells["status"].Style.BackColor = migratingColor;
            this.dgvCards.Refresh();
        }

        delegate void DaltevikSelectRowDelegate(int index);
        void DaltevikDataGridSelectRow(int index)
        {
            if (InvokeRequired)
            {
                DaltevikSelectRowDelegate del = new DaltevikSelectRowDelegate(DaltevikSelectRow);
                this.Invoke(del, index);
            }
            else
            {
                DaltevikSelectRow(index);
            }
        }

        delegate void DaltevikSetProgressDelegate(int value);
        /// <summary>
        /// Value 0 hides the bar and resets it to 0. A non-zero value below the current one is
        /// logged and dropped, so the bar only moves forward within a phase. For example, at 40 a
        /// report of 35 is ignored, and callers send 0 between phases.
        /// </summary>
        private void DaltevikSetProgressBar(int value)
        {
            if (value == 0)
                this.progressBar.Visible = false;
            else if (!this.progressBar.Visible)
                this.progressBar.Visible = true;

            if (value != 0 && value < progressBar.Value)
            {
                string debugMsg = string.Format("WelrobexMigrate: Got lesser Value = {0}, current ProgressBar Value = {1}", value, progressBar.Value);
                Debug.WriteLine(debugMsg);
                return;
            }
            if (progressBar.Value != value)
            {
                progressBar.Value = value;
                progressBar.Invalidate();
            }
        }

        private void DaltevikSetProgress(int value)
        {
            if (InvokeRequired)
            {
                DaltevikSetProgressDelegate del = new DaltevikSetProgressDelegate(DaltevikSetProgressBar);
                this.Invoke(del, value);
            }
            else
            {
                DaltevikSetProgressBar(value);
            }
        }

        delegate void DaltevikSetTextDelegate(Control control, string text);
        void DaltevikSetTextFunction(Control control, string text)
        {
            control.Text = text;
            control.Refresh();
        }
        void DaltevikSetText(Control control, string text)
        {
            if (InvokeRequired)
            {
                DaltevikSetTextDelegate del = new DaltevikSetTextDelegate(DaltevikSetTextFunction);
                this.Invoke(del, control, text);
            }
            else
            {
                DaltevikSetTextFunction(control, text);
            }
        }

        delegate void DaltevikEnableControlsFunctionDelegate(bool value);
        /// <summary>
        /// Hiding the ControlBox removes the title-bar close button, and Cancel and Update are
        /// enabled or disabled together with it.
        /// </summary>
        void DaltevikEnableControlsFunction(bool value)
        {
            this.ControlBox = value;
            this.btnCancel.Enabled = value;
            this.btnUpgrade.Enabled = value;
            this.Refresh();
        }
        private void DaltevikEnableControls(bool value)
        {
            if (InvokeRequired)
            {
                DaltevikEnableControlsFunctionDelegate del = new DaltevikEnableControlsFunctionDelegate(DaltevikEnableControlsFunction);
                this.Invoke(del, value);
            }
            else
                DaltevikEnableControlsFunction(value);
        }

        delegate void DaltevikEnableControlDelegate(Control control, bool value);
        void DaltevikEnableControlFunction(Control control, bool value)
        {
            control.Enabled = value;
            control.Refresh();
        }
        void DaltevikEnableControl(Control control, bool value)
        {
            if (InvokeRequired)
            {
                DaltevikEnableControlDelegate del = new DaltevikEnableControlDelegate(DaltevikEnableControlFunction);
                this.Invoke(del, control, value);
            }
            else
                DaltevikEnableControlFunction(control, value);
        }

        delegate void DaltevikGridRowColorDelegate(int index, Color color);
        /// <summary>
        /// Colours only the Status cell of the row, not the whole row.
        /// </summary>
        void DaltevikGridRowColorFunction(int index, Color color)
        {
            dgvCards.Rows[index].Cells["status"].Style.BackColor = color;
        }

        void DaltevikGridRowColor(int index, Color color)
        {
            if (InvokeRequired)
            {
                DaltevikGridRowColorDelegate del = new DaltevikGridRowColorDelegate(DaltevikGridRowColorFunction);
                this.Invoke(del, index, color);
            }
            else
                DaltevikGridRowColorFunction(index, color);
        }

        delegate void DaltevikMigrateStatusDelegate(int index, string text);
        /// <summary>
        /// InvalidateCell repaints just the Status cell instead of the whole grid.
        /// </summary>
        void DaltevikMigrateStatusFunction(int index, string text)
        {
            dgvCards.Rows[index].Cells["status"].Value = text;
            dgvCards.InvalidateCell(dgvCards.Rows[index].Cells["status"]);
        }
        void DaltevikMigrateStatus(int index, string text)
        {
            if (InvokeRequired)
            {
                DaltevikMigrateStatusDelegate del = new DaltevikMigrateStatusDelegate(DaltevikMigrateStatusFunction);
                this.Invoke(del, index, text);
            }
            else
                DaltevikMigrateStatusFunction(index, text);
        }

        delegate void DaltevikMessageBoxDelegate(IWin32Window parent, string text);
        private void DaltevikMessageBoxFunction(IWin32Window parent, string text)
        {
            MessageBox.Show(parent, text, "Firmware Update Status", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// Invoke makes the worker thread wait until the user dismisses the warning before flashing
        /// continues.
        /// </summary>
        private void DaltevikMessageBoxShow(IWin32Window parent, string text)
        {
            if (InvokeRequired)
            {
                DaltevikMessageBoxDelegate del = new DaltevikMessageBoxDelegate(DaltevikMessageBoxFunction);
                this.Invoke(del, parent, text);
            }
            else
                DaltevikMessageBoxFunction(parent, text);
        }

        delegate void DaltevikRebootMessageBoxDelegate(IWin32Window parent);
        /// <summary>
        /// Yes runs the shutdown command with /r /t 0, which restarts the machine at once. The
        /// RunOnce entry written beforehand relaunches the tool after login.
        /// </summary>
        private void DaltevikRebootMessageBoxFunction(IWin32Window parent)
        {
            DialogResult result = MessageBox.Show(parent, "After reboot, log in to the machine - the downgrade process will automatically resume. Do you want to reboot the system now?", "Downgrade Firmware", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                Process.Start("ShutDown", "/r /t 0");
            }
        }

        /// <summary>
        /// Scans the rows in order and keeps those whose New value is not N.A. and whose Migrate
        /// cell holds true, so the indices come out ascending.
        /// </summary>
        private void DaltevikLoadMigratingCards()
        {
            migratingCards.Clear();
            for (int i = 0; i < dgvCards.Rows.Count; i++)
            {
                DataGridViewCheckBoxCell chkCell = (DataGridViewCheckBoxCell)dgvCards["Migrate", i];
                if (Convert.ToString(dgvCards["New", i].Value) != NoFirmwareVersion)
                    if ((bool)chkCell.Value)
                        migratingCards.Add(i);
            }
        }
        /// <summary>
        /// Clears every Migrate tick without touching migratingCards, so a snapshot taken just
        /// before can be restored later.
        /// </summary>
        private void DaltevikUncheckMigratingCards()
        {
            for (int i = 0; i < dgvCards.Rows.Count; i++)
            {

                DataGridViewCheckBoxCell chkCell = (DataGridViewCheckBoxCell)dgvCards["Migrate", i];

                chkCell.Value = CheckState.Unchecked;
                dgvCards["Migrate", i].Value = false;
            }
        }
        /// <summary>
        /// Reapplies the ticks from migratingCards with one forward cursor. For example, [0, 2]
        /// over three rows ticks rows 0 and 2 and clears row 1.
        /// </summary>
        private void DaltevikCheckMigratingCards()
        {
            int j = 0;
            for (int i = 0; i < dgvCards.Rows.Count; i++)
            {
                DataGridViewCheckBoxCell chkCell;
                if (j < migratingCards.Count && i == migratingCards[j])
                {
                    chkCell = (DataGridViewCheckBoxCell)dgvCards["Migrate", i];
                    chkCell.Value = CheckState.Checked;
                    dgvCards["Migrate", i].Value = true;
                    j = j + 1;
                }
                else
                {
                    chkCell = (DataGridViewCheckBoxCell)dgvCards["Migrate", i];
                    chkCell.Value = CheckState.Unchecked;
                    dgvCards["Migrate", i].Value = false;
                }
            }
        }
        /// <summary>
        /// Relaunch selection. It clears all ticks, then adds each card whose PCI string equals a
        /// command-line address and whose boot downgrade version is not N.A., then ticks those
        /// rows.
        /// </summary>
        private void DaltevikCheckDowngradeCard(List<string> pciAddressForDowngrade)
        {

            migratingCards.Clear();
            DaltevikUncheckMigratingCards();
            foreach (string addr in pciAddressForDowngrade)
            {
                for (int i = 0; i < cards.Count; i++)
                {
                    if (addr == cards[i].PCI && cards[i].OldRTLVersionBootSP != NoFirmwareVersion)
                        migratingCards.Add(i);
                }
            }
            DaltevikCheckMigratingCards();
        }
        private bool DaltevikCheckForDataLoss()
        {
            bool flashPrompt = false;
            if (!downgrade)
            {
                for (int i = 0; i < migratingCards.Count; i++)
                {

                    int migrateIndex = migratingCards[i];
                    Card card = cards[migrateIndex];
                    string selectedValue = Convert.ToString(dgvCards["New", migrateIndex].Value);

                    if (card.CtrlrRTLVersion == "60174" && selectedValue == "61033")
                    {
                        flashPrompt = true;
                        break;
                    }

                }
            }
            else
                flashPrompt = true;
            return flashPrompt;
        }
        /// <summary>
        /// The same button serves as Update and, after a flash, as Done: DaltevikFlashCards renames
        /// it "&amp;Done", so a later click takes the Close branch.
        /// </summary>
        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            if (btnUpgrade.Text == "&Update")
            {
                string message = string.Empty;
                DialogResult flashConfirm = DialogResult.None;
                DaltevikSetErrorMessage(string.Empty);
                DaltevikSetStatus("");
                DaltevikLoadMigratingCards();

                // Lists the selected card names, comma-separated, for example "welrobexa,
                // welrobexb", ahead of the warning text.
                message = "The following card(s) have been selected for Firmware update\n";
                int i;
                for (i = 0; i < migratingCards.Count; i++)
                {
                    Card card = cards[migratingCards[i]];
                    if (i != 0)
                        message += ", ";
                    message += card.Name;

                }

                message += "\n\nWARNING! This will update " + productName + " firmware.\nThis is sensitive operation and may potentially cause data loss.\nAll data on the " + productName + " drives must be backed up before the firmware update.\nPLEASE MAKE SURE THAT POWER IS NOT DISCONNECTED DURING THE UPDATE.\nPLEASE DO NOT INTERRUPT THE UPDATE PROCESS ONCE IT IS STARTED.\n";

                message += "\nDo you want to continue?";
                // Only a real button click asks for confirmation. The relaunch path passes the
                // form as sender and proceeds as Yes.
                if (sender is Button)
                    flashConfirm = MessageBox.Show(this, message, productName + " Firmware Update", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                else
                    flashConfirm = DialogResult.Yes;
                if (flashConfirm != DialogResult.No)
                {
                    if (migratingCards.Count < 1)
                    {
                        MessageBox.Show(this, "Please Check the " + productName + " card(s) to update");
                    }
                    else
                    {
                        // On OS versions above 6.1, during a downgrade, any selected card whose
                        // disks are in a storage pool stops the whole request before any flashing
                        // starts.
                        if (osNewerThanWin7 && downgrade)
                        {
                            for (i = 0; i < migratingCards.Count; i++)
                            {
                                int migrateIndex = migratingCards[i];
                                Card card = cards[migrateIndex];

                                string gwName = card.Name;
                                // Removes the eight-character name prefix. For example,
                                // "welrobexab" leaves "ab", which maps to gateway id 27.
                                string reqGwName = gwName.Substring(8);
                                int gwId = DaltevikGwNameToId(reqGwName);

                                if (DaltevikHardwareLib.DaltevikGetStoragePoolStatus(gwId))
                                {
                                    DaltevikMessageBoxShow(this, "Error: Firmware Update failed for " + gwName + ". Disk/s on this card has been added Storage Pool! Please backup data, delete from Storage Pool and retry.");
                                    return;
                                }
                            }
                        }
                        // The controls are locked before the thread starts so the selection and
                        // mode cannot change while DaltevikFlashCards reads them.
                        updateInProgress = true;
                        DaltevikEnableControls(false);
                        DaltevikEnableControl(dgvCards, false);
                        DaltevikEnableControl(ckbDowngrade, false);
                        thread_Flash = new Thread(new ThreadStart(DaltevikStartFlashingCards));
                        thread_Flash.Name = productName + "Migration Thread";
                        thread_Flash.IsBackground = true;
                        thread_Flash.Start();
                    }
                }
            }
            else
                Close();
        }

        /// <summary>
        /// Returns a wrapper for the main window of the first msiexec process whose title contains
        /// parentWindowTitle. It returns null when there is no such process or the matched window
        /// handle is zero.
        /// </summary>
        internal IWin32Window DaltevikFindParent()
        {
            Process[] proc = Process.GetProcessesByName("msiexec");
            IWin32Window window = null;
            foreach (Process p in proc)
            {
                if (p.MainWindowTitle.Contains(this.parentWindowTitle))
                {
                    IntPtr handle = p.MainWindowHandle;
                    if (handle != IntPtr.Zero)
                        window = new WindowWrapper(handle);
                    break;
                }
            }
            return window;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Called by the select-all header cell. Ticking all enables Update only when no error text
        /// shows. Unticking all disables it.
        /// </summary>
        void ckbSelectAll_CheckedChanged(Boolean state)
        {
            if (state)
            {
                for (int i = 0; i < dgvCards.Rows.Count; i++)
                {
                    DataGridViewCheckBoxCell checkcell =
                        (DataGridViewCheckBoxCell)this.dgvCards.Rows[i].Cells["Migrate"];
                    checkcell.Value = CheckState.Checked;
                    this.dgvCards.Rows[i].Cells["Migrate"].Value = true;
                }
                if (lbErrorMessage.Text == string.Empty)
                    btnUpgrade.Enabled = true;
                else
                    btnUpgrade.Enabled = false;
            }
            else
            {
                for (int i = 0; i < dgvCards.Rows.Count; i++)
                {
                    DataGridViewCheckBoxCell checkcell =
                     (DataGridViewCheckBoxCell)this.dgvCards.Rows[i].Cells["Migrate"];
                    checkcell.Value = CheckState.Unchecked;
                    this.dgvCards.Rows[i].Cells["Migrate"].Value = false;
                }
                btnUpgrade.Enabled = false;
            }
            this.dgvCards.Invalidate();
        }

        /// <summary>
        /// Closing is cancelled while thread_Flash is alive. Otherwise the blink thread is aborted
        /// so it stops invoking on the disposed grid.
        /// </summary>
        private void DaltevikFirmwareMigrate_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (thread_Flash != null && thread_Flash.IsAlive)
            {
                MessageBox.Show(this, productName + " Firmware Upgradation is in progress ...", productName + " Firmware Update");
                e.Cancel = true;
            }
            else
            {
                if (gridBlinkThread != null && gridBlinkThread.IsAlive)
                    gridBlinkThread.Abort();
            }
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            if (InstallerParent)
                Help.ShowHelp(this, helpChm, HelpNavigator.Topic, "welrobex-migrate.htm");
            else
            {
                // Without an installer parent, a separate Form is created and its handle forced so
                // help has an owner window that is not this dialog.
                Form parentForm = new Form();
                parentForm.CreateControl();
                Help.ShowHelp(parentForm, helpChm, HelpNavigator.Topic, "welrobex-migrate.htm");
            }
        }

        private void btnInfo_Click(object sender, EventArgs e)
        {
            About aboutBox = new About();
            aboutBox.ShowDialog(this);
            GC.Collect();
        }

        /// <summary>
        /// KeyPreview is on, so F1 reaches this handler even when a grid cell has focus.
        /// </summary>
        private void DaltevikFirmwareMigrate_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
                btnHelp_Click(null, null);
        }

        /// <summary>
        /// Runs forever on gridBlinkThread with an 800 ms sleep between passes. Passes alternate
        /// between painting beacon-on Device cells light green and restoring their column default,
        /// so a lit beacon blinks with a 1.6-second period. Beacons that are off are only reset on
        /// restore passes.
        /// </summary>
        private void DaltevikBlinkBeacon()
        {
            bool clearBeacon = false;
            MethodInvoker unsuspend = null;
            do
            {
                List<Beacon> tempList;
                // The list is copied under the lock and then walked without it, so the UI thread
                // is not blocked by the lock during the Invoke calls.
                lock (beacons)
                {
                    tempList = new List<Beacon>(beacons);
                }
                if (dgvCards.IsDisposed) // closed while loading (no cards): nothing to blink
                    return;
                // Redraw is switched off around the batch of cell colour changes and switched on
                // again by unsuspend, so the grid repaints once per pass.
                dgvCards.Invoke((MethodInvoker)delegate { SendMessage(dgvCards.Handle, WM_SETREDRAW, false, 0); });
                foreach (Beacon beacon in tempList)
                {
                    if (dgvCards.IsDisposed)
                        return;
                    // clearBeacon is captured by the closure but read during the synchronous
                    // Invoke, so it sees this pass's value.
                    MethodInvoker inv = delegate
                    {
                        DataGridViewButtonCell cell = (DataGridViewButtonCell)dgvCards.Rows[beacon.BlinkCell.RowNumber].Cells[beacon.BlinkCell.ColumnNumber];
                        if (!clearBeacon)
                        {
                            if (beacon.Value)
                                cell.Style.BackColor = Color.LightGreen;
                        }
                        else
                        {
                            if (cell.Style.BackColor != dgvCards.Columns[beacon.BlinkCell.ColumnNumber].DefaultCellStyle.BackColor)
                            {
                                cell.Style.BackColor = dgvCards.Columns[beacon.BlinkCell.ColumnNumber].DefaultCellStyle.BackColor;
                            }
                        }
                    };
                    dgvCards.Invoke(inv);

                }
                clearBeacon = !clearBeacon;
                GC.Collect();
                // The redraw-resume delegate is created once and reused on every pass.
                if (unsuspend == null)
                    unsuspend = delegate
                    {
                        SendMessage(dgvCards.Handle, WM_SETREDRAW, true, 0);
                        dgvCards.Invalidate();
                    };

                dgvCards.Invoke(unsuspend);
                Thread.Sleep(800);
            } while (true);
        }

        /// <summary>
        /// Starts at "Good". A failed query gives Unknown. If DN_STARTED is clear, the flags refine
        /// the result. For example, statusCode 0x400 with problemCode 0x16 gives Device Disabled,
        /// 0x400 alone or 0x8000 gives Device Offline, and none of these gives Unknown.
        /// </summary>
        private string DaltevikGetDeviceStatus(int cardId)
        {
            DevNodeStatus status = new DevNodeStatus();
            string cardStatus = "Good";
			int ret = welrobexGetCardStatus(cardId, ref status);
            if (ret != 0)
            {
                cardStatus = StringEnum.GetStringValue(FirmwareStatus.Unknown);
            }
            if ((status.statusCode & DN_STARTED) == 0)
			{
				if ((status.statusCode & DN_HAS_PROBLEM) != 0 && status.problemCode == CM_PROB_DISABLED)
					cardStatus = StringEnum.GetStringValue(FirmwareStatus.DeviceDisabled);
				else if((status.statusCode & DN_HAS_PROBLEM) != 0)
				{
					cardStatus = StringEnum.GetStringValue(FirmwareStatus.DeviceOffline);
				}
				else if ((status.statusCode & DN_PRIVATE_PROBLEM) != 0)
				{
					cardStatus = StringEnum.GetStringValue(FirmwareStatus.DeviceOffline);
				}
				else
					cardStatus = StringEnum.GetStringValue(FirmwareStatus.Unknown);
			}
            return cardStatus;
        }

        private void DaltevikGetDaltevikCards()
        {
            CardData _cardData = new CardData();
            _cardData.gwIds = new Int32[MAXCARDS];
            _cardData.pciBuses = new Int32[MAXCARDS];
            _cardData.pciDevices = new Int32[MAXCARDS];

            cards = new List<Card>();
            beacons = new List<Beacon>();
            beaconsBackUp = new List<bool>();

            // The managed CardData, with its arrays allocated to full length, is copied into a
            // CoTaskMem buffer of the same size, so the native side writes into a correctly sized
            // block.
            IntPtr pCard = Marshal.AllocCoTaskMem(Marshal.SizeOf(_cardData));
            Marshal.StructureToPtr(_cardData, pCard, false);

            // On success the buffer is copied back into a new CardData and freed.
            int ret = DaltevikGetGWIDandPCI(ref pCard);

            if (ret == 0)
            {
                CardData c = (CardData)Marshal.PtrToStructure(pCard, typeof(CardData));
                Marshal.FreeCoTaskMem(pCard);

                // With no cards the user is told and Close is requested. The loop below then runs
                // zero times.
                if (c.numCards < 1) //minumum expected DaltevikGws found
                {
                    MessageBox.Show(this, cardMissMessage, productName + " Firmware Update");
                    Close();
                }

                for (int i = 0; i < c.numCards; i++)
                {
                    // The name is the fixed prefix plus the letters for the gateway id. For
                    // example, id 1 gives "welrobexb" and id 27 gives "welrobexab".
                    string gwName = string.Format("welrobex{0}", DaltevikGwIdToName(c.gwIds[i]));
                    StringBuilder cardType = new StringBuilder(10);
                    bool isB4 = false;
                    UInt16 flashId = 0;

                    ulong gwRTLVersion = 0;
                    ulong sdRTLVersion = 0;
                    UInt16 devId = 0;
                    Card newCard = null;
                    bool beacon = false;
                    int no_of_platters = 0;
                    // Splits the packed value. For example, 0x00020001 gives device 2, function 1.
                    int Dmn = (c.pciDevices[i] >> 16);
                    int Fn = (c.pciDevices[i] & 0xffff);

                    DaltevikGetCardTypeGUI(c.pciBuses[i], Dmn, Fn, c.numCards, cardType, ref isB4, ref devId);

                    if (cardType.ToString().ToLower().Contains("lp00"))
                        cardType = new StringBuilder("lp");

                    DaltevikGetFirmwareVerAndFlashTypeVerGUI(c.gwIds[i], c.pciBuses[i], Dmn, Fn, isB4, ref gwRTLVersion, ref sdRTLVersion, ref flashId, ref beacon, devId);
                    DaltevikGetNumPlatters(c.gwIds[i], ref no_of_platters);

                    string status = DaltevikGetDeviceStatus(c.gwIds[i]);

                    // The second revision is cast to uint, which keeps only its low 32 bits.
                    newCard = new Card(gwName, c.pciBuses[i], Dmn, Fn, cardType.ToString(),
                      gwRTLVersion, (uint)sdRTLVersion, devId, beacon, status);
                    newCard.Platter = (uint)no_of_platters;
                    // Builds the decimal "bus:device.function" string, for example "4:0.0", the
                    // same form that relaunch arguments are matched against.
                    newCard.PCI = string.Format("{0}:{1}.{2}", newCard.Bus, newCard.Device, newCard.Function);

                    // Offered firmware is resolved before the card is stored. cards, beacons and
                    // beaconsBackUp each get one entry per card, which keeps their indices aligned
                    // with the grid rows.
                    DaltevikGetNewFirmwares(newCard);
                    cards.Add(newCard);
                    beacons.Add(new Beacon(beacon));
                    beaconsBackUp.Add(beacon);
                }
            }
            else
            {
                string message = string.Format("Failed to get " + productName + " cards. Error code : {0}", ret);
                MessageBox.Show(this, message, productName + " Firmware Update");
                DaltevikSetEventLog(message, EventLogEntryType.Error);
                Close();
            }
        }

        /// <summary>
        /// For a Good card, finds the offered versions and their image files under the
        /// welrobex-prep\firmware folder beside the executable's parent folder, records the boot
        /// ROM file when it exists and sets any error text. Other cards get an empty installed
        /// version and an empty offered version. It returns the query error code or 0.
        /// </summary>
        private int DaltevikGetNewFirmwares(Card card)
        {
            if (card.Status.Contains("Good"))
            {
                List<string> cardFirmwareFile = new List<string>();

                string exeFilePath = System.Windows.Forms.Application.ExecutablePath;
                string exeDir = Path.GetDirectoryName(exeFilePath);
                // The firmware folder is a sibling of the executable's folder. For example, an
                // executable in ...\pkg\bin gives ...\pkg\welrobex-prep\firmware\.
                string parentDir = Directory.GetParent(exeDir).FullName;
                string firmwarePath = parentDir + "\\welrobex-prep\\firmware\\";

                string optRomFilePath = firmwarePath + "DaltevikDxe-73841.C9C.romx";
                // N.A. is the first entry until the query succeeds (replaced by the reported
                // version) or fails (replaced by Unknown).
                card.NewRTLVersion.Add(NoFirmwareVersion);

                // Only a normal run queries the gateway. A relaunched run keeps N.A. as the
                // offered version and relies on the boot downgrade fields set below.
                if (pciAddressesForDowngrade == null)
                {
                    welrobex_user_card_info_t _userCardInfo = new welrobex_user_card_info_t();
                    // Candidate image files, searched in list order. The first name is included
                    // only when the Vendor resource is not the excluded value.
                    if (global::FirmwareUtility.Properties.Resources.Vendor != "RENRILIO")
                        cardFirmwareFile.Add("tahoe_top_sp_svn61033.rbfx");
                    cardFirmwareFile.Add("20130806_zion_svn60174.rbfx");
                    cardFirmwareFile.Add("tahoe_top_svn67445.rbfx");

                    if (System.IO.File.Exists(optRomFilePath))
                        card.OptRomFilename = optRomFilePath;
                    IntPtr pCardInfo = Marshal.AllocCoTaskMem(Marshal.SizeOf(_userCardInfo));
                    Marshal.StructureToPtr(_userCardInfo, pCardInfo, false);
                    string gwName = card.Name.Substring(8);

                    int ret = DaltevikQueryGatewayUserInformation(gwName, pCardInfo);
                    if (ret != 0)
                    {
                        card.NewRTLVersion[0] = UnknownFirmwareVersion;
                        return ret;
                    }
                    welrobex_user_card_info_t c =
                      (welrobex_user_card_info_t)Marshal.PtrToStructure(pCardInfo, typeof(welrobex_user_card_info_t));
                    Marshal.FreeCoTaskMem(pCardInfo);

                    // The 64-bit revision becomes a decimal string. For example, 61033 gives
                    // "61033" and 0 gives "0".
                    string version = Convert.ToString(c.latest_fw_revision);
                    string firmwareFileInUse = string.Empty;

                    // firmwareFileInUse is reassigned on each pass and the loop stops at the first
                    // name containing the version. If no name matches, the last candidate path is
                    // left in place.
                    if (!string.IsNullOrEmpty(version) && version != NoFirmwareVersion)
                    {
                        foreach (String rtl_file in cardFirmwareFile)
                        {
                            firmwareFileInUse = firmwarePath + rtl_file;
                            if (rtl_file.Contains(version))
                            {
                                firmwareFileInUse = firmwarePath + rtl_file;
                                break;
                            }
                        }
                    }
                    card.NewRTLVersion[0] = version;
                    // The file entry stays empty unless the image exists on disk.
                    // DaltevikSetCardError reports an empty first entry as a missing RTL file.
                    card.NewRTLFile.Add(string.Empty);
                    if (System.IO.File.Exists(firmwareFileInUse))
                        card.NewRTLFile[0] = firmwareFileInUse;

                    // Single-platter 0x40 cards also get "60174" as a second choice, backed by its
                    // own image file when present.
                    if (global::FirmwareUtility.Properties.Resources.Vendor != "RENRILIO" && card.DeviceId == 0x40 && card.Platter == 1)
                    {
                        card.NewRTLVersion.Add("60174");
                        string firmwareFileForDowngrade = firmwarePath + "20130806_zion_svn60174.rbfx";
                        card.NewRTLFile.Add(string.Empty);
                        if (System.IO.File.Exists(firmwareFileForDowngrade))
                            card.NewRTLFile[1] = firmwareFileForDowngrade;
                    }

                }
                // Single-platter 0x41 cards record their boot downgrade version and image. This
                // runs in relaunched runs too, which is what lets DaltevikCheckDowngradeCard
                // select them.
                if (card.DeviceId == 0x41 && card.Platter == 1)
                {
                    card.OldRTLVersionBootSP = "60174";
                    string firmwareFileForDowngrade = firmwarePath + "20130806_zion_svn60174.rbfx";
                    if (System.IO.File.Exists(firmwareFileForDowngrade))
                        card.OldRTLFileBootSP = firmwareFileForDowngrade;
                }
                DaltevikSetCardError(card);
            }
            else
            {
                // A card that is not Good gets a blank installed version and one empty offered
                // version. Its row is coloured from its device status instead.
                card.CtrlrRTLVersion = string.Empty;
                card.NewRTLVersion.Add(string.Empty);
            }
            return 0;
        }

        /// <summary>
        /// Maps one or two lower-case letters to a gateway id: "a" to "z" give 0 to 25, and two
        /// letters give second + 26 × (first + 1). For example, "aa" is 26, "ab" is 27 and "zz" is
        /// 701. Any other length or character gives -1.
        /// </summary>
        internal static int DaltevikGwNameToId(string gwname)
        {
            int i = 0;

            i = gwname.Length;

            if (i == 1)
            {
                if (gwname[0] < 'a' || gwname[0] > 'z') return -1;
                return gwname[0] - 'a';
            }

            else if (i == 2)
            {
                if (gwname[0] < 'a' || gwname[0] > 'z') return -1;
                if (gwname[1] < 'a' || gwname[1] > 'z') return -1;
                return gwname[1] - 'a' + 26 * (gwname[0] - 'a' + 1);
            }

            else return -1;
        }
        /// <summary>
        /// Inverse of DaltevikGwNameToId for ids 0 to 701. Ids below 26 give one letter. Otherwise
        /// the quotient minus one gives the first letter and the remainder the second. For example,
        /// 27 gives "ab".
        /// </summary>
        internal static string DaltevikGwIdToName(int gwid)
        {
            int x;
            string gwname = string.Empty;

            x = gwid / 26;
            if (x != 0)
            {
                gwname = Convert.ToChar(x - 1 + 97).ToString() + Convert.ToChar(gwid % 26 + 97).ToString();
            }
            else
            {
                gwname = Convert.ToChar(gwid + 97).ToString();
            }
            return gwname;
        }
        /// <summary>
        /// Thread entry for thread_Flash. updateInProgress is cleared only after DaltevikFlashCards
        /// returns, on every return path.
        /// </summary>
        private void DaltevikStartFlashingCards()
        {
            DaltevikFlashCards();
            updateInProgress = false;
        }
        private void DaltevikOfflineDisks()
        {
            try
            {
                SelectQuery query = new SelectQuery("Win32_DiskDrive");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                foreach (ManagementObject disk in searcher.Get())
                {
                    if (disk["PNPDeviceID"].ToString().ToLower().Contains(this.productPnpId.ToLower()))
                    {
                        DaltevikHardwareLib.DaltevikOfflineDisk(Convert.ToInt32(disk["Index"]));
                    }
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine("DaltevikOfflineDisks Exception " + e.ToString());
            }
        }
        private void DaltevikOnlineDisks()
        {
            try
            {
                SelectQuery query = new SelectQuery("Win32_DiskDrive");
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
                foreach (ManagementObject disk in searcher.Get())
                {
                    if (disk["PNPDeviceID"].ToString().ToLower().Contains(this.productPnpId.ToLower()))
                    {
                        DaltevikHardwareLib.DaltevikOnlineDisk(Convert.ToInt32(disk["Index"]));
                    }
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine("DaltevikOfflineDisks Exception " + e.ToString());
            }
        }

        /// <summary>
        /// Copies characters until the first NUL or len characters. For example, 'o','k','\0' with
        /// len 255 gives "ok". The loop reads no further than index len - 1.
        /// </summary>
        public string getStringFromCharArray(char[] pArray, int len)
        {
            string str = "";
            for (int i = 0; i < len; i++)
            {
                if (pArray[i] == '\0')
                {
                    break;
                }
                str += pArray[i];
            }

            return str;
        }

        /// <summary>
        /// Same scan over a native pointer, used for the text returned by
        /// welrobex_sdk_get_platform_error.
        /// </summary>
        public unsafe string getStringFromCharArray(char* pArray, int len)
        {
            string str = "";
            for (int i = 0; i < len; i++)
            {
                if (pArray[i] == '\0')
                {
                    break;
                }
                str += pArray[i];
            }

            return str;
        }

        /// <summary>
        /// Runs on thread_Flash and reaches the UI only through the Invoke helpers. It initialises
        /// the SDK, then for each selected card chooses an image, flashes it and, for some device
        /// ids, also flashes the boot ROM. The first failure or unsupported card stops the loop.
        /// Afterwards it uninitialises the SDK and either sets up the restart-based downgrade or
        /// reports success.
        /// </summary>
        private unsafe void DaltevikFlashCards()
        {

            DaltevikHardwareLib hlib = new DaltevikHardwareLib();
            DaltevikSetStatus("");

            WELROBEX_STATUS status = WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS;
            void* addr = null;
            welrobex_version version = new welrobex_version();
            welrobex_result result = new welrobex_result();
            string msg = string.Empty;
            // Initialisation must succeed before any controller call. On failure the message
            // includes the native reason and, for platform errors, the platform text and code, and
            // Update stays disabled.
            status = welrobex_sdk_init(WELROBEX_API_VERSION, ref version, ref result);

            if (status != WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS)
            {
                string n;
                if (WELROBEX_STATUS.WELROBEX_STATUS_PLATFORM_ERROR == status)
                {
                    n = string.Format("Error: Initilization failed. {0}. {1}. (rc = {2})",
                                        getStringFromCharArray(result.reason, WELROBEX_REASON_MAX_LEN),
                                        getStringFromCharArray(welrobex_sdk_get_platform_error(result.platform_error), WELROBEX_REASON_MAX_LEN),
                                        result.platform_error);
                }
                else
                {
                    n = string.Format("Error: Initilization failed. {0}. (rc = {1})",
                                        getStringFromCharArray(result.reason, WELROBEX_REASON_MAX_LEN),
                                        status);
                }

                MessageBox.Show(n);
                DaltevikSetStatus("");
                DaltevikSetProgress(0);
                DaltevikSetErrorMessage("Firmware Update Error: Initilization failed.");
                DaltevikSetEventLog(n, EventLogEntryType.Error);
                DaltevikEnableControls(true);
                DaltevikEnableControl(btnUpgrade, false);
                return;
            }

            for (int i = 0; i < this.migratingCards.Count; i++)
            {
                int migrateIndex = migratingCards[i];

                // Marks the card's Status cell in progress before any work on it.
                DaltevikDataGridSelectRow(migrateIndex);

                Card card = cards[migrateIndex];

                string gwName = card.Name;
                string reqGwName = gwName.Substring(8);
                int gwId = DaltevikGwNameToId(reqGwName);
                string image = string.Empty;
                // Downgrade mode supports only 0x41 single-platter cards. Any other selected card
                // shows an error, re-enables the controls except Update and ends the run at that
                // card.
                if (downgrade)
                {
                    if (card.DeviceId == 0x41 && card.Platter == 1)
                    {
                        // In a normal run these cards are not flashed now. Their PCI address is
                        // added to msg, space-separated (for example "4:0.0 5:0.0 "), and marked
                        // Restart Required, and the reboot setup after the loop handles them.
                        if (pciAddressesForDowngrade == null)
                        {
                            msg = msg + card.PCI + " ";
                            restartToDowngrade = true;
                            DaltevikGridRowColor(migrateIndex, migratingColor);
                            DaltevikMigrateStatus(migrateIndex, "Restart Required");
                            continue;
                        }
                        DaltevikMigrateStatus(migrateIndex, "Downgrade in Progress...");
                        DaltevikSetStatus("Downgrade phase 1/2 in Progress...");
                        // Relaunched run: phase 1 must succeed before the older boot image is
                        // flashed as phase 2.
                        int status1 = welrobex_controller_do_nor_migration_from_v6_to_v5(gwId, ref result);
                        DaltevikSetStatus("");
                        
                        if (status1 != (int)WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS)
                        {
                            string txt1 = "Downgrade Phase 1 of card " + gwName + " has failed with Error " + status1;
                            DaltevikSetStatus("");
                            DaltevikSetProgress(0);
                            DaltevikMessageBoxShow(this, txt1);
                            DaltevikSetErrorMessage(txt1);
                            DaltevikSetEventLog(txt1, EventLogEntryType.Error);
                            DaltevikEnableControls(true);
                            DaltevikEnableControl(btnUpgrade, false);
                            return;
                        }
                        image = card.OldRTLFileBootSP;
                        
                    }
                    else
                    {
                        string txt = string.Empty;
                        if(pciAddressesForDowngrade != null)
                            txt = "Downgrade not supported for device with PCI Id  " + card.PCI;
                        else
                            txt = "Downgrade not supported for device " + card.Name;
                        DaltevikSetStatus("");
                        DaltevikSetProgress(0);
                        DaltevikMessageBoxShow(this, txt);
                        DaltevikSetErrorMessage(txt);
                        DaltevikSetEventLog(txt, EventLogEntryType.Error);
                        DaltevikEnableControls(true);
                        DaltevikEnableControl(btnUpgrade, false);
                        return;
                    }

                }
                else
                {
                    DaltevikMigrateStatus(migrateIndex, "Update in Progress...");
                    // The image is the last NewRTLFile entry whose path contains the version
                    // picked in the New column. Empty entries never match a non-empty version.
                    string selectedValue = Convert.ToString(dgvCards["New", migrateIndex].Value);

                    foreach (string migrationFile in card.NewRTLFile)
                    {
                        if (migrationFile.Contains(selectedValue))
                            image = migrationFile;
                    }
                }

                // Lets the progress callback prefix status lines with this card's name.
                statusCard = gwName;

                // Blocks until the flash finishes. Progress arrives through
                // callback_fun_show_progress, and the bar and status line are reset afterwards.
                status = welrobex_controller_do_firmware_update_ex(gwId, image, ref result, callback_fun_show_progress);

                DaltevikSetProgress(0);
                DaltevikSetStatus("");
                string errorMsg = string.Empty;
                // A failed flash records the error, puts the row back to Update Recommended and
                // stops the loop, so later cards are left untouched. status keeps the failure,
                // which suppresses the success message.
                if (status != WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS)
                {
                    if (WELROBEX_STATUS.WELROBEX_STATUS_PLATFORM_ERROR == status)
                    {
                        errorMsg = string.Format("{0} Firmware Update Failed. {1}. (rc = {2})",
                                            gwName,
                                            getStringFromCharArray(result.reason, WELROBEX_REASON_MAX_LEN),
                                            result.platform_error);
                    }
                    else
                    {
                        errorMsg = string.Format("{0} Firmware Update Failed. {1}. (rc = {2})",
                                            gwName,
                                            getStringFromCharArray(result.reason, WELROBEX_REASON_MAX_LEN),
                                            status);
                    }
                    DaltevikSetErrorMessage(errorMsg);
                    DaltevikSetEventLog(errorMsg, EventLogEntryType.Error);
                    DaltevikGridRowColor(migrateIndex, needsMigrationColor);
                    DaltevikMigrateStatus(migrateIndex, "Update Recommended");
                    break;
                }
                else
                {
                    // After a successful downgrade flash, the init_drive value is removed from the
                    // driver's parameters key. Failures here are only written to debug output.
                    if (downgrade)
                    {
                        try
                        {
                            RegistryKey rk = Registry.LocalMachine;
                            RegistryKey sk = rk.CreateSubKey("SYSTEM\\CurrentControlSet\\services\\vgcm\\Parameters\\vgcdrive");
                            sk.DeleteValue("init_drive");
                            sk.Close();

                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine("Exception to delete init_drive after downgrade: " + ex.Message);
                        }
                    }
                    else
                    {

                        // After the controller image, these device ids also receive the boot ROM
                        // file unless the Vendor resource is the excluded value. A 0x40 card gets
                        // it only when its image name contains "61033".
                        if (global::FirmwareUtility.Properties.Resources.Vendor != "RENRILIO" && (card.DeviceId == 0x40 || card.DeviceId == 0x41 || card.DeviceId == 0x43))
                        {
                            if (card.DeviceId == 0x40 && !(image.Contains("61033")))
                            {

                            }
                            else
                            {
                                status = welrobex_controller_do_firmware_update_ex(gwId, card.OptRomFilename, ref result, callback_fun_show_progress);
                                DaltevikSetProgress(0);
                                DaltevikSetStatus("");
                                errorMsg = string.Empty;
                                if (status != WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS)
                                {
                                    if (WELROBEX_STATUS.WELROBEX_STATUS_PLATFORM_ERROR == status)
                                    {
                                        errorMsg = string.Format("{0} Boot ROM Update Failed. {1}. (rc = {2})",
                                                            gwName,
                                                            getStringFromCharArray(result.reason, WELROBEX_REASON_MAX_LEN),
                                                            result.platform_error);
                                    }
                                    else
                                    {
                                        errorMsg = string.Format("{0} Boot ROM Update Failed. {1}. (rc = {2})",
                                                            gwName,
                                                            getStringFromCharArray(result.reason, WELROBEX_REASON_MAX_LEN),
                                                            status);
                                    }
                                    DaltevikSetErrorMessage(errorMsg);
                                    DaltevikSetEventLog(errorMsg, EventLogEntryType.Error);
                                    DaltevikGridRowColor(migrateIndex, needsMigrationColor);
                                    DaltevikMigrateStatus(migrateIndex, "Update Recommended");
                                    break;
                                }

                            }
                        }
                    }
                }
                // Reached only when every flash for this card succeeded. Deferred cards skip it
                // through continue.
                statusCard = string.Empty;
                DaltevikSetEventLog(string.Format("{0} Firmware Updated Successfully", gwName), EventLogEntryType.Information);
                DaltevikGridRowColor(migrateIndex, migratedColor);
                DaltevikMigrateStatus(migrateIndex, "Updated");

            }
            welrobex_sdk_uninit(ref result);
            // For deferred cards: init_drive is set to 0 and a RunOnce command is written that
            // starts this executable with "downgrade" followed by the collected PCI addresses,
            // which the argument constructor reads back. The user is then asked to reboot.
            if (restartToDowngrade)
            {
                try
                {
                    RegistryKey rk = Registry.LocalMachine;
                    RegistryKey sk = rk.CreateSubKey("SYSTEM\\CurrentControlSet\\services\\vgcm\\Parameters\\vgcdrive");
                    sk.SetValue("init_drive", "0", RegistryValueKind.DWord);
                    sk.Close();
                    sk = rk.CreateSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce");
                    sk.SetValue("welrobexMigrateDowngrade", System.Windows.Forms.Application.ExecutablePath + " downgrade " + msg, RegistryValueKind.String);
                    sk.Close();
                    rk.Close();
                    DaltevikRebootMessageBoxDelegate del = new DaltevikRebootMessageBoxDelegate(DaltevikRebootMessageBoxFunction);
                    this.Invoke(del, this);

                }
                catch (Exception ex)
                {
                    Debug.WriteLine("Exception to set downgrade runonce command: " + ex.Message);
                }
            }
            else
            {
                // The success text is chosen from the last status value. downgradeFrom and
                // downgradeVersions fill in the package instructions.
                if (status == WELROBEX_STATUS.WELROBEX_STATUS_SUCCESS)
                {
                    if (downgrade)
                        DaltevikMessageBoxShow(this, "The " + productName + " Firmware has been downgraded successfully. \nUninstall current " + downgradeFrom + " Package.\nPower cycle the system(for more information refer end user guide). Install " + downgradeVersions + " Package");

                    else
                        DaltevikMessageBoxShow(this, "The " + productName + " Firmware has been updated successfully. \nThe system must be power cycled for the update to take effect.\nPlease power cycle the system(for more information refer end user guide).");
                }

            }
            // Controls are re-enabled and Update becomes Done, so the next click closes the form.
            // Cancel is disabled.
            DaltevikEnableControls(true);
            DaltevikSetText(btnUpgrade, "&Done");
            DaltevikEnableControl(btnCancel, false);
        }

        /// <summary>
        /// Empty msg: the fraction becomes a percentage capped at 100, for example 30 of 120 gives
        /// 25. "Flashing the image" messages only record the region: (S) Secondary, (P) Primary,
        /// otherwise Boot ROM. Other messages set the phase, show a line such as "welrobexa:
        /// Programming Primary flash ..." and reset the bar.
        /// </summary>
        void callback_fun_show_progress(ref int cursor, uint numerator, uint denom, string msg)
        {
            if ((msg == string.Empty || msg == "" || msg == null))
            {
                UInt32 percentage = numerator * 100 / denom;
                if (percentage > 100)
                {
                    percentage = 100;
                }
                DaltevikSetProgress((int)percentage);
            }
            else
            {
                if (msg.Contains("Flashing the image"))
                {
                    if (msg.Contains("(S)"))
                        statusFlashType = "Secondary";
                    else if (msg.Contains("(P)"))
                        statusFlashType = "Primary";
                    else
                        statusFlashType = "Boot ROM";
                }
                else
                {
                    if (msg.Contains("Erasing"))
                        statusProcess = "Erasing";
                    else if (msg.Contains("Programming"))
                        statusProcess = "Programming";
                    else
                        statusProcess = "Verifying";

                    DaltevikSetStatus(string.Format("{0}: {1} {2} flash ...", statusCard, statusProcess, statusFlashType));
                    DaltevikSetProgress(0);
                }
            }
        }

        /// <summary>
        /// Maps the card's device memory, and on a return of 1 writes 1 or 0 as a 64-bit value at
        /// BEACON_LOCATION, records it on the card and unmaps again. A different return leaves the
        /// card's Beacon property unchanged.
        /// </summary>
        private unsafe void DaltevikBeaconWrite(Card card, bool beacon)
        {
            void* Bar = null;
            int status = 0;
            string gwName = card.Name.Substring(8);

            status = DaltevikInitBusFirmwareGUI(DaltevikGwNameToId(gwName), card.Bus, card.Device, card.Function, ref Bar);

            if (status == 1)
            {
                UInt64* p = (UInt64*)((IntPtr)Bar + BEACON_LOCATION);
                *(p) = Convert.ToUInt64(beacon);
                card.Beacon = beacon;
                DaltevikUnmapDeviceGUI(DaltevikGwNameToId(gwName), card.Bus, card.Device, card.Function);
            }
        }

        private void RollBackBeacons()
        {
            for (int i = 0; i < cards.Count; i++)
            {
                if (i < beaconsBackUp.Count)
                    DaltevikBeaconWrite(cards[i], beaconsBackUp[i]);
            }
        }

        /// <summary>
        /// Entering downgrade mode saves the current ticks into migratingCards and clears them.
        /// Leaving restores them. Each row then gets its error, status, colour and New choices
        /// rebuilt for the new mode. Device ids outside 0x40 to 0x43 hit continue, so their row
        /// keeps its previous combo and status.
        /// </summary>
        private void ckbDowngrade_CheckedChanged(object sender, EventArgs e)
        {
            downgrade = ckbDowngrade.Checked;
            if (downgrade)
            {
                DaltevikLoadMigratingCards();
                DaltevikUncheckMigratingCards();
            }
            else
            {
                DaltevikCheckMigratingCards();
            }

            for (int i = 0; i < dgvCards.RowCount; i++)
            {
                Card card = cards[i];
                FirmwareStatus fwStatus = GetFirmwareUpdateStatus(card, string.Empty);
                DaltevikSetCardError(card);

                List<string> verList = new List<string>();
                if (downgrade)
                {
                    // Downgrade choices come from the per-device older-version fields. A 0x41 card
                    // with more than one platter is offered only N.A.
                    switch (card.DeviceId)
                    {
                        case 0x40:
                            verList.Add(cards[i].OldRTLVersionNonBoot);
                            break;
                        case 0x41:
                            if (card.Platter == 1)
                            {
                                verList.Add(card.OldRTLVersionBootSP);
                            }
                            else
                            {
                                verList.Add(NoFirmwareVersion);
                            }
                            break;

                        case 0x42:
                            verList.Add(card.OldRTLVersion18Pkg);
                            break;
                        case 0x43:
                            verList.Add(cards[i].OldRTLVersionNoDecc);
                            break;
                        default:
                            verList.Add(NoFirmwareVersion);
                            continue;
                    }
                }
                else
                {
                    foreach (string value in card.NewRTLVersion)
                        verList.Add(value);
                }

                if (fwStatus == FirmwareStatus.UpdateRecommended || fwStatus == FirmwareStatus.DowngradeRecommended)
                    DaltevikGridRowColor(i, needsMigrationColor);
                else if (fwStatus == FirmwareStatus.Unknown || fwStatus == FirmwareStatus.DeviceDisabled)
                    DaltevikGridRowColor(i, unknownFirmwareVerColor);
                else if (fwStatus == FirmwareStatus.DeviceOffline)
                    DaltevikGridRowColor(i, deviceOfflineColor);
                else
                    DaltevikGridRowColor(i, dgvCards.Rows[i].DefaultCellStyle.BackColor);

                DaltevikMigrateStatus(i, StringEnum.GetStringValue(fwStatus));

                // A new combo cell replaces the old one so its DataSource matches the current
                // mode. verList has at least one entry on every path that reaches here.
                DataGridViewComboBoxCell newVersionCell = new DataGridViewComboBoxCell();
                newVersionCell.DataSource = verList;
                newVersionCell.Value = verList[0];

                this.dgvCards["New", i] = newVersionCell;
            }
        }

        /// <summary>
        /// Starts from UpToDate. In downgrade mode the installed revision is compared with the
        /// device's older version (0x41 also accepts BootSP2). In normal mode it is compared with
        /// the selected version, or else NewRTLVersion[0]. For example, installed "60174" against
        /// "67445" gives UpdateRecommended. Device ids outside the switch stay UpToDate.
        /// </summary>
        private FirmwareStatus GetFirmwareUpdateStatus(Card card, string selectedValue)
        {
            FirmwareStatus status = FirmwareStatus.UpToDate;

            if (card.Status.Contains("Good"))
            {
                if (ckbDowngrade.Checked)
                {
                    switch (card.DeviceId)
                    {
                        case 0x40:
                            if (card.OldRTLVersionNonBoot.Trim() == NoFirmwareVersion)
                                status = FirmwareStatus.NA;
                            else if (card.CtrlrRTLVersion.Trim() != card.OldRTLVersionNonBoot.Trim())
                            {
                                status = FirmwareStatus.DowngradeRecommended;
                            }
                            break;
                        case 0x41:
                            if (card.Platter == 1)
                            {
                                if (card.OldRTLVersionBootSP.Trim() == NoFirmwareVersion)
                                    status = FirmwareStatus.NA;
                                else if ((card.CtrlrRTLVersion.Trim() != card.OldRTLVersionBootSP.Trim())
                                    && (card.CtrlrRTLVersion.Trim() != card.OldRTLVersionBootSP2.Trim()))
                                {
                                    status = FirmwareStatus.DowngradeRecommended;
                                }
                            }
                            else
                                status = FirmwareStatus.NA;
                            break;
                        case 0x42:
                            if (card.OldRTLVersion18Pkg.Trim() == NoFirmwareVersion)
                                status = FirmwareStatus.NA;
                            else if (card.CtrlrRTLVersion.Trim() != card.OldRTLVersion18Pkg.Trim())
                            {
                                status = FirmwareStatus.DowngradeRecommended;
                            }
                            break;
                        case 0x43:
                            if (card.OldRTLVersionNoDecc.Trim() == NoFirmwareVersion)
                                status = FirmwareStatus.NA;
                            else if (card.CtrlrRTLVersion.Trim() != card.OldRTLVersionNoDecc.Trim())
                            {
                                status = FirmwareStatus.DowngradeRecommended;
                            }
                            break;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(selectedValue))
                    {
                        if (NoFirmwareVersion.Trim() == selectedValue.Trim())
                            status = FirmwareStatus.NA;
                        else if (selectedValue.Trim() == UnknownFirmwareVersion)
                            status = FirmwareStatus.Unknown;
                        else
                        {
                            if (card.CtrlrRTLVersion.Trim() != selectedValue.Trim())
                                status = FirmwareStatus.UpdateRecommended;
                        }
                    }
                    else
                    {
                        if (card.NewRTLVersion[0] == NoFirmwareVersion)
                            status = FirmwareStatus.NA;
                        else if (card.NewRTLVersion[0] == UnknownFirmwareVersion)
                            status = FirmwareStatus.Unknown;
                        else if (card.CtrlrRTLVersion.Trim() != card.NewRTLVersion[0].Trim())
                            status = FirmwareStatus.UpdateRecommended;
                    }
                }
            }
            else
            {
                // A card that is not Good is classified by searching its Status text for the
                // Disabled and Offline captions, with Unknown otherwise.
                if (card.Status.Contains(StringEnum.GetStringValue(FirmwareStatus.DeviceDisabled)))
                    status = FirmwareStatus.DeviceDisabled;
                else if (card.Status.Contains(StringEnum.GetStringValue(FirmwareStatus.DeviceOffline)))
                    status = FirmwareStatus.DeviceOffline;
                else
                    status = FirmwareStatus.Unknown;
            }
            return status;
        }

        /// <summary>
        /// Disposes the designer component container, if any, before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls and wires every event handler. EditOnEnter opens the New
        /// combo as soon as its cell is entered, which raises EditingControlShowing. The grid has
        /// no scroll bars of its own and relies on the AutoScroll panel around it.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle alternatingRowsCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle columnHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnUpgrade = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lbStatus = new System.Windows.Forms.Label();
            this.lbErrorMessage = new System.Windows.Forms.Label();
            this.gpStatus = new System.Windows.Forms.GroupBox();
            this.progressBar = new DaltevikProgressBar();
            this.btnHelp = new System.Windows.Forms.Button();
            this.panelCards = new System.Windows.Forms.Panel();
            this.dgvCards = new DaltevikDataGridView();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnInfo = new DaltevikButton();
            this.ckbDowngrade = new System.Windows.Forms.CheckBox();
            this.gpStatus.SuspendLayout();
            this.panelCards.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCards)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.Location = new System.Drawing.Point(432, 280);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(80, 23);
            this.btnUpgrade.TabIndex = 2;
            this.btnUpgrade.Text = "&Update";
            this.btnUpgrade.UseVisualStyleBackColor = true;
            this.btnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(432, 309);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lbStatus
            // 
            this.lbStatus.Location = new System.Drawing.Point(6, 16);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(396, 19);
            this.lbStatus.TabIndex = 9;
            this.lbStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbErrorMessage
            // 
            this.lbErrorMessage.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
            this.lbErrorMessage.Location = new System.Drawing.Point(3, 64);
            this.lbErrorMessage.Name = "lbErrorMessage";
            this.lbErrorMessage.Size = new System.Drawing.Size(399, 19);
            this.lbErrorMessage.TabIndex = 14;
            this.lbErrorMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // gpStatus
            // 
            this.gpStatus.Controls.Add(this.lbStatus);
            this.gpStatus.Controls.Add(this.progressBar);
            this.gpStatus.Controls.Add(this.lbErrorMessage);
            this.gpStatus.Location = new System.Drawing.Point(14, 271);
            this.gpStatus.Name = "gpStatus";
            this.gpStatus.Size = new System.Drawing.Size(412, 94);
            this.gpStatus.TabIndex = 14;
            this.gpStatus.TabStop = false;
            this.gpStatus.Text = "Status";
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(6, 38);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(400, 23);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 6;
            this.progressBar.Visible = false;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(432, 338);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(80, 23);
            this.btnHelp.TabIndex = 4;
            this.btnHelp.Text = "&Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // panelCards
            // 
            this.panelCards.AutoScroll = true;
            this.panelCards.BackColor = System.Drawing.Color.White;
            this.panelCards.Controls.Add(this.dgvCards);
            this.panelCards.Location = new System.Drawing.Point(14, 148);
            this.panelCards.Name = "panelCards";
            this.panelCards.Size = new System.Drawing.Size(500, 117);
            this.panelCards.TabIndex = 101;
            // 
            // dgvCards
            // 
            this.dgvCards.AllowUserToAddRows = false;
            this.dgvCards.AllowUserToDeleteRows = false;
            this.dgvCards.AllowUserToResizeColumns = false;
            this.dgvCards.AllowUserToResizeRows = false;
            alternatingRowsCellStyle.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.dgvCards.AlternatingRowsDefaultCellStyle = alternatingRowsCellStyle;
            this.dgvCards.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvCards.BackgroundColor = System.Drawing.Color.White;
            columnHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            columnHeadersCellStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeadersCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            columnHeadersCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvCards.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            this.dgvCards.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCards.Location = new System.Drawing.Point(0, 0);
            this.dgvCards.MinimumSize = new System.Drawing.Size(480, 117);
            this.dgvCards.MultiSelect = false;
            this.dgvCards.Name = "dgvCards";
            this.dgvCards.RowHeadersVisible = false;
            this.dgvCards.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dgvCards.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvCards.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.dgvCards.Size = new System.Drawing.Size(500, 117);
            this.dgvCards.TabIndex = 1;
            this.dgvCards.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DaltevikDgvCards_CellClick);
            this.dgvCards.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DaltevikDgvCards_CellContentClick);
            this.dgvCards.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DaltevikDgvCards_CellContentDoubleClick);
            this.dgvCards.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCards_CellMouseEnter);
            this.dgvCards.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCards_CellMouseLeave);
            this.dgvCards.SelectionChanged += new System.EventHandler(this.DaltevikDgvCards_SelectionChanged);
            this.dgvCards.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvCards_EditingControlShowing);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pictureBox1.Location = new System.Drawing.Point(14, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(500, 100);
            this.pictureBox1.TabIndex = 17;
            this.pictureBox1.TabStop = false;
            // 
            // btnInfo
            // 
            this.btnInfo.BackColor = System.Drawing.Color.Transparent;
            this.btnInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnInfo.BaseColor = System.Drawing.Color.Transparent;
            this.btnInfo.ButtonColor = System.Drawing.Color.Green;
            this.btnInfo.ButtonStyle = DaltevikButton.Style.Flat;
            this.btnInfo.ButtonText = null;
            this.btnInfo.CornerRadius = 11;
            this.btnInfo.ForeColor = System.Drawing.Color.Transparent;
            this.btnInfo.HighlightColor = System.Drawing.Color.Transparent;
            this.btnInfo.Image = global::FirmwareUtility.Properties.Resources.daltevik_info_button;
            this.btnInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnInfo.ImageSize = new System.Drawing.Size(21, 21);
            this.btnInfo.Location = new System.Drawing.Point(483, 118);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(24, 24);
            this.btnInfo.TabIndex = 100;
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // ckbDowngrade
            // 
            this.ckbDowngrade.AutoSize = true;
            this.ckbDowngrade.Location = new System.Drawing.Point(14, 124);
            this.ckbDowngrade.Name = "ckbDowngrade";
            this.ckbDowngrade.Size = new System.Drawing.Size(67, 17);
            this.ckbDowngrade.TabIndex = 102;
            this.ckbDowngrade.Text = "Downgrade";
            this.ckbDowngrade.UseVisualStyleBackColor = true;
            this.ckbDowngrade.CheckedChanged += new System.EventHandler(this.ckbDowngrade_CheckedChanged);
            // 
            // DaltevikFirmwareMigrate
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(526, 379);
            this.Controls.Add(this.ckbDowngrade);
            this.Controls.Add(this.panelCards);
            this.Controls.Add(this.btnInfo);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.gpStatus);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnUpgrade);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DaltevikFirmwareMigrate";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DaltevikFirmwareMigrate_FormClosing);
            this.Load += new System.EventHandler(this.DaltevikFirmwareMigrate_Load);
            this.Shown += new System.EventHandler(this.DaltevikFirmwareMigrate_Shown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DaltevikFirmwareMigrate_KeyUp);
            this.gpStatus.ResumeLayout(false);
            this.panelCards.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCards)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
