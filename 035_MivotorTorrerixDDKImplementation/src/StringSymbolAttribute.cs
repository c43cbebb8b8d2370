/*
 * Holds one string value, the only attribute type shown here that can change after submission.
 * Submit writes the value as the text of this attribute's node. Symbol.UpdateString sets Value and
 * then calls ReSubmit. ReSubmit refreshes that node and sends a separate small XML message with
 * the new value to the DDK's reply FIFO.
 */
using System;
using System.Xml;
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK.Implementation
{
    internal class StringSymbolAttribute : SymbolAttribute
    {
        private string m_Value;

        internal StringSymbolAttribute(short category, string value, char flags)
            : base(EAttributeType.at_string, category, flags)
        {
            m_Value = value;
        }

        internal override void Submit(XmlDocument doc, XmlNode parentNode)
        {
            base.Submit(doc, parentNode);
            SubmitValue(m_xmlNode);
        }

        internal string Value
        {
            get { return m_Value; }
            // Setting this alone changes no XML; the new text is written only by Submit or
            // ReSubmit.
            set { m_Value = value; }
        }

        /// <summary>
        /// index and offset come from Symbol.UpdateString: for a property they are the owner's
        /// Index and the property's Offset, otherwise they are the symbol's own Index and -1.
        /// </summary>
        internal void ReSubmit(DDK ddk, int index, int offset)
        {
            //update values before submission
            SubmitValue(m_xmlNode);
            //and submit
            XmlDocument doc = new XmlDocument();
            // Builds e.g. <UpdateValue><Attribute Category="321" Flags="0"
            // Type="...">text</Attribute></UpdateValue>, with flags and type written as integers.
            XmlNode root = doc.CreateElement("UpdateValue");
            doc.AppendChild(root);
            XmlElement attrXml = doc.CreateElement("Attribute");
            root.AppendChild(attrXml);
            XmlAttribute att = doc.CreateAttribute("Category");
            att.InnerText = Category.ToString();
            attrXml.Attributes.Append(att);
            att = doc.CreateAttribute("Flags");
            att.InnerText = ((int) Flags).ToString();
            attrXml.Attributes.Append(att);
            att = doc.CreateAttribute("Type");
            att.InnerText = ((int) Type).ToString();
            attrXml.Attributes.Append(att);
            SubmitValue(attrXml);

            // The same XML string goes into the FIFO element and is also passed to
            // WriteToReplyFifo.
            FifoElement element = FifoElement.CreateUpdateAttributeValue(index, offset, doc.InnerXml);
            ddk.WriteToReplyFifo(element, doc.InnerXml, index);
        }

        /// <summary>
        /// Shared by Submit and ReSubmit so that both the symbol-table node and the update message
        /// carry the same current value.
        /// </summary>
        private void SubmitValue(XmlNode xmlNode)
        {
            xmlNode.InnerText = m_Value;
        }
    }
}
