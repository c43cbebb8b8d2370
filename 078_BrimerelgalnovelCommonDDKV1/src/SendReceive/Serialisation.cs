/*
 * XML round-tripping with XmlSerializer: SerializeObject writes an object by its runtime type to a
 * string, and DeserializeObject reads a string back as a given type.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Brimerel.galnovel.CommonDDK.V1.SendReceive
{
	public static class Serialisation
	{
		public static T DeserializeObject<T>(string toDeserialise)
		{
			return (T)DeserializeObject(toDeserialise, typeof(T));
		}

		public static object DeserializeObject(string toDeserialise, System.Type expectedType)
		{
			var serializer = new XmlSerializer(expectedType);
			// The reader forbids DTDs and resolves no external entities, so documents with a
			// DOCTYPE throw instead of being expanded.
			using (var textReader = new StringReader(toDeserialise))
			using (var xmlReader = XmlReader.Create(textReader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
			{
				// Text that does not match the expected type makes Deserialize throw
				// InvalidOperationException.
				return serializer.Deserialize(xmlReader);
			}
		}

		public static string SerializeObject(object toSerialize, bool addNamespaces = true)
		{
			// The runtime type is used, so a derived object serialises with its own members; a
			// null argument throws here.
			var serializer = new XmlSerializer(toSerialize.GetType());
			using (var textWriter = new StringWriter())
			{
				if (addNamespaces)
				{
					serializer.Serialize(textWriter, toSerialize);
				}
				else
				{
					// An empty namespace set drops the default xsi and xsd declarations from the
					// root element.
					var emptyNs = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
					serializer.Serialize(textWriter, toSerialize, emptyNs);
				}
				return textWriter.ToString();
			}
		}

	}
}
