/*
 * Writes an array of doubles into the symbol-table XML, with one child Element per value and the
 * number in its Value attribute.
 */
using System.Globalization;
using System.Xml;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class DoubleArraySymbolAttribute : SymbolAttribute
    {
        private readonly double[] m_Values;

        internal DoubleArraySymbolAttribute(short category, double[] values, char flags)
            : base(EAttributeType.at_floatArray, category, flags)
        {
            m_Values = values;
        }

        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            // Must run first, because the elements below are appended to m_xmlNode.
            base.Submit(doc, parentNode);

            for (int index1 = 0; index1 < m_Values.Length; index1++)
            {
                XmlNode element = doc.CreateElement("Element");
                m_xmlNode.AppendChild(element);
                XmlAttribute attribute = doc.CreateAttribute("Value");
                // E8 in the invariant culture gives the same text on any machine, e.g. 0.25
                // becomes "2.50000000E-001", with eight digits after the decimal point.
                attribute.InnerText = m_Values[index1].ToString("E8", CultureInfo.InvariantCulture.NumberFormat);
                element.Attributes.Append(attribute);
            }
        }
    }
}
