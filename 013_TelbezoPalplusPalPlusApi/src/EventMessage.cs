/*
 * Defines the messages that EventBroker stores: an abstract base holding the event type name and
 * an Id, and a generic subclass. The subclass writes both as XML attributes plus an optional
 * Detail element, which a caller-supplied delegate fills from its event arguments. Messages are
 * only written; reading raises NotSupportedException.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
	[XmlSchemaProvider("GenerateSchema")]
	[XmlRoot("EventMessage", Namespace = XmlSerialization.PalPlusApiNsV1)]
	public abstract class EventMessage : IXmlSerializable
	{
		private readonly string type;

		public abstract void ReadXml(XmlReader reader);
		public abstract void WriteXml(XmlWriter writer);

		internal EventMessage() {}

		protected EventMessage(string type)
		{
			this.type = type;
		}
		
		/// <summary>
		/// Assigned by EventBroker.PublishMessage when the message is stored; it is 0 before that.
		/// </summary>
		public long Id { get; internal set; }

		public string MessageType { get { return type; } }

		/// <summary>
		/// Adds the API schema, adds the base schema when it is absent from the set, and names
		/// EventMessageType as the XML type.
		/// </summary>
		public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
		{
			schemaSet.Add(XmlSerialization.PalPlusApiSchema);
			if(schemaSet.Schemas(XmlSerialization.PalPlusApiBaseNsV1).Count == 0) schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);
			return new XmlQualifiedName("EventMessageType", XmlSerialization.PalPlusApiNsV1);
		}

		/// <summary>
		/// Always returns null and should never be called.
		/// </summary>
		/// <returns>Null.</returns>
		public XmlSchema GetSchema()
		{
			return null;
		}
	}


	[XmlRoot("EventMessage", Namespace = XmlSerialization.PalPlusApiNsV1)]
	public class EventMessage<TEventArgs> : EventMessage where TEventArgs : EventArgs
	{
		private readonly EventDetailWriteDelegate writeDetailDelegate;
		private readonly TEventArgs args;

		/// <summary>
		/// Leaves the type name, delegate and args null.
		/// </summary>
		public EventMessage()
		{
		}

		public EventMessage(string type) : base(type)
		{
		}

		public EventMessage(string type, EventDetailWriteDelegate writeDetailDelegate, TEventArgs args) : base(type)
		{
			this.writeDetailDelegate = writeDetailDelegate;
			this.args = args;
		}

		public override void WriteXml(XmlWriter writer)
		{
			writer.WriteStartAttribute("id");
			writer.WriteValue(this.Id);
			writer.WriteEndAttribute();
			writer.WriteStartAttribute("type");
			writer.WriteValue(this.MessageType);
			writer.WriteEndAttribute();
			// Without a delegate no Detail element is written and args are ignored.
			if(this.writeDetailDelegate != null)
			{
				writer.WriteStartElement("Detail", XmlSerialization.PalPlusApiNsV1);
				this.writeDetailDelegate(writer, this.args);
				writer.WriteEndElement();
			}
		}

		public override void ReadXml(XmlReader reader)
		{
			throw new NotSupportedException("Reading of EventMessages not supported.");
		}

		public delegate void EventDetailWriteDelegate(XmlWriter writer, TEventArgs args);
	}
}
