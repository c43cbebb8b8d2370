/*
 * Defines the parts a HermesMethod is assembled from: one OvenMethod, an InletMethod per inlet, a
 * DetectorMethod per detector and one AuxMethod. Inlet and detector kinds are subclasses whose
 * constructors first run the base defaults and then set their own, and HermesMethod picks the
 * class at each position by the configured type. InletMethod and the aux Carrier share
 * ICarrierProgram, so carrier settings can be handled alike for both. Every class is Serializable
 * and keeps its settings in public read-write properties, which HermesMethod's binary blob and its
 * change listing rely on. Computed properties such as RunTime or IsSplitless are derived again on
 * each read.
 */
using System;
using System.Collections.Generic;
using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.GC;

namespace Brimerel.GCMS.Hermes
{
    /// <summary>A carrier gas program: constant or ramped flow or pressure.</summary>
    public interface ICarrierProgram
    {
        /// <summary>
        /// Flow and pressure settings are separate properties, so switching CarrierMode does not
        /// lose the values of the other mode.
        /// </summary>
        CarrierMode CarrierMode { get; set; }
        bool FlowEnable { get; set; }
        bool PressureEnable { get; set; }
        VolumeFlow ConstantFlow { get; set; }
        Pressure ConstantPressure { get; set; }
        /// <summary>
        /// This interface has only getters; both implementing classes also have setters, and their
        /// constructors start the lists empty.
        /// </summary>
        List<VolumeFlowRamp> FlowRamps { get; }
        List<PressureRamp> PressureRamps { get; }
    }

    /// <summary>The column oven: temperature program and readiness.</summary>
    [Serializable]
    public class OvenMethod
    {
        /// <summary>
        /// A new oven program is a single isothermal step at 50 °C held for one minute, so its
        /// RunTime is one minute.
        /// </summary>
        public OvenMethod()
        {
            OvenOn = true;
            MaxTemperature = Temperature.FromCelsius(350);
            PrepRunTimeout = TimeSpan.FromMinutes(10);
            EquilibrationTime = TimeSpan.FromMinutes(0.5);
            CryogenicsThreshold = Temperature.FromCelsius(50);
            CryogenicsTimeout = TimeSpan.FromMinutes(20);
            // RunTime never uses the first entry's rate; this entry only gives the starting
            // temperature and its hold.
            Ramps = new List<TemperatureRamp> { new TemperatureRamp(TemperatureRate.FromCelsiusPerMinute(0), Temperature.FromCelsius(50), TimeSpan.FromMinutes(1)) };
        }

        public bool OvenOn { get; set; }
        public Temperature MaxTemperature { get; set; }
        public TimeSpan PrepRunTimeout { get; set; }
        public TimeSpan EquilibrationTime { get; set; }
        public TimeSpan ReadyDelay { get; set; }
        public bool CryogenicsEnable { get; set; }
        public Temperature CryogenicsThreshold { get; set; }
        public TimeSpan CryogenicsTimeout { get; set; }

        /// <summary>The program: the first ramp is the initial temperature and its hold time.</summary>
        public List<TemperatureRamp> Ramps { get; set; }

        /// <summary>The time of the program: every hold time plus the time of each ramp after the first.</summary>
        public TimeSpan RunTime
        {
            // E.g. ramps of 50 °C held 1 min, then 10 °C/min to 150 °C held 2 min, give 1 + (150 -
            // 50)/10 + 2 = 13 min. An empty list gives zero.
            get
            {
                TimeSpan result = TimeSpan.Zero;
                for (int i = 0; i < Ramps.Count; i++)
                {
                    // A zero rate adds no ramp time and avoids dividing by zero; only the hold
                    // time counts for such a step.
                    if (i > 0 && Ramps[i].Rate.CelsiusPerMinute != 0)
                    {
                        // The temperature step is taken as an absolute value, so a cooling ramp
                        // from 150 °C to 100 °C at 10 °C/min adds five minutes, just as a heating
                        // ramp would.
                        result += TimeSpan.FromMinutes(Math.Abs(Ramps[i].FinalValue.Celsius - Ramps[i - 1].FinalValue.Celsius) / Ramps[i].Rate.CelsiusPerMinute);
                    }
                    result += Ramps[i].HoldTime;
                }
                return result;
            }
        }
    }

