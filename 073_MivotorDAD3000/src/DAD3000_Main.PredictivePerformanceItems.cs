/*
 * Builds the device's maintenance and lamp-life symbols: running-time counters, Service and
 * Qualification structs holding dates and day intervals, UV and VIS lamp operation-time structs
 * with warning and limit thresholds, lamp ignition counters, exposure times and lamp intensities.
 * CreatePredictivePerformanceItems creates each symbol from a typed range, gives it a unit from
 * one shared UnitConversion and an audit level, and stores it in an m_prop_ or m_cmd_ field, so
 * code that uses those fields needs this method to have run first. Symbols that users may change
 * get a set handler and a preflight handler subscribed here. Visibility is fixed while building:
 * lamp items are hidden when Driver.Cfg reports that lamp as not configured, and several service,
 * qualification and threshold items are hidden when Driver.Is670OrLess is true.
 */
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.Symbols.Extensions;

using CmHelpers;

using Mivotor.DAD3000.Properties;


namespace Mivotor.DAD3000
{
    // the structure for the main device
    /////////////////////////////////////////////////////////////////////////
    internal partial class DAD3000_Main
    {
        /////////////////////////////////////////////////////////////////////////
        internal void CreatePredictivePerformanceItems()
        {
            // Operating Hours
            UnitConversion unitConversion = new UnitConversion();

            // The operating hours value is limited to 0 through 1.0E6 and carries a seconds unit,
            // so the top of the range is 1,000,000 / 3600, about 277.8 hours. CreateDouble gets
            // only two arguments here, while the power-on time and lamp time types further down
            // pass a third argument of 2.
            ITypeDouble operatingHoursType = DDK.CreateDouble(0.0, 1.0E6);
            // The unit name comes from the UnitConversion instance created just above. Every
            // seconds, days, volt and AU unit in this method uses that same instance.
            operatingHoursType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            // The symbol name comes from nameof(OperatingHours), so renaming that member also
            // renames the symbol. The help text comes from the resources.
            m_prop_OperatingHours = Device.CreateProperty(nameof(OperatingHours), Resources.hidOperatingHours, operatingHoursType);
            // The two audit flags are combined with a bitwise OR. Almost every symbol in this
            // method gets both flags; the ones that get fewer have their own comment at their
            // assignment.
            m_prop_OperatingHours.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // The cast uses 'as', so attrDef would be null if the returned property did not
            // implement IAttributeDefinition, and the AddSmall call on the next line would then
            // throw.
            IAttributeDefinition attrDef = m_prop_OperatingHours as IAttributeDefinition;
            // Adds attribute 306 with value 3. Standby hours gets the same pair and power-on time
            // gets 306 with 4.
            attrDef.AddSmall(306, '\u0003');

            // Standby Hours
            ITypeDouble standbyHoursType = DDK.CreateDouble(0.0, 1.0E6);
            // Standby hours is set up exactly like operating hours: the same 0 to 1.0E6 range, the
            // same seconds unit and both audit flags.
            standbyHoursType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            m_prop_StandbyHours = Device.CreateProperty(nameof(StandbyHours), Resources.hidStandbyHours, standbyHoursType);
            m_prop_StandbyHours.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // attrDef is one local variable reused for every property. It has to be reassigned
            // before each AddSmall call, or the attribute lands on the symbol handled before it.
            attrDef = m_prop_StandbyHours as IAttributeDefinition;
            attrDef.AddSmall(306, '\u0003');

            // Power On Time
            ITypeDouble powerOnTimeType = DDK.CreateDouble(0.0, 1.0E6, 2);
            // Power-on time uses the same seconds range as the hours counters, but its type is
            // created with the extra argument 2.
            powerOnTimeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            m_prop_PowerOnTime = Device.CreateProperty(nameof(PowerOnTime), Resources.hidPowerOnTime, powerOnTimeType);
            m_prop_PowerOnTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            attrDef = m_prop_PowerOnTime as IAttributeDefinition;
            // Power-on time is the only one of the three counters that gets value 4 instead of 3
            // for attribute 306.
            attrDef.AddSmall(306, '\u0004');

            // "Service"
            m_cmd_ServiceDone = Device.CreateCommand(nameof(ServiceDone), Resources.hidServiceDone);
            // The ServiceDone command is hidden from the symbol table exactly when
            // Driver.Is670OrLess is true. The Service struct, the QualificationDone command and
            // the Qualification struct use the same flag.
            m_cmd_ServiceDone.ExcludeFromSymbolTable = Driver.Is670OrLess;
            // The command is audited with both flags, like the properties, so running it is
            // recorded the same way.
            m_cmd_ServiceDone.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // The handlers are subscribed with +=, so calling this method a second time on the
            // same command would subscribe each handler twice.
            m_cmd_ServiceDone.OnCommand += On_ServiceDone;
            // A preflight handler is subscribed next to the run handler. OnPreflight_ServiceDone
            // is a different method from the shared preflight handlers used for the interval
            // settings.
            m_cmd_ServiceDone.OnPreflightCommand += OnPreflight_ServiceDone;

            // Losung.pdf module service
            IStruct serviceStruct = Device.CreateStruct(nameof(Service), Resources.info_service);
            // Exclusion is set on the struct itself; its members get no exclusion setting of their
            // own in this method.
            serviceStruct.ExcludeFromSymbolTable = Driver.Is670OrLess;
            // The struct carries both audit flags, in addition to the flags set on each of its
            // members.
            serviceStruct.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // 0x0E42 is 3650 days, about ten years (10 x 365). In both the service warning period
            // and the service interval a value of 0 shows as "None".
            ITypeInt serviceWarningPeriodType = DDK.CreateInt(0, 0x0E42);  //Service interval 3650 days
            serviceWarningPeriodType.AddNamedValue("None", 0);
            // Both service day types use the days unit, not seconds. A warning period of 30 is
            // therefore 30 days, and the highest value, 3650, is about ten years.
            serviceWarningPeriodType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitDays);

