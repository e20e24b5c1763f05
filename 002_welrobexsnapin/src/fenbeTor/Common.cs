/*
 * Gathers what the snap-in's parts share into one static class. It loads welrobex.dll with
 * LoadLibrary and looks up each export with GetProcAddress, storing it in a static ..._Func
 * delegate field, and it declares the structs and enums those exports read and write. The calls
 * need this order: loadFMDLL, then SetDelegatesFunctionPointers with the handle it returned, then
 * calls through the ..._Func fields, and unLoadFMDLL last. Around that it keeps state shared by
 * the views (the last card's action and details texts, the refresh flag and mutex), maps card
 * names to gateway ids through FirmwareUtility, and formats sizes, life and status colours. It
 * also reads the branding resources, WMI facts and file paths, and shows message boxes.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace fenbeTor
{
    /// <summary>
    /// What the snap-in's parts share: the card driver library welrobex.dll (LoadLibrary, its functions
    /// in the ..._Func delegates), the SDK's types, the texts and colours shown, card names, formatting,
    /// the OEM branding, this system's facts, paths and message boxes.
    /// </summary>
    public static class Common
    {
        #region welrobex.dll

        /// <summary>
        /// Declared with CharSet.Ansi, so the runtime binds the ANSI entry point and marshals the
        /// file name as ANSI. SetLastError lets Marshal.GetLastWin32Error report the failure code.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// GetProcAddress takes only ANSI export names, which is why this declaration is
        /// CharSet.Ansi.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string procName);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Returns the module handle, or IntPtr.Zero when the library cannot be loaded. The failure
        /// is only logged, so the caller must test the handle before passing it to
        /// SetDelegatesFunctionPointers.
        /// </summary>
        public static IntPtr loadFMDLL()
        {
            // A bare file name, so Windows resolves it through its normal DLL search order.
            IntPtr handle = LoadLibrary("welrobex.dll");
            // The error code must be read right after the failed call, before another call that
            // sets the last error can replace it.
            if (handle == IntPtr.Zero)
                logToResults("LoadLibrary(welrobex.dll) failed with error " + Marshal.GetLastWin32Error());
            return handle;
        }

        public static void unLoadFMDLL(IntPtr dllHandle)
        {
            // A zero handle is skipped, so calling this after a failed load does nothing. Once
            // FreeLibrary releases the module, the delegates built from it point into unloaded
            // code and must not be called.
            if (dllHandle != IntPtr.Zero)
                FreeLibrary(dllHandle);
        }

        /// <summary>
        /// Turns one export into a managed delegate of type T. When the export is missing it logs
        /// the name and returns null.
        /// </summary>
        private static T Function<T>(IntPtr dllHandle, string name) where T : class
        {
            IntPtr address = GetProcAddress(dllHandle, name);
            if (address == IntPtr.Zero)
            {
                logToResults("GetProcAddress(" + name + ") failed");
                return null;
            }
            // GetDelegateForFunctionPointer builds a delegate of exactly typeof(T), so the cast to
            // T cannot fail. The call convention and marshalling come from the attributes on T.
            return (T)(object)Marshal.GetDelegateForFunctionPointer(address, typeof(T));
        }

        /// <summary>Points every ..._Func delegate at its function in the loaded welrobex.dll.</summary>
        public static void SetDelegatesFunctionPointers(IntPtr dllHandle)
        {
            // Each lookup is independent. A missing export logs its name and leaves only its own
            // field null, the rest still bind, and calling a null field later throws
            // NullReferenceException.
            welrobex_sdk_init_Func = Function<welrobex_sdk_init_Delegate>(dllHandle, "welrobex_sdk_init");
            welrobex_sdk_uninit_Func = Function<welrobex_sdk_uninit_Delegate>(dllHandle, "welrobex_sdk_uninit");
            welrobex_sdk_get_platform_error_Func = Function<welrobex_sdk_get_platform_error_Delegate>(dllHandle, "welrobex_sdk_get_platform_error");
            DaltevikGetGWIDandPCI_Func = Function<DaltevikGetGWIDandPCI_Delegate>(dllHandle, "DaltevikGetGWIDandPCI");
            DaltevikGetCardTypeGUI_Func = Function<DaltevikGetCardTypeGUI_Delegate>(dllHandle, "DaltevikGetCardTypeGUI");
            DaltevikGetNumPlatters_Func = Function<DaltevikGetNumPlatters_Delegate>(dllHandle, "DaltevikGetNumPlatters");
            welrobexGetCardStatus_Func = Function<welrobexGetCardStatus_Delegate>(dllHandle, "welrobexGetCardStatus");
            DaltevikIsGwExist_Func = Function<DaltevikIsGwExist_Delegate>(dllHandle, "DaltevikIsGwExist");
            // Bound to DaltevikIsGwExist_Delegate because this export has the same shape: it takes
            // an int id and returns DALTEVIK_STATUS.
            DaltevikIsGwBusDeviceExist_Func = Function<DaltevikIsGwExist_Delegate>(dllHandle, "DaltevikIsGwBusDeviceExist");
            DaltevikIsDiskMgmtStuck_Func = Function<DaltevikIsDiskMgmtStuck_Delegate>(dllHandle, "DaltevikIsDiskMgmtStuck");
            DaltevikDiskStateAllowsConfig_Func = Function<DaltevikDiskStateAllowsConfig_Delegate>(dllHandle, "DaltevikDiskStateAllowsConfig");
            DaltevikGetFirmwareVersion_Func = Function<DaltevikGetFirmwareVersion_Delegate>(dllHandle, "DaltevikGetFirmwareVersion");
            DaltevikQueryGatewayUserInformation_Func = Function<DaltevikQueryGatewayUserInformation_Delegate>(dllHandle, "DaltevikQueryGatewayUserInformation");
            DaltevikGetHealthSummary_Func = Function<DaltevikGetHealthSummary_Delegate>(dllHandle, "DaltevikGetHealthSummary");
            welrobex_drive_get_smart_stats_Func = Function<welrobex_drive_get_smart_stats_Delegate>(dllHandle, "welrobex_drive_get_smart_stats");
            welrobex_controller_is_mode_balanced_Func = Function<welrobex_controller_is_mode_balanced_Delegate>(dllHandle, "welrobex_controller_is_mode_balanced");
            welrobex_controller_set_bootable_Func = Function<welrobex_controller_set_bootable_Delegate>(dllHandle, "welrobex_controller_set_bootable");
            welrobex_controller_config_drives_Func = Function<welrobex_controller_config_drives_Delegate>(dllHandle, "welrobex_controller_config_drives");
            welrobex_drive_set_mode_Func = Function<welrobex_drive_set_mode_Delegate>(dllHandle, "welrobex_drive_set_mode");
            welrobex_controller_factory_reset_Func = Function<welrobex_controller_factory_reset_Delegate>(dllHandle, "welrobex_controller_factory_reset");
            welrobex_controller_extract_debug_log_Func = Function<welrobex_controller_extract_debug_log_Delegate>(dllHandle, "welrobex_controller_extract_debug_log");
            DaltevikInitBusFirmwareGUI_Func = Function<DaltevikInitBusFirmwareGUI_Delegate>(dllHandle, "DaltevikInitBusFirmwareGUI");
            DaltevikUnmapDeviceGUI_Func = Function<DaltevikUnmapDeviceGUI_Delegate>(dllHandle, "DaltevikUnmapDeviceGUI");
            DaltevikGetDriveList_Func = Function<DaltevikGetDriveList_Delegate>(dllHandle, "DaltevikGetDriveList");
            DaltevikGetMountedDrives_Func = Function<DaltevikGetMountedDrives_Delegate>(dllHandle, "DaltevikGetMountedDrives");
            DaltevikGetVolumeNames_Func = Function<DaltevikGetVolumeNames_Delegate>(dllHandle, "DaltevikGetVolumeNames");
            DaltevikGetConcreteStorPoolInfo_Func = Function<DaltevikGetConcreteStorPoolInfo_Delegate>(dllHandle, "DaltevikGetConcreteStorPoolInfo");
            welrobexRegisterDevAppEvent_Func = Function<welrobexRegisterDevAppEvent_Delegate>(dllHandle, "welrobexRegisterDevAppEvent");
            welrobexUnregisterDevAppEvent_Func = Function<welrobexUnregisterDevAppEvent_Delegate>(dllHandle, "welrobexUnregisterDevAppEvent");
        }

        /// <summary>
        /// Every delegate here is Cdecl, so on 32-bit x86 a mismatch with an export's real
        /// convention would unbalance the stack. welrobex_sdk_init takes api_version packed as
        /// major &lt;&lt; 16 | minor, so WELROBEX_API_VERSION's 3 and 3 give 196611. It fills
        /// version and result in place.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate WELROBEX_STATUS welrobex_sdk_init_Delegate(UInt64 api_version, ref welrobex_version version, ref welrobex_result result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate WELROBEX_STATUS welrobex_sdk_uninit_Delegate(ref welrobex_result result);
        /// <summary>
        /// Returns IntPtr instead of string. Marshalling a returned string would make the runtime
        /// free the native text, so the pointer is read instead, for example with
        /// getStringFromCharArray(IntPtr, len).
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate IntPtr welrobex_sdk_get_platform_error_Delegate(int platform_error);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DaltevikGetGWIDandPCI_Delegate(ref IntPtr cardData);
        /// <summary>
        /// The native side writes the card type into the StringBuilder, so the builder needs enough
        /// capacity before the call. Each ref bool is marshalled as a 4-byte Win32 BOOL by default.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate void DaltevikGetCardTypeGUI_Delegate(int bus, int dev, int fn, int num_cards, StringBuilder cardtype, ref bool isB4, ref UInt16 devId);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DaltevikGetNumPlatters_Delegate(int controller_id, ref int no_of_platters);
        /// <summary>
        /// Fills both uints of a DevNodeStatus passed by reference.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int welrobexGetCardStatus_Delegate(int id, ref DevNodeStatus status);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate DALTEVIK_STATUS DaltevikIsGwExist_Delegate(int id);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DaltevikIsDiskMgmtStuck_Delegate();
        /// <summary>
        /// check carries a DaltevikDiskStateAllowsConfig value as an int: 0 checks the whole card,
        /// 1 checks partition 1 online. gwName goes across as ANSI.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate int DaltevikDiskStateAllowsConfig_Delegate(string gwName, int partition, int check);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DaltevikGetFirmwareVersion_Delegate(int id, ref IntPtr gwRtlRev);
        /// <summary>
        /// card_data_buffer is a raw pointer, so the marshaller neither allocates nor copies it.
        /// The caller owns that memory and its size.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate int DaltevikQueryGatewayUserInformation_Delegate(string gw_name, IntPtr card_data_buffer);
        /// <summary>
        /// The three results come back through ref enums, each marshalled as its underlying int.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DaltevikGetHealthSummary_Delegate(IntPtr card_info, ref di_health_t health, ref di_card_details_t details, ref di_action_reqd_t action);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate WELROBEX_STATUS welrobex_drive_get_smart_stats_Delegate(int controller_id, int drive_id, ref welrobex_drive_smart_stats stats, ref welrobex_result result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate WELROBEX_STATUS welrobex_controller_is_mode_balanced_Delegate(int controller_id, ref welrobex_result result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate WELROBEX_STATUS welrobex_controller_set_bootable_Delegate(int controller_id, welrobex_boot_config config, bool persistent, ref welrobex_result result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate WELROBEX_STATUS welrobex_controller_config_drives_Delegate(int controller_id, int num_drives, welrobex_drive_mode mode, ref welrobex_result result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate WELROBEX_STATUS welrobex_drive_set_mode_Delegate(int controller_id, int drive_id, welrobex_drive_mode mode, ref welrobex_result result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate WELROBEX_STATUS welrobex_controller_factory_reset_Delegate(int controller_id, ref welrobex_result result);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        public delegate WELROBEX_STATUS welrobex_controller_extract_debug_log_Delegate(int controller_id, WELROBEX_LOGGING_LEVEL level, string data_dir, string temp_dir, ref welrobex_result result);
        /// <summary>
        /// Declared unsafe because the native side writes an address into addr through ref void*,
        /// so callers need an unsafe context.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public unsafe delegate int DaltevikInitBusFirmwareGUI_Delegate(int gw, int bus, int dev, int fn, ref void* addr);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate bool DaltevikUnmapDeviceGUI_Delegate(int gw, int bus, int dev, int fn);
        /// <summary>
        /// A raw caller-owned buffer, as with the gateway query above.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int DaltevikGetDriveList_Delegate(IntPtr disk_num_list);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 DaltevikGetMountedDrives_Delegate(UInt64 disk_num, ref UInt64 drives);
        /// <summary>
        /// size is passed by reference, so the function may read it and write it back; names is
        /// caller-owned memory.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 DaltevikGetVolumeNames_Delegate(UInt64 disk_num, ref Int32 size, Int32 count, IntPtr names);
        /// <summary>
        /// CharSet.Unicode marshals both StringBuilders as UTF-16, unlike the ANSI delegates.
        /// disk_len and csp_len travel next to them, so they should agree with the builders'
        /// capacities.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        public delegate Int32 DaltevikGetConcreteStorPoolInfo_Delegate(Int32 ctrl_id, Int32 drive_id, ref bool csp_usage, StringBuilder disk_name, Int32 disk_len, StringBuilder csp_name, Int32 csp_len);
        /// <summary>
        /// callback is a raw function pointer, as made from a welrobexRegisterDevAppEvent_CALLBACK
        /// delegate.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int welrobexRegisterDevAppEvent_Delegate(IntPtr callback, IntPtr context);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int welrobexUnregisterDevAppEvent_Delegate();
        /// <summary>
        /// The native side keeps only the raw pointer. The managed delegate behind it must
        /// therefore stay referenced until welrobexUnregisterDevAppEvent, or the garbage collector
        /// may free it while it is still registered.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void welrobexRegisterDevAppEvent_CALLBACK(IntPtr Context, WELROBEX_NOTIF_REASON Reason, UInt64 DevId);

        /// <summary>
        /// These fields are process-wide and stay null until SetDelegatesFunctionPointers assigns
        /// them. They hold pointers into the loaded module and are valid only while it stays
        /// loaded.
        /// </summary>
        public static welrobex_sdk_init_Delegate welrobex_sdk_init_Func;
        public static welrobex_sdk_uninit_Delegate welrobex_sdk_uninit_Func;
        public static welrobex_sdk_get_platform_error_Delegate welrobex_sdk_get_platform_error_Func;
        public static DaltevikGetGWIDandPCI_Delegate DaltevikGetGWIDandPCI_Func;
        public static DaltevikGetCardTypeGUI_Delegate DaltevikGetCardTypeGUI_Func;
        public static DaltevikGetNumPlatters_Delegate DaltevikGetNumPlatters_Func;
        public static welrobexGetCardStatus_Delegate welrobexGetCardStatus_Func;
        public static DaltevikIsGwExist_Delegate DaltevikIsGwExist_Func;
        public static DaltevikIsGwExist_Delegate DaltevikIsGwBusDeviceExist_Func;
        public static DaltevikIsDiskMgmtStuck_Delegate DaltevikIsDiskMgmtStuck_Func;
        public static DaltevikDiskStateAllowsConfig_Delegate DaltevikDiskStateAllowsConfig_Func;
        public static DaltevikGetFirmwareVersion_Delegate DaltevikGetFirmwareVersion_Func;
        public static DaltevikQueryGatewayUserInformation_Delegate DaltevikQueryGatewayUserInformation_Func;
        public static DaltevikGetHealthSummary_Delegate DaltevikGetHealthSummary_Func;
        public static welrobex_drive_get_smart_stats_Delegate welrobex_drive_get_smart_stats_Func;
        public static welrobex_controller_is_mode_balanced_Delegate welrobex_controller_is_mode_balanced_Func;
        public static welrobex_controller_set_bootable_Delegate welrobex_controller_set_bootable_Func;
        public static welrobex_controller_config_drives_Delegate welrobex_controller_config_drives_Func;
        public static welrobex_drive_set_mode_Delegate welrobex_drive_set_mode_Func;
        public static welrobex_controller_factory_reset_Delegate welrobex_controller_factory_reset_Func;
        public static welrobex_controller_extract_debug_log_Delegate welrobex_controller_extract_debug_log_Func;
        public static DaltevikInitBusFirmwareGUI_Delegate DaltevikInitBusFirmwareGUI_Func;
        public static DaltevikUnmapDeviceGUI_Delegate DaltevikUnmapDeviceGUI_Func;
        public static DaltevikGetDriveList_Delegate DaltevikGetDriveList_Func;
        public static DaltevikGetMountedDrives_Delegate DaltevikGetMountedDrives_Func;
        public static DaltevikGetVolumeNames_Delegate DaltevikGetVolumeNames_Func;
        public static DaltevikGetConcreteStorPoolInfo_Delegate DaltevikGetConcreteStorPoolInfo_Func;
        public static welrobexRegisterDevAppEvent_Delegate welrobexRegisterDevAppEvent_Func;
        public static welrobexUnregisterDevAppEvent_Delegate welrobexUnregisterDevAppEvent_Func;

        #endregion

        #region The SDK's types (the card-info structs as the Firmware Update Tool declares them)

        /// <summary>
        /// Sets the length of every per-partition inline array in the card-info struct. The public
        /// aliases equal it, so changing it changes the marshalled layout, which must still match
        /// the native one.
        /// </summary>
        private const int MAX_PARTITIONS = 16;
        internal const int WELROBEX_REASON_MAX_LEN = 255;
        internal const int WELROBEX_SW_VERSION_LEN = 255;
        public const int DEFAULT_DATA_COLLECTION_API_STR_LENGTH = 128;
        public const int WELROBEX_MAX_PARTITIONS_PER_GATEWAY = MAX_PARTITIONS;
        public const int MAX_PARTITIONS_PER_CARD = MAX_PARTITIONS;
        public const int MAX_NUM_DB_PER_GATEWAY = MAX_PARTITIONS;
        /// <summary>
        /// A value that the DLL did not supply is represented as -1.
        /// </summary>
        public const int INVALID_DATA_FROM_FMDLL_API = -1;
        // SDK API version 3.3, as the Firmware Update Tool asks for it
        public const UInt64 WELROBEX_API_VERSION = 3 << 16 | 3;

        /// <summary>
        /// Fields must mirror the native struct in order and type. With default packing the
        /// marshaller adds natural alignment: version, gw and num_zones end at byte 6, so
        /// temperature starts at offset 8.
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
            public UInt64 latest_fw_revision;
            public UInt32 rom_svn_rev;
            public UInt32 bootable;

            /// <summary>
            /// ByValArray with the Ansi charset gives 128 one-byte characters inline. They are
            /// turned into text with getStringFromCharArray(card_health, 128), which stops at the
            /// first NUL.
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

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public char[] vendor_spec;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] product_iden;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
            public char[] cfi;

            /// <summary>
            /// Inline arrays hold exactly SizeConst elements, so PtrToStructure always produces 16
            /// entries here whatever the card reports.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PARTITIONS)]
            public part_info_t[] parts;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PARTITIONS)]
            public db_info_t[] db_info;
            /// <summary>
            /// 512 UInt64 values, 4096 bytes inline, for each of the two RAID-group arrays.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
            public UInt64[] rd_only_raid_group;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
            public UInt64[] multi_failure_raid_group;
            public driver_uptime_t driver_uptime;
            public flash_info_s flash_info;
            public daltevik_pci_status_s pci_status;
            public daltevik_pci_id_s pci_id;
        };
        /// <summary>
        /// Starts at 1, so a zeroed field has no named member and prints as 0.
        /// </summary>
        public enum welrobex_temp_status_t
        {
            WELROBEX_TEMP_SAFE = 1,
            WELROBEX_TEMP_ATTN
        };

        /// <summary>
        /// Has no StructLayout attribute, but C# structs default to sequential layout with the Ansi
        /// charset. Its char arrays therefore marshal like those of the enclosing struct.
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
        /// One entry of db_info; the same layout rules apply as for part_info_t.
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
        /// Seven data bytes plus alignment_dummy make 8 bytes, so the next struct begins on an
        /// 8-byte boundary.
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

        public struct daltevik_pci_id_s
        {
            public UInt16 vendor;
            public UInt16 device;
            public UInt16 subsystem_vendor;
            public UInt16 subsystem_device;
            public byte revision;

            /// <summary>
            /// Four UInt16 fields (8 bytes) plus revision plus these 3 bytes make 12, a multiple of
            /// 4.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public byte[] alignment_dummy;
        };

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
        /// Values run from 1 (DI_CRITICAL) to 5 (DI_UNKNOWN), so 0 has no name here either.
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
            /// Each value is a single bit. Without [Flags], a combination such as 0x1000 | 0x2000
            /// has no name, and ToString prints the number.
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
        /// Pack = 1 removes padding, so the struct is 8 + 255 = 263 bytes, with sw_version right
        /// after sdk_version.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public unsafe struct welrobex_version
        {
            public UInt64 sdk_version;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = WELROBEX_SW_VERSION_LEN)]
            public char[] sw_version;
        }

        /// <summary>
        /// Packed the same way, 4 + 255 = 259 bytes. reason is read with
        /// getStringFromCharArray(reason, WELROBEX_REASON_MAX_LEN).
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public unsafe struct welrobex_result
        {
            public int platform_error;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = WELROBEX_REASON_MAX_LEN)]
            public char[] reason;
        }

        /// <summary>
        /// Values count up from 0 without gaps, so WELROBEX_STATUS_PLATFORM_ERROR is 17. They must
        /// match the DLL's numbering, and inserting a member would shift every member after it.
        /// </summary>
        public enum WELROBEX_STATUS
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

        public enum di_card_details_t
        {
            DI_CARD_DETAILS_GOOD = 0,
            DI_CARD_DETAILS_MISSING_FLASH_SLICES,
            DI_CARD_DETAILS_CANNOT_ACCESS_FLASH_MODULES,
            DI_CARD_DETAILS_CARD_FROZEN,
            DI_CARD_DETAILS_SHUTDOWN_HIGH_TEMP,
            DI_CARD_DETAILS_TEMP_THRESHOLD_EXCEEDED,
            DI_CARD_DETAILS_ADMIN_OFFLINE,
            DI_CARD_DETAILS_PARTITION_STATE_NOT_READY,
            DI_CARD_DETAILS_LOW_FLASH_RESERVES,
            DI_CARD_DETAILS_LOW_REMAINING_LIFE,
            DI_CARD_DETAILS_UNKNOWN,
            DI_CARD_DETAILS_FIRMWARE_MISMATCH,
            DI_CARD_DETAILS_UNRECOVERABLE_DPP_RAID_ERROR,
        };

        public enum di_action_reqd_t
        {
            DI_ACTION_REQD_GOOD = 0,
            DI_ACTION_REQD_CAPTUREDIAGS_REPLACE,
            DI_ACTION_REQD_RUNDIAGS_SEND2SUPPORT,
            DI_ACTION_REQD_CAPTUREDIAGS_REPLACE_REBOOT,
            DI_ACTION_REQD_IMPAIRFLOW_BIOS_FANSPEED_DIFFPCISLOT,
            DI_ACTION_REQD_RUNRESTART,
            DI_ACTION_REQD_PLANREPLACE,
            DI_ACTION_REQD_UPDATECTRLRFW,
            DI_ACTION_REQD_INSTALL_UPDATEDDRIVER_UTILS,
            DI_ACTION_REQD_INSTALL_ADDL_DRAM,
            DI_ACTION_REQD_CONTACTSUPPORT,
            DI_ACTION_REQD_FIRMWRE_UPDATE,
        };

        public struct welrobex_drive_smart_stats
        {
            public UInt64 total_reported_ue;
        };

        public enum welrobex_boot_config
        {
            WELROBEX_BOOTABLE_UNSPECIFIED = 0,
            WELROBEX_BOOTABLE_ENABLE,
            WELROBEX_BOOTABLE_DISABLE,
        };

        public enum welrobex_drive_mode
        {
            WELROBEX_MODE_MAX_CAPACITY = 0,
            WELROBEX_MODE_MAX_PERFORMANCE,
        };

        public enum WELROBEX_LOGGING_LEVEL
        {
            WELROBEX_DEBUGLOG_NORMAL = 0,
            WELROBEX_DEBUGLOG_VERBOSE,
        };

        public enum WELROBEX_NOTIF_REASON
        {
            WELROBEX_NOTIF_DEV_ARRIVAL = 0,
            WELROBEX_NOTIF_DEV_REMOVAL,
            WELROBEX_NOTIF_DEV_CHANGE,
            WELROBEX_NOTIF_INTERNAL_ERROR,
        };

        /// <summary>
        /// Zero means success here, while in DALTEVIK_RESULT below zero means failure, so each
        /// return value must be compared against its own enum.
        /// </summary>
        public enum DALTEVIK_STATUS
        {
            DALTEVIK_RUNTIME_SUCCESS = 0,
            DALTEVIK_RUNTIME_FAILURE,
        };

        public enum DALTEVIK_RESULT
        {
            DALTEVIK_FAILURE = 0,
            DALTEVIK_SUCCESS = 1,
        };

        // What DaltevikDiskStateAllowsConfig checks: the whole card, or one partition
        public enum DaltevikDiskStateAllowsConfig
        {
            daltevik_total_gw = 0,
            daltevik_partition_1_online = 1,
        };

        /// <summary>
        /// Two uints in sequence, 8 bytes, filled by welrobexGetCardStatus.
        /// </summary>
        public struct DevNodeStatus
        {
            public uint statusCode;
            public uint problemCode;
        }

        /// <summary>
        /// Used only on the managed side. ColorCodingForTemperature maps it to a colour, and
        /// anything not SAFE or ATTENTION gets grey.
        /// </summary>
        public enum TemperatureStatusEnum
        {
            SAFE,
            ATTENTION,
            UNKNOWN,
        };

        #endregion

        #region Texts

        public const string GOOD_STATUS_STR = "Good";
        public const string WARNING_STATUS_STR = "Warning";
        public const string Critical_STATUS_STR = "Critical";
        public const string OFFLINE_STATUS_STR = "Offline";
        public const string DISABLED_STATUS_STR = "Disabled";
        public const string UNKNOWN_STATUS_STR = "Unknown";
        public const string NEEDS_FW_MIGRATION_STR = "Needs Firmware Migration";
        public const string NotAvailable = "N/A";

        public const string ADMIN_OFFLINE_STR = "Admin Offline";
        public const string MODE_BALANCED_STR = "Balanced";
        public const string MODE_MAX_CAPACITY_STR = "Maximum Capacity";
        public const string MODE_MAX_PERFORMANCE_STR = "Maximum Performance";
        public const string NO_VOLUME_STR = "No Volume";

        public const string ERROR_VOLUME_MOUNTED_STR = "The device has a mounted volume. Remove its drive letters and mounted folders (Disk Management) and retry.";
        public const string ERROR_MEDIA_OFFLINE_STR = "The device is offline. Bring its disk online (Disk Management) and retry.";
        public const string ERROR_STORAGEPOOL_MOUNTED_STR = "A disk of the device has been added to a Storage Pool. Back up its data, remove the disk from the Storage Pool and retry.";
        public const string ERROR_SYSTEM_DM_STUCK_STR = "At least one device is in FREEZE or READ-ONLY state and the disk manager is not responding. Restart the system to recover.";
        public const string SYSTEM_NEEDS_ATTENTION = "At least one device needs attention. Select it to see its state details and the action required.";
        public const string INFO_DEVICES_TOBE_REFRESHED = "The devices of the system have changed. All devices will be refreshed.";

        public const string DI_ACTION_REQD_GOOD_STR = "None";
        public const string DI_ACTION_REQD_CAPTUREDIAGS_REPLACE_STR = "Generate diagnostics and replace the device.";
        public const string DI_ACTION_REQD_RUNDIAGS_SEND2SUPPORT_STR = "Generate diagnostics and send them to support.";
        public const string DI_ACTION_REQD_IMPAIRFLOW_BIOS_FANSPEED_DIFFPCISLOT_STR = "Check the air flow: raise the fan speed in the BIOS or move the device to another PCIe slot.";
        public const string DI_ACTION_REQD_RUNRESTART_STR = "Restart the system.";
        public const string DI_ACTION_REQD_PLANREPLACE_STR = "Plan to replace the device.";
        public const string DI_ACTION_REQD_UPDATECTRLRFW_STR = "Update the controller firmware.";
        public const string DI_ACTION_REQD_INSTALL_UPDATEDDRIVER_UTILS_STR = "Install the updated driver and utilities.";
        public const string DI_ACTION_REQD_INSTALL_ADDL_DRAM_STR = "Install additional system memory (DRAM).";
        public const string DI_ACTION_REQD_CONTACTSUPPORT_STR = "Contact support.";
        /// <summary>
        /// Ends in a space so that a revision number can be appended directly.
        /// </summary>
        public const string DI_ACTION_REQD_FIRMWARE_UPDATE_STR = "Update the firmware to revision ";

        public const string DI_CARD_DETAILS_GOOD_STR = "The device is working normally.";
        public const string DI_CARD_DETAILS_MISSING_FLASH_SLICES_STR = "Flash slices of the device are missing.";
        public const string DI_CARD_DETAILS_CANNOT_ACCESS_FLASH_MODULES_STR = "The flash modules of the device cannot be accessed.";
        public const string DI_CARD_DETAILS_CARD_FROZEN_STR = "The device is frozen.";
        public const string DI_CARD_DETAILS_SHUTDOWN_HIGH_TEMP_STR = "The device was shut down: its temperature was too high.";
        public const string DI_CARD_DETAILS_TEMP_THRESHOLD_EXCEEDED_STR = "The temperature of the device exceeds its warning threshold.";
        public const string DI_CARD_DETAILS_ADMIN_OFFLINE_STR = "The device has been taken offline by the administrator.";
        public const string DI_CARD_DETAILS_PARTITION_STATE_NOT_READY_STR = "A partition of the device is not ready.";
        public const string DI_CARD_DETAILS_LOW_FLASH_RESERVES_STR = "The flash reserves of the device are low.";
        public const string DI_CARD_DETAILS_LOW_REMAINING_LIFE_STR = "The remaining life of the device is low.";
        public const string DI_CARD_DETAILS_UNKNOWN_STR = "The state of the device is unknown.";
        public const string DI_CARD_DETAILS_UNRRECOVERABLE_DPP_RAID_STR = "The device has an unrecoverable data protection (RAID) error.";

        // The state details and action required of the card whose information was read last
        public static string CARD_action_reqd_str = DI_ACTION_REQD_GOOD_STR;
        public static string CARD_card_details_str = DI_CARD_DETAILS_GOOD_STR;

        // false while a refresh is asked from the system view: its warnings are shown then
        public static bool refreshFromCard = false;
        // held while a device-change notification is handled
        public static Mutex autoRefreshMutex;

        #endregion

        #region Card names: welrobex + the gateway letters (0 a, 25 z, 26 aa), as the Firmware Update Tool names them

        /// <summary>
        /// Adds no checks of its own; the letters come entirely from FirmwareUtility's mapping.
        /// </summary>
        public static string cardCharNameFromGW(int gw)
        {
            return FirmwareUtility.DaltevikFirmwareMigrate.DaltevikGwIdToName(gw);
        }

        public static string cardNameFromGW(int gw)
        {
            // Gateway 0 becomes "welrobexa", following the mapping in the region heading.
            return "welrobex" + cardCharNameFromGW(gw);
        }

        /// <summary>The gateway id of a card name (welrobexa is 0), or -1.</summary>
        public static int cardGWFromName(string name)
        {
            // The prefix test is case-sensitive, so "Welrobexa" is passed whole to the converter.
            // A null name throws NullReferenceException. "welrobexaa" becomes "aa", which the
            // mapping gives as 26.
            string letters = name.StartsWith("welrobex") ? name.Substring("welrobex".Length) : name;
            return FirmwareUtility.DaltevikFirmwareMigrate.DaltevikGwNameToId(letters);
        }

        #endregion

        #region Formatting

        /// <summary>
        /// Copies characters until it meets the first NUL, len, or the array's end, whichever comes
        /// first; a null array gives "". For {'G','o','o','d','\0',...} and len 128 it returns
        /// "Good".
        /// </summary>
        public static string getStringFromCharArray(char[] pArray, int len)
        {
            StringBuilder str = new StringBuilder();
            for (int i = 0; pArray != null && i < len && i < pArray.Length && pArray[i] != '\0'; i++)
                str.Append(pArray[i]);
            return str.ToString();
        }

        public static string getStringFromCharArray(IntPtr pArray, int len)
        {
            // A zero pointer gives an empty string. Otherwise the native text is read up to its
            // NUL terminator, so the buffer must be NUL-terminated.
            string str = pArray == IntPtr.Zero ? string.Empty : Marshal.PtrToStringAnsi(pArray);
            // The length limit is applied after reading: for "ABCDEF" and len 4 it returns "ABCD".
            return str.Length > len ? str.Substring(0, len) : str;
        }

        // bytes to GB (1000 * 1000 * 1000 bytes)
        public static ulong covertNumberToGBNumber(ulong bytes)
        {
            // Uses decimal gigabytes and integer division, which truncates: 1,999,999,999,999
            // bytes gives 1999, and anything below 10^9 gives 0.
            return bytes / 1000000000UL;
        }

        public static string covertNumberToGBStrWithComma(ulong bytes)
        {
            // 3,200,000,000,000 bytes gives 3200, formatted as "3,200 GB" with the current
            // culture's group separator.
            return covertNumberToGBNumber(bytes).ToString("#,##0") + " GB";
        }

        public static string lifeDisplayFormat(double percent)
        {
            // Two decimals with rounding, for example 97.456 becomes "97.46", using the current
            // culture's decimal separator.
            return percent.ToString("0.00");
        }

        public static bool welrobex_is_drive_ready(string state)
        {
            // Leading blanks are trimmed and case is ignored, so " ready" is true. "NOT READY" is
            // false because it does not begin with READY, and null is false.
            return state != null && state.Trim().StartsWith("READY", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Whether the controller firmware is the one this package brings for the device: the images that
        /// the Firmware Update Tool flashes (61033 for a one-platter 0x40 card, 67445 for the others).
        /// </summary>
        public static bool isFirmwareVersionCurrent(int firmware, int pciDevID, int num_platters)
        {
            // A 0x40 card with 1 platter needs at least 61033. The same card with 2 platters, or
            // any other device id, needs 67445.
            int current = (pciDevID == 0x40 && num_platters == 1) ? 61033 : 67445;
            // Any firmware at or above the threshold counts as current: 61033 passes for the
            // one-platter 0x40 card but fails for the others.
            return firmware >= current;
        }

        #endregion

        #region Colours

        public static Color ColorCodingForStatus(string status)
        {
            // Null becomes empty, and upper-casing makes every test below case-insensitive.
            string s = (status ?? string.Empty).ToUpperInvariant();
            // Checked first, so "Not Ready" turns yellow before the READY test below can match it,
            // and "Warning" wins over other words in the same text.
            if (s.Contains("NOT READY") || s.Contains("WARNING"))
                return Color.Yellow;
            // "READY" only matches at the start, while "GOOD" matches anywhere. A text with both
            // GOOD and CRITICAL turns green, because this test comes first.
            if (s.Contains("GOOD") || s.StartsWith("READY"))
                return Color.LightGreen;
            // "Read Only", "Error" and "Failed" all land here, as red.
            if (s.Contains("CRITICAL") || s.Contains("READ ONLY") || s.Contains("ERROR") || s.Contains("FAIL"))
                return Color.Red;
            // "Admin Offline", "Disabled" and "Needs Firmware Migration" all turn orange.
            if (s.Contains("OFFLINE") || s.Contains("DISABLED") || s.Contains("MIGRATION"))
                return Color.Orange;
            // Empty, null and unrecognised texts such as "Unknown" fall through to grey.
            return Color.LightGray;
        }

        public static Color ColorCodingForTemperature(TemperatureStatusEnum status)
        {
            switch (status)
            {
                case TemperatureStatusEnum.SAFE:
                    return Color.LightGreen;
                case TemperatureStatusEnum.ATTENTION:
                    return Color.Orange;
                default:
                    return Color.LightGray;
            }
        }

        public static Color ColorCodingForTempThrottle(string throttle)
        {
            // The test is case-sensitive and anchored at the start, so "Inactive", "active" and
            // null all give light green.
            return (throttle ?? string.Empty).StartsWith("Active") ? Color.Orange : Color.LightGreen;
        }

        #endregion

        #region OEM branding (the snap-in's resources)

        public static string getOEMVendorName()
        {
            // These values come from the snap-in's resource file, so rebranding means changing
            // resources rather than code.
            return Properties.Resources.Vendor;
        }

        public static string getOEMProductName()
        {
            return Properties.Resources.Product;
        }

        public static Image getOEMLogoImage()
        {
            return Properties.Resources.DalvarexNameLogo;
        }

        public static string getOEMCompanyURL()
        {
            return Properties.Resources.CompanyURL;
        }

        public static string getOEMCompanySupportURL()
        {
            return Properties.Resources.SupportURL;
        }

        #endregion

        #region This system

        public static string getComputerName()
        {
            return Environment.MachineName;
        }

        // The properties of the first instance of a WMI class, as the Firmware Update Tool asks WMI
        private static ManagementBaseObject wmiObject(string wmiClass)
        {
            // A WQL select * on the class. Returning from inside the foreach ends the loop at the
            // first instance, and the using block disposes the searcher either way.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from " + wmiClass))
                foreach (ManagementBaseObject mo in searcher.Get())
                    return mo;
            // Reached only when the class has no instances. Callers then show UNKNOWN_STATUS_STR.
            return null;
        }

        public static string getWindowEdition()
        {
            ManagementBaseObject os = wmiObject("Win32_OperatingSystem");
            if (os == null)
                return UNKNOWN_STATUS_STR;
            // Convert.ToString turns a missing value into "", so a null CSDVersion leaves no
            // suffix below.
            string edition = Convert.ToString(os["Caption"]).Trim();
            string servicePack = Convert.ToString(os["CSDVersion"]);
            if (!string.IsNullOrEmpty(servicePack))
                edition += ". " + servicePack;
            // A caption C, service pack S and build B give "C. S, Build B", or "C, Build B"
            // without a service pack.
            return edition + ", Build " + os["BuildNumber"];
        }

        public static string getProcessorInfo()
        {
            ManagementBaseObject cpu = wmiObject("Win32_Processor");
            if (cpu == null)
                return UNKNOWN_STATUS_STR;
            // Gives the processor's trimmed Name followed by its logical processor count, for
            // example "… (8 processors)".
            return Convert.ToString(cpu["Name"]).Trim() + " (" + cpu["NumberOfLogicalProcessors"] + " processors)";
        }

        public static string getInstalledMemory()
        {
            ManagementBaseObject system = wmiObject("Win32_ComputerSystem");
            if (system == null)
                return UNKNOWN_STATUS_STR;
            // Unlike card capacities, memory is counted in binary gigabytes: 8,321,499,136 bytes
            // is exactly 7.75.
            double gb = Convert.ToUInt64(system["TotalPhysicalMemory"]) / (1024.0 * 1024 * 1024);
            // Math.Round rounds midpoints to even by default, so 7.75 shows as "8 GB" and 2.5
            // would show as "2 GB".
            return Math.Round(gb) + " GB";
        }

        // The version of the card driver's file (drivers\vgcm.sys, the service the Firmware Update Tool configures)
        public static string getDriverVersionFromFile()
        {
            // Builds the path under the system directory's drivers folder.
            string driver = Path.Combine(Path.Combine(Environment.SystemDirectory, "drivers"), "vgcm.sys");
            // A missing file gives "unknown" in lower case, unlike the capitalised text the WMI
            // helpers return.
            if (!File.Exists(driver))
                return UNKNOWN_STATUS_STR.ToLower();
            // Reads the version resource of the file. FileVersion may be null when the file has no
            // version information.
            return FileVersionInfo.GetVersionInfo(driver).FileVersion;
        }

        #endregion

        #region Paths: the Firmware Update Tool, the utilities and the help file are beside the snap-in

        private static string snapinDirectory()
        {
            // Resolves to the folder of the loaded snap-in assembly, wherever it is installed.
            return Path.GetDirectoryName(typeof(Common).Assembly.Location);
        }

        public static string getPathToFWMigrationTool()
        {
            return Path.Combine(snapinDirectory(), "FirmwareUtility.exe");
        }

        public static string getPathToUtilsDir()
        {
            // Ends with the separator so callers can append a file name directly.
            return snapinDirectory() + Path.DirectorySeparatorChar;
        }

        public static string helpFileName()
        {
            // The file name is built from the branding resources as "<Vendor> <Product> Help.chm",
            // so changing either resource changes the help file that is looked for.
            return Path.Combine(snapinDirectory(), getOEMVendorName() + " " + getOEMProductName() + " Help.chm");
        }

        public static void showSnapinHelp(Form parent)
        {
            // Opens the CHM at the topic page welrobex-snapin.htm, owned by the given form.
            Help.ShowHelp(parent, helpFileName(), HelpNavigator.Topic, "welrobex-snapin.htm");
        }

        #endregion

        #region Messages and logs

        public static void showErrorOwner(IWin32Window owner, string message, string caption)
        {
            MessageBox.Show(owner, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void showError(IWin32Window owner, string message, string caption)
        {
            // Only forwards to showErrorOwner; both give the same error box.
            showErrorOwner(owner, message, caption);
        }

        public static void showErrorCallingAPIOwner(IWin32Window owner, string caption, string apiName)
        {
            // Tells the user which SDK call failed, for example "Unable to get the state of the
            // device: DaltevikGetHealthSummary failed."
            showErrorOwner(owner, "Unable to get the state of the device: " + apiName + " failed.", caption);
        }

        public static void showWin32ErrorOwner(IWin32Window owner, string caption, int error)
        {
            // Win32Exception supplies the system's text for the code, so 5 shows the access-denied
            // message followed by " (error 5)".
            showErrorOwner(owner, new Win32Exception(error).Message + " (error " + error + ")", caption);
        }

        public static void showWarning(string message, string caption)
        {
            // Has no owner window, unlike the error helpers, so the box is not tied to a form.
            MessageBox.Show(message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void logToResults(string line)
        {
            // Trace.WriteLine is compiled only when TRACE is defined, and the output goes to the
            // configured listeners, such as the debugger output. The prefix marks which lines come
            // from the snap-in.
            Trace.WriteLine("welrobex-snapin: " + line);
        }

        public static void DaltevikSetEventLog(string message, EventLogEntryType logEntryType)
        {
            // Hands the message and entry type to FirmwareUtility, so event-log entries from the
            // snap-in and the firmware tool are written the same way.
            FirmwareUtility.DaltevikFirmwareMigrate.DaltevikSetEventLog(message, logEntryType);
        }

        #endregion
    }
}
