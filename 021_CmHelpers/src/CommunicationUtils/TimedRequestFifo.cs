using System;
using System.Collections.Generic;
using System.Threading;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// A fifo queue for timed request. The fifo takes care that the queue is processed at the given time.
    /// This queue is ordered by time for executing in ascending order.
    /// </summary>
    public class TimedRequestFifo : GenericFifo<ITimedRequest>, ITimedRequestStorage
    {
        /// <summary>
        /// One-shot timer created in DoInit. Its due time is moved to the head's ExecutionTime
        /// whenever the head changes, and it never repeats.
        /// </summary>
        private Timer m_Timer = null;

        /// <summary>
        /// This method adds the item to the internal list. This method is called in a synchronized context.
        /// </summary>
        /// <param name="toAdd">The request to add</param>
        protected override bool DoAdd(ITimedRequest toAdd)
        {
            bool result = base.DoAdd(toAdd);
            if (this.List != null && this.List.First != null)
            {
                // Rearmed only when the new item became the head. An item inserted further back is
                // due no earlier than the head.
                if (this.List.First.Value == toAdd)
                {
                    this.SetupTimer();
                }
            }
            return result;
        }

        /// <summary>
        /// This method will be called in method GetNext() (in a synchonized context) befor GetNext() will return a value
        /// -> not initialized state of Dispatcher due to missing call of InitializeStorage
        /// </summary>
        /// <returns>The next due request or null</returns>
        protected override ITimedRequest DoGetNext()
        {
            ITimedRequest item = null;
            // Hands out only the head, and only when it is due or cancelled. A cancelled item
            // behind a head that is not yet due waits until the head is due.
            if (this.List.Count > 0 && this.List.First.Value.IsTimeOrCanceled())
            {
                item = base.DoGetNext();
                // Rearms the timer for the new head after removal.
                this.SetupTimer();
            }
            return item;
        }

        /// <summary>
        /// This method will be called in method InitializeStorage() and sets up the queue and its timer.
        /// </summary>
        /// <param name="allowDuplicates">true if duplicated entries are allowed</param>
        protected override void DoInit(bool allowDuplicates)
        {
            base.DoInit(allowDuplicates);
            // A due time and period of -1 ms create the timer disarmed. It fires only after
            // SetupTimer.
            m_Timer = new Timer(OnTimer, this, new TimeSpan(0, 0, 0, 0, -1), new TimeSpan(0, 0, 0, 0, -1));
        }

        /// <summary>
        /// Cancels all periodic requests and clears the queue.
        /// This method is called in a synchonized context.
        /// </summary>
        protected override void DoClear()
        {
            if (this.List != null)
            {
                // Periodic requests are cancelled as well as removed, so code still holding one
                // sees IsCancled and the dispatcher does not add it back.
                foreach (ITimedRequest req in this.List)
                {
                    if (req.ExecutePeriodically)
                    {
                        req.Cancel();
                    }
                }
                base.DoClear();
            }
        }

        /// <summary>
        /// This method will be called before the item is added to the internal list to determine the place to insert the new item. 
        /// This method is called in a synchonized context.
        /// </summary>
        /// <param name="list">The internal item list</param>
        /// <param name="toInsert">The request to insert</param>
        /// <returns>The node to insert the request before, or null to append it</returns>
        protected override LinkedListNode<ITimedRequest> FindPlaceToInsert(LinkedList<ITimedRequest> list, ITimedRequest toInsert)
        {
            if (toInsert == null || list == null)
            {
                return null;
            }

            LinkedListNode<ITimedRequest> pos = list.First;

            while (pos != null)
            {
                // Strictly greater, so a request with the same time as a queued one goes after it.
                if (pos.Value.ExecutionTime > toInsert.ExecutionTime)
                {
                    return pos;
                }

                pos = pos.Next;
            }
            return null;
        }

        private void SetupTimer()
        {
            if(this.List != null && this.List.Count > 0)
            {
                DateTime now = DateTime.Now;
                // An ExecutionTime in the past gives zero, and the timer fires at once. The
                // comparison uses local time from DateTime.Now.
                TimeSpan timeout = this.List.First.Value.ExecutionTime > now ? this.List.First.Value.ExecutionTime.Subtract(now) : new TimeSpan(0);
                m_Timer.Change(timeout, new TimeSpan(0, 0, 0, 0, -1));
            }
        }



        private static void OnTimer(object arg)
        {
            TimedRequestFifo This = (TimedRequestFifo)arg;

            lock (This.SyncObject)
            {
                if(This.List != null && This.List.Count > 0)
                {
                    // If the head is not due yet when the timer fires, the timer is rearmed
                    // instead of signaling.
                    if(!This.List.First.Value.IsTimeOrCanceled())
                    {
                        This.SetupTimer();
                    }
                    else
                    {
                        // For timed items this is where readiness is signaled, because DoAdd does
                        // not set the event for them.
                        This.RequestReadyEvent.Set();
                    }
                }
            }

        }
    }
}
