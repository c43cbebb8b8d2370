/*
 * Names the quantities and hardware ranges a calibration can target, from pH, flow and pressure
 * through converter channels, cell and temperature settings to suppressor voltage; None, value 0,
 * is the enum's default.
 */
namespace Mivotor.Torrerix.DDK.IC.Common
{
    public enum CalibrationId
    {
        None,
        pH,
        pHElectronic,
        FlowRate,
        Pressure,
        VoltageADC,
        VoltageDAC,
        CurrentADC,
        CurrentDAC,
        ADC,
        DAC,
        CourseFineRatioDAC,
        CoefficientLow,
        CoefficientHigh,
        OffsetLow,
        OffsetHigh,
        CellConstant,
        Cell,
        Fine,
        Mid,
        Coarse,
        Temperature,
        Temperature2,
        TemperatureReset,
        Electronic,
        HighFine,
        Extended,
        HighCoarse,
        Range1,
        Range2,
        Range3,
        Range4,
        Slope,
        Offset,
        Degas,
        SuppressorVoltage,
    }
}
