/*
 * Publishes instrument calibration data as DDK symbols and commands: DeviceCalibration creates a
 * "Calibration" device, initializes seven calibration objects against it, and forwards each status
 * poll to all of them. AutoSealPressureCalibration builds a gauged-pressure property, slope and
 * offset properties with their factory counterparts and dates, and three commands. Its
 * UpdateStatus reads four calibration records from the instrument and pushes them into those
 * properties through the overridden setters. Its slope and offset commands hand calibrate/get/set
 * command ids to the driver's Calibrate, and the offset and close commands queue a close of the
 * auto seal. Init must run before UpdateStatus or any handler, since every property and command
 * field is null until then.
 */
using System;
using System.Globalization;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.CmUsbTcpCommImp;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Define = Mivotor.Torrerix.ASE350Common.Define;
using UnitConversion = CmHelpers.UnitConversion;

namespace Mivotor.Torrerix.ASE350Driver
{
    // Auto-seal pressure calibration.
    internal class AutoSealPressureCalibration : CalibrationBase
    {
        /// <summary>
        /// Driver context captured in Init; m_Device is the owning device the symbols are created
        /// on, not a device created here.
        /// </summary>
        private IDDK m_DDK;
        private ASE350Device m_MainDevice;
        private IDevice m_Device;
        private ASE350Driver m_Driver;
        /// <summary>
        /// Prefix shared by every property and command name below, so Init sets it before any
        /// Create* method runs.
        /// </summary>
        private string m_DeviceName;

        /// <summary>
        /// Last gauged pressure entered, either written directly or supplied through the slope
        /// command, and reused when that command runs without its parameter.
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
        /// Command fields are assigned in CreateCommands; Init subscribes their handlers only
        /// afterwards, since subscribing earlier would dereference null.
        /// </summary>
        private ICommand m_SlopeCommand;
        private ICommand m_CloseAutoSealCommand;
        private ICommand m_OffsetCommand;

        public void Init(ASE350Driver driver, IDevice owner)
        {
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_MainDevice = driver.MainDevice;
            m_Device = owner;

            m_DeviceName = Define.AutoSeal + Define.Pressure;

            double low = Define.PressureLowLimit;
            double high = Define.PressureHighLimit;

            // low and high are passed by reference, and the gauged property is seeded with low as
            // it stands after this call.
            var dataType = m_Driver.CreatePressureType(
                ref low,
                ref high,
                UnitConversion.PhysUnitEnum.PSI,
                Define.NumberOfDigitsOfPressureCalibration);

            m_GaugedPressureProperty = m_Device.CreateProperty(
                Define.AutoSeal + Define.Gauged + Define.Pressure,
                Properties.HelpId.GaugedPressure,
                dataType);

            // Writeable lets clients set the value; writes arrive through OnSetProperty, which
            // stores them back into this property.
            m_GaugedPressureProperty.Writeable = true;
            m_GaugedPressureProperty.AuditLevel = AuditLevel.Daily;
            // Seeding a value means the slope handler's fallback path has a number to read even
            // before anyone enters a pressure.
            m_GaugedPressureProperty.Update(low);

            CreateSlopeSymbols();
            CreateOffsetSymbols();
            CreateSlopeDateSymbols();
            CreateOffsetDateSymbols();
            CreateCommands();

            m_SlopeCommand.OnCommand += OnCalibrationSlopeCommand;
            m_OffsetCommand.OnCommand += OnCalibrationOffsetCommand;
            m_GaugedPressureProperty.OnSetProperty += OnSetProperty;
            m_CloseAutoSealCommand.OnCommand += OnCloseAutoSealCommand;
        }

