using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Common.Symbols.Interfaces;

namespace Mivotor.InstrumentServerInterfaces
{
    /// <summary>
    /// The kind of an audit trail message of an instrument.
    /// </summary>
    public enum AuditTrailMessageCategory
    {
        Standard,
        Acquisition,
        Preparing,
        StartStop,
        Remote,
        Sequence,
        UserInteraction,
        Error,
        Defaults,
        Diagnostic,
        Relays,
        Heartbeat,
        Pressure,
        Status,
        Leak,
        Mode,
        ValveHome,
        ValvePositionChange,
        Rate,
        PumpFlushing,
        Position,
        Center,
        Brightness,
        Autoignite,
        FlameOn,
        FlameOff,
        Heatercontrol,
        Voltage,
        Inlet,
        CapillaryPosition,
        AutomaticConditioning,
        ConductivityReading,
        Theta,
        Scale,
        CellTemperature,
        CellCurrent,
        CellPressure,
        SmartStartupAndShutdown,
        Lamp,
        Temperature,
        Flow,
        Wavelength,
        Injection,
        Suppressor,
        Maintenance,
        RemoteDisable,
        RemotePause
    }

    /// <summary>
    /// A message of an instrument's audit trail as an injection keeps it: what happened when (and at which
    /// retention time), on which device, and for a property change or gradient the property, value and unit.
    /// </summary>
    public class AuditTrailMessage
    {
        public string Id { get; set; }

        public string ResourceId { get; set; }

        public DateTimeOffset Time { get; set; }

        public double? RetentionTime { get; set; }

        public AuditLevel Level { get; set; }

        public AuditTrailMessageCategory Category { get; set; }

        public string Device { get; set; }

        public string Message { get; set; }

        /// <summary>True when the message was written while another run overlapped this one.</summary>
        public bool IsOverlapped { get; set; }

        public string PropertyName { get; set; }

        public string PropertyValue { get; set; }

        public string PropertyUnit { get; set; }

        public double? GradientDuration { get; set; }

        public string GradientEndValue { get; set; }

        public override string ToString()
        {
            return RetentionTime.HasValue
                ? string.Format("{0:0.000} min {1}: {2}", RetentionTime.Value, Device, Message)
                : string.Format("{0} {1}: {2}", Time, Device, Message);
        }
    }
}

namespace Mivotor.Torrerix.Data
{
    /// <summary>
    /// The audit trail messages of an injection's run, in the order they were written.
    /// </summary>
    public class AuditTrailMessageList : List<Mivotor.InstrumentServerInterfaces.AuditTrailMessage>
    {
    }
}
