using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Brimerel.GCMS.Data
{
    /// <summary>
    /// A printable summary of a method as the data system shows it: sections and tables
    /// (<see cref="FormattedObject"/>) of named values (<see cref="FormattedProperty"/>), written as XML.
    /// </summary>
    public abstract class CmFormattedDataEx<T> where T : CmFormattedDataEx<T>
    {
        [XmlElement("FormattedObject", typeof(FormattedObject))]
        [XmlElement("FormattedProperty", typeof(FormattedProperty))]
        public object[] Items { get; set; }

        /// <summary>The summary as an XML document (root element as the derived class names it).</summary>
        public string ToXML()
        {
            var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true, Encoding = Encoding.UTF8 };
            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text, settings))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, this);
                }
                return text.ToString();
            }
        }

        public static T FromXML(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }

    /// <summary>A section ("DeviceSection") or a table ("table") of the summary.</summary>
    public class FormattedObject
    {
        public RequiredStringElement DisplayName { get; set; }

        [XmlAttribute]
        public string type { get; set; }

        [XmlElement("FormattedObject", typeof(FormattedObject))]
        [XmlElement("FormattedProperty", typeof(FormattedProperty))]
        public object[] Items { get; set; }
    }

    /// <summary>A named value of the summary.</summary>
    public class FormattedProperty
    {
        public RequiredStringElement DisplayName { get; set; }

        public ValueElement Value { get; set; }
    }

    public class RequiredStringElement
    {
        [XmlText]
        public string value { get; set; }
    }

    public class ValueElement
    {
        [XmlText]
        public string value { get; set; }
    }
}
