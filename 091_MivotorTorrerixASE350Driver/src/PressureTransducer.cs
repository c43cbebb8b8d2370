/*
 * Publishes five pressure readings from the ASE350 (system air, clamp, solvent bottle, auto-seal
 * and cell) as read-only properties on an owner device. Init builds three pressure types with
 * different upper limits from the driver, one shared by system air and clamp, one by solvent
 * bottle and auto-seal, and one for the cell, and starts each property at its range's low limit.
 * UpdateStatus polls each transducer over the driver's communication link, converts the psi
 * reading with the driver, and stores it. The properties have no write handlers, and their audit
 * level is none.
 */
using System;
using Mivotor.Torrerix;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.ASE350Driver.Properties;

namespace Mivotor.Torrerix.ASE350Driver
{
    internal class PressureTransducer : Subdevice
    {
        private ASE350Driver m_Driver;
        private IDDK m_DDK;
        private IDevice m_Device;
        private ASE350Device m_MainDevice;
        private IDoubleProperty m_SystemAirPressureProperty;
        private IDoubleProperty m_SolventBottlePressureProperty;
        private IDoubleProperty m_AutoSealPressureProperty;
        private IDoubleProperty m_ClampPressureProperty;
        private IDoubleProperty m_CellPressureProperty;

        public PressureTransducer(ASE350Driver driver, IDevice owner)
        {
            Init(driver, owner);
        }

        public override void Init(ASE350Driver driver, IDevice owner)
        {
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_Device = owner;
            m_MainDevice = driver.MainDevice;

            // Locals rather than constants, because CreatePressureType takes the limits by ref.
            double pressureLowLimit = Define.PressureLowLimit;
            double pressureHighLimit = Define.SystemPressureHighLimit;

            // Because the limits are passed by ref, the call may rewrite them; the following
            // Update calls use whatever low limit comes back.
            ITypeDouble pressureType = m_Driver.CreatePressureType(ref pressureLowLimit,
                ref pressureHighLimit);

            m_SystemAirPressureProperty = m_Device.CreateProperty(
                Define.System + Define.Air + Define.Pressure, HelpId.SystemAirPressureTransducer,
                pressureType);
            m_SystemAirPressureProperty.AuditLevel = Define.AuditNone;
            m_SystemAirPressureProperty.Update(pressureLowLimit);

            m_ClampPressureProperty = m_Device.CreateProperty(
                Define.Clamp + Define.Pressure, HelpId.ClampPressureTransducer, pressureType);
            m_ClampPressureProperty.AuditLevel = Define.AuditNone;
            m_ClampPressureProperty.Update(pressureLowLimit);

            // Both limits are reset from Define before each new type, so a value written back by
            // the previous call does not carry into the next range.
            pressureLowLimit = Define.PressureLowLimit;
            pressureHighLimit = Define.SolventBottlePressureHighLimit;
            pressureType = m_Driver.CreatePressureType(ref pressureLowLimit,
                ref pressureHighLimit);
            m_SolventBottlePressureProperty = m_Device.CreateProperty(Define.Solvent +
                Define.Bottle + Define.Pressure, HelpId.SolventBottlePressureTransducer,
                pressureType);
            m_SolventBottlePressureProperty.AuditLevel = Define.AuditNone;
            m_SolventBottlePressureProperty.Update(pressureLowLimit);

            m_AutoSealPressureProperty = m_Device.CreateProperty(
                Define.AutoSeal + Define.Pressure, HelpId.AutoSealPressureTransducer, pressureType);
            m_AutoSealPressureProperty.AuditLevel = Define.AuditNone;
            m_AutoSealPressureProperty.Update(pressureLowLimit);

            pressureLowLimit = Define.PressureLowLimit;
            pressureHighLimit = Define.CellPressureHighLimit;
            pressureType = m_Driver.CreatePressureType(ref pressureLowLimit,
                ref pressureHighLimit);
            m_CellPressureProperty = m_Device.CreateProperty(
                Define.Cell + Define.Pressure, HelpId.CellPressureTransducer, pressureType);
            // Readings are not audited, so frequent polling adds no audit entries.
            m_CellPressureProperty.AuditLevel = Define.AuditNone;
            m_CellPressureProperty.Update(pressureLowLimit);

        }

        public override bool Connect()
        {
            // Nothing to open here; this subdevice only reads over the driver's link during
            // UpdateStatus.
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
            // Skipped while disconnected, leaving the previous readings in place.
            if (!m_MainDevice.IsDeviceConnected)
                return;

            // Each reply is a float decoded from offset 0 of this shared buffer; a failed command
            // leaves that property unchanged.
            byte[] buffer = new byte[Define.BufferSize];

            if (m_Driver.Communication.SendCommand((ushort)CommandId.PressureTransducerAutoSeal,
                buffer, sizeof(float)))
            {
                // The instrument reports psi; the driver converts it to the display unit, and the
                // double result is narrowed to float.
                this.AutoSealPressure = (float)m_Driver.ConvertPressureFromPsi(BitConverter.ToSingle(buffer, 0));
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.PressureTransducerCell,
                buffer, sizeof(float)))
            {
                this.CellPressure = (float)m_Driver.ConvertPressureFromPsi(BitConverter.ToSingle(buffer, 0));
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.PressureTransducerClamp,
                buffer, sizeof(float)))
            {
                this.ClampPressure = (float)m_Driver.ConvertPressureFromPsi(BitConverter.ToSingle(buffer, 0));
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.PressureTransducerSolventBottle,
                buffer, sizeof(float)))
            {
                this.SolventBottlePressure = (float)m_Driver.ConvertPressureFromPsi(BitConverter.ToSingle(buffer, 0));
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.PressureTransducerSystemAir,
                buffer, sizeof(float)))
            {
                // System air is read last of the five; the order of the reads does not affect the
                // stored values.
                this.SystemAirPressure = (float)m_Driver.ConvertPressureFromPsi(BitConverter.ToSingle(buffer, 0));
            }
        }

        internal float AutoSealPressure
        {
            get
            {
                // Returns the last stored value, already converted from psi, without querying the
                // instrument.
                return (float)m_AutoSealPressureProperty.Value.Value;
            }
            set
            {
                m_AutoSealPressureProperty.Update(value);
            }
        }

        internal float CellPressure
        {
            get
            {
                return (float)m_CellPressureProperty.Value.Value;
            }
            set
            {
                m_CellPressureProperty.Update(value);
            }
        }

        internal float ClampPressure
        {
            get
            {
                return (float)m_ClampPressureProperty.Value.Value;
            }
            set
            {
                m_ClampPressureProperty.Update(value);
            }
        }

        internal float SolventBottlePressure
        {
            get
            {
                return (float)m_SolventBottlePressureProperty.Value.Value;
            }
            set
            {
                m_SolventBottlePressureProperty.Update(value);
            }
        }

        internal float SystemAirPressure
        {
            get
            {
                return (float)m_SystemAirPressureProperty.Value.Value;
            }
            set
            {
                m_SystemAirPressureProperty.Update(value);
            }
        }
    }

}
