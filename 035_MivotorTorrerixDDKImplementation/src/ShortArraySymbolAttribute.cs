/*
 * Writes an array of shorts into the symbol-table XML, with one child Element per value and the
 * plain integer in its Value attribute.
 */
using System.Globalization;
using System.Xml;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class ShortArraySymbolAttribute : SymbolAttribute
    {
        private readonly short[] m_Values;

        internal ShortArraySymbolAttribute(short category, short[] values, char flags)
            : base(EAttributeType.at_shortArray, category, flags)
        {
            // Kept by reference, so the caller's later edits to the array are what gets submitted.
            m_Values = values;
        }

        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            base.Submit(doc, parentNode);

            for (int index1 = 0; index1 < m_Values.Length; index1++)
            {
                XmlNode element = doc.CreateElement("Element");
                m_xmlNode.AppendChild(element);
                XmlAttribute attribute = doc.CreateAttribute("Value");
                // Invariant culture keeps the text locale-independent, e.g. -12 gives "-12".
                attribute.InnerText = m_Values[index1].ToString(CultureInfo.InvariantCulture.NumberFormat);
                element.Attributes.Append(attribute);
            }
        }
    }
}
