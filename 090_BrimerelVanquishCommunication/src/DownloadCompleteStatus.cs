/*
 * Lists the stages of a download-complete message, from unsent to each kind of reply.
 */
namespace Brimerel.Vanquish.Communication
{
      internal enum DownloadCompleteStatus
        {
            NotSendYet,
            Sent,
            GotBusy,
            GotOk,
            GotError
        }
}
