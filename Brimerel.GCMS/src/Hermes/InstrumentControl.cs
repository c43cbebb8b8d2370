using System;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>Where a column is installed: between an inlet or an aux carrier channel and a detector.</summary>
    public enum ColumnLocation
    {
        FrontInlet = 0, BackInlet = 1, AuxCarrier1 = 2, AuxCarrier2 = 3
    }

    /// <summary>The installed column as the GC keeps it for its flow calculation.</summary>
    [Serializable]
    public class ColumnInfo
    {
        public ColumnLocation ColumnLocation { get; set; }
        public string ColumnDescription { get; set; }
        public Length ColumnLength { get; set; }
        public Length ColumnID { get; set; }
        /// <summary>The inner diameter the column evaluation measured.</summary>
        public Length MeasuredColumnID { get; set; }
        public Length FilmThickness { get; set; }
        public bool UsePreColumn { get; set; }
        public Length PreColumnLength { get; set; }
        public Length PreColumnID { get; set; }
        public bool UsePostColumn { get; set; }
        public Length PostColumnLength { get; set; }
        public Length PostColumnID { get; set; }
    }

    /// <summary>The settings of an inlet's leak check: hold a pressure for a time, allow a drop.</summary>
    [Serializable]
    public class LeakCheckParams
    {
        public Pressure PressureSetpoint { get; set; }
        public Pressure PressureAllowedDrop { get; set; }
        public TimeSpan Duration { get; set; }
    }

    public enum LeakCheckStatus
    {
        Idle, Waiting, Running, Success, LeakDetected, PressureNotReached, Stopped, CannotStart
    }

    [Serializable]
    public class LeakCheckRunStatus
    {
        public LeakCheckStatus Status { get; set; }
        /// <summary>Null before the inlet reached the pressure.</summary>
        public Pressure? MeasuredPressure { get; set; }
        public TimeSpan RemainingTime { get; set; }
    }

    /// <summary>The zones a maintenance cool-down covers.</summary>
    [Flags]
    public enum MaintenanceCool
    {
        None = 0,
        InletFront = 1 << 0, InletBack = 1 << 1,
        DetectorFront = 1 << 2, DetectorBack = 1 << 3, DetectorAuxRight = 1 << 4, DetectorAuxLeft = 1 << 5,
        AuxControl1 = 1 << 6, AuxControl2 = 1 << 7,
        ValveOven1 = 1 << 8, ValveOven2 = 1 << 9
    }

    /// <summary>The standard items of the maintenance log.</summary>
    public enum MaintenanceItem
    {
        SeptumFront, SeptumBack, LinerFront, LinerBack, Column, DetectorJet, DetectorCollector, GasFilters
    }

    /// <summary>An entry of the maintenance log: a standard item or a custom text, with its time.</summary>
    [Serializable]
    public class MaintenanceEntry
    {
        public DateTime TimeStamp { get; set; }
        public string Description { get; set; }
        public bool IsStandardItem { get; set; }
        public MaintenanceItem StandardItemIndex { get; set; }
        public int CustomItemIndex { get; set; }
    }

    /// <summary>The alarm the GC reports.</summary>
    public enum AlarmCode
    {
        None = 0
    }

    /// <summary>The GC's service readings: modules, versions, network, temperatures.</summary>
    [Serializable]
    public class Diagnostics
    {
        public AlarmCode AlarmCode { get; set; }
        public DateTime ManufactureDate { get; set; }
        public string MainUnitSerialNum { get; set; }
        public string MainUnitVersion { get; set; }
        public string ElectronicsSerialNum { get; set; }
        public string BootloaderVersion { get; set; }
        public string OvenVersion { get; set; }
        public string HMISerialNum { get; set; }
        public string HMIVersion { get; set; }
        public int TotalRuns { get; set; }
        public byte[] MACAddress { get; set; }
        public byte[] IPAddress { get; set; }
        public byte[] IPSubnetMask { get; set; }
        public byte[] GatewayIPAddress { get; set; }
        public int DataSystemTCPPort { get; set; }
        public int BootloaderTCPPort { get; set; }
        public int TelnetTCPPort { get; set; }
        public Voltage MainVoltageActual { get; set; }
        public Voltage MainVoltageDesign { get; set; }
        public Pressure AmbientPressure { get; set; }
        public Temperature ElectronicsTemperature { get; set; }
        public bool OvenDoorOpen { get; set; }
        public double OvenPowerLevel { get; set; }
        public double ExhaustOpenLevel { get; set; }
        /// <summary>Per inlet position: the kind (as <see cref="GC.InletType"/> and <see cref="GC.InletSubtype"/> numbers).</summary>
        public int[] InletType { get; set; }
        public int[] InletSubtype { get; set; }
        public string[] InletSerialNum { get; set; }
        public string[] InletVersion { get; set; }
        public Temperature[] InletManifoldTemperature { get; set; }
        public DetectorType[] DetectorType { get; set; }
        public string[] DetectorSerialNum { get; set; }
        public string[] DetectorVersion { get; set; }
        public Temperature[] DetectorManifoldTemperature { get; set; }
        public bool HasAuxControl { get; set; }
        public string AuxControlSerialNum { get; set; }
        public string AuxControlVersion { get; set; }
        public bool HasValveOven { get; set; }
        public string ValveOvenSerialNum { get; set; }
        public string ValveOvenVersion { get; set; }
        public bool HasAuxCarrier1 { get; set; }
        public string AuxCarrier1SerialNum { get; set; }
        public string AuxCarrier1Version { get; set; }
        public bool HasAuxCarrier2 { get; set; }
        public string AuxCarrier2SerialNum { get; set; }
        public string AuxCarrier2Version { get; set; }
    }

    /// <summary>What a run-log entry records.</summary>
    public enum RunLogCode
    {
        Unknown = -1, RunStarted = 0, RunEnded, SetpointChanged, Event
    }

    /// <summary>An entry of the GC's run log: what happened when.</summary>
    [Serializable]
    public abstract class RunLogEntry
    {
        public RunLogCode Code { get; set; }
        public TimeSpan RunTime { get; set; }
    }

    [Serializable]
    public class RunLogEvent : RunLogEntry
    {
    }

    /// <summary>A setting that changed during the run, from <see cref="Old"/> to <see cref="New"/>.</summary>
    [Serializable]
    public abstract class RunLogChange<T> : RunLogEntry
    {
        public T Old { get; set; }
        public T New { get; set; }
    }

    [Serializable]
    public class RunLogBoolean : RunLogChange<bool> { }

    [Serializable]
    public class RunLogInteger : RunLogChange<int> { }

    [Serializable]
    public class RunLogTemperature : RunLogChange<Temperature> { }

    [Serializable]
    public class RunLogPressure : RunLogChange<Pressure> { }

    [Serializable]
    public class RunLogFlow : RunLogChange<VolumeFlow> { }

    [Serializable]
    public class RunLogTime : RunLogChange<TimeSpan> { }

    [Serializable]
    public class RunLogCurrent : RunLogChange<Current>
    {
        /// <summary>The detector whose current changed (an NPD source current in A, an ECD reference current in nA).</summary>
        public DetectorType DetectorType { get; set; }
    }

    [Serializable]
    public class RunLogVoltage : RunLogChange<Voltage> { }

    [Serializable]
    public class RunLogPulseTime : RunLogEntry
    {
        public double OldMicroseconds { get; set; }
        public double NewMicroseconds { get; set; }
    }
}
