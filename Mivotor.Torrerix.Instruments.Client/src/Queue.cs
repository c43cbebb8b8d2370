using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Mivotor.Common.Utilities;
using Mivotor.Torrerix.Common.Symbols.Interfaces;
using Mivotor.Torrerix.Instruments.Server;

namespace Mivotor.Torrerix.Instruments.Client
{
    /// <summary>
    /// How a queue is stopped: after the running samples, at once, at once with the instrument cooling down, or
    /// paused after the running injection.
    /// </summary>
    public enum StopOption
    {
        Normal,
        Immediate,
        Cooldown,
        StopAfterInjection
    }

    public enum SequenceQueueState
    {
        Empty,
        Running,
        Completed,
        Error
    }

    public enum ReadyCheckState
    {
        None,
        Pending,
        Ok,
        Failed
    }

    public enum ReadyCheckOperation
    {
        Continue,
        Retry,
        Fail
    }

    /// <summary>
    /// The caller's side of a ready check: it is told the check's state and may cancel it.
    /// </summary>
    public interface IReadyCheckController
    {
        bool Canceled { get; }

        void SetOperation(ReadyCheckOperation operation);

        void SetState(ReadyCheckState state);
    }

    public class InjectionChangedEventArgs : EventArgs
    {
        public InjectionChangedEventArgs(Uri injectionUri)
        {
            InjectionUri = injectionUri;
        }

        public Uri InjectionUri { get; private set; }
    }

    /// <summary>
    /// The names of the queue's properties in its PropertyChanged events.
    /// </summary>
    public static class QueueControlPropertyNames
    {
        public const string EmergencyMethod = "EmergencyMethod";
        public const string CompletionOperation = "CompletionOperation";
        public const string CurrentInjectionUri = "CurrentInjectionUri";
        public const string PreviousInjectionUri = "PreviousInjectionUri";
        public const string QueueState = "QueueState";
        public const string QueueItems = "QueueItems";
        public const string QueueItemsReady = "QueueItemsReady";
    }

    public partial interface IQueueControl
    {
        /// <summary>
        /// The method the instrument runs when the queue stops in an emergency; null when none is set.
        /// </summary>
        EmergencyMethod EmergencyMethod { get; }

        QueueCompletionOperation CompletionOperation { get; }

        Uri CurrentInjectionUri { get; }

        Uri PreviousInjectionUri { get; }

        SequenceQueueState QueueState { get; }

        bool EnforceSaveElectronicReport { get; }

        bool EnforcePrintReport { get; }

        bool EnforceExportReport { get; }

        event EventHandler<InjectionChangedEventArgs> InjectionStarted;

        event EventHandler<InjectionChangedEventArgs> InjectionEnded;

        /// <summary>
        /// Queues the sequence <paramref name="sequenceUrl"/>: at the end, or with <paramref name="append"/> false
        /// in front of the first item that has not started.
        /// </summary>
        void AddQueueItem(Uri sequenceUrl, bool append);

        void RemoveQueueItem(int index);

        void MoveQueueItem(int currentIndex, int newIndex);

        /// <summary>
        /// Puts the item back to be run again (Pending).
        /// </summary>
        void ResetQueueItemState(Uri sequenceUrl);

        /// <summary>
        /// Puts the item to <paramref name="requestedState"/> (Pending when null); with
        /// <paramref name="updatePosition"/> it moves in front of the first item that has not started.
        /// </summary>
        void ResetQueueItemStateExtended(Uri sequenceUrl, SequenceQueueItemState? requestedState, bool updatePosition);

        /// <summary>
        /// Replaces the item at <paramref name="index"/> by <paramref name="item"/> (its start time and
        /// equilibration, see <see cref="ISequenceQueueUiItem.Synthesize(DateTimeOffset?)"/>).
        /// </summary>
        void UpdateQueueItem(int index, ISequenceQueueUiItem item);

        void SetCompletionOperation(QueueCompletionOperation operation);

        ReadyCheckResults SetEmergencyMethod(EmergencyMethod emergencyMethod);

        /// <summary>
        /// Checks that the queue can run and starts it when no finding blocks it.
        /// </summary>
        ReadyCheckResults CheckAndStartQueue(IReadyCheckController controller);

        /// <summary>
        /// Starts the queue unless an error blocks it (warnings do not).
        /// </summary>
        ReadyCheckResults ForceSequenceQueueStart(IReadyCheckController controller);

