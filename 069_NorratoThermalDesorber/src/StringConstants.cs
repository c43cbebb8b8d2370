/*
 * Holds the driver's fixed text: identifiers, property and sequence-variable names, method names,
 * status texts and regex patterns, units, registry key parts, and boolean spellings. Nothing is
 * computed. Every member is const except the two registry fields, which are static readonly. Any
 * comparison sees the exact characters, including case and spaces, so an edit here changes which
 * text matches.
 */
namespace Norrato.ThermalDesorber {
    internal static class StringConstants {
        /// <summary>
        /// This is the same text as the namespace; MutexName below adds one more dot-separated
        /// segment to it.
        /// </summary>
        public const string DriverID = "Norrato.ThermalDesorber";
        
        /// <summary>
        /// A named mutex is found across processes by its name alone, so every process that shares
        /// one has to use this exact string.
        /// </summary>
        public const string MutexName           = "Norrato.ThermalDesorber.Chromeleon";
        public const string ExecuteMethod       = "ExecuteMethod";
        public const string MethodMode          = "MethodMode";
        /// <summary>
        /// This is the prefix of every SeqVar constant below. Each full name is the prefix plus a
        /// suffix, for example SeqVar_ plus Tube gives SeqVarTube. The full names are written out
        /// rather than concatenated, so editing this prefix leaves them unchanged.
        /// </summary>
        public const string SeqVar              = "SeqVar_";
        public const string Ref                 = "Ref";
        public const string SeqVarTube          = "SeqVar_Tube";
        public const string SeqVarRecollectionType = "SeqVar_RecollectionType";
        public const string SeqVarRecollectionTube = "SeqVar_RecollectionTube";
        public const string SeqVarChannel = "SeqVar_Channel";
        public const string SeqVarSampleGas = "SeqVar_SampleGas";
        public const string SeqVarStopISLow     = "SeqVar_StopISLow";
        
        /// <summary>
        /// Each of these has a plural counterpart further down: SeqVar_DesorbTube pairs with
        /// DesorbTubes, SeqVar_TrapRecollect with TrapRecollects, and so on through the inlet
        /// recollect names.
        /// </summary>
        public const string SeqVarDesorbInstrument = "SeqVar_DesorbInstrument";
        public const string SeqVarDesorbTube = "SeqVar_DesorbTube";
        public const string SeqVarTrapRecollect = "SeqVar_TrapRecollect";
        public const string SeqVarTrapRecollectInstrument = "SeqVar_TrapRecollectInstrument";
        public const string SeqVarTrapRecollectTube = "SeqVar_TrapRecollectTube";
        public const string SeqVarInletRecollect = "SeqVar_InletRecollect";
        public const string SeqVarInletRecollectTube = "SeqVar_InletRecollectTube";

        /// <summary>
        /// These are plurals of the SeqVar suffixes above, for example Tube and Tubes or SampleGas
        /// and SampleGases. StopISLow keeps the singular text, and SampleVolume has no SeqVar
        /// counterpart.
        /// </summary>
        public const string Tubes               = "Tubes";
        public const string RecollectionTypes   = "RecollectionTypes";
        public const string RecollectionTubes   = "RecollectionTubes";
        public const string Channels            = "Channels";
        public const string SampleGases         = "SampleGases";
        public const string SampleVolume        = "SampleVolume";
        public const string StopISLow           = "StopISLow";

        public const string DesorbInstruments = "DesorbInstruments";
        public const string DesorbTubes = "DesorbTubes";
        
        public const string TrapRecollects = "TrapRecollects";
        public const string TrapRecollectInstruments = "TrapRecollectInstruments";
        public const string TrapRecollectTubes = "TrapRecollectTubes";
        
        public const string InletRecollects = "InletRecollects";
        public const string InletRecollectTubes = "InletRecollectTubes";

