namespace Mivotor.DDK.V2.FLM3x00.EditorPlugIn.Properties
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
                    resourceMan = new ResourceManager("Mivotor.DDK.V2.FLM3x00.EditorPlugIn.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string Active
        {
            get { return ResourceManager.GetString("Active", null); }
        }

        internal static string Column
        {
            get { return ResourceManager.GetString("Column", null); }
        }

        internal static string NotFound
        {
            get { return ResourceManager.GetString("NotFound", null); }
        }

        internal static string PageCaptionColumns
        {
            get { return ResourceManager.GetString("PageCaptionColumns", null); }
        }

        internal static string PageCaptionGeneral
        {
            get { return ResourceManager.GetString("PageCaptionGeneral", null); }
        }

        internal static string UsePressureFrom
        {
            get { return ResourceManager.GetString("UsePressureFrom", null); }
        }
    }
}
