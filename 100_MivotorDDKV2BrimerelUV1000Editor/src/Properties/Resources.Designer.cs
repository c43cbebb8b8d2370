namespace Mivotor.DDK.V2.Brimerel.UV1000.EditorPlugIn.Properties
{
    using System.Resources;

    /// <summary>The part's strings and images (Properties/Resources.resx).</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Mivotor.DDK.V2.Brimerel.UV1000.EditorPlugIn.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string LampD2
        {
            get { return ResourceManager.GetString("LampD2", null); }
        }

        internal static string LampW
        {
            get { return ResourceManager.GetString("LampW", null); }
        }

        internal static string PageCaptionChannels
        {
            get { return ResourceManager.GetString("PageCaptionChannels", null); }
        }

        internal static string PageCaptionTimeTable
        {
            get { return ResourceManager.GetString("PageCaptionTimeTable", null); }
        }

        internal static string PropertyNameRange
        {
            get { return ResourceManager.GetString("PropertyNameRange", null); }
        }

        internal static string PropertyNameResponse
        {
            get { return ResourceManager.GetString("PropertyNameResponse", null); }
        }

        internal static string PropertyNameWavelength
        {
            get { return ResourceManager.GetString("PropertyNameWavelength", null); }
        }

        internal static string RecommendedValue
        {
            get { return ResourceManager.GetString("RecommendedValue", null); }
        }
    }
}
