namespace Mivotor.Torrerix.Help
{
    /// <summary>
    /// Context numbers of the topics in the product help, as the windows ask for them.
    /// </summary>
    public enum HelpTopicId
    {
        /// <summary>A control with no topic of its own.</summary>
        Invalid = -1,
        /// <summary>No topic: no help is shown.</summary>
        None = 0,
        // the pages of the instrument-method editor's plug-ins
        WizInstrSetup_BasicMethod = 1001,
        WizInstrSetup_TimeTable = 1002,
        InstrumentMethodEditorA2DChannelsPage = 1003,
        G1888HSOptionsMainPage = 1004,
        Method_editor_window_IHModules_advanced_options = 1005,
        // the pages of the GC, pump and sampler editor plug-ins (005, 074, 085, 015, 086, 027)
        AuxApcPage = 3001,
        AuxDevicePage = 3002,
        CompMethodParametersGCSystemPKGCColumn = 3003,
        CompMethodParametersGCSystemZALVELORColumn = 3004,
        CompMethodParametersGCSystemZALVELORGeneral = 3005,
        DFID_Settings_GC2010 = 3006,
        DTCD_Settings_GC2010 = 3007,
        DetectorPage = 3008,
        ECD_Settings_GC2010 = 3009,
        FID_Settings_GC2010 = 3010,
        FLUIDIC_INLET_DETECTOR = 3011,
        FPD_Settings_GC2010 = 3012,
        InletsZalvelor = 3013,
        NPD_Settings_GC2010 = 3014,
        OtherDetector_Settings_GC2010 = 3015,
        PDHID_Settings_GC2010 = 3016,
        PlugIns_Calvetix_GC_TimedEvents = 3017,
        PumpG13xxHPGPages = 3018,
        PumpG13xxPages = 3019,
        SamplerG1329_WizardPageOptions = 3020,
        TCD_Settings_GC2010 = 3021,
        TCS_AS2000_2channel_intel_EM_Program_Inj_Page = 3022,
        U_Use_ZALVELOR_1_Wizard_Page__FID__ = 3023,
        ZALVELORDetector = 3024,
        ZALVELORInjector = 3025,
        // the pages of the LC editor plug-ins (100, 052, 054)
        UV1000_Channel_Setup_Page = 3201,
        UV1000_Timetable_Page = 3202,
        ECD3000RS_TimebaseConfig = 3203,
        IDH_DIAGRAPH = 3204,
        // the fraction collector's page (092)
        AFC3000_BasicModeOverview = 3301,
        // the ion-chromatography plug-ins' pages (097, 105, 084)
        SuppressorTopic = 3401,
        Setup = 3402,
        AS3000_Sample_Preparation = 3403,
        Plugin_CDet_OptionsPage = 3404,
    }
}
