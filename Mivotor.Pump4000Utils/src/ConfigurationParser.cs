using System;
using System.Globalization;
using System.Xml;

namespace Mivotor.Pump4000Utils
{
    /// <summary>
    /// Reads and points into the pump driver's configuration XML (Configuration/Driver with its Parameter,
    /// Communication, Device, Channels, Relays, Inputs and Columns elements). The node getters return the
    /// document's own nodes, so what a caller writes into them is in XML.
    /// </summary>
    public class ConfigurationParser
    {
        private const string DriverPath = "Configuration/Driver";

        protected XmlDocument m_xmlDoc;

        /// <summary>
        /// LoadXml throws XmlException on malformed input.
        /// </summary>
        public ConfigurationParser(string configuration)
        {
            m_xmlDoc = new XmlDocument();
            m_xmlDoc.LoadXml(configuration);
        }

        public string XML
        {
            get { return m_xmlDoc.InnerXml; }
        }

        /// <summary>
        /// The pump family member the configuration was made for (driver parameter "DriverType").
        /// </summary>
        public Pump4000_DriverTypes PumpDriverType
        {
            get { return (Pump4000_DriverTypes)Enum.Parse(typeof(Pump4000_DriverTypes), DriverParameter("DriverType", "RSSpecific_DriverType")); }
        }

        /// <summary>
        /// Demo mode is on when the flag is set, or when no USB "Address" is configured.
        /// </summary>
        public bool IsDemoMode
        {
            get { return bool.Parse(DriverParameter("Demo Mode", "false")) || String.IsNullOrEmpty(USBAddress); }
        }

        public bool IsDefaultConfiguration
        {
            get { return bool.Parse(DriverParameter("Default Config", "false")); }
        }

        /// <summary>
        /// The monitor tool link is on when "Additional Debug Info" holds anything but "true": the dialog stores
        /// the inverse of its check box there.
        /// </summary>
        public bool ActivatePumpView
        {
            get { return DriverParameter("Additional Debug Info", "true").CompareTo("true") != 0; }
        }

        public string USBAddress
        {
            get { return CommunicationParameter("Address", ""); }
        }

        /// <summary>
        /// Configurations that store the sampler and detector pump-link flags of each flow unit: those whose
        /// pump device holds an OASStrokeSync parameter.
        /// </summary>
        public bool CfgVersionWithExplicitPumpLinkInfo
        {
            get { return m_xmlDoc.SelectSingleNode(DriverPath + "/Device/Parameter[@name=\"OASStrokeSync\"]") != null; }
        }

