/*
 * Serializes a batch of logged parameter values as Status XML, one Packet element per entry,
 * carrying the parameter name, value and object ID. It works only in the writing direction:
 * ReadXml rejects a null reader and otherwise throws NotSupportedException. GenerateSchema
 * supplies the schema type named in the XmlSchemaProvider attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;


namespace Telbezo.Palplus.PalPlusApi
{

  /// <summary>
  /// Packet for sending periodic updates on value changes of machine object parameters.
  /// </summary>
  [XmlSchemaProvider("GenerateSchema")]
  [XmlRoot("Status", Namespace = XmlSerialization.PalPlusApiNamespace)]
  public class StatusData : System.Xml.Serialization.IXmlSerializable
  {
    private readonly List<DataLoggingPacket> packets = new List<DataLoggingPacket>();


    public void ReadXml(XmlReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }
      throw new NotSupportedException();
    }
    public void WriteXml(XmlWriter writer)
    {
      if (writer == null)
      {
        throw new ArgumentNullException("writer");
      }
      // Packets are written in list order; an empty list produces no child elements.
      foreach (DataLoggingPacket packet in packets)
      {
        writer.WriteStartElement("Packet", XmlSerialization.PalPlusApiNamespace);
        writer.WriteStartAttribute("name");
        writer.WriteValue(packet.ParameterName);
        writer.WriteEndAttribute();
        writer.WriteStartAttribute("value");
        writer.WriteValue(packet.Data);
        writer.WriteEndAttribute();
        writer.WriteStartAttribute("objectId");
        // The object ID is written as text through ToString.
        writer.WriteValue(packet.ObjectId.ToString());
        writer.WriteEndAttribute();
        writer.WriteEndElement();
      }
    }

    public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
    {
      schemaSet.Add(XmlSerialization.PalPlusApiSchema);
      // The base schema is added only when the set has none for its namespace yet, so calling this
      // for several types does not add it twice.
      if (schemaSet.Schemas(XmlSerialization.PalPlusApiBaseNamespace).Count == 0)
      {
        schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);
      }
      return new XmlQualifiedName(XmlSerialization.StatusType, XmlSerialization.PalPlusApiNamespace);
    }

    public XmlSchema GetSchema()
    {
      throw new NotImplementedException();
    }
  }
}
