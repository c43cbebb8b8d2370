/*
 * Converts raw AD counts from the sensor expansion board into pH values and runs the user's
 * one-point and two-point pH calibration, exposing all of it as device properties and commands.
 * Board, factory and user calibration results arrive as comma-separated strings through the
 * Initialize methods. Each such call folds the current set into one cumulative offset and slope in
 * CumulateEquationParts, which Calculate_pH then uses. SavepHValue and SaveErrorMessage keep the
 * latest counts, temperature and error, and the calibration command handlers read these when a
 * point is buffered or a one-point calibration runs. A calibration result is checked against limit
 * and warning properties before TaskSend passes it to the board, and the limits travel to and from
 * the board in matching comma-field formats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Mivotor.DAD3000.SensorExpansionBoard;

namespace Mivotor.DAD3000
{
    /// <summary>
    /// Holds the whole pH chain for one device: the board, factory and user layers of offset and
    /// slope, the buffered calibration points, and the limit checks. The constructor creates every
    /// property and command, so all other members assume it has run.
    /// </summary>
    internal class SEBpHCalculation
    {
        #region ' [private constants '

        // voltage formula: reference voltage 4.096 V
        const double REFERENCE_VOLTAGE_VOLT = 4.096;
        // voltage of one AD count
        const double VOLTAGE_PER_COUNT = 4.8828125E-7;

        /// <summary>
        /// Ideal electrode slope of 59.16 mV per pH unit at 25 °C, the Nernst value. A slope stored
        /// as 100 % means exactly this many volts per pH step.
        /// </summary>
        const double PERFECT_SLOPE_VOLT = 0.05916;

        // to calculate pH at reference temperature 298.15 K
        const double REFERENCE_TEMP_25_GRAD_CELSIUS = 25.0;

        #endregion

        #region ' [private fields ] '

        private IDDK m_ddk = null;
        private CmHelpers.UnitConversion m_unitConv = null;
        private IDevice m_dev = null;
        private Driver m_driver = null;
        private SEBDevice m_sebDevice = null;

        #region ' calibration results '
        /// <summary>
        /// Board-level offset in mV. It stays 0 until InitializeBoardCalibration receives a value,
        /// and Cleanup sets it back to 0.
        /// </summary>
        private double m_boardOffset_mV;
        private double m_cumulativeOffset_Volt;  // cumulative offset, volt unit
        /// <summary>
        /// Volts per pH unit at 25 °C, formed from the factory and user slope percentages. It is 0
        /// until CumulateEquationParts first runs, and while it is 0 Calculate_pH reports a missing
        /// calibration instead of a pH.
        /// </summary>
        private double m_cumulativeSlope_Volt;
        /// <summary>
        /// Factory offset (mV) and slope (%) as parsed from the board. A null value means the field
        /// was absent, and CumulateEquationParts and the calibration handlers then fall back to no
        /// offset and a 100 % slope.
        /// </summary>
        private double? m_offset_mV_factory;
        private double? m_slope_factory;
        #endregion

        /// <summary>
        /// Temperature from the last successful SavepHValue, in Kelvin. The calibration handlers
        /// convert it to Celsius when a command brings no temperature parameter, and
        /// SaveErrorMessage clears it.
        /// </summary>
        private double? m_temperature_Kelvin;
        /// <summary>
        /// Error text from the last measurement, set to empty by SavepHValue. Any non-empty value
        /// blocks buffering points and one-point calibration. The initial null counts as no error
        /// because the handlers test it with string.IsNullOrEmpty.
        /// </summary>
        private string m_lastError;


        private IStringProperty m_prop_lastCalibration_user;
        private IIntProperty m_prop_lastCalibrationStatus;
        private IIntProperty m_prop_lastCalibrationType;
        private IDoubleProperty m_prop_pHCalibValue1;
        private IDoubleProperty m_prop_pHCalibValue2;
        private IDoubleProperty m_prop_pHCalibPoint1;
        private IDoubleProperty m_prop_pHCalibPoint1Temp;
        private IIntProperty m_prop_pHCalibPoint1Raw;
        private IIntProperty m_prop_pHCalibPoint1Status;
        private IDoubleProperty m_prop_pHCalibPoint2;
        private IDoubleProperty m_prop_pHCalibPoint2Temp;
        private IIntProperty m_prop_pHCalibPoint2Raw;
        private IIntProperty m_prop_pHCalibPoint2Status;
        /// <summary>
        /// Overall result of the last calibration command, using the SEBDevice check-state values.
        /// Any failing precondition sets the error value; otherwise it receives the result of the
        /// limit checks.
        /// </summary>
        private IIntProperty m_prop_CalibrationProgress;
        /// <summary>
        /// Holds the counts from the latest SavepHValue. The point handlers and the one-point
        /// handler copy this value as the raw reading, so it must be current when those commands
        /// run.
        /// </summary>
        private IIntProperty m_prop_measured;                           // The AtoD raw value
        private IDoubleProperty m_prop_pHValue;

        private ICommand m_cmd_resetCalibration = null;
        private ICommand m_cmd_bufferFirstCalibrationPoint = null;
        private ICommand m_cmd_bufferSecondCalibrationPoint = null;
        private ICommand m_cmd_OnePointCalibration = null;
        private ICommand m_cmd_TwoPointCalibration = null;

        /// <summary>
        /// Point 1 is added before point 2 in the constructor, so index 0 of each of these lists
        /// belongs to point 1 and index 1 to point 2.
        /// </summary>
        private List<IDoubleProperty> m_calibration_pH = new List<IDoubleProperty>();
        private List<IDoubleProperty> m_calibration_TemperatureCelsius = new List<IDoubleProperty>();
        private List<IIntProperty> m_calibration_Counts = new List<IIntProperty>();

        #endregion

        #region ' [public members] '

        /// <summary>
        /// Builds the data types, then creates the properties, limit structs and commands on the
        /// parent device and wires each command to its handler. InitLimitationCheck runs here and
        /// creates the slope and offset value properties that CumulateEquationParts and Cleanup
        /// read later.
        /// </summary>
        public SEBpHCalculation(IDDK ddk, IDevice parent, Driver driver, SEBDevice sebDevice)
        {
            m_ddk = ddk;
            m_dev = parent;
            m_driver = driver;
            m_sebDevice = sebDevice;

            // unit conversion for performance limitation
            m_unitConv = new CmHelpers.UnitConversion();

            #region ' 1.1 create general symbols for remote data and initialize EEPROM value'

            ITypeString typeDateTime = m_ddk.CreateString(50);
            ITypeInt typeCalibrationStatus = m_ddk.CreateInt(0, 1);
            typeCalibrationStatus.AddNamedValue("NotCalibrated", 0);
            typeCalibrationStatus.AddNamedValue("Calibrated", 1);

            ITypeInt typeValidation = m_ddk.CreateInt(0, 1);
            typeValidation.AddNamedValue("NotAvailable", 0);
            typeValidation.AddNamedValue("Available", 1);
            typeValidation.AddNamedValue("Error", 2);

            // Covers the SEBDevice check-state constants and is used for the overall calibration
            // progress.
            ITypeInt typeActionResult = m_ddk.CreateInt(-1, 2);
            typeActionResult.AddNamedValue("NotExecutedYet", SEBDevice.Check_NotExecutedYet);
            typeActionResult.AddNamedValue("OK",             SEBDevice.Check_OK);
            typeActionResult.AddNamedValue("Warning",        SEBDevice.Check_Warning);
            typeActionResult.AddNamedValue("Error",          SEBDevice.Check_Error);

            // pH from 0 to 14 with three decimals. It is shared by the measured pH, the nominal
            // calibration pH parameters and the stored calibration pH properties.
            ITypeDouble typeAnalogOutDouble = m_ddk.CreateDouble(0.0, 14.0, 3);
            // Signed 24-bit count range, from -2^23 to 2^23 - 1.
            ITypeInt typeRawCounts = m_ddk.CreateInt(-8388608, 8388607);
            // Calibration temperatures are entered and stored in degrees Celsius; only the
            // measured temperature field is kept in Kelvin.
            ITypeDouble typeTemperature = m_ddk.CreateDouble(-30.0, 120.0, 2);
            typeTemperature.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.degC);

            #endregion


            #region ' 2.2 Create pH calibration commands and life time properties '
            // last calibration time
            m_prop_lastCalibration_user = parent.CreateProperty("pHCalibLastDate", Resources.hidpHCalibLastDate, typeDateTime);
            m_prop_lastCalibration_user.AuditLevel = AuditLevel.Qualification;

            // returned calibration status, up-to-date status
            m_prop_lastCalibrationStatus = parent.CreateProperty("pHCalibStatus", Resources.hidpHCalibrationStatus, typeCalibrationStatus);
            m_prop_lastCalibrationStatus.AuditLevel = AuditLevel.Qualification;

            // apply the calibration results for result display and report
            // currently we have two calibration points
            m_prop_pHCalibValue1 = parent.CreateProperty("pHCalibValue1", Resources.hidpHCalibValue1, typeAnalogOutDouble);
            m_prop_pHCalibValue1.AuditLevel = AuditLevel.Qualification;
            m_prop_pHCalibValue2 = parent.CreateProperty("pHCalibValue2", Resources.hidpHCalibValue2, typeAnalogOutDouble);
            m_prop_pHCalibValue2.AuditLevel = AuditLevel.Qualification;

            // distinguish the type from the signal from remote.
            ITypeInt typeCalibrationType = m_ddk.CreateInt((int)SEBDevice.CalibrationType.Offset, (int)SEBDevice.CalibrationType.TwoPoint);
            // The range spans the CalibrationType values from Offset to TwoPoint.
            // InitializeUserCalibration picks the value from the board's validation and pHUpper
            // fields.
            m_prop_lastCalibrationType = parent.CreateProperty("phCalibType", Resources.hidpHCalibrationType, typeCalibrationType);
            m_prop_lastCalibrationType.AuditLevel = AuditLevel.Service;

            // create the properties for limitation check
            InitLimitationCheck();

            // measured pH raw value
            m_prop_measured = parent.CreateProperty("pHMeasured", Resources.hidMeasuredpH, typeRawCounts);
            m_prop_measured.AuditLevel = AuditLevel.Service;
            // pH value created for pH workflow
            m_prop_pHValue = parent.CreateProperty("pHValue", Resources.hidpH, typeAnalogOutDouble);
            m_prop_pHValue.AuditLevel = AuditLevel.Daily;

            // to show the progress of remote 
            m_prop_CalibrationProgress = parent.CreateProperty("pHCalibrationProgress", Resources.hidpHCalibProgress, typeActionResult);
            m_prop_CalibrationProgress.AuditLevel = AuditLevel.Qualification;
            // Starts in the not-executed state, so no stale result shows before the first
            // calibration command.
            m_prop_CalibrationProgress.Update(SEBDevice.Check_NotExecutedYet);

            // One-point calibration takes the nominal pH and an optional temperature. Without a
            // temperature the handler uses the last measured one.
            m_cmd_OnePointCalibration = parent.CreateCommand("pHOnePointCalibration", Resources.hidpHOnePointCalibration);
            m_cmd_OnePointCalibration.AddParameter("pH", Resources.hidpHCalibrationpHNominal, typeAnalogOutDouble);
            m_cmd_OnePointCalibration.AddParameter("Temperature", Resources.hidpHCalibrationTemperature, typeTemperature);
            m_cmd_OnePointCalibration.AuditLevel = AuditLevel.Qualification;
            m_cmd_OnePointCalibration.OnCommand += OnePointCalibrationPoint_OnCommand;

            // Clearing points resets only the buffered points and the progress; stored calibration
            // results stay as they are.
            m_cmd_resetCalibration = parent.CreateCommand("pHClearCalibrationPoints", Resources.hidpHResetCalibration);
            m_cmd_resetCalibration.AuditLevel = AuditLevel.Qualification;
            m_cmd_resetCalibration.OnCommand += ResetCalibration_OnCommand;

            // Buffering point 1 stores the current raw counts together with the given pH and
            // temperature. Point 2 below works the same way.
            m_cmd_bufferFirstCalibrationPoint = parent.CreateCommand("pHSetCalibrationPoint1", Resources.hidpHSetCalibrationPoint1);
            m_cmd_bufferFirstCalibrationPoint.AddParameter("pH", Resources.hidpHCalibrationpHNominal, typeAnalogOutDouble);
            m_cmd_bufferFirstCalibrationPoint.AddParameter("Temperature", Resources.hidpHCalibrationTemperature, typeTemperature);
            m_cmd_bufferFirstCalibrationPoint.AuditLevel = AuditLevel.Qualification;
            m_cmd_bufferFirstCalibrationPoint.OnCommand += SetFirstCalibrationPoint_OnCommand;

            m_prop_pHCalibPoint1 = parent.CreateProperty("pHCalibrationPoint1", Resources.hidpHCalibPoint1, typeAnalogOutDouble);
            m_prop_pHCalibPoint1.AuditLevel = AuditLevel.Qualification;
            m_calibration_pH.Add(m_prop_pHCalibPoint1);

            m_prop_pHCalibPoint1Status = parent.CreateProperty("pHCalibrationPoint1Status", Resources.hidpHCalibPoint1Status, typeValidation);
            m_prop_pHCalibPoint1Status.AuditLevel = AuditLevel.Qualification;
            // Status 0 means no point is buffered. TwoPointCalibrationPoint_OnCommand needs status
            // 1 on both points.
            m_prop_pHCalibPoint1Status.Update(0);

            m_prop_pHCalibPoint1Temp = parent.CreateProperty("pHCalibrationPoint1Temp", Resources.hidpHCalibPoint1Temp, typeTemperature);
            m_prop_pHCalibPoint1Temp.AuditLevel = AuditLevel.Qualification;
            m_calibration_TemperatureCelsius.Add(m_prop_pHCalibPoint1Temp);

            m_prop_pHCalibPoint1Raw = parent.CreateProperty("pHCalibrationPoint1Raw", Resources.hidpHCalibPoint1Raw, typeRawCounts);
            m_prop_pHCalibPoint1Raw.AuditLevel = AuditLevel.Service;
            m_calibration_Counts.Add(m_prop_pHCalibPoint1Raw);

            // -----------------------------

            m_cmd_bufferSecondCalibrationPoint = parent.CreateCommand("pHSetCalibrationPoint2", Resources.hidpHSetCalibrationPoint2);
            m_cmd_bufferSecondCalibrationPoint.AddParameter("pH", Resources.hidpHCalibrationpHNominal, typeAnalogOutDouble);
            m_cmd_bufferSecondCalibrationPoint.AddParameter("Temperature", Resources.hidpHCalibrationTemperature, typeTemperature);
            m_cmd_bufferSecondCalibrationPoint.AuditLevel = AuditLevel.Qualification;
            m_cmd_bufferSecondCalibrationPoint.OnCommand += SetSecondCalibrationPoint_OnCommand;

            m_prop_pHCalibPoint2 = parent.CreateProperty("pHCalibrationPoint2", Resources.hidpHCalibPoint2, typeAnalogOutDouble);
            m_prop_pHCalibPoint2.AuditLevel = AuditLevel.Qualification;
            m_calibration_pH.Add(m_prop_pHCalibPoint2);

            m_prop_pHCalibPoint2Status = parent.CreateProperty("pHCalibrationPoint2Status", Resources.hidpHCalibPoint2Status, typeValidation);
            m_prop_pHCalibPoint2Status.AuditLevel = AuditLevel.Qualification;
            m_prop_pHCalibPoint2Status.Update(0);

            m_prop_pHCalibPoint2Temp = parent.CreateProperty("pHCalibrationPoint2Temp", Resources.hidpHCalibPoint2Temp, typeTemperature);
            m_prop_pHCalibPoint2Temp.AuditLevel = AuditLevel.Qualification;
            m_calibration_TemperatureCelsius.Add(m_prop_pHCalibPoint2Temp);

            m_prop_pHCalibPoint2Raw = parent.CreateProperty("pHCalibrationPoint2Raw", Resources.hidpHCalibPoint2Raw, typeRawCounts);
            m_prop_pHCalibPoint2Raw.AuditLevel = AuditLevel.Service;
            m_calibration_Counts.Add(m_prop_pHCalibPoint2Raw);

            //---------------------
            m_cmd_TwoPointCalibration = parent.CreateCommand("pHTwoPointCalibration", Resources.hidpHTwoPointCalibration);
            // Two-point calibration takes no parameters and works only from the two buffered
            // points.
            m_cmd_TwoPointCalibration.AuditLevel = AuditLevel.Qualification;
            m_cmd_TwoPointCalibration.OnCommand += TwoPointCalibrationPoint_OnCommand;

            #endregion
        }

        /// <summary>
        /// Called when the driver disconnects from the device
        /// </summary>
        public void Cleanup()
        {
            // Sets the factory slope to 100 % and the board offset to 0, and clears limits,
            // warnings, calibration values, date and status. It then clears the buffered points
            // through ResetCalibration.
            m_slope_factory = 100.0;
            m_prop_SlopeValue.Update(100.0);
            m_boardOffset_mV = 0;

            // A null limit or warning makes the matching branch in CheckOffsetLimitation and
            // CheckSlopeLimitation skip its test until InitializeLowerLimits or
            // InitializeUpperLimits supplies a value again.
            m_prop_OffsetLowerWarning.Update(null);
            m_prop_OffsetLowerLimit.Update(null);
            m_prop_SlopeLowerWarning.Update(null);
            m_prop_SlopeLowerLimit.Update(null);
            m_prop_OffsetUpperWarning.Update(null);
            m_prop_OffsetUpperLimit.Update(null);
            m_prop_SlopeUpperWarning.Update(null);
            m_prop_SlopeUpperLimit.Update(null);

            m_prop_SlopeValue.Update(null);
            m_prop_OffsetValue.Update(null);
            m_prop_lastCalibration_user.Update("");
            m_prop_lastCalibrationStatus.Update(null);

            // Runs last, so the progress and point statuses end in their initial states.
            ResetCalibration();
        }
        #endregion

        #region ' [set factory calibration result] '

        // intial the offset, slope etc from EEPROM rather a cached prop value.
        internal void InitializeFactoryCalibration(string message)
        {
            // Parses the factory record straight into the factory offset and slope fields, writes
            // them to the audit trail and rebuilds the cumulative terms. An empty message leaves
            // both fields null, which drops the factory layer from the calculation.
            string dateOfCalibOld;
            int? validationOld;

            ParsepHCalibration(message, out m_offset_mV_factory, out m_slope_factory,
                                         out dateOfCalibOld, out validationOld);

            string pHUnit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.p_orel);
            string mvUnit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.mV);
            
            // output the facory calibration result
            string auditMsg = Resources.OutputpHFactoryCalibration;
            // The resource string receives offset, mV unit, slope and slope unit in that order, so
            // its placeholders must run from {0} to {3}.
            auditMsg = String.Format(auditMsg, m_offset_mV_factory, mvUnit, m_slope_factory, pHUnit);
            m_dev.AuditMessage(AuditLevel.Service, auditMsg);

            CumulateEquationParts();
        }
        #endregion

        #region ' [set user calibration result] '
        // intial the offset, slope etc from EEPROM rather a cached prop value.
        internal void InitializeUserCalibration(string message)
        {
            // Parses the user record, publishes offset and slope as the value properties, derives
            // the calibration type and rebuilds the cumulative terms. The properties must be
            // updated before CumulateEquationParts runs, because it reads the user layer from
            // m_prop_OffsetValue and m_prop_SlopeValue rather than from fields.
            double? offset_mV;
            double? slopeUserSpecific;
            double? pHValueLower;
            double? pHValueUpper;
            string dateOfCalib;
            int? validation;

            // Example: "-2000,10204,400,700,*,1" yields offset -2 mV, slope 102.04 %, pH 4.00 and
            // 7.00, an empty date and validation 1.
            ParsepHUserCalibration(message, out offset_mV, out slopeUserSpecific, out pHValueLower, out pHValueUpper, 
                                            out dateOfCalib, out validation);

            m_prop_OffsetValue.Update(offset_mV);
            m_prop_SlopeValue.Update(slopeUserSpecific);

            // The type stays Offset unless validation is positive. In that case an absent pHUpper
            // gives OnePoint, which matches the one-point command leaving that field empty, and a
            // present one gives TwoPoint. In the example, validation 1 with pHUpper 7.00 gives
            // TwoPoint.
            m_prop_lastCalibrationType.Update((int)SEBDevice.CalibrationType.Offset);
            if ((validation.HasValue) && (validation.Value > 0))
            {
                if(!pHValueUpper.HasValue)
                    m_prop_lastCalibrationType.Update((int)SEBDevice.CalibrationType.OnePoint);
                else
                    m_prop_lastCalibrationType.Update((int)SEBDevice.CalibrationType.TwoPoint);
            }

            m_prop_pHCalibValue1.Update(pHValueLower);
            m_prop_pHCalibValue2.Update(pHValueUpper);

            // The date is empty when its field was "*", absent or not parseable.
            m_prop_lastCalibration_user.Update(dateOfCalib);
            m_prop_lastCalibrationStatus.Update(validation);

            // output the user calibration result
            string pHUnit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.p_orel);
            string mvUnit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.mV);
            string auditMsg = Resources.OutputpHUserCalibration;
            auditMsg = String.Format(auditMsg, offset_mV, mvUnit, slopeUserSpecific, pHUnit);
            m_dev.AuditMessage(AuditLevel.Service, auditMsg);

            // Rebuilds the cumulative terms so the next Calculate_pH uses the new user layer.
            CumulateEquationParts();
        }
        #endregion

        #region ' [set board calibration result] '
        // intial the offset, slope etc from EEPROM rather a cached prop value.
        internal void InitializeBoardCalibration(double? offset_mV)
        {
            // A null offset keeps the previous board offset instead of clearing it. The audit
            // message then reports that kept value before the cumulative terms are rebuilt.
            if (offset_mV.HasValue)
            {
                m_boardOffset_mV = offset_mV.Value;
            }

            string mvUnit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.mV);
            string auditMsg = Resources.OutputpHBoardCalibration;
            auditMsg = String.Format(auditMsg, m_boardOffset_mV, mvUnit);
            m_dev.AuditMessage(AuditLevel.Service, auditMsg);

            CumulateEquationParts();
        }
        #endregion

        #region ' [save the measured pH value and temperature] '
        /// <summary>
        /// Save the measured raw value, the pH value and the temperature.
        /// </summary>
        /// <param name="counts"></param>
        /// <param name="pH"></param>
        /// <param name="temperature_Kelvin"></param>
        internal void SavepHValue(int counts, double pH, double? temperature_Kelvin)
        {
            // Records a successful measurement: counts and pH go to their properties, and the
            // temperature is kept for later calibration points.
            m_prop_measured.Update(counts);
            m_prop_pHValue.Update(pH);
            m_temperature_Kelvin = temperature_Kelvin;
            // Clearing the error here lets the calibration commands run again after a failed
            // measurement.
            m_lastError = string.Empty;
        }

        /// <summary>
        /// Stores the error. A non-empty message also clears counts, pH and temperature, so no
        /// calibration point can be taken from the stale reading. A null or empty message only
        /// replaces the text and keeps the last values.
        /// </summary>
        internal void SaveErrorMessage(string error)
        {
            m_lastError = error;
            if (!string.IsNullOrEmpty(error))
            {
                m_prop_measured.Update(null);
                m_prop_pHValue.Update(null);
                m_temperature_Kelvin = null;
            }
        }

        #endregion

        #region ' [ help functions ] '
        /// <param name="counts">AtoD raw value</param>
        /// <param name="temperature_Kelvin">temperature in Kelvin</param>
        /// <param name="msg"></param>
        /// <returns></returns>
        internal double? Calculate_pH(int counts, double temperature_Kelvin, out string msg)
        {
            // Returns null with msg set when the board check reports a problem or no slope is
            // available. Otherwise it computes pH = 7 - (V - offset) * (298.15 / T) / slope, with
            // V = counts * VOLTAGE_PER_COUNT. Example: 100000 counts, zero offset, slope 0.05916 V
            // and T = 298.15 K give V = 0.048828 V and pH ≈ 7 - 0.8254 = 6.17.
            double? pH = null;
            msg = m_sebDevice.CheckBoardAvailable();

            if (String.IsNullOrEmpty(msg))
            {
                // Scales the measured voltage back to 25 °C, because the electrode voltage per pH
                // unit grows in proportion to absolute temperature. At 310.15 K the ratio is about
                // 0.961.
                double temp_Ratio = (REFERENCE_TEMP_25_GRAD_CELSIUS + 273.15) / temperature_Kelvin;

                // The slope is zero until an Initialize call has run CumulateEquationParts, so the
                // zero doubles as the not-calibrated signal.
                if (m_cumulativeSlope_Volt != 0)
                    pH = -((counts * VOLTAGE_PER_COUNT - m_cumulativeOffset_Volt) * temp_Ratio / m_cumulativeSlope_Volt) + 7;        // valid_temperature > 0
                else
                    msg = Resources.ErrorpHMissingCalibration;
            }

            // A null result comes with msg set, so callers can show msg whenever the pH is null.
            return pH;
        }

        #region ' [ calibration commands ] '
        /// <summary>
        /// Clears both buffered points, their statuses and the progress. Stored calibration results
        /// and the cumulative terms stay untouched. Both the reset command and Cleanup call it.
        /// </summary>
        internal void ResetCalibration()
        {
            // Clear all the previous calibration points
            m_prop_pHCalibPoint1.Update(null);
            m_prop_pHCalibPoint2.Update(null);
            m_prop_pHCalibPoint1Raw.Update(null);
            m_prop_pHCalibPoint2Raw.Update(null);
            m_prop_pHCalibPoint1Temp.Update(null);
            m_prop_pHCalibPoint2Temp.Update(null);
            m_prop_pHCalibPoint1Status.Update(0);
            m_prop_pHCalibPoint2Status.Update(0);
            m_prop_CalibrationProgress.Update(SEBDevice.Check_NotExecutedYet);
        }
        #endregion

        /// <summary>
        /// Solves two points for the residual offset (in volts, on top of existingOffset) and the
        /// user slope in percent, using the model V - offset = -k * (pH - 7) * T. Dividing the two
        /// point equations removes k: (Vhigh - offset) = Tempratio * pHRatio * (Vlow - offset),
        /// which rearranges to the offset formula below. The caller guarantees that the two pH
        /// values differ by at least 1.
        /// </summary>
        internal void Calculate_Calibration_Parameters(double[] pH,
                                             int[] raw,
                                             double[] tempCelsius,
                                             double existingOffset,
                                             double existingSlope,
                                             out double offset,
                                             out double slope)
        {
            // These defaults remain only if both points sit at pH 7, which the two-point handler
            // rules out.
            offset = 0;
            slope = 100;

            // Determine which point is the low pt and which is the high pt:
            int lowpoint = 0;
            int highpoint = 1;
            // A pH 7 point in slot 0 moves to the high slot; a pH 7 point in slot 1 is already
            // there. Either way pH[highpoint] - 7 is 0 and pH[lowpoint] - 7 is not, so pHRatio
            // becomes 0 instead of dividing by zero. The offset then reduces to Vhigh, the voltage
            // of the pH 7 point.
            if (pH[0] == 7)        // unnecessary to use Math.Abs(pH[0] - 7)<0.1 
            {
                lowpoint = 1;
                highpoint = 0;
            }


            // Subtracting the board and factory offset first makes the computed offset a user
            // residual on top of them. VOLTAGE_PER_COUNT equals REFERENCE_VOLTAGE_VOLT / 2^23, so
            // 100000 counts are 0.048828 V.
            double Vlow = VOLTAGE_PER_COUNT * raw[lowpoint] - existingOffset;   // voltage = AD counts * voltage per count: Volt
            double Vhigh = VOLTAGE_PER_COUNT * raw[highpoint] - existingOffset; // voltage = AD counts * voltage per count: Volt
            // Ratio of the absolute temperatures of the two points; 25 °C and 35 °C give 308.15 /
            // 298.15 ≈ 1.034.
            double Tempratio = (tempCelsius[highpoint] + 273.15) / (tempCelsius[lowpoint] + 273.15);
            double pHRatio = (pH[highpoint] - 7) / (pH[lowpoint] - 7);
            // Example: pH 4 at 0.17948 V and pH 10 at -0.17548 V, both at 25 °C. Tempratio is 1
            // and pHRatio is -1, so offset = (-0.17948 + 0.17548) / -2 = 0.002 V.
            offset = (Vlow * Tempratio * pHRatio - Vhigh) / (Tempratio * pHRatio - 1);


            double? slopeLow = null;
            double? slopeHigh = null;
            if (pH[lowpoint] != 7)      // unnecessary to use Math.Abs(pH[lowpoint] - 7)<0.1 
            {
                double tempRatioLow = (REFERENCE_TEMP_25_GRAD_CELSIUS + 273.15) / (tempCelsius[lowpoint] + 273.15);
                // Each slope is the measured volts per pH unit at 25 °C as a fraction of the ideal
                // slope. In the example, -(0.17948 - 0.002) / (4 - 7) / 0.05916 = 1.0, and the pH
                // 10 point gives -(-0.17548 - 0.002) / 3 / 0.05916 = 1.0 as well.
                slopeLow = -(Vlow - offset) * tempRatioLow / (pH[lowpoint] - 7) / PERFECT_SLOPE_VOLT;
            }
            if (pH[highpoint] != 7)     // unnecessary to use Math.Abs(pH[highpoint] - 7)<0.1 
            {
                double tempRatioHigh = (REFERENCE_TEMP_25_GRAD_CELSIUS + 273.15) / (tempCelsius[highpoint] + 273.15);
                slopeHigh = -(Vhigh - offset) * tempRatioHigh / (pH[highpoint] - 7) / PERFECT_SLOPE_VOLT;
            }

            // When both points lie off pH 7, the two slope estimates are averaged.
            if ((slopeLow != null) && (slopeHigh != null))
            {
                slope = (slopeLow.Value + slopeHigh.Value) / 2;
                // Multiplying by 10000 / existingSlope turns the fraction into percent and divides
                // out the factory slope, because CumulateEquationParts multiplies the two slopes.
                // A fraction of 1.0 with a factory slope of 98 % gives 1.0 * 10000 / 98 ≈ 102.04
                // %, and 98 % of 102.04 % is about 100 % of ideal.
                slope *= 100 * 100 / existingSlope;  // USER Calibration value = factory calibration value * user specific value.
            }
            else if (slopeLow != null)
            {
                // Only one point differs from pH 7, so its slope is used alone, with the same
                // scaling.
                slope = slopeLow.Value;
                slope *= 100 * 100 / existingSlope;  
            }
            else if (slopeHigh != null)
            {
                slope = slopeHigh.Value;
                slope *= 100 * 100 / existingSlope;  
            }
        }

        /// <summary>
        /// Single-point version: it treats all voltage left after existingOffset as slope response
        /// and returns the user slope in percent of the factory slope. Example at 25 °C with pH 4,
        /// Vx = 0.17748 V and existingSlope 100: -0.17748 / -3 / 0.05916 = 1.0, which scales to 100
        /// %. A pH of exactly 7 would divide by zero, and the one-point handler rejects it before
        /// calling.
        /// </summary>
        internal void Calculate_Calibration_Slope(double pH,
                                             int raw,
                                             double tempCelsius,
                                             double existingOffset,
                                             double existingSlope,
                                             out double slope)
        {
            slope = 100;
            double Vx = VOLTAGE_PER_COUNT * raw - existingOffset;
            double tempRatio = (REFERENCE_TEMP_25_GRAD_CELSIUS + 273.15) / (tempCelsius + 273.15);
            slope = -Vx * tempRatio / (pH - 7) / PERFECT_SLOPE_VOLT;
            slope *= 100 * 100 / existingSlope;  // USER Calibration value = factory calibration value * user specific value.
        }


        /// <summary>
        /// Handler for the clear command; ResetCalibration does the work.
        /// </summary>
        private void ResetCalibration_OnCommand(CommandEventArgs args)
        {
            ResetCalibration();
        }

        /// <summary>
        /// Buffers point 1 from the current raw counts, the given pH and the given or last measured
        /// temperature, and sets its status to 1 on success. Any failure (a pending measurement
        /// error, no pH, no temperature or no current counts) writes a warning audit message and
        /// sets the status to the error value instead. That keeps the two-point command from
        /// running.
        /// </summary>
        private void SetFirstCalibrationPoint_OnCommand(CommandEventArgs args)
        {
            if (string.IsNullOrEmpty(m_lastError))
            {
                // The pH parameter must be present and hold a value; the pattern match also
                // rejects a parameter of another type.
                if (args.ParameterValue(args.Command.FindParameter("pH")) is IDoubleParameterValue pH &&
                    pH.Value.HasValue)
                {
                    var val_pH = pH.Value;
                    double? valid_temperature = null;

                    // Temperature is optional. A given Celsius value wins; otherwise the Kelvin
                    // value from the last SavepHValue is converted, so 298.15 K becomes 25 °C.
                    if (args.ParameterValue(args.Command.FindParameter("Temperature")) is IDoubleParameterValue temperature &&
                                                    temperature.Value.HasValue)
                    {
                        valid_temperature = temperature.Value;
                    }
                    else
                    {
                        // When both temperatures are missing, the status is set to error here, and
                        // the check below then fails as well, so two warnings are written.
                        if (m_temperature_Kelvin.HasValue)
                            valid_temperature = m_temperature_Kelvin.Value - 273.15;
                        else
                        {
                            m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorpHMissingTemperature);
                            m_prop_pHCalibPoint1Status.Update(SEBDevice.Check_Error);
                        }
                    }

                    // Counts come from m_prop_measured, which SaveErrorMessage sets to null, so a
                    // point cannot be taken from a reading that ended in an error.
                    if ((val_pH.HasValue) &&
                        (val_pH.HasValue && m_prop_measured.Value.HasValue && valid_temperature.HasValue))
                    {
                        m_prop_pHCalibPoint1.Update(val_pH);
                        m_prop_pHCalibPoint1Raw.Update(m_prop_measured.Value);
                        m_prop_pHCalibPoint1Temp.Update(valid_temperature);
                        m_prop_pHCalibPoint1Status.Update(1);
                    }
                    else
                    {
                        m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorInvalidCalibrationPoint);
                        m_prop_pHCalibPoint1Status.Update(SEBDevice.Check_Error);
                    }
                }
                else
                {
                    m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorpHSetCalibrationPoint);
                    m_prop_pHCalibPoint1Status.Update(SEBDevice.Check_Error);
                }

            }
            else
            {
                m_dev.AuditMessage(AuditLevel.Warning, m_lastError);
                m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorInvalidCalibrationPoint);
                m_prop_pHCalibPoint1Status.Update(SEBDevice.Check_Error);
            }
        }

        /// <summary>
        /// Same steps as SetFirstCalibrationPoint_OnCommand, writing into the point 2 properties
        /// and status.
        /// </summary>
        private void SetSecondCalibrationPoint_OnCommand(CommandEventArgs args)
        {
            if (string.IsNullOrEmpty(m_lastError))
            {
                if (args.ParameterValue(args.Command.FindParameter("pH")) is IDoubleParameterValue pH &&
                    pH.Value.HasValue)
                {
                    var val_pH = pH.Value;
                    double? valid_temperature = null;

                    if (args.ParameterValue(args.Command.FindParameter("Temperature")) is IDoubleParameterValue temperature &&
                                                    temperature.Value.HasValue)
                    {
                        valid_temperature = temperature.Value;
                    }
                    else
                    {
                        if (m_temperature_Kelvin.HasValue)
                            valid_temperature = m_temperature_Kelvin.Value - 273.15;
                        else
                        {
                            m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorpHMissingTemperature);
                            m_prop_pHCalibPoint2Status.Update(SEBDevice.Check_Error);
                        }
                    }

                    if ((val_pH.HasValue) &&
                        (val_pH.HasValue && m_prop_measured.Value.HasValue && valid_temperature.HasValue))
                    {
                        m_prop_pHCalibPoint2.Update(val_pH);
                        m_prop_pHCalibPoint2Raw.Update(m_prop_measured.Value);
                        m_prop_pHCalibPoint2Temp.Update(valid_temperature);
                        m_prop_pHCalibPoint2Status.Update(1);
                    }
                    else
                    {
                        m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorInvalidCalibrationPoint);
                        m_prop_pHCalibPoint2Status.Update(SEBDevice.Check_Error);
                    }
                }
                else
                {
                    m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorpHSetCalibrationPoint);
                    m_prop_pHCalibPoint2Status.Update(SEBDevice.Check_Error);
                }
            }
            else
            {
                m_dev.AuditMessage(AuditLevel.Warning, m_lastError);
                m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorInvalidCalibrationPoint);
                m_prop_pHCalibPoint2Status.Update(SEBDevice.Check_Error);
            }
        }

        /// <summary>
        /// Runs a one-point calibration on the current reading. It checks board and sensor and
        /// resolves pH and temperature as the point handlers do. It then computes a user slope
        /// against the board plus factory offset and factory slope, checks it against the slope
        /// limits and sends it to the board. The offset is not recalibrated, and the message leaves
        /// the offset field empty.
        /// </summary>
        private void OnePointCalibrationPoint_OnCommand(CommandEventArgs args)
        {
            var msg = m_sebDevice.CheckBoardAvailable();

            if (!string.IsNullOrEmpty(msg))
            {
                m_dev.AuditMessage(AuditLevel.Warning, msg);
                m_prop_CalibrationProgress.Update(SEBDevice.Check_Error);
                return;
            }

            // Early returns here leave the point statuses and buffered points untouched; only the
            // progress shows the error.
            if (!m_sebDevice.pHSensorAvailable())
            {
                m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorpHSensorNotAvailable);
                m_prop_CalibrationProgress.Update(SEBDevice.Check_Error);
                return;
            }

            if (string.IsNullOrEmpty(m_lastError))
            {
                if (args.ParameterValue(args.Command.FindParameter("pH")) is IDoubleParameterValue pH &&
                    pH.Value.HasValue)
                {
                    var val_pH = pH.Value;
                    double? valid_temperature = null;

                    if ((args.ParameterValue(args.Command.FindParameter("Temperature")) is IDoubleParameterValue temperature) &&
                                                           temperature.Value.HasValue)
                    {
                        valid_temperature = temperature.Value;
                    }
                    else
                    {
                        if (m_temperature_Kelvin.HasValue)
                            valid_temperature = m_temperature_Kelvin.Value - 273.15;
                        else
                        {
                            m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorpHMissingTemperature);
                            m_prop_CalibrationProgress.Update(SEBDevice.Check_Error);
                        }
                    }

                    // pH 7 carries no slope information, because pH - 7 is the divisor in
                    // Calculate_Calibration_Slope.
                    if(val_pH == 7)
                    {
                        m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorInvalidpHonePointCalibration);
                        m_prop_CalibrationProgress.Update(SEBDevice.Check_Error);
                        return;
                    }

                    // The remaining checks need current counts and a resolved temperature; a
                    // missing temperature already set the error progress above.
                    if ((val_pH.HasValue) && 
                        (m_prop_measured.Value.HasValue && valid_temperature.HasValue))
                    {
                        // Board plus factory offset in volts, with mV values scaled by 0.001. A
                        // 0.5 mV board offset and a 1.5 mV factory offset give 0.002 V. The user
                        // offset is not included.
                        double offset_volt = (m_boardOffset_mV) * 0.001;
                        double slope = 100;
                        if (m_offset_mV_factory.HasValue)
                            offset_volt += m_offset_mV_factory.Value * 0.001;
                        if (m_slope_factory.HasValue)
                            slope = m_slope_factory.Value;

                        string auditMsg = Resources.InfopHOnePointCalibration;
                        auditMsg = String.Format(auditMsg, val_pH, valid_temperature,m_prop_measured.Value);
                        m_dev.AuditMessage(AuditLevel.Qualification, auditMsg);

                        double slopeUserSpecific;
                        Calculate_Calibration_Slope(val_pH.Value, m_prop_measured.Value.Value, 
                                                    valid_temperature.Value, offset_volt, slope,
                                                    out slopeUserSpecific);

                        // first check limitation
                        var checkSlope = CheckSlopeLimitation(slopeUserSpecific);
                        // Progress receives the slope check result, so OK or Warning is shown
                        // while the value is still sent; only Error stops here.
                        m_prop_CalibrationProgress.Update((int)checkSlope);

                        if (checkSlope == SEBDevice.CheckState.Error)
                            return;

                        // Format: <Offset Voltage> + "," + <Slope> + "," + <pHLower> + "," + <pHUpper>
                        msg = String.Format(",{0},{1},,",
                                                Math.Round(slopeUserSpecific * 100),                    // 1/100%
                                                (int)Math.Round(val_pH.Value * 100));                   // 1/100pH

                        // The message uses the user calibration layout with empty offset and
                        // pHUpper fields. A slope of 102.04 % at pH 4.00 becomes ",10204,400,,".
                        m_driver.Main.TaskSend("SEB.pH.Calibration", msg);
                    }
                    else
                    {
                        m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorInvalidCalibrationPoint);
                        m_prop_CalibrationProgress.Update(SEBDevice.Check_Error);
                    }
                }
                else
                {
                    m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorExecuteOnePointCalibration);
                    m_prop_CalibrationProgress.Update(SEBDevice.Check_Error);
                }
            }
            else
            {
                m_dev.AuditMessage(AuditLevel.Warning, m_lastError);
                m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorInvalidCalibrationPoint);
                m_prop_CalibrationProgress.Update(SEBDevice.Check_Error);
            }
        }

        /// <summary>
        /// Uses the two buffered points to compute a user offset and slope, checks both against
        /// their limits, and sends the result to the board unless the combined check is an error.
        /// Whatever the outcome, the raw values and statuses of both points are cleared at the end,
        /// so each two-point run needs both points buffered again.
        /// </summary>
        private void TwoPointCalibrationPoint_OnCommand(CommandEventArgs args)
        {
            var msg = m_sebDevice.CheckBoardAvailable();

            if (!string.IsNullOrEmpty(msg))
            {
                m_dev.AuditMessage(AuditLevel.Warning, msg);
                m_prop_CalibrationProgress.Update(SEBDevice.Check_Error);
            }
            else if(!m_sebDevice.pHSensorAvailable())
            {
                m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorpHSensorNotAvailable);
                m_prop_CalibrationProgress.Update(SEBDevice.Check_Error);
            }
            else
            {
                // check whether both two points are set.
                if ((m_prop_pHCalibPoint1Status.Value != 1) ||
                    (m_prop_pHCalibPoint2Status.Value != 1))
                {
                    m_dev.AuditMessage(AuditLevel.Warning, Resources.ErrorpHMissingCalibrationPoints);
                    m_prop_CalibrationProgress.Update(SEBDevice.Check_Error);
                }
                else
                {
                    // The .Value unwraps rely on status 1, which the point handlers set only in
                    // the same step that stores pH, raw counts and temperature.
                    double[] pH = new double[2]   { m_prop_pHCalibPoint1.Value.Value,   m_prop_pHCalibPoint2.Value.Value };
                    double[] temp = new double[2] { m_prop_pHCalibPoint1Temp.Value.Value, m_prop_pHCalibPoint2Temp.Value.Value };
                    int[] raw = new int[2] { m_prop_pHCalibPoint1Raw.Value.Value,  m_prop_pHCalibPoint2Raw.Value.Value };

                    // Points less than 1 pH apart are rejected, for example 6.5 and 7.2. This also
                    // means at most one point can be at pH 7.
                    if (Math.Abs(pH[0] - pH[1]) < 1)
                    {
                        msg = String.Format(Resources.ErrorNeedsDifferentpHValue, pH[0], pH[1]);
                        m_dev.AuditMessage(AuditLevel.Warning, msg);
                        m_prop_CalibrationProgress.Update(SEBDevice.Check_Error);
                    }
                    else
                    {
                        // Same offset and slope basis as the one-point calibration: board plus
                        // factory offset in volts and the factory slope in percent, defaulting to
                        // 100.
                        double offset_volt = (m_boardOffset_mV) * 0.001;
                        double slope = 100;
                        if (m_offset_mV_factory.HasValue)
                            offset_volt += m_offset_mV_factory.Value * 0.001;
                        if (m_slope_factory.HasValue)
                            slope = m_slope_factory.Value;

                        string auditMsg = Resources.InfopHTwoPointCalibration;
                        auditMsg = String.Format(auditMsg, pH[0], temp[0], raw[0], pH[1], temp[1], raw[1]);
                        m_dev.AuditMessage(AuditLevel.Qualification, auditMsg);

                        double offsetUserSpecific;
                        double slopeUserSpecific;

                        Calculate_Calibration_Parameters(pH, raw, temp, 
                                                         offset_volt, slope,
                                                         out offsetUserSpecific, out slopeUserSpecific);

                        var checkSlope = CheckSlopeLimitation(slopeUserSpecific);
                        var checkOffset = CheckOffsetLimitation(offsetUserSpecific);
                        // The combined status is whichever check state has the larger numeric
                        // value, and only a combined Error value stops the send below.
                        int checkStatus = Math.Max((int)checkSlope, (int)checkOffset);

                        // set the lasr-calibration result
                        m_prop_CalibrationProgress.Update(checkStatus);

                        if (checkStatus != SEBDevice.Check_Error)
                        {
                            // The board gets the pH bounds sorted and in hundredths: points
                            // buffered as 10.00 then 4.00 become 400 and 1000.
                            int pHLowerVal = (int)Math.Round(Math.Min(pH[0], pH[1]) * 100);
                            int pHUpperVal = (int)Math.Round(Math.Max(pH[0], pH[1]) * 100);

                            // Format: <Offset Voltage> + "," + <Slope> + "," + <pHLower> + "," + <pHUpper>
                            msg = string.Format("{0},{1},{2},{3}", Math.Round(offsetUserSpecific * 1E6),         // 1/1000 mV
                                                                  Math.Round(slopeUserSpecific * 100),           // 1/100%
                                                                  pHLowerVal,                                    // 1/100pH
                                                                  pHUpperVal);                                   // 1/100pH

                            // Example: offset 0.002 V, slope 100 % and pH 4 and 10 give
                            // "2000,10000,400,1000". The offset goes out in microvolts, which
                            // InitializeUserCalibration divides by 1E3 to read back as mV.
                            m_driver.Main.TaskSend("SEB.pH.Calibration", msg);
                        }
                    }                
                }
            }

            // These lines run after every branch, including the error ones. The pH and temperature
            // of the points are kept; only raw counts and statuses are cleared.
            m_prop_pHCalibPoint1Raw.Update((int?)null);
            m_prop_pHCalibPoint2Raw.Update((int?)null);
            m_prop_pHCalibPoint1Status.Update(0);
            m_prop_pHCalibPoint2Status.Update(0);
        }
        #endregion

        #region ' [ limitation check ] '

        /// <summary>
        /// The slope and offset structs each hold an active value plus lower and upper limit and
        /// warning properties. Limits come from the board via InitializeLowerLimits and
        /// InitializeUpperLimits, and writes go back to it with TaskSend.
        /// </summary>
        private IStruct m_struct_Slope;
        private IDoubleProperty m_prop_SlopeValue;
        private IIntProperty m_prop_SlopeLowerLimit;
        private IIntProperty m_prop_SlopeUpperLimit;
        private IIntProperty m_prop_SlopeLowerWarning;
        private IIntProperty m_prop_SlopeUpperWarning;

        private IStruct m_struct_Offset;
        private IDoubleProperty m_prop_OffsetValue;
        private IIntProperty m_prop_OffsetLowerLimit;
        private IIntProperty m_prop_OffsetUpperLimit;
        private IIntProperty m_prop_OffsetLowerWarning;
        private IIntProperty m_prop_OffsetUpperWarning;

        /// <summary>
        /// Creates the slope struct (percent, 50 to 150) and the offset struct (mV, -200 to 200)
        /// with default limits and warnings. Every limit property is wired to the privilege
        /// preflight and to a handler that forwards the new value. Warnings share the limit types,
        /// so a lower warning must lie in the lower-limit range and an upper warning in the
        /// upper-limit range.
        /// </summary>
        private void InitLimitationCheck()
        {
            // constant limit type
            ITypeDouble typeMeasuredParameter = m_ddk.CreateDouble(50, 150, 3);  
            // Lower slope bounds range from 50 to 100 % and upper ones from 100 to 150 %, so the
            // two ranges meet at 100 %.
            ITypeInt typeSlopeLowerLimit      = m_ddk.CreateInt(50, 100);
            ITypeInt typeSlopeUpperLimit      = m_ddk.CreateInt(100, 150);

            typeMeasuredParameter.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.p_orel);
            typeSlopeLowerLimit.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.p_orel);
            typeSlopeUpperLimit.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.p_orel);


            // Offset bounds in mV: lower -200 to -10 and upper 10 to 200, so 0 mV lies between any
            // lower and upper bound.
            ITypeDouble typeOffset = m_ddk.CreateDouble(-200, 200, 3);
            ITypeInt typeOffsetLowerLimit = m_ddk.CreateInt(-200, -10);
            ITypeInt typeOffsetUpperLimit = m_ddk.CreateInt(10, 200);

            typeOffset.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.mV);
            typeOffsetLowerLimit.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.mV);
            typeOffsetUpperLimit.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.mV);

            m_struct_Slope = m_dev.CreateStruct("pHCalibSlope", Resources.hidpHCalibSlope);
            m_struct_Slope.AuditLevel = AuditLevel.Qualification;

            m_prop_SlopeValue = m_struct_Slope.CreateStandardProperty(StandardPropertyID.Active, typeMeasuredParameter);
            m_prop_SlopeValue.HelpText = Resources.hidpHCalibSlopeValue;
            // The active values are read-only; they change through InitializeUserCalibration and
            // Cleanup.
            m_prop_SlopeValue.Writeable = false;
            m_prop_SlopeValue.AuditLevel = AuditLevel.Qualification;

            m_prop_SlopeLowerLimit = m_struct_Slope.CreateStandardProperty(StandardPropertyID.Lower, typeSlopeLowerLimit);
            m_prop_SlopeLowerLimit.HelpText = Resources.hidSlopeLowerLimit;
            m_prop_SlopeLowerLimit.AuditLevel = AuditLevel.Qualification;
            m_prop_SlopeLowerLimit.OnPreflightSetProperty += OnPreflightSetLimitation;
            m_prop_SlopeLowerLimit.OnSetProperty += OnSetSlopeLowerLimit;
            // Default slope band: limits 50 and 150 %, warnings 80 and 110 %. A 112 % result
            // passes the limits but triggers the upper warning.
            m_prop_SlopeLowerLimit.Update(50);

            m_prop_SlopeLowerWarning = m_struct_Slope.CreateStandardProperty(StandardPropertyID.LowerWarning, typeSlopeLowerLimit);
            m_prop_SlopeLowerWarning.HelpText = Resources.hidSlopeLowerWarning;
            m_prop_SlopeLowerWarning.AuditLevel = AuditLevel.Qualification;
            m_prop_SlopeLowerWarning.OnPreflightSetProperty += OnPreflightSetLimitation;
            m_prop_SlopeLowerWarning.OnSetProperty += OnSetSlopeLowerWarning;
            m_prop_SlopeLowerWarning.Update(80);

            m_prop_SlopeUpperLimit = m_struct_Slope.CreateStandardProperty(StandardPropertyID.Upper, typeSlopeUpperLimit);
            m_prop_SlopeUpperLimit.HelpText = Resources.hidSlopeUpperLimit;
            m_prop_SlopeUpperLimit.AuditLevel = AuditLevel.Qualification;
            m_prop_SlopeUpperLimit.OnPreflightSetProperty += OnPreflightSetLimitation;
            m_prop_SlopeUpperLimit.OnSetProperty += OnSetSlopeUpperLimit;
            m_prop_SlopeUpperLimit.Update(150);

            m_prop_SlopeUpperWarning = m_struct_Slope.CreateStandardProperty(StandardPropertyID.UpperWarning, typeSlopeUpperLimit);
            m_prop_SlopeUpperWarning.HelpText = Resources.hidSlopeUpperWarning;
            m_prop_SlopeUpperWarning.AuditLevel = AuditLevel.Qualification;
            m_prop_SlopeUpperWarning.OnPreflightSetProperty += OnPreflightSetLimitation;
            m_prop_SlopeUpperWarning.OnSetProperty += OnSetSlopeUpperWarning;
            m_prop_SlopeUpperWarning.Update(110);

            // Reading or writing the struct itself goes to the active value.
            m_struct_Slope.DefaultSetProperty = m_prop_SlopeValue;
            m_struct_Slope.DefaultGetProperty = m_prop_SlopeValue;


            m_struct_Offset = m_dev.CreateStruct("pHCalibOffset", Resources.hidpHCalibOffset);
            m_struct_Offset.AuditLevel = AuditLevel.Qualification;

            m_prop_OffsetValue = m_struct_Offset.CreateStandardProperty(StandardPropertyID.Active, typeOffset);
            m_prop_OffsetValue.HelpText = Resources.hidpHCalibOffsetValue;
            m_prop_OffsetValue.AuditLevel = AuditLevel.Qualification;
            m_prop_OffsetValue.Writeable = false;

            m_prop_OffsetLowerLimit = m_struct_Offset.CreateStandardProperty(StandardPropertyID.Lower, typeOffsetLowerLimit);
            m_prop_OffsetLowerLimit.HelpText = Resources.hidOffsetLowerLimit;
            m_prop_OffsetLowerLimit.AuditLevel = AuditLevel.Qualification;
            m_prop_OffsetLowerLimit.OnPreflightSetProperty += OnPreflightSetLimitation;
            m_prop_OffsetLowerLimit.OnSetProperty += OnSetOffsetLowerLimit;
            // Default offset band: limits -200 and 200 mV, warnings -60 and 60 mV.
            m_prop_OffsetLowerLimit.Update(-200);

            m_prop_OffsetLowerWarning = m_struct_Offset.CreateStandardProperty(StandardPropertyID.LowerWarning, typeOffsetLowerLimit);
            m_prop_OffsetLowerWarning.HelpText = Resources.hidOffsetLowerWarning;
            m_prop_OffsetLowerWarning.AuditLevel = AuditLevel.Qualification;
            m_prop_OffsetLowerWarning.OnPreflightSetProperty += OnPreflightSetLimitation;
            m_prop_OffsetLowerWarning.OnSetProperty += OnSetOffsetLowerWarning;
            m_prop_OffsetLowerWarning.Update(-60);

            m_prop_OffsetUpperLimit = m_struct_Offset.CreateStandardProperty(StandardPropertyID.Upper, typeOffsetUpperLimit);
            m_prop_OffsetUpperLimit.HelpText = Resources.hidOffsetUpperLimit;
            m_prop_OffsetUpperLimit.AuditLevel = AuditLevel.Qualification;
            m_prop_OffsetUpperLimit.OnPreflightSetProperty += OnPreflightSetLimitation;
            m_prop_OffsetUpperLimit.OnSetProperty += OnSetOffsetUpperLimit;
            m_prop_OffsetUpperLimit.Update(200);

            m_prop_OffsetUpperWarning = m_struct_Offset.CreateStandardProperty(StandardPropertyID.UpperWarning, typeOffsetUpperLimit);
            m_prop_OffsetUpperWarning.HelpText = Resources.hidOffsetUpperWarning;
            m_prop_OffsetUpperWarning.AuditLevel = AuditLevel.Qualification;
            m_prop_OffsetUpperWarning.OnPreflightSetProperty += OnPreflightSetLimitation;
            m_prop_OffsetUpperWarning.OnSetProperty += OnSetOffsetUpperWarning;
            m_prop_OffsetUpperWarning.Update(60);

            m_struct_Offset.DefaultSetProperty = m_prop_OffsetValue;
            m_struct_Offset.DefaultGetProperty = m_prop_OffsetValue;
        }


        /// <summary>
        /// Applies the lower offset and slope warnings and limits parsed from a board message;
        /// fields absent from the message keep their current value. Example: "-60,-200,80,50" sets
        /// offset warning -60 mV, offset limit -200 mV, slope warning 80 % and slope limit 50 %.
        /// </summary>
        internal void InitializeLowerLimits(string message)
        {
            int? warning_offset;
            int? limit_offset;
            int? warning_slope;
            int? limit_slope;

            ParseLimitation(message, out warning_offset, out limit_offset, out warning_slope, out limit_slope);

            if (warning_offset.HasValue)
                m_prop_OffsetLowerWarning.Update(warning_offset);

            if (limit_offset.HasValue)
                m_prop_OffsetLowerLimit.Update(limit_offset);

            if (warning_slope.HasValue)
                m_prop_SlopeLowerWarning.Update(warning_slope);

            if (limit_slope.HasValue)
                m_prop_SlopeLowerLimit.Update(limit_slope);
        }

        /// <summary>
        /// Same as InitializeLowerLimits but for the upper properties, for example
        /// "60,200,110,150".
        /// </summary>
        internal void InitializeUpperLimits(string message)
        {
            int? warning_offset;
            int? limit_offset;
            int? warning_slope;
            int? limit_slope;

            ParseLimitation(message, out warning_offset, out limit_offset, out warning_slope, out limit_slope);

            if (warning_offset.HasValue)
                m_prop_OffsetUpperWarning.Update(warning_offset);

            if (limit_offset.HasValue)
                m_prop_OffsetUpperLimit.Update(limit_offset);

            if (warning_slope.HasValue)
                m_prop_SlopeUpperWarning.Update(warning_slope);

            if (limit_slope.HasValue)
                m_prop_SlopeUpperLimit.Update(limit_slope);
        }

        /// <summary>
        /// Called before any limit or warning is written. A user whose run context lacks the
        /// performance-limit privilege produces an Error audit message.
        /// </summary>
        private void OnPreflightSetLimitation(SetPropertyEventArgs e)
        {
            var runContext = e.RunContext;//Fish out the RunContext.

            if (!runContext.UserInfo.MayChangePerformanceLimit)
            {
                m_dev.AuditMessage(AuditLevel.Error,
                                    Properties.Resources.privilege_performance_limits);
            }
        }

        /// <summary>
        /// Each setter sends only its own field, in the position ParseLimitation reads: offset
        /// warning, offset limit, slope warning, slope limit, with a leading comma for each field
        /// before it. The offset limit is the second field, so -150 becomes ",-150". A null new
        /// value throws.
        /// </summary>
        private void OnSetOffsetLowerLimit(SetPropertyEventArgs e)
        {
            if (!((SetIntPropertyEventArgs)e).NewValue.HasValue)
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            int newLimit_offset = ((SetIntPropertyEventArgs)e).NewValue.Value;

            m_sebDevice.MainDevice.TaskSend("SEB.pH.Calibration.LowerLimits", "," + newLimit_offset.ToString());  // unit mV
        }

        /// <summary>
        /// The offset warning is the first field, so it is sent without a leading comma; -60
        /// becomes "-60".
        /// </summary>
        private void OnSetOffsetLowerWarning(SetPropertyEventArgs e)
        {
            int? newWarning_offset = ((SetIntPropertyEventArgs)e).NewValue;
            if (!newWarning_offset.HasValue)
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);

            m_sebDevice.MainDevice.TaskSend("SEB.pH.Calibration.LowerLimits", newWarning_offset.Value.ToString());  // unit mV
        }

        /// <summary>
        /// Second field of the UpperLimits message; 150 becomes ",150".
        /// </summary>
        private void OnSetOffsetUpperLimit(SetPropertyEventArgs e)
        {
            if (!((SetIntPropertyEventArgs)e).NewValue.HasValue)
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            int newLimit_offset = ((SetIntPropertyEventArgs)e).NewValue.Value;

            m_sebDevice.MainDevice.TaskSend("SEB.pH.Calibration.UpperLimits", "," + newLimit_offset.ToString());  // unit mV
        }

        private void OnSetOffsetUpperWarning(SetPropertyEventArgs e)
        {
            int? newWarning_offset = ((SetIntPropertyEventArgs)e).NewValue;
            if (!newWarning_offset.HasValue)
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);

            m_sebDevice.MainDevice.TaskSend("SEB.pH.Calibration.UpperLimits", newWarning_offset.Value.ToString());  // unit mV
        }

        /// <summary>
        /// The slope limit is the fourth field, so 60 becomes ",,,60".
        /// </summary>
        private void OnSetSlopeLowerLimit(SetPropertyEventArgs e)
        {
            if (!((SetIntPropertyEventArgs)e).NewValue.HasValue)
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            int newLimit_slope = ((SetIntPropertyEventArgs)e).NewValue.Value;

            m_sebDevice.MainDevice.TaskSend("SEB.pH.Calibration.LowerLimits", ",,," + newLimit_slope.ToString()); // percent
        }

        /// <summary>
        /// The slope warning is the third field, so 85 becomes ",,85".
        /// </summary>
        private void OnSetSlopeLowerWarning(SetPropertyEventArgs e)
        {
            if (!((SetIntPropertyEventArgs)e).NewValue.HasValue)
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            int newWarning_slope = ((SetIntPropertyEventArgs)e).NewValue.Value;

            m_sebDevice.MainDevice.TaskSend("SEB.pH.Calibration.LowerLimits", ",," + newWarning_slope.ToString());  // percent
        }

        private void OnSetSlopeUpperLimit(SetPropertyEventArgs e)
        {
            if (!((SetIntPropertyEventArgs)e).NewValue.HasValue)
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            int newLimit_slope = ((SetIntPropertyEventArgs)e).NewValue.Value;

            m_sebDevice.MainDevice.TaskSend("SEB.pH.Calibration.UpperLimits", ",,," + newLimit_slope.ToString()); // percent
        }

        private void OnSetSlopeUpperWarning(SetPropertyEventArgs e)
        {
            if (!((SetIntPropertyEventArgs)e).NewValue.HasValue)
                throw new ArgumentException(Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            int newWarning_slope = ((SetIntPropertyEventArgs)e).NewValue.Value;

            m_sebDevice.MainDevice.TaskSend("SEB.pH.Calibration.UpperLimits", ",," + newWarning_slope.ToString());  // percent
        }


        /// <summary>
        /// Check the calibrated offset against the offset limits and warnings.
        /// </summary>
        /// <returns>the resulting check state</returns>
        internal SEBDevice.CheckState CheckOffsetLimitation(double offsetVolt)
        {
            // Converts the offset from volts to mV and tests it in a fixed order: lower limit,
            // upper limit, lower warning, upper warning. The first match decides, so a value
            // beyond a limit reports Error and never Warning, and a null bound skips its test.
            // With the defaults, 0.075 V is 75 mV, which lies inside ±200 but above the 60 mV
            // warning, so the result is Warning.
            var checkState = SEBDevice.CheckState.NotExecutedYet;
            string auditMsg = string.Empty;
            string mvUnit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.mV);

            double offset_mV = offsetVolt / 0.001;

            // Errors are audited at Warning level and warnings at Message level. The error text
            // quotes both limits, even when one of them is null.
            if (m_prop_OffsetLowerLimit.Value != null &&
                m_prop_OffsetLowerLimit.Value > offset_mV)
            {
                auditMsg = string.Format(Resources.ErrorOffsetRange, offset_mV, mvUnit,
                                                     m_prop_OffsetLowerLimit.Value, mvUnit,
                                                     m_prop_OffsetUpperLimit.Value, mvUnit);
                m_dev.AuditMessage(AuditLevel.Warning, auditMsg);
                checkState = SEBDevice.CheckState.Error;
            }
            else if (m_prop_OffsetUpperLimit.Value != null &&
                     m_prop_OffsetUpperLimit.Value < offset_mV)
            {
                auditMsg = string.Format(Resources.ErrorOffsetRange, offset_mV, mvUnit,
                                                     m_prop_OffsetLowerLimit.Value, mvUnit,
                                                     m_prop_OffsetUpperLimit.Value, mvUnit);
                m_dev.AuditMessage(AuditLevel.Warning, auditMsg);
                checkState = SEBDevice.CheckState.Error;
            }
            else if (m_prop_OffsetLowerWarning.Value != null &&
                     m_prop_OffsetLowerWarning.Value > offset_mV)
            {
                auditMsg = String.Format(Resources.WarningOffsetLower, offset_mV, mvUnit,
                                                       m_prop_OffsetLowerWarning.Value, mvUnit);
                m_dev.AuditMessage(AuditLevel.Message, auditMsg);
                checkState = SEBDevice.CheckState.Warning;
            }
            else if (m_prop_OffsetUpperWarning.Value != null &&
                     m_prop_OffsetUpperWarning.Value < offset_mV)
            {
                auditMsg = String.Format(Resources.WarningOffsetUpper, offset_mV, mvUnit,
                                                       m_prop_OffsetUpperWarning.Value, mvUnit);
                m_dev.AuditMessage(AuditLevel.Message, auditMsg);
                checkState = SEBDevice.CheckState.Warning;
            }
            else
                checkState = SEBDevice.CheckState.OK;


            return checkState;
        }


        /// <summary>
        /// Uses the same order and first-match rule as CheckOffsetLimitation, on the slope in
        /// percent with no unit conversion. With the defaults, 45 % is Error, 85 % is OK and 112 %
        /// is Warning.
        /// </summary>
        internal SEBDevice.CheckState CheckSlopeLimitation(double slope)
        {
            var checkState = SEBDevice.CheckState.NotExecutedYet;
            string auditMsg = string.Empty;
            string pHUnit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.p_orel);

            if (m_prop_SlopeLowerLimit.Value != null &&
                m_prop_SlopeLowerLimit.Value > slope)
            {
                auditMsg = string.Format(Resources.ErrorSlopeRange, slope, pHUnit,
                    m_prop_SlopeLowerLimit.Value, pHUnit,
                    m_prop_SlopeUpperLimit.Value, pHUnit);
                m_dev.AuditMessage(AuditLevel.Warning, auditMsg);
                checkState = SEBDevice.CheckState.Error;
            }
            else if (m_prop_SlopeUpperLimit.Value != null &&
                     m_prop_SlopeUpperLimit.Value < slope)
            {
                auditMsg = string.Format(Resources.ErrorSlopeRange, slope, pHUnit,
                                                     m_prop_SlopeLowerLimit.Value, pHUnit,
                                                     m_prop_SlopeUpperLimit.Value, pHUnit);
                m_dev.AuditMessage(AuditLevel.Warning, auditMsg);
                checkState = SEBDevice.CheckState.Error;
            }
            else if (m_prop_SlopeLowerWarning.Value != null &&
                     m_prop_SlopeLowerWarning.Value > slope)
            {
                auditMsg = String.Format(Resources.WarningSlopeLower, slope, pHUnit,
                                                       m_prop_SlopeLowerWarning.Value, pHUnit);
                m_dev.AuditMessage(AuditLevel.Message, auditMsg);
                checkState = SEBDevice.CheckState.Warning;
            }
            else if (m_prop_SlopeUpperWarning.Value != null &&
                     m_prop_SlopeUpperWarning.Value < slope)
            {
                auditMsg = String.Format(Resources.WarningSlopeUpper, slope, pHUnit,
                                                       m_prop_SlopeUpperWarning.Value, pHUnit);
                m_dev.AuditMessage(AuditLevel.Message, auditMsg);
                checkState = SEBDevice.CheckState.Warning;
            }
            else
                checkState = SEBDevice.CheckState.OK;

            return checkState;
        }

        #endregion

        #region ' [parse] '
        /// <summary>
        /// Splits the factory record into offset (1/1000 mV), slope (1/100 %), date and validation.
        /// Every output starts null or empty and stays so when its field is absent or the message
        /// is empty. Example: "1500,9850,*,1" gives 1.5 mV, 98.5 %, no date and validation 1.
        /// </summary>
        private void ParsepHCalibration(string message, out double? offset, out double? slope, out string date, out int? valid)
        {
            offset = null;
            slope = null;
            date = string.Empty;
            valid = null;

            if (!string.IsNullOrEmpty(message))
            {
                // Parameter: <DC Offset> + "," + <Slope> + "," + <Slope Date> + "," + <Slope Validation>
                var queryValues = message.Split(',');
                int? valInt = null;
                // The offset field is in 1/1000 mV, so 1500 becomes 1.5 mV.
                valInt = SEBDevice.ParseInt32FromParameterArray(queryValues, 0);
                if (valInt.HasValue)
                    offset = valInt.Value / 1E3;    // Offset in mV
                valInt = SEBDevice.ParseInt32FromParameterArray(queryValues, 1);
                if (valInt.HasValue)
                    slope = valInt.Value / 100.0;  // in %
                // "*" marks an absent date. A date that DAD3000_Main.ParseDate rejects with an
                // exception leaves the date empty instead of stopping the parse.
                if ((queryValues.Length > 2) && (queryValues[2] != "*"))
                {
                    try {   // in case the date does not conform to datetime formatting rules, don't update
                        date = DAD3000_Main.ParseDate(queryValues[2]);
                    }
                    catch (Exception){
                    }
                }

                valInt = SEBDevice.ParseInt32FromParameterArray(queryValues, 3);
                if (valInt.HasValue)
                    valid = valInt.Value;
            }
        }

        /// <summary>
        /// User-record variant with two extra pH fields, in 1/100 pH, before date and validation.
        /// An empty pHUpper field is what InitializeUserCalibration takes as a one-point result.
        /// </summary>
        private void ParsepHUserCalibration(string message, 
                               out double? offset, out double? slope, out double? pHLower, out double? pHUpper,
                               out string date, out int? valid)
        {
            offset = null;
            slope = null;
            date = string.Empty;
            valid = null;
            pHLower = null;
            pHUpper = null;

            if (!string.IsNullOrEmpty(message))
            {
                // Parameter: <DC Offset> + "," + <Slope> + "," + <pHLower> + "," + <pHUpper> + "," + <Calibration Date> + "," + <Calibration Validation>
                var queryValues = message.Split(',');
                int? valInt = null;
                valInt = SEBDevice.ParseInt32FromParameterArray(queryValues, 0);
                if (valInt.HasValue)
                    offset = valInt.Value / 1E3;    // Offset in mV
                valInt = SEBDevice.ParseInt32FromParameterArray(queryValues, 1);
                if (valInt.HasValue)
                    slope = valInt.Value / 100.0;  // in %
                // pH bounds are in hundredths, so 400 becomes 4.00.
                valInt = SEBDevice.ParseInt32FromParameterArray(queryValues, 2);
                if (valInt.HasValue)
                    pHLower = valInt.Value / 100.0;  
                valInt = SEBDevice.ParseInt32FromParameterArray(queryValues, 3);
                if (valInt.HasValue)
                    pHUpper = valInt.Value / 100.0;  

                // Same date handling as the factory record, shifted to the fifth field.
                if ((queryValues.Length > 4) && (queryValues[4] != "*"))
                {
                    try
                    {
                        // in case the date does not conform to datetime formatting rules, don't update
                        date = DAD3000_Main.ParseDate(queryValues[4]);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Validation becomes the lastCalibrationStatus value, which the Calibrated
                // property tests for being above 0.
                valInt = SEBDevice.ParseInt32FromParameterArray(queryValues, 5);
                if (valInt.HasValue)
                    valid = valInt.Value;
            }
        }

        /// <param name="message"></param>
        /// <param name="warningOffset">mV</param>
        /// <param name="limitOffset">mV</param>
        /// <param name="warningSlope">%</param>
        /// <param name="limitSlope">%</param>
        private void ParseLimitation(string message, out int? warningOffset, out int? limitOffset, out int? warningSlope, out int? limitSlope)
        {
            // Reads four integer fields in mV and percent. An empty message leaves all four null,
            // so the Initialize limit callers change nothing.
            warningOffset = null;
            limitOffset = null;
            warningSlope = null;
            limitSlope = null;

            if (!string.IsNullOrEmpty(message))
            {
                // Parameter: <Offset Warning> + "," + <Offset Limit> + "," + <Slope Warning> + "," + <Slope Limit>
                var queryValues = message.Split(',');
                // No scaling is applied; the values go into the int limit properties as sent.
                warningOffset = SEBDevice.ParseInt32FromParameterArray(queryValues, 0);
                limitOffset = SEBDevice.ParseInt32FromParameterArray(queryValues, 1);
                warningSlope = SEBDevice.ParseInt32FromParameterArray(queryValues, 2);
                limitSlope = SEBDevice.ParseInt32FromParameterArray(queryValues, 3);
            }
        }
        #endregion

        /// <summary>
        /// cumulate the equation parameters in voltage unit
        /// </summary>
        private void CumulateEquationParts()
        {
            // Sums the board, factory and user offsets in volts and multiplies the factory and
            // user slope percentages into the ideal slope; missing layers count as 0 mV and 100 %.
            // Example: board 0.5 mV, factory 1.5 mV and user -2 mV give 0 V. Factory 98 % and user
            // 102.04 % give 0.05916 * 0.98 * 1.0204 ≈ 0.05916 V. Each Initialize method rebuilds
            // from everything currently stored, so they may arrive in any order.
            m_cumulativeOffset_Volt = 0.001 * m_boardOffset_mV;     // board level
            if (m_offset_mV_factory.HasValue)
                m_cumulativeOffset_Volt += 0.001 * m_offset_mV_factory.Value;  // factory
            if (m_prop_OffsetValue.Value.HasValue)
                m_cumulativeOffset_Volt += 0.001 * m_prop_OffsetValue.Value.Value;  // user

            double slope = 1;
            if (m_slope_factory.HasValue)
                slope *= m_slope_factory.Value / 100;
            if (m_prop_SlopeValue.Value.HasValue)
                slope *= m_prop_SlopeValue.Value.Value / 100;

            // With no factory or user slope the product is 1 and the result is exactly
            // PERFECT_SLOPE_VOLT.
            m_cumulativeSlope_Volt = slope * PERFECT_SLOPE_VOLT;
        }

        #region ' [public getter interface] '

        /// <summary>
        /// Error text of the last measurement; empty after a successful SavepHValue.
        /// </summary>
        public string LastError { get { return m_lastError; } }

        /// <summary>
        /// True only when the last user calibration record carried a positive validation value;
        /// null or 0 gives false.
        /// </summary>
        internal bool Calibrated
        {
            get
            {
                if (m_prop_lastCalibrationStatus.Value.HasValue)
                    return m_prop_lastCalibrationStatus.Value.Value > 0;
                else
                    return false;
            }
        }
        #endregion
    }
}
