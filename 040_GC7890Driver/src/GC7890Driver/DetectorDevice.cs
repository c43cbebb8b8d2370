/*
 * Represents one installed detector as a data-system channel and moves its signal data. A factory
 * picks a detector subclass by type. The constructor binds a TCP listening socket for signal data,
 * and CreateCmSymbols builds the channel plus its gas-flow, combined-flow, column-flow,
 * temperature and output symbols, each bound to instrument method or status paths. During a run,
 * OnTransferPreflightToRun extracts the acquisition window, duration and autozero points from the
 * program, and OnGCStatusUpdate captures the run start time. OnAcquisitionOnCommand then calls
 * CallSubscribeToData, either directly or through a deferred flag that the next Running status
 * picks up; that call starts the SignalReader on the socket and posts a subscribe request. Socket
 * failures are kept as audit entries and reported on connection or subscription.
 */
using System;
using System.Collections.Generic;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Agilent.Analytical.WS7890.Client;
using GC7890Helper;
using GC7890Communication;
using CmHelpers;
using System.Net;
using System.Net.Sockets;
using Mivotor.Torrerix.Symbols.Extensions;
using GC7890Client;
using GC7890Driver.Properties;
using System.Threading;
using System.Diagnostics;

namespace GC7890Driver
{
    /// <summary>
    /// Owns the listening data socket and the SignalReader for its channel; IDisposable lets the
    /// owner stop the reader and release the bound port.
    /// </summary>
    internal class DetectorDevice : CmDevice, System.IDisposable
    {
        // when changes of the detector's symbols are written to the audit trail
        private const AuditLevel auditLevel_Details = AuditLevel.OnDemand;
        private const AuditLevel auditLevel_AuditTrail = AuditLevel.OnSample;
        /// <summary>
        /// Normal sets both OnDemand and OnSample and is used only by TempCtrl; Automatic (None)
        /// keeps the gas type, gas status and temperature status symbols out of the audit trail.
        /// </summary>
        private const AuditLevel auditLevel_Normal = AuditLevel.OnDemand | AuditLevel.OnSample;
        private const AuditLevel auditLevel_Automatic = AuditLevel.None;

        #region Variables
        /// <summary>
        /// Utility gas symbols (air or reference flow); they stay null when the detector type has
        /// no utility gas group or the EPC module is not installed.
        /// </summary>
        protected IStruct m_UtilFlowStruct;
        protected CmDoubleSymbol m_UtilFlowVal;
        protected CmDoubleSymbol m_UtilFlowNom;
        protected CmOnOffSymbol m_UtilFlowCtrl;
        protected CmGasTypeSymbol m_UtilGasType;
        protected CmPneumaticStatusEnum m_UtilGasStatus;

        /// <summary>
        /// Fuel gas symbols; created only for the FID, NPD and FPD type IDs with EPC installed,
        /// otherwise null.
        /// </summary>
        protected IStruct m_FuelFlowStruct;
        protected CmDoubleSymbol m_FuelFlowVal;
        protected CmDoubleSymbol m_FuelFlowNom;
        protected CmOnOffSymbol m_FuelFlowCtrl;
        protected CmGasTypeSymbol m_FuelGasType;
        protected CmPneumaticStatusEnum m_FuelGasStatus;

        /// <summary>
        /// Makeup gas symbols; created whenever EPC is installed, regardless of detector type, and
        /// the only gas group whose gas type symbol is made writeable.
        /// </summary>
        protected IStruct m_MakeupFlowStruct;
        protected CmDoubleSymbol m_MakeupFlowVal;
        protected CmDoubleSymbol m_MakeupFlowNom;
        protected CmOnOffSymbol m_MakeupFlowCtrl;
        protected CmGasTypeSymbol m_MakeupGasType;
        protected CmPneumaticStatusEnum m_MakeupGasStatus;

        /// <summary>
        /// Combined-flow symbols exist only when a utility gas symbol was created;
        /// m_CombinedFlowVal is recomputed in OnNewStatus from the makeup actual and m_ColumnFlow.
        /// </summary>
        protected CmBoolSymbol m_CombinedFlowMode;
        protected IStruct m_CombinedFlowStruct;
        protected CmDoubleSymbol m_CombinedFlowVal;
        protected CmDoubleSymbol m_ColumnFlow;
        protected CmDoubleSymbol m_CombinedFlowNom;

        /// <summary>
        /// Temperature symbols are created for every detector type, so PreflightEndSemanticCheck
        /// uses them without null checks.
        /// </summary>
        protected IStruct m_TemperatureStruct;
        protected CmDoubleSymbol m_TemperatureVal;
        protected CmDoubleSymbol m_TemperatureNom;
        protected CmOnOffSymbol m_TemperatureCtrl;
        protected CmTemperatureStatusEnum m_tempStatus;

        protected IStringProperty m_DetectorType;
        protected IIntProperty m_dataCollectionRate;
        protected ICommand m_autozeroCmd;

        /// <summary>
        /// Values 0, 1, 2 and 3 select front, back, Aux1 and Aux2 in the switches below; the value
        /// also forms the Detector[n] index in every instrument path string.
        /// </summary>
        protected int? m_DetectorIndex;

        protected CmDoubleSymbol m_Output;
        /// <summary>
        /// Signal source descriptor reused for each subscribe request; CallSubscribeToData
        /// overwrites its module, sub-system, signal and frequency fields before sending.
        /// </summary>
        private SignalSourceInfo m_sigSourceInfo;
        private GC7890ConfigHelper.ChannelInfoConfig[] m_ChannelInfoConfigList;
        /// <summary>
        /// TCP socket bound and listening on the configured channel port; null when no local IP is
        /// known or opening failed, in which case m_SocketErrors holds the reasons.
        /// </summary>
        private Socket m_DataSocket;
        private IPAddress m_localIPAddress;
        /// <summary>
        /// Reads the signal from the data socket into m_Channel; created as the last step of
        /// CreateCmSymbols, so it is null if symbol creation threw earlier.
        /// </summary>
        private SignalReader m_reader;
        /// <summary>
        /// Run start reported by the GC status; set at the first Running status of a run and
        /// cleared by any non-running status.
        /// </summary>
        private RunningTime m_startTimeThisRun;
        /// <summary>
        /// Acquisition length in hundredths of a second plus 300, or null when the program lacks an
        /// AcqOn or AcqOff step; divided by 100 when passed as the subscribe duration.
        /// </summary>
        private int? m_acqDurationThisRun;
        /// <summary>
        /// AcqOn retention scaled by 10, handed to the reader as the time of the first data point;
        /// null for manual runs and when there is no AcqOn step.
        /// </summary>
        private double? m_TimeStampOfFirstDataPoint;
        private int m_idxOfThisAcquisition;
        /// <summary>
        /// Autozero request built for each automated run by OnTransferPreflightToRun and forwarded
        /// with the subscription.
        /// </summary>
        private SubscribeToDataRequestZeroInfo m_zeroInfoThisRun;
        private bool m_isManualAcq;
        /// <summary>
        /// Handshake flag, 1 while an AcqOn is waiting for the run start time; set and cleared only
        /// through Interlocked so that exactly one status update consumes it.
        /// </summary>
        private int m_startAcqOnNewStatus;
        /// <summary>
        /// Set true right after each CallSubscribeToData call and false by OnCeizeAcquisition;
        /// blocks data collection rate changes and drives the manual-mode preflight warnings.
        /// </summary>
        protected bool m_acquiringData;
        /// <summary>
        /// The DDK channel; CreateCmSymbols also stores it in m_DdkDevicePointer, so every symbol
        /// of this device is created under it.
        /// </summary>
        protected IChannel m_Channel;
        #endregion // end Variables

        #region Properties
        /// <summary>
        /// Maps the detector index to its pneumatic outlet; index 3 and a null index both fall to
        /// EM_Undefined.
        /// </summary>
        public PneumaticConnectionEnum PneumaticDetectorIndex
        {
            get
            {
                switch (m_DetectorIndex)
                {
                    case 0: return PneumaticConnectionEnum.FID_Front;
                    case 1: return PneumaticConnectionEnum.FID_Back;
                    case 2: return PneumaticConnectionEnum.FID_Aux1;                   
                    default: return PneumaticConnectionEnum.EM_Undefined;
                }
            }
        }

        /// <summary>
        /// Instrument timebase this detector belongs to, read from the extended configuration; the
        /// same configuration value selects the instrument map passed to every symbol below.
        /// </summary>
        internal override TimebaseLocation InstalledOnTimebase
        {
            get { return ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument; }
        }
        #endregion // end Properties

