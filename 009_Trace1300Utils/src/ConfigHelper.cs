/*
 * Reads and writes the TRACE1300Series device section inside a larger configuration XML document,
 * converting between that section and a Trace1300Config through XmlSerializerDeserializer. One
 * XmlDocument is shared by the instance methods and reloaded by each call that uses it, so each
 * call overwrites what the previous one left there. GetDefaultConfiguration prefers a
 * CustomConfiguration.xml beside the assembly and falls back to an embedded DefaultConfig.xml
 * resource. GetModulesFromConfiguration flattens a config into one list of module configs,
 * optionally keeping only used ones.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Trace1300Utils
{
    public class ConfigHelper
    {
        /// <summary>
        /// Reused by SetConfiguration, ExtractConfiguration and GetDefaultConfiguration; its
        /// contents only matter within the call that loaded it.
        /// </summary>
        private readonly XmlDocument m_XmlDoc;
        /// <summary>
        /// The inner XML of this Device element holds the serialized Trace1300Config.
        /// </summary>
        private const string m_XPathConfigNode = "Configuration/Driver/Device[@name=\"TRACE1300Series\"]";

        public ConfigHelper()
        {
            m_XmlDoc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities.
            m_XmlDoc.XmlResolver = null;
        }

        /// <summary>
        /// Returns configurationString with the device node's content replaced by the serialized
        /// config; if configurationString is null or empty, the bare serialized config is returned
        /// instead.
        /// </summary>
        public string SetConfiguration(string configurationString, Trace1300Config config)
        {
            try
            {
                string configAsString = XmlSerializerDeserializer.Serialize(config);
                if (string.IsNullOrEmpty(configurationString))
                {
                    return configAsString;
                }

                m_XmlDoc.LoadXml(configurationString);
                var inputDoc = new XmlDocument();
                inputDoc.LoadXml(configAsString);
                // Reparsing and taking the root's OuterXml drops any XML declaration the
                // serializer wrote, which could not sit as inner content of the device node.
                configAsString = inputDoc.DocumentElement.OuterXml;
                // If the document has no TRACE1300Series device node, SelectSingleNode returns
                // null and this line throws NullReferenceException.
                m_XmlDoc.SelectSingleNode(m_XPathConfigNode).InnerXml = configAsString;
                return m_XmlDoc.InnerXml;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns null when the document has no TRACE1300Series device node; malformed XML makes
        /// LoadXml throw.
        /// </summary>
        public Trace1300Config ExtractConfiguration(string configurationString)
        {
            try
            {
                m_XmlDoc.LoadXml(configurationString);
                XmlNode devicenode = m_XmlDoc.SelectSingleNode(m_XPathConfigNode);
                if (devicenode != null)
                {
                    var trace1300Config = XmlSerializerDeserializer.Deserialize<Trace1300Config>(devicenode.InnerXml);
                    return trace1300Config;
                }

                return null;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public string SerializeConfiguration(Trace1300Config config)
        {
            try
            {
                return XmlSerializerDeserializer.Serialize(config);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The out parameter receives the whole file text, while the return value is only the
        /// deserialized device section.
        /// </summary>
        public Trace1300Config GetDefaultConfiguration(Type type, out string defaultConfigString)
        {
            try
            {
                // A custom file next to the assembly takes priority over the embedded default.
                string customDefaultConfigFilePath = GetPathOfXmlFromDriverDirectory("CustomConfiguration.xml");
                string defaultConfigFileString;
                if (!string.IsNullOrEmpty(customDefaultConfigFilePath) && File.Exists(customDefaultConfigFilePath))
                {
                    defaultConfigFileString = File.ReadAllText(customDefaultConfigFilePath);
                }
                else
                {
                    // The resource name comes from the given type's namespace, so namespace N
                    // looks up "N.DefaultConfig.xml" in that type's assembly; a missing resource
                    // gives a null stream, and the StreamReader constructor then throws
                    // ArgumentNullException.
                    Stream defaultConfigStream = type.Assembly.GetManifestResourceStream(type.Namespace + ".DefaultConfig.xml");
                    using (var reader = new StreamReader(defaultConfigStream))
                    {
                        defaultConfigFileString = reader.ReadToEnd();
                    }
                }

                m_XmlDoc.LoadXml(defaultConfigFileString);
                defaultConfigString = defaultConfigFileString;
                return XmlSerializerDeserializer.Deserialize<Trace1300Config>(m_XmlDoc.SelectSingleNode(m_XPathConfigNode).InnerXml);
            }
            catch (Exception error)
            {
                // The error is logged and then rethrown, so callers still see the original
                // exception.
                System.Diagnostics.Trace.WriteLine("Trace1300Driver: Unable to read XML - " + error.Message);                
                throw;
            }
        }

        /// <summary>
        /// Adds modules in a fixed order: inlets, oven, columns, detectors, relays, aux temps, aux
        /// modules with their pressures and columns, then valve oven valves or relays, then valve
        /// oven aux temps. With isUsedOnly false, entries are added without regard to IsUsed.
        /// </summary>
        public List<GcUtils.ConfigurationHelper.ModuleConfig> GetModulesFromConfiguration(Trace1300Config cfg, bool isUsedOnly)
        {
            var configModules = new List<GcUtils.ConfigurationHelper.ModuleConfig>();
            if (cfg.InstalledInletConfigs != null)
                (cfg.InstalledInletConfigs.FindAll(mod => mod.IsUsed || !isUsedOnly)).ForEach(configModules.Add);

            if (cfg.OvenConfig != null && (!isUsedOnly || cfg.OvenConfig.IsUsed))
            {
                configModules.Add(cfg.OvenConfig);
            }

            if (cfg.InstalledColumnConfigs != null)
            {
                // Column i is paired with inlet i: in used-only mode a column is kept only if it
                // and the inlet at the same index are both used, so a used column at index 2 with
                // only two inlets is dropped.
                for (int i = 0; i < cfg.InstalledColumnConfigs.Count; i++)
                {
                    if (!isUsedOnly ||
                        (cfg.InstalledInletConfigs != null && i < cfg.InstalledInletConfigs.Count &&
                         cfg.InstalledInletConfigs[i] != null && cfg.InstalledInletConfigs[i].IsUsed &&
                         cfg.InstalledColumnConfigs[i] != null && cfg.InstalledColumnConfigs[i].IsUsed))
                    {
                        configModules.Add(cfg.InstalledColumnConfigs[i]);
                    }
                }
            }

            if (cfg.InstalledDetectorConfigs != null)
            {
                foreach (var detModConfig in cfg.InstalledDetectorConfigs)
                {
                    if (detModConfig != null)
                    {
                        // With mask 3, a Location whose low two bits are not both zero qualifies
                        // on its own; for example a value of 4 gives 4 & 3 = 0, so that detector
                        // is kept only if a used valve oven exists.
                        if (!isUsedOnly ||
                            (detModConfig.IsUsed &&
                            (((int)detModConfig.Location & 3) != 0 ||
                            (cfg.ValveOvenConfig != null && cfg.ValveOvenConfig.IsUsed))))
                        {
                            configModules.Add(detModConfig);
                        }
                    }
                }
            }

            if (cfg.InstalledRelayConfigs != null)
                (cfg.InstalledRelayConfigs.FindAll(mod => mod.IsUsed || !isUsedOnly)).ForEach(configModules.Add);

            if (cfg.InstalledAuxTempConfigs != null)
                (cfg.InstalledAuxTempConfigs.FindAll(mod => mod.IsUsed || !isUsedOnly)).ForEach(configModules.Add);

            if (cfg.InstalledAuxModuleConfigs != null)
            {
                // Each aux module is added followed directly by its own pressures and columns,
                // keeping them together in the list.
                foreach (var auxModConfig in cfg.InstalledAuxModuleConfigs.FindAll(mod => mod.IsUsed || !isUsedOnly))
                {
                    configModules.Add(auxModConfig);

                    if (auxModConfig.AuxPressure1 != null && (!isUsedOnly || auxModConfig.AuxPressure1.IsUsed))
                    {
                        configModules.Add(auxModConfig.AuxPressure1);
                    }

                    if (auxModConfig.AuxPressure2 != null && (!isUsedOnly || auxModConfig.AuxPressure2.IsUsed))
                    {
                        configModules.Add(auxModConfig.AuxPressure2);
                    }

                    if (auxModConfig.AuxPressure3 != null && (!isUsedOnly || auxModConfig.AuxPressure3.IsUsed))
                    {
                        configModules.Add(auxModConfig.AuxPressure3);
                    }

                    // In used-only mode aux columns are considered only for Enhanced modules, and
                    // column n also needs pressure n to be used.
                    if (!isUsedOnly || auxModConfig.Enhanced)
                    {
                        if (auxModConfig.AuxColumn1 != null && (!isUsedOnly || (auxModConfig.AuxPressure1.IsUsed && auxModConfig.AuxColumn1.IsUsed)))
                        {
                            configModules.Add(auxModConfig.AuxColumn1);
                        }

                        if (auxModConfig.AuxColumn2 != null && (!isUsedOnly || (auxModConfig.AuxPressure2.IsUsed && auxModConfig.AuxColumn2.IsUsed)))
                        {
                            configModules.Add(auxModConfig.AuxColumn2);
                        }

                        // Since && binds tighter than ||, this reads the same as the parenthesized
                        // tests above.
                        if (auxModConfig.AuxColumn3 != null && (!isUsedOnly || auxModConfig.AuxPressure3.IsUsed && auxModConfig.AuxColumn3.IsUsed))
                        {
                            configModules.Add(auxModConfig.AuxColumn3);
                        }
                    }
                }
            }

            // Exactly one of the two valve oven sources is taken: valves when the config version
            // supports them, otherwise the valve oven's relays.
            if (IsValveConfigSupported(cfg) && cfg.ValveOvenConfig != null && cfg.ValveOvenConfig.InstalledValveConfigs != null)
            {
                cfg.ValveOvenConfig.InstalledValveConfigs.FindAll(mod => mod.IsUsed || !isUsedOnly).ForEach(configModules.Add);
            }
            else if (cfg.ValveOvenConfig != null && (cfg.ValveOvenConfig.InstalledRelayConfigs != null))
            {
                cfg.ValveOvenConfig.InstalledRelayConfigs.FindAll(mod => mod.IsUsed || !isUsedOnly).ForEach(configModules.Add);
            }


            // Valve oven aux temps are added whichever branch ran above.
            if (cfg.ValveOvenConfig != null && cfg.ValveOvenConfig.InstalledAuxTempConfigs != null)
                (cfg.ValveOvenConfig.InstalledAuxTempConfigs.FindAll(mod => mod.IsUsed || !isUsedOnly)).ForEach(configModules.Add);

            return configModules;
        }

        /// <summary>
        /// A null config counts as unsupported; ConfigVersion 2 or more supports valves, 1 or less
        /// does not.
        /// </summary>
        public static bool IsValveConfigSupported(Trace1300Config cfg)
        {
            return (cfg != null) && (cfg.ConfigVersion > 1);
        }

        /// <summary>
        /// Returns the assembly's directory joined with the file name, the bare directory when the
        /// name is empty, or an empty string when the location is unavailable or any error occurs.
        /// </summary>
        private string GetPathOfXmlFromDriverDirectory(string xmlFileName)
        {
            try
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                if (executingAssembly != null)
                {
                    // Location is empty for an assembly loaded from bytes, so there is no
                    // directory to build on.
                    if (string.IsNullOrEmpty(executingAssembly.Location))
                    {
                        return string.Empty;
                    }

                    string dllFilePath = Path.GetDirectoryName(executingAssembly.Location);
                    if (string.IsNullOrEmpty(xmlFileName))
                    {
                        return dllFilePath; // directory path
                    }

                    // Joined by hand with DirectorySeparatorChar, so directory D and file F give
                    // D\F on Windows.
                    return dllFilePath + Path.DirectorySeparatorChar + xmlFileName; // file path
                }

                return string.Empty;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("ConfigHelper: Exception in GetPathOfXmlFromDriverDirectory. Msg: " +
                                                   ex.Message + Environment.NewLine + ex.StackTrace);
                return string.Empty;
            }
        }
    }
}
