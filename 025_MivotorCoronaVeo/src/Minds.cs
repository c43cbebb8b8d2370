namespace Mivotor.CoronaVeo
{
  /// <summary>
  /// Factory default settings. Each one should lie inside its matching bounds in RangeConstants.
  /// </summary>
  internal class Defaults
  {
    private Defaults()
    {
    }

    // Furnace Tube Temperature Nominal     CAD3-UG   degC

    // Equate for ON board tube temp with warmest (35.0) furnace setting
    //   that guarantees heater taping below boil over point - 36.9 for Corona.
    // The furnace set point corresponding to this temp is 0x9EE=2542.
    // regmicrolcfactor(corona=0.75) is associated with an electrometer
    // scale range of 1, (viz., CAD3 Secondary electrometer & Corona Electrometer)

    internal const int EvaporatorTemperatureNominal = 35; // deg C

    // Evaporator Temperature Wait for Ready Delta          CAD3-UGH  degC/10
    internal const double EvaporatorWaitForTempReadyDelta = 5.0; // deg C

    // Engine Tube Temperature Nominal      CAD3-UG
    internal const int EngineTemperatureNominal = 40;   // deg C

    // Engine Temperature Wait for Ready Delta          CAD3-UGH  degC/10
    internal const double EngineWaitForTempReadyDelta = 5.0; // deg C

    // Data Offset
    internal const int Offset = 0;
    // Software Gain Range                          CAD3-UEH  See electrometer_range definitions.
    internal const int CadGainRange = 15;             // R0.15 (512E-9 to 5392E-3 Amp full scale)

    // Corona Filter Constant
    internal const double CoronaVeoFilterConstant = 5.0;

    // Puristic Gas Regulator Pressure Nominal               CAD3-UGT
    internal const double GasRegPressureNominal = 60.0; // PSIG

    // Micro LC Factor                                   CAD3-UGB
    // Corona(0.75) 3µ Detector has a range of 1.5 to 150 nA; the specified range for
    // the CAD3 is 0.0-1.0µA.  To yield the specified range for the CAD3, the ratio of
    // the 150nA to 1.0µA equals 0.75.  This ratio is really a percentage.
    internal const double GasRegMicroLcFactor = 0.75;

    // On the Corona Veo, the range for the Electrometer Power Function ratio is 1 to 2.
    internal const double ElectrometerPowerFunctionRatio = 1.5;

    // Signal Calibration
    internal const double SignalCalibration = 1.0;

    // Power Function
    internal const double PowerFunction = 1.0;

  } // Defaults

  /// <summary>
  /// Allowed ranges for user-settable values. Evaporator limits differ between the RS and SD
  /// models.
  /// </summary>
  internal class RangeConstants
  {
    private RangeConstants()
    {
    }

    // Gas Regulator Nominal Pressure
    internal const double GasRegNominalPressureMin = 55.0; // psig
    /// <summary>
    /// The default of 60 psig is the midpoint of 55 to 65.
    /// </summary>
    internal const double GasRegNominalPressureMax = 65.0; // psig

    // Micro LC Factor
    internal const double GasRegMicroLcFactorMin = 0.50;
    /// <summary>
    /// The default of 0.75 lies inside 0.50 to 1.00.
    /// </summary>
    internal const double GasRegMicroLcFactorMax = 1.00;

    internal const double ElectrometerPowerFunctionRatioMin = 1.0;
    /// <summary>
    /// The default of 1.5 is the midpoint of this range.
    /// </summary>
    internal const double ElectrometerPowerFunctionRatioMax = 2.0;

    internal const double SignalCalibrationMin = 0.50;
    internal const double SignalCalibrationMax = 1.50;

    // These values are ± 2.5% of 20% and 2000% full scale electrometer.

    // Software Gain Scale
    internal const int ElectrometerScaleMin = 500000;
    /// <summary>
    /// The upper bound is ten times the lower bound.
    /// </summary>
    internal const int ElectrometerScaleMax = 5000000;

    // Engine Temperature Nominal
    internal const int EngineTempNominalMin = 20; // deg C
    internal const int EngineTempNominalMax = 50; // deg C

    // Evaporator Temperature Nominal
    // Note :: These values are specific to Corona instruments.
    internal const int EvapTempNominalMinRS = 20; // deg C; Match with KOnco Defaults.ini, EvaporatorTemperatureMin.
    /// <summary>
    /// The RS range of 20 to 100 °C is much wider than the SD range of 35 to 50 °C. The default of
    /// 35 °C is valid for both models.
    /// </summary>
    internal const int EapTempNominalMaxRS = 100; // deg C; Match with KOnco Defaults.ini, EvaporatorTemperatureMax.

    internal const int EvapTempNominalMinSD = 35; // deg C
    internal const int EvapTempNominalMaxSD = 50; // deg C

    internal const double PowerFunctionMin = 0.67;
    /// <summary>
    /// The default of 1.0 lies inside 0.67 to 2.00.
    /// </summary>
    internal const double PowerFunctionMax = 2.00;

  } // RangeConstants
}
