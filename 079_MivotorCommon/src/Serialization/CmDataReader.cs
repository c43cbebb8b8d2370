using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace Mivotor.Common.Serialization
{
    /// <summary>A CmData document that cannot be read into the requested object.</summary>
    [Serializable]
    public class CmSerializationException : Exception
    {
        public CmSerializationException(string message) : base(message)
        {
        }

        public CmSerializationException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Reads objects from a CmData XML document. An object is an element named by its id; each
    /// child element sets the public property of the same name, from its text for numbers,
    /// enumeration names, booleans and strings (invariant culture), or member by member for an
    /// object-valued property. An object element may name its type in a Type attribute, which
    /// must then be a known type:
    /// <code>
    /// &lt;CmData&gt;
    ///   &lt;MassAnalyzerParameters Type="MassAnalyzerParameters"&gt;
    ///     &lt;MassAnalyzerTask&gt;ControlTarget&lt;/MassAnalyzerTask&gt;
    ///     &lt;RawFileInfo&gt;&lt;MsNoise&gt;200&lt;/MsNoise&gt;&lt;/RawFileInfo&gt;
    ///   &lt;/MassAnalyzerParameters&gt;
    /// &lt;/CmData&gt;
    /// </code>
    /// </summary>
    public class CmDataReader
    {
        public CmDataReader(XmlDocument document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            Source = new CmDataSource(document);
        }

        public CmDataSource Source { get; private set; }
    }

    /// <summary>The objects of a CmData document, read by id.</summary>
    public partial class CmDataSource
    {
        private readonly XmlDocument _document;
        private readonly Dictionary<string, Type> _knownTypes = new Dictionary<string, Type>();

        internal CmDataSource(XmlDocument document)
        {
            _document = document;
        }

        /// <summary>Lets objects in the document name this type (by its simple or full name).</summary>
        public void RegisterKnownObject(Type type)
        {
            _knownTypes[type.Name] = type;
            _knownTypes[type.FullName] = type;
        }

        /// <summary>
        /// Reads the object with the given id into target and returns it (a new instance when the
        /// element names another known type). A missing element returns target unchanged, or
        /// throws when required.
        /// </summary>
        public T ReadObject<T>(string id, T target, bool required)
        {
            XmlElement element = _document.DocumentElement == null ? null
                : _document.DocumentElement.LocalName == id ? _document.DocumentElement
                : _document.DocumentElement.GetElementsByTagName(id).OfType<XmlElement>().FirstOrDefault();
            if (element == null)
            {
                if (required)
                {
                    throw new CmSerializationException("The document holds no object '" + id + "'");
                }
                return target;
            }

            object result = target;
            string typeName = element.GetAttribute("Type");
            if (typeName.Length > 0)
            {
                Type type;
                if (!_knownTypes.TryGetValue(typeName, out type))
                {
                    throw new CmSerializationException("Object '" + id + "' is of the unknown type '" + typeName + "'");
                }
                if (!typeof(T).IsAssignableFrom(type))
                {
                    throw new CmSerializationException("Object '" + id + "' of type " + typeName + " is not a " + typeof(T).Name);
                }
                if (result == null || result.GetType() != type)
                {
                    result = Activator.CreateInstance(type);
                }
            }
            if (result == null)
            {
                result = Activator.CreateInstance<T>();
            }
            Fill(result, element);
            return (T)result;
        }

        private static void Fill(object target, XmlElement element)
        {
            foreach (XmlElement child in element.ChildNodes.OfType<XmlElement>())
            {
                PropertyInfo property = target.GetType().GetProperty(child.LocalName, BindingFlags.Public | BindingFlags.Instance);
                if (property == null)
                {
                    throw new CmSerializationException(target.GetType().Name + " has no member '" + child.LocalName + "'");
                }
                Type type = property.PropertyType;
                if (type == typeof(string) || type.IsPrimitive || type.IsEnum || type == typeof(decimal) || type == typeof(DateTime))
                {
                    if (!property.CanWrite)
                    {
                        throw new CmSerializationException(target.GetType().Name + "." + property.Name + " cannot be set");
                    }
                    try
                    {
                        property.SetValue(target, TypeDescriptor.GetConverter(type).ConvertFromInvariantString(child.InnerText.Trim()), null);
                    }
                    catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is NotSupportedException)
                    {
                        throw new CmSerializationException("'" + child.InnerText + "' is not a value of " + target.GetType().Name + "." + property.Name, ex);
                    }
                }
                else
                {
                    object value = property.GetValue(target, null);
                    if (value == null)
                    {
                        value = Activator.CreateInstance(type);
                        property.SetValue(target, value, null);
                    }
                    Fill(value, child);
                }
            }
        }
    }
}
