/*
 * Carries a PalBus device's hardware type, hardware revision, firmware version and an optional
 * machine-object reference, and serialises them as attributes of a single XML element. WriteXml
 * writes both numbers as long, and ReadXml reads them back as long and casts them to UInt32.
 * GenerateSchema gives the XmlSerializer the schema type PalBusDeviceType.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Used to extract information from a PalBusDevice without exposing the access type ( byte[] i.e.)
    /// </summary>
    [XmlSchemaProvider("GenerateSchema")]
    [XmlRoot("PalBusDevice")]
    public class PalBusDeviceData : IXmlSerializable
    {
        /// <summary>
        /// Used by XML deserialisation. HardwareType stays null until ReadXml fills it.
        /// </summary>
        internal PalBusDeviceData()
        {
        }

        /// <summary>
        /// hardwareType must not be null because WriteXml always writes it. machineObject may be
        /// null, in which case the attribute is left out.
        /// </summary>
        public PalBusDeviceData(UInt32 firmwareVersion, UInt32 hardwareRevision, string hardwareType,
                                MachineObjectReference machineObject)
        {
            if (hardwareType == null)
                throw new ArgumentNullException("hardwareType");

            MachineObject = machineObject;
            FirmwareVersion = firmwareVersion;
            HardwareRevision = hardwareRevision;
            HardwareType = hardwareType;
        }

        public MachineObjectReference MachineObject { get; set; }

        public string HardwareType { get; private set; }

		public UInt32 FirmwareVersion {get; private set;}

		public UInt32 HardwareRevision {get; private set;}

        #region IXmlSerializable Members
        public void ReadXml(XmlReader reader)
        {
            #region checks

            if (reader == null)
                throw new ArgumentNullException("reader");

            #endregion

            reader.MoveToRequiredAttribute("hardwareType");
            HardwareType = reader.ReadContentAsString();
            
            reader.MoveToRequiredAttribute("hardwareRevision");
            // Read as long and cast, matching WriteXml, which writes them as long.
            HardwareRevision = (UInt32)reader.ReadContentAsLong();    

            reader.MoveToRequiredAttribute("firmwareVersion");
            FirmwareVersion = (UInt32)reader.ReadContentAsLong();

            // The machineObject attribute is optional. When it is absent, MachineObject keeps its
            // current value, which is null for a new instance.
            if (reader.MoveToAttribute("machineObject"))
            {
                MachineObject = MachineObjectReference.FromAddress(new Uri(reader.ReadContentAsString()));        
            }

            // Moves back from the attributes to the element. Only an empty element is consumed
            // here.
            reader.MoveToElement();
            if (reader.IsEmptyElement)
            {
                reader.Read();
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("hardwareType", HardwareType);
            writer.WriteStartAttribute("hardwareRevision");
            // A long holds every UInt32 value, such as 4294967295, which an int could not.
            writer.WriteValue((long) HardwareRevision);
            writer.WriteEndAttribute();
            writer.WriteStartAttribute("firmwareVersion");
            writer.WriteValue((long) FirmwareVersion);
            writer.WriteEndAttribute();
            if (MachineObject != null)
            {
                writer.WriteAttributeString("machineObject", MachineObject.Address.ToString());
            }         
        }

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The base schema is added only when the set does not already hold its namespace, so it is
        /// not added twice when several types register it.
        /// </summary>
        public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
        {
            schemaSet.Add(Base.XmlSerialization.PalPlusApiSchema);
            if (schemaSet.Schemas(ApiBaseConstants.XmlNamespace).Count == 0)
            {
                schemaSet.Add(Base.XmlSerialization.PalPlusApiBaseSchema);
            }
            return new XmlQualifiedName("PalBusDeviceType", ApiConstants.XmlNamespace);
        }

        #endregion
    }
}
