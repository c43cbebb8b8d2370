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
    }
}