        internal void UpdateStatus()
        {
            // Skipped when disconnected or simulating, so the properties keep their defaults
            // (default slope and offset, dashes for dates) until a real read succeeds.
            if (!m_MainDevice.IsDeviceConnected || m_Driver.SimulationMode) return;

            // One buffer serves all four reads; each successful SendCommand refills it and
            // BytesToStruct parses it from the start.
            var result = new byte[Define.BufferSize];
            var calibrationStruct = new CalibrationStruct();

            // Each read is independent: a failed SendCommand leaves only that value and its date
            // unchanged while the remaining reads still run.
            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetAutoSealPressureSlope, result, Define.CalibrationStructureSize))
            {
                calibrationStruct = ASE350Device.BytesToStruct<CalibrationStruct>(result);
                // Assigning through the property setter is what publishes the value, since the
                // setter calls Update on the matching symbol.
                Slope = calibrationStruct.Value;
                SlopeDate = ASE350Driver.GetDateString(calibrationStruct.date);
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetAutoSealFactoryPressureSlope, result, Define.CalibrationStructureSize))
            {
                calibrationStruct = ASE350Device.BytesToStruct<CalibrationStruct>(result);
                FactorySlope = calibrationStruct.Value;
                FactorySlopeDate = ASE350Driver.GetDateString(calibrationStruct.date);
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetAutoSealPressureOffset, result, Define.CalibrationStructureSize))
            {
                calibrationStruct = ASE350Device.BytesToStruct<CalibrationStruct>(result);
                Offset = calibrationStruct.Value;
                OffsetDate = ASE350Driver.GetDateString(calibrationStruct.date);
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetAutoSealFactoryPressureOffset, result, Define.CalibrationStructureSize))
            {
                calibrationStruct = ASE350Device.BytesToStruct<CalibrationStruct>(result);
                FactoryOffset = calibrationStruct.Value;
                FactoryOffsetDate = ASE350Driver.GetDateString(calibrationStruct.date);
            }
        }

        public override void CreateSlopeSymbols()
        {
            // One data type object serves both the user and factory slope properties, so they
            // share limits and decimal digits.
            var dataType = m_DDK.CreateDouble(
                Define.SlopeLowLimit,
                Define.SlopeHighLimit,
                Define.DefaultPressureSlopeDecimalDigits);

            m_SlopeProperty = m_Device.CreateProperty(
                m_DeviceName + Define.Slope,
                Properties.HelpId.AutoSealPressureSlope,
                dataType);

            m_FactorySlopeProperty = m_Device.CreateProperty(
                m_DeviceName + Define.Factory + Define.Slope,
                Properties.HelpId.AutoSealPressureFactorySlope,
                dataType);

            m_SlopeProperty.AuditLevel = AuditLevel.Monthly;
            m_FactorySlopeProperty.AuditLevel = AuditLevel.Monthly;

            // Both start at the default slope until UpdateStatus overwrites them with instrument
            // values.
            m_SlopeProperty.Update(Define.PressureSlopeDefault);
            m_FactorySlopeProperty.Update(Define.PressureSlopeDefault);
        }

        public override void CreateOffsetSymbols()
        {
            // Offsets are shown with one decimal digit, while slopes use the configured pressure
            // slope digit count.
            var dataType = m_DDK.CreateDouble(
                Define.OffsetLowLimit,
                Define.OffsetHighLimit,
                1);

            m_OffsetProperty = m_Device.CreateProperty(
                m_DeviceName + Define.Offset,
                Properties.HelpId.AutoSealPressureOffset,
                dataType);

            m_FactoryOffsetProperty = m_Device.CreateProperty(
                m_DeviceName + Define.Factory + Define.Offset,
                Properties.HelpId.AutoSealPressureFactoryOffset,
                dataType);

            m_OffsetProperty.AuditLevel = AuditLevel.Monthly;
            m_FactoryOffsetProperty.AuditLevel = AuditLevel.Monthly;

            m_OffsetProperty.Update(Define.PressureOffsetDefault);
            m_FactoryOffsetProperty.Update(Define.PressureOffsetDefault);
        }

        public override void CreateSlopeDateSymbols()
        {
            // Date strings are sized by BufferSize and hold the text produced by GetDateString
            // during UpdateStatus.
            var dataType = m_DDK.CreateString(Define.BufferSize);
            var slopeDate = Define.Slope + Define.Date;

            m_SlopeDateProperty = m_Device.CreateProperty(
                m_DeviceName + slopeDate,
                Properties.HelpId.AutoSealPressureSlopeDate,
                dataType);

            m_FactorySlopeDateProperty = m_Device.CreateProperty(
                m_DeviceName + Define.Factory + slopeDate,
                Properties.HelpId.AutoSealPressureFactorySlopeDate,
                dataType);

            m_SlopeDateProperty.AuditLevel = AuditLevel.Monthly;
            // Dashes mark a date that has not yet been read from the instrument.
            m_SlopeDateProperty.Update(Define.Dashes);

            m_FactorySlopeDateProperty.AuditLevel = AuditLevel.Monthly;
            m_FactorySlopeDateProperty.Update(Define.Dashes);
        }

        public override void CreateOffsetDateSymbols()
        {
            var dataType = m_DDK.CreateString(Define.BufferSize);
            var offsetDate = Define.Offset + Define.Date;

            m_OffsetDateProperty = m_Device.CreateProperty(
                m_DeviceName + offsetDate,
                Properties.HelpId.AutoSealPressureOffsetDate,
                dataType);

            m_FactoryOffsetDateProperty = m_Device.CreateProperty(
                m_DeviceName + Define.Factory + offsetDate,
                Properties.HelpId.AutoSealPressureFactoryOffsetDate,
                dataType);

            m_OffsetDateProperty.AuditLevel = AuditLevel.Monthly;
            m_OffsetDateProperty.Update(Define.Dashes);

            m_FactoryOffsetDateProperty.AuditLevel = AuditLevel.Monthly;
            m_FactoryOffsetDateProperty.Update(Define.Dashes);
        }

        public override void CreateCommands()
        {
            m_SlopeCommand = m_Device.CreateCommand(
                Define.Calibrate + m_DeviceName + Define.Slope,
                Properties.HelpId.CalibrateAutoSealPressureSlope);

            // Calibration commands are audited daily, while the stored slope and offset values are
            // audited monthly.
            m_SlopeCommand.AuditLevel = AuditLevel.Daily;

            m_OffsetCommand = m_Device.CreateCommand(
                Define.Calibrate + m_DeviceName + Define.Offset,
                Properties.HelpId.CalibrateAutoSealPressureOffset);

            m_OffsetCommand.AuditLevel = AuditLevel.Daily;

            // Uses the two-argument CreatePressureType overload, unlike Init, which also passes a
            // unit and digit count.
            var dataType = m_Driver.CreatePressureType(
                Define.PressureLowLimit,
                Define.PressureHighLimit);

            // The parameter name must match the FindParameter lookup in OnCalibrationSlopeCommand,
            // otherwise the handler never sees the entered pressure.
            var pressureParameter = m_SlopeCommand.AddParameter(
                Define.Gauged + Define.Pressure,
                Properties.HelpId.GaugedPressure,
                dataType);

            var unitConvert = new UnitConversion();

            // The parameter unit is labelled PSI, the same unit Init passes for the gauged
            // pressure type.
            pressureParameter.DataType.Unit =
                unitConvert.PhysUnitName(UnitConversion.PhysUnitEnum.PSI);
            // Optional, so the slope command may be sent bare and the handler falls back to the
            // stored gauged pressure; the offset command takes no parameter at all.
            pressureParameter.Required = false;
            pressureParameter.AuditLevel = AuditLevel.Daily;

            m_CloseAutoSealCommand = m_Device.CreateCommand(
                Define.Close + Define.AutoSeal,
                Properties.HelpId.CloseAutoSealCommand);

            m_CloseAutoSealCommand.AuditLevel = AuditLevel.Daily;
        }

        public override double Slope
        {
            // A symbol with no value reads as 0 rather than null.
            get { return m_SlopeProperty.Value ?? 0; }
            set { m_SlopeProperty.Update(value); }
        }

        public override string SlopeDate
        {
            // Returns the string as stored, which is dashes until a date has been read.
            get { return m_SlopeDateProperty.Value; }
            set { m_SlopeDateProperty.Update(value); }
        }

        public override double FactorySlope
        {
            // Same fallback to 0 as Slope when the factory symbol holds no value.
            get { return m_FactorySlopeProperty.Value ?? 0; }
            set { m_FactorySlopeProperty.Update(value); }
        }

        public override string FactorySlopeDate
        {
            get { return m_FactorySlopeDateProperty.Value; }
            set { m_FactorySlopeDateProperty.Update(value); }
        }

        public override double Offset
        {
            // Same fallback to 0 as Slope when the offset symbol holds no value.
            get { return m_OffsetProperty.Value ?? 0; }
            set { m_OffsetProperty.Update(value); }
        }

        public override string OffsetDate
        {
            get { return m_OffsetDateProperty.Value; }
            set { m_OffsetDateProperty.Update(value); }
        }

        public override double FactoryOffset
        {
            // Same fallback to 0 when the factory offset symbol holds no value.
            get { return m_FactoryOffsetProperty.Value ?? 0; }
            set { m_FactoryOffsetProperty.Update(value); }
        }

        public override string FactoryOffsetDate
        {
            // Factory offset date text, dashes until UpdateStatus reads it from the instrument.
            get { return m_FactoryOffsetDateProperty.Value; }
            set { m_FactoryOffsetDateProperty.Update(value); }
        }

        private void OnSetProperty(SetPropertyEventArgs args)
        {
            try
            {
                // Only the gauged pressure property is handled; writes to any other property
                // reaching this handler are ignored.
                if (args.Property == m_GaugedPressureProperty)
                {
                    m_GaugedPressureProperty.Update(
                        ASE350Device.GetFloatValue(args));
                }
            }
            catch (Exception ex)
            {
                // Conversion or update failures are reported as an Error audit message on the main
                // device instead of being thrown back to the caller.
                string err = string.Format(
                    CultureInfo.CurrentCulture,
                    "AutoSealPressureCalibration: OnSetProperty: {0}",
                    ex.Message);

                m_MainDevice.AuditMessage(AuditLevel.Error, err);
            }
        }

        private void OnCalibrationSlopeCommand(CommandEventArgs args)
        {
            float inputPressure;

            // The as-cast yields null when the parameter was not supplied or is not a double
            // value, which selects the fallback branch.
            var param = args.ParameterValue(
                m_SlopeCommand.FindParameter(
                    Define.Gauged + Define.Pressure)) as IDoubleParameterValue;

            if (param != null)
            {
                // The entered value is also stored in the gauged property, so a later call without
                // a parameter reuses it; for example, sending 100 psi once and then a bare command
                // calibrates with 100 both times.
                inputPressure = (float)param.Value.Value;
                m_GaugedPressureProperty.Update(inputPressure);
            }
            else
            {
                // Reads the stored gauged pressure, which holds either the last entered value or
                // the low limit seeded in Init.
                inputPressure = (float)m_GaugedPressureProperty.Value.Value;
            }

            // The driver receives the pressure as a float together with the calibrate, get and set
            // command ids for the auto-seal slope.
            m_Driver.Calibrate(
                inputPressure,
                CommandId.CalibrateAutoSealPressureSlope,
                CommandId.GetAutoSealPressureSlope,
                CommandId.SetAutoSealPressureSlope);
        }

        private void OnCalibrationOffsetCommand(CommandEventArgs args)
        {
            // Offset calibration needs no reference pressure, so only the three command ids are
            // passed.
            m_Driver.Calibrate(
                CommandId.CalibrateAutoSealPressureOffset,
                CommandId.GetAutoSealPressureOffset,
                CommandId.SetAutoSealPressureOffset);

            // this command closes the Auto Seal
            m_MainDevice.QueueCommand(
                m_MainDevice.RetentionTimeZero,
                CommandId.SetAutoSealPosition,
                (short)DigitalControl.Close);
        }

        /// <summary>
        /// Queues the same close request that offset calibration issues afterwards, without
        /// calibrating.
        /// </summary>
        private void OnCloseAutoSealCommand(CommandEventArgs args)
        {
            // this command closes the Auto Seal
            m_MainDevice.QueueCommand(
                m_MainDevice.RetentionTimeZero,
                CommandId.SetAutoSealPosition,
                (short)DigitalControl.Close);
        }
    }

    // Calibration device
    internal class DeviceCalibration : Subdevice
    {
        /// <summary>
        /// Device context captured in Init; m_Device here is the Calibration device this class
        /// creates, which owns all the calibration symbols.
        /// </summary>
        private IDDK m_DDK;
        private IDevice m_Device;
        private ASE350Device m_MainDevice;
        private ASE350Driver m_Driver;

        /// <summary>
        /// One object per calibrated quantity; all are created in Init and polled in UpdateStatus.
        /// </summary>
        private CellHeaterCalibration m_CellHeaterCalibration;
        private PlateHeaterCalibration m_PlateHeaterCalibration;
        private AutoSealPressureCalibration m_AutoSealPressureCalibration;
        private CellPressureCalibration m_CellPressureCalibration;
        private ClampPressureCalibration m_ClampPressureCalibration;
        private SolventBottlePressureCalibration m_SolventBottlePressureCalibration;
        private SystemAirPressureCalibration m_SystemAirPressureCalibration;

        /// <summary>
        /// The constructor performs the full setup, so an instance is usable as soon as it is
        /// created.
        /// </summary>
        public DeviceCalibration(ASE350Driver driver, IDevice owner)
        {
            Init(driver, owner);
        }

        public override void Init(ASE350Driver driver, IDevice owner)
        {
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_MainDevice = driver.MainDevice;

            // The device is created first and then attached to the given owner, so it sits beneath
            // that owner.
            m_Device = m_DDK.CreateDevice(Define.Calibration,
                Properties.HelpId.Calibration);
            m_Device.SetOwner(owner);

            m_Device.AuditLevel = AuditLevel.Monthly;

            m_CellHeaterCalibration = new CellHeaterCalibration();
            // Each calibration object receives m_Device rather than the outer owner, so its
            // properties and commands appear under the Calibration device.
            m_CellHeaterCalibration.Init(driver, m_Device);

            m_PlateHeaterCalibration = new PlateHeaterCalibration();
            m_PlateHeaterCalibration.Init(driver, m_Device);

            m_AutoSealPressureCalibration = new AutoSealPressureCalibration();
            m_AutoSealPressureCalibration.Init(driver, m_Device);

            m_CellPressureCalibration = new CellPressureCalibration();
            m_CellPressureCalibration.Init(driver, m_Device);

            m_ClampPressureCalibration = new ClampPressureCalibration();
            m_ClampPressureCalibration.Init(driver, m_Device);

            m_SolventBottlePressureCalibration = new SolventBottlePressureCalibration();
            m_SolventBottlePressureCalibration.Init(driver, m_Device);

            m_SystemAirPressureCalibration = new SystemAirPressureCalibration();
            m_SystemAirPressureCalibration.Init(driver, m_Device);
        }

        /// <summary>
        /// Returns true without touching hardware; the children check the main device's connection
        /// state themselves when polled.
        /// </summary>
        public override bool Connect()
        {
            return true;
        }

        /// <summary>
        /// Returns true with no teardown, mirroring Connect.
        /// </summary>
        public override bool Disconnect()
        {
            return true;
        }

        public override string DeviceName()
        {
            // Reports the name given to the device created in Init.
            return m_Device.Name;
        }

        public override IDevice Device
        {
            get { return m_Device; }
        }

        // Update symbol values with device values.
        public override void UpdateStatus()
        {
            // Children poll in the same order they were created, each issuing its own reads, which
            // the children skip when disconnected or simulating.
            m_CellHeaterCalibration.UpdateStatus();
            m_PlateHeaterCalibration.UpdateStatus();
            m_AutoSealPressureCalibration.UpdateStatus();
            m_CellPressureCalibration.UpdateStatus();
            m_ClampPressureCalibration.UpdateStatus();
            m_SolventBottlePressureCalibration.UpdateStatus();
            m_SystemAirPressureCalibration.UpdateStatus();
        }

        /// <summary>
        /// Exposes the driver captured in Init.
        /// </summary>
        internal ASE350Driver Driver
        {
            get { return m_Driver; }
        }

        /// <summary>
        /// Issues an audit message for this device.
        /// </summary>
        public void AuditMessage(AuditLevel auditLevel, string message)
        {
            // Messages sent before Init has created the device are dropped rather than raising an
            // exception.
            if (m_Device != null)
            {
                m_Device.AuditMessage(auditLevel, message);
            }
        }
    }
}
