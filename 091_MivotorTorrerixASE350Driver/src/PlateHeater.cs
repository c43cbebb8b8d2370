/*
 * Exposes an ASE350 plate heater as three properties on an owner device: an on/off mode, a
 * temperature set point and a read-only actual temperature. Init creates and registers the
 * properties, and UpdateStatus polls the instrument through the driver's communication object to
 * refresh all three. Writes to mode or set point reach the instrument only as commands queued on
 * the main device by OnSetPlateHeaterProperty. The handler keeps mode and set point consistent:
 * switching off also zeroes the set point, and a nonzero set point switches the heater on first.
 */
using System;
using System.Globalization;
using Mivotor.Torrerix;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.ASE350Common;
using CmHelpers;
using Mivotor.Torrerix.ASE350Driver.Properties;


namespace Mivotor.Torrerix.ASE350Driver
{
    internal class PlateHeater : Subdevice
    {
        private ASE350Driver m_Driver;
        private ASE350Device m_MainDevice;
        private IDDK m_DDK;
        private IDevice m_Device;

        /// <summary>
        /// Created with CreateBooleanProperty but held as an int property; the code treats 0 as off
        /// and sends 1 to switch on.
        /// </summary>
        private IIntProperty m_PlateHeaterModeProperty;
        private IDoubleProperty m_PlateHeaterTemperatureSetPointProperty;
        private IDoubleProperty m_PlateHeaterActualTemperatureProperty;

        public PlateHeater(ASE350Driver driver, IDevice owner)
        {
            // Init runs inside the constructor, so all properties exist on the owner as soon as
            // the object is built.
            Init(driver, owner);
        }

        public override void Init(ASE350Driver driver, IDevice owner)
        {
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_MainDevice = driver.MainDevice;
            m_Device = owner;

            // Prefix shared by every property name below; each name is built by appending further
            // Define parts.
            string name = Define.Plate + Define.Heater;
            m_PlateHeaterModeProperty = m_Device.CreateBooleanProperty(name + Define.Mode,
                HelpId.PlateHeaterMode, Define.Off, Define.On);
            m_PlateHeaterModeProperty.Writeable = true;
            m_PlateHeaterModeProperty.AuditLevel = Define.AuditAll;
            // Starts as off until the first poll reports the instrument's mode.
            m_PlateHeaterModeProperty.Update(0);

            ITypeDouble plateHeaterSetPoint = m_DDK.CreateDouble(
                Define.SetPointLowTemperatureLow, Define.SetPointHighTemperatureHigh,
                Define.NumberOfDigitsOfTemperature);
            // The named value lets a set point of 0.0 read as Off, which the write handler also
            // treats as "do not switch the heater on".
            plateHeaterSetPoint.AddNamedValue(Define.Off, 0.0);
            UnitConversion unitCon = new UnitConversion();
            plateHeaterSetPoint.Unit = unitCon.PhysUnitName(UnitConversion.PhysUnitEnum.Temperature);
            m_PlateHeaterTemperatureSetPointProperty = m_Device.CreateProperty(
                name + Define.Temperature + Define.Set, HelpId.PlateHeaterTemperatureSetPoint,
                plateHeaterSetPoint);
            m_PlateHeaterTemperatureSetPointProperty.Writeable = true;
            m_PlateHeaterTemperatureSetPointProperty.AuditLevel = Define.AuditAll;
            m_PlateHeaterTemperatureSetPointProperty.Update(0.0);

            // The actual temperature gets its own type because its upper bound is
            // TemperatureHighLimit rather than the set point maximum; it is not writeable and has
            // no handler.
            ITypeDouble plateHeaterActualTemperature = m_DDK.CreateDouble(
                Define.SetPointLowTemperatureLow, Define.TemperatureHighLimit,
                Define.NumberOfDigitsOfTemperature);
            plateHeaterActualTemperature.Unit = unitCon.PhysUnitName(UnitConversion.PhysUnitEnum.Temperature);
            plateHeaterActualTemperature.AddNamedValue(Define.Off, 0.0);
            m_PlateHeaterActualTemperatureProperty = m_Device.CreateProperty(
                name + Define.Temperature + Define.Actual, HelpId.PlateHeaterActualTemperature,
                plateHeaterActualTemperature);
            m_PlateHeaterActualTemperatureProperty.AuditLevel = Define.AuditAll;
            m_PlateHeaterActualTemperatureProperty.Update(Define.SetPointLowTemperatureLow);

            // Both writable properties share one handler, which tells them apart by args.Property.
            m_PlateHeaterModeProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPlateHeaterProperty);
            m_PlateHeaterTemperatureSetPointProperty.OnSetProperty += new SetPropertyEventHandler(OnSetPlateHeaterProperty);

