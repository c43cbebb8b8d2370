/*
 * Exposes the instrument's clamp pressure calibration as device symbols: a writable gauged
 * pressure, a slope and an offset, factory copies of both, date strings for all four, and two
 * calibrate commands. Init must run first. It records the driver and owner device and sets the
 * name prefix used by the slope, offset, date and command symbols. It then creates all properties
 * and commands and hooks their handlers. UpdateStatus later copies the four stored values and
 * their dates from the connected hardware into those properties. The calibrate handlers hand the
 * work to the driver's Calibrate; the slope handler first settles which gauged pressure to use.
 */
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.ASE350Driver.Properties;
using System;
using System.Globalization;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using CmHelpers;


namespace Mivotor.Torrerix.ASE350Driver
{
    class ClampPressureCalibration : CalibrationBase
    {
        #region Private Fields

        private IDDK m_DDK;
        private ASE350Device m_MainDevice;
        /// <summary>
        /// Owner device on which every property and command of this class is created; m_MainDevice
        /// is used only for the connection check and audit messages.
        /// </summary>
        private IDevice m_Device;
        private ASE350Driver m_Driver;
        /// <summary>
        /// Prefix built in Init from Define.Clamp and Define.Pressure; slope, offset, date and
        /// command names start with it, so it must be set before any Create method runs.
        /// </summary>
        private string m_DeviceName;
        private IDoubleProperty m_GaugedPressureProperty;
        private IDoubleProperty m_SlopeProperty;
        private IDoubleProperty m_FactorySlopeProperty;
        private IStringProperty m_SlopeDateProperty;
        private IStringProperty m_FactorySlopeDateProperty;
        private IDoubleProperty m_OffsetProperty;
        private IDoubleProperty m_FactoryOffsetProperty;
        private IStringProperty m_OffsetDateProperty;
        private IStringProperty m_FactoryOffsetDateProperty;
        private ICommand m_SlopeCommand;
        private ICommand m_OffsetCommand;
        #endregion
    
        /// <summary>
        /// Reads 0 when the property holds no value; the setter writes to the same property, so the
        /// property is the only store. Factory slope and both offsets follow this pattern.
        /// </summary>
        public override double Slope
        {
            get
            {
                if (!m_SlopeProperty.Value.HasValue)
                {
                    return 0;
                }

                return m_SlopeProperty.Value.Value;
            }
            set
            {
                m_SlopeProperty.Update(value);
            }
        }

        /// <summary>
        /// Returns the stored text, which is Define.Dashes until UpdateStatus reads a date from the
        /// instrument; the other date properties behave the same way.
        /// </summary>
        public override string SlopeDate
        {
            get
            {
                return m_SlopeDateProperty.Value;
            }
            set
            {
                m_SlopeDateProperty.Update(value);
            }
        }

        public override double FactorySlope
        {
            get
            {
                if (!m_FactorySlopeProperty.Value.HasValue)
                {
                    return 0;
                }
                return m_FactorySlopeProperty.Value.Value;
            }
            set
            {
                m_FactorySlopeProperty.Update(value);
            }
        }

        public override string FactorySlopeDate
        {
            get
            {
                return m_FactorySlopeDateProperty.Value;
            }
            set
            {
                m_FactorySlopeDateProperty.Update(value);
            }
        }

        public override double Offset
        {
            get
            {
                if (!m_OffsetProperty.Value.HasValue)
                {
                    return 0;
                }
                return m_OffsetProperty.Value.Value;
            }
            set
            {
                m_OffsetProperty.Update(value);
            }
        }

        public override string OffsetDate
        {
            get
            {
                return m_OffsetDateProperty.Value;
            }
            set
            {
                m_OffsetDateProperty.Update(value);
            }
        }

        public override double FactoryOffset
        {
            get
            {
                if (!m_FactoryOffsetProperty.Value.HasValue)
                {
                    return 0;
                }
                return m_FactoryOffsetProperty.Value.Value;
            }
            set
            {
                m_FactoryOffsetProperty.Update(value);
            }
        }

