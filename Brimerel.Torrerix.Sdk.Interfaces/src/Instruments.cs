/*
 * Declares the SDK contract for reaching and driving instruments. IInstrumentAccess is the entry
 * point: it tracks the discovered servers and instruments in change-notifying collections and
 * finds them by host name or address. Each IInstrumentServer groups the instruments of one host.
 * Each IInstrument covers connecting, taking and releasing control, reading symbol values, sending
 * commands and property changes, sampler positions and its queue. Commands, property changes,
 * startup and method runs return IReadyCheckResults, most of them after an ignoreWarnings
 * argument. The remaining types are result, event and message shapes and the enums they use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Data;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Interfaces.Types;

namespace Brimerel.Torrerix.Sdk.Interfaces.Instruments
{
    /// <summary>Entry point to the instrument servers and instruments known to discovery.</summary>
    public interface IInstrumentAccess : IDisposable
    {
        bool Disposed { get; }
        AccessStatus Status { get; }
        INotifyCollection<IInstrument> Instruments { get; }
        INotifyCollection<IInstrumentServer> Servers { get; }
        /// <summary>
        /// FindServer returns the server itself. The Try forms report success through their bool
        /// result and hand the match out through the out parameter.
        /// </summary>
        IInstrumentServer FindServer(string hostName);
        bool TryFindInstrument(Uri address, out IInstrument requestedInstrument);
        bool TryFindServer(string hostName, out IInstrumentServer requestedServer);
        /// <summary>
        /// Builds a result item from a message, an AuditLevel, a source URL and a device name, so
        /// callers can create IReadyCheckResultItem values without an implementing class of their
        /// own.
        /// </summary>
        IReadyCheckResultItem CreateReadyCheckResultItem(string message, AuditLevel level, Uri sourceUrl, string deviceName);
    }

    /// <summary>An instrument controller host and its instruments.</summary>
    public interface IInstrumentServer
    {
        Uri Address { get; }
        INotifyCollection<IInstrument> Instruments { get; }
        string Name { get; }
        bool IsAnyInstrumentRunning { get; }
    }

    /// <summary>One instrument: connection, control, commands, symbols, queue.</summary>
    public interface IInstrument : INotifyPropertyChanged, IDisposable
    {
        string Error { get; }
        Progress Connection { get; }
        Uri ApplicationUri { get; }
        string Name { get; }
        InstrumentRunState RunState { get; }
        ISymbol RootSymbol { get; }
        string ServerName { get; }
        string UniqueName { get; }
        bool Controlled { get; }
        bool UserCanTakeControl { get; }
        string UserWithControl { get; }
        IQueueControl QueueControl { get; }
        IAuditTrailMessages OnlineAuditTrail { get; }
        bool OnlineValuesReady { get; }
        event EventHandler<SamplerPositionsChangedEventArgs> SamplerPositionsChanged;
        /// <summary>
        /// The two startup forms differ only in the URL argument; standby and shutdown have only
        /// the ignoreWarnings form.
        /// </summary>
        IReadyCheckResults ExecuteSmartStartup(Uri url, bool ignoreWarnings);
        IReadyCheckResults ExecuteSmartStartup(bool ignoreWarnings);
        IReadyCheckResults ExecuteSmartStandby(bool ignoreWarnings);
        IReadyCheckResults ExecuteSmartShutdown(bool ignoreWarnings);
        string ExecuteExternalDriverCommand(string moduleName, string command);
        /// <summary>
        /// Reads by symbol path; the bool result tells whether a value was obtained, and
        /// formatOption picks Default or DataBinding text.
        /// </summary>
        bool TryGetPropertyValue(string symbolPath, PropertyValueFormatOption formatOption, out string propertyValue);
        string GetGenericSymbolValue(string deviceName, string genericName, PropertyValueFormatOption formatOption);
        /// <summary>
        /// These two overloads differ only in the type of their out parameter, so the declared type
        /// of the variable chooses between them. An out var argument is ambiguous and does not
        /// compile.
        /// </summary>
        bool TryGetGenericSymbolValue(string deviceName, string genericName, out IStringValue value);
        bool TryGetGenericSymbolValue(string deviceName, string genericName, out INumericValue value);
        IReadyCheckResults SetGenericSymbolValue(string deviceName, string genericName, string value, bool ignoreWarnings);
        IReadyCheckResults ExecuteCommand(string commandName, bool ignoreWarnings);
        /// <summary>
        /// Parameters travel as strings and are read with parseOption, whose value 0 is
        /// InvariantCulture.
        /// </summary>
        IReadyCheckResults ExecuteCommand(string commandName, Dictionary<string, string> parameters, PropertyValueParseOption parseOption, bool ignoreWarnings);
        IReadyCheckResults RequestPropertyChange(string symbolPath, string propertyValue, PropertyValueParseOption parseOption, bool ignoreWarnings);
        /// <summary>
        /// Offers two connection styles. ConnectAsync returns a Task. BeginConnect must be paired
        /// with EndConnect on the same IAsyncResult, which yields the final Progress.
        /// </summary>
        Task<Progress> ConnectAsync();
        IAsyncResult BeginConnect(AsyncCallback callback, object state);
        Progress EndConnect(IAsyncResult asyncResult);
        void Disconnect();
        /// <summary>
        /// Control is separate from connection: TakeControl and ReleaseControl change who controls
        /// the instrument, which Controlled and UserWithControl report.
        /// </summary>
        void ReleaseControl();
        void TakeControl();
        IEnumerable<string> GetInjectDeviceNames();
        IPositionResult GetSamplerPositions();
        IPositionResult GetSamplerPositions(string injectDeviceName);
        IReadyCheckResults CheckMethod(IInstrumentMethod method, MethodCheckOption methodCheckOption);
        IReadyCheckResults ExecuteMethod(IInstrumentMethod method, bool ignoreWarnings);
        void SetDxControlOperationMode(bool newDxControlOperationMode);
        void PauseQueueRunAfterEachInjection(bool pauseAfterEachInjection);
        void ContinueToNextStage();
        void ContinueToNextInjection();
        void PauseAfterInjection();
        ITypeNumeric GetInjectVolumeType();
        ITypeNumeric GetInjectVolumeType(string injectDeviceName);
    }

    /// <summary>One entry of an instrument's online audit trail.</summary>
    public interface IAuditTrailMessage
    {
        string PropertyName { get; }
        string PropertyValue { get; }
        string PropertyUnit { get; }
        string GradientEndValue { get; }
        /// <summary>
        /// GradientDuration and RetentionTime are nullable, so null marks a message that carries no
        /// such value.
        /// </summary>
        double? GradientDuration { get; }
        DateTimeOffset Time { get; }
        double? RetentionTime { get; }
        AuditLevel Level { get; }
        string Message { get; }
        bool IsOverlapped { get; }
        AuditTrailMessageCategory Category { get; }
        string Device { get; }
        string Id { get; }
        string ResourceId { get; }
    }

    /// <summary>Result of a sampler position query.</summary>
    public interface IPositionResult
    {
        bool Successful { get; }
        string ErrorMessage { get; }
        IEnumerable<IRackPosition> Positions { get; }
    }

    /// <summary>A sampler rack position.</summary>
    public interface IRackPosition
    {
        string TrayName { get; }
        string TubeName { get; }
        string PositionPrefix { get; }
    }

    /// <summary>Event data of a change of an inject device's sampler positions.</summary>
    public class SamplerPositionsChangedEventArgs : EventArgs
    {
        /// <summary>Creates the event data.</summary>
        public SamplerPositionsChangedEventArgs(string injectDeviceName, SamplerPositionsChangeType changeType)
        {
            // The event data is fixed at construction; both properties are read-only.
            InjectDeviceName = injectDeviceName;
            ChangeType = changeType;
        }

        public string InjectDeviceName { get; }
        public SamplerPositionsChangeType ChangeType { get; }
    }

    /// <summary>An error reported by the instrument client.</summary>
    public class InstrumentException : SdkException
    {
        /// <summary>
        /// Deriving from SdkException lets one catch clause for SdkException take instrument errors
        /// too. Unlike its base, it has no parameterless constructor.
        /// </summary>
        public InstrumentException(string message) : base(message) { }
        public InstrumentException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>What happened to an inject device's sampler positions.</summary>
    public enum SamplerPositionsChangeType { Changed, Attached, Detached }

    /// <summary>State of the instrument access.</summary>
    public enum AccessStatus { Uninitialized, Initializing, Initialized, Error, Disposed }

    /// <summary>Connection state of an instrument (the client's four states and the names the SDK reads them by).</summary>
    public enum Progress
    {
        /// <summary>
        /// Values follow declaration order: NotStarted 0, Running 1, Completed 2, Cooling 3,
        /// Connecting 4.
        /// </summary>
        NotStarted, Running, Completed, Cooling, Connecting,
        /// <summary>
        /// These names are aliases: Disconnected is 0 and Busy is 1, while Connected and
        /// IdleConnected are both 2. They compare equal to their targets, and formatting such a
        /// value may print any of its names.
        /// </summary>
        Disconnected = NotStarted, Busy = Running, Connected = Completed, IdleConnected = Completed
    }

    /// <summary>Run state of an instrument.</summary>
    public enum InstrumentRunState { Idle, Pending, Preparing, NotReady, Ready, Running, Acquisition, Holding, Processing, Error }

    /// <summary>Severity of an audit trail message (Failed and Warning name Error and Warn).</summary>
    public enum AuditLevel { Disabled, Error, Warn, Info, Debug, Trace, Verbose, Finest, All, Failed = Error, Warning = Warn }

    /// <summary>How a method is checked before it runs.</summary>
    public enum MethodCheckOption { CheckChanged, Force }

    /// <summary>How a property value is formatted as text.</summary>
    public enum PropertyValueFormatOption { Default, DataBinding }

    /// <summary>How a property value text is parsed.</summary>
    public enum PropertyValueParseOption { InvariantCulture, CurrentCulture }

    /// <summary>Category of an audit trail message.</summary>
    public enum AuditTrailMessageCategory
    {
        /// <summary>
        /// Standard is value 0 and the default. Values follow declaration order, so inserting a
        /// name renumbers all later ones, and any stored numeric value would then map to a
        /// different category.
        /// </summary>
        Standard, Acquisition, Autoignite, AutomaticConditioning, Brightness, CapillaryPosition, CellCurrent, CellPressure,
        CellTemperature, Center, ConductivityReading, Defaults, Diagnostic, Error, FlameOff, FlameOn, Flow, Heartbeat,
        Heatercontrol, Injection, Inlet, Lamp, Leak, Maintenance, Mode, Position, Preparing, Pressure, PumpFlushing, Rate,
        Relays, Remote, RemoteDisable, RemotePause, Scale, Sequence, SmartStartupAndShutdown, StartStop, Status,
        Suppressor, Temperature, Theta, UserInteraction, ValveHome, ValvePositionChange, Voltage, Wavelength
    }
}
