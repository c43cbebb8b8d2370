namespace Mivotor.DAD3000.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Mivotor.DAD3000.Properties.Resources", typeof(Resources).Assembly);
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

        internal static string Acq_while_Autozero {
            get {
                return ResourceManager.GetString("Acq_while_Autozero", resourceCulture);
            }
        }

        internal static string ADC_operation_failure {
            get {
                return ResourceManager.GetString("ADC_operation_failure", resourceCulture);
            }
        }

        internal static string ae_internalError_expressionHasUndefinedValue {
            get {
                return ResourceManager.GetString("ae_internalError_expressionHasUndefinedValue", resourceCulture);
            }
        }

        internal static string ae_internalError_requiredParameterMissing {
            get {
                return ResourceManager.GetString("ae_internalError_requiredParameterMissing", resourceCulture);
            }
        }

        internal static string ae_invalid_nof_wavelengths {
            get {
                return ResourceManager.GetString("ae_invalid_nof_wavelengths", resourceCulture);
            }
        }

        internal static string ae_invalid_wvl_delta_nm {
            get {
                return ResourceManager.GetString("ae_invalid_wvl_delta_nm", resourceCulture);
            }
        }

        internal static string ae_nextIIR_improperFilterValue {
            get {
                return ResourceManager.GetString("ae_nextIIR_improperFilterValue", resourceCulture);
            }
        }

        internal static string ae_setDacRange_improperRange {
            get {
                return ResourceManager.GetString("ae_setDacRange_improperRange", resourceCulture);
            }
        }

        internal static string ae_setDacRes_improperRes {
            get {
                return ResourceManager.GetString("ae_setDacRes_improperRes", resourceCulture);
            }
        }

        internal static string ae_taskSetReference_improperChannelId {
            get {
                return ResourceManager.GetString("ae_taskSetReference_improperChannelId", resourceCulture);
            }
        }

        internal static string ae_taskSetWavelength_improperChannelId {
            get {
                return ResourceManager.GetString("ae_taskSetWavelength_improperChannelId", resourceCulture);
            }
        }

        internal static string after_2038_01_01 {
            get {
                return ResourceManager.GetString("after_2038_01_01", resourceCulture);
            }
        }

        internal static string Any_lamp_should_be_on {
            get {
                return ResourceManager.GetString("Any_lamp_should_be_on", resourceCulture);
            }
        }

        internal static string Band_Width {
            get {
                return ResourceManager.GetString("Band_Width", resourceCulture);
            }
        }

        internal static string bandwidth {
            get {
                return ResourceManager.GetString("bandwidth", resourceCulture);
            }
        }

        internal static string bootloader_is_running {
            get {
                return ResourceManager.GetString("bootloader_is_running", resourceCulture);
            }
        }

        internal static string Both_lamps_should_be_on {
            get {
                return ResourceManager.GetString("Both_lamps_should_be_on", resourceCulture);
            }
        }

        internal static string Cannot_change_nof_channels_while_acq {
            get {
                return ResourceManager.GetString("Cannot_change_nof_channels_while_acq", resourceCulture);
            }
        }

        internal static string Cannot_change_parameters_while_acq {
            get {
                return ResourceManager.GetString("Cannot_change_parameters_while_acq", resourceCulture);
            }
        }

        internal static string Cannot_perform_ready_check {
            get {
                return ResourceManager.GetString("Cannot_perform_ready_check", resourceCulture);
            }
        }

        internal static string Cannot_perform_size_check {
            get {
                return ResourceManager.GetString("Cannot_perform_size_check", resourceCulture);
            }
        }

        internal static string cannot_set_user_speed {
            get {
                return ResourceManager.GetString("cannot_set_user_speed", resourceCulture);
            }
        }

        internal static string Closing_demo_file {
            get {
                return ResourceManager.GetString("Closing_demo_file", resourceCulture);
            }
        }

        internal static string connecting {
            get {
                return ResourceManager.GetString("connecting", resourceCulture);
            }
        }

        internal static string current_challenge_code {
            get {
                return ResourceManager.GetString("current_challenge_code", resourceCulture);
            }
        }

        internal static string DAC_1_configured {
            get {
                return ResourceManager.GetString("DAC_1_configured", resourceCulture);
            }
        }

        internal static string DAC_1_not_configured {
            get {
                return ResourceManager.GetString("DAC_1_not_configured", resourceCulture);
            }
        }

        internal static string DAC_2_configured {
            get {
                return ResourceManager.GetString("DAC_2_configured", resourceCulture);
            }
        }

        internal static string DAC_2_not_configured {
            get {
                return ResourceManager.GetString("DAC_2_not_configured", resourceCulture);
            }
        }

        internal static string DAD_3000 {
            get {
                return ResourceManager.GetString("DAD_3000", resourceCulture);
            }
        }

        internal static string DAD3000_configured {
            get {
                return ResourceManager.GetString("DAD3000_configured", resourceCulture);
            }
        }

        internal static string DAD3000RS_configured {
            get {
                return ResourceManager.GetString("DAD3000RS_configured", resourceCulture);
            }
        }

        internal static string Dark_Current {
            get {
                return ResourceManager.GetString("Dark_Current", resourceCulture);
            }
        }

        internal static string demo_file_name {
            get {
                return ResourceManager.GetString("demo_file_name", resourceCulture);
            }
        }

        internal static string Door_closed {
            get {
                return ResourceManager.GetString("Door_closed", resourceCulture);
            }
        }

        internal static string Door_opened {
            get {
                return ResourceManager.GetString("Door_opened", resourceCulture);
            }
        }

        internal static string driverLinkNotFound {
            get {
                return ResourceManager.GetString("driverLinkNotFound", resourceCulture);
            }
        }

        internal static string driverVersionNotFound {
            get {
                return ResourceManager.GetString("driverVersionNotFound", resourceCulture);
            }
        }

        internal static string eos_send_couldNotWriteAllBytes {
            get {
                return ResourceManager.GetString("eos_send_couldNotWriteAllBytes", resourceCulture);
            }
        }

        internal static string Err_BufferOverrun {
            get {
                return ResourceManager.GetString("Err_BufferOverrun", resourceCulture);
            }
        }

        internal static string err_DiagnosticTestNotRunning {
            get {
                return ResourceManager.GetString("err_DiagnosticTestNotRunning", resourceCulture);
            }
        }

        internal static string err_DiagnosticTestNotSelected {
            get {
                return ResourceManager.GetString("err_DiagnosticTestNotSelected", resourceCulture);
            }
        }

        internal static string ERR_InvalidDCR {
            get {
                return ResourceManager.GetString("ERR_InvalidDCR", resourceCulture);
            }
        }

        internal static string err_InvalidTestOption {
            get {
                return ResourceManager.GetString("err_InvalidTestOption", resourceCulture);
            }
        }

        internal static string err_non_int_bunchwidth {
            get {
                return ResourceManager.GetString("err_non_int_bunchwidth", resourceCulture);
            }
        }

        internal static string errCode0 {
            get {
                return ResourceManager.GetString("errCode0", resourceCulture);
            }
        }

        internal static string errCode1 {
            get {
                return ResourceManager.GetString("errCode1", resourceCulture);
            }
        }

        internal static string errCode10 {
            get {
                return ResourceManager.GetString("errCode10", resourceCulture);
            }
        }

        internal static string errCode11 {
            get {
                return ResourceManager.GetString("errCode11", resourceCulture);
            }
        }

        internal static string errCode12 {
            get {
                return ResourceManager.GetString("errCode12", resourceCulture);
            }
        }

        internal static string errCode13 {
            get {
                return ResourceManager.GetString("errCode13", resourceCulture);
            }
        }

        internal static string errCode14 {
            get {
                return ResourceManager.GetString("errCode14", resourceCulture);
            }
        }

        internal static string errCode15 {
            get {
                return ResourceManager.GetString("errCode15", resourceCulture);
            }
        }

        internal static string errCode16 {
            get {
                return ResourceManager.GetString("errCode16", resourceCulture);
            }
        }

        internal static string errCode17 {
            get {
                return ResourceManager.GetString("errCode17", resourceCulture);
            }
        }

        internal static string errCode18 {
            get {
                return ResourceManager.GetString("errCode18", resourceCulture);
            }
        }

        internal static string errCode19 {
            get {
                return ResourceManager.GetString("errCode19", resourceCulture);
            }
        }

        internal static string errCode2 {
            get {
                return ResourceManager.GetString("errCode2", resourceCulture);
            }
        }

        internal static string errCode20 {
            get {
                return ResourceManager.GetString("errCode20", resourceCulture);
            }
        }

        internal static string errCode2000 {
            get {
                return ResourceManager.GetString("errCode2000", resourceCulture);
            }
        }

        internal static string errCode2001 {
            get {
                return ResourceManager.GetString("errCode2001", resourceCulture);
            }
        }

        internal static string errCode2002 {
            get {
                return ResourceManager.GetString("errCode2002", resourceCulture);
            }
        }

        internal static string errCode2003 {
            get {
                return ResourceManager.GetString("errCode2003", resourceCulture);
            }
        }

        internal static string errCode2004 {
            get {
                return ResourceManager.GetString("errCode2004", resourceCulture);
            }
        }

        internal static string errCode2005 {
            get {
                return ResourceManager.GetString("errCode2005", resourceCulture);
            }
        }

        internal static string errCode2006 {
            get {
                return ResourceManager.GetString("errCode2006", resourceCulture);
            }
        }

        internal static string errCode2007 {
            get {
                return ResourceManager.GetString("errCode2007", resourceCulture);
            }
        }

        internal static string errCode2008 {
            get {
                return ResourceManager.GetString("errCode2008", resourceCulture);
            }
        }

        internal static string errCode2009 {
            get {
                return ResourceManager.GetString("errCode2009", resourceCulture);
            }
        }

        internal static string errCode2010 {
            get {
                return ResourceManager.GetString("errCode2010", resourceCulture);
            }
        }

        internal static string errCode2011 {
            get {
                return ResourceManager.GetString("errCode2011", resourceCulture);
            }
        }

        internal static string errCode2012 {
            get {
                return ResourceManager.GetString("errCode2012", resourceCulture);
            }
        }

        internal static string errCode2013 {
            get {
                return ResourceManager.GetString("errCode2013", resourceCulture);
            }
        }

        internal static string errCode2014 {
            get {
                return ResourceManager.GetString("errCode2014", resourceCulture);
            }
        }

        internal static string errCode2015 {
            get {
                return ResourceManager.GetString("errCode2015", resourceCulture);
            }
        }

        internal static string errCode2016 {
            get {
                return ResourceManager.GetString("errCode2016", resourceCulture);
            }
        }

        internal static string errCode2017 {
            get {
                return ResourceManager.GetString("errCode2017", resourceCulture);
            }
        }

        internal static string errCode2018 {
            get {
                return ResourceManager.GetString("errCode2018", resourceCulture);
            }
        }

        internal static string errCode2019 {
            get {
                return ResourceManager.GetString("errCode2019", resourceCulture);
            }
        }

        internal static string errCode2020 {
            get {
                return ResourceManager.GetString("errCode2020", resourceCulture);
            }
        }

        internal static string errCode2021 {
            get {
                return ResourceManager.GetString("errCode2021", resourceCulture);
            }
        }

        internal static string errCode2022 {
            get {
                return ResourceManager.GetString("errCode2022", resourceCulture);
            }
        }

        internal static string errCode2023 {
            get {
                return ResourceManager.GetString("errCode2023", resourceCulture);
            }
        }

        internal static string errCode2024 {
            get {
                return ResourceManager.GetString("errCode2024", resourceCulture);
            }
        }

        internal static string errCode2025 {
            get {
                return ResourceManager.GetString("errCode2025", resourceCulture);
            }
        }

        internal static string errCode2026 {
            get {
                return ResourceManager.GetString("errCode2026", resourceCulture);
            }
        }

        internal static string errCode2027 {
            get {
                return ResourceManager.GetString("errCode2027", resourceCulture);
            }
        }

        internal static string errCode2028 {
            get {
                return ResourceManager.GetString("errCode2028", resourceCulture);
            }
        }

        internal static string errCode2029 {
            get {
                return ResourceManager.GetString("errCode2029", resourceCulture);
            }
        }

        internal static string errCode2030 {
            get {
                return ResourceManager.GetString("errCode2030", resourceCulture);
            }
        }

        internal static string errCode2031 {
            get {
                return ResourceManager.GetString("errCode2031", resourceCulture);
            }
        }

        internal static string errCode2032 {
            get {
                return ResourceManager.GetString("errCode2032", resourceCulture);
            }
        }

        internal static string errCode2033 {
            get {
                return ResourceManager.GetString("errCode2033", resourceCulture);
            }
        }

        internal static string errCode2034 {
            get {
                return ResourceManager.GetString("errCode2034", resourceCulture);
            }
        }

        internal static string errCode2035 {
            get {
                return ResourceManager.GetString("errCode2035", resourceCulture);
            }
        }

        internal static string errCode2036 {
            get {
                return ResourceManager.GetString("errCode2036", resourceCulture);
            }
        }

        internal static string errCode2037 {
            get {
                return ResourceManager.GetString("errCode2037", resourceCulture);
            }
        }

        internal static string errCode2038 {
            get {
                return ResourceManager.GetString("errCode2038", resourceCulture);
            }
        }

        internal static string errCode2039 {
            get {
                return ResourceManager.GetString("errCode2039", resourceCulture);
            }
        }

        internal static string errCode2040 {
            get {
                return ResourceManager.GetString("errCode2040", resourceCulture);
            }
        }

        internal static string errCode2041 {
            get {
                return ResourceManager.GetString("errCode2041", resourceCulture);
            }
        }

        internal static string errCode2042 {
            get {
                return ResourceManager.GetString("errCode2042", resourceCulture);
            }
        }

        internal static string errCode2043 {
            get {
                return ResourceManager.GetString("errCode2043", resourceCulture);
            }
        }

        internal static string errCode2044 {
            get {
                return ResourceManager.GetString("errCode2044", resourceCulture);
            }
        }

        internal static string errCode2045 {
            get {
                return ResourceManager.GetString("errCode2045", resourceCulture);
            }
        }

        internal static string errCode2046 {
            get {
                return ResourceManager.GetString("errCode2046", resourceCulture);
            }
        }

        internal static string errCode2047 {
            get {
                return ResourceManager.GetString("errCode2047", resourceCulture);
            }
        }

        internal static string errCode2048 {
            get {
                return ResourceManager.GetString("errCode2048", resourceCulture);
            }
        }

        internal static string errCode2049 {
            get {
                return ResourceManager.GetString("errCode2049", resourceCulture);
            }
        }

        internal static string errCode2050 {
            get {
                return ResourceManager.GetString("errCode2050", resourceCulture);
            }
        }

        internal static string errCode2051 {
            get {
                return ResourceManager.GetString("errCode2051", resourceCulture);
            }
        }

        internal static string errCode2052 {
            get {
                return ResourceManager.GetString("errCode2052", resourceCulture);
            }
        }

        internal static string errCode2053 {
            get {
                return ResourceManager.GetString("errCode2053", resourceCulture);
            }
        }

        internal static string errCode2054 {
            get {
                return ResourceManager.GetString("errCode2054", resourceCulture);
            }
        }

        internal static string errCode2055 {
            get {
                return ResourceManager.GetString("errCode2055", resourceCulture);
            }
        }

        internal static string errCode2056 {
            get {
                return ResourceManager.GetString("errCode2056", resourceCulture);
            }
        }

        internal static string errCode2057 {
            get {
                return ResourceManager.GetString("errCode2057", resourceCulture);
            }
        }

        internal static string errCode2058 {
            get {
                return ResourceManager.GetString("errCode2058", resourceCulture);
            }
        }

        internal static string errCode2059 {
            get {
                return ResourceManager.GetString("errCode2059", resourceCulture);
            }
        }

        internal static string errCode2060 {
            get {
                return ResourceManager.GetString("errCode2060", resourceCulture);
            }
        }

        internal static string errCode2061 {
            get {
                return ResourceManager.GetString("errCode2061", resourceCulture);
            }
        }

        internal static string errCode2062 {
            get {
                return ResourceManager.GetString("errCode2062", resourceCulture);
            }
        }

        internal static string errCode2063 {
            get {
                return ResourceManager.GetString("errCode2063", resourceCulture);
            }
        }

        internal static string errCode2064 {
            get {
                return ResourceManager.GetString("errCode2064", resourceCulture);
            }
        }

        internal static string errCode2065 {
            get {
                return ResourceManager.GetString("errCode2065", resourceCulture);
            }
        }

        internal static string errCode2066 {
            get {
                return ResourceManager.GetString("errCode2066", resourceCulture);
            }
        }

        internal static string errCode2067 {
            get {
                return ResourceManager.GetString("errCode2067", resourceCulture);
            }
        }

        internal static string errCode2068 {
            get {
                return ResourceManager.GetString("errCode2068", resourceCulture);
            }
        }

        internal static string errCode2069 {
            get {
                return ResourceManager.GetString("errCode2069", resourceCulture);
            }
        }

        internal static string errCode2070 {
            get {
                return ResourceManager.GetString("errCode2070", resourceCulture);
            }
        }

        internal static string errCode2071 {
            get {
                return ResourceManager.GetString("errCode2071", resourceCulture);
            }
        }

        internal static string errCode2072 {
            get {
                return ResourceManager.GetString("errCode2072", resourceCulture);
            }
        }

        internal static string errCode2073 {
            get {
                return ResourceManager.GetString("errCode2073", resourceCulture);
            }
        }

        internal static string errCode2074 {
            get {
                return ResourceManager.GetString("errCode2074", resourceCulture);
            }
        }

        internal static string errCode2075 {
            get {
                return ResourceManager.GetString("errCode2075", resourceCulture);
            }
        }

        internal static string errCode2076 {
            get {
                return ResourceManager.GetString("errCode2076", resourceCulture);
            }
        }

        internal static string errCode2077 {
            get {
                return ResourceManager.GetString("errCode2077", resourceCulture);
            }
        }

        internal static string errCode2078 {
            get {
                return ResourceManager.GetString("errCode2078", resourceCulture);
            }
        }

        internal static string errCode2079 {
            get {
                return ResourceManager.GetString("errCode2079", resourceCulture);
            }
        }

        internal static string errCode2080 {
            get {
                return ResourceManager.GetString("errCode2080", resourceCulture);
            }
        }

        internal static string errCode2081 {
            get {
                return ResourceManager.GetString("errCode2081", resourceCulture);
            }
        }

        internal static string errCode2082 {
            get {
                return ResourceManager.GetString("errCode2082", resourceCulture);
            }
        }

        internal static string errCode21 {
            get {
                return ResourceManager.GetString("errCode21", resourceCulture);
            }
        }

        internal static string errCode22 {
            get {
                return ResourceManager.GetString("errCode22", resourceCulture);
            }
        }

        internal static string errCode23 {
            get {
                return ResourceManager.GetString("errCode23", resourceCulture);
            }
        }

        internal static string errCode24 {
            get {
                return ResourceManager.GetString("errCode24", resourceCulture);
            }
        }

        internal static string errCode25 {
            get {
                return ResourceManager.GetString("errCode25", resourceCulture);
            }
        }

        internal static string errCode26 {
            get {
                return ResourceManager.GetString("errCode26", resourceCulture);
            }
        }

        internal static string errCode27 {
            get {
                return ResourceManager.GetString("errCode27", resourceCulture);
            }
        }

        internal static string errCode28 {
            get {
                return ResourceManager.GetString("errCode28", resourceCulture);
            }
        }

        internal static string errCode29 {
            get {
                return ResourceManager.GetString("errCode29", resourceCulture);
            }
        }

        internal static string errCode3 {
            get {
                return ResourceManager.GetString("errCode3", resourceCulture);
            }
        }

        internal static string errCode30 {
            get {
                return ResourceManager.GetString("errCode30", resourceCulture);
            }
        }

        internal static string errCode31 {
            get {
                return ResourceManager.GetString("errCode31", resourceCulture);
            }
        }

        internal static string errCode32 {
            get {
                return ResourceManager.GetString("errCode32", resourceCulture);
            }
        }

        internal static string errCode33 {
            get {
                return ResourceManager.GetString("errCode33", resourceCulture);
            }
        }

        internal static string errCode34 {
            get {
                return ResourceManager.GetString("errCode34", resourceCulture);
            }
        }

        internal static string errCode35 {
            get {
                return ResourceManager.GetString("errCode35", resourceCulture);
            }
        }

        internal static string errCode36 {
            get {
                return ResourceManager.GetString("errCode36", resourceCulture);
            }
        }

        internal static string errCode37 {
            get {
                return ResourceManager.GetString("errCode37", resourceCulture);
            }
        }

        internal static string errCode38 {
            get {
                return ResourceManager.GetString("errCode38", resourceCulture);
            }
        }

        internal static string errCode39 {
            get {
                return ResourceManager.GetString("errCode39", resourceCulture);
            }
        }

        internal static string errCode4 {
            get {
                return ResourceManager.GetString("errCode4", resourceCulture);
            }
        }

        internal static string errCode40 {
            get {
                return ResourceManager.GetString("errCode40", resourceCulture);
            }
        }

        internal static string errCode41 {
            get {
                return ResourceManager.GetString("errCode41", resourceCulture);
            }
        }

        internal static string errCode42 {
            get {
                return ResourceManager.GetString("errCode42", resourceCulture);
            }
        }

        internal static string errCode43 {
            get {
                return ResourceManager.GetString("errCode43", resourceCulture);
            }
        }

        internal static string errCode44 {
            get {
                return ResourceManager.GetString("errCode44", resourceCulture);
            }
        }

        internal static string errCode45 {
            get {
                return ResourceManager.GetString("errCode45", resourceCulture);
            }
        }

        internal static string errCode46 {
            get {
                return ResourceManager.GetString("errCode46", resourceCulture);
            }
        }

        internal static string errCode47 {
            get {
                return ResourceManager.GetString("errCode47", resourceCulture);
            }
        }

        internal static string errCode48 {
            get {
                return ResourceManager.GetString("errCode48", resourceCulture);
            }
        }

        internal static string errCode49 {
            get {
                return ResourceManager.GetString("errCode49", resourceCulture);
            }
        }

        internal static string errCode5 {
            get {
                return ResourceManager.GetString("errCode5", resourceCulture);
            }
        }

        internal static string errCode50 {
            get {
                return ResourceManager.GetString("errCode50", resourceCulture);
            }
        }

        internal static string errCode51 {
            get {
                return ResourceManager.GetString("errCode51", resourceCulture);
            }
        }

        internal static string errCode52 {
            get {
                return ResourceManager.GetString("errCode52", resourceCulture);
            }
        }

        internal static string errCode6 {
            get {
                return ResourceManager.GetString("errCode6", resourceCulture);
            }
        }

        internal static string errCode7 {
            get {
                return ResourceManager.GetString("errCode7", resourceCulture);
            }
        }

        internal static string errCode8 {
            get {
                return ResourceManager.GetString("errCode8", resourceCulture);
            }
        }

        internal static string errCode9 {
            get {
                return ResourceManager.GetString("errCode9", resourceCulture);
            }
        }

        internal static string errCodeUnknown {
            get {
                return ResourceManager.GetString("errCodeUnknown", resourceCulture);
            }
        }

        internal static string ErrorUsbOneDetected {
            get {
                return ResourceManager.GetString("ErrorUsbOneDetected", resourceCulture);
            }
        }

        internal static string Exception_ProcessFrame {
            get {
                return ResourceManager.GetString("Exception_ProcessFrame", resourceCulture);
            }
        }

        internal static string Exception_reader_thread {
            get {
                return ResourceManager.GetString("Exception_reader_thread", resourceCulture);
            }
        }

        internal static string Exception_writer_thread {
            get {
                return ResourceManager.GetString("Exception_writer_thread", resourceCulture);
            }
        }

        internal static string external_standby {
            get {
                return ResourceManager.GetString("external_standby", resourceCulture);
            }
        }

        internal static string failure_to_complete_download {
            get {
                return ResourceManager.GetString("failure_to_complete_download", resourceCulture);
            }
        }

        internal static string failure_to_connect_to_bootloader {
            get {
                return ResourceManager.GetString("failure_to_connect_to_bootloader", resourceCulture);
            }
        }

        internal static string failure_to_connect_to_module {
            get {
                return ResourceManager.GetString("failure_to_connect_to_module", resourceCulture);
            }
        }

        internal static string failure_to_read_hex_file {
            get {
                return ResourceManager.GetString("failure_to_read_hex_file", resourceCulture);
            }
        }

        internal static string failure_to_start_bootloader {
            get {
                return ResourceManager.GetString("failure_to_start_bootloader", resourceCulture);
            }
        }

        internal static string fan {
            get {
                return ResourceManager.GetString("fan", resourceCulture);
            }
        }

        internal static string Fan_failure {
            get {
                return ResourceManager.GetString("Fan_failure", resourceCulture);
            }
        }

        internal static string fe_binaryData_noAtSign {
            get {
                return ResourceManager.GetString("fe_binaryData_noAtSign", resourceCulture);
            }
        }

        internal static string fe_binaryData_unknown_frame_type {
            get {
                return ResourceManager.GetString("fe_binaryData_unknown_frame_type", resourceCulture);
            }
        }

        internal static string fe_binaryData_wrongLength {
            get {
                return ResourceManager.GetString("fe_binaryData_wrongLength", resourceCulture);
            }
        }

        internal static string fe_newValue_null {
            get {
                return ResourceManager.GetString("fe_newValue_null", resourceCulture);
            }
        }

        internal static string filter_effective {
            get {
                return ResourceManager.GetString("filter_effective", resourceCulture);
            }
        }

        internal static string Firmware_download_complete {
            get {
                return ResourceManager.GetString("Firmware_download_complete", resourceCulture);
            }
        }

        internal static string Firmware_download_completed {
            get {
                return ResourceManager.GetString("Firmware_download_completed", resourceCulture);
            }
        }

        internal static string Flow_cell_replaced {
            get {
                return ResourceManager.GetString("Flow_cell_replaced", resourceCulture);
            }
        }

        internal static string FPGA_configuration_error {
            get {
                return ResourceManager.GetString("FPGA_configuration_error", resourceCulture);
            }
        }

        internal static string hid_AlarmOff {
            get {
                return ResourceManager.GetString("hid_AlarmOff", resourceCulture);
            }
        }

        internal static string hid_Average_Clear {
            get {
                return ResourceManager.GetString("hid_Average_Clear", resourceCulture);
            }
        }

        internal static string hid3Dfield {
            get {
                return ResourceManager.GetString("hid3Dfield", resourceCulture);
            }
        }

        internal static string hidAbortTest {
            get {
                return ResourceManager.GetString("hidAbortTest", resourceCulture);
            }
        }

        internal static string hidAbsorbance {
            get {
                return ResourceManager.GetString("hidAbsorbance", resourceCulture);
            }
        }

        internal static string hidAcqState {
            get {
                return ResourceManager.GetString("hidAcqState", resourceCulture);
            }
        }

        internal static string hidAdcAverage {
            get {
                return ResourceManager.GetString("hidAdcAverage", resourceCulture);
            }
        }

        internal static string hidAdcMode {
            get {
                return ResourceManager.GetString("hidAdcMode", resourceCulture);
            }
        }

        internal static string hidAdcTemp {
            get {
                return ResourceManager.GetString("hidAdcTemp", resourceCulture);
            }
        }

        internal static string hidAlarm {
            get {
                return ResourceManager.GetString("hidAlarm", resourceCulture);
            }
        }

        internal static string hidAmbientTemp {
            get {
                return ResourceManager.GetString("hidAmbientTemp", resourceCulture);
            }
        }

        internal static string hidAnalog1_Offset {
            get {
                return ResourceManager.GetString("hidAnalog1_Offset", resourceCulture);
            }
        }

        internal static string hidAnalog1_Range {
            get {
                return ResourceManager.GetString("hidAnalog1_Range", resourceCulture);
            }
        }

        internal static string hidAnalog1_Resolution {
            get {
                return ResourceManager.GetString("hidAnalog1_Resolution", resourceCulture);
            }
        }

        internal static string hidAnalog2_Offset {
            get {
                return ResourceManager.GetString("hidAnalog2_Offset", resourceCulture);
            }
        }

        internal static string hidAnalog2_Range {
            get {
                return ResourceManager.GetString("hidAnalog2_Range", resourceCulture);
            }
        }

        internal static string hidAnalog2_Resolution {
            get {
                return ResourceManager.GetString("hidAnalog2_Resolution", resourceCulture);
            }
        }

        internal static string hidAt {
            get {
                return ResourceManager.GetString("hidAt", resourceCulture);
            }
        }

        internal static string hidAutoactivateUV_Lamp {
            get {
                return ResourceManager.GetString("hidAutoactivateUV_Lamp", resourceCulture);
            }
        }

        internal static string hidAutoactivateVisible_Lamp {
            get {
                return ResourceManager.GetString("hidAutoactivateVisible_Lamp", resourceCulture);
            }
        }

        internal static string hidAutozero {
            get {
                return ResourceManager.GetString("hidAutozero", resourceCulture);
            }
        }

        internal static string hidAutozeroMeasmCounts {
            get {
                return ResourceManager.GetString("hidAutozeroMeasmCounts", resourceCulture);
            }
        }

        internal static string hidAutozeroRefCounts {
            get {
                return ResourceManager.GetString("hidAutozeroRefCounts", resourceCulture);
            }
        }

        internal static string hidAverage {
            get {
                return ResourceManager.GetString("hidAverage", resourceCulture);
            }
        }

        internal static string hidBrightness {
            get {
                return ResourceManager.GetString("hidBrightness", resourceCulture);
            }
        }

        internal static string hidCellChangeCount {
            get {
                return ResourceManager.GetString("hidCellChangeCount", resourceCulture);
            }
        }

        internal static string hidCellUVExposureTime {
            get {
                return ResourceManager.GetString("hidCellUVExposureTime", resourceCulture);
            }
        }

        internal static string hidCellVISExposureTime {
            get {
                return ResourceManager.GetString("hidCellVISExposureTime", resourceCulture);
            }
        }

        internal static string hidClearAlarmLED {
            get {
                return ResourceManager.GetString("hidClearAlarmLED", resourceCulture);
            }
        }

        internal static string hidClearDisplayError {
            get {
                return ResourceManager.GetString("hidClearDisplayError", resourceCulture);
            }
        }

        internal static string hidCmdString {
            get {
                return ResourceManager.GetString("hidCmdString", resourceCulture);
            }
        }

        internal static string hidContrast {
            get {
                return ResourceManager.GetString("hidContrast", resourceCulture);
            }
        }

        internal static string hidCounts_190_210_Measm {
            get {
                return ResourceManager.GetString("hidCounts_190_210_Measm", resourceCulture);
            }
        }

        internal static string hidCounts_190_210_Ref {
            get {
                return ResourceManager.GetString("hidCounts_190_210_Ref", resourceCulture);
            }
        }

        internal static string hidCounts_210_250_Measm {
            get {
                return ResourceManager.GetString("hidCounts_210_250_Measm", resourceCulture);
            }
        }

        internal static string hidCounts_210_250_Ref {
            get {
                return ResourceManager.GetString("hidCounts_210_250_Ref", resourceCulture);
            }
        }

        internal static string hidCounts_250_300_Measm {
            get {
                return ResourceManager.GetString("hidCounts_250_300_Measm", resourceCulture);
            }
        }

        internal static string hidCounts_250_300_Ref {
            get {
                return ResourceManager.GetString("hidCounts_250_300_Ref", resourceCulture);
            }
        }

        internal static string hidCounts_300_600_Measm {
            get {
                return ResourceManager.GetString("hidCounts_300_600_Measm", resourceCulture);
            }
        }

        internal static string hidCounts_300_600_Ref {
            get {
                return ResourceManager.GetString("hidCounts_300_600_Ref", resourceCulture);
            }
        }

        internal static string hidCounts_400_500_Measm {
            get {
                return ResourceManager.GetString("hidCounts_400_500_Measm", resourceCulture);
            }
        }

        internal static string hidCounts_400_500_Ref {
            get {
                return ResourceManager.GetString("hidCounts_400_500_Ref", resourceCulture);
            }
        }

        internal static string hidCounts_500_900_Measm {
            get {
                return ResourceManager.GetString("hidCounts_500_900_Measm", resourceCulture);
            }
        }

        internal static string hidCounts_500_900_Ref {
            get {
                return ResourceManager.GetString("hidCounts_500_900_Ref", resourceCulture);
            }
        }

        internal static string hidDarkCurrentOptions {
            get {
                return ResourceManager.GetString("hidDarkCurrentOptions", resourceCulture);
            }
        }

        internal static string hidDarkCurrentStart {
            get {
                return ResourceManager.GetString("hidDarkCurrentStart", resourceCulture);
            }
        }

        internal static string hidDarkLimitDrift {
            get {
                return ResourceManager.GetString("hidDarkLimitDrift", resourceCulture);
            }
        }

        internal static string hidDarkLimitFailures {
            get {
                return ResourceManager.GetString("hidDarkLimitFailures", resourceCulture);
            }
        }

        internal static string hidDarkLimitLower {
            get {
                return ResourceManager.GetString("hidDarkLimitLower", resourceCulture);
            }
        }

        internal static string hidDarkLimitUpper {
            get {
                return ResourceManager.GetString("hidDarkLimitUpper", resourceCulture);
            }
        }

        internal static string hidDarkLimitUVToVis {
            get {
                return ResourceManager.GetString("hidDarkLimitUVToVis", resourceCulture);
            }
        }

        internal static string hidDarkLimitVisToUV {
            get {
                return ResourceManager.GetString("hidDarkLimitVisToUV", resourceCulture);
            }
        }

        internal static string hidDarkMeasLower {
            get {
                return ResourceManager.GetString("hidDarkMeasLower", resourceCulture);
            }
        }

        internal static string hidDarkMeasStrayUVShaded {
            get {
                return ResourceManager.GetString("hidDarkMeasStrayUVShaded", resourceCulture);
            }
        }

        internal static string hidDarkMeasStrayUVToVis {
            get {
                return ResourceManager.GetString("hidDarkMeasStrayUVToVis", resourceCulture);
            }
        }

        internal static string hidDarkMeasStrayVISShaded {
            get {
                return ResourceManager.GetString("hidDarkMeasStrayVISShaded", resourceCulture);
            }
        }

        internal static string hidDarkMeasStrayVisToUV {
            get {
                return ResourceManager.GetString("hidDarkMeasStrayVisToUV", resourceCulture);
            }
        }

        internal static string hidDarkMeasUpper {
            get {
                return ResourceManager.GetString("hidDarkMeasUpper", resourceCulture);
            }
        }

        internal static string hidData_Collection_Rate {
            get {
                return ResourceManager.GetString("hidData_Collection_Rate", resourceCulture);
            }
        }

        internal static string hidDataScale {
            get {
                return ResourceManager.GetString("hidDataScale", resourceCulture);
            }
        }

        internal static string hidDebug {
            get {
                return ResourceManager.GetString("hidDebug", resourceCulture);
            }
        }

        internal static string hidDebug1 {
            get {
                return ResourceManager.GetString("hidDebug1", resourceCulture);
            }
        }

        internal static string hidDebug10 {
            get {
                return ResourceManager.GetString("hidDebug10", resourceCulture);
            }
        }

        internal static string hidDebug11 {
            get {
                return ResourceManager.GetString("hidDebug11", resourceCulture);
            }
        }

        internal static string hidDebug12 {
            get {
                return ResourceManager.GetString("hidDebug12", resourceCulture);
            }
        }

        internal static string hidDebug13 {
            get {
                return ResourceManager.GetString("hidDebug13", resourceCulture);
            }
        }

        internal static string hidDebug14 {
            get {
                return ResourceManager.GetString("hidDebug14", resourceCulture);
            }
        }

        internal static string hidDebug15 {
            get {
                return ResourceManager.GetString("hidDebug15", resourceCulture);
            }
        }

        internal static string hidDebug16 {
            get {
                return ResourceManager.GetString("hidDebug16", resourceCulture);
            }
        }

        internal static string hidDebug2 {
            get {
                return ResourceManager.GetString("hidDebug2", resourceCulture);
            }
        }

        internal static string hidDebug3 {
            get {
                return ResourceManager.GetString("hidDebug3", resourceCulture);
            }
        }

        internal static string hidDebug4 {
            get {
                return ResourceManager.GetString("hidDebug4", resourceCulture);
            }
        }

        internal static string hidDebug5 {
            get {
                return ResourceManager.GetString("hidDebug5", resourceCulture);
            }
        }

        internal static string hidDebug6 {
            get {
                return ResourceManager.GetString("hidDebug6", resourceCulture);
            }
        }

        internal static string hidDebug7 {
            get {
                return ResourceManager.GetString("hidDebug7", resourceCulture);
            }
        }

        internal static string hidDebug8 {
            get {
                return ResourceManager.GetString("hidDebug8", resourceCulture);
            }
        }

        internal static string hidDebug9 {
            get {
                return ResourceManager.GetString("hidDebug9", resourceCulture);
            }
        }

        internal static string hidDiagnosticComment {
            get {
                return ResourceManager.GetString("hidDiagnosticComment", resourceCulture);
            }
        }

        internal static string hidDiagnosticLampWait {
            get {
                return ResourceManager.GetString("hidDiagnosticLampWait", resourceCulture);
            }
        }

        internal static string hidDiagnosticMode {
            get {
                return ResourceManager.GetString("hidDiagnosticMode", resourceCulture);
            }
        }

        internal static string hidDiagnostics {
            get {
                return ResourceManager.GetString("hidDiagnostics", resourceCulture);
            }
        }

        internal static string hidDisplayMode {
            get {
                return ResourceManager.GetString("hidDisplayMode", resourceCulture);
            }
        }

        internal static string hidDoor {
            get {
                return ResourceManager.GetString("hidDoor", resourceCulture);
            }
        }

        internal static string hidEndTest {
            get {
                return ResourceManager.GetString("hidEndTest", resourceCulture);
            }
        }

        internal static string hidFeatureCapabilities {
            get {
                return ResourceManager.GetString("hidFeatureCapabilities", resourceCulture);
            }
        }

        internal static string hidFilterType {
            get {
                return ResourceManager.GetString("hidFilterType", resourceCulture);
            }
        }

        internal static string hidFindPeak {
            get {
                return ResourceManager.GetString("hidFindPeak", resourceCulture);
            }
        }

        internal static string hidFirmwareVersion {
            get {
                return ResourceManager.GetString("hidFirmwareVersion", resourceCulture);
            }
        }

        internal static string hidFlowcellType {
            get {
                return ResourceManager.GetString("hidFlowcellType", resourceCulture);
            }
        }

        internal static string hidFPGAVersion {
            get {
                return ResourceManager.GetString("hidFPGAVersion", resourceCulture);
            }
        }

        internal static string hidFWFindPeak {
            get {
                return ResourceManager.GetString("hidFWFindPeak", resourceCulture);
            }
        }

        internal static string hidFWFullWavelengthCalibration {
            get {
                return ResourceManager.GetString("hidFWFullWavelengthCalibration", resourceCulture);
            }
        }

        internal static string hidFWWavelengthCalibration {
            get {
                return ResourceManager.GetString("hidFWWavelengthCalibration", resourceCulture);
            }
        }

        internal static string hidFWWavelengthValidation {
            get {
                return ResourceManager.GetString("hidFWWavelengthValidation", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Measm_1 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Measm_1", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Measm_2 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Measm_2", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Measm_3 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Measm_3", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Measm_4 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Measm_4", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Measm_5 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Measm_5", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Measm_6 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Measm_6", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Measm_7 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Measm_7", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Nom_1 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Nom_1", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Nom_2 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Nom_2", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Nom_3 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Nom_3", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Nom_4 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Nom_4", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Nom_5 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Nom_5", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Nom_6 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Nom_6", resourceCulture);
            }
        }

        internal static string hidGrating_Val_Nom_7 {
            get {
                return ResourceManager.GetString("hidGrating_Val_Nom_7", resourceCulture);
            }
        }

        internal static string hidHardwareRevision {
            get {
                return ResourceManager.GetString("hidHardwareRevision", resourceCulture);
            }
        }

        internal static string hidHardwareRevision_Optics {
            get {
                return ResourceManager.GetString("hidHardwareRevision_Optics", resourceCulture);
            }
        }

        internal static string hidHoValidationAccuracy {
            get {
                return ResourceManager.GetString("hidHoValidationAccuracy", resourceCulture);
            }
        }

        internal static string hidHoValidationDaPeakMeas {
            get {
                return ResourceManager.GetString("hidHoValidationDaPeakMeas", resourceCulture);
            }
        }

        internal static string hidHoValidationFailures {
            get {
                return ResourceManager.GetString("hidHoValidationFailures", resourceCulture);
            }
        }

        internal static string hidHoValidationHoPeakMeas {
            get {
                return ResourceManager.GetString("hidHoValidationHoPeakMeas", resourceCulture);
            }
        }

        internal static string hidHoValidationLimitDaDev {
            get {
                return ResourceManager.GetString("hidHoValidationLimitDaDev", resourceCulture);
            }
        }

        internal static string hidHoValidationLimitTrans200 {
            get {
                return ResourceManager.GetString("hidHoValidationLimitTrans200", resourceCulture);
            }
        }

        internal static string hidHoValidationLimitTrans500 {
            get {
                return ResourceManager.GetString("hidHoValidationLimitTrans500", resourceCulture);
            }
        }

        internal static string hidHoValidationMeasTrans200 {
            get {
                return ResourceManager.GetString("hidHoValidationMeasTrans200", resourceCulture);
            }
        }

        internal static string hidHoValidationMeasTrans500 {
            get {
                return ResourceManager.GetString("hidHoValidationMeasTrans500", resourceCulture);
            }
        }

        internal static string hidHoValidationOptions {
            get {
                return ResourceManager.GetString("hidHoValidationOptions", resourceCulture);
            }
        }

        internal static string hidHoValidationStart {
            get {
                return ResourceManager.GetString("hidHoValidationStart", resourceCulture);
            }
        }

        internal static string hidIntensityAverage {
            get {
                return ResourceManager.GetString("hidIntensityAverage", resourceCulture);
            }
        }

        internal static string hidIntensityFailures {
            get {
                return ResourceManager.GetString("hidIntensityFailures", resourceCulture);
            }
        }

        internal static string hidIntensityLimits {
            get {
                return ResourceManager.GetString("hidIntensityLimits", resourceCulture);
            }
        }

        internal static string hidIntensityMaximum {
            get {
                return ResourceManager.GetString("hidIntensityMaximum", resourceCulture);
            }
        }

        internal static string hidIntensityMeasValue {
            get {
                return ResourceManager.GetString("hidIntensityMeasValue", resourceCulture);
            }
        }

        internal static string hidIntensityMinimum {
            get {
                return ResourceManager.GetString("hidIntensityMinimum", resourceCulture);
            }
        }

        internal static string hidIntensityOptions {
            get {
                return ResourceManager.GetString("hidIntensityOptions", resourceCulture);
            }
        }

        internal static string hidIntensityStart {
            get {
                return ResourceManager.GetString("hidIntensityStart", resourceCulture);
            }
        }

        internal static string hidLamphouseTemp {
            get {
                return ResourceManager.GetString("hidLamphouseTemp", resourceCulture);
            }
        }

        internal static string hidLamphouseTemp_Nominal {
            get {
                return ResourceManager.GetString("hidLamphouseTemp_Nominal", resourceCulture);
            }
        }

        internal static string hidLampOperationTimeLimit_OverwriteStandard {
            get {
                return ResourceManager.GetString("hidLampOperationTimeLimit_OverwriteStandard", resourceCulture);
            }
        }

        internal static string hidLampOperationTimeWarning_OverwriteStandard {
            get {
                return ResourceManager.GetString("hidLampOperationTimeWarning_OverwriteStandard", resourceCulture);
            }
        }

        internal static string hidLastErrorCode {
            get {
                return ResourceManager.GetString("hidLastErrorCode", resourceCulture);
            }
        }

        internal static string hidLastErrorText {
            get {
                return ResourceManager.GetString("hidLastErrorText", resourceCulture);
            }
        }

        internal static string hidLastUVLampChangeDate {
            get {
                return ResourceManager.GetString("hidLastUVLampChangeDate", resourceCulture);
            }
        }

        internal static string hidLastVISLampChangeDate {
            get {
                return ResourceManager.GetString("hidLastVISLampChangeDate", resourceCulture);
            }
        }

        internal static string hidLeak {
            get {
                return ResourceManager.GetString("hidLeak", resourceCulture);
            }
        }

        internal static string hidLeakDelay {
            get {
                return ResourceManager.GetString("hidLeakDelay", resourceCulture);
            }
        }

        internal static string hidLeakSensorMode {
            get {
                return ResourceManager.GetString("hidLeakSensorMode", resourceCulture);
            }
        }

        internal static string hidMeasurement {
            get {
                return ResourceManager.GetString("hidMeasurement", resourceCulture);
            }
        }

        internal static string hidMfgSN {
            get {
                return ResourceManager.GetString("hidMfgSN", resourceCulture);
            }
        }

        internal static string hidMode {
            get {
                return ResourceManager.GetString("hidMode", resourceCulture);
            }
        }

        internal static string hidNotReadyCauses {
            get {
                return ResourceManager.GetString("hidNotReadyCauses", resourceCulture);
            }
        }

        internal static string hidOperatingHours {
            get {
                return ResourceManager.GetString("hidOperatingHours", resourceCulture);
            }
        }

        internal static string hidOpticsUVExposureTime {
            get {
                return ResourceManager.GetString("hidOpticsUVExposureTime", resourceCulture);
            }
        }

        internal static string hidOpticsVISExposureTime {
            get {
                return ResourceManager.GetString("hidOpticsVISExposureTime", resourceCulture);
            }
        }

        internal static string hidPeak {
            get {
                return ResourceManager.GetString("hidPeak", resourceCulture);
            }
        }

        internal static string hidPowerOnTime {
            get {
                return ResourceManager.GetString("hidPowerOnTime", resourceCulture);
            }
        }

        internal static string hidPreviousUVLampOperationTime {
            get {
                return ResourceManager.GetString("hidPreviousUVLampOperationTime", resourceCulture);
            }
        }

        internal static string hidPreviousVISLampOperationTime {
            get {
                return ResourceManager.GetString("hidPreviousVISLampOperationTime", resourceCulture);
            }
        }

        internal static string hidProductNumber_Flowcell {
            get {
                return ResourceManager.GetString("hidProductNumber_Flowcell", resourceCulture);
            }
        }

        internal static string hidQualificationDone {
            get {
                return ResourceManager.GetString("hidQualificationDone", resourceCulture);
            }
        }

        internal static string hidReference {
            get {
                return ResourceManager.GetString("hidReference", resourceCulture);
            }
        }

        internal static string hidReference_A {
            get {
                return ResourceManager.GetString("hidReference_A", resourceCulture);
            }
        }

        internal static string hidReference_B {
            get {
                return ResourceManager.GetString("hidReference_B", resourceCulture);
            }
        }

        internal static string hidReference_C {
            get {
                return ResourceManager.GetString("hidReference_C", resourceCulture);
            }
        }

        internal static string hidReference_D {
            get {
                return ResourceManager.GetString("hidReference_D", resourceCulture);
            }
        }

        internal static string hidReference_E {
            get {
                return ResourceManager.GetString("hidReference_E", resourceCulture);
            }
        }

        internal static string hidReference_F {
            get {
                return ResourceManager.GetString("hidReference_F", resourceCulture);
            }
        }

        internal static string hidReference_G {
            get {
                return ResourceManager.GetString("hidReference_G", resourceCulture);
            }
        }

        internal static string hidReference_H {
            get {
                return ResourceManager.GetString("hidReference_H", resourceCulture);
            }
        }

        internal static string hidReplaceBrimerelSensorDone {
            get {
                return ResourceManager.GetString("hidReplaceBrimerelSensorDone", resourceCulture);
            }
        }

        internal static string hidReplaceBrimerelSensorPrepare {
            get {
                return ResourceManager.GetString("hidReplaceBrimerelSensorPrepare", resourceCulture);
            }
        }

        internal static string hidReplaceBrimerelSensorWhich {
            get {
                return ResourceManager.GetString("hidReplaceBrimerelSensorWhich", resourceCulture);
            }
        }

        internal static string hidRequestServiceCode {
            get {
                return ResourceManager.GetString("hidRequestServiceCode", resourceCulture);
            }
        }

        internal static string hidResponseTime {
            get {
                return ResourceManager.GetString("hidResponseTime", resourceCulture);
            }
        }

        internal static string hidRunDarkCurrentDetermination {
            get {
                return ResourceManager.GetString("hidRunDarkCurrentDetermination", resourceCulture);
            }
        }

        internal static string hidRunFanCalibration {
            get {
                return ResourceManager.GetString("hidRunFanCalibration", resourceCulture);
            }
        }

        internal static string hidRunTest {
            get {
                return ResourceManager.GetString("hidRunTest", resourceCulture);
            }
        }

        internal static string hidSEB {
            get {
                return ResourceManager.GetString("hidSEB", resourceCulture);
            }
        }

        internal static string hidSerialNo_Flowcell {
            get {
                return ResourceManager.GetString("hidSerialNo_Flowcell", resourceCulture);
            }
        }

        internal static string hidSerialNo_Mainboard {
            get {
                return ResourceManager.GetString("hidSerialNo_Mainboard", resourceCulture);
            }
        }

        internal static string hidSerialNo_Optics {
            get {
                return ResourceManager.GetString("hidSerialNo_Optics", resourceCulture);
            }
        }

        internal static string hidServiceCode {
            get {
                return ResourceManager.GetString("hidServiceCode", resourceCulture);
            }
        }

        internal static string hidServiceDone {
            get {
                return ResourceManager.GetString("hidServiceDone", resourceCulture);
            }
        }

        internal static string hidSetFactoryDefaults {
            get {
                return ResourceManager.GetString("hidSetFactoryDefaults", resourceCulture);
            }
        }

        internal static string hidSlitChangeCount {
            get {
                return ResourceManager.GetString("hidSlitChangeCount", resourceCulture);
            }
        }

        internal static string hidSlitFailures {
            get {
                return ResourceManager.GetString("hidSlitFailures", resourceCulture);
            }
        }

        internal static string hidSlitStart {
            get {
                return ResourceManager.GetString("hidSlitStart", resourceCulture);
            }
        }

        internal static string hidSlitStateChanges {
            get {
                return ResourceManager.GetString("hidSlitStateChanges", resourceCulture);
            }
        }

        internal static string hidSlitWidth {
            get {
                return ResourceManager.GetString("hidSlitWidth", resourceCulture);
            }
        }

        internal static string hidSOImprove {
            get {
                return ResourceManager.GetString("hidSOImprove", resourceCulture);
            }
        }

        internal static string hidStandby {
            get {
                return ResourceManager.GetString("hidStandby", resourceCulture);
            }
        }

        internal static string hidStandbyHours {
            get {
                return ResourceManager.GetString("hidStandbyHours", resourceCulture);
            }
        }

        internal static string hidStopScan {
            get {
                return ResourceManager.GetString("hidStopScan", resourceCulture);
            }
        }

        internal static string hidStrayLightCorrection {
            get {
                return ResourceManager.GetString("hidStrayLightCorrection", resourceCulture);
            }
        }

        internal static string hidString {
            get {
                return ResourceManager.GetString("hidString", resourceCulture);
            }
        }

        internal static string hidSupplyTemp {
            get {
                return ResourceManager.GetString("hidSupplyTemp", resourceCulture);
            }
        }

        internal static string hidSystemRTC {
            get {
                return ResourceManager.GetString("hidSystemRTC", resourceCulture);
            }
        }

        internal static string hidSystemTemp {
            get {
                return ResourceManager.GetString("hidSystemTemp", resourceCulture);
            }
        }

        internal static string hidTcFactor {
            get {
                return ResourceManager.GetString("hidTcFactor", resourceCulture);
            }
        }

        internal static string hidTemperature {
            get {
                return ResourceManager.GetString("hidTemperature", resourceCulture);
            }
        }

        internal static string hidTestResult {
            get {
                return ResourceManager.GetString("hidTestResult", resourceCulture);
            }
        }

        internal static string hidTestStage {
            get {
                return ResourceManager.GetString("hidTestStage", resourceCulture);
            }
        }

        internal static string hidType_Flowcell {
            get {
                return ResourceManager.GetString("hidType_Flowcell", resourceCulture);
            }
        }

        internal static string hidUV {
            get {
                return ResourceManager.GetString("hidUV", resourceCulture);
            }
        }

        internal static string hidUV_Lamp {
            get {
                return ResourceManager.GetString("hidUV_Lamp", resourceCulture);
            }
        }

        internal static string hidUVchannel {
            get {
                return ResourceManager.GetString("hidUVchannel", resourceCulture);
            }
        }

        internal static string hidUvLamp_FirstUsageTime {
            get {
                return ResourceManager.GetString("hidUvLamp_FirstUsageTime", resourceCulture);
            }
        }

        internal static string hidUvLamp_Manufacturer {
            get {
                return ResourceManager.GetString("hidUvLamp_Manufacturer", resourceCulture);
            }
        }

        internal static string hidUvLamp_ProductNumber {
            get {
                return ResourceManager.GetString("hidUvLamp_ProductNumber", resourceCulture);
            }
        }

        internal static string hidUvLamp_SerialNo {
            get {
                return ResourceManager.GetString("hidUvLamp_SerialNo", resourceCulture);
            }
        }

        internal static string hidUVLampIgnitionCurrentTrials {
            get {
                return ResourceManager.GetString("hidUVLampIgnitionCurrentTrials", resourceCulture);
            }
        }

        internal static string hidUVLampIgnitionFailures {
            get {
                return ResourceManager.GetString("hidUVLampIgnitionFailures", resourceCulture);
            }
        }

        internal static string hidUVLampIgnitions {
            get {
                return ResourceManager.GetString("hidUVLampIgnitions", resourceCulture);
            }
        }

        internal static string hidUVLampIntensity {
            get {
                return ResourceManager.GetString("hidUVLampIntensity", resourceCulture);
            }
        }

        internal static string hidUVLampOnTime {
            get {
                return ResourceManager.GetString("hidUVLampOnTime", resourceCulture);
            }
        }

        internal static string hidUVLampVoltage {
            get {
                return ResourceManager.GetString("hidUVLampVoltage", resourceCulture);
            }
        }

        internal static string hidVisible_Lamp {
            get {
                return ResourceManager.GetString("hidVisible_Lamp", resourceCulture);
            }
        }

        internal static string hidVisLamp_FirstUsageTime {
            get {
                return ResourceManager.GetString("hidVisLamp_FirstUsageTime", resourceCulture);
            }
        }

        internal static string hidVisLamp_Manufacturer {
            get {
                return ResourceManager.GetString("hidVisLamp_Manufacturer", resourceCulture);
            }
        }

        internal static string hidVisLamp_ProductNumber {
            get {
                return ResourceManager.GetString("hidVisLamp_ProductNumber", resourceCulture);
            }
        }

        internal static string hidVisLamp_SerialNo {
            get {
                return ResourceManager.GetString("hidVisLamp_SerialNo", resourceCulture);
            }
        }

        internal static string hidVISLampIgnitionFailures {
            get {
                return ResourceManager.GetString("hidVISLampIgnitionFailures", resourceCulture);
            }
        }

        internal static string hidVISLampIgnitions {
            get {
                return ResourceManager.GetString("hidVISLampIgnitions", resourceCulture);
            }
        }

        internal static string hidVISLampIntensity {
            get {
                return ResourceManager.GetString("hidVISLampIntensity", resourceCulture);
            }
        }

        internal static string hidVISLampOnTime {
            get {
                return ResourceManager.GetString("hidVISLampOnTime", resourceCulture);
            }
        }

        internal static string hidWavelength_A {
            get {
                return ResourceManager.GetString("hidWavelength_A", resourceCulture);
            }
        }

        internal static string hidWavelength_B {
            get {
                return ResourceManager.GetString("hidWavelength_B", resourceCulture);
            }
        }

        internal static string hidWavelength_C {
            get {
                return ResourceManager.GetString("hidWavelength_C", resourceCulture);
            }
        }

        internal static string hidWavelength_D {
            get {
                return ResourceManager.GetString("hidWavelength_D", resourceCulture);
            }
        }

        internal static string hidWavelength_E {
            get {
                return ResourceManager.GetString("hidWavelength_E", resourceCulture);
            }
        }

        internal static string hidWavelength_F {
            get {
                return ResourceManager.GetString("hidWavelength_F", resourceCulture);
            }
        }

        internal static string hidWavelength_G {
            get {
                return ResourceManager.GetString("hidWavelength_G", resourceCulture);
            }
        }

        internal static string hidWavelength_H {
            get {
                return ResourceManager.GetString("hidWavelength_H", resourceCulture);
            }
        }

        internal static string hidWavelengthCalibration {
            get {
                return ResourceManager.GetString("hidWavelengthCalibration", resourceCulture);
            }
        }

        internal static string hidWavelengthValidation {
            get {
                return ResourceManager.GetString("hidWavelengthValidation", resourceCulture);
            }
        }

        internal static string hidWettedMaterial_Flowcell {
            get {
                return ResourceManager.GetString("hidWettedMaterial_Flowcell", resourceCulture);
            }
        }

        internal static string improper_product_tag {
            get {
                return ResourceManager.GetString("improper_product_tag", resourceCulture);
            }
        }

        internal static string info_qual {
            get {
                return ResourceManager.GetString("info_qual", resourceCulture);
            }
        }

        internal static string info_service {
            get {
                return ResourceManager.GetString("info_service", resourceCulture);
            }
        }

        internal static string info_uv_time {
            get {
                return ResourceManager.GetString("info_uv_time", resourceCulture);
            }
        }

        internal static string info_vis_time {
            get {
                return ResourceManager.GetString("info_vis_time", resourceCulture);
            }
        }

        internal static string intensity {
            get {
                return ResourceManager.GetString("intensity", resourceCulture);
            }
        }

        internal static string Intensity_suspicious {
            get {
                return ResourceManager.GetString("Intensity_suspicious", resourceCulture);
            }
        }

        internal static string inverse_range {
            get {
                return ResourceManager.GetString("inverse_range", resourceCulture);
            }
        }

        internal static string Large_3d_field {
            get {
                return ResourceManager.GetString("Large_3d_field", resourceCulture);
            }
        }

        internal static string leak {
            get {
                return ResourceManager.GetString("leak", resourceCulture);
            }
        }

        internal static string Leak_detected {
            get {
                return ResourceManager.GetString("Leak_detected", resourceCulture);
            }
        }

        internal static string Leak_detected_2 {
            get {
                return ResourceManager.GetString("Leak_detected_2", resourceCulture);
            }
        }

        internal static string Leak_Warning {
            get {
                return ResourceManager.GetString("Leak_Warning", resourceCulture);
            }
        }

        internal static string MSG_340_SPECCAL_COMPLETE {
            get {
                return ResourceManager.GetString("MSG_340_SPECCAL_COMPLETE", resourceCulture);
            }
        }

        internal static string MSG_340_SPECCAL_ERROR {
            get {
                return ResourceManager.GetString("MSG_340_SPECCAL_ERROR", resourceCulture);
            }
        }

        internal static string MSG_340_SPECCAL_INTERNAL_ERROR {
            get {
                return ResourceManager.GetString("MSG_340_SPECCAL_INTERNAL_ERROR", resourceCulture);
            }
        }

        internal static string MSG_340_SPECCAL_INTERNAL_ERROR_1 {
            get {
                return ResourceManager.GetString("MSG_340_SPECCAL_INTERNAL_ERROR_1", resourceCulture);
            }
        }

        internal static string MSG_340_SPECCAL_INTERNAL_ERROR_2 {
            get {
                return ResourceManager.GetString("MSG_340_SPECCAL_INTERNAL_ERROR_2", resourceCulture);
            }
        }

        internal static string MSG_340_SPECCAL_INTERNAL_ERROR_3 {
            get {
                return ResourceManager.GetString("MSG_340_SPECCAL_INTERNAL_ERROR_3", resourceCulture);
            }
        }

        internal static string MSG_340_SPECCAL_INTERNAL_ERROR_4 {
            get {
                return ResourceManager.GetString("MSG_340_SPECCAL_INTERNAL_ERROR_4", resourceCulture);
            }
        }

        internal static string MSG_340_SPECCAL_INTERNAL_ERROR_5 {
            get {
                return ResourceManager.GetString("MSG_340_SPECCAL_INTERNAL_ERROR_5", resourceCulture);
            }
        }

        internal static string MSG_340_SPECCAL_INTERNAL_ERROR_6 {
            get {
                return ResourceManager.GetString("MSG_340_SPECCAL_INTERNAL_ERROR_6", resourceCulture);
            }
        }

        internal static string MSG_340_SPECCAL_INTERNAL_ERROR_7 {
            get {
                return ResourceManager.GetString("MSG_340_SPECCAL_INTERNAL_ERROR_7", resourceCulture);
            }
        }

        internal static string MSG_340_SPECCAL_INTERNAL_ERROR_8 {
            get {
                return ResourceManager.GetString("MSG_340_SPECCAL_INTERNAL_ERROR_8", resourceCulture);
            }
        }

        internal static string MSG_340_SPECVAL_ERROR {
            get {
                return ResourceManager.GetString("MSG_340_SPECVAL_ERROR", resourceCulture);
            }
        }

        internal static string must_update_firmware {
            get {
                return ResourceManager.GetString("must_update_firmware", resourceCulture);
            }
        }

        internal static string No_baseline_spectrum {
            get {
                return ResourceManager.GetString("No_baseline_spectrum", resourceCulture);
            }
        }

        internal static string No_lamp_on {
            get {
                return ResourceManager.GetString("No_lamp_on", resourceCulture);
            }
        }

        internal static string No_leak_detected {
            get {
                return ResourceManager.GetString("No_leak_detected", resourceCulture);
            }
        }

        internal static string noADC {
            get {
                return ResourceManager.GetString("noADC", resourceCulture);
            }
        }

        internal static string noDcrChangeTo200 {
            get {
                return ResourceManager.GetString("noDcrChangeTo200", resourceCulture);
            }
        }

        internal static string NoDiagnosticTest {
            get {
                return ResourceManager.GetString("NoDiagnosticTest", resourceCulture);
            }
        }

        internal static string noFPGA {
            get {
                return ResourceManager.GetString("noFPGA", resourceCulture);
            }
        }

        internal static string nolamp {
            get {
                return ResourceManager.GetString("nolamp", resourceCulture);
            }
        }

        internal static string noslitwidthchange {
            get {
                return ResourceManager.GetString("noslitwidthchange", resourceCulture);
            }
        }

        internal static string nostandby {
            get {
                return ResourceManager.GetString("nostandby", resourceCulture);
            }
        }

        internal static string Not_while_DiagnosticTest {
            get {
                return ResourceManager.GetString("Not_while_DiagnosticTest", resourceCulture);
            }
        }

        internal static string Not_while_Scan {
            get {
                return ResourceManager.GetString("Not_while_Scan", resourceCulture);
            }
        }

        internal static string noUV {
            get {
                return ResourceManager.GetString("noUV", resourceCulture);
            }
        }

        internal static string noVIS {
            get {
                return ResourceManager.GetString("noVIS", resourceCulture);
            }
        }

        internal static string noWavelengthCalibration {
            get {
                return ResourceManager.GetString("noWavelengthCalibration", resourceCulture);
            }
        }

        internal static string noWavelengthValidation {
            get {
                return ResourceManager.GetString("noWavelengthValidation", resourceCulture);
            }
        }

        internal static string nrc0 {
            get {
                return ResourceManager.GetString("nrc0", resourceCulture);
            }
        }

        internal static string nrc1 {
            get {
                return ResourceManager.GetString("nrc1", resourceCulture);
            }
        }

        internal static string nrc1c {
            get {
                return ResourceManager.GetString("nrc1c", resourceCulture);
            }
        }

        internal static string nrc1d {
            get {
                return ResourceManager.GetString("nrc1d", resourceCulture);
            }
        }

        internal static string nrc1e {
            get {
                return ResourceManager.GetString("nrc1e", resourceCulture);
            }
        }

        internal static string nrc2 {
            get {
                return ResourceManager.GetString("nrc2", resourceCulture);
            }
        }

        internal static string nrc20 {
            get {
                return ResourceManager.GetString("nrc20", resourceCulture);
            }
        }

        internal static string nrc28 {
            get {
                return ResourceManager.GetString("nrc28", resourceCulture);
            }
        }

        internal static string nrc29 {
            get {
                return ResourceManager.GetString("nrc29", resourceCulture);
            }
        }

        internal static string nrc2a {
            get {
                return ResourceManager.GetString("nrc2a", resourceCulture);
            }
        }

        internal static string nrc2b {
            get {
                return ResourceManager.GetString("nrc2b", resourceCulture);
            }
        }

        internal static string nrc2c {
            get {
                return ResourceManager.GetString("nrc2c", resourceCulture);
            }
        }

        internal static string nrc2d {
            get {
                return ResourceManager.GetString("nrc2d", resourceCulture);
            }
        }

        internal static string nrc5 {
            get {
                return ResourceManager.GetString("nrc5", resourceCulture);
            }
        }

        internal static string nrc7 {
            get {
                return ResourceManager.GetString("nrc7", resourceCulture);
            }
        }

        internal static string nrca {
            get {
                return ResourceManager.GetString("nrca", resourceCulture);
            }
        }

        internal static string nrcb {
            get {
                return ResourceManager.GetString("nrcb", resourceCulture);
            }
        }

        internal static string On_Off_Only {
            get {
                return ResourceManager.GetString("On_Off_Only", resourceCulture);
            }
        }

        internal static string oneLampRequired {
            get {
                return ResourceManager.GetString("oneLampRequired", resourceCulture);
            }
        }

        internal static string onewire {
            get {
                return ResourceManager.GetString("onewire", resourceCulture);
            }
        }

        internal static string Onewire_bus_operation_failure {
            get {
                return ResourceManager.GetString("Onewire_bus_operation_failure", resourceCulture);
            }
        }

        internal static string Onewire_Shorted {
            get {
                return ResourceManager.GetString("Onewire_Shorted", resourceCulture);
            }
        }

        internal static string onewireshorted {
            get {
                return ResourceManager.GetString("onewireshorted", resourceCulture);
            }
        }

        internal static string Optics_replaced {
            get {
                return ResourceManager.GetString("Optics_replaced", resourceCulture);
            }
        }

        internal static string Over_Temperature {
            get {
                return ResourceManager.GetString("Over_Temperature", resourceCulture);
            }
        }

        internal static string overtemp {
            get {
                return ResourceManager.GetString("overtemp", resourceCulture);
            }
        }

        internal static string overwriting_demo_file {
            get {
                return ResourceManager.GetString("overwriting_demo_file", resourceCulture);
            }
        }

        internal static string predperf_counter_dn_limit {
            get {
                return ResourceManager.GetString("predperf_counter_dn_limit", resourceCulture);
            }
        }

        internal static string predperf_counter_dn_warn {
            get {
                return ResourceManager.GetString("predperf_counter_dn_warn", resourceCulture);
            }
        }

        internal static string predperf_counter_limit {
            get {
                return ResourceManager.GetString("predperf_counter_limit", resourceCulture);
            }
        }

        internal static string predperf_counter_warn {
            get {
                return ResourceManager.GetString("predperf_counter_warn", resourceCulture);
            }
        }

        internal static string predperf_limits_dn {
            get {
                return ResourceManager.GetString("predperf_limits_dn", resourceCulture);
            }
        }

        internal static string predperf_limits_up {
            get {
                return ResourceManager.GetString("predperf_limits_up", resourceCulture);
            }
        }

        internal static string predperf_qual_interval_expired {
            get {
                return ResourceManager.GetString("predperf_qual_interval_expired", resourceCulture);
            }
        }

        internal static string predperf_qual_interval_expired_privilege {
            get {
                return ResourceManager.GetString("predperf_qual_interval_expired_privilege", resourceCulture);
            }
        }

        internal static string predperf_qual_interval_grace {
            get {
                return ResourceManager.GetString("predperf_qual_interval_grace", resourceCulture);
            }
        }

        internal static string predperf_qual_interval_warn {
            get {
                return ResourceManager.GetString("predperf_qual_interval_warn", resourceCulture);
            }
        }

        internal static string predperf_service_interval_expired {
            get {
                return ResourceManager.GetString("predperf_service_interval_expired", resourceCulture);
            }
        }

        internal static string predperf_service_interval_warn {
            get {
                return ResourceManager.GetString("predperf_service_interval_warn", resourceCulture);
            }
        }

        internal static string privilege_approve_qualification {
            get {
                return ResourceManager.GetString("privilege_approve_qualification", resourceCulture);
            }
        }

        internal static string privilege_performance_limits {
            get {
                return ResourceManager.GetString("privilege_performance_limits", resourceCulture);
            }
        }

        internal static string privilege_qualification_intervals {
            get {
                return ResourceManager.GetString("privilege_qualification_intervals", resourceCulture);
            }
        }

        internal static string Reading_from_demo_file {
            get {
                return ResourceManager.GetString("Reading_from_demo_file", resourceCulture);
            }
        }

        internal static string recommended_Step {
            get {
                return ResourceManager.GetString("recommended_Step", resourceCulture);
            }
        }

        internal static string reset_counter_values {
            get {
                return ResourceManager.GetString("reset_counter_values", resourceCulture);
            }
        }

        internal static string SEHException_ProcessFrame {
            get {
                return ResourceManager.GetString("SEHException_ProcessFrame", resourceCulture);
            }
        }

        internal static string SEHException_reader_thread {
            get {
                return ResourceManager.GetString("SEHException_reader_thread", resourceCulture);
            }
        }

        internal static string SEHException_writer_thread {
            get {
                return ResourceManager.GetString("SEHException_writer_thread", resourceCulture);
            }
        }

        internal static string shortLampOnTimeWvlCal {
            get {
                return ResourceManager.GetString("shortLampOnTimeWvlCal", resourceCulture);
            }
        }

        internal static string shortLampOnTimeWvlVal {
            get {
                return ResourceManager.GetString("shortLampOnTimeWvlVal", resourceCulture);
            }
        }

        internal static string should_update_firmware {
            get {
                return ResourceManager.GetString("should_update_firmware", resourceCulture);
            }
        }

        internal static string Slit_Unchanged {
            get {
                return ResourceManager.GetString("Slit_Unchanged", resourceCulture);
            }
        }

        internal static string slitunchanged {
            get {
                return ResourceManager.GetString("slitunchanged", resourceCulture);
            }
        }

        internal static string small_range {
            get {
                return ResourceManager.GetString("small_range", resourceCulture);
            }
        }

        internal static string Starting_firmware_download {
            get {
                return ResourceManager.GetString("Starting_firmware_download", resourceCulture);
            }
        }

        internal static string brimerel {
            get {
                return ResourceManager.GetString("brimerel", resourceCulture);
            }
        }

        internal static string Brimerel_sensor {
            get {
                return ResourceManager.GetString("Brimerel_sensor", resourceCulture);
            }
        }

        internal static string timeStamp {
            get {
                return ResourceManager.GetString("timeStamp", resourceCulture);
            }
        }

        internal static string turn_off_UV_acquisition {
            get {
                return ResourceManager.GetString("turn_off_UV_acquisition", resourceCulture);
            }
        }

        internal static string turn_off_VIS_acquisition {
            get {
                return ResourceManager.GetString("turn_off_VIS_acquisition", resourceCulture);
            }
        }

        internal static string undefined_value {
            get {
                return ResourceManager.GetString("undefined_value", resourceCulture);
            }
        }

        internal static string unknown_error_format {
            get {
                return ResourceManager.GetString("unknown_error_format", resourceCulture);
            }
        }

        internal static string unknown_error_level {
            get {
                return ResourceManager.GetString("unknown_error_level", resourceCulture);
            }
        }

        internal static string unknown_response {
            get {
                return ResourceManager.GetString("unknown_response", resourceCulture);
            }
        }

        internal static string unsolicited_unknown_error_with_list {
            get {
                return ResourceManager.GetString("unsolicited_unknown_error_with_list", resourceCulture);
            }
        }

        internal static string unsolicited_unknown_error_without_list {
            get {
                return ResourceManager.GetString("unsolicited_unknown_error_without_list", resourceCulture);
            }
        }

        internal static string usbdriverversion_bad {
            get {
                return ResourceManager.GetString("usbdriverversion_bad", resourceCulture);
            }
        }

        internal static string usbdriverversion_ok {
            get {
                return ResourceManager.GetString("usbdriverversion_ok", resourceCulture);
            }
        }

        internal static string UV_Lamp_igniting {
            get {
                return ResourceManager.GetString("UV_Lamp_igniting", resourceCulture);
            }
        }

        internal static string UV_Lamp_ignition_failed {
            get {
                return ResourceManager.GetString("UV_Lamp_ignition_failed", resourceCulture);
            }
        }

        internal static string UV_lamp_ignition_failure {
            get {
                return ResourceManager.GetString("UV_lamp_ignition_failure", resourceCulture);
            }
        }

        internal static string UV_Lamp_off {
            get {
                return ResourceManager.GetString("UV_Lamp_off", resourceCulture);
            }
        }

        internal static string UV_Lamp_on {
            get {
                return ResourceManager.GetString("UV_Lamp_on", resourceCulture);
            }
        }

        internal static string UV_lamp_replaced {
            get {
                return ResourceManager.GetString("UV_lamp_replaced", resourceCulture);
            }
        }

        internal static string UV_lamp_should_be_on {
            get {
                return ResourceManager.GetString("UV_lamp_should_be_on", resourceCulture);
            }
        }

        internal static string VIS_Lamp_igniting {
            get {
                return ResourceManager.GetString("VIS_Lamp_igniting", resourceCulture);
            }
        }

        internal static string VIS_Lamp_ignition_failed {
            get {
                return ResourceManager.GetString("VIS_Lamp_ignition_failed", resourceCulture);
            }
        }

        internal static string VIS_lamp_ignition_failure {
            get {
                return ResourceManager.GetString("VIS_lamp_ignition_failure", resourceCulture);
            }
        }

        internal static string VIS_Lamp_off {
            get {
                return ResourceManager.GetString("VIS_Lamp_off", resourceCulture);
            }
        }

        internal static string VIS_Lamp_on {
            get {
                return ResourceManager.GetString("VIS_Lamp_on", resourceCulture);
            }
        }

        internal static string VIS_lamp_replaced {
            get {
                return ResourceManager.GetString("VIS_lamp_replaced", resourceCulture);
            }
        }

        internal static string VIS_lamp_should_be_on {
            get {
                return ResourceManager.GetString("VIS_lamp_should_be_on", resourceCulture);
            }
        }

        internal static string writing_demo_file {
            get {
                return ResourceManager.GetString("writing_demo_file", resourceCulture);
            }
        }

        internal static string wvlCalLampState {
            get {
                return ResourceManager.GetString("wvlCalLampState", resourceCulture);
            }
        }

        internal static string wvlCalSlitState {
            get {
                return ResourceManager.GetString("wvlCalSlitState", resourceCulture);
            }
        }

        internal static string wvlValLampState {
            get {
                return ResourceManager.GetString("wvlValLampState", resourceCulture);
            }
        }

        internal static string wvlValSlitState {
            get {
                return ResourceManager.GetString("wvlValSlitState", resourceCulture);
            }
        }
    }
}