            // Marks actual temperature as the device's default read property and the set point as
            // its default write property.
            m_Device.DefaultGetProperty = m_PlateHeaterActualTemperatureProperty;
            m_Device.DefaultSetProperty = m_PlateHeaterTemperatureSetPointProperty;

        }

        /// <summary>
        /// No I/O happens here; the link is owned by the driver, and this class only polls over it.
        /// </summary>
        public override bool Connect()
        {
            return true;
        }

        public override bool Disconnect()
        {
            return true;
        }

        public override string DeviceName()
        {
            return m_Device.Name;
        }

        public override IDevice Device
        {
            get
            {
                return m_Device;
            }
        }

        public override void UpdateStatus()
        {
            // With no connection, polling is skipped and the properties keep their last values.
            if (!m_MainDevice.IsDeviceConnected)
                return;

            // One buffer serves all three reads, each decoded from offset 0; a failed SendCommand
            // skips its update, so stale bytes are never decoded.
            byte[] buffer = new byte[Define.BufferSize];

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetPlateHeaterMode, buffer,
                sizeof(short)))
            {
                // Decodes the first two bytes as a short in the host's byte order.
                this.Mode = BitConverter.ToInt16(buffer, 0);
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetPlateHeaterTemperatureSetPoint, buffer,
                sizeof(float)))
            {
                this.TemperatureSetPoint = BitConverter.ToSingle(buffer, 0);
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.GetPlateHeaterActualTemperature,
                buffer, sizeof(float)))
            {
                this.ActualTemperature = BitConverter.ToSingle(buffer, 0);
            }
        }

        internal int Mode
        {
            get
            {
                // Returns the cached value from the last poll or update, not a fresh device read,
                // and 0 before any value exists.
                return m_PlateHeaterModeProperty.Value == null ? 0 : m_PlateHeaterModeProperty.Value.Value;
            }
            set
            {
                m_PlateHeaterModeProperty.Update(value);
            }
        }

        internal float TemperatureSetPoint
        {
            get
            {
                return m_PlateHeaterTemperatureSetPointProperty.Value == null ? 0 : 
                    (float)m_PlateHeaterTemperatureSetPointProperty.Value.Value;
            }
            set
            {
                m_PlateHeaterTemperatureSetPointProperty.Update(value);
            }
        }

        internal float ActualTemperature
        {
            get
            {
                return m_PlateHeaterActualTemperatureProperty.Value == null ? 0 :
                    (float)m_PlateHeaterActualTemperatureProperty.Value.Value;
            }
            set
            {
                m_PlateHeaterActualTemperatureProperty.Update(value);
            }
        }

        /// <summary>
        /// Translates a property write into queued device commands at the write's retention time;
        /// it does not call Update, so the properties change only when UpdateStatus next polls.
        /// </summary>
        private void OnSetPlateHeaterProperty(SetPropertyEventArgs args)
        {
            try
            {
                if (args.Property == m_PlateHeaterModeProperty)
                {
                    short plateHeaterMode = (short)ASE350Device.GetIntegerValue(args);
                    // Example: writing Off queues SetPlateHeaterMode 0, then
                    // SetPlateHeaterTemperatureSetPoint 0.0, so the instrument is not left holding
                    // an old set point.
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetPlateHeaterMode,
                        plateHeaterMode);
                    if (plateHeaterMode == 0) // false - off
                    {
                        m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetPlateHeaterTemperatureSetPoint,
                            0.0f);
                        m_MainDevice.AuditMessage(AuditLevel.Info, Message.PlateHeaterSetpointOff);
                    }
                }
                else if (args.Property == m_PlateHeaterTemperatureSetPointProperty)
                {
                    float plateHeaterTemperatureSetPoint = ASE350Device.GetFloatValue(args);
                    // Example: writing 50 while cached Mode is 0 queues mode 1 and then set point
                    // 50; writing 0 queues only the set point and leaves the mode unchanged.
                    if (plateHeaterTemperatureSetPoint != 0.0)
                    {
                        if (Mode == 0)
                        {
                            m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetPlateHeaterMode, (short)1);
                            m_MainDevice.AuditMessage(AuditLevel.Info, Message.PlateHeaterTurnOn);
                        }
                    }
                    // Queued after any mode command, so the instrument receives the mode before
                    // the new set point.
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetPlateHeaterTemperatureSetPoint,
                       plateHeaterTemperatureSetPoint);
                }
            }
            catch (Exception e)
            {
                // Any failure, including reading the written value, is reported as an error audit
                // message on the owner device instead of propagating.
                string message = string.Format(CultureInfo.CurrentCulture,
                    @"OnSetPropertyPlateHeater: {0}", e.Message);
                Device.AuditMessage(AuditLevel.Error, message);
            }
        }

    }
}
