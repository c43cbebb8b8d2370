/*
 * Exposes the cell heater as a device with three properties: an on/off mode, a temperature set
 * point and an actual temperature that is not made writeable. Init must run first, because it
 * creates the properties that every other member reads or updates. UpdateStatus polls the
 * instrument for all three values and writes them into the properties. User writes to mode or set
 * point go through OnSetCellHeaterProperty, which turns them into commands queued on the main
 * device rather than sending them directly.
 */
using System;
using System.Globalization;

using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using CmHelpers;
using Mivotor.Torrerix.ASE350Driver.Properties;
using Mivotor.Torrerix.ASE350Common;

#pragma warning disable CS1591

namespace Mivotor.Torrerix.ASE350Driver
{
    internal class CellHeater : Subdevice
    {
        /// <summary>
        /// These references are captured in Init. m_MainDevice queues outgoing commands and carries
        /// the connection flag, and m_Device owns the properties.
        /// </summary>
        private ASE350Driver m_Driver;
        private ASE350Device m_MainDevice;
        private IDDK m_DDK;
        private IDevice m_Device; 

        // Parameters
        private IIntProperty m_CellHeaterModeProperty;
        private IDoubleProperty m_CellHeaterTemperatureSetPointProperty;
        private IDoubleProperty m_CellHeaterActualTemperatureProperty;

        /// <summary>
        /// Constructor
        /// </summary>
        public CellHeater(ASE350Driver driver, IDevice owner)
        {
            Init(driver, owner);
        }

        /// <summary>
        /// Initialize some variables.
        /// </summary>
        /// <param name="driver"></param>
        /// <param name="owner"></param>
        public override void Init(ASE350Driver driver, IDevice owner)
        {
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_MainDevice = driver.MainDevice;
            m_Device = owner;

            // All three symbols share this cell-heater prefix; for example, the set point is the
            // prefix plus Temperature and Set.
            string commonSymbolPath = Define.Cell + Define.Heater;
            // The mode uses the named values Off and On and starts at 0 (Off) until the first
            // status poll replaces it.
            m_CellHeaterModeProperty = m_Device.CreateBooleanProperty(commonSymbolPath + Define.Mode,
                HelpId.CellHeaterMode, Define.Off,Define.On);
            m_CellHeaterModeProperty.Writeable = true;
            m_CellHeaterModeProperty.AuditLevel = AuditLevel.All;
            m_CellHeaterModeProperty.Update(0);

            // The set point is limited to the low and high set-point limits, and the named value
            // Off lets 0 appear as Off.
            var typeDoubleTemperature = m_DDK.CreateDouble(Define.SetPointLowTemperatureLow,
                Define.SetPointHighTemperatureHigh, 
                Define.NumberOfDigitsOfTemperature);
            typeDoubleTemperature.AddNamedValue(Define.Off, 0);

            UnitConversion unitSymbol = new UnitConversion();
            typeDoubleTemperature.Unit = unitSymbol.PhysUnitName(UnitConversion.PhysUnitEnum.Temperature);
           
            m_CellHeaterTemperatureSetPointProperty = m_Device.CreateProperty(
                commonSymbolPath + Define.Temperature + Define.Set,
                HelpId.CellHeaterTemperatureSetPoint,
                typeDoubleTemperature);
            m_CellHeaterTemperatureSetPointProperty.Writeable = true;            
            m_CellHeaterTemperatureSetPointProperty.AuditLevel = AuditLevel.All;
            m_CellHeaterTemperatureSetPointProperty.Update(0);

            // The actual temperature uses TemperatureHighLimit as its upper bound instead of the
            // set-point ceiling.
            var typeDouble = m_DDK.CreateDouble(Define.SetPointLowTemperatureLow,
                Define.TemperatureHighLimit, Define.NumberOfDigitsOfTemperature);
            typeDouble.Unit = unitSymbol.PhysUnitName(UnitConversion.PhysUnitEnum.Temperature);
            typeDouble.AddNamedValue(Define.Off, 0);
            m_CellHeaterActualTemperatureProperty = m_Device.CreateProperty(
                commonSymbolPath + Define.Temperature + Define.Actual, HelpId.CellHeaterActualTemperature, typeDouble);
            m_CellHeaterActualTemperatureProperty.AuditLevel = AuditLevel.All;
            // Unlike the other two properties, which start at 0, this one starts at the lowest
            // set-point temperature.
            m_CellHeaterActualTemperatureProperty.Update(Define.SetPointLowTemperatureLow);

            // Both writable properties share one handler, which tells them apart by args.Property.
            m_CellHeaterModeProperty.OnSetProperty += OnSetCellHeaterProperty;
            m_CellHeaterTemperatureSetPointProperty.OnSetProperty += OnSetCellHeaterProperty;

            m_Device.DefaultGetProperty = m_CellHeaterActualTemperatureProperty;
            m_Device.DefaultSetProperty = m_CellHeaterTemperatureSetPointProperty;
        }

