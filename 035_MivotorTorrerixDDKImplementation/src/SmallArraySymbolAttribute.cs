/*
 * Stores an array of chars as their numeric codes and writes one child Element per code, with the
 * number in its Value attribute.
 */
using System.Globalization;
using System.Xml;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class SmallArraySymbolAttribute : SymbolAttribute
    {
        private readonly short[] m_Values;

        internal SmallArraySymbolAttribute(short category, char[] values, char flags)
            : base(EAttributeType.at_smallArray, category, flags)
        {
            // Copies into a new array, so later changes to the caller's char array have no effect
            // here; a null array throws at values.Length.
            m_Values = new short[values.Length];

            for (int index = 0; index < values.Length; index++)
                m_Values[index] = (short) values[index];
        }

        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            base.Submit(doc, parentNode);

            for (int index1 = 0; index1 < m_Values.Length; index1++)
            {
                XmlNode element = doc.CreateElement("Element");
                m_xmlNode.AppendChild(element);
                XmlAttribute attribute = doc.CreateAttribute("Value");
                // The char's numeric code is written, e.g. 'A' is stored as 65 and written as
                // "65".
                attribute.InnerText = m_Values[index1].ToString(CultureInfo.InvariantCulture.NumberFormat);
                element.Attributes.Append(attribute);
            }
        }
    }
}
