// Stand-in for Telbezo.Palplus.Base.MachineObjectReference of the robot vendor's base library (not
// available here). Written from its callers in part 013: a reference names a machine object by
// description and name (optionally its id), or a whole description, or a capability; it has a URI
// form ("pal://localhost/machineObject/type/<description>?name=<name>#<id>") and an XML form
// (attributes descriptionName, name, objectId; "Capability:" prefixes a capability). A reference
// without an object name (to a description or a capability) is a description reference.
namespace Telbezo.Palplus.Base
{
    using System;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [Serializable]
    public sealed class MachineObjectReference : IComparable<MachineObjectReference>, IEquatable<MachineObjectReference>, IXmlSerializable
    {
        private const string CapabilityPrefix = "Capability:";
        private const string AddressBase = "pal://localhost/machineObject/";

        private string descriptionName;
        private string objectName;
        private string capabilityName;
        private Guid objectId;

        private MachineObjectReference()
        {
        }

        public string DescriptionName
        {
            get { return this.IsCapabilityReference ? this.capabilityName : this.descriptionName; }
        }

        public string ObjectName
        {
            get { return this.objectName; }
        }

        public string CapabilityName
        {
            get { return this.capabilityName; }
        }

        public Guid ObjectId
        {
            get { return this.objectId; }
        }

        public bool IsCapabilityReference
        {
            get { return this.capabilityName != null; }
        }

        public bool IsDescriptionReference
        {
            get { return this.objectName == null; }
        }

        public bool IsObjectReference
        {
            get { return this.objectName != null; }
        }

        public bool IsUniqueReference
        {
            get { return this.objectName != null && this.objectId != Guid.Empty; }
        }

        public Uri Address
        {
            get
            {
                if (this.IsCapabilityReference)
                {
                    return new Uri(AddressBase + "capability/" + Uri.EscapeDataString(this.capabilityName));
                }

                var address = AddressBase + "type/" + Uri.EscapeDataString(this.descriptionName ?? string.Empty);
                if (this.objectName != null)
                {
                    address += "?name=" + Uri.EscapeDataString(this.objectName);
                    if (this.objectId != Guid.Empty)
                    {
                        address += "#" + this.objectId;
                    }
                }

                return new Uri(address);
            }
        }

        public static MachineObjectReference FromObject(string descriptionName, string objectName)
        {
            return FromObject(descriptionName, objectName, Guid.Empty);
        }

        public static MachineObjectReference FromObject(string descriptionName, string objectName, Guid objectId)
        {
            if (string.IsNullOrEmpty(objectName))
            {
                throw new ArgumentException("An object reference needs an object name.", "objectName");
            }

            return new MachineObjectReference { descriptionName = descriptionName ?? string.Empty, objectName = objectName, objectId = objectId };
        }

        public static MachineObjectReference FromDescription(string descriptionName)
        {
            if (string.IsNullOrEmpty(descriptionName))
            {
                throw new ArgumentException("A description reference needs a description name.", "descriptionName");
            }

            return new MachineObjectReference { descriptionName = descriptionName };
        }

        public static MachineObjectReference FromCapability(string capabilityName)
        {
            if (string.IsNullOrEmpty(capabilityName))
            {
                throw new ArgumentException("A capability reference needs a capability name.", "capabilityName");
            }

            return new MachineObjectReference { capabilityName = capabilityName };
        }

        public static MachineObjectReference FromAddress(Uri address)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            var path = address.AbsolutePath.Trim('/').Split('/');
            if (path.Length != 3 || path[0] != "machineObject")
            {
                throw new ArgumentException("Not a machine object address: " + address, "address");
            }

            var target = Uri.UnescapeDataString(path[2]);
            if (path[1] == "capability")
            {
                return FromCapability(target);
            }

            string name = null;
            foreach (var pair in address.Query.TrimStart('?').Split('&'))
            {
                if (pair.StartsWith("name=", StringComparison.Ordinal))
                {
                    name = Uri.UnescapeDataString(pair.Substring(5));
                }
            }

            if (name == null)
            {
                return FromDescription(target);
            }

            var fragment = address.Fragment.TrimStart('#');
            return FromObject(target, name, fragment.Length > 0 ? new Guid(fragment) : Guid.Empty);
        }

        /// <summary>
        /// Reads the element the reader stands on and moves past it.
        /// </summary>
        public static MachineObjectReference FromXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            var reference = new MachineObjectReference();
            ((IXmlSerializable)reference).ReadXml(reader);
            return reference;
        }

        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            writer.WriteAttributeString("descriptionName", this.IsCapabilityReference ? CapabilityPrefix + this.capabilityName : this.descriptionName);
            if (this.objectName != null)
            {
                writer.WriteAttributeString("name", this.objectName);
            }

            if (this.objectId != Guid.Empty)
            {
                writer.WriteAttributeString("objectId", this.objectId.ToString());
            }
        }

        /// <summary>
        /// Reads a reference from the attributes of the element the reader stands on, leaving the
        /// reader where it is.
        /// </summary>
        internal static MachineObjectReference FromAttributes(XmlReader reader)
        {
            var reference = new MachineObjectReference();
            reference.ReadAttributes(reader);
            return reference;
        }

        private void ReadAttributes(XmlReader reader)
        {
            var description = reader.GetAttribute("descriptionName") ?? string.Empty;
            var name = reader.GetAttribute("name");
            var id = reader.GetAttribute("objectId");
            if (description.StartsWith(CapabilityPrefix, StringComparison.Ordinal))
            {
                this.capabilityName = description.Substring(CapabilityPrefix.Length);
            }
            else
            {
                this.descriptionName = description;
                this.objectName = string.IsNullOrEmpty(name) ? null : name;
                this.objectId = string.IsNullOrEmpty(id) ? Guid.Empty : new Guid(id);
            }
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            reader.MoveToContent();
            this.ReadAttributes(reader);
            var empty = reader.IsEmptyElement;
            reader.ReadStartElement();
            if (!empty)
            {
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    reader.Skip();
                }

                reader.ReadEndElement();
            }
        }

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        public bool Equals(MachineObjectReference other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (this.IsUniqueReference && other.IsUniqueReference)
            {
                return this.objectId == other.objectId;
            }

            return this.descriptionName == other.descriptionName
                && this.objectName == other.objectName
                && this.capabilityName == other.capabilityName
                && this.objectId == other.objectId;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as MachineObjectReference);
        }

        public override int GetHashCode()
        {
            if (this.IsUniqueReference)
            {
                return this.objectId.GetHashCode();
            }

            return (this.descriptionName ?? string.Empty).GetHashCode() ^ (this.objectName ?? string.Empty).GetHashCode() ^ (this.capabilityName ?? string.Empty).GetHashCode();
        }

        public int CompareTo(MachineObjectReference other)
        {
            return ReferenceEquals(other, null) ? 1 : string.CompareOrdinal(this.ToString(), other.ToString());
        }

        public static bool operator ==(MachineObjectReference left, MachineObjectReference right)
        {
            return ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right);
        }

        public static bool operator !=(MachineObjectReference left, MachineObjectReference right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return this.Address.ToString();
        }
    }
}
