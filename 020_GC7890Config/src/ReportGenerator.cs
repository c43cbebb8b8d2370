/*
 * Builds a plain-text configuration report from an XML driver configuration. PrintReport loads the
 * XML into a ConfigManager, then calls one Print method per device kind in a fixed order. Each of
 * them appends lines to the shared StringBuilder, so the call order is the section order in the
 * report. Every section formats values through resource templates. Each timebase line resolves
 * instrument names through FindInstrumentNames, using the main device's front and back instrument
 * IDs. An exception stops the remaining sections and appends its message and stack trace after the
 * text already built.
 */
using System;
using System.Text;
using Agilent.Analytical.WS7890.Client;
using Mivotor.Torrerix.DDK;
using System.Collections.Generic;
using GC7890Client;
using GC7890ConfigHelper;
using GC7890Config.Tools;
using GC7890Toolbox;
using InstrumentID = Mivotor.Torrerix.DDK.InstrumentID;

namespace GC7890Config
{
    /// <summary>
    /// Holds no state; every method is static and receives the builder, the config manager and the
    /// instrument info as arguments.
    /// </summary>
    class ReportGenerator
    {
        /// <summary>
        /// print the report
        /// </summary>
        /// <param name="xmlConfig"></param>
        /// <param name="instrumentInfo"></param>
        /// <returns></returns>
        internal static string PrintReport(string xmlConfig,IInstrumentInfo instrumentInfo)
        {
            // The builder exists before the empty check, so null or empty XML returns an empty
            // string rather than null.
            var stringBuilder = new StringBuilder();

            // No ConfigManager is created for empty input, so nothing is parsed.
            if (string.IsNullOrEmpty(xmlConfig))
                return stringBuilder.ToString();

            // The try covers parsing as well as printing, so malformed XML and failures inside any
            // Print method both end up as text in the report instead of reaching the caller.
            try
            {
                var configManager = new ConfigManager();
                // The XML is handed over before CreateConfigObjectsFromXmlDocument runs, and both
                // happen before any Print method queries the manager for device configs.
                configManager.SetXmlDriverConfig(xmlConfig);
                configManager.CreateConfigObjectsFromXmlDocument();

                // The main device comes first and is always written. Every later section except
                // the oven and sampler loops over a list and skips entries whose Installed flag is
                // false; those two also skip a null config.
                PrintMainDevice(stringBuilder, configManager, instrumentInfo);
                PrintSamplerDevice(stringBuilder, configManager, instrumentInfo);
                PrintInjectorDevice(stringBuilder, configManager, instrumentInfo);
                PrintInletDevice(stringBuilder, configManager, instrumentInfo);
                PrintOvenDevice(stringBuilder, configManager, instrumentInfo);
                PrintColumnDevice(stringBuilder, configManager, instrumentInfo);
                PrintDetectorDevice(stringBuilder, configManager, instrumentInfo);
                PrintAuxEPCDevice(stringBuilder, configManager, instrumentInfo);
                PrintAuxPCMDevice(stringBuilder, configManager, instrumentInfo);
                PrintValveDevice(stringBuilder, configManager, instrumentInfo);
            }
            catch (Exception ex)
            {
                // Lines already appended before the exception stay in the result, so a failing
                // section leaves a partial report followed by the error text.
                stringBuilder.AppendLine(ex.Message);
                stringBuilder.AppendLine(ex.StackTrace);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Print the details of the detector devices
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="configManager"></param>
        /// <param name="insturmentInfo"></param>
        private static void PrintDetectorDevice(StringBuilder sb, ConfigManager configManager, IInstrumentInfo insturmentInfo)
        {
            // Both lists are fetched once; the channel list is searched per detector to find that
            // detector's signal settings.
            List<DetectorConfig> detectorConfigs = configManager.GetDetectorConfig();
            List<ChannelInfoConfig> channelInfoConfigs = configManager.GetChannelInfoConfig();

            foreach (var config in detectorConfigs)
            {
                // Uninstalled detectors produce no lines at all, not even a heading.
                if (config.ExtendedConfiguration.Installed)
                {
                    sb.AppendLine(string.Format(Properties.Resources.REP_DETECTOR_DEVICE, config.ExtendedConfiguration.Location));
                    sb.AppendLine(string.Format(Properties.Resources.REP_DEVICE_NAME, config.ExtendedConfiguration.DeviceName));
                    // The type line uses the helper's friendly name for TypeID rather than the raw
                    // ID.
                    var friendlyName = GC7890DeviceTypeIDHelper.GetFriendlyName(config.ExtendedConfiguration.TypeID);
                    sb.AppendLine(string.Format(Properties.Resources.REP_TYPE, friendlyName));
                    // The timebase line lists the instrument names for the detector's
                    // InstalledOnInstrument location, resolved through the main device's front and
                    // back instrument IDs.
                    sb.AppendLine(string.Format(Properties.Resources.REP_TIMEBASE, FindInstrumentNames(configManager.GetMainDeviceConfig().ExtendedConfiguration, insturmentInfo, config.ExtendedConfiguration.InstalledOnInstrument)));
                    sb.AppendLine(string.Format(Properties.Resources.REP_TEMPERATURE_RANGE, config.ExtendedConfiguration.MinTemp, config.ExtendedConfiguration.MaxTemp));
                    sb.AppendLine(string.Format(Properties.Resources.REP_MAX_FUEL, config.ExtendedConfiguration.MaxFuel));
                    sb.AppendLine(string.Format(Properties.Resources.REP_MAX_UTIL, config.ExtendedConfiguration.MaxUtil));
                    sb.AppendLine(string.Format(Properties.Resources.REP_MAX_MAKEUP, config.ExtendedConfiguration.MaxMakeup));
                    // Takes the first channel whose ChannelInfoID equals the detector's
                    // ChannelRef_0. The list is copied to an array only so Array.Find can search
                    // it.
                    var channelInfo = Array.Find(channelInfoConfigs.ToArray(), item => item.ExtendedConfiguration.ChannelInfoID == config.ExtendedConfiguration.ChannelRef_0);
                    // Port, unit, factor and offset all come from the matched channel, not from
                    // the detector config.
                    sb.AppendLine(string.Format(Properties.Resources.REP_SIGNAL_PORT, channelInfo.ExtendedConfiguration.Port));
                    sb.AppendLine(string.Format(Properties.Resources.REP_SIGNAL_UNIT, channelInfo.ExtendedConfiguration.ChannelUnit));
                    sb.AppendLine(string.Format(Properties.Resources.REP_SIGNAL_FACTOR, channelInfo.ExtendedConfiguration.ChannelFactor));
                    sb.AppendLine(string.Format(Properties.Resources.REP_SIGNAL_OFFSET, channelInfo.ExtendedConfiguration.ChannelOffset));
                }
            }
        }

        /// <summary>
        /// print the details of the column
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="configManager"></param>
        /// <param name="insturmentInfo"></param>
        private static void PrintColumnDevice(StringBuilder sb, ConfigManager configManager, IInstrumentInfo insturmentInfo)
        {
            foreach (var config in configManager.GetColumnConfig())
            {
                if (config.ExtendedConfiguration.Installed)
                {
                    // Index is shown one-based: a column with Index 0 appears as column 1.
                    sb.AppendLine(string.Format(Properties.Resources.REP_COLUMN_DEVICE, config.ExtendedConfiguration.Index + 1));
                    sb.AppendLine(string.Format(Properties.Resources.REP_DEVICE_NAME, config.ExtendedConfiguration.DeviceName));
                    // Columns report only name and timebase; no type or temperature lines are
                    // written for them.
                    sb.AppendLine(string.Format(Properties.Resources.REP_TIMEBASE, FindInstrumentNames(configManager.GetMainDeviceConfig().ExtendedConfiguration, insturmentInfo, config.ExtendedConfiguration.InstalledOnInstrument)));
                }
            }


        }

        /// <summary>
        /// print the details of the oven
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="configManager"></param>
        /// <param name="insturmentInfo"></param>
        private static void PrintOvenDevice(StringBuilder sb, ConfigManager configManager, IInstrumentInfo insturmentInfo)
        {
            // There is a single oven config; when it is null or not installed, the oven section is
            // left out.
            var config = configManager.GetOvenConfig();
                if(config != null && config.ExtendedConfiguration.Installed)
                {
                    sb.AppendLine(Properties.Resources.REP_OVEN_DEVICE);
                    sb.AppendLine(string.Format(Properties.Resources.REP_TIMEBASE, FindInstrumentNames(configManager.GetMainDeviceConfig().ExtendedConfiguration, insturmentInfo, config.ExtendedConfiguration.InstalledOnInstrument)));
                    sb.AppendLine(string.Format(Properties.Resources.REP_TEMPERATURE_RANGE, config.ExtendedConfiguration.MinTemperature, config.ExtendedConfiguration.MaxTemperature));
                    // Looks up the stored CryoType by Name in SupportedCyros so the report shows
                    // that entry's FriendlyName instead of the stored name.
                    var CryoTypeItem = Array.Find(GC7890ConfigXml.SupportedCyros, item => item.Name == config.ExtendedConfiguration.CryoType);
                    var CryoTypeFriendlyName = CryoTypeItem.FriendlyName; 
                    sb.AppendLine(string.Format(Properties.Resources.REP_CRYP_TYPE, CryoTypeFriendlyName));

                }
        }

        /// <summary>
        /// print the details of the inlet
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="configManager"></param>
        /// <param name="insturmentInfo"></param>
        private static void PrintInletDevice(StringBuilder sb, ConfigManager configManager, IInstrumentInfo insturmentInfo)
        {
            // Fetched once before the loop; its PressureUnit decides the unit of every inlet's
            // maximum pressure.
            MainDeviceConfig mainConfig = configManager.GetMainDeviceConfig();
            foreach (var config in configManager.GetInletConfig())
            {

                if (config.ExtendedConfiguration.Installed)
                {
                    sb.AppendLine(string.Format(Properties.Resources.REP_INLET_DEVICE, config.ExtendedConfiguration.Location));
                    sb.AppendLine(string.Format(Properties.Resources.REP_DEVICE_NAME, config.ExtendedConfiguration.DeviceName));
                    // Translates the stored TypeID to a display name by matching it against the
                    // Name of each SupportedInlets entry.
                    var typeItem = Array.Find(GC7890ConfigXml.SupportedInlets, item => item.Name == config.ExtendedConfiguration.TypeID);
                    var typeFriendlyName = typeItem.FriendlyName;
                    sb.AppendLine(string.Format(Properties.Resources.REP_TYPE, typeFriendlyName));
                    sb.AppendLine(string.Format(Properties.Resources.REP_TIMEBASE, FindInstrumentNames(configManager.GetMainDeviceConfig().ExtendedConfiguration, insturmentInfo, config.ExtendedConfiguration.InstalledOnInstrument)));
                    sb.AppendLine(string.Format(Properties.Resources.REP_TEMPERATURE_RANGE, config.ExtendedConfiguration.MinTemperature, config.ExtendedConfiguration.MaxTemperature));
                    // MaxPressure is stored in dyn/cm^2 and converted into the main device's
                    // pressure unit. The same unit string is printed beside the value, so number
                    // and label agree.
                    var maxPressure = GC7890Toolbox.UnitConverter.ConvertValue(config.ExtendedConfiguration.MaxPressure, "dyn/cm^2", mainConfig.ExtendedConfiguration.PressureUnit);
                    sb.AppendLine(string.Format(Properties.Resources.REP_MAX_PRESSURE, maxPressure, mainConfig.ExtendedConfiguration.PressureUnit));
                    // MaxFlow is printed as stored, without any unit conversion.
                    sb.AppendLine(string.Format(Properties.Resources.REP_MAX_FLOW, config.ExtendedConfiguration.MaxFlow));
                }
            }
        }

        /// <summary>
        /// print the details of the injector
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="configManager"></param>
        /// <param name="insturmentInfo"></param>
        private static void PrintInjectorDevice(StringBuilder sb, ConfigManager configManager, IInstrumentInfo insturmentInfo)
        {
            foreach (var config in configManager.GetInjectorConfig())
            {
                if (config.ExtendedConfiguration.Installed)
                {
                    sb.AppendLine(string.Format(Properties.Resources.REP_INJECTOR_DEVICE, config.ExtendedConfiguration.Location));
                    sb.AppendLine(string.Format(Properties.Resources.REP_DEVICE_NAME, config.ExtendedConfiguration.DeviceName));
                    // The stored Model is matched by Name against SupportedInjectors, and its
                    // FriendlyName fills the type line.
                    var modelItem = Array.Find(GC7890ConfigXml.SupportedInjectors, item => item.Name == config.ExtendedConfiguration.Model);
                    var modelFriendlyName = modelItem.FriendlyName;
                    sb.AppendLine(string.Format(Properties.Resources.REP_TYPE, modelFriendlyName));
                    sb.AppendLine(string.Format(Properties.Resources.REP_TIMEBASE, FindInstrumentNames(configManager.GetMainDeviceConfig().ExtendedConfiguration, insturmentInfo, config.ExtendedConfiguration.InstalledOnInstrument)));

                }
            }
        }

        /// <summary>
        /// print the details of the sampler
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="configManager"></param>
        /// <param name="insturmentInfo"></param>
        private static void PrintSamplerDevice(StringBuilder sb, ConfigManager configManager, IInstrumentInfo insturmentInfo)
        {
            // A single sampler config; a null config or an uninstalled sampler leaves the section
            // out.
            var config = configManager.GetSamplerConfig();
            if (config != null && config.ExtendedConfiguration.Installed)
            {
                sb.AppendLine(Properties.Resources.REP_SAMPLER_DEVICE);
                sb.AppendLine(string.Format(Properties.Resources.REP_DEVICE_NAME, config.ExtendedConfiguration.DeviceName));
                sb.AppendLine(string.Format(Properties.Resources.REP_TIMEBASE, FindInstrumentNames(configManager.GetMainDeviceConfig().ExtendedConfiguration, insturmentInfo, config.ExtendedConfiguration.InstalledOnInstrument)));
                // The tray flags come from the sampler's nested TrayConfiguration, not from the
                // sampler's own extended configuration.
                sb.AppendLine(string.Format(Properties.Resources.REP_USE_TRAY, config.TrayConfiguration.ExtendedConfiguration.Installed));
                sb.AppendLine(string.Format(Properties.Resources.REP_USE_BCR, config.TrayConfiguration.ExtendedConfiguration.BCRInstalled));
            }
        }

        /// <summary>
        /// print the details of the main device
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="configManager"></param>
        /// <param name="insturmentInfo"></param>
        private static void PrintMainDevice(StringBuilder sb, ConfigManager configManager, IInstrumentInfo insturmentInfo)
        {
            // No null or Installed check here: the main device section is always written, and the
            // other sections also read this config for instrument IDs and the pressure unit.
            var config = configManager.GetMainDeviceConfig();
            sb.AppendLine(Properties.Resources.REP_MAIN_DEVICE);
            sb.AppendLine(string.Format(Properties.Resources.REP_DEVICE_NAME, config.ExtendedConfiguration.DeviceName));
            // Uses the main device's own InstalledOnInstrument location, with its own front and
            // back instrument IDs as the lookup table.
            sb.AppendLine(string.Format(Properties.Resources.REP_TIMEBASE, FindInstrumentNames(configManager.GetMainDeviceConfig().ExtendedConfiguration, insturmentInfo, config.ExtendedConfiguration.InstalledOnInstrument)));
            // Flexible dual control, dual timeout and the network settings below are printed
            // exactly as stored.
            sb.AppendLine(string.Format(Properties.Resources.REP_FLEXIBLE_DUAL_CONTROL, config.ExtendedConfiguration.EnableFlexibleDualControl));
            sb.AppendLine(string.Format(Properties.Resources.REP_DUAL_TIMEOUT, config.ExtendedConfiguration.DualTimeout));
            sb.AppendLine(string.Format(Properties.Resources.REP_IP, config.ExtendedConfiguration.IP));
            sb.AppendLine(string.Format(Properties.Resources.REP_PORT, config.ExtendedConfiguration.Port));
            sb.AppendLine(string.Format(Properties.Resources.REP_SIGNAL_SINK_IP, config.ExtendedConfiguration.SignalSinkIP));
            // The pressure unit printed here is the unit into which the inlet, aux EPC and aux PCM
            // sections convert their maximum pressures.
            sb.AppendLine(string.Format(Properties.Resources.REP_PRESSURE_UNIT, config.ExtendedConfiguration.PressureUnit));
        }

        /// <summary>
        /// print the details of the auxEpc
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="configManager"></param>
        /// <param name="instrumentInfo"></param>
        private static void PrintAuxEPCDevice(StringBuilder sb, ConfigManager configManager, IInstrumentInfo instrumentInfo)
        {
            // Read once and reused for both the timebase names and the target pressure unit of
            // each aux EPC.
            var mainConfig = configManager.GetMainDeviceConfig();
            foreach (var config in configManager.GetAuxEPCConfig())
            {
                if(config.ExtendedConfiguration.Installed)
                {
                    // One-based numbering: Index 0 is printed as 1.
                    sb.AppendLine(string.Format(Properties.Resources.REP_AUXEPC_DEVICE, config.ExtendedConfiguration.Index + 1));
                    sb.AppendLine(string.Format(Properties.Resources.REP_DEVICE_NAME, config.ExtendedConfiguration.DeviceName));
                    sb.AppendLine(string.Format(Properties.Resources.REP_TIMEBASE, FindInstrumentNames(mainConfig.ExtendedConfiguration, instrumentInfo, config.ExtendedConfiguration.InstalledOnInstrument)));
                    // Converted from dyn/cm^2 to the main device's unit, just like the inlet
                    // maximum pressure.
                    var maxPressure = GC7890Toolbox.UnitConverter.ConvertValue(config.ExtendedConfiguration.MaxPressure, "dyn/cm^2", mainConfig.ExtendedConfiguration.PressureUnit);
                    sb.AppendLine(string.Format(Properties.Resources.REP_MAX_PRESSURE, maxPressure, mainConfig.ExtendedConfiguration.PressureUnit));
                }
            }

        }

        /// <summary>
        /// print the details of the auxPcm
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="configManager"></param>
        /// <param name="instrumentInfo"></param>
        private static void PrintAuxPCMDevice(StringBuilder sb, ConfigManager configManager, IInstrumentInfo instrumentInfo)
        {
            var mainConfig = configManager.GetMainDeviceConfig();
            foreach (var config in configManager.GetAuxPCMConfig())
            {
                if (config.ExtendedConfiguration.Installed)
                {
                    // The PCM heading reuses the aux EPC template and adds 10 to Index, so Index 0
                    // prints as 10 and Index 2 as 12.
                    sb.AppendLine(string.Format(Properties.Resources.REP_AUXEPC_DEVICE, config.ExtendedConfiguration.Index + 10));
                    sb.AppendLine(string.Format(Properties.Resources.REP_DEVICE_NAME, config.ExtendedConfiguration.DeviceName));
                    sb.AppendLine(string.Format(Properties.Resources.REP_TIMEBASE, FindInstrumentNames(mainConfig.ExtendedConfiguration, instrumentInfo, config.ExtendedConfiguration.InstalledOnInstrument)));
                    // Same conversion as the aux EPC section: dyn/cm^2 into the main device's
                    // pressure unit, printed with that unit.
                    var maxPressure = GC7890Toolbox.UnitConverter.ConvertValue(config.ExtendedConfiguration.MaxPressure, "dyn/cm^2", mainConfig.ExtendedConfiguration.PressureUnit);
                    sb.AppendLine(string.Format(Properties.Resources.REP_MAX_PRESSURE, maxPressure, mainConfig.ExtendedConfiguration.PressureUnit));
                }
            }
        }    

        /// <summary>
        /// print the details of the valve 
        /// </summary>
        /// <param name="sb"></param>
        /// <param name="configManager"></param>
        /// <param name="instrumentInfo"></param>
        private static void PrintValveDevice(StringBuilder sb, ConfigManager configManager, IInstrumentInfo instrumentInfo)
        {
            // Here config is the main device config, used only for instrument name lookup; each
            // valve is configValve.
            var config = configManager.GetMainDeviceConfig();
            foreach (var configValve in configManager.GetValveConfig())
            {
                if (configValve.ExtendedConfiguration.Installed)
                {
                    // One-based numbering: Index 0 is printed as 1.
                    sb.AppendLine(string.Format(Properties.Resources.REP_VALVE_DEVICE, configValve.ExtendedConfiguration.Index + 1));
                    sb.AppendLine(string.Format(Properties.Resources.REP_DEVICE_NAME, configValve.ExtendedConfiguration.DeviceName));
                    // The valve type is turned into a display string by the enum helper before it
                    // is formatted.
                    var valveTypeString = GC7890ValveTypeEnumHelper.GetFriendlyName(configValve.ExtendedConfiguration.Type);
                    sb.AppendLine(string.Format(Properties.Resources.REP_TYPE, valveTypeString));
                    sb.AppendLine(string.Format(Properties.Resources.REP_TIMEBASE, FindInstrumentNames(config.ExtendedConfiguration, instrumentInfo, configValve.ExtendedConfiguration.InstalledOnInstrument)));
                    // Only switching valves get a position line; GCSide is passed through
                    // InjectLocationHelper to get the text printed.
                    if (configValve.ExtendedConfiguration.Type == ValveType.SwitchingValve)
                    {
                        sb.AppendLine(string.Format(Properties.Resources.REP_VALVE_POSITION, InjectLocationHelper.GetTranslation(configValve.ExtendedConfiguration.GCSide)));
                    }
                }
            }
        }

        /// <summary>
        /// Turns a timebase location into the names of the instruments assigned to it. The front
        /// and back timebases map to the main device's FrontInstrument and BackInstrument IDs, and
        /// each timebase whose flag is set in location adds the instrument info's name for that ID.
        /// A location with neither flag, such as 0, yields an empty string.
        /// </summary>
        private static string FindInstrumentNames(MainDeviceExtendedConfig config, IInstrumentInfo instrumentInfo, TimebaseLocation location)
        {
            string instrumentList = string.Empty;
            // Rebuilt on every call from the main config, so it always reflects the current front
            // and back instrument IDs.
            Dictionary<TimebaseLocation,InstrumentID> idMap = new Dictionary<TimebaseLocation,InstrumentID>(); 
            // The stored instrument values are cast straight to InstrumentID, with no check that
            // they name a defined enum member.
            idMap.Add(TimebaseLocation.FrontTimebase, (InstrumentID)config.FrontInstrument);
            idMap.Add(TimebaseLocation.BackTimebase, (InstrumentID)config.BackInstrument);

            // Ensures the separator is written only between names, never before the first one.
            bool first = true;
            foreach(int value in idMap.Keys)
            {
                // TimebaseLocation is treated as a bit set: each timebase whose bit is in
                // location adds one instrument name, so a location with both front and back bits
                // yields two names joined by the culture's list separator, e.g. "Instr1, Instr2"
                // where the separator is a comma.
                if((value & (int)location) != 0)
                {
                    if(first)
                        first = false;
                    else
                        instrumentList += System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator + " ";
                    // The int key is cast back to TimebaseLocation to read the instrument ID
                    // stored for that timebase.
                    instrumentList += instrumentInfo.GetInstrumentName(idMap[(TimebaseLocation)value]);
                }
            }

            // Holds one name, two names joined by the separator, or nothing when no timebase
            // matched.
            return instrumentList;
        }
    }
}
