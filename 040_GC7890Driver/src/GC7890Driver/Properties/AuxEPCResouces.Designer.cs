namespace GC7890Driver.Properties
{
    /// <summary>Texts of the GC driver's AuxEPC devices (help texts, messages).</summary>
    internal class AuxEPCResouces
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("GC7890Driver.Properties.AuxEPCResouces", typeof(AuxEPCResouces).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string HID_AUXEPC {
            get { return ResourceManager.GetString("HID_AUXEPC", resourceCulture); }
        }
    }
}