        public const string RecollectionTypeTube = "Tube";
        /// <summary>
        /// This is MethodMode with a leading underscore; only that character keeps the two apart in
        /// an exact comparison.
        /// </summary>
        public const string HiddenMethodMode = "_MethodMode";
        public const string Inject = "Inject";
        public const string KeySeparator = ":";
        public const string Blank = "Blank";
        public const string Volume = "Volume";
        public const string Position = "Position";
        public const string Vda278 = "VDA278";
        public const string TwoThreeStageDesorb = "23StageDesorb";
        /// <summary>
        /// The method names below have the form text, dot, mode. Here the text before the first dot
        /// is TD100-S2 and the mode is 2-3 Stage Desorb, so a mode may itself hold digits and
        /// hyphens.
        /// </summary>
        public const string TD10023StageDesorb = "TD100-S2.2-3 Stage Desorb";
        public const string TD100TubeCondition = "TD100-S2.Tube Condition";
        public const string TD100TrapHeat = "TD100-S2.Trap Heat";
        /// <summary>
        /// Not every TD100 entry shares a prefix. This one and TD100DirectTubeDesorption have
        /// spaces before the dot and different text there from the TD100-S2 entries.
        /// </summary>
        public const string TD100AddISOnly = "TD100 Internal Std.Add IS Only";
        public const string TD100SystemDiagnostics = "TD100-S2.System Diagnostics";
        public const string TD100TagUpdate = "TD100-S2.Tag Update";
        public const string TD100DirectTubeDesorption = "TD100 SV6.Direct Tube Desorption";
        
        /// <summary>
        /// The unityxr prefix is lowercase, unlike the mode text after the dot.
        /// </summary>
        public const string Unity23StageDesorb = "unityxr.Unity 2-3 Stage Desorb";
        public const string UnityDirectMode = "unityxr.Unity Direct Mode";
        public const string UnityTrapHeat = "unityxr.Unity Trap Heat";

        public const string UnityTubeConditioning = "unityxr.Unity Tube Conditioning";
        public const string UnitySystemDiagnostics = "unityxr.System Diagnostics";
        
        public const string airserverxr3OnlineSampling = "airserver xr 3.On-line Sampling";
        public const string airserverxr3SampleChannelLeakTest = "airserver xr 3.Sample Channel Leak Test";

        public const string airserverxr8OnlineSampling = "airserver xr 8.On-line Sampling";
        public const string airserverxr8SampleChannelLeakTest = "airserver xr 8.Sample Channel Leak Test";

        public const string Ultra23StageDesorb = "ultra.Ultra 2-3 Stage Desorption";
        public const string UltraUltraTubeConditioning = "ultra.Ultra Tube Conditioning";
        public const string UltraAddISOnly = "ultra.Ultra Add IS Only";
        public const string UltraTagUpdate = "ultra.TAG Update";
        public const string UltraUnityTubeConditioning = "ultra.Unity Tube Conditioning";
        /// <summary>
        /// The part after the dot is not unique. ultra.Unity Direct Mode and unityxr.Unity Direct
        /// Mode differ only before the dot, as do the two Unity Tube Conditioning entries, so only
        /// the full string tells them apart.
        /// </summary>
        public const string UltraDirectMode = "ultra.Unity Direct Mode";
        /// <summary>
        /// This repeats UltraAddISOnly's mode text under the ultraisdp prefix.
        /// </summary>
        public const string UltraIsdpAddISOnly = "ultraisdp.Ultra Add IS Only";
        
        /// <summary>
        /// This prefix contains a space before the dot.
        /// </summary>
        public const string SecureTDQTrapHeat = "securetdq modes.SecureTDQ Trap Heat";
        public const string SecureTDQTubeConditioning = "securetdq modes.SecureTDQ Tube Conditioning";
        public const string SecureTDQTubeDesorption = "securetdq modes.SecureTDQ Tube Desorption";
        
