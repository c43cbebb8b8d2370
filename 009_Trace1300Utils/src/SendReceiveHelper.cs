/*
 * Thin wrapper turning SendReceiveRequest objects into XML and back; empty or null input
 * deserializes to a request with Success false instead of throwing.
 */
namespace Trace1300Utils
{
    public class SendReceiveHelper
    {
        public SendReceiveRequest Deserialize(string xml)
        {
            return string.IsNullOrEmpty(xml) ? new SendReceiveRequest { Success = false } : XmlSerializerDeserializer.Deserialize<SendReceiveRequest>(xml);
        }

        public string Serialize(SendReceiveRequest request)
        {
            return XmlSerializerDeserializer.Serialize(request);
        }
    }
}