        /// <summary>
        /// Factory: returns null for an uninstalled detector; otherwise it registers the outlet
        /// with the device manager and builds the subclass matching the type. Each _JR type shares
        /// its base type's class, and unlisted types get Detector_General_Device.
        /// </summary>
        public static DetectorDevice CreateDevice(IDDK ddk,
                                                  GC7890ConfigHelper.DetectorConfig DetectorCfg,
                                                  GC7890ConfigHelper.ChannelInfoConfig[] ChannelInfoConfigList,
                                                  DeviceManager DeviceMgr, string signalSinkIP)
        {
            if (!((GC7890ConfigHelper.ExtendedConfig)DetectorCfg.ExtendedConfiguration).Installed)
            {
                return null;
            }

            // Only Front, Back and Aux1 register an outlet connection; any other location string
            // adds nothing but still yields a device.
            switch (DetectorCfg.ExtendedConfiguration.Location)
            {
                case "Front":
                    DeviceMgr.AvailableOutletConnections.Add(PneumaticConnectionEnum.FID_Front);
                    break;

                case "Back":
                    DeviceMgr.AvailableOutletConnections.Add(PneumaticConnectionEnum.FID_Back);
                    break;
                case "Aux1":
                    DeviceMgr.AvailableOutletConnections.Add(PneumaticConnectionEnum.FID_Aux1);
                    break;
            }

            switch (DetectorCfg.ExtendedConfiguration.TypeID)
            {
                case DeviceTypeID.FID:
                case DeviceTypeID.FID_JR:
                    return new Detector_FxD_Device(ddk, DetectorCfg, ChannelInfoConfigList, DeviceMgr, signalSinkIP);
                case DeviceTypeID.TCD:
                case DeviceTypeID.TCD_JR:
                    return new Detector_TCD_Device(ddk, DetectorCfg, ChannelInfoConfigList, DeviceMgr, signalSinkIP);
                case DeviceTypeID.ECD:
                case DeviceTypeID.ECD_JR:
                    return new Detector_ECD_Device(ddk, DetectorCfg, ChannelInfoConfigList, DeviceMgr, signalSinkIP);
                case DeviceTypeID.NPD:
                case DeviceTypeID.NPD_JR:
                    return new Detector_NPD_Device(ddk, DetectorCfg, ChannelInfoConfigList, DeviceMgr, signalSinkIP);
                default:
                    return new Detector_General_Device(ddk, DetectorCfg, ChannelInfoConfigList, DeviceMgr, signalSinkIP);
            }
        }

        protected List<AuditEntry> m_SocketErrors = new List<AuditEntry>();
        #region Setup
        /// <summary>
        /// Runs before CreateCmSymbols. It resolves the index, opens the data socket and registers
        /// the status handler before any symbol exists; the handler touches m_Channel only after an
        /// AcqOn has set the deferred flag.
        /// </summary>
        protected DetectorDevice(IDDK ddk,
                                 GC7890ConfigHelper.DetectorConfig DetectorCfg,
                                 GC7890ConfigHelper.ChannelInfoConfig[] ChannelInfoConfigList,
                                 DeviceManager DeviceMgr,
                                 string signalSinkIP)
            : base(ddk, DetectorCfg, DeviceMgr)
        {
            m_DetectorIndex = GC7890Client.GC789DetectorInfo.IndexFromLocationStr(DetectorCfg.ExtendedConfiguration.Location);
            m_ChannelInfoConfigList = ChannelInfoConfigList;
            m_sigSourceInfo = new SignalSourceInfo();

            // Make a signal source info package based on the detector index.
            m_sigSourceInfo.P0 = (SignalSourceModuleID)((int?)m_DetectorIndex + 10);
            m_sigSourceInfo.P1 = SignalSourceSubSystemID.SignalSource_Detector;
            m_sigSourceInfo.P2 = SignalSourceSignalID.SignalSource_Undefined;

            // On an unparsable sink address TryParse leaves m_localIPAddress null; OpenDataSocket
            // then does nothing and CallSubscribeToData later returns after an audit message.
            IPAddress.TryParse(signalSinkIP, out m_localIPAddress);
            OpenDataSocket();

            // The status handler captures the run start time needed by the deferred subscription
            // path in OnGCStatusUpdate.
            DeviceManager.StatusManager.OnNewSymbolStatus += new StatusManagerStatusHandler(OnGCStatusUpdate);
        }

        /// <summary>
        /// Builds every symbol in a fixed order. The channel comes first because it becomes
        /// m_DdkDevicePointer, the parent of all the rest; then come flow, temperature, output and
        /// type symbols, and finally the SignalReader. Any exception is traced and returns false,
        /// leaving the symbols made so far in place.
        /// </summary>
        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            DeviceTypeID CfgType = this.Config.ExtendedConfiguration.TypeID;

            if (!base.CreateCmSymbols(ParentDevice)) return false;