        public const string CIAAdvantageTMFCSampling = "CIA Advantage-T.MFC Sampling";
        public const string CIAAdvantageTLeakTest = "CIA Advantage-T.Leak Test";
        public const string CIAAdvantageTTrapHeat = "CIA Advantage-T.Trap Heat";
        public const string CIAAdvantageTUnityTrapHeat = "CIA Advantage-T.Unity Trap Heat";
        public const string CIAAdvantageT23StageDesorb = "CIA Advantage-T.Unity 2-3 Stage Desorb";
        public const string CIAAdvantageTubeConditioning = "CIA Advantage-T.Unity Tube Conditioning";
        public const string CIAAdvantageTDireceMode = "CIA Advantage-T.Unity Direct Mode";
        
        /// <summary>
        /// Here the text before the dot is CIA Advantage-T Unityxr, so it differs from the CIA
        /// Advantage-T Leak Test entry even though both end in Leak Test.
        /// </summary>
        public const string CIAAdvantageTUnityxrLeakTest = "CIA Advantage-T Unityxr.Leak Test";
        
        public const string CIAAdvantageHLMFCSampling = "CIA Advantage-HL.MFC Sampling";
        public const string CIAAdvantageHLLoopSampling = "CIA Advantage-HL.Loop Sampling";
        public const string CIAAdvantageHLLeakTest = "CIA Advantage-HL.Leak Test";
        public const string CIAAdvantageHLLineFlush = "CIA Advantage-HL.Line Flush";
        public const string CIAAdvantageHLTrapHeat = "CIA Advantage-HL.Trap Heat";
        public const string CIAAdvantageHLUnityTrapHeat = "CIA Advantage-HL.Unity Trap Heat";
        
        /// <summary>
        /// The Satellite groups are subsets of their counterparts. SatelliteT lacks the Unity 2-3
        /// Stage Desorb, Tube Conditioning and Direct Mode entries, and SatelliteHL below lacks
        /// Unity Trap Heat.
        /// </summary>
        public const string CIAAdvantageSatelliteTMFCSampling = "CIA Advantage SatelliteT.MFC Sampling";
        public const string CIAAdvantageSatelliteTLeakTest = "CIA Advantage SatelliteT.Leak Test";
        public const string CIAAdvantageSatelliteTTrapHeat = "CIA Advantage SatelliteT.Trap Heat";
        public const string CIAAdvantageSatelliteTUnityTrapHeat = "CIA Advantage SatelliteT.Unity Trap Heat";
        
        public const string CIAAdvantageSatelliteHLMFCSampling = "CIA Advantage SatelliteHL.MFC Sampling";
        public const string CIAAdvantageSatelliteHLLoopSampling = "CIA Advantage SatelliteHL.Loop Sampling";
        public const string CIAAdvantageSatelliteHLLeakTest = "CIA Advantage SatelliteHL.Leak Test";
        public const string CIAAdvantageSatelliteHLLineFlush = "CIA Advantage SatelliteHL.Line Flush";
        public const string CIAAdvantageSatelliteHLTrapHeat = "CIA Advantage SatelliteHL.Trap Heat";
        
        /// <summary>
        /// These are plain status texts with no dots or regex syntax, so in an ordinal comparison
        /// case and spacing must match; End test, for example, has a lowercase t.
        /// </summary>
        public const string SystemHighPressureCheckPressurise = "System high pressure check pressurise";
        public const string TubeCooling             = "Tube Cooling";
        public const string CoolingTubeForUnload    = "Cooling Tube for Unload";
        public const string EndTest                 = "End test";
        public const string LocateStandby           = "Locate Standby";
        
