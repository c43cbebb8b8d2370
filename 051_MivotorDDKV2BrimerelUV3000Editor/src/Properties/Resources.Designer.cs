namespace Mivotor.DDK.V2.Brimerel.UV3000.EditorPlugIn.Properties
{
    using System.Resources;

    /// <summary>The part's strings (Properties/Resources.resx).</summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("Mivotor.DDK.V2.Brimerel.UV3000.EditorPlugIn.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string ErrorMultiWavelength
        {
            get { return ResourceManager.GetString("ErrorMultiWavelength", null); }
        }

        internal static string PageCaptionChannels
        {
            get { return ResourceManager.GetString("PageCaptionChannels", null); }
        }

        internal static string PageCaptionTimeTable
        {
            get { return ResourceManager.GetString("PageCaptionTimeTable", null); }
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
