// Stand-in for the XML serializers of Telbezo.Palplus.Base.ParameterFramework (robot vendor's base
// library, not available here). Written from their callers in part 013. The XML forms:
//   parameter:    <Parameter name="Volume" type="Double" value="2E-06"/>
//                 <Parameter name="Target" type="Reference"><Value descriptionName=".." name=".."/></Parameter>
//   description:  <DoubleParameterDescription name="Volume" unit="uL" hasDefault="true" ...>
//                   <Default value="1"/><Min value="0"/><Max value="100"/><Option name="Low" value="1"/>
//                 </DoubleParameterDescription>
//   single value: <Value type="Int" value="3"/>
// Kinds: Int, Float, Double, DateTime, String, Boolean, Reference, Position (a vector), Cuboid.
// A value with a unit is written in SI, the unit is an attribute of the description.
namespace Telbezo.Palplus.Base.ParameterFramework
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Xml;
    using Telbezo.Palplus.Base.Mathematics;
    using Telbezo.Palplus.Base.Units;

    /// <summary>
    /// Turns typed parameter values, parameters, parameter descriptions and loose single values
    /// into XML elements and back, with every value held in invariant-culture attributes. The
    /// static kind table is the one map between .NET types and kind names, used both ways: writing
    /// fails on a type it lacks, and reading fails on a name it lacks. Kinds with several parts
    /// (object references, vectors, cuboids) spread over several attributes, and inside a parameter
    /// they sit on a nested Value child. Every reader expects the XmlReader on the element's start
    /// and leaves it past the element's end. Because the value type is known only at run time,
    /// reading builds the generic parameter, or the generic description through a factory, by
    /// reflection, and a reflection-wrapped failure is rethrown as its inner exception.
    /// </summary>
    internal static class ParameterKinds
    {
        private static readonly Dictionary<Type, string> Names = new Dictionary<Type, string>
        {
            { typeof(int), "Int" },
            { typeof(float), "Float" },
            { typeof(double), "Double" },
            { typeof(DateTime), "DateTime" },
            { typeof(string), "String" },
            { typeof(bool), "Boolean" },
            { typeof(MachineObjectReference), "Reference" },
            { typeof(Vector), "Position" },
            { typeof(Cuboid), "Cuboid" },
        };

        internal static string NameOf(Type type)
        {
            string name;
            if (!Names.TryGetValue(type, out name))
            {
                throw new XmlException("Parameters of type " + type.Name + " cannot be written.");
            }

            return name;
        }

        internal static Type TypeOf(string name)
        {
            foreach (var pair in Names)
            {
                if (pair.Value == name)
                {
                    return pair.Key;
                }
            }

            throw new XmlException("Unknown parameter type " + name);
        }

        internal static bool IsSimple(Type type)
        {
            return type != typeof(MachineObjectReference) && type != typeof(Vector) && type != typeof(Cuboid);
        }

        /// <summary>
        /// Writes a value as attributes of the current element.
        /// </summary>
        internal static void WriteValueAttributes(XmlWriter writer, Type type, object value)
        {
            if (value == null)
            {
                return;
            }

            if (type == typeof(MachineObjectReference))
            {
                ((MachineObjectReference)value).WriteXml(writer);
            }
            else if (type == typeof(Vector))
            {
                var vector = (Vector)value;
                WriteDouble(writer, "x", vector.X);
                WriteDouble(writer, "y", vector.Y);
                WriteDouble(writer, "z", vector.Z);
            }
            else if (type == typeof(Cuboid))
            {
                var cuboid = (Cuboid)value;
                WriteDouble(writer, "x", cuboid.Origin.X);
                WriteDouble(writer, "y", cuboid.Origin.Y);
                WriteDouble(writer, "z", cuboid.Origin.Z);
                WriteDouble(writer, "width", cuboid.Width);
                WriteDouble(writer, "depth", cuboid.Depth);
                WriteDouble(writer, "height", cuboid.Height);
            }
            else
            {
                writer.WriteAttributeString("value", ToText(value));
            }
        }

        /// <summary>
        /// Reads a value from the attributes of the current element (left where it is), or null
        /// where it has none.
        /// </summary>
        internal static object ReadValueAttributes(XmlReader reader, Type type)
        {
            if (type == typeof(MachineObjectReference))
            {
                return reader.GetAttribute("descriptionName") == null ? null : MachineObjectReference.FromAttributes(reader);
            }

            if (type == typeof(Vector))
            {
                return reader.GetAttribute("x") == null ? null : new Vector(ReadDouble(reader, "x"), ReadDouble(reader, "y"), ReadDouble(reader, "z"));
            }

            if (type == typeof(Cuboid))
            {
                return reader.GetAttribute("x") == null
                    ? null
                    : new Cuboid(new Vector(ReadDouble(reader, "x"), ReadDouble(reader, "y"), ReadDouble(reader, "z")), ReadDouble(reader, "width"), ReadDouble(reader, "depth"), ReadDouble(reader, "height"));
            }

            var text = reader.GetAttribute("value");
            return text == null ? null : FromText(type, text);
        }

        internal static string ToText(object value)
        {
            if (value is DateTime)
            {
                return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            }

            if (value is bool)
            {
                return XmlConvert.ToString((bool)value);
            }

            if (value is double)
            {
                return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            }

            if (value is float)
            {
                return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            }

            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        internal static object FromText(Type type, string text)
        {
            if (type == typeof(string))
            {
                return text;
            }

            if (type == typeof(DateTime))
            {
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            }

            if (type == typeof(bool))
            {
                return XmlConvert.ToBoolean(text);
            }

            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static void WriteDouble(XmlWriter writer, string name, double value)
        {
            writer.WriteAttributeString(name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        private static double ReadDouble(XmlReader reader, string name)
        {
            var text = reader.GetAttribute(name);
            return string.IsNullOrEmpty(text) ? 0.0 : XmlConvert.ToDouble(text);
        }

        /// <summary>
        /// Reads the element the reader stands on: its value attributes, or those of a child
        /// element named Value; moves past the element.
        /// </summary>
        internal static object ReadValueElement(XmlReader reader, Type type)
        {
            reader.MoveToContent();
            object value = null;
            if (IsSimple(type) || reader.IsEmptyElement)
            {
                value = ReadValueAttributes(reader, type);
                reader.Skip();
                return value;
            }

            reader.ReadStartElement();
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "Value")
                {
                    value = ReadValueAttributes(reader, type);
                }

                reader.Skip();
            }

            reader.ReadEndElement();
            return value;
        }

        internal static void WriteValueElement(XmlWriter writer, string elementName, Type type, object value)
        {
            writer.WriteStartElement(elementName);
            WriteValueAttributes(writer, type, value);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Writes and reads single parameters.
    /// </summary>
    public class ParameterXmlSerializerApi
    {
        public void WriteXml(XmlWriter writer, IParameter parameter)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            var type = parameter.ParameterDescription != null ? parameter.ParameterDescription.ValueType : parameter.GetType().GetGenericArguments()[0];
            writer.WriteStartElement("Parameter");
            writer.WriteAttributeString("name", parameter.Name);
            writer.WriteAttributeString("type", ParameterKinds.NameOf(type));
            if (ParameterKinds.IsSimple(type))
            {
                ParameterKinds.WriteValueAttributes(writer, type, parameter.Value);
            }
            else if (parameter.Value != null)
            {
                ParameterKinds.WriteValueElement(writer, "Value", type, parameter.Value);
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the parameter element the reader stands on and moves past it. The parameter has no
        /// description yet.
        /// </summary>
        public IParameter ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            reader.MoveToContent();
            var name = reader.GetAttribute("name");
            if (string.IsNullOrEmpty(name))
            {
                throw new XmlException("missing name attribute of a parameter");
            }

            var type = ParameterKinds.TypeOf(reader.GetAttribute("type"));
            var value = ParameterKinds.ReadValueElement(reader, type);
            var parameterType = typeof(Parameter<>).MakeGenericType(type);
            return (IParameter)Activator.CreateInstance(
                parameterType,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                null,
                new[] { name, value },
                CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Writes and reads parameter descriptions.
    /// </summary>
    public static class ParameterDescriptionXmlSerializer
    {
        private const string Suffix = "ParameterDescription";

        public static void WriteXml(XmlWriter writer, IParameterDescription description)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (description == null)
            {
                throw new ArgumentNullException("description");
            }

            var type = description.ValueType;
            writer.WriteStartElement(ParameterKinds.NameOf(type) + Suffix);
            writer.WriteAttributeString("name", description.Name);
            if (description.DisplayName != description.Name)
            {
                writer.WriteAttributeString("displayName", description.DisplayName);
            }

            if (description.HasUnit)
            {
                writer.WriteAttributeString("unit", description.Unit.UnitSymbol);
                writer.WriteAttributeString("precision", XmlConvert.ToString(description.Unit.Precision));
            }

            writer.WriteAttributeString("attributes", XmlConvert.ToString((int)description.Attributes));
            writer.WriteAttributeString("accessLevel", XmlConvert.ToString((int)description.AccessLevel));
            writer.WriteAttributeString("visibility", XmlConvert.ToString((int)description.Visibility));
            writer.WriteAttributeString("sort", XmlConvert.ToString(description.Sort));
            if (description.HasDefault)
            {
                ParameterKinds.WriteValueElement(writer, "Default", type, description.DefaultValue);
            }

            if (description.HasBounds)
            {
                ParameterKinds.WriteValueElement(writer, "Min", type, description.MinValue);
                ParameterKinds.WriteValueElement(writer, "Max", type, description.MaxValue);
            }

            if (description.IncrementValue != null && !Equals(description.IncrementValue, Activator.CreateInstance(type.IsValueType ? type : typeof(object))))
            {
                ParameterKinds.WriteValueElement(writer, "Increment", type, description.IncrementValue);
            }

            var enumeration = description.EnumValues;
            if (enumeration != null)
            {
                foreach (var option in enumeration.EnumValues)
                {
                    writer.WriteStartElement("Option");
                    writer.WriteAttributeString("optionName", enumeration.GetName(option) ?? string.Empty);
                    ParameterKinds.WriteValueAttributes(writer, type, option);
                    writer.WriteEndElement();
                }
            }

            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the description element the reader stands on and moves past it.
        /// </summary>
        public static IParameterDescription ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            reader.MoveToContent();
            var elementName = reader.LocalName;
            if (!elementName.EndsWith(Suffix, StringComparison.Ordinal))
            {
                throw new XmlException("Expected a parameter description, found " + elementName);
            }

            var type = ParameterKinds.TypeOf(elementName.Substring(0, elementName.Length - Suffix.Length));
            var read = typeof(ParameterDescriptionXmlSerializer).GetMethod("Read", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            try
            {
                return (IParameterDescription)read.MakeGenericMethod(type).Invoke(null, new object[] { reader });
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        internal static IParameterDescription Read<T>(XmlReader reader) where T : IComparable<T>, IEquatable<T>
        {
            var factory = new ParameterFactory<T>();
            var name = reader.GetAttribute("name");
            var displayName = reader.GetAttribute("displayName");
            var unit = reader.GetAttribute("unit");
            if (!string.IsNullOrEmpty(unit))
            {
                var precision = reader.GetAttribute("precision");
                factory.Unit = precision == null ? UnitPool.GetUnit(unit) : UnitPool.GetUnit(unit, XmlConvert.ToInt32(precision));
            }

            factory.Attributes = (ParameterAttributes)ReadInt(reader, "attributes");
            factory.AccessLevel = (AccessLevels)ReadInt(reader, "accessLevel");
            factory.Visibility = (VisibilityLevels)ReadInt(reader, "visibility");
            factory.Sort = ReadInt(reader, "sort");

            if (!reader.IsEmptyElement)
            {
                reader.ReadStartElement();
                while (reader.NodeType != XmlNodeType.EndElement)
                {
                    if (reader.NodeType != XmlNodeType.Element)
                    {
                        reader.Skip();
                        continue;
                    }

                    switch (reader.LocalName)
                    {
                        case "Default":
                            factory.HasDefault = true;
                            factory.DefaultValue = ToValue<T>(ParameterKinds.ReadValueElement(reader, typeof(T)));
                            break;
                        case "Min":
                            factory.HasBounds = true;
                            factory.MinValue = ToValue<T>(ParameterKinds.ReadValueElement(reader, typeof(T)));
                            break;
                        case "Max":
                            factory.HasBounds = true;
                            factory.MaxValue = ToValue<T>(ParameterKinds.ReadValueElement(reader, typeof(T)));
                            break;
                        case "Increment":
                            factory.IncrementValue = ToValue<T>(ParameterKinds.ReadValueElement(reader, typeof(T)));
                            break;
                        case "Option":
                            var optionName = reader.GetAttribute("optionName");
                            var option = ToValue<T>(ParameterKinds.ReadValueElement(reader, typeof(T)));
                            if (factory.Enumeration == null)
                            {
                                factory.Enumeration = new Enumeration<T>();
                            }

                            factory.Enumeration.AddOption(option, optionName ?? Convert.ToString(option, CultureInfo.InvariantCulture));
                            break;
                        default:
                            reader.Skip();
                            break;
                    }
                }

                reader.ReadEndElement();
            }
            else
            {
                reader.Read();
            }

            return factory.Create(name, displayName);
        }

        private static T ToValue<T>(object value)
        {
            return value == null ? default(T) : (T)value;
        }

        private static int ReadInt(XmlReader reader, string name)
        {
            var text = reader.GetAttribute(name);
            return string.IsNullOrEmpty(text) ? 0 : XmlConvert.ToInt32(text);
        }
    }

    /// <summary>
    /// Writes and reads single values (for example the arguments of an error message).
    /// </summary>
    public static class ParameterValueXmlSerializer
    {
        public static void WriteXml(XmlWriter writer, Type type, object value)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            if (type == typeof(Quantity) || type.IsEnum)
            {
                type = typeof(string);
                value = value.ToString();
            }

            writer.WriteStartElement("Value");
            writer.WriteAttributeString("type", ParameterKinds.NameOf(type));
            ParameterKinds.WriteValueAttributes(writer, type, value);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the value element the reader stands on and moves past it.
        /// </summary>
        public static object ReadXml(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            reader.MoveToContent();
            var type = ParameterKinds.TypeOf(reader.GetAttribute("type"));
            var value = ParameterKinds.ReadValueAttributes(reader, type);
            reader.Skip();
            return value;
        }
    }
}