            ITypeInt serviceIntervalType = DDK.CreateInt(0, 0x0E42);  //Service intervall 3650 days
            serviceIntervalType.AddNamedValue("None", 0);    // deactivate service intervall
            serviceIntervalType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitDays);

            // The date is stored as a string type created with length 25, not as a date or number
            // type. The qualification date and both lamp change dates use the same length.
            ITypeString lastServiceDateType = DDK.CreateString(25);

            // CreateStandardProperty receives no name or help text, only a StandardPropertyID. The
            // ID chosen here, LastSaveDate, therefore decides which member of the Service struct
            // this property becomes.
            m_prop_LastServiceDate = serviceStruct.CreateStandardProperty(StandardPropertyID.LastSaveDate, lastServiceDateType);
            m_prop_LastServiceDate.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            attrDef = m_prop_LastServiceDate as IAttributeDefinition;
            // Date properties get attribute 305 with value 1. The last qualification date and both
            // lamp change dates get the same pair.
            attrDef.AddSmall(305, '\u0001');

            // The interval uses the SaveInterval slot of the struct and the type that names 0 as
            // None.
            m_prop_ServiceInterval = serviceStruct.CreateStandardProperty(StandardPropertyID.SaveInterval, serviceIntervalType);
            m_prop_ServiceInterval.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // Each service setting has its own set handler, so a change to the interval runs
            // On_ServiceInterval and not the warning-period handler.
            m_prop_ServiceInterval.OnSetProperty += On_ServiceInterval;
            // The interval and the warning period share OnPreflight_ChangePerformanceLimit. The UV
            // and VIS warning and limit thresholds use the same preflight handler.
            m_prop_ServiceInterval.OnPreflightSetProperty += OnPreflight_ChangePerformanceLimit;
            attrDef = m_prop_ServiceInterval as IAttributeDefinition;
            // The interval gets attribute 306 with value 2 and the warning period gets 306 with 0.
            // The qualification interval and warning period get the same pairs.
            attrDef.AddSmall(306, '\u0002');

