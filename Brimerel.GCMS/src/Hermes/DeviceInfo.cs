using System;
using Brimerel.GCMS.Data.PhysicalQuantity;

// Setting ranges and defaults of the Hermes GC's modules, as the method and configuration pages check them.
namespace Brimerel.GCMS.Hermes.DeviceInfo
{
    public static partial class AuxControl
    {
        public static readonly Temperature Temperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature Temperature_Min = Temperature.FromCelsius(0);
    }

    public static partial class Carrier
    {
        public static readonly VolumeFlow CarrierFlowIncrease_Default = VolumeFlow.FromMilPerMinute(0.5);
        public static readonly VolumeFlowRate CarrierFlowRate_Default = VolumeFlowRate.FromMilPerMinutePerMinute(1);
        public static readonly VolumeFlowRate CarrierFlowRate_Max = VolumeFlowRate.FromMilPerMinutePerMinute(999.9);
        public static readonly VolumeFlowRate CarrierFlowRate_Min = VolumeFlowRate.FromMilPerMinutePerMinute(0);
        public static readonly VolumeFlow CarrierFlow_Default = VolumeFlow.FromMilPerMinute(1.2);
        public static readonly VolumeFlow CarrierFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow CarrierFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly Pressure CarrierPressureIncrease_Default = Pressure.FromKPA(10);
        public static readonly PressureRate CarrierPressureRate_Default = PressureRate.FromKPAperMinute(10);
        public static readonly PressureRate CarrierPressureRate_Max = PressureRate.FromKPAperMinute(400);
        public static readonly PressureRate CarrierPressureRate_Min = PressureRate.FromKPAperMinute(0.1);
        public static readonly Pressure CarrierPressure_Default = Pressure.FromKPA(100);
        public static readonly Pressure CarrierPressure_Max = Pressure.FromKPA(1000);
        public static readonly Pressure CarrierPressure_Min = Pressure.FromKPA(0);
        public static readonly VolumeFlow GasSaverFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow GasSaverFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly TimeSpan GasSaverTime_Min = TimeSpan.FromMinutes(0);
        public static readonly TimeSpan HoldTime_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan HoldTime_Min = TimeSpan.FromMinutes(0);
        public static readonly TimeSpan MaxGasSaverTime = TimeSpan.FromMinutes(999.99);
    }

    public static partial class ECD
    {
        public static readonly VolumeFlow MakeupGasFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow MakeupGasFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly Voltage PulseAmplitude_Default = Voltage.FromVolts(50);
        public static readonly Voltage PulseAmplitude_Max = Voltage.FromVolts(50);
        public static readonly Voltage PulseAmplitude_Min = Voltage.FromVolts(5);
        public static readonly Current ReferenceCurrent_Default = Current.FromNanoAmps(0.5);
        public static readonly Current ReferenceCurrent_Max = Current.FromNanoAmps(2);
        public static readonly Current ReferenceCurrent_Min = Current.FromNanoAmps(0.1);
        public static readonly Temperature Temperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature Temperature_Min = Temperature.FromCelsius(50);
    }

    public static partial class FID
    {
        public static readonly VolumeFlow AirFlow_Max = VolumeFlow.FromMilPerMinute(1000);
        public static readonly VolumeFlow AirFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly VolumeFlow HydrogenFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow HydrogenFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly Current IgnitionThreshold_Max = Current.FromPicoAmps(10000);
        public static readonly Current IgnitionThreshold_Min = Current.FromPicoAmps(0);
        public static readonly VolumeFlow MakeupGasFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow MakeupGasFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly Temperature Temperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature Temperature_Min = Temperature.FromCelsius(0);
    }

    public static partial class FPD
    {
        public static readonly VolumeFlow AirFlow_Max = VolumeFlow.FromMilPerMinute(1000);
        public static readonly VolumeFlow AirFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly Temperature BaseTemperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature BaseTemperature_Min = Temperature.FromCelsius(0);
        public static readonly Temperature CellTemperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature CellTemperature_Min = Temperature.FromCelsius(0);
        public static readonly VolumeFlow HydrogenFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow HydrogenFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly Current IgnitionThreshold_Max = Current.FromNanoAmps(100);
        public static readonly Current IgnitionThreshold_Min = Current.FromNanoAmps(0);
        public static readonly Voltage PhotomultiplerVoltage_Max = Voltage.FromVolts(1000);
        public static readonly Voltage PhotomultiplerVoltage_Min = Voltage.FromVolts(400);
        public static readonly Voltage PhotomultiplierVoltage_Default = Voltage.FromVolts(700);
    }

