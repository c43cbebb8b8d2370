namespace GC7890Driver.Properties
{
    /// <summary>Texts of the GC driver's Injector devices (help texts, messages).</summary>
    internal class InjectorResources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("GC7890Driver.Properties.InjectorResources", typeof(InjectorResources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ERR_INJECTOR_TYPES_NOT_IDENTICAL {
            get { return ResourceManager.GetString("ERR_INJECTOR_TYPES_NOT_IDENTICAL", resourceCulture); }
        }

        internal static string ERR_LIMIT_EXCEEDED {
            get { return ResourceManager.GetString("ERR_LIMIT_EXCEEDED", resourceCulture); }
        }

        internal static string ERR_NOT_A_PRESET {
            get { return ResourceManager.GetString("ERR_NOT_A_PRESET", resourceCulture); }
        }

        internal static string ERR_NOT_MANUAL_INJECT {
            get { return ResourceManager.GetString("ERR_NOT_MANUAL_INJECT", resourceCulture); }
        }

        internal static string ERR_NOT_MOUNTED {
            get { return ResourceManager.GetString("ERR_NOT_MOUNTED", resourceCulture); }
        }

        internal static string ERR_NOT_PRESENT {
            get { return ResourceManager.GetString("ERR_NOT_PRESENT", resourceCulture); }
        }

        internal static string ERR_SAMPLE_PREP_CMD_USED_OUTSIDE {
            get { return ResourceManager.GetString("ERR_SAMPLE_PREP_CMD_USED_OUTSIDE", resourceCulture); }
        }

        internal static string ERR_SAMPLE_PREP_MISSNG_DONE_CMD {
            get { return ResourceManager.GetString("ERR_SAMPLE_PREP_MISSNG_DONE_CMD", resourceCulture); }
        }

        internal static string ERR_SYRINGE_SIZE_EXCEEDED {
            get { return ResourceManager.GetString("ERR_SYRINGE_SIZE_EXCEEDED", resourceCulture); }
        }

        internal static string ERR_USED_OTHER_VOLUME {
            get { return ResourceManager.GetString("ERR_USED_OTHER_VOLUME", resourceCulture); }
        }

        internal static string ERR_WRONG_VOLUME {
            get { return ResourceManager.GetString("ERR_WRONG_VOLUME", resourceCulture); }
        }

        internal static string HID_AIRGAP {
            get { return ResourceManager.GetString("HID_AIRGAP", resourceCulture); }
        }

        internal static string HID_BARCODE {
            get { return ResourceManager.GetString("HID_BARCODE", resourceCulture); }
        }

        internal static string HID_BARCODE_STATUS {
            get { return ResourceManager.GetString("HID_BARCODE_STATUS", resourceCulture); }
        }

        internal static string HID_CMD_DISPENSE {
            get { return ResourceManager.GetString("HID_CMD_DISPENSE", resourceCulture); }
        }

        internal static string HID_CMD_DISPENSE_PARAM_AIRGAP {
            get { return ResourceManager.GetString("HID_CMD_DISPENSE_PARAM_AIRGAP", resourceCulture); }
        }

        internal static string HID_CMD_DISPENSE_PARAM_DELAY {
            get { return ResourceManager.GetString("HID_CMD_DISPENSE_PARAM_DELAY", resourceCulture); }
        }

        internal static string HID_CMD_DISPENSE_PARAM_FROM {
            get { return ResourceManager.GetString("HID_CMD_DISPENSE_PARAM_FROM", resourceCulture); }
        }

        internal static string HID_CMD_DISPENSE_PARAM_OFFSET {
            get { return ResourceManager.GetString("HID_CMD_DISPENSE_PARAM_OFFSET", resourceCulture); }
        }

        internal static string HID_CMD_DISPENSE_PARAM_TO {
            get { return ResourceManager.GetString("HID_CMD_DISPENSE_PARAM_TO", resourceCulture); }
        }

        internal static string HID_CMD_DISPENSE_PARAM_VOLUME {
            get { return ResourceManager.GetString("HID_CMD_DISPENSE_PARAM_VOLUME", resourceCulture); }
        }

        internal static string HID_CMD_DONE {
            get { return ResourceManager.GetString("HID_CMD_DONE", resourceCulture); }
        }

        internal static string HID_CMD_INIT {
            get { return ResourceManager.GetString("HID_CMD_INIT", resourceCulture); }
        }

        internal static string HID_CMD_INIT_PARAM_TO {
            get { return ResourceManager.GetString("HID_CMD_INIT_PARAM_TO", resourceCulture); }
        }

        internal static string HID_CMD_LOAD {
            get { return ResourceManager.GetString("HID_CMD_LOAD", resourceCulture); }
        }

        internal static string HID_CMD_LOAD_PARAM_MODE {
            get { return ResourceManager.GetString("HID_CMD_LOAD_PARAM_MODE", resourceCulture); }
        }

        internal static string HID_CMD_LOAD_PARAM_VOLUME {
            get { return ResourceManager.GetString("HID_CMD_LOAD_PARAM_VOLUME", resourceCulture); }
        }

        internal static string HID_CMD_LOAD_SYRINGE_POS {
            get { return ResourceManager.GetString("HID_CMD_LOAD_SYRINGE_POS", resourceCulture); }
        }

        internal static string HID_CMD_PUMP {
            get { return ResourceManager.GetString("HID_CMD_PUMP", resourceCulture); }
        }

        internal static string HID_CMD_PUMP_PARAM_PUMPS {
            get { return ResourceManager.GetString("HID_CMD_PUMP_PARAM_PUMPS", resourceCulture); }
        }

        internal static string HID_CMD_PUMP_PARAM_VOLUME {
            get { return ResourceManager.GetString("HID_CMD_PUMP_PARAM_VOLUME", resourceCulture); }
        }

        internal static string HID_CMD_SLEEP {
            get { return ResourceManager.GetString("HID_CMD_SLEEP", resourceCulture); }
        }

        internal static string HID_CMD_SLEEP_PARAM_DURATION {
            get { return ResourceManager.GetString("HID_CMD_SLEEP_PARAM_DURATION", resourceCulture); }
        }

        internal static string HID_CMD_WASH {
            get { return ResourceManager.GetString("HID_CMD_WASH", resourceCulture); }
        }

        internal static string HID_CMD_WASH_PARAM_FROM {
            get { return ResourceManager.GetString("HID_CMD_WASH_PARAM_FROM", resourceCulture); }
        }

        internal static string HID_CMD_WASH_PARAM_VOLUME {
            get { return ResourceManager.GetString("HID_CMD_WASH_PARAM_VOLUME", resourceCulture); }
        }

        internal static string HID_CMD_WASH_PARAM_WASHES {
            get { return ResourceManager.GetString("HID_CMD_WASH_PARAM_WASHES", resourceCulture); }
        }

        internal static string HID_DEPTH {
            get { return ResourceManager.GetString("HID_DEPTH", resourceCulture); }
        }

        internal static string HID_INJECTOR {
            get { return ResourceManager.GetString("HID_INJECTOR", resourceCulture); }
        }

        internal static string HID_INJECTOR7632B {
            get { return ResourceManager.GetString("HID_INJECTOR7632B", resourceCulture); }
        }

        internal static string HID_INJECTOR7650A {
            get { return ResourceManager.GetString("HID_INJECTOR7650A", resourceCulture); }
        }

        internal static string HID_INJECTOR7693A {
            get { return ResourceManager.GetString("HID_INJECTOR7693A", resourceCulture); }
        }

        internal static string HID_INJECT_COUNT {
            get { return ResourceManager.GetString("HID_INJECT_COUNT", resourceCulture); }
        }

        internal static string HID_INJECT_DELAY {
            get { return ResourceManager.GetString("HID_INJECT_DELAY", resourceCulture); }
        }

        internal static string HID_LxVOLUME {
            get { return ResourceManager.GetString("HID_LxVOLUME", resourceCulture); }
        }

        internal static string HID_MODE {
            get { return ResourceManager.GetString("HID_MODE", resourceCulture); }
        }

        internal static string HID_MOUNTED {
            get { return ResourceManager.GetString("HID_MOUNTED", resourceCulture); }
        }

        internal static string HID_POSTDWELL {
            get { return ResourceManager.GetString("HID_POSTDWELL", resourceCulture); }
        }

        internal static string HID_POST_A {
            get { return ResourceManager.GetString("HID_POST_A", resourceCulture); }
        }

        internal static string HID_POST_B {
            get { return ResourceManager.GetString("HID_POST_B", resourceCulture); }
        }

        internal static string HID_PREDWELL {
            get { return ResourceManager.GetString("HID_PREDWELL", resourceCulture); }
        }

        internal static string HID_PRESENT {
            get { return ResourceManager.GetString("HID_PRESENT", resourceCulture); }
        }

        internal static string HID_PREWASH {
            get { return ResourceManager.GetString("HID_PREWASH", resourceCulture); }
        }

        internal static string HID_PRE_A {
            get { return ResourceManager.GetString("HID_PRE_A", resourceCulture); }
        }

        internal static string HID_PRE_B {
            get { return ResourceManager.GetString("HID_PRE_B", resourceCulture); }
        }

        internal static string HID_PUMPS {
            get { return ResourceManager.GetString("HID_PUMPS", resourceCulture); }
        }

        internal static string HID_SPEED {
            get { return ResourceManager.GetString("HID_SPEED", resourceCulture); }
        }

        internal static string HID_STOP_INJECT_CMD {
            get { return ResourceManager.GetString("HID_STOP_INJECT_CMD", resourceCulture); }
        }

        internal static string HID_SYRINGE {
            get { return ResourceManager.GetString("HID_SYRINGE", resourceCulture); }
        }

        internal static string HID_VISCOSITY {
            get { return ResourceManager.GetString("HID_VISCOSITY", resourceCulture); }
        }

        internal static string MSG_DIVISION_BY_ZERO {
            get { return ResourceManager.GetString("MSG_DIVISION_BY_ZERO", resourceCulture); }
        }

        internal static string MSG_FW_VERSION_TOO_OLD {
            get { return ResourceManager.GetString("MSG_FW_VERSION_TOO_OLD", resourceCulture); }
        }

        internal static string MSG_INJECTOR_INSTALLED {
            get { return ResourceManager.GetString("MSG_INJECTOR_INSTALLED", resourceCulture); }
        }

        internal static string MSG_INJECTOR_REMOVED {
            get { return ResourceManager.GetString("MSG_INJECTOR_REMOVED", resourceCulture); }
        }

        internal static string MSG_INVALID_POSITION {
            get { return ResourceManager.GetString("MSG_INVALID_POSITION", resourceCulture); }
        }

        internal static string MSG_INVALID_VOLUME {
            get { return ResourceManager.GetString("MSG_INVALID_VOLUME", resourceCulture); }
        }

        internal static string MSG_NOT_MANUAL {
            get { return ResourceManager.GetString("MSG_NOT_MANUAL", resourceCulture); }
        }

        internal static string MSG_NO_TRAY_INSTALLED {
            get { return ResourceManager.GetString("MSG_NO_TRAY_INSTALLED", resourceCulture); }
        }

        internal static string MSG_UPDATE_SAMPE_NOT_ALLOWED {
            get { return ResourceManager.GetString("MSG_UPDATE_SAMPE_NOT_ALLOWED", resourceCulture); }
        }

        internal static string MSG_USED_OTHER_VOLUME {
            get { return ResourceManager.GetString("MSG_USED_OTHER_VOLUME", resourceCulture); }
        }

        internal static string WARN_NOT_ALIGNED {
            get { return ResourceManager.GetString("WARN_NOT_ALIGNED", resourceCulture); }
        }

        internal static string WARN_NOT_MOUNTED {
            get { return ResourceManager.GetString("WARN_NOT_MOUNTED", resourceCulture); }
        }
    }
}
