/*
 * Exposes the plate heater's temperature calibration as device symbols and keeps them in step with
 * the instrument. Init builds slope and offset properties, their factory counterparts and a date
 * string for each, plus two calibration commands on the owning device, and then hooks up the
 * command handlers. UpdateStatus asks the instrument for the four stored calibration records and
 * writes each value and date through the overridden accessors into the matching property. The
 * command handlers pass the calibrate, get and set command ids for either slope or offset to the
 * driver's Calibrate.
 */
using CmHelpers;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.ASE350Driver.Properties;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.ASE350Driver
{
    internal class PlateHeaterCalibration : CalibrationBase
    {
        private IDDK m_DDK;
        private ASE350Device m_MainDevice;

        private IDevice m_Device;
        private ASE350Driver m_Driver;
        /// <summary>
        /// Prefix for every symbol name created here. It is built in Init from Define.Plate and
        /// Define.Heater, so Init must run before any Create method.
        /// </summary>
        private string m_DeviceName;
        private IDoubleProperty m_SlopeProperty;
        private IDoubleProperty m_FactorySlopeProperty;
        private IStringProperty m_SlopeDateProperty;
        private IStringProperty m_FactorySlopeDateProperty;

        private IDoubleProperty m_OffsetProperty;
        private IDoubleProperty m_FactoryOffsetProperty;
        private IStringProperty m_OffsetDateProperty;
        private IStringProperty m_FactoryOffsetDateProperty;

        /// <summary>
        /// Null until CreateCommands assigns it, which is why Init attaches handlers only after
        /// that call.
        /// </summary>
        private ICommand m_SlopeCommand;
        private ICommand m_OffsetCommand;
        
        public PlateHeaterCalibration()
        {
        }

        /// <summary>
        /// Must be called once before UpdateStatus or any accessor, because every field stays null
        /// until here. The driver supplies the DDK and the main device, and the owner device
        /// receives all symbols.
        /// </summary>
        public void Init(ASE350Driver driver, IDevice owner)
        {
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_MainDevice = driver.MainDevice;
            m_Device = owner;
            m_DeviceName = Define.Plate + Define.Heater;

            CreateSlopeSymbols();
            CreateOffsetSymbols();
            CreateSlopeDateSymbols();
            CreateOffsetDateSymbols();
            CreateCommands();

            // The handlers are attached after CreateCommands because m_SlopeCommand and
            // m_OffsetCommand are only assigned there; attaching them earlier would dereference
            // null.
            m_SlopeCommand.OnCommand += OnCalibrationSlopeCommand;
            m_OffsetCommand.OnCommand += OnCalibrationOffsetCommand;
        }


        /// <summary>
        /// Refreshes the calibration properties from the instrument. While the device is
        /// disconnected or in simulation mode it returns at once, so the properties keep their
        /// creation defaults or their last values.
        /// </summary>
        internal void UpdateStatus()
        {
            if (!m_MainDevice.IsDeviceConnected || m_Driver.SimulationMode)
            {
                return;
            }

            // One buffer and one struct serve all four reads. Each block decodes only when its own
            // SendCommand returned true, so a failed read leaves that value and date pair
            // unchanged while the remaining reads still run.
            var receiveBuffer = new byte[Define.BufferSize];
            CalibrationStruct calibrationStruct = new CalibrationStruct();

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetPlateHeaterTemperatureSlope, receiveBuffer, Define.CalibrationStructureSize))
            {
                calibrationStruct = ASE350Device.BytesToStruct<CalibrationStruct>(receiveBuffer);

                // The assignment goes through the overridden setter, which calls Update on the DDK
                // property.
                Slope = calibrationStruct.Value;
                SlopeDate = ASE350Driver.GetDateString(calibrationStruct.date);
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetPlateHeaterTemperatureFactorySlope, receiveBuffer, Define.CalibrationStructureSize))
            {
                calibrationStruct = ASE350Device.BytesToStruct<CalibrationStruct>(receiveBuffer);

                FactorySlope = calibrationStruct.Value;
                FactorySlopeDate = ASE350Driver.GetDateString(calibrationStruct.date);
            }
            
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetPlateHeaterTemperatureOffset, receiveBuffer, Define.CalibrationStructureSize))
            {
                calibrationStruct = ASE350Device.BytesToStruct<CalibrationStruct>(receiveBuffer);

                Offset = calibrationStruct.Value;
                OffsetDate = ASE350Driver.GetDateString(calibrationStruct.date);
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetPlateHeaterTemperatureFactoryOffset, receiveBuffer, Define.CalibrationStructureSize))
            {
                calibrationStruct = ASE350Device.BytesToStruct<CalibrationStruct>(receiveBuffer);

                FactoryOffset = calibrationStruct.Value;
                FactoryOffsetDate = ASE350Driver.GetDateString(calibrationStruct.date);
            }
        }
        

        /// <summary>
        /// Slope and factory slope share one double type, so both get the same limits and decimal
        /// digits. Both start at Define.TemperatureSlopeDefault until UpdateStatus reads the
        /// instrument.
        /// </summary>
        public override void CreateSlopeSymbols()
        {
            ITypeDouble slopeType = m_DDK.CreateDouble(Define.SlopeLowLimit, Define.SlopeHighLimit, Define.TemperatureSlopeDecimalDigits);
            m_SlopeProperty = m_Device.CreateProperty(m_DeviceName + Define.Slope, HelpId.PlateHeaterSlope, slopeType);
            m_FactorySlopeProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + Define.Slope, HelpId.PlateHeaterFactorySlope, slopeType);

            // Changes to the calibration properties are audited at Level1, while the commands in
            // CreateCommands use Level2.
            m_SlopeProperty.AuditLevel = AuditLevel.Level1;
            m_FactorySlopeProperty.AuditLevel = AuditLevel.Level1;

            m_SlopeProperty.Update(Define.TemperatureSlopeDefault);
            m_FactorySlopeProperty.Update(Define.TemperatureSlopeDefault);
        }


        public override void CreateOffsetSymbols()
        {
            // In the digit position, where the slope type passes
            // Define.TemperatureSlopeDecimalDigits, the offset type passes the literal 1. Both
            // offsets start at Define.OffsetDefault.
            ITypeDouble offsetType = m_DDK.CreateDouble(Define.OffsetLowLimit, Define.OffsetHighLimit, 1);
            m_OffsetProperty = m_Device.CreateProperty(m_DeviceName + Define.Offset, HelpId.PlateHeaterOffset, offsetType);
            m_FactoryOffsetProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + Define.Offset, HelpId.PlateHeaterFactoryOffset, offsetType);

            m_OffsetProperty.AuditLevel = AuditLevel.Level1;
            m_FactoryOffsetProperty.AuditLevel = AuditLevel.Level1;

            m_OffsetProperty.Update(Define.OffsetDefault);
            m_FactoryOffsetProperty.Update(Define.OffsetDefault);
        }


        /// <summary>
        /// Name pattern is device name + Slope + Date, with Factory inserted after the device name
        /// for the factory copy. Both dates show Define.Dashes until a slope record is read.
        /// </summary>
        public override void CreateSlopeDateSymbols()
        {
            ITypeString dateType = m_DDK.CreateString(Define.BufferSize);
            string dateName = Define.Slope + Define.Date;

            m_SlopeDateProperty = m_Device.CreateProperty(m_DeviceName + dateName, HelpId.PlateHeaterSlopeDate, dateType);
            m_FactorySlopeDateProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + dateName, HelpId.PlateHeaterFactorySlopeDate, dateType);

            m_SlopeDateProperty.AuditLevel = AuditLevel.Level1;
            m_SlopeDateProperty.Update(Define.Dashes);

            m_FactorySlopeDateProperty.AuditLevel = AuditLevel.Level1;
            m_FactorySlopeDateProperty.Update(Define.Dashes);
        }


        /// <summary>
        /// Same naming pattern as the slope dates, with Offset in place of Slope; both dates also
        /// start as Define.Dashes.
        /// </summary>
        public override void CreateOffsetDateSymbols()
        {
            ITypeString dateType = m_DDK.CreateString(Define.BufferSize);
            string dateName = Define.Offset + Define.Date;

            m_OffsetDateProperty = m_Device.CreateProperty(m_DeviceName + dateName, HelpId.PlateHeaterOffsetDate, dateType);
            m_FactoryOffsetDateProperty = m_Device.CreateProperty(m_DeviceName + Define.Factory + dateName, HelpId.PlateHeaterFactoryOffsetDate, dateType);

            m_OffsetDateProperty.AuditLevel = AuditLevel.Level1;
            m_OffsetDateProperty.Update(Define.Dashes);

            m_FactoryOffsetDateProperty.AuditLevel = AuditLevel.Level1;
            m_FactoryOffsetDateProperty.Update(Define.Dashes);
        }


        /// <summary>
        /// Command names follow Calibrate + device name + Slope or Offset. Neither command declares
        /// parameters, so the handlers pass command ids only.
        /// </summary>
        public override void CreateCommands()
        {
            m_SlopeCommand = m_Device.CreateCommand(Define.Calibrate + m_DeviceName + Define.Slope, HelpId.CalibratePlateHeaterSlope);
            m_SlopeCommand.AuditLevel = AuditLevel.Level2;

            m_OffsetCommand = m_Device.CreateCommand(Define.Calibrate + m_DeviceName + Define.Offset, HelpId.CalibratePlateHeaterOffset);
            m_OffsetCommand.AuditLevel = AuditLevel.Level2;
        }
        

        /// <summary>
        /// Returns 0.0 when the property holds no value instead of reading an empty nullable;
        /// otherwise it returns the stored slope. The setter is how UpdateStatus publishes
        /// readings.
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

        /// <summary>
        /// Follows the same pattern as Slope, returning 0.0 when the property is empty.
        /// </summary>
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
        /// Forwards to the driver with the slope calibrate, get and set ids; the event arguments
        /// are not used.
        /// </summary>
        private void OnCalibrationSlopeCommand(CommandEventArgs args)
        {
            m_Driver.Calibrate(CommandId.CalibratePlateTemperatureSlope, CommandId.GetPlateHeaterTemperatureSlope, CommandId.SetPlateHeaterTemperatureSlope);
        }


        /// <summary>
        /// Forwards the offset calibrate, get and set ids in the same order as the slope handler.
        /// </summary>
        private void OnCalibrationOffsetCommand(CommandEventArgs args)
        {
            m_Driver.Calibrate(CommandId.CalibratePlateTemperatureOffset, CommandId.GetPlateHeaterTemperatureOffset, CommandId.SetPlateHeaterTemperatureOffset);
        }
    }
}
