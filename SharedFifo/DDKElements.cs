// The elements and sub-commands that the DDK runtime (part 035) and the instrument controller exchange through
// their SharedFifos. The project's own code, missing from the parts, written from how part 035 makes and reads
// each element. Fields not in FifoElement travel as described in FifoElement.cs. Text and data that the callers
// pass to SharedFifo.Write beside the element are noted as "text:" / "data:".
namespace Mivotor.Torrerix.DDK.SharedFifoNameSpace
{
    using Mivotor.Torrerix.SharedFifoNameSpace;
    using Mivotor.Torrerix.Symbols;

    /// <summary>Subtype of a Control element (command FIFO).</summary>
    public enum FifoControl_Command
    {
        /// <summary>DeviceIndex = process id of the instrument controller; text: path of a file whose version is the
        /// server version. The DDK answers on the reply FIFO with Startup/1, DeviceIndex = its process id (0 = the
        /// driver did not load).</summary>
        Startup = 0,
        /// <summary>Ends the DDK: Startup/2 goes out on the reply and audit FIFOs and every FIFO is deleted.</summary>
        Shutdown = 1,
        /// <summary>Calls IDriver.Init; the symbol table (DefineSymbols) follows on the reply FIFO.</summary>
        InitDriver = 2,
        ExitDriver = 3,
        Latch = 4,
        Sync = 5,
    }

    /// <summary>Subtype of a GetConfig element (command or get-config FIFO) and of the Configuration replies.</summary>
    public enum FifoConfiguration_Command
    {
        GetConfiguration = 0,
        /// <summary>text: the driver configuration XML. Reply Configuration/SetConfiguration, DeviceIndex 1 = done.</summary>
        SetConfiguration = 1,
        InstrumentConfiguration = 2,
        /// <summary>Retention = instrument index 0..15; text: its name.</summary>
        SetInstrumentName = 3,
    }

    /// <summary>Subtype of PfControl (preflight FIFO) and PreflightControl (command FIFO) elements.</summary>
    public enum PreflightControl
    {
        Begin = 0,
        End = 1,
        Latch = 2,
        Sync = 3,
        Delete = 4,
        Check = 5,
        TransferDevData = 6,
        DeletePreflight = 7,
        RunContextInit = 8,
        RunContextDelete = 9,
    }

    /// <summary>Subtype of BpfControl (preflight FIFO) and BatchPreflightControl (command FIFO) elements.</summary>
    public enum BatchPreflightControl
    {
        BatchPreflightBegin = 0,
        BatchPreflightDelete = 1,
        TransferBatchPreflightToRun = 2,
        BatchPreflightUpdate = 3,
        TransferToActiveDev = 4,
        DeleteBatchPreflight = 5,
        TransferMethodReconcilationData = 6,
    }

    /// <summary>Device settings that SetInternalIntFE reports (its Index).</summary>
    public enum InternalProperty
    {
        DelayTermination = 0,
        TerminationTimeout = 1,
    }

    #region Properties and commands (controller -> DDK; the property elements also DDK -> controller as updates)

    /// <summary>DeviceIndex, Index = property offset, Retention, Context = run context.</summary>
    public class SetIntPropertyFE : FifoElement
    {
        public SetIntPropertyFE() : base(FifoElement_Type.DevIntProperty) { }

        public SetIntPropertyFE(int value, int offset, int deviceIndex) : this()
        {
            Value = value;
            Index = offset;
            DeviceIndex = deviceIndex;
        }

        public int Value { get; set; }
    }

    public class SetDoublePropertyFE : FifoElement
    {
        public SetDoublePropertyFE() : base(FifoElement_Type.DevDoubleProperty) { }

        public SetDoublePropertyFE(double value, int offset, int deviceIndex) : this()
        {
            Value = value;
            Index = offset;
            DeviceIndex = deviceIndex;
        }

        public double Value { get; set; }
    }

    /// <summary>text: the value.</summary>
    public class SetStringPropertyFE : FifoElement
    {
        public SetStringPropertyFE() : base(FifoElement_Type.DevStringProperty) { }

        public SetStringPropertyFE(string value, int offset, int deviceIndex) : this()
        {
            Index = offset;
            DeviceIndex = deviceIndex;
            DataSize = ((value == null ? 0 : value.Length) + 1) * 2;
        }
    }

