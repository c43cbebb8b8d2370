/*
 * Exposes a notifications settings object to the SDK, with change notification. Every getter reads
 * the matching property of the underlying settings. Every setter passes the new value, an
 * expression naming the property and a write lambda to SetPropertyValue from the notification
 * base. The settings cover per-event flags for finished, aborted and cancelled sequences, a
 * recipient string for each of these events, the email subject and body, and three include flags.
 */
namespace Brimerel.Torrerix.Sdk.Types
{
    using System.Linq.Expressions;
    using SdkInterfacesData = Brimerel.Torrerix.Sdk.Interfaces.Data;
    using TorrerixAdaptee = Mivotor.Torrerix.Common.Notifications;
    using Common = Brimerel.Torrerix.Sdk.Common;

    internal class NotificationSettings : Common.NotificationAdapterItem<TorrerixAdaptee.NotificationSettings>,
                                          SdkInterfacesData.INotificationSettings
    {
        #region Constructors & Destructor

        public NotificationSettings(TorrerixAdaptee.NotificationSettings adaptee)
            : base(adaptee)
        {}
                
        #endregion

        #region Sdk.Interfaces.Types.INotificationSettings Implementation

        public bool NotificationsEnabled
        {
            get { return Adaptee.NotificationsEnabled; }
            // Each setter follows this pattern, and the lambda is the only place the underlying
            // settings are written.
            set { SetPropertyValue(value, () => NotificationsEnabled, newValue => { Adaptee.NotificationsEnabled = newValue; }); }
        }

        /// <summary>
        /// The finished, aborted and cancelled flags each match a separate recipient property
        /// further down, and this wrapper sets them independently.
        /// </summary>
        public bool NotifySequenceFinished
        {
            get { return Adaptee.NotifySequenceFinished; }
            set { SetPropertyValue(value, () => NotifySequenceFinished, newValue => { Adaptee.NotifySequenceFinished = newValue; }); }
        }

        public bool NotifySequenceAborted
        {
            get { return Adaptee.NotifySequenceAborted; }
            set { SetPropertyValue(value, () => NotifySequenceAborted, newValue => { Adaptee.NotifySequenceAborted = newValue; }); }
        }

        public bool NotifySequenceCancelled
        {
            get { return Adaptee.NotifySequenceCancelled; }
            set { SetPropertyValue(value, () => NotifySequenceCancelled, newValue => { Adaptee.NotifySequenceCancelled = newValue; }); }
        }

        /// <summary>
        /// Recipient strings are stored as given. Nothing here checks or splits them.
        /// </summary>
        public string NotifyFinishedRecipient
        {
            get { return Adaptee.NotifyFinishedRecipient; }
            set { SetPropertyValue(value, () => NotifyFinishedRecipient, newValue => { Adaptee.NotifyFinishedRecipient = newValue; }); }
        }

        public string NotifyAbortedRecipient
        {
            get { return Adaptee.NotifyAbortedRecipient; }
            set { SetPropertyValue(value, () => NotifyAbortedRecipient, newValue => { Adaptee.NotifyAbortedRecipient = newValue; }); }
        }

        public string NotifyCancelledRecipient
        {
            get { return Adaptee.NotifyCancelledRecipient; }
            set { SetPropertyValue(value, () => NotifyCancelledRecipient, newValue => { Adaptee.NotifyCancelledRecipient = newValue; }); }
        }

        /// <summary>
        /// Subject and body are passed through unchanged, with no null or empty handling at this
        /// layer.
        /// </summary>
        public string EmailSubject
        {
            get { return Adaptee.EmailSubject; }
            set { SetPropertyValue(value, () => EmailSubject, newValue => { Adaptee.EmailSubject = newValue; }); }
        }

        public string EmailBody
        {
            get { return Adaptee.EmailBody; }
            set { SetPropertyValue(value, () => EmailBody, newValue => { Adaptee.EmailBody = newValue; }); }
        }

        /// <summary>
        /// This flag and the two after it are plain booleans on the underlying settings, set the
        /// same way as the event flags.
        /// </summary>
        public bool IncludeQueueStarter
        {
            get { return Adaptee.IncludeQueueStarter; }
            set { SetPropertyValue(value, () => IncludeQueueStarter, newValue => { Adaptee.IncludeQueueStarter = newValue; }); }
        }

        public bool IncludeCanceller
        {
            get { return Adaptee.IncludeCanceller; }
            set { SetPropertyValue(value, () => IncludeCanceller, newValue => { Adaptee.IncludeCanceller = newValue; }); }
        }

        public bool IncludeCreator
        {
            get { return Adaptee.IncludeCreator; }
            set { SetPropertyValue(value, () => IncludeCreator, newValue => { Adaptee.IncludeCreator = newValue; }); }
        }
        #endregion
    }
}