        /// <summary>
        /// Checks that the queue can run, without starting it.
        /// </summary>
        ReadyCheckResults ReadyCheck(IReadyCheckController controller);

        void StopQueue(StopOption stopOption);
    }

    public partial interface ISequenceQueueUiItem
    {
        /// <summary>
        /// The instrument's local copy of the sequence; null before it is downloaded.
        /// </summary>
        Uri DownloadUri { get; }

        bool Equilibrate { get; }

        bool IsRunning { get; }

        DateTimeOffset? StartTime { get; }

        /// <summary>
        /// Holds the item's values while the caller changes it: queue refreshes leave it as it is.
        /// </summary>
        void SuspendServerUpdates();

        void ResumeServerUpdates();

        /// <summary>
        /// A copy of the item with the start time <paramref name="startTime"/>.
        /// </summary>
        ISequenceQueueUiItem Synthesize(DateTimeOffset? startTime);

        /// <summary>
        /// A copy of the item with <paramref name="equilibrate"/>.
        /// </summary>
        ISequenceQueueUiItem Synthesize(bool equilibrate);
    }

    /// <summary>
    /// The queue of one instrument as its controller holds it: each change is sent to the controller, then the
    /// queue is read back from it; <see cref="QueueItems"/> raises ListChanged for each change it shows.
    /// </summary>
    public sealed class InstrumentQueue
    {
        private readonly IInstrumentServerDirectory m_Directory;
        private readonly string m_ServerName;
        private readonly string m_InstrumentName;
        private readonly object m_Sync = new object();
        private InstrumentReport m_Report = new InstrumentReport();

        public InstrumentQueue(IInstrumentServerDirectory directory, string serverName, string instrumentName)
        {
            m_Directory = directory;
            m_ServerName = serverName;
            m_InstrumentName = instrumentName;
            QueueItems = new SafeBindingList<ISequenceQueueUiItem>();
        }

        public SafeBindingList<ISequenceQueueUiItem> QueueItems { get; private set; }

        /// <summary>
        /// Raised with the name of each queue property (<see cref="QueueControlPropertyNames"/>) that changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<InjectionChangedEventArgs> InjectionStarted;

        public event EventHandler<InjectionChangedEventArgs> InjectionEnded;

        public EmergencyMethod EmergencyMethod
        {
            get { return m_Report.EmergencyMethod == null ? null : new EmergencyMethod(m_Report.EmergencyMethod); }
        }

        public QueueCompletionOperation CompletionOperation
        {
            get { return m_Report.CompletionOperation; }
        }

        public Uri CurrentInjectionUri
        {
            get { return m_Report.CurrentInjectionUri; }
        }

        public Uri PreviousInjectionUri
        {
            get { return m_Report.PreviousInjectionUri; }
        }

        public SequenceQueueState QueueState
        {
            get { return m_Report.QueueState; }
        }

        public bool EnforceSaveElectronicReport
        {
            get { return m_Report.EnforceSaveElectronicReport; }
        }

        public bool EnforcePrintReport
        {
            get { return m_Report.EnforcePrintReport; }
        }

        public bool EnforceExportReport
        {
            get { return m_Report.EnforceExportReport; }
        }

        /// <summary>
        /// Takes the queue and its settings from <paramref name="report"/> (what the controller reports now).
        /// </summary>
        public void Refresh(InstrumentReport report)
        {
            InstrumentReport previous;
            lock (m_Sync)
            {
                previous = m_Report;
                m_Report = report;
                List<ISequenceQueueUiItem> items = QueueItems.SafeToList(true);
                if (items.Select(item => item.SequenceUri).SequenceEqual(report.Queue.Select(item => item.SequenceUri)))
                {
                    for (int index = 0; index < items.Count; index++)
                    {
                        if (((QueueItem)items[index]).Update(report.Queue[index]))
                        {
                            QueueItems.ResetItem(index);
                        }
                    }
                }
                else
                {
                    QueueItems.RaiseListChangedEvents = false;
                    QueueItems.Clear();
                    QueueItems.RaiseListChangedEvents = true;
                    QueueItems.AddMany(report.Queue.Select(item => new QueueItem(item, OnItemResumed)));
                }
            }
            if (!Equals(previous.EmergencyMethod, report.EmergencyMethod))
            {
                OnPropertyChanged(QueueControlPropertyNames.EmergencyMethod);
            }
            if (previous.CompletionOperation != report.CompletionOperation)
            {
                OnPropertyChanged(QueueControlPropertyNames.CompletionOperation);
            }
            if (previous.QueueState != report.QueueState)
            {
                OnPropertyChanged(QueueControlPropertyNames.QueueState);
            }
            if (!Equals(previous.PreviousInjectionUri, report.PreviousInjectionUri))
            {
                OnPropertyChanged(QueueControlPropertyNames.PreviousInjectionUri);
            }
            if (!Equals(previous.CurrentInjectionUri, report.CurrentInjectionUri))
            {
                if (previous.CurrentInjectionUri != null)
                {
                    InjectionEnded?.Invoke(this, new InjectionChangedEventArgs(previous.CurrentInjectionUri));
                }
                OnPropertyChanged(QueueControlPropertyNames.CurrentInjectionUri);
                if (report.CurrentInjectionUri != null)
                {
                    InjectionStarted?.Invoke(this, new InjectionChangedEventArgs(report.CurrentInjectionUri));
                }
            }
        }

