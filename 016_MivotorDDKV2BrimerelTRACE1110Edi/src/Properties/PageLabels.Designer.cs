namespace Mivotor.DDK.V2.BrimerelTRACE1110.EditorPlugIn.Properties
{
    /// <summary>The editor's labels of the page controls (PageLabels.resx).</summary>
    internal class PageLabels
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("Mivotor.DDK.V2.BrimerelTRACE1110.EditorPlugIn.Properties.PageLabels", typeof(PageLabels).Assembly);
                return resourceMan;
            }
        }
    }
}
