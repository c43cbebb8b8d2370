/*
 * Turns raw conductivity counts from a sensor expansion board into calibrated conductivity, and
 * runs the one-point and two-point calibrations that feed that calculation. The instrument's
 * comma-separated reports arrive through the Initialize methods, which parse scaled integers into
 * nullable fields. The cell-constant and calibration reports then call CumulateEquationParts,
 * which derives the effective cell constant and the cell deviation and picks either the log-beta
 * equation or the clamped polynomial. CalculateConductivity reads that shared state for every
 * reading, and SaveConductivity or SaveErrorMessage publish the result along with the last
 * temperature and error that the calibration commands check. Calibration commands and writable
 * settings answer by sending scaled values to the instrument with TaskSend, not by changing the
 * stored calibration, and the constructor must run first because it creates every property these
 * paths update.
 */
using System;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using CmHelpers;
using Mivotor.DAD3000.SensorExpansionBoard;

namespace Mivotor.DAD3000
{
    /// <summary>
    /// This class shall treat all conductivity data measured with the SensorExpansionBoard.
    /// It manages the LogicalProperties, commands, parsing of instrument messages, calculation of calibrated conductivity values etc..
    /// </summary>
    class SEBConductivityCalculation
    {

        #region .. calculation constants and members
        /// <summary>
        /// CalculateConductivity multiplies this same value, written there as a literal, by the
        /// channel gain to build the conductance denominator.
        /// </summary>
        internal const int RESOLUTION = 2097152; // 2^21
        /// <summary>
        /// Coefficients f1 to f7 of CalculatePolynomFactor, applied to powers 1 to 7 of
        /// log10(conductance / reference). ParseCoefficients sets all of them to 0 before reading,
        /// so a field missing from the report drops its term from the polynomial.
        /// </summary>
        private double m_coeff_f1;
        private double m_coeff_f2;
        private double m_coeff_f3;
        private double m_coeff_f4;
        private double m_coeff_f5;
        private double m_coeff_f6;
        private double m_coeff_f7;
        #endregion

        #region .. instance members

        // ..... general
        private IDDK m_ddk;
        private IDevice m_dev;
        private Driver m_driver;
        private SEBDevice m_sebDevice;
        private CmHelpers.UnitConversion m_unitConv;
        /// <summary>
        /// Error of the most recent measurement cycle. SaveErrorMessage sets it and
        /// SaveConductivity clears it. Every calibration command refuses to run while it is
        /// non-empty, because the published conductance is then not usable.
        /// </summary>
        private string m_lastError;
        private string m_lastWarning;
        /// <summary>
        /// Temperature of the last saved measurement. The calibration handlers use it as the
        /// measuring temperature when they compensate the published conductance to the buffer
        /// temperature the operator enters.
        /// </summary>
        private double m_lastTemperatureKelvin;
        // ..... board calibration
        private double?[] m_gain = new double?[3];
        /// <summary>
        /// The board offsets, factory offsets and the gains above each hold one entry per
        /// measurement channel, three in all. CalculateConductivity picks the entry by its index
        /// argument and adds the board and factory offsets together.
        /// </summary>
        private double?[] m_board_offset_microSiemens = new double?[3];
        private double?[] m_factory_offset_microSiemens = new double?[3];
        private double? m_rSwitch;
        /// <summary>
        /// The polynomial clamps start at 0, but ParseCoefficients overwrites both, with null when
        /// its field is missing. A null lower clamp makes CalculatePolynomFactor return exactly 1.
        /// </summary>
        private double? m_coeff_lower = 0;
        private double? m_coeff_upper = 0;
        private double? m_cellConstant;
        private double? m_user_beta;
        private double? m_factory_beta;
        /// <summary>
        /// The user and factory factors are percentage corrections of the cell constant.
        /// CumulateEquationParts turns each into (100 + value) / 100 and multiplies them.
        /// </summary>
        private double? m_user_factor; // in [%]
        private double? m_factory_factor;
        /// <summary>
        /// Lower and upper calibration conductivities as the instrument reports them. A missing
        /// lower value marks a one-point calibration in CumulateEquationParts.
        /// </summary>
        private double? m_user_Co_mSPerCm;
        private double? m_user_Cu_mSPerCm;
        private double? m_factory_Co_mSPerCm;
        private double? m_factory_Cu_mSPerCm;
        /// <summary>
        /// Derived by CumulateEquationParts from whichever calibration is active. A value selects
        /// the log-beta equation in CalculateConductivity; null selects the polynomial.
        /// </summary>
        private double? m_beta;
        private double? m_co_mSPerCm;

        // ..... LogicalProperties
        private IDoubleProperty m_prop_RhoMilliSiemens;
        /// <summary>
        /// Reference conductance from the coefficient report, in units that a factor of 0.001 turns
        /// into siemens. When it is null or zero, every calculation here falls back to 0.0002 S as
        /// the log10 reference.
        /// </summary>
        private IDoubleProperty m_prop_RhoRefMilliSiemens;
        private IDoubleProperty m_prop_conductivity_milliSiemens;
        private IStringProperty m_prop_lastCalibration_factory;
        private IIntProperty m_prop_isValid_factory;
        private IStringProperty m_prop_lastCalibration_user;
        private IIntProperty m_prop_isValid_user;
        /// <summary>
        /// CumulateEquationParts sets this to not calibrated, one point or two point, matching the
        /// branch that decides m_beta.
        /// </summary>
        private IIntProperty m_prop_lastCalibrationType;
        private IStringProperty m_prop_lastCalibrationComment;
        private ICommand m_cmd_bufferFirstCalibrationPoint;
        private ICommand m_cmd_bufferSecondCalibrationPoint;
        /// <summary>
        /// Outcome of the last calibration command, shared by all calibration commands. The
        /// constructor and ResetCalibration set it to -1 (NotExecutedYet); the commands write a
        /// cast CheckState into it.
        /// </summary>
        private IIntProperty m_prop_calibrationProgress;
        private ICommand m_cmd_resetCalibration;
        private ICommand m_cmd_OnePointFactoryCalibration;
        private ICommand m_cmd_OnePointCalibration;
        private ICommand m_cmd_TwoPointCalibration;
        /// <summary>
        /// Cell constant multiplied by the factory and user correction factors.
        /// CalculateConductivity refuses to compute while it is null.
        /// </summary>
        private IDoubleProperty m_prop_effectiveCellConstant;
        private IDoubleProperty m_prop_CalibValue1;
        private IDoubleProperty m_prop_CalibValue2;
        private IStruct m_struct_CellDeviation;
        private IDoubleProperty m_prop_CellDeviation;
        private IIntProperty m_prop_CellDeviationLowerLimit;
        private IIntProperty m_prop_CellDeviationUpperLimit;
        private IIntProperty m_prop_CellDeviationLowerWarning;
        private IIntProperty m_prop_CellDeviationUpperWarning;
        private IDoubleProperty m_prop_CalibPoint1;
        private IDoubleProperty m_prop_CalibPoint1Raw;
        /// <summary>
        /// 0 means no point, 1 a stored point and 2 a failed attempt.
        /// TwoPointUserCalibration_OnCommand only proceeds when both point statuses are 1.
        /// </summary>
        private IIntProperty m_prop_CalibPoint1Status;
        private IDoubleProperty m_prop_CalibPoint2;
        private IDoubleProperty m_prop_CalibPoint2Raw;
        private IIntProperty m_prop_CalibPoint2Status;
        private IDoubleProperty m_prop_referenceTemperature;
        private IDoubleProperty m_prop_temperatureCompensation;
        #endregion