    /// <summary>A ramp: Retention = start, Duration in hundredths of a second.</summary>
    public class SetDoubleRampFE : FifoElement
    {
        public SetDoubleRampFE() : base(FifoElement_Type.DevTimeRangeProperty) { }

        public int Duration { get; set; }
        public double StartValue { get; set; }
        public double EndValue { get; set; }
    }

    /// <summary>DeviceIndex, Index = command offset, Retention; text: the parameters.</summary>
    public class ExecCommandFE : FifoElement
    {
        public ExecCommandFE() : base(FifoElement_Type.DevCommand) { }
    }

    /// <summary>Context = instrument id; Broadcast = the Broadcast value; RunContextID = run context or -1.</summary>
    public class BroadcastFE : FifoElement
    {
        public BroadcastFE() : base(FifoElement_Type.DevGlobalBroadcast) { }

        public int Broadcast { get; set; }
        public int RunContextID { get; set; }
    }

    /// <summary>Subtype 0 ask for the position string of TubeNumber (answered on the command FIFO with the text),
    /// 1 start, 2 switch, 3 end of a fraction.</summary>
    public class FractionEventFE : FifoElement
    {
        public FractionEventFE() : base(FifoElement_Type.DevFractionEvent) { }

        public int TubeNumber { get; set; }
        public int IsFracEnd { get; set; }
        public int FlushOn { get; set; }
    }

    /// <summary>UpdateType 0 method stage, 1 display stage; text: the stage name.</summary>
    public class UpdateStageNameFE : FifoElement
    {
        public UpdateStageNameFE() : base(FifoElement_Type.DevUpdateMethodStageName) { }

        public int UpdateType { get; set; }
    }

    #endregion

    #region Preflight and run contexts

    /// <summary>Opens a run context (PfControl/Begin on the preflight FIFO, PreflightControl/RunContextInit on the
    /// command FIFO). Context = its id; text: the run context description.</summary>
    public class RunContextInitFE : FifoElement
    {
        public RunContextInitFE() : base(FifoElement_Type.PfControl) { }

        public int ContextFlags { get; set; }
        public int UserAccess { get; set; }
        public long InstrumentID { get; set; }
        public int InstrumentMethodType { get; set; }
    }

    /// <summary>BpfControl/BatchPreflightBegin; Context = batch id; text: the batch description.</summary>
    public class BatchPreflightContextInitFE : FifoElement
    {
        public BatchPreflightContextInitFE() : base(FifoElement_Type.BpfControl) { }

        public int RunningIndex { get; set; }
        public int PreparingIndex { get; set; }
        public long InstrumentID { get; set; }
    }

    public class BatchPreflightToRunFE : FifoElement
    {
        public BatchPreflightToRunFE() : base(FifoElement_Type.BatchPreflightControl) { }

        public int OldContext { get; set; }
        public int NewContext { get; set; }
        public int RunningIndex { get; set; }
        public int PreparingIndex { get; set; }
        public long InstrumentID { get; set; }
    }

    /// <summary>Both ways: the controller updates a batch, the DDK reports its batch state.</summary>
    public class BatchPreflightUpdateFE : FifoElement
    {
        public BatchPreflightUpdateFE() : base(FifoElement_Type.BatchPreflightControl)
        {
            Subtype = (int)BatchPreflightControl.BatchPreflightUpdate;
        }

        public BatchPreflightUpdateFE(int context, int runningIndex, int preparingIndex, int instrumentID) : this()
        {
            Context = context;
            RunningIndex = runningIndex;
            PreparingIndex = preparingIndex;
            InstrumentID = instrumentID;
        }

        public int RunningIndex { get; set; }
        public int PreparingIndex { get; set; }
        public long InstrumentID { get; set; }
    }

    /// <summary>text: the new run id of the batch Context.</summary>
    public class UpdateRunIDFE : FifoElement
    {
        public UpdateRunIDFE() : base(FifoElement_Type.DevSequenceRunId) { }
    }

    /// <summary>A data blob for a preflight; the key is the blob data id.</summary>
    public class BlobFE : FifoElement
    {
        private string m_key;
        private byte[] m_data;

        public BlobFE() : base(FifoElement_Type.Blob) { }