            #region Channel
            try
            {
                // Channel value type, 0 to 100000 with 2 digits in the configured channel unit;
                // CreateOutput later copies this range, digits and unit to the Output symbol.
                ITypeDouble D = m_DDK.CreateDouble(0, 100000, 2);
                D.Unit = m_ChannelInfoConfigList[0].ExtendedConfiguration.ChannelUnit;

                m_Channel = CreateChannel(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).DeviceName,
                                          DetectorHelpString,
                                          D,
                                          ((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument);

                m_DdkDevicePointer = m_Channel;
                IAttributeDefinition ad = m_DdkDevicePointer as IAttributeDefinition;
                ad.AddSmall(1055, (Char)m_DetectorIndex);
                ad.AddVoid(1024);

                // The acquisition on/off commands and the data-finished event drive the subscribe
                // and stop path; the two preflight events check the program and extract the
                // per-run settings.
                m_Channel.AcquisitionOnCommand.OnCommand += new CommandEventHandler(OnAcquisitionOnCommand);
                m_Channel.AcquisitionOffCommand.OnCommand += new CommandEventHandler(OnAcquisitionOffCommand);
                m_Channel.OnDataFinished += new DataFinishedEventHandler(OnCeizeAcquisition);
                m_Channel.OnPreflightEnd += new PreflightEventHandler(OnPreflightEnd);
                m_Channel.OnTransferPreflightToRun += new PreflightEventHandler(OnTransferPreflightToRun);

                m_autozeroCmd = m_Channel.CreateCommand("Autozero", (GC7890Driver.Properties.DetectorResources.HID_Autozero));
                m_autozeroCmd.AuditLevel = auditLevel_Details;
                m_Channel.SignalFactorProperty.AuditLevel = auditLevel_AuditTrail;                

                var x = m_Channel.SignalFactorProperty.ValueType as ITypeDouble;
                if (x != null)
                {
                    x.Minimum = 0.00001;
                    x.Maximum = 100000;
                    x.Digits = 5;
                }                
                // The signal factor is the configured channel factor divided by 7680: a channel
                // factor of 7680 gives 1.0, and 3840 gives 0.5.
                m_Channel.SignalFactorProperty.Update((1.0 / 7680) * m_ChannelInfoConfigList[0].ExtendedConfiguration.ChannelFactor);

                // DCR Symbol
                ITypeInt DCR = m_DDK.CreateInt(5, 200);
                // Only these six rates pass CheckDataCollectionValidValue, which iterates
                // LegalValues.
                DCR.LegalValues = new int[] { 5, 10, 20, 50, 100, 200 };
                DCR.Unit = new UnitConversion().PhysUnitName(UnitConversion.PhysUnitEnum.Hertz);

                m_dataCollectionRate = m_Channel.CreateProperty("Data_Collection_Rate", GC7890Driver.Properties.DetectorResources.HID_Data_Collection_Rate,
                                DCR);
                m_dataCollectionRate.Writeable = true;
                m_dataCollectionRate.OnPreflightSetProperty += new SetPropertyEventHandler(OnPreflightSetDataCollectionRateProperty);
                m_dataCollectionRate.OnSetProperty += new SetPropertyEventHandler(OnSetDataCollectionRateProperty);                
                // Starts at 50 Hz; assignment steps in a program change the rate used for the
                // autozero point counts in OnTransferPreflightToRun.
                m_dataCollectionRate.Update(50);
            #endregion

            #region Flow control
                // Gas flow symbols need the EPC module installed; without it the fuel, utility,
                // makeup and combined-flow fields all stay null.
                if (((GC7890ConfigHelper.ExtendedConfig)this.Config.EPCConfig.ExtendedConfiguration).Installed)
                {
                    // FuelFlow and GasType
                    var fuelInfo = FuelGasSymbol(CfgType);
                    if (fuelInfo.HasSymbol)
                    {
                        CreateGasControlSymbols(FuelGasSymbol(CfgType),
                            out m_FuelFlowStruct, out m_FuelFlowNom, out m_FuelFlowVal, out m_FuelFlowCtrl,
                            out m_FuelGasType, out m_FuelGasStatus,
                            Config.ExtendedConfiguration.MinFuel, Config.ExtendedConfiguration.MaxFuel,
                            true, GetFuelGasList(CfgType), false);

                        m_FuelFlowNom.SemanticType = BaseCmSymbol.semanticType.EVENT;
                        m_FuelFlowNom.SetEventInformation(EventType.Ev_Detector_Signal_1_Value_Flow, m_DetectorIndex.Value);
                        // The fuel gas type starts at 1 instead of the 0 set inside
                        // CreateGasControlSymbols.
                        m_FuelGasType.InitialUpdate(1);
                    }

                    var utilInfo = UtilityGasSymbol(CfgType);
                    if (utilInfo.HasSymbol)
                    {
                        CreateGasControlSymbols(UtilityGasSymbol(CfgType),
                            out m_UtilFlowStruct, out m_UtilFlowNom, out m_UtilFlowVal, out m_UtilFlowCtrl,
                            out m_UtilGasType, out m_UtilGasStatus,
                            Config.ExtendedConfiguration.MinUtil, Config.ExtendedConfiguration.MaxUtil,
                            true, GetUtilityGasList(CfgType),  false);

                        m_UtilFlowNom.SemanticType = BaseCmSymbol.semanticType.EVENT;
                        m_UtilFlowNom.SetEventInformation(EventType.Ev_Detector_Signal_2_Value_Flow, m_DetectorIndex.Value);
                    }

                    
                    // Makeup
                    GasSymbolInfo makeupInfo = new GasSymbolInfo("Makeup", "MakeupFlow", GC7890Driver.Properties.DetectorResources.HID_MakeupFlow);
                    // Makeup symbols are created unconditionally here, with the final argument
                    // true making the gas type writeable, unlike the fuel and utility groups.
                    CreateGasControlSymbols(makeupInfo,
                        out m_MakeupFlowStruct, out m_MakeupFlowNom, out m_MakeupFlowVal, out m_MakeupFlowCtrl,
                        out m_MakeupGasType, out m_MakeupGasStatus,
                        Config.ExtendedConfiguration.MinMakeup, Config.ExtendedConfiguration.MaxMakeup,
                        true, GetMakeupGasList(CfgType),  true);

                    m_MakeupFlowNom.SemanticType = BaseCmSymbol.semanticType.EVENT;
                    m_MakeupFlowNom.SetEventInformation(EventType.Ev_Detector_Signal_3_Combined, m_DetectorIndex.Value);

                    // Combined flow depends on a utility symbol existing; the mode symbol is
                    // attached to the makeup nominal with key 0 and to the combined nominal with
                    // key 1.
                    if (utilInfo.HasSymbol)
                    {
                        // CombinedFlow and CombinedFlowMode
                    CreateCombinedFlowSymbols();
                    m_MakeupFlowNom.Attach(new DependendPropertyCallback(m_CombinedFlowMode.OnPropertyCallback), (int)0);
                    m_CombinedFlowNom.Attach(new DependendPropertyCallback(m_CombinedFlowMode.OnPropertyCallback), (int)1);
                    }
                }

                // ColumnFlow Symbol
                CreateColumnFlow();
            #endregion

            #region Connector
                // Temperature symbols are made for every detector, whether or not EPC is
                // installed.
                CreateTemperatureSymbols(out m_TemperatureStruct, out m_TemperatureNom, out m_TemperatureVal, out m_TemperatureCtrl,
                    Config.ExtendedConfiguration.MinTemp, Config.ExtendedConfiguration.MaxTemp);

                // Output reuses the channel's numeric type D, so both share range, digits and
                // unit.
                CreateOutput(D);
                m_DetectorType = CmCommonProperties.CreateTypeProperty(m_DDK, m_DdkDevicePointer, "detector");
                if (m_DetectorType != null)
                    m_DetectorType.Update(DetectorTypeString);

                SetOwner();
            #endregion

                // The reader offset applies the inverse of the signal factor to the configured
                // offset: offset 2 with channel factor 7680 gives 2 * 7680 / 7680 = 2, and with
                // factor 3840 gives 4.
                double offset = m_ChannelInfoConfigList[0].ExtendedConfiguration.ChannelOffset * 7680.0 / m_ChannelInfoConfigList[0].ExtendedConfiguration.ChannelFactor;
                m_reader = new SignalReader(m_Channel, (int)m_DetectorIndex, offset);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine(e.Message);
                return false;
            }
            
            return true;
        }

        #region Symbol creation helpers
        /// <summary>
        /// Help text built from a localized location name and the friendly type name; empty when
        /// the configuration is missing or the index lies outside 0 to 3.
        /// </summary>
        protected string DetectorHelpString
        {
            get
            {
                if (Config != null && Config.ExtendedConfiguration != null)
                {
                    string detectorLoc = "";
                    switch (m_DetectorIndex)
                    {
                        case 0:
                            detectorLoc = GC7890Driver.Properties.DetectorResources.HID_Front;
                            break;
                        case 1:
                            detectorLoc = GC7890Driver.Properties.DetectorResources.HID_Back;
                            break;
                        case 2:
                            detectorLoc = GC7890Driver.Properties.DetectorResources.HID_Aux1;
                            break;
                        case 3:
                            detectorLoc = GC7890Driver.Properties.DetectorResources.HID_Aux2;
                            break;
                        default:
                            return "";
                    }
                    return String.Format(GC7890Driver.Properties.DetectorResources.HID_Detector_F, detectorLoc, DetectorTypeString);
                }

                return "";
            }
        }

        protected string DetectorTypeString
        {
            get
            {
                if (Config != null && Config.ExtendedConfiguration != null)
                {
                    return GC7890DeviceTypeIDHelper.GetFriendlyName(Config.ExtendedConfiguration.TypeID);
                }

                return "";
            }
        }

        /// <summary>
        /// Names one gas group: FlowType forms the instrument path segments, SymbolName the struct
        /// name and HelpText its help. HasSymbol is false when name or help is null or empty, which
        /// CreateGasControlSymbols treats as no group.
        /// </summary>
        internal class GasSymbolInfo
        {
            string m_flowType;
            string m_SymbolName;
            string m_HelpText;

            internal GasSymbolInfo(string flowType, string symbolName, string help)
            {
                m_flowType = flowType;
                m_SymbolName = symbolName;
                m_HelpText = help;
            }

            internal string FlowType { get { return m_flowType; } }
            internal string SymbolName { get { return m_SymbolName; } }
            internal string HelpText { get { return m_HelpText; } }
            internal bool HasSymbol { get { return !string.IsNullOrEmpty(m_SymbolName) && !string.IsNullOrEmpty(m_HelpText); } }
        }
        /// <summary>
        /// Only the FID, NPD and FPD type IDs get an H2Flow fuel group; every other type, including
        /// the _JR variants, gets info with HasSymbol false.
        /// </summary>
        protected GasSymbolInfo FuelGasSymbol(DeviceTypeID typeID)
        {
            if ((typeID == DeviceTypeID.FID) || (typeID == DeviceTypeID.NPD)
            || (typeID == DeviceTypeID.FPD))
                return new GasSymbolInfo("Fuel", "H2Flow", GC7890Driver.Properties.DetectorResources.HID_H2Flow);

            return new GasSymbolInfo(String.Empty, String.Empty, String.Empty);
        }

