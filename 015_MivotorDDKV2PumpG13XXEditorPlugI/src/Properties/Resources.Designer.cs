namespace Mivotor.DDK.V2.PumpG13XX.EditorPlugIn.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("Mivotor.DDK.V2.PumpG13XX.EditorPlugIn.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string PageCaptionFlowGradient
        {
            get
            {
                return ResourceManager.GetString("PageCaptionFlowGradient", resourceCulture);
            }
        }

        internal static string PageCaptionGeneralSettings
        {
            get
            {
                return ResourceManager.GetString("PageCaptionGeneralSettings", resourceCulture);
            }
        }

        internal static string PageCaptionOptions
        {
            get
            {
                return ResourceManager.GetString("PageCaptionOptions", resourceCulture);
            }
        }
    }
}
