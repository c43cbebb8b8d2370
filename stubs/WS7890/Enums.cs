// Stand-in for the enumerations of the GC 7890's web-service schema (namespace Agilent.Analytical.WS7890.Client): the
// schema file that the proxy generator writes beside GCDevice.cs is not here. Written from their use in parts 103,
// 047, 046, 040 and 020 (and WS7890.InstData.InjOperationMode). Where the parts spell one member two ways
// (PneumaticConnectionEnum AUX_PRESSURE_1 / AuxEPC_1 ...) the second spelling is an alias with the same value; aliases
// are [XmlIgnore] so that each value has one name on the wire (the schema spelling used by part 103). GasID has none:
// 103 converts gases by name, so 040's callers use the schema spelling (H2, He, N2, O2).
using System.Xml.Serialization;

namespace Agilent.Analytical.WS7890.Client
{
    public enum GasID
    {
        // 103's GC7890Converter scans 0..7 by name.
        UNKNOWN = 0, Air = 1, Ar = 2, ArMe = 3, H2 = 4, He = 5, N2 = 6, O2 = 7,
        CO2 = 8, CustomGas = 9, GasID_He_Argon_SFM65 = 10, GasID_Neon = 11, GasID_Xenon = 12, RawNGasA = 13,
        NoGasBlock = 14, NotInstalled = 15, GC = 16,
    }

    public enum PneumaticConnectionEnum
    {
        // 040 ColumnDevice: 1/2 are the front/back inlet, the PCM channels A start at 6, the aux EPC channels at 12.
        UNKNOWN = 0, FRONT_INLET = 1, BACK_INLET = 2, FRONT_DETECTOR = 3, BACK_DETECTOR = 4, THIRD_DETECTOR = 5,
        PCM_A_CHANNEL_A = 6, PCM_B_CHANNEL_A = 7, PCM_C_CHANNEL_A = 8, PCM_A_CHANNEL_B = 9, PCM_B_CHANNEL_B = 10, PCM_C_CHANNEL_B = 11,
        AUX_PRESSURE_1 = 12, AUX_PRESSURE_2 = 13, AUX_PRESSURE_3 = 14, AUX_PRESSURE_4 = 15, AUX_PRESSURE_5 = 16,
        AUX_PRESSURE_6 = 17, AUX_PRESSURE_7 = 18, AUX_PRESSURE_8 = 19, AUX_PRESSURE_9 = 20,
        END_TO_END_1 = 21, END_TO_END_2 = 22, END_TO_END_3 = 23, END_TO_END_4 = 24,
        VACUUM = 25, AED = 26, NONE = 27, UNUSED = 28,
        Valve_1 = 29, Valve_2 = 30, Valve_3 = 31, Valve_4 = 32, Valve_5 = 33, Valve_6 = 34,
        [XmlIgnore] UNDEFINED = UNKNOWN, [XmlIgnore] EM_Undefined = UNKNOWN, [XmlIgnore] NotInstalled = NONE,
        [XmlIgnore] Front = FRONT_INLET, [XmlIgnore] Back = BACK_INLET,
        [XmlIgnore] FrontDetector = FRONT_DETECTOR, [XmlIgnore] BackDetector = BACK_DETECTOR,
        [XmlIgnore] FID_Front = FRONT_DETECTOR, [XmlIgnore] FID_Back = BACK_DETECTOR, [XmlIgnore] FID_Aux1 = THIRD_DETECTOR,
        [XmlIgnore] JET = FRONT_DETECTOR, [XmlIgnore] MSD = VACUUM,
        [XmlIgnore] EPC_INT_FILTER_PNEUMATIC1 = PCM_A_CHANNEL_A, [XmlIgnore] EPC_INT_FILTER_PNEUMATIC2 = PCM_B_CHANNEL_A,
        [XmlIgnore] EPC_INT_FILTER_PNEUMATIC3 = PCM_C_CHANNEL_A, [XmlIgnore] EPC_INT_FILTER_PNEUMATIC1_AUX = PCM_A_CHANNEL_B,
        [XmlIgnore] EPC_INT_FILTER_PNEUMATIC2_AUX = PCM_B_CHANNEL_B, [XmlIgnore] EPC_INT_FILTER_PNEUMATIC3_AUX = PCM_C_CHANNEL_B,
        [XmlIgnore] AuxEPC_1 = AUX_PRESSURE_1,
        [XmlIgnore] AUXEPC1 = AUX_PRESSURE_1, [XmlIgnore] AUXEPC2 = AUX_PRESSURE_2, [XmlIgnore] AUXEPC3 = AUX_PRESSURE_3,
        [XmlIgnore] AUXEPC4 = AUX_PRESSURE_4, [XmlIgnore] AUXEPC5 = AUX_PRESSURE_5, [XmlIgnore] AUXEPC6 = AUX_PRESSURE_6,
        [XmlIgnore] AUXEPC7 = AUX_PRESSURE_7, [XmlIgnore] AUXEPC8 = AUX_PRESSURE_8, [XmlIgnore] AUXEPC9 = AUX_PRESSURE_9,
        [XmlIgnore] Aux_10 = END_TO_END_1, [XmlIgnore] Aux_11 = END_TO_END_2, [XmlIgnore] Aux_12 = END_TO_END_3, [XmlIgnore] Aux_13 = END_TO_END_4,
    }

