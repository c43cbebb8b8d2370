/*
 * Converts objects to and from XML strings with XmlSerializer. One serializer per type full name
 * is kept in a static dictionary guarded by a lock, so each type's serializer is built once and is
 * reused by Serialize and Deserialize on any thread.
 */
namespace Mivotor.Torrerix.IntegralSS
{
    public static class SerializerXml
    {
        private static readonly System.Collections.Generic.Dictionary<string, System.Xml.Serialization.XmlSerializer> m_Serializers = new System.Collections.Generic.Dictionary<string, System.Xml.Serialization.XmlSerializer>();
        private static readonly object m_SerializersLock = new object();

        private static System.Xml.Serialization.XmlSerializer GetSerializer(System.Type type)
        {
            System.Xml.Serialization.XmlSerializer serializer;
            lock (SerializerXml.m_SerializersLock)
            {
                // Lookup and insert happen under the same lock, so concurrent first calls for one
                // type create only one serializer.
                if (!SerializerXml.m_Serializers.TryGetValue(type.FullName, out serializer))
                {
                    serializer = new System.Xml.Serialization.XmlSerializer(type);
                    SerializerXml.m_Serializers[type.FullName] = serializer;
                }
            }
            return serializer;
        }

        public static string Serialize(object obj)
        {
            // A null object yields an empty string instead of XML.
            if (obj == null)
                return string.Empty;
            System.Xml.Serialization.XmlSerializer serializer = SerializerXml.GetSerializer(obj.GetType());
            string text;
            using (System.IO.StringWriter string_Writer = new System.IO.StringWriter())
            {
                serializer.Serialize(string_Writer, obj);
                text = string_Writer.ToString();
            }
            return text;
        }

        /// <summary>
        /// The serializer is chosen from T, not from the XML content, so the text must describe the
        /// root element that T's serializer expects.
        /// </summary>
        public static T Deserialize<T>(string xmlText)
        {
            System.Xml.Serialization.XmlSerializer serializer = SerializerXml.GetSerializer(typeof(T));
            object obj;
            using (System.IO.StringReader string_Reader = new System.IO.StringReader(xmlText))
            {
                obj = serializer.Deserialize(string_Reader);
            }
            return (T)obj;
        }
    }
}
