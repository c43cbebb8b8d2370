// Stand-in for the data types of the GC 7890's web-service schema (namespace Agilent.Analytical.WS7890.Client): the
// request, response, configuration, method and status classes that the proxy generator writes beside GCDevice.cs
// and GCEvent.cs (part 103). The GC's service description is not here, so each class holds the members that parts
// 103, 047, 046, 040 and 020 use, in code or in the property paths that 040 reads by reflection ("GC_Method.GC.
// Oven.Setpoints.Temperature.InitialValue"). The classes are plain serializable data; the device stand-in in
// stubs/GC7890 serializes the same classes, so both ends agree on the wire.
using System;
using System.Xml.Serialization;

namespace Agilent.Analytical.WS7890.Client
{
    public static class Constants
    {
        /// <summary>XML namespace of the GC's web service and of its data notifications.</summary>
        public const string C_HP7890Namespace = "http://www.agilent.com/schemas/Analytical/Instrument/GC7890/2006/";
    }

    // ---- session, lease and identity ----

    public class GetConnectionContextRequest
    {
        [XmlAttribute] public string ClientName { get; set; }
    }

    /// <summary>Terms of the GC's control lease (not a product licence).</summary>
    [XmlInclude(typeof(LicenseRequest))]
    public class LeaseTerms
    {
        [XmlAttribute] public PrivilegeLevel PrivilegeLevel { get; set; }
        [XmlAttribute] public uint Duration { get; set; }
    }

    public class LicenseRequest : LeaseTerms
    {
        [XmlAttribute] public string RequestorName { get; set; }
    }

    public class RequestLicenseResponse
    {
        [XmlAttribute] public bool OwnershipGranted { get; set; }
        [XmlAttribute] public PrivilegeLevel GrantedLevel { get; set; }
        [XmlAttribute] public string Owner { get; set; }
    }

    public class InstrumentID
    {
        [XmlAttribute] public string Model { get; set; }
        [XmlAttribute] public string SN { get; set; }
        [XmlAttribute] public string FirmwareRevision { get; set; }
        [XmlAttribute] public string HostName { get; set; }
    }

    public class Metadata
    {
        [XmlAttribute] public string WSDLVersion { get; set; }
        [XmlAttribute] public string Description { get; set; }
    }

    public class RebootRequest
    {
        [XmlAttribute] public bool Cold { get; set; }
    }

    public class ConnectDeviceRequest
    {
        [XmlAttribute] public string Address { get; set; }
    }

    public class MountDeviceRequest
    {
        [XmlAttribute] public string Device { get; set; }
    }

    public class ReadinessControl
    {
        [XmlAttribute] public Readiness Readiness { get; set; }
    }

    public class KeyPressedEvent
    {
        [XmlAttribute] public int Key { get; set; }
    }

    public class ContinueInjectionRequest
    {
        [XmlAttribute] public int Injection { get; set; }
    }

    public class ReadDisplayResponse
    {
        [XmlElement("Line")] public string[] Line { get; set; }
    }

    public class LogRequest
    {
        [XmlAttribute] public int MaxEntries { get; set; }
    }

    public class GetLogResponse
    {
        [XmlElement("Entry")] public string[] Entry { get; set; }
    }

    public class GetCPFLabelRequest
    {
        [XmlAttribute] public int Position { get; set; }
    }

    public class GetCPFLabelResponse
    {
        [XmlAttribute] public string Label { get; set; }
    }

    // ---- configuration ----

    public class GC_Configuration
    {
        public FixedConfiguration Fixed { get; set; }
        public VariableConfiguration Variable { get; set; }
    }

    public class FixedConfiguration
    {
        public FirmwareRevisions FWRevision { get; set; }
        public ALSFixedInfo ALS { get; set; }
        [XmlElement("Inlet")] public ModuleFixedInfo[] Inlet { get; set; }
        [XmlElement("Detector")] public ModuleFixedInfo[] Detector { get; set; }
        [XmlAttribute] public string SerialNumber { get; set; }
    }

