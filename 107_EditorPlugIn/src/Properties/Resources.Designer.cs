namespace Mivotor.DDK.V2.G1888HS.EditorPlugIn.Properties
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
                    resourceMan = new ResourceManager("Mivotor.DDK.V2.G1888HS.EditorPlugIn.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string ErrorGCCycleTimeTooShort
        {
            get { return ResourceManager.GetString("ErrorGCCycleTimeTooShort", null); }
        }

        internal static string ErrorMultipleHSExtractionNotAllowed
        {
            get { return ResourceManager.GetString("ErrorMultipleHSExtractionNotAllowed", null); }
        }

        internal static string ErrorParameterIncrementsAreMutuallyExclusive
        {
            get { return ResourceManager.GetString("ErrorParameterIncrementsAreMutuallyExclusive", null); }
        }

        internal static string ErrorParameterIncrementsNotAllowed
        {
            get { return ResourceManager.GetString("ErrorParameterIncrementsNotAllowed", null); }
        }

        internal static string PageCaptionMain
        {
            get { return ResourceManager.GetString("PageCaptionMain", null); }
        }

        internal static string PageCaptionAdvanced
        {
            get { return ResourceManager.GetString("PageCaptionAdvanced", null); }
        }
    }
}
