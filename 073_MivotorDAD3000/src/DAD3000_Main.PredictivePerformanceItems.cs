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

            // Creates the maintenance and performance symbols on Device and stores them in the
            // m_prop_ and m_cmd_ fields. Each property gets its own newly created type, and the
            // type's range, named values and unit are set before the property that uses it is
            // created. Time values are limited to 0 to 1.0E6 seconds, about 277.8 hours or 11.6
            // days.
            ITypeDouble type = DDK.CreateDouble(0.0, 1.0E6);
            type.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            m_prop_OperatingHours = Device.CreateProperty(nameof(OperatingHours), Resources.hidOperatingHours, type);
            m_prop_OperatingHours.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // The cast uses as, so if the property did not implement IAttributeDefinition, attrDef
            // would be null and AddSmall would throw NullReferenceException.
            IAttributeDefinition attrDef = m_prop_OperatingHours as IAttributeDefinition;
            attrDef.AddSmall(306, '\u0003');

            // Standby Hours
            ITypeDouble type3 = DDK.CreateDouble(0.0, 1.0E6);
            type3.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            m_prop_StandbyHours = Device.CreateProperty(nameof(StandbyHours), Resources.hidStandbyHours, type3);
            m_prop_StandbyHours.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            attrDef = m_prop_StandbyHours as IAttributeDefinition;
            attrDef.AddSmall(306, '\u0003');

            // Power On Time
            ITypeDouble type4 = DDK.CreateDouble(0.0, 1.0E6, 2);
            // Unlike OperatingHours and StandbyHours, PowerOnTime passes 2 as a third argument to
            // CreateDouble and gets a different attribute character.
            type4.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            m_prop_PowerOnTime = Device.CreateProperty(nameof(PowerOnTime), Resources.hidPowerOnTime, type4);
            m_prop_PowerOnTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            attrDef = m_prop_PowerOnTime as IAttributeDefinition;
            attrDef.AddSmall(306, '\u0004');

            // "Service"
            m_cmd_ServiceDone = Device.CreateCommand(nameof(ServiceDone), Resources.hidServiceDone);
            // When Is670OrLess is true the command is hidden from the symbol table, but it is
            // still created and still gets both handlers attached.
            m_cmd_ServiceDone.ExcludeFromSymbolTable = Driver.Is670OrLess;
            m_cmd_ServiceDone.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_cmd_ServiceDone.OnCommand += On_ServiceDone;
            m_cmd_ServiceDone.OnPreflightCommand += OnPreflight_ServiceDone;

            // Losung.pdf module service
            IStruct istruct = Device.CreateStruct(nameof(Service), Resources.info_service);
            istruct.ExcludeFromSymbolTable = Driver.Is670OrLess;
            istruct.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // 0x0E42 is 3650 days, about ten years (10 x 365). type13 becomes the service warning
            // period and type14 the service interval; in both a value of 0 shows as "None".
            ITypeInt type13 = DDK.CreateInt(0, 0x0E42);  //Service interval 3650 days
            type13.AddNamedValue("None", 0);
            type13.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitDays);

            ITypeInt type14 = DDK.CreateInt(0, 0x0E42);  //Service intervall 3650 days
            type14.AddNamedValue("None", 0);    // deactivate service intervall
            type14.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitDays);

            ITypeString type18 = DDK.CreateString(25);

            // The last service date is stored as a string through the LastSaveDate standard
            // property. It gets the same attribute as the qualification and lamp-change dates.
            m_prop_LastServiceDate = istruct.CreateStandardProperty(StandardPropertyID.LastSaveDate, type18);
            m_prop_LastServiceDate.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            attrDef = m_prop_LastServiceDate as IAttributeDefinition;
            attrDef.AddSmall(305, '\u0001');

            // The service interval, the service warning period and all four lamp warnings and
            // limits share OnPreflight_ChangePerformanceLimit, so a check added there applies to
            // every one of them.
            m_prop_ServiceInterval = istruct.CreateStandardProperty(StandardPropertyID.SaveInterval, type14);
            m_prop_ServiceInterval.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_ServiceInterval.OnSetProperty += On_ServiceInterval;
            m_prop_ServiceInterval.OnPreflightSetProperty += OnPreflight_ChangePerformanceLimit;
            attrDef = m_prop_ServiceInterval as IAttributeDefinition;
            attrDef.AddSmall(306, '\u0002');

            m_prop_ServiceWarningPeriod = istruct.CreateStandardProperty(StandardPropertyID.SaveWarningPeriod, type13);
            m_prop_ServiceWarningPeriod.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_ServiceWarningPeriod.OnSetProperty += On_ServiceWarningPeriod;
            m_prop_ServiceWarningPeriod.OnPreflightSetProperty += OnPreflight_ChangePerformanceLimit;
            attrDef = m_prop_ServiceWarningPeriod as IAttributeDefinition;
            attrDef.AddSmall(306, '\0');

            // make the maintenance information display the last service date
            istruct.DefaultGetProperty = m_prop_LastServiceDate;

            // "Qualification"
            // --> see See Mantis 0003801: Optics Qualification Test can not be performed correctly
            // ( don't access a command in the preflight function whose preflight function doesn't get called until after the completion of the parent method
            m_cmd_QualificationDone = Device.CreateCommand(nameof(QualificationDone), Resources.hidQualificationDone);
            // The qualification command and its struct are hidden under the same Is670OrLess
            // condition as the service ones.
            m_cmd_QualificationDone.ExcludeFromSymbolTable = Driver.Is670OrLess;
            m_cmd_QualificationDone.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_cmd_QualificationDone.OnCommand += On_QualificationDone;
            m_cmd_QualificationDone.OnPreflightCommand += OnPreflight_QualificationDone;

            // Lausanne.pdf module qualification
            IStruct istruct2 = Device.CreateStruct(nameof(Qualification), Resources.info_qual);
            istruct2.ExcludeFromSymbolTable = Driver.Is670OrLess;
            istruct2.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // The operator name may be up to 31 characters, while every date string here is
            // limited to 25.
            ITypeString type21 = DDK.CreateString(31);
            // type20 is used for the qualification warning period, type19 for the grace period and
            // type17 for the interval. Each allows 0 to 3650 days, and 0 shows as "None".
            ITypeInt type20 = DDK.CreateInt(0, 0x0E42);  //Service interval 3650 days
            type20.AddNamedValue("None", 0);
            type20.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitDays);

            ITypeInt type19 = DDK.CreateInt(0, 0x0E42);  //Service interval 3650 days
            type19.AddNamedValue("None", 0);
            type19.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitDays);

            ITypeInt type17 = DDK.CreateInt(0, 0x0E42);  //Service intervall 3650 days
            type17.AddNamedValue("None", 0);    // deactivate service intervall
            type17.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitDays);

            ITypeString type16 = DDK.CreateString(25);

            m_prop_LastQualificationDate = istruct2.CreateStandardProperty(StandardPropertyID.LastSaveDate, type16);
            m_prop_LastQualificationDate.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            attrDef = m_prop_LastQualificationDate as IAttributeDefinition;
            attrDef.AddSmall(305, '\u0001');

            // Unlike the dates and periods, the operator gets no attribute and no set handlers, so
            // it changes only through code that updates it directly.
            m_prop_LastQualificationOperator = istruct2.CreateStandardProperty(StandardPropertyID.LastSaveOperator, type21);
            m_prop_LastQualificationOperator.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;

            m_prop_QualificationInterval = istruct2.CreateStandardProperty(StandardPropertyID.SaveInterval, type17);
            m_prop_QualificationInterval.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_QualificationInterval.OnSetProperty += On_QualificationInterval;
            // The qualification interval, warning period and grace period share
            // OnPreflight_ChangeQualificationInterval instead of the performance-limit preflight
            // used for service.
            m_prop_QualificationInterval.OnPreflightSetProperty += OnPreflight_ChangeQualificationInterval;
            attrDef = m_prop_QualificationInterval as IAttributeDefinition;
            attrDef.AddSmall(306, '\u0002');

            m_prop_QualificationWarningPeriod = istruct2.CreateStandardProperty(StandardPropertyID.SaveWarningPeriod, type20);
            m_prop_QualificationWarningPeriod.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_QualificationWarningPeriod.OnSetProperty += On_QualificationWarningPeriod;
            m_prop_QualificationWarningPeriod.OnPreflightSetProperty += OnPreflight_ChangeQualificationInterval;
            attrDef = m_prop_QualificationWarningPeriod as IAttributeDefinition;
            attrDef.AddSmall(306, '\0');

            m_prop_QualificationGracePeriod = istruct2.CreateStandardProperty(StandardPropertyID.SaveGracePeriod, type19);
            m_prop_QualificationGracePeriod.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_QualificationGracePeriod.OnSetProperty += On_QualificationGracePeriod;
            m_prop_QualificationGracePeriod.OnPreflightSetProperty += OnPreflight_ChangeQualificationInterval;
            attrDef = m_prop_QualificationGracePeriod as IAttributeDefinition;
            attrDef.AddSmall(306, '\0');

            // make the calibration information display the last qualification date
            istruct2.DefaultGetProperty = m_prop_LastQualificationDate;

            // "UV Lamp Operation Time"
            ITypeString type15 = DDK.CreateString(25);
            m_prop_LastUVLampChangeDate = Device.CreateProperty(nameof(LastUVLampChangeDate), Resources.hidLastUVLampChangeDate, type15);
            m_prop_LastUVLampChangeDate.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // UV items are hidden when no UV lamp is configured, but they are created in every
            // case, so every m_prop_ field is assigned whatever the lamp configuration.
            m_prop_LastUVLampChangeDate.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();
            attrDef = m_prop_LastUVLampChangeDate as IAttributeDefinition;
            attrDef.AddSmall(305, '\u0001');

            IStruct istruct3 = Device.CreateStruct("UVLampOperationTime", Resources.info_uv_time);
            istruct3.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            istruct3.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();
            attrDef = istruct3 as IAttributeDefinition;
            // The struct itself gets this attribute, where the service and qualification structs
            // get none. The VIS struct repeats the same call.
            attrDef.AddSmall(304, '\0');

            ITypeDouble type11 = DDK.CreateDouble(0.0, 1.0E6, 2);   //some very large number
            type11.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            ITypeDouble type12 = DDK.CreateDouble(0.0, 1.0E6);
            type12.AddNamedValue("Off", 0.0);
            type12.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            ITypeDouble type10 = DDK.CreateDouble(0.0, 1.0E6);
            type10.AddNamedValue("Off", 0.0);
            type10.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            // The operation time has no set handler and no preflight, unlike the warning and limit
            // registered next to it.
            m_prop_UVLampOperationTime = istruct3.CreateStandardProperty(StandardPropertyID.LastSaveValue, type11);
            m_prop_UVLampOperationTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;

            m_prop_UVLampOperationTimeWarning = istruct3.CreateStandardProperty(StandardPropertyID.SaveWarningLimit, type12);
            // When Is670OrLess is true the warning and limit are hidden. The struct itself is
            // hidden only when no UV lamp is configured, so on those hosts it shows the operation
            // time alone.
            m_prop_UVLampOperationTimeWarning.ExcludeFromSymbolTable = Driver.Is670OrLess;
            m_prop_UVLampOperationTimeWarning.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // Warning and limit replace the standard help text with a lamp-specific one, and the
            // VIS struct uses the same resources.
            m_prop_UVLampOperationTimeWarning.HelpText = Resources.hidLampOperationTimeWarning_OverwriteStandard;
            m_prop_UVLampOperationTimeWarning.OnSetProperty += On_UVLampOperationTimeWarning;
            m_prop_UVLampOperationTimeWarning.OnPreflightSetProperty += OnPreflight_ChangePerformanceLimit;

            m_prop_UVLampOperationTimeLimit = istruct3.CreateStandardProperty(StandardPropertyID.SaveMaximumLimit, type10);
            m_prop_UVLampOperationTimeLimit.ExcludeFromSymbolTable = Driver.Is670OrLess;
            m_prop_UVLampOperationTimeLimit.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_UVLampOperationTimeLimit.HelpText = Resources.hidLampOperationTimeLimit_OverwriteStandard;
            m_prop_UVLampOperationTimeLimit.OnSetProperty += On_UVLampOperationTimeLimit;
            m_prop_UVLampOperationTimeLimit.OnPreflightSetProperty += OnPreflight_ChangePerformanceLimit;

            // Reading the struct as a whole returns the accumulated UV lamp operation time, not
            // its warning or limit.
            istruct3.DefaultGetProperty = m_prop_UVLampOperationTime;

            // Both limits start at 0.0, which their types name "Off", so no operation-time warning
            // or limit applies until a user sets one. The two Update calls must come after both
            // properties are created.
            m_prop_UVLampOperationTimeWarning.Update(0.0);
            m_prop_UVLampOperationTimeLimit.Update(0.0);

            ITypeDouble type9 = DDK.CreateDouble(0.0, 1.0E6, 2);
            type9.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            m_prop_UVLampOnTime = Device.CreateProperty(nameof(UVLampOnTime), Resources.hidUVLampOnTime, type9);
            m_prop_UVLampOnTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_UVLampOnTime.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            ITypeInt type8 = DDK.CreateInt(0, 1000000);
            // Ignition and failure counters allow 0 to 1,000,000 and carry no named values.
            m_prop_UVLampIgnitions = Device.CreateProperty(nameof(UVLampIgnitions), Resources.hidUVLampIgnitions, type8);
            m_prop_UVLampIgnitions.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_UVLampIgnitions.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // current lamp trial count
            ITypeInt type7 = DDK.CreateInt(1, 3);
            // The range 1 to 3 excludes 0, so this count can never be set to zero. Any reset has
            // to go back to 1.
            m_prop_UVLampIgnitionCurrentTrials = Device.CreateProperty(nameof(UVLampIgnitionCurrentTrials), Resources.hidUVLampIgnitionCurrentTrials, type7);
            m_prop_UVLampIgnitionCurrentTrials.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_UVLampIgnitionCurrentTrials.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            ITypeInt type6 = DDK.CreateInt(0, 1000000);
            m_prop_UVLampIgnitionFailures = Device.CreateProperty(nameof(UVLampIgnitionFailures), Resources.hidUVLampIgnitionFailures, type6);
            m_prop_UVLampIgnitionFailures.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_UVLampIgnitionFailures.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // UV lamp voltage
            ITypeInt type5 = DDK.CreateInt(30, 90);
            type5.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitVolt);
            m_prop_UVLampVoltage = Device.CreateProperty(nameof(UVLampVoltage), Resources.hidUVLampVoltage, type5);
            // This property gets audit only, without electronic signature, unlike the lamp
            // counters around it. Its type accepts only whole volts from 30 to 90.
            m_prop_UVLampVoltage.AuditLevel = AuditLevel.AuditLevelAudit;   // not ElecSign, has changeable baselines!
            m_prop_UVLampVoltage.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            ITypeDouble type22 = DDK.CreateDouble(0.0, 1.0E6, 2);
            type22.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            // The previous operation time is a separate property from the current one and uses the
            // same 0 to 1.0E6 second range.
            m_prop_PreviousUVLampOperationTime = Device.CreateProperty(nameof(PreviousUVLampOperationTime), Resources.hidPreviousUVLampOperationTime, type22);
            m_prop_PreviousUVLampOperationTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_PreviousUVLampOperationTime.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            ITypeString type23 = DDK.CreateString(25);
            m_prop_LastVISLampChangeDate = Device.CreateProperty(nameof(LastVISLampChangeDate), Resources.hidLastVISLampChangeDate, type23);
            m_prop_LastVISLampChangeDate.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            // VIS items follow the same rule as the UV ones, keyed on IsVISLampConfigured instead.
            m_prop_LastVISLampChangeDate.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();
            attrDef = m_prop_LastVISLampChangeDate as IAttributeDefinition;
            attrDef.AddSmall(305, '\u0001');

            IStruct istruct4 = Device.CreateStruct("VISLampOperationTime", Resources.info_vis_time);
            istruct4.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            istruct4.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            attrDef = istruct4 as IAttributeDefinition;
            attrDef.AddSmall(304, '\0');

            ITypeDouble type24 = DDK.CreateDouble(0.0, 1.0E6, 2);   //some very large number
            type24.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            ITypeDouble type2 = DDK.CreateDouble(0.0, 1.0E6);
            type2.AddNamedValue("Off", 0.0);
            type2.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            ITypeDouble type1 = DDK.CreateDouble(0.0, 1.0E6);
            type1.AddNamedValue("Off", 0.0);
            type1.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);


            m_prop_VISLampOperationTime = istruct4.CreateStandardProperty(StandardPropertyID.LastSaveValue, type24);
            m_prop_VISLampOperationTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;

            m_prop_VISLampOperationTimeWarning = istruct4.CreateStandardProperty(StandardPropertyID.SaveWarningLimit, type2);
            m_prop_VISLampOperationTimeWarning.ExcludeFromSymbolTable = Driver.Is670OrLess;
            m_prop_VISLampOperationTimeWarning.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_VISLampOperationTimeWarning.HelpText = Resources.hidLampOperationTimeWarning_OverwriteStandard;
            m_prop_VISLampOperationTimeWarning.OnSetProperty += On_VISLampOperationTimeWarning;
            m_prop_VISLampOperationTimeWarning.OnPreflightSetProperty += OnPreflight_ChangePerformanceLimit;

            m_prop_VISLampOperationTimeLimit = istruct4.CreateStandardProperty(StandardPropertyID.SaveMaximumLimit, type1);
            m_prop_VISLampOperationTimeLimit.ExcludeFromSymbolTable = Driver.Is670OrLess;
            m_prop_VISLampOperationTimeLimit.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_VISLampOperationTimeLimit.HelpText = Resources.hidLampOperationTimeLimit_OverwriteStandard;
            m_prop_VISLampOperationTimeLimit.OnSetProperty += On_VISLampOperationTimeLimit;
            m_prop_VISLampOperationTimeLimit.OnPreflightSetProperty += OnPreflight_ChangePerformanceLimit;

            // Reading the struct as a whole returns the accumulated VIS lamp operation time.
            istruct4.DefaultGetProperty = m_prop_VISLampOperationTime;

            // As for the UV lamp, the VIS warning and limit start at 0.0, which their types show
            // as "Off".
            m_prop_VISLampOperationTimeWarning.Update(0.0);
            m_prop_VISLampOperationTimeLimit.Update(0.0);

            ITypeDouble type26 = DDK.CreateDouble(0.0, 1.0E6, 2);
            type26.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            m_prop_VISLampOnTime = Device.CreateProperty(nameof(VISLampOnTime), Resources.hidVISLampOnTime, type26);
            m_prop_VISLampOnTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_VISLampOnTime.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            ITypeInt type27 = DDK.CreateInt(0, 1000000);
            m_prop_VISLampIgnitions = Device.CreateProperty(nameof(VISLampIgnitions), Resources.hidVISLampIgnitions, type27);
            m_prop_VISLampIgnitions.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_VISLampIgnitions.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            ITypeInt type28 = DDK.CreateInt(0, 1000000);
            m_prop_VISLampIgnitionFailures = Device.CreateProperty(nameof(VISLampIgnitionFailures), Resources.hidVISLampIgnitionFailures, type28);
            m_prop_VISLampIgnitionFailures.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_VISLampIgnitionFailures.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            ITypeDouble type29 = DDK.CreateDouble(0.0, 1.0E6, 2);
            type29.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);

            m_prop_PreviousVISLampOperationTime = Device.CreateProperty(nameof(PreviousVISLampOperationTime), Resources.hidPreviousVISLampOperationTime, type29);
            m_prop_PreviousVISLampOperationTime.AuditLevel = AuditLevel.AuditLevelAudit | AuditLevel.AuditLevelElectrSign;
            m_prop_PreviousVISLampOperationTime.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            // "Optics UV Exposure Time" (Total UV time)
            ITypeDouble type30 = DDK.CreateDouble(0.0, 1.0E6, 2);
            // The four exposure totals take AuditLevelAudit alone, while the lamp operation times
            // above also carry AuditLevelElectrSign.
            type30.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            m_prop_OpticsUVExposureTime = Device.CreateProperty(nameof(OpticsUVExposureTime), Resources.hidOpticsUVExposureTime, type30);
            m_prop_OpticsUVExposureTime.AuditLevel = AuditLevel.AuditLevelAudit;   // audited electronic records are not editable by user 
            m_prop_OpticsUVExposureTime.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // "Optics VIS Exposure Time" (Total VIS time)
            ITypeDouble type31 = DDK.CreateDouble(0.0, 1.0E6, 2);
            type31.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            m_prop_OpticsVISExposureTime = Device.CreateProperty(nameof(OpticsVISExposureTime), Resources.hidOpticsVISExposureTime, type31);
            m_prop_OpticsVISExposureTime.AuditLevel = AuditLevel.AuditLevelAudit;   // audited electronic records are not editable by user 
            m_prop_OpticsVISExposureTime.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            // "Cell UV Exposure Time" (Total UV time)
            ITypeDouble type32 = DDK.CreateDouble(0.0, 1.0E6, 2);
            type32.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            m_prop_CellUVExposureTime = Device.CreateProperty(nameof(CellUVExposureTime), Resources.hidCellUVExposureTime, type32);
            m_prop_CellUVExposureTime.AuditLevel = AuditLevel.AuditLevelAudit;   // audited electronic records are not editable by user 
            m_prop_CellUVExposureTime.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // "Cell VIS Exposure Time" (Total VIS time)
            ITypeDouble type33 = DDK.CreateDouble(0.0, 1.0E6, 2);
            type33.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitSeconds);
            m_prop_CellVISExposureTime = Device.CreateProperty(nameof(CellVISExposureTime), Resources.hidCellVISExposureTime, type33);
            m_prop_CellVISExposureTime.AuditLevel = AuditLevel.AuditLevelAudit;   // audited electronic records are not editable by user 
            m_prop_CellVISExposureTime.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();

            //
            // "Lamp Intensity"
            // 

            // UV Lamp Intensity
            ITypeDouble type34 = DDK.CreateDouble(0.0, 1048560000.0);
            type34.AddNamedValue("LampIsOff", -1);
            type34.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitAU);
            m_prop_UVLampIntensity = Device.CreateProperty(nameof(UVLampIntensity), Resources.hidUVLampIntensity, type34);
            // This is the only level here set to AuditLevelElectrSign without AuditLevelAudit.
            m_prop_UVLampIntensity.AuditLevel = AuditLevel.AuditLevelElectrSign;           // audited, to AuditTrail, but not editable by user.
            m_prop_UVLampIntensity.ExcludeFromSymbolTable = !Driver.Cfg.IsUVLampConfigured();

            // VIS Lamp Intensity
            ITypeDouble type35 = DDK.CreateDouble(0.0, 1048560000.0);
            type35.AddNamedValue("LampIsOff", -1);
            type35.Unit = unitConversion.PhysUnitName(UnitConversion.PhysUnitEnum.UC_PhysUnitAU);
            m_prop_VISLampIntensity = Device.CreateProperty(nameof(VISLampIntensity), Resources.hidVISLampIntensity, type35);
            m_prop_VISLampIntensity.AuditLevel = AuditLevel.AuditLevelElectrSign;           // audited, to AuditTrail, but not editable by user.
            m_prop_VISLampIntensity.ExcludeFromSymbolTable = !Driver.Cfg.IsVISLampConfigured();
 
        }
    }
}
