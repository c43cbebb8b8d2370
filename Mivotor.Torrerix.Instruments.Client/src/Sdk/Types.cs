using System;
using System.ComponentModel;
using Mivotor.Common.Utilities;
using Mivotor.InstrumentServerInterfaces;
using Mivotor.Torrerix.Common.DataTypes;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.InstrumentMethod.Interfaces;
using Mivotor.Torrerix.Instruments.Server;

namespace Mivotor.Torrerix.Instruments.Client
{
    /// <summary>
    /// When the client keeps the connection of an owner (<see cref="IInstrument.ConnectAsync"/>) open.
    /// </summary>
    [Flags]
    public enum ConnectionDemands
    {
        None = 0,
        ConnectWhenServiceNotActive = 1,
        ConnectWhenServiceActive = 2,
        ConnectWhenSdmNotActive = 4,
        ConnectWhenSdmActive = 8,
        AutoReconnect = 16
    }

    /// <summary>
    /// An owner of a connection that states its <see cref="ConnectionDemands"/>.
    /// </summary>
    public interface IConnectionDemandsProvider
    {
        ConnectionDemands ConnectionDemands { get; }
    }

    /// <summary>
    /// The names of the instrument properties that <see cref="INotifyPropertyChanged.PropertyChanged"/> reports.
    /// </summary>
    public static class InstrumentPropertyNames
    {
        public const string Connection = "Connection";
        public const string Name = "Name";
        public const string RunState = "RunState";
        public const string Controlled = "Controlled";
        public const string UserCanTakeControl = "UserCanTakeControl";
        public const string UserWithControl = "UserWithControl";
        public const string SymbolTable = "SymbolTable";
        public const string Error = "Error";
    }

    public enum MethodCheckOption
    {
        /// <summary>Checks what changed since the last check.</summary>
        CheckChanged,
        /// <summary>Checks everything.</summary>
        Force
    }

    /// <summary>
    /// A message of an instrument's audit trail.
    /// </summary>
    public interface IInstrumentLogItem
    {
        string Id { get; }

        DateTimeOffset Time { get; }

        /// <summary>The time of the message in the running injection (minutes); null outside a run.</summary>
        double? RetentionTime { get; }

        AuditLevel Level { get; }

        string Message { get; }

        /// <summary>Whether the message comes from an overlapped (prepared next) injection.</summary>
        bool OverlappedItem { get; }

        AuditTrailMessageCategory ItemType { get; }

        string Device { get; }
    }

    public class InstrumentLogItem : IInstrumentLogItem
    {
        public InstrumentLogItem(string id, DateTimeOffset time, AuditLevel level, AuditTrailMessageCategory itemType, string device, string message)
        {
            Id = id;
            Time = time;
            Level = level;
            ItemType = itemType;
            Device = device;
            Message = message;
        }

        public string Id { get; private set; }

        public DateTimeOffset Time { get; private set; }

        public double? RetentionTime { get; set; }

        public AuditLevel Level { get; private set; }

        public string Message { get; private set; }

        public bool OverlappedItem { get; set; }

        public AuditTrailMessageCategory ItemType { get; private set; }

        public string Device { get; private set; }
    }

    /// <summary>
    /// An instrument or its controller cannot do what was asked.
    /// </summary>
    public class InstrumentException : UserManagementException
    {
        public InstrumentException(string message)
            : base(message)
        {
        }
    }

    public partial class InstrumentUri
    {
        public const string Scheme = "instrument";

        /// <summary>
        /// The URI of an instrument: "instrument://&lt;controller&gt;/&lt;instrument&gt;".
        /// </summary>
        public static Uri ApplicationUriFromNames(string serverName, string instrumentName)
        {
            return new Uri(Scheme + "://" + serverName + "/" + Uri.EscapeDataString(instrumentName));
        }

        /// <summary>
        /// The controller and instrument an instrument URI names; false for other URIs.
        /// </summary>
        public static bool TryGetNames(Uri uri, out string serverName, out string instrumentName)
        {
            serverName = instrumentName = null;
            if (uri == null || !uri.IsAbsoluteUri || !string.Equals(uri.Scheme, Scheme, StringComparison.OrdinalIgnoreCase)
                || string.IsNullOrEmpty(uri.Host) || uri.Segments.Length != 2)
            {
                return false;
            }
            serverName = uri.Host;
            instrumentName = Uri.UnescapeDataString(uri.Segments[1].TrimEnd('/'));
            return instrumentName.Length > 0;
        }
    }

    /// <summary>
    /// An instrument controller PC (Instrument Server).
    /// </summary>
    public interface IInstrumentServer
    {
        string Name { get; }

        /// <summary>"instrument://&lt;controller&gt;/".</summary>
        Uri Address { get; }

        /// <summary>Whether one of its instruments runs (the last read of each).</summary>
        bool Running { get; }
    }

    /// <summary>
    /// The instruments and instrument controllers that discovery names.
    /// </summary>
    public interface IInstrumentAccess
    {
        event EventHandler InitializationComplete;

        /// <summary>Why the last <see cref="Initialize"/> could not start; null when it could.</summary>
        Exception Exception { get; }

        SafeBindingList<IInstrument> Instruments { get; }

        SafeBindingList<IInstrumentServer> Servers { get; }

        void Initialize();

        void Reset();

        /// <summary>The controller of that host name; throws <see cref="InstrumentException"/> when discovery names none.</summary>
        IInstrumentServer FindServer(string hostName);

        bool TryFindServer(string hostName, out IInstrumentServer server);

        bool TryFindInstrument(Uri address, out IInstrument instrument);

        /// <summary>The instrument of the URI; one not listed (yet) is added.</summary>
        IInstrument GetInstrument(Uri address);
    }

    public partial interface IInstrument : IQueueControl, INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>"&lt;controller&gt;\&lt;instrument&gt;": unique among all instruments.</summary>
        string UniqueName { get; }

        ISymbolTable SymbolTable { get; }

        /// <summary>Whether the instrument's queue was read with the connection.</summary>
        bool QueueItemsReady { get; }

        SafeBindingList<IInstrumentLogItem> EventLog { get; }

        /// <summary>Whether this client controls the instrument.</summary>
        bool Controlled { get; }

        bool UserCanTakeControl { get; }

        string UserWithControl { get; }

        void TakeControl();

        void ReleaseControl();

        ReadyCheckResults ExecuteMethod(IMethod method, bool ignoreWarnings);

        ReadyCheckResults CheckMethod(IMethod method, MethodCheckOption option);

        ReadyCheckResults ExecuteSmartStartup(StartSmartXParameters parameters, bool ignoreWarnings);

        string ExecuteExternalDriverCommand(string moduleName, string command);

        /// <summary>The online value of a device's property by its generic name; false when it has none.</summary>
        bool TryGetGenericSymbolValue(string deviceName, string genericName, out IValue value);

        ReadyCheckResults SetGenericSymbolValue(string deviceName, string genericName, string value, bool ignoreWarnings);

        void SetDxControlOperationMode(bool dxControlOperationMode);

        void PauseQueueRunAfterEachInjection(bool pauseAfterEachInjection);

        void ContinueToNextStage();

        void ContinueToNextInjection();

        /// <summary>Reads the run state, the queue and the new audit trail messages from the controller.</summary>
        void Refresh();
    }
}
