using System;
using Agilent.Analytical.WS7890.Client;
using GC7890Client;
using GC7890ConfigHelper;
using GC7890Helper;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;

namespace GC7890Driver
{
    /// <summary>
    /// Base of the GC's valves (valve box positions 1..8): makes the valve kind its configuration names
    /// (gas sampling, multiposition, or a valve that is switched on and off), creates the valve's device
    /// on the instruments of its side, and shows its type.
    /// </summary>
    internal abstract class ValveDevice : CmDevice
    {
        protected IStringProperty m_Type;

        /// <summary>Makes the device of an installed valve; null for a valve that is not installed or of no known kind.</summary>
        public static ValveDevice CreateDevice(IDDK ddk, ValveConfig valveConfig, DeviceManager DeviceMgr)
        {
            if (!valveConfig.ExtendedConfiguration.Installed)
                return null;

            switch (valveConfig.ExtendedConfiguration.Type)
            {
                case ValveType.GAS_SAMPLING:
                    return new Valve_GasSamplingDevice(ddk, valveConfig, DeviceMgr);
                case ValveType.MULTIPOSITION:
                    return new Valve_Multiposition_Device(ddk, valveConfig, DeviceMgr);
                case ValveType.UNKNOWN:
                case ValveType.NONE:
                    return null;
                default:
                    return new Valve_OnOff_Device(ddk, valveConfig, DeviceMgr);
            }
        }

        protected ValveDevice(IDDK ddk, ValveConfig valveConfig, DeviceManager DeviceMgr)
            : base(ddk, valveConfig, DeviceMgr)
        {
        }

        internal ValveConfig Config
        {
            get { return m_Config as ValveConfig; }
        }

        internal override TimebaseLocation InstalledOnTimebase
        {
            get { return Config.ExtendedConfiguration.InstalledOnInstrument; }
        }

        public override bool CreateCmSymbols(IDevice ParentDevice)
        {
            if (!base.CreateCmSymbols(ParentDevice))
                return false;
            try
            {
                m_DdkDevicePointer = CreateDevice(Config.ExtendedConfiguration.DeviceName, Properties.ValveResources.HID_VALVE_DEVICE,
                    Config.ExtendedConfiguration.InstalledOnInstrument);
                SetOwner();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>The read-only Type property with the valve's kind.</summary>
        protected void CreateType()
        {
            m_Type = m_DdkDevicePointer.CreateProperty("Type", Properties.ValveResources.VALVE, m_DDK.CreateString(48));
            m_Type.Writeable = false;
            m_Type.Update(GC7890ValveTypeEnumHelper.GetFriendlyName(Config.ExtendedConfiguration.Type));
        }

        /// <summary>The valve at this position of the GC must be of the configured kind.</summary>
        public override bool CompareConfig(ConfigManager configManager)
        {
            bool isEqual = base.CompareConfig(configManager);
            ValveConfig hardware = configManager.GetValveConfig().Find(config => config.ExtendedConfiguration.Index == Config.ExtendedConfiguration.Index);
            string hardwareType = hardware == null ? ValveType.NONE.ToString() : hardware.ExtendedConfiguration.Type.ToString();
            return ConfigCompareHelper.CheckModelName(m_DdkDevicePointer, Config.ExtendedConfiguration.Type.ToString(), hardwareType, Properties.ValveResources.VALVE) && isEqual;
        }
    }
}
