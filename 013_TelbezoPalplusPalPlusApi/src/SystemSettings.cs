/*
 * Holds the machine's device name, time zone, cultures, automatic DST flag and a nested
 * NetworkSettings object, and converts them to and from XML through IXmlSerializable. WriteXml
 * puts the five system values as attributes on the element the serializer has opened, then writes
 * one NetworkSettings child carrying eight attributes. ReadXml expects that layout: attributes
 * first, then a descent into NetworkSettings, then reads that consume the closing tags. The
 * property setters check their input, but ReadXml assigns the fields directly, so values read from
 * XML do not pass through those checks. GenerateSchema is the method named by the
 * XmlSchemaProvider attribute.
 */
using System;
using System.Net;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Provides access to the settings of the machine.
    /// </summary>
    [XmlRoot(ElementName = "SystemSettings", Namespace = "http://telbezo.ch/pal3/api/v1/")]
    [XmlSchemaProvider("GenerateSchema")]
    public class SystemSettings : IXmlSerializable
    {
        /// <summary>
        /// These fields back the public properties and stay null (autoDst false) until they are set
        /// or read from XML.
        /// </summary>
        string culture;
        string uiCulture;
        string deviceName;
        string timeZone;
        bool autoDst;

        /// <summary>
        /// Created once and never replaced: Network returns this same instance, so callers and
        /// ReadXml change its values in place.
        /// </summary>
        readonly NetworkSettings networkSettings = new NetworkSettings();

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemSettings"/> class.
        /// </summary>
        public SystemSettings()
        {
        }

        /// <summary>
        /// Gets or sets the device name.
        /// </summary>
        /// <value>The device name.</value>
        public string DeviceName
        {
            get { return this.deviceName; }
            set
            {
                // Both null and the empty string are rejected here, while the culture setters
                // reject only null.
                if (string.IsNullOrEmpty(value))
                    throw new ArgumentException("Invalid device name specified.");
                this.deviceName = value;
            }
        }

        /// <summary>
        /// Gets or sets the UI culture.
        /// </summary>
        /// <value>The UI culture.</value>
        public string UICulture
        {
            get { return uiCulture; }
            set
            {
                // Only null is rejected; an empty string is accepted.
                if (value == null)
                    throw new ArgumentException("invalid value specified");
                this.uiCulture = value;
            }
        }
            
        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        /// <value>The culture.</value>
        public string Culture
        {
            get { return culture; }
            set
            {
                if (value == null)
                    throw new ArgumentException("invalid value specified");
                this.culture = value;
            }
        }

        /// <summary>
        /// Gets the network settings.
        /// </summary>
        public NetworkSettings Network
        {
            get
            {
                return this.networkSettings;
            }
        }

        /// <summary>
        /// Gets or sets the time zone.
        /// </summary>
        public string TimeZone
        {
            get { return this.timeZone; }
            set
            {
                // Throws ArgumentNullException, whereas the culture setters throw a plain
                // ArgumentException for null.
                if (value == null)
                    throw new ArgumentNullException("value");

                this.timeZone = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the machine shall detect changes of daylight saving time automatically.
        /// </summary>
        /// <value><c>true</c> if automatic detection of DST changes is turned on; otherwise, <c>false</c>.</value>
        public bool AutoDst
        {
            get { return this.autoDst; }
            set { this.autoDst = value; }
        }

        /// <summary>
        /// Expects the reader on the SystemSettings start element. deviceName, timeZone, culture
        /// and uiCulture are mandatory, and a missing one throws XmlException before any later
        /// attribute is read.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            if (!reader.MoveToAttribute("deviceName"))
                throw new XmlException("Missing deviceName attribute.");
            this.deviceName = reader.ReadContentAsString();

            if (!reader.MoveToAttribute("timeZone"))
                throw new XmlException("Missing timeZone attribute.");
            this.timeZone = reader.ReadContentAsString();

            if (!reader.MoveToAttribute("culture"))
                throw new XmlException("Missing culture attribute.");
            this.culture = reader.ReadContentAsString();

            if (!reader.MoveToAttribute("uiCulture"))
                throw new XmlException("Missing uiCulture attribute.");
            this.uiCulture = reader.ReadContentAsString();

            // autoDst is optional. When it is absent the value becomes true, not the field's
            // default of false. ReadContentAsBoolean accepts the xs:boolean forms "true", "false",
            // "1" and "0".
            if (!reader.MoveToAttribute("autoDst"))
                this.autoDst = true;
            else
                this.autoDst = reader.ReadContentAsBoolean();

            // Returns from the last attribute to the element so that ReadToDescendant searches its
            // children. On success the reader stands on the NetworkSettings start element.
            reader.MoveToElement();
            if (!reader.ReadToDescendant("NetworkSettings", "http://telbezo.ch/pal3/api/v1/"))
                throw new XmlException("Missing NetworkSettings element.");

            // NetworkSettings
            if (!reader.MoveToAttribute("useDHCP"))
                throw new XmlException("Missing useDHCP attribute.");
            // Every NetworkSettings attribute below is mandatory, and each missing one throws
            // XmlException.
            this.networkSettings.UseDHCP = reader.ReadContentAsBoolean();

            if (!reader.MoveToAttribute("useDynamicNameservers"))
                throw new XmlException("Missing useDynamicNameservers attribute.");
            this.networkSettings.UseDynamicNameservers = reader.ReadContentAsBoolean();

            if (!reader.MoveToAttribute("ipAddress"))
                throw new XmlException("Missing ipAddress attribute.");
            // IPAddress.Parse throws FormatException on a malformed address such as "1.2.3". That
            // exception is not turned into an XmlException.
            this.networkSettings.IPAddress = IPAddress.Parse(reader.ReadContentAsString());

            if (!reader.MoveToAttribute("subnetMask"))
                throw new XmlException("Missing subnetMask attribute.");
            this.networkSettings.SubnetMask = IPAddress.Parse(reader.ReadContentAsString());

            if (!reader.MoveToAttribute("defaultGateway"))
                throw new XmlException("Missing defaultGateway attribute.");
            this.networkSettings.DefaultGateway = IPAddress.Parse(reader.ReadContentAsString());
            
            if (!reader.MoveToAttribute("nameServer1"))
                throw new XmlException("Missing nameServer1 attribute.");
            this.networkSettings.NameServer1 = IPAddress.Parse(reader.ReadContentAsString());

            if (!reader.MoveToAttribute("nameServer2"))
                throw new XmlException("Missing nameServer2 attribute.");
            this.networkSettings.NameServer2 = IPAddress.Parse(reader.ReadContentAsString());

            if (!reader.MoveToAttribute("macAddress"))
                throw new XmlException("Missing macAddress attribute.");
            // The MAC address is stored as read, without any parsing or format check.
            this.networkSettings.MacAddress = reader.ReadContentAsString();

            // Moves from the last attribute back to NetworkSettings so that IsEmptyElement
            // describes that element. Either branch leaves the reader past NetworkSettings, ready
            // for the final Read of the outer end tag.
            reader.MoveToElement();
            // empty element needs to be skipped, otherwise reading fails
            if (!reader.IsEmptyElement)
                reader.Skip();
            else
                // read empty element
                reader.Read();

            // read system settings end element
            reader.Read();
        }

        /// <summary>
        /// Writes attributes onto the element the serializer has already started. They must all
        /// precede WriteStartElement, because XmlWriter cannot add attributes after child content.
        /// IPAddress, SubnetMask and DefaultGateway must be set beforehand, since ToString is
        /// called on them.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // SystemSettings Attributes
            writer.WriteStartAttribute("deviceName");
            writer.WriteValue(this.deviceName);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("timeZone");
            writer.WriteValue(this.timeZone);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("culture");
            writer.WriteValue(this.culture);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("uiCulture");
            writer.WriteValue(this.uiCulture);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("autoDst");
            // WriteValue(bool) emits "true" or "false", which ReadXml reads back with
            // ReadContentAsBoolean.
            writer.WriteValue(this.autoDst);
            writer.WriteEndAttribute();

            // NetworkSettings Attributes
            writer.WriteStartElement("NetworkSettings", "http://telbezo.ch/pal3/api/v1/");

            writer.WriteStartAttribute("useDHCP");
            writer.WriteValue(this.Network.UseDHCP);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("useDynamicNameservers");
            writer.WriteValue(this.Network.UseDynamicNameservers);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("ipAddress");
            writer.WriteValue(this.networkSettings.IPAddress.ToString());
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("subnetMask");
            writer.WriteValue(this.networkSettings.SubnetMask.ToString());
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("defaultGateway");
            writer.WriteValue(this.networkSettings.DefaultGateway.ToString());
            writer.WriteEndAttribute();
            
            writer.WriteStartAttribute("nameServer1");
            writer.WriteValue(this.networkSettings.NameServer1.ToString());
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("nameServer2");
            writer.WriteValue(this.networkSettings.NameServer2.ToString());
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("macAddress");
            writer.WriteValue(this.networkSettings.MacAddress);
            writer.WriteEndAttribute();

            // Closes only NetworkSettings. The outer SystemSettings element is ended by whoever
            // called WriteXml.
            writer.WriteEndElement();
        }

        /// <summary>
        /// The API schema is always added. The base schema is added only when the set holds no
        /// schema for the base namespace yet, so repeated calls do not add it twice. The returned
        /// name is the schema type for this class.
        /// </summary>
        public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
        {
            // Add palpus API schema
            schemaSet.Add(XmlSerialization.PalPlusApiSchema);

            // Check whether palplus base schema has been loaded
            if (schemaSet.Schemas("http://telbezo.ch/pal3/base/v1/").Count == 0)
                schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);

            return new XmlQualifiedName("SystemSettingsType", "http://telbezo.ch/pal3/api/v1/");
        }

        /// <summary>
        /// Returns null because the schema is supplied by GenerateSchema through the
        /// XmlSchemaProvider attribute.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Plain value holder with no validation. SystemSettings.ReadXml and WriteXml map each
        /// property to one attribute of the NetworkSettings element.
        /// </summary>
        public class NetworkSettings
        {
            bool useDHCP;
            IPAddress ipAddress;
            IPAddress subnetMask;
            IPAddress defaultGateway;
            IPAddress nameServer1 = new IPAddress(0);
            IPAddress nameServer2 = new IPAddress(0);
            bool dynamicNameServers;
            string macAddress;

            public bool UseDHCP
            {
                get { return useDHCP; }
                set { useDHCP = value; }
            }

            public IPAddress IPAddress
            {
                get { return ipAddress; }
                set { ipAddress = value; }
            }

            public IPAddress SubnetMask
            {
                get { return subnetMask; }
                set { subnetMask = value; }
            }

            public IPAddress DefaultGateway
            {
                get { return defaultGateway; }
                set { defaultGateway = value; }
            }

            public IPAddress NameServer1
            {
                get { return nameServer1; }
                set { nameServer1 = value; }
            }

            public IPAddress NameServer2
            {
                get { return nameServer2; }
                set { nameServer2 = value; }
            }

            /// <summary>
            /// Stored in dynamicNameServers and exchanged in XML as the useDynamicNameservers
            /// attribute.
            /// </summary>
            public bool UseDynamicNameservers
            {
                get { return dynamicNameServers; }
                set { dynamicNameServers = value; }
            }

            public string MacAddress
            {
                get { return macAddress; }
                set { macAddress = value; }
            }
        }
    }
}
