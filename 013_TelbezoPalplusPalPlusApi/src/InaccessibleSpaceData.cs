using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Mathematics;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Provides information about forbidden work spaces.
    /// </summary>
    [XmlRoot("InaccessibleSpace", Namespace = ApiConstants.XmlNamespace)]
    [XmlSchemaProvider("GenerateSchema")]
    public class InaccessibleSpaceData : IXmlSerializable
    {
        /// <summary>
        /// Reference to the owner of the <see cref="Cuboid"/>.
        /// </summary>
        MachineObjectReference owner;

        /// <summary>
        /// <see cref="Cuboid"/> definig the inaccessible space.
        /// </summary>
        Cuboid cuboid;

        /// <summary>
        /// Initializes a new instance of the <see cref="InaccessibleSpaceData"/> class for deserialization.
        /// </summary>
        internal InaccessibleSpaceData()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InaccessibleSpaceData"/> class.
        /// </summary>
        /// <param name="owner">
        /// The <see cref="MachineObjectReference"/> of the inaccessible space.
        /// </param>
        /// <param name="cuboid">
        /// A <see cref="Cuboid"/> defining a forbidden area in 3D for the robots path.
        /// </param>
        public InaccessibleSpaceData(MachineObjectReference owner, Cuboid cuboid)
        {
            // Owner is required because WriteXml reads owner.Address without a null check; a null
            // cuboid is not rejected here.
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            this.owner = owner;
            this.cuboid = cuboid;
        }

        /// <summary>
        /// Gets the owner of the inaccessible space.
        /// </summary>
        public MachineObjectReference Owner
        {
            get { return owner; }
        }

        /// <summary>
        /// Gets the <see cref="Cuboid"/> of the inaccessible space.
        /// </summary>
        public Cuboid Cuboid
        {
            get { return cuboid; }
        }

        /// <summary>
        /// Returns a <see cref="String"/> that describes this <see cref="InaccessibleSpaceData"/>.
        /// </summary>
        /// <returns>A <see cref="String"/> containing a description.</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();

            sb.Append("[InaccessibleSpaceData: ");
            sb.Append("owner=");
            sb.Append(owner);
            sb.Append(", cuboid=");
            sb.Append(cuboid);

            sb.Append(']');

            return sb.ToString();
        }

        // ----------------- IXmlSerializable ------------------
        /// <summary>
        /// Defines the xml specification.
        /// </summary>
        /// <returns>Null since no schema required.</returns>
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Converts an XML stream to a <see cref="InaccessibleSpaceData"/>.
        /// </summary>
        /// <param name="reader">The <see cref="XmlReader"/> stream from which the object is deserialized.</param>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            #region checks

            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // The owner attribute must be present, but an empty value leaves owner unset instead
            // of failing.
            if (!reader.MoveToAttribute("owner"))
            {
                throw new XmlException("missing owner attribute");
            }

            #endregion

            string dat = reader.ReadContentAsString();
            if (!string.IsNullOrEmpty(dat))
            {
                owner = MachineObjectReference.FromAddress(new Uri(dat));
            }

            // got to Origin
            reader.ReadToDescendant("Origin");

            // read origin vector
            Vector origin = Vector.FromXml(reader);
            // read extents vector
            Vector extent = Vector.FromXml(reader);
            // The extents vector maps X, Y, Z to width, depth, height, matching the order in
            // WriteXml.
            cuboid = new Cuboid(origin, extent.X, extent.Y, extent.Z);

            // Moves past the current node so the caller's reader continues after this element.
            reader.Read();
        }

        /// <summary>
        /// Serializes a <see cref="InaccessibleSpaceData"/> to an <see cref="XmlWriter"/> stream.
        /// </summary>
        /// <param name="writer"><see cref="XmlWriter"/> stream to which the object is serialized. </param>
        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            #region checks

            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            #endregion

            // set the required atttribute before the element
            writer.WriteStartAttribute("owner");
            writer.WriteValue(owner.Address.AbsoluteUri);
            writer.WriteEndAttribute();

            writer.WriteStartElement("Origin", ApiConstants.XmlNamespace);
            cuboid.Origin.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("Extents", ApiConstants.XmlNamespace);
            Vector extent = new Vector(cuboid.Width, cuboid.Depth, cuboid.Height);
            extent.WriteXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Creates the XSD XmlSchema for the structure defined by <see cref="InaccessibleSpaceData"/>.
        /// </summary>
        /// <param name="schemaSet">The required XmlSchemaSet.</param>
        /// <returns>The XmlQualifiedName for this implementation.</returns>
        public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
        {
            // Returns the type name the serializer uses; the base schema is added only once to
            // avoid a duplicate in the set.
            schemaSet.Add(Base.XmlSerialization.PalPlusApiSchema);
            // Add the BaseSchema in case it is not already used by another object
            if (schemaSet.Schemas(ApiBaseConstants.XmlNamespace).Count == 0)
            {
                schemaSet.Add(Base.XmlSerialization.PalPlusApiBaseSchema);
            }

            return new XmlQualifiedName("InaccessibleSpaceType", ApiConstants.XmlNamespace);
        }
    }
}