    /// <summary>An inlet: temperature, carrier program, gas saver and backflush.</summary>
    [Serializable]
    public class InletMethod : ICarrierProgram
    {
        /// <summary>
        /// Both FlowEnable and PressureEnable start true, with constant flow as the mode.
        /// </summary>
        public InletMethod()
        {
            TemperatureEnable = true;
            Temperature = Temperature.FromCelsius(250);
            CarrierMode = CarrierMode.ConstantFlow;
            FlowEnable = true;
            PressureEnable = true;
            ConstantFlow = VolumeFlow.FromMilPerMinute(1.2);
            ConstantPressure = Pressure.FromKPA(100);
            FlowRamps = new List<VolumeFlowRamp>();
            PressureRamps = new List<PressureRamp>();
            // The gas saver flow and time get values here, but GasSaverEnable starts false.
            GasSaverFlow = VolumeFlow.FromMilPerMinute(20);
            GasSaverTime = TimeSpan.FromMinutes(2);
            StopPurgeTime = TimeSpan.FromMinutes(1);
            BackflushCustomDuration = TimeSpan.FromMinutes(1);
            PurgeFlow = VolumeFlow.FromMilPerMinute(5);
            SurgePressure = Pressure.FromKPA(200);
            SurgeDuration = TimeSpan.FromMinutes(0.5);
        }

        /// <summary>The kind of inlet the part is for.</summary>
        public virtual InletType InletType
        {
            // The base part sits at positions whose configured inlet type is neither SSL nor PTV;
            // HermesMethod matches parts by class, not by this value.
            get { return InletType.None; }
        }

        public bool TemperatureEnable { get; set; }
        public VolumeFlow PurgeFlow { get; set; }
        public Pressure SurgePressure { get; set; }
        public TimeSpan SurgeDuration { get; set; }
        public Temperature Temperature { get; set; }
        public bool ConstantSeptumPurge { get; set; }
        public TimeSpan StopPurgeTime { get; set; }

        /// <summary>
        /// These are the members of ICarrierProgram, shared with AuxMethod.Carrier.
        /// </summary>
        public CarrierMode CarrierMode { get; set; }
        public bool FlowEnable { get; set; }
        public bool PressureEnable { get; set; }
        public VolumeFlow ConstantFlow { get; set; }
        public Pressure ConstantPressure { get; set; }
        public List<VolumeFlowRamp> FlowRamps { get; set; }
        public List<PressureRamp> PressureRamps { get; set; }

        public bool VacuumCompensation { get; set; }
        public bool GasSaverEnable { get; set; }
        public VolumeFlow GasSaverFlow { get; set; }
        public TimeSpan GasSaverTime { get; set; }

        public bool BackflushEnable { get; set; }
        public TimeSpan BackflushStartTime { get; set; }
        /// <summary>
        /// Starts false, so the one-minute custom duration below is kept but not selected.
        /// </summary>
        public bool BackflushUseCustomDuration { get; set; }
        public TimeSpan BackflushCustomDuration { get; set; }
    }

    /// <summary>A split/splitless inlet.</summary>
    [Serializable]
    public class SSLMethod : InletMethod
    {
        /// <summary>
        /// The base constructor has already set the temperature, carrier and purge defaults; this
        /// one adds the split settings.
        /// </summary>
        public SSLMethod()
        {
            SplitMode = SSLMode.Split;
            SplitFlowEnable = true;
            SplitFlow = VolumeFlow.FromMilPerMinute(50);
            SplitlessTime = TimeSpan.FromMinutes(1);
            HeliumConservationDelay = TimeSpan.FromMinutes(2);
        }

        public override InletType InletType
        {
            get { return InletType.SSL; }
        }

        /// <summary>Splitless, with or without a pressure surge.</summary>
        public bool IsSplitless
        {
            // E.g. Surge gives true here and for IsSurge; Split gives false for both.
            get { return SplitMode == SSLMode.Splitless || SplitMode == SSLMode.Surge; }
        }

        public bool IsSurge
        {
            get { return SplitMode == SSLMode.Surge; }
        }

        /// <summary>
        /// Each inlet subclass declares its own SplitMode with its own enum, so code must know the
        /// class to read it.
        /// </summary>
        public SSLMode SplitMode { get; set; }
        public bool SplitFlowEnable { get; set; }
        public VolumeFlow SplitFlow { get; set; }
        public TimeSpan SplitlessTime { get; set; }
        public bool HeliumConservationEnable { get; set; }
        public TimeSpan HeliumConservationDelay { get; set; }
        public TimeSpan GSVStartTime { get; set; }
        public TimeSpan GSVDuration { get; set; }
    }