        public void AddQueueItem(Uri sequenceUrl, bool append)
        {
            Change(queue =>
            {
                int index = append ? queue.Queue.Count : FirstNotStarted(queue);
                queue.Queue.Insert(index, new SequenceQueueReport { SequenceUri = sequenceUrl, RunState = SequenceQueueItemState.Pending });
            });
        }

        public void RemoveQueueItem(int index)
        {
            Change(queue => queue.Queue.RemoveAt(CheckIndex(queue, index)));
        }

        public void MoveQueueItem(int currentIndex, int newIndex)
        {
            Change(queue =>
            {
                SequenceQueueReport item = queue.Queue[CheckIndex(queue, currentIndex)];
                queue.Queue.RemoveAt(currentIndex);
                queue.Queue.Insert(CheckIndex(queue, newIndex, 1), item);
            });
        }

        public void ResetQueueItemState(Uri sequenceUrl)
        {
            ResetQueueItemStateExtended(sequenceUrl, null, false);
        }

        public void ResetQueueItemStateExtended(Uri sequenceUrl, SequenceQueueItemState? requestedState, bool updatePosition)
        {
            Change(queue =>
            {
                SequenceQueueReport item = queue.Queue.FirstOrDefault(entry => entry.SequenceUri == sequenceUrl);
                if (item == null)
                {
                    throw new InstrumentException(string.Format("The queue holds no sequence {0}.", sequenceUrl));
                }
                item.RunState = requestedState ?? SequenceQueueItemState.Pending;
                if (updatePosition)
                {
                    queue.Queue.Remove(item);
                    queue.Queue.Insert(FirstNotStarted(queue), item);
                }
            });
        }

        public void UpdateQueueItem(int index, ISequenceQueueUiItem item)
        {
            Change(queue =>
            {
                SequenceQueueReport entry = queue.Queue[CheckIndex(queue, index)];
                entry.StartTime = item.StartTime;
                entry.Equilibrate = item.Equilibrate;
            });
        }

        public void SetCompletionOperation(QueueCompletionOperation operation)
        {
            Change(queue => queue.CompletionOperation = operation);
        }

        /// <summary>
        /// Sets the emergency method (null clears it). The controller downloads it when it runs it, so no ready
        /// check applies here: the results hold no finding.
        /// </summary>
        public ReadyCheckResults SetEmergencyMethod(EmergencyMethod emergencyMethod)
        {
            Change(queue => queue.EmergencyMethod = emergencyMethod == null ? null : emergencyMethod.OriginalUrl);
            return new ReadyCheckResults(Enumerable.Empty<ReadyCheckResultItem>());
        }

        public ReadyCheckResults CheckAndStartQueue(IReadyCheckController controller)
        {
            return CheckAndStart(controller, true, false);
        }

        public ReadyCheckResults ForceSequenceQueueStart(IReadyCheckController controller)
        {
            return CheckAndStart(controller, true, true);
        }

        public ReadyCheckResults ReadyCheck(IReadyCheckController controller)
        {
            return CheckAndStart(controller, false, false);
        }

