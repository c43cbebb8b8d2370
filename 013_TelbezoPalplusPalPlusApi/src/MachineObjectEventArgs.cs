/*
 * Carries one machine object change to event handlers: the changed object, the reference of its
 * parent and the kind of change. Only the object is required; the parent may be null. ToXml writes
 * this state as an Args element, with the object serialized through its own IXmlSerializable
 * implementation.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Telbezo.Palplus.Base;

namespace Telbezo.Palplus.PalPlusApi
{
  public class MachineObjectEventArgs : EventArgs
  {
    public MachineObjectEventArgs(
      IMachineObjectData modifiedMachineObject,
      MachineObjectReference parentOfModifiedMachineObject,
      MachineObjectChangedType changedType)
    {
      if (modifiedMachineObject == null)
      {
        throw new ArgumentNullException("modifiedMachineObject");
      }

      this.ModifiedMachineObject = modifiedMachineObject;
      this.Parent = parentOfModifiedMachineObject;
      this.ChangedType = changedType;
    }

    public IMachineObjectData ModifiedMachineObject { get; private set; }
    public MachineObjectReference Parent { get; private set; }
    public MachineObjectChangedType ChangedType { get; private set; }

    public static void ToXml(XmlWriter writer, MachineObjectEventArgs args)
    {
      writer.WriteStartElement("Args", XmlSerialization.PalPlusApiNamespace);
      // The xsi:type attribute names the args type, so a reader can tell which args class the
      // element holds.
      writer.WriteStartAttribute("type", XmlSerialization.XmlSchemaInstance);
      writer.WriteValue(XmlSerialization.MachineObjectEventArgsType);
      writer.WriteEndAttribute();
      writer.WriteStartAttribute("changedType");
      // The change type is written by enum name, not by number.
      writer.WriteValue(args.ChangedType.ToString());
      writer.WriteEndAttribute();
      // ModifiedMachineObject must also implement IXmlSerializable, otherwise the cast throws
      // InvalidCastException.
      writer.WriteStartElement("ModifiedMachineObject", XmlSerialization.PalPlusApiNamespace);
      ((IXmlSerializable)args.ModifiedMachineObject).WriteXml(writer);
      writer.WriteEndElement();
      writer.WriteStartElement("Parent", XmlSerialization.PalPlusApiNamespace);
      // The Parent element is always written and stays empty when there is no parent.
      if (args.Parent != null)
      {
        args.Parent.WriteXml(writer);
      }
      writer.WriteEndElement();
      writer.WriteEndElement();
    }
    public override string ToString()
    {
      return string.Format("<{0} type={1} obj={2} parent={3}", typeof(MachineObjectEventArgs).Name, ChangedType, ModifiedMachineObject, Parent);
    }
  }
}