        public BlobFE(string key, byte[] data) : this()
        {
            m_key = key;
            m_data = data;
            DataSize = data == null ? 0 : data.Length;
        }

        public string Key()
        {
            return m_key;
        }

        public byte[] Data()
        {
            return m_data;
        }
    }

    #endregion

    #region DDK -> controller

    /// <summary>Index = property offset; asks the controller to log the property.</summary>
    public class LogPropertyFE : FifoElement
    {
        public LogPropertyFE(int offset, int deviceIndex) : base(FifoElement_Type.LogProperty)
        {
            Index = offset;
            DeviceIndex = deviceIndex;
        }
    }

    /// <summary>Index = the InternalProperty.</summary>
    public class SetInternalIntFE : FifoElement
    {
        public SetInternalIntFE(int value, InternalProperty property, int deviceIndex) : base(FifoElement_Type.SetInternalInt)
        {
            Value = value;
            Index = (int)property;
            DeviceIndex = deviceIndex;
        }

        public int Value { get; set; }
    }

    /// <summary>text: the signal info (at most 16 characters).</summary>
    public class SetSignalInfoFE : FifoElement
    {
        public SetSignalInfoFE(int deviceIndex, string info) : base(FifoElement_Type.SetSignalInfo)
        {
            DeviceIndex = deviceIndex;
            DataSize = ((info == null ? 0 : info.Length) + 1) * 2;
        }
    }

    /// <summary>data: int32 values as the channel got them.</summary>
    public class IntDataFE : FifoElement
    {
        public IntDataFE(int deviceIndex, int[] data) : base(FifoElement_Type.IntData)
        {
            DeviceIndex = deviceIndex;
            NumberOfValues = data == null ? 0 : data.Length;
            DataSize = NumberOfValues * sizeof(int);
        }

        public int NumberOfValues { get; set; }
    }

    /// <summary>data: int32 pairs (time, value), NumberOfDataPoints of them.</summary>
    public class IntData2FE : FifoElement
    {
        public IntData2FE(int deviceIndex, int numberOfDataPoints) : base(FifoElement_Type.IntData2)
        {
            DeviceIndex = deviceIndex;
            NumberOfDataPoints = numberOfDataPoints;
            DataSize = numberOfDataPoints * 2 * sizeof(int);
        }

        public int NumberOfDataPoints { get; set; }
    }

    /// <summary>data: double pairs (time, value).</summary>
    public class DoubleData2FE : FifoElement
    {
        public DoubleData2FE(int deviceIndex, int numberOfDataPoints) : base(FifoElement_Type.DoubleData2)
        {
            DeviceIndex = deviceIndex;
            NumberOfDataPoints = numberOfDataPoints;
            DataSize = numberOfDataPoints * 2 * sizeof(double);
        }

        public int NumberOfDataPoints { get; set; }
    }

    /// <summary>data: int64 pairs (time, value).</summary>
    public class Int64DataFE : FifoElement
    {
        public Int64DataFE(int deviceIndex, int numberOfDataPoints) : base(FifoElement_Type.Int64Data)
        {
            DeviceIndex = deviceIndex;
            NumberOfDataPoints = numberOfDataPoints;
            DataSize = numberOfDataPoints * 2 * sizeof(long);
        }

        public int NumberOfDataPoints { get; set; }
    }

    /// <summary>data: one spectrum of int32 values.</summary>
    public class SpectralDataFE : FifoElement
    {
        public SpectralDataFE(int deviceIndex, int timestamp, int autozero, int[] data) : base(FifoElement_Type.SpectralData)
        {
            DeviceIndex = deviceIndex;
            Timestamp = timestamp;
            Autozero = autozero;
            DataSize = (data == null ? 0 : data.Length) * sizeof(int);
        }

        public int Timestamp { get; set; }
        public int Autozero { get; set; }
    }

    public class SpectralData2FE : SpectralDataFE
    {
        public SpectralData2FE(int deviceIndex, int timestamp, int integrationTime, int autozero, int[] data)
            : base(deviceIndex, timestamp, autozero, data)
        {
            Type = FifoElement_Type.SpectralData2;
            IntegrationTime = integrationTime;
        }

        public int IntegrationTime { get; set; }
    }

