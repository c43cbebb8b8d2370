using Mivotor.Torrerix.ASE350Common;

namespace Mivotor.Torrerix.ASE350Driver
{
    /// <summary>What the driver does when the module reports an error.</summary>
    public enum ErrorResponse
    {
        Ignore,
        Warning,
        AbortInjection,
        AbortBatch,
    }

    /// <summary>Error byte of a module reply that refuses a command.</summary>
    public enum ErrorInResponse : byte
    {
        InvalidParameter = 1,
        UnknownCommand,
        ModuleInDirectControl,
        DiagnosticIsRunning,
        CalibrationIsRunning,
        CRCChecksumFailed,
        ResynchronizationOccurred,
        CommunicationBufferOverflowed,
        HardwareNotInstalled,
    }

    /// <summary>Bits of the module's extra error code.</summary>
    public enum ErrorCode : short
    {
        NoError = 0,
        RinseBothBottleMissingOrFull = 1,
        ManualStop = 2,
    }

    /// <summary>Extraction modes, in the order of the method's mode symbol.</summary>
    public enum ExtractMode
    {
        Standard,
        Flow,
        Pressure,
        FixedVolume,
        Gradient,
        Rinse,
        ExtractionFilter,
    }

    /// <summary>Extraction states in run order, Abort to Finished, then the error states.</summary>
    public enum ExtractStatus
    {
        Abort,
        Idle,
        CheckTrayType,
        SafetyCheck,
        PrerinseCell,
        OvenWait,
        LoadBottleVial,
        LoadCell,
        RunningMethod,
        UnloadBottleVial,
        UnloadCell,
        Rinse,
        Finished,
        VialFullError,
        PowerupCellInOvenError,
    }

    /// <summary>Extraction state as the rinse controller names it.</summary>
    public enum Xstate
    {
        Idle = ExtractStatus.Idle,
    }

    /// <summary>Method states in run order, Abort to Finished.</summary>
    public enum MethodStatus
    {
        Abort,
        Idle,
        HeatOven,
        PreheatCell,
        FillCell,
        HeatingCell,
        Static,
        Rinse,
        Purge,
        PressureRelief,
        Finished,
        NoRinse,
    }

    /// <summary>Rinse states in run order.</summary>
    public enum AmpRinseState
    {
        Abort,
        Idle,
        SafetyCheck,
        LoadingTube,
        LoadingRinseBottle,
        Flushing,
        Purging,
        Relieving,
        UnloadingBottle,
        UnloadingTube,
        Finished,
        NoTray,
    }

    /// <summary>Rinse state in which an extraction may start.</summary>
    public enum RinseStatus
    {
        RinseStable = AmpRinseState.Idle,
    }

    /// <summary>Cell sizes, as the method's cell size symbol counts them.</summary>
    public enum Cell
    {
        Size1mL,
        Size5mL,
        Size10mL,
        Size22mL,
        Size34mL,
        Size66mL,
        Size100mL,
    }

    /// <summary>What the module detects in the oven: no cell, a cell of a size (cell size + 1), or the auto seal.</summary>
    public enum CellDetectionStatus
    {
        NotFound,
        Cell1mL,
        Cell5mL,
        Cell10mL,
        Cell22mL,
        Cell34mL,
        Cell66mL,
        Cell100mL,
        AutoSealOpen,
        AutoSealBusy,
    }

    public enum ModuleOperatingModeType : short
    {
        Control,
        Diagnostic,
        Calibration,
    }

    public enum DigitalControl : short
    {
        Close,
        Open,
    }

    public enum HighHydrocarbonFaultAbortBypass
    {
        Disabled,
        Enabled,
    }

    public enum StaticValveState { Off }

    public enum ReliefValveState { Off }

    public enum PurgeValveState { Off }

    public enum PrimeValveState { Off }

    public enum PreheatPurgeValveState { Closed }

    public enum BypassHeatupState { Bypassed = 1 }

    /// <summary>Registers of the instrument simulation that stand for module settings.</summary>
    public enum SimCommand : ushort
    {
        SetN83 = CommandId.SetCellPosition,
        SetN84 = CommandId.SetVialPosition,
        SetN88 = 0x88,
        SetN8C = CommandId.SetPlateHeaterMode,
        SetN8D = CommandId.SetPlateHeaterTemperatureSetPoint,
        SetN93 = CommandId.SetCellHeaterMode,
        SetN94 = CommandId.SetCellHeaterTemperatureSetPoint,
    }

    /// <summary>Reads of the rinse controller.</summary>
    public enum AmpReadXCommand : ushort
    {
        ReadRinseSolventARatio = CommandId.GetRinseSolventARatio,
        ReadRinseSolventBRatio = CommandId.GetRinseSolventBRatio,
        ReadRinseSolventCRatio = CommandId.GetRinseSolventCRatio,
        ReadRinseState = CommandId.GetRinseState,
        ReadRinseStepElapsedTime = 0x200,
        ReadRinseTotalElapsedTime,
        ReadRinseTotalVolume,
    }

    /// <summary>Writes of the rinse controller.</summary>
    public enum AmpWriteIntCommand : ushort
    {
        AbortExtraction = CommandId.SetMethodExtractionAbort,
        AbortRinse = CommandId.SetMethodRinsingAbort,
    }

    public enum AmpWriteIntCommandValue : short
    {
        On = 1,
    }

    /// <summary>Reply lengths of the system air pressure calibration reads (value and date).</summary>
    public enum MessageLength : uint
    {
        GetSystemAirPressureSlope = Define.CalibrationStructureSize,
        GetSystemAirPressureFactorySlope = Define.CalibrationStructureSize,
        GetSystemAirPressureOffset = Define.CalibrationStructureSize,
        GetSystemAirPressureFactoryOffset = Define.CalibrationStructureSize,
    }

    /// <summary>Solvent pump of the module.</summary>
    public static class PumpControl
    {
        /// <summary>Reads of the solvent selection.</summary>
        public enum TransmitCommand : ushort
        {
            CurrentSovlentARatioRequest = 0x210,
            CurrentSovlentBRatioRequest,
            CurrentSovlentCRatioRequest,
            SolventAGradientStartRequest,
            SolventBGradientStartRequest,
            SolventCGradientStartRequest,
            SolventAGradientEndRequest,
            SolventBGradientEndRequest,
            SolventCGradientEndRequest,
            FixedExtractionVolume = CommandId.GetFixedExtractionVolume,
        }
    }

    /// <summary>Kind of a frame, in the upper bits of its command id: firmware download and boot frames are system commands.</summary>
    internal enum Action : byte
    {
        SystemCommand = 3,
    }
}