        /// <summary>
        /// Stops the queue: with <see cref="StopOption.Normal"/> the running samples end first, with
        /// <see cref="StopOption.StopAfterInjection"/> the running sequence pauses (the queue holds), else the
        /// running samples are cancelled.
        /// </summary>
        public void StopQueue(StopOption stopOption)
        {
            Change(queue =>
            {
                if (stopOption == StopOption.StopAfterInjection)
                {
                    foreach (SequenceQueueReport item in queue.Queue.Where(entry => entry.RunState == SequenceQueueItemState.Running))
                    {
                        item.RunState = SequenceQueueItemState.Paused;
                    }
                    return;
                }
                if (stopOption != StopOption.Normal)
                {
                    foreach (SequenceQueueReport item in queue.Queue.Where(entry => QueueItem.IsRunningState(entry.RunState)))
                    {
                        item.RunState = SequenceQueueItemState.Cancelled;
                    }
                }
                queue.QueueState = queue.Queue.Count == 0 ? SequenceQueueState.Empty : SequenceQueueState.Completed;
            });
        }

        /// <summary>
        /// The ready check: an empty queue or a queue that runs already cannot start; a queued sequence the
        /// instrument has run before (Finished, Cancelled, Failed) is reported as a warning, since it would not
        /// run again.
        /// </summary>
        private ReadyCheckResults CheckAndStart(IReadyCheckController controller, bool start, bool ignoreWarnings)
        {
            if (controller != null)
            {
                controller.SetState(ReadyCheckState.Pending);
            }
            InstrumentReport queue = Read();
            var findings = new List<ReadyCheckResultItem>();
            if (queue.Queue.Count == 0)
            {
                findings.Add(new ReadyCheckResultItem("The queue is empty.", AuditLevel.Error));
            }
            else if (queue.QueueState == SequenceQueueState.Running)
            {
                findings.Add(new ReadyCheckResultItem("The queue is running already.", AuditLevel.Error));
            }
            foreach (SequenceQueueReport item in queue.Queue.Where(entry => entry.RunState == SequenceQueueItemState.Finished
                                                                             || entry.RunState == SequenceQueueItemState.Cancelled
                                                                             || entry.RunState == SequenceQueueItemState.Failed))
            {
                findings.Add(new ReadyCheckResultItem(string.Format("The sequence {0} has run already ({1}).", item.SequenceUri, item.RunState), AuditLevel.Warn, item.SequenceUri));
            }
            bool blocked = findings.Any(item => ReadyCheckResults.Blocks(item, ignoreWarnings));
            if (controller != null)
            {
                controller.SetState(blocked ? ReadyCheckState.Failed : ReadyCheckState.Ok);
            }
            bool started = start && !blocked && (controller == null || !controller.Canceled);
            if (started)
            {
                Change(update => update.QueueState = SequenceQueueState.Running);
            }
            return new ReadyCheckResults(findings, started);
        }

        private InstrumentReport Read()
        {
            InstrumentReport report = m_Directory.GetInstruments(m_ServerName).FirstOrDefault(item => item.Name == m_InstrumentName);
            if (report == null)
            {
                throw new InstrumentException(string.Format("The instrument {0} is no longer on {1}.", m_InstrumentName, m_ServerName));
            }
            return report;
        }

        /// <summary>
        /// Reads the queue from the controller, applies <paramref name="change"/>, sends it back and shows the
        /// controller's queue.
        /// </summary>
        private void Change(Action<InstrumentReport> change)
        {
            InstrumentReport queue = Read();
            change(queue);
            m_Directory.UpdateQueue(m_ServerName, queue);
            Refresh(Read());
        }

        private static int FirstNotStarted(InstrumentReport queue)
        {
            int index = 0;
            while (index < queue.Queue.Count && queue.Queue[index].RunState != SequenceQueueItemState.Pending
                   && queue.Queue[index].RunState != SequenceQueueItemState.WaitingForStart)
            {
                index++;
            }
            return index;
        }

