/*
 * Maps each state of a sequence queue item from the instrument server library to a display string
 * read from the application's resources; callers invoke it as an extension, for example
 * state.DecodeState().
 */
using System.Windows.Forms;
using Mivotor.Torrerix.Instruments.Server;
using Brimerel.Chromeleon.ChromeleonDashboard.Properties;

namespace Brimerel.Chromeleon.ChromeleonDashboard.Misc
{
    public static class CoreExtensions
    {
        /// <summary>
        /// Lookup is a plain switch with one case per named state, so Paused yields the SQIS_PAUSED
        /// resource text, and nothing is cached or stored between calls.
        /// </summary>
        public static string DecodeState(this SequenceQueueItemState state)
        {
            switch (state)
            {
                case SequenceQueueItemState.Cancelled:
                    return Resources.SQIS_CANCELLED;
                case SequenceQueueItemState.DownloadFailed:
                    return Resources.SQIS_DOWNLOADFAILED;
                case SequenceQueueItemState.Downloading:
                    return Resources.SQIS_DOWNLOADING;
                case SequenceQueueItemState.Failed:
                    return Resources.SQIS_FAILED;
                case SequenceQueueItemState.Finished:
                    return Resources.SQIS_FINISHED;
                case SequenceQueueItemState.Paused:
                    return Resources.SQIS_PAUSED;
                case SequenceQueueItemState.Pending:
                    return Resources.SQIS_PENDING;
                case SequenceQueueItemState.PendingStartAfterDownload:
                    return Resources.SQIS_PENDINGSTARTAFTERDOWNLOAD;
                case SequenceQueueItemState.Running:
                    return Resources.SQIS_RUNNING;
                case SequenceQueueItemState.RunningSmartStartup:
                    return Resources.SQIS_RUNNINGSMARTSTARTUP;
                case SequenceQueueItemState.RunningWakeup:
                    return Resources.SQIS_RUNNINGWAKEUP;
                case SequenceQueueItemState.UploadFailed:
                    return Resources.SQIS_UPLOADFAILED;
                case SequenceQueueItemState.Uploading:
                    return Resources.SQIS_UPLOADING;
                case SequenceQueueItemState.WaitingForStart:
                    return Resources.SQIS_WAITINGFORSTART;
                // Any value that matches none of the cases, such as an integer cast to the enum
                // outside its named members, lands here and gets the unknown text instead of
                // throwing.
                default:
                    return Resources.SQIS_UNKNOWN;
            }
        }
    }
}
