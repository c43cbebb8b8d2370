// The part's strongly typed resources (its Resources.Designer.cs was missing): the strings and the icon the plug-in
// and its pages ask for, from Properties/Resources.resx.
namespace Mivotor.DDK.V2.AS3000.EditorPlugIn.Properties
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    internal class Resources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get { return resourceMan ?? (resourceMan = new ResourceManager("Mivotor.DDK.V2.AS3000.EditorPlugIn.Properties.Resources", typeof(Resources).Assembly)); }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Icon autosampler
        {
            get { return (Icon)ResourceManager.GetObject("autosampler", resourceCulture); }
        }

        internal static string DeviceDisplayType
        {
            get { return ResourceManager.GetString("DeviceDisplayType", resourceCulture); }
        }

        internal static string DeviceHeader
        {
            get { return ResourceManager.GetString("DeviceHeader", resourceCulture); }
        }

        internal static string SamplerSetup
        {
            get { return ResourceManager.GetString("SamplerSetup", resourceCulture); }
        }

        internal static string SetupPageTitle
        {
            get { return ResourceManager.GetString("SetupPageTitle", resourceCulture); }
        }

        internal static string SamplePreparation
        {
            get { return ResourceManager.GetString("SamplePreparation", resourceCulture); }
        }

        internal static string PrepPageTitle
        {
            get { return ResourceManager.GetString("PrepPageTitle", resourceCulture); }
        }

        internal static string OutOfRange
        {
            get { return ResourceManager.GetString("OutOfRange", resourceCulture); }
        }

        internal static string VialTrayMissing
        {
            get { return ResourceManager.GetString("VialTrayMissing", resourceCulture); }
        }
    }
}
