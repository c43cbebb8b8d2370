using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Xml;

namespace GC7890ConfigHelper
{
    /// <summary>
    /// A set of named values kept as &lt;Parameter name="..."&gt; elements under one section (Extended or
    /// Fixed) of a device element in the driver configuration XML. The section is looked up on each access,
    /// so a device that is reconfigured in place is read afresh.
    /// </summary>
    public abstract class ParameterSet
    {
        private readonly DeviceConfig m_Owner;
        private readonly string m_Section;

        protected ParameterSet(DeviceConfig owner, string section)
        {
            m_Owner = owner;
            m_Section = section;
        }

        private XmlElement Section(bool create)
        {
            XmlElement node = m_Owner.Node;
            XmlElement section = node.SelectSingleNode(m_Section) as XmlElement;
            if (section == null && create)
                section = (XmlElement)node.AppendChild(node.OwnerDocument.CreateElement(m_Section));
            return section;
        }

        private XmlElement Parameter(string name, bool create)
        {
            XmlElement section = Section(create);
            if (section == null)
                return null;
            XmlElement parameter = section.SelectSingleNode("Parameter[@name='" + name + "']") as XmlElement;
            if (parameter == null && create)
            {
                parameter = (XmlElement)section.AppendChild(section.OwnerDocument.CreateElement("Parameter"));
                parameter.SetAttribute("name", name);
            }
            return parameter;
        }

        /// <summary>The stored text of a parameter, or null when the configuration does not hold it.</summary>
        public string GetText(string name)
        {
            XmlElement parameter = Parameter(name, false);
            return parameter == null ? null : parameter.InnerText;
        }

        public void SetText(string name, string value)
        {
            Parameter(name, true).InnerText = value ?? string.Empty;
        }

        protected T Get<T>(T defaultValue = default(T), [CallerMemberName] string name = null)
        {
            string text = GetText(name);
            if (string.IsNullOrEmpty(text))
                return defaultValue;
            Type type = typeof(T);
            if (type.IsEnum)
                return (T)Enum.Parse(type, text, true);
            return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            SetText(name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }
}
