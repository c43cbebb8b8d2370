using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Mivotor.Common.Serialization
{
    public partial class CmDataSource
    {
        /// <summary>
        /// Reads the required object with the given id as a new <typeparamref name="T"/> (a known type of this
        /// document from now on).
        /// </summary>
        /// <exception cref="CmSerializationException">The document holds no such object, or it can't be read.</exception>
        public T ReadKnownObject<T>(string id)
        {
            RegisterKnownObject(typeof(T));
            return ReadObject(id, default(T), true);
        }
    }

    /// <summary>
    /// Writes objects into a new CmData document (<see cref="XmlDocument"/>) the way <see cref="CmDataReader"/>
    /// reads them back.
    /// </summary>
    public class CmDataWriter
    {
        public CmDataWriter()
        {
            XmlDocument = new XmlDocument();
            XmlDocument.AppendChild(XmlDocument.CreateElement("CmData"));
            Target = new CmDataTarget(XmlDocument);
        }

        public XmlDocument XmlDocument { get; private set; }

        public CmDataTarget Target { get; private set; }
    }

    /// <summary>The objects of a CmData document being written, by id.</summary>
    public class CmDataTarget
    {
        private readonly XmlDocument _document;

        internal CmDataTarget(XmlDocument document)
        {
            _document = document;
        }

        /// <summary>
        /// Writes <paramref name="value"/> as the object with the given id: an element named by the id, with its
        /// type, and a child element for each public property that can be read and set: a value as text, an object
        /// of a class the reader can create (one with a parameterless constructor) member by member.
        /// </summary>
        /// <exception cref="CmSerializationException">The value is null or a member can't be written.</exception>
        public void WriteObject(string id, object value)
        {
            if (value == null)
            {
                throw new CmSerializationException("Object '" + id + "' is null");
            }
            XmlElement element = _document.CreateElement(id);
            element.SetAttribute("Type", value.GetType().Name);
            Write(value, element);
            _document.DocumentElement.AppendChild(element);
        }

        private void Write(object value, XmlElement element)
        {
            foreach (PropertyInfo property in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                         .Where(property => property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0
                                            && (IsValue(property.PropertyType) || (property.PropertyType.IsClass && property.PropertyType.GetConstructor(Type.EmptyTypes) != null))))
            {
                object member;
                try
                {
                    member = property.GetValue(value, null);
                }
                catch (TargetInvocationException ex)
                {
                    throw new CmSerializationException(value.GetType().Name + "." + property.Name + " cannot be read", ex.InnerException);
                }
                if (member == null)
                {
                    continue;
                }
                XmlElement child = _document.CreateElement(property.Name);
                Type type = property.PropertyType;
                if (IsValue(type))
                {
                    child.InnerText = TypeDescriptor.GetConverter(type).ConvertToInvariantString(member);
                }
                else
                {
                    Write(member, child);
                }
                element.AppendChild(child);
            }
        }

        private static bool IsValue(Type type)
        {
            return type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(decimal) || type == typeof(DateTime);
        }
    }
}
