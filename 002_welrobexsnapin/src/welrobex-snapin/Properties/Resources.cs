namespace fenbeTor.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    /// <summary>The snap-in's resources (Resources.resx): the vendor's logo and the OEM strings.</summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture { get; set; }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new ResourceManager("fenbeTor.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static Bitmap DalvarexNameLogo
        {
            get { return (Bitmap)ResourceManager.GetObject("DalvarexNameLogo", Culture); }
        }

        internal static string Vendor
        {
            get { return ResourceManager.GetString("Vendor", Culture); }
        }

        internal static string Product
        {
            get { return ResourceManager.GetString("Product", Culture); }
        }

        internal static string CompanyURL
        {
            get { return ResourceManager.GetString("CompanyURL", Culture); }
        }

        internal static string SupportURL
        {
            get { return ResourceManager.GetString("SupportURL", Culture); }
        }
    }
}
