namespace Mivotor.DDK.V2.Bravino.EditorPlugIn.Properties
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
                    resourceMan = new ResourceManager("Mivotor.DDK.V2.Bravino.EditorPlugIn.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static string PumpGadientPageCaption
        {
            get { return ResourceManager.GetString("PumpGadientPageCaption", null); }
        }

        internal static string PumpPageCaption
        {
            get { return ResourceManager.GetString("PumpPageCaption", null); }
        }

        internal static string SamplerOvenPagePageCaption
        {
            get { return ResourceManager.GetString("SamplerOvenPagePageCaption", null); }
        }

        internal static string SamplerPageCaption
        {
            get { return ResourceManager.GetString("SamplerPageCaption", null); }
        }
    }
}
