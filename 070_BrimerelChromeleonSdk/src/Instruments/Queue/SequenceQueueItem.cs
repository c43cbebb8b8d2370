/*
 * Wraps one entry of an instrument's sequence queue for the SDK, exposing its properties read-only
 * and letting callers change its start time or equilibrate flag. A change is accepted only in the
 * Ready, Waiting, Scheduled or Error run states. It is sent to the instrument by queue index
 * inside PerformQueueOperation, which suspends server updates on the item. A background task then
 * waits until a ListSynchronize notification from the owning SequenceQueue shows the new value,
 * the entry disappears, or the token is cancelled. The blocking setters wait up to 180 seconds for
 * that task before cancelling it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Utilities;

using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Common.Utilities;

namespace Brimerel.Torrerix.Sdk.Instruments.Queue
{
    internal class SequenceQueueItem: AdapterItem<ISequenceQueueUiItem>, ISequenceQueueItem
    {
        /// <summary>
        /// Owning queue: source of Instrument, of the ListSynchronize event and of the current
        /// entries matched by SequenceUri.
        /// </summary>
        private readonly SequenceQueue m_Collection;
        /// <summary>
        /// Set by SuspendUpdates and cleared by ResumeUpdate, so a suspension is resumed at most
        /// once even though both PerformQueueOperation and the background task call ResumeUpdate.
        /// </summary>
        private bool m_Suspended;
        /// <summary>
        /// Serializes suspend, resume and queue operations on this item; Monitor is re-entrant, so
        /// PerformQueueOperation can call the other two while holding it.
        /// </summary>
        private readonly object m_ItemSync = new object();

        #region logging

        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(SequenceQueueItem));

        #endregion logging

        public SequenceQueueItem(ISequenceQueueUiItem adaptee, SequenceQueue collection)
            : base(adaptee)
        {
            m_Collection = collection;
        }

        protected Mivotor.Torrerix.Instruments.Client.IInstrument Instrument
        {
            get { return m_Collection.Instrument; }
        }


        private void SuspendUpdates()
        {
            lock (m_ItemSync)
            {
                Adaptee.SuspendServerUpdates();
                m_Suspended = true;
            }
        }

        private void ResumeUpdate()
        {
            lock (m_ItemSync)
            {
                if (m_Suspended)
                {
                    Adaptee.ResumeServerUpdates();
                    m_Suspended = false;
                }
            }
        }

        /// <summary>
        /// Runs the action with server updates suspended and resumes them in finally on every path.
        /// Only the client InstrumentException is logged and rewrapped as the SDK
        /// InstrumentException. Any other exception passes through unchanged, including the SDK one
        /// thrown by the state checks. Exceptions raised later inside a started task are not seen
        /// here.
        /// </summary>
        private void PerformQueueOperation( Action action)
        {
            lock ( m_ItemSync)
            {
                try
                {
                    SuspendUpdates();
                    action();
                }
                catch ( Mivotor.Torrerix.Instruments.Client.InstrumentException e)
                {
                    s_Logger.Error(e.Message, e);
                    throw new Interfaces.Instruments.InstrumentException(e.Message, e);
                }
                finally
                {
                    ResumeUpdate();
                }
            }
        }

        /// <summary>
        /// The task is assigned inside the action. A rejected run state, or a failure before the
        /// task starts, is thrown synchronously rather than returned as a failed task.
        /// </summary>
        private Task SetStartTimeAsync(DateTimeOffset? dateTime, CancellationToken token)
        {
            Task startTimeTask = null;
            PerformQueueOperation( () =>
            {
                // Only these four run states accept a change; any other state throws before a task
                // is created.
                if (RunState == SequenceQueueItemState.Ready
                    || RunState == SequenceQueueItemState.Waiting
                    || RunState == SequenceQueueItemState.Scheduled
                    || RunState == SequenceQueueItemState.Error)
                {
                    // Passing token to StartNew means a token cancelled before the task starts
                    // leaves it cancelled without running.
                    startTimeTask = Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            var resetEvent = new ManualResetEvent(false);
                            var handlerSync = new Object();
                            Exception handlerException = null;

                            // Called on each ListSynchronize. handlerSync makes its
                            // check-and-signal atomic, and once the event is set later calls
                            // return early, so handlerException cannot be written after a
                            // successful match.
                            EventHandler handler = ( sender, args) =>
                            {
                                 lock ( handlerSync)
                                 {
                                     if (resetEvent.WaitOne(0))
                                     {
                                         // pending item updates resulting from the initial update
                                         return;
                                     }

                                     // A matching entry with the requested start time ends the
                                     // wait. A missing entry ends it with an error. Any other
                                     // value keeps waiting.
                                     var itemToCheck = m_Collection.ToList().FirstOrDefault(item => UriHelper.IsUriMatch(item.SequenceUri, SequenceUri));

                                     if (itemToCheck != null)
                                     {
                                         if (itemToCheck.StartTime.Equals( dateTime))
                                         {
                                             resetEvent.Set();
                                         }
                                     }
                                     else
                                     {
                                         handlerException = new Interfaces.Instruments.InstrumentException(ImplResources.UpdateQueueItemFailedTimeout);
                                         resetEvent.Set();
                                     }
                                 }
                            };

                            try
                            {
                                // The handler is attached before the update is sent, so a
                                // notification caused by the update cannot be missed.
                                m_Collection.ListSynchronize += handler;

                                // The entry must still be in the queue and be an AdapterItem;
                                // otherwise the task ends with an exception before anything is
                                // sent.
                                var item = m_Collection.FirstOrDefault(qi => UriHelper.IsUriMatch(qi.SequenceUri, SequenceUri)) as AdapterItem<ISequenceQueueUiItem>;
                                if (item == null)
                                {
                                    throw new Interfaces.Instruments.InstrumentException(ImplResources.UpdateQueueItemFailedNotAvailable);
                                }

                                // The update is addressed by position in Instrument.QueueItems,
                                // found from the matching entry's adaptee. It carries the value
                                // built by Synthesize from this item's adaptee.
                                var index = Instrument.QueueItems.IndexOf(item.Adaptee);
                                Instrument.UpdateQueueItem(index, Adaptee.Synthesize(dateTime));

                                // Server updates are resumed here so that notifications carrying
                                // the change can arrive while the task waits; m_Suspended keeps
                                // this from resuming twice.
                                ResumeUpdate();
                                // If the requested value is not yet visible, the wait ends only
                                // when the handler signals or the token fires.
                                var handlerComplete = ( dateTime == StartTime);
                                if (handlerComplete)
                                {
                                    // in case the queue has been refreshed by a request in
                                    // the meanwhile
                                    resetEvent.Set();
                                }

                                // wait for ItemUpdated
                                var signalIndex = WaitHandle.WaitAny(new WaitHandle[] {resetEvent, token.WaitHandle});

                                // Index 0 is the reset event and 1 the token's wait handle,
                                // matching their order in the array.
                                switch (signalIndex)
                                {
                                    case 0:
                                        if (handlerException == null)
                                        {
                                            s_Logger.Info("Start time applied");
                                        }
                                        else
                                        {
                                            // An error recorded by the handler, such as the entry
                                            // vanishing, ends the task with that exception.
                                            throw handlerException;
                                        }
                                        break;

                                    case 1:
                                        s_Logger.Warn("Assigning start time cancelled");
                                        // Throws OperationCanceledException, so the task ends as
                                        // cancelled.
                                        token.ThrowIfCancellationRequested();
                                        break;
                                }
                            }
                            finally
                            {
                                // Detached on every path so a finished task no longer reacts to
                                // queue notifications.
                                m_Collection.ListSynchronize -= handler;
                            }
                        }
                        catch (Exception e)
                        {
                            s_Logger.Error("Failed to apply the start time", e);
                            // A bare throw keeps the exception's original stack trace in the task.
                            throw;
                        }
                    }, token);
                }
                else
                {
                    throw new Interfaces.Instruments.InstrumentException(ImplResources.UpdateQueueItemFailedItemState);
                }
            });

            return startTimeTask;
        }

        /// <summary>
        /// Same protocol as SetStartTimeAsync, comparing the Equilibrate flag instead of the start
        /// time.
        /// </summary>
        private Task SetEquilibrateAsync(bool equilibrate, CancellationToken token)
        {
            Task equilibrateTask = null;
            PerformQueueOperation(() =>
            {
                if (RunState == SequenceQueueItemState.Ready
                    || RunState == SequenceQueueItemState.Waiting
                    || RunState == SequenceQueueItemState.Scheduled
                    || RunState == SequenceQueueItemState.Error)
                {
                    equilibrateTask = Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            var resetEvent = new ManualResetEvent(false);
                            var handlerSync = new object();
                            Exception handlerException = null;

                            EventHandler handler = ( sender, args) =>
                            {
                                lock (handlerSync)
                                {
                                    if (resetEvent.WaitOne(0))
                                    {
                                        // pending item updates resulting from the initial update
                                        return;
                                    }

                                    // Unlike the start-time handler, this searches m_Collection
                                    // directly rather than a ToList copy, and a missing entry uses
                                    // a different resource message.
                                    var itemToCheck = m_Collection.FirstOrDefault(item => UriHelper.IsUriMatch(item.SequenceUri, SequenceUri));

                                    if (itemToCheck != null)
                                    {
                                        if (itemToCheck.Equilibrate == equilibrate)
                                        {
                                            resetEvent.Set();
                                        }
                                    }
                                    else
                                    {
                                        handlerException = new Interfaces.Instruments.InstrumentException(ImplResources.UpdateQueueItemFailedNotAvailable);
                                        resetEvent.Set();
                                    }
                                }
                            };

                            try
                            {
                                m_Collection.ListSynchronize += handler;

                                var item = m_Collection.FirstOrDefault(qi => UriHelper.IsUriMatch(qi.SequenceUri, SequenceUri)) as AdapterItem<ISequenceQueueUiItem>;
                                if (item == null)
                                {
                                    throw new Interfaces.Instruments.InstrumentException(ImplResources.UpdateQueueItemFailedNotAvailable);
                                }

                                var index = Instrument.QueueItems.IndexOf(item.Adaptee);
                                Instrument.UpdateQueueItem(index, Adaptee.Synthesize(equilibrate));

                                ResumeUpdate();
                                if (equilibrate == Equilibrate)
                                {
                                    // in case the queue has been refreshed by a request in the meanwhile
                                    resetEvent.Set();
                                }

                                // wait for ItemUpdated
                                var signalIndex = WaitHandle.WaitAny(new WaitHandle[] {resetEvent, token.WaitHandle});

                                switch (signalIndex)
                                {
                                    case 0:
                                        if (handlerException == null)
                                        {
                                            s_Logger.Info("Equilibrate state applied");
                                        }
                                        else
                                        {
                                            throw handlerException;
                                        }
                                        break;

                                    case 1:
                                        s_Logger.Warn("Assigning equilibrate state cancelled");
                                        token.ThrowIfCancellationRequested();
                                        break;
                                }
                            }
                            finally
                            {
                                m_Collection.ListSynchronize -= handler;
                            }
                        }
                        catch (Exception e)
                        {
                            s_Logger.Error("Failed to equilibrate", e);
                            throw;
                        }
                    }, token);
                }
                else
                {
                    throw new Interfaces.Instruments.InstrumentException(ImplResources.UpdateQueueItemFailedItemState);
                }
            });

            return equilibrateTask;
        }

        #region public interface ISequenceQueueItem

        public Uri DownloadUri
        {
            get { return Adaptee.DownloadUri; }
        }

        public bool Equilibrate
        {
            get { return Adaptee.Equilibrate; }
        }

        public bool IsRunning
        {
            get { return Adaptee.IsRunning; }
        }

        public SequenceQueueItemState RunState
        {
            get { return Adaptee.RunState.GetSdkWrapper(); }
        }

        public Uri SequenceUri
        {
            get { return Adaptee.SequenceUri; }
        }

        public DateTimeOffset? StartTime
        {
            get { return Adaptee.StartTime; }
        }

        /// <summary>
        /// Blocking form. It waits up to 180 seconds, then cancels the token and waits again, so it
        /// returns only after the task has ended. Task.Wait rethrows a task error or the
        /// cancellation inside an AggregateException. A rejected run state arrives unwrapped from
        /// SetStartTimeAsync.
        /// </summary>
        public void SetStartTime( DateTimeOffset? time)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            var task = SetStartTimeAsync(time, cancellationTokenSource.Token);
            if ( !task.Wait(TimeSpan.FromSeconds(180)))
            {
                cancellationTokenSource.Cancel();
                task.Wait();
            }
        }

        /// <summary>
        /// CancellationToken.None means no timeout applies; only the handler's signal ends the
        /// wait.
        /// </summary>
        public Task SetStartTimeAsync(DateTimeOffset? time)
        {
            return SetStartTimeAsync(time, CancellationToken.None);
        }

        /// <summary>
        /// Same 180-second wait and cancel sequence as SetStartTime.
        /// </summary>
        public void SetEquilibrate(bool equilibrate)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            var task = SetEquilibrateAsync(equilibrate, cancellationTokenSource.Token);
            if ( !task.Wait(TimeSpan.FromSeconds(180)))
            {
                cancellationTokenSource.Cancel();
                task.Wait();
            }
        }

        /// <summary>
        /// As with the start-time overload, no timeout or cancellation applies here.
        /// </summary>
        public Task SetEquilibrateAsync(bool equilibrate)
        {
            return SetEquilibrateAsync(equilibrate, CancellationToken.None);
        }
        #endregion
    }
}
