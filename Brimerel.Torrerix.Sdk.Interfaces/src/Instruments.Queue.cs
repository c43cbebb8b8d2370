/*
 * Declares the SDK contract for an instrument's sequence queue. It covers the items and their run
 * states, the queue state, the completion action, the emergency method, and events raised when an
 * injection run starts or ends. Each change is offered both as a blocking call and as a
 * Task-returning twin. Starting and checking the queue return ready-check results. The overloads
 * taking an IReadyCheckController pass that controller to the check.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Common;

namespace Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue
{
    /// <summary>The sequence queue of an instrument.</summary>
    public interface IQueueControl : INotifyPropertyChanged
    {
        event EventHandler<InjectionChangedEventArgs> InjectionRunEnded;
        event EventHandler<InjectionChangedEventArgs> InjectionRunStarted;
        Uri EmergencyMethod { get; }
        QueueCompletionOperation CompletionOperation { get; }
        Uri CurrentInjectionUri { get; }
        Uri PreviousInjectionUri { get; }
        SequenceQueueState QueueState { get; }
        ISequenceQueue QueueItems { get; }
        bool EnforceSaveElectronicReport { get; }
        bool EnforcePrintReport { get; }
        bool EnforceExportReport { get; }
        /// <summary>
        /// Items are added and reset by URI but removed and moved by index, so an index refers to
        /// the current QueueItems order. The parameter names differ between some sync and async
        /// forms (sequenceUrl and url, sequenceUri and url), which matters for named arguments.
        /// </summary>
        void AddItem(Uri sequenceUrl);
        Task AddItemAsync(Uri url);
        void RemoveItem(int index);
        Task RemoveItemAsync(int index);
        void MoveItem(int currentIndex, int newIndex);
        Task MoveItemAsync(int currentIndex, int newIndex);
        void ResetItemState(Uri sequenceUri);
        Task ResetItemStateAsync(Uri url);
        void ResetItemStateExtended(Uri sequenceUri, SequenceQueueItemState? requestedState, bool updatePosition);
        Task ResetItemStateExtendedAsync(Uri sequenceUri, SequenceQueueItemState? requestedState, bool updatePosition);
        /// <summary>
        /// DoNothing is value 0, so it is the default of QueueCompletionOperation.
        /// </summary>
        void SetCompletionOperation(QueueCompletionOperation operation);
        Task SetCompletionOperationAsync(QueueCompletionOperation operation);
        IReadyCheckResults SetEmergencyMethod(Uri instrumentMethod);
        Task<IReadyCheckResults> SetEmergencyMethodAsync(Uri instrumentMethod);
        IReadyCheckResults CheckAndStartQueue();
        IReadyCheckResults CheckAndStartQueue(IReadyCheckController controller);
        IReadyCheckResults ForceQueueStart();
        IReadyCheckResults ForceQueueStart(IReadyCheckController controller);
        IReadyCheckResults ReadyCheck();
        IReadyCheckResults ReadyCheck(IReadyCheckController controller);
        /// <summary>
        /// StopImmediately is value 0, so an uninitialised StopOption passed here requests an
        /// immediate stop.
        /// </summary>
        void StopQueue(StopOption stopOption);
        void CreateReportingMonitor(Uri sequenceUri);
    }

    /// <summary>One sequence in an instrument's queue.</summary>
    public interface ISequenceQueueItem
    {
        Uri DownloadUri { get; }
        bool Equilibrate { get; }
        bool IsRunning { get; }
        SequenceQueueItemState RunState { get; }
        Uri SequenceUri { get; }
        /// <summary>
        /// StartTime and SetStartTime both use a nullable value, so null is a legal start time both
        /// to read and to set.
        /// </summary>
        DateTimeOffset? StartTime { get; }
        void SetStartTime(DateTimeOffset? time);
        Task SetStartTimeAsync(DateTimeOffset? time);
        void SetEquilibrate(bool equilibrate);
        Task SetEquilibrateAsync(bool equilibrate);
    }

    /// <summary>Caller-side control of a running ready check.</summary>
    public interface IReadyCheckController
    {
        /// <summary>
        /// Exposes cancellation as a read-only flag, and state and operation only as setters. This
        /// interface gives no way to read state or operation back, or to set Canceled.
        /// </summary>
        bool Canceled { get; }
        void SetState(ReadyCheckState state);
        void SetOperation(ReadyCheckOperation operation);
    }

    /// <summary>Event data naming the injection that started or ended.</summary>
    public class InjectionChangedEventArgs : EventArgs
    {
        /// <summary>Creates the event data.</summary>
        public InjectionChangedEventArgs(Uri injectionUri)
        {
            // The event data is fixed at construction; InjectionUri has no setter.
            InjectionUri = injectionUri;
        }

        public Uri InjectionUri { get; }
    }

    /// <summary>What the instrument does when the queue is done.</summary>
    public enum QueueCompletionOperation { DoNothing, Standby, Shutdown, Wakeup }

    /// <summary>State of the whole queue.</summary>
    public enum SequenceQueueState { Empty, Running, Completed, Error }

    /// <summary>How the queue is stopped.</summary>
    public enum StopOption { StopImmediately, StopAfterCurrentSamples, StopWithCoolDown }

    /// <summary>State of a running ready check.</summary>
    public enum ReadyCheckState { None, Pending, Ok, Failed }

    /// <summary>What a ready check does after a failure.</summary>
    public enum ReadyCheckOperation { Continue, Retry, Fail }

    /// <summary>Run state of a queued sequence.</summary>
    public enum SequenceQueueItemState
    {
        /// <summary>
        /// Values follow declaration order from Waiting = 0 to Error = 24, so
        /// default(SequenceQueueItemState) is Waiting. Inserting a new name renumbers every later
        /// one.
        /// </summary>
        Waiting, Queued, Scheduled, Pending, Captured, Checking, Loading, Uploading, UploadFailed, DownloadFailed,
        IncompletedFromFailedUpload, Locked, Ready, Preparing, Starting, Running, Paused, Stopping, Aborting, Stopped,
        Finishing, Postprocessing, Processing, Finished, Error
    }
}
