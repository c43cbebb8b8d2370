/*
 * Holds one short value and writes it as plain invariant-culture integer text of this attribute's
 * XML node, e.g. 300 gives "300".
 */
using System.Globalization;
using System.Xml;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class ShortSymbolAttribute : SymbolAttribute
    {
        private readonly short m_Value;

        internal ShortSymbolAttribute(short category, short value, char flags)
            : base(EAttributeType.at_short, category, flags)
        {
            m_Value = value;
        }

        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            base.Submit(doc, parentNode);
            m_xmlNode.InnerText = m_Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
        }
    }
}
