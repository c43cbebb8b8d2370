using System;
using System.Collections.Generic;
using Mivotor.Torrerix.Instruments.Client;

namespace Mivotor.Torrerix.Instruments.Server
{
    /// <summary>
    /// The state of a sequence in an instrument's queue.
    /// </summary>
    public enum SequenceQueueItemState
    {
        Pending,
        WaitingForStart,
        Downloading,
        PendingStartAfterDownload,
        DownloadFailed,
        RunningSmartStartup,
        RunningWakeup,
        Running,
        Paused,
        Uploading,
        UploadFailed,
        Finished,
        Cancelled,
        Failed,

        // The names of the SDK's queue (070): Idle is a finished item, Queued one waiting for its start,
        // Stopped a cancelled one.
        Idle = Finished,
        Queued = WaitingForStart,
        Stopped = Cancelled,
        Captured = Failed + 1,
        Locked,
        Preparing,
        Starting,
        Checking,
        Processing,
        Stopping,
        Finishing,
        Aborting
    }

    /// <summary>
    /// The instrument controllers (Instrument Servers) that discovery names, as their clients reach them.
    /// </summary>
    public partial interface IInstrumentServerDirectory
    {
        /// <summary>
        /// The names of the instrument controller PCs.
        /// </summary>
        IList<string> GetServerNames();

        /// <summary>
        /// The instruments of one controller with their run state and queue, as it reports them now; throws when
        /// the controller does not answer.
        /// </summary>
        IList<InstrumentReport> GetInstruments(string serverName);
    }

    /// <summary>
    /// What a controller reports of one of its instruments.
    /// </summary>
    public partial class InstrumentReport
    {
        public string Name { get; set; }

        public InstrumentRunState RunState { get; set; }

        public IList<SequenceQueueReport> Queue { get; set; } = new List<SequenceQueueReport>();
    }

    /// <summary>
    /// What a controller reports of one sequence in an instrument's queue.
    /// </summary>
    public partial class SequenceQueueReport
    {
        public Uri SequenceUri { get; set; }

        public SequenceQueueItemState RunState { get; set; }
    }
}
