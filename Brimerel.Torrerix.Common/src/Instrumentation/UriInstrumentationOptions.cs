using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Brimerel.Torrerix.Instrumentation.Configuration
{
    /// <summary>
    /// The URI options of a program's instrumentation configuration: the attributes of the element
    /// &lt;UriOptions&gt; under its root, by name.
    /// </summary>
    public sealed class UriInstrumentationOptions
    {
        public const string ElementName = "UriOptions";

        private readonly Dictionary<string, string> m_Options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The value of the option <paramref name="name"/>, or null when it is not given.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string value;
                return m_Options.TryGetValue(name, out value) ? value : null;
            }
        }

        /// <summary>
        /// Reads the options of <paramref name="root"/>; null when it has no &lt;UriOptions&gt;.
        /// </summary>
        public static UriInstrumentationOptions ReadUriOptions(XElement root)
        {
            XElement element = root == null ? null : root.Element(ElementName);
            if (element == null)
            {
                return null;
            }
            var options = new UriInstrumentationOptions();
            foreach (XAttribute attribute in element.Attributes())
            {
                options.m_Options[attribute.Name.LocalName] = attribute.Value;
            }
            return options;
        }
    }
}
