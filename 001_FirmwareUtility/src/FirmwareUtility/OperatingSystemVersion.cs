namespace FirmwareUtility
{
    using System;

    public enum OSArchitecture
    {
        x64 = 1,
        x86 = 0
    }

    public enum OSBuildNumber
    {
        None = 0,
        Win2000SP4 = 0x893,
        Win2003SP1 = 0xece,
        WinXPSP2 = 0xa28
    }

    public enum OSPlatformId
    {
        Win32NT = 2,
        Win32s = 0,
        Win32Windows = 1,
        WinCE = 3
    }

    public enum OSProductType
    {
        DomainController = 2,
        Invalid = 0,
        Server = 3,
        Workstation = 1
    }

    [Flags]
    public enum OSSuites
    {
        Blade = 0x400,
        BackOffice = 4,
        Communications = 8,
        Datacenter = 0x80,
        EmbeddedNT = 0x40,
        EmbeddedRestricted = 0x800,
        Enterprise = 2,
        None = 0,
        Personal = 0x200,
        SingleUserTS = 0x100,
        SmallBusiness = 1,
        SmallBusinessRestricted = 0x20,
        Terminal = 0x10
    }

    /// <summary>
    /// The version of the running operating system (6.1 is Windows 7 / Server 2008 R2).
    /// </summary>
    public class OperatingSystemVersion
    {
        private int osMajorVersion;
        private int osMinorVersion;

        private OperatingSystemVersion(Version version)
        {
            osMajorVersion = version.Major;
            osMinorVersion = version.Minor;
        }

        public static OperatingSystemVersion Current
        {
            get { return new OperatingSystemVersion(Environment.OSVersion.Version); }
        }

        public int OSMajorVersion
        {
            get { return osMajorVersion; }
        }

        public int OSMinorVersion
        {
            get { return osMinorVersion; }
        }
    }

    public enum OSVersion
    {
        Vista = 11,
        Win7 = 14,
        Win8 = 15,
        Win2000 = 6,
        Win2003 = 8,
        Win2008 = 12,
        Win2008R2 = 13,
        Win2012 = 0x10,
        Win2012R2 = 0x11,
        Win32s = 0,
        Win95 = 1,
        Win98 = 2,
        WinCE = 10,
        WinME = 3,
        WinNT351 = 4,
        WinNT4 = 5,
        WinXP = 7,
        WinXPx64 = 9
    }
}
