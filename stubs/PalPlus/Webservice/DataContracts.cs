// Stand-in for the data contracts of the vendor's generated web-service reference (the rest of
// PalPlusWebservice/Reference.cs, absent here). Written from their callers in part 013 (the SOAP
// client, DataObjectFactory, XmlObjectFactory, the event and status receivers, the router):
// lower-case members are XML attributes, capitalised ones elements, as the generator makes them.
// Compiled into Telbezo.Palplus.PalPlusApi (013), whose contract and enums use them.
namespace Telbezo.Palplus.PalPlusApi.PalPlusWebservice {
    using System.Xml.Serialization;

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ReferenceType {
        [XmlAttribute]
        public string descriptionName;
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string objectId;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class Vector {
        [XmlAttribute]
        public double x;
        [XmlAttribute]
        public double y;
        [XmlAttribute]
        public double z;
        [XmlAttribute]
        public string unit;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class Cuboid {
        [XmlAttribute]
        public double x;
        [XmlAttribute]
        public double y;
        [XmlAttribute]
        public double z;
        [XmlAttribute]
        public double width;
        [XmlAttribute]
        public double depth;
        [XmlAttribute]
        public double height;
        [XmlAttribute]
        public string unit;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class UnitType {
        [XmlAttribute]
        public string symbol;
        [XmlAttribute]
        public int precision;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class QuantityType {
        [XmlAttribute]
        public double Value;
        [XmlAttribute]
        public string displayUnit;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class VectorType {
        [XmlElement]
        public Vector Value;
        [XmlAttribute]
        public string displayUnit;
        [XmlAttribute]
        public string displayUnitX;
        [XmlAttribute]
        public string displayUnitY;
        [XmlAttribute]
        public string displayUnitZ;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    [XmlInclude(typeof(IntParameterType))]
    [XmlInclude(typeof(FloatParameterType))]
    [XmlInclude(typeof(DoubleParameterType))]
    [XmlInclude(typeof(BooleanParameterType))]
    [XmlInclude(typeof(StringParameterType))]
    [XmlInclude(typeof(DateTimeParameterType))]
    [XmlInclude(typeof(ReferenceParameterType))]
    [XmlInclude(typeof(PositionParameterType))]
    [XmlInclude(typeof(CuboidParameterType))]
    public partial class ParameterType {
        [XmlAttribute]
        public string name;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class IntParameterType : ParameterType {
        [XmlAttribute]
        public int value;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class FloatParameterType : ParameterType {
        [XmlAttribute]
        public float value;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class DoubleParameterType : ParameterType {
        [XmlAttribute]
        public double value;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class BooleanParameterType : ParameterType {
        [XmlAttribute]
        public bool value;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class StringParameterType : ParameterType {
        [XmlAttribute]
        public string value;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class DateTimeParameterType : ParameterType {
        [XmlAttribute]
        public System.DateTime value;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ReferenceParameterType : ParameterType {
        [XmlElement]
        public ReferenceType Reference;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class PositionParameterType : ParameterType {
        [XmlElement]
        public Vector Vector;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class CuboidParameterType : ParameterType {
        [XmlElement]
        public Cuboid Cuboid;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    [XmlInclude(typeof(IntParameterDescriptionType))]
    [XmlInclude(typeof(FloatParameterDescriptionType))]
    [XmlInclude(typeof(DoubleParameterDescriptionType))]
    [XmlInclude(typeof(BooleanParameterDescriptionType))]
    [XmlInclude(typeof(StringParameterDescriptionType))]
    [XmlInclude(typeof(DateTimeParameterDescriptionType))]
    [XmlInclude(typeof(ReferenceParameterDescriptionType))]
    [XmlInclude(typeof(PositionParameterDescriptionType))]
    [XmlInclude(typeof(CuboidParameterDescriptionType))]
    public partial class ParameterDescriptionType {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string displayName;
        [XmlAttribute]
        public bool hasDefault;
        [XmlAttribute]
        public bool hasBounds;
        [XmlAttribute]
        public int attributes;
        [XmlAttribute]
        public int accessLevel;
        [XmlAttribute]
        public int visibility;
        [XmlAttribute]
        public int sort;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class IntOptionType {
        [XmlAttribute]
        public int value;
        [XmlAttribute]
        public string name;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class IntParameterDescriptionType : ParameterDescriptionType {
        [XmlAttribute]
        public int defaultValue;
        [XmlAttribute]
        public int minValue;
        [XmlAttribute]
        public int maxValue;
        [XmlAttribute]
        public int incrementValue;
        [XmlElement]
        public UnitType Unit;
        [XmlArray][XmlArrayItem("Option")]
        public IntOptionType[] Enumeration;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class FloatOptionType {
        [XmlAttribute]
        public float value;
        [XmlAttribute]
        public string name;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class FloatParameterDescriptionType : ParameterDescriptionType {
        [XmlAttribute]
        public float defaultValue;
        [XmlAttribute]
        public float minValue;
        [XmlAttribute]
        public float maxValue;
        [XmlAttribute]
        public float incrementValue;
        [XmlElement]
        public UnitType Unit;
        [XmlArray][XmlArrayItem("Option")]
        public FloatOptionType[] Enumeration;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class DoubleOptionType {
        [XmlAttribute]
        public double value;
        [XmlAttribute]
        public string name;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class DoubleParameterDescriptionType : ParameterDescriptionType {
        [XmlAttribute]
        public double defaultValue;
        [XmlAttribute]
        public double minValue;
        [XmlAttribute]
        public double maxValue;
        [XmlAttribute]
        public double incrementValue;
        [XmlElement]
        public UnitType Unit;
        [XmlArray][XmlArrayItem("Option")]
        public DoubleOptionType[] Enumeration;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class DateTimeOptionType {
        [XmlAttribute]
        public System.DateTime value;
        [XmlAttribute]
        public string name;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class DateTimeParameterDescriptionType : ParameterDescriptionType {
        [XmlAttribute]
        public System.DateTime defaultValue;
        [XmlAttribute]
        public System.DateTime minValue;
        [XmlAttribute]
        public System.DateTime maxValue;
        [XmlAttribute]
        public System.DateTime incrementValue;
        [XmlArray][XmlArrayItem("Option")]
        public DateTimeOptionType[] Enumeration;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class BooleanOptionType {
        [XmlAttribute]
        public bool value;
        [XmlAttribute]
        public string name;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class BooleanParameterDescriptionType : ParameterDescriptionType {
        [XmlAttribute]
        public bool defaultValue;
        [XmlArray][XmlArrayItem("Option")]
        public BooleanOptionType[] Enumeration;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class StringOptionType {
        [XmlAttribute]
        public string value;
        [XmlAttribute]
        public string name;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class StringEnumerationType {
        [XmlArray][XmlArrayItem("StringOptionType")]
        public StringOptionType[] Option;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class StringParameterDescriptionType : ParameterDescriptionType {
        [XmlAttribute]
        public string defaultValue;
        [XmlElement]
        public StringEnumerationType Enumeration;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ReferenceOptionType {
        [XmlElement]
        public ReferenceType Reference;
        [XmlAttribute]
        public string name;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ReferenceEnumerationType {
        [XmlArray][XmlArrayItem("ReferenceOptionType")]
        public ReferenceOptionType[] Option;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ReferenceParameterDescriptionType : ParameterDescriptionType {
        [XmlAttribute]
        public int defaultValueIndex;
        [XmlElement]
        public ReferenceEnumerationType Enumeration;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class PositionParameterDescriptionType : ParameterDescriptionType {
        [XmlElement]
        public Vector DefaultValue;
        [XmlElement]
        public Vector MinValue;
        [XmlElement]
        public Vector MaxValue;
        [XmlElement]
        public Vector IncrementValue;
        [XmlElement]
        public UnitType Unit;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class CuboidParameterDescriptionType : ParameterDescriptionType {
        [XmlElement]
        public Cuboid DefaultValue;
        [XmlElement]
        public Cuboid MinValue;
        [XmlElement]
        public Cuboid MaxValue;
        [XmlElement]
        public Cuboid IncrementValue;
        [XmlElement]
        public UnitType Unit;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class MachineObjectTypeParameters {
        [XmlElement("IntParameter", typeof(IntParameterType))]
        [XmlElement("FloatParameter", typeof(FloatParameterType))]
        [XmlElement("DoubleParameter", typeof(DoubleParameterType))]
        [XmlElement("BooleanParameter", typeof(BooleanParameterType))]
        [XmlElement("StringParameter", typeof(StringParameterType))]
        [XmlElement("DateTimeParameter", typeof(DateTimeParameterType))]
        [XmlElement("ReferenceParameter", typeof(ReferenceParameterType))]
        [XmlElement("PositionParameter", typeof(PositionParameterType))]
        [XmlElement("CuboidParameter", typeof(CuboidParameterType))]
        public ParameterType[] Items;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ActivityTypeParameters {
        [XmlElement("IntParameter", typeof(IntParameterType))]
        [XmlElement("FloatParameter", typeof(FloatParameterType))]
        [XmlElement("DoubleParameter", typeof(DoubleParameterType))]
        [XmlElement("BooleanParameter", typeof(BooleanParameterType))]
        [XmlElement("StringParameter", typeof(StringParameterType))]
        [XmlElement("DateTimeParameter", typeof(DateTimeParameterType))]
        [XmlElement("ReferenceParameter", typeof(ReferenceParameterType))]
        [XmlElement("PositionParameter", typeof(PositionParameterType))]
        [XmlElement("CuboidParameter", typeof(CuboidParameterType))]
        public ParameterType[] Items;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ParameterDescriptionsType {
        [XmlElement("IntParameterDescription", typeof(IntParameterDescriptionType))]
        [XmlElement("FloatParameterDescription", typeof(FloatParameterDescriptionType))]
        [XmlElement("DoubleParameterDescription", typeof(DoubleParameterDescriptionType))]
        [XmlElement("BooleanParameterDescription", typeof(BooleanParameterDescriptionType))]
        [XmlElement("StringParameterDescription", typeof(StringParameterDescriptionType))]
        [XmlElement("DateTimeParameterDescription", typeof(DateTimeParameterDescriptionType))]
        [XmlElement("ReferenceParameterDescription", typeof(ReferenceParameterDescriptionType))]
        [XmlElement("PositionParameterDescription", typeof(PositionParameterDescriptionType))]
        [XmlElement("CuboidParameterDescription", typeof(CuboidParameterDescriptionType))]
        public ParameterDescriptionType[] Items;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class MachineObjectTypeParent {
        [XmlElement]
        public ReferenceType Reference;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class MachineObjectType {
        [XmlElement]
        public MachineObjectTypeParent Parent;
        [XmlElement]
        public MachineObjectTypeParameters Parameters;
        [XmlArray][XmlArrayItem("Reference")]
        public ReferenceType[] Children;
        [XmlArray][XmlArrayItem("Vector")]
        public Vector[] TeachPoints;
        [XmlArray][XmlArrayItem("Vector")]
        public Vector[] TeachPointsRightHead;
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string descriptionName;
        [XmlAttribute]
        public string objectId;
        [XmlAttribute]
        public bool hasError;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ActivityType {
        [XmlElement]
        public ActivityTypeParameters Parameters;
        [XmlAttribute]
        public string activityName;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ActivityResultTypeRuntimeErrorArgs {
        [XmlElement("String", typeof(string))]
        [XmlElement("Int", typeof(int))]
        [XmlElement("Double", typeof(double))]
        [XmlElement("Bool", typeof(bool))]
        [XmlElement("QuantityType", typeof(QuantityType))]
        [XmlElement("VectorType", typeof(VectorType))]
        public object[] Items;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ActivityResultTypeRuntimeError {
        [XmlElement]
        public ActivityResultTypeRuntimeErrorArgs Args;
        [XmlAttribute]
        public string message;
        [XmlAttribute]
        public string key;
        [XmlAttribute]
        public string reason;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ActivityResultType {
        [XmlElement]
        public ActivityTypeParameters Parameters;
        [XmlElement]
        public ActivityResultTypeRuntimeError RuntimeError;
        [XmlAttribute]
        public string activityName;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class CapabilityType {
        [XmlAttribute]
        public string name;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ActivityDescriptionType {
        [XmlElement]
        public ParameterDescriptionsType ParameterDescriptions;
        [XmlArray][XmlArrayItem("Capability")]
        public CapabilityType[] Capabilities;
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public int accessLevel;
        [XmlAttribute]
        public int visibility;
        [XmlAttribute]
        public int characteristics;
        [XmlAttribute]
        public string @namespace;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class MachineObjectDescriptionType {
        [XmlElement]
        public ParameterDescriptionsType ParameterDescriptions;
        [XmlArray][XmlArrayItem("Capability")]
        public CapabilityType[] Capabilities;
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public int accessLevel;
        [XmlAttribute]
        public int visibility;
        [XmlAttribute]
        public string category;
        [XmlAttribute]
        public string @namespace;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class CapabilityDescriptionType {
        [XmlElement]
        public ParameterDescriptionsType ParameterDescriptions;
        [XmlArray][XmlArrayItem("Capability")]
        public string[] InheritsFrom;
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public int visibility;
        [XmlAttribute]
        public string @namespace;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class MachineObjectTreeType {
        [XmlElement]
        public MachineObjectTreeType[] MachineObjectTree;
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string description;
        [XmlAttribute]
        public string objectId;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class AsyncActivityExecutionDataType {
        [XmlElement]
        public ActivityType[] Activity;
        [XmlAttribute]
        public string clientId;
        [XmlAttribute]
        public int resource;
        [XmlAttribute]
        public uint sessionId;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class BackupArchiveType {
        [XmlAttribute]
        public BackupArchiveTypeBackupType backupType;
        [XmlAttribute]
        public string comment;
        [XmlAttribute]
        public System.DateTime created;
        [XmlAttribute]
        public string filename;
        [XmlAttribute]
        public string version;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class DataVersionType {
        [XmlAttribute]
        public string activities;
        [XmlAttribute]
        public string machineObjects;
        [XmlAttribute]
        public string runtimeId;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class PalBusDeviceType {
        [XmlAttribute]
        public uint firmwareVersion;
        [XmlAttribute]
        public uint hardwareRevision;
        [XmlAttribute]
        public string hardwareType;
        [XmlAttribute]
        public string machineObject;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class DeviceDataWithIdendtification {
        [XmlElement]
        public PalBusDeviceType PalBusDevice;
        [XmlArray][XmlArrayItem("Item")]
        public string[] Identification;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class EventMessageTypeDetail {
        [XmlElement("ActivityEventArgsType", typeof(ActivityEventArgsType))]
        [XmlElement("MachineObjectEventArgsType", typeof(MachineObjectEventArgsType))]
        [XmlElement("StatusMessageEventArgsType", typeof(StatusMessageEventArgsType))]
        [XmlElement("NotificationEventArgsType", typeof(NotificationEventArgsType))]
        [XmlElement("StateDescriptionEventArgsType", typeof(StateDescriptionEventArgsType))]
        public object Args;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class EventMessageType {
        [XmlElement]
        public EventMessageTypeDetail Detail;
        [XmlAttribute]
        public long id;
        [XmlAttribute]
        public string type;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class InaccessibleSpaceType {
        [XmlElement]
        public Vector Origin;
        [XmlElement]
        public Vector Extents;
        [XmlAttribute]
        public string owner;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class StateDescriptionTypeActivityExecutorState {
        [XmlAttribute]
        public StateDescriptionTypeActivityExecutorStateState state;
        [XmlAttribute]
        public string resourceName;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class StateDescriptionType {
        [XmlArray][XmlArrayItem("ActivityExecutorState")]
        public StateDescriptionTypeActivityExecutorState[] ActivityExecutorStates;
        [XmlAttribute]
        public StateDescriptionTypeMachineOperationState machineOperationState;
        [XmlAttribute]
        public StateDescriptionTypeReservationMode reservationMode;
        [XmlAttribute]
        public int lockedResources;
        [XmlAttribute]
        public int pendingActions;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class StatusMessageType {
        [XmlElement("String", typeof(string))]
        [XmlElement("Int", typeof(int))]
        [XmlElement("Double", typeof(double))]
        [XmlElement("Bool", typeof(bool))]
        [XmlElement("QuantityType", typeof(QuantityType))]
        [XmlElement("VectorType", typeof(VectorType))]
        public object[] Items;
        [XmlAttribute]
        public string context;
        [XmlAttribute]
        public string key;
        [XmlAttribute]
        public string message;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class StatusSubscriptionType {
        [XmlAttribute]
        public string address;
        [XmlAttribute]
        public int topicId;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class StatusTypePacket {
        [XmlElement("String", typeof(string))]
        [XmlElement("Int", typeof(int))]
        [XmlElement("Double", typeof(double))]
        [XmlElement("Bool", typeof(bool))]
        [XmlElement("QuantityType", typeof(QuantityType))]
        [XmlElement("VectorType", typeof(VectorType))]
        public object[] Items;
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string objectId;
        [XmlAttribute]
        public long timestamp;
        [XmlAttribute]
        public int topicId;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class StatusType {
        [XmlElement]
        public StatusTypePacket[] Packet;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class SystemInformationType {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string productId;
        [XmlAttribute]
        public string serialNumber;
        [XmlAttribute]
        public string softwareVersion;
        [XmlAttribute]
        public string productVersion;
        [XmlAttribute]
        public string protocolVersion;
        [XmlAttribute]
        public string changeSet;
        [XmlAttribute]
        public string edition;
        [XmlAttribute]
        public string encryption;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class SystemMessageTypeAction {
        [XmlAttribute]
        public string localizedAction;
        [XmlAttribute]
        public string action;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class SystemMessageTypeArguments {
        [XmlElement("String", typeof(string))]
        [XmlElement("Int", typeof(int))]
        [XmlElement("Double", typeof(double))]
        [XmlElement("Bool", typeof(bool))]
        [XmlElement("QuantityType", typeof(QuantityType))]
        [XmlElement("VectorType", typeof(VectorType))]
        public object[] Items;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class SystemMessageType {
        [XmlArray][XmlArrayItem("Action")]
        public SystemMessageTypeAction[] Actions;
        [XmlElement]
        public SystemMessageTypeArguments Arguments;
        [XmlAttribute]
        public int defaultAction;
        [XmlAttribute]
        public string displayMode;
        [XmlAttribute]
        public string errorCode;
        [XmlAttribute]
        public string id;
        [XmlAttribute]
        public string localizationKey;
        [XmlAttribute]
        public MessageSeverity messageType;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class SystemSettingsTypeNetworkSettings {
        [XmlAttribute]
        public string ipAddress;
        [XmlAttribute]
        public string subnetMask;
        [XmlAttribute]
        public string defaultGateway;
        [XmlAttribute]
        public string nameServer1;
        [XmlAttribute]
        public string nameServer2;
        [XmlAttribute]
        public string macAddress;
        [XmlAttribute]
        public bool useDHCP;
        [XmlAttribute]
        public bool useDynamicNameservers;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class SystemSettingsType {
        [XmlElement]
        public SystemSettingsTypeNetworkSettings NetworkSettings;
        [XmlAttribute]
        public string deviceName;
        [XmlAttribute]
        public string timeZone;
        [XmlAttribute]
        public string culture;
        [XmlAttribute]
        public string uiCulture;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ValveDriveConfigurationType {
        [XmlElement]
        public string data;
        [XmlAttribute]
        public int dataLength;
        [XmlAttribute]
        public string filename;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ActivityEventArgumentDataType {
        [XmlAttribute]
        public string name;
        [XmlAttribute]
        public string value;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class ActivityEventArgsType {
        [XmlElement]
        public ActivityDescriptionType ModifiedActivity;
        [XmlAttribute]
        public string changedType;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class MachineObjectEventArgsType {
        [XmlElement]
        public MachineObjectType ModifiedMachineObject;
        [XmlElement]
        public ReferenceType Parent;
        [XmlAttribute]
        public string changedType;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class StatusMessageEventArgsType {
        [XmlElement("String", typeof(string))]
        [XmlElement("Int", typeof(int))]
        [XmlElement("Double", typeof(double))]
        [XmlElement("Bool", typeof(bool))]
        [XmlElement("QuantityType", typeof(QuantityType))]
        [XmlElement("VectorType", typeof(VectorType))]
        public object[] Items;
        [XmlAttribute]
        public string context;
        [XmlAttribute]
        public string key;
        [XmlAttribute]
        public string message;
        [XmlAttribute]
        public int displaydurationms;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class NotificationEventArgsType {
        [XmlAttribute]
        public string @event;
    }

    [XmlType(Namespace="http://telbezo.ch/pal3/api/v1/")]
    public partial class StateDescriptionEventArgsType {
        [XmlElement]
        public StateDescriptionType StateDescription;
    }

}
