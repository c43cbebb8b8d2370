/*
 * Writes an array of floats into the symbol-table XML, with one child Element per value and the
 * number in its Value attribute.
 */
using System.Globalization;
using System.Xml;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class FloatArraySymbolAttribute : SymbolAttribute
    {
        private readonly float[] m_Values;

        internal FloatArraySymbolAttribute(short category, float[] values, char flags)
            : base(EAttributeType.at_floatArray, category, flags)
        {
            m_Values = values;
        }

        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            // Runs before the loop, because each element is appended to m_xmlNode.
            base.Submit(doc, parentNode);

            for (int index1 = 0; index1 < m_Values.Length; index1++)
            {
                XmlNode element = doc.CreateElement("Element");
                m_xmlNode.AppendChild(element);
                XmlAttribute attribute = doc.CreateAttribute("Value");
                // Scientific notation in the invariant culture, e.g. 1.5f becomes
                // "1.50000000E+000", whatever the machine's locale.
                attribute.InnerText = m_Values[index1].ToString("E8", CultureInfo.InvariantCulture.NumberFormat);
                element.Attributes.Append(attribute);
            }
        }
    }
}
