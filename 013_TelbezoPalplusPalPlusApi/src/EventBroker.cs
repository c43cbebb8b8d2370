/*
 * Hands event messages to polling clients through a fixed ring buffer of 1000 slots.
 * PublishMessage gives each message a rising index and stores it under a lock on the array. It
 * then signals a wake-up event and raises Published. ReceiveMessages waits in half-second slices
 * for new messages, for up to 7.5 seconds or until the caller aborts. It then returns each
 * buffered message after the caller's last id that the client may see. Default event types reach
 * every client; other types reach only clients that registered them through
 * EnableEventTypesForClient.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Telbezo.Palplus.Base.Exceptions;
using NLog;

namespace Telbezo.Palplus.PalPlusApi
{
    public class EventBroker
    {
        private const int MSQ_QUEUE_SIZE = 1000;

        private static readonly Logger logger = LogManager.GetLogger(typeof(EventBroker).FullName);

        private readonly TimeSpan MSQ_READ_TIMEOUT = TimeSpan.FromSeconds(7.5);

        private readonly IMachineLocalService machineLocalService;

		/// <summary>
		/// Slot i % 1000 holds message i, so each slot is reused every 1000 messages.
		/// </summary>
		private readonly EventMessage[] messages = new EventMessage[MSQ_QUEUE_SIZE];

        private readonly ManualResetEvent newMessages = new ManualResetEvent(false);


        /// <summary>
        /// Id of the newest message. It is -1 until the first PublishMessage, so the first message
        /// gets id 0.
        /// </summary>
        private long currentIndex = -1;

        public EventBroker(IMachineLocalService machineLocalService)
        {
            if (machineLocalService == null)
            {
                throw new ArgumentNullException("machineLocalService");
            }

            this.machineLocalService = machineLocalService;
        }


        /// <summary>
        /// Null or empty types raise ArgumentNullException, and an unknown client raises
        /// PalResourceNotAvailableException. Default types are dropped before registering, so if
        /// only defaults are given nothing is registered.
        /// </summary>
        public void EnableEventTypesForClient(Guid clientId, String[] types)
        {
            if (clientId == Guid.Empty)
            {
                throw new ArgumentException( "clientId");
            }

            if (types == null || types.Length == 0)
            {
				throw new ArgumentNullException("types");
            }

            var session = machineLocalService.GetClientSession(clientId);
            if (null == session)
            {
                throw new PalResourceNotAvailableException("The given client " + clientId +" is unknown!");
            }
            // filter only event types!
            var eventTypes = new List<String>(types.Length);
            foreach (var type in types)
            {
                // default event types are always emitted and need no registration
                if (EventTypes.GetDefaultEventTypes().Contains(type))
                {
                    continue;
                }
                // A name counts as known only if EventTypes has a public field of exactly that
                // name, which its constants provide.
                if (null == typeof(EventTypes).GetField(type))
                {
                    throw new ArgumentOutOfRangeException("types", "Unknown EventType :" + type);
                }
                eventTypes.Add(type);
            }
            if (eventTypes.Count > 0)
            {
                session.RegisterEventTypes(eventTypes);
                logger.Info("Enabled event types:{1} to be emited to Client:{0} ", clientId, string.Join(",", eventTypes.ToArray()));
            }
        }


        /// <summary>
        /// Default types pass for any client, and an empty client id gets nothing else. Otherwise
        /// the session's registered types decide; any exception during that check is logged at
        /// Debug and counts as not allowed.
        /// </summary>
        private Boolean CanEmitMessage(Guid clientId, EventMessage message)
        {
            if (EventTypes.GetDefaultEventTypes().Contains(message.MessageType))
            {
                return true;
            }

			if (Guid.Empty.Equals(clientId))
			{
				// only emit default event types!
				return false;
			}

            try
            {
                return machineLocalService.GetClientSession(clientId).SupportedEventTypes.Contains(message.MessageType);
            }
            catch(Exception ex) // unlikely
            {
                logger.Debug("CanEmitMessage Client:" + clientId + ". "+ ex.Message);
            }

            return false;
        }

		public void PublishMessage(EventMessage message)
        {
			lock (this.messages)
            {
                this.currentIndex++;
                message.Id = this.currentIndex;
                this.messages[message.Id % this.messages.Length] = message;
                this.newMessages.Set();
            }
			// Raised outside the lock, after the message is stored and waiters have been woken.
			if (Published != null) Published(this, new EventMessageArgs(message));
        }

    	public long GetMessageId()
    	{
    		return currentIndex;
    	}


        /// <summary>
        /// Example: with currentIndex 1004 and lastReceivedMsgId 1001 there is no wait, and slots
        /// 2, 3 and 4 are checked for messages 1002 to 1004.
        /// </summary>
        public EventMessage[] ReceiveMessages(Guid clientId, Func<Boolean> checkAbort, long lastReceivedMsgId)
        {
            DateTime endTime = DateTime.Now.Add(MSQ_READ_TIMEOUT);
            if (lastReceivedMsgId >= this.currentIndex)
            {
                // Resetting before the wait means only a PublishMessage after this point wakes the
                // loop. A timeout or checkAbort returning true yields an empty array.
                this.newMessages.Reset();
                while (!this.newMessages.WaitOne(500, false))
                {
                    if (DateTime.Now > endTime || checkAbort())
                    {
                        return new EventMessage[0];
                    }
                }
            }

            lock (this.messages)
            {
				// Capacity is the number of new ids, clamped at zero when the caller's id is
				// ahead.
				List<EventMessage> list = new List<EventMessage>((int)Math.Max(0, currentIndex - lastReceivedMsgId));
				for (long i = lastReceivedMsgId + 1; i <= currentIndex; i++)
                {
					EventMessage message = this.messages[i % this.messages.Length];
                    if (CanEmitMessage(clientId, message))
                    {
                        list.Add(message);
                    }
                    else
                    {
                        logger.Debug("Skipping unregistered message eventType [{0}] for Client:{1}. This might be due an older client connected to this newer FW."
                                    , message.MessageType
                                    , clientId);
                    }
                }
                return list.ToArray();
            }
        }

		public event EventHandler<EventMessageArgs> Published;
    }
}