        /// <summary>
        /// FID, NPD and FPD get an AirFlow utility group and TCD a RefFlow group; other types,
        /// including the _JR variants, get none, which also suppresses the combined-flow symbols.
        /// </summary>
        protected GasSymbolInfo UtilityGasSymbol(DeviceTypeID typeID)
        {
            switch (typeID)
            {
                case DeviceTypeID.FID:                
                case DeviceTypeID.NPD:
                case DeviceTypeID.FPD:
                    return new GasSymbolInfo("Utility", "AirFlow", GC7890Driver.Properties.DetectorResources.HID_AirFlow);
                case DeviceTypeID.TCD:
                    return new GasSymbolInfo("Utility", "RefFlow", GC7890Driver.Properties.DetectorResources.HID_TCD_RefFlow);
                
                default:
                    return new GasSymbolInfo(string.Empty, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Choices for the fuel gas type: FID only H2, TCD and ECD none, and every other type the
        /// full seven-gas list.
        /// </summary>
        protected List<GasID> GetFuelGasList(DeviceTypeID typeID)
        {
            List<GasID> list = new List<GasID>();
            switch (typeID)
            {
                case DeviceTypeID.FID:
                    list.Add(GasID.H2);                    
                    break;
                case DeviceTypeID.TCD:
                    break;
                case DeviceTypeID.ECD:
                    break;
                default:
                    list.Add(GasID.Air);
                    list.Add(GasID.CO2);
                    list.Add(GasID.He);
                    list.Add(GasID.H2);
                    list.Add(GasID.N2);
                    list.Add(GasID.O2);
                    list.Add(GasID.RawNGasA);
                    break;
            }
            return list;
        }

        /// <summary>
        /// Choices for the utility gas type: FID Air, TCD H2, N2 and O2, ECD O2 and He, and all
        /// other types the full seven-gas list.
        /// </summary>
        protected List<GasID> GetUtilityGasList(DeviceTypeID typeID)
        {
            List<GasID> list = new List<GasID>();
            switch (typeID)
            {
                case DeviceTypeID.FID:
                    list.Add(GasID.Air);                    
                    break;
                case DeviceTypeID.TCD:
                    list.Add(GasID.H2);
                    list.Add(GasID.N2);
                    list.Add(GasID.O2);
                    break;
                case DeviceTypeID.ECD:
                    list.Add(GasID.O2);
                    list.Add(GasID.He);                    
                    break;
                default:
                    list.Add(GasID.Air);
                    list.Add(GasID.CO2);
                    list.Add(GasID.He);
                    list.Add(GasID.H2);
                    list.Add(GasID.N2);
                    list.Add(GasID.O2);
                    list.Add(GasID.RawNGasA);
                    break;
            }
            return list;
        }

        /// <summary>
        /// Choices for the makeup gas type: FID N2 and O2, TCD H2, N2 and O2, ECD O2 and He, and
        /// all other types the full seven-gas list.
        /// </summary>
        protected List<GasID> GetMakeupGasList(DeviceTypeID typeID)
        {
            List<GasID> list = new List<GasID>();
            switch (typeID)
            {
                case DeviceTypeID.FID:
                    list.Add(GasID.N2);
                    list.Add(GasID.O2);
                    break;
                case DeviceTypeID.TCD:
                    list.Add(GasID.H2);
                    list.Add(GasID.N2);
                    list.Add(GasID.O2);
                    break;
                case DeviceTypeID.ECD:
                    list.Add(GasID.O2);
                    list.Add(GasID.He);
                    break;
                default:
                    list.Add(GasID.Air);
                    list.Add(GasID.CO2);
                    list.Add(GasID.He);
                    list.Add(GasID.H2);
                    list.Add(GasID.N2);
                    list.Add(GasID.O2);
                    list.Add(GasID.RawNGasA);
                    break;
            }
            return list;
        }

        #region Control Symbols
        /// <summary>
        /// Creates one gas group: a struct with a Nominal method setpoint and a Value status
        /// actual, an optional on/off control, a gas type and a pneumatic status. All outputs start
        /// null and stay null if the info has no symbol or the struct cannot be created, so callers
        /// must null-check them. For index 0 and FlowType Fuel, the nominal binds to
        /// GC_Method.GC.Detector[0].Setpoints.FuelFlow and the value to
        /// GC_Status.Detector[0].EPC.Fuel_Actual.
        /// </summary>
        private void CreateGasControlSymbols(GasSymbolInfo symInfo,
                                             out IStruct strSym,
                                             out CmDoubleSymbol nomSym, out CmDoubleSymbol valSym,
                                             out CmOnOffSymbol ctrlSym,
                                             out CmGasTypeSymbol gasTypeSym, out CmPneumaticStatusEnum gasStateSym,
                                             double min, double max,
                                             bool withCtrl, List<GasID> gasList, bool writeable)
        {
            strSym = null; nomSym = null; valSym = null; ctrlSym = null; gasTypeSym = null; gasStateSym = null;

            if (symInfo == null || !symInfo.HasSymbol)
                return;

            strSym = m_DdkDevicePointer.CreateStruct(symInfo.SymbolName, symInfo.HelpText);
            if (strSym == null) return;

            UnitConversion U = new UnitConversion();
            
            nomSym = new CmDoubleSymbol(m_DDK, strSym, StandardPropertyID.StandardProperty_Nominal, "Nominal",
                GC7890Driver.Properties.DetectorResources.HID_Nominal, min, max, 1, U.PhysUnitName(UnitConversion.PhysUnitEnum.mlPermin), null, null,
                m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            nomSym.CustomizeSymbol("GC_Method.GC.Detector[" + m_DetectorIndex.ToString() + "].Setpoints." + symInfo.FlowType + "Flow",
                "GC_Method.GC.Detector[" + m_DetectorIndex.ToString() + "].Setpoints." + symInfo.FlowType + "Flow");

            nomSym.CustomizeSymbol(true);

            valSym = new CmDoubleSymbol(m_DDK, strSym, StandardPropertyID.StandardProperty_Actual, "Value",
                GC7890Driver.Properties.DetectorResources.HID_Value, min, max, 1, U.PhysUnitName(UnitConversion.PhysUnitEnum.mlPermin), null, null,
                m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            valSym.CustomizeSymbol("GC_Status.Detector[" + m_DetectorIndex.ToString() + "].EPC." + symInfo.FlowType + "_Actual");

            // The struct's default get and set route plain reads to the actual value and writes to
            // the nominal setpoint.
            strSym.DefaultGetProperty = valSym.DoubleProperty;
            strSym.DefaultSetProperty = nomSym.DoubleProperty;
            
            // The control is a sibling symbol under the channel, named for example H2FlowCtrl, not
            // a member of the struct; it binds to Setpoints.<FlowType> and is attached to the
            // nominal with state On.
            if (withCtrl)
            {
                ctrlSym = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, symInfo.SymbolName + "Ctrl", GC7890Driver.Properties.DetectorResources.HID_Ctrl);
                ctrlSym.CustomizeSymbol(true);
                ctrlSym.CustomizeSymbol(auditLevel_Details);
                ctrlSym.CustomizeSymbol("GC_Method.GC.Detector[" + m_DetectorIndex.ToString() + "].Setpoints." + symInfo.FlowType,
                    "GC_Method.GC.Detector[" + m_DetectorIndex.ToString() + "].Setpoints." + symInfo.FlowType);
                nomSym.Attach(new DependendPropertyCallback(ctrlSym.OnPropertyCallback_OnOff), OnOffState.On);
                ctrlSym.InitialUpdate(0);
            }

            gasTypeSym = new CmGasTypeSymbol(m_DDK, m_DdkDevicePointer, null, symInfo.FlowType + "GasType", 
                GC7890Driver.Properties.DetectorResources.HID_GasType, gasList);

            // For index 1 and FlowType Makeup this gives
            // EffectiveConfiguration.Variable.Detector[1].MakeupGas and
            // GC_Config.Variable.Detector[1].MakeupGas.
            string varBaseForEffCfgAndConfig = "Variable.Detector[" + m_DetectorIndex.ToString() + "]." + symInfo.FlowType + "Gas";

            gasTypeSym.CustomizeSymbol("EffectiveConfiguration." + varBaseForEffCfgAndConfig,
                "GC_Config." + varBaseForEffCfgAndConfig);
            gasTypeSym.CustomizeSymbol(auditLevel_Automatic);
            gasTypeSym.CustomizeSymbol(writeable);

            gasStateSym = new CmPneumaticStatusEnum(m_DDK, m_DdkDevicePointer, symInfo.SymbolName + "Status", GC7890Driver.Properties.DetectorResources.HID_GasStatus);
            gasStateSym.CustomizeSymbol(false);
            gasStateSym.CustomizeSymbol(auditLevel_Automatic);
            gasStateSym.CustomizeSymbol("GC_Status.Detector[" + m_DetectorIndex.ToString() + "].EPC." + symInfo.FlowType);

            // Initial values: flows 0.0, gas type and status index 0; CreateCmSymbols overrides
            // the fuel gas type afterwards.
            nomSym.InitialUpdate(0.0);
            valSym.InitialUpdate(0.0);
            gasTypeSym.InitialUpdate(0);
            gasStateSym.InitialUpdate(0);
        }

        /// <summary>
        /// Same layout as a gas group, in Celsius: Nominal binds to Setpoints.Temperature, Value to
        /// Thermal.Actual, TempCtrl to Setpoints.Heater and TempStatus to Thermal.State. Nominal
        /// and Value start at 20.0, and control and status at 0.
        /// </summary>
        private void CreateTemperatureSymbols(out IStruct strSym, out CmDoubleSymbol nomSym, out CmDoubleSymbol valSym, out CmOnOffSymbol ctrlSym,
                                             double min, double max)
        {
            strSym = null;
            nomSym = null;
            valSym = null;
            ctrlSym = null;

            UnitConversion U = new UnitConversion();
            strSym = m_DdkDevicePointer.CreateStruct("Temperature", GC7890Driver.Properties.DetectorResources.HID_Temperature);
            nomSym = new CmDoubleSymbol(m_DDK, strSym, StandardPropertyID.StandardProperty_Nominal, "Nominal",
                GC7890Driver.Properties.DetectorResources.HID_Nominal, min, max, 1, U.PhysUnitName(UnitConversion.PhysUnitEnum.Celsius), null, null,
                m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            nomSym.CustomizeSymbol("GC_Method.GC.Detector[" + m_DetectorIndex.ToString() + "].Setpoints.Temperature", 
                "GC_Method.GC.Detector[" + m_DetectorIndex.ToString() + "].Setpoints.Temperature");
            nomSym.CustomizeSymbol(true);

            valSym = new CmDoubleSymbol(m_DDK, strSym, StandardPropertyID.StandardProperty_Actual, "Value",
                GC7890Driver.Properties.DetectorResources.HID_Value, min, max, 1, U.PhysUnitName(UnitConversion.PhysUnitEnum.Celsius), null, null,
                m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));
            valSym.CustomizeSymbol("GC_Status.Detector[" + m_DetectorIndex.ToString() + "].Thermal.Actual");
            strSym.DefaultGetProperty = valSym.DoubleProperty;
            strSym.DefaultSetProperty = nomSym.DoubleProperty;
            
            // Unlike the gas controls, TempCtrl audits both on demand and per sample.
            ctrlSym = new CmOnOffSymbol(m_DDK, m_DdkDevicePointer, "TempCtrl", GC7890Driver.Properties.DetectorResources.HID_TempCtrl);
            ctrlSym.CustomizeSymbol(true);
            ctrlSym.CustomizeSymbol(auditLevel_Normal);
            ctrlSym.CustomizeSymbol("GC_Method.GC.Detector[" + m_DetectorIndex.ToString() + "].Setpoints.Heater", 
                "GC_Method.GC.Detector[" + m_DetectorIndex.ToString() + "].Setpoints.Heater");
            nomSym.Attach(new DependendPropertyCallback(ctrlSym.OnPropertyCallback_OnOff), OnOffState.On);

            m_tempStatus = new CmTemperatureStatusEnum(m_DDK, m_DdkDevicePointer, "TempStatus", GC7890Driver.Properties.DetectorResources.HID_TempStatus);
            m_tempStatus.CustomizeSymbol(auditLevel_Automatic);
            m_tempStatus.CustomizeSymbol(false);
            m_tempStatus.CustomizeSymbol("GC_Status.Detector[" + m_DetectorIndex.ToString() + "].Thermal.State");

            nomSym.InitialUpdate(20.0);
            valSym.InitialUpdate(20.0);
            ctrlSym.InitialUpdate(0);
            m_tempStatus.InitialUpdate(0);
        }

        /// <summary>
        /// MakeupMode is a bool symbol typed by MakeupMode and bound to
        /// Setpoints.ConstantTotalFlow. The combined nominal binds to the same Setpoints.MakeupFlow
        /// path as the makeup nominal, and CreateCmSymbols attaches the mode symbol to both. The
        /// combined range is 0 to MaxMakeup.
        /// </summary>
        private void CreateCombinedFlowSymbols()
        {
            UnitConversion U = new UnitConversion();

            m_CombinedFlowMode = new CmBoolSymbol(m_DDK, m_DdkDevicePointer, null, "MakeupMode", 
                GC7890Driver.Properties.DetectorResources.HID_MakeupMode, typeof(MakeupMode));

            m_CombinedFlowMode.CustomizeSymbol("GC_Method.GC.Detector[" + m_DetectorIndex.ToString() + "].Setpoints.ConstantTotalFlow", 
                "GC_Method.GC.Detector[" + m_DetectorIndex.ToString() + "].Setpoints.ConstantTotalFlow");
            m_CombinedFlowMode.CustomizeSymbol(true);

            m_CombinedFlowStruct = m_DdkDevicePointer.CreateStruct("CombinedFlow", GC7890Driver.Properties.DetectorResources.HID_CombinedFlow);

            m_CombinedFlowNom = new CmDoubleSymbol(m_DDK, m_CombinedFlowStruct, StandardPropertyID.StandardProperty_Nominal, "Nominal",
                GC7890Driver.Properties.DetectorResources.HID_Nominal, 0, (Double)Config.ExtendedConfiguration.MaxMakeup, 1,
                U.PhysUnitName(UnitConversion.PhysUnitEnum.mlPermin), null, null,
                m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_CombinedFlowNom.CustomizeSymbol("GC_Method.GC.Detector[" + m_DetectorIndex.ToString() + "].Setpoints.MakeupFlow",
                "GC_Method.GC.Detector[" + m_DetectorIndex.ToString() + "].Setpoints.MakeupFlow");

            m_CombinedFlowNom.CustomizeSymbol(true);

            m_CombinedFlowVal = new CmDoubleSymbol(m_DDK, m_CombinedFlowStruct, StandardPropertyID.StandardProperty_Actual, "Value",
                GC7890Driver.Properties.DetectorResources.HID_Value, 0, (Double)Config.ExtendedConfiguration.MaxMakeup, 1,
                U.PhysUnitName(UnitConversion.PhysUnitEnum.mlPermin), null, null,
                m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            // No status path is assigned to the combined actual; OnNewStatus fills it.
            m_CombinedFlowVal.CustomizeSymbol(false);

            m_CombinedFlowStruct.DefaultGetProperty = m_CombinedFlowVal.DoubleProperty;
            m_CombinedFlowStruct.DefaultSetProperty = m_CombinedFlowNom.DoubleProperty;

            m_CombinedFlowMode.InitialUpdate(0);
            m_CombinedFlowNom.InitialUpdate(0.0);
            m_CombinedFlowVal.InitialUpdate(0.0);
        }

        /// <summary>
        /// Column flow is a standalone symbol with 2 digits; its status path is assigned only when
        /// UpdateColumnConnectionInformation names the connected column.
        /// </summary>
        protected void CreateColumnFlow()
        {
            UnitConversion U = new UnitConversion();

            m_ColumnFlow = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "_ColumnFlow", GC7890Driver.Properties.DetectorResources.HID_ColumnFlow,
                Config.ExtendedConfiguration.MinFlow, Config.ExtendedConfiguration.MaxFlow, 2, U.PhysUnitName(UnitConversion.PhysUnitEnum.mlPermin), null, null,
                m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_ColumnFlow.CustomizeSymbol(auditLevel_AuditTrail);
            m_ColumnFlow.InitialUpdate(0.0);

        }

        /// <summary>
        /// Status-only output of the detector with the channel's range, digits and unit, bound to
        /// GC_Status.Detector[n].Output.
        /// </summary>
        private void CreateOutput(ITypeDouble channelType)
        {
            m_Output = new CmDoubleSymbol(m_DDK, m_DdkDevicePointer, null, "Output", GC7890Driver.Properties.DetectorResources.HID_Output,
                channelType.Minimum.Value, channelType.Maximum.Value, channelType.Digits, channelType.Unit, null, null,
                m_DeviceManager.GetInstrumentMap(((GC7890ConfigHelper.ExtendedConfig)Config.ExtendedConfiguration).InstalledOnInstrument));

            m_Output.CustomizeSymbol("GC_Status.Detector[" + m_DetectorIndex.ToString() + "].Output", false);
        }
        #endregion // end Control Symbols
        #endregion

        /// <summary>
        /// Rebinds column flow to GC_Status.ColumnFlow[k]; it needs CreateCmSymbols to have run,
        /// since m_ColumnFlow is created there.
        /// </summary>
        public void UpdateColumnConnectionInformation(int newColumnIndex)
        {
            m_ColumnFlow.CustomizeSymbol("GC_Status.ColumnFlow[" + newColumnIndex.ToString() + "]");
        }
        #region Channel symbol event handler
        /// <summary>
        /// Rate changes are refused with a warning while data is being acquired; otherwise only a
        /// legal non-null value is stored, so 20 is kept while 25 leaves the rate unchanged and
        /// audits an error.
        /// </summary>
        private void OnSetDataCollectionRateProperty(SetPropertyEventArgs args)
        {
            if (!m_acquiringData)
            {
                SetIntPropertyEventArgs sArgs = args as SetIntPropertyEventArgs;
                if (sArgs.NewValue != null)
                {
                    if (CheckDataCollectionValidValue((Int32)sArgs.NewValue))
                        m_dataCollectionRate.Update((Int32)sArgs.NewValue);
                }
            }
            else
                m_Channel.AuditMessage(AuditLevel.Warning,
                                               DetectorResources.ERR_SetDCRDuringAcquisition);
        }

        /// <summary>
        /// Preflight check of rate assignments: it warns in a manual ready check while data is
        /// being acquired and audits an error for any illegal value, but stores nothing.
        /// </summary>
        private void OnPreflightSetDataCollectionRateProperty(SetPropertyEventArgs args)
        {
            if (args.RunContext.IsReadyCheck && args.RunContext.IsManual && m_acquiringData)
            {
                m_Channel.AuditMessage(AuditLevel.Warning,
                                               DetectorResources.ERR_SetDCRDuringAcquisition);
            }
            SetIntPropertyEventArgs sArgs = args as SetIntPropertyEventArgs;
            if (sArgs.NewValue != null)
            {
                CheckDataCollectionValidValue((Int32)sArgs.NewValue);
            }
        }

        /// <summary>
        /// Linear search of the legal values; on failure the error text starts with the rejected
        /// number, for example 25 followed by the resource message.
        /// </summary>
        private bool CheckDataCollectionValidValue(int newVal)
        {
            bool validVal = false;
            foreach (int v in m_dataCollectionRate.DataType.LegalValues)
            {
                if (newVal == v)
                {
                    validVal = true;
                    break;
                }
            }
            if (!validVal)
            {
                m_Channel.AuditMessage(AuditLevel.Error,
                                               newVal.ToString() + DetectorResources.ERR_NoValidDCRValue);
            }
            return validVal;
        }

        /// <summary>
        /// Walks the program steps in order and audits misuse: a second AcqOn, an AcqOff before any
        /// AcqOn in an automated ready check, more than two autozeros, any autozero in a manual
        /// ready check, and a rate assignment inside an acquisition. Steps for other commands and
        /// properties pass without messages.
        /// </summary>
        private void OnPreflightEnd(PreflightEventArgs args)
        {
            if (args == null || args.RunContext == null) return;

            bool acqOnFound = false;
            bool moreThenOneAcqOnPerRun = false;
            int autozeroCount = 0;

            foreach (IProgramStep ps in args.RunContext.ProgramSteps)
            {
                ICommandStep cs = ps as ICommandStep;
                if (cs != null && cs.Command == m_Channel.AcquisitionOnCommand)
                {
                    var x = ps.Retention;
                    acqOnFound = true;
                    if (moreThenOneAcqOnPerRun)
                        m_Channel.AuditMessage(AuditLevel.Warning,
                                               DetectorResources.ERR_OnlyOneAcqOnPerRun);
                    // The flag is set after the first AcqOn, so every later AcqOn warns; AcqOff
                    // does not reset it.
                    moreThenOneAcqOnPerRun = true;
                }
                else if (cs != null && cs.Command == m_Channel.AcquisitionOffCommand)
                {
                    if (!acqOnFound && args.RunContext.IsReadyCheck && !args.RunContext.IsManual)
                        m_Channel.AuditMessage(AuditLevel.Warning,
                                               DetectorResources.ERR_AcqOffBeforeAcqOn);
                    var x = ps.Retention;
                    // AcqOff closes the window, so a later rate assignment in an automated check
                    // no longer warns until the next AcqOn.
                    acqOnFound = false;
                }
                else if (cs != null && cs.Command == m_autozeroCmd)
                {
                    ++autozeroCount;
                    // The third and each further autozero warn; two are accepted.
                    if (autozeroCount > 2)
                        m_Channel.AuditMessage(AuditLevel.Warning,
                                               DetectorResources.ERR_TwoMuchAutozeros);
                    if (args.RunContext.IsReadyCheck && args.RunContext.IsManual)
                        m_Channel.AuditMessage(AuditLevel.Error,
                                               DetectorResources.ERR_NoManualAutozero);
                }
                var psa = ps as IPropertyAssignmentStep;
                if (psa != null && psa.Property == m_dataCollectionRate)
                {
                    // In an automated ready check this flags a rate set while an AcqOn is open; in
                    // a manual ready check it flags a rate set while data is being acquired now.
                    if (((args.RunContext.IsReadyCheck && !args.RunContext.IsManual) && acqOnFound) ||
                        ((args.RunContext.IsReadyCheck && args.RunContext.IsManual) && m_acquiringData))
                        m_Channel.AuditMessage(AuditLevel.Warning,
                                               DetectorResources.ERR_CannotSetDCRDuringAcq);
                }
            }
        }
        #endregion // end Channel symbol event handler
        #endregion // end Setup


        #region Communication
        /// <summary>
        /// Tracks the run start time and completes a deferred AcqOn. CompareExchange atomically
        /// turns the flag from 1 to 0 and reports the old value, so only one status update
        /// subscribes per AcqOn. Always returns true.
        /// </summary>
        private bool OnGCStatusUpdate(object NewStatusObject)
        {
            // Decode general information
            Transaction_HandleGCStatusRequest ths = NewStatusObject as Transaction_HandleGCStatusRequest;
            if (ths != null && ths.GC_Status != null)
            {
                // The start time is captured once per run; later Running statuses keep the first
                // value until a non-running status clears it.
                if ( (ths.GC_Status.RunState == RunStateEnum.Running) && (m_startTimeThisRun == null) && (ths.GC_Status.StartTime != null))
                {
                    // A run has just started; remember its start time for the data subscription.
                    m_startTimeThisRun = ths.GC_Status.StartTime;                    
                }
                else if (ths.GC_Status.RunState != RunStateEnum.Running)
                {
                    m_startTimeThisRun = null;
                }

                if ((ths.GC_Status.RunState == RunStateEnum.Running) && (m_startTimeThisRun != null) && 
                    (Interlocked.CompareExchange(ref m_startAcqOnNewStatus, 0, 1) == 1))
                {
                    m_Channel.AuditMessage(AuditLevel.Details, "Call subcribe to data in status update");
                    // Duration is the stored length cast to UInt32 and then divided by 100: 1250
                    // hundredths gives 12, and null gives 0.
                    CallSubscribeToData(
                        (UInt32) m_dataCollectionRate.Value.Value,
                        m_startTimeThisRun,
                        m_acqDurationThisRun != null ? (UInt32) m_acqDurationThisRun / 100 : 0,
                        m_zeroInfoThisRun);
                    m_acquiringData = true;
                }                                                
            }
            
            return true;
        }

        /// <summary>
        /// Automated runs subscribe at once if the run start time is known, else set the deferred
        /// flag for OnGCStatusUpdate. Manual acquisition subscribes with a new RunningTime as
        /// start. Exceptions are written at Details level and swallowed, leaving m_acquiringData
        /// unchanged.
        /// </summary>
        private void OnAcquisitionOnCommand(CommandEventArgs args)
        {
            try
            {
                m_Channel.AuditMessage(AuditLevel.Details, "Got AcqOn");                
                if (!m_isManualAcq)
                {
                    if (m_startTimeThisRun != null)
                    {
                        CallSubscribeToData(
                            (UInt32)m_dataCollectionRate.Value.Value,
                            m_startTimeThisRun,
                            m_acqDurationThisRun != null ? (UInt32)m_acqDurationThisRun / 100 : 0,
                            m_zeroInfoThisRun);
                        m_acquiringData = true;
                    }
                    else
                    {                        
                        m_Channel.AuditMessage(AuditLevel.Details, "Subscribe to data delayed.");
                        Interlocked.Exchange(ref m_startAcqOnNewStatus, 1);
                    }
                }
                else
                {                    
                    m_Channel.AuditMessage(AuditLevel.Details, "Manual acq.");
                    CallSubscribeToData(
                            (UInt32)m_dataCollectionRate.Value.Value,
                            new RunningTime(),
                            m_acqDurationThisRun != null ? (UInt32)m_acqDurationThisRun / 100 : 0,
                            m_zeroInfoThisRun);
                    m_acquiringData = true;
                }                
            }
            catch (Exception ex)
            {
                m_Channel.AuditMessage(AuditLevel.Details, "AcqOn failed");
                m_Channel.AuditMessage(AuditLevel.Details, ex.ToString());
                m_Channel.AuditMessage(AuditLevel.Details, ex.Message);
                m_Channel.AuditMessage(AuditLevel.Details, ex.StackTrace);
            }
        }

        /// <summary>
        /// Only logs; the reader stops through OnCeizeAcquisition or through the stop callback
        /// passed with the subscribe transaction.
        /// </summary>
        private void OnAcquisitionOffCommand(CommandEventArgs args)
        {
            m_Channel.AuditMessage(AuditLevel.Details, "Got AcqOff");
        }

        /// <summary>
        /// On data finished, stops the reader and clears m_acquiringData, which lets the data
        /// collection rate be changed again.
        /// </summary>
        private void OnCeizeAcquisition(DataFinishedEventArgs args)
        {
            Trace.WriteLine("Got OnCeizeAcq");
            if (m_reader != null)
            {
                m_reader.Stop();                
            }
            m_acquiringData = false;        
        }

        /// <summary>
        /// Runs when a preflighted program becomes a run and resets the deferred flag. For
        /// automated runs it finds the AcqOn and AcqOff retentions, turns autozero steps into data
        /// point indices, and stores duration, first timestamp and zero info for the subscription.
        /// Manual runs only set m_isManualAcq and clear the timestamp.
        /// </summary>
        private void OnTransferPreflightToRun(PreflightEventArgs args)
        {
            Interlocked.Exchange(ref m_startAcqOnNewStatus, 0);
            if (!args.RunContext.IsManual)
            {
                m_isManualAcq = false;
                RetentionTime acqTime = null, offTime = null;
                int? dataCollectionRate = m_dataCollectionRate.Value;
                List<int> zeroIntervals = new List<int>();
                foreach (IProgramStep ps in args.RunContext.ProgramSteps)
                {
                    ICommandStep cs = ps as ICommandStep;

                    if (cs != null && cs.Command == m_Channel.AcquisitionOnCommand)
                    {
                        acqTime = ps.Retention;                        
                    }
                    else if (cs != null && cs.Command == m_Channel.AcquisitionOffCommand)
                    {                        
                        offTime = ps.Retention;
                    }
                    else if (cs != null && cs.Command == m_autozeroCmd)
                    {
                        // An autozero after AcqOn and before AcqOff becomes a point count: AcqOn
                        // at 50, autozero at 150 hundredths and 20 Hz give (100 * 20) / 100 = 20.
                        // Outside that window a 0 is added only while the list is still empty.
                        if (acqTime != null && offTime == null && dataCollectionRate != null)
                        {
                            int intervalHundred = cs.Retention.HundredthSeconds - acqTime.HundredthSeconds;
                            zeroIntervals.Add((intervalHundred * (int)dataCollectionRate) / 100);
                        }
                        else if (zeroIntervals.Count == 0)
                        {
                            zeroIntervals.Add(0);
                        }                        
                    }

                    var psa = ps as IPropertyAssignmentStep;
                    if (psa != null && psa.Property == m_dataCollectionRate)
                    {
                        var psav = psa.Value as IIntPropertyValue;
                        if (psav != null)
                        {
                            if (psav.Value != null)
                            {
                                // A rate assignment affects only the autozero steps that follow it
                                // in step order.
                                dataCollectionRate = psav.Value;
                            }
                        }
                    }                    
                }
                if (acqTime != null && offTime != null)
                {
                    // The duration adds 300 hundredths to the window: AcqOn 50 and AcqOff 1000
                    // give 1250, and the first timestamp is 50 * 10.0 = 500.
                    m_acqDurationThisRun = offTime.HundredthSeconds - acqTime.HundredthSeconds + 300;
                    m_TimeStampOfFirstDataPoint = acqTime.HundredthSeconds * 10.0;
                }
                else
                {
                    m_acqDurationThisRun = null;
                    m_TimeStampOfFirstDataPoint = acqTime != null ? acqTime.HundredthSeconds * 10.0 : (double?)null;
                }
                m_zeroInfoThisRun = new SubscribeToDataRequestZeroInfo();
                // Zero points are sent only when both AcqOn and AcqOff exist; otherwise autozero
                // is off even if autozero steps were found.
                if ((acqTime != null && offTime != null) && zeroIntervals.Count > 0)
                {
                    m_zeroInfoThisRun.Zero = true;                    
                    m_zeroInfoThisRun.ZeroAt = zeroIntervals.ToArray();
                }
                else
                {
                    m_zeroInfoThisRun.Zero = false;                    
                    m_zeroInfoThisRun.ZeroAt = null;
                }
            }
            else
            {
                m_isManualAcq = true;
                m_TimeStampOfFirstDataPoint = null;
            }

            
        }

        /// <summary>
        /// Sends one subscribe request and needs a local IP and a working socket, reopening once if
        /// earlier attempts failed. It fills the request with the data endpoint, start time,
        /// detector module, frequency and zero info, and starts the reader on the socket. It then
        /// posts the transaction with the reader's Stop and PrintServiceAuditMessage as callbacks.
        /// Exceptions are audited at Details level and swallowed.
        /// </summary>
        private void CallSubscribeToData(UInt32 freq, RunningTime startTime, uint duration, SubscribeToDataRequestZeroInfo zeroInfo)
        {
            try
            {
                m_Channel.AuditMessage(AuditLevel.Details,
                    "Subscribe to data called.");
                m_Channel.AuditMessage(AuditLevel.Details,
                    String.Format("freq = {0}, startTime = {1} [s] {2} [ms], duration = {3}", freq, startTime.Seconds, startTime.MicroSeconds
                    ,duration));
                if (m_localIPAddress == null)
                {
                    m_Channel.AuditMessage(AuditLevel.Details,
                        "Could not determine IP address of local host.");
                    return;
                }

                // A failed earlier bind is retried here; if it still fails, the collected errors
                // are audited at their own levels and no request is sent.
                if (HasSocketCreationErrors())
                {
                    OpenDataSocket();
                    if (HasSocketCreationErrors())
                    {
                        ReportSocketErrorsToAuditTrail(m_SocketErrors);
                        return;
                    }
                }

                SubscribeToDataRequest SD = new SubscribeToDataRequest();
                if (SD != null)
                {
                    SD.TargetEndPoint = String.Format("http://{0:s}:{1:d}", m_localIPAddress.ToString(), m_ChannelInfoConfigList[0].ExtendedConfiguration.Port);
                    SD.RunStartTime = startTime;
                    SD.SignalName = "";
                    // swap module to IDs
                    SD.SignalSource = m_sigSourceInfo;
                    // The module ID follows the detector index, with front used for index 0 and
                    // for any other index; sub-system and signal are left undefined, and P3
                    // carries the frequency.
                    switch (m_DetectorIndex)
                    {
                        case 0:
                            SD.SignalSource.P0 = SignalSourceModuleID.FrontDetector;
                            break;
                        case 1:
                            SD.SignalSource.P0 = SignalSourceModuleID.BackDetector;
                            break;
                        case 2:
                            SD.SignalSource.P0 = SignalSourceModuleID.AuxDet1;
                            break;
                        case 3:
                            SD.SignalSource.P0 = SignalSourceModuleID.AuxDet2;
                            break;
                        default:
                            SD.SignalSource.P0 = SignalSourceModuleID.FrontDetector;
                            break;
                    }
                    SD.SignalSource.P1 = SignalSourceSubSystemID.SignalSource_Undefined;
                    SD.SignalSource.P2 = SignalSourceSignalID.SignalSource_Undefined;
                    SD.SignalSource.P3 = freq;


                    SD.StartTime = startTime;
                    SD.TotalTime = 0;
                    SD.TotalTimeSpecified = true;
                    SD.Tag1 = "";
                    m_idxOfThisAcquisition++;
                    SD.Tag2 = "";
                    if (zeroInfo != null)
                    {
                        SD.ZeroInfo = zeroInfo;
                    }
                    else
                    {
                        // A null zeroInfo becomes an explicit request with Zero false.
                        SD.ZeroInfo = new SubscribeToDataRequestZeroInfo();
                        SD.ZeroInfo.Zero = false;
                    }

                    Transaction_SubscribeToData SD_Trans =
                        new Transaction_SubscribeToData(SD,
                                                        m_reader.Stop, PrintServiceAuditMessage);

                    if (SD_Trans != null)
                    {
                        // The reader starts on the socket before the transaction is posted, so it
                        // is already running when the request is sent.
                        if (m_reader != null)
                            m_reader.Start(m_TimeStampOfFirstDataPoint, m_DataSocket);

                        SD_Trans.PostTransaction();

                    }
                }
            }
            catch (Exception ex)
            {
                m_Channel.AuditMessage(AuditLevel.Details, "Subscribe to data failed.");
                m_Channel.AuditMessage(AuditLevel.Details, ex.ToString());
                m_Channel.AuditMessage(AuditLevel.Details, ex.Message);
                m_Channel.AuditMessage(AuditLevel.Details, ex.StackTrace);
            }
        }
        #region Socket helper
        /// <summary>
        /// Creates, binds and listens on a TCP socket for the channel port with a backlog of 1, and
        /// only when an IP is known and no socket exists yet. Success sets m_SocketErrors to null;
        /// failure stores audit entries and closes the half-made socket so the next call starts
        /// over.
        /// </summary>
        private void OpenDataSocket()
        {
            try
            {
                if (m_localIPAddress != null && m_DataSocket == null)
                {
                    m_DataSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
                    if (m_DataSocket != null && m_localIPAddress != null)
                    {
                        EndPoint dataport = new IPEndPoint(m_localIPAddress, m_ChannelInfoConfigList[0].ExtendedConfiguration.Port);
                        m_DataSocket.Bind(dataport);
                        m_DataSocket.Listen(1);
                        m_SocketErrors = null;
                    }
                }
            }
            catch (Exception ex)
            {
                m_SocketErrors = GetExceptionMessages(ex, m_localIPAddress, m_ChannelInfoConfigList[0].ExtendedConfiguration.Port);
                try
                {
                    if (m_DataSocket != null)
                    {
                        m_DataSocket.Close();
                        m_DataSocket = null;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// The configuration cast to DetectorConfig; null if m_Config has another type.
        /// </summary>
        protected GC7890ConfigHelper.DetectorConfig Config
        {
            get
            {
                return m_Config as GC7890ConfigHelper.DetectorConfig;
            }
        }

        /// <summary>
        /// Writes each stored entry at its own level to the device's audit trail; a null list
        /// writes nothing.
        /// </summary>
        private void ReportSocketErrorsToAuditTrail(List<AuditEntry> socketErrors)
        {
            if (socketErrors != null)
            {
                foreach (AuditEntry entry in socketErrors)
                {
                    AuditMessage(entry.Level, entry.Messge);
                }
            }
        }

        /// <summary>
        /// True only for a non-null, non-empty list; the field starts as an empty list and becomes
        /// null after a successful open.
        /// </summary>
        internal bool HasSocketCreationErrors()
        {
            return !(m_SocketErrors == null || m_SocketErrors.Count < 1);
        }

        /// <summary>
        /// The first entry is an Error chosen by the socket error code, or a generic one for
        /// non-socket exceptions. Details entries follow: the error code for socket errors, then
        /// message, source, stack trace and ip:port.
        /// </summary>
        private List<AuditEntry> GetExceptionMessages(Exception ex, IPAddress ip, int port)
        {
            List<AuditEntry> retList = new List<AuditEntry>();

            SocketException SE = ex as SocketException;
            if (SE != null)
            {
                switch (SE.ErrorCode)
                {
                    case 10049: //WSAEADDRNOTAVAIL // Wrong IP!
                        retList.Add(new AuditEntry(AuditLevel.Error, DetectorResources.ERR_WRONG_CM_SERVER_IP));
                        break;
                    case 10048: //WSAEADDRINUSE // Port in use!
                        retList.Add(new AuditEntry(AuditLevel.Error, String.Format(DetectorResources.ERR_PORT_ALREADY_IN_USE, port)));
                        break;
                    default: //General error!
                        retList.Add(new AuditEntry(AuditLevel.Error, DetectorResources.ERR_OPENING_DETECTOR_SOCKET));
                        break;
                }

                retList.Add(new AuditEntry(AuditLevel.Details, "ErrorCode = " + SE.ErrorCode));
            }
            else //General error!
            {
                retList.Add(new AuditEntry(AuditLevel.Error, Properties.Resources.ERR_EXCEPTION_CATCHED));
            }



            retList.Add(new AuditEntry(AuditLevel.Details, ex.Message));
            retList.Add(new AuditEntry(AuditLevel.Details, ex.Source));
            retList.Add(new AuditEntry(AuditLevel.Details, ex.StackTrace));
            retList.Add(new AuditEntry(AuditLevel.Details, ip + ":" + port));
            return retList;
        }

        /// <summary>
        /// Splits long service messages into 500-character audit lines: a 1200-character text gives
        /// lines of 500, 500 and 200.
        /// </summary>
        internal void PrintServiceAuditMessage(string msg)
        {
            while (msg.Length > 500)
            {
                string w = msg.Substring(0, 500);
                m_Channel.AuditMessage(AuditLevel.Details, w);
                msg = msg.Substring(500);
            }
            m_Channel.AuditMessage(AuditLevel.Details, msg);
        }

        #endregion


        #region IDisposable Members
        /// <summary>
        /// Close errors are swallowed and the socket reference is cleared, so a second call skips
        /// the close.
        /// </summary>
        public void Dispose()
        {
            if (m_Channel != null)
            {
                System.Diagnostics.Trace.WriteLine("Dispose Detector " + m_Channel.Name);
            }
            // Dispose stops the reader and closes the data socket.
            if (m_reader != null)
            {
                m_reader.Stop();
            }            
            if (m_DataSocket != null)
            {
                try { m_DataSocket.Close(); } catch { }
                m_DataSocket = null;
            }
        }

        #endregion
        #endregion // end Communication

        #region helper classes   
        /// <summary>
        /// Level and text of one queued audit message; the text field is spelled Messge.
        /// </summary>
        internal struct AuditEntry
        {
            public AuditLevel Level;
            public string Messge;
            public AuditEntry(AuditLevel level, string message)
            {
                Level = level;
                Messge = message;
            }
        }
        #endregion helper classes

        /// <summary>
        /// Recomputes the combined actual as makeup actual plus column flow, treating null as 0, so
        /// 25.0 and 1.5 give 26.5. Skipped when any of the three symbols is missing, for example
        /// when the detector has no utility gas.
        /// </summary>
        internal override void OnNewStatus(Transaction_HandleGCStatusRequest StatusTransaction)
        {
            if (m_MakeupFlowVal != null && m_ColumnFlow != null && m_CombinedFlowVal != null)
            {
                Double makeupFlow = m_MakeupFlowVal.DoubleProperty.Value != null ? (Double)m_MakeupFlowVal.DoubleProperty.Value : 0.0;
                Double columnFlow = m_ColumnFlow.DoubleProperty.Value != null ? (Double)m_ColumnFlow.DoubleProperty.Value : 0.0;
                m_CombinedFlowVal.DoubleProperty.Update(makeupFlow + columnFlow);
            }
        }
        /// <summary>
        /// Retries the socket only if earlier errors exist, then audits any errors still stored;
        /// always returns true.
        /// </summary>
        internal override bool OnConnectionEstablished()
        {
            if (HasSocketCreationErrors())
            {
                OpenDataSocket();
            }
            ReportSocketErrorsToAuditTrail(m_SocketErrors);

            return true;
        }

        /// <summary>
        /// Finds the defined detector at the same location. If it is installed, the type IDs are
        /// compared by name through CheckModelName; otherwise an error is audited and the result is
        /// false. The base comparison result is ANDed in.
        /// </summary>
        public override bool CompareConfig(GC7890ConfigHelper.ConfigManager configManager)
        {
            bool ret = base.CompareConfig(configManager);
            GC7890ConfigHelper.DetectorConfig definedCfg = configManager.GetDetectorConfig().Find(
                delegate(GC7890ConfigHelper.DetectorConfig config) { return Config.ExtendedConfiguration.Location == config.ExtendedConfiguration.Location; });

            if (definedCfg != null && ((GC7890ConfigHelper.ExtendedConfig)definedCfg.ExtendedConfiguration).Installed)
            {
                ret &= GC7890Helper.ConfigCompareHelper.CheckModelName(m_DdkDevicePointer, Config.ExtendedConfiguration.TypeID.ToString(), definedCfg.ExtendedConfiguration.TypeID.ToString(), Properties.Resources.DEVICE);                
            }
            else
            {
                m_DdkDevicePointer.AuditMessage(AuditLevel.Error, Properties.Resources.ERR_DEVICE_NOT_INSTALLED);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Checks each control against its setpoint through Preflighting: temperature always,
        /// makeup and utility only when their controls exist.
        /// </summary>
        public override void PreflightEndSemanticCheck(Mivotor.Torrerix.Symbols.PreflightEventArgs pgmContext)
        {
            base.PreflightEndSemanticCheck(pgmContext);
            Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_TemperatureCtrl.IntProperty, m_TemperatureNom.DoubleProperty);
            if (m_MakeupFlowCtrl != null) Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_MakeupFlowCtrl.IntProperty, m_MakeupFlowNom.DoubleProperty);
            if (m_UtilFlowCtrl != null) Preflighting.ControlSetpointConstraints(m_DdkDevicePointer, pgmContext, m_UtilFlowCtrl.IntProperty, m_UtilFlowNom.DoubleProperty);
        }

        /// <summary>
        /// Gas type properties may be set only in manual mode; groups that were not created are
        /// skipped.
        /// </summary>
        public override void PreflightEndReadyCheck(Mivotor.Torrerix.Symbols.PreflightEventArgs pgmContext)
        {
            base.PreflightEndReadyCheck(pgmContext);
            if (m_FuelGasType != null) Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, pgmContext, m_FuelGasType.IntProperty);
            if (m_MakeupGasType != null) Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, pgmContext, m_MakeupGasType.IntProperty);
            if (m_UtilGasType != null) Preflighting.OnlySettableInManualMode(m_DdkDevicePointer, pgmContext, m_UtilGasType.IntProperty);
        }
    }
}
