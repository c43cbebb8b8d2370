/*
 * Mirrors one RFID-tagged consumable as a device structure of properties, and keeps them in step
 * with the tag the consumable is bound to. The constructor builds the structure: one set of
 * properties for every type, plus extra ones that depend on the ConsumableType. It also registers
 * a TrackEnable command, whose preflight and run handlers parse the same parameters. Update(tag)
 * copies identity and status from the tag. When the tag reports its user data as read,
 * UpdateUserData decodes the tag's raw byte array at type-specific offsets into the properties.
 * Weekly records are staged in a shared WeeklyData buffer. Invalid dates are pushed to the end,
 * the circular part is sorted by date, and only then are the weekly properties published.
 * ClearData and ClearUserData reset the properties, skipping any that the type never created.
 */
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.CommonV2;
using static Mivotor.Torrerix.DDK.IC.CDM.Command.RFID.Tag;
using Mivotor.Torrerix.Symbols;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Mivotor.Torrerix.DDK.IC.CDM.Properties;
using CommonHelpId = Mivotor.Torrerix.DDK.IC.Common.Properties.HelpId;
using CommonResources = Mivotor.Torrerix.DDK.IC.Common.Properties.Resources;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    /// <summary>
    /// One instance stands for one consumable slot, named by type and index. Almost all of its
    /// state lives in the device properties created in the constructor, not in plain fields, so
    /// reading a value means reading a property.
    /// </summary>
    internal class Consumable
    {
        #region Private Data

        /// <summary>
        /// Placeholder shown in every QAR peak name property. It is written when the property is
        /// created, when user data is cleared, and before each refill from QAR.GetPeaks.
        /// </summary>
        private static readonly string s_NotApplicable = "n.a.";
        /// <summary>
        /// Per-type counts. Every one of the six ConsumableType members has an entry, so a lookup
        /// with any defined member succeeds.
        /// </summary>
        public static readonly Dictionary<ConsumableType, int> TypeCount = new Dictionary<ConsumableType, int>()
        {
            {ConsumableType.Separator, 8},
            {ConsumableType.Guard, 8},
            {ConsumableType.Concentrator, 8},
            {ConsumableType.Trap, 5},
            {ConsumableType.CRS, 5},
            {ConsumableType.BRILETEC, 5}
        };

        private readonly ICDMDriver m_Driver;
        private readonly IAudit m_Audit;
        private readonly IDDK m_DDK;
        private readonly IDevice m_Device;
        /// <summary>
        /// Used only when parsing the TrackEnable command, to turn the given instrument name into a
        /// known instrument and its canonical name.
        /// </summary>
        private readonly Instruments m_Instruments;
        /// <summary>
        /// Looked up by TagIndex when the TrackEnable command runs. The constructor rejects an
        /// empty collection.
        /// </summary>
        private readonly RfidTags m_Tags;

        /// <summary>
        /// Built with a null second argument. In this class it is used only to resolve a
        /// temperature compartment by instrument and name during command parsing.
        /// </summary>
        private readonly DeviceProperty m_DeviceProperty;

        /// <summary>
        /// Type name plus one-based index. For example, Guard with consumableIndex 0 gives
        /// "Guard_1".
        /// </summary>
        private readonly string m_Name;
        /// <summary>
        /// "Consumable_" plus m_Name. It names the structure, prefixes the command names, and is
        /// pushed into each tag on update.
        /// </summary>
        private readonly string m_ConsumableNamePrefix;
        /// <summary>
        /// Zero-based tag index, or null while the consumable has no tag. Assign it through the
        /// TagIndex setter so that the TagNumber property stays in step.
        /// </summary>
        private int? m_TagIndex;

        private readonly IStringProperty m_TagNumber;
        /// <summary>
        /// Owns every property this class creates. Its DefaultGetProperty is the product type.
        /// </summary>
        private readonly IStruct m_Structure;
        /// <summary>
        /// Set to true by Update after each refresh from a tag. This class never clears it, so any
        /// reset is left to callers through the public setter.
        /// </summary>
        private bool m_IsUpdated;

        /// <summary>
        /// The QAR lists are filled only by CreateQarProperties, which runs for Separator alone.
        /// For every other type they stay empty, so the ForEach calls on them do nothing. The
        /// decoders address indices up to 10, so filling them relies on QarValueCount being at
        /// least 11.
        /// </summary>
        private readonly List<IDoubleProperty> m_QarRetentionTimes =
            new List<IDoubleProperty>(RfidBlockDataConstants.QarValueCount);

        /// <summary>
        /// The 20-bit QAR efficiencies. Indices 0 to 9 are filled in pairs and index 10 comes from
        /// the combined efficiency/asymmetry word.
        /// </summary>
        private readonly List<IIntProperty> m_QarEfficiencies =
            new List<IIntProperty>(RfidBlockDataConstants.QarValueCount);

        /// <summary>
        /// The QAR asymmetries, stored in hundredths. Index 0 comes from the combined word and the
        /// others come from pair, single and cross-block decoders.
        /// </summary>
        private readonly List<IDoubleProperty> m_QarAsymmetries =
            new List<IDoubleProperty>(RfidBlockDataConstants.QarValueCount);

        private readonly List<IDoubleProperty> m_QarResolutions =
            new List<IDoubleProperty>(RfidBlockDataConstants.QarValueCount);

        /// <summary>
        /// The peak names, reset to s_NotApplicable before each refill so that stale names never
        /// survive a shorter peak list.
        /// </summary>
        private readonly List<IStringProperty> m_QarPeakNames =
            new List<IStringProperty>(RfidBlockDataConstants.QarValueCount);

        //consumable info properties
        private readonly ConsumableType m_ConsumableType;
        /// <summary>
        /// Stored as an int flag and read back through Property.GetBool. A missing value reads as
        /// the default of 0.
        /// </summary>
        private readonly IIntProperty m_IsDetected;
        private readonly IIntProperty m_IsTracked;
        /// <summary>
        /// Always written together with m_IsUserDataNotRead, which holds the inverse, so the two
        /// never disagree.
        /// </summary>
        private readonly IIntProperty m_IsUserDataRead;
        private readonly IIntProperty m_IsUserDataNotRead;
        private readonly IStringProperty m_ProductId;
        private readonly IStringProperty m_ProductType;
        private readonly IStringProperty m_ProductTypeName;
        private readonly IStringProperty m_ProductSerialNumber;
        private readonly IStringProperty m_ProductLotNumber;
        private readonly IStringProperty m_ProductBestUsedByDate;
        /// <summary>
        /// Starts at DateTimeHelper.Dashes and is replaced only when user data is decoded.
        /// </summary>
        private readonly IStringProperty m_DateOfFirstInstall; //first RFID card read that successfully reads this user data consumable

        //consumable status structure/properties
        private readonly IIntProperty m_FlowPaths;
        /// <summary>
        /// Range 0 to 2147483547, in minutes. ClearData resets it to null rather than to a number.
        /// </summary>
        private readonly IIntProperty m_MinutesSinceDataStale;
        /// <summary>
        /// Holds the int value of a ReadWriteStatusType. UpdateReadWriteStatus writes it only when
        /// it changes, and ClearData nulls it.
        /// </summary>
        private readonly IIntProperty m_ReadWriteStatus;
        private readonly IStringProperty m_InstrumentName;
        private readonly IStringProperty m_GroupNames;
        /// <summary>
        /// Created only for conductivity types. It stays null otherwise, which is why
        /// SetConductivityDeviceChannelName checks for null first.
        /// </summary>
        private readonly IStringProperty m_ConductivityDeviceChannelName;
        /// <summary>
        /// Created only for Separator, Concentrator and Guard. It is null for the other types, and
        /// SetTemperatureCompartment returns early in that case.
        /// </summary>
        private readonly IStringProperty m_TemperatureCompartmentName;

        //consumable user data structure/properties and block 2 offset 128
        private IDoubleProperty m_QarFlowRate; //flow rate at the last QAR peak detection
        private IDoubleProperty m_MaxPumpFlowRateSeen;
        private IDoubleProperty[] m_WeeklyFlowRateData;

        private IIntProperty m_QarPressure; //pressure at the last QAR peak detection
        private IIntProperty m_MaxPressureAllowed;
        private IIntProperty m_TypicalBackpressure;
        private IIntProperty m_MaxPumpPressureSeen;
        private IIntProperty[] m_WeeklyPumpPressureData;

        /// <summary>
        /// Created for every type except Concentrator. The Concentrator decoding branch never
        /// writes it.
        /// </summary>
        private readonly IIntProperty m_TotalEluentVolumeSeen;

        //separator block 3 offset 0
        private IDoubleProperty m_Capacity;
        private IIntProperty m_ColumnLength;
        private IDoubleProperty m_ColumnId;
        private IDoubleProperty m_ParticleSize;

        //separator and guard, concentrator block 3 offset 44
        private IIntProperty m_MaxTemperatureAllowed;

        //guard, separator, and conductivity block 1 offset 116/112
        private readonly IIntProperty m_InjectionsNumber;

        //guard block 2 offset 126
        private IIntProperty m_InjectionsVolume;
        private IIntProperty m_ConcentratedSamplesNumber;
        private IIntProperty m_ConcentrationsVolume;
        private IIntProperty m_MaxTemperatureSeen;
        /// <summary>
        /// The separator pairing fields exist for Guard, Concentrator and Trap. The guard pairing
        /// fields exist for Separator, Concentrator and Trap.
        /// </summary>
        private IStringProperty m_LastSeparatorPairedWithProductId;
        private IStringProperty m_LastSeparatorPairedWithSerialNumber;
        private IStringProperty m_LastGuardPairedWithProductId;
        private IStringProperty m_LastGuardPairedWithSerialNumber;


        // cd crs briletec block 2 offset 128
        private readonly WeeklyData[] m_WeeklyData;
        /// <summary>
        /// Created only for conductivity types, one property per week.
        /// </summary>
        private readonly IDoubleProperty[] m_WeeklyBackgroundConductivityData;
        /// <summary>
        /// One property per eluent slot, created for every type. The decoder fills the slots in
        /// reverse byte order.
        /// </summary>
        private readonly IStringProperty[] m_EluentTypesSeen;

        //user data properties
        private readonly IStringProperty[] m_WeeklyDates;

        #endregion

        #region Constructors

        /// <summary>
        /// Validates every dependency, then builds the properties in an order that matters.
        /// m_WeeklyData must exist before the weekly date loop, which uses its length as the bound.
        /// m_IsUserDataRead must be set before its inverse is derived from it. The structure must
        /// exist before any property.
        /// </summary>
        public Consumable(ICDMDriver driver, IAudit audit, IDDK ddk, IDevice device, Instruments instruments,
            RfidTags tags, ConsumableType consumableType, int consumableIndex)
        {
            if (driver == null)
            {
                throw new ArgumentNullException("driver");
            }
            if (audit == null)
            {
                throw new ArgumentNullException("audit");
            }
            if (ddk == null)
            {
                throw new ArgumentNullException("ddk");
            }
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            if (instruments == null)
            {
                throw new ArgumentNullException("instruments");
            }
            if (tags == null)
            {
                throw new ArgumentNullException("tags");
            }
            // Any empty tag collection is rejected with ArgumentOutOfRangeException, even though
            // it is not null.
            if (!tags.Any())
            {
                throw new ArgumentOutOfRangeException("tags");
            }
            m_Driver = driver;
            m_Audit = audit;
            m_DDK = ddk;
            m_Device = device;
            m_Instruments = instruments;
            m_Tags = tags;

            m_ConsumableType = consumableType;
            // Passed a null second argument. It is used only for the temperature compartment
            // lookup in GetCommandTrackEnableParameters.
            m_DeviceProperty = new DeviceProperty(m_Driver, null, m_DDK);

            m_Name = m_ConsumableType + "_" + (consumableIndex + 1);
            m_ConsumableNamePrefix = "Consumable_" + m_Name;

            // Allocated here, before the weekly date properties, because their loop at the end of
            // the constructor runs up to m_WeeklyData.Length.
            m_WeeklyData = new WeeklyData[RfidBlockDataConstants.TotalWeeks];
            for (int i = 0; i < m_WeeklyData.Length; i++)
            {
                m_WeeklyData[i] = new WeeklyData();
            }

            // The structure name is m_ConsumableNamePrefix, for example "Consumable_Separator_1".
            // Every property below is created inside it.
            m_Structure = m_Device.CreateStruct(m_ConsumableNamePrefix, CommonHelpId.ProductDataConsumable);
            m_Structure.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

            //tag index and serial number
            m_TagNumber = Property.CreateString(m_DDK, m_Structure, "TagNumber", HelpId.TagNumber, 300);
            m_TagNumber.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            // Uses the standard SerialNo property ID instead of a custom name. UpdateFromTag
            // compares against it to detect that a different product was swapped onto the tag.
            m_ProductSerialNumber = m_Structure.CreateStandardProperty(StandardPropertyID.SerialNo,
                Property.CreateTypeString(m_DDK));
            m_ProductSerialNumber.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;


            //consumable info properties, include IsDetected, ProductType, ProductTypeName, ProductSN, ProductLotNumber, ProductBestUsedDate, DateOfFirstInstall,
            m_ProductType = Property.CreateString(ddk, m_Structure, ProductDataHelper.ProductType,
                CommonHelpId.ProductDataType, 300);
            m_ProductType.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

            m_ProductTypeName = Property.CreateString(ddk, m_Structure, "ProductTypeName", HelpId.ProductTypeName, 300);
            m_ProductTypeName.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            // Set once from the type. ClearData never resets it, so it stays valid for the whole
            // life of the object.
            m_ProductTypeName.Update(GetTypeFullName(m_ConsumableType));

            m_IsDetected = Property.CreateBool(ddk, m_Structure, RfidTag.PropertyName.IsDetected,
                HelpId.TagConsumableIsDetected);
            m_IsDetected.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

            m_IsUserDataRead = Property.CreateBoolYN(m_DDK, m_Structure, RfidTag.PropertyName.IsUserDataRead,
                HelpId.TagConsumableIsUserDataRead);
            m_IsUserDataRead.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            // Starts false, so the following line derives the inverse flag as true.
            m_IsUserDataRead.Update(Property.GetBoolNumber(false));
            m_IsUserDataNotRead = Property.CreateBoolYN(m_DDK, m_Structure, "IsUserDataNotRead");
            m_IsUserDataNotRead.AuditLevel = AuditLevel.Debug | AuditLevel.LogAnyway | AuditLevel.NoStatAudit;
            // Reads IsUserDataRead back through the getter, so it depends on the update just above
            // it.
            m_IsUserDataNotRead.Update(Property.GetBoolNumber(!IsUserDataRead));

            m_IsTracked = Property.CreateBool(ddk, m_Structure, RfidTag.PropertyName.IsTracked,
                HelpId.TagConsumableIsTracked);
            m_IsTracked.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

            m_ProductId = Property.CreateString(ddk, m_Structure, ProductDataHelper.ProductId,
                CommonHelpId.ProductDataProductId, 300);
            m_ProductId.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

            m_ProductLotNumber = Property.CreateString(ddk, m_Structure, ProductDataHelper.LotNo,
                CommonHelpId.ProductDataLotNo, 300);
            m_ProductLotNumber.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

            m_ProductBestUsedByDate = Property.CreateString(ddk, m_Structure, ProductDataHelper.BestUsedByDate,
                CommonHelpId.ProductDataBestUsedByDate, 300);
            m_ProductBestUsedByDate.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

            //consumable status properties, includes Instrument name, FlowPaths
            m_FlowPaths = Property.CreateInt(ddk, m_Structure, RfidTag.PropertyName.FlowPaths, HelpId.TagFlowPaths);
            m_FlowPaths.AuditLevel = AuditLevel.Debug | AuditLevel.LogAnyway | AuditLevel.NoStatAudit;
            // Starts at 0 so that SetFlowPaths can compare against a value instead of an empty
            // one.
            m_FlowPaths.Update(0);

            // Non-negative range, with minutes as the unit.
            ITypeInt type = ddk.CreateInt(0, 2147483547);
            type.Unit = CmHelpers.UnitConversionEx.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Minutes);
            m_MinutesSinceDataStale = m_Structure.CreateProperty(RfidTag.PropertyName.MinutesSinceDataStale,
                HelpId.MinutesSinceDataStale, type);
            m_MinutesSinceDataStale.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            
            m_ReadWriteStatus = Property.CreateEnum<ReadWriteStatusType>(ddk, m_Structure,
                RfidTag.PropertyName.ReadWriteStatus, HelpId.ReadWriteStatus);
            m_ReadWriteStatus.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

            m_InstrumentName = Property.CreateString(ddk, m_Structure, RfidTag.PropertyName.InstrumentName, null, 300);
            m_InstrumentName.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            // Starts empty so that SetInstrumentName(null), which maps null to empty, finds no
            // change and does not log.
            m_InstrumentName.Update(Property.EmptyString);

            m_GroupNames = Property.CreateString(ddk, m_Structure, RfidTag.PropertyName.GroupNames, null, 300);
            m_GroupNames.AuditLevel = AuditLevel.Debug | AuditLevel.LogAnyway | AuditLevel.NoStatAudit;
            m_GroupNames.Update(Property.EmptyString);

            // Only these three column types get a temperature compartment name.
            if (ConsumableType.Separator == m_ConsumableType || ConsumableType.Concentrator == m_ConsumableType ||
                ConsumableType.Guard == m_ConsumableType)
            {
                m_TemperatureCompartmentName = Property.CreateString(ddk, m_Structure,
                    RfidTag.PropertyName.TemperatureCompartmentName, null, 300);
                m_TemperatureCompartmentName.AuditLevel = AuditLevel.Debug | AuditLevel.LogAnyway | AuditLevel.NoStatAudit;
                m_TemperatureCompartmentName.Update(Property.EmptyString);
            }

            if (ConductivityDetectorChannel.IsConductivityType(m_ConsumableType))
            {
                m_ConductivityDeviceChannelName = Property.CreateString(ddk, m_Structure,
                    RfidTag.PropertyName.ConductivityDeviceChannelName, null, 300);
                m_ConductivityDeviceChannelName.AuditLevel = AuditLevel.Debug | AuditLevel.LogAnyway | AuditLevel.NoStatAudit;
                m_ConductivityDeviceChannelName.Update(Property.EmptyString);
            }

            //consumable user data struct properties, include EluentTypes, SamplesConcentrated, VolumeOfConcentrations,
            // LastGuardColumnPaired, LastSeparatorColumnPaired, TotalEluentVolumeSeen, ColumnLength, MaximumPressureAllowed
            // TypicalBackpressure, MaximumFlowrate, MaximumPressureSeen, QARFlowRate, QARPressure, InstalledDate, QARRetentionTime, QARResolution
            // QAREfficiency, WeeklyPressure, WeeklyFlowrate, CapacityOfAnalyticalColumn, ParticleSizeOfAnalyticalColumn, IDOfAnalyticalColumn, MaximumTemperatureAllowed,
            // InjectionsNumber, InjectionsVolume, QARAsymmetry, QARPeakName, WeeklyDate, MaximumTemperatureSeen, WeeklyBackgroundConductivity
            m_EluentTypesSeen = new IStringProperty[RfidBlockDataConstants.TotalEluentTypes];
            for (int i = 0; i < m_EluentTypesSeen.Length; i++)
            {
                string s = GetPropertyName("EluentTypeSeen", i);
                m_EluentTypesSeen[i] = Property.CreateString(ddk, m_Structure, s, CommonHelpId.EluentTypesSeen, 300);
                m_EluentTypesSeen[i].AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            }

            m_DateOfFirstInstall = Property.CreateString(ddk, m_Structure, "DateOfFirstInstall", CommonHelpId.InstalledDate,
                300);
            m_DateOfFirstInstall.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            // Dashes marks a date that has not been read. UpdateInstalledDate keeps it when
            // conversion fails.
            m_DateOfFirstInstall.Update(DateTimeHelper.Dashes);

            // Concentrator is the only type without this property. Its decoding branch does not
            // touch it either.
            if (m_ConsumableType != ConsumableType.Concentrator)
            {
                ITypeInt volumeType = m_DDK.CreateInt(-2147483647, 2147483547);
                volumeType.Unit = CmHelpers.UnitConversionEx.PhysUnitName(
                    CmHelpers.UnitConversion.PhysUnitEnum.Volume);
                m_TotalEluentVolumeSeen = m_Structure.CreateProperty("TotalEluentVolumeSeen",
                    CommonHelpId.TotalEluentVolumeSeen, volumeType);
                m_TotalEluentVolumeSeen.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            }

            m_WeeklyDates = new IStringProperty[RfidBlockDataConstants.TotalWeeks];
            // The bound is m_WeeklyData.Length, which equals TotalWeeks. The name is the week
            // prefix, a two-digit one-based number, then "Date".
            for (int i = 0; i < m_WeeklyData.Length; i++)
            {
                string name = GetPropertyName(ProductDataHelper.WeekPrefix, i) + "Date";
                m_WeeklyDates[i] = Property.CreateString(ddk, m_Structure, name, CommonHelpId.WeeklyStartDate, 300);
                m_WeeklyDates[i].AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
                m_WeeklyDates[i].Update(DateTimeHelper.Dashes);
            }

            // CRS and BRILETEC skip this call, so the column fields and the weekly pump arrays
            // stay null for them.
            if (m_ConsumableType == ConsumableType.Separator || m_ConsumableType == ConsumableType.Guard ||
                m_ConsumableType == ConsumableType.Concentrator || m_ConsumableType == ConsumableType.Trap)
            {
                CreateColumnProperties();
            }

            if (ConductivityDetectorChannel.IsConductivityType(m_ConsumableType))
            {
                // The conductivity types keep a weekly conductivity series in place of the pump
                // series.
                m_WeeklyBackgroundConductivityData = CreateWeeklyDoublesProperties("BackgroundConductivity",
                    ConductivityDetectorChannel.ConductivityUnit, ConductivityDetectorChannel.ConductivityPrecision,
                    CommonHelpId.WeeklyBackgroundConductivity);
            }

            //guard column, separator column and cd crs briletec block 1 offset 112/116
            if (m_ConsumableType == ConsumableType.Guard || m_ConsumableType == ConsumableType.Separator ||
                ConductivityDetectorChannel.IsConductivityType(m_ConsumableType))
            {
                // The same property serves the column and conductivity layouts. Only the offset it
                // is decoded from differs by type.
                m_InjectionsNumber = Property.CreateInt(m_DDK, m_Structure,
                    RfidTag.PropertyName.InjectionsNumber, CommonHelpId.TotalInjections);
                m_InjectionsNumber.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            }

            // Reading the structure itself yields the product type.
            m_Structure.DefaultGetProperty = m_ProductType;


            //commands
            var prefix = m_ConsumableNamePrefix + "_";
            ICommand command;
            ITypeInt typeBool;
            ITypeString typeString;

            command = m_Device.CreateCommand(prefix + RfidTag.CommandName.TrackEnable,
                HelpId.ConsumableCommandTrackEnable);
            command.AuditLevel = AuditLevel.Debug | AuditLevel.LogAnyway | AuditLevel.NoStatAudit;
            typeBool = Property.CreateTypeBool(ddk);
            typeString = Property.CreateTypeString(ddk);
            // Parameter order and names come from CommandTrackEnableParam. Note that the Groups
            // parameter is named "Group".
            command.AddParameter(CommandTrackEnableParam.IsTracked, null, typeBool);
            command.AddParameter(CommandTrackEnableParam.InstrumentName, null, typeString);
            command.AddParameter(CommandTrackEnableParam.Groups, "Groups names: G1, G2, ..., GN", typeString);
            command.AddParameter(CommandTrackEnableParam.TemperatureDevice, null, typeString);
            command.AddParameter(CommandTrackEnableParam.ConductivityDevice, null, typeString);
            // Preflight and run both parse through GetCommandTrackEnableParameters. Preflight only
            // validates, while the run handler also sends to the tag.
            command.OnPreflightCommand += OnCommandTrackEnablePreflight;
            command.OnCommand += OnCommandTrackEnable;
        }

        #endregion

        #region Methods

        #region Parameters

        /// <summary>
        /// The parameter names shared by command registration and parsing. Renaming one here
        /// changes both places.
        /// </summary>
        private static class CommandTrackEnableParam
        {
            public const string IsTracked = "IsTracked";
            public const string InstrumentName = "InstrumentName";
            public const string Groups = "Group";
            public const string TemperatureDevice = "TemperatureDevice";
            public const string ConductivityDevice = "ConductivityDevice";
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Bounds, in firmware date minutes, for accepting a weekly date. Both are computed once
        /// per process.
        /// </summary>
        private static readonly uint s_DateMinutesUtcMin = DateTimeHelper.GetFirmwareDateTimeOffsetMinutes("01/01/2015");
        private static readonly uint s_DateMinutesUtcMax = DateTimeHelper.GetFirmwareDateTimeOffsetMinutes("01/01/2100");

        /// <summary>
        /// Orders records by their raw minute value. An invalid date has already been replaced with
        /// uint.MaxValue, so it sorts after every valid one.
        /// </summary>
        private class WeeklyDateComparer : IComparer<WeeklyData>
        {
            public int Compare(WeeklyData x, WeeklyData y)
            {
                int result = x.Date.CompareTo(y.Date);
                return result;
            }
        }

        /// <summary>
        /// One raw weekly record as read from the tag, before scaling. Flowrate is hundredths,
        /// conductivity is tenths, and pressure is published as is.
        /// </summary>
        private class WeeklyData
        {
            public byte Flowrate { get; set; }
            public ushort Pressure { get; set; }
            public uint Date { get; set; }
            public ushort Conductivity { get; set; }
        }

        #endregion

        public string Name
        {
            [DebuggerStepThrough]
            get { return m_Name; }
        }

        /// <summary>
        /// The consumable name, with "/" and the tag name appended when a tag index is assigned.
        /// For example, "Guard_1/" plus RfidTag.GetName(index).
        /// </summary>
        public string LogName
        {
            get
            {
                string name = Name + (TagIndex.HasValue ? "/" + RfidTag.GetName(TagIndex.Value) : string.Empty);
                return name;
            }
        }

        //zero-based index of the tag that consumable was assigned to. This index is valid only during consumable existence
        //valid only for tracked consumables when the probe is plugged in
        public int? TagIndex
        {
            [DebuggerStepThrough]
            get { return m_TagIndex; }
            // Keeps m_TagNumber in step. A null index writes an empty string, and an index writes
            // its one-based number, so index 3 shows "4".
            private set
            {
                m_TagIndex = value;
                if (!value.HasValue)
                {
                    m_TagNumber.Update(Property.EmptyString);
                    return;
                }
                int tagNumber = value.Value + 1;
                m_TagNumber.Update(tagNumber.ToString(CultureInfo.InvariantCulture));
            }
        }

        public ConsumableType Type
        {
            [DebuggerStepThrough]
            get { return m_ConsumableType; }
        }

        public bool IsUpdated
        {
            [DebuggerStepThrough]
            get { return m_IsUpdated; }
            set { m_IsUpdated = value;}
        }

        public bool IsDetected
        {
            // A property with no value reads as 0 through GetValueOrDefault, which
            // Property.GetBool turns into the flag.
            get { return Property.GetBool(m_IsDetected.Value.GetValueOrDefault()); }
            private set
            {
                int val = Property.GetBoolNumber(value);
                m_IsDetected.Update(val);
            }
        }

        public bool IsUserDataRead
        {
            get { return Property.GetBool(m_IsUserDataRead.Value.GetValueOrDefault()); }
            // Returns early when the value is unchanged, so there is no rewrite and no log entry.
            // Otherwise it writes both the flag and its inverse, then logs the change.
            private set
            {
                if (IsUserDataRead == value)
                {
                    return;
                }
                int val = Property.GetBoolNumber(value);
                m_IsUserDataRead.Update(val);
                m_IsUserDataNotRead.Update(Property.GetBoolNumber(!value));
                Log.PropertyChanged(LogName, m_IsUserDataRead, CallerMethodName);
            }
        }

        public bool IsTracked
        {
            get { return Property.GetBool(m_IsTracked.Value.GetValueOrDefault()); }
            private set
            {
                int val = Property.GetBoolNumber(value);
                m_IsTracked.Update(val);
            }
        }

        public string ProductType
        {
            [DebuggerStepThrough]
            get { return m_ProductType.Value; }
        }

        public string ProductId
        {
            [DebuggerStepThrough]
            get { return m_ProductId.Value; }
        }

        public string ProductTypeName
        {
            [DebuggerStepThrough]
            get { return m_ProductTypeName.Value; }
        }

        public string ProductSerialNumber
        {
            [DebuggerStepThrough]
            get { return m_ProductSerialNumber.Value; }
        }

        public string ProductLotNumber
        {
            [DebuggerStepThrough]
            get { return m_ProductLotNumber.Value; }
        }

        public string ProductBestUsedByDate
        {
            [DebuggerStepThrough]
            get { return m_ProductBestUsedByDate.Value; }
        }

        public string DateOfFirstInstall
        {
            [DebuggerStepThrough]
            get { return m_DateOfFirstInstall.Value; }
        }

        /// <summary>
        /// Frame 0 is this getter and frame 1 is the setter method that reads it, so frame 2 is
        /// whoever called that setter. For example, UpdateFromTag is reported when it calls
        /// SetFlowPaths.
        /// </summary>
        private static string CallerMethodName
        {
            [DebuggerStepThrough]
            get { return Log.GetMethodName(new StackFrame(2, false).GetMethod()); }
        }

        /// <summary>
        /// Appends a two-digit, one-based counter to name. For example, ("QARPeakName", 0) gives
        /// "QARPeakName01" and index 11 gives "12".
        /// </summary>
        private static string GetPropertyName(string name, int tagIndex)
        {
            const string format = "D2";
            var tagIndepString = (tagIndex + 1).ToString(format, CultureInfo.InvariantCulture);
            return name + tagIndepString;
        }

        #region Create Properties

        /// <summary>
        /// Creates the column-only properties by type. Separator gets QAR values. All four column
        /// types get the weekly pump series, capacity and maximum allowed pressure. The remaining
        /// groups follow the per-type checks below.
        /// </summary>
        private void CreateColumnProperties()
        {
            if (m_ConsumableType == ConsumableType.Separator)
            {
                CreateQarProperties();
            }

            // Created for all four column types, because each of their decoding branches calls
            // UpdateWeeklyPressureDataAndFlowRate, which writes into both weekly arrays.
            m_WeeklyPumpPressureData = CreateWeeklyIntsProperties("PumpPressure", Pump.PressureUnit, CommonHelpId.AveragePressure);

            m_WeeklyFlowRateData = CreateWeeklyDoublesProperties("PumpFlowRate", Pump.FlowRateUnit, Pump.FlowRatePrecision,
                CommonHelpId.AverageFlowrate);

            // One decimal place, matching UpdateCapacity, which divides the raw value by 10.
            ITypeDouble typeDouble = m_DDK.CreateDouble(double.MinValue, double.MaxValue, 1);
            typeDouble.Unit = CmHelpers.UnitConversionEx.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Capacity);
            m_Capacity = m_Structure.CreateProperty("Capacity", CommonHelpId.ColumnCapacity, typeDouble);
            m_Capacity.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

            ITypeInt typeInt = m_DDK.CreateInt(-2147483647, 2147483547);
            typeInt.Unit = Pump.PressureUnitName;
            m_MaxPressureAllowed = m_Structure.CreateProperty("MaxPressureAllowed", CommonHelpId.MaximumPressureAllowed,
                typeInt);
            m_MaxPressureAllowed.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

            // Only Guard and Separator have the fields decoded by
            // UpdateTotalEluentVolumeSeenAndColumnLength, UpdateColumnId, UpdateParticleSize and
            // UpdateInjectionsVolume.
            if (m_ConsumableType == ConsumableType.Guard || m_ConsumableType == ConsumableType.Separator)
            {
                typeInt = m_DDK.CreateInt(-2147483647, 2147483547);
                typeInt.Unit = CmHelpers.UnitConversionEx.PhysUnitName(
                    CmHelpers.UnitConversion.PhysUnitEnum.Length);
                m_ColumnLength = m_Structure.CreateProperty("ColumnLength", CommonHelpId.ColumnLength, typeInt);
                m_ColumnLength.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

                typeDouble = m_DDK.CreateDouble(double.MinValue, double.MaxValue, 1);
                typeDouble.Unit = CmHelpers.UnitConversionEx.PhysUnitName(
                    CmHelpers.UnitConversion.PhysUnitEnum.Length);
                m_ColumnId = m_Structure.CreateProperty("ColumnID", CommonHelpId.ColumnId, typeDouble);
                m_ColumnId.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

                typeDouble = m_DDK.CreateDouble(double.MinValue, double.MaxValue, 1);
                typeDouble.Unit = CmHelpers.UnitConversionEx.PhysUnitName(
                    CmHelpers.UnitConversion.PhysUnitEnum.ParticleSize);
                m_ParticleSize = m_Structure.CreateProperty("ParticleSize", CommonHelpId.ParticleSize, typeDouble);
                m_ParticleSize.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

                typeInt = m_DDK.CreateInt(-2147483647, 2147483547);
                typeInt.Unit = CmHelpers.UnitConversionEx.PhysUnitName(Pump.InjectionVolumeUnit);
                m_InjectionsVolume = m_Structure.CreateProperty(RfidTag.PropertyName.InjectionsVolume,
                    CommonHelpId.VolumeOfInjections, typeInt);
                m_InjectionsVolume.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

                typeInt = m_DDK.CreateInt(-2147483647, 2147483547);
                typeInt.Unit = Pump.PressureUnitName;
                m_MaxPumpPressureSeen = m_Structure.CreateProperty(RfidTag.PropertyName.MaxPumpPressureSeen,
                    CommonHelpId.MaximumPressureSeen, typeInt);
                m_MaxPumpPressureSeen.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            }

            if (m_ConsumableType == ConsumableType.Separator || m_ConsumableType == ConsumableType.Concentrator ||
                m_ConsumableType == ConsumableType.Guard)
            {
                typeInt = m_DDK.CreateInt(-2147483647, 2147483547);
                typeInt.Unit = CmHelpers.UnitConversionEx.PhysUnitName(
                    CmHelpers.UnitConversion.PhysUnitEnum.Temperature);
                m_MaxTemperatureSeen = m_Structure.CreateProperty(RfidTag.PropertyName.MaxTemperatureSeen,
                    CommonHelpId.MaximumTemperatureSeen, typeInt);
                m_MaxTemperatureSeen.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

                typeInt = m_DDK.CreateInt(-2147483647, 2147483547);
                typeInt.Unit = CmHelpers.UnitConversionEx.PhysUnitName(
                    CmHelpers.UnitConversion.PhysUnitEnum.Temperature);
                m_MaxTemperatureAllowed = m_Structure.CreateProperty("MaxTemperatureAllowed",
                    CommonHelpId.MaximumTemperatureAllowed, typeInt);
                m_MaxTemperatureAllowed.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            }

            // TypicalBackpressure exists for Trap, Concentrator and Guard. Those are the branches
            // that call UpdateTypicalBackpressure.
            if (m_ConsumableType == ConsumableType.Trap || m_ConsumableType == ConsumableType.Concentrator || m_ConsumableType == ConsumableType.Guard)
            {
                typeInt = m_DDK.CreateInt(-2147483647, 2147483547);
                typeInt.Unit = Pump.PressureUnitName;
                m_TypicalBackpressure = m_Structure.CreateProperty("TypicalBackpressure",
                    CommonHelpId.TypicalBackPressure, typeInt);
                m_TypicalBackpressure.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            }

            if (m_ConsumableType == ConsumableType.Concentrator)
            {
                typeInt = m_DDK.CreateInt(-2147483647, 2147483547);
                m_ConcentratedSamplesNumber = m_Structure.CreateProperty("SamplesConcentrated",
                    CommonHelpId.NumberOfSamplesConcentrated, typeInt);
                m_ConcentratedSamplesNumber.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

                typeInt = m_DDK.CreateInt(-2147483647, 2147483547);
                typeInt.Unit = CmHelpers.UnitConversionEx.PhysUnitName(
                    CmHelpers.UnitConversion.PhysUnitEnum.Volume);
                m_ConcentrationsVolume = m_Structure.CreateProperty("VolumeOfConcentrations",
                    CommonHelpId.VolumeOfConcentrations, typeInt);
                m_ConcentrationsVolume.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            }

            // Guard, Separator and Trap get MaxPumpFlowRateSeen. The property shares
            // Pump.FlowRatePrecision with the QAR flow rate.
            if (m_ConsumableType == ConsumableType.Guard || m_ConsumableType == ConsumableType.Separator || m_ConsumableType == ConsumableType.Trap)
            {
                typeDouble = m_DDK.CreateDouble(double.MinValue, double.MaxValue, Pump.FlowRatePrecision);
                typeDouble.Unit = Pump.FlowRateUnitName;
                m_MaxPumpFlowRateSeen = m_Structure.CreateProperty(RfidTag.PropertyName.MaxPumpFlowRateSeen,
                    CommonHelpId.MaximumFlowRateSeen, typeDouble);
                m_MaxPumpFlowRateSeen.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            }

            // Whichever types record a paired column get both halves of the pairing: the serial
            // number and the product ID.
            if (m_ConsumableType == ConsumableType.Guard || m_ConsumableType == ConsumableType.Concentrator || m_ConsumableType == ConsumableType.Trap)
            {
                m_LastSeparatorPairedWithSerialNumber =
                    m_Structure.CreateProperty("LastSeparatorPairedWith" + ProductDataHelper.SerialNo,
                        HelpId.RfidLastSeparatorColumnPairedSerialNumber, Property.CreateTypeString(m_DDK));
                m_LastSeparatorPairedWithSerialNumber.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

                m_LastSeparatorPairedWithProductId =
                    m_Structure.CreateProperty("LastSeparatorPairedWith" + ProductDataHelper.ProductId,
                        HelpId.RfidLastSeparatorColumnPairedProductId, Property.CreateTypeString(m_DDK));
                m_LastSeparatorPairedWithProductId.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            }

            if (m_ConsumableType == ConsumableType.Separator || m_ConsumableType == ConsumableType.Concentrator || m_ConsumableType == ConsumableType.Trap)
            {
                m_LastGuardPairedWithSerialNumber =
                    m_Structure.CreateProperty("LastGuardPairedWith" + ProductDataHelper.SerialNo,
                        HelpId.RfidLastGuardColumnPairedSerialNumber, Property.CreateTypeString(m_DDK));
                m_LastGuardPairedWithSerialNumber.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

                m_LastGuardPairedWithProductId =
                    m_Structure.CreateProperty("LastGuardPairedWith" + ProductDataHelper.ProductId,
                        HelpId.RfidLastGuardColumnPairedProductId, Property.CreateTypeString(m_DDK));
                m_LastGuardPairedWithProductId.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            }
        }

        /// <summary>
        /// All weekly properties share one int type with the given unit. The names are the week
        /// prefix, a two-digit one-based week and propertyName.
        /// </summary>
        private IIntProperty[] CreateWeeklyIntsProperties(string propertyName, CmHelpers.UnitConversion.PhysUnitEnum unit, string help)
        {
            ITypeInt typeInt = m_DDK.CreateInt(-2147483647, 2147483547);
            typeInt.Unit = CmHelpers.UnitConversionEx.PhysUnitName(unit);
            var properties = new IIntProperty[RfidBlockDataConstants.TotalWeeks];
            for (int i = 0; i < properties.Length; i++)
            {
                string name = GetPropertyName(ProductDataHelper.WeekPrefix, i) + propertyName;
                properties[i] = m_Structure.CreateProperty(name, help, typeInt);
                properties[i].AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            }
            return properties;
        }

        /// <summary>
        /// The weekly doubles share a single type object, so all weeks have the same unit and
        /// precision.
        /// </summary>
        private IDoubleProperty[] CreateWeeklyDoublesProperties(string propertyName, CmHelpers.UnitConversion.PhysUnitEnum unit, int precision, string help)
        {
            ITypeDouble typeDouble = m_DDK.CreateDouble(double.MinValue, double.MaxValue, precision);
            typeDouble.Unit = CmHelpers.UnitConversionEx.PhysUnitName(unit);
            var properties = new IDoubleProperty[RfidBlockDataConstants.TotalWeeks];
            for (int i = 0; i < properties.Length; i++)
            {
                string name = GetPropertyName(ProductDataHelper.WeekPrefix, i) + propertyName;
                properties[i] = m_Structure.CreateProperty(name, help, typeDouble);
                properties[i].AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
            }
            return properties;
        }

        /// <summary>
        /// Each list is cleared before it is filled, so it ends with exactly QarValueCount entries
        /// in index order. The decoders address those entries by position.
        /// </summary>
        private void CreateQarProperties()
        {
            // Two decimals, matching the division by 100 in UpdateQarRetentionTime.
            ITypeDouble typeDouble = m_DDK.CreateDouble(double.MinValue, double.MaxValue, 2);
            typeDouble.Unit = CmHelpers.UnitConversionEx.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Minutes);
            m_QarRetentionTimes.Clear();
            for (int i = 0; i < RfidBlockDataConstants.QarValueCount; i++)
            {
                string name = GetPropertyName("QARRetentionTime", i);
                IDoubleProperty property = m_Structure.CreateProperty(name, HelpId.QarRetentionTime, typeDouble);
                property.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
                m_QarRetentionTimes.Add(property);
            }

            ITypeInt typeInt = m_DDK.CreateInt(-2147483647, 2147483547);
            typeInt.Unit = CmHelpers.UnitConversionEx.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Efficiency);
            m_QarEfficiencies.Clear();
            for (int i = 0; i < RfidBlockDataConstants.QarValueCount; i++)
            {
                string name = GetPropertyName("QAREfficiency", i);
                IIntProperty property = m_Structure.CreateProperty(name, HelpId.QarEfficiency, typeInt);
                property.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
                m_QarEfficiencies.Add(property);
            }

            // Two decimals, matching the hundredths stored by the asymmetry decoders.
            typeDouble = m_DDK.CreateDouble(double.MinValue, double.MaxValue, 2);
            typeDouble.Unit = CmHelpers.UnitConversionEx.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Efficiency);
            m_QarAsymmetries.Clear();
            for (int i = 0; i < RfidBlockDataConstants.QarValueCount; i++)
            {
                string name = GetPropertyName("QARAsymmetry", i);
                IDoubleProperty property = m_Structure.CreateProperty(name, HelpId.QarAsymmetry, typeDouble);
                property.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
                m_QarAsymmetries.Add(property);
            }

            typeDouble = m_DDK.CreateDouble(double.MinValue, double.MaxValue, 2);
            typeDouble.Unit = CmHelpers.UnitConversionEx.PhysUnitName(CmHelpers.UnitConversion.PhysUnitEnum.Efficiency);
            m_QarResolutions.Clear();
            for (int i = 0; i < RfidBlockDataConstants.QarValueCount; i++)
            {
                string name = GetPropertyName("QARResolution", i);
                IDoubleProperty property = m_Structure.CreateProperty(name, HelpId.QarResolution, typeDouble);
                property.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
                m_QarResolutions.Add(property);
            }

            typeInt = m_DDK.CreateInt(-2147483647, 2147483547);
            typeInt.Unit = Pump.PressureUnitName;
            m_QarPressure = m_Structure.CreateProperty("QARPressure", HelpId.QarPressure, typeInt);
            m_QarPressure.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

            typeDouble = m_DDK.CreateDouble(double.MinValue, double.MaxValue, Pump.FlowRatePrecision);
            typeDouble.Unit = Pump.FlowRateUnitName;
            m_QarFlowRate = m_Structure.CreateProperty("QARFlowRate", HelpId.QarFlowRate, typeDouble);
            m_QarFlowRate.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;

            // Peak names start as s_NotApplicable, so an unread separator shows that placeholder
            // instead of an empty string.
            m_QarPeakNames.Clear();
            var typeString = Property.CreateTypeString(m_DDK);
            for (int i = 0; i < RfidBlockDataConstants.QarValueCount; i++)
            {
                string name = GetPropertyName("QARPeakName", i);
                var property = m_Structure.CreateProperty(name, "Peak name.", typeString);
                property.AuditLevel = AuditLevel.Debug | AuditLevel.NoStatAudit;
                property.Update(s_NotApplicable);
                m_QarPeakNames.Add(property);
            }
        }

        #endregion

        #region Command

        /// <summary>
        /// Resolves and validates every TrackEnable argument. All outputs are set first because any
        /// check below can throw. The order is: the driver is communicating, a tag index is
        /// assigned, the tag is found, then the instrument is known. Groups and device names are
        /// read only once an instrument name is settled.
        /// </summary>
        private void GetCommandTrackEnableParameters(CommandEventArgs args, out RfidTag tag,
            out bool isTracked, out string instrumentName, out IList<string> groups, out TemperatureCompartmentParam tc, out string tcName, out string cdName)
        {
            tag = null;
            isTracked = false;
            instrumentName = null;
            groups = null;
            tc = TemperatureCompartmentParam.None;
            tcName = null;
            cdName = null;

            m_Driver.CheckIsCommunicating();
            if (!TagIndex.HasValue)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                    Message.ConsumableIsNotAssignedToTag,ProductSerialNumber));
            }
            // Even with an index, the tag must still be present in m_Tags. Otherwise the command
            // fails.
            if (!m_Tags.TryGetRfidTag(TagIndex, out tag))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                    Message.ConsumableCannotFindItsTag, ProductSerialNumber));
            }
            isTracked = Property.GetParameterBool(args, CommandTrackEnableParam.IsTracked);

            var hasInstrumentName = false;
            // Enabling tracking requires an instrument name through GetParameterString. Disabling
            // accepts an optional name and checks it only when it is not empty.
            if (isTracked)
            {
                hasInstrumentName = true;
                instrumentName = Property.GetParameterString(args, CommandTrackEnableParam.InstrumentName);
            }
            else if (Property.TryGetParameterString(args, CommandTrackEnableParam.InstrumentName, out instrumentName))
            {
                hasInstrumentName = !string.IsNullOrEmpty(instrumentName);
            }
            if (hasInstrumentName)
            {
                Instrument instrument = m_Instruments.GetItem(instrumentName);
                if (instrument == null)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                        Message.InstrumentIsUnknownOrDoesNotShareCDM, instrumentName, DriverInfo.FriendlyName));
                }
                // Replaces the caller's text with the registered instrument's own name, so
                // everything downstream sees the canonical form.
                instrumentName = instrument.Name;
            }
            // With no instrument, groups stays null, tc stays None and both device names stay
            // null. The tag receives only the tracking flag and the missing name.
            if (string.IsNullOrEmpty(instrumentName))
            {
                return;
            }

            string group;
            // All three are optional. A missing parameter leaves its value unset, and it is then
            // treated as empty.
            Property.TryGetParameterString(args, CommandTrackEnableParam.Groups, out group);
            Property.TryGetParameterString(args, CommandTrackEnableParam.TemperatureDevice, out tcName);
            Property.TryGetParameterString(args, CommandTrackEnableParam.ConductivityDevice, out cdName);

            // Splits on RfidTag.GroupsNameSeparator, drops empty pieces and pieces that hold only
            // whitespace, and trims the rest. A missing group parameter yields an empty list, not
            // null.
            var list = new List<string>();
            if (!string.IsNullOrEmpty(group))
            {
                string[] groups1 = group.Split(RfidTag.GroupsNameSeparator);
                foreach (string gr in groups1)
                {
                    if (string.IsNullOrEmpty(gr))
                    {
                        continue;
                    }
                    string trimmed = gr.Trim();
                    if (string.IsNullOrEmpty(trimmed))
                    {
                        continue;
                    }
                    list.Add(trimmed);
                }
            }
            groups = list;

            // The compartment is resolved only when a name was given, and the lookup is bound to
            // the chosen instrument.
            if (!string.IsNullOrEmpty(tcName))
            {
                // may throw InvalidOperationException
                tc = TemperatureCompartment.GetTemperatureCompartment(m_DeviceProperty, instrumentName, tcName);
            }
        }

        /// <summary>
        /// Blocks the command in any non-manual run context. Otherwise it runs the full parsing
        /// only to surface errors. Problems are reported through the audit as failures and never
        /// thrown back to the caller.
        /// </summary>
        private void OnCommandTrackEnablePreflight(CommandEventArgs args)
        {
            if (args.RunContext != null && !args.RunContext.IsManual)
            {
                m_Audit.AuditMessage(AuditLevel.Failure, string.Format(CultureInfo.CurrentCulture,
                    Message.CommandIsNotAllowedInThisContext, args.Command.Name));
                return;
            }

            try
            {              
                RfidTag tag;
                bool isTracked;
                string instrumentName;
                IList<string> groups;
                TemperatureCompartmentParam tc;
                string tcName;
                string cdName;
                GetCommandTrackEnableParameters(args, out tag, out isTracked, out instrumentName, out groups, out tc, out tcName, out cdName);
            }
            catch (Exception x)
            {
                m_Audit.AuditMessage(AuditLevel.Failure, string.Format(CultureInfo.CurrentCulture,
                    Message.CommandError, args.Command.Name, x.Message));
            }
        }

        /// <summary>
        /// Parses again at run time, because the state checked in preflight (tag assignment,
        /// instruments) is read afresh here, then forwards everything to the tag. Any exception,
        /// including one from the send, is audited as a command error.
        /// </summary>
        private void OnCommandTrackEnable(CommandEventArgs args)
        {
            try
            {
                RfidTag tag;
                bool isTracked;
                string instrumentName;
                IList<string> groups;
                TemperatureCompartmentParam tc;
                string tcName;
                string cdName;

                GetCommandTrackEnableParameters(args, out tag, out isTracked, out instrumentName, out groups, out tc, out tcName, out cdName);

                tag.SendCommandTrackEnable(isTracked, instrumentName, groups, tc, tcName, cdName);
            }
            catch (Exception x)
            {
                m_Audit.AuditMessage(AuditLevel.Failure, string.Format(CultureInfo.CurrentCulture,
                    Message.CommandError, args.Command.Name, x.Message));
            }
        }

        #endregion

        #region Updates

        #region User Data Update

        #region Update Property Support

        /// <summary>
        /// Only the circular part, from CircularQueueWeeksStart to the end, is checked. A date
        /// outside [s_DateMinutesUtcMin, s_DateMinutesUtcMax] becomes uint.MaxValue, so the
        /// following sort moves it behind all valid weeks. Entries before the circular start are
        /// left as read.
        /// </summary>
        private void WeeklyDataCorrectInvalidDates()
        {
            for (int i = RfidBlockDataConstants.CircularQueueWeeksStart; i < RfidBlockDataConstants.TotalWeeks; i++)
            {
                if (m_WeeklyData[i].Date < s_DateMinutesUtcMin || m_WeeklyData[i].Date > s_DateMinutesUtcMax)  // invalid dates
                {
                    m_WeeklyData[i].Date = uint.MaxValue;
                }
            }
        }

        /// <summary>
        /// Reads the weekly records in pairs, walking backwards through the array. Then it fixes
        /// invalid dates, sorts the circular part, and publishes each week. The loop fills entries
        /// in pairs, so it covers all TotalWeeks entries only when that count is even.
        /// </summary>
        private void UpdateWeeklyPressureDataAndFlowRate(byte[] userData, int offset)
        {
            //we keep these two along like firmware does
            for (int i = 0; i < RfidBlockDataConstants.TotalWeeks - 1; i += 2)
            {
                // With offset 200, week i takes its date from bytes 200 to 203, pressure from 198
                // to 199 and flow from 197. Week i+1 takes its date from 193 to 196, pressure from
                // 191 to 192 and flow from 190.
                UpdateWeeklyDate(userData, offset, i);
                UpdateWeeklyPumpPressure(userData, offset - 2, i);
                UpdateWeeklyPumpFlowRate(userData, offset - 2 - 1, i);

                UpdateWeeklyDate(userData, offset - 4 - 2 - 1, i + 1);
                UpdateWeeklyPumpPressure(userData, offset - 2 - 4 - 2 - 1, i + 1);
                UpdateWeeklyPumpFlowRate(userData, offset - 2 - 4 - 2 - 1 - 1, i + 1);

                // The next pair starts one weekly block lower in the array.
                offset -= RfidBlockDataConstants.WeeklyBlockSize;
            }
            WeeklyDataCorrectInvalidDates();
            var comparer = new WeeklyDateComparer();
            // Only the circular part is reordered by date, so the leading weeks keep their fixed
            // positions.
            Array.Sort(m_WeeklyData, RfidBlockDataConstants.CircularQueueWeeksStart,
                RfidBlockDataConstants.TotalWeeks - RfidBlockDataConstants.CircularQueueWeeksStart, comparer);
            for (int i = 0; i < RfidBlockDataConstants.TotalWeeks; i++)
            {
                // A week is published only when its date formats to something other than Dashes.
                // Otherwise both of its values are emptied, so a bad date never shows beside a
                // number.
                if (UpdateWeekProperty(i))
                {
                    UpdateWeeklyPumpPressureProperty(i);
                    UpdateWeeklyPumpFlowRateProperty(i);
                }
                else
                {
                    m_WeeklyPumpPressureData[i].Update(Property.EmptyNumber);
                    m_WeeklyFlowRateData[i].Update(Property.EmptyNumber);
                }
            }
        }

        /// <summary>
        /// One 32-bit word holds two values. The upper 20 bits are efficiency 11 (index 10) and the
        /// lower 12 bits are asymmetry 1 in hundredths. For example, 0x0012D07B gives efficiency
        /// 0x12D = 301 and asymmetry 0x07B = 123, shown as 1.23.
        /// </summary>
        private void UpdateQarEfficiencyAsymmetry(byte[] userData, int offset)
        {
            uint ef_as = BitConverter.ToUInt32(userData, offset);

            //efficiency 11
            uint ef1 = ef_as & 0xFFFFF000; //    mask first 20 bits
            ef1 >>= 12; //    shift right 12 bits
            m_QarEfficiencies[10].Update((int)ef1);

            //asymmetry 1
            uint as1 = ef_as & 0xFFFu; //    mask last 12 bits
            double asym1 = as1/100.0;
            m_QarAsymmetries[0].Update(asym1);
        }

        /// <summary>
        /// Two 20-bit values packed into the five bytes from offset-2 to offset+2. The byte at
        /// offset is shared: its low nibble belongs to the second value and its high nibble to the
        /// first. For example, a word at offset reading 0x00ABCDE5 gives the first value 0x0ABCDE =
        /// 703710.
        /// </summary>
        private void UpdateQarEfficiencyPair(byte[] userData, int offset, int index)
        {
            uint ef1 = BitConverter.ToUInt32(userData, offset);
            ef1 >>= 4;
            ef1 &= 0xFFFFF;
            m_QarEfficiencies[index].Update((int)ef1);

            // The lower 20 bits of the word starting two bytes earlier, placed at index + 1.
            uint ef2 = BitConverter.ToUInt32(userData, offset - 2);
            ef2 &= 0xFFFFF;
            m_QarEfficiencies[index + 1].Update((int)ef2);
        }

        /// <summary>
        /// The first value is split across the array. Its lower 12 bits are the upper 12 bits of
        /// the 16-bit word at offset, and its upper 8 bits are the byte at offset+4. For example, a
        /// word of 0xABC5 and a byte of 0x12 give 0x12ABC = 76476.
        /// </summary>
        private void UpdateQarEfficiencyPairCrossBlock(byte[] userData, int offset, int index)
        {
            uint ef1 = BitConverter.ToUInt16(userData, offset);
            ef1 >>= 4;
            byte bits = userData[offset + 4]; //last 8 bits
            ef1 |= (uint)bits << (16 - 4);
            ef1 &= 0xFFFFF;
            m_QarEfficiencies[index].Update((int)ef1);

            uint ef2 = BitConverter.ToUInt32(userData, offset - 2);
            ef2 &= 0xFFFFF;
            m_QarEfficiencies[index + 1].Update((int)ef2);
        }

        /// <summary>
        /// Takes the upper 12 bits of a 16-bit word as hundredths. For example, 0x4D25 gives 0x4D2
        /// = 1234, shown as 12.34.
        /// </summary>
        private void UpdateQarAsymmetry(byte[] userData, int offset, int index)
        {
            ushort bits = BitConverter.ToUInt16(userData, offset);
            bits &= 0xFFF0;
            ushort asym = (ushort)(bits >> 4);
            double val = asym / 100.0;
            m_QarAsymmetries[index].Update(val);
        }

        /// <summary>
        /// Two 12-bit asymmetries in the low 24 bits. The upper twelve go to index and the lower
        /// twelve to index+1. For example, 0x7B01C8 gives 0x7B0 = 1968 (19.68) and 0x1C8 = 456
        /// (4.56).
        /// </summary>
        private void UpdateQarAsymmetryPair(byte[] userData, int offset, int index)
        {
            uint bits = BitConverter.ToUInt32(userData, offset);
            bits &= 0x00FFFFFF;

            //last 12 bits
            uint as2 = bits >> 12;
            double asym1 = as2/100.0;
            m_QarAsymmetries[index].Update(asym1);

            //first 12 bits
            uint as1 = bits & 0xFFF;
            double asym2 = as1/100.0;
            m_QarAsymmetries[index + 1].Update(asym2);
        }

        /// <summary>
        /// The value's low 8 bits come from the lowest byte of the word, and its high 4 bits from
        /// the low nibble of the top byte, moved to bits 8 to 11. For example, 0x030000F4 gives
        /// 0x3F4 = 1012, shown as 10.12.
        /// </summary>
        private void UpdateQarAsymmetryCrossBlock(byte[] userData, int offset, int index)
        {
            uint bits = BitConverter.ToUInt32(userData, offset);

            //last 8 bits
            uint as1last = bits & 0xFF;
            //first 4 bits
            uint as1first = bits & 0x0F000000;
            as1first >>= 16;
            uint as1 = as1last | as1first;
            double asym1 = as1/100.0;
            m_QarAsymmetries[index].Update(asym1);
        }

        /// <summary>
        /// The serial is printed in decimal and padded on the left with zeros to
        /// ProductDataHelper.SerialNoSize. PadLeft never shortens a longer number.
        /// </summary>
        private void UpdateSeparatorColumnUsedSerialNumber(byte[] userData, int offset)
        {
            uint lastSeparatoruVal = BitConverter.ToUInt32(userData, offset);
            string lastSeparatorpvSN = lastSeparatoruVal.ToString(CultureInfo.InvariantCulture).PadLeft(ProductDataHelper.SerialNoSize, '0');
            m_LastSeparatorPairedWithSerialNumber.Update(lastSeparatorpvSN);
        }

        /// <summary>
        /// The product ID is the low 24 bits printed in decimal and padded to 6 digits. For
        /// example, 12345 becomes "012345". A 24-bit value can reach 8 digits, which are kept
        /// whole.
        /// </summary>
        private void UpdateSeparatorColumnUsedProductId(byte[] userData, int offset)
        {
            uint uval = BitConverter.ToUInt32(userData, offset);
            uval &= 0x00FFFFFF;
            string pvSN = uval.ToString(CultureInfo.InvariantCulture).PadLeft(6, '0');
            m_LastSeparatorPairedWithProductId.Update(pvSN);
        }

        private void UpdateGuardColumnUsedSerialNumber(byte[] userData, int offset)
        {
            uint val = BitConverter.ToUInt32(userData, offset);
            string svpSN = val.ToString(CultureInfo.InvariantCulture).PadLeft(ProductDataHelper.SerialNoSize, '0');
            m_LastGuardPairedWithSerialNumber.Update(svpSN);
        }

        private void UpdateGuardColumnUsedProductId(byte[] userData, int offset)
        {
            uint uval = BitConverter.ToUInt32(userData, offset);
            uval &= 0x00FFFFFF;
            string svpSN = uval.ToString(CultureInfo.InvariantCulture).PadLeft(6, '0');
            m_LastGuardPairedWithProductId.Update(svpSN);
        }

        private void UpdateQarPressure(byte[] userData, int offset)
        {
            uint uval = BitConverter.ToUInt16(userData, offset);
            m_QarPressure.Update((int)uval);
        }

        /// <summary>
        /// Hundredths. For example, a raw 150 is published as 1.5.
        /// </summary>
        private void UpdateQarFlowRate(byte[] userData, int offset)
        {
            uint uval = BitConverter.ToUInt16(userData, offset);
            double qarFlowUVal = uval / 100.0;
            m_QarFlowRate.Update(qarFlowUVal);
        }

        /// <summary>
        /// The raw 16-bit value in hundredths. For example, 250 becomes 2.5.
        /// </summary>
        private void UpdateQarResolution(byte[] userData, int offset, int index)
        {
            ushort bits = BitConverter.ToUInt16(userData, offset);
            double res = bits / 100.0;
            m_QarResolutions[index].Update(res);
        }

        private void UpdateQarRetentionTime(byte[] userData, int offset, int index)
        {
            ushort bits = BitConverter.ToUInt16(userData, offset);
            double ret = bits / 100.0;
            m_QarRetentionTimes[index].Update(ret);
        }

        /// <summary>
        /// Tenths, from a single byte. For example, 45 becomes 4.5, and the largest possible value
        /// is 25.5.
        /// </summary>
        private void UpdateParticleSize(byte[] userData, int offset)
        {
            byte bbits = userData[offset];
            double val = bbits / 10.0;
            m_ParticleSize.Update(val);
        }

        private void UpdateColumnId(byte[] userData, int offset)
        {
            byte bbits = userData[offset];
            double val = bbits / 10.0;
            m_ColumnId.Update(val);
        }

        private void UpdateMaxTemperatureAllowed(byte[] userData, int offset)
        {
            byte bbits = userData[offset];
            m_MaxTemperatureAllowed.Update(bbits);
        }

        /// <summary>
        /// One word holds two fields. The top 12 bits are the column length and the low 20 bits are
        /// the total eluent volume. For example, 0x0FA01234 gives a length of 250 and a volume of
        /// 4660. Only Separator and Guard call this, and both have the two properties.
        /// </summary>
        private void UpdateTotalEluentVolumeSeenAndColumnLength(byte[] userData, int offset)
        {
            //ColumnLength, 12 bits, unit: mm
            uint buf = BitConverter.ToUInt32(userData, offset);
            uint len = buf & 0xFFF00000;
            len >>= 20;
            m_ColumnLength.Update((int)len);

            //TotalEluentVolumeSeen, 20 bits
            uint val = buf & 0xFFFFF;
            m_TotalEluentVolumeSeen.Update((int)val);
        }


        private void UpdateMaxPressureAllowed(byte[] userData, int offset)
        {
            uint wBits = BitConverter.ToUInt16(userData, offset);
            m_MaxPressureAllowed.Update((int)wBits);
        }

        private void UpdateMaxTemperatureSeen(byte[] userData, int offset)
        {
            byte bbits = userData[offset];
            // The null-conditional call lets this be used by a type that lacks the property. In
            // practice, all three callers create it.
            m_MaxTemperatureSeen?.Update(bbits);
        }

        private void UpdateMaxPressureSeen(byte[] userData, int offset)
        {
            uint val = BitConverter.ToUInt16(userData, offset);
            m_MaxPumpPressureSeen?.Update((int)val);
        }

        private void UpdateInjectionsNumber(byte[] userData, int offset)
        {
            ushort wBits = BitConverter.ToUInt16(userData, offset);
            m_InjectionsNumber.Update(wBits);
        }

        private void UpdateSamplesConcentrated(byte[] userData, int offset)
        {
            ushort wBits = BitConverter.ToUInt16(userData, offset);
            m_ConcentratedSamplesNumber.Update(wBits);
        }

        /// <summary>
        /// Keeps the low 24 bits, so the largest value is 16777215. That still fits the int range
        /// of the property.
        /// </summary>
        private void UpdateInjectionsVolume(byte[] userData, int offset)
        {
            //InjectionsVolume  24 bits
            uint val = BitConverter.ToUInt32(userData, offset);
            val &= 0x00FFFFFF;
            m_InjectionsVolume.Update((int)val);
        }

        private void UpdateVolumeOfConcentrations(byte[] userData, int offset)
        {
            //VolumeOfConcentrations, 24 bits
            uint val = BitConverter.ToUInt32(userData, offset);
            val &= 0x00FFFFFF;
            m_ConcentrationsVolume.Update((int)val);
        }

        /// <summary>
        /// Stages the raw value in the buffer only. The property is written later by
        /// UpdateWeeklyPumpPressureProperty, after the weeks are sorted.
        /// </summary>
        private void UpdateWeeklyPumpPressure(byte[] userData, int offset, int index)
        {
            ushort val = BitConverter.ToUInt16(userData, offset);
            m_WeeklyData[index].Pressure = val;
        }

        private void UpdateWeeklyPumpPressureProperty(int index)
        {
            ushort val = m_WeeklyData[index].Pressure;
            m_WeeklyPumpPressureData[index].Update(val);
        }

        private void UpdateWeeklyPumpFlowRate(byte[] userData, int offset, int index)
        {
            byte val = userData[offset];
            m_WeeklyData[index].Flowrate = val;
        }

        /// <summary>
        /// Flow rate in hundredths, from one byte. For example, 150 becomes 1.5, and values stop at
        /// 2.55.
        /// </summary>
        private void UpdateWeeklyPumpFlowRateProperty(int index)
        {
            byte val = m_WeeklyData[index].Flowrate;
            double dVal = val / 100.0;
            m_WeeklyFlowRateData[index].Update(dVal);
        }

        /// <summary>
        /// Thousandths, over 24 bits. For example, 1500 becomes 1.5.
        /// </summary>
        private void UpdateMaxFlowRateSeen(byte[] userData, int offset)
        {
            //MaximumFlowrateSeen, 24 bits
            uint val = BitConverter.ToUInt32(userData, offset);
            val &= 0x00FFFFFF;
            double dVal = val / 1000.0;
            m_MaxPumpFlowRateSeen?.Update(dVal);
        }

        private void UpdateTypicalBackpressure(byte[] userData, int offset)
        {
            uint wBits = BitConverter.ToUInt16(userData, offset);
            m_TypicalBackpressure.Update((int)wBits);
        }

        /// <summary>
        /// Tenths over 24 bits. For example, 1234 becomes 123.4.
        /// </summary>
        private void UpdateCapacity(byte[] userData, int offset)
        {
            //Capacity of the Analytical Separator Column, 24 bits
            uint buf = BitConverter.ToUInt32(userData, offset);
            buf &= 0x00FFFFFF;
            double val = buf / 10.0;
            m_Capacity.Update(val);
        }

        /// <summary>
        /// Starts from Dashes. If the date conversion throws, a message naming the structure and
        /// property is audited, and Dashes is stored in place of a partial value.
        /// </summary>
        private void UpdateInstalledDate(byte[] userData, int offset)
        {
            const AuditLevel auditLevel = AuditLevel.Debug | AuditLevel.LogAnyway | AuditLevel.NoStatAudit;

            uint offsetMinutes = BitConverter.ToUInt32(userData, offset);
            string value = DateTimeHelper.Dashes;
            try
            {
                value = DateTimeHelper.GetFirmwareDateString(offsetMinutes);
            }
            catch (Exception x)
            {
                string message = string.Format(CultureInfo.CurrentCulture, Message.ConsumableInvalidDate,
                    m_Structure.Name, m_DateOfFirstInstall.Name, x.Message);
                m_Audit.AuditMessage(auditLevel, message);
            }
            m_DateOfFirstInstall.Update(value);
        }

        /// <summary>
        /// Unlike the combined column word, this field sits in bits 4 to 23. For example,
        /// 0x00012340 gives 0x1234 = 4660.
        /// </summary>
        private void UpdateTotalEluentVolumeSeen(byte[] userData, int offset)
        {
            //TotalEluentVolumeSeen, 20 bits
            uint val = BitConverter.ToUInt32(userData, offset);
            val &= 0x00FFFFF0;
            val >>= 4;
            m_TotalEluentVolumeSeen.Update((int)val);
        }

        /// <summary>
        /// Maps each byte to an eluent description. An unknown code becomes either Invalid or
        /// "Unknown (n)". The slots are filled in reverse: the byte at offset lands in the last
        /// property and the byte at offset+Length-1 in the first.
        /// </summary>
        private void UpdateEluentTypesSeen(byte[] userData, int offset)
        {
            for (int i = 0; i < m_EluentTypesSeen.Length; i++)
            {
                short val = userData[offset + i];
                string eluentDescription = SuppressorHelper.GetEluentTypeString(val);
                if (eluentDescription == CommonResources.Unknown)
                {
                    var eluentType = (Cartridge)val;
                    if (eluentType == Cartridge.Invalid)
                    {
                        eluentDescription = CommonResources.Invalid;
                    }
                    else
                    {
                        eluentDescription = CommonResources.Unknown + " (" + val.ToString(CultureInfo.InvariantCulture) + ")";
                    }
                }

                int index = m_EluentTypesSeen.Length - i - 1;
                m_EluentTypesSeen[index].Update(eluentDescription);
            }
        }

        private void UpdateBackgroundConductivity(byte[] userData, int offset, int index)
        {
            ushort val = BitConverter.ToUInt16(userData, offset);
            m_WeeklyData[index].Conductivity = val;
        }

        /// <summary>
        /// Tenths of the raw 16-bit value. For example, 253 becomes 25.3.
        /// </summary>
        private void UpdateBackgroundConductivityProperty(int index)
        {
            //BackgroundConductivity, 16 bits
            ushort val = m_WeeklyData[index].Conductivity;
            double conductance = val / 10.0;
            m_WeeklyBackgroundConductivityData[index].Update(conductance);
        }

        private void UpdateWeeklyDate(byte[] userData, int offset, int index)
        {
            uint val = BitConverter.ToUInt32(userData, offset);
            m_WeeklyData[index].Date = val;
        }

        /// <summary>
        /// Formats the staged date of a week and writes it. If formatting throws, the failure is
        /// audited and Dashes is written. Returns true only when the stored text differs from
        /// Dashes, and callers use that to decide whether the week's values are shown.
        /// </summary>
        private bool UpdateWeekProperty(int index)
        {
            const AuditLevel auditLevel = AuditLevel.Debug | AuditLevel.LogAnyway | AuditLevel.NoStatAudit;
            uint offsetMinutes = m_WeeklyData[index].Date;
            string val = DateTimeHelper.Dashes;
            try
            {
                val = DateTimeHelper.GetFirmwareDateString(offsetMinutes);
            }
            catch (Exception x)
            {
                string message = string.Format(Message.ConsumableInvalidDate, m_Structure.Name,
                    m_WeeklyDates[index].Name, x.Message);
                m_Audit.AuditMessage(auditLevel, message);
            }
            m_WeeklyDates[index].Update(val);
            return m_WeeklyDates[index].Value != DateTimeHelper.Dashes;
        }

        #endregion

        /// <summary>
        /// Unbinds the consumable from its tag and resets identity, flags and all user data.
        /// ProductTypeName, instrument name, group names and flow paths are not touched here.
        /// </summary>
        public void ClearData()
        {
            // Going through the setter also clears the TagNumber property.
            TagIndex = null;
            IsDetected = false;
            // Goes through the setter, which logs only if the flag actually changes.
            IsUserDataRead = false;
            IsTracked = false;

            m_ProductType.Update(Property.EmptyString);
            m_ProductId.Update(Property.EmptyString);
            m_ProductSerialNumber.Update(Property.EmptyString);
            m_ProductLotNumber.Update(Property.EmptyString);
            m_ProductBestUsedByDate.Update(DateTimeHelper.Dashes);
            m_MinutesSinceDataStale.Update(null);
            m_ReadWriteStatus.Update(null);

            ClearUserData();
        }

        /// <summary>
        /// Resets every decoded value to its empty form. The null checks cover properties that the
        /// consumable type never created, and the QAR lists are simply empty for non-separators.
        /// </summary>
        private void ClearUserData()
        {
            m_DateOfFirstInstall.Update(DateTimeHelper.Dashes);

            if (m_EluentTypesSeen != null)
            {
                m_EluentTypesSeen.ToList().ForEach(item => item.Update(Property.EmptyString));
            }

            if (m_WeeklyDates != null)
            {
                m_WeeklyDates.ToList().ForEach(item => item.Update(DateTimeHelper.Dashes));
            }

            // The flow-rate array is created together with the pump-pressure array, so one null
            // check covers both.
            if (m_WeeklyPumpPressureData != null)
            {
                m_WeeklyPumpPressureData.ToList().ForEach(item => item.Update(Property.EmptyNumber));
                m_WeeklyFlowRateData.ToList().ForEach(item => item.Update(Property.EmptyNumber));
            }
            if (m_WeeklyBackgroundConductivityData != null)
            {
                m_WeeklyBackgroundConductivityData.ToList().ForEach(item => item.Update(Property.EmptyNumber));
            }
            if (m_QarPeakNames != null)
            {
                m_QarPeakNames.ForEach(item => item.Update(s_NotApplicable));
            }
            if (m_QarRetentionTimes != null)
            {
                m_QarRetentionTimes.ForEach(item => item.Update(Property.EmptyNumber));
            }
            if (m_QarEfficiencies != null)
            {
                m_QarEfficiencies.ForEach(item => item.Update(Property.EmptyNumber));
            }
            if (m_QarAsymmetries != null)
            {
                m_QarAsymmetries.ForEach( item => item.Update(Property.EmptyNumber));
            }
            if (m_QarResolutions != null)
            {
                m_QarResolutions.ForEach(item => item.Update(Property.EmptyNumber));
            }
            m_QarPressure?.Update(Property.EmptyNumber);
            m_QarFlowRate?.Update(Property.EmptyNumber);

            m_TotalEluentVolumeSeen?.Update(Property.EmptyNumber);
            m_InjectionsNumber?.Update(Property.EmptyNumber);
            m_Capacity?.Update(Property.EmptyNumber);
            m_MaxPressureAllowed?.Update(Property.EmptyNumber);
            m_ColumnLength?.Update(Property.EmptyNumber);
            m_ColumnId?.Update(Property.EmptyNumber);
            m_ParticleSize?.Update(Property.EmptyNumber);
            m_MaxTemperatureAllowed?.Update(Property.EmptyNumber);
            m_TypicalBackpressure?.Update(Property.EmptyNumber);
            m_ConcentratedSamplesNumber?.Update(Property.EmptyNumber);
            m_InjectionsVolume?.Update(Property.EmptyNumber);
            m_ConcentrationsVolume?.Update(Property.EmptyNumber);
            m_MaxPumpFlowRateSeen?.Update(Property.EmptyNumber);
            m_MaxPumpPressureSeen?.Update(Property.EmptyNumber);
            m_MaxTemperatureSeen?.Update(Property.EmptyNumber);
            m_LastSeparatorPairedWithProductId?.Update(Property.EmptyString);
            m_LastSeparatorPairedWithSerialNumber?.Update(Property.EmptyString);
            m_LastGuardPairedWithProductId?.Update(Property.EmptyString);
            m_LastGuardPairedWithSerialNumber?.Update(Property.EmptyString);
        }

        #endregion

        #region Update Status

        /// <summary>
        /// Null is treated as empty. The property is written and logged only on a real change, so
        /// repeated updates with the same name produce no log noise.
        /// </summary>
        public void SetInstrumentName(string value)
        {
            if (value == null)
            {
                value = Property.EmptyString;
            }
            if (m_InstrumentName.Value == value)
            {
                return;
            }
            m_InstrumentName.Update(value);
            Log.PropertyChanged(LogName, m_InstrumentName, CallerMethodName);
        }

        /// <summary>
        /// Compares the stored int with the unsigned input and writes only on change, casting the
        /// value to int for storage.
        /// </summary>
        public void SetFlowPaths(uint value)
        {
            if (m_FlowPaths.Value == value)
            {
                return;
            }
            m_FlowPaths.Update((int)value);
            Log.PropertyChanged(LogName, m_FlowPaths, CallerMethodName);
        }

        public void SetMinutesSinceDataStale(int value)
        {
            if (m_MinutesSinceDataStale.Value == value)
            {
                return;
            }
            m_MinutesSinceDataStale.Update(value);
            Log.PropertyChanged(LogName, m_MinutesSinceDataStale, CallerMethodName);
        }

        public void SetGroupNames(string groupNames)
        {
            if (groupNames == null)
            {
                groupNames = Property.EmptyString;
            }
            if (m_GroupNames.Value == groupNames)
            {
                return;
            }
            m_GroupNames.Update(groupNames);
            Log.PropertyChanged(LogName, m_GroupNames, CallerMethodName);
        }

        /// <summary>
        /// Does nothing for types without this property. Otherwise it maps null to empty and writes
        /// and logs only on change.
        /// </summary>
        public void SetConductivityDeviceChannelName(string cdName)
        {
            if (m_ConductivityDeviceChannelName == null)
            {
                return;
            }
            if (cdName == null)
            {
                cdName = Property.EmptyString;
            }
            if (m_ConductivityDeviceChannelName.Value == cdName)
            {
                return;
            }
            m_ConductivityDeviceChannelName.Update(cdName);
            Log.PropertyChanged(LogName, m_ConductivityDeviceChannelName, CallerMethodName);
        }

        /// <summary>
        /// Does nothing for types without a compartment property. Otherwise it maps null to empty
        /// and writes and logs only on change.
        /// </summary>
        public void SetTemperatureCompartment(string tcName)
        {
            if (m_TemperatureCompartmentName == null)
            {
                return;
            }
            if (tcName == null)
            {
                tcName = Property.EmptyString;
            }
            if (m_TemperatureCompartmentName.Value == tcName)
            {
                return;
            }
            m_TemperatureCompartmentName.Update(tcName);
            Log.PropertyChanged(LogName, m_TemperatureCompartmentName, CallerMethodName);
        }

        #endregion

        /// <summary>
        /// Logs all three flags together, so each log line shows the full state after the change.
        /// </summary>
        public void UpdateIsTracked(bool value)
        {
            IsTracked = value;
            Log.WriteLine(LogName, "IsDetected = " + IsDetected + ", IsUserDataRead = " + IsUserDataRead +
                ", IsTracked = " + value);
        }

        /// <summary>
        /// Sets detection first, then the user-data flag, which logs separately if it changed. One
        /// summary line follows.
        /// </summary>
        public void UpdateIsDetected(bool isDetected, bool isUserDataRead)
        {
            IsDetected = isDetected;
            IsUserDataRead = isUserDataRead;
            Log.WriteLine(LogName, "IsDetected = " + isDetected + ", IsUserDataRead = " + isUserDataRead +
                ", IsTracked = " + IsTracked);
        }

        /// <summary>
        /// Compares by the enum's int value and logs the enum name only when the status changes.
        /// </summary>
        public void UpdateReadWriteStatus(ReadWriteStatusType value)
        {
            if (m_ReadWriteStatus.Value == (int)value)
            {
                return;
            }
            m_ReadWriteStatus.Update((int)value);
            Log.PropertyChangedEnum(LogName, m_ReadWriteStatus, value.ToString(), CallerMethodName);
        }

        /// <summary>
        /// Marks the consumable as refreshed only after the whole tag decode has returned without
        /// throwing.
        /// </summary>
        public void Update(RfidTag tag)
        {
            UpdateFromTag(tag);
            IsUpdated = true;
        }

        /// <summary>
        /// A tag that is neither detected nor tracked empties the consumable. A change of product
        /// type or serial number also clears it before the new values are copied, so that no user
        /// data from the earlier product survives.
        /// </summary>
        private void UpdateFromTag(RfidTag tag)
        {
            if (!tag.IsDetected && !tag.IsTracked)
            {
                ClearData();
                return;
            }

            //clear tag info only properties
            if (ProductType != tag.ProductType || ProductSerialNumber != tag.ProductSerialNumber)
            {
                ClearData();
            }

            // Tells the tag which consumable structure now represents it.
            tag.ConsumableNamePrefix = m_ConsumableNamePrefix;
            TagIndex = tag.Index;
            IsDetected = tag.IsDetected;
            IsUserDataRead = tag.IsUserDataRead;
            IsTracked = tag.IsTracked;

            m_ProductId.Update(tag.ProductId);
            m_ProductType.Update(tag.ProductType);
            m_ProductSerialNumber.Update(tag.ProductSerialNumber);
            m_ProductLotNumber.Update(tag.ProductLotNumber);
            m_ProductBestUsedByDate.Update(tag.ProductBestUsedByDate);

            // These setters each log only on change, so an unchanged tag produces no
            // property-change entries.
            SetInstrumentName(tag.InstrumentName);
            SetFlowPaths(tag.FlowPaths);
            SetGroupNames(tag.GroupNames);
            SetConductivityDeviceChannelName(tag.ConductivityDeviceChannelName);
            SetTemperatureCompartment(tag.TemperatureCompartmentName);

            // DateOfFirstInstall here still holds its value from before this call, because user
            // data is decoded only after the log line is written.
            var description = ProductTypeName + Environment.NewLine +
                "ProductId \"" + ProductId + "\", " +
                "SerialNumber \"" + ProductSerialNumber + "\", " +
                "ProductType  \"" + ProductType + "\", " +
                "Lot \"" + ProductLotNumber + ", " +
                "DateOfFirstInstall " + DateOfFirstInstall + Environment.NewLine +
                "Consumable.IsUserDataRead = " + IsUserDataRead + Environment.NewLine +
                Environment.NewLine +
                tag.GetInfo();
            Log.WriteLine(LogName, description);

            // User data is decoded only when the tag reports it as read. Otherwise all decoded
            // values are cleared, so no stale figures remain.
            if (IsUserDataRead)
            {
                UpdateUserData(tag);
            }
            else
            {
                ClearUserData();
            }
        }

        /// <summary>
        /// Decodes tag.UserData by consumable type, using the offsets in the per-type offset
        /// classes. Each branch calls only decoders whose properties that type created. Every type
        /// writes DateOfFirstInstall first.
        /// </summary>
        public void UpdateUserData(RfidTag tag)
        {
            if(tag == null)
            {
                throw new ArgumentNullException(nameof (tag));
            }
            byte[] userData = tag.UserData;

            UpdateInstalledDate(userData, RfidBlockDataConstants.DateOfFirstInstall);
            if (m_ConsumableType == ConsumableType.Separator)
            {
                UpdateInjectionsNumber(userData,
                    SeparatorRfidBlockDataOffsets.InjectionsNumber);
                UpdateInjectionsVolume(userData,
                    SeparatorRfidBlockDataOffsets.InjectionsVolume);
                UpdateMaxPressureSeen(userData,
                    SeparatorRfidBlockDataOffsets.MaxPressureSeen);
                UpdateMaxFlowRateSeen(userData,
                    SeparatorRfidBlockDataOffsets.MaxFlowRateSeen);
                UpdateMaxTemperatureSeen(userData,
                    SeparatorRfidBlockDataOffsets.MaxTemperatureSeen);
                UpdateMaxPressureAllowed(userData,
                    SeparatorRfidBlockDataOffsets.MaxPressureAllowed);

                UpdateTotalEluentVolumeSeenAndColumnLength(userData,
                    SeparatorRfidBlockDataOffsets.ColumnLengthTotalEluentVolumeSeen);

                UpdateEluentTypesSeen(userData,
                    SeparatorRfidBlockDataOffsets.EluentTypesSeen);
                UpdateParticleSize(userData,
                    SeparatorRfidBlockDataOffsets.ParticleSize);

                UpdateColumnId(userData,
                    SeparatorRfidBlockDataOffsets.ColumnId);

                UpdateMaxTemperatureAllowed(userData,
                    SeparatorRfidBlockDataOffsets.MaxTemperatureAllowed);

                UpdateCapacity(userData,
                    SeparatorRfidBlockDataOffsets.Capacity);
                UpdateGuardColumnUsedProductId(userData,
                    SeparatorRfidBlockDataOffsets.GuardPairedWithProductId);
                UpdateGuardColumnUsedSerialNumber(userData,
                    SeparatorRfidBlockDataOffsets.GuardPairedWithSerialNo);

                // The first QarRetentionBlock6 retention times are read as 16-bit values walking
                // down from the Block5 offset, two bytes apart. For example, i = 1 reads two bytes
                // below i = 0. The rest continue the same way from the Block6 offset.
                for (int i = 0; i < RfidQarIndex.QarRetentionBlock6; i++)
                {
                    UpdateQarRetentionTime(userData,
                        SeparatorRfidBlockDataOffsets.QarRetentionTimeBlock5 - 2 * i, i);
                }
                for (int i = RfidQarIndex.QarRetentionBlock6; i < RfidBlockDataConstants.QarValueCount; i++)
                {
                    UpdateQarRetentionTime(userData,
                        SeparatorRfidBlockDataOffsets.QarRetentionTimeBlock6 -
                        2 * (i - RfidQarIndex.QarRetentionBlock6), i);
                }

                // Efficiencies 0 to 9 come from four pair blocks and one cross-block pair.
                // Efficiency 10 is added from the combined word that also carries asymmetry 0.
                UpdateQarEfficiencyPair(userData,
                    SeparatorRfidBlockDataOffsets.QarEfficiencyBlock6, 0);
                UpdateQarEfficiencyPairCrossBlock(userData,
                    SeparatorRfidBlockDataOffsets.QarEfficiencyCrossBlock, 2);
                UpdateQarEfficiencyPair(userData,
                    SeparatorRfidBlockDataOffsets.QarEfficiencyBlock7, 4);
                UpdateQarEfficiencyPair(userData,
                    SeparatorRfidBlockDataOffsets.QarEfficiencyBlock7Cont, 6);
                UpdateQarEfficiencyPair(userData,
                    SeparatorRfidBlockDataOffsets.QarEfficiencyBlock8, 8);
                UpdateQarEfficiencyAsymmetry(userData,
                    SeparatorRfidBlockDataOffsets.QarEfficiencyAsymmetry);

                // Asymmetry 0 has come from the combined word. Here 1 and 2 come from a pair, 3
                // from a single value, 4 from a cross-block value, and 5 to 10 from three further
                // pairs.
                UpdateQarAsymmetryPair(userData,
                    SeparatorRfidBlockDataOffsets.QarAsymmetry3, 1);
                UpdateQarAsymmetry(userData,
                    SeparatorRfidBlockDataOffsets.QarAsymmetry4, 3);
                UpdateQarAsymmetryCrossBlock(userData,
                    SeparatorRfidBlockDataOffsets.QarAsymmetryCrossBlock5, 4);
                UpdateQarAsymmetryPair(userData,
                    SeparatorRfidBlockDataOffsets.QarAsymmetry6, 5);
                UpdateQarAsymmetryPair(userData,
                    SeparatorRfidBlockDataOffsets.QarAsymmetry7, 7);
                UpdateQarAsymmetryPair(userData,
                    SeparatorRfidBlockDataOffsets.QarAsymmetry8, 9);


                //2-byte unsigned integer (combination 1)
                for (int i = 0; i < RfidQarIndex.QarResolutionBlock9; i++)
                {
                    UpdateQarResolution(userData,
                        SeparatorRfidBlockDataOffsets.QarResolution1 - 2 * i, i);
                }
                for (int i = RfidQarIndex.QarResolutionBlock9; i < RfidQarIndex.QarResolutionBlock10; i++)
                {
                    UpdateQarResolution(userData,
                        SeparatorRfidBlockDataOffsets.QarResolution2 -
                        2 * (i - RfidQarIndex.QarResolutionBlock9), i);
                }
                for (int i = RfidQarIndex.QarResolutionBlock10; i < 11; i++)
                {
                    UpdateQarResolution(userData,
                        SeparatorRfidBlockDataOffsets.QarResolution3 -
                        2 * (i - RfidQarIndex.QarResolutionBlock10), i);
                }

                //16-bit unsigned integer
                UpdateQarPressure(userData, SeparatorRfidBlockDataOffsets.QarPressure);

                UpdateQarFlowRate(userData, SeparatorRfidBlockDataOffsets.QarFlowRate);

                UpdateWeeklyPressureDataAndFlowRate(userData,
                    SeparatorRfidBlockDataOffsets.WeeklyPressure);

                //Save Qar peak name
                m_QarPeakNames.ForEach(item => item.Update(s_NotApplicable));
                var peaks = QAR.GetPeaks(m_ProductId.Value);
                int min = Math.Min(peaks.Count, m_QarPeakNames.Count);
                for (int peakNameIndex = 0; peakNameIndex < min; peakNameIndex++)
                {
                    string peak = peaks[peakNameIndex];
                    m_QarPeakNames[peakNameIndex].Update(peak);
                }
            }

            // Guard decodes the column fields plus the separator it was paired with and its
            // typical backpressure. It has no QAR values.
            if (m_ConsumableType == ConsumableType.Guard)
            {
                UpdateInjectionsNumber(userData,
                    GuardRfidBlockDataOffsets.InjectionsNumber);
                UpdateInjectionsVolume(userData,
                    GuardRfidBlockDataOffsets.InjectionsVolume);
                UpdateMaxPressureSeen(userData,
                    GuardRfidBlockDataOffsets.MaxPressureSeen);
                UpdateMaxFlowRateSeen(userData,
                    GuardRfidBlockDataOffsets.MaxFlowRateSeen);
                UpdateMaxTemperatureSeen(userData,
                    GuardRfidBlockDataOffsets.MaxTemperatureSeen);
                UpdateMaxPressureAllowed(userData,
                    GuardRfidBlockDataOffsets.MaxPressureAllowed);
                UpdateTotalEluentVolumeSeenAndColumnLength(userData,
                    GuardRfidBlockDataOffsets.ColumnLengthTotalEluentVolumeSeen);
                UpdateEluentTypesSeen(userData,
                    GuardRfidBlockDataOffsets.EluentTypesSeen);
                UpdateParticleSize(userData,
                    GuardRfidBlockDataOffsets.ParticleSize);

                UpdateColumnId(userData,
                    GuardRfidBlockDataOffsets.ColumnId);

                UpdateMaxTemperatureAllowed(userData,
                    GuardRfidBlockDataOffsets.MaxTemperatureAllowed);

                UpdateCapacity(userData,
                    GuardRfidBlockDataOffsets.Capacity);
                UpdateSeparatorColumnUsedProductId(userData,
                    GuardRfidBlockDataOffsets.SeparatorPairedWithProductId);
                UpdateSeparatorColumnUsedSerialNumber(userData,
                    GuardRfidBlockDataOffsets.SeparatorPairedWithSerialNo);
                UpdateTypicalBackpressure(userData,
                    GuardRfidBlockDataOffsets.TypicalBackpressure);
                UpdateWeeklyPressureDataAndFlowRate(userData,
                    GuardRfidBlockDataOffsets.WeeklyPressure);
            }

            // Concentrator records both pairings and its concentration counters. It has no total
            // eluent volume or column dimensions.
            if (m_ConsumableType == ConsumableType.Concentrator)
            {
                UpdateCapacity(userData,
                    ConcentratorRfidBlockDataOffsets.Capacity);

                UpdateMaxPressureAllowed(userData,
                    ConcentratorRfidBlockDataOffsets.MaxPressureAllowed);
                UpdateTypicalBackpressure(userData,
                    ConcentratorRfidBlockDataOffsets.TypicalBackpressure);
                UpdateSamplesConcentrated(userData,
                    ConcentratorRfidBlockDataOffsets.SamplesConcentrated);
                UpdateVolumeOfConcentrations(userData,
                    ConcentratorRfidBlockDataOffsets.VolumeOfConcentrations);
                UpdateGuardColumnUsedProductId(userData,
                    ConcentratorRfidBlockDataOffsets.GuardPairedWithProductId);
                UpdateGuardColumnUsedSerialNumber(userData,
                    ConcentratorRfidBlockDataOffsets.GuardPairedWithSerialNo);
                UpdateSeparatorColumnUsedProductId(userData,
                    ConcentratorRfidBlockDataOffsets.SeparatorPairedWithProductId);
                UpdateSeparatorColumnUsedSerialNumber(userData,
                    ConcentratorRfidBlockDataOffsets.SeparatorPairedWithSerialNo);
                UpdateEluentTypesSeen(userData,
                    ConcentratorRfidBlockDataOffsets.EluentTypesSeen);

                UpdateMaxTemperatureAllowed(userData,
                    ConcentratorRfidBlockDataOffsets.MaxTemperatureAllowed);
                UpdateMaxTemperatureSeen(userData,
                    ConcentratorRfidBlockDataOffsets.MaxTemperatureSeen);

                UpdateWeeklyPressureDataAndFlowRate(userData,
                    ConcentratorRfidBlockDataOffsets.WeeklyPressure);
            }

            // Trap reads its total eluent volume from bits 4 to 23 through
            // UpdateTotalEluentVolumeSeen. It has no injection counters.
            if (m_ConsumableType == ConsumableType.Trap)
            {
                UpdateCapacity(userData, TrapRfidBlockDataOffsets.Capacity);
                UpdateMaxPressureAllowed(userData,
                    TrapRfidBlockDataOffsets.MaxPressureAllowed);
                UpdateTypicalBackpressure(userData,
                    TrapRfidBlockDataOffsets.TypicalBackpressure);
                UpdateTotalEluentVolumeSeen(userData,
                    TrapRfidBlockDataOffsets.TotalEluentVolumeSeen);
                UpdateMaxFlowRateSeen(userData,
                    TrapRfidBlockDataOffsets.MaxFlowRateSeen);
                UpdateEluentTypesSeen(userData,
                    TrapRfidBlockDataOffsets.EluentTypesSeen);
                UpdateGuardColumnUsedProductId(userData,
                    TrapRfidBlockDataOffsets.GuardPairedWithProductId);
                UpdateGuardColumnUsedSerialNumber(userData,
                    TrapRfidBlockDataOffsets.GuardPairedWithSerialNo);
                UpdateSeparatorColumnUsedProductId(userData,
                    TrapRfidBlockDataOffsets.SeparatorPairedWithProductId);
                UpdateSeparatorColumnUsedSerialNumber(userData,
                    TrapRfidBlockDataOffsets.SeparatorPairedWithSerialNo);
                UpdateWeeklyPressureDataAndFlowRate(userData,
                    TrapRfidBlockDataOffsets.WeeklyPressure);
            }

            // Conductivity types share the weekly pair layout with a conductivity word in place of
            // pressure and flow. With offset 200, week i takes its date from 200 to 203 and its
            // conductivity from 198 to 199. Week i+1 takes its date from 193 to 196 and its
            // conductivity from 191 to 192.
            if (ConductivityDetectorChannel.IsConductivityType(m_ConsumableType))
            {
                UpdateInjectionsNumber(userData,
                    BriletecCrsRfidBlockDataOffsets.InjectionsNumber);
                UpdateTotalEluentVolumeSeen(userData,
                    BriletecCrsRfidBlockDataOffsets.TotalEluentVolumeSeen);
                UpdateEluentTypesSeen(userData,
                    BriletecCrsRfidBlockDataOffsets.EluentTypesSeen);

                int offset = BriletecCrsRfidBlockDataOffsets.BackgroundConductivity;
                for (int i = 0; i < RfidBlockDataConstants.TotalWeeks - 1; i += 2)
                {
                    UpdateWeeklyDate(userData, offset, i);
                    UpdateBackgroundConductivity(userData, offset - 2, i);

                    UpdateWeeklyDate(userData, offset - 4 - 2 - 1, i + 1);
                    UpdateBackgroundConductivity(userData, offset - 2 - 4 - 2 - 1, i + 1);
                    offset -= RfidBlockDataConstants.WeeklyBlockSize;
                }
                // The same fix, sort and publish sequence as the pump series, so that weekly dates
                // and conductivities stay aligned after sorting.
                WeeklyDataCorrectInvalidDates();
                var comparer = new WeeklyDateComparer();
                Array.Sort(m_WeeklyData, RfidBlockDataConstants.CircularQueueWeeksStart,
                    RfidBlockDataConstants.TotalWeeks - RfidBlockDataConstants.CircularQueueWeeksStart, comparer);
                for (int i = 0; i < RfidBlockDataConstants.TotalWeeks; i++)
                {
                    if (UpdateWeekProperty(i))
                    {
                        UpdateBackgroundConductivityProperty(i);
                    }
                    else
                    {
                        m_WeeklyBackgroundConductivityData[i].Update(Property.EmptyNumber);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the localized display name for each defined type. A value outside the enum falls
        /// back to its ToString text, for example "9" for (ConsumableType)9.
        /// </summary>
        public static string GetTypeFullName(ConsumableType consumableType)
        {
            string typeFullName;
            switch (consumableType)
            {
                case ConsumableType.Separator:
                    typeFullName = Resources.Consumable_SeparatorColumn;
                    break;
                case ConsumableType.Guard:
                    typeFullName = Resources.Consumable_GuardColumn;
                    break;
                case ConsumableType.Concentrator:
                    typeFullName = Resources.Consumable_ConcentratorColumn;
                    break;
                case ConsumableType.Trap:
                    typeFullName = Resources.Consumable_TrapColumn;
                    break;
                case ConsumableType.CRS:
                    typeFullName = Resources.Consumable_ChemicallyRegeneratedSuppressor;
                    break;
                case ConsumableType.BRILETEC:
                    typeFullName = Resources.Consumable_CarbonateRemovalDevice;
                    break;
                default:
                    typeFullName = consumableType.ToString();
                    break;
            }
            return typeFullName;
        }

        #endregion

        #region Public Types

        /// <summary>
        /// The type decides which properties are created and which byte layout UpdateUserData
        /// decodes. Its ToString text also forms part of m_Name.
        /// </summary>
        public enum ConsumableType
        {
            Separator,
            Guard,
            Concentrator,
            Trap,
            CRS,
            BRILETEC
        }

        /// <summary>
        /// Stored in m_ReadWriteStatus as its int value, with Good at 0.
        /// </summary>
        public enum ReadWriteStatusType
        {
            Good,
            WriteError,
            ReadError,
            ReadWriteError
        }

        #endregion
    }
}
