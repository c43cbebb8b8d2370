namespace GC7890Driver.Properties
{
    /// <summary>Texts of the GC driver's AuxPCM devices (help texts, messages).</summary>
    internal class AuxPCMResources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("GC7890Driver.Properties.AuxPCMResources", typeof(AuxPCMResources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ERR_COLUMN_NOT_FOUND {
            get { return ResourceManager.GetString("ERR_COLUMN_NOT_FOUND", resourceCulture); }
        }

        internal static string ERR_MULTIPLE_COLUMNS_CONNECTED {
            get { return ResourceManager.GetString("ERR_MULTIPLE_COLUMNS_CONNECTED", resourceCulture); }
        }

        internal static string HID_AUXPCM {
            get { return ResourceManager.GetString("HID_AUXPCM", resourceCulture); }
        }
    }
}
