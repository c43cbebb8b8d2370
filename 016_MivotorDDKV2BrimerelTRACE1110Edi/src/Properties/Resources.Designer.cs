namespace Mivotor.DDK.V2.BrimerelTRACE1110.EditorPlugIn.Properties
{
    /// <summary>The editor's page captions (Resources.resx).</summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Mivotor.DDK.V2.BrimerelTRACE1110.EditorPlugIn.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }
    }
}