    /// <summary>A programmable-temperature vaporising inlet.</summary>
    [Serializable]
    public class PTVMethod : InletMethod
    {
        public PTVMethod()
        {
            // Starts in plain Split mode, where IsPTVMode and IsSplitless are both false.
            SplitMode = PTVMode.Split;
            SplitFlowEnable = true;
            SplitFlow = VolumeFlow.FromMilPerMinute(50);
            SplitlessTime = TimeSpan.FromMinutes(1);
            InjectTime = TimeSpan.FromMinutes(0.1);
            EvapTemperature = Temperature.FromCelsius(100);
            // These rates are per second, e.g. 10 °C/s, unlike the oven's per-minute ramps.
            EvapRate = TemperatureRate.FromCelsiusPerSecond(10);
            TransferTemperature = Temperature.FromCelsius(250);
            TransferRate = TemperatureRate.FromCelsiusPerSecond(10);
            TransferTime = TimeSpan.FromMinutes(1);
            CleanTemperature = Temperature.FromCelsius(300);
            CleanRate = TemperatureRate.FromCelsiusPerSecond(10);
            CleanTime = TimeSpan.FromMinutes(1);
            CryogenicsThreshold = Temperature.FromCelsius(50);
            CryogenicsTimeout = TimeSpan.FromMinutes(20);
        }

        public override InletType InletType
        {
            get { return InletType.PTV; }
        }

        /// <summary>A temperature-programmed mode (with the evaporation, transfer and cleaning phases).</summary>
        public bool IsPTVMode
        {
            get
            {
                // Exactly these four modes count, e.g. Split or SplitlessWithSurge gives false.
                return SplitMode == PTVMode.PTVSplit || SplitMode == PTVMode.PTVSplitless
                    || SplitMode == PTVMode.PTVSolventSplit || SplitMode == PTVMode.PTVLargeVolume;
            }
        }

        /// <summary>Any mode but split and valve off.</summary>
        public bool IsSplitless
        {
            // Defined by exclusion, so any PTVMode not listed here counts as splitless, e.g.
            // PTVSplitless or SplitlessWithSurge.
            get { return SplitMode != PTVMode.Split && SplitMode != PTVMode.PTVSplit && SplitMode != PTVMode.ValveOff; }
        }

        public bool IsSurge
        {
            get { return SplitMode == PTVMode.SplitlessWithSurge; }
        }

        public bool IsSolventSplitOrLargeVolume
        {
            // Checks the modes without the PTV prefix only; PTVSolventSplit and PTVLargeVolume are
            // not included.
            get { return SplitMode == PTVMode.SolventSplit || SplitMode == PTVMode.LargeVolumeInjection; }
        }

        public PTVMode SplitMode { get; set; }
        public bool SplitFlowEnable { get; set; }
        public VolumeFlow SplitFlow { get; set; }
        public TimeSpan SplitlessTime { get; set; }
        public bool UseRampedPressure { get; set; }
        public TimeSpan InjectTime { get; set; }
        public VolumeFlow InjectFlow { get; set; }
        public Pressure InjectPressure { get; set; }
        public bool InjectBackflush { get; set; }
        public bool UseEvaporationPhase { get; set; }
        public Temperature EvapTemperature { get; set; }
        public TemperatureRate EvapRate { get; set; }
        public TimeSpan EvapTime { get; set; }
        public VolumeFlow EvapFlow { get; set; }
        public Pressure EvapPressure { get; set; }
        public Temperature TransferTemperature { get; set; }
        public TemperatureRate TransferRate { get; set; }
        public TimeSpan TransferTime { get; set; }
        public TimeSpan TransferTemperatureDelay { get; set; }
        public Pressure TransferPressure { get; set; }
        public bool UseCleaningPhase { get; set; }
        public Temperature CleanTemperature { get; set; }
        public TemperatureRate CleanRate { get; set; }
        public TimeSpan CleanTime { get; set; }
        public VolumeFlow CleanFlow { get; set; }
        public bool CleanBackflush { get; set; }
        public PTVPostCycleTempMode PostCycleTemperatureMode { get; set; }
        public bool CryogenicsEnable { get; set; }
        public PTVCryoCoolStage CryogenicsCoolStage { get; set; }
        public Temperature CryogenicsThreshold { get; set; }
        public TimeSpan CryogenicsTimeout { get; set; }
    }

