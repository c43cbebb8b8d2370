using System;
using System.Xml;

namespace GC7890ConfigHelper
{
    /// <summary>
    /// Brings a configuration of an older version up to a newer one: each device gets the parameters of its
    /// template that it lacks (with the template's values), the templates are the current ones, and the
    /// version is set. What the user had set stays.
    /// </summary>
    public class ConfigUpdater
    {
        private readonly XmlDocument m_Doc = new XmlDocument();

        public ConfigUpdater(string configuration)
        {
            m_Doc.LoadXml(configuration);
        }

        public bool Update(ref string configuration, int version)
        {
            XmlElement driver = m_Doc.SelectSingleNode("//Driver") as XmlElement;
            if (driver == null)
                return false;

            XmlNode oldTemplate = driver.SelectSingleNode("ConfigurationTemplate");
            if (oldTemplate != null)
                driver.RemoveChild(oldTemplate);
            XmlDocument doc = m_Doc;
            ConfigManager.DecodeDriverConfig(ref doc);

            foreach (XmlElement device in m_Doc.SelectNodes("//Driver/WorkingConfiguration/*/Device"))
            {
                XmlElement template = FindTemplate(device.GetAttribute("name"), device.GetAttribute("type"));
                if (template != null)
                    AddMissing(device, template);
            }

            driver.SetAttribute("version", version.ToString());
            configuration = m_Doc.OuterXml;
            return true;
        }

        private XmlElement FindTemplate(string name, string type)
        {
            XmlElement first = null;
            foreach (XmlElement template in m_Doc.SelectNodes(string.Format("//Driver/ConfigurationTemplate/Device[@name='{0}']", name)))
            {
                if (Array.IndexOf(template.GetAttribute("InitializationType").Split('|'), type) >= 0)
                    return template;
                if (first == null)
                    first = template;
            }
            return first;
        }

        /// <summary>Copies the parameters and parts of the template that the device has not got, recursively.</summary>
        private static void AddMissing(XmlElement device, XmlElement template)
        {
            foreach (XmlNode child in template.ChildNodes)
            {
                XmlElement element = child as XmlElement;
                if (element == null)
                    continue;
                string path = element.Name == "Parameter" ? "Parameter[@name='" + element.GetAttribute("name") + "']" : element.Name;
                XmlElement existing = device.SelectSingleNode(path) as XmlElement;
                if (existing == null)
                    device.AppendChild(device.OwnerDocument.ImportNode(element, true));
                else if (element.Name != "Parameter")
                    AddMissing(existing, element);
            }
        }
    }
}