    public class FirmwareRevisions
    {
        [XmlAttribute] public string GCApplication { get; set; }
    }

    public class ModuleFixedInfo
    {
        [XmlAttribute] public DeviceTypeID TypeID { get; set; }
        [XmlAttribute] public bool Present { get; set; }
    }

    public class ALSFixedInfo
    {
        public ALSControllerInfo Controller { get; set; }
        public ALSInjectorInfo FrontInjector { get; set; }
        public ALSInjectorInfo BackInjector { get; set; }
        public ALSTrayInfo Tray { get; set; }
    }

    public class ALSControllerInfo
    {
        [XmlAttribute] public string Model { get; set; }
        [XmlAttribute] public bool Present { get; set; }
        [XmlAttribute] public string FirmwareRev { get; set; }
    }

    public class ALSInjectorInfo
    {
        [XmlAttribute] public string Model { get; set; }
        [XmlAttribute] public bool Present { get; set; }
        [XmlAttribute] public string FirmwareRev { get; set; }
        [XmlAttribute] public string ManufacturingID { get; set; }
        [XmlAttribute] public int TurretMaxSamples { get; set; }
        [XmlAttribute] public double SyringeVolume { get; set; }
        [XmlAttribute] public bool CompatibleWithTray { get; set; }
        [XmlAttribute] public bool Mounted { get; set; }
    }

    public class ALSTrayInfo
    {
        [XmlAttribute] public string Model { get; set; }
        [XmlAttribute] public bool Present { get; set; }
        [XmlAttribute] public string ManufacturingID { get; set; }
        [XmlAttribute] public int Positions { get; set; }
    }

    public class VariableConfiguration
    {
        [XmlAttribute] public PressureUnitsEnum PressureUnits { get; set; }
        public OvenVariableInfo Oven { get; set; }
        [XmlElement("Inlet")] public InletVariableInfo[] Inlet { get; set; }
        [XmlElement("Column")] public GC_ColumnInfo[] Column { get; set; }
        [XmlElement("Detector")] public DetectorVariableInfo[] Detector { get; set; }
        [XmlElement("APC")] public APCVariableInfo[] APC { get; set; }
        [XmlElement("PCM")] public PCMVariableInfo[] PCM { get; set; }
        [XmlElement("Valve")] public ValveVariableInfo[] Valve { get; set; }
        public ALSVariableInfo ALS { get; set; }
    }

    public class OvenVariableInfo
    {
        [XmlAttribute] public double MaximumTemperature { get; set; }
        [XmlAttribute] public CryoTypeID Cryo { get; set; }
    }

    public class InletVariableInfo
    {
        [XmlAttribute] public GasID Gas { get; set; }
    }

    public class GC_ColumnInfo
    {
        [XmlAttribute] public PneumaticConnectionEnum InletConnection { get; set; }
        [XmlAttribute] public PneumaticConnectionEnum OutletConnection { get; set; }
        [XmlAttribute] public double NominalLength { get; set; }
        [XmlAttribute] public double NominalDiameter { get; set; }
        [XmlAttribute] public double FilmThickness { get; set; }
        [XmlAttribute] public double MaximumTemperature { get; set; }
    }

    public class DetectorVariableInfo
    {
        [XmlAttribute] public double LitOffset { get; set; }
        [XmlAttribute] public double BeadVoltage { get; set; }
        [XmlAttribute] public GasID FuelGas { get; set; }
        [XmlAttribute] public GasID UtilityGas { get; set; }
        [XmlAttribute] public GasID MakeupGas { get; set; }
    }

    public class APCVariableInfo
    {
        [XmlElement("Channel")] public APCChannelVariableInfo[] Channel { get; set; }
    }

    public class APCChannelVariableInfo
    {
        [XmlAttribute] public GasID Gas { get; set; }
    }

    public class PCMVariableInfo
    {
        public PCMChannelVariableInfo ChannelA { get; set; }
        public PCMChannelVariableInfo ChannelB { get; set; }
    }

