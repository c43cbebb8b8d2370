/*
 * Holds one float value and writes it as the text of this attribute's XML node, in scientific
 * notation with eight decimals in the invariant culture, e.g. 1.5f becomes "1.50000000E+000".
 */
using System.Globalization;
using System.Xml;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class FloatSymbolAttribute : SymbolAttribute
    {
        private readonly float m_Value;

        internal FloatSymbolAttribute(short category, float value, char flags)
            : base(EAttributeType.at_float, category, flags)
        {
            m_Value = value;
        }

        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            base.Submit(doc, parentNode);
            m_xmlNode.InnerText = m_Value.ToString("E8", CultureInfo.InvariantCulture.NumberFormat);
        }
    }
}
