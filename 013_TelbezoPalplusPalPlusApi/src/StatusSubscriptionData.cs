/*
 * Pairs a subscriber endpoint with a subscription topic and maps that pair to StatusSubscription
 * XML. Only RemoteDataLoggerEndpoint endpoints can be written: an address attribute holds the
 * endpoint's URI, and a topicId attribute holds the topic as an integer. Reading rebuilds a
 * RemoteDataLoggerEndpoint from that address. SubscriptionEndpoint is the shared base type for
 * endpoints.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;




namespace Telbezo.Palplus.PalPlusApi
{
  [XmlSchemaProvider("GenerateSchema")]
  [XmlRoot("StatusSubscription", Namespace = XmlSerialization.PalPlusApiNamespace)]
  public class StatusSubscriptionData : System.Xml.Serialization.IXmlSerializable
  {
    private SubscriptionEndpoint subscriberEndpoint;
    private SubscriptionTopics topic;


    /// <summary>
    /// Leaves both fields unset for ReadXml to fill.
    /// </summary>
    internal StatusSubscriptionData()
    {
    }
    /// <summary>
    /// Neither argument is checked here; a null or non-remote endpoint is only rejected when
    /// WriteXml runs.
    /// </summary>
    public StatusSubscriptionData(SubscriptionEndpoint subscriberEndpoint, SubscriptionTopics topic)
    {
      this.subscriberEndpoint = subscriberEndpoint;
      this.topic = topic;
    }

    public SubscriptionTopics Topic
    {
      get { return topic; }
      set { topic = value; }
    }
    public SubscriptionEndpoint SubscriberEndpoint
    {
      get { return subscriberEndpoint; }
    }

    void System.Xml.Serialization.IXmlSerializable.ReadXml(XmlReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }
      reader.MoveToRequiredAttribute("address");
      // The address text must be an absolute URI string, or the Uri constructor throws
      // UriFormatException.
      var uri = new Uri(reader.ReadContentAsString());
      reader.MoveToRequiredAttribute("topicId");
      // Any integer is cast to the topic enum without a range check.
      topic = (SubscriptionTopics)reader.ReadContentAsInt();
      reader.MoveToElement();
      // Both attributes are read before the reader steps past the element, and the endpoint is
      // built only after that.
      reader.Read();
      subscriberEndpoint = new RemoteDataLoggerEndpoint(uri);
    }
    void System.Xml.Serialization.IXmlSerializable.WriteXml(XmlWriter writer)
    {
      if (writer == null)
      {
        throw new ArgumentNullException("writer");
      }
      // Any other endpoint type, or null, fails the as-cast and throws XmlException.
      var endpoint = subscriberEndpoint as RemoteDataLoggerEndpoint;
      if (endpoint == null)
      {
        throw new XmlException("Cannot serialize a SubscriptionData object for local endpoints.");
      }
      writer.WriteStartAttribute("address");
      writer.WriteValue(endpoint.Address.ToString());
      writer.WriteEndAttribute();
      writer.WriteStartAttribute("topicId");
      writer.WriteValue((int)this.topic);
      writer.WriteEndAttribute();
    }

    public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
    {
      schemaSet.Add(XmlSerialization.PalPlusApiSchema);
      if (schemaSet.Schemas(XmlSerialization.PalPlusApiBaseNamespace).Count == 0)
      {
        schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);
      }
      return new XmlQualifiedName(XmlSerialization.StatusSubscriptionType, XmlSerialization.PalPlusApiNamespace);
    }

    XmlSchema System.Xml.Serialization.IXmlSerializable.GetSchema()
    {
      throw new NotImplementedException();
    }
  }
  /// <summary>
  /// Identifies an entity that can receive a subscription's data.
  /// </summary>
  public abstract class SubscriptionEndpoint
  {
    // empty abstract base class for having a strong type
    protected SubscriptionEndpoint()
    {
    }
  }
}
