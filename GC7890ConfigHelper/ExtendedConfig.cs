/*
 * Typed access to a device's two setting sections: the Extended section of user and driver
 * settings, and the Fixed section of what the GC reports about a module. Every property delegates
 * to the Get and Set methods that ParameterSet provides. Each constructor passes the owning
 * DeviceConfig and the section name, so values land in that device's element. Subclasses add the
 * device-specific members, such as pressure unit, inlet or detector type, and valve type.
 * CreateConfigFromHardware and SetDetectorTypes write them while building a configuration from
 * hardware.
 */
using Agilent.Analytical.WS7890.Client;
using GC7890Client;

namespace GC7890ConfigHelper
{
    /// <summary>
    /// The user's (extended) settings of one device: its name, where it sits, whether it is installed and
    /// the limits the driver gives its symbols, read from and written to the device's Extended section.
    /// Pressures are kept in dyn/cm^2, temperatures in degrees Celsius, flows in ml/min.
    /// </summary>
    public class ExtendedConfig : ParameterSet
    {
        /// <summary>
        /// The section name "Extended" is the only thing that separates this set from the Fixed
        /// sets built on the same owner.
        /// </summary>
        public ExtendedConfig(DeviceConfig owner) : base(owner, "Extended") { }

        /// <summary>
        /// Set to true for every device that CreateConfigFromHardware adds. For the sampler and
        /// tray it is set to the presence the GC reported.
        /// </summary>
        public bool Installed { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        /// Unlike most properties here, this getter passes Front to Get.
        /// </summary>
        public TimebaseLocation InstalledOnInstrument { get { return Get<TimebaseLocation>(TimebaseLocation.Front); } set { Set(value); } }
        public bool BCRInstalled { get { return Get<bool>(); } set { Set(value); } }
        public double ChannelFactor { get { return Get<double>(); } set { Set(value); } }
        /// <summary>
        /// CreateConfigFromHardware sets this to 2i for the detector in slot i, the first of that
        /// detector's two channel numbers.
        /// </summary>
        public int ChannelInfoID { get { return Get<int>(); } set { Set(value); } }
        public double ChannelOffset { get { return Get<double>(); } set { Set(value); } }
        /// <summary>
        /// The detector in slot i refers to channel 2i here and 2i+1 in ChannelRef_1, so slot 2
        /// uses channels 4 and 5.
        /// </summary>
        public int ChannelRef_0 { get { return Get<int>(); } set { Set(value); } }
        public int ChannelRef_1 { get { return Get<int>(); } set { Set(value); } }
        public string ChannelUnit { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Holds a CryoTypeID name, or "NONE" when the GC reports UNKNOWN.
        /// </summary>
        public string CryoType { get { return Get<string>(); } set { Set(value); } }
        public string DepthDriverUnit { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Device names written by CreateConfigFromHardware are "FrontInlet" and "BackInlet",
        /// "GC_1" to "GC_4" for detectors and their channels, and one-based names such as "Column1"
        /// or "AuxPress6" for indexed devices.
        /// </summary>
        public string DeviceName { get { return Get<string>(); } set { Set(value); } }
        public string DwellTimeDriverUnit { get { return Get<string>(); } set { Set(value); } }
        public int GCSide { get { return Get<int>(); } set { Set(value); } }
        public double GuiMaxFlow { get { return Get<double>(); } set { Set(value); } }
        public double GuiMaxFuelMax { get { return Get<double>(); } set { Set(value); } }
        public double GuiMaxFuelMin { get { return Get<double>(); } set { Set(value); } }
        public double GuiMaxMakeupMax { get { return Get<double>(); } set { Set(value); } }
        public double GuiMaxMakeupMin { get { return Get<double>(); } set { Set(value); } }
        public double GuiMaxPressure { get { return Get<double>(); } set { Set(value); } }
        public double GuiMaxTemperatureMax { get { return Get<double>(); } set { Set(value); } }
        public double GuiMaxTemperatureMin { get { return Get<double>(); } set { Set(value); } }
        public double GuiMaxUtilMax { get { return Get<double>(); } set { Set(value); } }
        public double GuiMaxUtilMin { get { return Get<double>(); } set { Set(value); } }
        public double GuiMinFlow { get { return Get<double>(); } set { Set(value); } }
        public double GuiMinPressure { get { return Get<double>(); } set { Set(value); } }
        public double GuiMinTemperatureMax { get { return Get<double>(); } set { Set(value); } }
        public double GuiMinTemperatureMin { get { return Get<double>(); } set { Set(value); } }
        /// <summary>
        /// A zero-based slot for indexed devices. Aux EPC channels use 3*module+channel, so module
        /// 0, channel 1 gives 1.
        /// </summary>
        public int Index { get { return Get<int>(); } set { Set(value); } }
        /// <summary>
        /// Set together with Installed for the tray, both true only when a sampler and its tray are
        /// present.
        /// </summary>
        public bool InstallRequest { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        /// "Front" or "Back" for inlets and injectors. Detectors take the string that
        /// GC789DetectorInfo.LocationStrOf gives for their slot.
        /// </summary>
        public string Location { get { return Get<string>(); } set { Set(value); } }
        public double MaxCryoTimeout { get { return Get<double>(); } set { Set(value); } }
        public double MaxDepthOffset { get { return Get<double>(); } set { Set(value); } }
        public double MaxDiameter { get { return Get<double>(); } set { Set(value); } }
        public double MaxDuration { get { return Get<double>(); } set { Set(value); } }
        public double MaxDwellTime { get { return Get<double>(); } set { Set(value); } }
        public double MaxEquilibrationTime { get { return Get<double>(); } set { Set(value); } }
        public double MaxFilmThickness { get { return Get<double>(); } set { Set(value); } }
        public double MaxFlow { get { return Get<double>(); } set { Set(value); } }
        public double MaxFlowRate { get { return Get<double>(); } set { Set(value); } }
        public double MaxFuel { get { return Get<double>(); } set { Set(value); } }
        public double MaxGasSaverFlow { get { return Get<double>(); } set { Set(value); } }
        public double MaxGasSaverTime { get { return Get<double>(); } set { Set(value); } }
        public int MaxInjectCount { get { return Get<int>(); } set { Set(value); } }
        public int MaxInjectDelay { get { return Get<int>(); } set { Set(value); } }
        public double MaxInjectTime { get { return Get<double>(); } set { Set(value); } }
        public double MaxLength { get { return Get<double>(); } set { Set(value); } }
        public double MaxLitOffset { get { return Get<double>(); } set { Set(value); } }
        public double MaxLoadTime { get { return Get<double>(); } set { Set(value); } }
        public double MaxLoopVolume { get { return Get<double>(); } set { Set(value); } }
        public double MaxMakeup { get { return Get<double>(); } set { Set(value); } }
        public int MaxMultiPosition { get { return Get<int>(); } set { Set(value); } }
        public double MaxPressure { get { return Get<double>(); } set { Set(value); } }
        public double MaxPressureRate { get { return Get<double>(); } set { Set(value); } }
        public double MaxPulseTime { get { return Get<double>(); } set { Set(value); } }
        public double MaxPurgeFlow { get { return Get<double>(); } set { Set(value); } }
        public double MaxPurgeTime { get { return Get<double>(); } set { Set(value); } }
        public int MaxRepetition { get { return Get<int>(); } set { Set(value); } }
        public double MaxSamplingEnd { get { return Get<double>(); } set { Set(value); } }
        public double MaxSeptumPurgeFlow { get { return Get<double>(); } set { Set(value); } }
        public double MaxSplitRatio { get { return Get<double>(); } set { Set(value); } }
        public double MaxSwitchingTime { get { return Get<double>(); } set { Set(value); } }
        public double MaxTemp { get { return Get<double>(); } set { Set(value); } }
        /// <summary>
        /// Written from the oven's reported maximum only when that value is positive, so a template
        /// value survives a report of 0.
        /// </summary>
        public double MaxTemperature { get { return Get<double>(); } set { Set(value); } }
        public double MaxTemperatureRate { get { return Get<double>(); } set { Set(value); } }
        public double MaxUtil { get { return Get<double>(); } set { Set(value); } }
        public double MaxVentEndTime { get { return Get<double>(); } set { Set(value); } }
        public double MaxVentFlow { get { return Get<double>(); } set { Set(value); } }
        public double MaxVentPressure { get { return Get<double>(); } set { Set(value); } }
        public int MaxViscosityDelay { get { return Get<int>(); } set { Set(value); } }
        public int MinBeadVoltage { get { return Get<int>(); } set { Set(value); } }
        public double MinCO2Cryo { get { return Get<double>(); } set { Set(value); } }
        public double MinCryoTimeout { get { return Get<double>(); } set { Set(value); } }
        public double MinDepthOffset { get { return Get<double>(); } set { Set(value); } }
        public double MinDiameter { get { return Get<double>(); } set { Set(value); } }
        public double MinDuration { get { return Get<double>(); } set { Set(value); } }
        public double MinDwellTime { get { return Get<double>(); } set { Set(value); } }
        public double MinEquilibrationTime { get { return Get<double>(); } set { Set(value); } }
        public double MinFilmThickness { get { return Get<double>(); } set { Set(value); } }
        public double MinFlow { get { return Get<double>(); } set { Set(value); } }
        public double MinFuel { get { return Get<double>(); } set { Set(value); } }
        public double MinGasSaverFlow { get { return Get<double>(); } set { Set(value); } }
        public double MinGasSaverTime { get { return Get<double>(); } set { Set(value); } }
        public int MinInjectCount { get { return Get<int>(); } set { Set(value); } }
        public int MinInjectDelay { get { return Get<int>(); } set { Set(value); } }
        public double MinInjectTime { get { return Get<double>(); } set { Set(value); } }
        public double MinLength { get { return Get<double>(); } set { Set(value); } }
        public double MinLitOffset { get { return Get<double>(); } set { Set(value); } }
        public double MinLoadTime { get { return Get<double>(); } set { Set(value); } }
        public double MinLoopVolume { get { return Get<double>(); } set { Set(value); } }
        public double MinMakeup { get { return Get<double>(); } set { Set(value); } }
        public int MinMultiPosition { get { return Get<int>(); } set { Set(value); } }
        public double MinN2Cryo { get { return Get<double>(); } set { Set(value); } }
        public double MinNoneCryo { get { return Get<double>(); } set { Set(value); } }
        public double MinPressure { get { return Get<double>(); } set { Set(value); } }
        public double MinPulseTime { get { return Get<double>(); } set { Set(value); } }
        public double MinPurgeFlow { get { return Get<double>(); } set { Set(value); } }
        public double MinPurgeTime { get { return Get<double>(); } set { Set(value); } }
        public int MinRepetition { get { return Get<int>(); } set { Set(value); } }
        public double MinSamplingEnd { get { return Get<double>(); } set { Set(value); } }
        public double MinSeptumPurgeFlow { get { return Get<double>(); } set { Set(value); } }
        public double MinSplitRatio { get { return Get<double>(); } set { Set(value); } }
        public double MinSwitchingTime { get { return Get<double>(); } set { Set(value); } }
        public double MinTemp { get { return Get<double>(); } set { Set(value); } }
        public double MinTemperature { get { return Get<double>(); } set { Set(value); } }
        public double MinUtil { get { return Get<double>(); } set { Set(value); } }
        public double MinVentEndTime { get { return Get<double>(); } set { Set(value); } }
        public double MinVentFlow { get { return Get<double>(); } set { Set(value); } }
        public double MinVentPressure { get { return Get<double>(); } set { Set(value); } }
        public int MinViscosityDelay { get { return Get<int>(); } set { Set(value); } }
        /// <summary>
        /// Receives the model string reported by the sampler controller, tray or injector. For an
        /// absent tray it is cleared to "".
        /// </summary>
        public string Model { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// For a detector channel this is 10000 plus its ChannelInfoID, so id 6 gives port 10006.
        /// </summary>
        public int Port { get { return Get<int>(); } set { Set(value); } }
        /// <summary>
        /// Copied from the tray report only when a tray is present; otherwise it is left as it was.
        /// </summary>
        public int Positions { get { return Get<int>(); } set { Set(value); } }
        /// <summary>
        /// Overwritten only when the injector reports a positive count.
        /// </summary>
        public int TurretMaxSamples { get { return Get<int>(); } set { Set(value); } }
        public string ViscosityDelayDriverUnit { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>The main device's settings: the GC's address, the virtual mode, the signal sink and the instruments of its halves.</summary>
    public class MainDeviceExtendedConfig : ExtendedConfig
    {
        /// <summary>
        /// Only the main device's wrapper builds this subclass, so the members below exist on no
        /// other device.
        /// </summary>
        public MainDeviceExtendedConfig(DeviceConfig owner) : base(owner) { }

        public string IP { get { return Get<string>(); } set { Set(value); } }
        public bool DemoMode { get { return Get<bool>(); } set { Set(value); } }
        public string DemoFilename { get { return Get<string>(); } set { Set(value); } }
        public string SignalSinkIP { get { return Get<string>(); } set { Set(value); } }
        public int FrontInstrument { get { return Get<int>(); } set { Set(value); } }
        public int BackInstrument { get { return Get<int>(); } set { Set(value); } }
        /// <summary>
        /// Passes "psi" to Get, matching the unit CreateConfigFromHardware writes for any pressure
        /// unit other than kPa or bar.
        /// </summary>
        public string PressureUnit { get { return Get<string>("psi"); } set { Set(value); } }
        public bool EnableFlexibleDualControl { get { return Get<bool>(); } set { Set(value); } }
        public int DualTimeout { get { return Get<int>(); } set { Set(value); } }
    }

    /// <summary>An inlet's settings; its type is the name of a supported inlet (a DeviceTypeID name).</summary>
    public class InletExtendedConfig : ExtendedConfig
    {
        /// <summary>
        /// The inlet type is kept as a string, unlike the detector's enum. It is the DeviceTypeID
        /// name of the reported inlet, for example "SS" in the DeviceConfig summary.
        /// </summary>
        public InletExtendedConfig(DeviceConfig owner) : base(owner) { }

        public string TypeID { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>A detector's settings; its type is a DeviceTypeID.</summary>
    public class DetectorExtendedConfig : ExtendedConfig
    {
        public DetectorExtendedConfig(DeviceConfig owner) : base(owner) { }

        /// <summary>
        /// Holds the driver's plain type, such as FID, after CreateConfigFromHardware.
        /// SetDetectorTypes(true) changes it to the _EPC name when the EPC part is installed, and
        /// SetDetectorTypes(false) strips that suffix again.
        /// </summary>
        public DeviceTypeID TypeID { get { return Get<DeviceTypeID>(); } set { Set(value); } }
    }

    /// <summary>A valve's settings; its type is a ValveType.</summary>
    public class ValveExtendedConfig : ExtendedConfig
    {
        public ValveExtendedConfig(DeviceConfig owner) : base(owner) { }

        /// <summary>
        /// Only valve types other than UNKNOWN and NONE are written here by
        /// CreateConfigFromHardware.
        /// </summary>
        public ValveType Type { get { return Get<ValveType>(); } set { Set(value); } }
    }

    /// <summary>What the GC reports of a module itself (the Fixed section): whether it is configured, its model.</summary>
    public class StandardFixedConfig : ParameterSet
    {
        /// <summary>
        /// Same owner as the Extended set but the section name "Fixed", so both sections of one
        /// device are reached through one wrapper.
        /// </summary>
        public StandardFixedConfig(DeviceConfig owner) : base(owner, "Fixed") { }

        /// <summary>
        /// CreateConfigFromHardware sets this to true for every module it adds, and to the reported
        /// presence for the sampler's tray.
        /// </summary>
        public bool ConfiguredForGC { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        /// For the sampler controller and tray this is set to the same model string as the Extended
        /// section.
        /// </summary>
        public string Model { get { return Get<string>(); } set { Set(value); } }
    }

    /// <summary>A module's fixed configuration with its device type.</summary>
    public class Standard2FixedConfig : StandardFixedConfig
    {
        public Standard2FixedConfig(DeviceConfig owner) : base(owner) { }

        /// <summary>
        /// For detectors this keeps the full reported type, _EPC included, while the Extended
        /// TypeID holds the stripped name.
        /// </summary>
        public DeviceTypeID TypeID { get { return Get<DeviceTypeID>(); } set { Set(value); } }
    }

    /// <summary>An injector's fixed configuration: syringe stops, mounted and aligned.</summary>
    public class InjectorFixedConfig : StandardFixedConfig
    {
        public InjectorFixedConfig(DeviceConfig owner) : base(owner) { }

        public NumberOfStops NumberOfSampleStops { get { return Get<NumberOfStops>(); } set { Set(value); } }
        /// <summary>
        /// Set to true for each injector that CreateConfigFromHardware adds.
        /// </summary>
        public bool Mounted { get { return Get<bool>(); } set { Set(value); } }
        public bool Aligned { get { return Get<bool>(); } set { Set(value); } }
    }

    /// <summary>A tray's fixed configuration: whether a bar code reader is present.</summary>
    public class TrayFixedConfig : StandardFixedConfig
    {
        public TrayFixedConfig(DeviceConfig owner) : base(owner) { }

        /// <summary>
        /// Not set by CreateConfigFromHardware, so it keeps whatever the tray template holds.
        /// </summary>
        public bool BCRPresent { get { return Get<bool>(); } set { Set(value); } }
    }
}