        // constructor
        public SEBConductivityCalculation(IDDK ddk, IDevice parent, Driver driver, SEBDevice sebDevice)
        {
            // ...... delegate commonly used objects.
            m_ddk = ddk;
            m_dev = parent;
            m_driver = driver;
            m_sebDevice = sebDevice;
            // Used in this class only to look up unit names for the symbols and for audit
            // messages.
            m_unitConv = new CmHelpers.UnitConversion();

            // initialize ddk types
            var doubleSym_RhoMicroSiemens = m_ddk.CreateDouble(-100, 500, 5);
            doubleSym_RhoMicroSiemens.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_microS);
            var doubleSym_Conductivity_microSiemens = m_ddk.CreateDouble(0, 1000, 3);
            doubleSym_Conductivity_microSiemens.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_milliSPERcm);
            var doubleSym_temp = m_ddk.CreateDouble(10, 40, 3);
            doubleSym_temp.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_degulcelsius);
            // The temperature compensation slope accepts -1 to 10. A value of 0 is named Off
            // because a zero slope makes CalculateTemperatureCompensatedRho divide by exactly one.
            var doubleSym_tempCompensation = m_ddk.CreateDouble(-1, 10, 2);
            doubleSym_tempCompensation.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_degulcels_1);
            doubleSym_tempCompensation.AddNamedValue("Off", 0);

            var intSym_microSiemens = m_ddk.CreateInt(-1000000, 1000000);
            var intBoolSym = m_ddk.CreateInt(0, 1);
            intBoolSym.AddNamedValue("NotCalibrated", 0);
            intBoolSym.AddNamedValue("Calibrated", 1);
            // Symbol for buffered calibration point status. Only 1 lets the two-point calibration
            // run, and the handlers write 2 after a failed attempt.
            var intSym_calibrationAvailable = m_ddk.CreateInt(0, 1);
            intSym_calibrationAvailable.AddNamedValue("NotAvailable", 0);
            intSym_calibrationAvailable.AddNamedValue("Available", 1);
            intSym_calibrationAvailable.AddNamedValue("Error", 2);
            // Progress runs from -1 to 2. The calibration commands write cast CheckState values
            // here, and -1 marks that nothing has run since start or reset.
            var intSym_progress = m_ddk.CreateInt(-1, 2);
            intSym_progress.AddNamedValue("NotExecutedYet", -1);
            intSym_progress.AddNamedValue("OK", 0);
            intSym_progress.AddNamedValue("Warning", 1);
            intSym_progress.AddNamedValue("Error", 2);
            // Range for the calibration type that CumulateEquationParts writes as not calibrated,
            // one point or two point.
            var intEquationPart = m_ddk.CreateInt(0, 2);
            var typeString = m_ddk.CreateString(50);
            var typeCommments = m_ddk.CreateString(50);
            var doubleSym_CalTemperature = m_ddk.CreateDouble(-30, 120, 2);
            doubleSym_CalTemperature.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_degulcelsius);
            var typeVolume = m_ddk.CreateDouble(0, 10000, 2);
            typeVolume.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_uL);

            // initialize LogicalProperties
            m_prop_lastCalibration_user = parent.CreateProperty("CondCalibLastDate", SensorExpansionBoard.Resources.hidCondUserLastDate, typeString);
            m_prop_lastCalibration_user.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_isValid_user = parent.CreateProperty("CondCalibStatus", SensorExpansionBoard.Resources.hidCondUserValid, intBoolSym);
            m_prop_isValid_user.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_lastCalibrationComment = parent.CreateProperty("CondCalibComment", SensorExpansionBoard.Resources.hidCondUserComment, typeCommments);
            m_prop_lastCalibrationComment.AuditLevel = AuditLevel.AL_buffer2;

            m_prop_CalibValue1 = parent.CreateProperty("CondCalibValue1", SensorExpansionBoard.Resources.hidCondCalibValue1, doubleSym_Conductivity_microSiemens);
            m_prop_CalibValue1.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_CalibValue2 = parent.CreateProperty("CondCalibValue2", SensorExpansionBoard.Resources.hidCondCalibValue2, doubleSym_Conductivity_microSiemens);
            m_prop_CalibValue2.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_lastCalibrationType = parent.CreateProperty("CondCalibType", SensorExpansionBoard.Resources.hidCondCalibrationType, intEquationPart);
            m_prop_lastCalibrationType.AuditLevel = AuditLevel.AL_buffer1;

            m_prop_effectiveCellConstant = parent.CreateProperty("CondEffCellConstant", SensorExpansionBoard.Resources.hidEffectiveCellConstant, typeVolume);
            m_prop_effectiveCellConstant.AuditLevel = AuditLevel.AL_buffer1;

            // Creates the cell deviation struct and its limit properties. CumulateEquationParts,
            // Cleanup and CheckCellDeviation all use those properties, so this call must happen
            // inside the constructor before any of them runs.
            InitLimitationCheck();

            m_prop_RhoRefMilliSiemens = parent.CreateProperty("ReferenceConductance", SensorExpansionBoard.Resources.hidReferenceRho, doubleSym_RhoMicroSiemens);
            m_prop_RhoRefMilliSiemens.AuditLevel = AuditLevel.AL_buffer1;
            m_prop_lastCalibration_factory = parent.CreateProperty("CondFactoryLastDate", SensorExpansionBoard.Resources.hidCondFactoryLastDate, typeString);
            m_prop_lastCalibration_factory.AuditLevel = AuditLevel.AL_buffer1;
            m_prop_isValid_factory = parent.CreateProperty("CondFactoryCalibStatus", SensorExpansionBoard.Resources.hidCondFactoryValid, intBoolSym);
            m_prop_isValid_factory.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_RhoMilliSiemens = parent.CreateProperty("Conductance", SensorExpansionBoard.Resources.hidMeasuredRho, doubleSym_RhoMicroSiemens);
            m_prop_RhoMilliSiemens.AuditLevel = AuditLevel.AL_buffer1;
            m_prop_conductivity_milliSiemens = parent.CreateProperty("CondValue", SensorExpansionBoard.Resources.hidConductivity, doubleSym_Conductivity_microSiemens);
            // The calculated conductivity is the only property here that has no auditing.
            m_prop_conductivity_milliSiemens.AuditLevel = AuditLevel.AL_none;
            m_prop_calibrationProgress = parent.CreateProperty("CondCalibrationProgress", SensorExpansionBoard.Resources.hidCondCalibProgress, intSym_progress);
            m_prop_calibrationProgress.AuditLevel = AuditLevel.AL_buffer2;
            // Starts at NotExecutedYet until a calibration command records an outcome.
            m_prop_calibrationProgress.Update(-1);

            // define ICommands
            // user one point calibration
            m_cmd_OnePointCalibration = parent.CreateCommand("CondOnePointCalibration", SensorExpansionBoard.Resources.hidCondOnePointCalibration);
            m_cmd_OnePointCalibration.AddParameter("Conductivity", SensorExpansionBoard.Resources.hidSetCalibrationCond, doubleSym_Conductivity_microSiemens);
            m_cmd_OnePointCalibration.AddParameter("Temperature", SensorExpansionBoard.Resources.hidSetCalibrationTemp, doubleSym_CalTemperature);
            m_cmd_OnePointCalibration.AddParameter("Comment", SensorExpansionBoard.Resources.hidSetCalibrationComment, typeCommments);
            m_cmd_OnePointCalibration.AuditLevel = AuditLevel.AL_buffer2;
            m_cmd_OnePointCalibration.OnCommand += OnePointUserCalibration_OnCommand;

            // reset calibration
            m_cmd_resetCalibration = parent.CreateCommand("CondClearCalibrationPoints", SensorExpansionBoard.Resources.hidCondResetCalibration);
            m_cmd_resetCalibration.AuditLevel = AuditLevel.AL_buffer2;
            m_cmd_resetCalibration.OnCommand += ResetCalibration_OnCommand;

            // perform factory calibration
            m_cmd_OnePointFactoryCalibration = parent.CreateCommand("CondOnePointFactoryCalibration", SensorExpansionBoard.Resources.hidCondOnePointFactoryCalibration);
            m_cmd_OnePointFactoryCalibration.AddParameter("Conductivity", SensorExpansionBoard.Resources.hidSetCalibrationCond, doubleSym_Conductivity_microSiemens);
            m_cmd_OnePointFactoryCalibration.AddParameter("Temperature", SensorExpansionBoard.Resources.hidSetCalibrationTemp, doubleSym_CalTemperature);
            m_cmd_OnePointFactoryCalibration.AuditLevel = AuditLevel.AL_buffer1;
            m_cmd_OnePointFactoryCalibration.OnCommand += OnePointFactoryCalibration_OnCommand;

            // set calibration points
            m_cmd_bufferFirstCalibrationPoint = parent.CreateCommand("CondSetCalibrationPoint1", SensorExpansionBoard.Resources.hidCondSetCalibrationPoint1);
            m_cmd_bufferFirstCalibrationPoint.AddParameter("Conductivity", SensorExpansionBoard.Resources.hidConductivity, doubleSym_Conductivity_microSiemens);
            m_cmd_bufferFirstCalibrationPoint.AddParameter("Temperature", SensorExpansionBoard.Resources.hidSetCalibrationTemp, doubleSym_CalTemperature);
            m_cmd_bufferFirstCalibrationPoint.AuditLevel = AuditLevel.AL_buffer2;
            m_cmd_bufferFirstCalibrationPoint.OnCommand += SetFirstCalibrationPoint_OnCommand;

            m_prop_CalibPoint1 = parent.CreateProperty("CondCalibrationPoint1", SensorExpansionBoard.Resources.hidCondCalibPoint1, doubleSym_Conductivity_microSiemens);
            m_prop_CalibPoint1.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_CalibPoint1Status = parent.CreateProperty("CondCalibrationPoint1Status", SensorExpansionBoard.Resources.hidCondCalibPoint1Status, intSym_calibrationAvailable);
            m_prop_CalibPoint1Status.AuditLevel = AuditLevel.AL_buffer2;
            // Starts at 0 (NotAvailable) until SetFirstCalibrationPoint_OnCommand stores a point.
            m_prop_CalibPoint1Status.Update(0);
            m_prop_CalibPoint1Raw = parent.CreateProperty("CondCalibrationPoint1Raw", SensorExpansionBoard.Resources.hidCondCalibPoint1Raw, doubleSym_RhoMicroSiemens);
            m_prop_CalibPoint1Raw.AuditLevel = AuditLevel.AL_buffer1;

            m_cmd_bufferSecondCalibrationPoint = parent.CreateCommand("CondSetCalibrationPoint2", SensorExpansionBoard.Resources.hidCondSetCalibrationPoint2);
            m_cmd_bufferSecondCalibrationPoint.AddParameter("Conductivity", SensorExpansionBoard.Resources.hidConductivity, doubleSym_Conductivity_microSiemens);
            m_cmd_bufferSecondCalibrationPoint.AddParameter("Temperature", SensorExpansionBoard.Resources.hidSetCalibrationTemp, doubleSym_CalTemperature);
            m_cmd_bufferSecondCalibrationPoint.AuditLevel = AuditLevel.AL_buffer2;
            m_cmd_bufferSecondCalibrationPoint.OnCommand += SetSecondCalibrationPoint_OnCommand;

            m_prop_CalibPoint2 = parent.CreateProperty("CondCalibrationPoint2", SensorExpansionBoard.Resources.hidCondCalibPoint2, doubleSym_Conductivity_microSiemens);
            m_prop_CalibPoint2.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_CalibPoint2Status = parent.CreateProperty("CondCalibrationPoint2Status", SensorExpansionBoard.Resources.hidCondCalibPoint2Status, intSym_calibrationAvailable);
            m_prop_CalibPoint2Status.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_CalibPoint2Status.Update(0);
            m_prop_CalibPoint2Raw = parent.CreateProperty("CondCalibrationPoint2Raw", SensorExpansionBoard.Resources.hidCondCalibPoint2Raw, doubleSym_RhoMicroSiemens);
            m_prop_CalibPoint2Raw.AuditLevel = AuditLevel.AL_buffer1;
            // user two point calibration
            m_cmd_TwoPointCalibration = parent.CreateCommand("CondTwoPointCalibration", SensorExpansionBoard.Resources.hidCondTwoPointCalibration);
            m_cmd_TwoPointCalibration.AuditLevel = AuditLevel.AL_buffer2;
            m_cmd_TwoPointCalibration.AddParameter("Comment", SensorExpansionBoard.Resources.hidSetCalibrationComment, typeCommments);
            m_cmd_TwoPointCalibration.OnCommand += TwoPointUserCalibration_OnCommand;

            // miscellaneous settings
            m_prop_referenceTemperature = parent.CreateProperty("CondReferenceTemp", SensorExpansionBoard.Resources.hidCondReferenceTemp, doubleSym_temp);
            m_prop_referenceTemperature.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_referenceTemperature.Writeable = true;
            m_prop_referenceTemperature.OnSetProperty += OnSetReferenceTemperature;

            m_prop_temperatureCompensation = parent.CreateProperty("CondTempCompensation", SensorExpansionBoard.Resources.hidCondTempCompensation, doubleSym_tempCompensation);
            m_prop_temperatureCompensation.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_temperatureCompensation.Writeable = true;
            m_prop_temperatureCompensation.OnSetProperty += OnSetTempCompensation;
        }

        // set the temperature compensation constant
        private void OnSetTempCompensation(SetPropertyEventArgs e)
        {
            // A missing value is rejected with an exception before anything is sent. The slope
            // goes out in hundredths: 2.15 becomes 215, which ParseRefTempSlope divides by 100
            // again.
            var spvs = e as SetDoublePropertyEventArgs;
            if (!spvs.NewValue.HasValue)
            {
                throw new ArgumentException(Mivotor.DAD3000.Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            }

            double temperatureCompensation = (double)spvs.NewValue;
            // Rounding before the cast avoids truncation. For example, 1.999 × 100 = 199.9 is sent
            // as 200, not 199.
            m_sebDevice.MainDevice.TaskSend("SEB.Cond.TempComp", (int)(Math.Round(temperatureCompensation * 100.0)));
        }

        // set the reference temperature
        private void OnSetReferenceTemperature(SetPropertyEventArgs e)
        {
            // The reference temperature is sent in tenths of a degree Celsius: 25.0 °C becomes
            // 250, matching the division by 10 in ParseRefTemp. Like the slope, the property
            // itself is updated only through InitializeRefTemp.
            var spvs = e as SetDoublePropertyEventArgs;
            if (!spvs.NewValue.HasValue)
            {
                throw new ArgumentException(Mivotor.DAD3000.Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            }

            double referenceTemperature = (double)spvs.NewValue;
            m_sebDevice.MainDevice.TaskSend("SEB.Cond.RefTemp", (int)(Math.Round(referenceTemperature * 10.0)));
        }

        // clean up saved data
        public void Cleanup()
        {
            // board calibration
            m_gain[0] = null;
            // Clearing gains, offsets and the switch resistance makes CalculateConductivity report
            // missing board or factory calibration until the Initialize methods run again.
            m_gain[1] = null;
            m_gain[2] = null;
            m_board_offset_microSiemens[0] = null;
            m_board_offset_microSiemens[1] = null;
            m_board_offset_microSiemens[2] = null;
            m_factory_offset_microSiemens[0] = null;
            m_factory_offset_microSiemens[1] = null;
            m_factory_offset_microSiemens[2] = null;
            m_rSwitch = null;
            m_cellConstant = null;
            // The published derived values are cleared too. A null effective cell constant alone
            // is enough to stop CalculateConductivity with the missing cell constant error.
            m_prop_effectiveCellConstant.Update(null);
            m_prop_CellDeviation.Update(null);

            //calibration
            m_user_beta = null;
            // Calibration values and the derived beta are dropped. The next calibration report and
            // its CumulateEquationParts call rebuild them.
            m_factory_beta = null;
            m_user_factor = null;
            m_factory_factor = null;
            m_user_Co_mSPerCm = null;
            m_user_Cu_mSPerCm = null;
            m_factory_Co_mSPerCm = null;
            m_factory_Cu_mSPerCm = null;
            m_beta = null;
            m_co_mSPerCm = null;

            //limitation
            m_prop_CellDeviationUpperWarning.Update(null);
            // CheckCellDeviation skips a bound whose value is null, so these two cleared
            // properties impose no upper check until new limits arrive.
            m_prop_CellDeviationUpperLimit.Update(null);
        }

        /// <summary>
        /// Stores the cell constant, audits it and recomputes the effective cell constant. A null
        /// argument leaves the effective value null, which blocks CalculateConductivity; every
        /// calibration command also checks m_cellConstant directly.
        /// </summary>
        internal void InitializeCellConstant(double? cellconstant)
        {
            // save internal members
            m_cellConstant = cellconstant;

            // Audit board calibration
            string unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_uL);
            m_dev.AuditMessage(AuditLevel.AL_buffer1, SEBDevice.GetPropertyMessage("Conductivity CellConstant", m_cellConstant, unit));

            // This call must follow the assignment above, because CumulateEquationParts reads
            // m_cellConstant.
            CumulateEquationParts();
        }

        /// <summary>
        /// Stores the per-channel gains and offsets and the shared switch resistance used by the
        /// conductance formula. CalculateConductivity reads these fields directly on each call, so
        /// no derived value needs recomputing here.
        /// </summary>
        internal void InitializeBoardCalibration(double? gain0, double? gain1, double? gain2, double? offset0, double? offset1, double? offset2, double? RSwitch)
        {
            // save internal members
            m_gain[0] = gain0;
            m_gain[1] = gain1;
            m_gain[2] = gain2;
            m_board_offset_microSiemens[0] = offset0;
            m_board_offset_microSiemens[1] = offset1;
            m_board_offset_microSiemens[2] = offset2;
            m_rSwitch = RSwitch;

            // Audit board calibration
            string unit_microSiemens = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_microSPERcm);
            string unitOhm = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_ohm);
            string s = SensorExpansionBoard.Resources.OutputCondBoardCalibration;
            // The arguments must stay in the order the resource format string expects: the three
            // gains, then each offset followed by its unit, then the switch resistance with the
            // ohm unit.
            s = string.Format(s, m_gain[0], m_gain[1], m_gain[2], m_board_offset_microSiemens[0], unit_microSiemens, m_board_offset_microSiemens[1], unit_microSiemens, m_board_offset_microSiemens[2], unit_microSiemens, m_rSwitch, unitOhm);
            m_dev.AuditMessage(AuditLevel.AL_buffer1, s);
        }

        /// <summary>
        /// The message carries the reference temperature in tenths of a degree. An empty or
        /// unparsable message sets the property to null, after which temperature compensation
        /// reports an error.
        /// </summary>
        internal void InitializeRefTemp(string message)
        {
            double? referenceTemperatureCelsius = null;
            this.ParseRefTemp(message, out referenceTemperatureCelsius);
            m_prop_referenceTemperature.Update(referenceTemperatureCelsius);
        }

        /// <summary>
        /// The message carries the slope in hundredths. An empty or unparsable message sets the
        /// property to null, and compensation then reports the missing temperature calibration.
        /// </summary>
        internal void InitializeRefTempSlope(string message)
        {
            double? slope = null;
            this.ParseRefTempSlope(message, out slope);
            m_prop_temperatureCompensation.Update(slope);
        }

        /// <summary>
        /// Parses the factory report straight into the factory fields. Every field is reset first,
        /// so a report missing a field replaces an earlier value with null. Date and validity are
        /// published before CumulateEquationParts chooses between factory and user data.
        /// </summary>
        internal void InitializeFactoryCalibration(string message)
        {
            // store calibration message in properties, evaluate its content
            string date;
            int? valid;
            // Fields 2 to 4 fill the three factory offset channels, which CalculateConductivity
            // adds to the matching board offsets.
            this.ParseFactoryCalibration(message,  out m_factory_factor, out m_factory_beta, out m_factory_offset_microSiemens[0], out m_factory_offset_microSiemens[1], out m_factory_offset_microSiemens[2], out m_factory_Cu_mSPerCm, out m_factory_Co_mSPerCm, out date, out valid);
            m_prop_lastCalibration_factory.Update(date);
            m_prop_isValid_factory.Update(valid);

            // Audit calibration data...
            string unitPercent = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_PERCENT);
            string unitMicroSperCm = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_microSPERcm);
            string unitMilliSP__cm = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_milliSPERcm);
            string s = SensorExpansionBoard.Resources.OutputCondFactoryCalibration;
            s = string.Format(s, m_factory_factor, unitPercent,
                        m_factory_beta, m_factory_offset_microSiemens[0], unitMicroSperCm,
                        m_factory_offset_microSiemens[1], unitMicroSperCm, m_factory_offset_microSiemens[2], unitMicroSperCm,
                        m_factory_Cu_mSPerCm, unitMilliSP__cm, m_factory_Co_mSPerCm, unitMilliSP__cm);
            m_dev.AuditMessage(AuditLevel.AL_buffer1, s);

            CumulateEquationParts();
        }

        internal void InitializeUserCalibration(string message)
        {
            // store calibration message in properties, evaluate its content
            string date;
            string comment;
            int? valid;
            this.ParseUserCalibration(message, out m_user_factor, out m_user_beta, out m_user_Cu_mSPerCm, out m_user_Co_mSPerCm, out comment, out date, out valid);
            m_prop_lastCalibration_user.Update(date);
            // The user validity flag must be published before CumulateEquationParts runs, because
            // that flag decides whether the user calibration replaces the factory one.
            m_prop_isValid_user.Update(valid);
            m_prop_lastCalibrationComment.Update(comment);

            // Audit calibration data...
            string unitPercent = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_PERCENT);
            string unitMicroSperCm = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_microSPERcm);
            string unitMilliSP__cm = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_milliSPERcm);
            string s = SensorExpansionBoard.Resources.OutputCondUserCalibration;
            s = string.Format(s, m_user_factor, unitPercent,
                        m_user_beta, comment,
                        m_user_Cu_mSPerCm, unitMilliSP__cm, m_user_Co_mSPerCm, unitMilliSP__cm);
            m_dev.AuditMessage(AuditLevel.AL_buffer1, s);

            CumulateEquationParts();
        }

        /// <summary>
        /// Replaces the polynomial coefficients and clamps and publishes the reference conductance.
        /// CalculatePolynomFactor and CalculateConductivity read these on every call, so nothing
        /// derived needs recomputing here.
        /// </summary>
        internal void InitializeCoefficients(string message)
        {
            // store calibration message in local variables, evaluate its content
            double? rhoRef;
            rhoRef = null;
            this.ParseCoefficients(message, out m_coeff_lower, out m_coeff_upper, out rhoRef, out m_coeff_f1, out m_coeff_f2, out m_coeff_f3, out m_coeff_f4, out m_coeff_f5, out m_coeff_f6, out m_coeff_f7);
            string s = SensorExpansionBoard.Resources.OutputCondCoefficients;

            // Audit calibration data...
            m_prop_RhoRefMilliSiemens.Update(rhoRef);
            s = string.Format(s, m_coeff_lower, m_coeff_upper, m_coeff_f1, m_coeff_f2, m_coeff_f3, m_coeff_f4, m_coeff_f5, m_coeff_f6, m_coeff_f7);
            m_dev.AuditMessage(AuditLevel.AL_buffer1, s);
        }

        /// <summary>
        /// The report holds the warning in field 0 and the limit in field 1. Each property is
        /// updated only when its field parses, so a report carrying just one value leaves the other
        /// unchanged. The limit setters below use the same layout.
        /// </summary>
        internal void InitializeLowerLimits(string message)
        {
            // store calibration message in local variables, evaluate its content
            int? warning;
            int? limit;
            this.ParseLimitation(message, out warning, out limit);
            if (warning.HasValue)
            {
                m_prop_CellDeviationLowerWarning.Update(warning);
            }
            if (limit.HasValue)
            {
                m_prop_CellDeviationLowerLimit.Update(limit);
            }
        }

        /// <summary>
        /// Same handling as InitializeLowerLimits, applied to the upper warning and upper limit
        /// properties.
        /// </summary>
        internal void InitializeUpperLimits(string message)
        {
            // store calibration message in local variables, evaluate its content
            int? warning;
            int? limit;
            this.ParseLimitation(message, out warning, out limit);
            if (warning.HasValue)
            {
                m_prop_CellDeviationUpperWarning.Update(warning);
            }
            if (limit.HasValue)
            {
                m_prop_CellDeviationUpperLimit.Update(limit);
            }
        }

        /// <summary>
        /// Returns conductivity for one reading, or null with error set. The checks run in order:
        /// board available, channel index within the three-entry arrays, board calibration, factory
        /// offset, then effective cell constant. The first failure sets error and leaves
        /// Rho_Siemens at 0.
        /// </summary>
        internal double? CalculateConductivity(int counts, int index, double temperatureKelvin, out double Rho_Siemens, out string error, out string warning)
        {
            error = m_sebDevice.CheckBoardAvailable();
            warning = string.Empty;
            double? conductivity;
            conductivity = null;
            Rho_Siemens = 0.0;

            if (string.IsNullOrEmpty(error))
            {
                // All three per-channel arrays are checked, so an index of 3 or more gives the
                // out-of-range error instead of an exception.
                if (index < m_gain.Length && index<m_board_offset_microSiemens.Length && index<m_factory_offset_microSiemens.Length)
                {
                    // Gain, board offset and switch resistance all come from
                    // InitializeBoardCalibration; any one of them missing yields the missing board
                    // calibration error.
                    if (!m_gain[index].HasValue ||!m_board_offset_microSiemens[index].HasValue||!m_rSwitch.HasValue)
                    {
                        error = SensorExpansionBoard.Resources.ErrorCondMissingBoardCalibration;
                    }
                    else if (!m_factory_offset_microSiemens[index].HasValue)
                    {
                        error = SensorExpansionBoard.Resources.ErrorCondMissingFactoryCalibration;
                    }
                    else if (!m_prop_effectiveCellConstant.Value.HasValue)
                    {
                        error = SensorExpansionBoard.Resources.ErrorCondMissingCellConstant;
                    }
                    else
                    {
                        // Offsets are in microsiemens and are summed here, then scaled by 1e-6
                        // when subtracted from the conductance.
                        double offset_microSiemens = m_board_offset_microSiemens[index].Value + m_factory_offset_microSiemens[index].Value;

                        // The denominator comes first: 2^21 × gain minus counts × switch
                        // resistance. Then conductance = counts / denominator minus the offsets.
                        // Example: counts 1000, gain 0.5 and switch 100 give 1048576 − 100000 =
                        // 948576; 1000 / 948576 ≈ 1.0542e-3, and a 2 µS total offset leaves ≈
                        // 1.0522e-3.
                        Rho_Siemens = 2097152.0 * m_gain[index].Value - (counts * m_rSwitch.Value);
                        // The compensation call that follows reuses error as its out argument. A
                        // missing reference temperature or slope therefore comes back as error,
                        // while the uncompensated value still runs through the rest of the
                        // calculation.
                        Rho_Siemens = counts / Rho_Siemens - offset_microSiemens * 1e-6;

                        // temperature compensation
                        double RhoSiemensTempCompensated = CalculateTemperatureCompensatedRho(Rho_Siemens, temperatureKelvin, m_prop_referenceTemperature.Value, out error);
                        //                                                                r[SIEMENS/m]         T[°K]             T_ref[°C]

                        // cond[microSP/cm] = K[cm-1] * r[SIEMENS/m] * 1/g(x)
                        double RhoRefSiemens = 0.0002;
                        // Reference for the log10 term is the reported reference times 0.001, e.g.
                        // 0.2 gives 0.0002 S. The same 0.0002 S is used when the property is null
                        // or zero.
                        if (m_prop_RhoRefMilliSiemens.Value.HasValue && m_prop_RhoRefMilliSiemens.Value.Value != 0)
                        {
                            RhoRefSiemens = m_prop_RhoRefMilliSiemens.Value.Value*0.001;
                        }

                        // A beta exists only when CumulateEquationParts picked a two-point
                        // calibration. Then conductivity = K_eff × conductance / (1 + beta ×
                        // log10(conductance / reference)). Example: K_eff 1, conductance 0.002,
                        // reference 0.0002 and beta 0.1 give 0.002 / 1.1 ≈ 0.00182.
                        if (m_beta.HasValue==true)
                        {
                            double G = m_prop_effectiveCellConstant.Value.Value * RhoSiemensTempCompensated;
                            // calculate conductivity with conductivity equation: conductivity=K*res/(1+b*log10(res/resRef))
                            double base_0 = 1;
                            // m_beta is nullable, so Base is computed with lifted arithmetic and
                            // the division result is a nullable double.
                            double? Base = base_0 + (m_beta * Math.Log10(RhoSiemensTempCompensated / RhoRefSiemens));
                            conductivity = G / Base;
                        }
                        else
                        // calculate conductivity with polynom: conductivity = RhoSiemensTempCompensated* f(x)
                        {
                            // With a one-point or no calibration, K_eff × conductance is divided
                            // by the clamped polynomial factor. A NaN or zero factor falls back to
                            // the undivided product and sets the linear-compensation warning
                            // instead of an error.
                            double factor = CalculatePolynomFactor(RhoSiemensTempCompensated);
                            if (double.IsNaN(factor) || factor==0)
                            {
                                warning = SensorExpansionBoard.Resources.WarningLinearCompensation;
                                conductivity = m_prop_effectiveCellConstant.Value.Value * RhoSiemensTempCompensated;
                            }
                            else
                            {
                                conductivity = (m_prop_effectiveCellConstant.Value.Value * RhoSiemensTempCompensated)/ factor;
                            }
                        }
                        // A negative result, for example when the offsets exceed the measured
                        // conductance, is clamped to 0. A null conductivity stays null because the
                        // lifted comparison is false.
                        if (conductivity < 0)
                        {
                            conductivity = 0;
                        }
                    }
                }
                else
                {
                    // Reached only when the index exceeds one of the per-channel arrays.
                    error = SensorExpansionBoard.Resources.ErrorCondIndexOutOfRange;
                }
            }
            return conductivity;
        }

        /// <summary>
        /// Scales conductance to the reference temperature by dividing by 1 + slope / 100 × (T −
        /// T_ref). Example: slope 2 %/K, measured at 30 °C (303.15 K), reference 25 °C gives 1 +
        /// 0.02 × 5 = 1.1, so 0.0011 becomes 0.001.
        /// </summary>
        private double CalculateTemperatureCompensatedRho(double Rho_Siemens, double currentTemperatureKelvin, double? referenceTemperatureCelsius, out string message)
        {
            //       1
            // RhoT= ------------------------
            //       R_T0*(1 + a*(T0-T)/100)
            // with
            // T: current temperature,
            // T0: temperature at last calibration
            // a: temperature slope in [%/Kelvin]
            double compensatedRho = Rho_Siemens;
            message = string.Empty;

            // Without a slope or a reference temperature, the input is returned unchanged and
            // message carries the error; each caller decides whether to stop.
            if (!this.m_prop_temperatureCompensation.Value.HasValue || !referenceTemperatureCelsius.HasValue)
            {
                message = SensorExpansionBoard.Resources.ErrorCondMissingTemperatureCalibration;
            }
            else
            {
                // The reference temperature arrives in Celsius while the measured temperature is
                // in Kelvin, so the reference is converted before taking the difference.
                double referenceTemperatureKelvin = referenceTemperatureCelsius.Value +273.15;
                double deltaTemperatureKelvin = currentTemperatureKelvin - referenceTemperatureKelvin;

                // A slope of 0 (the Off value) leaves the conductance unchanged. A negative
                // result, which happens when the denominator goes negative, is clamped to 0, and
                // the calibration handlers treat that as an invalid point.
                compensatedRho = Rho_Siemens / (1 + (this.m_prop_temperatureCompensation.Value.Value / 100 * deltaTemperatureKelvin));
                if (compensatedRho<0)
                {
                    compensatedRho = 0;
                }
            }
            return compensatedRho;
        }

        /// <summary>
        /// Evaluates 1 + f1·x + … + f7·x^7 with x = log10(conductance / reference), then clamps it.
        /// Example: conductance ten times the reference gives x = 1, and f1 0.05 with the other
        /// coefficients 0 gives 1.05.
        /// </summary>
        private double CalculatePolynomFactor(double RhoSiemensTempCompensated)
        {
            // Same reference and 0.0002 S fallback as in CalculateConductivity, so both evaluate
            // the polynomial against the same reference.
            double RhoRefSiemens = 0.0002;
            if(m_prop_RhoRefMilliSiemens.Value.HasValue && m_prop_RhoRefMilliSiemens.Value.Value!=0)
            {
                RhoRefSiemens = m_prop_RhoRefMilliSiemens.Value.Value*0.001;
            }
            // x is recomputed for each power. A conductance of 0 makes x negative infinity, and a
            // zero coefficient times infinity is NaN, which both callers check for.
            double factor = m_coeff_f7 * Math.Pow(Math.Log10(RhoSiemensTempCompensated / RhoRefSiemens), 7);
            factor = factor + m_coeff_f6 * Math.Pow(Math.Log10(RhoSiemensTempCompensated / RhoRefSiemens), 6);
            factor = factor + m_coeff_f5 * Math.Pow(Math.Log10(RhoSiemensTempCompensated / RhoRefSiemens), 5);
            factor = factor + m_coeff_f4 * Math.Pow(Math.Log10(RhoSiemensTempCompensated / RhoRefSiemens), 4);
            factor = factor + m_coeff_f3 * Math.Pow(Math.Log10(RhoSiemensTempCompensated / RhoRefSiemens), 3);
            factor = factor + m_coeff_f2 * Math.Pow(Math.Log10(RhoSiemensTempCompensated / RhoRefSiemens), 2);
            factor = factor + m_coeff_f1 * Math.Pow(Math.Log10(RhoSiemensTempCompensated / RhoRefSiemens), 1);
            factor += 1;
            // The result is clamped to the reported bounds: with lower 0.8 and upper 1.2, a raw
            // 1.5 returns 1.2. NaN fails both comparisons and passes through unchanged.
            if (this.m_coeff_lower.HasValue && factor < this.m_coeff_lower)
            {
                factor = this.m_coeff_lower.Value;
            }
            if(this.m_coeff_upper.HasValue && factor>this.m_coeff_upper)
            {
                factor = this.m_coeff_upper.Value;
            }
            // A missing lower bound overrides everything above and returns exactly 1, so
            // conductivity then equals K_eff × conductance.
            if (!this.m_coeff_lower.HasValue)
            {
                factor = 1;
            }

            return factor;
        }

        /// <summary>
        /// Publishes one measurement: conductance multiplied by 1000 (division by 0.001), and
        /// conductivity likewise, with NaN shown as 0. It also clears the last error and stores the
        /// temperature that the calibration commands use as the measuring temperature of that
        /// conductance.
        /// </summary>
        internal void SaveConductivity(double rho, double conductivitySiemens, double temperatureKelvin)
        {
            // save data in property
            m_prop_RhoMilliSiemens.Update(rho/0.001);

            if (!double.IsNaN(conductivitySiemens))
            {
                m_prop_conductivity_milliSiemens.Update(conductivitySiemens / 0.001);
            }
            else
            {
                m_prop_conductivity_milliSiemens.Update(0);
            }

            m_lastError = string.Empty;
            m_lastTemperatureKelvin = temperatureKelvin;
        }

        /// <summary>
        /// Records the error. A non-empty error also nulls both published values, so calibration
        /// commands find no valid conductance and report that error.
        /// </summary>
        internal void SaveErrorMessage(string error)
        {
            m_lastError = error;

            if (!string.IsNullOrEmpty(error))
            {
                m_prop_RhoMilliSiemens.Update(null);
                m_prop_conductivity_milliSiemens.Update(null);
            }
        }

        /// <summary>
        /// Only stored for the LastWarning property; nothing else in this class reads it.
        /// </summary>
        internal void SaveWarningMessage(string warning)
        {
            m_lastWarning = warning;
        }

        // calibration
        private void ResetCalibration_OnCommand(CommandEventArgs args)
        {
            ResetCalibration();
        }

        /// <summary>
        /// Returns both buffered points to not available and the progress to NotExecutedYet. The
        /// point values are nulled too, so TwoPointUserCalibration_OnCommand cannot reuse them.
        /// </summary>
        internal void ResetCalibration()
        {
            // update properties with NULL
            m_prop_CalibPoint1.Update(null);
            m_prop_CalibPoint2.Update(null);
            m_prop_CalibPoint1Raw.Update(null);
            m_prop_CalibPoint2Raw.Update(null);
            m_prop_CalibPoint1Status.Update(0);
            m_prop_CalibPoint2Status.Update(0);
            m_prop_calibrationProgress.Update(-1);
        }

        /// <summary>
        /// Buffers the first calibration point. Each failure writes a fatal audit message and
        /// usually ends with point status 2. Success stores the buffer value, the compensated
        /// conductance and status 1.
        /// </summary>
        private void SetFirstCalibrationPoint_OnCommand(CommandEventArgs args)
        {
            string error;
            // A non-empty last measurement error means the current conductance is not usable, so
            // this is checked before the parameters are read.
            if (string.IsNullOrEmpty(m_lastError))
            {
                // read buffer conductivity and temperature
                var Conductivity = args.ParameterValue(args.Command.FindParameter("Conductivity")) as IDoubleParameterValue;
                var Temperature = args.ParameterValue(args.Command.FindParameter("Temperature")) as IDoubleParameterValue;
                // Both parameters must be present and hold a value; otherwise the generic
                // set-point error below is reported.
                if (Conductivity != null && Conductivity.Value.HasValue && Temperature != null && Temperature.Value.HasValue)
                {
                    double conductivity = Conductivity.Value.Value;

                    // check if rho has valid value
                    if (!m_prop_RhoMilliSiemens.Value.HasValue || m_prop_RhoMilliSiemens.Value == 0 || double.IsNaN(m_prop_RhoMilliSiemens.Value.Value))
                    {
                        // A zero, null or NaN published conductance cannot serve as a calibration
                        // point.
                        m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorInvalidCalibrationPoint);
                        m_prop_CalibPoint1Status.Update(2);
                        return;
                    }

                    // check if cell constant has valid value
                    if (!m_cellConstant.HasValue)
                    {
                        m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorCondMissingCellConstant);
                        m_prop_CalibPoint1Status.Update(2);
                        return;
                    }

                    // calculate sample rho at reference temperature
                    double RhoSiemensTempCompensated = CalculateTemperatureCompensatedRho(m_prop_RhoMilliSiemens.Value.Value, m_lastTemperatureKelvin, Temperature.Value.Value, out error);

                    // The call above treats the buffer temperature as the reference, converting
                    // the published conductance (still ×1000) from m_lastTemperatureKelvin to the
                    // buffer temperature. A missing slope makes it return an error, which ends the
                    // attempt here.
                    if (!string.IsNullOrEmpty(error))
                    {
                        m_dev.AuditMessage(AuditLevel.AL_fatal, error);
                        m_prop_CalibPoint1Status.Update(2);
                        return;
                    }
                    else if (RhoSiemensTempCompensated == 0)
                    {
                        m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorInvalidCalibrationPoint);
                        m_prop_calibrationProgress.Update(2);
                        return;
                    }

                    string info = SensorExpansionBoard.Resources.InfoCondSetCalibrationPoint;
                    // The measuring temperature is audited in Celsius, converted from the stored
                    // Kelvin value.
                    info = string.Format(info, conductivity, Temperature.Value.Value, m_prop_RhoMilliSiemens.Value.Value, m_lastTemperatureKelvin-273.15);
                    m_dev.AuditMessage(AuditLevel.AL_buffer2, info);

                    // update current calibration point values
                    m_prop_CalibPoint1.Update(conductivity);
                    // The raw point keeps the ×1000 scale of the published conductance;
                    // TwoPointUserCalibration_OnCommand multiplies it by 0.001.
                    m_prop_CalibPoint1Raw.Update(RhoSiemensTempCompensated);
                    m_prop_CalibPoint1Status.Update(1);
                    return;
                }

                // Reached when either parameter is missing or has no value.
                m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorCondSetCalibrationPoint);
                m_prop_CalibPoint1Status.Update(2);
                return;
            }

            // Reached when the last measurement ended with an error. Both that error and the
            // invalid point message are audited.
            m_dev.AuditMessage(AuditLevel.AL_fatal, m_lastError);
            m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorInvalidCalibrationPoint);
            m_prop_CalibPoint1Status.Update(2);
            return;
        }

        /// <summary>
        /// Same steps as the first-point handler, writing to the second point's properties. The
        /// two-point calculation sorts the points by buffer value, so it does not matter which one
        /// is entered first.
        /// </summary>
        private void SetSecondCalibrationPoint_OnCommand(CommandEventArgs args)
        {
            string error;

            if (string.IsNullOrEmpty(m_lastError))
            {
                // read buffer conductivity and temperature
                var Conductivity = args.ParameterValue(args.Command.FindParameter("Conductivity")) as IDoubleParameterValue;
                var Temperature = args.ParameterValue(args.Command.FindParameter("Temperature")) as IDoubleParameterValue;


                if (Conductivity != null && Conductivity.Value.HasValue && Temperature != null && Temperature.Value.HasValue)
                {
                    double conductivity = Conductivity.Value.Value;

                    // check if rho has valid value
                    if (!m_prop_RhoMilliSiemens.Value.HasValue || m_prop_RhoMilliSiemens.Value == 0 || double.IsNaN(m_prop_RhoMilliSiemens.Value.Value))
                    {
                        m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorInvalidCalibrationPoint);
                        m_prop_CalibPoint2Status.Update(2);
                        return;
                    }

                    // check if cell constant has valid value
                    if (!m_cellConstant.HasValue)
                    {
                        m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorCondMissingCellConstant);
                        m_prop_CalibPoint2Status.Update(2);
                        return;
                    }

                    // calculate sample rho at reference temperature
                    double RhoSiemensTempCompensated = CalculateTemperatureCompensatedRho(m_prop_RhoMilliSiemens.Value.Value, m_lastTemperatureKelvin, Temperature.Value.Value, out error);

                    if (!string.IsNullOrEmpty(error))
                    {
                        m_dev.AuditMessage(AuditLevel.AL_fatal, error);
                        m_prop_CalibPoint2Status.Update(2);
                        return;
                    }
                    else if (RhoSiemensTempCompensated == 0)
                    {
                        m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorInvalidCalibrationPoint);
                        m_prop_calibrationProgress.Update(2);
                        return;
                    }

                    string info = SensorExpansionBoard.Resources.InfoCondSetCalibrationPoint;
                    info = string.Format(info, conductivity, Temperature.Value.Value, m_prop_RhoMilliSiemens.Value.Value, m_lastTemperatureKelvin - 273.15);
                    m_dev.AuditMessage(AuditLevel.AL_buffer2, info);

                    // update current calibration point values
                    m_prop_CalibPoint2.Update(conductivity);
                    m_prop_CalibPoint2Raw.Update(RhoSiemensTempCompensated);
                    m_prop_CalibPoint2Status.Update(1);
                    return;
                }

                m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorCondSetCalibrationPoint);
                m_prop_CalibPoint2Status.Update(2);
                return;
            }
            m_dev.AuditMessage(AuditLevel.AL_fatal, m_lastError);
            m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorInvalidCalibrationPoint);
            m_prop_CalibPoint2Status.Update(2);
        }

        /// <summary>
        /// Reads the optional comment, which stays empty when the parameter value is missing, and
        /// runs the shared one-point calibration as a user calibration.
        /// </summary>
        private void OnePointUserCalibration_OnCommand(CommandEventArgs args)
        {
            // retrieve commands data
            var svComment = args.ParameterValue(args.Command.FindParameter("Comment")) as IStringParameterValue;
            string comment = string.Empty;

            if (svComment != null)
            {
                comment = svComment.Value;
            }

            OnePointCalibration(args, true, comment);
        }

        /// <summary>
        /// Factory one-point calibration uses the same shared routine with isUser false; no comment
        /// is sent.
        /// </summary>
        private void OnePointFactoryCalibration_OnCommand(CommandEventArgs args)
        {
            OnePointCalibration(args, false, string.Empty);
        }

        /// <summary>
        /// Derives a user factor and beta from both buffered points and sends them to the
        /// instrument. The local calibration fields change only later, through
        /// InitializeUserCalibration. Each guard failure writes a fatal audit message and sets
        /// progress to Error.
        /// </summary>
        private void TwoPointUserCalibration_OnCommand(CommandEventArgs args)
        {
            string error;

            // Guards run in order: board, sensor, both points stored, cell constant. Only the
            // first failure is reported.
            error = m_sebDevice.CheckBoardAvailable();
            if (!string.IsNullOrEmpty(error))
            {
                m_dev.AuditMessage(AuditLevel.AL_fatal, error);
                m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
            }
            else if (!m_sebDevice.CondSensorAvailable())
            {
                m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorCondSensorNotAvailable);
                m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
            }
            else if (m_prop_CalibPoint1Status.Value != 1 || m_prop_CalibPoint2Status.Value != 1)
            {
                m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorCondMissingCalibrationPoints);
                m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
            }
            else if (!m_cellConstant.HasValue)
            {
                m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorCondMissingCellConstant);
                m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
            }
            else
            {
                // get calibration data
                double[] measured = new double[] { m_prop_CalibPoint1.Value.Value*0.001, m_prop_CalibPoint2.Value.Value*0.001 };
                // Buffer values (mS/cm) and raw conductances (×1000 scale) are both multiplied by
                // 0.001. low and high then index the smaller and the larger buffer value.
                double[] rho = new double[] { m_prop_CalibPoint1Raw.Value.Value*0.001, m_prop_CalibPoint2Raw.Value.Value*0.001 };
                int low = 0;
                int high = 1;
                if (measured[0] > measured[1])
                {
                    high = 0;
                    low = 1;
                }

                // check the big factor 2 between low and high conductivity
                if (measured[high] < measured[low] * 2)
                {
                    // The larger buffer must be at least twice the smaller one: 1.0 and 1.5 are
                    // rejected, 1.0 and 2.0 are accepted.
                    m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorConductivityCalibrationNeedsFactor2);
                    m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
                }
                else
                {
                    // Audit calibration data...
                    error = SensorExpansionBoard.Resources.InfoCondTwoPointCalibration;
                    error = String.Format(error, m_prop_CalibPoint1.Value, m_prop_CalibPoint1Raw.Value, m_prop_CalibPoint2.Value, m_prop_CalibPoint2Raw.Value);
                    m_dev.AuditMessage(AuditLevel.AL_buffer2, error);

                    // calculate user factor and beta
                    // use reference rho
                    double RhoRefSiemens = 0.0002;
                    if (m_prop_RhoRefMilliSiemens.Value.HasValue && m_prop_RhoRefMilliSiemens.Value.Value != 0)
                    {
                        RhoRefSiemens = m_prop_RhoRefMilliSiemens.Value.Value * 0.001;
                    }
                    // Beta is chosen so that both points give the same cell factor m·(1 + b·L)/r,
                    // with L = log10(r / reference). Setting them equal gives b = (m_h·r_l −
                    // m_l·r_h) / (m_l·L_l·r_h − m_h·L_h·r_l).
                    double divident = measured[high] * rho[low] - measured[low] * rho[high];
                    double divisor = measured[low] * Math.Log10(rho[low]/RhoRefSiemens) * rho[high] - measured[high] * Math.Log10(rho[high]/RhoRefSiemens) * rho[low];

                    // solve cell equation   -> k=f
                    double b1 = divident / divisor;

                    #region ..... calculate user factor(%):
                    double factor_Percent = 0;
                    if (m_factory_factor.HasValue)
                    {
                        factor_Percent = m_factory_factor.Value;
                    }
                    // User factor in percent relative to the factory-corrected cell constant,
                    // taken from the high point. Example: b1 0, m_h / r_h = 10.2, factory 2 % and
                    // cell constant 10 give 100 × 10.2 / 102 / 10 = 1.0, so f = 0 %.
                    double f = 100 * measured[high] / rho[high] / (factor_Percent + 100) / m_cellConstant.Value;

                    f = f * (1+b1 * Math.Log10(rho[high]/RhoRefSiemens));
                    f = (f - 1) * 100;
                    #endregion

                    #region ..... calculate user factor(ratio):
                    // The total deviation combines the factory and user percentages by
                    // multiplication: factory 2 and user 3 give 1.02 × 1.03 = 1.0506, checked as
                    // 105.06 %.
                    double factor_Ratio = 0;
                    if (m_factory_factor.HasValue)
                    {
                        factor_Ratio = m_factory_factor.Value;
                    }
                    factor_Ratio = (100 + factor_Ratio) / 100;
                    factor_Ratio *= (100 + f) / 100;
                    #endregion

                    // check deviation limits
                    SEBDevice.CheckState deviationState = this.CheckCellDeviation(factor_Ratio * 100);
                    // Progress shows the deviation outcome even when the beta check below then
                    // stops the result from being sent.
                    m_prop_calibrationProgress.Update((int)deviationState);

                    // A beta outside −1 to 1 is audited as fatal and nothing is sent.
                    if (b1 < -1 || b1 > 1)
                    {
                        error = SensorExpansionBoard.Resources.ErrorBetaOutsideRange;
                        error = string.Format(error, b1, -1, 1);
                        m_dev.AuditMessage(AuditLevel.AL_fatal, error);
                    }
                    else if (deviationState != SEBDevice.CheckState.Error)
                    {
                        // save calibration
                        int limit = (int)Math.Round(measured[high] / 0.000001);
                        // Buffer values are converted from S/cm to µS/cm, e.g. 0.0014 becomes
                        // 1400.
                        int warning = (int)Math.Round(measured[low] / 0.000001);

                        Mivotor.Torrerix.Symbols.IStringParameterValue svComment = args.ParameterValue(args.Command.FindParameter("Comment")) as Mivotor.Torrerix.Symbols.IStringParameterValue;
                        string userComment = String.Empty;
                        if (svComment != null)
                        {
                            userComment = svComment.Value;
                        }

                        // Fields follow the order ParseUserCalibration reads: factor × 1000, beta
                        // × 10^6, low and high buffer in µS/cm (read back divided by 1000 as
                        // mS/cm), then the quoted comment. Example: f 3.5 and b1 0.12 are sent as
                        // 3500 and 120000.
                        error = String.Format("{0},{1},{2},{3},\"{4}\"", Math.Round(f * 1000.0), Math.Round(b1 * 1000000), warning, limit, userComment);
                        m_driver.Main.TaskSend("SEB.Cond.Calibration", error);

                    }
                }
            }
            // reset points
            m_prop_CalibPoint1Raw.Update(null);
            // Every path, including the failures above, ends here by clearing raw values and
            // statuses. A new two-point calibration therefore needs both points buffered again,
            // while the buffer values stay visible.
            m_prop_CalibPoint2Raw.Update(null);
            m_prop_CalibPoint1Status.Update(0);
            m_prop_CalibPoint2Status.Update(0);
        }

        /// <summary>
        /// Shared one-point calibration for the user (isUser true) and the factory. Guards return
        /// early with a fatal audit message and progress set to Error, in this order: board,
        /// sensor, last error, parameters, conductance, cell constant, compensation, factor.
        /// </summary>
        internal void OnePointCalibration(CommandEventArgs args, bool isUser, string comment)
        {
            #region ..... detect errors when accessing hardware and calibration during preparation of calibration
            string error;
            error = m_sebDevice.CheckBoardAvailable();
            if (!string.IsNullOrEmpty(error))
            {
                m_dev.AuditMessage(AuditLevel.AL_fatal, error);
                m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
                return;
            }
            if (!m_sebDevice.CondSensorAvailable())
            {
                m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorCondSensorNotAvailable);
                m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
                return;
            }
            #endregion

            // A non-empty last measurement error skips all parameter handling and is reported at
            // the end of the method.
            if  (string.IsNullOrEmpty(this.m_lastError))
            {
                // read buffer conductivity and temperature
                var Conductivity = args.ParameterValue(args.Command.FindParameter("Conductivity")) as  IDoubleParameterValue;
                var Temperature = args.ParameterValue(args.Command.FindParameter("Temperature")) as  IDoubleParameterValue;
                if (Conductivity != null && Conductivity.Value.HasValue &&  Temperature != null && Temperature.Value.HasValue)
                {
                    double conductivity = Conductivity.Value.Value;

                    // check if rho has valid value
                    if (!m_prop_RhoMilliSiemens.Value.HasValue || m_prop_RhoMilliSiemens.Value == 0 || double.IsNaN(m_prop_RhoMilliSiemens.Value.Value))
                    {
                        m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorInvalidCalibrationPoint);
                        m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
                        return;
                    }

                    // check if cell constant has valid value
                    if (!m_cellConstant.HasValue)
                    {
                        m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorCondMissingCellConstant);
                        m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
                        return;
                    }

                    // calculate sample rho at reference temperature
                    double conductivitySiemens = conductivity * 0.001;
                    // The buffer value goes from mS/cm to S/cm and the published conductance loses
                    // its ×1000 scale. The conductance is then compensated from the measuring
                    // temperature to the buffer temperature.
                    double rho = m_prop_RhoMilliSiemens.Value.Value * 0.001;
                    double RhoSiemensTempCompensated = CalculateTemperatureCompensatedRho(rho, m_lastTemperatureKelvin, Temperature.Value.Value, out error);
                    // The factor is computed before the compensation error is checked. It uses the
                    // current coefficients, so the one-point result already includes the
                    // polynomial correction.
                    double factor = CalculatePolynomFactor(RhoSiemensTempCompensated);

                    if (!string.IsNullOrEmpty(error))
                    {
                        m_dev.AuditMessage(AuditLevel.AL_fatal, error);
                        m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
                        return;
                    }
                    else if(double.IsNaN(factor) || RhoSiemensTempCompensated == 0)
                    {
                        m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorInvalidCalibrationPoint);
                        m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
                        return;
                    }

                    // calculate calibration factor
                    double cf = factor * conductivitySiemens / m_cellConstant.Value / RhoSiemensTempCompensated;

                    // cf = factor × buffer / cell constant / compensated conductance is the ratio
                    // that makes the polynomial calculation return the buffer value. The branches
                    // below turn it into a percentage.
                    if (isUser)
                    {
                        string info = SensorExpansionBoard.Resources.InfoCondOnePointCalibration;
                        info = String.Format(info, conductivity, Temperature.Value.Value, m_prop_RhoMilliSiemens.Value.Value, m_lastTemperatureKelvin - 273.15);
                        m_dev.AuditMessage(AuditLevel.AL_buffer2, info);

                        // adjust for factory calibration
                        double factory_gain = 0;
                        if (m_factory_factor.HasValue)
                        {
                            factory_gain = m_factory_factor.Value;
                        }

                        // The user percentage is relative to the factory correction: cf 1.03 with
                        // factory 2 % gives 10300 / 102 − 100 ≈ 0.98 %. The ratio below restores
                        // 1.02 × 1.0098 ≈ 1.03, a 103 % deviation.
                        cf = ((cf * 100 * 100) / (factory_gain + 100)) - 100;

                        double adjustFactorRatio = (100 + factory_gain) / 100;
                        adjustFactorRatio *= (100 + cf) / 100;

                        // check deviation limits
                        SEBDevice.CheckState deviationState = this.CheckCellDeviation(adjustFactorRatio * 100);
                        m_prop_calibrationProgress.Update((int)deviationState);

                        if (deviationState == SEBDevice.CheckState.Error)
                        {
                            return;
                        }
                        // User message fields: factor × 1000, beta 0, "*" in the lower-value
                        // field, the buffer in µS/cm as upper value, then the quoted comment. An
                        // Error deviation returns before this is sent.
                        info = string.Format("{0},{1},*,{2},\"{3}\"", Math.Round(cf * 1000.0), 0, Math.Round(conductivitySiemens / 0.000001), comment);
                        m_driver.Main.TaskSend("SEB.Cond.Calibration", info);
                        return;
                    }
                    else
                    {
                        string info = SensorExpansionBoard.Resources.InfoCondOnePointFactoryCalibration;
                        info = String.Format(info, conductivity, Temperature.Value.Value, m_prop_RhoMilliSiemens.Value.Value, m_lastTemperatureKelvin - 273.15);
                        m_dev.AuditMessage(AuditLevel.AL_buffer2, info);

                        // The factory percentage is absolute: cf 1.03 becomes 3 %, checked as 103
                        // %.
                        cf = 100 * cf - 100;

                        double adjustFactorRatio = (100 + cf) / 100;

                        // check deviation limits
                        SEBDevice.CheckState deviationState = this.CheckCellDeviation(adjustFactorRatio * 100);
                        m_prop_calibrationProgress.Update((int)deviationState);

                        if (deviationState == SEBDevice.CheckState.Error)
                        {
                            return;
                        }
                        // Factory message fields: factor × 1000, beta 0, three empty offset
                        // fields, "*" for the lower value, then the buffer in µS/cm. These
                        // positions match fields 0 to 6 of ParseFactoryCalibration.
                        info = string.Format("{0},{1},,,,*,{2}", Math.Round(cf * 1000.0), 0, Math.Round(conductivitySiemens / 0.000001));
                        m_driver.Main.TaskSend("SEB.Cond.FactoryCalibration", info);
                        return;
                    }
                }

                // error
                m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorExecuteCalibrationCond);
                // Reached only when a parameter is missing or has no value.
                m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
                return;
            }

            // Reached when the last measurement ended with an error; no calibration value is
            // computed.
            m_dev.AuditMessage(AuditLevel.AL_fatal, m_lastError);
            m_dev.AuditMessage(AuditLevel.AL_fatal, SensorExpansionBoard.Resources.ErrorInvalidCalibrationPoint);
            m_prop_calibrationProgress.Update((int)SEBDevice.CheckState.Error);
        }

        // limitation of cell deviation
        private void InitLimitationCheck()
        {
            // values
            var doubleSym_CellDeviation = m_ddk.CreateDouble(10, 200, 2);
            // The warning-range symbol (10 to 100 %) serves both the lower limit and the lower
            // warning; the upper symbol (100 to 200 %) serves the upper pair. 100 % is the only
            // value both sides accept.
            var intSym_limitWarning = m_ddk.CreateInt(10, 100);  // plain limit
            var intSym_limitUpper = m_ddk.CreateInt(100, 200);  // plain limit

            // unit
            doubleSym_CellDeviation.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_PERCENT);
            intSym_limitWarning.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_PERCENT);
            intSym_limitUpper.Unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_PERCENT);

            // Groups the deviation value and its four bounds as one struct, which
            // CheckCellDeviation reads through the individual properties.
            m_struct_CellDeviation = m_dev.CreateStruct("CellDeviation", SensorExpansionBoard.Resources.hidEffectiveCellConstant);
            m_struct_CellDeviation.AuditLevel = AuditLevel.AL_buffer2;

            // actual cell deviation
            m_prop_CellDeviation = m_struct_CellDeviation.CreateStandardProperty(StandardPropertyID.Value, doubleSym_CellDeviation);
            m_prop_CellDeviation.HelpText = SensorExpansionBoard.Resources.hidEffectiveCellConstant;
            m_prop_CellDeviation.Writeable = false; // this property contains the effective conductivity, hence it is not allowed to overwrite it. User has to overwrite CondCellConstant.
            m_prop_CellDeviation.AuditLevel = AuditLevel.AL_buffer2;

            // lower limit
            m_prop_CellDeviationLowerLimit = m_struct_CellDeviation.CreateStandardProperty(StandardPropertyID.LowerLimit, intSym_limitWarning);
            m_prop_CellDeviationLowerLimit.HelpText = SensorExpansionBoard.Resources.hidEffectiveCellConstantLowerLimit;
            m_prop_CellDeviationLowerLimit.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_CellDeviationLowerLimit.OnPreflightSetProperty += OnPreflightSetLimitation;
            m_prop_CellDeviationLowerLimit.OnSetProperty += OnSetLowerLimit;
            // With defaults of 10 and 200 for both limit and warning, any deviation from 10 % to
            // 200 % checks as OK until a limits report replaces them.
            m_prop_CellDeviationLowerLimit.Update(10);

            // lower warning
            m_prop_CellDeviationLowerWarning = m_struct_CellDeviation.CreateStandardProperty(StandardPropertyID.LowerWarning, intSym_limitWarning);
            m_prop_CellDeviationLowerWarning.HelpText = SensorExpansionBoard.Resources.hidEffectiveCellConstantLowerWarning;
            m_prop_CellDeviationLowerWarning.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_CellDeviationLowerWarning.OnPreflightSetProperty += OnPreflightSetLimitation;
            m_prop_CellDeviationLowerWarning.OnSetProperty += OnSetLowerWarning;
            m_prop_CellDeviationLowerWarning.Update(10);

            // upper limit
            m_prop_CellDeviationUpperLimit = m_struct_CellDeviation.CreateStandardProperty(StandardPropertyID.UpperLimit, intSym_limitUpper);
            m_prop_CellDeviationUpperLimit.HelpText = SensorExpansionBoard.Resources.hidEffectiveCellConstantUpperLimit;
            m_prop_CellDeviationUpperLimit.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_CellDeviationUpperLimit.OnPreflightSetProperty += OnPreflightSetLimitation;
            m_prop_CellDeviationUpperLimit.OnSetProperty += OnSetUpperLimit;
            m_prop_CellDeviationUpperLimit.Update(200);

            // upper warning
            m_prop_CellDeviationUpperWarning = m_struct_CellDeviation.CreateStandardProperty(StandardPropertyID.UpperWarning, intSym_limitUpper);
            m_prop_CellDeviationUpperWarning.HelpText = SensorExpansionBoard.Resources.hidEffectiveCellConstantUpperWarning;
            m_prop_CellDeviationUpperWarning.AuditLevel = AuditLevel.AL_buffer2;
            m_prop_CellDeviationUpperWarning.OnPreflightSetProperty += OnPreflightSetLimitation;
            m_prop_CellDeviationUpperWarning.OnSetProperty += OnSetUpperWarning;
            m_prop_CellDeviationUpperWarning.Update(200);

            // Reading or writing the struct itself addresses the deviation value, which is
            // read-only.
            m_struct_CellDeviation.DefaultSetProperty = m_prop_CellDeviation;
            m_struct_CellDeviation.DefaultGetProperty = m_prop_CellDeviation;
        }

        /// <summary>
        /// Writes a fatal audit message when the user lacks the performance-limit privilege. All
        /// four limit properties use this handler.
        /// </summary>
        private void OnPreflightSetLimitation(SetPropertyEventArgs e)
        {
            if (!e.RunContext.UserInfo.MayChangePerformanceLimit)
            {
                m_dev.AuditMessage(AuditLevel.AL_fatal, Mivotor.DAD3000.Properties.Resources.privilege_performance_limits);
            }
        }

        /// <summary>
        /// Limit and warning share one message per side. A lower limit is sent as ",N" and a lower
        /// warning as "N", which are the second and first fields that InitializeLowerLimits reads
        /// as limit and warning.
        /// </summary>
        private void OnSetLowerLimit(SetPropertyEventArgs e)
        {
            var spvs = e as SetIntPropertyEventArgs;
            if (!spvs.NewValue.HasValue)
            {
                throw new ArgumentException(Mivotor.DAD3000.Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            }

            int newLowerLimit = spvs.NewValue.Value;
            m_sebDevice.MainDevice.TaskSend("SEB.Cond.Calibration.LowerLimits", string.Concat(",", newLowerLimit.ToString()));
        }

        private void OnSetLowerWarning(SetPropertyEventArgs e)
        {
            var spvs = e as SetIntPropertyEventArgs;
            if (!spvs.NewValue.HasValue)
            {
                throw new ArgumentException(Mivotor.DAD3000.Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            }

            int newLowerWarning = spvs.NewValue.Value;
            m_sebDevice.MainDevice.TaskSend("SEB.Cond.Calibration.LowerLimits", newLowerWarning.ToString());
        }

        /// <summary>
        /// Same layout for the upper side: the limit goes in the second field after a leading
        /// comma, and the warning handler below sends a bare first field.
        /// </summary>
        private void OnSetUpperLimit(SetPropertyEventArgs e)
        {
            var spvs = e as SetIntPropertyEventArgs;
            if (!spvs.NewValue.HasValue)
            {
                throw new ArgumentException(Mivotor.DAD3000.Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            }

            int newUpperLimit = spvs.NewValue.Value;
            m_sebDevice.MainDevice.TaskSend("SEB.Cond.Calibration.UpperLimits", string.Concat(",", newUpperLimit.ToString()));
        }

        private void OnSetUpperWarning(SetPropertyEventArgs e)
        {
            var spvs = e as SetIntPropertyEventArgs;
            if (!spvs.NewValue.HasValue)
            {
                throw new ArgumentException(Mivotor.DAD3000.Properties.Resources.ae_internalError_expressionHasUndefinedValue);
            }

            int newUpperWarning = spvs.NewValue.Value;
            m_sebDevice.MainDevice.TaskSend("SEB.Cond.Calibration.UpperLimits", newUpperWarning.ToString());
        }

        /// <summary>
        /// Compares a deviation in percent with the bounds: limits first, then warnings, so a value
        /// beyond both reports Error. Example with lower limit 80 and lower warning 90: 85 gives
        /// Warning, 75 gives Error, 95 gives OK. Null bounds are skipped.
        /// </summary>
        internal SEBDevice.CheckState CheckCellDeviation(double cellDeviation)
        {
            SEBDevice.CheckState returnValue = SEBDevice.CheckState.NotExecutedYet;
            string msg = string.Empty;

            string unit = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_PERCENT);

            if (m_prop_CellDeviationLowerLimit.Value.HasValue && (double)m_prop_CellDeviationLowerLimit.Value > cellDeviation)
            {
                // The error message always quotes both limits, whichever one was crossed.
                msg = string.Format(SensorExpansionBoard.Resources.ErrorCellDeviationRange, cellDeviation, unit,
                    m_prop_CellDeviationLowerLimit.Value, unit, m_prop_CellDeviationUpperLimit.Value, unit);
                m_dev.AuditMessage(AuditLevel.AL_fatal, msg);
                returnValue = SEBDevice.CheckState.Error;
            }
            else if (m_prop_CellDeviationUpperLimit.Value.HasValue && (double)m_prop_CellDeviationUpperLimit.Value < cellDeviation)
            {
                msg = string.Format(SensorExpansionBoard.Resources.ErrorCellDeviationRange, cellDeviation, unit,
                    m_prop_CellDeviationLowerLimit.Value, unit, m_prop_CellDeviationUpperLimit.Value, unit);
                m_dev.AuditMessage(AuditLevel.AL_fatal, msg);
                returnValue = SEBDevice.CheckState.Error;
            }
            else if (m_prop_CellDeviationLowerWarning.Value.HasValue && (double)m_prop_CellDeviationLowerWarning.Value > cellDeviation)
            {
                msg = string.Format(SensorExpansionBoard.Resources.WarningCellDeviationLower, cellDeviation, unit, m_prop_CellDeviationLowerWarning.Value, unit);
                m_dev.AuditMessage(AuditLevel.AL_warning1, msg);
                returnValue = SEBDevice.CheckState.Warning;
            }
            else if (m_prop_CellDeviationUpperWarning.Value.HasValue && (double)m_prop_CellDeviationUpperWarning.Value < cellDeviation)
            {
                msg = string.Format(SensorExpansionBoard.Resources.WarningCellDeviationUpper, cellDeviation, unit, m_prop_CellDeviationUpperWarning.Value, unit);
                m_dev.AuditMessage(AuditLevel.AL_warning1, msg);
                returnValue = SEBDevice.CheckState.Warning;
            }
            else
            {
                returnValue = SEBDevice.CheckState.OK;
            }
            return returnValue;
        }

        /// <summary>
        /// Reads field 0 as tenths of a degree Celsius: 250 gives 25.0. An empty message or a field
        /// that does not parse leaves null.
        /// </summary>
        private void ParseRefTemp(string message, out double? temp_Celsius)
        {
            temp_Celsius = null;
            if (!string.IsNullOrEmpty(message))
            {
                string[] parameterArray = message.Split(',');
                int? hex;
                hex = null;
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 0);
                if (hex.HasValue)
                {
                    temp_Celsius = hex.Value / 10.0;
                }
            }
        }

        /// <summary>
        /// Reads field 0 as hundredths: 215 gives a slope of 2.15. An empty message or a field that
        /// does not parse leaves null.
        /// </summary>
        private void ParseRefTempSlope(string message, out double? slope)
        {
            slope = null;
            if (!string.IsNullOrEmpty(message))
            {
                string[] parameterArray = message.Split(',');
                int? hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 0);
                if (hex.HasValue)
                {
                    slope = hex.Value / 100.0;
                }
            }
        }

        /// <summary>
        /// All outputs start null or empty, so a missing field yields null, never a stale value.
        /// Scales: factor /1000 (%), beta /10^6, offsets /100 (µS/cm), lower and upper /1000
        /// (mS/cm). Field 7 is the date unless "*", field 8 the validity; e.g. a factor field of
        /// 1500 gives 1.5 %.
        /// </summary>
        private void ParseFactoryCalibration(string message, out double? calibration, out double? beta, out double? offset1, out double? offset2, out double? offset3, out double? cumSperCm, out double? comSperCm, out string date, out int? valid)
        {
            calibration = null;
            beta = null;
            offset1 = null;
            offset2 = null;
            offset3 = null;
            cumSperCm = null;
            comSperCm = null;
            date = string.Empty;
            valid = null;
            if (!string.IsNullOrEmpty(message))
            {
                string[] parameterArray = message.Split(',');
                int? hex;

                hex = null;
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 0);
                if (hex.HasValue)
                {
                    calibration = hex.Value / 1000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 1);
                if (hex.HasValue)
                {
                    beta = hex.Value / 1000000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 2);
                if (hex.HasValue)
                {
                    offset1 = hex.Value / 100.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 3);
                if (hex.HasValue)
                {
                    offset2 = hex.Value / 100.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 4);
                if (hex.HasValue)
                {
                    offset3 = hex.Value / 100.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 5);
                if (hex.HasValue)
                {
                    cumSperCm = hex.Value / 1000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 6);
                if (hex.HasValue)
                {
                    comSperCm = hex.Value / 1000.0;
                }
                // A date that ParseDate cannot read is ignored and leaves the empty string.
                if (parameterArray.Length > 7 && parameterArray[7] != "*")
                {
                    try
                    {
                        date = DAD3000_Main.ParseDate(parameterArray[7]);
                    }
                    catch (Exception)
                    {
                    }
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 8);
                if (hex.HasValue)
                {
                    valid = hex.Value;
                }
            }
        }

        /// <summary>
        /// The layout matches what TwoPointUserCalibration_OnCommand sends: factor, beta, lower,
        /// upper, quoted comment, date, validity. Example: 3500 and 120000 give 3.5 % and 0.12.
        /// </summary>
        private void ParseUserCalibration(string message, out double? calibration, out double? beta, out double? cu_mSperCm, out double? co_mSperCm, out string comment, out string date, out int? valid)
        {
            calibration = null;
            beta = null;
            cu_mSperCm = null;
            co_mSperCm = null;
            date = string.Empty;
            valid = null;
            comment = string.Empty;
            if (!string.IsNullOrEmpty(message))
            {
                string[] parameterArray = message.Split(',');
                int? hex;

                hex = null;
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 0);
                if (hex.HasValue)
                {
                    calibration = hex.Value / 1000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 1);
                if (hex.HasValue)
                {
                    beta = hex.Value / 1000000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 2);
                if (hex.HasValue)
                {
                    cu_mSperCm = hex.Value / 1000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 3);
                if (hex.HasValue)
                {
                    co_mSperCm = hex.Value / 1000.0;
                }
                if (parameterArray.Length > 4 && parameterArray[4] != "*")
                {
                    try
                    {
                        // Surrounding double quotes, added by the calibration commands, are
                        // stripped from the comment.
                        comment = parameterArray[4].Trim(new char[] { '\"' });
                    }
                    catch (Exception)
                    {
                    }
                }
                if (parameterArray.Length > 5 && parameterArray[5] != "*")
                {
                    try
                    {
                        date = DAD3000_Main.ParseDate(parameterArray[5]);
                    }
                    catch (Exception)
                    {
                    }
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 6);
                if (hex.HasValue)
                {
                    valid = hex.Value;
                }
            }
        }

        /// <summary>
        /// Clamps are divided by 10, the reference by 1000 (200 gives 0.2, used as 0.0002 S), f1 to
        /// f5 by 10^5, and f6 and f7 by 10^6. Missing coefficients default to 0, but missing clamps
        /// become null.
        /// </summary>
        private void ParseCoefficients(string message, out double? lowerLimit, out double? upperLimit, out double? rhoRef, out double f1, out double f2, out double f3, out double f4, out double f5, out double f6, out double f7)
        {
            lowerLimit = null;
            upperLimit = null;
            rhoRef = null;
            f1 = 0.0;
            f2 = 0.0;
            f3 = 0.0;
            f4 = 0.0;
            f5 = 0.0;
            f6 = 0.0;
            f7 = 0.0;
            if (!string.IsNullOrEmpty(message))
            {
                string[] parameterArray = message.Split(',');
                int? hex;

                hex = null;
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 0);
                if (hex.HasValue)
                {
                    lowerLimit = hex.Value / 10.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 1);
                if (hex.HasValue)
                {
                    upperLimit = hex.Value / 10.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 2);
                if (hex.HasValue)
                {
                    rhoRef = hex.Value / 1000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 3);
                if (hex.HasValue)
                {
                    f1 = hex.Value / 100000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 4);
                if (hex.HasValue)
                {
                    f2 = hex.Value / 100000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 5);
                if (hex.HasValue)
                {
                    f3 = hex.Value / 100000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 6);
                if (hex.HasValue)
                {
                    f4 = hex.Value / 100000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 7);
                if (hex.HasValue)
                {
                    f5 = hex.Value / 100000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 8);
                if (hex.HasValue)
                {
                    f6 = hex.Value / 1000000.0;
                }
                hex = SEBDevice.ParseInt32FromParameterArray(parameterArray, 9);
                if (hex.HasValue)
                {
                    f7 = hex.Value / 1000000.0;
                }
            }
        }

        /// <summary>
        /// Field 0 is the warning and field 1 the limit; each is null when absent or unparsable.
        /// </summary>
        private void ParseLimitation(string message, out int? warning, out int? limit)
        {
            warning = null;
            limit = null;
            if (!string.IsNullOrEmpty(message))
            {
                string[] parameterArray = message.Split(',');

                int? data = null;
                data = SEBDevice.ParseInt32FromParameterArray(parameterArray, 0);
                warning = data;
                data = SEBDevice.ParseInt32FromParameterArray(parameterArray, 1);
                limit = data;
            }
        }

        /// <summary>
        /// Rebuilds derived values after the cell constant or a calibration changes. Gain
        /// multiplies (100 + factory %) / 100 and (100 + user %) / 100: factory 2 and user −1 give
        /// 1.0098, so cell constant 10 yields 10.098 and a deviation of 100.98 %.
        /// </summary>
        private void CumulateEquationParts()
        {
            // calculate cumulated cell constant k_eff
            m_prop_effectiveCellConstant.Update(null);
            // Gain starts at 1 and a missing factor contributes 1, so with neither factor the
            // effective constant equals the cell constant. The effective value was nulled just
            // above, so a missing cell constant leaves no stale value.
            double? gain = 1;

            if (m_factory_factor.HasValue)
            {
                gain = gain * ((100 + m_factory_factor.Value) / 100);
            }
            if (m_user_factor.HasValue)
            {
                gain = gain * ((100 + m_user_factor.Value) / 100);
            }
            if (m_cellConstant.HasValue)
            {
                m_prop_effectiveCellConstant.Update(gain * m_cellConstant.Value);
            }

            // calculate effective cell deviation gain_eff
            m_prop_CellDeviation.Update(gain * 100);

            // get dependent calibration value
            m_prop_lastCalibrationType.Update((int)SEBDevice.CalibrationType.NotCalibrated);
            // A valid user calibration (flag above 0) replaces the factory data entirely;
            // otherwise the factory values apply. In both cases a missing lower value means one
            // point, so beta is null and the polynomial is used; a present lower value brings in
            // beta and the log equation.
            if (m_prop_isValid_user.Value.HasValue && m_prop_isValid_user.Value.Value > 0)
            {	// copy user calibration values
                m_co_mSPerCm = m_user_Co_mSPerCm;
                if (!m_user_Cu_mSPerCm.HasValue)
                {   // one point calibration, user wants special value
                    m_prop_CalibValue1.Update(m_user_Co_mSPerCm);
                    m_prop_lastCalibrationType.Update((int)SEBDevice.CalibrationType.OnePoint);
                    m_beta = null;
                }
                else
                {   // two point calibration, user wants special values
                    m_prop_CalibValue1.Update(m_user_Cu_mSPerCm);
                    m_prop_CalibValue2.Update(m_user_Co_mSPerCm);
                    m_prop_lastCalibrationType.Update((int)SEBDevice.CalibrationType.TwoPoint);
                    m_beta = m_user_beta;
                }
            }
            else
            {   // copy factory calibration values
                m_co_mSPerCm = m_factory_Co_mSPerCm;
                if (!m_factory_Cu_mSPerCm.HasValue)
                {   // one point calibration, factory wants values
                    m_prop_CalibValue1.Update(m_factory_Co_mSPerCm);
                    m_prop_lastCalibrationType.Update((int)SEBDevice.CalibrationType.OnePoint);
                    m_beta = null;
                }
                else
                {   // two point calibration, factory wants values
                    m_prop_CalibValue1.Update(m_factory_Cu_mSPerCm);
                    m_prop_CalibValue2.Update(m_factory_Co_mSPerCm);
                    m_prop_lastCalibrationType.Update((int)SEBDevice.CalibrationType.TwoPoint);
                    m_beta = m_factory_beta;
                }
            }

            string unitMilliSPERcm = m_unitConv.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.PHYSUNIT_milliSPERcm);
            string msg = SensorExpansionBoard.Resources.OutputCondCumulated;
            // Audits the beta and upper value now in effect, which are null when the chosen
            // calibration lacks them.
            msg = string.Format(msg, m_beta, m_co_mSPerCm, unitMilliSPERcm);
            m_dev.AuditMessage(AuditLevel.AL_buffer1, msg);
        }

        // properties
        public string LastError
        { get { return m_lastError; } }
        public string LastWarning
        { get { return m_lastWarning; } }
        /// <summary>
        /// Current compensation slope as last reported by the instrument, null until a slope report
        /// has parsed.
        /// </summary>
        internal double? TemperatureSlope
        { get { return m_prop_temperatureCompensation.Value; } }
        /// <summary>
        /// Reflects only the factory validity flag; a valid user calibration alone does not make
        /// this true.
        /// </summary>
        internal bool Calibrated
        { get {  if (m_prop_isValid_factory.Value.HasValue) return m_prop_isValid_factory.Value.Value > 0; return false; } }
    }
}
