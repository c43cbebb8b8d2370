/*
 * Turns raw binary status updates into data-logging packets and hands each packet to the
 * subscriptions that want it. ProcessUpdate decodes the bytes and passes the packet to
 * NotifySubscribers. NotifySubscribers delivers it only to handlers whose subscriber is a
 * LocalDataLoggerEndpoint and whose topic equals the packet's topic.
 */
using System.Linq;
using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;
using NLog;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal abstract class BinarySubscriptionReceiverBase : StatusReceiverBase
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();


        protected BinarySubscriptionReceiverBase(IConnectionContext connectionContext)
            : base(connectionContext)
        {}

        protected void ProcessUpdate(byte[] statusUpdate)
        {
            try
            {
                var packet = DataLoggingPacketHelper.ToDataLoggingPacket(statusUpdate);
                if (logger.IsTraceEnabled)
                    logger.Trace("ProcessUpdate " + packet.Topic + ":" + packet);

                NotifySubscribers(packet);
            }
            catch (PalException e)
            {
                // PAL failures during decoding or delivery are logged and swallowed, so the caller
                // keeps receiving later updates. Any other exception is logged as fatal and
                // rethrown below.
                logger.ErrorException("Error while notifying subscribers.", e);
            }
            catch (System.Exception e)
            {
                logger.FatalException("Unhandled exception while notifying subscribers.", e);
                throw;
            }
        }

        protected void NotifySubscribers(DataLoggingPacket packet)
        {
            // Iterates over a snapshot array, so handlers may be added or removed while notifying.
            // Handlers with other endpoint types or other topics are skipped.
            foreach (var subscriptionHandler in SubscriptionHandlers.ToArray())
            {
                var subscriberEndpoint = subscriptionHandler.Subscription.SubscriberEndpoint as LocalDataLoggerEndpoint;
                if (subscriberEndpoint != null)
                {
                    if (subscriptionHandler.Subscription.Topic == packet.Topic)
                        subscriberEndpoint.NotifyStatusUpdate(packet);
                }
            }
        }
    }
}