        /// <summary>
        /// This is a verbatim string, so each backslash reaches the regex engine and the dots match
        /// only literal periods. Unlike the (?i) patterns below, this one is case-sensitive.
        /// </summary>
        public const string RegexISLoopInject       = @"I\.S\. Loop Inject";
        /// <summary>
        /// (?i) turns on case-insensitive matching for the whole pattern, so PRESSURE RELEASE also
        /// matches.
        /// </summary>
        public const string RegexPressureRelease    = "(?i)Pressure Release";
        public const string RegexTubeCooling        = "(?i)Tube Cooling";
        public const string RegexUnloadTube         = "(?i)Unload Tube";
        /// <summary>
        /// Idle and WaitingForGCReady sit among the patterns but hold no special characters, so
        /// used as patterns they match only their own literal text.
        /// </summary>
        public const string Idle                    = "Idle";
        public const string WaitingForGCReady    = "Waiting for GC Ready";
        public const string RegexTrapCooling        = "(?i)Trap Cooling";
        /// <summary>
        /// With no ^ or $ anchor, a trailing .* does not change whether Regex.IsMatch succeeds,
        /// because the prefix alone already matches. It only extends a Match value up to the next
        /// newline.
        /// </summary>
        public const string RegexPreTrapFirePurge   = "(?i)Pre Trap Fire Purge.*";
        /// <summary>
        /// The case-sensitive I.S. Loop Inject pattern above does not match this text.
        /// </summary>
        public const string LoopInject              = "Loop inject";
        public const string RegexTrapDesorb         = "(?i)Trap Desorb.*";
        public const string RegexTrapHeatStatus     = "(?i)Trap Heat.*";
        
        public const string WaitForGC               = "Wait for GC";
        public const string ExternalSignal          = "External signal";

        public const string Set                     = "Set";

        public const string DesorbSplitFlow = "DesorbSplitFlow";
        public const string TrapLow = "TrapLow";
        public const string TrapPurgeTime = "TrapPurgeTime";
        public const string TrapPurgeFlow = "TrapPurgeFlow";
        public const string FlowPathTemp = "FlowPathTemp";
        
        /// <summary>
        /// DegreesC and MicroLitre hold non-ASCII characters, so the source file's encoding decides
        /// which characters these constants contain.
        /// </summary>
        public const string DegreesC                = "°C";
        public const string MinutesShort            = "min";
        public const string MilliLitresPerMinute    = "mL/min";

        /// <summary>
        /// These two names differ only by the PSI suffix; Psi below is the lowercase unit text.
        /// </summary>
        public const string MinCarrierPressurePSI     = "MinCarrierPressurePSI";
        public const string MinCarrierPressure        = "MinCarrierPressure";
        public const string Psi                     = "psi";
        public const string KoriTrap = "KoriTrap";

        public const string StdInjectType = "StdInjectType";
        public const string DryPurgeTime = "DryPurgeTime";
        public const string DryPurge = "DryPurge";
        public const string MicroLitre = "μl";
        public const string Simulate = "Simulate";
        public const string RemoveFromConfigured = "Remove from configured";
        public const string KoriXr = "Kori-xr";
        public const string DidNotConnect30 = "did not connect in 30 seconds";
        
        /// <summary>
        /// These are registry path parts. Joined with backslashes, the first three equal
        /// BonanzaRegistryKey, and all five give BonanzaRegistryKey followed by
        /// \InstrumentConfiguration\Options. The field is static readonly because C# does not allow
        /// a const array with elements.
        /// </summary>
        public static readonly string[] RegistrySubKeys = {   "SOFTWARE",
                                                                "Norrato International",
                                                                "BonanzaTD",
                                                                "InstrumentConfiguration",
                                                                "Options"};

        /// <summary>
        /// A verbatim string, so each backslash is a literal separator; being static readonly, it
        /// is read from the field at run time.
        /// </summary>
        public static readonly string BonanzaRegistryKey = @"SOFTWARE\Norrato International\BonanzaTD";

