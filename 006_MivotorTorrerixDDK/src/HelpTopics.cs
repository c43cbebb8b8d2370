/*
 * Supplies the numbers that the configuration pages hand to HelpManager.CallHelpSystem, plus the
 * HTML Help command codes that method passes to the native HtmlHelp function. CallHelpSystem
 * accepts a TopicId only if its integer value lies between 0 and 0xFFFFFF. It adds 0x2000000 to
 * that value and sends the sum with HH_HELP_CONTEXT, along with the CHM file chosen for the
 * current culture. Each member's value is therefore a context id in that help file once the offset
 * is added. Many members are aliases that reuse another member's value. The ids follow neither
 * declaration order nor an unbroken sequence, so finding a free number means scanning the whole
 * enum.
 */
namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// Each value is the command argument of HtmlHelp in hhctrl.ocx, so it has to equal the number
    /// the HTML Help API defines for that command. Renumbering a member would make HtmlHelp perform
    /// a different action.
    /// </summary>
    public enum HtmlHelpCommand
    {
        HH_DISPLAY_TOPIC = 0x0000,
        HH_DISPLAY_TOC = 0x0001,
        HH_DISPLAY_INDEX = 0x0002,
        HH_DISPLAY_SEARCH = 0x0003,
        /// <summary>
        /// CallHelpSystem uses this command. With HH_HELP_CONTEXT, HtmlHelp treats its last
        /// argument as a numeric context id rather than a topic path, which is why TopicId values
        /// are plain integers.
        /// </summary>
        HH_HELP_CONTEXT = 0x000F,
    }

    /// <summary>
    /// Only nests TopicId. The static class adds a qualifier, so callers write HelpTopics.TopicId.
    /// </summary>
    public static class HelpTopics
    {
        // IMPORTANT: 
        // When adding new instrument configurations/devices, please make sure to define new
        // help topic IDs within the proper range of each instrument (multiples of 0x10).
        // Considering an open and orderly structure of the help system, always try to fill
        // gaps at the top of the range instead of appending IDs at the end of a range.
        public enum TopicId
        {
            /// <summary>
            /// Since the factor 0x10 * 0 is zero, each member's value is simply the offset added to
            /// it. This one is 0, and CallHelpSystem sends it as 0 + 0x2000000 = 0x2000000, which
            /// is 33554432.
            /// </summary>
            HID_DDK_VWD3000CONFIG_GENERAL = (0x10 * 0), // 0x00
            /// <summary>
            /// Value 1, sent as 0x2000001. The members that follow count up one at a time up to
            /// 0x0D.
            /// </summary>
            HID_DDK_VWD3000CONFIG_DETECTOR = (0x10 * 0 + 0x01),
            HID_DDK_VWD3000CONFIG_SIGNALS = (0x10 * 0 + 0x02),
            HID_DDK_VWD3000CONFIG_RELAYS = (0x10 * 0 + 0x03),
            HID_DDK_VWD3000CONFIG_INPUTS = (0x10 * 0 + 0x04),
            HID_DDK_TELNELIXCONFIG_GENERAL = (0x10 * 0 + 0x05),
            HID_DDK_TELNELIXCONFIG_SIGNALS = (0x10 * 0 + 0x06),
            HID_DDK_ELS2100CONFIG_GENERAL = (0x10 * 0 + 0x07),
            HID_DDK_ELS2100CONFIG_SIGNALS = (0x10 * 0 + 0x08),
            HID_DDK_ALDETRAASCONFIG_GENERAL = (0x10 * 0 + 0x09),

            /// <summary>
            /// These members sit in the same run of numbers as the CONFIG entries before them.
            /// Nothing in the value tells a UI topic apart from a configuration topic.
            /// </summary>
            HID_DDK_TELNELIXUI_ACQPARAMS = (0x10 * 0 + 0x0A),
            HID_DDK_ALDETRAASUI_SETTINGS = (0x10 * 0 + 0x0B),

            HID_DDK_ALDETRAPUMPCONFIG_GENERAL = (0x10 * 0 + 0x0C),
            HID_DDK_ALDETRAOVENCONFIG_GENERAL = (0x10 * 0 + 0x0D),

            // hole -> (0x10 * 0 + 0x0E)

            HID_DDK_G1888HSCONFIG_GENERAL = (0x10 * 0 + 0x0F),
            /// <summary>
            /// The numbering runs straight on from 0x0F to 0x10 without starting a new block. Every
            /// member here uses the zero multiplier, so none is actually placed at a multiple of
            /// 0x10.
            /// </summary>
            HID_DDK_G1888HSUI_TEMPERATURES = (0x10 * 0 + 0x10),
            HID_DDK_G1888HSUI_TIMES = (0x10 * 0 + 0x11),

            /// <summary>
            /// 0x12 and 0x13. The run continues unbroken through 0x1F.
            /// </summary>
            HID_DDK_TRIPLUS_CONFIG_GENERAL = (0x10 * 0 + 0x12),
            HID_DDK_TRIPLUS_CONFIG_DEVICE = (0x10 * 0 + 0x13),

            /// <summary>
            /// 0x14 and 0x15. The pump-dialog aliases near the end of the enum reuse these two
            /// numbers for the limits and solvents pages.
            /// </summary>
            HID_DDK_CONFIG_HELPERS_PUMP_LIMITS = (0x10 * 0 + 0x14),
            HID_DDK_CONFIG_HELPERS_PUMP_SOLVENTS = (0x10 * 0 + 0x15),

            // Pump4000
            HID_DDK_PUMP4000CONFIG_GENERAL = (0x10 * 0 + 0x16),
            HID_DDK_PUMP4000CONFIG_DEVICES = (0x10 * 0 + 0x17),
            HID_DDK_PUMP4000CONFIG_SIGNALS = (0x10 * 0 + 0x18),
            HID_DDK_PUMP4000CONFIG_RELAYS = (0x10 * 0 + 0x19),
            HID_DDK_PUMP4000CONFIG_INPUTS = (0x10 * 0 + 0x1A),

            // DAD3000 same as VWD3000
            HID_DDK_DAD3000CONFIG_GENERAL = (0x10 * 0 + 0x1B),
            HID_DDK_DAD3000CONFIG_DETECTOR = (0x10 * 0 + 0x1C),
            HID_DDK_DAD3000CONFIG_SIGNALS = (0x10 * 0 + 0x1D),
            /// <summary>
            /// These prefixed members still compile to 0x1E and 0x1F. Code that passes them is
            /// still sent the context ids 0x200001E and 0x200001F.
            /// </summary>
            obsolete_HID_DDK_DAD3000CONFIG_RELAYS = (0x10 * 0 + 0x1E),
            obsolete_HID_DDK_DAD3000CONFIG_INPUTS = (0x10 * 0 + 0x1F),

            /// <summary>
            /// The values jump from 0x1F to 0x23. No member has 0x20, 0x21 or 0x22, yet an integer
            /// cast to TopicId in that range would still pass the range check in CallHelpSystem.
            /// </summary>
            HID_DDK_THERMOACCELAASUI_GENERAL = (0x10 * 0 + 0x23),           // 0x23
            HID_DDK_THERMOACCELAASUI_TEMPERATURES = (0x10 * 0 + 0x24), // 0x24

            /// <summary>
            /// 0x25 and 0x26.
            /// </summary>
            HID_DDK_ALDETRAUVCONFIG_GENERAL = (0x10 * 0 + 0x25), // 0x25
            HID_DDK_ALDETRAUVCONFIG_SIGNALS = (0x10 * 0 + 0x26), // 0x26

            HID_DDK_ALDETRAUVUI_GENERAL = (0x10 * 0 + 0x27), // 0x27 

            /// <summary>
            /// 0x28. The next member takes 0x2C, which leaves 0x29 to 0x2B without a name.
            /// </summary>
            HID_DDK_WATERSP600ECONFIG_GENERAL = (0x10 * 0 + 0x28), // 0x28 

            HID_DDK_THERMOSURVEYORPLUSASUI_GENERAL = (0x10 * 0 + 0x2C),           // 0x2C
            HID_DDK_THERMOSURVEYORPLUSASUI_TEMPERATURES = (0x10 * 0 + 0x2D), // 0x2D

            /// <summary>
            /// 0x2E. BrowseHardware, ML_APM_MivotorUltiMate3000_Pump4000TypeBasedPump and
            /// TheBrowseForHardwareDialogBox all share this value. Enum.ToString may return any one
            /// of several names that share a value, so the debug message box in CallHelpSystem can
            /// show a different name from the one the caller used.
            /// </summary>
            HID_DDK_USB_BROWSEFORHARDWARE = (0x10 * 0 + 0x2E), // 0x2E
            // the name the hardware browser of the configuration helpers (002) uses
            BrowseHardware = HID_DDK_USB_BROWSEFORHARDWARE,

            // GC7890A Configurations
            HID_DDK_GC7890CONFIG_GENERAL = (0x10 * 0 + 0x2F), // 0x2F
            HID_DDK_GC7890CONFIG_INLET = (0x10 * 0 + 0x30),
            HID_DDK_GC7890CONFIG_OVEN = (0x10 * 0 + 0x31),
            HID_DDK_GC7890CONFIG_DETECTOR = (0x10 * 0 + 0x32),
            HID_DDK_GC7890CONFIG_SAMPLER = (0x10 * 0 + 0x33),
            HID_DDK_GC7890CONFIG_OPTION = (0x10 * 0 + 0x34),
            HID_DDK_GC7890CONFIG_SIGNAL = (0x10 * 0 + 0x35),
            HID_DDK_GC7890CONFIG_COLUMN = (0x10 * 0 + 0x36),

            // BrimerelSurveyorPlus Pump Configurations
            HID_DDK_MELNENEXCONFIG_GENERAL = (0x10 * 0 + 0x37),     // 0x37

            // Integral Pump WithIC
            HID_DDK_INTEGRAL_GENERAL = (0x10 * 0 + 0x38),    // 0x38
            HID_DDK_INTEGRAL_OPTION = (0x10 * 0 + 0x39),     // 0x39
            HID_DDK_INTEGRAL_PUMP_MOTOR = (0x10 * 0 + 0x3A), // 0x3A
            HID_DDK_INTEGRAL_TEMPERATURE = (0x10 * 0 + 0x3B),   // 0x3B
            HID_DDK_INTEGRAL_SENSOR = (0x10 * 0 + 0x3C),      // 0x3C
            HID_DDK_INTEGRAL_VALVE = (0x10 * 0 + 0x3D),          // 0x3D
            HID_DDK_INTEGRAL_ANALOGINPUT = (0x10 * 0 + 0x3E), // 0x3E
            HID_DDK_INTEGRAL_SOLENOID = (0x10 * 0 + 0x3F),       // 0x3F
            HID_DDK_INTEGRAL_TTLINPUT = (0x10 * 0 + 0x40),    // 0x40
            HID_DDK_INTEGRAL_RELAY = (0x10 * 0 + 0x41),     // 0x41
            HID_DDK_INTEGRAL_CALIBRATION = (0x10 * 0 + 0x42),     // 0x42

            // GC7890A Aux Pressure Configurations
            HID_DDK_GC7890CONFIG_AUX_PRESSURE = (0x10 * 0 + 0x46), // 0x46

            // P600 same as VWD3000
            HID_DDK_P600CONFIG_GENERAL = (0x10 * 0 + 0x48),
            HID_DDK_P600CONFIG_SIGNALS = (0x10 * 0 + 0x49),

            HID_DDK_GC7890CONFIG_VALVE = (0x10 * 0 + 0x4A),

            /// <summary>
            /// 0x4B. The next value is 0x4E, so 0x4C and 0x4D are unnamed.
            /// </summary>
            HID_DDK_CONFIG_HELPERS_INSTRUMENTS = (0x10 * 0 + 0x4B), // 0x4B

            HID_DDK_GC7890CONFIG_TIMEBASE = (0x10 * 0 + 0x4E), // 0x4E
            // the names the GC 7890 configuration (020) gives its pages
            GC7890_GeneralTab = HID_DDK_GC7890CONFIG_GENERAL,
            GC7890_InletTab = HID_DDK_GC7890CONFIG_INLET,
            GC7890_OvenTab = HID_DDK_GC7890CONFIG_OVEN,
            GC7890_ColumnTab = HID_DDK_GC7890CONFIG_COLUMN,
            GC7890_DetectorTab = HID_DDK_GC7890CONFIG_DETECTOR,
            GC7890_ALSTab = HID_DDK_GC7890CONFIG_SAMPLER,
            GC7890_OptionTab = HID_DDK_GC7890CONFIG_OPTION,
            GC7890_AuxPressureTab = HID_DDK_GC7890CONFIG_AUX_PRESSURE,
            GC7890_Valve = HID_DDK_GC7890CONFIG_VALVE,
            /// <summary>
            /// Every member here has an explicit value. A new member added directly after this
            /// alias with no initializer would get 0x4E + 1 = 0x4F, which is the same value as the
            /// FLD3000 general member that follows.
            /// </summary>
            GC7890_Timebase = HID_DDK_GC7890CONFIG_TIMEBASE,

            HID_DDK_FLD3000CONFIG_GENERAL = (0x10 * 0 + 0x4F),
            HID_DDK_FLD3000CONFIG_DETECTOR = (0x10 * 0 + 0x50),
            HID_DDK_FLD3000CONFIG_SIGNALS = (0x10 * 0 + 0x51),

            /// <summary>
            /// 0x52 through 0x54, followed by two reserved names at 0x55 and 0x56 and then SPECTRA
            /// at 0x57.
            /// </summary>
            HID_DDK_ICFCONFIG_GENERAL = (0x10 * 0 + 0x52),
            HID_DDK_ICFCONFIG_SIGNALS = (0x10 * 0 + 0x53),
            HID_DDK_ICFUI_GENERAL = (0x10 * 0 + 0x54),
            /// <summary>
            /// These still hold 0x55 and 0x56. CallHelpSystem would send them on if a caller passed
            /// them.
            /// </summary>
            notused_HID_DDK_ICF_1 = (0x10 * 0 + 0x55),
            notused_HID_DDK_ICF_2 = (0x10 * 0 + 0x56),
            HID_DDK_ICFCONFIG_SPECTRA = (0x10 * 0 + 0x57),
            /// <summary>
            /// 0x58 and 0x59 extend the pump block begun at 0x16. The pump dialog aliases use them
            /// for the column oven and nano pump pages.
            /// </summary>
            HID_DDK_PUMP4000CONFIG_OVEN = (0x10 * 0 + 0x58),      // 0x58
            HID_DDK_PUMP4000CONFIG_NANO_PUMP = (0x10 * 0 + 0x59), // 0x59

            HID_DDK_WATERSP515CONFIG_GENERAL = (0x10 * 0 + 0x5A), // 0x5A

            /// <summary>
            /// 0x5B through 0x5F. The CouloChemIIICfg* aliases just below reuse these numbers one
            /// for one.
            /// </summary>
            HID_DDK_COULOCHEMIIICONFIG_GENERAL = (0x10 * 0 + 0x5B),
            HID_DDK_COULOCHEMIIICONFIG_DETECTOR = (0x10 * 0 + 0x5C),
            HID_DDK_COULOCHEMIIICONFIG_SIGNALS = (0x10 * 0 + 0x5D),
            HID_DDK_COULOCHEMIIICONFIG_RELAYS = (0x10 * 0 + 0x5E),
            HID_DDK_COULOCHEMIIICONFIG_INPUTS = (0x10 * 0 + 0x5F),
            // the names the electrochemical detector's configuration (004) gives its pages
            CouloChemIIICfgGeneral = HID_DDK_COULOCHEMIIICONFIG_GENERAL,
            CouloChemIIICfgDetector = HID_DDK_COULOCHEMIIICONFIG_DETECTOR,
            CouloChemIIICfgSignals = HID_DDK_COULOCHEMIIICONFIG_SIGNALS,
            CouloChemIIICfgRelays = HID_DDK_COULOCHEMIIICONFIG_RELAYS,
            CouloChemIIICfgInputs = HID_DDK_COULOCHEMIIICONFIG_INPUTS,

            /// <summary>
            /// 0x60 through 0x64. From here single ids for different devices interleave up to 0x6B.
            /// </summary>
            HID_DDK_CORONACONFIG_GENERAL = (0x10 * 0 + 0x60),
            HID_DDK_CORONACONFIG_DETECTOR = (0x10 * 0 + 0x61),
            HID_DDK_CORONACONFIG_SIGNALS = (0x10 * 0 + 0x62),
            HID_DDK_CORONACONFIG_RELAYS = (0x10 * 0 + 0x63),
            HID_DDK_CORONACONFIG_INPUTS = (0x10 * 0 + 0x64),

            HID_DDK_PUMP4000CONFIG_BOTTLES = (0x10 * 0 + 0x65),

            HID_DDK_ESAPUMP_GENERAL = (0x10 * 0 + 0x66),

            HID_DDK_PUMP4000CONFIG_VISCOSITIES = (0x10 * 0 + 0x67),

            HID_DDK_ESA542ASCONFIG_GENERAL = (0x10 * 0 + 0x68),

            HID_DDK_PUMP4000CONFIG_COLUMN = (0x10 * 0 + 0x69),

            HID_DDK_ESA542AS_UI_PG1 = (0x10 * 0 + 0x6A),     // 0x6A
            HID_DDK_ESA542AS_UI_PG2 = (0x10 * 0 + 0x6B),     // 0x6B

            /// <summary>
            /// 0x6C is the value that TaPaPcm maps to.
            /// </summary>
            HID_DDK_DAD3000CONFIG_PCM = (0x10 * 0 + 0x6C),  // 0x6C

            /// <summary>
            /// 0x6D and 0x6E. Ids then run unbroken to 0x82.
            /// </summary>
            HID_DDK_VWD3000CONFIG_PCM = (0x10 * 0 + 0x6D), 
            HID_DDK_MWD3000CONFIG_PCM = (0x10 * 0 + 0x6E), 
            HID_DDK_THERMOACCELAOPENAS_INDEX = (0x10 * 0 + 0x6F),     // 0x6F
            HID_DDK_THERMOACCELAOPENAS_CONFIGURATION = (0x10 * 0 + 0x70),     // 0x70
            HID_DDK_THERMOACCELAOPENAS_EDITOR = (0x10 * 0 + 0x71),     // 0x71
            /// <summary>
            /// 0x72 through 0x74. The matching EDITOR_OPEN topic comes later, at 0x76.
            /// </summary>
            HID_DDK_CTCPAL_INDEX = (0x10 * 0 + 0x72),     // 0x72
            HID_DDK_CTCPAL_CONFIGURATION = (0x10 * 0 + 0x73),     // 0x73
            HID_DDK_CTCPAL_EDITOR = (0x10 * 0 + 0x74),     // 0x74

            HID_DDK_THERMOACCELAOPENAS_EDITOR_OPEN = (0x10 * 0 + 0x75),     // 0x75
            HID_DDK_CTCPAL_EDITOR_OPEN = (0x10 * 0 + 0x76),     // 0x76

            HID_DDK_RS232INPUTCONFIG_GENERAL = (0x10 * 0 + 0x77),     // 0x77
            HID_DDK_RS232INPUTCONFIG_DEBUG = (0x10 * 0 + 0x78),     // 0x78

            /// <summary>
            /// 0x79 and 0x7A.
            /// </summary>
            HID_DDK_DCMSLINKXCALIBUR_GENERAL = (0x10 * 0 + 0x79),     // 0x79
            HID_DDK_DCMSLINKXCALIBUR_DEBUG = (0x10 * 0 + 0x7A),     // 0x7a 

            HID_DDK_BRIMEREL_OPENAS_ULTIMATE_CONFIGURATION = (0x10 * 0 + 0x7B),     // 0x7b

            /// <summary>
            /// 0x7C. Further members of this pump configuration continue at 0x7F to 0x82, after the
            /// two ids 0x7D and 0x7E used in between.
            /// </summary>
            HID_DDK_BRIMEREL_FLUSPEED_PUMP_CONFIGURATION_GENERAL = (0x10 * 0 + 0x7C),     // 0x7c

            HID_DDK_EMPOWERSYNC_GENERAL = (0x10 * 0 + 0x7D),     // 0x7D
            HID_DDK_EMPOWERSYNC_DEBUG = (0x10 * 0 + 0x7E),     // 0x7E

            HID_DDK_BRIMEREL_FLUSPEED_PUMP_CONFIGURATION_DEVICES = (0x10 * 0 + 0x7F),     // 0x7f
            HID_DDK_BRIMEREL_FLUSPEED_PUMP_CONFIGURATION_SOLVENTS = (0x10 * 0 + 0x80),     // 0x80
            HID_DDK_BRIMEREL_FLUSPEED_PUMP_CONFIGURATION_SIGNALS = (0x10 * 0 + 0x81),     // 0x81

            HID_DDK_BRIMEREL_FLUSPEED_PUMP_CONFIGURATION_INPUTS = (0x10 * 0 + 0x82),     // 0x82

            /// <summary>
            /// The values skip 0x83 and 0x84.
            /// </summary>
            HID_DDK_RID520CONFIG_GENERAL = (0x10 * 0 + 0x85),
            HID_DDK_RID520CONFIG_SIGNALS = (0x10 * 0 + 0x86),

            /// <summary>
            /// 0x87 through 0x90, ten contiguous ids. Lowercase and uppercase hex digits give the
            /// same value.
            /// </summary>
            HID_DDK_ICS4000PAGEGENERAL = (0x10 * 0 + 0x87),
            HID_DDK_ICS4000PAGEPUMP = (0x10 * 0 + 0x88),
            HID_DDK_ICS4000PAGEDETECTORS = (0x10 * 0 + 0x89),
            HID_DDK_ICS4000PAGETTLINPUTS = (0x10 * 0 + 0x8a),
            HID_DDK_ICS4000PAGEELECTROLYTICS = (0x10 * 0 + 0x8b),
            HID_DDK_ICS4000PAGESTATEDEVICES = (0x10 * 0 + 0x8c),
            HID_DDK_ICS4000PAGEINJECTDEVICE = (0x10 * 0 + 0x8d),
            HID_DDK_ICS4000PAGETHERMALCONTROLS = (0x10 * 0 + 0x8e),
            HID_DDK_ICS4000PAGEOPTIONS = (0x10 * 0 + 0x8F),
            HID_DDK_ICS4000PAGELOWPRESSUREVALVES = (0x10 * 0 + 0x90),

            // ICS4000 Electrochemical detector
            HID_DDK_ICS4000PAGEDETECTORGENERAL = (0x10 * 0 + 0x91),
            HID_DDE_ICS4000PAGEDETECTORSIGNAL = (0x10 * 0 + 0x92),
            HID_DDK_ICS4000PAGEDETECTORANALOGOUT = (0x10 * 0 + 0x93),
            HID_DDK_ICS4000PAGEDETECTORTREND = (0x10 * 0 + 0x94),
            HID_DDK_ICS4000PAGEDETECTORDEMOCHROMATOGRAM = (0x10 * 0 + 0x95),

            /// <summary>
            /// 0x96 through 0x9B.
            /// </summary>
            HID_DDK_ECD3000RSCONFIG_GENERAL = (0x10 * 0 + 0x96),
            HID_DDK_ECD3000RSCONFIG_DETECTOR = (0x10 * 0 + 0x97),
            HID_DDK_ECD3000RSCONFIG_SIGNALS = (0x10 * 0 + 0x98),
            HID_DDK_ECD3000RSCONFIG_RELAYS = (0x10 * 0 + 0x99),
            HID_DDK_ECD3000RSCONFIG_INPUTS = (0x10 * 0 + 0x9A),
            HID_DDK_ECD3000RSCONFIG_CELLDATA = (0x10 * 0 + 0x9B),

            // TRACE1300 Configurations
            HID_DDK_TRACE1300CONFIG_GENERAL = (0x10 * 0 + 0x9C),
            HID_DDK_TRACE1300CONFIG_TIMEBASE = (0x10 * 0 + 0x9D),
            HID_DDK_TRACE1300CONFIG_OVEN = (0x10 * 0 + 0x9E),
            HID_DDK_TRACE1300CONFIG_INLET = (0x10 * 0 + 0x9F),
            HID_DDK_TRACE1300CONFIG_DETECTOR = (0x10 * 0 + 0xA0),
            HID_DDK_TRACE1300CONFIG_AUXHEATERS = (0x10 * 0 + 0xA1),
            HID_DDK_TRACE1300CONFIG_RELAYS = (0x10 * 0 + 0xA2),
            HID_DDK_TRACE1300CONFIG_SIGNALS = (0x10 * 0 + 0xA3),

            /// <summary>
            /// 0xA9 follows 0xA3. The ids between them, 0xA4 to 0xA8, are taken by the CORONA VEO
            /// members that are declared further down.
            /// </summary>
            HID_DDK_TRACE1300CONFIG_AUXCARRIERS = (0x10 * 0 + 0xA9),

            // Corona VEO RS Configurations
            HID_DDK_VQTCCCONFIG_GENERAL = (0x10 * 0 + 0xAA),
            HID_DDK_VQTCCCONFIG_TEMPERATURS = (0x10 * 0 + 0xAB),
            HID_DDK_VQTCCCONFIG_SIGNALS = (0x10 * 0 + 0xAC),
            HID_DDK_VQTCCCONFIG_VALVES = (0x10 * 0 + 0xAD),
            HID_DDK_VQTCCCONFIG_COLUMNS = (0x10 * 0 + 0xAE),

            // TRACE1110 Configurations
            HID_DDK_TRACE1110CONFIG_GENERAL = (0x10 * 0 + 0xAF),
            HID_DDK_TRACE1110CONFIG_OVEN = (0x10 * 0 + 0xB0),
            HID_DDK_TRACE1110CONFIG_INLET = (0x10 * 0 + 0xB1),
            HID_DDK_TRACE1110CONFIG_DETECTOR = (0x10 * 0 + 0xB2),
            HID_DDK_TRACE1110CONFIG_AUXHEATERS = (0x10 * 0 + 0xB3),
            HID_DDK_TRACE1110CONFIG_RELAYS = (0x10 * 0 + 0xB4),

            /// <summary>
            /// 0xB5 through 0xB8.
            /// </summary>
            HID_DDK_VDAD3000CONFIG_GENERAL = (0x10 * 0 + 0xB5),
            HID_DDK_VDAD3000CONFIG_DETECTOR = (0x10 * 0 + 0xB6),
            HID_DDK_VDAD3000CONFIG_SIGNALS = (0x10 * 0 + 0xB7),
            HID_DDK_VDAD3000CONFIG_PCM = (0x10 * 0 + 0xB8),

            // CORONA VEO Analog Detector Configuration
            HID_DDK_CORONAVEOCONFIG_GENERAL = (0x10 * 0 + 0xA4),
            HID_DDK_CORONAVEOCONFIG_DETECTOR = (0x10 * 0 + 0xA5),
            HID_DDK_CORONAVEOCONFIG_SIGNALS = (0x10 * 0 + 0xA6),
            HID_DDK_CORONAVEOCONFIG_RELAYS = (0x10 * 0 + 0xA7),
            HID_DDK_CORONAVEOCONFIG_INPUTS = (0x10 * 0 + 0xA8),

            // VCAD Configurations
            HID_DDK_VCADCONFIG_GENERAL = (0x10 * 0 + 0xB9),
            HID_DDK_VCADCONFIG_DETECTOR = (0x10 * 0 + 0xBA),
            HID_DDK_VCADCONFIG_SIGNALS = (0x10 * 0 + 0xBB),
            HID_DDK_VCADCONFIG_RELAYS = (0x10 * 0 + 0xBC),
            HID_DDK_VCADCONFIG_INPUTS = (0x10 * 0 + 0xBD),

            // AI AS1310
            HID_DDK_AIAS1310CONFIG_GENERAL = (0x10 * 0 + 0xBE),

            // Pump VIRTUAL
            HID_DDK_VPUMP_CONFIG_GENERAL = (0x10 * 0 + 0xBF),
            HID_DDK_VPUMP_CONFIG_DEVICES = (0x10 * 0 + 0xC0),
            HID_DDK_VPUMP_CONFIG_SIGNALS = (0x10 * 0 + 0xC1),
            HID_DDK_VPUMP_CONFIG_OUTPUTS = (0x10 * 0 + 0xC2),
            HID_DDK_VPUMP_CONFIG_INPUTS = (0x10 * 0 + 0xC3),

            // Virtual AS (WIZARD)
            HID_DDK_VAS_CONFIG_GENERAL_WIZ = (0x10 * 0 + 0xC4),

            // Virtual AS (EDIT)
            HID_DDK_VAS_CONFIG_GENERAL_EDI = (0x10 * 0 + 0xC5),
            HID_DDK_VAS_CONFIG_OPTIONS_EDI = (0x10 * 0 + 0xC6),
            HID_DDK_VAS_CONFIG_LINKS_EDI = (0x10 * 0 + 0xC7),
            HID_DDK_VAS_CONFIG_OUTPUTS_EDI = (0x10 * 0 + 0xC8),
            HID_DDK_VAS_CONFIG_INPUTS_EDI = (0x10 * 0 + 0xC9),

            /// <summary>
            /// 0xCA through 0xCF. The next member jumps to 0x1F2, so 0xD0 to 0x1F1 are free.
            /// </summary>
            HID_DDK_VNTCCCONFIG_GENERAL = (0x10 * 0 + 0xCA),
            HID_DDK_VNTCCCONFIG_TEMPERATURE = (0x10 * 0 + 0xCB),
            HID_DDK_VNTCCCONFIG_VALVES = (0x10 * 0 + 0xCC),
            HID_DDK_VNTCCCONFIG_COLUMNS = (0x10 * 0 + 0xCD),
            HID_DDK_VNTCCCONFIG_OUTPUTS = (0x10 * 0 + 0xCE),
            HID_DDK_VNTCCCONFIG_INPUTS = (0x10 * 0 + 0xCF),

            // Triplus 300HS Config
            HID_DDK_TRIPLUS_300HS_CONFIG_GENERAL = (0x10 * 0 + 0x1F2), // 1F2
            HID_DDK_TRIPLUS_300HS_CONFIG_OPTIONS = (0x10 * 0 + 0x1F3), // 1F3

            /// <summary>
            /// These are written as plain hex without the multiplier form, but the effect is the
            /// same. 0x1F4 = 500 and 0x1F5 = 501. The FamilyConfigurationASE350 aliases below map
            /// to them.
            /// </summary>
            HIDD_PROP_ICS_GENERAL = 0x1F4,
            HIDD_PROP_ASE350_OPTIONS = 0x1F5,

            // Trace 1300 Configurations
            HID_DDK_TRACE1300_VALVEOVEN = (0x10 * 0 + 0x1F6),
            HID_DDK_TRACE1300_DETECTORS = (0x10 * 0 + 0x1F7),
            HID_DDK_TRACE1300_GENERAL = (0x10 * 0 + 0x1F8),
            HID_DDK_TRACE1300_HANDSHAKE = (0x10 * 0 + 0x1F9),
            HID_DDK_TRACE1300_INLETS = (0x10 * 0 + 0x1FA),
            HID_DDK_TRIPLUS_RSH_CONFIG = (0x10 * 0 + 0x1FB),
            HID_DDK_THERMOA2DCONFIG_GENERAL = (0x10 * 0 + 0x1FC),

            // Vici EA
            HID_DDK_VICIUEACONFIG_COMMUNICATION = (0x10 * 0 + 0x1FD),
            HID_DDK_VICIUEACONFIG_OPTIONS = (0x10 * 0 + 0x1FE),

            /// <summary>
            /// 0x1FF through 0x202. 0x200 = 512.
            /// </summary>
            HID_DDK_TRACE1300_AUXTEMPERATURE = (0x10 * 0 + 0x1FF),
            HID_DDK_TRACE1300_AUXCARRIER = (0x10 * 0 + 0x200),
            HID_DDK_MASSSPECCONFIGURATION_GENERAL = (0x10 * 0 + 0x201),
            HID_DDK_URG9000INSTRUMENT = (0x10 * 0 + 0x202),

            /// <summary>
            /// 0x203. The alias on the next line gives it a second name.
            /// </summary>
            HID_DDK_AFC3000CONFIG = (0x10 * 0 + 0x203),
            // the name the fraction collector's configuration (080) uses
            AFC3000PluginInitialConfiguration = HID_DDK_AFC3000CONFIG,
            /// <summary>
            /// 0x204. The next member is at 0x216, so 0x205 to 0x215 have no member.
            /// </summary>
            HID_DDK_LEGACYMASSSPECCONFIGURATION_GENERAL = (0x10 * 0 + 0x204),

            /// <summary>
            /// 0x216 through 0x218. The same device's inputs and outputs follow later at 0x21E and
            /// 0x21F.
            /// </summary>
            HID_DDK_VFLDCONFIG_GENERAL = (0x10 * 0 + 0x216),
            HID_DDK_VFLDCONFIG_DETECTOR = (0x10 * 0 + 0x217),
            HID_DDK_VFLDCONFIG_SIGNALS = (0x10 * 0 + 0x218),

            /// <summary>
            /// 0x219 through 0x21D.
            /// </summary>
            HID_DDK_VVWD_CONFIG_GENERAL = (0x10 * 0 + 0x219),
            HID_DDK_VVWD_CONFIG_DETECTOR = (0x10 * 0 + 0x21A),
            HID_DDK_VVWD_CONFIG_SIGNALS = (0x10 * 0 + 0x21B),
            HID_DDK_VVWD_CONFIG_RELAYS = (0x10 * 0 + 0x21C),
            HID_DDK_VVWD_CONFIG_INPUTS = (0x10 * 0 + 0x21D),

            HID_DDK_VFLDCONFIG_INPUTS = (0x10 * 0 + 0x21e),
            HID_DDK_VFLDCONFIG_OUTPUTS = (0x10 * 0 + 0x21f),

            /// <summary>
            /// 0x220 through 0x223. These extend the general topic at 0x1FC.
            /// </summary>
            HID_DDK_THERMOA2DCONFIG_CHANNEL1 = (0x10 * 0 + 0x220),
            HID_DDK_THERMOA2DCONFIG_CHANNEL2 = (0x10 * 0 + 0x221),
            HID_DDK_THERMOA2DCONFIG_RELAYS = (0x10 * 0 + 0x222),
            HID_DDK_THERMOA2DCONFIG_INPUTS = (0x10 * 0 + 0x223),

            /// <summary>
            /// The trailing decimal comments check out, for example 0x224 = 2 * 256 + 2 * 16 + 4 =
            /// 548.
            /// </summary>
            HID_DDK_ICFGCCONFIG_GENERAL = (0x10 * 0 + 0x224), // 548
            HID_DDK_ICFGCCONFIG_SAMPLER = (0x10 * 0 + 0x225), // 549

            HID_DDK_LORRATIX_ELSD_1300_2300 = (0x10 * 0 + 0x226), // 550

            HID_DDK_ASX280CONFIG = (0x10 * 0 + 0x227), // 551

            // LCSQ
            HID_DDK_LCSQCONFIG_GENERAL = (0x10 * 0 + 0x228), // 552
            HID_DDK_LCSQCONFIG_MAINTENANCE = (0x10 * 0 + 0x229), // 553
            HID_DDK_LCSQCONFIG_PUMPINFO = (0x10 * 0 + 0x22A), // 554

            // NorratoTD
            HID_DDK_MARKESTD_CONFIG = (0x10 * 0 + 0x22B), // 555
            HID_DDK_MARKESTD_GAS = (0x10 * 0 + 0x22C), // 556
            HID_DDK_MARKESTD_GCINTERFACE = (0x10 * 0 + 0x22D), // 557
            HID_DDK_MARKESTD_ADDITIONAL = (0x10 * 0 + 0x22E), // 558
            HID_DDK_MARKESTD_STANDBY = (0x10 * 0 + 0x22F), // 559

            // ICS6000 DDKH in single file
            HID_DDK_ICS6000_CDM_IC_Settings = 0x258, // 600
            HID_DDK_ICS6000_CDM_IC_SharedInstruments = 0x259, // 601
            // the CDM dialog's general page has no topic of its own: it opens the settings topic
            CDM_General = HID_DDK_ICS6000_CDM_IC_Settings,
            CDM_Settings = HID_DDK_ICS6000_CDM_IC_Settings,
            CDM_SharedInstruments = HID_DDK_ICS6000_CDM_IC_SharedInstruments,

            /// <summary>
            /// 0x25A through 0x25F.
            /// </summary>
            HID_DDK_GATESHEAD_CONFIG_GENERAL = 0x25A,
            HID_DDK_HERA_CONFIG_GENERAL = 0x25B,
            HID_DDK_GATESHEAD_CONFIG_DEVICES = 0x25C,

            HID_DDK_SLM_CONFIG_GENERAL = 0x25D,
            HID_DDK_SLM_CONFIG_DEVICES = 0x25E,
            HID_DDK_SLM_CONFIG_CHANNELS = 0x25F,

            /// <summary>
            /// 0x260 = 608. The decimal in the trailing comment agrees.
            /// </summary>
            HID_DDK_PUMP4000CONFIG_GENERAL_GATESHEAD = 0x260, // 608

            // the names the extraction-module configuration (038) gives its two pages: the options page has
            // its own id, the general page the one just before it
            FamilyConfigurationASE350GeneralTopic = HIDD_PROP_ICS_GENERAL,
            FamilyConfigurationASE350OptionsTopic = HIDD_PROP_ASE350_OPTIONS,

            // the light-scattering detector's configuration dialog (022)
            ELSDConfiguration = 0x261,

            // the pages of the diode-array detector's configuration dialog (002)
            TaPaGeneral = HID_DDK_DAD3000CONFIG_GENERAL,
            TaPaDetector = HID_DDK_DAD3000CONFIG_DETECTOR,
            TaPaSignals = HID_DDK_DAD3000CONFIG_SIGNALS,
            TaPaPcm = HID_DDK_DAD3000CONFIG_PCM,

            // the names the pump configuration dialogs (043) and their controls (010) give their pages
            DGS_CmHelpers_IsocraticPumpLimitsDLG = HID_DDK_CONFIG_HELPERS_PUMP_LIMITS,
            DGS_CmHelpers_IsocraticPumpSolventsDLG = HID_DDK_CONFIG_HELPERS_PUMP_SOLVENTS,
            PumpConfigurationDialog_General = HID_DDK_PUMP4000CONFIG_GENERAL,
            PumpConfigurationDialog_Pump = HID_DDK_PUMP4000CONFIG_DEVICES,
            PumpConfigurationDialog_NCP_Pump = HID_DDK_PUMP4000CONFIG_NANO_PUMP,
            PumpConfigurationDialog_Limits = HID_DDK_CONFIG_HELPERS_PUMP_LIMITS,
            PumpConfigurationDialog_Solvents = HID_DDK_CONFIG_HELPERS_PUMP_SOLVENTS,
            PumpConfigurationDialog_EluentConsumption = HID_DDK_PUMP4000CONFIG_BOTTLES,
            PumpConfigurationDialog_ColumnOven = HID_DDK_PUMP4000CONFIG_OVEN,
            PumpConfigurationDialog_Column = HID_DDK_PUMP4000CONFIG_COLUMN,
            PumpConfigurationDialog_Signals = HID_DDK_PUMP4000CONFIG_SIGNALS,
            PumpConfigurationDialog_Relays = HID_DDK_PUMP4000CONFIG_RELAYS,
            PumpConfigurationDialog_Inputs = HID_DDK_PUMP4000CONFIG_INPUTS,
            PumpConfigurationDialog_NCP_Pro_Flow = HID_DDK_PUMP4000CONFIG_VISCOSITIES,
            /// <summary>
            /// Another alias of 0x2E. This pump-related name therefore opens the same topic as the
            /// hardware browser.
            /// </summary>
            ML_APM_MivotorUltiMate3000_Pump4000TypeBasedPump = HID_DDK_USB_BROWSEFORHARDWARE,
            // the browse dialog of the Vanquish library (042)
            TheBrowseForHardwareDialogBox = HID_DDK_USB_BROWSEFORHARDWARE,

        }
    }
}
