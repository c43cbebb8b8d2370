/*
 * Creates and registers the CDM device's symbols through the DDK Property helpers, gives each one
 * an audit level from three private constants, and seeds some of them with starting values from
 * the constructor arguments and the config. Other code reaches the symbols through public getters
 * and updates their values; the setters are private, so only the constructor assigns them. The
 * constructor has one ordering rule: TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange
 * must hold its config value before TagsReadWriteWhileRunningInjectionsEnabled reads it to set its
 * own Writeable flag. Many int symbols are created together with a string symbol whose name ends
 * in Binary.
 */
using System;
using static CmHelpers.UnitConversion;
using static Mivotor.Torrerix.DDK.IC.CDM.Command.RFID;
using Mivotor.Torrerix.DDK.IC.CDM.Config;
using Mivotor.Torrerix.DDK.IC.CDM.Properties;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.IC.CommonV2;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    internal class CDMDeviceSymbols
    {
        /// <summary>
        /// Kept private and never exposed. Its value is set once from isDriverShared and no shown
        /// code updates it after construction.
        /// </summary>
        private readonly IIntProperty m_InstrumentsShared;

        #region Read-only symbols
        /// <summary>
        /// Seeded from config. Its value decides whether TagsReadWriteWhileRunningInjectionsEnabled
        /// is writeable.
        /// </summary>
        public IIntProperty TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange { get; private set; }
        public IIntProperty TagsReadWriteWhileRunningInjectionsEnabled { get; private set; }
        /// <summary>
        /// Created with no help id and no starting value, so it stays unset until other code
        /// updates it.
        /// </summary>
        public IIntProperty IsRunningInjections { get; private set; }
        public IStringProperty RfidModuleVersion { get; private set; }
        public IStringProperty RfidModuleSerialNumber { get; private set; }
        public IIntProperty RfidOption { get; private set; }
        public IIntProperty RfidRegion { get; private set; }
        public IIntProperty RfidAntenna { get; private set; }
        public IIntProperty RfidAntennaTune { get; private set; }
        /// <summary>
        /// Registered under the symbol name "RfidReadyState". The name "RfidReady" belongs to
        /// RfidReadyStatesCombination instead.
        /// </summary>
        public IIntProperty RfidReady { get; private set; }
        public IStringProperty RfidReadyStates { get; private set; }
        /// <summary>
        /// Used for export so that the symbols in instrument method can be whichever the user's driver selection is.
        /// </summary>
        public IStringProperty RfidReadyStatesCombination { get; private set; }
        public IIntProperty RfidDisabled { get; private set; }
        /// <summary>
        /// Starts at CDMDevice.RfidReadWriteProgressMax, not at zero.
        /// </summary>
        public IIntProperty RfidReadWriteProgress { get; private set; }
        /// <summary>
        /// This is to satisfy the singlebarprogress channel control which is restrained by the physUnitEnum to be percentage.
        /// </summary>
        public IDoubleProperty RfidReadWriteProgressPercent { get; private set; }
        public IIntProperty RfidIsScanning { get; private set; }
        public IIntProperty RfidScanUserData { get; private set; }
        /// <summary>
        /// Like the other Tags int symbols, this one is created without a starting value.
        /// </summary>
        public IIntProperty TagsUserDataStale { get; private set; }
        public IStringProperty TagsUserDataStaleBinary { get; private set; }
        public IIntProperty TagsReadStatus { get; private set; }
        public IStringProperty TagsReadStatusBinary { get; private set; }
        public IIntProperty TagsWriteStatus { get; private set; }
        public IStringProperty TagsWriteStatusBinary { get; private set; }
        public IIntProperty BoardCpuAssemblyVersion { get; private set; }
        /// <summary>
        /// The four board voltage symbols have no physical unit, an open double range and 3 decimal
        /// places.
        /// </summary>
        public IDoubleProperty BoardVoltage_1_2 { get; private set; }
        public IDoubleProperty BoardVoltage_1_5 { get; private set; }
        public IDoubleProperty BoardVoltage_5 { get; private set; }
        public IDoubleProperty BoardVoltage_3_3 { get; private set; }
        public IStringProperty FirmwareDateTime { get; private set; }
        /// <summary>
        /// Registered with the uppercase symbol name "FirmwareDateTimeUTC".
        /// </summary>
        public IStringProperty FirmwareDateTimeUtc { get; private set; }
        public IIntProperty FlowPathsApproved { get; private set; }
        public IStringProperty FlowPathsApprovedBinary { get; private set; }
        public IIntProperty FlowPathsApprovedFW { get; private set; }
        public IStringProperty FlowPathsApprovedFWBinary { get; private set; }
        public IIntProperty FlowPathsActive { get; private set; }
        public IStringProperty FlowPathsActiveBinary { get; private set; }
        public IIntProperty FlowPathsTriggerInjectionVolume { get; private set; }
        public IStringProperty FlowPathsTriggerInjectionVolumeBinary { get; private set; }
        /// <summary>
        /// This string and its LastSetDate partner are plain 300-character strings with no help id.
        /// </summary>
        public IStringProperty FlowPathsTriggerInjectionVolumeBinaryLastSet { get; private set; }
        public IStringProperty FlowPathsTriggerInjectionVolumeBinaryLastSetDate { get; private set; }
        public IIntProperty FlowPathsTriggerStartMeasurements { get; private set; }
        public IStringProperty FlowPathsTriggerStartMeasurementsBinary { get; private set; }

        #endregion


        #region Writeable symbols

        /// <summary>
        /// Registered under the symbol name "ConsumablesGroups", not ConsumablesGroupsXml, with a
        /// length cap of ConsumablesGroupsXmlMaxLength.
        /// </summary>
        public IStringProperty ConsumablesGroupsXml { get; private set; }

        #endregion


        /// <summary>
        /// Three audit levels are shared by every instance. Only RfidRegion and
        /// RfidReadWriteProgressPercent use FrequentAuditLevel, and only the two
        /// TagsReadWriteWhileRunningInjections symbols use SettingAuditLevel; every other symbol
        /// uses InternalAuditLevel.
        /// </summary>
        private static readonly AuditLevel InternalAuditLevel = unchecked((AuditLevel)(-64));
        private static readonly AuditLevel FrequentAuditLevel = unchecked((AuditLevel)(-48));
        private static readonly AuditLevel SettingAuditLevel = unchecked((AuditLevel)(-16));

        /// <summary>
        /// Public so that code outside this class can check a consumables XML string against the
        /// same cap the symbol was created with.
        /// </summary>
        public static readonly int ConsumablesGroupsXmlMaxLength = 32700;
        /// <summary>
        /// Exposes the level given to ConsumablesGroupsXml so other code can use the same value.
        /// </summary>
        public static readonly AuditLevel ConsumablesGroupsXmlAuditLevel = InternalAuditLevel;

        /// <summary>
        /// Each reference argument is validated before any symbol is created, so a null argument
        /// throws before any symbol is registered on the device. isDriverShared is a plain bool and
        /// needs no check.
        /// </summary>
        public CDMDeviceSymbols(IDDK ddk, IDevice device, ConfigCDM config, bool isDriverShared)
        {
            if (ddk == null)
                throw new ArgumentNullException("ddk");
            if (device == null)
                throw new ArgumentNullException("device");
            if (config == null)
                throw new ArgumentNullException("config");


            // Property.GetBoolNumber turns the bool into the numeric form that Update takes on an
            // int property.
            m_InstrumentsShared = Property.CreateBool(ddk, device, "InstrumentsShared", HelpId.InstrumentsShared);
            m_InstrumentsShared.AuditLevel = InternalAuditLevel;
            m_InstrumentsShared.Update(Property.GetBoolNumber(isDriverShared));

            // This symbol must be updated before the next symbol's Writeable is computed, because
            // that computation reads this symbol's Value.
            TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange = Property.CreateBool(ddk, device, "TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange", HelpId.TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange);
            TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange.AuditLevel = SettingAuditLevel;
            TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange.Update(Property.GetBoolNumber(config.TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange));
            TagsReadWriteWhileRunningInjectionsEnabled = Property.CreateBool(ddk, device, "TagsReadWriteWhileRunningInjectionsEnabled", HelpId.TagsReadWriteWhileRunningInjectionsEnabled);
            TagsReadWriteWhileRunningInjectionsEnabled.AuditLevel = SettingAuditLevel;
            // If Value is null, GetValueOrDefault gives 0 before Property.GetBool converts it.
            // When the config disallows user change, the symbol therefore ends up read-only.
            TagsReadWriteWhileRunningInjectionsEnabled.Writeable = Property.GetBool(TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange.Value.GetValueOrDefault());
            // Always starts as false, whatever the config says. Only the AllowUserChange flag
            // comes from config.
            TagsReadWriteWhileRunningInjectionsEnabled.Update(Property.GetBoolNumber(false));


            IsRunningInjections = Property.CreateBool(ddk, device, "IsRunningInjections", null);
            IsRunningInjections.AuditLevel = InternalAuditLevel;

            // The module version and serial number strings are capped at 300 characters, the same
            // cap most string symbols here use.
            RfidModuleVersion = Property.CreateString(ddk, device, "RfidModuleVersion", null, 300);
            RfidModuleVersion.AuditLevel = InternalAuditLevel;
            RfidModuleSerialNumber = Property.CreateString(ddk, device, "RfidModuleSerialNumber", null, 300);
            RfidModuleSerialNumber.AuditLevel = InternalAuditLevel;

            // Each enum symbol is created with its enum type and a named member of that enum:
            // Zone_1 for the region, Auto for the antenna and Idle for the tune state.
            RfidRegion = Property.CreateEnum<RegionParam>(ddk, device, "RfidRegion", RegionParam.Zone_1, HelpId.RfidRegion);
            RfidRegion.AuditLevel = FrequentAuditLevel;
            RfidAntenna = Property.CreateEnum<AntennaParam>(ddk, device, "RfidAntenna", AntennaParam.Auto, HelpId.RfidAntenna);
            RfidAntenna.AuditLevel = InternalAuditLevel;

            RfidAntennaTune = Property.CreateEnum<AntennaTuneParam>(ddk, device, "RfidAntennaTune", AntennaTuneParam.Idle, HelpId.RfidAntennaTune);
            RfidAntennaTune.AuditLevel = InternalAuditLevel;

            // This is created through the device rather than Property.CreateBool so that it can
            // carry its own names for the false and true states.
            RfidOption = device.CreateBooleanProperty("RfidOption", HelpId.RfidOption, "Not_Communicating_With_RFID", "Communicating_With_RFID");
            RfidOption.AuditLevel = InternalAuditLevel;
            // Starts as communicating, and RfidDisabled below starts as false. Other code flips
            // them when the RFID state changes.
            RfidOption.Update(Property.GetBoolNumber(true));
            RfidDisabled = Property.CreateBool(ddk, device, "RfidDisabled", HelpId.RfidDisabled);
            RfidDisabled.AuditLevel = InternalAuditLevel;
            RfidDisabled.Update(Property.GetBoolNumber(false));

            // For the method editor, because it becomes complicated when using an unexpected ready state (dependent on argument),
            // so use the RfidReadyStates to show the actual state of all antennas, then use RfidReady to overwrite what was determined
            // to be the state.
            RfidReady = Property.CreateInt(ddk, device, "RfidReadyState", HelpId.RfidReady); // only internal tracking
            RfidReady.AuditLevel = InternalAuditLevel;
            // Shares HelpId.RfidReady with RfidReady but carries the per-antenna string under the
            // name "RfidReadyStates".
            RfidReadyStates = Property.CreateString(ddk, device, "RfidReadyStates", HelpId.RfidReady, 300);
            RfidReadyStates.AuditLevel = InternalAuditLevel;
            // The exported "RfidReady" symbol is this string, not the int property of that name,
            // so methods see the combined state.
            RfidReadyStatesCombination = Property.CreateString(ddk, device, "RfidReady", null, 300);
            RfidReadyStatesCombination.AuditLevel = InternalAuditLevel;

            RfidReadWriteProgress = Property.CreateInt(ddk, device, "RfidReadWriteProgress", HelpId.RfidReadWriteProgress);
            RfidReadWriteProgress.AuditLevel = InternalAuditLevel;
            // Together with the percent symbol starting at 100.0, this makes both progress symbols
            // start out reporting a finished transfer rather than an empty one.
            RfidReadWriteProgress.Update(CDMDevice.RfidReadWriteProgressMax);

            // this is only used by the injectionhook
            RfidReadWriteProgressPercent = Property.CreateDouble(ddk, device, "RfidReadWriteProgressPercent", PhysUnitEnum.PC, HelpId.RfidReadWriteProgressPercent, double.MinValue, double.MaxValue, 3);
            RfidReadWriteProgressPercent.AuditLevel = FrequentAuditLevel;
            RfidReadWriteProgressPercent.Update(100.0);

            // Registered as "IsScanning" with HelpId.IsScanningProductData, so its symbol name
            // does not match the property name.
            RfidIsScanning = Property.CreateBool(ddk, device, "IsScanning", HelpId.IsScanningProductData); // only internal tracking
            RfidIsScanning.AuditLevel = InternalAuditLevel;
            // Starts in the Ready member of CDMDevice.RfidScanUserDataState.
            RfidScanUserData = Property.CreateEnum<CDMDevice.RfidScanUserDataState>(ddk, device, "RfidScanUserData", CDMDevice.RfidScanUserDataState.Ready, HelpId.RfidScanUserData);
            RfidScanUserData.AuditLevel = InternalAuditLevel;


            // No help id and no starting value. The Binary string beside it is also left empty.
            TagsUserDataStale = Property.CreateInt(ddk, device, "TagsUserDataStale", null);
            TagsUserDataStale.AuditLevel = InternalAuditLevel;
            TagsUserDataStaleBinary = Property.CreateString(ddk, device, "TagsUserDataStaleBinary", null, 300);
            TagsUserDataStaleBinary.AuditLevel = InternalAuditLevel;

            // The read and write status ints have help ids, while their Binary strings do not.
            TagsReadStatus = Property.CreateInt(ddk, device, "TagsReadStatus", HelpId.TagsReadStatus);
            TagsReadStatus.AuditLevel = InternalAuditLevel;
            TagsReadStatusBinary = Property.CreateString(ddk, device, "TagsReadStatusBinary", null, 300);
            TagsReadStatusBinary.AuditLevel = InternalAuditLevel;
            TagsWriteStatus = Property.CreateInt(ddk, device, "TagsWriteStatus", HelpId.TagsWriteStatus);
            TagsWriteStatus.AuditLevel = InternalAuditLevel;
            TagsWriteStatusBinary = Property.CreateString(ddk, device, "TagsWriteStatusBinary", null, 300);
            TagsWriteStatusBinary.AuditLevel = InternalAuditLevel;

            // Created without a starting value, like the voltage symbols that follow.
            BoardCpuAssemblyVersion = Property.CreateInt(ddk, device, "BoardCpuAssemblyVersion", null);
            BoardCpuAssemblyVersion.AuditLevel = InternalAuditLevel;
            BoardVoltage_1_2 = Property.CreateDouble(ddk, device, "BoardVoltage_1_2", null, HelpId.BoardVoltage_1_2, double.MinValue, double.MaxValue, 3);
            BoardVoltage_1_2.AuditLevel = InternalAuditLevel;
            BoardVoltage_1_5 = Property.CreateDouble(ddk, device, "BoardVoltage_1_5", null, HelpId.BoardVoltage_1_5, double.MinValue, double.MaxValue, 3);
            BoardVoltage_1_5.AuditLevel = InternalAuditLevel;
            BoardVoltage_5 = Property.CreateDouble(ddk, device, "BoardVoltage_5", null, HelpId.BoardVoltage_5, double.MinValue, double.MaxValue, 3);
            BoardVoltage_5.AuditLevel = InternalAuditLevel;
            BoardVoltage_3_3 = Property.CreateDouble(ddk, device, "BoardVoltage_3_3", null, HelpId.BoardVoltage_3_3, double.MinValue, double.MaxValue, 3);
            BoardVoltage_3_3.AuditLevel = InternalAuditLevel;

            // Both firmware time strings start unset and are capped at 300 characters.
            FirmwareDateTime = Property.CreateString(ddk, device, "FirmwareDateTime", null, 300);
            FirmwareDateTime.AuditLevel = InternalAuditLevel;
            FirmwareDateTimeUtc = Property.CreateString(ddk, device, "FirmwareDateTimeUTC", null, 300);
            FirmwareDateTimeUtc.AuditLevel = InternalAuditLevel;

            // The approved, approved FW and active flow path symbols each pair an int with a
            // Binary string, and none of them is seeded here.
            FlowPathsApproved = Property.CreateInt(ddk, device, "FlowPathsApproved", null);
            FlowPathsApproved.AuditLevel = InternalAuditLevel;
            FlowPathsApprovedBinary = Property.CreateString(ddk, device, "FlowPathsApprovedBinary", null, 300);
            FlowPathsApprovedBinary.AuditLevel = InternalAuditLevel;

            FlowPathsApprovedFW = Property.CreateInt(ddk, device, "FlowPathsApprovedFW", null);
            FlowPathsApprovedFW.AuditLevel = InternalAuditLevel;
            FlowPathsApprovedFWBinary = Property.CreateString(ddk, device, "FlowPathsApprovedFWBinary", null, 300);
            FlowPathsApprovedFWBinary.AuditLevel = InternalAuditLevel;

            FlowPathsActive = Property.CreateInt(ddk, device, "FlowPathsActive", null);
            FlowPathsActive.AuditLevel = InternalAuditLevel;
            FlowPathsActiveBinary = Property.CreateString(ddk, device, "FlowPathsActiveBinary", null, 300);
            FlowPathsActiveBinary.AuditLevel = InternalAuditLevel;

            // Together with its Binary string and the two LastSet strings below, this forms the
            // injection volume trigger group.
            FlowPathsTriggerInjectionVolume = Property.CreateInt(ddk, device, "FlowPathsTriggerInjectionVolume", null);
            FlowPathsTriggerInjectionVolume.AuditLevel = InternalAuditLevel;
            FlowPathsTriggerInjectionVolumeBinary = Property.CreateString(ddk, device, "FlowPathsTriggerInjectionVolumeBinary", null, 300);
            FlowPathsTriggerInjectionVolumeBinary.AuditLevel = InternalAuditLevel;

            FlowPathsTriggerInjectionVolumeBinaryLastSet = Property.CreateString(ddk, device, "FlowPathsTriggerInjectionVolumeBinaryLastSet", null, 300);
            FlowPathsTriggerInjectionVolumeBinaryLastSet.AuditLevel = InternalAuditLevel;
            FlowPathsTriggerInjectionVolumeBinaryLastSetDate = Property.CreateString(ddk, device, "FlowPathsTriggerInjectionVolumeBinaryLastSetDate", null, 300);
            FlowPathsTriggerInjectionVolumeBinaryLastSetDate.AuditLevel = InternalAuditLevel;

            // This is the last int/Binary pair and, like the rest, is created without a value.
            FlowPathsTriggerStartMeasurements = Property.CreateInt(ddk, device, "FlowPathsTriggerStartMeasurements", null);
            FlowPathsTriggerStartMeasurements.AuditLevel = InternalAuditLevel;
            FlowPathsTriggerStartMeasurementsBinary = Property.CreateString(ddk, device, "FlowPathsTriggerStartMeasurementsBinary", null, 300);
            FlowPathsTriggerStartMeasurementsBinary.AuditLevel = InternalAuditLevel;

            // Use symbol rather than SetGetCommand pair because this will need to be persisted between IC module sessions.
            ConsumablesGroupsXml = Property.CreateString(ddk, device, "ConsumablesGroups", HelpId.ConsumablesGroups, ConsumablesGroupsXmlMaxLength);
            // Uses the public static level so outside code that reads
            // ConsumablesGroupsXmlAuditLevel sees the same value this symbol has.
            ConsumablesGroupsXml.AuditLevel = ConsumablesGroupsXmlAuditLevel;
        }
    }
}
