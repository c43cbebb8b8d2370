using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Information about a workstation, produced by the system information service.
    /// </summary>
    [XmlRoot("SystemInformation", Namespace = "http://telbezo.ch/pal3/api/v1/")]
    [XmlSchemaProvider("GenerateSchema")]
    public class SystemInformation : ISystemInformation, IXmlSerializable
    {
        /// <summary>
        /// Gets an instance of <see cref="SystemInformation"/> with all members initialized to their default value.
        /// </summary>
        public static readonly SystemInformation Undefined = new SystemInformation()
                                                             {
                                                                 Name = "???",
                                                                 ProductId = "???",
                                                                 SerialNumber = "???",
                                                                 ChangeSet = "???",
                                                                 ProductVersion = "0.0.0",
                                                                 ProtocolVersion = new Version(0, 0, 0),
                                                                 SoftwareVersion = new Version(0, 0, 0)
                                                             };

        /// <summary>
        /// Gets the version of the protocol used by the workstation.
        /// </summary>
        public Version ProtocolVersion { get; internal set; }

        /// <summary>
        /// Gets the software version of the workstation.
        /// </summary>
        public Version SoftwareVersion { get; internal set; }

        /// <summary>
        /// Gets the product version (marketing name) of the machine.
        /// </summary>
        public string ProductVersion { get; internal set; }

        /// <summary>
        /// Gets the serial number of the machine.
        /// This contains a date of manufacture and incremental count.
        /// </summary>
        public string SerialNumber { get; internal set; }

        /// <summary>
        /// Gets the product id of the machine.
        /// This includes the type of the machine at least.
        /// </summary>
        public string ProductId { get; internal set; }

        /// <summary>
        /// Gets the change set of the machine.
        /// This changes with each change to the machine that requires a different initialization.
        /// </summary>
        public string ChangeSet { get; internal set; }

        /// <summary>
        /// Gets the edition of the pal plus software.
        /// </summary>
        public string Edition { get; internal set; }

        /// <summary>
        /// Gets the type of encryption of the pal plus software.
        /// </summary>
        public string Encryption { get; internal set; }

        /// <summary>
        /// Gets the name of the system.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Initializes a new instance of the SystemInformation class.
        /// </summary>
        public SystemInformation()
        {
            // These defaults differ from Undefined: productId, serialNumber and productVersion are
            // empty and changeSet is "0", where Undefined uses "???". Edition and Encryption stay
            // null in both.
            this.Name = "???";
            this.ProductId = string.Empty;
            this.SerialNumber = string.Empty;
            this.ChangeSet = "0";
            this.ProductVersion = string.Empty;
            this.ProtocolVersion = new Version(0, 0, 0);
            this.SoftwareVersion = new Version(0, 0, 0);
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            // Returns null because the schema is supplied by GenerateSchema.
            return null;
        }

        /// <summary>
        /// name, productId, serialNumber and softwareVersion are required, and a missing one throws
        /// XmlException. A missing optional attribute keeps the constructor default:
        /// protocolVersion 0.0.0, productVersion empty, changeSet "0", edition and encryption null.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            if (!reader.MoveToAttribute("name"))
                throw new XmlException("mandatory attribute name missing");

            this.Name = reader.ReadContentAsString();

            if (!reader.MoveToAttribute("productId"))
                throw new XmlException("mandatory attribute productId missing");

            this.ProductId = reader.ReadContentAsString();

            if (!reader.MoveToAttribute("serialNumber"))
                throw new XmlException("mandatory attribute serialNumber missing");

            this.SerialNumber = reader.ReadContentAsString();

            if (!reader.MoveToAttribute("softwareVersion"))
                throw new XmlException("mandatory attribute softwareVersion missing");

            // The text must parse as a Version, for example "2.1.0". Otherwise the Version
            // constructor throws instead of an XmlException.
            this.SoftwareVersion = new Version(reader.ReadContentAsString());

            if (reader.MoveToAttribute("protocolVersion"))
                this.ProtocolVersion = new Version(reader.ReadContentAsString());

            if (reader.MoveToAttribute("productVersion"))
                this.ProductVersion = reader.ReadContentAsString();

            if (reader.MoveToAttribute("changeSet"))
                this.ChangeSet = reader.ReadContentAsString();

            if (reader.MoveToAttribute("edition"))
                this.Edition = reader.ReadContentAsString();

            if (reader.MoveToAttribute("encryption"))
                this.Encryption = reader.ReadContentAsString();

            // Leave the attributes before reading on. Read then consumes the start tag, which for
            // an empty element moves the reader past the whole element.
            reader.MoveToElement();

            reader.Read();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            writer.WriteStartAttribute("name");
            writer.WriteValue(this.Name);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("productId");
            writer.WriteValue(this.ProductId);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("serialNumber");
            writer.WriteValue(this.SerialNumber);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("softwareVersion");
            // Version.ToString writes only the components that were set. A version built with
            // three parts, such as 0.0.0, round-trips as "0.0.0".
            writer.WriteValue(this.SoftwareVersion.ToString());
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("protocolVersion");
            writer.WriteValue(this.ProtocolVersion.ToString());
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("productVersion");
            writer.WriteValue(this.ProductVersion);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("changeSet");
            writer.WriteValue(this.ChangeSet);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("edition");
            // Edition and encryption are always written, as empty attributes when null, so reading
            // them back yields an empty string rather than null.
            if (this.Edition != null)
                writer.WriteValue(this.Edition);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("encryption");
            if (this.Encryption != null)
                writer.WriteValue(this.Encryption);
            writer.WriteEndAttribute();
        }

        /// <summary>
        /// Called through XmlSchemaProvider. It loads the schemas into the set and names the type
        /// that describes this element.
        /// </summary>
        public static XmlQualifiedName GenerateSchema(XmlSchemaSet set)
        {
            const string SchemaId = "SystemInformationType";

            set.Add(XmlSerialization.PalPlusApiSchema);

            // The base schema is added only if no schema for the base namespace is loaded yet, so
            // a set shared by several types gets it once.
            if (set.Schemas("http://telbezo.ch/pal3/base/v1/").Count == 0)
                set.Add(XmlSerialization.PalPlusApiBaseSchema);

            return new XmlQualifiedName(SchemaId, "http://telbezo.ch/pal3/api/v1/");
        }
    }
}