    public class PCMChannelVariableInfo
    {
        [XmlAttribute] public GasID Gas { get; set; }
        [XmlAttribute] public PressureControlModeID ControlMode { get; set; }
    }

    public class ValveVariableInfo
    {
        [XmlAttribute] public ValveType Type { get; set; }
        [XmlAttribute] public double LoopVolume { get; set; }
    }

    public class ALSVariableInfo
    {
        public ALSInjectorVariableInfo FrontInjector { get; set; }
        public ALSInjectorVariableInfo BackInjector { get; set; }
    }

    public class ALSInjectorVariableInfo
    {
        [XmlAttribute] public double SyringeVolume { get; set; }
        [XmlIgnore] public bool SyringeVolumeSpecified { get; set; }
        [XmlAttribute] public int SolventMode { get; set; }
    }

    // ---- method ----

    public class Method
    {
        public MethodGC GC { get; set; }
        public MethodSampler Sampler { get; set; }
    }

    public class MethodGC
    {
        [XmlAttribute] public double PostRunHoldTime { get; set; }
        public MethodGCOven Oven { get; set; }
        [XmlElement("Inlet")] public MethodGCInlet[] Inlet { get; set; }
        [XmlElement("Column")] public MethodGCColumn[] Column { get; set; }
        [XmlElement("Detector")] public MethodGCDetector[] Detector { get; set; }
        [XmlElement("AuxPressure")] public MethodGCAuxPressure[] AuxPressure { get; set; }
        [XmlElement("PCM")] public MethodGCPCM[] PCM { get; set; }
        [XmlElement("Valve")] public MethodGCValve[] Valve { get; set; }
        /// <summary>Timed events of the run (a valve switch, a flow change ...), sorted by run time.</summary>
        [XmlElement("RuntimeEvent")] public RuntimeEvent[] VolatileRuntimeEvents { get; set; }
    }

    public enum EventType
    {
        EID_PulseState = 0, Ev_Detector_Signal_1_Value_Flow, Ev_Detector_Signal_2_Value_Flow, Ev_Detector_Signal_3_Combined,
        SeptumGasFlow, ValvePos, ValveState,
    }

    /// <summary>One timed event of a run: what (Type) on which module position, when (minutes) and to which value.</summary>
    public class RuntimeEvent
    {
        [XmlAttribute] public EventType Type { get; set; }
        [XmlAttribute] public int Position { get; set; }
        [XmlAttribute] public double RunTime { get; set; }
        [XmlAttribute] public double Value { get; set; }
        [XmlAttribute] public int ModuleMsg { get; set; }
    }

    /// <summary>A setpoint with an optional program: initial value and hold, then ramps to further values.</summary>
    public class RampControl
    {
        [XmlAttribute] public OnOffState State { get; set; }
        [XmlAttribute] public double InitialValue { get; set; }
        [XmlAttribute] public double InitialHoldTime { get; set; }
        [XmlElement("Ramp")] public RampSpec[] Ramp { get; set; }
    }

    public class RampSpec
    {
        [XmlAttribute] public double Rate { get; set; }
        [XmlAttribute] public double Next { get; set; }
        [XmlAttribute] public double HoldTime { get; set; }
    }

    public class MethodGCOven
    {
        public MethodGCOvenSetpoints Setpoints { get; set; }
    }

    public class MethodGCOvenSetpoints
    {
        public RampControl Temperature { get; set; }
        [XmlAttribute] public double EquilibrationTime { get; set; }
        [XmlAttribute] public OnOffState FaultDetection { get; set; }
        [XmlAttribute] public OnOffState QuickCool { get; set; }
        [XmlAttribute] public double Timeout { get; set; }
        [XmlAttribute] public OnOffState TimeoutDetection { get; set; }
        [XmlAttribute] public OnOffState UseCryo { get; set; }
    }

