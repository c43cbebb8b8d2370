/*
 * Turns configuration objects into XML strings and back, and declares the enums used for
 * connection state, request kinds and error codes. Both Deserialize overloads build an
 * XmlSerializer for TConfig and read through an XmlReader from CreateSafeReaderSettings, and the
 * one-argument Serialize passes straight to the two-argument one.
 */
namespace Trace1300Utils
{
    #region include

    using GcUtils;
    using GcUtils.ConfigurationHelper;
    using System.IO;
    using System.Net.Sockets;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    #endregion

    #region XmlSerializerDeserializer

    public static class XmlSerializerDeserializer
    {
        /// <summary>
        /// DTD processing is prohibited, so input that carries a document type definition makes
        /// reading throw instead of being expanded; with a null resolver, no external resources are
        /// fetched.
        /// </summary>
        private static XmlReaderSettings CreateSafeReaderSettings()
        {
            XmlReaderSettings readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            return readerSettings;
        }

        public static TConfig Deserialize<TConfig>(Stream stream) where TConfig : class
        {
            // The serializer is built for TConfig, so the XML's root element has to match that
            // type.
            XmlSerializer serializer = new XmlSerializer(typeof(TConfig));
            using (XmlReader reader = XmlReader.Create(stream, CreateSafeReaderSettings()))
            {
                return serializer.Deserialize(reader) as TConfig;
            }
        }

        public static TConfig Deserialize<TConfig>(string input) where TConfig : class
        {
            XmlSerializer serializer = new XmlSerializer(typeof(TConfig));
            using (TextReader textReader = new StringReader(input))
            using (XmlReader reader = XmlReader.Create(textReader, CreateSafeReaderSettings()))
            {
                return serializer.Deserialize(reader) as TConfig;
            }
        }

        public static string Serialize<TConfig>(TConfig config) where TConfig : class
        {
            return Serialize(config, false);
        }

        public static string Serialize<TConfig>(TConfig config, bool omitXmlDeclaration) where TConfig : class
        {
            XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
            XmlSerializer serializer = new XmlSerializer(typeof(TConfig));
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            StringBuilder builder = new StringBuilder();
            // Mapping the empty prefix to the empty namespace stops the xsi and xsd namespace
            // declarations from being written on the root element.
            namespaces.Add(string.Empty, string.Empty);
            // Without indentation the XML comes out on a single line with no added whitespace.
            settings.Indent = false;
            XmlWriter writer = XmlWriter.Create(builder, settings);
            serializer.Serialize(writer, config, namespaces);
            return builder.ToString();
        }
    }

    #endregion

    #region AnalyzerCommunicationProtocol Enums

    /// <summary>
    /// Each value is numbered explicitly, so reordering members does not change the stored or sent
    /// numbers.
    /// </summary>
    public enum ConnectionStatus
    {
        Unknown = 0,
        Disconnected = 1,
        Connected = 2,
        CommunicationIssue = 3
    };

    public enum SendReceiveRequestType
    {
        GetDemoFiles = 0,
        LanTest = 1,
        GetConfiguration = 2,
        SendConfigurataion = 3
    }

    public enum ErrorCode
    {
        None = 0,
        AnsycResponse = 1,
        RequestTooLong = 2,
        GcNotConnected = 3,
        InternalError = 4,
        ExceptionOccurred = 5,
        FailedToDeserializeRequest = 6,
        GcCommunicationIssue = 7,
    }
    #endregion
}
