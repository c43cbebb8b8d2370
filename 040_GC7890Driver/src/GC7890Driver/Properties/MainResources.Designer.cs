namespace GC7890Driver.Properties
{
    /// <summary>Texts of the GC driver's Main devices (help texts, messages).</summary>
    internal class MainResources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("GC7890Driver.Properties.MainResources", typeof(MainResources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string ERR_ASSIGNMENT_AFTER_INJECT {
            get { return ResourceManager.GetString("ERR_ASSIGNMENT_AFTER_INJECT", resourceCulture); }
        }

        internal static string ERR_ASSIGNMENT_AFTER_ZERO {
            get { return ResourceManager.GetString("ERR_ASSIGNMENT_AFTER_ZERO", resourceCulture); }
        }

        internal static string ERR_CONTINUE_NOT_ALLOWD {
            get { return ResourceManager.GetString("ERR_CONTINUE_NOT_ALLOWD", resourceCulture); }
        }

        internal static string ERR_DUPLICATE_ASSIGNMENT {
            get { return ResourceManager.GetString("ERR_DUPLICATE_ASSIGNMENT", resourceCulture); }
        }

        internal static string ERR_DUPLICATE_EVENT_INITIALIZATION {
            get { return ResourceManager.GetString("ERR_DUPLICATE_EVENT_INITIALIZATION", resourceCulture); }
        }

        internal static string ERR_GC_NOT_IDLE {
            get { return ResourceManager.GetString("ERR_GC_NOT_IDLE", resourceCulture); }
        }

        internal static string ERR_HOLD_NOT_ALLOWED {
            get { return ResourceManager.GetString("ERR_HOLD_NOT_ALLOWED", resourceCulture); }
        }

        internal static string ERR_INJECT_COMMAND {
            get { return ResourceManager.GetString("ERR_INJECT_COMMAND", resourceCulture); }
        }

        internal static string ERR_MANUAL_DISCONNECT_NOT_ALLOWED {
            get { return ResourceManager.GetString("ERR_MANUAL_DISCONNECT_NOT_ALLOWED", resourceCulture); }
        }

        internal static string ERR_MANUAL_HOLD_NOT_ALLOWED {
            get { return ResourceManager.GetString("ERR_MANUAL_HOLD_NOT_ALLOWED", resourceCulture); }
        }

        internal static string ERR_MANUAL_RAMPS_NOT_ALLOWED {
            get { return ResourceManager.GetString("ERR_MANUAL_RAMPS_NOT_ALLOWED", resourceCulture); }
        }

        internal static string ERR_NO_ADDITIONAL_HOLD_ALLOWED {
            get { return ResourceManager.GetString("ERR_NO_ADDITIONAL_HOLD_ALLOWED", resourceCulture); }
        }

        internal static string ERR_NO_ZERO_TIME {
            get { return ResourceManager.GetString("ERR_NO_ZERO_TIME", resourceCulture); }
        }

        internal static string ERR_NULL_ASSIGNMENT {
            get { return ResourceManager.GetString("ERR_NULL_ASSIGNMENT", resourceCulture); }
        }

        internal static string ERR_PGM_TO_LONG {
            get { return ResourceManager.GetString("ERR_PGM_TO_LONG", resourceCulture); }
        }

        internal static string ERR_PGM_TO_SHORT {
            get { return ResourceManager.GetString("ERR_PGM_TO_SHORT", resourceCulture); }
        }

        internal static string ERR_RAMP_WITHOUT_ZERO_TIME {
            get { return ResourceManager.GetString("ERR_RAMP_WITHOUT_ZERO_TIME", resourceCulture); }
        }

        internal static string ERR_RATE_BEFORE_INJECT {
            get { return ResourceManager.GetString("ERR_RATE_BEFORE_INJECT", resourceCulture); }
        }

        internal static string ERR_SAMPLE_PGM_TO_SHORT {
            get { return ResourceManager.GetString("ERR_SAMPLE_PGM_TO_SHORT", resourceCulture); }
        }

        internal static string ERR_SHARED_SAMPLE_PGM_TO_SHORT {
            get { return ResourceManager.GetString("ERR_SHARED_SAMPLE_PGM_TO_SHORT", resourceCulture); }
        }

        internal static string ERR_STOP_FLOW_NOT_ALLOWED {
            get { return ResourceManager.GetString("ERR_STOP_FLOW_NOT_ALLOWED", resourceCulture); }
        }

        internal static string ERR_TIME_BELOW_ZERO {
            get { return ResourceManager.GetString("ERR_TIME_BELOW_ZERO", resourceCulture); }
        }

        internal static string HID_ALS_RUN_STATE {
            get { return ResourceManager.GetString("HID_ALS_RUN_STATE", resourceCulture); }
        }

        internal static string HID_GC_RUN_STATE {
            get { return ResourceManager.GetString("HID_GC_RUN_STATE", resourceCulture); }
        }

        internal static string HID_LEVEL {
            get { return ResourceManager.GetString("HID_LEVEL", resourceCulture); }
        }

        internal static string HID_MAIN_DEVICE {
            get { return ResourceManager.GetString("HID_MAIN_DEVICE", resourceCulture); }
        }

        internal static string HID_PRIVILEGE_LEVEL {
            get { return ResourceManager.GetString("HID_PRIVILEGE_LEVEL", resourceCulture); }
        }

        internal static string HID_READINESS {
            get { return ResourceManager.GetString("HID_READINESS", resourceCulture); }
        }

        internal static string HID_SOFT_START {
            get { return ResourceManager.GetString("HID_SOFT_START", resourceCulture); }
        }

        internal static string MSG_FIRMWARE_TOO_OLD {
            get { return ResourceManager.GetString("MSG_FIRMWARE_TOO_OLD", resourceCulture); }
        }

        internal static string MSG_GC_NOT_IDLE {
            get { return ResourceManager.GetString("MSG_GC_NOT_IDLE", resourceCulture); }
        }

        internal static string MSG_METHOD_DOWNLOAD_ERROR {
            get { return ResourceManager.GetString("MSG_METHOD_DOWNLOAD_ERROR", resourceCulture); }
        }

        internal static string MSG_MISSING_OWNERSHIP {
            get { return ResourceManager.GetString("MSG_MISSING_OWNERSHIP", resourceCulture); }
        }

        internal static string MSG_NO_PRIVILEGE_LEVEL_SPECIFIED {
            get { return ResourceManager.GetString("MSG_NO_PRIVILEGE_LEVEL_SPECIFIED", resourceCulture); }
        }

        internal static string MSG_PREFLIGHT_CHECK_SKIPPED {
            get { return ResourceManager.GetString("MSG_PREFLIGHT_CHECK_SKIPPED", resourceCulture); }
        }

        internal static string MSG_PRIVILEGE_LEVEL_NOT_SET {
            get { return ResourceManager.GetString("MSG_PRIVILEGE_LEVEL_NOT_SET", resourceCulture); }
        }

        internal static string MSG_SET_METHOD_NOT_ALLOWED {
            get { return ResourceManager.GetString("MSG_SET_METHOD_NOT_ALLOWED", resourceCulture); }
        }

        internal static string MSG_UNKNOWN_OWNERSHIP {
            get { return ResourceManager.GetString("MSG_UNKNOWN_OWNERSHIP", resourceCulture); }
        }
    }
}
