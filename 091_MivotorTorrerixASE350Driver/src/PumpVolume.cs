/*
 * Publishes the pump's current and total volume as two properties on an owner device, both using
 * one double type with the small-volume unit. Init creates the type and properties, UpdateStatus
 * polls both values from the instrument when the main device is connected, and the accessors read
 * or write the cached property values. Other code can reach the total-volume property directly and
 * read the unit name kept from Init.
 */
using System;
using Mivotor.Torrerix;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.ASE350Common;
using CmHelpers;
using Mivotor.Torrerix.ASE350Driver.Properties;

namespace Mivotor.Torrerix.ASE350Driver
{
    internal class PumpVolume : Subdevice
    {
        private ASE350Driver m_Driver;
        private IDDK m_DDK;
        private IDevice m_Device;
        private ASE350Device m_MainDevice;

        private IDoubleProperty m_PumpVolumeProperty;
        private IDoubleProperty m_PumpTotalVolumeProperty;
        /// <summary>
        /// Unit name copied from the type in Init and returned unchanged by PumpTotalVolumeUnit.
        /// </summary>
        private string m_PumpVolumeUnit;

        /// <summary>
        /// Gives other code direct access to the total-volume property object, not just its value.
        /// </summary>
        internal IDoubleProperty PumpTotalVolumeProperty
        {
            get
            {
                return m_PumpTotalVolumeProperty;
            }
        }
        public PumpVolume(ASE350Driver driver, IDevice owner)
        {
            Init(driver, owner);
        }


        public override void Init(ASE350Driver driver, IDevice owner)
        {
            m_Driver = driver;
            m_DDK = driver.DDK;
            m_Device = owner;
            m_MainDevice = driver.MainDevice;

            ITypeDouble pumpVolumeType = m_DDK.CreateDouble(Define.PumpVolumeLowLimit,
                Define.PumpVolumeHighLimit, Define.NumberOfDigitsOfVolume);
            UnitConversion unitCon = new UnitConversion();
            pumpVolumeType.Unit = unitCon.PhysUnitName(UnitConversion.PhysUnitEnum.VolumeSmall);
            // Cached so the unit string can be read later without going back to the type.
            m_PumpVolumeUnit = pumpVolumeType.Unit;
            m_PumpVolumeProperty = m_Device.CreateProperty(Define.Pump + Define.Volume,
                HelpId.PumpVolume, pumpVolumeType);
            m_PumpVolumeProperty.Update(Define.PumpVolumeLowLimit);
            m_PumpVolumeProperty.AuditLevel = Define.AuditPerBatch;

            // Reuses pumpVolumeType, so total volume has the same range, precision and unit as the
            // current volume.
            m_PumpTotalVolumeProperty = m_Device.CreateProperty(
                Define.Pump + Define.Total + Define.Volume, HelpId.PumpTotalVolume,
                pumpVolumeType);
            m_PumpTotalVolumeProperty.Update(Define.PumpVolumeLowLimit);
            m_PumpTotalVolumeProperty.AuditLevel = AuditLevel.R;

        }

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
            if (!m_MainDevice.IsDeviceConnected)
                return;

            // Both replies are floats decoded from offset 0; no unit conversion is applied, unlike
            // the pressure readings.
            byte[] buffer = new byte[Define.BufferSize];

            if (m_Driver.Communication.SendCommand((ushort)CommandId.PumpVolume, buffer,
                sizeof(float)))
            {
                this.PumpVolumeValue = BitConverter.ToSingle(buffer, 0);
            }

            if (m_Driver.Communication.SendCommand((ushort)CommandId.PumpTotalVolume, buffer,
                sizeof(float)))
            {
                this.PumpTotalVolume = BitConverter.ToSingle(buffer, 0);
            }
        }

        internal float PumpVolumeValue
        {
            get
            {
                // Falls back to the low limit rather than 0 when no value has been stored yet.
                return m_PumpVolumeProperty.Value == null ? (float)Define.PumpVolumeLowLimit : 
                    (float)m_PumpVolumeProperty.Value.Value;
            }
            set
            {
                m_PumpVolumeProperty.Update(value);
            }
        }

        internal float PumpTotalVolume
        {
            get
            {
                return m_PumpTotalVolumeProperty.Value == null ? (float)Define.PumpVolumeLowLimit :
                    (float)m_PumpTotalVolumeProperty.Value.Value;
            }
            set
            {
                m_PumpTotalVolumeProperty.Update(value);
            }
        }

        internal string PumpTotalVolumeUnit
        {
            get
            {
                return m_PumpVolumeUnit;
            }
        }

    }

}