        public int DriverConfigurationVersion()
        {
            int version;
            return int.TryParse(DriverParameter("Version", "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out version) ? version : 0;
        }

        public string DriverParameter(string desiredParameter, string defaultValue)
        {
            return ValueOf(GetDriverParameterNode(desiredParameter), defaultValue);
        }

        public string CommunicationParameter(string desiredParameter, string defaultValue)
        {
            return ValueOf(GetCommunicationParameterNode(desiredParameter), defaultValue);
        }

        public string DeviceParameter(string desiredDevice, string desiredParameter, string defaultValue)
        {
            return ValueOf(GetDeviceParameterNode(desiredDevice, desiredParameter), defaultValue);
        }

        public int IntDeviceParameter(string desiredDevice, string desiredParameter, int defaultValue)
        {
            int value;
            return int.TryParse(DeviceParameter(desiredDevice, desiredParameter, ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>
        /// The default name replaces spaces with underscores, e.g. "Pump 1" becomes "Pump_1".
        /// </summary>
        public string GetDeviceName(string desiredDevice)
        {
            return DeviceParameter(desiredDevice, "Device Name", desiredDevice.Replace(' ', '_'));
        }

        /// <summary>
        /// The device's "Instruments" bit map; a device without one serves the driver's (the "timebase"
        /// attribute of the Driver element).
        /// </summary>
        public long GetDeviceInstrumentMap(string desiredDevice)
        {
            long map;
            if (long.TryParse(DeviceParameter(desiredDevice, "Instruments", ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out map))
                return map;
            XmlElement driver = m_xmlDoc.SelectSingleNode(DriverPath) as XmlElement;
            return driver != null && long.TryParse(driver.GetAttribute("timebase"), NumberStyles.Integer, CultureInfo.InvariantCulture, out map) ? map : 0;
        }

        public bool SyncWithOASSampler(string desiredDevice)
        {
            return Flag(DeviceParameter(desiredDevice, "OASStrokeSync", "false"));
        }

        public bool CoronaSupportEnabled(string desiredDevice)
        {
            return Flag(DeviceParameter(desiredDevice, "CoronaStopFlow", "false"));
        }

        public string ChannelName(string channelName)
        {
            return ValueOf(GetChannelParameterNode(channelName, "Name"), channelName);
        }

        public bool ChannelEnabled(string channelName)
        {
            return Flag(ValueOf(GetChannelParameterNode(channelName, "Enabled"), "false"));
        }

        public XmlNode GetDriverParameterNode(string parameter)
        {
            return m_xmlDoc.SelectSingleNode(DriverPath + "/Parameter[@name=\"" + parameter + "\"]");
        }

        public XmlNode GetCommunicationParameterNode(string parameter)
        {
            return m_xmlDoc.SelectSingleNode(DriverPath + "/Communication/Parameter[@name=\"" + parameter + "\"]");
        }

        public XmlNode GetDeviceParameterNode(string device, string parameter)
        {
            return m_xmlDoc.SelectSingleNode(DevicePath(device) + "/Parameter[@name=\"" + parameter + "\"]");
        }

        public XmlNode GetChannelParameterNode(string channel, string parameter)
        {
            return m_xmlDoc.SelectSingleNode(DriverPath + "/Channels/Channel[@name=\"" + channel + "\"]/Parameter[@name=\"" + parameter + "\"]");
        }

        /// <summary>The Limits element of a flow unit (Flow and Pressure ranges, see ConfigHelpers.FlowPressLimitsCtrl).</summary>
        public XmlNode GetDeviceLimitsNode(string device)
        {
            return m_xmlDoc.SelectSingleNode(DevicePath(device) + "/Limits");
        }

        /// <summary>The Solvents element of a flow unit (RangeNumber, Number, A to F).</summary>
        public XmlNode GetDeviceSolventsNode(string device)
        {
            return m_xmlDoc.SelectSingleNode(DevicePath(device) + "/Solvents");
        }

        /// <summary>The flow unit's purge port of a sampler, "driver\port".</summary>
        public XmlNode GetPurgePortNode(string device)
        {
            return GetDeviceParameterNode(device, "PurgePort");
        }

        public XmlNodeList GetChannelNodeList(string devType)
        {
            return m_xmlDoc.SelectNodes(DriverPath + "/Channels/Channel[@supportedtype=\"" + devType + "\"]");
        }

        /// <summary>contains() is a substring match: "SERVICE" also selects "HPGSERVICE".</summary>
        public XmlNodeList GetChannelNodeListPattern(string pattern)
        {
            return m_xmlDoc.SelectNodes(DriverPath + "/Channels/Channel[contains(@supportedtype,\"" + pattern + "\")]");
        }

        public XmlNodeList GetRelayNodeList()
        {
            return m_xmlDoc.SelectNodes(DriverPath + "/Relays/Relay");
        }

        public XmlNodeList GetInputNodeList()
        {
            return m_xmlDoc.SelectNodes(DriverPath + "/Inputs/Input");
        }

        public XmlNodeList GetColumnNodeList()
        {
            return m_xmlDoc.SelectNodes(DriverPath + "/Columns/Column");
        }

        /// <summary>A Parameter child of the given node; an empty one gives "", not the default.</summary>
        public string NodeParameter(XmlNode node, string parameter, string defaultValue)
        {
            return ValueOf(node.SelectSingleNode("Parameter[@name=\"" + parameter + "\"]"), defaultValue);
        }

        public double DoubleNodeParameter(XmlNode node, string parameter, double defaultValue)
        {
            double value;
            return double.TryParse(NodeParameter(node, parameter, ""), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public bool FlagNodeParameter(XmlNode node, string parameter, bool defaultValue)
        {
            bool value;
            return bool.TryParse(NodeParameter(node, parameter, ""), out value) ? value : defaultValue;
        }

        public bool IsHidden(XmlNode node)
        {
            XmlAttribute attrib = node.Attributes.GetNamedItem("hidden") as XmlAttribute;
            return attrib != null && Flag(attrib.Value);
        }

        private static string DevicePath(string device)
        {
            return DriverPath + "/Device[@name=\"" + device + "\"]";
        }

        private static string ValueOf(XmlNode node, string defaultValue)
        {
            return node != null ? node.InnerText : defaultValue;
        }

        private static bool Flag(string value)
        {
            bool flag;
            return bool.TryParse(value, out flag) && flag;
        }
    }
}
