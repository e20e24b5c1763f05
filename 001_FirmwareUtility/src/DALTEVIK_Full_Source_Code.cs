namespace FirmwareUtility.Properties
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal class Resources
    {
        private static System.Globalization.CultureInfo resourceCulture;
        private static System.Resources.ResourceManager resourceMan;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static Bitmap renrilio_info_logo
        {
            get
            {
                object obj2 = ResourceManager.GetObject("renrilio_info_logo", resourceCulture);
                return (Bitmap)obj2;
            }
        }

        internal static Bitmap RenrilioHorLogo
        {
            get
            {
                object obj2 = ResourceManager.GetObject("RenrilioHorLogo", resourceCulture);
                return (Bitmap)obj2;
            }
        }

        internal static Icon RenrilioLogo
        {
            get
            {
                object obj2 = ResourceManager.GetObject("RenrilioLogo", resourceCulture);
                return (Icon)obj2;
            }
        }

        internal static string Major_Ver
        {
            get
            {
                return ResourceManager.GetString("Major_Ver", resourceCulture);
            }
        }

        internal static string Minor_Ver
        {
            get
            {
                return ResourceManager.GetString("Minor_Ver", resourceCulture);
            }
        }

        internal static string Product
        {
            get
            {
                return ResourceManager.GetString("Product", resourceCulture);
            }
        }

        internal static string ProductPnpId
        {
            get
            {
                return ResourceManager.GetString("ProductPnpId", resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    ResourceManager manager = new ResourceManager("FirmwareUtility.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = manager;
                }
                return resourceMan;
            }
        }

        internal static Bitmap Dalvetia_info_logo
        {
            get
            {
                object obj2 = ResourceManager.GetObject("Dalvetia_info_logo", resourceCulture);
                return (Bitmap)obj2;
            }
        }

        internal static Bitmap DalvetiaHorLogo
        {
            get
            {
                object obj2 = ResourceManager.GetObject("DalvetiaHorLogo", resourceCulture);
                return (Bitmap)obj2;
            }
        }

        internal static Icon DalvetiaLogo
        {
            get
            {
                object obj2 = ResourceManager.GetObject("DalvetiaLogo", resourceCulture);
                return (Icon)obj2;
            }
        }

        internal static string Vendor
        {
            get
            {
                return ResourceManager.GetString("Vendor", resourceCulture);
            }
        }

        internal static string VendorCompany
        {
            get
            {
                return ResourceManager.GetString("VendorCompany", resourceCulture);
            }
        }

        internal static Bitmap daltevik_info_button
        {
            get
            {
                object obj2 = ResourceManager.GetObject("daltevik_info_button", resourceCulture);
                return (Bitmap)obj2;
            }
        }

        internal static Bitmap daltevik_info_logo
        {
            get
            {
                object obj2 = ResourceManager.GetObject("daltevik_info_logo", resourceCulture);
                return (Bitmap)obj2;
            }
        }

        internal static Bitmap DaltevikHorLogo
        {
            get
            {
                object obj2 = ResourceManager.GetObject("DaltevikHorLogo", resourceCulture);
                return (Bitmap)obj2;
            }
        }

        internal static Icon DaltevikLogo
        {
            get
            {
                object obj2 = ResourceManager.GetObject("DaltevikLogo", resourceCulture);
                return (Icon)obj2;
            }
        }
    }
}

namespace FirmwareUtility
{
    using System;

    public delegate void CheckBoxClickedHandler(bool state);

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
