/*
 * Plain data classes for the live GC state: a main status, what the GC waits for, run timing, and
 * temperatures for the oven, inlets, detectors and aux zones. Single TemperatureStatus members are
 * created with their owner, so they are never null on a new object. The arrays stay null until
 * whoever fills the status assigns them.
 */
using System;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>What keeps a ready GC waiting.</summary>
    public enum WaitStatus
    {
        Oven, Inlet, Detector, AuxTemperature, Carrier, ExternalDevice
    }

    public enum DetectorState
    {
        Off, On, Igniting, Error
    }

    /// <summary>A heated zone as the GC reports it.</summary>
    [Serializable]
    public class TemperatureStatus
    {
        public bool IsOn { get; set; }
        public Temperature Setpoint { get; set; }
        public Temperature Actual { get; set; }
    }

    [Serializable]
    public class InletStatus
    {
        public TemperatureStatus Temperature { get; set; } = new TemperatureStatus();
    }

    [Serializable]
    public class DetectorStatus
    {
        public DetectorState State { get; set; }
        public double SignalLevel { get; set; }
        public TemperatureStatus Temperature { get; set; } = new TemperatureStatus();
        /// <summary>
        /// Every detector gets a cell temperature object, whatever its type.
        /// </summary>
        public TemperatureStatus CellTemperature { get; set; } = new TemperatureStatus();
    }

    /// <summary>The live status of the GC.</summary>
    [Serializable]
    public class HermesStatus
    {
        public bool IsConnected { get; set; }
        public bool IsConfigMismatch { get; set; }
        public GCMainStatus MainStatus { get; set; }
        /// <summary>
        /// Several reasons can hold at once, hence an array rather than a single value.
        /// </summary>
        public WaitStatus[] WaitStatus { get; set; }
        public TimeSpan ElapsedTime { get; set; }
        public TimeSpan RemainingTime { get; set; }
        public TemperatureStatus OvenTemperature { get; set; } = new TemperatureStatus();
        public InletStatus[] Inlets { get; set; }
        public DetectorStatus[] Detectors { get; set; }
        public TemperatureStatus[] AuxTemperatures { get; set; }
    }
}
