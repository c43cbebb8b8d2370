// The element that travels through a SharedFifo (see SharedFifo.cs for the transport). The project's own code,
// missing from the parts, written from its callers in part 035.
//
// Encoding of one element (BinaryWriter, little endian, strings as BinaryWriter strings, i.e. UTF-8 with a 7-bit
// encoded length):
//   string  full class name of the element (e.g. "Mivotor.Torrerix.DDK.SharedFifoNameSpace.SetIntPropertyFE")
//   int32   Type, Subtype, Context, DeviceIndex, Index, Retention, TickCount, DataSize
//   int32   length of the element's own fields, then those fields: the instance fields that the element class and
//           its bases below FifoElement declare, class by class from the base down, within a class in ordinal order
//           of the field name; int/enum as int32, long as int64, double as double, bool as byte, string as a byte
//           (1 = present) and a string, byte[]/int[] as an int32 count (-1 = null) and the items, int?/long?/double?
//           as a byte (1 = has value) and the value.
// A reader that does not know the class (it is not in any loaded assembly) gets a plain FifoElement with the
// common fields and skips the element's own fields.
namespace Mivotor.Torrerix.SharedFifoNameSpace
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.Serialization;
    using Mivotor.Torrerix.DDK.SharedFifoNameSpace;

    /// <summary>
    /// What an element means. The host side and the DDK side use the same numbers.
    /// </summary>
    public enum FifoElement_Type
    {
        // instrument controller -> DDK, command FIFO
        Control = 1,
        GetConfig = 2,
        SendReceive = 3,
        DevIntProperty = 4,
        DevDoubleProperty = 5,
        DevStringProperty = 6,
        DevTimeRangeProperty = 7,
        DevSetTimeTable = 8,
        DevFractionEvent = 9,
        DevCommand = 10,
        DevChannelControl = 11,
        DevGlobalBroadcast = 12,
        PreflightControl = 13,
        BatchPreflightControl = 14,
        EqualPreflight = 15,
        GenericXmlRequest = 16,
        UseRawFilePath = 17,
        DevUpdateMethodStageName = 18,
        DevSequenceRunId = 19,

        // instrument controller -> DDK, preflight FIFO
        BpfControl = 20,
        PfControl = 21,
        PfSetIntProperty = 22,
        PfSetDoubleProperty = 23,
        PfSetStringProperty = 24,
        PfDoubleRamp = 25,
        PfSetTimeTable = 26,
        PfCommand = 27,
        Broadcast = 28,
        Blob = 29,
        PortProvider = 30,
        MethodStageUpdate = 31,

        // port FIFO (both directions)
        GetPortNames = 40,
        AllocatePort = 41,
        FreePortByName = 42,
        PortExecuteCall = 43,
        PortUserExecuteCall = 44,
        RevokePortByName = 45,
        GetPortNames_Reply = 46,
        AllocatePort_Reply = 47,
        FreePortByName_Reply = 48,
        PortProviderExecuteCallReply = 49,

        // async-tasks FIFO
        MonitorResponce = 50,

        // DDK -> instrument controller
        Startup = 60,
        Configuration = 61,
        DefineSymbols = 62,
        AuditMessage = 63,
        AuditContextSample = 64,
        ExceptionMessage = 65,
        UpdatePropertyType = 66,
        UpdateParameterType = 67,
        UpdateAttributeValue = 68,
        LogProperty = 69,
        SetInternalInt = 70,
        NoMoreData = 71,
        DDK_NoMoreDataExpected = 72,
        SetSignalInfo = 73,
        IntData = 74,
        IntData2 = 75,
        DoubleData2 = 76,
        Int64Data = 77,
        SpectralData = 78,
        SpectralData2 = 79,
        SpectrumHeader = 80,
        SpectrumData = 81,
        AuditGradientStart = 82,
        AuditSetPropertyString = 83,
        AuditSetPropertyInt = 84,
        AuditSetPropertyDouble = 85,
        WriteFractionTrayDescription = 86,
        WriteInjectionTrayDescription = 87,
        WriteTubeInformation = 88,
        SetCurrentTubeNumber = 89,
        SetTotalNumberOnRacks = 90,
        SetTotalNumberInstalled = 91,
        SetNeedleVolume = 92,
        DiagnosticsStopped = 93,
        AddStartInformationDiagnostics = 94,
        SaveTuneReport = 95,
        MonitorProperty = 96,
        AutoConfigurationUnit = 97,
        RequestRawFilepath = 98,
        RawFileAcqHasStarted = 99,
        RawFileAcqHasStopped = 100,

        // DDK -> instrument controller, ports
        Alloc_Port = 110,
        Free_Port = 111,
        CallBack = 112,
        UpdateState = 113,
        DDKImpl_EXECUTE_CALL = 114,
        IsSamplerPurging = 115,
        PORT_NEW_STATE = 116,
    }

    /// <summary>Result code of a reply element (carried in its DeviceIndex).</summary>
    public enum FifoElement_Error
    {
        NoError = 0,
        Other = 1,
    }

    /// <summary>
    /// One message of a SharedFifo. The third constructor argument lands in DeviceIndex: the device index, or, for
    /// replies, the result code, the error or the process id.
    /// </summary>
    public class FifoElement
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        protected FifoElement(FifoElement_Type type)
        {
            Type = type;
            TickCount = Environment.TickCount;
        }

        public FifoElement(FifoElement_Type type, int subtype, int deviceIndex)
            : this(type)
        {
            Subtype = subtype;
            DeviceIndex = deviceIndex;
        }

        public FifoElement(FifoElement_Type type, int subtype, FifoElement_Error error)
            : this(type, subtype, (int)error)
        {
        }

        public FifoElement_Type Type { get; set; }
        public int Subtype { get; set; }
        /// <summary>Run context (preflight or run) the element belongs to.</summary>
        public int Context { get; set; }
        public int DeviceIndex { get; set; }
        /// <summary>Offset of the property or command inside its device.</summary>
        public int Index { get; set; }
        /// <summary>Retention time in hundredths of a second.</summary>
        public int Retention { get; set; }
        /// <summary>Environment.TickCount when the element was made.</summary>
        public int TickCount { get; set; }
        /// <summary>Size in bytes of the text (UTF-16 with terminator) or data sent with the element.</summary>
        public int DataSize { get; set; }

        public override string ToString()
        {
            return string.Format("{0} {1} sub={2} ctx={3} dev={4} idx={5} rt={6}", GetType().Name, Type, Subtype, Context, DeviceIndex, Index, Retention);
        }

        #region Elements that carry a text

        private static int TextSize(string text)
        {
            return ((text == null ? 0 : text.Length) + 1) * 2;
        }

        /// <summary>The symbol table (XML "Driver" document) sent after Submit.</summary>
        public static FifoElement CreateDefineSymbols(string symbolTableXml)
        {
            return new FifoElement(FifoElement_Type.DefineSymbols, 0, 0) { DataSize = TextSize(symbolTableXml) };
        }

        /// <summary>An audit message: Subtype = audit level, DeviceIndex = device (-1 none), Index = message id.
        /// The text sent with it is the message, followed by '\0' and the resource id when there is one.</summary>
        public static FifoElement CreateAuditMessage(int deviceIndex, int messageId, int auditLevel, string text, string resourceId, out string fifoText)
        {
            fifoText = resourceId == null ? (text ?? string.Empty) : (text ?? string.Empty) + '\0' + resourceId;
            return new FifoElement(FifoElement_Type.AuditMessage, auditLevel, deviceIndex) { Index = messageId, DataSize = TextSize(fifoText) };
        }

        public static FifoElement CreateExceptionMessage(string text, int auditLevel)
        {
            return new FifoElement(FifoElement_Type.ExceptionMessage, auditLevel, 0) { DataSize = TextSize(text) };
        }

        public static FifoElement CreateUpdatePropertyType(int deviceIndex, int offset, string typeXml)
        {
            return new FifoElement(FifoElement_Type.UpdatePropertyType, 0, deviceIndex) { Index = offset, DataSize = TextSize(typeXml) };
        }

        public static FifoElement CreateUpdateParameterType(int deviceIndex, string typeXml)
        {
            return new FifoElement(FifoElement_Type.UpdateParameterType, 0, deviceIndex) { DataSize = TextSize(typeXml) };
        }

        public static FifoElement CreateUpdateAttributeValue(int deviceIndex, int offset, string attributeXml)
        {
            return new FifoElement(FifoElement_Type.UpdateAttributeValue, 0, deviceIndex) { Index = offset, DataSize = TextSize(attributeXml) };
        }

        /// <summary>The reply to GetConfiguration; the configuration XML is sent with it.</summary>
        public static FifoElement CreateConfiguration(string configuration)
        {
            return new FifoElement(FifoElement_Type.Configuration, (int)FifoConfiguration_Command.GetConfiguration, 1) { DataSize = TextSize(configuration) };
        }

        /// <summary>Start information of a diagnostics run; the text is serial number, location and command name
        /// separated by '\0', <paramref name="length"/> characters long.</summary>
        public static FifoElement CreateAddStartInformationDiagnostics(int length, int deviceIndex)
        {
            return new FifoElement(FifoElement_Type.AddStartInformationDiagnostics, 0, deviceIndex) { DataSize = (length + 1) * 2 };
        }

        #endregion

        #region Encoding

        internal void WriteTo(BinaryWriter writer)
        {
            writer.Write(GetType().FullName);
            writer.Write((int)Type);
            writer.Write(Subtype);
            writer.Write(Context);
            writer.Write(DeviceIndex);
            writer.Write(Index);
            writer.Write(Retention);
            writer.Write(TickCount);
            writer.Write(DataSize);

            using (var fields = new MemoryStream())
            {
                var fieldWriter = new BinaryWriter(fields);
                foreach (FieldInfo field in OwnFields(GetType()))
                    WriteValue(fieldWriter, field.FieldType, field.GetValue(this));
                fieldWriter.Flush();
                writer.Write((int)fields.Length);
                writer.Write(fields.GetBuffer(), 0, (int)fields.Length);
            }
        }

        internal static FifoElement ReadFrom(BinaryReader reader)
        {
            Type type = FindType(reader.ReadString());
            var element = (FifoElement)FormatterServices.GetUninitializedObject(type);
            element.Type = (FifoElement_Type)reader.ReadInt32();
            element.Subtype = reader.ReadInt32();
            element.Context = reader.ReadInt32();
            element.DeviceIndex = reader.ReadInt32();
            element.Index = reader.ReadInt32();
            element.Retention = reader.ReadInt32();
            element.TickCount = reader.ReadInt32();
            element.DataSize = reader.ReadInt32();

            byte[] fields = reader.ReadBytes(reader.ReadInt32());
            if (type != typeof(FifoElement))
            {
                var fieldReader = new BinaryReader(new MemoryStream(fields));
                foreach (FieldInfo field in OwnFields(type))
                    field.SetValue(element, ReadValue(fieldReader, field.FieldType));
            }
            return element;
        }

        private static IEnumerable<FieldInfo> OwnFields(Type type)
        {
            var levels = new List<Type>();
            for (Type level = type; level != typeof(FifoElement); level = level.BaseType)
                levels.Insert(0, level);
            return levels.SelectMany(level => level
                .GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .OrderBy(field => field.Name, StringComparer.Ordinal));
        }

        private static Type FindType(string fullName)
        {
            lock (s_types)
            {
                Type type;
                if (!s_types.TryGetValue(fullName, out type))
                {
                    type = AppDomain.CurrentDomain.GetAssemblies()
                        .Select(assembly => assembly.GetType(fullName, false))
                        .FirstOrDefault(found => found != null && typeof(FifoElement).IsAssignableFrom(found));
                    if (type == null)
                        return typeof(FifoElement);
                    s_types.Add(fullName, type);
                }
                return type;
            }
        }

        private static void WriteValue(BinaryWriter writer, Type type, object value)
        {
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
            {
                writer.Write(value != null);
                if (value != null)
                    WriteValue(writer, nullable, value);
            }
            else if (type.IsEnum || type == typeof(int))
                writer.Write(Convert.ToInt32(value));
            else if (type == typeof(long))
                writer.Write((long)value);
            else if (type == typeof(double))
                writer.Write((double)value);
            else if (type == typeof(bool))
                writer.Write((bool)value);
            else if (type == typeof(string))
            {
                writer.Write(value != null);
                if (value != null)
                    writer.Write((string)value);
            }
            else if (type == typeof(byte[]))
            {
                var bytes = (byte[])value;
                writer.Write(bytes == null ? -1 : bytes.Length);
                if (bytes != null)
                    writer.Write(bytes);
            }
            else if (type == typeof(int[]))
            {
                var numbers = (int[])value;
                writer.Write(numbers == null ? -1 : numbers.Length);
                if (numbers != null)
                    foreach (int number in numbers)
                        writer.Write(number);
            }
            else
                throw new NotSupportedException("FifoElement field of type " + type);
        }

        private static object ReadValue(BinaryReader reader, Type type)
        {
            Type nullable = Nullable.GetUnderlyingType(type);
            if (nullable != null)
                return reader.ReadBoolean() ? ReadValue(reader, nullable) : null;
            if (type.IsEnum)
                return Enum.ToObject(type, reader.ReadInt32());
            if (type == typeof(int))
                return reader.ReadInt32();
            if (type == typeof(long))
                return reader.ReadInt64();
            if (type == typeof(double))
                return reader.ReadDouble();
            if (type == typeof(bool))
                return reader.ReadBoolean();
            if (type == typeof(string))
                return reader.ReadBoolean() ? reader.ReadString() : null;
            if (type == typeof(byte[]))
            {
                int count = reader.ReadInt32();
                return count < 0 ? null : reader.ReadBytes(count);
            }
            if (type == typeof(int[]))
            {
                int count = reader.ReadInt32();
                if (count < 0)
                    return null;
                var numbers = new int[count];
                for (int i = 0; i < count; i++)
                    numbers[i] = reader.ReadInt32();
                return numbers;
            }
            throw new NotSupportedException("FifoElement field of type " + type);
        }

        #endregion
    }
}
