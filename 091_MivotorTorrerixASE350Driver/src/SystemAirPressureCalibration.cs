#region Using Directives
using System;
using System.Globalization;

using Mivotor.Torrerix.ASE350Driver.Properties;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
#endregion

namespace Mivotor.Torrerix.ASE350Driver
{
    /// <summary>
    /// This class defines some properties and commands that will be exposed to the ASE350 device and Clients.
    /// </summary>
    internal class SystemAirPressureCalibration : CalibrationBase
    {
        /// <summary>Data Development Kit instance to create variables and commands that will be exposed.</summary>
        IDDK m_DDK;

        /// <summary>ASE350Device instance that is used to access device function.</summary>
        ASE350Device m_MainDevice;

        /// <summary>Device object that is the owner of all created variables, etc.</summary>
        IDevice m_Device;

        /// <summary>The driver instance.</summary>
        ASE350Driver m_Driver;

        /// <summary>The device name to be appended to a command or property.</summary>
        string m_DeviceName;

        // Command Variables in SystemAirPressureCalibration
        IDoubleProperty m_GaugedPressureProperty;
        IDoubleProperty m_SlopeProperty;
        IDoubleProperty m_FactorySlopeProperty;
        IStringProperty m_SlopeDateProperty;
        IStringProperty m_FactorySlopeDateProperty;
        IDoubleProperty m_OffsetProperty;
        IDoubleProperty m_FactoryOffsetProperty;
        IStringProperty m_OffsetDateProperty;
        IStringProperty m_FactoryOffsetDateProperty;

        // Calibration Commands of SystemAirPressureCalibration
        ICommand m_SlopeCommand;
        ICommand m_OffsetCommand;

        /// <summary>
        /// Init must be called before any property or command is used, because every member is
        /// created there.
        /// </summary>
        public SystemAirPressureCalibration() : base() { }

