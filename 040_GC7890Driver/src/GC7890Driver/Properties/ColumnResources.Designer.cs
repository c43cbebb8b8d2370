namespace GC7890Driver.Properties
{
    /// <summary>Texts of the GC driver's Column devices (help texts, messages).</summary>
    internal class ColumnResources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("GC7890Driver.Properties.ColumnResources", typeof(ColumnResources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string HID_COLUMN {
            get { return ResourceManager.GetString("HID_COLUMN", resourceCulture); }
        }

        internal static string HID_DETECTOR {
            get { return ResourceManager.GetString("HID_DETECTOR", resourceCulture); }
        }

        internal static string HID_DIAMETER {
            get { return ResourceManager.GetString("HID_DIAMETER", resourceCulture); }
        }

        internal static string HID_FILMTHICKNESS {
            get { return ResourceManager.GetString("HID_FILMTHICKNESS", resourceCulture); }
        }

        internal static string HID_FLOWMODE {
            get { return ResourceManager.GetString("HID_FLOWMODE", resourceCulture); }
        }

        internal static string HID_INLET {
            get { return ResourceManager.GetString("HID_INLET", resourceCulture); }
        }

        internal static string HID_LENGTH {
            get { return ResourceManager.GetString("HID_LENGTH", resourceCulture); }
        }

        internal static string WARN_COLUMN_DAMAGE_CTRL_OFF {
            get { return ResourceManager.GetString("WARN_COLUMN_DAMAGE_CTRL_OFF", resourceCulture); }
        }

        internal static string WARN_COLUMN_DAMAGE_PROPERTY_ZERO {
            get { return ResourceManager.GetString("WARN_COLUMN_DAMAGE_PROPERTY_ZERO", resourceCulture); }
        }

        internal static string WARN_DIAMETER_NOT_SET {
            get { return ResourceManager.GetString("WARN_DIAMETER_NOT_SET", resourceCulture); }
        }

        internal static string WARN_INLET_NOT_CONNECTED {
            get { return ResourceManager.GetString("WARN_INLET_NOT_CONNECTED", resourceCulture); }
        }

        internal static string WARN_LENGTH_NOT_SET {
            get { return ResourceManager.GetString("WARN_LENGTH_NOT_SET", resourceCulture); }
        }

        internal static string WARN_OUTLET_NOT_CONNECTED {
            get { return ResourceManager.GetString("WARN_OUTLET_NOT_CONNECTED", resourceCulture); }
        }
    }
}
