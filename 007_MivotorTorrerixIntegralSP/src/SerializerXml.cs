/*
 * Converts objects to and from XML text with XmlSerializer, keeping one serializer per type full
 * name. The cache is shared by all callers and guarded by a lock.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Mivotor.Torrerix.IntegralSP
{
    public static class SerializerXml
    {
        private static readonly Dictionary<String, XmlSerializer> m_Serializers = new Dictionary<string, XmlSerializer>();
        private static readonly Object m_SerializersLock = new object();

        private static XmlSerializer GetSerializer(Type type)
        {
            XmlSerializer ser;
            lock (m_SerializersLock)
            {
                // Creating the serializer also happens inside the lock, so concurrent first calls
                // for a type create it once.
                if (!m_Serializers.TryGetValue(type.FullName, out ser))
                {
                    ser = new XmlSerializer(type);
                    m_Serializers[type.FullName] = ser;
                }
            }
            return ser;
        }

        public static String Serialize(Object obj)
        {
            // A null object gives an empty string, not XML.
            if (null == obj)
                return string.Empty;
            // Uses the runtime type, so members declared by derived types are written too.
            var ser = GetSerializer(obj.GetType());
            using (var textWriter = new StringWriter())
            {
                ser.Serialize(textWriter, obj);
                return textWriter.ToString();
            }
        }

        public static T Deserialize<T>(string xmlText)
        {
            // The cache key is typeof(T). The XML root must match what XmlSerializer expects for
            // T.
            var ser = GetSerializer(typeof(T));
            using (var textReader = new StringReader(xmlText))
            {
                return (T)ser.Deserialize(textReader);
            }
        }
    }
}
