/*
 * Describes one backup archive by file name, comment, creation time, backup kind and version.
 * Outside code can only read these values, and they are XML-serialized entirely as attributes.
 * WriteXml emits five attributes, and ReadXml requires the same five, rethrowing parse failures as
 * XmlException. GenerateSchema supplies the XML type through the XmlSchemaProvider attribute.
 */
using System;
using Telbezo.Palplus.Base;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Xml;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Container for the User Backup and the Installation Backup
    /// </summary>
    [XmlRoot(ElementName = "BackupArchive", Namespace = XmlSerialization.PalPlusApiNamespace)]
    [XmlSchemaProvider("GenerateSchema")]
    public class BackupArchiveData : IXmlSerializable 
    {
        private string fileName;
        private string comment;
        private DateTime created;
        private BackupTypes backupType;
        private Version version;

        /// <summary>
        /// Parameterless constructor for XML serialization; ReadXml then fills the fields.
        /// </summary>
        public BackupArchiveData()
        {
        }

        /// <summary>
        /// fileName must be non-empty and comment non-null, though an empty comment is allowed;
        /// version is not checked.
        /// </summary>
        public BackupArchiveData(string fileName, BackupTypes backupType, DateTime created, string comment, Version version)
        {
            if (string.IsNullOrEmpty(fileName)) throw new ArgumentNullException("fileName");
            if (comment == null) throw new ArgumentNullException("comment");

            this.fileName = fileName;
            this.comment = comment;
            this.created = created;
            this.backupType = backupType;
            this.version = version;
        }

        public string FileName
        {
            get { return fileName; }
        }

        public string Comment
        {
            get { return comment; }
        }

        public DateTime Created
        {
            get { return created; }
        }

        /// <summary>
        /// The XML stores the member names, not these numbers, so renaming a member changes the
        /// serialized form.
        /// </summary>
        public enum BackupTypes {
            User = 0,
            Installation = 1,
            External = 2
        }

        public BackupTypes BackupType
        {
            get { return backupType; }
        }

        public Version Version
        {
            get { return version; }
        }

        /// <summary>
        /// MoveToAttribute looks attributes up by name, so their order in the XML does not matter,
        /// but each of the five must be present.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            try
            {
                bool hasFileNameAttribute = reader.MoveToAttribute("filename");
                if (!hasFileNameAttribute)
                {
                    throw new XmlException("missing filename attribute.");
                }
                this.fileName = reader.ReadContentAsString();

                bool hasCommentAttribute = reader.MoveToAttribute("comment");
                if (!hasCommentAttribute)
                {
                    throw new XmlException("missing filename attribute.");
                }
                this.comment = reader.ReadContentAsString();

                bool hasAsDateTimeAttribute = reader.MoveToAttribute("created");
                if (!hasAsDateTimeAttribute)
                {
                    throw new XmlException("missing filename attribute.");
                }
                // created is read in XML dateTime form, matching what WriteValue(DateTime)
                // produces in WriteXml.
                this.created = reader.ReadContentAsDateTime();

                bool hasBackupTypeAttribute = reader.MoveToAttribute("backupType");
                if (!hasBackupTypeAttribute)
                {
                    throw new XmlException("missing filename attribute.");
                }
                // Enum.Parse accepts the names WriteXml writes, such as "Installation", and
                // numeric strings such as "1". Unknown text throws ArgumentException, which the
                // catch below turns into XmlException.
                this.backupType = (BackupTypes)Enum.Parse(typeof(BackupTypes), reader.ReadContentAsString());

                bool hasVersionAttribute = reader.MoveToAttribute("version");
                if (!hasVersionAttribute)
                {
                    throw new XmlException("missing filename attribute.");
                }
                Version parsedVersion;
                // Text that does not parse as a Version does not throw; the version field is
                // simply left as it was.
                if (Version.TryParse(reader.ReadContentAsString(), out parsedVersion))
                {
                    this.version = parsedVersion;
                }
            }
            catch (FormatException) { throw new XmlException("invalid xml data"); }
            catch (ArgumentException) { throw new XmlException("invalid xml data"); }
        }

        /// <summary>
        /// Writes only attributes; the caller writes the enclosing element. backupType is written
        /// by name and version through Version.ToString, so Version(1, 2, 3) is written as "1.2.3".
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartAttribute("filename");
            writer.WriteValue(fileName);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("comment");
            writer.WriteValue(comment);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("created");
            writer.WriteValue(created);
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("backupType");
            writer.WriteValue(backupType.ToString());
            writer.WriteEndAttribute();

            writer.WriteStartAttribute("version");
            writer.WriteValue(version.ToString());
            writer.WriteEndAttribute();
        }

        /// <summary>
        /// Adds the API schema, adds the base schema only when its namespace is missing from the
        /// set, and names BackupArchiveType as this class's XML type.
        /// </summary>
        public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
        {
            schemaSet.Add(XmlSerialization.PalPlusApiSchema);
            if (schemaSet.Schemas(XmlSerialization.PalPlusApiBaseNamespace).Count == 0)
            {
                schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);
            }
            return new XmlQualifiedName("BackupArchiveType", XmlSerialization.PalPlusApiNamespace);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }
    }
}
