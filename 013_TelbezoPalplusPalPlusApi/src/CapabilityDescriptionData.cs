/*
 * Describes a named capability: its parameter descriptions keyed by name, the names of the
 * capabilities it is based on, a visibility level and a namespace string. An instance is built
 * either through the public constructor or through the internal constructor followed by ReadXml,
 * which fills the same fields. The parameter lookup methods check the name through CheckParameter
 * before they index the dictionary. InheritsFrom and Implements compare plain name strings against
 * the capability's own name and its list of base names. WriteXml and ReadXml use matching
 * attribute and element names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.ParameterFramework;

namespace Telbezo.Palplus.PalPlusApi
{
	[XmlRoot(ElementName = "CapabilityDescription", Namespace = XmlSerialization.PalPlusApiNsV1)]
	[XmlSchemaProvider("GenerateSchema")]
    public class CapabilityDescriptionData : ICapabilityDescriptionData, IParameterDescriptionContainer, IXmlSerializable
    {
        /// <summary>
        /// Created once when the type initializes and shared by every caller.
        /// </summary>
        public static readonly XmlSerializer XmlSerializer = XmlSerialization.GetXmlSerializer<CapabilityDescriptionData>();

        /// <summary>
        /// Keyed by each description's Name, so two descriptions with the same name make
        /// Dictionary.Add raise ArgumentException, both in the constructor and in ReadXml.
        /// </summary>
        private readonly Dictionary<String, IParameterDescription> parameterDescriptions = new Dictionary<string, IParameterDescription>();
        /// <summary>
        /// Holds only the direct base capability names, in the order given. InheritsFrom searches
        /// just this list with ordinal string equality and does not follow these names any further.
        /// </summary>
        private readonly List<String> inheritedCapabilities = new List<String>();

		private string name;
    	private string ns;

    	/// <summary>
    	/// Production stays in effect when ReadXml finds no visibility attribute.
    	/// </summary>
    	private VisibilityLevels visibility = VisibilityLevels.Production;

        /// <summary>
        /// Leaves name and namespace null until ReadXml sets them.
        /// </summary>
        internal CapabilityDescriptionData()
        {
        }

		/// <summary>
		/// Forwards with Development visibility and an empty namespace.
		/// </summary>
		[Obsolete("Dev:For Testing only!")]
		public CapabilityDescriptionData(string name, IEnumerable<String> basedOn, IEnumerable<IParameterDescription> parameters) : this(name, basedOn, parameters, VisibilityLevels.Development, string.Empty) {}
        /// <summary>
        /// name must not be null, and neither may basedOn, because List.AddRange raises
        /// ArgumentNullException for it. parameters may be null, and null entries inside it are
        /// skipped.
        /// </summary>
        public CapabilityDescriptionData(string name, IEnumerable<String> basedOn, IEnumerable<IParameterDescription> parameters, VisibilityLevels visibility, string ns)
        {
	        if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            this.name = name;
	        this.ns = ns;
        	this.visibility = visibility;

            if (parameters != null)
            {
				// add all parameter descriptions that are provided if they are not empty
				foreach (var parameterDescription in parameters)
				{
					if(parameterDescription != null) parameterDescriptions.Add(parameterDescription.Name, parameterDescription);
				}
			}
            inheritedCapabilities.AddRange(basedOn);
        }

        /// <include file='IMachineObjectDescriptionData.xml' path='IMachineObjectDescriptionData/ParameterDescriptions/*[name() != "example"]' />
        public IEnumerable<IParameterDescription> ParameterDescriptions
        {
            get { return parameterDescriptions.Values; }
        }

        /// <include file='IMachineObjectDescriptionData.xml' path='IMachineObjectDescriptionData/ParameterCount/*[name() != "example"]' />
        public Int32 ParameterCount
        {
            get { return parameterDescriptions.Count; }
        }

		public VisibilityLevels Visibility
		{
			get { return visibility; }
		}

        /// <include file='IMachineObjectDescriptionData.xml' path='IMachineObjectDescriptionData/GetParameterDescription/*[name() != "example"]' />
        public IParameterDescription GetParameterDescription(String parameterName)
        {
            // Throws ArgumentException for a null or empty name and
            // PalResourceNotAvailableException for an unknown one, so the indexer below never
            // meets a missing key.
            CheckParameter(parameterName);
            return parameterDescriptions[parameterName];
        }

        /// <include file='IMachineObjectDescriptionData.xml' path='IMachineObjectDescriptionData/GetParameterDescription1/*[name() != "example"]' />
        public IParameterDescription<T> GetParameterDescription<T>(String parameterName) where T: IComparable<T>, IEquatable<T>
        {
            // Besides the name checks, the stored description's ValueType must equal typeof(T)
            // exactly; a subtype or base type is rejected with PalInvalidResourceException.
            CheckParameter(parameterName, typeof(T));
            // The as cast yields null if the stored object passes the type check but does not
            // implement IParameterDescription<T>.
            return parameterDescriptions[parameterName] as IParameterDescription<T>;
        }

        /// <include file='IMachineObjectDescriptionData.xml' path='IMachineObjectDescriptionData/HasParameter/*[name() != "example"]' />
        public bool HasParameter(String parameterName)
        {
            return parameterDescriptions.ContainsKey(parameterName);
        }

        private void CheckParameter(String parameterName)
        {
            if(String.IsNullOrEmpty(parameterName))
            {
                throw new ArgumentException("Invalid parameter name specified.");
            }

            if (!HasParameter(parameterName))
            {
                throw new PalResourceNotAvailableException(parameterName);
            }
        }
        /// <summary>
        /// Repeats the name checks, then fetches the description through GetParameterDescription,
        /// which checks the name once more before its ValueType is compared with the requested
        /// type.
        /// </summary>
        private void CheckParameter(String parameterName, Type type)
        {
            if (String.IsNullOrEmpty(parameterName))
            {
                throw new ArgumentException("Invalid parameter name specified.");
            }

            if (!HasParameter(parameterName))
            {
                throw new PalResourceNotAvailableException(parameterName);
            }

            if (GetParameterDescription(parameterName).ValueType != type)
            {
                throw new PalInvalidResourceException("The parameter is not of the specified type");
            }
        }

        /// <include file='ICapabilityDescriptionData.xml' path='ICapabilityDescriptionData/GetName/*[name() != "example"]' />
        public String Name
        {
            get { return this.name; }
        }

	    public string Namespace
	    {
	    	get { return this.ns; }
	    }

        /// <include file='ICapabilityDescriptionData.xml' path='ICapabilityDescriptionData/GetInheritedCapabilities/*[name() != "example"]' />
        public IEnumerable<String> InheritedCapabilities
        {
            get { return this.inheritedCapabilities; }
        }

        /// <include file='ICapabilityDescriptionData.xml' path='ICapabilityDescriptionData/GetReference/*[name() != "example"]' />
        public MachineObjectReference GetReference()
        {
            return MachineObjectReference.FromCapability(name);
        }

        /// <include file='ICapabilityDescriptionData.xml' path='ICapabilityDescriptionData/InheritsFrom/*[name() != "example"]' />
        public bool InheritsFrom(String capabilityName)
        {
            if (capabilityName == null)
            {
                throw new ArgumentNullException("capabilityName");
            }
            return this.inheritedCapabilities.Contains(capabilityName);
        }

        /// <include file='ICapabilityDescriptionData.xml' path='ICapabilityDescriptionData/InheritsFrom1/*[name() != "example"]' />
        public bool InheritsFrom(ICapabilityDescriptionData capabilityDescription)
        {
            if (capabilityDescription == null)
            {
                throw new ArgumentNullException("capabilityDescription");
            }
            // Compares by name only, so a different description object with the same Name counts
            // as inherited.
            return this.InheritsFrom(capabilityDescription.Name);
        }

        /// <include file='ICapabilityDescriptionData.xml' path='ICapabilityDescriptionData/Implements/*[name() != "example"]' />
        public bool Implements(String capabilityName)
        {
            if (capabilityName == null)
            {
                throw new ArgumentNullException("capabilityName");
            }
            // A capability implements itself and each of its direct bases. For example, A based on
            // B implements A and B, but not a base of B.
            return (this.name == capabilityName || this.InheritsFrom(capabilityName));
        }

        /// <include file='ICapabilityDescriptionData.xml' path='ICapabilityDescriptionData/Implements1/*[name() != "example"]' />
        public bool Implements(ICapabilityDescriptionData capabilityDescription)
        {
            if (capabilityDescription == null)
            {
                throw new ArgumentNullException("capabilityDescription");
            }
            return (this.name == capabilityDescription.Name || this.InheritsFrom(capabilityDescription));
        }

        /// <include file='ICapabilityDescriptionData.xml' path='ICapabilityDescriptionData/ImplementedBy/*[name() != "example"]' />
        public bool ImplementedBy(IMachineObjectDescriptionData machineObjectDescription)
        {
            if (machineObjectDescription == null)
            {
                throw new ArgumentNullException("machineObjectDescription");
            }
            // Leaves the decision to the machine object description, which is asked about this
            // capability's name.
            return machineObjectDescription.HasCapability(this.name);
    }

        /// <summary>
        /// Exposes Name under the container interface's member name.
        /// </summary>
        String IParameterDescriptionContainer.DescriptionName { get { return this.Name; } }


        /// <summary>
        /// For a capability named X this yields [CapabilityDescriptionData: name=X].
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("[CapabilityDescriptionData: ");
            builder.Append("name=");
            builder.Append(this.Name);
            builder.Append("]");
            return builder.ToString();
        }

        /// <summary>
        /// Named by the XmlSchemaProvider attribute. Adds the API schema, adds the base schema only
        /// when no schema for its namespace is in the set yet, and names CapabilityDescriptionType
        /// as this class's XML type.
        /// </summary>
        public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
        {
			schemaSet.Add(XmlSerialization.PalPlusApiSchema);
			if (schemaSet.Schemas(XmlSerialization.PalPlusApiBaseNsV1).Count == 0)
				schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);
			return new XmlQualifiedName("CapabilityDescriptionType", XmlSerialization.PalPlusApiNsV1);
        }

        #region IXmlSerializable Members

    	/// <summary>
    	/// Expects the reader on the CapabilityDescription start tag. The name attribute is
    	/// required, while visibility and namespace keep their current values when absent.
    	/// </summary>
    	void IXmlSerializable.ReadXml(XmlReader reader)
        {
			if (reader == null) throw new ArgumentNullException("reader");
			if (reader.NodeType != XmlNodeType.Element) throw new XmlException("Invalid no type, expected Element");
			if (reader.Name != "CapabilityDescription") throw new XmlException("Reader not positioned at a CapabilityDescription element.");
			if (!reader.MoveToAttribute("name")) throw new XmlException("missing name attribute");
			this.name = reader.ReadContentAsString();
			// Read as an integer and cast to the enum, which matches the integer that WriteXml
			// writes.
			if (reader.MoveToAttribute("visibility")) this.visibility = (VisibilityLevels)reader.ReadContentAsInt();
			if (reader.MoveToAttribute("namespace")) this.ns = reader.ReadContentAsString();

			// Moves back from the attributes to the element node, so IsEmptyElement and
			// ReadToDescendant act on the element itself.
			reader.MoveToElement();

			if (!reader.IsEmptyElement) // read inner xml: CapabilityDescription contains ParameterDescriptions and InheritsFrom in any order (optional)
			{
				// A non-empty CapabilityDescription must contain a ParameterDescriptions element.
				if (!reader.ReadToDescendant("ParameterDescriptions")) throw new XmlException("Missing ParameterDescriptions element.");
				if (!reader.IsEmptyElement)
				{
					// Steps onto the first child. Each ParameterDescriptionXmlSerializer.ReadXml
					// call is relied on to leave the reader on the next node, so the loop stops at
					// the ParameterDescriptions end tag.
					reader.Read();
					while (reader.NodeType != XmlNodeType.EndElement)
					{
						var description = ParameterDescriptionXmlSerializer.ReadXml(reader);
						this.parameterDescriptions.Add(description.Name, description);
					} // ends with parameter descriptions element
				}// else empty parameter description node!
				// Because of the break, this loop runs at most once: only the first InheritsFrom
				// found after the parameters is read.
				while (reader.ReadToFollowing("InheritsFrom"))
				{
					if (!reader.IsEmptyElement)
					{
						// ReadElementContentAsString moves past each Capability element, so
						// IsStartElement then tests the next sibling; the loop ends at the first
						// node that is not a Capability.
						for (var test = reader.ReadToDescendant("Capability"); test; test = reader.IsStartElement("Capability"))
							this.inheritedCapabilities.Add(reader.ReadElementContentAsString());
					}// else empty inherits from node
					reader.Read();
					break;
				}
				while (reader.Name != "CapabilityDescription") if (!reader.Read()) throw new XmlException("unexpected xml-structure!");
			}// else empty capability description node!
			// Before this, the remaining nodes are skipped until one named CapabilityDescription
			// is reached, which is expected to be the end tag; a stream that ends first raises
			// XmlException. ReadEndElement then consumes that tag.
			reader.ReadEndElement();
		}

    	/// <summary>
    	/// The serializer writes the CapabilityDescription element itself, so this adds only its
    	/// content. That means the name, visibility (as an integer) and namespace attributes, then
    	/// ParameterDescriptions and InheritsFrom, both emitted even when empty.
    	/// </summary>
    	void IXmlSerializable.WriteXml(XmlWriter writer)
    	{
    		if (writer == null) throw new ArgumentNullException("writer");
    		writer.WriteStartAttribute("name");
    		writer.WriteValue(this.name);
    		writer.WriteEndAttribute();
			writer.WriteStartAttribute("visibility");
			writer.WriteValue((int)this.visibility);
    		writer.WriteEndAttribute();
			writer.WriteStartAttribute("namespace");
			// A null namespace is written as an empty attribute value.
			writer.WriteValue(this.ns ?? string.Empty);
    		writer.WriteEndAttribute();

            writer.WriteStartElement("ParameterDescriptions");
            foreach (var parameterDescription in this.parameterDescriptions.Values)
            {
				ParameterDescriptionXmlSerializer.WriteXml(writer, parameterDescription);
            }
            writer.WriteEndElement();
        	writer.WriteStartElement("InheritsFrom");
			foreach (var inheritCapability in this.inheritedCapabilities)
			{
				writer.WriteStartElement("Capability");
				writer.WriteValue(inheritCapability);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
    	}

		/// <summary>
		/// Always returns null and should never be called.
		/// </summary>
		/// <returns>Null.</returns>
		public XmlSchema GetSchema()
		{
			return null;
		}

    	#endregion
	}
}