    public class MethodGCInlet
    {
        public MethodGCInletSetpoints Setpoints { get; set; }
    }

    public class MethodGCInletSetpoints
    {
        public RampControl Temperature { get; set; }
        public RampControl Pressure { get; set; }
        [XmlAttribute] public double TotalFlow { get; set; }
        [XmlAttribute] public OnOffState TotalFlowState { get; set; }
        [XmlAttribute] public double SeptumPurgeFlow { get; set; }
        [XmlAttribute] public OnOffState SeptumPurgeState { get; set; }
        [XmlAttribute] public bool SeptumPurgeSwitching { get; set; }
        [XmlAttribute] public PressureControlModeID ControlMode { get; set; }
        [XmlAttribute] public bool COCTrackOven { get; set; }
        public MethodGCInletOperation Operation { get; set; }
        public MethodGCInletGasSaver GasSaver { get; set; }
    }

    public class MethodGCInletOperation
    {
        [XmlAttribute] public int Mode { get; set; }
        [XmlAttribute] public double SplitRatio { get; set; }
        [XmlAttribute] public double PurgeFlow { get; set; }
        [XmlAttribute] public double PurgeTime { get; set; }
        [XmlAttribute] public double PulsePressure { get; set; }
        [XmlAttribute] public double PulseTime { get; set; }
        [XmlAttribute] public double VentFlow { get; set; }
        [XmlAttribute] public double VentPressure { get; set; }
        [XmlAttribute] public double VentTime { get; set; }
        [XmlAttribute] public double VIInjectTime { get; set; }
    }

    public class MethodGCInletGasSaver
    {
        [XmlAttribute] public OnOffState State { get; set; }
        [XmlAttribute] public double Flow { get; set; }
        [XmlAttribute] public double Time { get; set; }
    }

    public class MethodGCColumn
    {
        public MethodGCColumnSetpoints Setpoints { get; set; }
    }

    public class MethodGCColumnSetpoints
    {
        public RampControl Flow { get; set; }
        public RampControl Pressure { get; set; }
        [XmlAttribute] public ColumnFlowModeEnum Mode { get; set; }
    }

    public class MethodGCDetector
    {
        public MethodGCDetectorSetpoints Setpoints { get; set; }
    }

    public enum MethodGCDetectorSetpointsState { Off = 0, On, AdjustOffset }

    public class MethodGCDetectorSetpoints
    {
        [XmlAttribute] public MethodGCDetectorSetpointsState State { get; set; }
        [XmlAttribute] public double Temperature { get; set; }
        [XmlAttribute] public OnOffState Heater { get; set; }
        [XmlAttribute] public OnOffState Electronics { get; set; }
        [XmlAttribute] public OnOffState Flame { get; set; }
        [XmlAttribute] public double FuelFlow { get; set; }
        [XmlAttribute] public OnOffState Fuel { get; set; }
        [XmlAttribute] public double UtilityFlow { get; set; }
        [XmlAttribute] public OnOffState Utility { get; set; }
        [XmlAttribute] public double MakeupFlow { get; set; }
        [XmlAttribute] public OnOffState Makeup { get; set; }
        [XmlAttribute] public bool ConstantTotalFlow { get; set; }
    }

    public class MethodGCAuxPressure
    {
        public RampControl Pressure { get; set; }
    }

    public class MethodGCPCM
    {
        public MethodGCPCMChannelA ChannelA { get; set; }
        public MethodGCAuxPressure ChannelB { get; set; }
    }

    public class MethodGCPCMChannelA
    {
        public MethodGCPCMChannelASetpoints Setpoints { get; set; }
    }

    public class MethodGCPCMChannelASetpoints
    {
        [XmlAttribute] public double Pressure { get; set; }
        [XmlAttribute] public double TotalFlow { get; set; }
        [XmlAttribute] public int Mode { get; set; }
        public MethodGCPCMPneumatics Pneumatics { get; set; }
    }

    public class MethodGCPCMPneumatics
    {
        [XmlAttribute] public OnOffState State { get; set; }
    }

