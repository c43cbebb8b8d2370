using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;



namespace Telbezo.Palplus.PalPlusApi
{
  /// <summary>
  /// Allows the serialization and deserialization of the MachineObjectTree class.
  /// </summary>
  [XmlSchemaProvider("GenerateSchema")]
  [XmlRoot("MachineObjectTree", Namespace = XmlSerialization.PalPlusApiNamespace)]
  public class MachineObjectTree : ITree<MachineObjectReference>, System.Xml.Serialization.IXmlSerializable
  {
    private MachineObjectReference reference;
    /// <summary>
    /// Children are kept in insertion order, and that order is the order WriteXml emits them in.
    /// </summary>
    private readonly List<MachineObjectTree> children = new List<MachineObjectTree>();

    /// <summary>
    /// Initializes a new instance of this class.
    /// </summary>
    /// <param name="reference">The MachineObjectReference.</param>
    public MachineObjectTree(MachineObjectReference reference)
    {
      if (reference == null)
      {
        throw new ArgumentNullException("reference");
      }
      this.reference = reference;
    }
    internal MachineObjectTree()
    {
    }

    /// <summary>
    /// Adds a child to the MachineObjectTree.
    /// </summary>
    /// <param name="child">The MachineObjectTree that should be added.</param>
    public void AddChild(MachineObjectTree child)
    {
      // Null children are ignored silently, as are duplicates or cycles; a cycle would make
      // WriteXml recurse without end.
      if (child != null)
      {
        children.Add(child);
      }
    }
    /// <summary>
    /// Removes a child from the MachineObjectTree.
    /// </summary>
    /// <param name="child">The MachineObjectTree that should be removed.</param>
    public void RemoveChild(MachineObjectTree child)
    {
      if (child != null)
      {
        children.Remove(child);
      }
    }

    /// <summary>
    /// Deserializes the XML representation of the MachineObjectTree.
    /// </summary>
    /// <param name="reader">The XML reader.</param>
    public void ReadXml(XmlReader reader)
    {
      if (reader == null)
      {
        throw new ArgumentNullException("reader");
      }
      // Nested nodes use the same element name, so this method reads the root and its children
      // alike.
      if (reader.NodeType != XmlNodeType.Element || reader.Name != "MachineObjectTree")
      {
        throw new XmlException("Invalid positioning of the XML reader.");
      }
      if (!reader.MoveToAttribute("description"))
      {
        throw new XmlException("Missig description attribute.");
      }
      var description = reader.ReadContentAsString();
      if (!reader.MoveToAttribute("name"))
      {
        throw new XmlException("Missig name attribute.");
      }
      var name = reader.ReadContentAsString();
      if (!reader.MoveToAttribute("objectId"))
      {
        throw new XmlException("Missig objectId attribute.");
      }
      var id = reader.ReadContentAsString();
      Guid objectId;
      try
      {
        objectId = new Guid(id);
      }
      catch (FormatException)
      {
        throw new XmlException("Invalid GUID received.");
      }
      reader.MoveToElement();
      // The reference is rebuilt as an object reference from all three attributes, whatever kind
      // of reference was written.
      reference = MachineObjectReference.FromObject(description, name, objectId);

      if (!reader.IsEmptyElement)
      {
        reader.Read();
        // Children in a foreign namespace end the loop, and the following check then rejects them.
        while (reader.NodeType == XmlNodeType.Element && reader.Name == "MachineObjectTree" && reader.NamespaceURI == XmlSerialization.PalPlusApiNamespace)
        {
          var child = new MachineObjectTree();
          child.ReadXml(reader);
          children.Add(child);
        }
        if (reader.NodeType != XmlNodeType.EndElement || reader.Name != "MachineObjectTree")
        {
          throw new XmlException("Excepted MachineObjectTree end element.");
        }
      }
      // Consumes the end tag, or the empty element, so the parent loop sees the next sibling.
      reader.Read();
    }
    /// <summary>
    /// Serializes this MachineObjectTree.
    /// </summary>
    /// <param name="writer">An XML write to write the serialized date.</param>
    public void WriteXml(XmlWriter writer)
    {
      if (writer == null)
      {
        throw new ArgumentNullException("writer");
      }
      // Requires a reference; a tree built with the internal constructor and never read throws
      // NullReferenceException here.
      writer.WriteStartAttribute("description");
      writer.WriteValue(this.reference.DescriptionName);
      writer.WriteEndAttribute();
      writer.WriteStartAttribute("name");
      writer.WriteValue(this.reference.ObjectName);
      writer.WriteEndAttribute();
      writer.WriteStartAttribute("objectId");
      // The Guid is written in its default "D" form, which the Guid(string) constructor in ReadXml
      // parses back.
      writer.WriteValue(this.reference.ObjectId.ToString());
      writer.WriteEndAttribute();
      foreach (var child in children)
      {
        // The child writes only attributes and grandchildren, so the element for each child is
        // opened here.
        writer.WriteStartElement("MachineObjectTree", XmlSerialization.PalPlusApiNamespace);
        child.WriteXml(writer);
        writer.WriteEndElement();
      }
    }

    /// <summary>
    /// Returns the schema for this object. This method is reserved and should not be used.
    /// </summary>
    /// <returns>An XML schema for this MachineObjectTree.</returns>
    public XmlSchema GetSchema()
    {
      throw new System.NotImplementedException();
    }

    /// <summary>
    /// Generates the XML schema for this object.
    /// </summary>
    /// <param name="schemaSet">The schema set.</param>
    /// <returns>The XML schema for this object.</returns>
    public static XmlQualifiedName GenerateSchema(XmlSchemaSet schemaSet)
    {
      schemaSet.Add(XmlSerialization.PalPlusApiSchema);
      if (schemaSet.Schemas(XmlSerialization.PalPlusApiBaseNamespace).Count == 0)
      {
        schemaSet.Add(XmlSerialization.PalPlusApiBaseSchema);
      }
      return new XmlQualifiedName(XmlSerialization.MachineObjectTreeType, XmlSerialization.PalPlusApiNamespace);
    }

    /// <summary>
    /// Gets the MachineObjectReference cantaining node of the MachineObjectTree.
    /// </summary>
    public MachineObjectReference Node
    {
      get { return this.reference; }
    }

    /// <summary>
    /// Gets all children of the MachineObjectTree.
    /// </summary>
    public IEnumerable<ITree<MachineObjectReference>> Children
    {
      get
      {
        // Iterating through yield keeps callers from casting back to the list and changing it.
        foreach (var child in children)
        {
          yield return child;
        }
      }
    }
  }
}
