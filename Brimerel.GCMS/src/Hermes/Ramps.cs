/*
 * Describes one segment of a temperature, pressure or volume-flow program as a rate, a target
 * value and a hold time. The generic base stores the three values and formats them as text. Each
 * subclass only fixes the rate and value types to a pair of physical quantities and forwards its
 * constructor to the base.
 */
using System;
using Brimerel.GCMS.Data.PhysicalQuantity;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>One step of a program: go at <see cref="Rate"/> to <see cref="FinalValue"/>, then hold.</summary>
    [Serializable]
    public abstract class Ramp<TRate, TValue>
    {
        /// <summary>
        /// Leaves Rate and FinalValue at their type defaults and HoldTime at TimeSpan.Zero until
        /// the setters are used.
        /// </summary>
        protected Ramp()
        {
        }

        protected Ramp(TRate rate, TValue finalValue, TimeSpan holdTime)
        {
            Rate = rate;
            FinalValue = finalValue;
            HoldTime = holdTime;
        }

        public TRate Rate { get; set; }

        public TValue FinalValue { get; set; }

        public TimeSpan HoldTime { get; set; }

        public override string ToString()
        {
            // With a one-minute hold the text ends in "hold 00:01:00"; the rate and the final
            // value appear through their own ToString.
            return string.Format("{0} -> {1}, hold {2}", Rate, FinalValue, HoldTime);
        }
    }

    [Serializable]
    public class TemperatureRamp : Ramp<TemperatureRate, Temperature>
    {
        public TemperatureRamp() { }
        public TemperatureRamp(TemperatureRate rate, Temperature finalValue, TimeSpan holdTime) : base(rate, finalValue, holdTime) { }
    }

    [Serializable]
    public class PressureRamp : Ramp<PressureRate, Pressure>
    {
        public PressureRamp() { }
        public PressureRamp(PressureRate rate, Pressure finalValue, TimeSpan holdTime) : base(rate, finalValue, holdTime) { }
    }

    [Serializable]
    public class VolumeFlowRamp : Ramp<VolumeFlowRate, VolumeFlow>
    {
        public VolumeFlowRamp() { }
        public VolumeFlowRamp(VolumeFlowRate rate, VolumeFlow finalValue, TimeSpan holdTime) : base(rate, finalValue, holdTime) { }
    }
}