        /// <summary>
        /// Connect
        /// </summary>
        /// <returns></returns>
        public override bool Connect()
        {
            return true;
        }

        /// <summary>
        /// Disconnect
        /// </summary>
        /// <returns></returns>
        public override bool Disconnect()
        {
            return true;
        }

        /// <summary>
        /// Device name
        /// </summary>
        /// <returns></returns>
        public override string DeviceName()
        {
            return m_Device.Name;
        }

        /// <summary>
        /// Device
        /// </summary>
        public override IDevice Device
        {
            get { return m_Device; }
        }
        /// <summary>
        /// Update status
        /// </summary>
        public override void UpdateStatus()
        {
            // Nothing is polled while the main device reports no connection, so the properties
            // keep their last values.
            if (m_MainDevice.IsDeviceConnected == false)
            {
                return;
            }
            // One reply buffer serves all three requests; each successful reply is decoded from
            // offset 0 before the next request reuses the buffer.
            var Reply = new byte[Define.BufferSize];
            // The last argument is the reply size: 2 bytes for the 16-bit mode and 4 for each
            // float temperature, decoded in the machine's byte order. A failed request leaves its
            // property unchanged.
            if (m_Driver.Communication.SendCommand((ushort)CommandId.AskingCellHeaterStatus, Reply, 2))
            {
                Mode = BitConverter.ToInt16(Reply, 0);
            }
            if (m_Driver.Communication.SendCommand((ushort)CommandId.AskingCellHeaterSetPoint, Reply, 4))
            {
                TemperatureSetPoint = BitConverter.ToSingle(Reply, 0);
            }
            if (m_Driver.Communication.SendCommand((ushort)CommandId.AskingCellHeaterTemperature, Reply, 4))
            {
                ActualTemperature = BitConverter.ToSingle(Reply, 0);
            }
        }
        /// <summary>
        /// The on/off or auto mode status of the cell heater
        /// </summary>
        internal int Mode
        {
            // A null property value reads as 0, that is, Off.
            get { return m_CellHeaterModeProperty.Value ?? 0; }
            set { m_CellHeaterModeProperty.Update(value); }
        }

        /// <summary>
        /// The temperature set point of the cell heater
        /// </summary>
        internal float TemperatureSetPoint
        {
            get { return (float)(m_CellHeaterTemperatureSetPointProperty.Value ?? 0); }
            set { m_CellHeaterTemperatureSetPointProperty.Update(value); }
        }

        /// <summary>
        /// The current temperature of the cell heater
        /// </summary>
        internal float ActualTemperature
        {
            get { return (float)(m_CellHeaterActualTemperatureProperty.Value ?? 0); }
            set { m_CellHeaterActualTemperatureProperty.Update(value); }
        }

        private void OnSetCellHeaterProperty(SetPropertyEventArgs args)
        {
            try
            {
                if (args.Property == m_CellHeaterModeProperty)
                {
                    // Switching off also queues a set point of 0, so the set point matches its Off
                    // named value.
                    short mode = (short)ASE350Device.GetIntegerValue(args);
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetCellHeaterMode, mode);
                    if (mode == 0)
                    {
                        m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetCellHeaterTemperatureSetPoint, 0.0f);
                        m_MainDevice.AuditMessage(AuditLevel.Information,
                        Message.CellHeaterSetpointOff);
                    }
                }
                else if (args.Property == m_CellHeaterTemperatureSetPointProperty)
                {
                    float temperature = (float)ASE350Device.GetFloatValue(args);
                    // Mode here is the last polled or updated value, not a command still waiting
                    // in the queue. For example, writing 60 while Mode is 0 queues mode 1 ahead of
                    // set point 60. Writing 0 queues only the set point.
                    if (temperature != 0 && Mode == 0)
                    {
                        m_MainDevice.QueueCommand<short>(args.RetentionTime, CommandId.SetCellHeaterMode, 1);
                        m_MainDevice.AuditMessage(AuditLevel.Information,
                        Message.CellHeaterTurnOn);
                    }
                    m_MainDevice.QueueCommand(args.RetentionTime, CommandId.SetCellHeaterTemperatureSetPoint, temperature);
                }
            }
            catch (Exception e)
            {
                // Failures are audited instead of rethrown, so an error never propagates out of
                // the property-set event.
                string msg = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "OnSetPropertyCellHeater: {0}", e.Message);
                Device.AuditMessage(AuditLevel.Audit, msg);
            }
        }

    }
}