    public static partial class Inlet
    {
        public static readonly TimeSpan HeliumConservationDelay_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan HeliumConservationDelay_Min = TimeSpan.FromMinutes(0);
    }

    public static partial class NPD
    {
        public static readonly VolumeFlow AirFlow_Max = VolumeFlow.FromMilPerMinute(1000);
        public static readonly VolumeFlow AirFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly VolumeFlow HydrogenFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow HydrogenFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly VolumeFlow MakeupGasFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow MakeupGasFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly Voltage PolarizationVoltage_Default = Voltage.FromVolts(3.5);
        public static readonly Voltage PolarizationVoltage_Max = Voltage.FromVolts(5);
        public static readonly Voltage PolarizationVoltage_Min = Voltage.FromVolts(0);
        public static readonly Current SourceCurrent_Default = Current.FromAmps(2.5);
        public static readonly Current SourceCurrent_Max = Current.FromAmps(3.5);
        public static readonly Current SourceCurrent_Min = Current.FromAmps(2.0);
        public static readonly Temperature Temperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature Temperature_Min = Temperature.FromCelsius(0);
    }

    public static partial class Oven
    {
        public static readonly TimeSpan AcquisitionTime_Max = TimeSpan.FromMinutes(999.99);
        public static readonly Temperature CryoThreshold_Max = Temperature.FromCelsius(100);
        public static readonly Temperature CryoThreshold_Min = Temperature.FromCelsius(-50);
        public static readonly TimeSpan CryoTimeout_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan EquilibrationTime_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan HoldTime_Max = TimeSpan.FromMinutes(999.99);
        public static readonly Temperature MaxTemperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature MaxTemperature_Min = Temperature.FromCelsius(450);
        public static readonly TimeSpan PrepRunTimeout_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan ReadyDelay_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan RunTime = TimeSpan.FromMinutes(0);
        public static readonly TemperatureRate TemperatureRate_Max = TemperatureRate.FromCelsiusPerMinute(120);
        public static readonly TemperatureRate TemperatureRate_Min = TemperatureRate.FromCelsiusPerMinute(0.1);
        public static readonly Temperature Temperature_MinCO2 = Temperature.FromCelsius(-60);
        public static readonly Temperature Temperature_MinLN2 = Temperature.FromCelsius(-99);
        public static readonly Temperature Temperature_MinNoCryo = Temperature.FromCelsius(-10);
    }

    public static partial class PTV
    {
        public static readonly Temperature CryoThreshold_Max = Temperature.FromCelsius(100);
        public static readonly Temperature CryoThreshold_Min = Temperature.FromCelsius(-50);
        public static readonly TimeSpan CryoTimeout_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan CryoTimeout_Min = TimeSpan.FromMinutes(0);
        public static readonly VolumeFlow ProgFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow ProgFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly Pressure ProgPressure_Max = Pressure.FromKPA(1000);
        public static readonly Pressure ProgPressure_Min = Pressure.FromKPA(0);
        public static readonly TemperatureRate ProgTemperatureRate_Max = TemperatureRate.FromCelsiusPerSecond(14.5);
        public static readonly TemperatureRate ProgTemperatureRate_Min = TemperatureRate.FromCelsiusPerSecond(0.1);
        public static readonly Temperature ProgTemperature_Max = Temperature.FromCelsius(450);
        public static readonly TimeSpan ProgTime_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan ProgTime_Min = TimeSpan.FromMinutes(0);
        public static readonly VolumeFlow PurgeFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow PurgeFlow_Min = VolumeFlow.FromMilPerMinute(5);
        public static readonly VolumeFlow SplitFlow_Max = VolumeFlow.FromMilPerMinute(1250);
        public static readonly VolumeFlow SplitFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly TimeSpan SplitlessTime_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan SplitlessTime_Min = TimeSpan.FromMinutes(0);
        public static readonly TimeSpan StopPurgeTime_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan StopPurgeTime_Min = TimeSpan.FromMinutes(0);
        public static readonly TimeSpan SurgeDuration_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan SurgeDuration_Min = TimeSpan.FromMinutes(0);
        public static readonly Pressure SurgePressure_Max = Pressure.FromKPA(1000);
        public static readonly Pressure SurgePressure_Min = Pressure.FromKPA(0);
        public static readonly Temperature Temperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature Temperature_MinCO2 = Temperature.FromCelsius(-60);
        public static readonly Temperature Temperature_MinLN2 = Temperature.FromCelsius(-99);
        public static readonly Temperature Temperature_MinNoCryo = Temperature.FromCelsius(10);
        public static readonly TimeSpan TransferTemperatureDelay_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan TransferTemperatureDelay_Min = TimeSpan.FromMinutes(0);
    }