        public override string FactoryOffsetDate
        {
            get
            {
                return m_FactoryOffsetDateProperty.Value;
            }
            set
            {
                m_FactoryOffsetDateProperty.Update(value);
            }
        }

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ClampPressureCalibration()
        {
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Must be called once before anything else on this class, since the getters, UpdateStatus
        /// and the handlers all dereference the fields set up here.
        /// </summary>
        public void Init(ASE350Driver driver, IDevice owner)
        {
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_MainDevice = driver.MainDevice;
            m_Device = owner;
            m_DeviceName = Define.Clamp + Define.Pressure;

            // The limits are passed by ref, so CreatePressureType may change them; the gauged
            // pressure starts at whatever minimum it leaves behind.
            double minimumPressure = Define.PressureLowLimit;
            double maximumPressure = Define.PressureHighLimit;
            ITypeDouble cp = m_Driver.CreatePressureType(ref minimumPressure, ref maximumPressure, UnitConversion.PhysUnitEnum.psi,
                                               Define.NumberOfDigitsOfPressureCalibration);

            m_GaugedPressureProperty = m_Device.CreateProperty(Define.Clamp + Define.Gauged + Define.Pressure,
                                                               HelpId.GaugedPressure, cp);
            // Writeable, so set requests reach OnSetProperty, which is attached at the end of
            // Init.
            m_GaugedPressureProperty.Writeable = true;
            m_GaugedPressureProperty.AuditLevel = AuditLevel.Normal;
            m_GaugedPressureProperty.Update(minimumPressure);

            CreateSlopeSymbols();
            CreateOffsetSymbols();
            CreateSlopeDateSymbols();
            CreateOffsetDateSymbols();
            // Commands must exist before the handlers below are attached, otherwise m_SlopeCommand
            // and m_OffsetCommand would still be null.
            CreateCommands();
            m_SlopeCommand.OnCommand += OnCalibrationSlopeCommand;
            m_OffsetCommand.OnCommand += OnCalibrationOffsetCommand;
            m_GaugedPressureProperty.OnSetProperty += OnSetProperty;
        }

        internal void UpdateStatus()
        {
            // Returns at once while the main device is disconnected or the driver is in simulation
            // mode, so the properties keep their defaults or their last read values.
            if (!m_MainDevice.IsDeviceConnected || m_Driver.SimulationMode)
            {
                return;
            }

            // One buffer serves all four requests; each reply is decoded right after its request,
            // before the next request overwrites it.
            byte[] Buffer = new byte[Define.BufferSize];

            CalibrationStruct calibration = new CalibrationStruct();

            // The slope, factory slope, offset and factory offset are requested in that order.
            // Each reply of Define.CalibrationStructureSize bytes becomes a CalibrationStruct
            // whose Value and date fill one value and its date string. A failed request skips only
            // its own pair of updates.
            if (m_Driver.Communication.SendCommand(44, Buffer, Define.CalibrationStructureSize))
            {
                calibration = ASE350Device.BytesToStruct<CalibrationStruct>(Buffer);
                this.Slope = calibration.Value;
                this.SlopeDate = ASE350Driver.GetDateString(calibration.date);
            }

            if (m_Driver.Communication.SendCommand(45, Buffer, Define.CalibrationStructureSize))
            {
                calibration = ASE350Device.BytesToStruct<CalibrationStruct>(Buffer);
                this.FactorySlope = calibration.Value;
                this.FactorySlopeDate = ASE350Driver.GetDateString(calibration.date);
            }

            if (m_Driver.Communication.SendCommand(46, Buffer, Define.CalibrationStructureSize))
            {
                calibration = ASE350Device.BytesToStruct<CalibrationStruct>(Buffer);
                this.Offset = calibration.Value;
                this.OffsetDate = ASE350Driver.GetDateString(calibration.date);
            }

            if (m_Driver.Communication.SendCommand(47, Buffer, Define.CalibrationStructureSize))
            {
                calibration = ASE350Device.BytesToStruct<CalibrationStruct>(Buffer);
                this.FactoryOffset = calibration.Value;
                this.FactoryOffsetDate = ASE350Driver.GetDateString(calibration.date);
            }
        }

        public override void CreateSlopeSymbols()
        {
            // Both slope properties share one double type limited to Define.SlopeLowLimit through
            // Define.SlopeHighLimit.
            ITypeDouble slopetype = m_DDK.CreateDouble(Define.SlopeLowLimit, Define.SlopeHighLimit,
                Define.DefaultPressureSlopeDecimalDigits);

            m_SlopeProperty = m_Device.CreateProperty(m_DeviceName + Define.Slope,
                                HelpId.ClampPressureSlope, slopetype);
            m_FactorySlopeProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + Define.Slope,
                                HelpId.ClampPressureFactorySlope, slopetype);

            m_SlopeProperty.AuditLevel = AuditLevel.SensitiveProperty;
            m_FactorySlopeProperty.AuditLevel = AuditLevel.SensitiveProperty;
            // Starts at Define.PressureSlopeDefault until UpdateStatus replaces it with the
            // instrument's value.
            m_SlopeProperty.Update(Define.PressureSlopeDefault);
            m_FactorySlopeProperty.Update(Define.PressureSlopeDefault);
        }