    /// <summary>A detector: temperature and data acquisition; the kinds add their gases and electronics.</summary>
    [Serializable]
    public class DetectorMethod
    {
        /// <summary>
        /// A plain DetectorMethod defaults to heating and acquisition on; NewDetector in
        /// HermesMethod switches both off for empty positions.
        /// </summary>
        public DetectorMethod()
        {
            TemperatureEnable = true;
            Temperature = Temperature.FromCelsius(300);
            AcquireData = true;
        }

        /// <summary>The kind of detector the part is for.</summary>
        public virtual DetectorType DetectorType
        {
            get { return DetectorType.None; }
        }

        public bool TemperatureEnable { get; set; }
        public Temperature Temperature { get; set; }
        public bool AcquireData { get; set; }
        /// <summary>
        /// The gas settings live on the base, so every detector part has them; each subclass
        /// constructor turns on and sets only some of them, and the rest stay off.
        /// </summary>
        public bool AirEnable { get; set; }
        public VolumeFlow AirFlow { get; set; }
        public bool HydrogenEnable { get; set; }
        public VolumeFlow HydrogenFlow { get; set; }
        public bool MakeupGasEnable { get; set; }
        public VolumeFlow MakeupGasFlow { get; set; }
        public bool UseDigitalFilter { get; set; }
    }

    [Serializable]
    public class FIDMethod : DetectorMethod
    {
        public override DetectorType DetectorType
        {
            get { return DetectorType.FID; }
        }

        public FIDMethod()
        {
            FlameOn = true;
            IgnitionThreshold = Current.FromPicoAmps(2000);
            // The chained assignment switches all three gases on before their flows are set.
            AirEnable = HydrogenEnable = MakeupGasEnable = true;
            AirFlow = VolumeFlow.FromMilPerMinute(350);
            HydrogenFlow = VolumeFlow.FromMilPerMinute(35);
            MakeupGasFlow = VolumeFlow.FromMilPerMinute(40);
        }

        public bool FlameOn { get; set; }
        /// <summary>
        /// Defaults to 2000 pA, that is 2 nA, while FPDMethod's threshold defaults to 5 nA.
        /// </summary>
        public Current IgnitionThreshold { get; set; }
    }

    [Serializable]
    public class TCDMethod : DetectorMethod
    {
        public override DetectorType DetectorType
        {
            get { return DetectorType.TCD; }
        }

        public TCDMethod()
        {
            // Runs after the base constructor, so it replaces the base default of 300 °C with 200
            // °C.
            Temperature = Temperature.FromCelsius(200);
            FilamentPowerOn = true;
            FilamentTemperature = Temperature.FromCelsius(250);
            ReferenceGasEnable = true;
            ReferenceGasFlow = VolumeFlow.FromMilPerMinute(10);
        }

        public bool FilamentPowerOn { get; set; }
        public Temperature FilamentTemperature { get; set; }
        /// <summary>
        /// Left at the enum's zero value, because the constructor does not choose a source.
        /// </summary>
        public TCDCarrierSource CarrierSource { get; set; }
        public bool ReferenceGasEnable { get; set; }
        public VolumeFlow ReferenceGasFlow { get; set; }
        public bool SignalNegativePolarity { get; set; }
    }

    [Serializable]
    public class ECDMethod : DetectorMethod
    {
        public override DetectorType DetectorType
        {
            get { return DetectorType.ECD; }
        }

        public ECDMethod()
        {
            ReferenceCurrent = Current.FromNanoAmps(0.5);
            PulseAmplitude = Voltage.FromVolts(50);
            PulseWidthMicroseconds = 1.0;
            MakeupGasEnable = true;
            MakeupGasFlow = VolumeFlow.FromMilPerMinute(30);
        }

        public Current ReferenceCurrent { get; set; }
        public Voltage PulseAmplitude { get; set; }
        /// <summary>
        /// A plain number whose unit is microseconds, unlike the other settings here, which are
        /// typed quantities.
        /// </summary>
        public double PulseWidthMicroseconds { get; set; }
    }

    [Serializable]
    public class NPDMethod : DetectorMethod
    {
        public override DetectorType DetectorType
        {
            get { return DetectorType.NPD; }
        }

        public NPDMethod()
        {
            SourceCurrent = Current.FromAmps(2.5);
            PolarizationVoltage = Voltage.FromVolts(3.5);
            // As in FIDMethod, all three gases start enabled, but with lower flows.
            AirEnable = HydrogenEnable = MakeupGasEnable = true;
            AirFlow = VolumeFlow.FromMilPerMinute(60);
            HydrogenFlow = VolumeFlow.FromMilPerMinute(2.3);
            MakeupGasFlow = VolumeFlow.FromMilPerMinute(15);
        }

