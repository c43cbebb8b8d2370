namespace GC7890Driver.Properties
{
    /// <summary>Texts of the GC driver's Inlet devices (help texts, messages).</summary>
    internal class InletResources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("GC7890Driver.Properties.InletResources", typeof(InletResources).Assembly);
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

        internal static string ERR_FLOW_NOT_SETTABLE {
            get { return ResourceManager.GetString("ERR_FLOW_NOT_SETTABLE", resourceCulture); }
        }

        internal static string ERR_INJECT_COUNT_DIFFER {
            get { return ResourceManager.GetString("ERR_INJECT_COUNT_DIFFER", resourceCulture); }
        }

        internal static string ERR_MULTIPLE_COLUMNS_CONNECTED {
            get { return ResourceManager.GetString("ERR_MULTIPLE_COLUMNS_CONNECTED", resourceCulture); }
        }

        internal static string ERR_NO_INLET_FLOW_RAMP {
            get { return ResourceManager.GetString("ERR_NO_INLET_FLOW_RAMP", resourceCulture); }
        }

        internal static string ERR_NO_INLET_PRESSURE_RAMP {
            get { return ResourceManager.GetString("ERR_NO_INLET_PRESSURE_RAMP", resourceCulture); }
        }

        internal static string ERR_UNKNOWN_INLET {
            get { return ResourceManager.GetString("ERR_UNKNOWN_INLET", resourceCulture); }
        }

        internal static string HID_COC_MODE {
            get { return ResourceManager.GetString("HID_COC_MODE", resourceCulture); }
        }

        internal static string HID_CONTROL_MODE {
            get { return ResourceManager.GetString("HID_CONTROL_MODE", resourceCulture); }
        }

        internal static string HID_EPCINSTALLED {
            get { return ResourceManager.GetString("HID_EPCINSTALLED", resourceCulture); }
        }

        internal static string HID_FLOW {
            get { return ResourceManager.GetString("HID_FLOW", resourceCulture); }
        }

        internal static string HID_FLOWCTRL {
            get { return ResourceManager.GetString("HID_FLOWCTRL", resourceCulture); }
        }

        internal static string HID_FLOWNOM {
            get { return ResourceManager.GetString("HID_FLOWNOM", resourceCulture); }
        }

        internal static string HID_FLOWVAL {
            get { return ResourceManager.GetString("HID_FLOWVAL", resourceCulture); }
        }

        internal static string HID_GASSAVER {
            get { return ResourceManager.GetString("HID_GASSAVER", resourceCulture); }
        }

        internal static string HID_GASSAVERFLOW {
            get { return ResourceManager.GetString("HID_GASSAVERFLOW", resourceCulture); }
        }

        internal static string HID_GASSAVERTIME {
            get { return ResourceManager.GetString("HID_GASSAVERTIME", resourceCulture); }
        }

        internal static string HID_GASTYPE {
            get { return ResourceManager.GetString("HID_GASTYPE", resourceCulture); }
        }

        internal static string HID_INLET_DEVICE {
            get { return ResourceManager.GetString("HID_INLET_DEVICE", resourceCulture); }
        }

        internal static string HID_PCM_MODE {
            get { return ResourceManager.GetString("HID_PCM_MODE", resourceCulture); }
        }

        internal static string HID_PRESS {
            get { return ResourceManager.GetString("HID_PRESS", resourceCulture); }
        }

        internal static string HID_PRESSCTRL {
            get { return ResourceManager.GetString("HID_PRESSCTRL", resourceCulture); }
        }

        internal static string HID_PRESSNOM {
            get { return ResourceManager.GetString("HID_PRESSNOM", resourceCulture); }
        }

        internal static string HID_PRESSVAL {
            get { return ResourceManager.GetString("HID_PRESSVAL", resourceCulture); }
        }

        internal static string HID_PULSEPRESSURE {
            get { return ResourceManager.GetString("HID_PULSEPRESSURE", resourceCulture); }
        }

        internal static string HID_PULSETIME {
            get { return ResourceManager.GetString("HID_PULSETIME", resourceCulture); }
        }

        internal static string HID_PURGEFLOW {
            get { return ResourceManager.GetString("HID_PURGEFLOW", resourceCulture); }
        }

        internal static string HID_PURGETIME {
            get { return ResourceManager.GetString("HID_PURGETIME", resourceCulture); }
        }

        internal static string HID_SAMPLINGEND {
            get { return ResourceManager.GetString("HID_SAMPLINGEND", resourceCulture); }
        }

        internal static string HID_SEPTUMPURGECTRL {
            get { return ResourceManager.GetString("HID_SEPTUMPURGECTRL", resourceCulture); }
        }

        internal static string HID_SEPTUMPURGEFLOW {
            get { return ResourceManager.GetString("HID_SEPTUMPURGEFLOW", resourceCulture); }
        }

        internal static string HID_SEPTUMPURGEMODE {
            get { return ResourceManager.GetString("HID_SEPTUMPURGEMODE", resourceCulture); }
        }

        internal static string HID_SPLITRATIO {
            get { return ResourceManager.GetString("HID_SPLITRATIO", resourceCulture); }
        }

        internal static string HID_SS_MODE {
            get { return ResourceManager.GetString("HID_SS_MODE", resourceCulture); }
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

        internal static string HID_TEMPVAL {
            get { return ResourceManager.GetString("HID_TEMPVAL", resourceCulture); }
        }

        internal static string HID_TYPEID {
            get { return ResourceManager.GetString("HID_TYPEID", resourceCulture); }
        }

        internal static string HID_VENTENDFLOW {
            get { return ResourceManager.GetString("HID_VENTENDFLOW", resourceCulture); }
        }

        internal static string HID_VENTENDPRESSURE {
            get { return ResourceManager.GetString("HID_VENTENDPRESSURE", resourceCulture); }
        }

        internal static string HID_VENTENDTIME {
            get { return ResourceManager.GetString("HID_VENTENDTIME", resourceCulture); }
        }

        internal static string HID_VI_MODE {
            get { return ResourceManager.GetString("HID_VI_MODE", resourceCulture); }
        }

        internal static string INLET {
            get { return ResourceManager.GetString("INLET", resourceCulture); }
        }

        internal static string WARN_CHECK_SPLIT_PLUMBED {
            get { return ResourceManager.GetString("WARN_CHECK_SPLIT_PLUMBED", resourceCulture); }
        }

        internal static string WARN_CHECK_SPLIT_REMOVED {
            get { return ResourceManager.GetString("WARN_CHECK_SPLIT_REMOVED", resourceCulture); }
        }
    }
}