        public override void CreateOffsetSymbols()
        {
            // Offsets keep one decimal digit, whereas the slope's digits come from
            // Define.DefaultPressureSlopeDecimalDigits; both offset properties share this type.
            ITypeDouble pressureoffsetType = m_DDK.CreateDouble(Define.OffsetLowLimit, Define.OffsetHighLimit, 1);
            
            m_OffsetProperty = m_Device.CreateProperty(m_DeviceName + Define.Offset,
                                       HelpId.ClampPressureOffset, pressureoffsetType);

            m_FactoryOffsetProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + Define.Offset,
                                      HelpId.ClampPressureFactoryOffset, pressureoffsetType);

            m_OffsetProperty.AuditLevel = AuditLevel.SensitiveProperty;
            m_FactoryOffsetProperty.AuditLevel = AuditLevel.SensitiveProperty;
            m_OffsetProperty.Update(Define.PressureOffsetDefault);
            m_FactoryOffsetProperty.Update(Define.PressureOffsetDefault);
        }

        public override void CreateSlopeDateSymbols()
        {
            // Date strings are limited to Define.BufferSize characters and show Define.Dashes
            // until a date is read.
            ITypeString stringType = m_DDK.CreateString(Define.BufferSize);

            string dateString = Define.Slope + Define.Date;            
            m_SlopeDateProperty = m_Device.CreateProperty(m_DeviceName + dateString,
                                     HelpId.ClampPressureSlopeDate, stringType);

            m_FactorySlopeDateProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + dateString,
                                             HelpId.ClampPressureFactorySlopeDate, stringType);
            m_SlopeDateProperty.AuditLevel = AuditLevel.SensitiveProperty;
            m_SlopeDateProperty.Update(Define.Dashes);

