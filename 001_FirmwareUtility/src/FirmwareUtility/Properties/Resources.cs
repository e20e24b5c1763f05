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
                object obj = ResourceManager.GetObject("renrilio_info_logo", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap RenrilioHorLogo
        {
            get
            {
                object obj = ResourceManager.GetObject("RenrilioHorLogo", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Icon RenrilioLogo
        {
            get
            {
                object obj = ResourceManager.GetObject("RenrilioLogo", resourceCulture);
                return (Icon)obj;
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
                object obj = ResourceManager.GetObject("Dalvetia_info_logo", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap DalvetiaHorLogo
        {
            get
            {
                object obj = ResourceManager.GetObject("DalvetiaHorLogo", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Icon DalvetiaLogo
        {
            get
            {
                object obj = ResourceManager.GetObject("DalvetiaLogo", resourceCulture);
                return (Icon)obj;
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
                object obj = ResourceManager.GetObject("daltevik_info_button", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap daltevik_info_logo
        {
            get
            {
                object obj = ResourceManager.GetObject("daltevik_info_logo", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Bitmap DaltevikHorLogo
        {
            get
            {
                object obj = ResourceManager.GetObject("DaltevikHorLogo", resourceCulture);
                return (Bitmap)obj;
            }
        }

        internal static Icon DaltevikLogo
        {
            get
            {
                object obj = ResourceManager.GetObject("DaltevikLogo", resourceCulture);
                return (Icon)obj;
            }
        }
    }
}
