/*
 * Describes one machine object type: its name, category, namespace, access and visibility levels,
 * a name-keyed set of parameter descriptions and a list of capability names. The public
 * constructor validates and fills this state, while the parameterless one leaves it at defaults
 * for ReadXml to fill. Parameter lookups go through CheckParameter before indexing the dictionary,
 * so unknown names raise a library exception rather than a KeyNotFoundException. WriteXml and
 * ReadXml share one layout: attributes first, then ParameterDescriptions, then Capabilities. Clone
 * relies on both by round-tripping the object through that XML.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using Telbezo.Palplus.Base.ParameterFramework;

namespace Telbezo.Palplus.PalPlusApi
{

  /// <summary>
  /// Describes a machine object type.<br/>
  /// Holds its parameter descriptions, capabilities, access level and visibility.
  /// </summary>
  [XmlSchemaProvider("GenerateSchema")]
  [XmlRoot("MachineObjectDescription", Namespace = XmlSerialization.PalPlusApiNamespace)]
  public class MachineObjectDescriptionData : IMachineObjectDescriptionData, IParameterDescriptionContainer, ICloneable, IXmlSerializable
  {
    /// <summary>
    /// The access level granted to users by default.
    /// </summary>
    private AccessLevels accessLevel = AccessLevels.SystemOne;

    /// <summary>
    /// Kept as a list, so WriteXml emits names in insertion order, and duplicate names are not
    /// rejected.
    /// </summary>
    private readonly List<string> capabilities = new List<string>();
    /// <summary>
    /// Keyed by each description's Name, so adding a second description with the same name throws,
    /// both in the constructor and in ReadXml.
    /// </summary>
    private readonly Dictionary<string, IParameterDescription> parameterDescriptions = new Dictionary<string, IParameterDescription>();

    private string name;
    private string category = string.Empty;
    private string ns = string.Empty;
    /// <summary>
    /// Advanced stays in effect when ReadXml finds no visibility attribute; accessLevel and ns fall
    /// back to their initializers the same way.
    /// </summary>
    private VisibilityLevels visibility = VisibilityLevels.Advanced;

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    /// <param name="name">The name of the machine object.</param>
    /// <param name="accessLevel">The access level of the machine object.</param>
    /// <param name="category">The UI category used for displaying and organizing the parameters in UI.</param>
    /// <param name="descriptions">The parameter descriptions.</param>
    /// <param name="capabilities">The list of assigned capabilities.</param>
    [Obsolete("JDo:For Unit test only")]
    internal MachineObjectDescriptionData(string name, AccessLevels accessLevel, string category, IEnumerable<IParameterDescription> descriptions, IEnumerable<string> capabilities)
      : this(name, accessLevel, VisibilityLevels.Advanced, category, descriptions, capabilities, string.Empty)
    {
    }

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    /// <param name="name">The name of the machine object.</param>
    /// <param name="accessLevel">The access level of the machine object.</param>
    /// <param name="visibility">The visibility level of the machine object.</param>
    /// <param name="category">The UI category used for displaying and organizing the parameters in UI.</param>
    /// <param name="descriptions">The parameter descriptions.</param>
    /// <param name="capabilities">The list of assigned capabilities.</param>
    /// <param name="ns">The namespace of the machine object.</param>
    public MachineObjectDescriptionData(string name, AccessLevels accessLevel, VisibilityLevels visibility, string category, IEnumerable<IParameterDescription> descriptions, IEnumerable<string> capabilities, string ns)
    {
      // Only the name is checked for content. A null category becomes empty, while ns is stored as
      // given and is only replaced by empty when written to XML.
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentException("invalid name specified");
      }
      if (descriptions == null)
      {
        throw new ArgumentNullException("descriptions");
      }
      if (capabilities == null)
      {
        throw new ArgumentNullException("capabilities");
      }
      this.ns = ns;
      this.name = name;
      this.visibility = visibility;
      this.category = category ?? string.Empty;
      this.accessLevel = accessLevel;

      // Descriptions are copied into the dictionary one at a time, so a duplicate Name throws
      // ArgumentException from Dictionary.Add part-way through construction.
      foreach (var description in descriptions)
      {
        this.parameterDescriptions.Add(description.Name, description);
      }
      this.capabilities.AddRange(capabilities);
    }

    /// <summary>
    /// Leaves name null and the other fields at their initializers; ReadXml fills them in.
    /// </summary>
    internal MachineObjectDescriptionData()
    {
    }

    public string Name
    {
      get { return name; }
    }
    string IParameterDescriptionContainer.DescriptionName
    {
      get { return Name; }
    }
    public AccessLevels AccessLevel
    {
      get { return accessLevel; }
    }
    public VisibilityLevels Visibility
    {
      get { return visibility; }
    }
    public string Namespace { get { return ns; } }

    /// <summary>
    /// Only a unique reference is accepted, because its ObjectId and ObjectName become the new
    /// object's identity. The object starts with no parameters and no child references.
    /// </summary>
    public IMachineObjectData CreateUpdateObject(MachineObjectReference reference)
    {
      if (reference == null)
      {
        throw new ArgumentNullException("reference");
      }
      if (!reference.IsUniqueReference)
      {
        throw new PalInvalidResourceException(string.Format(CultureInfo.CurrentCulture, "The specified {0} object need to have a unique ID for the object to be created.", typeof(MachineObjectReference).Name));
      }
      return new MachineObjectData(this, reference.ObjectId, reference.ObjectName, new IParameter[] { }, new MachineObjectReference[] { }, null, null, null, false);
    }
    /// <summary>
    /// Treats both values as bit flags and grants access only if every bit of userRole is also set
    /// in accessLevel. With accessLevel 0b0110, a role of 0b0010 passes, but 0b0011 fails because
    /// bit 0b0001 is missing; a zero role always passes.
    /// </summary>
    public bool HasPermission(AccessLevels userRole)
    {
      return (accessLevel & userRole) == userRole;
    }
    public MachineObjectReference GetReference()
    {
      return MachineObjectReference.FromDescription(name);
    }
    /// <summary>
    /// Unique and object references never match a description. A capability reference matches when
    /// this type lists that capability. Any other reference matches when its DescriptionName equals
    /// Name, compared case-sensitively.
    /// </summary>
    public bool IsReferenced(MachineObjectReference reference)
    {
      if (reference == null)
      {
        throw new ArgumentNullException("reference");
      }
      if (reference.IsUniqueReference || reference.IsObjectReference)
      {
        return false;
      }
      if (reference.IsCapabilityReference)
      {
        return Capabilities.Contains(reference.CapabilityName);
      }

      return Name.Equals(reference.DescriptionName);
    }
    public bool HasCapability(string capabilityName)
    {
      return this.capabilities.Contains(capabilityName);
    }

    /// <summary>
    /// Gets the UI category used for displaying and organizing the parameters in UI.
    /// </summary>
    public string Category
    {
      get { return category ?? string.Empty; }
    }

    public IEnumerable<IParameterDescription> ParameterDescriptions
    {
      get { return parameterDescriptions.Values; }
    }

    public int ParameterCount
    {
      get { return parameterDescriptions.Count; }
    }

    public IParameterDescription GetParameterDescription(string parameterName)
    {
      CheckParameter(parameterName);
      return parameterDescriptions[parameterName];
    }
    /// <summary>
    /// CheckParameter requires the stored ValueType to be exactly typeof(T), so a derived or
    /// convertible type is rejected. The as-cast then returns null if the description does not
    /// implement IParameterDescription&lt;T&gt;.
    /// </summary>
    public IParameterDescription<T> GetParameterDescription<T>(string parameterName) where T : IComparable<T>, IEquatable<T>
    {
      CheckParameter(parameterName, typeof(T));
      return parameterDescriptions[parameterName] as IParameterDescription<T>;
    }

    public IEnumerable<string> Capabilities
    {
      get { return this.capabilities; }
    }

    public bool HasParameter(string parameterName)
    {
      return parameterDescriptions.ContainsKey(parameterName);
    }
    /// <summary>
    /// Null or empty names throw ArgumentException, and names not in the dictionary throw
    /// PalResourceNotAvailableException.
    /// </summary>
    private void CheckParameter(string parameterName)
    {
      if (string.IsNullOrEmpty(parameterName))
      {
        throw new ArgumentException("Invalid parameter name specified.");
      }
      if (!HasParameter(parameterName))
      {
        throw new PalResourceNotAvailableException(parameterName);
      }
    }
    private void CheckParameter(string parameterName, Type type)
    {
      if (string.IsNullOrEmpty(parameterName))
      {
        throw new ArgumentException("Invalid parameter name specified.");
      }
      if (!HasParameter(parameterName))
      {
        throw new PalResourceNotAvailableException(parameterName);
      }
      // Goes through the untyped GetParameterDescription, which repeats the name checks above
      // before the exact type comparison.
      if (GetParameterDescription(parameterName).ValueType != type)
      {
        throw new PalInvalidResourceException("The parameter is not of the specified type");
      }
    }

    /// <summary>
    /// Gives only the name and the number of descriptions, e.g. [MachineObjectDescriptionData:
    /// name=Pump, parameterDescriptions=3].
    /// </summary>
    public override string ToString()
    {
      var sb = new System.Text.StringBuilder();
      sb.Append("[MachineObjectDescriptionData: ");
      sb.Append("name=");
      sb.Append(name);
      sb.Append(", parameterDescriptions=");
      sb.Append(parameterDescriptions.Count);
      sb.Append(']');
      return sb.ToString();
    }

    /// <summary>
    /// Entries read here are added to whatever the collections already hold, so the reader is meant
    /// for a freshly created instance.
    /// </summary>
    void IXmlSerializable.ReadXml(XmlReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }

      // An empty root element is consumed and leaves every field at its default, name included.
      if (reader.IsEmptyElement)
      {
        reader.Read();
        return;
      }

      // The root's name is remembered so the final skip loop knows where to stop.
      var rootNode = reader.IsStartElement() ? reader.Name : string.Empty;
      if (rootNode.Equals(string.Empty))
      {
        throw new XmlException("xml-reader not positioned on root-node.");
      }

      // The name and category attributes are required; a missing one throws. accessLevel and
      // visibility are optional and cast from integers with no range check, and namespace is
      // optional.
      if (!reader.MoveToAttribute("name"))
      {
        throw new XmlException("missing attribute name");
      }

      name = reader.ReadContentAsString();

      if (!reader.MoveToAttribute("category"))
      {
        throw new XmlException("missing attribute category");
      }
      category = reader.ReadContentAsString();

      if (reader.MoveToAttribute("accessLevel"))
      {
        accessLevel = (AccessLevels)reader.ReadContentAsInt();
      }
      if (reader.MoveToAttribute("visibility"))
      {
        visibility = (VisibilityLevels)reader.ReadContentAsInt();
      }
      if (reader.MoveToAttribute("namespace"))
      {
        ns = reader.ReadContentAsString();
      }
      // Returns from the attribute to the element and steps to its first child, which is expected
      // to be ParameterDescriptions.
      reader.MoveToElement();
      reader.Read();


      if (reader.NodeType == XmlNodeType.Element && reader.Name == "ParameterDescriptions")
      {
        if (!reader.IsEmptyElement)
        {
          reader.Read();
          if (reader.NodeType != XmlNodeType.EndElement && reader.Name != "ParameterDescriptions")
          {
            // Each child element whose name ends with ParameterDescription is handed to
            // ParameterDescriptionXmlSerializer, and the loop relies on that call leaving the
            // reader after the element it read. Any other kind of child stops the read with an
            // XmlException.
            while (reader.NodeType != XmlNodeType.EndElement && reader.Name != "ParameterDescriptions")
            {
              if (reader.NodeType != XmlNodeType.Element || !reader.Name.EndsWith("ParameterDescription", StringComparison.Ordinal))
              {
                throw new XmlException("Expected ParameterDescription element");
              }
              var parameterDescription = ParameterDescriptionXmlSerializer.ReadXml(reader);
              this.parameterDescriptions.Add(parameterDescription.Name, parameterDescription);
            }
          }
        }
        // Moves past the ParameterDescriptions end tag, or past the element itself when it was
        // empty.
        reader.Read();


        // Capabilities are only looked for directly after a ParameterDescriptions element, so if
        // that element is missing, both sections are skipped.
        if (reader.NodeType != XmlNodeType.EndElement && reader.Name.Equals("Capabilities"))
        {
          if (!reader.IsEmptyElement)
          {
            reader.Read();
            while (reader.NodeType != XmlNodeType.EndElement && reader.Name.Equals("Capability"))
            {
              if (!reader.MoveToAttribute("name"))
              {
                throw new XmlException("missing attribute capapility");
              }
              this.capabilities.Add(reader.ReadContentAsString());
              // Read from the attribute position advances to the node after the Capability
              // element, so the loop ends at the Capabilities end tag.
              reader.Read();
            }
          }
          reader.Read();
        }
      }

      // Skips any remaining nodes until one named like the root, normally its end tag, so unread
      // trailing content is passed over; running out of input throws.
      while (reader.Name != rootNode)
      {
        if (!reader.Read())
        {
          throw new XmlException("unexpected xml-structure!");
        }
      }

      reader.ReadEndElement();
    }
    /// <summary>
    /// The enclosing element is written by the caller. Only the attributes and the two child lists
    /// are emitted, in the order ReadXml expects, with the enums written as integers.
    /// </summary>
    void IXmlSerializable.WriteXml(XmlWriter writer)
    {
      if (writer == null)
      {
        throw new ArgumentNullException("writer");
      }

      writer.WriteStartAttribute("name");
      writer.WriteValue(this.name);
      writer.WriteEndAttribute();

      writer.WriteStartAttribute("category");
      writer.WriteValue(this.category);
      writer.WriteEndAttribute();

      writer.WriteStartAttribute("accessLevel");
      writer.WriteValue((int)AccessLevel);
      writer.WriteEndAttribute();

      writer.WriteStartAttribute("visibility");
      writer.WriteValue((int)this.visibility);
      writer.WriteEndAttribute();

      writer.WriteStartAttribute("namespace");
      // A null namespace is written as empty, so it reads back as empty rather than null.
      writer.WriteValue(this.ns ?? string.Empty);
      writer.WriteEndAttribute();

      writer.WriteStartElement("ParameterDescriptions");
      foreach (var item in this.ParameterDescriptions)
      {
        ParameterDescriptionXmlSerializer.WriteXml(writer, item);
      }
      writer.WriteEndElement();

      writer.WriteStartElement("Capabilities");
      foreach (var capability in this.capabilities)
      {
        writer.WriteStartElement("Capability");
        writer.WriteStartAttribute("name");
        writer.WriteValue(capability);
        writer.WriteEndAttribute();
        writer.WriteEndElement();
      }
      writer.WriteEndElement();
    }

    public static readonly XmlSerializer XmlSerializer = XmlSerialization.GetXmlSerializer<MachineObjectDescriptionData>();

    /// <summary>
    /// Makes a deep copy by serializing to an in-memory stream and deserializing from it. The copy
    /// holds only what the XML layout carries, with the descriptions going through
    /// ParameterDescriptionXmlSerializer.
    /// </summary>
    public object Clone()
    {
      using (var buffer = new System.IO.MemoryStream())
      {
        var serializer = XmlSerialization.GetXmlSerializer(this.GetType());
        serializer.Serialize(buffer, this);
        buffer.Position = 0;
        return serializer.Deserialize(buffer);
      }
    }

    /// <summary>
    /// Named in the XmlSchemaProvider attribute. It adds the API schema, adds the base schema only
    /// when the set has no schema for its namespace yet, and returns the qualified type name for
    /// this class.
    /// </summary>
    public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
    {
      schemaSet.Add(XmlSerialization.PalPlusApiSchema);
      if (schemaSet.Schemas(XmlSerialization.PalPlusApiBaseNamespace).Count == 0)
      {
        schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);
      }
      return new XmlQualifiedName(XmlSerialization.MachineObjectDescriptionType, XmlSerialization.PalPlusApiNamespace);
    }

    XmlSchema System.Xml.Serialization.IXmlSerializable.GetSchema()
    {
      throw new NotImplementedException();
    }
  }
}
