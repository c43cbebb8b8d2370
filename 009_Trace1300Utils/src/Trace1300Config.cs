/*
 * Holds the hardware and interface setup of a gas chromatograph as an XML-serializable object, and
 * compares an expected setup with one found on an instrument. Clone copies a configuration by
 * writing it to XML and reading it back, so what survives the copy follows the XmlSerializer
 * attributes on the members. IsMatch treats the instance it runs on as the expected setup and its
 * argument as the found one. It walks inlets, detectors, handshake signals, aux temperatures, aux
 * carrier modules, relays, power-line frequency, oven, cryo gas and valve oven, in that order.
 * Every section appends errors or warnings to one shared message list, and errors clear one shared
 * match flag, which CompareRelays and CompareAuxTemps receive by ref; warnings never clear it. The
 * static GetLocalized methods turn enum values into resource strings for those messages.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

using GcUtils.ConfigurationHelper;
using GcUtils.Defines;

using Mivotor.Torrerix.Symbols;

namespace Trace1300Utils
{
    /// <summary>
    /// The serializer writes the root element under this name and expects it when reading, so the
    /// XML element name is tied to this attribute rather than to the class name.
    /// </summary>
    [XmlRoot("Trace1300Config")]
    public class Trace1300Config : GcConfig
    {
        // IP address of GC
        public string IpAddress { get; set; }

        // TCP port of GC
        public int TCPPort { get; set; }

        // Current powerline frequency (in Hz) being used by the instrument
        public int PowerlineFrequency { get; set; }

        public int TimeoutInSec { get; set; }

        // all supported powerline frequencies (in Hz) that the instrument supports
        public int[] SupportedPowerLineFrequencies { get; set; }

        // Value indicating whether the local interface of the chromatograph is locked
        public bool LockPanel { get; set; }

        // Value indicating whether a hydrogen sensor is installed
        public bool HydrogenSensorInstalled { get; set; }

        // supported cryo gases of the GC
        public CryoGasType[] SupportedCryoTypes { get; set; }

        // the used cryogas of the GC
        public CryoGasType UsedCryoType { get; set; }

        // bit vector (indizes represent the installed front modules)
        public long FrontTimebaseVector { get; set; }

        // bit vector (indizes represent the installed back modules)
        public long BackTimebaseVector { get; set; }

        // Signal configuration
        public SignalSettings SignalSettings { get; set; }

        // GC main firmware version
        public int MajorFirmwareVersion { get; set; }

        // GC main firmware version
        public int MinorFirmwareVersion { get; set; }

        // GC main firmware version
        public int FirmwareBuildNumber { get; set; }

        // GC main firmware version
        public string MainFirmwareVersion { get; set; }

        // use Int64 data interface of ADC (the 64 bit instrument time will be returned)
        public bool UseInt64DataInterface { get; set; }

        /// <summary>
        /// IsMatch compares HasCryogenics, SerialNumber and FirmwareVersion of this oven only when
        /// both configurations have one. The found oven's cryo flag also decides whether the cryo
        /// gas types are compared at all.
        /// </summary>
        public TraceOvenConfig OvenConfig { get; set; }

        /// <summary>
        /// In IsMatch, a used valve oven on the expected side requires a used one on the found
        /// side. Their aux temperatures are then compared, followed by either their valve types or
        /// their relays, depending on ConfigVersion.
        /// </summary>
        public ValveOvenConfig ValveOvenConfig { get; set; }

        /// <summary>
        /// Each list item is written and read as a TraceInletConfig element, so items read back
        /// from XML are created as that type. An item of another InletConfig type is not listed
        /// here, and the serializer would not accept it.
        /// </summary>
        [XmlArrayItem(Type = typeof(TraceInletConfig))]
        public List<InletConfig> SupportedInletConfigs { get; set; }

        /// <summary>
        /// Uses the same mapping as the supported list. IsMatch reads this list, keeps the entries
        /// with IsUsed set on the expected side, and matches them to found inlets by Location.
        /// </summary>
        [XmlArrayItem(Type = typeof(TraceInletConfig))]
        public List<InletConfig> InstalledInletConfigs { get; set; }

        /// <summary>
        /// The column lists take no part in IsMatch; they are only carried through serialization
        /// and Clone.
        /// </summary>
        public List<ColumnConfig> SupportedColumnConfigs { get; set; }

        public List<ColumnConfig> InstalledColumnConfigs { get; set; }

        /// <summary>
        /// Each listed detector class gets its own element name, which lets the serializer write
        /// the concrete type and recreate it on reading. A further DetectorConfig subclass has to
        /// be listed here and on the installed list below, or serialization rejects it.
        /// </summary>
        [XmlArrayItem(Type = typeof(TCDConfig))]
        [XmlArrayItem(Type = typeof(ECDConfig))]
        [XmlArrayItem(Type = typeof(NPDConfig))]
        [XmlArrayItem(Type = typeof(FPDConfig))]
        [XmlArrayItem(Type = typeof(FIDConfig))]
        [XmlArrayItem(Type = typeof(GDIConfig))]
        [XmlArrayItem(Type = typeof(PDDConfig))]
        [XmlArrayItem(Type = typeof(GenericDetectorConfig))]
        public List<DetectorConfig> SupportedDetectorConfigs { get; set; }

        /// <summary>
        /// IsMatch looks up each used detector of the expected side by Location in the found side's
        /// list. GDIConfig pairs get extra fuel gas, utility gas and ADC full scale checks.
        /// </summary>
        [XmlArrayItem(Type = typeof(TCDConfig))]
        [XmlArrayItem(Type = typeof(ECDConfig))]
        [XmlArrayItem(Type = typeof(NPDConfig))]
        [XmlArrayItem(Type = typeof(FPDConfig))]
        [XmlArrayItem(Type = typeof(FIDConfig))]
        [XmlArrayItem(Type = typeof(GDIConfig))]
        [XmlArrayItem(Type = typeof(PDDConfig))]
        [XmlArrayItem(Type = typeof(GenericDetectorConfig))]
        public List<DetectorConfig> InstalledDetectorConfigs { get; set; }
        /// <summary>
        /// Like the other supported lists, this one is not compared by IsMatch, which reads only
        /// the installed lists.
        /// </summary>
        public List<Trace1300AuxTemperatureConfig> SupportedAuxTempConfigs { get; set; }
        /// <summary>
        /// CompareAuxTemps matches used entries of this list by Index and checks AuxHeaterType; it
        /// does nothing when either side's list is null.
        /// </summary>
        public List<Trace1300AuxTemperatureConfig> InstalledAuxTempConfigs { get; set; }
        public List<RelayConfig> SupportedRelayConfigs { get; set; }
        /// <summary>
        /// CompareRelays matches used entries of this list by Index. A null list on the expected
        /// side skips the check, while a null one on the found side counts as having no relays.
        /// </summary>
        public List<RelayConfig> InstalledRelayConfigs { get; set; }
        public List<AuxModuleConfig> SupportedAuxModuleConfigs { get; set; }
        /// <summary>
        /// Aux carrier modules are matched by Index. For an expected module marked Enhanced, the
        /// found module must also be enhanced, and the three AuxPressure lines must carry the same
        /// carrier gas.
        /// </summary>
        public List<AuxModuleConfig> InstalledAuxModuleConfigs { get; set; }
        /// <summary>
        /// Collects root attributes that no member maps and writes them back on serialization, so
        /// the Clone round trip keeps them.
        /// </summary>
        [XmlAnyAttribute()]
        public System.Xml.XmlAttribute[] XAttributes;
        /// <summary>
        /// Collects child elements that no member maps and writes them back on serialization, so
        /// unknown XML content survives Clone.
        /// </summary>
        [XmlAnyElement()]
        public System.Xml.XmlElement[] XElements;

        /// <summary>
        /// Flag indicating whether a firmware version check should generally be performed
        /// </summary>
        public bool ActivateFirmwareVersionCheck { get; set; }

        public bool EnableAutoStart { get; set; }

        /// <summary>
        /// This is the first check in IsMatch. A differing value is reported as a model mismatch
        /// and clears the match flag, but all the remaining checks still run.
        /// </summary>
        public bool IsEntryLevelGc { get; set; }

        // Flexible dual column control (with optional SFC support) is enabled
        public bool EnableFlexibleDualControl { get; set; }

        public int DualTimeout { get; set; }

        /// <summary>
        /// This is a public field rather than a property; XmlSerializer writes public fields too,
        /// so it still takes part in Clone.
        /// </summary>
        public int MaxNumberOfExternalHeater;
        /// <summary>
        /// Clone current configuration.
        /// </summary>
        public override object Clone()
        {
            // Copies the configuration through an XML round trip: the instance is serialized to a
            // string, and a new Trace1300Config is read back from that string. Only what the
            // serializer writes reaches the copy, including unmapped content held in XAttributes
            // and XElements.
            Trace1300Config retval;
            string tmpXml;

            // serialize configuration
            tmpXml = XmlSerializerDeserializer.Serialize<Trace1300Config>(this);

            // deserialize configuration
            retval = XmlSerializerDeserializer.Deserialize<Trace1300Config>(tmpXml);

            // Returned as object to satisfy the GcConfig override, so callers cast the result back
            // to Trace1300Config.
            return retval;
        }

        /// <summary>
        /// Determines whether the specified configuration does match this configuration.
        /// </summary>
        /// <param name="gcConfig">Other GC configuration.</param>
        /// /// <param name="messages">Returns a list of all messages about not matching hardware.</param>
        /// <returns>
        /// 	<c>true</c> if the specified gc config is match; otherwise, <c>false</c>.
        /// </returns>
        public bool IsMatch(Trace1300Config gcConfig, out List<KeyValuePair<AuditLevel, string>> messages)
        {
            // Created before the null check so that the out parameter is always assigned. A null
            // gcConfig returns false with an empty list.
            messages = new List<KeyValuePair<AuditLevel, string>>();

            if (gcConfig == null)
                return false;

            // This instance is the expected configuration and gcConfig is the found one. retval
            // starts from the model comparison, and later errors can only set it to false, never
            // back to true.
            bool retval = gcConfig.IsEntryLevelGc == this.IsEntryLevelGc;
            
            if (!retval)
                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, ConfigCompareMessages.ERR_GCModelDoesNotMatch));

            #region Inlets
            // The inlet section is skipped entirely when either side has no inlet list. Only
            // inlets marked IsUsed on the expected side are checked.
            if (gcConfig.InstalledInletConfigs != null && InstalledInletConfigs != null)
            {
                List<InletConfig> expectedInlets = InstalledInletConfigs.FindAll(i => i.IsUsed);
                
                // The found count includes all found inlets, used or not, and is compared with the
                // used expected ones. For example, 2 used expected inlets against 1 found inlet
                // gives an error and skips the per-inlet checks, while 3 found against 2 expected
                // goes on to the loop.
                if (gcConfig.InstalledInletConfigs.Count < expectedInlets.Count)
                {
                    messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_InletNumberDoesNotMatch, expectedInlets.Count, gcConfig.InstalledInletConfigs.Count)));
                    retval = false;
                }
                else
                {
                    for (int i = 0; i < expectedInlets.Count; i++)
                    {
                        InletConfig expectedInlet = expectedInlets[i];
                        // Lookup by Location takes the first found inlet at that position. An
                        // expected inlet with no counterpart is reported as a missing inlet device
                        // in the else branch.
                        InletConfig myInlet = gcConfig.InstalledInletConfigs.Find(delegate(InletConfig elem) { return elem.Location == expectedInlet.Location; });

                        // Mismatches in type, backflush, helium saver, gas sampling valve,
                        // cryogenics and gas type are errors that clear the match flag.
                        if (expectedInlet != null && myInlet != null)
                        {
                            if (expectedInlet.Type != myInlet.Type)
                            {
                                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_InletTypeDoesNotMatch, GetLocalizedLocation(expectedInlet.Location), GetLocalizedInletType(expectedInlet.Type), GetLocalizedInletType(myInlet.Type))));
                                retval = false;
                            }
                            if (expectedInlet.SupportsBackFlush != myInlet.SupportsBackFlush)
                            {
                                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_InletBacklushOptionsDoesNotMatch, GetLocalizedLocation(expectedInlet.Location))));
                                retval = false;
                            }
                            if (expectedInlet.SupportsHeConservation != myInlet.SupportsHeConservation)
                            {
                                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_InletHeSaverOptionsDoesNotMatch, GetLocalizedLocation(expectedInlet.Location))));
                                retval = false;
                            }
                            if (expectedInlet.HasGasSamplingValve != myInlet.HasGasSamplingValve)
                            {
                                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_InletGSVOptionsDoesNotMatch, GetLocalizedLocation(expectedInlet.Location))));
                                retval = false;
                            }
                            if (expectedInlet.HasCryogenics != myInlet.HasCryogenics)
                            {
                                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_InletCryogenicsOptionsDoesNotMatch, GetLocalizedLocation(expectedInlet.Location))));
                                retval = false;
                            }
                            if (expectedInlet.UsedGasType != myInlet.UsedGasType)
                            {
                                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_InletGasTypeDoesNotMatch, GetLocalizedLocation(expectedInlet.Location), GetLocalizedGasType(expectedInlet.UsedGasType), GetLocalizedGasType(myInlet.UsedGasType))));
                                retval = false;
                            }
                            // Serial numbers are compared ignoring case, and only when both sides
                            // have one. A difference is a warning and leaves retval unchanged.
                            if (!string.IsNullOrEmpty(expectedInlet.SerialNumber) && !string.IsNullOrEmpty(myInlet.SerialNumber) && string.Compare(expectedInlet.SerialNumber, myInlet.SerialNumber, StringComparison.InvariantCultureIgnoreCase) != 0)
                            {
                                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Warning, string.Format(ConfigCompareMessages.WAR_SerialNumberNotMatching, expectedInlet.ModuleName)));
                            }
                            // Firmware versions follow the same rule: text compared ignoring case,
                            // skipped when either side is blank, and a mismatch is only a warning.
                            if (!string.IsNullOrEmpty(expectedInlet.FirmwareVersion) && !string.IsNullOrEmpty(myInlet.FirmwareVersion) && string.Compare(expectedInlet.FirmwareVersion, myInlet.FirmwareVersion, StringComparison.InvariantCultureIgnoreCase) != 0)
                            {
                                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Warning, string.Format(ConfigCompareMessages.WAR_FirmwareVersionNotMatching, expectedInlet.ModuleName, expectedInlet.FirmwareVersion, myInlet.FirmwareVersion)));
                            }

                        }
                        else if (expectedInlet != null)
                        {
                            messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_MissingInletDevice, GetLocalizedLocation(expectedInlet.Location))));
                            retval = false;
                        }
                    }
                }
            }
            #endregion

            #region Detectors
            // Works like the inlet section. It is skipped unless both lists exist, compares the
            // found count with the used expected count, and matches detectors by Location.
            if (gcConfig.InstalledDetectorConfigs != null && InstalledDetectorConfigs != null)
            {
                List<DetectorConfig> expectedDetectors = InstalledDetectorConfigs.FindAll(d => d.IsUsed);
                
                // A shortfall in the total found count stops all per-detector checks. For example,
                // 3 used expected detectors against 2 found gives a single count error.
                if (gcConfig.InstalledDetectorConfigs.Count < expectedDetectors.Count)
                {
                    messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_DetectorNumberDoesNotMatch, expectedDetectors.Count, gcConfig.InstalledDetectorConfigs.Count)));
                    retval = false;
                }
                else
                {
                    for (int i = 0; i < expectedDetectors.Count; i++)
                    {
                        DetectorConfig expectedDetector = expectedDetectors[i];

                        if (expectedDetector != null)
                        {
                            DetectorConfig myDetector = gcConfig.InstalledDetectorConfigs.Find(delegate(DetectorConfig elem) { return elem.Location == expectedDetector.Location; });

                            if (myDetector != null)
                            {
                                // A GENERIC expected detector only has to be present at its
                                // location. None of the type, gas, serial or firmware checks run
                                // for it.
                                if (expectedDetector.Type != DetectorType.GENERIC)
                                {
                                    if (expectedDetector.Type != myDetector.Type)
                                    {
                                        messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_DetectorTypeDoesNotMatch, GetLocalizedLocation(expectedDetector.Location), GetLocalizedDetectorType(expectedDetector.Type), GetLocalizedDetectorType(myDetector.Type))));
                                        retval = false;
                                    }
                                    // Make-up gas is not compared when the expected detector is a
                                    // TCD; for every other non-generic type, a difference is an
                                    // error.
                                    if (expectedDetector.SelectedMakeUpFlowGasType != myDetector.SelectedMakeUpFlowGasType && expectedDetector.Type != DetectorType.TCD)
                                    {
                                        messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_DetectorGasTypeDoesNotMatch, GetLocalizedLocation(expectedDetector.Location), GetLocalizedGasType(expectedDetector.SelectedMakeUpFlowGasType), GetLocalizedGasType(myDetector.SelectedMakeUpFlowGasType))));
                                        retval = false;
                                    }
                                    // The as casts give null unless the detector is a GDIConfig,
                                    // so the fuel gas, utility gas and ADC full scale checks run
                                    // only when both sides are GDI detectors.
                                    GDIConfig expectedGDI = expectedDetector as GDIConfig;
                                    GDIConfig myGDI = myDetector as GDIConfig;
                                    if (expectedGDI != null && myGDI != null && expectedDetector.SelectedFuelFlowGasType != myDetector.SelectedFuelFlowGasType)
                                    {
                                        messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_DetectorGasTypeDoesNotMatch, GetLocalizedLocation(expectedDetector.Location), GetLocalizedGasType(expectedDetector.SelectedFuelFlowGasType), GetLocalizedGasType(myDetector.SelectedFuelFlowGasType))));
                                        retval = false;
                                    }
                                    if (expectedGDI != null && myGDI != null && expectedDetector.SelectedUtilFlowGasType != myDetector.SelectedUtilFlowGasType)
                                    {
                                        messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_DetectorGasTypeDoesNotMatch, GetLocalizedLocation(expectedDetector.Location), GetLocalizedGasType(expectedDetector.SelectedUtilFlowGasType), GetLocalizedGasType(myDetector.SelectedUtilFlowGasType))));
                                        retval = false;
                                    }
                                    if (expectedGDI != null && myGDI != null && expectedGDI.SelectedAdcFullScale != myGDI.SelectedAdcFullScale)
                                    {
                                        messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_DetectorGasTypeDoesNotMatch, GetLocalizedLocation(expectedDetector.Location), expectedGDI.SelectedAdcFullScale, myGDI.SelectedAdcFullScale)));
                                        retval = false;
                                    }
                                    if (!string.IsNullOrEmpty(expectedDetector.SerialNumber) && !string.IsNullOrEmpty(myDetector.SerialNumber) && string.Compare(expectedDetector.SerialNumber, myDetector.SerialNumber, StringComparison.InvariantCultureIgnoreCase) != 0)
                                    {
                                        messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Warning, string.Format(ConfigCompareMessages.WAR_SerialNumberNotMatching, expectedDetector.ModuleName)));
                                    }
                                    if (!string.IsNullOrEmpty(expectedDetector.FirmwareVersion) && !string.IsNullOrEmpty(myDetector.FirmwareVersion) && string.Compare(expectedDetector.FirmwareVersion, myDetector.FirmwareVersion, StringComparison.InvariantCultureIgnoreCase) != 0)
                                    {
                                        messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Warning, string.Format(ConfigCompareMessages.WAR_FirmwareVersionNotMatching, expectedDetector.ModuleName, expectedDetector.FirmwareVersion, myDetector.FirmwareVersion)));
                                    }
                                }
                            }
                            else
                            {
                                // A used expected detector with nothing at its location on the
                                // found side is an error.
                                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_MissingDetectorDevice, GetLocalizedLocation(expectedDetector.Location))));
                                retval = false;
                            }
                        }
                    }
                }
            }
            #endregion

            #region SignalSettings
            // The six handshake signals are compared as one group, and any difference produces a
            // single error. Both configurations must have SignalSettings set when this point is
            // reached.
            if ((SignalSettings.GCReadyOutSignal != gcConfig.SignalSettings.GCReadyOutSignal) ||
                (SignalSettings.InhibitReady != gcConfig.SignalSettings.InhibitReady) ||
                (SignalSettings.PrepRunOut != gcConfig.SignalSettings.PrepRunOut) ||
                (SignalSettings.RemoteStartIn != gcConfig.SignalSettings.RemoteStartIn) ||
                (SignalSettings.StartRunOut != gcConfig.SignalSettings.StartRunOut) ||
                (SignalSettings.EndRunOut != gcConfig.SignalSettings.EndRunOut))
            {
                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, ConfigCompareMessages.ERR_HandshakeSignlasDoNotMatch));
                retval = false;
            }
            #endregion

            #region AuxTemperatures
            // Aux temperatures on the main configuration are compared with valveOven false, so
            // their labels are numbered from 1 by position in the used list.
            CompareAuxTemps(InstalledAuxTempConfigs, gcConfig.InstalledAuxTempConfigs, ref retval, messages, false);
            #endregion

            #region AuxCarrierModules
            // Skipped when either side has no aux module list. Used expected modules are matched
            // to found modules by Index.
            if (InstalledAuxModuleConfigs != null && gcConfig.InstalledAuxModuleConfigs != null)
            {
                List<AuxModuleConfig> expectedAuxModules = InstalledAuxModuleConfigs.FindAll(c => c.IsUsed);

                // As with inlets, the found count includes unused modules, and a shortfall stops
                // the per-module checks.
                if (gcConfig.InstalledAuxModuleConfigs.Count < expectedAuxModules.Count)
                {
                    messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_AuxCarrierModulesNumberDoesNotMatch, expectedAuxModules.Count, gcConfig.InstalledAuxModuleConfigs.Count)));
                    retval = false;
                }
                else
                {
                    for (int i = 0; i < expectedAuxModules.Count; i++)
                    {
                        AuxModuleConfig expectedAux = expectedAuxModules[i];
                        AuxModuleConfig myAux = gcConfig.InstalledAuxModuleConfigs.Find(delegate(AuxModuleConfig aux) { return aux.Index == expectedAux.Index; });
                        if (myAux == null)
                        {
                            messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_AuxCarrierModuleNotInstalled, expectedAux.Index)));
                            retval = false;
                        }
                        else if (expectedAux.Enhanced)
                        {
                            // A found module that is not enhanced cannot satisfy an enhanced
                            // expected one. Carrier gases are compared only when both modules are
                            // enhanced; non-enhanced expected modules need only be present.
                            if (!myAux.Enhanced)
                            {
                                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_AuxCarrierModuleNotEnhanced, expectedAux.Index)));
                                retval = false;
                            }
                            else
                            {
                                // The three pressure lines are paired by position, so AuxPressure1
                                // is compared with AuxPressure1 and so on. All six entries must be
                                // non-null here, because the loop reads UsedCarrierGas from each.
                                AuxCarrierConfig[] expectedCarriers = new AuxCarrierConfig[] { expectedAux.AuxPressure1, expectedAux.AuxPressure2, expectedAux.AuxPressure3 };
                                AuxCarrierConfig[] myCarriers = new AuxCarrierConfig[] { myAux.AuxPressure1, myAux.AuxPressure2, myAux.AuxPressure3 };
                                for (int j=0; j<3;j++)
                                {
                                    if (expectedCarriers[j].UsedCarrierGas != myCarriers[j].UsedCarrierGas)
                                    {
                                        // Unlike the other messages, this one is built from a
                                        // literal English format string rather than from a
                                        // ConfigCompareMessages resource. It names the module
                                        // Index, the carrier Line, and both gas values.
                                        messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format("Aux carrier gas mismatch for aux module {0} carrier line {1}. Expected {2}, found {3}.",
                                                                                                                          expectedAux.Index, expectedCarriers[j].Line, expectedCarriers[j].UsedCarrierGas, myCarriers[j].UsedCarrierGas)));
                                        retval = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            #endregion

            #region Relays
            // Relay comparison also runs when the found list is null; in that case, every used
            // expected relay is reported as not installed.
            CompareRelays(this.InstalledRelayConfigs, gcConfig.InstalledRelayConfigs, ref retval, messages, false);
            #endregion Relays

            // A differing hydrogen sensor option is only a warning and never clears the match
            // flag.
            if (this.HydrogenSensorInstalled != gcConfig.HydrogenSensorInstalled)
                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Warning, ConfigCompareMessages.WAR_HydrogenSensorOptionDoesNotMatch));

            // A frequency difference is an error. For example, an expected 50 and a found 60
            // produce the power-line message with 50 and 60 and set retval to false.
            if (this.PowerlineFrequency != gcConfig.PowerlineFrequency)
            {
                messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_PowerlineFrequencyDoesNotMatch, PowerlineFrequency, gcConfig.PowerlineFrequency)));
                retval = false;
            }

            // Oven checks need an oven on both sides. A cryo option mismatch is an error, while
            // serial number and firmware differences are warnings.
            if (this.OvenConfig != null && gcConfig.OvenConfig != null)
            {
                if (this.OvenConfig.HasCryogenics != gcConfig.OvenConfig.HasCryogenics)
                {
                    messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, ConfigCompareMessages.ERR_OvenCryoOptionDoesNotMatch));
                    retval = false;
                }
                if (!string.IsNullOrEmpty(OvenConfig.SerialNumber) && !string.IsNullOrEmpty(gcConfig.OvenConfig.SerialNumber) && string.Compare(OvenConfig.SerialNumber, gcConfig.OvenConfig.SerialNumber, StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Warning, string.Format(ConfigCompareMessages.WAR_SerialNumberNotMatching, OvenConfig.ModuleName)));
                }
                if (!string.IsNullOrEmpty(OvenConfig.FirmwareVersion) && !string.IsNullOrEmpty(gcConfig.OvenConfig.FirmwareVersion) && string.Compare(OvenConfig.FirmwareVersion, gcConfig.OvenConfig.FirmwareVersion, StringComparison.InvariantCultureIgnoreCase) != 0)
                {
                    messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Warning, string.Format(ConfigCompareMessages.WAR_FirmwareVersionNotMatching, OvenConfig.ModuleName, OvenConfig.FirmwareVersion, gcConfig.OvenConfig.FirmwareVersion)));
                }
            }

            // The cryo gas type matters only when the found configuration uses cryogenics, either
            // on its oven or on any installed inlet, used or not. Otherwise, a differing
            // UsedCryoType is ignored.
            if ((gcConfig.OvenConfig != null && gcConfig.OvenConfig.HasCryogenics) || (gcConfig.InstalledInletConfigs != null && gcConfig.InstalledInletConfigs.Exists(elem => elem.HasCryogenics)))
            {
                if (this.UsedCryoType != gcConfig.UsedCryoType)
                {
                    messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_CryoGasTypeDoesNotMatch, GetLocalizedCryoGasType(this.UsedCryoType), GetLocalizedCryoGasType(gcConfig.UsedCryoType))));
                    retval = false;
                }
            }

            // Valve oven checks run only when the expected side has a used valve oven. An extra
            // valve oven on the found side is not reported.
            if (this.ValveOvenConfig != null && this.ValveOvenConfig.IsUsed)
            {
                if ((gcConfig.ValveOvenConfig == null) || !gcConfig.ValveOvenConfig.IsUsed)
                {
                    messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, ConfigCompareMessages.ERR_NoValveOvenInstalled));
                    retval = false;
                }
                else
                {
                    // Passing valveOven true shifts the heater numbering by two, so the first used
                    // valve oven aux temperature is labelled as heater 3 in messages.
                    CompareAuxTemps(this.ValveOvenConfig.InstalledAuxTempConfigs, gcConfig.ValveOvenConfig.InstalledAuxTempConfigs, ref retval, messages, true);
                    // ConfigVersion comes from GcConfig. Valve types are compared only when both
                    // sides are above 1, and the valve oven relays are compared otherwise.
                    // CompareValveTypes has no access to retval, so its findings only add
                    // messages.
                    if (this.ConfigVersion > 1 && gcConfig.ConfigVersion > 1)
                        CompareValveTypes(ValveOvenConfig.InstalledValveConfigs, gcConfig.ValveOvenConfig.InstalledValveConfigs, messages);
                    else
                        CompareRelays(this.ValveOvenConfig.InstalledRelayConfigs, gcConfig.ValveOvenConfig.InstalledRelayConfigs, ref retval, messages, true);
                }
            }

            // True only if no error cleared the flag. Callers read messages for the details, which
            // may hold warnings even when the result is true.
            return retval;
        }

        #region Helper methodes
        /// <summary>
        /// Counts and matches only used relays, on both sides, by Index. Unlike the inlet and
        /// detector sections, a count shortfall does not stop the per-relay loop, so one missing
        /// relay can give both a count error and a not-installed error. valveOven selects the valve
        /// oven variants of the messages.
        /// </summary>
        void CompareRelays(List<RelayConfig> myInstalledRelays, List<RelayConfig> gcInstalledRelays, ref bool isMatching, List<KeyValuePair<AuditLevel, string>> messages, bool valveOven)
        {
            if (myInstalledRelays != null)
            {
                List<RelayConfig> expectedRelays = myInstalledRelays.FindAll(r => r.IsUsed);
                List<RelayConfig> myRelays = new List<RelayConfig>();
                // A null found list stays as the empty list created above. For example, 2 used
                // expected relays and a null found list give one count error (2 vs 0) and two
                // not-installed errors, each naming the relay's ModuleName.
                if (gcInstalledRelays != null)
                    myRelays = gcInstalledRelays.FindAll(r => r.IsUsed);

                if (myRelays.Count < expectedRelays.Count)
                {
                    messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(valveOven ? ConfigCompareMessages.ERR_ValveOvenRelaysNumberDoesNotMatch : ConfigCompareMessages.ERR_RelaysNumberDoesNotMatch, expectedRelays.Count, myRelays.Count)));
                    isMatching = false;
                }

                foreach (RelayConfig relay in expectedRelays)
                {
                    RelayConfig myRelay = myRelays.Find(delegate(RelayConfig r) { return r.Index == relay.Index; });
                    if (myRelay == null)
                    {
                        messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(valveOven ? ConfigCompareMessages.ERR_ValveOvenRelayNotInstalled : ConfigCompareMessages.ERR_RelayNotInstalled, relay.ModuleName)));
                        isMatching = false;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless both lists exist. Both sides are first reduced to used entries, so
        /// the count check here compares used with used. A shortfall is reported, but the check
        /// still continues for each expected entry.
        /// </summary>
        void CompareAuxTemps(List<Trace1300AuxTemperatureConfig> myInstalledAuxTemps, List<Trace1300AuxTemperatureConfig> gcInstalledAuxTemps, ref bool isMatching, List<KeyValuePair<AuditLevel, string>> messages, bool valveOven)
        {
            if (myInstalledAuxTemps != null && gcInstalledAuxTemps != null)
            {
                List<Trace1300AuxTemperatureConfig> expectedTemps = myInstalledAuxTemps.FindAll(t => t.IsUsed);
                List<Trace1300AuxTemperatureConfig> gcTemps = gcInstalledAuxTemps.FindAll(t => t.IsUsed);

                if (gcTemps.Count < expectedTemps.Count)
                {
                    messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_AuxTempModulesNumberDoesNotMatch, expectedTemps.Count, gcTemps.Count)));
                    isMatching = false;
                }

                for (int i = 0; i < expectedTemps.Count; i++)
                {
                    // The label index follows the position in the filtered expected list, not the
                    // entry's Index, and valve oven heaters are offset by 2. For example, the
                    // second used valve oven entry has i = 1 and heaterIdx = 3, and
                    // GetLocalizedAuxTempType shows it as number 4 for the AuxHeater or
                    // TransferLine types.
                    int heaterIdx = (valveOven) ? i + 2 : i;
                    Trace1300AuxTemperatureConfig expectedAux = expectedTemps[i];
                    // Finds the first used found entry with the same Index. If there is none, the
                    // expected module is reported as not installed, by ModuleName.
                    Trace1300AuxTemperatureConfig gcAux = gcTemps.Find(t => t.Index == expectedAux.Index);

                    if ((expectedAux != null) && (gcAux != null))
                    {
                        // A heater type difference is an error. Both labels use the same
                        // heaterIdx, since it comes from the expected entry's position.
                        if (expectedAux.AuxHeaterType != gcAux.AuxHeaterType)
                        {
                            messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_AuxTempTypeDoesNotMatch, GetLocalizedAuxTempType(expectedAux.AuxHeaterType, heaterIdx), GetLocalizedAuxTempType(gcAux.AuxHeaterType, heaterIdx))));
                            isMatching = false;
                        }
                    }
                    else if (expectedAux != null)
                    {
                        messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_AuxTempModuleNotInstalled, expectedAux.ModuleName)));
                        isMatching = false;
                    }
                }
            }
        }

        /// <summary>
        /// Compares used valves by list position, not by Index, and never affects the match result.
        /// A shortfall is reported with the valve oven relay count message, and type differences
        /// are warnings. For example, expected types A, B, C against found A, X give a count error
        /// (3 vs 2), a warning for valve 2, and no check for valve 3.
        /// </summary>
        void CompareValveTypes(List<Trace1300ValveConfig> myInstalledValveConfigs, List<Trace1300ValveConfig> gcInstalledValveConfigs, List<KeyValuePair<AuditLevel, string>> messages)
        {
            if (myInstalledValveConfigs != null && gcInstalledValveConfigs != null)
            {
                List<Trace1300ValveConfig> expectedValveConfigs = myInstalledValveConfigs.FindAll(t => t.IsUsed);
                List<Trace1300ValveConfig> gcValveConfigs = gcInstalledValveConfigs.FindAll(t => t.IsUsed);
                if ( gcValveConfigs.Count < expectedValveConfigs.Count )
                {
                    messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Error, string.Format(ConfigCompareMessages.ERR_ValveOvenRelaysNumberDoesNotMatch, expectedValveConfigs.Count, gcValveConfigs.Count)));
                }
                for (int i = 0; i < expectedValveConfigs.Count; i++)
                {
                    ValveType valveType = expectedValveConfigs[i].ValveType;
                    // The bounds test skips expected valves past the end of the found list. The
                    // message numbers valves from 1 and shows both ValveType values.
                    if ((gcValveConfigs.Count > i) && (gcValveConfigs[i].ValveType != valveType))
                    {
                        messages.Add(new KeyValuePair<AuditLevel, string>(AuditLevel.Warning, string.Format(ConfigCompareMessages.Err_ValveTypeNotMatching, i + 1, valveType, gcValveConfigs[i].ValveType)));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the localized location.
        /// </summary>
        /// <param name="loc"></param>
        /// <returns>Localized location or string.Empty if location is unknown</returns>
        public static string GetLocalizedLocation(Location loc)
        {
            // Used to name positions in inlet and detector messages. An unlisted location yields
            // an empty string, so the location slot in such a message is left blank.
            switch (loc)
            {
                case Location.Front:
                    return ConfigCompareMessages.HID_Front;
                case Location.Back:
                    return ConfigCompareMessages.HID_Back;
                case Location.Auxiliary_Left:
                    return ConfigCompareMessages.HID_AuxLeft;
                case Location.Auxiliary_Right:
                    return ConfigCompareMessages.HID_AuxRight;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Gets the localized inlet type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static string GetLocalizedInletType(InletType type)
        {
            // Only SSL_S1177 and PTV have their own text; any other inlet type reads as unknown.
            switch (type)
            {
                case InletType.SSL_S1177: 
                    return ConfigCompareMessages.HID_SSL;
                case InletType.PTV: 
                    return ConfigCompareMessages.HID_PTV;
                default: 
                    return ConfigCompareMessages.HID_Unknown;
            }
        }

        /// <summary>
        /// Gets the localized detector type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static string GetLocalizedDetectorType(DetectorType type)
        {
            // Every DetectorType listed here has its own resource string, and any value outside
            // this list falls back to the unknown label.
            switch (type)
            {
                case DetectorType.ECD: 
                    return ConfigCompareMessages.HID_ECD;
                case DetectorType.FID: 
                    return ConfigCompareMessages.HID_FID;
                case DetectorType.TCD: 
                    return ConfigCompareMessages.HID_TCD;
                case DetectorType.NPD: 
                    return ConfigCompareMessages.HID_NPD;
                case DetectorType.FPD: 
                    return ConfigCompareMessages.HID_FPD;
                case DetectorType.GDI: 
                    return ConfigCompareMessages.HID_GDI;
                case DetectorType.PDD: 
                    return ConfigCompareMessages.HID_PDD;
                case DetectorType.GENERIC: 
                    return ConfigCompareMessages.HID_GenericDetector;
                default: 
                    return ConfigCompareMessages.HID_Unknown;
            }
        }

        /// <summary>
        /// Gets the localized gas type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static string GetLocalizedGasType(GasType type)
        {
            // None has its own label, distinct from the unknown fallback used for unlisted gas
            // values.
            switch (type)
            {
                case GasType.Nitrogen: 
                    return ConfigCompareMessages.HID_Nitrogen;
                case GasType.Hydrogen: 
                    return ConfigCompareMessages.HID_Hydrogen;
                case GasType.Helium: 
                    return ConfigCompareMessages.HID_Helium;
                case GasType.Air: 
                    return ConfigCompareMessages.HID_Air;
                case GasType.Argon: 
                    return ConfigCompareMessages.HID_Argon;
                case GasType.ArgonMethane: 
                    return ConfigCompareMessages.HID_ArgonMethane;
                case GasType.None: 
                    return ConfigCompareMessages.HID_None;
                default: 
                    return ConfigCompareMessages.HID_Unknown;
            }
        }

        /// <summary>
        /// Gets the localized cryo gas type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public static string GetLocalizedCryoGasType(CryoGasType type)
        {
            // Used in the cryo gas mismatch message for both the expected and the found type; None
            // is distinct from unknown.
            switch (type)
            {
                case CryoGasType.CarbonDioxide: 
                    return ConfigCompareMessages.HID_CarbonDioxide;
                case CryoGasType.LiquidNitrogen: 
                    return ConfigCompareMessages.HID_LiquidNitrogen;
                case CryoGasType.None: 
                    return ConfigCompareMessages.HID_None;
                default: 
                    return ConfigCompareMessages.HID_Unknown;
            }
        }

        /// <summary>
        /// Gets the localized input signals.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <returns></returns>
        public static string GetLocalizedEdgeTriggeredSignal(EdgeSignal edge)
        {
            // Maps an edge direction to its label; values other than the two listed read as
            // unknown.
            switch (edge)
            {
                case EdgeSignal.LowToHigh: 
                    return ConfigCompareMessages.HID_LowToHigh;
                case EdgeSignal.HighToLow: 
                    return ConfigCompareMessages.HID_HighToLow;
                default: 
                    return ConfigCompareMessages.HID_Unknown;
            }
        }

        /// <summary>
        /// Gets the localized level triggered signal.
        /// </summary>
        /// <param name="level">The level.</param>
        /// <returns></returns>
        public static string GetLocalizedLevelTriggeredSignal(LevelSignal level)
        {
            // Maps a level setting to its label; None has its own text, and unlisted values read
            // as unknown.
            switch (level)
            {
                case LevelSignal.High: 
                    return ConfigCompareMessages.HID_WhenHigh;
                case LevelSignal.Low: 
                    return ConfigCompareMessages.HID_WhenLow;
                case LevelSignal.None: 
                    return ConfigCompareMessages.HID_None;
                default: 
                    return ConfigCompareMessages.HID_Unknown;
            }
        }

        /// <summary>
        /// Get localized aux temp type
        /// </summary>
        /// <param name="type">aux heater type</param>
        /// <param name="index">index of the aux heater (0..n)</param>
        /// <returns></returns>
        public static string GetLocalizedAuxTempType(AuxHeater type, int index)
        {
            // Only AuxHeater and TransferLine include a number, shown as index + 1, so callers
            // pass a zero-based index. The oven, column oven and methanizer types have fixed
            // labels that ignore the index.
            switch (type)
            {
                case AuxHeater.None:
                    return ConfigCompareMessages.HID_None;
                case AuxHeater.AuxHeater:
                    return string.Format(ConfigCompareMessages.HID_AuxHeater, index + 1);
                case AuxHeater.TransferLine:
                    return string.Format(ConfigCompareMessages.HID_TransferLine, index + 1);
                case AuxHeater.ValveOven:
                    return ConfigCompareMessages.HID_ValveOven;
                case AuxHeater.HighTempValveOven:
                    return ConfigCompareMessages.HID_HighTempValveOven;
                case AuxHeater.AuxColumnOven:
                    return ConfigCompareMessages.HID_AuxColumnOven;
                case AuxHeater.Methanizer:
                    return ConfigCompareMessages.HID_Methanizer;
                default:
                    return ConfigCompareMessages.HID_Unknown;
            }
        }
        #endregion
    }
}
