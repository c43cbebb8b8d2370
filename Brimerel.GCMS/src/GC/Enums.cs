// The GC model's enumerations. The parts spell several members more than one way (driver and
// dialog names); each such spelling is a second name of the same value, the first name is the text. An enum whose
// values a list offers (Enum.GetValues gives one entry per name) keeps one name per value.
using System.ComponentModel;

namespace Brimerel.GCMS.GC
{
    public enum Location
    {
        Front = 0, Back = 1, AuxRight = 2, AuxLeft = 3,
        None = -1, Invalid = -1
    }

    public enum InletLocation
    {
        Front = 0, Back = 1,
        AuxModule1_Front = 2, AuxModule1_Middle = 3, AuxModule1_Rear = 4,
        AuxModule2_Front = 5, AuxModule2_Middle = 6, AuxModule2_Rear = 7,
        Split = Front
    }

    public enum InletType
    {
        None = 0,
        SSL = 1,
        PTV = 2,
        ColdOnColumn = 3
    }

    public enum InletSubtype
    {
        None = 0,
        HeliumConserving = 1, SSLHeliumConserving = 1,
        GasSamplingValve = 2, SSLGasSamplingValve = 2
    }

    public enum DetectorType
    {
        None = 0, FID = 1, TCD = 2, ECD = 3, NPD = 4, FPD = 5
    }

    public enum AuxHeaterType
    {
        None = 0, AUX_HEATER_TYPE_NONE = 0,
        [Description("Aux 1")] AUX1_c = 1, [Description("Aux 2")] AUX2_ez = 2,
        Auxheat1 = 3, Auxheat2 = 4, Auxheat3 = 5, Auxheat4 = 6,
        ColumnOven = 7, ValveOven = 8, HTValveOven = 9, Transfer = 10, FileA = 11, FileB = 12
    }

    public enum CarrierGasType
    {
        He = 0, H2 = 1, N2 = 2, Ar = 3, ArCH = 4,
        Invalid = -1
    }

    public enum MakeupGasType
    {
        None = 0, Nitrogen = 1, Nitrogen_5Percent = 2, LTGN = 3
    }

    public enum PressureUnits
    {
        [Description("kPa")] KPA = 0, [Description("bar")] BAR = 1, [Description("psi")] PSI = 2
    }

    /// <summary>Carrier modes, in the order of the carrier page's mode list.</summary>
    public enum CarrierMode
    {
        ConstantFlow = 0, Flow = 0,
        ConstantPressure = 1, Pressure = 1,
        FlowRamp = 2, RampedFlow = 2,
        PressureRamp = 3, RampedPressure = 3
    }

    public enum SSLMode
    {
        Split = 0, Splitless = 1, Surge = 2
    }

    public enum PTVMode
    {
        Split = 0, Splitless = 1, SplitlessWithSurge = 2,
        PTVSplit = 3, PTVSplitless = 4,
        PTVLargeVolume = 5, LargeVolumeInjection = 5,
        PTVSolventSplit = 6, SolventSplit = 6,
        OnColumn = 7, ValveOff = 8
    }

    public enum PTVPostCycleTempMode
    {
        Off = 0, PostInjection = 1
    }

    public enum PTVCryoCoolStage
    {
        Off = 0, Injection = 1
    }

    public enum LevelSignal
    {
        Inactive = 0, Active = 1, Oscillating = 2,
        Low = Inactive, High = Active, Floating = Oscillating
    }

    public enum EdgeSignal
    {
        LowToHigh = 0, HighToLow = 1
    }

    public enum ValveType
    {
        Unknown = 0,
        /// <summary>A switching valve: turned on or off.</summary>
        Switching = 1,
        /// <summary>A sampling valve: switched for a duration.</summary>
        AirActuatedSampleValve = 2
    }

    public enum CryogenicsType
    {
        None = 0, CO2 = 1, LN2 = 2, CryoBlast = 3, CryoTrap = 4
    }

    public enum TCDCarrierSource
    {
        FrontInlet = 0, BackInlet = 1, Combo = 2,
        AuxCarrierModule1_Pneumatic1 = 3, AuxCarrierModule1_Pneumatic2 = 4, AuxCarrierModule1_Pneumatic3 = 5,
        AuxCarrierModule2_Pneumatic1 = 6, AuxCarrierModule2_Pneumatic2 = 7, AuxCarrierModule2_Pneumatic3 = 8
    }

    public enum ColumnEvalStatus
    {
        Idle = 0, Running, StatusOK, Stopped, Aborted, CannotStart, FlowHigh, FlowLow, PressureNotReached, Timeout
    }

    public enum GCMainStatus
    {
        Unknown = 0, Ready, NotReady, Standby, Maintenance, CryoMaint, Error
    }
}
