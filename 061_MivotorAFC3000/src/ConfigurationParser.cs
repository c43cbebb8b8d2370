using System;
using System.Globalization;
using System.Xml;

namespace Mivotor.AFC3000
{
    /// <summary>
    /// Reads the driver's configuration XML, as the configuration dialog writes it:
    /// Configuration/Driver/&lt;section&gt;[@name=section]/Parameter[@name=...] for the General and
    /// Communication sections, Configuration/Driver/Device[@name=device]/Parameter[@name=...] per device.
    /// </summary>
    internal class ConfigurationParser
    {
        private readonly XmlDocument m_Document = new XmlDocument();

        public ConfigurationParser(string configuration)
        {
            m_Document.LoadXml(configuration);
        }

        /// <summary>
        /// The text of a parameter of a section; the default when the section or the parameter is absent.
        /// </summary>
        public string Parameter(string section, string name, string defaultValue)
        {
            return Value("Configuration/Driver/" + section + "[@name=\"" + section + "\"]", name, defaultValue);
        }

        /// <summary>
        /// The name the device gets in the symbol table; by default the device's name with '_' for ' '.
        /// </summary>
        public string GetDeviceName(string device)
        {
            return Value(DevicePath(device), "Device Name", device.Replace(' ', '_'));
        }

        /// <summary>
        /// The detection channels a fraction collection follows; 0 (a plain device) when absent.
        /// </summary>
        public int GetMaximumNumberOfDetectionChannels(string device)
        {
            return int.Parse(Value(DevicePath(device), "Maximum Number Of Detection Channels", "0"), CultureInfo.InvariantCulture);
        }

        private static string DevicePath(string device)
        {
            return "Configuration/Driver/Device[@name=\"" + device + "\"]";
        }

        private string Value(string groupPath, string name, string defaultValue)
        {
            XmlNode node = m_Document.SelectSingleNode(groupPath + "/Parameter[@name=\"" + name + "\"]");
            return node == null ? defaultValue : node.InnerText;
        }
    }
}
