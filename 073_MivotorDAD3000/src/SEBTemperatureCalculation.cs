/*
 * Converts raw ADC counts from one thermistor channel of the sensor expansion board (pH or
 * conductivity) into a temperature, and runs a three-point calibration for that channel. Setup
 * arrives in three independent calls: InitializeRm gives the series resistor,
 * InitializeAPrimeBPrime gives the nominal coefficients, and InitializeFactoryCalibration gives
 * the factory corrections. InitializeCoefficients combines them into a, b and c only once all are
 * present. Calculate_Temperature_Kelvin uses those coefficients, and SaveTemperature or
 * SaveErrorMessage publishes the outcome. Calibration commands buffer up to three points from the
 * last published counts, solve for new coefficients and send them back as factory corrections.
 */
using Mivotor.DAD3000.SensorExpansionBoard;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mivotor.DAD3000
{
    /// <summary>
    /// One instance serves one channel, chosen by the sensor type given to the constructor; every
    /// published name is derived from that type, so two instances can share one parent device.
    /// </summary>
    class SEBTemperatureCalculation
    {
        /// <summary>
        /// Factory coefficient c travels as an integer scaled by 1e10, so a field value of 12345
        /// becomes 1.2345e-6; FactoryCalibration_OnCommand applies the inverse scale when sending.
        /// </summary>
        const double FACTOR_COEFFICIENT_C_SCALE = 0.0000000001;

        SEBDevice.TemperatureSensorType m_type;
        CmHelpers.UnitConversion m_unitConv;
        Mivotor.Torrerix.DDK.IDDK m_ddk;
        Mivotor.Torrerix.Symbols.IDevice m_dev;
        Driver m_driver;
        SEBDevice m_sebDevice;
        string m_lastError;
        /// <summary>
        /// Stays null until InitializeRm receives both the resistance and the deviation, and
        /// temperature calculation refuses to run while it is null.
        /// </summary>
        double? m_Rm_Ohm;     // Measurement result of R8 in Ohm
        double? m_aPrime;     // Theoretical coefficient a'
        double? m_bPrime;     // Theoretical coefficient b'
        double? m_a;          // Actual coefficient a (calculated from a' and factory calibration)
        double? m_b;          // Actual coefficient b (calculated from b' and factory calibration)
        double? m_c;          // Actual coefficient c (taken from factory calibration)
        /// <summary>
        /// Parallel lists: index i in both lists describes the same calibration point.
        /// SetCalibrationPoint is the only method that adds to them, and it stops at three entries.
        /// </summary>
        List<double> m_calibration_TemperatureCelsius = new List<double>();
        List<int> m_calibration_Counts = new List<int>();
        /// <summary>
        /// Written from the factory valid flag, but the Calibrated property reads the published
        /// status property instead of this field.
        /// </summary>
        bool m_isFactoryCalibrationValid;
        /// <summary>
        /// Factory corrections: a and b are percent deviations from a' and b', and c is used as is.
        /// Cleanup does not clear them, so they are reused when the coefficients are recomputed
        /// later.
        /// </summary>
        double? m_coefficient_a_factory;
        double? m_coefficient_b_factory;
        double? m_coefficient_c_factory;

        readonly Mivotor.Torrerix.Symbols.IStringProperty m_prop_lastCalibration_factory;
        readonly Mivotor.Torrerix.Symbols.IIntProperty    m_prop_isValid_factory;
        readonly Mivotor.Torrerix.Symbols.IDoubleProperty m_prop_coefficient_a;
        readonly Mivotor.Torrerix.Symbols.IDoubleProperty m_prop_coefficient_b;
        readonly Mivotor.Torrerix.Symbols.IDoubleProperty m_prop_coefficient_c;
        readonly Mivotor.Torrerix.Symbols.IIntProperty m_prop_measured;
        readonly Mivotor.Torrerix.Symbols.IDoubleProperty m_prop_temperature_Celsius;
        readonly Mivotor.Torrerix.Symbols.IIntProperty m_prop_calibrationProgress;
        readonly Mivotor.Torrerix.Symbols.ICommand m_cmd_resetCalibration;
        readonly Mivotor.Torrerix.Symbols.ICommand m_cmd_bufferCalibrationPoint;
        readonly Mivotor.Torrerix.Symbols.ICommand m_cmd_FactoryCalibration;

        // ----------------------------------------------------------------------------------------
        // c'tor
        // ----------------------------------------------------------------------------------------
        public SEBTemperatureCalculation(Mivotor.Torrerix.DDK.IDDK ddk, Mivotor.Torrerix.Symbols.IDevice parent, Driver driver, SEBDevice sebDevice, SEBDevice.TemperatureSensorType type)
        {
            m_ddk = ddk;
            m_type = type;
            m_dev = parent;
            m_driver = driver;
            m_sebDevice = sebDevice;
            m_unitConv = new CmHelpers.UnitConversion();

            Mivotor.Torrerix.Symbols.ITypeString dateStringType = m_ddk.CreateString(50);

            Mivotor.Torrerix.Symbols.ITypeInt validType = m_ddk.CreateInt(0, 1);
            validType.AddNamedValue("NotCalibrated", 0);
            validType.AddNamedValue("Calibrated", 1);

            Mivotor.Torrerix.Symbols.ITypeDouble factorType = m_ddk.CreateDouble(-1.0, 1.0, 8);
            Mivotor.Torrerix.Symbols.ITypeDouble factorTypeCont = m_ddk.CreateDouble(-1.0, 1.0, 10);
            Mivotor.Torrerix.Symbols.ITypeDouble resistance_Ohm_Type = m_ddk.CreateDouble(0.0, 65535.0 / 100.0, 3);
            resistance_Ohm_Type.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PhysUnit_Resistance_KiloOhm);
            Mivotor.Torrerix.Symbols.ITypeInt countsType = m_ddk.CreateInt(0, 65535);
            Mivotor.Torrerix.Symbols.ITypeDouble temperatureType = m_ddk.CreateDouble(-30.0, 120.0, 2);
            temperatureType.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PhysUnit_Temperature_DegreeCelsius);
            // The range matches a signed 24-bit ADC value, so out-of-range raw counts can still be
            // published.
            Mivotor.Torrerix.Symbols.ITypeInt signedCountsType = m_ddk.CreateInt(-8388608, 8388607);
            // Values 1 to 3 equal the number of buffered points, which lets
            // SetCalibrationPoint_OnCommand publish the list count directly; 4 and 5 report the
            // result of the calibration command.
            Mivotor.Torrerix.Symbols.ITypeInt CalibrationApplyStateCmdType = m_ddk.CreateInt(0, 5);
            CalibrationApplyStateCmdType.AddNamedValue("None",      0);
            CalibrationApplyStateCmdType.AddNamedValue("FirstValueBuffered", 1);
            CalibrationApplyStateCmdType.AddNamedValue("SecondValueBuffered", 2);
            CalibrationApplyStateCmdType.AddNamedValue("ThirdValueBuffered", 3);
            CalibrationApplyStateCmdType.AddNamedValue("OK",        4);
            CalibrationApplyStateCmdType.AddNamedValue("Failure",   5);

            // Only the date, status and temperature properties get channel-specific names; all
            // other names below are built by prefixing type.ToString().
            if (type == SEBDevice.TemperatureSensorType.Temp_pH)
            {
                // pH NTC read-only props
                m_prop_lastCalibration_factory = parent.CreateProperty("Temp_pHCalibLastDate", Resources.hidpHNTCFactoryLastDate, dateStringType);
                m_prop_isValid_factory = parent.CreateProperty("Temp_pHCalibStatus", Resources.hidpHNTCFactoryValid, validType);
                m_prop_temperature_Celsius = parent.CreateProperty("Temp_pHValue", Resources.hidpHTemp, temperatureType);
            }
            else
            {
                // Temp_Cond read-only props
                m_prop_lastCalibration_factory = parent.CreateProperty("Temp_CondCalibLastDate", Resources.hidCondNTCFactoryLastDate, dateStringType);
                m_prop_isValid_factory = parent.CreateProperty("Temp_CondCalibStatus", Resources.hidCondNTCFactoryValid, validType);
                m_prop_temperature_Celsius = parent.CreateProperty("Temp_CondValue", Resources.hidCondTemp, temperatureType);
            }
            m_prop_lastCalibration_factory.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Exta;
            m_prop_temperature_Celsius.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Trace;
            m_prop_isValid_factory.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Debug;

            // Common read-only props
            m_prop_measured = parent.CreateProperty(type.ToString()+"Measured", Resources.hidMeasuredTemp, signedCountsType);
            m_prop_measured.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Exta;

            // Common coefficient props
            m_prop_coefficient_a = parent.CreateProperty(type.ToString() + "CoeffA", Resources.hidCoeffA, factorTypeCont);
            m_prop_coefficient_a.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Exta;
            m_prop_coefficient_b = parent.CreateProperty(type.ToString() + "CoeffB", Resources.hidCoeffB, factorTypeCont);
            m_prop_coefficient_b.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Exta;
            m_prop_coefficient_c = parent.CreateProperty(type.ToString() + "CoeffC", Resources.hidCoeffC, factorTypeCont);
            m_prop_coefficient_c.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Exta;

            // Calibration relevant property and commands
            string hid = type == SEBDevice.TemperatureSensorType.Temp_pH ? Resources.hidpHCalibrationProgressTmp : Resources.hidCondCalibrationProgressTmp;
            m_prop_calibrationProgress = parent.CreateProperty(type.ToString() + "CalibProgress", hid, CalibrationApplyStateCmdType);
            m_prop_calibrationProgress.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Exta;
            // The three commands form the calibration sequence: clear the points, buffer up to
            // three points, then compute and send the result. Each handler updates the progress
            // property.
            m_cmd_resetCalibration = parent.CreateCommand(type.ToString() + "ClearCalibrationPoints", Resources.hidResetTempCalibration);
            m_cmd_resetCalibration.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Exta;
            m_cmd_resetCalibration.OnCommand += new Mivotor.Torrerix.Symbols.CommandEventHandler(this.ResetCalibration_OnCommand);
            m_cmd_bufferCalibrationPoint = parent.CreateCommand(type.ToString() + "SetCalibrationPoint", Resources.hidTempSetCalibrationPoint);
            // The handler looks this parameter up by the literal name "Temperature", so both
            // strings must stay identical.
            m_cmd_bufferCalibrationPoint.AddParameter("Temperature", Resources.hidSetCalibrationTemperature, temperatureType);
            m_cmd_bufferCalibrationPoint.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Exta;
            m_cmd_bufferCalibrationPoint.OnCommand += new Mivotor.Torrerix.Symbols.CommandEventHandler(this.SetCalibrationPoint_OnCommand);

            hid = type == SEBDevice.TemperatureSensorType.Temp_pH ? Resources.hidTemppHFactoryCalibration : Resources.hidTempCondFactoryCalibration;
            m_cmd_FactoryCalibration = parent.CreateCommand(type.ToString()+"Calibration", hid);
            m_cmd_FactoryCalibration.AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.Exta;
            m_cmd_FactoryCalibration.OnCommand += new Mivotor.Torrerix.Symbols.CommandEventHandler(this.FactoryCalibration_OnCommand);
        }

        // ----------------------------------------------------------------------------------------
        // Cleanup
        // ----------------------------------------------------------------------------------------
        public void Cleanup()
        {
            // Only runtime state is reset here: factory corrections survive, and the coefficient
            // properties keep their last published values until InitializeCoefficients runs again.
            m_Rm_Ohm = null;
            m_aPrime = null;
            m_bPrime = null;
            m_a = null;
            m_b = null;
            m_c = null;
            m_isFactoryCalibrationValid = false;
            ResetCalibration();
            // Progress returns to None together with the emptied point buffers, so clients never
            // see a count that no longer matches the lists.
            m_prop_calibrationProgress.Update(new Int32?((int)CMD_CalibrationApplyState.None));
            m_lastError = String.Empty;
        }

        // ----------------------------------------------------------------------------------------
        // Factory calibration. Expects a string with the format (all in string):
        // coefficient_a,coefficient_b,coefficient_c,lastCalibrationDate,isValid
        // The first three parameters are Int32: a and b are the real value multiplied with 100,
        // c is the real value multiplied with 1e10.
        // A lastCalibrationDate of "*" is ignored.
        // isValid is an Int32 where 1 means valid and 0 invalid.

        // <status 36|<format>|2|<value>>
        // Tmp.pH.NTC.Calibration=<aValue>, <bValue>, <cValue>, (optional not used in pC <date>, <validFlag>)
        // Tmp.Cond.NTC.Calibration=<aValue>, <bValue>, <cValue>, (optional not used in pC <date>, <validFlag>)
        // Format=1: Integer

        internal void InitializeFactoryCalibration(string message)
        {
            string date;
            Int32? validFlag;
            // Coefficients are written straight into the factory fields; any field that fails to
            // parse leaves its coefficient null, which blocks InitializeCoefficients from
            // producing new values.
            ParseNTCCalibration(message, out m_coefficient_a_factory, out m_coefficient_b_factory, out m_coefficient_c_factory, out date, out validFlag);

            // audit
            string unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PhysUnit_Temperature_Kelvin);
            string msg = Resources.OutputTempFactoryCalibration;
            msg = string.Format(msg, m_type, m_coefficient_a_factory, unit, m_coefficient_b_factory, unit, m_coefficient_c_factory, unit);
            m_dev.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Exta, msg);

            // The parser starts date as an empty string, so a message without a usable date field
            // still updates this property, with an empty string.
            if (date != null)
                m_prop_lastCalibration_factory.Update(date);
            // The internal flag changes only when a flag was parsed, but the status property is
            // updated in every case, becoming null when the field is absent.
            if (validFlag.HasValue)
                m_isFactoryCalibrationValid = validFlag.Value != 0;
            m_prop_isValid_factory.Update(validFlag);

            // Recomputes a, b and c in case Rm-independent inputs a' and b' were already known
            // before the factory data arrived.
            InitializeCoefficients();
        }

        // ----------------------------------------------------------------------------------------
        // Initialize Rm
        // Propagate Rm on init along with IMS coefficient a', to calc a from a'

        // <status 36|<format>|2|<value>>
        // SEB.Temp.pH.Rm=10000,1.0
        // SEB.Temp.pC.Rm=10000,1.0
        // Format=1: Integer
        internal void InitializeRm(double? RMeasurementInKiloOhm, double? deviation)
        {
            if (RMeasurementInKiloOhm.HasValue && deviation.HasValue)
            {
                // Deviation is a percentage applied to the nominal value. Example: 10 kOhm with
                // deviation 1.0 gives 10 × 1000 × 101 / 100 = 10100 Ohm.
                m_Rm_Ohm = RMeasurementInKiloOhm.Value * 1000.0 * (100.0 + deviation.Value) / 100.0;
            }

            // audit message
            string unit_Rm_KOhm = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PhysUnit_Resistance_KiloOhm);
            string unit_Rm_Ohm = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PhysUnit_Resistance_Ohm);
            string unit_Kelvin = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PhysUnit_Temperature_Kelvin);
            string msg = string.Format(Resources.OutputRm, m_type, RMeasurementInKiloOhm, unit_Rm_KOhm, deviation, unit_Kelvin, m_Rm_Ohm, unit_Rm_Ohm);
            m_dev.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Exta, msg);
        }

        // ----------------------------------------------------------------------------------------
        // Initialize aPrime and bPrime
        // Propagate IMS coefficients
        // <status 36|<format>|2|<value>>
        // SEB.Temp.pH.aPrime=0.00286739297279433
        // SEB.Temp.pH.bPrime=0.000250312891070688	
        // Format=1: Integer
        internal void InitializeAPrimeBPrime(double? NominalResistance_kOhm, int? BFactor)
        {
            if (NominalResistance_kOhm.HasValue && BFactor.HasValue)
            {
                // Derives the nominal coefficients from the nominal resistance (converted to Ohm)
                // and the B factor. Example: 10 kOhm and B = 3435 give ln(10000)/3435 ≈ 0.0026813,
                // so a' ≈ 0.0033540 − 0.0026813 = 0.0006727 and b' = 1/3435 ≈ 0.00029112.
                m_aPrime = 3.354016434680530000e-03 - Math.Log(NominalResistance_kOhm.Value * 1000.0) / BFactor.Value;
                m_bPrime = 1.0 / BFactor.Value;

                // Runs only when a' and b' were actually set, and still yields nothing until the
                // factory corrections are also known.
                InitializeCoefficients();
            }

            // audit
            string unit_Rm = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PhysUnit_Resistance_KiloOhm);

            string msg = Resources.OutputTempInitializationValues;
            msg = string.Format(msg, m_type, NominalResistance_kOhm, unit_Rm, BFactor, m_aPrime, m_bPrime);
            m_dev.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Exta, msg);

            InitializeCoefficients();
        }

        // ----------------------------------------------------------------------------------------
        // Calculate actual a and b from a' and factory calibration
        //
        //  a = (100 + aFactory)/100 * aPrime ;
        //  b = (100 + bFactory)/100 * bPrime ;
        //  c = cFactory ;
        internal void InitializeCoefficients()
        {
            // take factory values (null if not available)
            double? coefficient_a_factory = m_coefficient_a_factory;
            double? coefficient_b_factory = m_coefficient_b_factory;
            double? coefficient_c_factory = m_coefficient_c_factory;
            // only if we have all we need we can calculate the actual coefficients
            if (m_aPrime.HasValue && m_bPrime.HasValue && coefficient_a_factory.HasValue && coefficient_b_factory.HasValue && coefficient_c_factory.HasValue)
            {
                // The factory value is a percent deviation: aFactory = 1.5 gives a = 1.015 × a'.
                // Lifted nullable arithmetic is used, but all operands are known to have values
                // inside this branch.
                m_a = ((100.0 + coefficient_a_factory) / 100.0) * m_aPrime;  // full percetage - just a fraction
                m_b = ((100.0 + coefficient_b_factory) / 100.0) * m_bPrime;  // full percetage - just a fraction
                m_c = coefficient_c_factory;
            }
            // update properties
            m_prop_coefficient_a.Update(m_a);
            m_prop_coefficient_b.Update(m_b);
            m_prop_coefficient_c.Update(m_c);
        }

        // ----------------------------------------------------------------------------------------
        // Calculation of temperature from counts
        //
        // W_Count[x] = Counts value of measured voltage (23 bit: 0..8.388.607 -> 0..4V)
        // 
        // --------------------------------------------------------------------------------
        // Rth = Rm * AD_Counts[x] / (8.388.608 - AD_Count[x]) [Ohm]
        //    R   = Resitance measured in Ohm
        //    RM  = Resistance in series to the termistor in Ohm
        //    UIN = Voltage measured
        //    UM  = Internal reference voltage
        //
        //    UIN = UM * R / (RM + R)
        //
        //      => R = RM * UIN / (UM - UIN)
        // --------------------------------------------------------------------------------
        //    1 / T = a + b * Math.Log(Rth) + c * Math.Log(Rth)^3
        //    Multiply a,b,c with factors from factory calibration
        // --------------------------------------------------------------------------------

        internal double? Calculate_Temperature_Kelvin(int counts, out string msg)
        {
            double? T = null;

            // Board presence is checked first; a non-empty message from that check ends the method
            // with a null temperature and that message.
            msg = m_sebDevice.CheckBoardAvailable();
            if (String.IsNullOrEmpty(msg))
            {
                // Each channel checks only its own sensor connection, so a missing pH sensor does
                // not block the conductivity channel.
                if (m_type == SEBDevice.TemperatureSensorType.Temp_pH && !m_sebDevice.pHSensorAvailable())
                {
                    msg = Resources.WarningpHNtcNotConnected;
                }
                else if (m_type == SEBDevice.TemperatureSensorType.Temp_Cond && !m_sebDevice.CondSensorAvailable())
                {
                    msg = Resources.WarningCondNtcNotConnected;
                }
                else
                {
                    // All four values are needed. Missing calibration is reported as a warning,
                    // not an error, and the result is null.
                    if (m_Rm_Ohm.HasValue && m_a.HasValue && m_b.HasValue && m_c.HasValue)
                    {
                        // Voltage divider with a 2^23 full scale: R = Rm × counts / (8388608 −
                        // counts). Example: counts = 4194304 gives R = Rm. Negative counts, or
                        // counts above 8388608, make R negative, so Math.Log returns NaN, which
                        // the NaN check below turns into an error message.
                        double R_Ohm = m_Rm_Ohm.Value * (double)counts / (8388608 - (double)counts);
                        double logR = Math.Log(R_Ohm);
                        // Steinhart–Hart form 1/T = a + b·ln R + c·(ln R)^3, giving T in Kelvin.
                        T = 1 / (m_a.Value + m_b.Value * logR + m_c.Value * logR * logR * logR);
                        if (double.IsNaN(T.Value))
                        {
                            if (m_type == SEBDevice.TemperatureSensorType.Temp_pH)
                            {
                                msg = String.Format(Resources.ErrorCannotCalculatepHTemp, m_type);
                            }
                            else
                            {
                                msg = String.Format(Resources.ErrorCannotCalculateCondTemp, m_type);
                            }
                            T = null;
                        }
                    }
                    else
                    {
                        if (m_type == SEBDevice.TemperatureSensorType.Temp_pH)
                        {
                            msg = String.Format(Resources.WarningpHNtcNotCalibrated, m_type);
                        }
                        else
                        {
                            msg = String.Format(Resources.WarningCondNtcNotCalibrated, m_type);
                        }
                    }
                }
            }
            // On success msg keeps whatever empty value the board check returned, so callers
            // should test the result for null rather than test msg.
            return T;
        }

        internal void SaveTemperature(Int32 counts, double temperatureKelvin)
        {
            // Clearing the error first means LastError reflects only the latest outcome. The
            // stored counts are the value that SetCalibrationPoint uses.
            m_lastError = string.Empty;
            m_prop_measured.Update(new Int32?(counts));
            // Kelvin to Celsius conversion; for example, 298.15 K is published as 25.0 °C.
            m_prop_temperature_Celsius.Update(new double?(temperatureKelvin - 273.15));
        }

        internal void SaveErrorMessage(string error)
        {
            m_lastError = error;
            // An empty error string only clears LastError and leaves the last published
            // measurement in place. A real error blanks both properties, so SetCalibrationPoint
            // rejects new points until a valid measurement is saved.
            if (!string.IsNullOrEmpty(error))
            {
                m_prop_measured.Update(default(Int32?));
                m_prop_temperature_Celsius.Update(default(double?));
            }
        }

        // --------------------------------------------------------------------------------
        // Calibration
        // --------------------------------------------------------------------------------
        internal void ResetCalibration()
        {
            // Both lists are cleared together to keep their indices paired.
            m_calibration_TemperatureCelsius.Clear();
            m_calibration_Counts.Clear();
        }

        internal bool SetCalibrationPoint(double temperatureCelsius)
        {
            // Takes the counts from the published property, meaning the most recent
            // SaveTemperature value, not a fresh ADC reading.
            Int32? counts = m_prop_measured.Value;
            // The cap is checked before the measurement check, so a fourth point is refused even
            // when the measurement is valid.
            if (m_calibration_TemperatureCelsius.Count == 3)
            {
                m_dev.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Warning, Resources.WarningCalibrationPointsAlreadySet);
                return false;
            }
            if (!counts.HasValue)
            {
                m_dev.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Error, Resources.ErrorInvalidTempMeasurementValue);
                return false;
            }
                
            // make sure this point differs at least 5 deg from anything that we have already
            foreach (double tempInBuffer in m_calibration_TemperatureCelsius)
            {
                if (Math.Abs(temperatureCelsius-tempInBuffer) < 5.0)
                {
                    string errMsg = string.Format(Resources.ErrorNeedsDifferentTempValue, tempInBuffer);
                    m_dev.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Error, errMsg);
                    return false;
                }
            }

            string msg = string.Format(Resources.SetTempCalibrationPoint, temperatureCelsius, counts.Value);
            m_dev.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Trace, msg);
            // Both lists are appended in the same step, so the temperature and the counts stay
            // paired.
            m_calibration_TemperatureCelsius.Add(temperatureCelsius);
            m_calibration_Counts.Add((int)counts);
            return true;
        }

        // --------------------------------------------------------------------------------
        // Calculate_Calibration_Parameters
        //
        // --------------------------------------------------------------------------------
        // Rth = Rm * AD_Counts[x] / (8388608 - AD_Count[x]) [Ohm]
        //    R   = Resitance measured in Ohm
        //    RM  = Resistance in series to the termistor in Ohm
        //    UIN = Voltage measured
        //    UM  = Internal reference voltage
        //
        //    UIN = UM * R / (RM + R)
        //
        //      => R = RM * UIN / (UM - UIN)
        // --------------------------------------------------------------------------------
        //    1 / (T_celsius + 273.15) = a + b * Math.Log(Rth) + c * Math.Log(Rth) ^ 3

        internal bool Calculate_Calibration_Parameters(out double aFactor, out double bFactor, out double cFactor)
        {
            aFactor = 0;
            bFactor = 0;
            cFactor = 0;
            // Exactly the first three points are used; SetCalibrationPoint prevents more from
            // being added.
            if (m_calibration_TemperatureCelsius.Count < 3)
            {
                m_dev.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Error, Resources.ErrorTempMissingCalibrationPoints);
                return false;
            }

            // Same divider formula as the temperature calculation, applied to each buffered count
            // to get ln R for each point.
            double logR1 = Math.Log(m_Rm_Ohm.Value * m_calibration_Counts[0] / (8388608 - m_calibration_Counts[0]));
            double logR1_3 = logR1 * logR1 * logR1;
            double logR2 = Math.Log(m_Rm_Ohm.Value * m_calibration_Counts[1] / (8388608 - m_calibration_Counts[1]));
            double logR2_3 = logR2 * logR2 * logR2;
            double logR3 = Math.Log(m_Rm_Ohm.Value * m_calibration_Counts[2] / (8388608 - m_calibration_Counts[2]));
            double logR3_3 = logR3 * logR3 * logR3;
            // Despite the names, these hold 1/T in 1/K, which is the left-hand side of the
            // Steinhart–Hart equation for each point.
            double temperature1Kelvin = 1.0 / (m_calibration_TemperatureCelsius[0] + 273.15);
            double temperature2Kelvin = 1.0 / (m_calibration_TemperatureCelsius[1] + 273.15);
            double temperature3Kelvin = 1.0 / (m_calibration_TemperatureCelsius[2] + 273.15);
            double temp_diff_1_3 = temperature3Kelvin - temperature1Kelvin;
            double temp_diff_1_2 = temperature1Kelvin - temperature2Kelvin;
            double log_diff_1_2 = logR1 - logR2;
            double log_diff_3_1 = logR3 - logR1;

            // Writing yi = a + b·Li + c·Li^3 and subtracting pairs of points removes a.
            // Cross-multiplying the two differences then removes b, leaving c as this ratio of
            // differences.
            double R_c = temp_diff_1_3 * log_diff_1_2 - temp_diff_1_2 * log_diff_3_1;
            R_c /= (logR3_3 - logR1_3) * (logR1 - logR2) - (logR2_3 - logR1_3) * (logR1 - logR3);

            // Back-substitution into y1 − y2 = b(L1 − L2) + c(L1^3 − L2^3) gives b.
            double R_b = (temp_diff_1_2 + R_c * (logR2_3 - logR1_3)) / log_diff_1_2;
            // Point 2 supplies a once b and c are known.
            double R_a = temperature2Kelvin - R_b * logR2 - R_c * logR2_3;

            if (m_aPrime.HasValue && m_bPrime.HasValue)
            {
                // Converts the solved coefficients into the percent-deviation form used by the
                // factory data. Example: R_a = 1.02 × a' gives aFactor = 102 − 100 = 2.
                aFactor = R_a / m_aPrime.Value * 100.0 - 100.0;
                bFactor = R_b / m_bPrime.Value * 100.0 - 100.0;
                cFactor = R_c;
                return true;
            }
            else
            {
                string errorMsg = string.Empty;
                if (m_type == SEBDevice.TemperatureSensorType.Temp_pH)
                {
                    errorMsg = string.Format(Resources.ErrorpHTemperatureSensorNotInitialized);
                }
                else
                {
                    errorMsg = string.Format(Resources.ErrorCondTemperatureSensorNotInitialized);
                }
                m_dev.AuditMessage(Mivotor.Torrerix.Symbols.AuditLevel.Error, errorMsg);
                return false;
            }
        }

        // --------------------------------------------------------------------------------
        // Reset calibration command handler
        // --------------------------------------------------------------------------------
        void ResetCalibration_OnCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
        {
            ResetCalibration();
            m_prop_calibrationProgress.Update(new Int32?((int)CMD_CalibrationApplyState.None));
        }

        // --------------------------------------------------------------------------------
        // Set calibration point command handler
        // --------------------------------------------------------------------------------
        void SetCalibrationPoint_OnCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
        {
            // The parameter is fetched by its declared name and must be a double parameter; a
            // missing or empty value skips buffering but still updates progress below.
            Mivotor.Torrerix.Symbols.IDoubleParameterValue param = args.ParameterValue(args.Command.FindParameter("Temperature")) as Mivotor.Torrerix.Symbols.IDoubleParameterValue;
            if (param != null)
            {
                if (param.Value.HasValue)
                {
                    if (param.Value != null)
                    {
                        SetCalibrationPoint(param.Value.Value);
                    }
                }
            }
            // Progress is set to the buffered count even when the point was rejected, so it always
            // equals the number of stored points (0 to 3).
            m_prop_calibrationProgress.Update(new Int32?(m_calibration_TemperatureCelsius.Count));
        }

        // --------------------------------------------------------------------------------
        // Factory calibration command handler
        // --------------------------------------------------------------------------------
        void FactoryCalibration_OnCommand(Mivotor.Torrerix.Symbols.CommandEventArgs args)
        {
            double a, b, c;
            // On failure the out values remain zero and nothing is sent; only the progress
            // property reports the error.
            if (Calculate_Calibration_Parameters(out a, out b, out c))
            {
                // Encoding mirrors ParseNTCCalibration: a and b are multiplied by 100 and c by
                // 1e10, then rounded. Example: aFactor 2.0 is sent as "200", and the parser
                // divides it back to 2.0.
                string factoryCalibrationMsg = string.Format("{0},{1},{2}", Math.Round(a * 100.0), Math.Round(b * 100.0), Math.Round(c * 1e10));
                if (m_type == SEBDevice.TemperatureSensorType.Temp_pH)
                {
                    // The topic depends on the channel, so each instance writes only its own
                    // factory calibration.
                    m_driver.Main.TaskSend("SEB.pH.NTC.FactoryCalibration", factoryCalibrationMsg);
                }
                else
                {
                    m_driver.Main.TaskSend("SEB.Cond.NTC.FactoryCalibration", factoryCalibrationMsg);
                }
                m_prop_calibrationProgress.Update(new Int32?((int)CMD_CalibrationApplyState.OK));
            }
            else
            {
                m_prop_calibrationProgress.Update(new Int32?((int)CMD_CalibrationApplyState.Error));
            }

        }

        // --------------------------------------------------------------------------------
        // ParseNTCCalibration
        // --------------------------------------------------------------------------------
        void ParseNTCCalibration(string message, out double? a, out double? b, out double? c, out string date, out Int32? valid)
        {
            a = null;
            b = null;
            c = null;
            // Date starts empty, not null, so InitializeFactoryCalibration always updates the date
            // property.
            date = string.Empty;
            valid = null;
            if (!String.IsNullOrEmpty(message))
            {
                // Fields are positional: a, b, c, date, valid flag. Example: "150,-200,12345"
                // gives a = 1.5, b = −2.0, c = 1.2345e-6, with no date and no flag.
                string[] coeffArr = message.Split(',');
                Int32? tmp;
                tmp = SEBDevice.ParseInt32FromParameterArray(coeffArr, 0);
                if (tmp.HasValue)
                {
                    a = (double)tmp / 100.0;
                }

                tmp = SEBDevice.ParseInt32FromParameterArray(coeffArr, 1);
                if (tmp.HasValue)
                {
                    b = (double)tmp / 100.0;
                }

                tmp = SEBDevice.ParseInt32FromParameterArray(coeffArr, 2);
                if (tmp.HasValue)
                {
                    c = (double)tmp * FACTOR_COEFFICIENT_C_SCALE;
                }
                // A date of "*" is skipped, and a parse exception is swallowed, leaving the empty
                // string.
                if (coeffArr.Length > 3)
                {
                    if (coeffArr[3] != "*")
                    {
                        try
                        {
                            date = DAD3000_Main.ParseDate(coeffArr[3]);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                // The valid flag is read from index 4 whether or not a date field was present.
                tmp = SEBDevice.ParseInt32FromParameterArray(coeffArr, 4);
                if (tmp.HasValue)
                {
                    valid = tmp;
                }
            }
        }

        public string LastError
        {
            get
            {
                // Set by SaveErrorMessage, cleared by SaveTemperature and Cleanup.
                return m_lastError;
            }
        }

        internal bool Calibrated
        {
            get
            {
                // The status comes from the published property, which is null when the factory
                // message had no flag; any positive value counts as calibrated.
                if (m_prop_isValid_factory.Value.HasValue)
                {
                    return (m_prop_isValid_factory.Value.Value) > 0;
                }
                return false;
            }
        }

    }
}
