/*
 * Holds one char as its numeric code and writes that number as the text of this attribute's XML
 * node, e.g. 'A' gives "65".
 */
using System.Globalization;
using System.Xml;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class SmallSymbolAttribute : SymbolAttribute
    {
        private readonly short m_Value;

        internal SmallSymbolAttribute(short category, char value, char flags)
            : base(EAttributeType.at_small, category, flags)
        {
            m_Value = (short) value;
        }

        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            base.Submit(doc, parentNode);
            m_xmlNode.InnerText = m_Value.ToString(CultureInfo.InvariantCulture.NumberFormat);
        }

        /// <summary>
        /// Read by Symbol.CheckDiagnosticTestName, which treats a value of 0 in the start-test
        /// category as needing a test name.
        /// </summary>
        internal short Value
        {
            get { return m_Value; }
        }
    }
}
