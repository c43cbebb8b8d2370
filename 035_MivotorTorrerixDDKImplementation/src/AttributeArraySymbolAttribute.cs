/*
 * Groups other symbol attributes under one attribute, so nested attributes end up as child nodes
 * of this attribute's XML node. Submit writes this attribute through the base class first. Each
 * stored sub-attribute then submits itself beneath that node, which repeats for nested groups.
 */
using System.Xml;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class AttributeArraySymbolAttribute : SymbolAttribute
    {
        /// <summary>
        /// Stored by reference and not copied, so changes to the caller's array show up at the next
        /// Submit.
        /// </summary>
        private readonly SymbolAttribute[] m_Values;

        internal AttributeArraySymbolAttribute(short category, SymbolAttribute[] values, char flags)
            : base(EAttributeType.at_attributeArray, category, flags)
        {
            m_Values = values;
        }

        /// <summary>
        /// Submits the objects attributes to the XMLDoc
        /// </summary>
        /// <param name="doc">The current XmlDoc</param>
        /// <param name="parentNode">The parent node</param>
        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            base.Submit(doc, parentNode);

            foreach (SymbolAttribute subAttribute in m_Values)
            {
                subAttribute.Submit(doc, m_xmlNode);
            }
        }

        internal SymbolAttribute[] Values
        {
            get { return m_Values; }
        }
    }
}
