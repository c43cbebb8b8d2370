// The e-mail notification settings of a sequence: which queue events notify whom, and the mail text.
namespace Mivotor.Torrerix.Common.Notifications
{
    public class NotificationSettings
    {
        public bool NotificationsEnabled { get; set; }
        public bool NotifySequenceFinished { get; set; }
        public bool NotifySequenceAborted { get; set; }
        public bool NotifySequenceCancelled { get; set; }
        public string NotifyFinishedRecipient { get; set; }
        public string NotifyAbortedRecipient { get; set; }
        public string NotifyCancelledRecipient { get; set; }
        public string EmailSubject { get; set; }
        public string EmailBody { get; set; }
        public bool IncludeQueueStarter { get; set; }
        public bool IncludeCanceller { get; set; }
        public bool IncludeCreator { get; set; }
    }
}
