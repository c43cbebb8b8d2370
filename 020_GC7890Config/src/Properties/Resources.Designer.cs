namespace GC7890Config.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GC7890Config.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        internal static string BACK_LOCATION {
            get {
                return ResourceManager.GetString("BACK_LOCATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Both.
        /// </summary>
        internal static string BOTH_LOCATION {
            get {
                return ResourceManager.GetString("BOTH_LOCATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connect Through IP.
        /// </summary>
        internal static string CONNECT_INFO_VIRTUAL {
            get {
                return ResourceManager.GetString("CONNECT_INFO_VIRTUAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Air.
        /// </summary>
        internal static string CRYO_AIR {
            get {
                return ResourceManager.GetString("CRYO_AIR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Carbon Dioxide (CO2).
        /// </summary>
        internal static string CRYO_CO2 {
            get {
                return ResourceManager.GetString("CRYO_CO2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nitrogen (N2).
        /// </summary>
        internal static string CRYO_N2 {
            get {
                return ResourceManager.GetString("CRYO_N2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string CRYO_NONE {
            get {
                return ResourceManager.GetString("CRYO_NONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string CRYO_UNKNOWN {
            get {
                return ResourceManager.GetString("CRYO_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device:
        /// </summary>
        internal static string DEVICE_COLON {
            get {
                return ResourceManager.GetString("DEVICE_COLON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GC1 to GC9 firmware version is too old to support this. Do you want to update the config file.
        /// </summary>
        internal static string DO_CONFIG_UPDATE {
            get {
                return ResourceManager.GetString("DO_CONFIG_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        internal static string ERROR_CAPTION {
            get {
                return ResourceManager.GetString("ERROR_CAPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some settings could not be read from the 7890 module (Firmware version is too old).The settings have been disabled.
        /// </summary>
        internal static string ERROR_CONFIG_FROM_GC {
            get {
                return ResourceManager.GetString("ERROR_CONFIG_FROM_GC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duplicate ports not allowed.
        /// </summary>
        internal static string ERROR_DUPLICATE_PORT {
            get {
                return ResourceManager.GetString("ERROR_DUPLICATE_PORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device name can&apos;t be empty.
        /// </summary>
        internal static string ERROR_EMPTY_DEVICE_NAME {
            get {
                return ResourceManager.GetString("ERROR_EMPTY_DEVICE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP Address can&apos;t be empty if virtual device is selected.
        /// </summary>
        internal static string ERROR_EMPTY_IP {
            get {
                return ResourceManager.GetString("ERROR_EMPTY_IP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter an IP address.
        /// </summary>
        internal static string ERROR_EMPTY_SIGNAL_SINK_IP {
            get {
                return ResourceManager.GetString("ERROR_EMPTY_SIGNAL_SINK_IP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The factor can&apos;t be zero.
        /// </summary>
        internal static string ERROR_FACTOR_IS_ZERO {
            get {
                return ResourceManager.GetString("ERROR_FACTOR_IS_ZERO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid device name only a-z, A-Z, _0-9, and % allowed.
        /// </summary>
        internal static string ERROR_INVALID_DEVICE_NAME {
            get {
                return ResourceManager.GetString("ERROR_INVALID_DEVICE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a number.
        /// </summary>
        internal static string ERROR_INVALID_NUMBER {
            get {
                return ResourceManager.GetString("ERROR_INVALID_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can&apos;t downgrade the config file.
        /// </summary>
        internal static string ERROR_NO_DOWNGRADE {
            get {
                return ResourceManager.GetString("ERROR_NO_DOWNGRADE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP Address is not valid.
        /// </summary>
        internal static string ERROR_NOT_A_IP {
            get {
                return ResourceManager.GetString("ERROR_NOT_A_IP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value is out of range minimum {1} maximum {2} you you entered {0}.
        /// </summary>
        internal static string ERROR_OUT_OF_RANGE {
            get {
                return ResourceManager.GetString("ERROR_OUT_OF_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Coldspray Temperature differs (too) much from inlet temperature.
        /// </summary>
        internal static string ERROR_TEMPERATURE_MISMATCH {
            get {
                return ResourceManager.GetString("ERROR_TEMPERATURE_MISMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only two valves can be controlled at the same time, a third valve is not allowed.
        /// </summary>
        internal static string ERROR_TO_MANY_VALVES {
            get {
                return ResourceManager.GetString("ERROR_TO_MANY_VALVES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update failed try again.
        /// </summary>
        internal static string ERROR_UPDATE_FAILED {
            get {
                return ResourceManager.GetString("ERROR_UPDATE_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valve is not installable.
        /// </summary>
        internal static string ERROR_VALVE_NOT_INSTALLABLE {
            get {
                return ResourceManager.GetString("ERROR_VALVE_NOT_INSTALLABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connected Device is not the same as the one configured.
        /// </summary>
        internal static string ERROR_VERSION_MISMATCH {
            get {
                return ResourceManager.GetString("ERROR_VERSION_MISMATCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Front.
        /// </summary>
        internal static string FRONT_LOCATION {
            get {
                return ResourceManager.GetString("FRONT_LOCATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 7650A Automated Liquid Sampler.
        /// </summary>
        internal static string INJECTOR_7650A {
            get {
                return ResourceManager.GetString("INJECTOR_7650A", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 7683B Series Autoinjector.
        /// </summary>
        internal static string INJECTOR_7683B {
            get {
                return ResourceManager.GetString("INJECTOR_7683B", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 7693A Automatic Liquids Sampler (ALS).
        /// </summary>
        internal static string INJECTOR_7693A {
            get {
                return ResourceManager.GetString("INJECTOR_7693A", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dummy.
        /// </summary>
        internal static string INJECTOR_DUMMY {
            get {
                return ResourceManager.GetString("INJECTOR_DUMMY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        internal static string INSTRUMENT_INFO_BACK {
            get {
                return ResourceManager.GetString("INSTRUMENT_INFO_BACK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Both.
        /// </summary>
        internal static string INSTRUMENT_INFO_BOTH {
            get {
                return ResourceManager.GetString("INSTRUMENT_INFO_BOTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Front.
        /// </summary>
        internal static string INSTRUMENT_INFO_FRONT {
            get {
                return ResourceManager.GetString("INSTRUMENT_INFO_FRONT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to bar.
        /// </summary>
        internal static string PRESSURE_UNIT_BAR {
            get {
                return ResourceManager.GetString("PRESSURE_UNIT_BAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to kPa.
        /// </summary>
        internal static string PRESSURE_UNIT_KPA {
            get {
                return ResourceManager.GetString("PRESSURE_UNIT_KPA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to psi.
        /// </summary>
        internal static string PRESSURE_UNIT_PSI {
            get {
                return ResourceManager.GetString("PRESSURE_UNIT_PSI", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown.
        /// </summary>
        internal static string PRESSURE_UNIT_UNKNOWN {
            get {
                return ResourceManager.GetString("PRESSURE_UNIT_UNKNOWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aux EPC Module.
        /// </summary>
        internal static string REP_AUXEPC_DEVICE {
            get {
                return ResourceManager.GetString("REP_AUXEPC_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back Time base.
        /// </summary>
        internal static string REP_BACK_TIMEBASE {
            get {
                return ResourceManager.GetString("REP_BACK_TIMEBASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Column Module.
        /// </summary>
        internal static string REP_COLUMN_DEVICE {
            get {
                return ResourceManager.GetString("REP_COLUMN_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cryo Uses.
        /// </summary>
        internal static string REP_CRYP_TYPE {
            get {
                return ResourceManager.GetString("REP_CRYP_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Demo File.
        /// </summary>
        internal static string REP_DEMO_FILE {
            get {
                return ResourceManager.GetString("REP_DEMO_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Demo Mode.
        /// </summary>
        internal static string REP_DEMO_MODE {
            get {
                return ResourceManager.GetString("REP_DEMO_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Detector Module.
        /// </summary>
        internal static string REP_DETECTOR_DEVICE {
            get {
                return ResourceManager.GetString("REP_DETECTOR_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Device name.
        /// </summary>
        internal static string REP_DEVICE_NAME {
            get {
                return ResourceManager.GetString("REP_DEVICE_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dual Column Timeout.
        /// </summary>
        internal static string REP_DUAL_TIMEOUT {
            get {
                return ResourceManager.GetString("REP_DUAL_TIMEOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flexible Dual column gas Selection.
        /// </summary>
        internal static string REP_FLEXIBLE_DUAL_CONTROL {
            get {
                return ResourceManager.GetString("REP_FLEXIBLE_DUAL_CONTROL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Front Time base.
        /// </summary>
        internal static string REP_FRONT_TIMEBASE {
            get {
                return ResourceManager.GetString("REP_FRONT_TIMEBASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Injector Module.
        /// </summary>
        internal static string REP_INJECTOR_DEVICE {
            get {
                return ResourceManager.GetString("REP_INJECTOR_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inlet Module.
        /// </summary>
        internal static string REP_INLET_DEVICE {
            get {
                return ResourceManager.GetString("REP_INLET_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IP.
        /// </summary>
        internal static string REP_IP {
            get {
                return ResourceManager.GetString("REP_IP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main Module.
        /// </summary>
        internal static string REP_MAIN_DEVICE {
            get {
                return ResourceManager.GetString("REP_MAIN_DEVICE", resourceCulture);
            }
        }
        
        internal static string REP_MAX_FLOW {
            get {
                return ResourceManager.GetString("REP_MAX_FLOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max Fuel Gas Utilization.
        /// </summary>
        internal static string REP_MAX_FUEL {
            get {
                return ResourceManager.GetString("REP_MAX_FUEL", resourceCulture);
            }
        }
        
        internal static string REP_MAX_MAKEUP {
            get {
                return ResourceManager.GetString("REP_MAX_MAKEUP", resourceCulture);
            }
        }
        
        internal static string REP_MAX_PRESSURE {
            get {
                return ResourceManager.GetString("REP_MAX_PRESSURE", resourceCulture);
            }
        }
        
        internal static string REP_MAX_UTIL {
            get {
                return ResourceManager.GetString("REP_MAX_UTIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Oven Module.
        /// </summary>
        internal static string REP_OVEN_DEVICE {
            get {
                return ResourceManager.GetString("REP_OVEN_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Port.
        /// </summary>
        internal static string REP_PORT {
            get {
                return ResourceManager.GetString("REP_PORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pressure Unit.
        /// </summary>
        internal static string REP_PRESSURE_UNIT {
            get {
                return ResourceManager.GetString("REP_PRESSURE_UNIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sampler Module.
        /// </summary>
        internal static string REP_SAMPLER_DEVICE {
            get {
                return ResourceManager.GetString("REP_SAMPLER_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analog Out Factor.
        /// </summary>
        internal static string REP_SIGNAL_FACTOR {
            get {
                return ResourceManager.GetString("REP_SIGNAL_FACTOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analog Out Offset.
        /// </summary>
        internal static string REP_SIGNAL_OFFSET {
            get {
                return ResourceManager.GetString("REP_SIGNAL_OFFSET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analog Out Port.
        /// </summary>
        internal static string REP_SIGNAL_PORT {
            get {
                return ResourceManager.GetString("REP_SIGNAL_PORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analog Sink IP.
        /// </summary>
        internal static string REP_SIGNAL_SINK_IP {
            get {
                return ResourceManager.GetString("REP_SIGNAL_SINK_IP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analog Out Units.
        /// </summary>
        internal static string REP_SIGNAL_UNIT {
            get {
                return ResourceManager.GetString("REP_SIGNAL_UNIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Temperature Range.
        /// </summary>
        internal static string REP_TEMPERATURE_RANGE {
            get {
                return ResourceManager.GetString("REP_TEMPERATURE_RANGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time base.
        /// </summary>
        internal static string REP_TIMEBASE {
            get {
                return ResourceManager.GetString("REP_TIMEBASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Control Type.
        /// </summary>
        internal static string REP_TYPE {
            get {
                return ResourceManager.GetString("REP_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Allow Restart via bar code.
        /// </summary>
        internal static string REP_USE_BCR {
            get {
                return ResourceManager.GetString("REP_USE_BCR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vial at load position.
        /// </summary>
        internal static string REP_USE_TRAY {
            get {
                return ResourceManager.GetString("REP_USE_TRAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valve Module.
        /// </summary>
        internal static string REP_VALVE_DEVICE {
            get {
                return ResourceManager.GetString("REP_VALVE_DEVICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valve position.
        /// </summary>
        internal static string REP_VALVE_POSITION {
            get {
                return ResourceManager.GetString("REP_VALVE_POSITION", resourceCulture);
            }
        }
    }
}