        /// <summary>
        /// Names come in pairs per stage, one TrapInLine and one Split, for Prepurge, Desorb 1,
        /// Desorb 2 and Flush. TrapDesorb and DesorbTrap use the same words in opposite order and
        /// are different keys.
        /// </summary>
        public const string PrepurgeTrapInLine = "PrepurgeTrapInLine";
        public const string TrapDesorb = "TrapDesorb";
        public const string DesorbTrap = "DesorbTrap";
        public const string PrepurgeSplit = "PrepurgeSplit";
        public const string TrapInLineDesorb1 = "TrapInLineDesorb1";
        public const string DesorbSplit1 = "DesorbSplit1";
        public const string TrapInLineDesorb2 = "TrapInLineDesorb2";
        public const string DesorbSplit2 = "DesorbSplit2";
        public const string FlushTrapInLine = "FlushTrapInLine";
        public const string FlushSplit = "FlushSplit";
        
        public const string GCCycleTime = "GCCycleTime";
        public const string Overlap = "Overlap";
        public const string On = "On";
        public const string Off = "Off";

        /// <summary>
        /// DriverStatus has three values: Unknown, NotReady and Ready. NotReady has no space,
        /// unlike the status display texts above.
        /// </summary>
        public const string DriverStatus = "DriverStatus";
        public const string Unknown = "Unknown";
        public const string NotReady = "NotReady";
        public const string Ready = "Ready";

        /// <summary>
        /// These identifiers are wrapped in $$ so they are not ordinary words. deviation is
        /// lowercase while Message is capitalised, which matters in a case-sensitive comparison.
        /// </summary>
        public const string NorratoStopSeqId = "$$STOP_SEQ$$";
        public const string NorratoImmediateId = "$$IMMEDIATE$$";
        public const string NorratoDeviationId = "deviation";
        public const string NorratoMessageId = "Message";

        /// <summary>
        /// There are two boolean spellings. BonanzaFalse and BonanzaTrue are 0 and 1, while False
        /// and True are the words bool.ToString() returns in .NET, so converting between them needs
        /// an explicit mapping. Undefined is a third value outside both.
        /// </summary>
        public const string BonanzaFalse = "0";
        public const string BonanzaTrue = "1";

        public const string False = "False";
        public const string True = "True";
        public const string Undefined = "Undefined";

        /// <summary>
        /// Every standby setting name is the StandbySettings_ prefix followed by the setting.
        /// </summary>
        public const string StandbySettingsUseMethodParameters = "StandbySettings_UseMethodParameters";
        public const string StandbySettingsDedicatedStandbyMethod = "StandbySettings_DedicatedStandbyMethod";
        public const string StandbySettingsEnableStandbyTimeout = "StandbySettings_EnableStandbyTimeout";
        public const string StandbySettingsStandbyTimeout = "StandbySettings_StandbyTimeout";
        public const string StandbySettingsStandbySplit = "StandbySettings_StandbySplit";
        public const string StandbySettingsStandbyFlow = "StandbySettings_StandbyFlow";
        public const string StandbySettingsFlowPathTemp = "StandbySettings_FlowPathTemp";
        public const string StandbySettingsTrapLow = "StandbySettings_TrapLow";
        public const string StandbySettingsKoriTrapLow = "StandbySettings_KoriTrapLow";
        public const string StandbySettingsEnablePeltierTimeout = "StandbySettings_EnablePeltierTimeout";
        public const string StandbySettingsPeltierTimeout = "StandbySettings_PeltierTimeout";
        public const string StandbySettingsCanisterLinesTemp = "StandbySettings_CanisterLinesTemp";
        public const string StandbySettingsStandbyTube = "StandbySettings_StandbyTube";
        /// <summary>
        /// These two differ only in the case of the P in purge. An ordinal comparison treats them
        /// as different, and an ordinal ignore-case comparison treats them as equal.
        /// </summary>
        public const string BonanzaDryPurgeCorrect = "Dry purge";
        public const string BonanzaDryPurgeIncorrect = "Dry Purge";
    }
}