    public static partial class SSL
    {
        public static readonly TimeSpan GSVDuration_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan GSVDuration_Min = TimeSpan.FromMinutes(0);
        public static readonly TimeSpan GSVStartTime_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan GSVStartTime_Min = TimeSpan.FromMinutes(0);
        public static readonly Temperature GSVTemperature_Max = Temperature.FromCelsius(450);
        public static readonly VolumeFlow PurgeFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow PurgeFlow_Min = VolumeFlow.FromMilPerMinute(5);
        public static readonly VolumeFlow SplitFlow_Max = VolumeFlow.FromMilPerMinute(1250);
        public static readonly VolumeFlow SplitFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly TimeSpan SplitlessTime_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan SplitlessTime_Min = TimeSpan.FromMinutes(0);
        public static readonly TimeSpan StopPurgeTime_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan StopPurgeTime_Min = TimeSpan.FromMinutes(0);
        public static readonly TimeSpan SurgeDuration_Max = TimeSpan.FromMinutes(999.99);
        public static readonly TimeSpan SurgeDuration_Min = TimeSpan.FromMinutes(0);
        public static readonly Pressure SurgePressure_Max = Pressure.FromKPA(1000);
        public static readonly Pressure SurgePressure_Min = Pressure.FromKPA(0);
        public static readonly Temperature Temperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature Temperature_Min = Temperature.FromCelsius(0);
    }

    public static partial class TCD
    {
        public static readonly TemperatureSpan FilamentTemperatureOffset_Default_H2He = TemperatureSpan.FromKelvin(50);
        public static readonly TemperatureSpan FilamentTemperatureOffset_Default_Other = TemperatureSpan.FromKelvin(20);
        public static readonly Temperature FilamentTemperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature FilamentTemperature_Min = Temperature.FromCelsius(50);
        public static readonly VolumeFlow ReferenceGasFlow_Max = VolumeFlow.FromMilPerMinute(100);
        public static readonly VolumeFlow ReferenceGasFlow_Min = VolumeFlow.FromMilPerMinute(0);
        public static readonly Temperature Temperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature Temperature_Min = Temperature.FromCelsius(0);
    }

    public static partial class ValveOven
    {
        public static readonly Temperature ColumnOvenTemperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature GeneralTemperature_Max = Temperature.FromCelsius(250);
        public static readonly Temperature HTValveOvenTemperature_Max = Temperature.FromCelsius(450);
        public static readonly Temperature Temperature_Min = Temperature.FromCelsius(40);
        public static readonly Temperature ValveOvenTemperature_Max = Temperature.FromCelsius(250);
    }

}

namespace Brimerel.GCMS.Hermes.DeviceInfo
{
    using Brimerel.GCMS.ExtensionMethods;
    using Brimerel.GCMS.GC;

    public static partial class Inlet
    {
        /// <summary>The name of an inlet kind, e.g. "SSL (Helium Conserving)".</summary>
        public static string GetName(InletType type, InletSubtype subtype)
        {
            return subtype == InletSubtype.None ? type.ToStringMsg() : type.ToStringMsg() + " (" + subtype.ToStringMsg() + ")";
        }

        /// <summary>The name of an inlet kind as the GC reports it (numbers of <see cref="InletType"/> and <see cref="InletSubtype"/>).</summary>
        public static string GetName(int type, int subtype)
        {
            return GetName((InletType)type, (InletSubtype)subtype);
        }
    }

    public static class Detector
    {
        /// <summary>The unit of a detector's signal.</summary>
        public static string GetDataUnits(DetectorType type)
        {
            switch (type)
            {
                case DetectorType.TCD:
                case DetectorType.FPD:
                    return "mV";
                case DetectorType.ECD:
                    return "Hz";
                case DetectorType.None:
                    return string.Empty;
                default:
                    return "pA";
            }
        }
    }
}
