namespace GC7890Driver.Properties
{
    /// <summary>Texts of the GC driver's Oven devices (help texts, messages).</summary>
    internal class OvenResources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("GC7890Driver.Properties.OvenResources", typeof(OvenResources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string CRYO {
            get { return ResourceManager.GetString("CRYO", resourceCulture); }
        }

        internal static string HID_CRYO {
            get { return ResourceManager.GetString("HID_CRYO", resourceCulture); }
        }

        internal static string HID_CRYOFAULT {
            get { return ResourceManager.GetString("HID_CRYOFAULT", resourceCulture); }
        }

        internal static string HID_CRYOTIMEOUT {
            get { return ResourceManager.GetString("HID_CRYOTIMEOUT", resourceCulture); }
        }

        internal static string HID_CRYOTIMEOUTON {
            get { return ResourceManager.GetString("HID_CRYOTIMEOUTON", resourceCulture); }
        }

        internal static string HID_EQUILTIME {
            get { return ResourceManager.GetString("HID_EQUILTIME", resourceCulture); }
        }

        internal static string HID_QUICKCOOL {
            get { return ResourceManager.GetString("HID_QUICKCOOL", resourceCulture); }
        }

        internal static string HID_TEMP {
            get { return ResourceManager.GetString("HID_TEMP", resourceCulture); }
        }

        internal static string HID_TEMPCTRL {
            get { return ResourceManager.GetString("HID_TEMPCTRL", resourceCulture); }
        }

        internal static string HID_TEMPNOM {
            get { return ResourceManager.GetString("HID_TEMPNOM", resourceCulture); }
        }

        internal static string HID_TEMPUPPERLIMIT {
            get { return ResourceManager.GetString("HID_TEMPUPPERLIMIT", resourceCulture); }
        }

        internal static string HID_TEMPVAL {
            get { return ResourceManager.GetString("HID_TEMPVAL", resourceCulture); }
        }

        internal static string MSG_SET_UPPERLIMIT_MANUAL {
            get { return ResourceManager.GetString("MSG_SET_UPPERLIMIT_MANUAL", resourceCulture); }
        }

        internal static string WARN_COLUMN_DAMAGE_TEMP_ON {
            get { return ResourceManager.GetString("WARN_COLUMN_DAMAGE_TEMP_ON", resourceCulture); }
        }

        internal static string WARN_COLUMN_DAMAGE_TEMP_SET {
            get { return ResourceManager.GetString("WARN_COLUMN_DAMAGE_TEMP_SET", resourceCulture); }
        }
    }
}
