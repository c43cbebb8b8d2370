/*
 * Typed access to the program's settings through ApplicationSettingsBase, whose indexer reads and
 * stores each value by the property's name. User-scoped values have setters and are written to the
 * user's configuration when Save is called; application-scoped ones are read-only here.
 */
namespace Fiona.Properties
{
    using System.Configuration;

    /// <summary>
    /// The program's user settings (folders, processor count, smoothing, proxy, peak-detection
    /// parameters, logging), kept in the user's configuration file.
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single instance so that all callers share it and it can be used
        /// from several threads.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default { get { return defaultInstance; } }

        /// <summary>
        /// DefaultSettingValue text is converted to the property's type when no stored value
        /// exists.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("LOCAL")]
        public string SEQUESTEXE { get { return (string)this["SEQUESTEXE"]; } set { this["SEQUESTEXE"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string WORKPATH { get { return (string)this["WORKPATH"]; } set { this["WORKPATH"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string RAWPATH { get { return (string)this["RAWPATH"]; } set { this["RAWPATH"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string PARAMPATH { get { return (string)this["PARAMPATH"]; } set { this["PARAMPATH"] = value; } }

        /// <summary>
        /// Held as a string, so callers must parse it into a number themselves.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("2")]
        public string CPUS { get { return (string)this["CPUS"]; } set { this["CPUS"] = value; } }

        /// <summary>
        /// "True" and "False" defaults are converted to bool values by the settings provider.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool SMOOTH { get { return (bool)this["SMOOTH"]; } set { this["SMOOTH"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool USEPROXY { get { return (bool)this["USEPROXY"]; } set { this["USEPROXY"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string PROXYURL { get { return (string)this["PROXYURL"]; } set { this["PROXYURL"] = value; } }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool LOG_ENABLE { get { return (bool)this["LOG_ENABLE"]; } set { this["LOG_ENABLE"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ICISParams { get { return (string)this["ICISParams"]; } set { this["ICISParams"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string GenesisParams { get { return (string)this["GenesisParams"]; } set { this["GenesisParams"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string SDParams { get { return (string)this["SDParams"]; } set { this["SDParams"] = value; } }

        /// <summary>
        /// Application-scoped with only a getter; the default is an empty Parameters XML element,
        /// which the user-scoped parameters can fall back to.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("<Parameters />")]
        public string ICISParamsDefault { get { return (string)this["ICISParamsDefault"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("<Parameters />")]
        public string GenesisParamsDefault { get { return (string)this["GenesisParamsDefault"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("<Parameters />")]
        public string SDParamsDefault { get { return (string)this["SDParamsDefault"]; } }
    }
}
