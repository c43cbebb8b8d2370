namespace Mivotor.DDK.V2.Brimerel.A2D.EditorPlugIn.Properties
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
                    resourceMan = new ResourceManager("Mivotor.DDK.V2.Brimerel.A2D.EditorPlugIn.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string PageCaptionChannels
        {
            get { return ResourceManager.GetString("PageCaptionChannels", null); }
        }

        internal static string PageCaptionTimeTable
        {
            get { return ResourceManager.GetString("PageCaptionTimeTable", null); }
        }

        internal static string RecommendedValue
        {
            get { return ResourceManager.GetString("RecommendedValue", null); }
        }
    }
}