    public enum DeviceTypeID
    {
        // 103's GC7890Converter scans 0..29 by name.
        UNKNOWN = 0, OTHER, FID, FID_EPC, FPD, FPD_EPC, NPD, NPD_EPC, TCD, TCD_EPC, ECD, ECD_EPC,
        COC, SS, SS_100, SS_150, PP, PTV, VI, PTV2, PCM, MMI, AuxEPC, FPD2, PFPD, NPDB, FS, Jet,
        FID_JR, NPD_JR, TCD_JR, ECD_JR,
    }

    public enum ValveType
    {
        UNKNOWN = 0, NONE, GAS_SAMPLING, SWITCH, MULTIPOSITION, REMOTE_START, OTHER,
        TwoPosition, TenPort, SixPort, SixPortExternal, UniBody, Isothermal, Flexible,
        [XmlIgnore] Unknown = UNKNOWN, [XmlIgnore] Injection = GAS_SAMPLING, [XmlIgnore] SwitchingValve = SWITCH,
        [XmlIgnore] Column = SWITCH,
    }

    public enum PressureControlModeID
    {
        UNKNOWN = 0, FORWARD_PRESSURE, FORWARD_FLOW, BACK_PRESSURE, PressureMode_PressurePlusFlow,
        [XmlIgnore] ConstantPressure = FORWARD_PRESSURE, [XmlIgnore] PressureMode_ConstPressure = FORWARD_PRESSURE,
        [XmlIgnore] ConstantFlow = FORWARD_FLOW,
    }

    public enum PressureUnitsEnum { UNKNOWN = 0, PSI, KPA, BAR }

    public enum OnOffState
    {
        // 103's GC7890Converter: 0 unknown, 1 off, 2 on.
        UNKNOWN = 0, OFF = 1, ON = 2,
        [XmlIgnore] Off = OFF, [XmlIgnore] On = ON, [XmlIgnore] on = ON, [XmlIgnore] OnOff_On = ON, [XmlIgnore] Set = ON,
    }

    public enum PneumaticState { Off = 0, Ready, NotReady, Ramping, Shutdown, Fault, Unknown }

    public enum ThermalZoneState { Off = 0, Ready, NotReady, Fault, Unknown }

    public enum DetectorSignalStatusEnum { Off = 0, Ready, NotReady, Igniting, FlameOut, Fault, Unknown }

    public enum Readiness
    {
        // 040's MainDevice starts its Readiness symbol at 3: not known yet.
        notReady = 0, ready = 1, InjectionComplete = 2, unknown = 3,
        [XmlIgnore] Ready = ready,
    }

    public enum RunStateEnum
    {
        unknown = 0, idle, notReady, preRun, sequenceOrMethodRun, postRun,
        [XmlIgnore] Idle = idle, [XmlIgnore] GCReady = idle, [XmlIgnore] ReadyGreen = idle, [XmlIgnore] SequenceReady = idle,
        [XmlIgnore] NotReady = notReady, [XmlIgnore] Running = sequenceOrMethodRun,
    }