        /// <summary>
        /// Adds the system air pressure calibration variables and commands.
        /// </summary>
        /// <param name="driver">ASE350Driver instance</param>
        /// <param name="owner">Device instance of ASE350</param>
        public void Init(ASE350Driver driver, IDevice owner)
        {
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_MainDevice = driver.MainDevice;
            m_Device = owner;

            // The name prefix for every property and command of this class; Factory, Slope, Offset
            // and Date parts are appended to it.
            m_DeviceName = Define.System + Define.Air + Define.Pressure;

            double lowLimit = Define.PressureLowLimit;
            double highLimit = Define.PressureHighLimit;
            //Add physical unit for pressure type
            ITypeDouble pressureType = m_Driver.CreatePressureType(
                ref lowLimit, ref highLimit, CmHelpers.UnitConversion.PhysUnitEnum.MPA, Define.NumberOfDigitsOfPressureCalibration);

            //Create Gauged Pressure property        
            m_GaugedPressureProperty = m_Device.CreateProperty(
                Define.System + Define.Air + Define.Gauged + Define.Pressure,
                HelpId.GaugedPressure,
                pressureType);
            m_GaugedPressureProperty.Writeable = true;
            m_GaugedPressureProperty.AuditLevel = AuditLevel.Method;
            // Starts the gauged pressure at the low limit, which may have been adjusted by
            // CreatePressureType through the ref arguments.
            m_GaugedPressureProperty.Update(lowLimit);

            //Create System Air Pressure Slope properties
            this.CreateSlopeSymbols();

            //Create System Air Pressure Offset properties
            this.CreateOffsetSymbols();

            //Create System Air Pressure Slope date
            this.CreateSlopeDateSymbols();


            //Create System Air Pressure Offset date
            this.CreateOffsetDateSymbols();

            //Create commands to perform calibration.
            this.CreateCommands();

            // Hook up the command to be triggered when the command is clicked.
            m_SlopeCommand.OnCommand += new CommandEventHandler(OnCalibrationSlopeCommand);
            m_OffsetCommand.OnCommand += new CommandEventHandler(OnCalibrationOffsetCommand);
            m_GaugedPressureProperty.OnSetProperty += new SetPropertyEventHandler(OnSetProperty);
        }
        /// <summary>
        /// Updates the System Air Pressure Calibration Properties
        /// </summary>
        internal void UpdateStatus()
        {
            // If DDK driver is used to simulate hardware, return immediately.
            if (!m_MainDevice.IsDeviceConnected || m_Driver.SimulationMode)
            {
                return;
            }

            // The buffer is reused by all four reads; each read overwrites it and is decoded only
            // when its own SendCommand returns true, so a failed read leaves that value and date
            // as they were.
            byte[] buffer = new byte[Define.BufferSize];
            CalibrationStruct slopeData = new CalibrationStruct();

            // Get the System Pressure Slope Calibration Value and  date from ASE350 and update ClientSetpoint
            if (m_Driver.Communication.SendCommand(
                (ushort)CommandId.GetSystemAirPressureSlope,
                buffer, (uint)MessageLength.GetSystemAirPressureSlope))
            {
                // Live slope and its date come from one CalibrationStruct, so the value and date
                // shown always come from the same read.
                slopeData = ASE350Device.BytesToStruct<CalibrationStruct>(buffer);
                this.Slope = slopeData.Value;
                this.SlopeDate = ASE350Driver.GetDateString(slopeData.date);
            }

            // Get the Factory System  Pressure Slope  and date from ASE350 and update ClientSetpoint
            if (m_Driver.Communication.SendCommand(
                (ushort)CommandId.GetSystemAirPressureFactorySlope,
                buffer, (uint)MessageLength.GetSystemAirPressureFactorySlope))
            {
                slopeData = ASE350Device.BytesToStruct<CalibrationStruct>(buffer);
                this.FactorySlope = slopeData.Value;
                this.FactorySlopeDate = ASE350Driver.GetDateString(slopeData.date);
            }

            // Get the System pressure Offset and date from ASE350 and update ClientSetpoint
            if (m_Driver.Communication.SendCommand(
                (ushort)CommandId.GetSystemAirPressureOffset,
                buffer, (uint)MessageLength.GetSystemAirPressureOffset))
            {
                slopeData = ASE350Device.BytesToStruct<CalibrationStruct>(buffer);
                this.Offset = slopeData.Value;
                this.OffsetDate = ASE350Driver.GetDateString(slopeData.date);
            }

            // Get the Factory System Pressure Offset and date from ASE350 and update ClientSetpoint
            if (m_Driver.Communication.SendCommand(
                (ushort)CommandId.GetSystemAirPressureFactoryOffset,
                buffer, (uint)MessageLength.GetSystemAirPressureFactoryOffset))
            {
                slopeData = ASE350Device.BytesToStruct<CalibrationStruct>(buffer);
                this.FactoryOffset = slopeData.Value;
                this.FactoryOffsetDate = ASE350Driver.GetDateString(slopeData.date);
            }
        }
        /// <summary>
        /// Create Slope Symbols
        /// </summary>
        public override void CreateSlopeSymbols()
        {
            //Create SystemAirPressureSlope,SystemAirPressureFactorySlope property 
            ITypeDouble slopeType = m_DDK.CreateDouble(Define.SlopeLowLimit, Define.SlopeHighLimit, Define.DefaultPressureSlopeDecimalDigits);

            // System Air Pressure Slope
            m_SlopeProperty = m_Device.CreateProperty(
                m_DeviceName + Define.Slope,
                HelpId.SystemAirPressureSlope,
                slopeType);
            m_SlopeProperty.AuditLevel = AuditLevel.Method | AuditLevel.Sequence;

            //Factory System Air Pressure Slope
            m_FactorySlopeProperty = m_Device.CreateProperty(
                m_DeviceName + Define.Factory + Define.Slope,
                HelpId.SystemAirPressureFactorySlope,
                slopeType);
            m_FactorySlopeProperty.AuditLevel = AuditLevel.Method | AuditLevel.Sequence;
            // Update the properties
            m_SlopeProperty.Update((double)Define.PressureSlopeDefault);
            m_FactorySlopeProperty.Update((double)Define.PressureSlopeDefault);
        }
        /// <summary>
        /// Create Offset Symbols
        /// </summary>
        public override void CreateOffsetSymbols()
        {
            //Create SystemAirPressureOffset ,SystemAirPressureFactoryOffset  Properties 
            ITypeDouble offsetType = m_DDK.CreateDouble(Define.OffsetLowLimit, Define.OffsetHighLimit, 1);
            //System Air Pressure Offset
            m_OffsetProperty = m_Device.CreateProperty(
                m_DeviceName + Define.Offset,
                HelpId.SystemAirPressureOffset,
                offsetType);
            m_OffsetProperty.AuditLevel = AuditLevel.Method | AuditLevel.Sequence;

            //Factory System Air Pressure Offset 
            m_FactoryOffsetProperty = m_Device.CreateProperty(
                m_DeviceName + Define.Factory + Define.Offset,
                HelpId.SystemAirPressureFactoryOffset,
                offsetType);
            m_FactoryOffsetProperty.AuditLevel = AuditLevel.Method | AuditLevel.Sequence;
            // Update the properties 
            m_OffsetProperty.Update((double)Define.PressureOffsetDefault);
            m_FactoryOffsetProperty.Update((double)Define.PressureOffsetDefault);
        }
        /// <summary>
        /// Create Slope Date Symbols
        /// </summary>
        public override void CreateSlopeDateSymbols()
        {
            //Create SystemAirPressureeSlopeDate,SystemAirPressurFactorySlopeDate variables 
            ITypeString dateType = m_DDK.CreateString(Define.BufferSize);
            string dateName = Define.Slope + Define.Date;

            //System Air Pressure Slope Date
            m_SlopeDateProperty = m_Device.CreateProperty(
                m_DeviceName + dateName,
                HelpId.SystemAirPressureSlopeDate,
                dateType);
            m_SlopeDateProperty.AuditLevel = AuditLevel.Method | AuditLevel.Sequence;

            //Factory System Air Pressure Slope Date
            m_FactorySlopeDateProperty = m_Device.CreateProperty(
                m_DeviceName + Define.Factory + dateName,
                HelpId.SystemAirPressureFactorySlopeDate,
                dateType);
            m_FactorySlopeDateProperty.AuditLevel = AuditLevel.Method | AuditLevel.Sequence;
            // Dashes stand for "no date read yet" until UpdateStatus supplies a real date.
            m_SlopeDateProperty.Update(Define.Dashes);
            m_FactorySlopeDateProperty.Update(Define.Dashes);
        }
        /// <summary>
        /// Create Off Date Symbols
        /// </summary>
        public override void CreateOffsetDateSymbols()
        {
            //Create SystemAirPressureOffsetDate, SystemAirPressureFactoryOffsetDate Variables 
            ITypeString dateType = m_DDK.CreateString(Define.BufferSize);
            string dateName = Define.Offset + Define.Date;

            //System Air Pressure Offset Date
            m_OffsetDateProperty = m_Device.CreateProperty(
                m_DeviceName + dateName,
                HelpId.SystemAirPressureOffsetDate,
                dateType);
            m_OffsetDateProperty.AuditLevel = AuditLevel.Method | AuditLevel.Sequence;

            //Factory System Air Pressure Offset Date
            m_FactoryOffsetDateProperty = m_Device.CreateProperty(
                m_DeviceName + Define.Factory + dateName,
                HelpId.SystemAirPressureFactoryOffsetDate,
                dateType);
            m_FactoryOffsetDateProperty.AuditLevel = AuditLevel.Method | AuditLevel.Sequence;

            // Dashes stand for "no date read yet" until UpdateStatus supplies a real date.
            m_OffsetDateProperty.Update(Define.Dashes);
            m_FactoryOffsetDateProperty.Update(Define.Dashes);
        }
        /// <summary>
        /// Override to Create Commands for Calibration Class
        /// </summary>
        public override void CreateCommands()
        {
            //Create System Air Pressure Slope Calibration
            m_SlopeCommand = m_Device.CreateCommand(
                Define.Calibrate + m_DeviceName + Define.Slope,
                HelpId.CalibrateSystemAirPressureSlope);
            m_SlopeCommand.AuditLevel = AuditLevel.Method;

            //Create  Offset Calibration
            m_OffsetCommand = m_Device.CreateCommand(
                Define.Calibrate + m_DeviceName + Define.Offset,
                HelpId.CalibrateSystemAirPressureOffset);
            m_OffsetCommand.AuditLevel = AuditLevel.Method;

            //Create command parameters
            ITypeDouble gaugedPressureType = m_Driver.CreatePressureType(
                Define.PressureLowLimit, Define.PressureHighLimit);
            // The parameter is added to the slope command only; zero offset calibration takes no
            // pressure input.
            IDoubleParameter pressureParameter = m_SlopeCommand.AddParameter(
                Define.Gauged + Define.Pressure,
                HelpId.GaugedPressure,
                gaugedPressureType);
            CmHelpers.UnitConversion m_PhysUnit = new CmHelpers.UnitConversion();
            // The parameter's unit label is set to MPa, matching the unit used for the
            // GaugedPressure property.
            pressureParameter.DataType.Unit = m_PhysUnit.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.MPA);
            // Optional, so the slope command can run on the last value in the GaugedPressure
            // property when no pressure is passed.
            pressureParameter.Required = false;
            pressureParameter.AuditLevel = AuditLevel.Method;
        }
        /// <summary>
        /// Overriden to Keep System Air Pressure Slope in SystemAirPressureSlope Property
        /// </summary>
        public override Double Slope
        {
            get
            {
                // An unset property reads as 0 instead of throwing.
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
        /// Overriden to Keep System Air Pressure Date in SystemAirPressSlopeDateProperty
        /// </summary>
        public override String SlopeDate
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
        /// <summary>
        /// Override to have access to read write property SystemAirPressureFactorySlope
        /// </summary>
        public override Double FactorySlope
        {
            get
            {
                // An unset property reads as 0 instead of throwing.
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
        /// <summary>
        /// Override to have access to read write property SystemAirPressFactorySlopeDate
        /// </summary>
        public override String FactorySlopeDate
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
        /// <summary>
        /// Override to have access to read write property SystemAirPressureOffset
        /// </summary>
        public override Double Offset
        {
            get
            {
                // An unset property reads as 0 instead of throwing.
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
        /// <summary>
        /// Override to have access to read write property SystemAirPressureOffsetDate
        /// </summary>
        public override String OffsetDate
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
        /// <summary>
        /// Override to have access to read write property SystemAirPressureFactoryOffset
        /// </summary>
        public override Double FactoryOffset
        {
            get
            {
                // An unset property reads as 0 instead of throwing.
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
        /// <summary>
        /// Override to have access to read write property SystemAirPressFactoryOffsetDate
        /// </summary>
        public override String FactoryOffsetDate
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
        /// <summary>
        /// Called when a property is set by the client.
        /// </summary>
        private void OnSetProperty(SetPropertyEventArgs args)
        {
            try
            {
                // Only GaugedPressure is writeable here, so other properties routed to this
                // handler are ignored.
                if (ReferenceEquals(args.Property, m_GaugedPressureProperty))
                {
                    m_GaugedPressureProperty.Update(ASE350Device.GetFloatValue(args));
                }
            }
            catch (Exception ex)
            {
                string messageStr = String.Format(CultureInfo.CurrentCulture, "SystemAirPressureCalibration: OnSetProperty: {0}", ex.Message);
                m_MainDevice.AuditMessage(AuditLevel.Runtime, messageStr);
            }
        }
        /// <summary>
        /// Performs System Air Pressure Slope single point calibration.
        /// </summary>
        private void OnCalibrationSlopeCommand(CommandEventArgs args)
        {
            IDoubleParameterValue parameterValue = args.ParameterValue(
                m_SlopeCommand.FindParameter(Define.Gauged + Define.Pressure)) as IDoubleParameterValue;

            float pressure;
            //Check whether gauged pressure parameter value is passed
            if (parameterValue != null)
            {
                // Narrowed to float before it is sent, so precision beyond single precision is
                // lost.
                pressure = (float)(parameterValue.Value.Value);
                m_GaugedPressureProperty.Update(pressure);
            }
            else
            {
                // Falls back to the last gauged pressure, which Init set to the low limit.
                pressure = (float)(m_GaugedPressureProperty.Value.Value);
            }
            // The calibration is given the calibrate, get and set command ids, so the driver can
            // run the calibration and read or write the slope.
            m_Driver.Calibrate(pressure, CommandId.CalibrateSystemAirPressureSlope,
                CommandId.GetSystemAirPressureSlope, CommandId.SetSystemAirPressureSlope);
        }
        /// <summary>
        /// Performs System Pressure Zero Offset calibration
        /// </summary>
        private void OnCalibrationOffsetCommand(CommandEventArgs args)
        {
            // Zero offset calibration takes no pressure value, only the command ids.
            m_Driver.Calibrate(CommandId.CalibrateSystemAirPressureOffset,
                CommandId.GetSystemAirPressureOffset, CommandId.SetSystemAirPressureOffset);

        }
    }
}