    /// <summary>Retention in hundredths of a second; text: the spectrum description XML.</summary>
    public class SpectrumHeaderFE : FifoElement
    {
        public SpectrumHeaderFE(int deviceIndex, int retention, int wavelengthMinimum, int wavelengthMaximum, string xml)
            : base(FifoElement_Type.SpectrumHeader)
        {
            DeviceIndex = deviceIndex;
            Retention = retention;
            WavelengthMinimum = wavelengthMinimum;
            WavelengthMaximum = wavelengthMaximum;
            DataSize = ((xml == null ? 0 : xml.Length) + 1) * 2;
        }

        public int WavelengthMinimum { get; set; }
        public int WavelengthMaximum { get; set; }
    }

    /// <summary>data: the spectrum's int32 values.</summary>
    public class SpectrumDataFE : FifoElement
    {
        public SpectrumDataFE(int deviceIndex, double signalFactor, int[] data) : base(FifoElement_Type.SpectrumData)
        {
            DeviceIndex = deviceIndex;
            SignalFactor = signalFactor;
            DataSize = (data == null ? 0 : data.Length) * sizeof(int);
        }

        public double SignalFactor { get; set; }
    }

    /// <summary>Audit entry of a property set by the driver; text: TextPart.</summary>
    public abstract class AuditSetPropertyFE : FifoElement
    {
        protected AuditSetPropertyFE(FifoElement_Type type, int deviceIndex) : base(type)
        {
            DeviceIndex = deviceIndex;
        }

        /// <summary>Hundredths of a second.</summary>
        public int Time { get; set; }
        public int AuditLevel { get; set; }
        public string PropertyName { get; set; }

        /// <summary>The texts of the entry, separated by '\0'.</summary>
        public virtual string TextPart
        {
            get { return PropertyName ?? string.Empty; }
        }
    }

    public class AuditSetPropertyIntFE : AuditSetPropertyFE
    {
        public AuditSetPropertyIntFE(int deviceIndex) : base(FifoElement_Type.AuditSetPropertyInt, deviceIndex) { }

        public int Value { get; set; }
    }

    public class AuditSetPropertyStringFE : AuditSetPropertyFE
    {
        public AuditSetPropertyStringFE(int deviceIndex) : base(FifoElement_Type.AuditSetPropertyString, deviceIndex) { }

        public string Value { get; set; }

        public override string TextPart
        {
            get { return base.TextPart + '\0' + Value; }
        }
    }

    public class AuditSetPropertyDoubleFE : AuditSetPropertyFE
    {
        public AuditSetPropertyDoubleFE(int deviceIndex) : base(FifoElement_Type.AuditSetPropertyDouble, deviceIndex) { }

        public double Value { get; set; }
        public string Unit { get; set; }
        public int Digits { get; set; }

        public override string TextPart
        {
            get { return base.TextPart + '\0' + Unit; }
        }
    }

    public class AuditGradientStartFE : AuditSetPropertyFE
    {
        public AuditGradientStartFE(int deviceIndex) : base(FifoElement_Type.AuditGradientStart, deviceIndex) { }

        /// <summary>Hundredths of a second.</summary>
        public int Duration { get; set; }
        public double StartValue { get; set; }
        public double EndValue { get; set; }
        public string Unit { get; set; }
        public int Digits { get; set; }
        /// <summary>The GradientCurve value.</summary>
        public int Curve { get; set; }

        public override string TextPart
        {
            get { return base.TextPart + '\0' + Unit; }
        }
    }

    /// <summary>text: the tray description.</summary>
    public class WriteFractionTrayDescriptionFE : FifoElement
    {
        public WriteFractionTrayDescriptionFE(string description, int deviceIndex) : base(FifoElement_Type.WriteFractionTrayDescription)
        {
            DeviceIndex = deviceIndex;
            DataSize = ((description == null ? 0 : description.Length) + 1) * 2;
        }
    }

    /// <summary>text: the tray description.</summary>
    public class WriteInjectionTrayDescriptionFE : FifoElement
    {
        public WriteInjectionTrayDescriptionFE(string description, int deviceIndex) : base(FifoElement_Type.WriteInjectionTrayDescription)
        {
            DeviceIndex = deviceIndex;
            DataSize = ((description == null ? 0 : description.Length) + 1) * 2;
        }
    }

