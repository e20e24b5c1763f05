/*
 * Holds what the update tool knows about one card and its beacon. The constructor sets the
 * identity fields once, and the getters only read them. Every "old" firmware slot starts at
 * DaltevikFirmwareMigrate.NoFirmwareVersion, and every "old" file slot starts empty, until a
 * caller sets them. The new-version and new-file lists are filled in place through their getters.
 * Beacon pairs a card's on or off state with the grid cell that blinks for it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FirmwareUtility
{
    /// <summary>
    /// A card as the Firmware Update Tool lists it: where it sits on the PCI bus, its current
    /// firmware and the firmware images it can be updated or downgraded to.
    /// </summary>
    public class Card
    {
        private string name;
        private int bus;
        private int device;
        private int function;
        private UInt16 deviceId;
        private string status;
        /// <summary>
        /// Both lists are created with the object and never replaced, so NewRTLVersion and
        /// NewRTLFile never return null and callers add to these same instances.
        /// </summary>
        private List<string> newRTLVersion = new List<string>();
        private List<string> newRTLFile = new List<string>();

        public Card(string name, int bus, int device, int function, string cardType, ulong ctrlrRTLVersion,
                    uint flashRTLVersion, UInt16 deviceId, bool beacon, string status)
        {
            this.name = name;
            this.bus = bus;
            this.device = device;
            this.function = function;
            this.deviceId = deviceId;
            this.status = status;
            Beacon = beacon;
            // The controller version is kept as its decimal text, so 1234 becomes "1234".
            CtrlrRTLVersion = Convert.ToString(ctrlrRTLVersion);
            // Every version slot starts at the no-firmware marker and every file slot starts at
            // empty text, so a slot that is never filled reads as "no firmware" and not as null.
            OldRTLVersionNonBoot = DaltevikFirmwareMigrate.NoFirmwareVersion;
            OldRTLVersionBootSP = DaltevikFirmwareMigrate.NoFirmwareVersion;
            OldRTLVersionBootSP2 = DaltevikFirmwareMigrate.NoFirmwareVersion;
            OldRTLVersion18Pkg = DaltevikFirmwareMigrate.NoFirmwareVersion;
            OldRTLVersionNoDecc = DaltevikFirmwareMigrate.NoFirmwareVersion;
            OldRTLFileNonBoot = string.Empty;
            OldRTLFileBootSP = string.Empty;
            OldRTLFile18Pkg = string.Empty;
            OldRTLFileNoDecc = string.Empty;
        }

        public string Name { get { return name; } }
        public int Bus { get { return bus; } }
        public int Device { get { return device; } }
        public int Function { get { return function; } }
        public UInt16 DeviceId { get { return deviceId; } }
        public string Status { get { return status; } }
        public bool Beacon { get; set; }
        /// <summary>
        /// Platter, PCI and OptRomFilename are not set by the constructor, so they stay at 0 or
        /// null until a caller assigns them.
        /// </summary>
        public uint Platter { get; set; }
        public string PCI { get; set; }

        public string CtrlrRTLVersion { get; set; }
        public List<string> NewRTLVersion { get { return newRTLVersion; } }
        public List<string> NewRTLFile { get { return newRTLFile; } }

        public string OldRTLVersionNonBoot { get; set; }
        public string OldRTLFileNonBoot { get; set; }
        public string OldRTLVersionBootSP { get; set; }
        public string OldRTLVersionBootSP2 { get; set; }
        public string OldRTLFileBootSP { get; set; }
        public string OldRTLVersion18Pkg { get; set; }
        public string OldRTLFile18Pkg { get; set; }
        public string OldRTLVersionNoDecc { get; set; }
        public string OldRTLFileNoDecc { get; set; }

        public string OptRomFilename { get; set; }
    }

    /// <summary>
    /// A card's beacon: whether it is on, and the grid cell that blinks while it is.
    /// </summary>
    public class Beacon
    {
        public Beacon(bool value)
        {
            Value = value;
        }

        public bool Value { get; set; }
        public DataGridCell BlinkCell { get; set; }
    }
}