            // The warning period is built from serviceWarningPeriodType, which has the same 0 to
            // 3650 day range as the interval.
            m_prop_ServiceWarningPeriod = serviceStruct.CreateStandardProperty(StandardPropertyID.SaveWarningPeriod, serviceWarningPeriodType);
            m_prop_ServiceWarningPeriod.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // Set handler for the warning period; its preflight check on the next line is the same
            // one used by the interval.
            m_prop_ServiceWarningPeriod.OnSetProperty += On_ServiceWarningPeriod;
            m_prop_ServiceWarningPeriod.OnPreflightSetProperty += OnPreflight_ChangePerformanceLimit;
            attrDef = m_prop_ServiceWarningPeriod as IAttributeDefinition;
            // '\0' is the character with code 0, so this attribute gets value 0.
            attrDef.AddSmall(306, '\0');

            // make the maintenance information display the last service date
            serviceStruct.DefaultGetProperty = m_prop_LastServiceDate;

            // "Qualification"
            // --> see See Mantis 0003801: Optics Qualification Test can not be performed correctly
            // ( don't access a command in the preflight function whose preflight function doesn't get called until after the completion of the parent method
            m_cmd_QualificationDone = Device.CreateCommand(nameof(QualificationDone), Resources.hidQualificationDone);
            // Hidden on the same Driver.Is670OrLess condition as the service command.
            m_cmd_QualificationDone.ExcludeFromSymbolTable = Driver.Is670OrLess;
            m_cmd_QualificationDone.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // The qualification command gets a run handler and its own preflight handler, in the
            // same pattern as the service command.
            m_cmd_QualificationDone.OnCommand += On_QualificationDone;
            m_cmd_QualificationDone.OnPreflightCommand += OnPreflight_QualificationDone;