    /// <summary>text: the fraction position followed by the peak detector entries.</summary>
    public class WriteTubeInformationFE : FifoElement
    {
        public WriteTubeInformationFE(int? fractionID, string text, double? fractionVolume, double? maximumVolume,
            double? fractionStartTime, double? fractionEndTime, FractionTriggerReason fractionStartReason,
            FractionTriggerReason fractionEndReason, int deviceIndex)
            : base(FifoElement_Type.WriteTubeInformation)
        {
            DeviceIndex = deviceIndex;
            FractionID = fractionID;
            FractionVolume = fractionVolume;
            MaximumVolume = maximumVolume;
            FractionStartTime = fractionStartTime;
            FractionEndTime = fractionEndTime;
            FractionStartReason = fractionStartReason;
            FractionEndReason = fractionEndReason;
            DataSize = ((text == null ? 0 : text.Length) + 1) * 2;
        }

        public int? FractionID { get; set; }
        public double? FractionVolume { get; set; }
        public double? MaximumVolume { get; set; }
        public double? FractionStartTime { get; set; }
        public double? FractionEndTime { get; set; }
        public FractionTriggerReason FractionStartReason { get; set; }
        public FractionTriggerReason FractionEndReason { get; set; }
    }

    /// <summary>A tune report was saved to a temp file; text: file, instrument, device, report name, start, end,
    /// user, "Passed"/"Failed", separated by '\0'. Hash = SHA-256 of the file.</summary>
    public class SaveTuneReportFE : FifoElement
    {
        public SaveTuneReportFE(int deviceIndex, byte[] hash, int length) : base(FifoElement_Type.SaveTuneReport)
        {
            DeviceIndex = deviceIndex;
            Hash = hash;
            DataSize = (length + 1) * 2;
        }

        public byte[] Hash { get; set; }
    }

    /// <summary>Asks the controller for a property value of another instrument (text: instrument\device\property);
    /// the answer comes back as MonitorResponce on the async-tasks FIFO with the same CallIndex and the text
    /// the DDK's RequestPropertyValueArgs reads.</summary>
    public class MonitorPropertyFE : FifoElement
    {
        public MonitorPropertyFE() : base(FifoElement_Type.MonitorResponce) { }

        public MonitorPropertyFE(string instrumentName, string deviceName, string propertyName, int callIndex)
            : base(FifoElement_Type.MonitorProperty)
        {
            CallIndex = callIndex;
            DataSize = (instrumentName.Length + deviceName.Length + propertyName.Length + 3) * 2;
        }

        public int CallIndex { get; set; }
    }

    /// <summary>One auto-configuration unit; text: TextPart(...).</summary>
    public class AutoConfigurationUnitFE : FifoElement
    {
        public AutoConfigurationUnitFE(int instrumentID, bool lastUnit, bool initialized) : base(FifoElement_Type.AutoConfigurationUnit)
        {
            InstrumentID = instrumentID;
            LastUnit = lastUnit;
            Initialized = initialized;
        }

        public int InstrumentID { get; set; }
        public bool LastUnit { get; set; }
        public bool Initialized { get; set; }

        /// <summary>Module id, auto-configuration id and driver id, separated by '\0'; also sets DataSize.</summary>
        public string TextPart(string moduleID, string autoConfigurationID, string driverID)
        {
            string text = moduleID + '\0' + autoConfigurationID + '\0' + driverID;
            DataSize = (text.Length + 1) * 2;
            return text;
        }
    }

    #endregion

    #region Ports (the text is the XML of the call)

    public class AllocatePortFE : FifoElement
    {
        public AllocatePortFE() : base(FifoElement_Type.Alloc_Port) { }
    }

    public class FreePortByNameFE : FifoElement
    {
        public FreePortByNameFE() : base(FifoElement_Type.Free_Port) { }
    }

    public class RevokePortByNameFE : FifoElement
    {
        public RevokePortByNameFE() : base(FifoElement_Type.RevokePortByName) { }
    }

    public class CallBackFE : FifoElement
    {
        public CallBackFE() : base(FifoElement_Type.CallBack) { }
    }

    public class UpdateStateFE : FifoElement
    {
        public UpdateStateFE() : base(FifoElement_Type.UpdateState) { }
    }

    public class ExecuteCallFE : FifoElement
    {
        public ExecuteCallFE() : base(FifoElement_Type.DDKImpl_EXECUTE_CALL) { }
    }

    #endregion
}