    public enum ALSStatusRunState
    {
        unknown = 0, Idle, waitingForPermitToAdvance, busy,
        [XmlIgnore] Ready = Idle,
    }

    public enum AlsPrepStateEnum { Idle = 0, Executing, Done, Failed }

    public enum EventNotificationEnum { None = 0, Warn, Fault, ShutDown, RunEnded }

    public enum KeyboardLockModeEnum { Released = 0, Locked }

    public enum DisplayModeEnum { Normal = 0, Overwrite }

    public enum PrivilegeLevel
    {
        // The GC's control lease (not a product licence): observers watch, a writer owns the GC.
        Unknown = 0, Observer = 1, Write = 2,
        [XmlIgnore] User = Observer, [XmlIgnore] Owner = Write, [XmlIgnore] Ownership = Write,
    }

    public enum InjectorPositionID { Front = 0, Back = 1 }

    public enum InletPositionID { Front = 0, Back = 1 }

    public enum NumberOfStops { UNKNOWN = 0, SixStop = 1, SeventyStop = 2 }

    public enum CryoTypeID { UNKNOWN = 0, NONE, N2, CO2, AIR }

    public enum SignalSourceModuleID
    {
        // 040 DetectorDevice: detector index + 10.
        Undefined = 0, FrontDetector = 10, BackDetector = 11, AuxDet1 = 12, AuxDet2 = 13,
    }

    public enum SignalSourceSubSystemID { SignalSource_Undefined = 0, SignalSource_Detector = 1 }

    public enum SignalSourceSignalID { SignalSource_Undefined = 0 }

    public enum ALSInjModeEnum
    {
        // 040 Injector_7650A: index 0 normal, 1 and 2 the layered modes, 3 large-volume injection.
        MODE_NORMAL = 0, MODE_PREINJ2 = 1, MODE_PREINJ2PREINJ3 = 2, MODE_LVI = 3,
        [XmlIgnore] Normal = MODE_NORMAL, [XmlIgnore] Layer_2 = MODE_PREINJ2, [XmlIgnore] Layer_3 = MODE_PREINJ2PREINJ3,
        [XmlIgnore] LVI = MODE_LVI,
    }

    public enum BarcodeStatusEnum
    {
        Barcode_OK = 0, Barcode_NoRead, Barcode_Mismatch, Barcode_NoReader, Barcode_NoTrayPresentCompatible,
    }

    /// <summary>Kind of a sample-data block; 040 sends the gas-sampling kind.</summary>
    public enum SampleDataType { LiquidType = 0, GasType = 1 }

    /// <summary>Flow mode of a column (MethodGCColumnSetpoints.Mode): constant or programmed, pressure- or flow-led.</summary>
    public enum ColumnFlowModeEnum { None = 0, Constant, ConstantEPC, Ramp, RampEPC }

    /// <summary>Control mode of a PCM inlet; the same numbers as PressureControlModeID's forward pressure and flow.</summary>
    public enum ControlMode { Pressure_nit = 1, Flow = 2 }

    /// <summary>Operation modes of a multimode inlet (MethodGCInletOperation.Mode).</summary>
    public enum MMIMode { Split = 0, Splitless, PulsedSplit, PulsedSplitless, SolventVent, DirectInjection }

    /// <summary>Module types of inlets that 040 names by their own type (the numbers of its InletType: Multimode 8, Pcm7890 9).</summary>
    public enum GCModuleTypeID { MMI = 8, PCM = 9 }

    /// <summary>Result code of a sampler preparation step.</summary>
    public enum ErrorCodeEnum { NoError = 0 }
}

namespace Agilent.Analytical.WS7890.InstData
{
    /// <summary>Operation modes of a split/splitless or PTV inlet (MethodGCInletOperation.Mode).</summary>
    public enum InjOperationMode
    {
        InjMode_Split = 0, InjMode_SplitLess = 1, InjMode_PulsedSplit = 2, InjMode_PulsedSplitLess = 3, InjMode_VentExit = 4,
    }
}