            // Lausanne.pdf module qualification
            IStruct qualificationStruct = Device.CreateStruct(nameof(Qualification), Resources.info_qual);
            // The Qualification struct is hidden on the same flag as the Service struct.
            qualificationStruct.ExcludeFromSymbolTable = Driver.Is670OrLess;
            qualificationStruct.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // The operator name type is created with length 31, longer than the 25 used for dates.
            // It is used only by the qualification operator property below.
            ITypeString qualificationOperatorType = DDK.CreateString(31);
            // The qualification warning period, grace period and interval each allow 0 to 3650
            // days, and 0 shows as "None".
            ITypeInt qualificationWarningPeriodType = DDK.CreateInt(0, 0x0E42);  //Service interval 3650 days
            // Naming 0 as None lets a warning period of 0 display as None instead of a number of
            // days.
            qualificationWarningPeriodType.AddNamedValue("None", 0);
            qualificationWarningPeriodType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitDays);

            // The grace period exists only for qualification; the Service struct has no grace
            // period member.
            ITypeInt qualificationGracePeriodType = DDK.CreateInt(0, 0x0E42);  //Service interval 3650 days
            qualificationGracePeriodType.AddNamedValue("None", 0);
            qualificationGracePeriodType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitDays);

            // Same 0 to 3650 day range and None value as the service interval.
            ITypeInt qualificationIntervalType = DDK.CreateInt(0, 0x0E42);  //Service intervall 3650 days
            qualificationIntervalType.AddNamedValue("None", 0);    // deactivate service intervall
            qualificationIntervalType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitDays);

            // Same 25-length string as the last service date.
            ITypeString lastQualificationDateType = DDK.CreateString(25);

            // The qualification date uses the same LastSaveDate slot as the service date, but in
            // the other struct.
            m_prop_LastQualificationDate = qualificationStruct.CreateStandardProperty(StandardPropertyID.LastSaveDate, lastQualificationDateType);
            m_prop_LastQualificationDate.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            attrDef = m_prop_LastQualificationDate as IAttributeDefinition;
            // The date gets the same 305 and 1 attribute as the service date.
            attrDef.AddSmall(305, '\u0001');

            // The operator property has no set handler, no preflight handler and no attribute
            // added.
            m_prop_LastQualificationOperator = qualificationStruct.CreateStandardProperty(StandardPropertyID.LastSaveOperator, qualificationOperatorType);
            m_prop_LastQualificationOperator.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;

            // The interval uses the struct's SaveInterval slot.
            m_prop_QualificationInterval = qualificationStruct.CreateStandardProperty(StandardPropertyID.SaveInterval, qualificationIntervalType);
            m_prop_QualificationInterval.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_QualificationInterval.OnSetProperty += On_QualificationInterval;
            // All three qualification day settings share OnPreflight_ChangeQualificationInterval
            // instead of the performance-limit preflight used for the service settings, while each
            // keeps its own set handler.
            m_prop_QualificationInterval.OnPreflightSetProperty += OnPreflight_ChangeQualificationInterval;
            attrDef = m_prop_QualificationInterval as IAttributeDefinition;
            // Same 306 and 2 attribute as the service interval.
            attrDef.AddSmall(306, '\u0002');

            // The warning period uses the same preflight handler as the interval.
            m_prop_QualificationWarningPeriod = qualificationStruct.CreateStandardProperty(StandardPropertyID.SaveWarningPeriod, qualificationWarningPeriodType);
            m_prop_QualificationWarningPeriod.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_QualificationWarningPeriod.OnSetProperty += On_QualificationWarningPeriod;
            m_prop_QualificationWarningPeriod.OnPreflightSetProperty += OnPreflight_ChangeQualificationInterval;
            attrDef = m_prop_QualificationWarningPeriod as IAttributeDefinition;
            attrDef.AddSmall(306, '\0');

            // The grace period uses the SaveGracePeriod slot, which no other struct in this method
            // uses.
            m_prop_QualificationGracePeriod = qualificationStruct.CreateStandardProperty(StandardPropertyID.SaveGracePeriod, qualificationGracePeriodType);
            m_prop_QualificationGracePeriod.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_QualificationGracePeriod.OnSetProperty += On_QualificationGracePeriod;
            m_prop_QualificationGracePeriod.OnPreflightSetProperty += OnPreflight_ChangeQualificationInterval;
            attrDef = m_prop_QualificationGracePeriod as IAttributeDefinition;
            // The grace period gets 306 with 0, like both warning periods.
            attrDef.AddSmall(306, '\0');

            // make the calibration information display the last qualification date
            qualificationStruct.DefaultGetProperty = m_prop_LastQualificationDate;

            // "UV Lamp Operation Time"
            ITypeString lastUVLampChangeDateType = DDK.CreateString(25);
            // Lamp change dates are top-level device properties and are not members of the lamp
            // operation-time structs.
            m_prop_LastUVLampChangeDate = Device.CreateProperty(nameof(LastUVLampChangeDate), Resources.hidLastUVLampChangeDate, lastUVLampChangeDateType);
            m_prop_LastUVLampChangeDate.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // ExcludeFromSymbolTable takes the negated result of IsUVLampConfigured, so the symbol
            // is hidden when no UV lamp is configured. Every UV item below uses this check, and
            // every VIS item uses IsVISLampConfigured.
            m_prop_LastUVLampChangeDate.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();
            // Gets the same 305 and 1 date attribute as the service date.
            attrDef = m_prop_LastUVLampChangeDate as IAttributeDefinition;
            attrDef.AddSmall(305, '\u0001');

            // The struct name is a string literal, not nameof, so renaming any member does not
            // change it. The VIS struct is named the same way.
            IStruct uvLampOperationTimeStruct = Device.CreateStruct("UVLampOperationTime", Resources.info_uv_time);
            uvLampOperationTimeStruct.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // Only the lamp check hides the struct. Its warning and limit members are also hidden
            // by Driver.Is670OrLess.
            uvLampOperationTimeStruct.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();
            attrDef = uvLampOperationTimeStruct as IAttributeDefinition;
            // The struct itself gets attribute 304 with value 0; the VIS struct gets the same
            // pair.
            attrDef.AddSmall(304, '\0');

            // The running operation time passes the extra argument 2 and names no values, while
            // the warning and limit types below pass no third argument and name 0.0 as Off.
            ITypeDouble uvLampOperationTimeType = DDK.CreateDouble(0.0, 1.0E6, 2);   //some very large number
            uvLampOperationTimeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            // The warning threshold uses the same 0 to 1.0E6 seconds range as the running time it
            // is compared with.
            ITypeDouble uvLampOperationTimeWarningType = DDK.CreateDouble(0.0, 1.0E6);
            // With 0.0 named Off, a threshold of 0 displays as Off, the same way the day settings
            // show None.
            uvLampOperationTimeWarningType.AddNamedValue("Off", 0.0);
            uvLampOperationTimeWarningType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            // The maximum limit type is built the same way as the warning type.
            ITypeDouble uvLampOperationTimeLimitType = DDK.CreateDouble(0.0, 1.0E6);
            uvLampOperationTimeLimitType.AddNamedValue("Off", 0.0);
            uvLampOperationTimeLimitType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            // The running operation time gets no set or preflight handler, unlike the warning and
            // limit members.
            m_prop_UVLampOperationTime = uvLampOperationTimeStruct.CreateStandardProperty(StandardPropertyID.LastSaveValue, uvLampOperationTimeType);
            m_prop_UVLampOperationTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;

            // The warning uses the SaveWarningLimit slot of the UV struct.
            m_prop_UVLampOperationTimeWarning = uvLampOperationTimeStruct.CreateStandardProperty(StandardPropertyID.SaveWarningLimit, uvLampOperationTimeWarningType);
            // The warning and limit are hidden when Driver.Is670OrLess is true even when a UV lamp
            // is configured.
            m_prop_UVLampOperationTimeWarning.ExcludeFromSymbolTable = Driver.Is670OrLess;
            m_prop_UVLampOperationTimeWarning.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // HelpText is assigned after creation because CreateStandardProperty takes no help
            // text. The UV and VIS thresholds share the same two help resources.
            m_prop_UVLampOperationTimeWarning.HelpText = Resources.hidLampOperationTimeWarning_OverwriteStandard;
            m_prop_UVLampOperationTimeWarning.OnSetProperty += On_UVLampOperationTimeWarning;
            m_prop_UVLampOperationTimeWarning.OnPreflightSetProperty += OnPreflight_ChangePerformanceLimit;

            // The limit uses the SaveMaximumLimit slot, next to the warning in the same struct.
            m_prop_UVLampOperationTimeLimit = uvLampOperationTimeStruct.CreateStandardProperty(StandardPropertyID.SaveMaximumLimit, uvLampOperationTimeLimitType);
            m_prop_UVLampOperationTimeLimit.ExcludeFromSymbolTable = Driver.Is670OrLess;
            m_prop_UVLampOperationTimeLimit.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // Uses the limit help resource, not the warning one.
            m_prop_UVLampOperationTimeLimit.HelpText = Resources.hidLampOperationTimeLimit_OverwriteStandard;
            m_prop_UVLampOperationTimeLimit.OnSetProperty += On_UVLampOperationTimeLimit;
            m_prop_UVLampOperationTimeLimit.OnPreflightSetProperty += OnPreflight_ChangePerformanceLimit;

            // Reading the struct itself returns the running operation time, not one of the
            // thresholds.
            uvLampOperationTimeStruct.DefaultGetProperty = m_prop_UVLampOperationTime;

            // Both thresholds start at 0.0, the value their types name Off. This happens only
            // after both handlers are attached. The VIS thresholds are started the same way
            // further down.
            m_prop_UVLampOperationTimeWarning.Update(0.0);
            m_prop_UVLampOperationTimeLimit.Update(0.0);

            // The lamp on-time type has the same range, extra argument and unit as the operation
            // time, but it belongs to a separate top-level property.
            ITypeDouble uvLampOnTimeType = DDK.CreateDouble(0.0, 1.0E6, 2);
            uvLampOnTimeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            // The on-time property sits on the device directly and not inside the UV struct.
            m_prop_UVLampOnTime = Device.CreateProperty(nameof(UVLampOnTime), Resources.hidUVLampOnTime, uvLampOnTimeType);
            m_prop_UVLampOnTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_UVLampOnTime.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // The ignition count is an integer from 0 to 1,000,000. The ignition failure count
            // uses the same range.
            ITypeInt uvLampIgnitionsType = DDK.CreateInt(0, 1000000);
            m_prop_UVLampIgnitions = Device.CreateProperty(nameof(UVLampIgnitions), Resources.hidUVLampIgnitions, uvLampIgnitionsType);
            m_prop_UVLampIgnitions.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_UVLampIgnitions.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // current lamp trial count
            ITypeInt uvLampIgnitionCurrentTrialsType = DDK.CreateInt(1, 3);
            // The trial count is limited to 1 through 3, so unlike the other counters it cannot be
            // 0.
            m_prop_UVLampIgnitionCurrentTrials = Device.CreateProperty(nameof(UVLampIgnitionCurrentTrials), Resources.hidUVLampIgnitionCurrentTrials, uvLampIgnitionCurrentTrialsType);
            m_prop_UVLampIgnitionCurrentTrials.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_UVLampIgnitionCurrentTrials.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // Failures are counted separately from ignitions, with the same integer range.
            ITypeInt uvLampIgnitionFailuresType = DDK.CreateInt(0, 1000000);
            m_prop_UVLampIgnitionFailures = Device.CreateProperty(nameof(UVLampIgnitionFailures), Resources.hidUVLampIgnitionFailures, uvLampIgnitionFailuresType);
            m_prop_UVLampIgnitionFailures.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_UVLampIgnitionFailures.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // UV lamp voltage
            ITypeInt uvLampVoltageType = DDK.CreateInt(30, 90);
            // The voltage is an integer from 30 to 90 volts. It is the only volt-based symbol in
            // this method.
            uvLampVoltageType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitVolt);
            m_prop_UVLampVoltage = Device.CreateProperty(nameof(UVLampVoltage), Resources.hidUVLampVoltage, uvLampVoltageType);
            m_prop_UVLampVoltage.AuditLevel = AuditLevel.AuditLevelAudit;   // not ElecSign, has changeable baselines!
            m_prop_UVLampVoltage.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // The previous operation time uses the same seconds type as the current one.
            ITypeDouble previousUVLampOperationTimeType = DDK.CreateDouble(0.0, 1.0E6, 2);
            previousUVLampOperationTimeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            // Hidden by the same UV lamp check as the other UV items.
            m_prop_PreviousUVLampOperationTime = Device.CreateProperty(nameof(PreviousUVLampOperationTime), Resources.hidPreviousUVLampOperationTime, previousUVLampOperationTimeType);
            m_prop_PreviousUVLampOperationTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_PreviousUVLampOperationTime.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // Each VIS item from here on matches its UV counterpart, but is hidden by
            // IsVISLampConfigured instead.
            ITypeString lastVISLampChangeDateType = DDK.CreateString(25);
            m_prop_LastVISLampChangeDate = Device.CreateProperty(nameof(LastVISLampChangeDate), Resources.hidLastVISLampChangeDate, lastVISLampChangeDateType);
            m_prop_LastVISLampChangeDate.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // Hidden when the VIS lamp is not configured.
            m_prop_LastVISLampChangeDate.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();
            attrDef = m_prop_LastVISLampChangeDate as IAttributeDefinition;
            attrDef.AddSmall(305, '\u0001');

            // The VIS struct is built from a literal name and gets both audit flags, like the UV
            // struct.
            IStruct visLampOperationTimeStruct = Device.CreateStruct("VISLampOperationTime", Resources.info_vis_time);
            visLampOperationTimeStruct.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // Only the VIS lamp check hides the struct.
            visLampOperationTimeStruct.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            attrDef = visLampOperationTimeStruct as IAttributeDefinition;
            // Same 304 and 0 attribute as the UV struct.
            attrDef.AddSmall(304, '\0');

            // Same range and extra argument as the UV operation time.
            ITypeDouble visLampOperationTimeType = DDK.CreateDouble(0.0, 1.0E6, 2);   //some very large number
            visLampOperationTimeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            // The VIS warning type names 0.0 as Off, like the UV warning type.
            ITypeDouble visLampOperationTimeWarningType = DDK.CreateDouble(0.0, 1.0E6);
            visLampOperationTimeWarningType.AddNamedValue("Off", 0.0);
            visLampOperationTimeWarningType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            ITypeDouble visLampOperationTimeLimitType = DDK.CreateDouble(0.0, 1.0E6);
            visLampOperationTimeLimitType.AddNamedValue("Off", 0.0);
            visLampOperationTimeLimitType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);


            // The running VIS operation time gets no handlers.
            m_prop_VISLampOperationTime = visLampOperationTimeStruct.CreateStandardProperty(StandardPropertyID.LastSaveValue, visLampOperationTimeType);
            m_prop_VISLampOperationTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;

            // The warning uses the SaveWarningLimit slot.
            m_prop_VISLampOperationTimeWarning = visLampOperationTimeStruct.CreateStandardProperty(StandardPropertyID.SaveWarningLimit, visLampOperationTimeWarningType);
            // The VIS thresholds are hidden on Driver.Is670OrLess, like the UV ones.
            m_prop_VISLampOperationTimeWarning.ExcludeFromSymbolTable = Driver.Is670OrLess;
            m_prop_VISLampOperationTimeWarning.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_VISLampOperationTimeWarning.HelpText = Resources.hidLampOperationTimeWarning_OverwriteStandard;
            // Each VIS threshold has its own set handler but shares the performance-limit
            // preflight.
            m_prop_VISLampOperationTimeWarning.OnSetProperty += On_VISLampOperationTimeWarning;
            m_prop_VISLampOperationTimeWarning.OnPreflightSetProperty += OnPreflight_ChangePerformanceLimit;

            // The VIS maximum limit is set up like the UV one.
            m_prop_VISLampOperationTimeLimit = visLampOperationTimeStruct.CreateStandardProperty(StandardPropertyID.SaveMaximumLimit, visLampOperationTimeLimitType);
            m_prop_VISLampOperationTimeLimit.ExcludeFromSymbolTable = Driver.Is670OrLess;
            m_prop_VISLampOperationTimeLimit.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_VISLampOperationTimeLimit.HelpText = Resources.hidLampOperationTimeLimit_OverwriteStandard;
            m_prop_VISLampOperationTimeLimit.OnSetProperty += On_VISLampOperationTimeLimit;
            m_prop_VISLampOperationTimeLimit.OnPreflightSetProperty += OnPreflight_ChangePerformanceLimit;

            // Reading the VIS struct returns the running VIS operation time.
            visLampOperationTimeStruct.DefaultGetProperty = m_prop_VISLampOperationTime;

            // Both VIS thresholds start at 0.0, the value named Off, once their handlers are
            // attached.
            m_prop_VISLampOperationTimeWarning.Update(0.0);
            m_prop_VISLampOperationTimeLimit.Update(0.0);

            // Same type as the UV on-time.
            ITypeDouble visLampOnTimeType = DDK.CreateDouble(0.0, 1.0E6, 2);
            visLampOnTimeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            // A top-level property, outside the VIS struct.
            m_prop_VISLampOnTime = Device.CreateProperty(nameof(VISLampOnTime), Resources.hidVISLampOnTime, visLampOnTimeType);
            m_prop_VISLampOnTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_VISLampOnTime.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            // Same 0 to 1,000,000 range as the UV ignition count. VIS has no current-trial counter
            // and no voltage property.
            ITypeInt visLampIgnitionsType = DDK.CreateInt(0, 1000000);
            m_prop_VISLampIgnitions = Device.CreateProperty(nameof(VISLampIgnitions), Resources.hidVISLampIgnitions, visLampIgnitionsType);
            m_prop_VISLampIgnitions.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_VISLampIgnitions.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            // VIS ignition failures use the same range as the UV failures.
            ITypeInt visLampIgnitionFailuresType = DDK.CreateInt(0, 1000000);
            m_prop_VISLampIgnitionFailures = Device.CreateProperty(nameof(VISLampIgnitionFailures), Resources.hidVISLampIgnitionFailures, visLampIgnitionFailuresType);
            m_prop_VISLampIgnitionFailures.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_VISLampIgnitionFailures.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            // Same type as the previous UV operation time.
            ITypeDouble previousVISLampOperationTimeType = DDK.CreateDouble(0.0, 1.0E6, 2);
            previousVISLampOperationTimeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            // Hidden on the VIS lamp check.
            m_prop_PreviousVISLampOperationTime = Device.CreateProperty(nameof(PreviousVISLampOperationTime), Resources.hidPreviousVISLampOperationTime, previousVISLampOperationTimeType);
            m_prop_PreviousVISLampOperationTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_PreviousVISLampOperationTime.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            // "Optics UV Exposure Time" (Total UV time)
            ITypeDouble opticsUVExposureTimeType = DDK.CreateDouble(0.0, 1.0E6, 2);
            // The optics and cell exposure times are each split by lamp. Each one is hidden by the
            // check for its own lamp.
            opticsUVExposureTimeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            // The exposure times get only AuditLevelAudit, not the electronic-signature flag.
            m_prop_OpticsUVExposureTime = Device.CreateProperty(nameof(OpticsUVExposureTime), Resources.hidOpticsUVExposureTime, opticsUVExposureTimeType);
            m_prop_OpticsUVExposureTime.AuditLevel = AuditLevel.AuditLevelAudit;   // audited electronic records are not editable by user 
            m_prop_OpticsUVExposureTime.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // "Optics VIS Exposure Time" (Total VIS time)
            ITypeDouble opticsVISExposureTimeType = DDK.CreateDouble(0.0, 1.0E6, 2);
            // Same type as the UV optics exposure time.
            opticsVISExposureTimeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            m_prop_OpticsVISExposureTime = Device.CreateProperty(nameof(OpticsVISExposureTime), Resources.hidOpticsVISExposureTime, opticsVISExposureTimeType);
            m_prop_OpticsVISExposureTime.AuditLevel = AuditLevel.AuditLevelAudit;   // audited electronic records are not editable by user 
            m_prop_OpticsVISExposureTime.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            // "Cell UV Exposure Time" (Total UV time)
            ITypeDouble cellUVExposureTimeType = DDK.CreateDouble(0.0, 1.0E6, 2);
            // The cell UV exposure time follows the same setup as the optics one.
            cellUVExposureTimeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            m_prop_CellUVExposureTime = Device.CreateProperty(nameof(CellUVExposureTime), Resources.hidCellUVExposureTime, cellUVExposureTimeType);
            m_prop_CellUVExposureTime.AuditLevel = AuditLevel.AuditLevelAudit;   // audited electronic records are not editable by user 
            m_prop_CellUVExposureTime.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // "Cell VIS Exposure Time" (Total VIS time)
            ITypeDouble cellVISExposureTimeType = DDK.CreateDouble(0.0, 1.0E6, 2);
            // The cell VIS exposure time is hidden on the VIS lamp check.
            cellVISExposureTimeType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            m_prop_CellVISExposureTime = Device.CreateProperty(nameof(CellVISExposureTime), Resources.hidCellVISExposureTime, cellVISExposureTimeType);
            m_prop_CellVISExposureTime.AuditLevel = AuditLevel.AuditLevelAudit;   // audited electronic records are not editable by user 
            m_prop_CellVISExposureTime.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            //
            // "Lamp Intensity"
            // 

            // UV Lamp Intensity
            ITypeDouble uvLampIntensityType = DDK.CreateDouble(0.0, 1048560000.0);
            // The named value LampIsOff lets a switched-off lamp show as a name instead of a
            // number. The VIS intensity type adds the same name.
            uvLampIntensityType.AddNamedValue("LampIsOff", -1);
            // Intensity uses the AU unit, not seconds or volts.
            uvLampIntensityType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitAU);
            // The intensity range runs from 0 to 1048560000.0 and is set by the type created
            // above.
            m_prop_UVLampIntensity = Device.CreateProperty(nameof(UVLampIntensity), Resources.hidUVLampIntensity, uvLampIntensityType);
            // This assigns only AuditLevelElectrSign, the reverse of the exposure times, which get
            // only AuditLevelAudit.
            m_prop_UVLampIntensity.AuditLevel = AuditLevel.AuditLevelElectrSign;           // audited, to AuditTrail, but not editable by user.
            m_prop_UVLampIntensity.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // VIS Lamp Intensity
            ITypeDouble visLampIntensityType = DDK.CreateDouble(0.0, 1048560000.0);
            // The VIS intensity type is built the same way as the UV one.
            visLampIntensityType.AddNamedValue("LampIsOff", -1);
            // Same AU unit as the UV intensity.
            visLampIntensityType.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitAU);
            // Hidden on the VIS lamp check, and audited with the same single flag as the UV
            // intensity.
            m_prop_VISLampIntensity = Device.CreateProperty(nameof(VISLampIntensity), Resources.hidVISLampIntensity, visLampIntensityType);
            m_prop_VISLampIntensity.AuditLevel = AuditLevel.AuditLevelElectrSign;           // audited, to AuditTrail, but not editable by user.
            m_prop_VISLampIntensity.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();
 
        }
    }
}
