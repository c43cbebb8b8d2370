/*
 * Builds and owns the driver's device objects for one GC configuration, and passes status, method
 * and connection events on to them. The constructor wires a StatusManager and a Sequencer to this
 * instance, loads unit strings and publishes the instance through the static GetDeviceManager.
 * CreateCmDevicesFromConfig then builds typed devices from the ConfigManager, registers their
 * symbols in a fixed parent order and checks the result. The flat DeviceList it fills is the list
 * walked by enumeration, status fan-out, method preparation, connection handling and sharing
 * checks. Dispose tears down detectors, the sequencer thread and the status manager, and clears
 * the static reference.
 */
using Agilent.Analytical.WS7890.Client;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using GC7890Communication;
using GC7890ConfigHelper;
using GC7890Driver.Properties;
using GC7890Helper;
using GC7890Toolbox;
using GC7890Sequencer;
using GC7890Client;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace GC7890Driver
{
    /// <summary>
    /// A class representing the GC's hardware configuration and device functionality.
    /// </summary>
    internal class DeviceManager : IEnumerable<ICmDevice>, IDisposable, IDeviceManager
    {
        #region ICmDevice Collections (Track Symbols)

        /// <summary>
        /// Holds only devices whose symbols were created successfully, in registration order: main,
        /// oven, sampler, injectors, columns, inlets, detectors, Aux EPC, Aux PCM A, Aux PCM B,
        /// valves. Event fan-out and enumeration walk it in that order.
        /// </summary>
        private List<ICmDevice> m_DeviceList = new List<ICmDevice>();
        
        /// <summary>
        /// Returns the live list itself, and CreateCmSymbols appends to it through this property.
        /// </summary>
        public List<ICmDevice> DeviceList
        {
            get { return m_DeviceList; }
        }

        /// <summary>
        /// Typed lists are filled by CreateDevicesFromConfig and pruned by CreateCmSymbols when a
        /// device's symbols fail. After symbol creation each holds only devices also in DeviceList,
        /// except injectors when no sampler survived.
        /// </summary>
        private List<InjectorDevice> m_InjectorDevice = new List<InjectorDevice>();
        private List<InletDevice> m_InletDevice = new List<InletDevice>();
        private List<ColumnDevice> m_ColumnDevice = new List<ColumnDevice>();
        private List<DetectorDevice> m_DetectorDevice = new List<DetectorDevice>();
        private List<AuxEPCDevice> m_AuxEPCDevice = new List<AuxEPCDevice>();
        private List<AuxPCMChannelADevice> m_AuxPCMChannelADevice = new List<AuxPCMChannelADevice>();
        private List<AuxPCMChannelBDevice> m_AuxPCMChannelBDevice = new List<AuxPCMChannelBDevice>();
        private List<ValveDevice> m_ValveDevice = new List<ValveDevice>();

        internal MainDevice MainDevice
        {
            get { return m_MainDevice; }
        }

        internal OvenDevice OvenDevice
        {
            get { return m_OvenDevice; }
        }

        internal List<InjectorDevice> InjectorDeviceList
        {
            get { return m_InjectorDevice; }
        }

        internal SamplerDevice SamplerDevice
        {
            get { return m_SamplerDevice; }
        }

        internal List<InletDevice> InletDeviceList
        {
            get { return m_InletDevice; }
        }

        internal List<ColumnDevice> ColumnDeviceList
        {
            get { return m_ColumnDevice; }
        }

        internal List<DetectorDevice> DetectorDeviceList
        {
            get { return m_DetectorDevice; }
        }

        internal List<AuxEPCDevice> AuxEPCDeviceList
        {
            get { return m_AuxEPCDevice; }
        }

        internal List<AuxPCMChannelADevice> AuxPCMChannelADeviceList
        {
            get { return m_AuxPCMChannelADevice; }
        }

        internal List<AuxPCMChannelBDevice> AuxPCMChannelBDeviceList
        {
            get { return m_AuxPCMChannelBDevice; }
        }

        internal List<ValveDevice> ValveDeviceList
        {
            get { return m_ValveDevice; }
        }

        #endregion

        #region Devices
        
        /// <summary>
        /// The main device is the symbol parent of every other device except injectors, which hang
        /// under the sampler. CreateCmSymbols sets these to null when their symbols fail, so
        /// readers of the properties above must allow null.
        /// </summary>
        private MainDevice m_MainDevice;
        private OvenDevice m_OvenDevice;
        private SamplerDevice m_SamplerDevice;

        /// <summary>
        /// Created together with the manager. PrepareMethod uses it to store the current GC method
        /// and rebuild its events, and ClearGCEvents empties it.
        /// </summary>
        private GCEventManager m_GCEventManager = new GCEventManager();

        #endregion

        #region StatusManagers

        /// <summary>
        /// Both are created in the constructor and set to null by Dispose, so the properties below
        /// return null after disposal.
        /// </summary>
        private StatusManager m_StatusManager;
        private GC7890Sequencer.Sequencer m_Sequencer;

        internal StatusManager StatusManager
        {
            get { return m_StatusManager; }
        }

        internal GC7890Sequencer.Sequencer Sequencer
        {
            get { return m_Sequencer; }
        }

        internal GCEventManager GCEventManager
        {
            get { return m_GCEventManager; }
        }

        #endregion

        #region Units

        /// <summary>
        /// Driver units are the GC base unit strings from UnitConverter. Symbol units are the ones
        /// used for symbols; they match the base units except pressure, which comes from
        /// configuration, and distance, which uses the millimeter subtype. All are fixed at
        /// construction.
        /// </summary>
        private string m_sSymbolUnitPressure;
        private string m_sSymbolUnitTemperature;
        private string m_sSymbolUnitFlow;
        private string m_sSymbolUnitVolume;
        private string m_sSymbolUnitDistance;
        private string m_sSymbolUnitTime;
        private string m_sDriverUnitPressure;
        private string m_sDriverUnitTemperature;
        private string m_sDriverUnitFlow;
        private string m_sDriverUnitVolume;
        private string m_sDriverUnitDistance;
        private string m_sDriverUnitTime;

        public string SymbolUnitPressure
        {
            get { return m_sSymbolUnitPressure; }
        }

        public string SymbolUnitTemperature
        {
            get { return m_sSymbolUnitTemperature; }
        }

        public string SymbolUnitFlow
        {
            get { return m_sSymbolUnitFlow; }
        }

        public string SymbolUnitVolume
        {
            get { return m_sSymbolUnitVolume; }
        }

        public string SymbolUnitDistance
        {
            get { return m_sSymbolUnitDistance; }
        }

        public string SymbolUnitTime
        {
            get { return m_sSymbolUnitTime; }
        }

        public string DriverUnitPressure
        {
            get { return m_sDriverUnitPressure; }
        }

        public string DriverUnitTemperature
        {
            get { return m_sDriverUnitTemperature; }
        }

        public string DriverUnitFlow
        {
            get { return m_sDriverUnitFlow; }
        }

        public string DriverUnitVolume
        {
            get { return m_sDriverUnitVolume; }
        }

        public string DriverUnitDistance
        {
            get { return m_sDriverUnitDistance; }
        }

        public string DriverUnitTime
        {
            get { return m_sDriverUnitTime; }
        }

        #endregion

        /// <summary>
        /// Static handle to the most recently constructed instance. It is assigned as the
        /// constructor's last step and cleared by Dispose; with two live instances it points at the
        /// later one.
        /// </summary>
        private static DeviceManager m_gDeviceManager;
        internal static DeviceManager GetDeviceManager
        {
            get { return m_gDeviceManager; }
        }

        #region Variables

        private bool m_bDisposed;
        private ConfigManager m_ConfigManager;
        private IDDK m_DDK;
        /// <summary>
        /// Pneumatic connection choices offered for inlets and outlets. CreateDevicesFromConfig
        /// fills them, starting each with NotInstalled.
        /// </summary>
        private List<PneumaticConnectionEnum> m_AvailableInletConnections = new List<PneumaticConnectionEnum>();
        private List<PneumaticConnectionEnum> m_AvailableOutletConnections = new List<PneumaticConnectionEnum>();

        internal List<PneumaticConnectionEnum> AvailableInletConnections
        {
            get { return m_AvailableInletConnections; }
        }

        internal List<PneumaticConnectionEnum> AvailableOutletConnections
        {
            get { return m_AvailableOutletConnections; }
        }

        /// <summary>
        /// Set of ramp identifier strings already claimed. Only the keys matter and every value is
        /// null; the tracker methods at the end of the class read and change it.
        /// </summary>
        Dictionary<string, Object> m_usedRamps = new Dictionary<string, Object>();

        #endregion

        #region Construction/Destruction

        public DeviceManager(ConfigManager ConfigMgr, IDDK ddk)
        {
            m_ConfigManager = ConfigMgr;
            m_DDK = ddk;

            m_StatusManager = new StatusManager();
            // The sequencer receives this manager at creation, before any devices exist.
            m_Sequencer = new GC7890Sequencer.Sequencer(this);

            // OnNewSymbolStatus is detached again in Dispose. PrepareMethod stays attached and is
            // only released when the sequencer reference is dropped.
            m_StatusManager.OnNewSymbolStatus += OnNewStatus;
            m_Sequencer.PrepareMethod += PrepareMethod;

            #region Load Unit Strings
            // Driver Units
            m_sDriverUnitPressure = GC7890Toolbox.UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.GC_Base_PressureUnit);
            m_sDriverUnitTemperature = GC7890Toolbox.UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.GC_Base_TemperatureUnit);
            m_sDriverUnitFlow = GC7890Toolbox.UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.GC_Base_FlowUnit);
            m_sDriverUnitVolume = GC7890Toolbox.UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.GC_Base_VolumeUnit);
            m_sDriverUnitDistance = GC7890Toolbox.UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.GC_Base_DistanceUnit);
            m_sDriverUnitTime = GC7890Toolbox.UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.GC_Base_TimeUnit);

            // Symbol Units
            m_sSymbolUnitPressure = GC7890Toolbox.UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.UnitPsi) /*psi*/;
            // The psi string set just above is the fallback when no main-device config exists;
            // otherwise the configured pressure unit replaces it.
            if (m_ConfigManager.GetMainDeviceConfig() != null) // Should always exist
                m_sSymbolUnitPressure = m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration.PressureUnit;

            m_sSymbolUnitTemperature = GC7890Toolbox.UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.GC_Base_TemperatureUnit) /*°C*/;
            m_sSymbolUnitFlow = GC7890Toolbox.UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.GC_Base_FlowUnit) /*mL/min*/;
            m_sSymbolUnitVolume = GC7890Toolbox.UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.GC_Base_VolumeUnit) /*µL*/;
            // Unlike the other symbol units here, distance uses the millimeter subtype rather than
            // GC_Base_DistanceUnit.
            m_sSymbolUnitDistance = GC7890Toolbox.UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.UnitMillimeter) /*mm*/;
            m_sSymbolUnitTime = GC7890Toolbox.UnitConverter.GetUnitSubTypeAsString(UnitConverter.Unit_SubType.GC_Base_TimeUnit) /*min*/;
            #endregion

            // Published only after every field is set, so code reading GetDeviceManager sees a
            // fully constructed instance.
            m_gDeviceManager = this;
        }

        /// <summary>
        /// Class Destructor
        /// </summary>
        ~DeviceManager()
        {
            // Runs the same teardown as an explicit Dispose. Dispose suppresses finalization once
            // it has run.
            Dispose();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Creates all of the necessary devices and their symbols based on GC config
        /// </summary>
        /// <returns>true if the resulting device list is valid</returns>
        public bool CreateCmDevicesFromConfig()
        {
            // Symbols are created only if device construction succeeded. A false from
            // VerifyDeviceList means a missing main device, or injectors left without a sampler
            // after symbol pruning.
            if (!CreateDevicesFromConfig())
                return false;

            CreateCmSymbols();

            return VerifyDeviceList();
        }

        /// <summary>
        /// Creates CmDevice Objects from configuration
        /// </summary>
        /// <returns>true if successful</returns>
        public bool CreateDevicesFromConfig()
        {
            // NotInstalled heads both lists so it is the first choice. The remaining entries are
            // appended after all devices are created.
            AvailableInletConnections.Add(PneumaticConnectionEnum.NotInstalled);
            AvailableOutletConnections.Add(PneumaticConnectionEnum.NotInstalled);

            // Without a main-device config nothing is created and m_ConfigManager is kept.
            if (m_ConfigManager.GetMainDeviceConfig() == null) // Should always exist
                return false;
            // The main device is built through its constructor and the oven through its factory.
            // Neither result is checked here, unlike the list devices below.
            m_MainDevice = new MainDevice(m_DDK, m_ConfigManager.GetMainDeviceConfig(), this);
            m_OvenDevice = GC7890Driver.OvenDevice.CreateDevice(m_DDK, m_ConfigManager.GetOvenConfig(), this);
            // Reset before creation so that a missing sampler config leaves the field null.
            m_SamplerDevice = null;
            if (m_ConfigManager.GetSamplerConfig() != null)
                m_SamplerDevice = GC7890Driver.SamplerDevice.CreateDevice(m_DDK, m_ConfigManager.GetSamplerConfig(), this);

            // Injector configs are skipped entirely when no sampler device was built.
            if (m_SamplerDevice != null) // Can't have an Injector without a Sampler
            {
                foreach (InjectorConfig injConfig in m_ConfigManager.GetInjectorConfig())
                {
                    InjectorDevice Injector = GC7890Driver.InjectorDevice.CreateDevice(m_DDK, injConfig, this);
                    // A factory returning null skips that config: the device simply does not
                    // appear in its list and the loop continues. The same holds for every loop
                    // below.
                    if (Injector != null)
                        m_InjectorDevice.Add(Injector);
                    else
                        Injector = null; // Propogate error
                }
            }

            foreach (InletConfig inletConfig in m_ConfigManager.GetInletConfig())
            {
                InletDevice Inlet = GC7890Driver.InletDevice.CreateDevice(m_DDK, inletConfig, this);
                if (Inlet != null)
                    m_InletDevice.Add(Inlet);
                else
                    Inlet = null; // Propogate error
            }

            foreach (ColumnConfig columnConfig in m_ConfigManager.GetColumnConfig())
            {
                ColumnDevice Column = GC7890Driver.ColumnDevice.CreateDevice(m_DDK, columnConfig, this);
                if (Column != null)
                    m_ColumnDevice.Add(Column);
                else
                    Column = null; // Propogate error
            }

            foreach (DetectorConfig detConfig in m_ConfigManager.GetDetectorConfig())
            {
                // Each detector gets the up to two channel configs it references, plus the signal
                // sink address from the main device config.
                DetectorDevice Detector = GC7890Driver.DetectorDevice.CreateDevice(m_DDK, detConfig, 
                                                                                    GetChannelConfigsForDetector(detConfig), this,
                                                                                    m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration.SignalSinkIP);
                if (Detector != null)
                    m_DetectorDevice.Add(Detector);
                else
                    Detector = null; // Propogate error
            }

            foreach (AuxEPCConfig auxConfig in m_ConfigManager.GetAuxEPCConfig())
            {
                AuxEPCDevice AuxEPC = GC7890Driver.AuxEPCDevice.CreateDevice(m_DDK, auxConfig, this);
                if (AuxEPC != null)
                    m_AuxEPCDevice.Add(AuxEPC);
                else
                    AuxEPC = null; // Propogate error
            }

            foreach (AuxPCMConfig auxConfig in m_ConfigManager.GetAuxPCMConfig())
            {
                // Aux PCM configs are split by extended index: 0, 2 and 4 become channel A
                // devices, and every other index becomes channel B. For example, index 3 goes to
                // channel B and index 4 to channel A.
                if (auxConfig.ExtendedConfiguration.Index == 0 || auxConfig.ExtendedConfiguration.Index == 2 || auxConfig.ExtendedConfiguration.Index == 4)
                {
                    AuxPCMChannelADevice AuxPCMChannelA = GC7890Driver.AuxPCMChannelADevice.CreateDevice(m_DDK, auxConfig, this);
                    if (AuxPCMChannelA != null)
                        m_AuxPCMChannelADevice.Add(AuxPCMChannelA);
                    else
                        AuxPCMChannelA = null; // Propogate error
                }
                else
                {
                    AuxPCMChannelBDevice AuxPCMChannelB = GC7890Driver.AuxPCMChannelBDevice.CreateDevice(m_DDK, auxConfig, this);
                    if (AuxPCMChannelB != null)
                        m_AuxPCMChannelBDevice.Add(AuxPCMChannelB);
                    else
                        AuxPCMChannelB = null; // Propogate error
                }
            }

            foreach (ValveConfig valveConfig in m_ConfigManager.GetValveConfig())
            {
                ValveDevice Valve = GC7890Driver.ValveDevice.CreateDevice(m_DDK, valveConfig, this);
                if (Valve != null)
                    m_ValveDevice.Add(Valve);
                else
                    Valve = null; // Propogate error
            }

            // These entries are fixed, not derived from the configured devices. Outlets get both
            // detectors, six valves and Aux 10 to 13; inlets get the same valves and aux entries
            // but no detectors.
            AvailableOutletConnections.Add(PneumaticConnectionEnum.BackDetector);
            AvailableOutletConnections.Add(PneumaticConnectionEnum.FrontDetector);
            AvailableOutletConnections.Add(PneumaticConnectionEnum.Valve_1);
            AvailableOutletConnections.Add(PneumaticConnectionEnum.Valve_2);
            AvailableOutletConnections.Add(PneumaticConnectionEnum.Valve_3);
            AvailableOutletConnections.Add(PneumaticConnectionEnum.Valve_4);
            AvailableOutletConnections.Add(PneumaticConnectionEnum.Valve_5);
            AvailableOutletConnections.Add(PneumaticConnectionEnum.Valve_6);
            AvailableOutletConnections.Add(PneumaticConnectionEnum.Aux_10);
            AvailableOutletConnections.Add(PneumaticConnectionEnum.Aux_11);
            AvailableOutletConnections.Add(PneumaticConnectionEnum.Aux_12);
            AvailableOutletConnections.Add(PneumaticConnectionEnum.Aux_13);
            AvailableInletConnections.Add(PneumaticConnectionEnum.Valve_1);
            AvailableInletConnections.Add(PneumaticConnectionEnum.Valve_2);
            AvailableInletConnections.Add(PneumaticConnectionEnum.Valve_3);
            AvailableInletConnections.Add(PneumaticConnectionEnum.Valve_4);
            AvailableInletConnections.Add(PneumaticConnectionEnum.Valve_5);
            AvailableInletConnections.Add(PneumaticConnectionEnum.Valve_6);
            AvailableInletConnections.Add(PneumaticConnectionEnum.Aux_10);
            AvailableInletConnections.Add(PneumaticConnectionEnum.Aux_11);
            AvailableInletConnections.Add(PneumaticConnectionEnum.Aux_12);
            AvailableInletConnections.Add(PneumaticConnectionEnum.Aux_13);

            // From here m_ConfigManager is null, so GetChannelConfigsForDetector can only be used
            // inside the loops above. This method is meant to run once per instance.
            m_ConfigManager = null; // Done with it now
            return true;
        }

        private ChannelInfoConfig[] GetChannelConfigsForDetector(DetectorConfig detConfig)
        {
            // Slot 0 receives the config whose ChannelInfoID matches ChannelRef_0, and slot 1 the
            // one matching ChannelRef_1. A slot with no match stays null, and if several configs
            // share an ID the last one wins. Because of the else-if, a config matching both refs
            // fills only slot 0.
            ChannelInfoConfig[] configs = new ChannelInfoConfig[2]; // Make sure to update this value if dets can combine more than 2

            foreach (ChannelInfoConfig chanConfig in m_ConfigManager.GetChannelInfoConfig())
            {
                if (chanConfig.ExtendedConfiguration.ChannelInfoID == detConfig.ExtendedConfiguration.ChannelRef_0)
                    configs[0] = chanConfig;
                else if (chanConfig.ExtendedConfiguration.ChannelInfoID == detConfig.ExtendedConfiguration.ChannelRef_1)
                    configs[1] = chanConfig;
            }

            return configs;
        }

        /// <summary>
        /// Creates CmStaticSymbol objects for our Devices
        /// </summary>
        public void CreateCmSymbols()
        {
            // Create and validate static symbols. Remove invalid devices.
            if (m_MainDevice.CreateCmSymbols(null))
                DeviceList.Add(m_MainDevice);
            else
            {
                // Without the main device no other symbol can be parented, so the method stops
                // here and VerifyDeviceList then returns false.
                m_MainDevice = null; // Propogate error
                return;
            }

            // The main device's DDK device is the parent for the oven and for every list device
            // except injectors.
            if (m_OvenDevice.CreateCmSymbols(m_MainDevice.DdkDevicePointer))
                DeviceList.Add(m_OvenDevice);
            else
                m_OvenDevice = null; // Propogate error
            
            // A sampler whose symbols fail is dropped, and then no injector can be registered
            // below it.
            if (m_SamplerDevice != null && m_SamplerDevice.CreateCmSymbols(m_MainDevice.DdkDevicePointer))
                DeviceList.Add(m_SamplerDevice);
            else
                m_SamplerDevice = null; // Propogate error

            #region Types that Support Disabled Symbols
            // Injectors use the sampler's DDK device as parent. Without a sampler none are
            // registered but m_InjectorDevice keeps them, which makes VerifyDeviceList return
            // false.
            if(m_SamplerDevice != null)
            {
                for (int i=0; i<m_InjectorDevice.Count; i++)
                {
                    // On failure the device is removed and i is decremented inside the Remove
                    // call, so the loop's i++ revisits the same index, which now holds the next
                    // device. Example: with three devices and the second failing, i drops from 1
                    // to 0 after removal, then returns to 1 for the former third device.
                    if (m_InjectorDevice[i].CreateCmSymbols(m_SamplerDevice.DdkDevicePointer))
                        DeviceList.Add(m_InjectorDevice[i]);
                    else
                        m_InjectorDevice.Remove(m_InjectorDevice[i--]); // Drop corrupted device in List
                }
            }

            // Columns are registered before inlets, the reverse of their construction order, so
            // DeviceList order follows this method rather than CreateDevicesFromConfig.
            for (int i=0; i<m_ColumnDevice.Count; i++)
            {
                if (m_ColumnDevice[i].CreateCmSymbols(m_MainDevice.DdkDevicePointer))
                    DeviceList.Add(m_ColumnDevice[i]);
                else
                    m_ColumnDevice.Remove(m_ColumnDevice[i--]); // Drop corrupted device in List
            }

            for (int i=0; i<m_InletDevice.Count; i++)
            {
                if (m_InletDevice[i].CreateCmSymbols(m_MainDevice.DdkDevicePointer))
                    DeviceList.Add(m_InletDevice[i]);
                else
                    m_InletDevice.Remove(m_InletDevice[i--]); // Drop corrupted device in List
            }
            #endregion

            // Detectors, Aux EPC, both Aux PCM channel lists and valves follow the same
            // remove-and-revisit pattern, all parented to the main device.
            for (int i=0; i<m_DetectorDevice.Count; i++)
            {
                if (m_DetectorDevice[i].CreateCmSymbols(m_MainDevice.DdkDevicePointer))
                    DeviceList.Add(m_DetectorDevice[i]);
                else
                    m_DetectorDevice.Remove(m_DetectorDevice[i--]); // Drop corrupted device in List
            }

            for (int i=0; i<m_AuxEPCDevice.Count; i++)
            {
                if (m_AuxEPCDevice[i].CreateCmSymbols(m_MainDevice.DdkDevicePointer))
                    DeviceList.Add(m_AuxEPCDevice[i]);
                else
                    m_AuxEPCDevice.Remove(m_AuxEPCDevice[i--]); // Drop corrupted device in List
            }

            for (int i=0; i<m_AuxPCMChannelADevice.Count; i++)
            {
                if (m_AuxPCMChannelADevice[i].CreateCmSymbols(m_MainDevice.DdkDevicePointer))
                    DeviceList.Add(m_AuxPCMChannelADevice[i]);
                else
                    m_AuxPCMChannelADevice.Remove(m_AuxPCMChannelADevice[i--]); // Drop corrupted device in List
            }

            for (int i=0; i<m_AuxPCMChannelBDevice.Count; i++)
            {
                if (m_AuxPCMChannelBDevice[i].CreateCmSymbols(m_MainDevice.DdkDevicePointer))
                    DeviceList.Add(m_AuxPCMChannelBDevice[i]);
                else
                    m_AuxPCMChannelBDevice.Remove(m_AuxPCMChannelBDevice[i--]); // Drop corrupted device in List
            }

            for (int i=0; i<m_ValveDevice.Count; i++)
            {
                if (m_ValveDevice[i].CreateCmSymbols(m_MainDevice.DdkDevicePointer))
                    DeviceList.Add(m_ValveDevice[i]);
                else
                    m_ValveDevice.Remove(m_ValveDevice[i--]); // Drop corrupted device in List
            }
        }

        /// <summary>
        /// Verifies the validity of the configuration, the following rules are required
        ///     1. A main device must be configured.
        ///     2. The injector must be associated to a sampler device.
        /// </summary>
        /// <returns>
        /// Returns true if the configuration is valid.
        /// </returns>
        private bool VerifyDeviceList()
        {
            // Checked against the lists after symbol pruning. Example: one injector config plus a
            // sampler whose symbols failed leaves Count at 1 and m_SamplerDevice null, so the
            // result is false.
            if (m_MainDevice == null)
            {
                return false;
            }
            else if (m_InjectorDevice.Count >= 1 && m_SamplerDevice == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        [System.Diagnostics.Conditional("DEBUG")]
        private void VerifyGCEventUsage()
        {
            foreach (BaseCmSymbol symbol in BaseCmSymbol.CmSymbolList)
            {
            }
        }

        /// <summary>
        /// Call this method after the devices are created.
        /// </summary>
        public void PostDeviceCreationStep()
        {
            // Forwards to the status manager. It is meant to run once devices and symbols exist.
            m_StatusManager.PostDeviceCreationStep();
        }

        /// <summary>
        /// Call this method after the devices are created. EnableNotifications has to be turned on for this to work
        /// </summary>
        public void EnableStatusHandler()
        {
            // Subscribes the status manager to communication. Per the doc comment above,
            // notifications must already be enabled.
            m_StatusManager.SubscribeToCommunication();
        }
        #endregion

        #region IEnumerable<ICmDevice> Members

        /// <summary>
        /// Returns an enumerator that iterates through the devices.
        /// </summary>
        /// <returns>An System.Collections.IEnumerator object that can be used to iterate through the CM devices.</returns>		
        public IEnumerator<ICmDevice> GetEnumerator()
        {
            // Yields only devices registered in DeviceList, not the typed lists.
            return m_DeviceList.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the devices.
        /// </summary>
        /// <returns>An System.Collections.IEnumerator object that can be used to iterate through the CM devices.</returns>		
        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_DeviceList.GetEnumerator();
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before
        /// the <see cref="DeviceManager"/> is reclaimed by garbage collection.
        /// </summary>
        public void Dispose()
        {
            // Repeated calls return here without touching anything.
            if (m_bDisposed)
            {
                return;
            }

            try
            {
                // Detectors are the only devices disposed by this method.
                foreach (DetectorDevice Detector in DetectorDeviceList)
                {
                    Detector.Dispose();
                }

                // The status handler is unhooked before the sequencer thread is stopped and the
                // status manager is disposed.
                m_StatusManager.OnNewSymbolStatus -= OnNewStatus;
                m_Sequencer.stopSequencerThread();
                m_Sequencer = null;
                m_StatusManager.Dispose();
                m_StatusManager = null;
                m_gDeviceManager = null;
            }
            finally
            {
                // Set in finally so that an exception during teardown still marks the object
                // disposed. Later calls and the finalizer then skip the teardown.
                m_bDisposed = true;
                GC.SuppressFinalize(this);
            }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// The payload is converted with as, so an object of another type yields a null Packet that
        /// is still passed on. The sequencer gets the status first, wrapped in a
        /// SequenceStatusTransaction, and then each DeviceList entry in order. Every entry is cast
        /// to CmDevice, so DeviceList may hold only CmDevice instances. The method always returns
        /// true.
        /// </summary>
        private bool OnNewStatus(object NewStatusObject)
        {
            Transaction_HandleGCStatusRequest Packet = NewStatusObject as Transaction_HandleGCStatusRequest;
            if (m_Sequencer != null)
                m_Sequencer.PostTransaction(new SequenceStatusTransaction(Packet));

            foreach (ICmDevice device in DeviceList)
            {
                ((CmDevice)device).OnNewStatus(Packet);
            }

            return true;
        }

        /// <summary>
        /// Raised by the sequencer. The GC method is stored first and every device copies its
        /// values next. GC events are rebuilt only for non-manual runs, and the main device applies
        /// the method last, after all devices and the event list are updated.
        /// </summary>
        private void PrepareMethod(PreflightData Data)
        {
            /// Copy the Method
            GCEventManager.SetGCMethod(Data.GC_Method.GC);

            /// Allow Devices to copy method values
            foreach(ICmDevice device in DeviceList)
            {
                ((CmDevice)device).PrepareMethod(Data);
            }

            /// Update GCEvents
            if (!Data.PreflightEventArguments.RunContext.IsManual)
                GCEventManager.UpdateGCEventsToMethod();
            /// Apply Method and Target
            m_MainDevice.SetGetMethod(Data, Data.PreflightEventArguments.RunContext.IsManual);
        }
        #endregion

        /// <summary>
        /// Helper function to convert a timebase location into an instrument map.
        /// </summary>
        /// <param name="installedOnInstrument">The instrument the device is installed on (FRONT, BACK, ALL).</param>
        /// <returns>The instrument map.</returns>
        public long GetInstrumentMap(TimebaseLocation installedOnInstrument)
        {
            // Reads the maps from the main device config. All combines both with bitwise OR; with
            // front 1 and back 2 it gives 3. Any other location falls back to the front map.
            switch (installedOnInstrument)
            {
                case TimebaseLocation.Front:
                    return m_MainDevice.Config.ExtendedConfiguration.FrontInstrument;
                case TimebaseLocation.Back:
                    return m_MainDevice.Config.ExtendedConfiguration.BackInstrument;
                case TimebaseLocation.All:
                    return m_MainDevice.Config.ExtendedConfiguration.FrontInstrument | m_MainDevice.Config.ExtendedConfiguration.BackInstrument; 
                default:
                    return m_MainDevice.Config.ExtendedConfiguration.FrontInstrument;
            }
        }

        #region IDeviceManager Members

        /// <summary>
        /// Handles the connection established, configures all of the devices.
        /// </summary>
        /// <returns>True if the connection is established.</returns>
        public bool HandleConnectionEstablished()
        {
            // &= does not short-circuit, so every device gets OnConnectionEstablished even after
            // one fails. The result is true only if all of them returned true, and it is true for
            // an empty list.
            bool retVal = true;

            foreach (ICmDevice device in m_DeviceList)
            {
                retVal &= ((CmDevice)device).OnConnectionEstablished();
            }

            return retVal;
        }

        /// <summary>
        /// Stops the gc.
        /// </summary>
        public void StopGC()
        {
            // Both commands are sent only while connected, RunStop first and then PostRunStop.
            if (IsConnected()) // Can't send if not connected
            {
                Transaction_GC_Command stopMachine = new Transaction_GC_Command(Transaction_GC_Command.Type.RunStop);
                stopMachine.SendTransaction();
                // Don't need to know if these fail, we sent the command in rt, it should process
                Transaction_GC_Command postRunMachine = new Transaction_GC_Command(Transaction_GC_Command.Type.PostRunStop);
                postRunMachine.SendTransaction();
            }
        }

        /// <summary>
        /// Determines whether this instance is connected.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </returns>
        public bool IsConnected()
        {
            // Reads the shared Communication instance rather than any state of this manager.
            return Communication.GetCommunication().IsConnected();
        }

        public void AuditMessage(AuditLevel Level, string sMsg)
        {
            // Audit messages go through the main device's DDK device, so this needs a main device
            // that survived symbol creation.
            MainDevice.DdkDevicePointer.AuditMessage(Level, sMsg);
        }

        /// <summary>
        /// Determines whether to use soft start or not.  Used in the
        /// access methods for ramps and oven temperature with we are 
        /// running but not yet fired.
        /// </summary>
        /// <returns></returns>
        public bool UseSoftStart()
        {
            // Delegates entirely to the main device.
            return m_MainDevice.UseSoftStart();
        }

        public void ClearGCEvents()
        {
            GCEventManager.ClearGCEvents();
        }

        #endregion

        public string GetInstrumentName(Mivotor.Torrerix.DDK.InstrumentID instrument)
        {
            // Asks the DDK passed to the constructor.
            return m_DDK.GetInstrumentName(instrument);
        }

        #region IDeviceManager Members


        public bool DualConfiguration
        {
            get
            {
                // Reads the value from the main device, which must exist.
                return MainDevice.DualConfiguration;
            }
        }

        #endregion

        internal void ClearRampTracker()
        {
            // Empties the ramp tracker so identifiers can be claimed again.
            m_usedRamps.Clear();
        }

        internal bool IsRampAlreadyUsed(string reflectString)
        {
            return m_usedRamps.ContainsKey(reflectString);
        }

        internal void AddRampToTracker(string reflectString)
        {
            // Claims a ramp identifier. A second claim of the same string throws rather than being
            // ignored, so callers that must not fail check IsRampAlreadyUsed first.
            if (!m_usedRamps.ContainsKey(reflectString))
                m_usedRamps.Add(reflectString, null);
            else
                throw new Exception("Ramp has been already be used");
        }

        internal bool IsSharingPossible(CompareProgramEventHandlerArgs args)
        {
            // Starts true and stops at the first device reporting that sharing is impossible; with
            // no devices the answer is true. The foreach casts each DeviceList entry to CmDevice.
            bool result = true;

            if (result)
            {
                foreach (CmDevice device in DeviceList)
                {
                    result = result && device.IsSharingPossible(args);
                    if (!result)
                    {
                        break;
                    }
                }
            }
            return result;
        }
    }
}
