using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// What a driver gets from the driver kit runtime: it creates the driver's devices and symbol
    /// types and carries the driver's port traffic to the instrument controller.
    /// </summary>
    public interface IDDK
    {
        IDevice CreateDevice(string name, string helpText);

        /// <summary>
        /// A fraction collector's device: the host tells it when to start, switch and end a fraction
        /// (useInternalTubePosition: the host counts the tubes; the detection channels it follows).
        /// </summary>
        IFractionCollection CreateFractionCollection(string name, string helpText, bool useInternalTubePosition, int maximumNumberOfDetectionChannels);

        /// <summary>
        /// A detector signal: its data go to the instrument controller once acquisition is on.
        /// </summary>
        IChannel CreateChannel(string name, string helpText, IType signalType);

        ITypeDouble CreateDouble(double min, double max, int digits);

        ITypeInt CreateInt(int min, int max);

        ITypeString CreateString(int length);

        /// <summary>
        /// Tells the host that the driver lost its instrument.
        /// </summary>
        void Disconnect();

        void PushAdcPortData(IAdcPort_Provider port, int[] newValues);

        void UpdateInputPort(IInputPort_Provider port, bool newValue);

        void UpdateRelayPort(IRelayPort_Provider port, bool newValue);

        void FireAsyncEvent(IGenericPort_Provider port, string someXml);

        void FireAsyncError(IGenericPort_Provider port, int errorCode, string errorMessage);

        void FireSyncPoint(IPumpStrokePort_Provider port);

        void FireStrokeError(IPumpStrokePort_Provider port, int errorCode, string errorMessage);

        void FireSetFlowRate(IPumpFlowPort_Provider port, float flValue);

        void FirePumpMessage(IPumpFlowPort_Provider port, PumpFlowPort_MessageEN pumpMsg);

        /// <summary>
        /// Offers an input port of the driver to other drivers (from IPortProvidingDriver.InitPorts).
        /// </summary>
        IInputPort_Provider CreateInputPort(IPortProvidingDriver driver, string portName);

        /// <summary>
        /// Asks the host for a port of another driver, named "driver\port".
        /// </summary>
        IPort_User AllocatePort(IPortUsingDriver driver, PortTypes portType, string portIdentifier);

        /// <summary>
        /// Reports the diagnostics runs of the driver's devices to the host.
        /// </summary>
        IDiagnostics Diagnostics { get; }

        /// <summary>
        /// Hands a tune report to the host, which files it with the instrument.
        /// </summary>
        void SaveTuneReport(System.IO.Stream reportReader, TuneReportMetaData metaData);

        // Members the DDK runtime (035) offers that the IC driver (098) calls.

        /// <summary>
        /// The instruments the driver is configured for, one InstrumentID bit each.
        /// </summary>
        long? InstrumentMap { get; }

        string GetInstrumentName(InstrumentID id);

        /// <summary>
        /// A device that belongs to the given instruments only.
        /// </summary>
        IDevice CreateDeviceOnInstrument(string name, string helpText, long instrumentMap);

        /// <summary>
        /// A channel that belongs to the given instruments only.
        /// </summary>
        IChannel CreateChannelOnInstrument(string name, string helpText, IType signalType, long instrumentMap);

        /// <summary>
        /// The main device of a GC whose halves serve several instruments (one map and name per instrument);
        /// the callback tells whether two programs may share the GC.
        /// </summary>
        IGCDualDevice CreateGCDualDevice(string name, string helpText, long[] instrumentMap, string[] instrumentDesc, CompareProgramsEventHandler EqProgramsCallback);

        /// <summary>
        /// Writes a message to the audit trail of the driver's instruments.
        /// </summary>
        void AuditMessage(AuditLevel auditLevel, string messageText);

        /// <summary>
        /// Asks the host for the value of a property of another driver; the answer comes to the callback.
        /// </summary>
        void RequestPropertyValue(string instrumentName, string deviceName, string propertyName, RequestPropertyValueCallback cb);

        // Members the DDK runtime (035) offers that the diode-array detector driver (073) calls.

        /// <summary>A double type with the DDK's usual three digits.</summary>
        ITypeDouble CreateDouble(double min, double max);

        /// <summary>The version of the host the driver runs in.</summary>
        System.Diagnostics.FileVersionInfo ServerVersion { get; }

        IPDAChannel CreatePDAChannel(string name, string helpText, ITypeDouble wavelengthType, ITypeDouble referenceWavelengthType, ITypeDouble referenceBandwidthType, ITypeDouble bunchWidthType, int maximumNumberOfDataPoints, PDAWriteMode writeMode);
    }
}
