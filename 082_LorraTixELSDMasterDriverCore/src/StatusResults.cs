using Mivotor.Torrerix.Symbols;
using Brimerel.galnovel.CommonDDK.V1;
using System;

namespace LorraTix.ELSD.Master.DriverCore
{
    /// <summary>
    /// The status results used to build the status for chromeleon
    /// </summary>
    public class StatusResults : ICloneable
    {
        /// <summary>
        /// Every property has a private setter, so a snapshot is fixed once built. Pass the four
        /// temperatures positionally in the order Sc, Dt, Oc, Et, because the compiler cannot catch
        /// a mix-up between doubles.
        /// </summary>
        public StatusResults(double ScTemperatureValue, double DtTemperaturValue, double OcTemperaturValue, double EtTemperaturValue, DriverEnabled laserState, DriverEnabled gasValveState, AcquisitionState? acquisitionState, int readyState, int? overrideErrors, string error, int? maxTempLimit)
        {
            ScTempValue = ScTemperatureValue;
            DtTempValue = DtTemperaturValue;
            OcTempValue = OcTemperaturValue;
            EtTempValue = EtTemperaturValue;
            LaserState = laserState;
            GasValveState = gasValveState;
            AcquisitionState = acquisitionState;
            // ReadyState is required and never null, unlike AcquisitionState, OverrideErrors and
            // maxTempLimit, which may be null.
            ReadyState = readyState;
            OverrideErrors = overrideErrors;
            Error = error;
            TemperatureMaximumLimit = maxTempLimit;
        }

        /// <summary>
        /// Nebulizer temperature setpoint value
        /// </summary>
        public double ScTempValue { get; private set; }

        /// <summary>
        /// Drift tube temperature setpoint value
        /// </summary>
        public double DtTempValue { get; private set; }

        /// <summary>
        /// Oven valve and column temperature setpoint value
        /// </summary>
        public double OcTempValue { get; private set; }

        /// <summary>
        /// Excess tube temperature setpoint value
        /// </summary>
        public double EtTempValue { get; private set; }

        /// <summary>
        /// State of the laser
        /// </summary>
        public DriverEnabled LaserState { get; private set; }

        /// <summary>
        /// State of the gas valve
        /// </summary>
        public DriverEnabled GasValveState { get; private set; }

        /// <summary>
        /// The acquisition state of the ELSD
        /// </summary>
        public AcquisitionState? AcquisitionState { get; private set; }

        /// <summary>
        /// Actual signal
        /// </summary>
        public double Signal { get; private set; }

        /// <summary>
        /// Readiness state of ELSD
        /// </summary>
        public int ReadyState { get; private set; }

        /// <summary>
        /// Override errors of ELSD
        /// </summary>
        public int? OverrideErrors { get; private set; }

        /// <summary>
        /// Maximum temperature limit for ELSD
        /// </summary>
        public int? TemperatureMaximumLimit { get; private set; }

        /// <summary>
        /// Error message of ELSD
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Clone the current status results
        /// </summary>
        public object Clone()
        {
            // Arguments must follow the constructor's parameter order exactly. The four
            // temperatures are all double, so swapping two of them still compiles but quietly
            // exchanges readings in the copy.
            return new StatusResults(ScTempValue, DtTempValue, OcTempValue, EtTempValue, LaserState, GasValveState,
                AcquisitionState, ReadyState, OverrideErrors, Error, TemperatureMaximumLimit);
        }
    }
}