    public class MethodGCValve
    {
        [XmlAttribute] public OnOffState InitialState { get; set; }
        public MethodGCGasSamplingValve GasSamplingValve { get; set; }
        public MethodGCMultipositionValve MultipositionValve { get; set; }
    }

    public class MethodGCGasSamplingValve
    {
        [XmlAttribute] public double LoadTime { get; set; }
        [XmlAttribute] public double InjectTime { get; set; }
    }

    public class MethodGCMultipositionValve
    {
        [XmlAttribute] public int Position { get; set; }
    }

    public class MethodSampler
    {
        public MethodSamplerInjector FrontInjector { get; set; }
        public MethodSamplerInjector BackInjector { get; set; }
        public MethodSamplerTray Tray { get; set; }
    }

    /// <summary>Method of one injector tower: sample draws, washes and pumps, the injection itself.</summary>
    public class MethodSamplerInjector
    {
        [XmlAttribute] public ALSInjModeEnum injmode { get; set; }
        [XmlElement("Sample")] public MethodSamplerStep[] Sample { get; set; }
        public MethodSamplerStep SampleWash { get; set; }
        public MethodSamplerStep SamplePumps { get; set; }
        public MethodSamplerStep PreWashA { get; set; }
        public MethodSamplerStep PreWashB { get; set; }
        public MethodSamplerStep PostWashA { get; set; }
        public MethodSamplerStep PostWashB { get; set; }
        public MethodSamplerInjection Injection { get; set; }
    }

    public class MethodSamplerStep
    {
        [XmlAttribute] public int Reps { get; set; }
        [XmlAttribute] public double Volume { get; set; }
        [XmlAttribute] public double Airgap { get; set; }
        [XmlAttribute] public double DepthOffset { get; set; }
        [XmlAttribute] public double ViscosityDelay { get; set; }
    }

    public class MethodSamplerInjection
    {
        [XmlAttribute] public double PreInjectionDwellTime { get; set; }
        [XmlAttribute] public double PostInjectionDwellTime { get; set; }
        [XmlAttribute] public double DispenseSpeed { get; set; }
        [XmlAttribute] public int LargeVolumeReps { get; set; }
        [XmlAttribute] public double LargeVolumeDelay { get; set; }
    }

    public class MethodSamplerTray
    {
        [XmlAttribute] public bool UseBarcodeReader { get; set; }
        public MethodSamplerTrayMixing Mixing { get; set; }
        public MethodSamplerTrayBCRHeating BCRHeating { get; set; }
    }

    public class MethodSamplerTrayMixing
    {
        [XmlAttribute] public bool Enable { get; set; }
        [XmlAttribute] public int Cycles { get; set; }
        [XmlAttribute] public int Speed { get; set; }
        [XmlAttribute] public double Time { get; set; }
    }

    public class MethodSamplerTrayBCRHeating
    {
        [XmlAttribute] public bool Enable { get; set; }
        [XmlAttribute] public double Setpt { get; set; }
        [XmlAttribute] public double Duration { get; set; }
    }

    // ---- run control ----

    public enum ItemChoiceType1 { none_sampleSourceRule = 0, blankRun, immediate, Position, Turret, SampleSource, valveNumber }

    public enum StartRequestSampleSourceBlankRun { Item1 = 1 }

    public class StartRequest
    {
        [XmlElement("SampleSource")] public StartRequestSampleSource[] SampleSource { get; set; }
        [XmlAttribute] public uint MultipositionValvePosition { get; set; }
        [XmlIgnore] public bool MultipositionValvePositionSpecified { get; set; }
    }

    /// <summary>One sample slot of a start request: what kind of source (ItemElementName) and its number (Item).</summary>
    [XmlInclude(typeof(StartRequestSampleSourceBlankRun))]
    public class StartRequestSampleSource
    {
        public object Item { get; set; }
        [XmlAttribute] public ItemChoiceType1 ItemElementName { get; set; }
    }

