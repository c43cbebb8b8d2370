/*
 * Exposes the solvent bottle pressure calibration as device symbols and keeps them in step with
 * the instrument. Along with slope, offset, their factory copies and a date string for each, Init
 * creates a writable gauged pressure property in psi that holds the reference pressure for slope
 * calibration. UpdateStatus reads the four stored calibration records and writes them through the
 * overridden accessors. The slope command takes an optional gauged pressure argument and otherwise
 * falls back to the gauged pressure property, then hands that pressure to the driver's Calibrate.
 * The offset command passes command ids only.
 */
using System;
using System.Globalization;
using CmHelpers;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.ASE350Driver.Properties;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.ASE350Driver
{
    internal class SolventBottlePressureCalibration : CalibrationBase
    {
        private IDDK m_DDK;
        private ASE350Device m_MainDevice;

        private IDevice m_Device;
        private ASE350Driver m_Driver;
        /// <summary>
        /// Prefix for the slope, offset and date symbol names. The gauged pressure property and the
        /// command parameter are named without it.
        /// </summary>
        private string m_DeviceName;
        /// <summary>
        /// Holds the reference pressure in psi for slope calibration. Clients write it through
        /// OnSetProperty, and the slope command overwrites it whenever the command carries a
        /// pressure argument.
        /// </summary>
        private IDoubleProperty m_GaugedPressureProperty;
        private IDoubleProperty m_SlopeProperty;
        private IDoubleProperty m_FactorySlopeProperty;
        private IStringProperty m_SlopeDateProperty;
        private IStringProperty m_FactorySlopeDateProperty;

        private IDoubleProperty m_OffsetProperty;
        private IDoubleProperty m_FactoryOffsetProperty;
        private IStringProperty m_OffsetDateProperty;
        private IStringProperty m_FactoryOffsetDateProperty;

        /// <summary>
        /// Assigned in CreateCommands; the slope command also carries the optional gauged pressure
        /// parameter.
        /// </summary>
        private ICommand m_SlopeCommand;
        private ICommand m_OffsetCommand;
        
        public SolventBottlePressureCalibration()
        {
        }

        /// <summary>
        /// Must be called once before UpdateStatus or any accessor, because all fields stay null
        /// until here.
        /// </summary>
        public void Init(ASE350Driver driver, IDevice owner)
        {
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_MainDevice = driver.MainDevice;
            m_Device = owner;
            m_DeviceName = Define.Solvent + Define.Bottle + Define.Pressure;

            // defaultValue and maxValue are passed by ref, so CreatePressureType can adjust them.
            // The property then starts at whatever defaultValue holds after that call, for example
            // Define.PressureLowLimit if it comes back unchanged.
            double defaultValue = Define.PressureLowLimit;
            double maxValue = Define.PressureHighLimit;
            ITypeDouble type = m_Driver.CreatePressureType(ref defaultValue, ref maxValue, UnitConversion.PhysUnitEnum.psi, Define.NumberOfDigitsOfPressureCalibration);
            m_GaugedPressureProperty = m_Device.CreateProperty(Define.Solvent + Define.Bottle + Define.Gauged + Define.Pressure, HelpId.GaugedPressure, type);
            // Writeable so that clients can set the reference pressure. Such writes, audited at
            // Level2, arrive at OnSetProperty.
            m_GaugedPressureProperty.Writeable = true;
            m_GaugedPressureProperty.AuditLevel = AuditLevel.Level2;
            m_GaugedPressureProperty.Update(defaultValue);

            CreateSlopeSymbols();
            CreateOffsetSymbols();
            CreateSlopeDateSymbols();
            CreateOffsetDateSymbols();
            CreateCommands();

            // The handlers are attached only after CreateCommands has assigned the command fields
            // and the gauged pressure property has been created; attaching them earlier would
            // dereference null.
            m_SlopeCommand.OnCommand += OnCalibrationSlopeCommand;
            m_OffsetCommand.OnCommand += OnCalibrationOffsetCommand;
            m_GaugedPressureProperty.OnSetProperty += OnSetProperty;
        }


        /// <summary>
        /// Refreshes the slope and offset properties from the instrument and skips everything while
        /// disconnected or in simulation mode. The gauged pressure property is never read back
        /// here.
        /// </summary>
        internal void UpdateStatus()
        {
            if (!m_MainDevice.IsDeviceConnected || m_Driver.SimulationMode)
            {
                return;
            }

            // One buffer and one struct are reused for the four reads. Each block decodes only
            // after its own SendCommand succeeds, so a failed read keeps the previous value and
            // date and does not stop the later reads.
            var receiveBuffer = new byte[Define.BufferSize];
            CalibrationStruct calibrationStruct = new CalibrationStruct();

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetSolventBottlePressureSlope, receiveBuffer, Define.CalibrationStructureSize))
            {
                calibrationStruct = ASE350Device.BytesToStruct<CalibrationStruct>(receiveBuffer);

                Slope = calibrationStruct.Value;
                SlopeDate = ASE350Driver.GetDateString(calibrationStruct.date);
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetSolventBottlePressureFactorySlope, receiveBuffer, Define.CalibrationStructureSize))
            {
                calibrationStruct = ASE350Device.BytesToStruct<CalibrationStruct>(receiveBuffer);

                FactorySlope = calibrationStruct.Value;
                FactorySlopeDate = ASE350Driver.GetDateString(calibrationStruct.date);
            }
            
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetSolventBottlePressureOffset, receiveBuffer, Define.CalibrationStructureSize))
            {
                calibrationStruct = ASE350Device.BytesToStruct<CalibrationStruct>(receiveBuffer);

                Offset = calibrationStruct.Value;
                OffsetDate = ASE350Driver.GetDateString(calibrationStruct.date);
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetSolventBottlePressureFactoryOffset, receiveBuffer, Define.CalibrationStructureSize))
            {
                calibrationStruct = ASE350Device.BytesToStruct<CalibrationStruct>(receiveBuffer);

                FactoryOffset = calibrationStruct.Value;
                FactoryOffsetDate = ASE350Driver.GetDateString(calibrationStruct.date);
            }
        }
        

        /// <summary>
        /// Slope and factory slope share one type, whose decimal digits come from
        /// Define.DefaultPressureSlopeDecimalDigits. Both start at Define.PressureSlopeDefault
        /// until UpdateStatus reads the instrument.
        /// </summary>
        public override void CreateSlopeSymbols()
        {
            ITypeDouble slopeType = m_DDK.CreateDouble(Define.SlopeLowLimit, Define.SlopeHighLimit, Define.DefaultPressureSlopeDecimalDigits);
            m_SlopeProperty = m_Device.CreateProperty(m_DeviceName + Define.Slope, HelpId.SolventBottlePressureSlope, slopeType);
            m_FactorySlopeProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + Define.Slope, HelpId.SolventBottlePressureFactorySlope, slopeType);

            m_SlopeProperty.AuditLevel = AuditLevel.Level1;
            m_FactorySlopeProperty.AuditLevel = AuditLevel.Level1;

            m_SlopeProperty.Update(Define.PressureSlopeDefault);
            m_FactorySlopeProperty.Update(Define.PressureSlopeDefault);
        }


        public override void CreateOffsetSymbols()
        {
            // The offset type passes 1 as its digit argument, and both offsets start at
            // Define.PressureOffsetDefault.
            ITypeDouble offsetType = m_DDK.CreateDouble(Define.OffsetLowLimit, Define.OffsetHighLimit, 1);
            m_OffsetProperty = m_Device.CreateProperty(m_DeviceName + Define.Offset, HelpId.SolventBottlePressureOffset, offsetType);
            m_FactoryOffsetProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + Define.Offset, HelpId.SolventBottlePressureFactoryOffset, offsetType);

            m_OffsetProperty.AuditLevel = AuditLevel.Level1;
            m_FactoryOffsetProperty.AuditLevel = AuditLevel.Level1;

            m_OffsetProperty.Update(Define.PressureOffsetDefault);
            m_FactoryOffsetProperty.Update(Define.PressureOffsetDefault);
        }


        /// <summary>
        /// Date names are device name + Slope + Date, with Factory inserted after the device name
        /// for the factory copy. Both show Define.Dashes until a record is read.
        /// </summary>
        public override void CreateSlopeDateSymbols()
        {
            ITypeString dateType = m_DDK.CreateString(Define.BufferSize);
            string dateName = Define.Slope + Define.Date;

            m_SlopeDateProperty = m_Device.CreateProperty(m_DeviceName + dateName, HelpId.SolventBottlePressureSlopeDate, dateType);
            m_FactorySlopeDateProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + dateName, HelpId.SolventBottlePressureFactorySlopeDate, dateType);

            m_SlopeDateProperty.AuditLevel = AuditLevel.Level1;
            m_SlopeDateProperty.Update(Define.Dashes);

            m_FactorySlopeDateProperty.AuditLevel = AuditLevel.Level1;
            m_FactorySlopeDateProperty.Update(Define.Dashes);
        }


        /// <summary>
        /// Same pattern as the slope dates, with Offset in place of Slope, and both also start as
        /// Define.Dashes.
        /// </summary>
        public override void CreateOffsetDateSymbols()
        {
            ITypeString dateType = m_DDK.CreateString(Define.BufferSize);
            string dateName = Define.Offset + Define.Date;

            m_OffsetDateProperty = m_Device.CreateProperty(m_DeviceName + dateName, HelpId.SolventBottlePressureOffsetDate, dateType);
            m_FactoryOffsetDateProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + dateName, HelpId.SolventBottlePressureFactoryOffsetDate, dateType);

            m_OffsetDateProperty.AuditLevel = AuditLevel.Level1;
            m_OffsetDateProperty.Update(Define.Dashes);

            m_FactoryOffsetDateProperty.AuditLevel = AuditLevel.Level1;
            m_FactoryOffsetDateProperty.Update(Define.Dashes);
        }


        public override void CreateCommands()
        {
            // Command names follow Calibrate + device name + Slope or Offset, and both commands
            // are audited at Level2.
            m_SlopeCommand = m_Device.CreateCommand(Define.Calibrate + m_DeviceName + Define.Slope, HelpId.CalibrateSolventBottlePressureSlope);
            m_SlopeCommand.AuditLevel = AuditLevel.Level2;

            m_OffsetCommand = m_Device.CreateCommand(Define.Calibrate + m_DeviceName + Define.Offset, HelpId.CalibrateSolventBottlePressureOffset);
            m_OffsetCommand.AuditLevel = AuditLevel.Level2;

            // The parameter type comes from the two-argument CreatePressureType overload using the
            // pressure limits. Its unit is then set to the psi name, so it matches the gauged
            // pressure property.
            ITypeDouble type = m_Driver.CreatePressureType(Define.PressureLowLimit, Define.PressureHighLimit);
            IDoubleParameter mPressureParam = m_SlopeCommand.AddParameter(Define.Gauged + Define.Pressure, HelpId.GaugedPressure, type);
            UnitConversion unitConversion = new UnitConversion();
            mPressureParam.DataType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.psi);
            // Optional: when the caller leaves it out, the slope handler uses the gauged pressure
            // property instead.
            mPressureParam.Required = false;
            mPressureParam.AuditLevel = AuditLevel.Level2;
        }
        

        /// <summary>
        /// Returns 0.0 when the property holds no value; otherwise it returns the stored slope. The
        /// setter is the path UpdateStatus uses to publish readings.
        /// </summary>
        public override double Slope
        {
            get
            {
                if (!m_SlopeProperty.Value.HasValue)
                {
                    return 0.0;
                }
                return m_SlopeProperty.Value.Value;
            }
            set { m_SlopeProperty.Update(value); }
        }

        /// <summary>
        /// Passes the string straight through; UpdateStatus fills it from
        /// ASE350Driver.GetDateString.
        /// </summary>
        public override string SlopeDate
        {
            get { return m_SlopeDateProperty.Value; }
            set { m_SlopeDateProperty.Update(value); }
        }

        public override double FactorySlope
        {
            get
            {
                if (!m_FactorySlopeProperty.Value.HasValue)
                {
                    return 0.0;
                }
                return m_FactorySlopeProperty.Value.Value;
            }
            set { m_FactorySlopeProperty.Update(value); }
        }

        public override string FactorySlopeDate
        {
            get { return m_FactorySlopeDateProperty.Value; }
            set { m_FactorySlopeDateProperty.Update(value); }
        }

        /// <summary>
        /// Returns 0.0 when the property holds no value; otherwise it returns the stored offset.
        /// </summary>
        public override double Offset
        {
            get
            {
                if (!m_OffsetProperty.Value.HasValue)
                {
                    return 0.0;
                }
                return m_OffsetProperty.Value.Value;
            }
            set { m_OffsetProperty.Update(value); }
        }

        public override string OffsetDate
        {
            get { return m_OffsetDateProperty.Value; }
            set { m_OffsetDateProperty.Update(value); }
        }

        public override double FactoryOffset
        {
            get
            {
                if (!m_FactoryOffsetProperty.Value.HasValue)
                {
                    return 0.0;
                }
                return m_FactoryOffsetProperty.Value.Value;
            }
            set { m_FactoryOffsetProperty.Update(value); }
        }

        public override string FactoryOffsetDate
        {
            get { return m_FactoryOffsetDateProperty.Value; }
            set { m_FactoryOffsetDateProperty.Update(value); }
        }

        /// <summary>
        /// Reacts only to writes on the gauged pressure property and stores the value converted by
        /// ASE350Device.GetFloatValue. Any exception is caught and reported as a Warning audit
        /// message carrying the exception text, so it does not escape the handler.
        /// </summary>
        private void OnSetProperty(SetPropertyEventArgs args)
        {
            try
            {
                if (args.Property == m_GaugedPressureProperty)
                {
                    m_GaugedPressureProperty.Update(ASE350Device.GetFloatValue(args));
                }
            }
            catch (Exception e)
            {
                var message = string.Format(CultureInfo.CurrentCulture, "SolventBottlePressureCalibration: OnSetProperty: {0}", e.Message);
                m_MainDevice.AuditMessage(AuditLevel.Warning, message);
            }
        }

        private void OnCalibrationSlopeCommand(CommandEventArgs args)
        {
            // Looks the parameter up by the same name CreateCommands gave it. Because of the cast,
            // value is null when ParameterValue returns null or a value that is not a double
            // parameter value.
            IDoubleParameterValue value = args.ParameterValue(m_SlopeCommand.FindParameter(Define.Gauged + Define.Pressure)) as IDoubleParameterValue;
            float inputPressure;
            // Example: a call with 150 psi makes inputPressure 150f and stores 150 in the gauged
            // pressure property, so a later call without the argument uses 150 again. Without an
            // argument the handler uses the property's current value, which Init set at creation.
            if (value != null)
            {
                inputPressure = (float)value.Value.Value;
                m_GaugedPressureProperty.Update(inputPressure);
            }
            else
            {
                inputPressure = (float)m_GaugedPressureProperty.Value.Value;
            }

            // The chosen pressure, narrowed to float, goes to the driver ahead of the slope
            // calibrate, get and set ids.
            m_Driver.Calibrate(inputPressure, CommandId.CalibrateSolventBottlePressureSlope, CommandId.GetSolventBottlePressureSlope, CommandId.SetSolventBottlePressureSlope);
        }
        

        /// <summary>
        /// Offset calibration takes no pressure and passes only the three offset command ids.
        /// </summary>
        private void OnCalibrationOffsetCommand(CommandEventArgs args)
        {
            m_Driver.Calibrate(CommandId.CalibrateSolventBottlePressureOffset, CommandId.GetSolventBottlePressureOffset, CommandId.SetSolventBottlePressureOffset);
        }
    }
}
