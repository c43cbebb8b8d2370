using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Instruments.Client;

namespace Mivotor.Torrerix.Instruments.Server
{
    public static class ServerConstants
    {
        /// <summary>
        /// The stage of an online method that holds the steps a client sends as single commands and
        /// property changes.
        /// </summary>
        public const string StageEditOptions = "EditOptions";
    }

    public enum SmartXOperation
    {
        Clear,
        Start,
        Standby,
        Shutdown
    }

    /// <summary>
    /// What a SmartStartup/Standby/Shutdown request asks: the operation and, for Start, the SmartStartup method.
    /// </summary>
    public class StartSmartXParameters
    {
        public StartSmartXParameters(SmartXOperation operation)
            : this(operation, null)
        {
        }

        public StartSmartXParameters(SmartXOperation operation, Uri methodUrl)
        {
            Operation = operation;
            MethodUrl = methodUrl;
        }

        public SmartXOperation Operation { get; private set; }

        public Uri MethodUrl { get; private set; }
    }

    /// <summary>
    /// One step of a method as a controller runs it: a property change (<see cref="Value"/>) or a command
    /// (<see cref="Value"/> null, <see cref="Parameters"/> "name = value" pairs, or null).
    /// </summary>
    public class MethodStep
    {
        public string SymbolPath { get; set; }

        public string Value { get; set; }

        public string Parameters { get; set; }

        public bool IsCommand
        {
            get { return Value == null; }
        }
    }

    /// <summary>
    /// The instrument controller's end of the connection to one of its instruments.
    /// </summary>
    public interface IWcfInstrument
    {
        /// <summary>
        /// The instrument's symbol table (the driver's &lt;Driver&gt; XML); null when it has none.
        /// </summary>
        string SymbolTable { get; }

        /// <summary>
        /// The online values that changed since the drivers started: symbol path and binding text.
        /// </summary>
        IDictionary<string, string> OnlineValues { get; }

        IList<IInstrumentLogItem> AuditTrail { get; }

        /// <summary>
        /// The user who controls the instrument; null when nobody does.
        /// </summary>
        string UserWithControl { get; }

        /// <summary>
        /// False when another user controls the instrument.
        /// </summary>
        bool TakeControl(string user);

        void ReleaseControl(string user);

        /// <summary>
        /// Checks the steps (the findings); unless <paramref name="checkOnly"/> runs them when no finding
        /// blocks them.
        /// </summary>
        IList<ReadyCheckResultItem> Execute(string user, IList<MethodStep> steps, bool checkOnly, bool ignoreWarnings);

        IList<ReadyCheckResultItem> RunSmartX(string user, StartSmartXParameters parameters, bool ignoreWarnings);

        /// <summary>
        /// Sends a command text straight to the driver of <paramref name="moduleName"/> and returns its answer.
        /// </summary>
        string SendDriverCommand(string user, string moduleName, string command);

        /// <summary>
        /// A run control request ("ContinueToNextStage", "ContinueToNextInjection") or an option
        /// ("DxControlOperationMode=True", "PauseAfterEachInjection=False").
        /// </summary>
        void Perform(string user, string operation);
    }

    public partial interface IInstrumentServerDirectory
    {
        /// <summary>
        /// Connects to one instrument of a controller; throws when the controller does not answer or has no
        /// such instrument.
        /// </summary>
        IWcfInstrument Connect(string serverName, string instrumentName);
    }
}
