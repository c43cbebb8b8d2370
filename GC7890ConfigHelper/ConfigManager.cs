using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace GC7890ConfigHelper
{
    /// <summary>How a stored configuration's version compares with the version this driver writes.</summary>
    public enum ConfigurationVersionState
    {
        Matched,
        TooOld,
        TooNew
    }

    /// <summary>
    /// The GC driver's configuration: an XML document &lt;Configuration&gt;&lt;Driver version="n"&gt; whose
    /// WorkingConfiguration holds one list per device kind (MainDeviceList, SamplerList, InjectorList, InletList,
    /// DetectorList, ChannelInfoList, OvenList, ColumnList, AuxEPCList, AuxPCMList, ValveList) and whose
    /// ConfigurationTemplate holds the device templates new devices are made from. The configuration the host
    /// stores is encoded: without the templates, which decoding puts back from the driver's default.
    /// </summary>
    public partial class ConfigManager
    {
        /// <summary>The configuration version this driver and its configuration dialog write.</summary>
        public static int DefaultConfigVersion
        {
            get { return 2; }
        }

        private XmlDocument m_Doc;
        private MainDeviceConfig m_MainDeviceConfig;
        private SamplerConfig m_SamplerConfig;
        private OvenConfig m_OvenConfig;
        private List<InjectorConfig> m_InjectorConfig = new List<InjectorConfig>();
        private List<InletConfig> m_InletConfig = new List<InletConfig>();
        private List<DetectorConfig> m_DetectorConfig = new List<DetectorConfig>();
        private List<ChannelInfoConfig> m_ChannelInfoConfig = new List<ChannelInfoConfig>();
        private List<ColumnConfig> m_ColumnConfig = new List<ColumnConfig>();
        private List<AuxEPCConfig> m_AuxEPCConfig = new List<AuxEPCConfig>();
        private List<AuxPCMConfig> m_AuxPCMConfig = new List<AuxPCMConfig>();
        private List<ValveConfig> m_ValveConfig = new List<ValveConfig>();

        /// <summary>Starts from the driver's default configuration.</summary>
        public ConfigManager()
        {
            SetXmlDriverConfig(DefaultConfiguration().OuterXml);
            CreateConfigObjectsFromXmlDocument();
        }

        public ConfigurationVersionState ConfigVersionState { get; private set; }

        /// <summary>Takes a decoded configuration and finds its version; the device objects are made by CreateConfigObjectsFromXmlDocument.</summary>
        public void SetXmlDriverConfig(string xml)
        {
            m_Doc = new XmlDocument();
            m_Doc.LoadXml(xml);
            int version = VersionOf(m_Doc);
            ConfigVersionState = version == DefaultConfigVersion ? ConfigurationVersionState.Matched
                : version < DefaultConfigVersion ? ConfigurationVersionState.TooOld : ConfigurationVersionState.TooNew;
        }

        public string GetXmlDriverConfig()
        {
            return m_Doc.OuterXml;
        }

        public void CreateConfigObjectsFromXmlDocument()
        {
            m_MainDeviceConfig = Devices("MainDevice", n => new MainDeviceConfig(n)).Find(c => true);
            m_SamplerConfig = Devices("Sampler", n => new SamplerConfig(n)).Find(c => true);
            m_OvenConfig = Devices("Oven", n => new OvenConfig(n)).Find(c => true);
            m_InjectorConfig = Devices("Injector", n => new InjectorConfig(n));
            m_InletConfig = Devices("Inlet", n => new InletConfig(n));
            m_DetectorConfig = Devices("Detector", n => new DetectorConfig(n));
            m_ChannelInfoConfig = Devices("ChannelInfo", n => new ChannelInfoConfig(n));
            m_ColumnConfig = Devices("Column", n => new ColumnConfig(n));
            m_AuxEPCConfig = Devices("AuxEPC", n => new AuxEPCConfig(n));
            m_AuxPCMConfig = Devices("AuxPCM", n => new AuxPCMConfig(n));
            m_ValveConfig = Devices("Valve", n => new ValveConfig(n));
        }

        private List<T> Devices<T>(string name, Func<XmlElement, T> create)
        {
            List<T> list = new List<T>();
            foreach (XmlElement node in m_Doc.SelectNodes(string.Format("//Driver/WorkingConfiguration/{0}List/Device[@name='{0}']", name)))
                list.Add(create(node));
            return list;
        }

        public MainDeviceConfig GetMainDeviceConfig() { return m_MainDeviceConfig; }
        public SamplerConfig GetSamplerConfig() { return m_SamplerConfig; }
        public OvenConfig GetOvenConfig() { return m_OvenConfig; }
        public List<InjectorConfig> GetInjectorConfig() { return m_InjectorConfig; }
        public List<InletConfig> GetInletConfig() { return m_InletConfig; }
        public List<DetectorConfig> GetDetectorConfig() { return m_DetectorConfig; }
        public List<ChannelInfoConfig> GetChannelInfoConfig() { return m_ChannelInfoConfig; }
        public List<ColumnConfig> GetColumnConfig() { return m_ColumnConfig; }
        public List<AuxEPCConfig> GetAuxEPCConfig() { return m_AuxEPCConfig; }
        public List<AuxPCMConfig> GetAuxPCMConfig() { return m_AuxPCMConfig; }
        public List<ValveConfig> GetValveConfig() { return m_ValveConfig; }

        /// <summary>
        /// Makes a device over from the template of its kind whose InitializationType lists the given type; the
        /// device object stays the same, so what is bound to it sees the new values.
        /// </summary>
        public void ReconfigureDevice(DeviceConfig config, string deviceName, string type)
        {
            XmlElement template = FindTemplate(m_Doc, deviceName, type);
            if (template == null)
                template = FindTemplate(DefaultConfiguration(), deviceName, type);
            if (template == null)
                throw new ArgumentException(string.Format("No template for {0} of type {1}.", deviceName, type));
            XmlElement node = config.Node;
            while (node.HasChildNodes)
                node.RemoveChild(node.FirstChild);
            foreach (XmlNode child in template.ChildNodes)
                node.AppendChild(m_Doc.ImportNode(child, true));
            node.SetAttribute("type", type);
        }

        private static XmlElement FindTemplate(XmlDocument doc, string deviceName, string type)
        {
            foreach (XmlElement template in doc.SelectNodes(string.Format("//Driver/ConfigurationTemplate/Device[@name='{0}']", deviceName)))
            {
                if (Array.IndexOf(template.GetAttribute("InitializationType").Split('|'), type) >= 0)
                    return template;
            }
            return null;
        }

        private static int VersionOf(XmlDocument doc)
        {
            XmlElement driver = doc.SelectSingleNode("//Driver") as XmlElement;
            int version;
            return driver != null && int.TryParse(driver.GetAttribute("version"), out version) ? version : 0;
        }

        /// <summary>The driver's default configuration, decoded (with its templates).</summary>
        public static XmlDocument DefaultConfiguration()
        {
            XmlDocument doc = new XmlDocument();
            using (Stream stream = typeof(ConfigManager).Assembly.GetManifestResourceStream("GC7890ConfigHelper.DefaultConfiguration.xml"))
            using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { IgnoreComments = true }))
                doc.Load(reader);
            return doc;
        }

        /// <summary>Takes the device templates out of a configuration, for storing.</summary>
        public static void EncodeDriverConfig(ref XmlDocument xmlDoc)
        {
            foreach (XmlNode template in xmlDoc.SelectNodes("//Driver/ConfigurationTemplate"))
                template.ParentNode.RemoveChild(template);
        }

        /// <summary>Puts the device templates of the driver's default configuration back into a stored configuration.</summary>
        public static void DecodeDriverConfig(ref XmlDocument xmlDoc)
        {
            XmlNode driver = xmlDoc.SelectSingleNode("//Driver");
            if (driver == null || driver.SelectSingleNode("ConfigurationTemplate") != null)
                return;
            XmlNode template = DefaultConfiguration().SelectSingleNode("//Driver/ConfigurationTemplate");
            driver.AppendChild(xmlDoc.ImportNode(template, true));
        }
    }
}