            m_FactorySlopeDateProperty.AuditLevel = AuditLevel.SensitiveProperty;
            m_FactorySlopeDateProperty.Update(Define.Dashes);
        }

        public override void CreateOffsetDateSymbols()
        {
            // Same layout as the slope dates, applied to the live and factory offset dates.
            ITypeString stringType = m_DDK.CreateString(Define.BufferSize);

            string dateString = Define.Offset + Define.Date;          
            m_OffsetDateProperty = m_Device.CreateProperty(m_DeviceName + dateString,
                                       HelpId.ClampPressureOffsetDate, stringType);

            m_FactoryOffsetDateProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + dateString,
                                              HelpId.ClampPressureFactoryOffsetDate, stringType);

            m_OffsetDateProperty.AuditLevel = AuditLevel.SensitiveProperty;
            m_OffsetDateProperty.Update(Define.Dashes);

            m_FactoryOffsetDateProperty.AuditLevel = AuditLevel.SensitiveProperty;
            m_FactoryOffsetDateProperty.Update(Define.Dashes);
        }

        public override void CreateCommands()
        {
            // Only the slope command gets a parameter; the offset command is created bare, and its
            // handler calls Calibrate without a pressure.
            m_SlopeCommand = m_Device.CreateCommand(Define.Calibrate + m_DeviceName + Define.Slope,
                             HelpId.CalibrateClampPressureSlope);
            m_SlopeCommand.AuditLevel = AuditLevel.Normal;

            m_OffsetCommand = m_Device.CreateCommand(Define.Calibrate + m_DeviceName + Define.Offset,
                              HelpId.CalibrateClampPressureOffset);
            m_OffsetCommand.AuditLevel = AuditLevel.Normal;

            // This call passes no unit, so the parameter's unit is set to psi separately below,
            // matching the gauged pressure property created in Init.
            ITypeDouble pressureType = m_Driver.CreatePressureType(Define.PressureLowLimit, Define.PressureHighLimit);

            IDoubleParameter GpP = m_SlopeCommand.AddParameter(Define.Gauged + Define.Pressure,
                 HelpId.GaugedPressure, pressureType);
            UnitConversion UC = new UnitConversion();
            GpP.DataType.Unit = UC.PhysUnitName(UnitConversion.PhysUnitEnum.psi);
            // Optional: when it is omitted, OnCalibrationSlopeCommand falls back to the gauged
            // pressure property.
            GpP.Required = false;
            GpP.AuditLevel = AuditLevel.Normal;
        }



        #endregion

        #region Private Methods

        /// <summary>
        /// Callback method for OnSetProperty event.
        /// </summary>
        private void OnSetProperty(SetPropertyEventArgs args)
        {
            try
            {
                // Only writes to the gauged pressure are stored; the incoming value is read as a
                // float, widened to double and written back to the property.
                if (args.Property == m_GaugedPressureProperty)
                {
                    m_GaugedPressureProperty.Update(Convert.ToDouble(ASE350Device.GetFloatValue(args)));
                }
            }
            catch (Exception e)
            {
                // Any failure becomes an error audit message on the main device instead of
                // propagating out of the handler.
                string errormessage = String.Format(CultureInfo.CurrentCulture,
                                                    "ClampPressureCalibration: OnSetProperty: {0}",
                                                    e.Message);
                m_MainDevice.AuditMessage(AuditLevel.Error, errormessage);
            }
        }

        private void OnCalibrationSlopeCommand(CommandEventArgs args)
        {
            float gaugedPressure;
            IDoubleParameterValue pressureParameterValue =
                args.ParameterValue(
                    m_SlopeCommand.FindParameter(Define.Gauged + Define.Pressure)) as IDoubleParameterValue;

            // A supplied parameter wins and is also stored in the gauged pressure property, so it
            // becomes the fallback for the next call. Example: calibrating with 1500 psi sets the
            // property to 1500, and a later call without the parameter calibrates at 1500 too.
            if (pressureParameterValue != null)
            {
                gaugedPressure = Convert.ToSingle(pressureParameterValue.Value.Value);
                m_GaugedPressureProperty.Update(gaugedPressure);
            }
            else
            {
                // With no parameter, the last gauged pressure is used; Init seeded it with the
                // minimum pressure.
                gaugedPressure = Convert.ToSingle(m_GaugedPressureProperty.Value.Value);
            }
            
            // The driver's Calibrate receives the pressure, narrowed to float, together with the
            // calibrate, get and set ids of the clamp pressure slope.
            m_Driver.Calibrate(gaugedPressure, CommandId.CalibrateClampPressureSlope, CommandId.GetClampPressureSlope, CommandId.SetClampPressureSlope);
        }

        private void OnCalibrationOffsetCommand(CommandEventArgs args)
        {
            // The offset needs no gauged pressure, so only the three offset command ids are
            // passed.
            m_Driver.Calibrate(CommandId.CalibrateClampPressureOffset, CommandId.GetClampPressureOffset, CommandId.SetClampPressureOffset);
        }

        #endregion
    }
}
