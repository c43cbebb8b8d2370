/*
 * Writes an array of strings into the symbol-table XML, with one child Element per string and the
 * text in its Value attribute.
 */
using System.Xml;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class StringArraySymbolAttribute : SymbolAttribute
    {
        private readonly string[] m_Values;

        internal StringArraySymbolAttribute(short category, string[] values, char flags)
            : base(EAttributeType.at_stringArray, category, flags)
        {
            m_Values = values;
        }

        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            base.Submit(doc, parentNode);

            // An empty array leaves the attribute node with no Element children.
            foreach (string value in m_Values)
            {
                XmlNode element = doc.CreateElement("Element");
                m_xmlNode.AppendChild(element);
                XmlAttribute attribute = doc.CreateAttribute("Value");
                attribute.InnerText = value;
                element.Attributes.Append(attribute);
            }
        }

        /// <summary>
        /// Returns the stored array itself, not a copy.
        /// </summary>
        internal string[] Values
        {
            get { return m_Values; }
        }
    }
}