        private static int CheckIndex(InstrumentReport queue, int index, int extra = 0)
        {
            if (index < 0 || index >= queue.Queue.Count + extra)
            {
                throw new InstrumentException(string.Format("The queue holds no item {0} (it holds {1}).", index, queue.Queue.Count));
            }
            return index;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// An item took the values that came while it was suspended: the list shows the change.
        /// </summary>
        private void OnItemResumed(QueueItem item)
        {
            int index = QueueItems.IndexOf(item);
            if (index >= 0)
            {
                QueueItems.ResetItem(index);
            }
        }

        /// <summary>
        /// One sequence of the queue as the controller reported it last.
        /// </summary>
        private sealed class QueueItem : ISequenceQueueUiItem
        {
            private readonly object m_Sync = new object();
            private readonly Action<QueueItem> m_Resumed;
            private SequenceQueueReport m_Report;
            private SequenceQueueReport m_Pending;
            private int m_Suspended;

            public QueueItem(SequenceQueueReport report, Action<QueueItem> resumed)
            {
                m_Report = report;
                m_Resumed = resumed;
            }

            public Uri SequenceUri
            {
                get { return m_Report.SequenceUri; }
            }

            public SequenceQueueItemState RunState
            {
                get { return m_Report.RunState; }
            }

            public Uri DownloadUri
            {
                get { return m_Report.DownloadUri; }
            }

            public bool Equilibrate
            {
                get { return m_Report.Equilibrate; }
            }

            public bool IsRunning
            {
                get { return IsRunningState(m_Report.RunState); }
            }

            public DateTimeOffset? StartTime
            {
                get { return m_Report.StartTime; }
            }

            public void SuspendServerUpdates()
            {
                lock (m_Sync)
                {
                    m_Suspended++;
                }
            }

            /// <summary>
            /// Ends a suspension; the values the controller sent meanwhile are taken now.
            /// </summary>
            public void ResumeServerUpdates()
            {
                lock (m_Sync)
                {
                    if (m_Suspended == 0 || --m_Suspended > 0 || m_Pending == null)
                    {
                        return;
                    }
                    m_Report = m_Pending;
                    m_Pending = null;
                }
                m_Resumed?.Invoke(this);
            }

            public ISequenceQueueUiItem Synthesize(DateTimeOffset? startTime)
            {
                SequenceQueueReport copy = m_Report.Copy();
                copy.StartTime = startTime;
                return new QueueItem(copy, null);
            }

            public ISequenceQueueUiItem Synthesize(bool equilibrate)
            {
                SequenceQueueReport copy = m_Report.Copy();
                copy.Equilibrate = equilibrate;
                return new QueueItem(copy, null);
            }

            /// <summary>
            /// Takes the controller's values (while suspended: when resumed); true when a value changed now.
            /// </summary>
            internal bool Update(SequenceQueueReport report)
            {
                lock (m_Sync)
                {
                    if (m_Suspended > 0)
                    {
                        m_Pending = report;
                        return false;
                    }
                    if (report.Equals(m_Report))
                    {
                        return false;
                    }
                    m_Report = report;
                    return true;
                }
            }

            internal static bool IsRunningState(SequenceQueueItemState state)
            {
                switch (state)
                {
                    case SequenceQueueItemState.Downloading:
                    case SequenceQueueItemState.PendingStartAfterDownload:
                    case SequenceQueueItemState.RunningSmartStartup:
                    case SequenceQueueItemState.RunningWakeup:
                    case SequenceQueueItemState.Running:
                    case SequenceQueueItemState.Paused:
                    case SequenceQueueItemState.Uploading:
                    case SequenceQueueItemState.Captured:
                    case SequenceQueueItemState.Preparing:
                    case SequenceQueueItemState.Starting:
                    case SequenceQueueItemState.Processing:
                    case SequenceQueueItemState.Stopping:
                    case SequenceQueueItemState.Finishing:
                    case SequenceQueueItemState.Aborting:
                        return true;
                    default:
                        return false;
                }
            }
        }
    }
}

namespace Mivotor.Torrerix.Instruments.Server
{
    /// <summary>
    /// What a controller does when its queue is done.
    /// </summary>
    public enum QueueCompletionOperation
    {
        Nothing,
        StandBy,
        Shutdown,
        Wakeup
    }

    /// <summary>
    /// An instrument method set as a queue's emergency method: its data-vault URL and, once the controller has
    /// downloaded it, its local copy.
    /// </summary>
    public sealed class EmergencyMethod
    {
        public EmergencyMethod(Uri originalUrl)
        {
            OriginalUrl = originalUrl;
        }

        public Uri OriginalUrl { get; private set; }

        public Uri LocalUrl { get; set; }

        public bool IsDownloaded
        {
            get { return LocalUrl != null; }
        }
    }

    public partial interface IInstrumentServerDirectory
    {
        /// <summary>
        /// Stores the queue of the instrument <paramref name="queue"/>.Name with its settings (completion
        /// operation, emergency method, queue state); throws when the controller does not answer.
        /// </summary>
        void UpdateQueue(string serverName, InstrumentReport queue);
    }

    public partial class InstrumentReport
    {
        public Client.SequenceQueueState QueueState { get; set; }

        public QueueCompletionOperation CompletionOperation { get; set; }