        /// <summary>
        /// Starts false, so the SourceCurrent value set in the constructor is kept but not enabled.
        /// </summary>
        public bool SourceCurrentEnable { get; set; }
        public Current SourceCurrent { get; set; }
        public bool SourceSaverEnable { get; set; }
        public Voltage PolarizationVoltage { get; set; }
    }

    [Serializable]
    public class FPDMethod : DetectorMethod
    {
        public override DetectorType DetectorType
        {
            get { return DetectorType.FPD; }
        }

        public FPDMethod()
        {
            FlameOn = true;
            // Besides the detector temperature, this part has a separately enabled cell
            // temperature that starts at 150 °C.
            CellTemperatureEnable = true;
            CellTemperature = Temperature.FromCelsius(150);
            IgnitionThreshold = Current.FromNanoAmps(5);
            PhotoMultiplierVoltage = Voltage.FromVolts(700);
            // Only air and hydrogen start enabled; makeup gas stays off.
            AirEnable = HydrogenEnable = true;
            AirFlow = VolumeFlow.FromMilPerMinute(100);
            HydrogenFlow = VolumeFlow.FromMilPerMinute(75);
        }

        public bool FlameOn { get; set; }
        public bool CellTemperatureEnable { get; set; }
        public Temperature CellTemperature { get; set; }
        public Current IgnitionThreshold { get; set; }
        public Voltage PhotoMultiplierVoltage { get; set; }
    }

    /// <summary>Auxiliary heaters and carrier channels.</summary>
    [Serializable]
    public class AuxMethod
    {
        /// <summary>A heated zone.</summary>
        [Serializable]
        public class Zone
        {
            public bool Enable { get; set; }
            public Temperature Value { get; set; }
        }

        /// <summary>A carrier channel of an aux carrier module.</summary>
        [Serializable]
        public class Carrier : ICarrierProgram
        {
            public Carrier()
            {
                // Aux channels start in constant pressure mode, whereas InletMethod starts in
                // constant flow.
                CarrierMode = CarrierMode.ConstantPressure;
                FlowEnable = PressureEnable = true;
                ConstantFlow = VolumeFlow.FromMilPerMinute(1);
                ConstantPressure = Pressure.FromKPA(100);
                FlowRamps = new List<VolumeFlowRamp>();
                PressureRamps = new List<PressureRamp>();
            }

            public CarrierMode CarrierMode { get; set; }
            public bool FlowEnable { get; set; }
            public bool PressureEnable { get; set; }
            public VolumeFlow ConstantFlow { get; set; }
            public Pressure ConstantPressure { get; set; }
            public List<VolumeFlowRamp> FlowRamps { get; set; }
            public List<PressureRamp> PressureRamps { get; set; }
        }

        public AuxMethod()
        {
            // Each array has two entries, one per heater setting of HermesConfig (AuxHeater1 and
            // 2, ValveOvenHeater1 and 2). The entries are created whether or not the modules are
            // fitted, and AdjustToConfig never resizes them.
            TemperatureZone = new[] { NewZone(), NewZone() };
            ValveOvenZone = new[] { NewZone(), NewZone() };
            // Three channels per module, the same count as HermesConfig.NumCarriersPerModule, but
            // written out here rather than taken from that constant.
            Carrier1 = new[] { new Carrier(), new Carrier(), new Carrier() };
            Carrier2 = new[] { new Carrier(), new Carrier(), new Carrier() };
        }

        /// <summary>
        /// HermesMethod.AdjustToConfig sets these flags from the configuration and MatchesConfig
        /// compares them; the zone and carrier arrays exist whatever these flags say.
        /// </summary>
        public bool HasAuxControlHeater { get; set; }
        public bool HasValveOvenHeater { get; set; }
        public bool HasAuxCarrier1 { get; set; }
        public bool HasAuxCarrier2 { get; set; }
        public Zone[] TemperatureZone { get; set; }
        public Zone[] ValveOvenZone { get; set; }
        /// <summary>
        /// Indexed 0 to 2 like Carrier1; together the two modules' channels make up the six of
        /// HermesConfig.NumAuxCarriers.
        /// </summary>
        public Carrier[] Carrier1 { get; set; }
        public Carrier[] Carrier2 { get; set; }

        private static Zone NewZone()
        {
            // Enable stays false, so a new zone has a setpoint of 100 °C but is off.
            return new Zone { Value = Temperature.FromCelsius(100) };
        }
    }
}
