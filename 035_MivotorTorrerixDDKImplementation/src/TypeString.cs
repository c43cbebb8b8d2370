using System;
using System.Globalization;
using System.Xml;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK.Implementation.Properties;

namespace Mivotor.Torrerix.DDK.Implementation
{
    /// <summary>
    /// The string type of a property or parameter, as DDK.CreateString makes it: its length goes into the
    /// symbol table.
    /// </summary>
    public class TypeString : Type, ITypeString
    {
        readonly int m_length;

        internal TypeString(int length, DDK myDDK)
            : base(typeof(string), myDDK)
        {
            m_length = length;
        }

        public int Length
        {
            get { return m_length; }
        }

        /// <summary>
        /// Size of the value in the host's layout: the characters and a terminator, two bytes each.
        /// </summary>
        public override int DataTypeSize
        {
            get { return (m_length + 1) * 2; }
        }

        public string Parse(string parseString, SymbolParseFlags flags)
        {
            throw new Exception(Resources.No_Server_Implementation);
        }

        public bool TryParse(string parseString, out string result, SymbolParseFlags flags, out string errorMessage)
        {
            throw new Exception(Resources.No_Server_Implementation);
        }

        internal override string xmlTypeString
        {
            get { return "string"; }
        }

        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            base.Submit(doc, parentNode);
            XmlAttribute sizeAttribute = doc.CreateAttribute(DDK.SZ_SIZE);
            sizeAttribute.InnerText = m_length.ToString(CultureInfo.InvariantCulture);
            parentNode.Attributes.Append(sizeAttribute);
        }
    }
}