    public class SetValveStatusRequestValve
    {
        [XmlAttribute] public int Number { get; set; }
        [XmlAttribute] public OnOffState State { get; set; }
        [XmlAttribute] public int Position { get; set; }
        [XmlIgnore] public bool PositionSpecified { get; set; }
    }

    // ---- status ----

    public class PCMStatus
    {
        [XmlAttribute] public double PressureActual { get; set; }
        [XmlAttribute] public double FlowActual { get; set; }
        [XmlAttribute] public double APC_Channel_Actual { get; set; }
        [XmlAttribute] public PneumaticState State { get; set; }
    }

    public class CounterStatus
    {
        [XmlAttribute] public string Name { get; set; }
        [XmlAttribute] public uint Count { get; set; }
    }

    public class ALSStatus
    {
        [XmlAttribute] public ALSStatusRunState RunState { get; set; }
        /// <summary>The sampler's state when it failed last (040's Sampler reports a change together with FailureCode).</summary>
        [XmlAttribute] public ALSStatusRunState FailureState { get; set; }
        [XmlAttribute] public int FailureCode { get; set; }
        [XmlAttribute] public double BarcodeHeaterActual { get; set; }
        [XmlAttribute] public string FrontBarcode { get; set; }
        [XmlAttribute] public string BackBarcode { get; set; }
        [XmlAttribute] public string TrayBarcode { get; set; }
        [XmlAttribute] public BarcodeStatusEnum FrontBarcodeStatus { get; set; }
        [XmlAttribute] public BarcodeStatusEnum BackBarcodeStatus { get; set; }
        public ALSPrepStatus FrontPrepStatus { get; set; }
        public ALSPrepStatus BackPrepStatus { get; set; }
        public ALSPrepStatus TrayPrepStatus { get; set; }
    }

    public class ALSPrepStatus
    {
        [XmlAttribute] public AlsPrepStateEnum PrepState { get; set; }
        [XmlAttribute] public int PrepFailCode { get; set; }
    }

    /// <summary>One entry of the GC's circular event log in Status.Events.</summary>
    public class EventUnion
    {
        [XmlAttribute] public uint TimeStamp { get; set; }
        [XmlAttribute] public EventNotificationEnum Event { get; set; }
        [XmlElement("WFS", typeof(WFSType))]
        [XmlElement("RunEnded", typeof(EventUnionRunEnded))]
        public object Item { get; set; }
    }

    /// <summary>A warning, fault or shutdown entry: event code (GCEventLogTranslator.Table) and its value.</summary>
    public class WFSType
    {
        [XmlAttribute] public int Event { get; set; }
        [XmlAttribute] public string Value { get; set; }
    }

    public class EventUnionRunEnded
    {
        [XmlAttribute] public bool StopKeyPressed { get; set; }
    }

    // ---- detector data ----

    /// <summary>
    /// One packet of detector samples that the GC pushes to the TargetEndPoint of a SubscribeToData request. The first
    /// packet of a stream carries SignalName and the header attributes; Data holds big-endian Int64 samples.
    /// </summary>
    [XmlRoot(Namespace = Constants.C_HP7890Namespace)]
    public class DataNotification
    {
        public SignalSourceInfo SignalSource { get; set; }
        public RunningTime StartTime { get; set; }
        public RunningTime RunStartTime { get; set; }
        public DataNotificationData Data { get; set; }
        [XmlAttribute] public string SignalName { get; set; }
        [XmlAttribute] public string SystemID { get; set; }
        [XmlAttribute] public string Tag1 { get; set; }
        [XmlAttribute] public string Tag2 { get; set; }
        [XmlAttribute] public int Frequency { get; set; }
        [XmlIgnore] public bool FrequencySpecified { get; set; }
    }

    public class DataNotificationData
    {
        [XmlAttribute] public int Count { get; set; }
        [XmlText(DataType = "base64Binary")] public byte[] Value { get; set; }
    }
}
