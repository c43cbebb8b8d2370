/*
 * Holds the description of an activity: named input and output parameter descriptions, each kept
 * in its own dictionary keyed by name, a capability list, and flag-like access, visibility and
 * characteristic values. It is filled either by the public constructor or, during XML
 * deserialization, by ReadXml on an instance from the internal parameterless constructor. WriteXml
 * writes it back with the same attribute and element names. Name lookups search the input
 * dictionary first and then the output one. Create builds a new activity seeded only with the
 * input parameters that have defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.ParameterFramework;

namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Describes an activity the robot can run: its input parameters, its output (observed)
    /// parameters, who may run it and which capabilities it needs. The output parameters are part
    /// of the description container, so an activity result can hold them.
    /// </summary>
    [XmlRoot(ElementName = "ActivityDescription", Namespace = XmlSerialization.PalPlusApiNsV1)]
    [XmlSchemaProvider("GenerateSchema")]
    public class ActivityDescriptionData : IActivityDescriptionData, IParameterDescriptionContainer, IXmlSerializable
    {
        /// <summary>
        /// Built once per type and shared by all users; an XmlSerializer for this IXmlSerializable
        /// type calls ReadXml and WriteXml below instead of reflecting over fields.
        /// </summary>
        public static readonly XmlSerializer XmlSerializer = XmlSerialization.GetXmlSerializer<ActivityDescriptionData>();

        /// <summary>
        /// Keyed by IParameterDescription.Name with the default ordinal, case-sensitive comparer; a
        /// second description with the same name makes Dictionary.Add throw, both in the
        /// constructor and in ReadXml.
        /// </summary>
        private readonly Dictionary<string, IParameterDescription> parameterDescriptions = new Dictionary<string, IParameterDescription>();
        /// <summary>
        /// Kept apart from the inputs so that Create and ParameterCount see inputs only, while
        /// HasParameter and GetParameterDescription search both; a name present in both resolves to
        /// the input description.
        /// </summary>
        private readonly Dictionary<string, IParameterDescription> outputParameterDescriptions = new Dictionary<string, IParameterDescription>();
        /// <summary>
        /// Order and duplicates are kept as given; HasCapability does a linear, case-sensitive
        /// search over it.
        /// </summary>
        private readonly List<string> capabilities = new List<string>();

        private string name;
        private string ns;
        private AccessLevels accessLevel;
        /// <summary>
        /// Production is what ReadXml leaves in place when the visibility attribute is absent; the
        /// public constructor always overwrites it.
        /// </summary>
        private VisibilityLevels visibility = VisibilityLevels.Production;
        private ActivityCharacteristics characteristics;

        /// <summary>
        /// Used by the XmlSerializer, which then fills the fields through ReadXml.
        /// </summary>
        internal ActivityDescriptionData()
        {
        }

        public ActivityDescriptionData(
            string name,
            AccessLevels accessLevel,
            VisibilityLevels visibility,
            ActivityCharacteristics characteristics,
            IEnumerable<IParameterDescription> parameters,
            IEnumerable<IParameterDescription> outputParameters,
            IEnumerable<string> capabilities,
            string ns)
        {
            // Only the name is required; null parameter or capability sequences are treated as
            // empty, and null entries inside the parameter sequences are skipped.
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            this.name = name;
            this.accessLevel = accessLevel;
            this.visibility = visibility;
            this.characteristics = characteristics;
            this.ns = ns;
            // For example, parameters {a, null, b} adds a and b, while {a, a} throws
            // ArgumentException from the dictionary on the second a.
            foreach (var description in (parameters ?? new IParameterDescription[0]).Where(d => d != null))
            {
                this.parameterDescriptions.Add(description.Name, description);
            }

            foreach (var description in (outputParameters ?? new IParameterDescription[0]).Where(d => d != null))
            {
                this.outputParameterDescriptions.Add(description.Name, description);
            }

            if (capabilities != null)
            {
                // The sequence is enumerated now, so later changes to the caller's collection are
                // not seen here.
                this.capabilities.AddRange(capabilities);
            }
        }

        public string ActivityName
        {
            get { return this.name; }
        }

        public string Namespace
        {
            get { return this.ns; }
        }

        public AccessLevels AccessLevel
        {
            get { return this.accessLevel; }
        }

        public VisibilityLevels Visibility
        {
            get { return this.visibility; }
        }

        public bool HasOutput
        {
            get { return this.outputParameterDescriptions.Count > 0; }
        }

        public IEnumerable<IParameterDescription> OutputParameterDescriptions
        {
            get { return this.outputParameterDescriptions.Values; }
        }

        public IEnumerable<string> Capabilities
        {
            get { return this.capabilities; }
        }

        /// <summary>
        /// The input parameters.
        /// </summary>
        public IEnumerable<IParameterDescription> ParameterDescriptions
        {
            get { return this.parameterDescriptions.Values; }
        }

        public int ParameterCount
        {
            get { return this.parameterDescriptions.Count; }
        }

        string IParameterDescriptionContainer.DescriptionName
        {
            get { return this.name; }
        }

        public bool HasPermission(AccessLevels userRole)
        {
            // The role is granted when it shares at least one flag with the activity's level, or
            // when the level equals AccessLevels.None, which admits any role; e.g. level 3 with
            // role 2 gives 3 & 2 = 2, so true, while role 4 gives 0, so false unless the level is
            // None.
            return (this.accessLevel & userRole) != 0 || this.accessLevel == AccessLevels.None;
        }

        public bool HasCapability(string capabilityName)
        {
            return this.capabilities.Contains(capabilityName);
        }

        public bool HasCharacteristic(ActivityCharacteristics characteristic)
        {
            // All requested flags must be set: with characteristics 5 (binary 101), asking for 4
            // gives 5 & 4 = 4, so true, and asking for 6 gives 5 & 6 = 4, which is not 6, so
            // false.
            return (this.characteristics & characteristic) == characteristic;
        }

        /// <summary>
        /// An input or output parameter of this name exists.
        /// </summary>
        public bool HasParameter(string parameterName)
        {
            // A null name returns false instead of letting ContainsKey throw
            // ArgumentNullException.
            return parameterName != null && (this.parameterDescriptions.ContainsKey(parameterName) || this.outputParameterDescriptions.ContainsKey(parameterName));
        }

        public IParameterDescription GetParameterDescription(string parameterName)
        {
            // Unlike HasParameter, null and empty names are rejected with an exception rather than
            // answered with false.
            if (string.IsNullOrEmpty(parameterName))
            {
                throw new ArgumentException("Invalid parameter name specified.");
            }

            IParameterDescription description;
            // The input dictionary is searched first, and the output one only when that misses.
            if (this.parameterDescriptions.TryGetValue(parameterName, out description) || this.outputParameterDescriptions.TryGetValue(parameterName, out description))
            {
                return description;
            }

            // A valid name that matches nothing is reported as an unavailable resource, never as
            // null.
            throw new PalResourceNotAvailableException(parameterName);
        }

        public IParameterDescription<T> GetParameterDescription<T>(string parameterName) where T : IComparable<T>, IEquatable<T>
        {
            var description = this.GetParameterDescription(parameterName);
            // The stored ValueType must be exactly T; a value type that merely derives from or
            // converts to T is rejected.
            if (description.ValueType != typeof(T))
            {
                throw new PalInvalidResourceException("The parameter is not of the specified type");
            }

            // If the ValueType matches but the description does not implement the generic
            // interface, the as cast yields null instead of throwing.
            return description as IParameterDescription<T>;
        }

        /// <summary>
        /// A new activity of this description; parameters with a default start with it.
        /// </summary>
        public IActivityData Create()
        {
            // Only input parameters with HasDefault take part, each converted from its default by
            // its own description; parameters without a default are left for the caller to set.
            return new ActivityData(this, this.ParameterDescriptions.Where(d => d.HasDefault).Select(d => d.CreateParameterFromObject(d.DefaultValue)));
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append("[ActivityDescriptionData: name=");
            builder.Append(this.name);
            builder.Append("]");
            return builder.ToString();
        }

        public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
        {
            // The API schema is always added; the base schema is added only when no schema for its
            // namespace is already in the set, so a set shared by several types does not get it
            // twice.
            schemaSet.Add(XmlSerialization.PalPlusApiSchema);
            if (schemaSet.Schemas(XmlSerialization.PalPlusApiBaseNsV1).Count == 0)
            {
                schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);
            }

            // This qualified type name ties the ActivityDescription root element to its type in
            // the added schema.
            return new XmlQualifiedName("ActivityDescriptionType", XmlSerialization.PalPlusApiNsV1);
        }

        #region IXmlSerializable Members

        /// <summary>
        /// Reads the attributes name, accessLevel, visibility, characteristics, namespace and the
        /// optional children ParameterDescriptions, OutputParameterDescriptions and Capabilities.
        /// </summary>
        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            // Moves past whitespace or declarations onto the ActivityDescription element so that
            // its attributes can be read.
            reader.MoveToContent();
            // The name attribute is mandatory; the others are optional and keep their current
            // field values when absent.
            if (!reader.MoveToAttribute("name"))
            {
                throw new XmlException("missing name attribute");
            }

            this.name = reader.ReadContentAsString();
            if (reader.MoveToAttribute("accessLevel"))
            {
                // Enum values travel as their integer form, matching the
                // XmlConvert.ToString((int)...) calls in WriteXml.
                this.accessLevel = (AccessLevels)reader.ReadContentAsInt();
            }

            if (reader.MoveToAttribute("visibility"))
            {
                this.visibility = (VisibilityLevels)reader.ReadContentAsInt();
            }

            if (reader.MoveToAttribute("characteristics"))
            {
                this.characteristics = (ActivityCharacteristics)reader.ReadContentAsInt();
            }

            if (reader.MoveToAttribute("namespace"))
            {
                this.ns = reader.ReadContentAsString();
            }

            // The reader is still on the last attribute it moved to; it must return to the element
            // before IsEmptyElement describes the element.
            reader.MoveToElement();
            if (reader.IsEmptyElement)
            {
                // A self-closing element has no end tag, so one Read consumes it and leaves every
                // list empty.
                reader.Read();
                return;
            }

            reader.ReadStartElement();
            // Children may come in any order; anything that is not a recognized element, such as a
            // comment or an unknown element, is skipped whole.
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Skip();
                }
                else if (reader.LocalName == "ParameterDescriptions")
                {
                    ReadDescriptions(reader, this.parameterDescriptions);
                }
                else if (reader.LocalName == "OutputParameterDescriptions")
                {
                    ReadDescriptions(reader, this.outputParameterDescriptions);
                }
                else if (reader.LocalName == "Capabilities" && !reader.IsEmptyElement)
                {
                    reader.ReadStartElement();
                    while (reader.NodeType != XmlNodeType.EndElement)
                    {
                        if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Capability")
                        {
                            // ReadElementContentAsString also moves past the Capability end tag,
                            // so the loop advances without an explicit Read.
                            this.capabilities.Add(reader.ReadElementContentAsString());
                        }
                        else
                        {
                            reader.Skip();
                        }
                    }

                    reader.ReadEndElement();
                }
                else
                {
                    // Also reached by an empty Capabilities element, which Skip consumes in one
                    // step.
                    reader.Skip();
                }
            }

            // Consumes the ActivityDescription end tag and leaves the reader on the following node
            // for the serializer.
            reader.ReadEndElement();
        }

        private static void ReadDescriptions(XmlReader reader, IDictionary<string, IParameterDescription> descriptions)
        {
            // An empty list element adds nothing to the dictionary.
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }

            reader.ReadStartElement();
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // Each child is read as one parameter description; the loop stops at the list's
                // end tag, and a repeated name throws from Add.
                var description = ParameterDescriptionXmlSerializer.ReadXml(reader);
                descriptions.Add(description.Name, description);
            }

            reader.ReadEndElement();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // Attributes must be written before the first child element, or they would be attached
            // to that child instead of the root.
            writer.WriteAttributeString("name", this.name);
            writer.WriteAttributeString("accessLevel", XmlConvert.ToString((int)this.accessLevel));
            writer.WriteAttributeString("visibility", XmlConvert.ToString((int)this.visibility));
            writer.WriteAttributeString("characteristics", XmlConvert.ToString((int)this.characteristics));
            // A null namespace is written as an empty attribute, so the attribute is always
            // present.
            writer.WriteAttributeString("namespace", this.ns ?? string.Empty);
            // All three list elements are always written, even when empty, and ReadXml accepts
            // each of them in empty form.
            writer.WriteStartElement("ParameterDescriptions");
            foreach (var description in this.parameterDescriptions.Values)
            {
                ParameterDescriptionXmlSerializer.WriteXml(writer, description);
            }

            writer.WriteEndElement();
            writer.WriteStartElement("OutputParameterDescriptions");
            foreach (var description in this.outputParameterDescriptions.Values)
            {
                ParameterDescriptionXmlSerializer.WriteXml(writer, description);
            }

            writer.WriteEndElement();
            writer.WriteStartElement("Capabilities");
            foreach (var capability in this.capabilities)
            {
                writer.WriteElementString("Capability", capability);
            }

            writer.WriteEndElement();
        }

        public XmlSchema GetSchema()
        {
            // With XmlSchemaProvider on the class, the schema comes from GenerateSchema, so this
            // method returns null.
            return null;
        }

        #endregion
    }
}
