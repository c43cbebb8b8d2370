using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
	/// <summary>
	/// Representation of a valve drive configuration 
	/// </summary>
	[XmlSchemaProvider("GenerateSchema")]
    [XmlRootAttribute("ValveDriveConfigurationType", Namespace = "http://telbezo.ch/pal3/api/v1/")]
    public class ValveDriveConfigurationData : IValveDriveConfigurationData, IXmlSerializable
	{
        #region API folder - constructors and destructor

        /// <summary>
		/// Initializes a new instance of the <see cref="Telbezo.Palplus.PalPlusApi.ValveDriveConfigurationData"/> class.
		/// </summary>
        public ValveDriveConfigurationData(string fileName, byte[] data, int dataLength)
		{
			// Values are kept as given: Data may be longer than DataLength when the buffer was
			// padded, and WriteXml writes the whole of Data while DataLength is written
			// separately.
			this.FileName = fileName;
     		this.Data = data;
            this.DataLength = dataLength;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="Telbezo.Palplus.PalPlusApi.ValveDriveConfigurationData"/> class.
        /// only for de-serialization
        /// </summary>
        internal ValveDriveConfigurationData()
        {
        }

        #endregion

        #region API folder - properties

        /// <summary>
        /// The name of the zip file containing the data
        /// </summary>
        public string FileName
        {
            get; private set; 
        }

        /// <summary>
        /// the data for the updated configuration
        /// </summary>
        public byte[] Data
        {
            get; private set;
        }

        /// <summary>
        /// The number of Bytes in Data (before the buffer with 0xff was appended)
        /// </summary>
        public Int32 DataLength
        {
            get; private set;
        }

        #endregion

        #region API folder - static methods

		/// <summary>
		/// <para>
		/// Is called by the framework to get the Xml-Schema of this object. 
		/// </para>
		/// <para>
		/// Notes: 
		/// <list type="bullet">
		/// <item>The method adds the Xml-Schema which is defined in '<see cref="Telbezo.Palplus.Base.XmlSerialization.PalPlusApiSchema" />'</item>
		/// <item>It makes sure that the dependencies of the API-Schema to the base-schema are met.</item>
		/// </list>
		/// </para>
		/// </summary>
		/// <param name="schemaSet">The set of schemas used in communication request and responses.</param>
		/// <returns>The qualified name of the xml-type complying with this class.</returns>
		public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
		{
			// Add our own schema first. The sequence in which the schemas are added is important.
            schemaSet.Add(XmlSerialization.PalPlusApiSchema);

            // Make sure that the API dependencies are met
            if (schemaSet.Schemas("http://telbezo.ch/pal3/base/v1/").Count == 0)
            {
                // The base schema is added only when no schema for its namespace is present yet,
                // so repeated calls do not add it twice.
                schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);
            }

			// This name and namespace must match the XmlRoot attribute and the type declared in
			// the API schema.
			return new XmlQualifiedName("ValveDriveConfigurationType", "http://telbezo.ch/pal3/api/v1/");
		}

        #endregion

        #region API folder - IXmlSerializable Members
        /// <summary>
        /// XML-Data-Type is declared by the method named in the XmlSchemaProvider attribute.
        /// </summary>
        public XmlSchema GetSchema()
        {
            // Returning null directs the XmlSerializer to use the type name to refer to the schema.
            // that means that the type name must have been added to the schema set somewhere. Normally, this is done by the
            // method annotated by the XmlSchemaProvider attribute
            return null;
        }
        /// <summary>
        /// Deserialize the xml response into an object.
        /// </summary>
        /// <param name="reader">Xml input.</param>
        public void ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // MoveToAttribute positions the reader on the attribute, so the following
            // ReadContentAs call reads that attribute's value rather than element content.
            if (!reader.MoveToAttribute("filename"))
            {
                throw new XmlException("missing 'filename' attribute");
            }
            FileName = reader.ReadContentAsString();

            // Attribute order in the document does not matter, since each one is located by name.
            if (!reader.MoveToAttribute("dataLength"))
            {
                throw new XmlException("missing 'dataLength' attribute");
            }
            Int32 maxLength = reader.ReadContentAsInt();
            // DataLength is taken from the attribute before any check; if the checks below throw,
            // it has already been assigned.
            DataLength = maxLength;

            if (!reader.MoveToAttribute("data"))
            {
                throw new XmlException("missing 'data' attribute");
            }

            // the encoded 'data' attribute can never hold fewer characters than bytes it decodes to
            string encodedData = reader.Value;
            // Base64 encodes every 3 bytes as 4 characters, so a valid length is never larger than
            // the encoded text: 8 characters decode to at most 6 bytes. A larger or negative
            // dataLength is rejected before the buffer is allocated.
            if (maxLength < 0 || encodedData == null || maxLength > encodedData.Length)
            {
                throw new XmlException("invalid 'dataLength' attribute");
            }

            // The buffer is sized by dataLength, not by the decoded size; at most dataLength bytes
            // are read, so any further encoded bytes are ignored.
            Data = new byte[maxLength];

            reader.ReadContentAsBase64( Data, 0, maxLength ) ;

            // Return to the element and move past it, so the caller continues after this object.
            reader.MoveToElement();
            reader.Skip();
        }

        /// <summary>
        /// Serialize the response into xml format.
        /// </summary>
        /// <param name="writer">Xml output.</param>
        public void WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // Only attributes are written; the element itself is started and ended by the caller,
            // which matches ReadXml reading only attributes.
            writer.WriteStartAttribute("filename");
            writer.WriteValue(FileName);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("dataLength");
            writer.WriteValue(DataLength);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("data");
            // Data must not be null here, otherwise Data.Length throws.
            writer.WriteBase64(Data, 0, Data.Length);
            writer.WriteEndAttribute();
        }

        #endregion
    }
}
