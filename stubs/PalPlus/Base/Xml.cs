// Stand-in for the XML constants and helpers of the robot vendor's base library (not available
// here). Written from their callers in part 013: the API's XML namespaces and type names, the
// version of its XML files, serializers by type, and the schemas the API's IXmlSerializable types
// name in their schema providers (each type there is open: any content, any attributes).
namespace Telbezo.Palplus.Base
{
    using System;
    using System.Collections.Generic;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    public static class ApiConstants
    {
        public const string XmlNamespace = XmlSerialization.PalPlusApiNamespace;
    }

    public static class ApiBaseConstants
    {
        public const string XmlNamespace = XmlSerialization.PalPlusApiBaseNamespace;
    }

    public static class ApiNameSpaces
    {
        /// <summary>
        /// The namespace of an offline machine configuration file.
        /// </summary>
        public const string XmlConfigSchemaV1 = XmlSerialization.PalPlusApiNamespace;
    }

    public static class XmlSerialization
    {
        public const string PalPlusApiNamespace = "http://telbezo.ch/pal3/api/v1/";
        public const string PalPlusApiNsV1 = PalPlusApiNamespace;
        public const string PalPlusApiBaseNamespace = "http://telbezo.ch/pal3/base/v1/";
        public const string PalPlusApiBaseNsV1 = PalPlusApiBaseNamespace;
        public const string XmlSchemaInstance = "http://www.w3.org/2001/XMLSchema-instance";

        public const string MachineObjectDescriptionType = "MachineObjectDescriptionType";
        public const string MachineObjectEventArgsType = "MachineObjectEventArgsType";
        public const string MachineObjectTreeType = "MachineObjectTreeType";
        public const string StatusSubscriptionType = "StatusSubscriptionType";
        public const string StatusType = "StatusType";

        private static readonly string[] ApiTypes =
        {
            "MachineObjectType", "MachineObjectDescriptionType", "MachineObjectEventArgsType", "MachineObjectTreeType",
            "ActivityType", "ActivityDescriptionType", "ActivityResultType", "CapabilityDescriptionType",
            "StatusType", "StatusSubscriptionType", "SystemSettingsType", "SystemInformationType", "PalBusDeviceType",
            "BackupArchiveType", "InaccessibleSpaceType", "ValveDriveConfigurationType", "EventMessageType",
        };

        private static readonly Dictionary<Type, XmlSerializer> Serializers = new Dictionary<Type, XmlSerializer>();
        private static readonly Lazy<XmlSchema> ApiSchema = new Lazy<XmlSchema>(() => CreateSchema(PalPlusApiNamespace, ApiTypes));
        private static readonly Lazy<XmlSchema> BaseSchema = new Lazy<XmlSchema>(() => CreateSchema(PalPlusApiBaseNamespace, new string[0]));

        /// <summary>
        /// The version of the API's XML files (templates).
        /// </summary>
        public static Version Version
        {
            get { return new Version(1, 0); }
        }

        public static XmlSchema PalPlusApiSchema
        {
            get { return ApiSchema.Value; }
        }

        public static XmlSchema PalPlusApiBaseSchema
        {
            get { return BaseSchema.Value; }
        }

        public static XmlSerializer GetXmlSerializer<T>()
        {
            return GetXmlSerializer(typeof(T));
        }

        public static XmlSerializer GetXmlSerializer(Type type)
        {
            lock (Serializers)
            {
                XmlSerializer serializer;
                if (!Serializers.TryGetValue(type, out serializer))
                {
                    serializer = new XmlSerializer(type);
                    Serializers.Add(type, serializer);
                }

                return serializer;
            }
        }

        private static XmlSchema CreateSchema(string targetNamespace, IEnumerable<string> typeNames)
        {
            var schema = new XmlSchema { TargetNamespace = targetNamespace, ElementFormDefault = XmlSchemaForm.Qualified };
            foreach (var name in typeNames)
            {
                var any = new XmlSchemaAny { MinOccurs = 0, MaxOccursString = "unbounded", ProcessContents = XmlSchemaContentProcessing.Lax };
                var sequence = new XmlSchemaSequence();
                sequence.Items.Add(any);
                schema.Items.Add(new XmlSchemaComplexType
                {
                    Name = name,
                    Particle = sequence,
                    AnyAttribute = new XmlSchemaAnyAttribute { ProcessContents = XmlSchemaContentProcessing.Lax },
                });
            }

            return schema;
        }
    }
}