        /// <summary>
        /// The data-vault URL of the emergency method; null when none is set.
        /// </summary>
        public Uri EmergencyMethod { get; set; }

        public Uri CurrentInjectionUri { get; set; }

        public Uri PreviousInjectionUri { get; set; }

        public bool EnforceSaveElectronicReport { get; set; }

        public bool EnforcePrintReport { get; set; }

        public bool EnforceExportReport { get; set; }
    }

    public partial class SequenceQueueReport
    {
        public Uri DownloadUri { get; set; }

        public DateTimeOffset? StartTime { get; set; }

        public bool Equilibrate { get; set; }

        public SequenceQueueReport Copy()
        {
            return (SequenceQueueReport)MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            var other = obj as SequenceQueueReport;
            return other != null && other.SequenceUri == SequenceUri && other.RunState == RunState && other.DownloadUri == DownloadUri
                   && Equals(other.StartTime, StartTime) && other.Equilibrate == Equilibrate;
        }

        public override int GetHashCode()
        {
            return SequenceUri == null ? 0 : SequenceUri.GetHashCode();
        }
    }
}

namespace Mivotor.Torrerix.Instruments.Client
{
    /// <summary>
    /// The queue of the client instrument (<see cref="IQueueControl"/>): kept by <see cref="InstrumentQueue"/>,
    /// whose property changes the instrument raises as its own.
    /// </summary>
    public partial class Instrument
    {
        private readonly object m_QueueSync = new object();
        private InstrumentQueue m_Queue;

        private InstrumentQueue Queue
        {
            get
            {
                lock (m_QueueSync)
                {
                    if (m_Queue == null)
                    {
                        m_Queue = new InstrumentQueue(m_Directory, ServerName, Name);
                        m_Queue.PropertyChanged += (sender, args) => OnPropertyChanged(args.PropertyName);
                    }
                    return m_Queue;
                }
            }
        }

        public event EventHandler<InjectionChangedEventArgs> InjectionStarted
        {
            add { Queue.InjectionStarted += value; }
            remove { Queue.InjectionStarted -= value; }
        }

        public event EventHandler<InjectionChangedEventArgs> InjectionEnded
        {
            add { Queue.InjectionEnded += value; }
            remove { Queue.InjectionEnded -= value; }
        }

        public EmergencyMethod EmergencyMethod => Queue.EmergencyMethod;

        public QueueCompletionOperation CompletionOperation => Queue.CompletionOperation;

        public Uri CurrentInjectionUri => Queue.CurrentInjectionUri;

        public Uri PreviousInjectionUri => Queue.PreviousInjectionUri;

        public SequenceQueueState QueueState => Queue.QueueState;

        public bool EnforceSaveElectronicReport => Queue.EnforceSaveElectronicReport;

        public bool EnforcePrintReport => Queue.EnforcePrintReport;

        public bool EnforceExportReport => Queue.EnforceExportReport;

        public void AddQueueItem(Uri sequenceUrl, bool append) => Queue.AddQueueItem(sequenceUrl, append);

        public void RemoveQueueItem(int index) => Queue.RemoveQueueItem(index);

        public void MoveQueueItem(int currentIndex, int newIndex) => Queue.MoveQueueItem(currentIndex, newIndex);

        public void ResetQueueItemState(Uri sequenceUrl) => Queue.ResetQueueItemState(sequenceUrl);

        public void ResetQueueItemStateExtended(Uri sequenceUrl, SequenceQueueItemState? requestedState, bool updatePosition)
            => Queue.ResetQueueItemStateExtended(sequenceUrl, requestedState, updatePosition);

        public void UpdateQueueItem(int index, ISequenceQueueUiItem item) => Queue.UpdateQueueItem(index, item);

        public void SetCompletionOperation(QueueCompletionOperation operation) => Queue.SetCompletionOperation(operation);

        public ReadyCheckResults SetEmergencyMethod(EmergencyMethod emergencyMethod) => Queue.SetEmergencyMethod(emergencyMethod);

        public ReadyCheckResults CheckAndStartQueue(IReadyCheckController controller) => Queue.CheckAndStartQueue(controller);

        public ReadyCheckResults ForceSequenceQueueStart(IReadyCheckController controller) => Queue.ForceSequenceQueueStart(controller);

        public ReadyCheckResults ReadyCheck(IReadyCheckController controller) => Queue.ReadyCheck(controller);

        public void StopQueue(StopOption stopOption) => Queue.StopQueue(stopOption);
    }
}
