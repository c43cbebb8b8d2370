/*
 * Wraps an instrument's queue-control client object and exposes it through the SDK queue
 * interface, converting property values, events and state enumerations between the two layers. The
 * add, remove, move, reset, completion-operation and emergency-method operations each come in
 * three forms: a blocking method that waits up to QueueOperationTimeoutSeconds, a public Task
 * method without cancellation, and a private Task method taking a cancellation token that does the
 * work. The private methods send the request to the adaptee, then block a worker thread until the
 * change shows up locally or the token is cancelled. Queue-item operations watch the lazily
 * created SequenceQueue through its ListSynchronize event, while the emergency-method and
 * completion-operation setters watch the private PropertySynchronization event. Adaptee property
 * changes are re-raised as PropertyChanged, and the two tracked properties are also fed into
 * PropertySynchronization so the waiting tasks can observe them.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Mivotor.Torrerix.Data.Print.Client;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Common.Utilities;

using Brimerel.Torrerix.Sdk.Common;
using Brimerel.Torrerix.Sdk.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Collections;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Common;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue;
using Brimerel.Torrerix.Sdk.Properties;
using Brimerel.Torrerix.Sdk.Utilities;

using log4net;
using SequenceQueueState = Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.SequenceQueueState;
using StopOption = Brimerel.Torrerix.Sdk.Interfaces.Instruments.Queue.StopOption;
using InstrumentException = Brimerel.Torrerix.Sdk.Interfaces.Instruments.InstrumentException;

#endregion // Using Directives

namespace Brimerel.Torrerix.Sdk.Instruments.Queue
{
    /// <summary>
    /// State is the wrapped client object (Adaptee from the base class), the Instrument given at
    /// construction and the cached SequenceQueue; the constructor subscribes to the adaptee's
    /// events once, and all later notifications arrive through the handlers at the end of the
    /// class.
    /// </summary>
    internal class QueueControl : AdapterItem<Mivotor.Torrerix.Instruments.Client.IQueueControl>, Interfaces.Instruments.Queue.IQueueControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Shared by all instances; the operations log success at Info, cancellation at Warn and
        /// failures at Error with the exception before rethrowing it.
        /// </summary>
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(QueueControl));

        /// <summary>
        /// Cached wrapper around the adaptee's queue list, built on the first read of QueueItems
        /// and reused afterwards, so every ListSynchronize and CollectionModified subscription
        /// targets the same instance.
        /// </summary>
        private SequenceQueue m_QueueItems;

        /// <summary>
        /// Upper bound, in seconds, that each blocking wrapper waits for its task before cancelling
        /// it; with 180, a change that never appears locally blocks the caller for three minutes
        /// before cancellation starts.
        /// </summary>
        internal const int QueueOperationTimeoutSeconds = 180;

        internal const int PollIntervalSeconds = 1;

        #region Constructor

        /// <summary>
        /// Adaptee events are subscribed first, and Instrument must be assigned before QueueItems
        /// is read below, because that first read builds the SequenceQueue with the current
        /// Instrument value, which would otherwise be null.
        /// </summary>
        public QueueControl(Mivotor.Torrerix.Instruments.Client.IQueueControl adaptee, Mivotor.Torrerix.Instruments.Client.IInstrument instrument)
            : base(adaptee)
        {
            SubscribeInternal();

            Instrument = instrument;

            // Reading QueueItems here creates the cached SequenceQueue; its CollectionModified
            // events are then re-raised as a PropertyChanged notification for QueueItems.
            QueueItems.CollectionModified += OnQueueItemsQueueModified;
        }

        #endregion // Constructor

        #region Events

        /// <summary>
        /// Set only in the constructor; handed to the SequenceQueue and used for its ApplicationUri
        /// when reporting is launched.
        /// </summary>
        protected Mivotor.Torrerix.Instruments.Client.IInstrument Instrument
        { get; private set; }

        /// <summary>
        /// Occurs when injection on the instrument has ended.
        /// </summary>
        public event EventHandler<Interfaces.Instruments.Queue.InjectionChangedEventArgs> InjectionRunEnded;

        /// <summary>
        /// Occurs when injection on the instrument has started.
        /// </summary>
        public event EventHandler<Interfaces.Instruments.Queue.InjectionChangedEventArgs> InjectionRunStarted;

        #endregion // Events

        #region Properties

        //---------------------------------------------------------------------
        // Public
        //---------------------------------------------------------------------

        #region EmergencyMethod

        public Uri EmergencyMethod
        {
            get
            {
                // Returns null when the adaptee has no emergency method; otherwise it returns the
                // local copy's URL once the method is downloaded and the original URL before that.
                if (Adaptee.EmergencyMethod != null)
                {
                    return !Adaptee.EmergencyMethod.IsDownloaded
                        ? Adaptee.EmergencyMethod.OriginalUrl
                        : Adaptee.EmergencyMethod.LocalUrl;
                }

                return null;
            }
        }

        #endregion // EmergencyMethod

        #region CompletionOperation

        public QueueCompletionOperation CompletionOperation
        {
            // CompletionOperation and QueueState convert the adaptee's current value with
            // GetSdkWrapper on every read, so nothing is cached in this class.
            get { return Adaptee.CompletionOperation.GetSdkWrapper(); }
        }

        #endregion // CompletionOperation

        #region CurrentInjectionUri

        /// <summary>
        /// The injection URIs and the Enforce flags read straight through to the adaptee; change
        /// notifications for the injection URIs come from OnAdapteePropertyChanged.
        /// </summary>
        public Uri CurrentInjectionUri
        {
            get { return Adaptee.CurrentInjectionUri; }
        }

        #endregion // CurrentInjectionUri

        #region PreviousInjectionUri

        public Uri PreviousInjectionUri
        {
            get { return Adaptee.PreviousInjectionUri; }
        }

        #endregion // PreviousInjectionUri

        #region QueueState

        public SequenceQueueState QueueState
        {
            get { return Adaptee.QueueState.GetSdkWrapper(); }
        }

        #endregion // QueueState

        #region QueueItems

        public ISequenceQueue QueueItems
        {
            get
            {
                // The first read builds the wrapper from the adaptee's list and the Instrument;
                // because the constructor performs that read, later callers always receive the
                // same object.
                if (m_QueueItems == null)
                {
                    m_QueueItems = new SequenceQueue(this.Adaptee.QueueItems, Instrument);
                }

                return m_QueueItems;
            }
        }

        #endregion // QueueItems

        #region EnforceSaveElectronicReport

        /// <summary>
        /// These three flags are passed to the reporting launch in CreateReportingMonitor; no
        /// change notification is raised for them.
        /// </summary>
        public bool EnforceSaveElectronicReport
        {
            get { return Adaptee.EnforceSaveElectronicReport; }
        }

        #endregion // EnforceSaveElectronicReport

        #region EnforcePrintReport

        public bool EnforcePrintReport
        {
            get { return Adaptee.EnforcePrintReport; }
        }

        #endregion // EnforcePrintReport

        #region EnforceExportReport

        public bool EnforceExportReport
        {
            get { return Adaptee.EnforceExportReport; }
        }

        #endregion // EnforceExportReport

        //---------------------------------------------------------------------
        // Private / Protected
        //---------------------------------------------------------------------

        #region PropertySynchronization

        /// <summary>
        /// Occurs when a property should be synchronized.
        /// </summary>
        private event EventHandler<PropertyChangedEventArgs> PropertySynchronization;

        /// <summary>
        /// If the PropertySynchronization delegate exists, call it.
        /// </summary>
        private void OnPropertySynchronization(PropertyChangedEventArgs args)
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // delegate, even if a waiting task unsubscribes at the same moment.
            EventHandler<PropertyChangedEventArgs> handler = this.PropertySynchronization;
            if (handler != null)
            {
                // Only SetCompletionOperationAsync and SetEmergencyMethodAsync subscribe to this
                // event, and each removes its handler in a finally block once its wait ends.
                handler(this, args);
            }
        }
        #endregion // PropertySynchronization

        #endregion // Properties

        #region Methods

        //---------------------------------------------------------------------
        // Public
        //---------------------------------------------------------------------
            
        #region AddItem

        public void AddItem(Uri sequenceUrl)
        {
            // Blocking form: waits up to QueueOperationTimeoutSeconds, then cancels the token; a
            // worker already blocked in WaitAny wakes and throws OperationCanceledException, which
            // the second Wait rethrows inside an AggregateException. A failure before the timeout
            // is likewise rethrown wrapped by the first Wait.
            CancellationTokenSource tokenSource = new CancellationTokenSource();            
            Task task = AddItemAsync(sequenceUrl, tokenSource.Token);

            if (!task.Wait(TimeSpan.FromSeconds(QueueOperationTimeoutSeconds)))
            {
                tokenSource.Cancel();
                task.Wait();
            }
        }

        /// <summary>
        /// Public task form without cancellation, so the returned task ends only when the item
        /// appears in the local list or the request fails.
        /// </summary>
        public Task AddItemAsync(Uri url)
        {
            return AddItemAsync(url, CancellationToken.None);
        }

        private Task AddItemAsync(Uri url, CancellationToken token)
        {
            // The null check runs on the caller's thread, so a null url throws from this call;
            // every other failure, including a duplicate, surfaces through the returned task.
            if(url == null)
            {
                throw new ArgumentNullException("url");
            }

            // Passing the token to StartNew means a token cancelled before the task starts leaves
            // it Cancelled without running the body.
            Task task = Task.Factory.StartNew(() =>
            {
                try
                {
                    InstrumentExtensions.PerformAction(() =>
                    {
                        // The handlers need the concrete SequenceQueue for its ListSynchronize
                        // event, so any other ISequenceQueue implementation is reported as an
                        // internal error.
                        SequenceQueue sequenceQueue = QueueItems as SequenceQueue;

                        if(sequenceQueue == null)
                        {
                            throw new SdkException(ImplResources.InternalError);
                        }

                        // resetEvent marks completion, and handlerSync serialises handler runs so
                        // that the already-signalled check and the Set cannot interleave between
                        // two ListSynchronize events.
                        ManualResetEvent resetEvent = new ManualResetEvent(false);
                        object handlerSync = new object();
                        // Runs on each ListSynchronize: once completion is signalled it ignores
                        // further events, otherwise it signals as soon as some item's SequenceUri
                        // matches url under UriHelper.IsUriMatch.
                        EventHandler handler = (sender, args) =>
                        {
                            lock (handlerSync)
                            {
                                if (resetEvent.WaitOne(0))
                                {
                                    return;
                                }

                                if (sequenceQueue.Any(item => UriHelper.IsUriMatch(item.SequenceUri, url)))
                                {
                                    resetEvent.Set();
                                }
                            }
                        };

                        try
                        {
                            // The duplicate check happens before subscribing, so a url already in
                            // the queue fails the task with InstrumentException and no request
                            // reaches the adaptee.
                            if (sequenceQueue.Any(item => UriHelper.IsUriMatch(item.SequenceUri, url)))
                            {                                    
                                throw new InstrumentException(ImplResources.AddQueueItemAlreadyExists);
                            }

                            // Subscribing before the request means an update raised while
                            // AddQueueItem is still running is handled too.
                            sequenceQueue.ListSynchronize += handler;

                            this.Adaptee.AddQueueItem(url, true);

                            // Covers the case where the list already holds the item when
                            // AddQueueItem returns, so the wait below does not depend on another
                            // ListSynchronize event.
                            if (sequenceQueue.Any(item => UriHelper.IsUriMatch(item.SequenceUri, url)))
                            {
                                resetEvent.Set();
                            }

                            // Blocks until completion is signalled (index 0) or the token is
                            // cancelled (index 1); there is no timeout here, so with
                            // CancellationToken.None the wait ends only on completion.
                            int index = WaitHandle.WaitAny(new WaitHandle[] { resetEvent, token.WaitHandle });

                            // Check whether the operation taken place or the task has been cancelled.
                            if (index == 0)
                            {
                                s_Logger.InfoFormat("Queue item added: {0}", url);
                            }
                            else
                            {
                                s_Logger.WarnFormat("Add queue item cancelled: {0}", url);

                                // Throwing with the task's own token puts the task in the
                                // Cancelled state rather than Faulted, after the catch below has
                                // logged it.
                                token.ThrowIfCancellationRequested();
                            }
                        }
                        finally
                        {
                            // Always release the event subscription.
                            sequenceQueue.ListSynchronize -= handler;
                        }
                    });
                }
                catch(Exception exc)
                {
                    // Whatever PerformAction lets out, including a duplicate or a cancellation, is
                    // logged with the url and rethrown unchanged so the task carries the original
                    // exception.
                    string message = string.Format("Failed to add queue item: {0}", url);
                    s_Logger.Error(message, exc);
                    throw;
                }
            }, token);

            return task;
        }

        #endregion // AddItem

        #region RemoveItem

        public void RemoveItem(int index)
        {
            // Same blocking pattern as AddItem: up to 180 seconds for the task, then cancel and
            // wait again for the worker to observe the token.
            CancellationTokenSource tokenSource = new CancellationTokenSource();            
            Task task = RemoveItemAsync(index, tokenSource.Token);

            if (!task.Wait(TimeSpan.FromSeconds(QueueOperationTimeoutSeconds)))
            {
                tokenSource.Cancel();
                task.Wait();
            }
        }

        /// <summary>
        /// Public task form without cancellation.
        /// </summary>
        public Task RemoveItemAsync(int index)
        {
            return RemoveItemAsync(index, CancellationToken.None);
        }

        /// <summary>
        /// Unlike AddItemAsync, the type and index checks run on the caller's thread inside
        /// PerformAction and only the request and the wait run on the worker, so a bad index throws
        /// from this call; the task is handed out through a variable that the action assigns.
        /// </summary>
        private Task RemoveItemAsync(int index, CancellationToken token)
        {
            Task removeTask = null;

            InstrumentExtensions.PerformAction(() =>
            {
                SequenceQueue sequenceQueue = QueueItems as SequenceQueue;

                if (sequenceQueue == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }

                //Store a SequenceQueue snapshot
                List<ISequenceQueueItem> queueItems = sequenceQueue.ToList();

                // Valid indexes are 0 to Count - 1 of the snapshot; with three items queued, index
                // 3 or -1 throws IndexOutOfRangeException before any request is made.
                if (index >= queueItems.Count || index < 0)
                {
                    throw new IndexOutOfRangeException(ImplResources.FailedToRemoveQueueItemIndexRange);
                }

                // The worker takes the URL from the snapshot rather than the live list, so it
                // keeps tracking the item that sat at index when the call was made.
                removeTask = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        //Store the URL
                        Uri url = queueItems[index].SequenceUri;

                        ManualResetEvent resetEvent = new ManualResetEvent(false);

                        //Is required to assure that the task finishes even if no new queue values
                        //are received (that means no ListSynchronize events).

                        // There is no way to know whether the file is really uploading
                        // until we check the state in the Queue callback
                        bool checkForUploadFailed = false;

                        // Written by the handler under the lock and thrown by the worker only
                        // after the event wakes it, so an upload failure becomes the task's
                        // exception.
                        Exception handlerException = null;

                        object handlerSync = new object();

                        // Removal is detected by absence: the handler signals as soon as no item
                        // in the live list matches the tracked URL.
                        EventHandler handler = (sender, args) =>
                        {
                            lock (handlerSync)
                            {
                                if (resetEvent.WaitOne(0))
                                {
                                    return;
                                }

                                // As the ListSynchronize doesn't informs us about the item
                                // removed we have to check the item exists
                                ISequenceQueueItem queueItem = sequenceQueue.FirstOrDefault(item => UriHelper.IsUriMatch(item.SequenceUri, url));
                                if(queueItem == null)
                                {
                                    // No need to check for failure state because the item was deleted
                                    resetEvent.Set();
                                    return;
                                }

                                // Wait until we reach the Uploading status
                                if (queueItem.RunState == SequenceQueueItemState.Uploading)
                                {
                                    s_Logger.Info("Current state uploading - so we can check for upload failed");

                                    // The flag persists across handler runs, so UploadFailed
                                    // counts only after Uploading has been seen: Uploading
                                    // followed by UploadFailed fails the task, while an item
                                    // already in UploadFailed when the first event arrives leaves
                                    // the worker waiting.
                                    checkForUploadFailed = true;
                                }

                                // Check for failed status
                                if (checkForUploadFailed && queueItem.RunState == SequenceQueueItemState.UploadFailed)
                                {
                                    // The message names the item's SequenceUri; the worker throws
                                    // it once WaitAny returns.
                                    handlerException = new InstrumentException(string.Format(ImplResources.QueueItemUploadFailed, queueItem.SequenceUri));

                                    resetEvent.Set();

                                    return;
                                }
                            }
                        };

                        try
                        {
                            // Subscribed before the request for the same reason as in
                            // AddItemAsync.
                            sequenceQueue.ListSynchronize += handler;

                            // The request is made by index, while the completion check below
                            // follows the URL taken from the snapshot.
                            this.Adaptee.RemoveQueueItem(index);

                            // If the item is already gone when RemoveQueueItem returns, completion
                            // is signalled without waiting for an event.
                            if (!sequenceQueue.Any(item => UriHelper.IsUriMatch(item.SequenceUri, url)))
                            {
                                resetEvent.Set();
                            }

                            // Same two-handle wait: index 0 means the handler or the immediate
                            // check signalled, index 1 means the token was cancelled.
                            int handlerIndex = WaitHandle.WaitAny(new WaitHandle[] { resetEvent, token.WaitHandle });

                            // Check whether the operation taken place or the task has been cancelled.
                            if (handlerIndex == 0)
                            {
                                // A recorded upload failure becomes the task's exception;
                                // otherwise the removal is logged as done.
                                if(handlerException == null)
                                {
                                    s_Logger.InfoFormat("Queue item removed: {0}", url);
                                }
                                else
                                {
                                    throw handlerException;
                                }
                            }
                            else
                            {
                                s_Logger.WarnFormat("Remove queue item cancelled: {0}", url);

                                token.ThrowIfCancellationRequested();
                            }
                        }
                        finally
                        {
                            // Always release the event subscription.
                            sequenceQueue.ListSynchronize -= handler;
                        }
                    }
                    catch (Exception exc)
                    {
                        // Logged and rethrown unchanged so the task faults, or is cancelled, with
                        // the original exception.
                        s_Logger.Error("Failed to remove queue item", exc);

                        // Rethrow exception so the task can notify the user.
                        throw;
                    }
                }, token);
            });

            return removeTask;
        }

        #endregion // RemoveItem

        #region MoveItem

        /// <summary>
        /// Same blocking pattern as AddItem, applied to a move.
        /// </summary>
        public void MoveItem(int currentIndex, int newIndex)
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();            
            Task task = MoveItemAsync(currentIndex, newIndex, tokenSource.Token);

            if (!task.Wait(TimeSpan.FromSeconds(QueueOperationTimeoutSeconds)))
            {
                tokenSource.Cancel();
                task.Wait();
            }
        }

        public Task MoveItemAsync(int currentIndex, int newIndex)
        {
            return MoveItemAsync(currentIndex, newIndex, CancellationToken.None);
        }

        /// <summary>
        /// Index checks, the running-state check and the URL capture run on the caller's thread;
        /// only the request and the wait run on the worker.
        /// </summary>
        private Task MoveItemAsync(int currentIndex, int newIndex, CancellationToken token)
        {
            Task moveTask = null;

            InstrumentExtensions.PerformAction(() =>
            {
                SequenceQueue sequenceQueue = QueueItems as SequenceQueue;

                if (sequenceQueue == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }

                List<ISequenceQueueItem> queueItems = sequenceQueue.ToList();

                // Both indexes must lie within the snapshot: in a three-item queue each may be 0
                // to 2, so MoveItem(0, 3) throws IndexOutOfRangeException before any request.
                if (currentIndex >= queueItems.Count || currentIndex < 0
                    || newIndex >= queueItems.Count || newIndex < 0)
                {
                    throw new IndexOutOfRangeException(ImplResources.FailedToMoveQueueItemIndexRange);
                }

                // The item is tracked by URL because its index is exactly what the move changes.
                Uri uriToMove = queueItems[currentIndex].SequenceUri;

                // The move is refused if either the moving item or the item currently at the
                // target position reports IsRunning.
                if (queueItems[currentIndex].IsRunning
                    || queueItems[newIndex].IsRunning)
                {
                    throw new InstrumentException(ImplResources.MoveQueueItemFailedStatusRunning);
                }

                moveTask = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        ManualResetEvent resetEvent = new ManualResetEvent(false);

                        Exception handlerException = null;

                        object handlerSync = new object();

                        // Completion means the tracked item sits at newIndex in the live list: for
                        // A, B, C moved from 0 to 2, it signals once the list reads B, C, A. If
                        // the item disappears, it records an error and signals so the worker fails
                        // instead of waiting.
                        EventHandler handler = (sender, args) =>
                        {
                            lock (handlerSync)
                            {
                                if (resetEvent.WaitOne(0))
                                {
                                    return;
                                }

                                ISequenceQueueItem movedItem = sequenceQueue.FirstOrDefault(
                                    item => UriHelper.IsUriMatch(item.SequenceUri, uriToMove));

                                if(movedItem == null)
                                {
                                    handlerException = new InstrumentException(ImplResources.FailedToMoveQueueItemNotAvailable);
                                    resetEvent.Set();
                                    return;
                                }

                                // Check whether the queue items in the SequenceQueue are updated.
                                if (sequenceQueue.IndexOf(movedItem) == newIndex)
                                {
                                    resetEvent.Set();
                                }
                            }
                        };

                        try
                        {
                            sequenceQueue.ListSynchronize += handler;

                            this.Adaptee.MoveQueueItem(currentIndex, newIndex);

                            // Checked right after the request: an item already at newIndex
                            // completes at once, so MoveItem(1, 1) returns without an event, while
                            // a missing item fails the task before any wait.
                            ISequenceQueueItem movedItem = sequenceQueue.FirstOrDefault(
                                 item => UriHelper.IsUriMatch(item.SequenceUri, uriToMove));

                            if (movedItem != null)
                            {
                                if (sequenceQueue.IndexOf(movedItem) == newIndex)
                                {                                        
                                    resetEvent.Set();
                                }
                            }
                            else
                            {
                                throw new InstrumentException(ImplResources.FailedToMoveQueueItemNotAvailable);
                            }

                            // Index 0 means the handler or the immediate check signalled; index 1
                            // means cancellation.
                            int handlerIndex = WaitHandle.WaitAny(new WaitHandle[] { resetEvent, token.WaitHandle });

                            // Check whether the operation taken place or the task has been cancelled.
                            if (handlerIndex == 0)
                            {
                                if (handlerException == null)
                                {
                                    s_Logger.Info("Queue item moved");
                                }
                                else
                                {
                                    // An item that vanished during the wait turns into the task's
                                    // exception here.
                                    throw handlerException;
                                }
                            }
                            else
                            {
                                s_Logger.WarnFormat("Move queue item cancelled");

                                token.ThrowIfCancellationRequested();
                            }
                        }
                        finally
                        {
                            // Always release the event subscription.
                            sequenceQueue.ListSynchronize -= handler;
                        }
                    }
                    catch (Exception exc)
                    {
                        s_Logger.Error("Failed to move queue item", exc);

                        // Rethrow exception so the task can notify the user.
                        throw;
                    }
                }, token);

            });

            return moveTask;
        }

        #endregion // MoveItem

        #region ResetItemState

        /// <summary>
        /// Same blocking pattern as AddItem, applied to a state reset.
        /// </summary>
        public void ResetItemState(Uri sequenceUri)
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();            
            Task task = ResetItemStateAsync(sequenceUri, tokenSource.Token);

            if (!task.Wait(TimeSpan.FromSeconds(QueueOperationTimeoutSeconds)))
            {
                tokenSource.Cancel();
                task.Wait();
            }
        }

        public Task ResetItemStateAsync(Uri url)
        {
            return ResetItemStateAsync(url, CancellationToken.None);
        }

        /// <summary>
        /// The null check, the lookup and the state check run on the caller's thread inside
        /// PerformAction, so a null url, an unknown URL or a disallowed state throws from this call
        /// rather than from the task.
        /// </summary>
        private Task ResetItemStateAsync(Uri url, CancellationToken token)
        {
            Task resetTask = null;

            InstrumentExtensions.PerformAction(() =>
            {
                if (url == null)
                {
                    throw new ArgumentNullException("url");
                }

                SequenceQueue sequenceQueue = QueueItems as SequenceQueue;
                if (sequenceQueue == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }

                ISequenceQueueItem foundItem = sequenceQueue.FirstOrDefault(item => UriHelper.IsUriMatch(item.SequenceUri, url));

                if(foundItem == null)
                {
                    throw new InstrumentException(ImplResources.ResetQueueItemFailedNotAvailable);
                }

                // Only items in one of these six states can be reset; any other state, including
                // Waiting, throws InstrumentException with the item-state message.
                if(foundItem.RunState == SequenceQueueItemState.Running
                    || foundItem.RunState == SequenceQueueItemState.Postprocessing
                    || foundItem.RunState == SequenceQueueItemState.Loading
                    || foundItem.RunState == SequenceQueueItemState.UploadFailed
                    || foundItem.RunState == SequenceQueueItemState.DownloadFailed
                    || foundItem.RunState == SequenceQueueItemState.IncompletedFromFailedUpload)
                {
                    resetTask = Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                Exception taskException = null;

                                object handlerSync = new object();

                                ManualResetEvent resetEvent = new ManualResetEvent(false);

                                // Signals when the item's RunState becomes Waiting; if the item
                                // vanishes, it records ResetQueueItemFailedNotAvailable and
                                // signals so the task fails.
                                EventHandler handler = (sender, args) =>
                                    {
                                        lock (handlerSync)
                                        {
                                            if (resetEvent.WaitOne(0))
                                            {
                                                return;
                                            }

                                            ISequenceQueueItem resettedItem = sequenceQueue.FirstOrDefault(
                                                item => UriHelper.IsUriMatch(item.SequenceUri, url));

                                            if (resettedItem == null)
                                            {
                                                taskException = new InstrumentException(ImplResources.ResetQueueItemFailedNotAvailable);
                                                resetEvent.Set();
                                                return;
                                            }

                                            // Check whether the queue item is resetted.
                                            if (resettedItem.RunState == SequenceQueueItemState.Waiting)
                                            {
                                                resetEvent.Set();
                                            }
                                        }
                                    };

                                try
                                {
                                    sequenceQueue.ListSynchronize += handler;

                                    this.Adaptee.ResetQueueItemState(url);

                                    // Re-reads RunState from the item object found before the
                                    // request; if it already shows Waiting, completion is
                                    // signalled without awaiting an event.
                                    if(foundItem.RunState == SequenceQueueItemState.Waiting)
                                    {
                                        resetEvent.Set();
                                    }

                                    // No timeout of its own: without a token the wait ends only
                                    // when the item reaches Waiting or disappears.
                                    int index = WaitHandle.WaitAny(new WaitHandle[] { resetEvent, token.WaitHandle });

                                    // Check whether the operation taken place or the task has been cancelled.
                                    if (index == 0)
                                    {
                                        if (taskException == null)
                                        {
                                            s_Logger.InfoFormat("Queue item resetted: {0}", url);
                                        }
                                        else
                                        {
                                            throw taskException;
                                        }
                                    }
                                    else
                                    {
                                        s_Logger.WarnFormat("Queue item reset cancelled: {0}", url);

                                        token.ThrowIfCancellationRequested();
                                    }
                                }
                                finally
                                {
                                    // Always release the event subscription.
                                    sequenceQueue.ListSynchronize -= handler;
                                }
                            }
                            catch (Exception exc)
                            {
                                string message = string.Format("Failed to reset queue item: {0}", url);
                                s_Logger.Error(message, exc);

                                // Rethrow exception so the task can notify the user.
                                throw;
                            }
                        }, token);

                }
                else
                {
                    throw new InstrumentException(ImplResources.ResetQueueItemFailedItemState);
                }
            });

            return resetTask;
        }

        public void ResetItemStateExtended(Uri sequenceUri, SequenceQueueItemState? requestedState, bool updatePosition)
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();
            Task task = ResetItemStateExtendedAsync(sequenceUri, requestedState, updatePosition, tokenSource.Token);

            if (!task.Wait(TimeSpan.FromSeconds(QueueOperationTimeoutSeconds)))
            {
                tokenSource.Cancel();
                task.Wait();
            }
        }

        public Task ResetItemStateExtendedAsync(Uri sequenceUri, SequenceQueueItemState? requestedState, bool updatePosition)
        {
            return ResetItemStateExtendedAsync(sequenceUri, requestedState, updatePosition, CancellationToken.None);
        }

        private Task ResetItemStateExtendedAsync(Uri url, SequenceQueueItemState? requestedState, bool updatePosition, CancellationToken token)
        {
            Task resetTask = null;

            // This feature check runs before anything else and throws InvalidOperationException
            // directly, even for a null url, when IncompleteQueueStatus is not enabled in CmSdk.
            if (!CmSdk.IsFeatureEnabled(Feature.IncompleteQueueStatus))
            {
                throw new InvalidOperationException("You must enable the IncompleteQueueStatus feature before calling ResetItemStateExtended");
            }
            
            InstrumentExtensions.PerformAction(() =>
            {
                if (url == null)
                {
                    throw new ArgumentNullException("url");
                }

                SequenceQueue sequenceQueue = QueueItems as SequenceQueue;
                if (sequenceQueue == null)
                {
                    throw new SdkException(ImplResources.InternalError);
                }

                ISequenceQueueItem foundItem = sequenceQueue.FirstOrDefault(item => UriHelper.IsUriMatch(item.SequenceUri, url));

                if (foundItem == null)
                {
                    throw new InstrumentException(ImplResources.ResetQueueItemFailedNotAvailable);
                }

                // Accepts the six states of ResetItemState plus Waiting, seven in all, so an item
                // that is already waiting can also be reset here.
                if (foundItem.RunState == SequenceQueueItemState.Running
                    || foundItem.RunState == SequenceQueueItemState.Postprocessing
                    || foundItem.RunState == SequenceQueueItemState.Loading
                    || foundItem.RunState == SequenceQueueItemState.UploadFailed
                    || foundItem.RunState == SequenceQueueItemState.DownloadFailed
                    || foundItem.RunState == SequenceQueueItemState.Waiting
                    || foundItem.RunState == SequenceQueueItemState.IncompletedFromFailedUpload)
                {
                    resetTask = Task.Factory.StartNew(() =>
                    {
                        try
                        {
                            Exception taskException = null;

                            object handlerSync = new object();

                            ManualResetEvent resetEvent = new ManualResetEvent(false);

                            // Completion rules: with no requestedState the item must reach
                            // Waiting, with a requestedState it must reach that state, and
                            // reaching IncompletedFromFailedUpload ends the wait in either case. A
                            // Running item that turns Waiting completes a null request, and
                            // requesting Waiting on an item that becomes
                            // IncompletedFromFailedUpload also completes.
                            EventHandler handler = (sender, args) =>
                            {
                                lock (handlerSync)
                                {
                                    if (resetEvent.WaitOne(0))
                                    {
                                        return;
                                    }

                                    ISequenceQueueItem resettedItem = sequenceQueue.FirstOrDefault(
                                        item => UriHelper.IsUriMatch(item.SequenceUri, url));

                                    if (resettedItem == null)
                                    {
                                        taskException = new InstrumentException(ImplResources.ResetQueueItemFailedNotAvailable);
                                        resetEvent.Set();
                                        return;
                                    }

                                    // Check whether the queue item is resetted.
                                    //If the requested state isn't supplied, its resetted to waiting state
                                    if ((!requestedState.HasValue && resettedItem.RunState ==
                                            SequenceQueueItemState.Waiting) || resettedItem.RunState ==
                                            SequenceQueueItemState.IncompletedFromFailedUpload)
                                    {
                                        resetEvent.Set();
                                        return;
                                    }

                                    if (requestedState.HasValue && requestedState.Value == resettedItem.RunState)
                                    {
                                        resetEvent.Set();
                                    }
                                }
                            };

                            try
                            {
                                sequenceQueue.ListSynchronize += handler;


                                // The nullable SDK state is mapped with GetAdaptee only when
                                // present; a null request is passed on as null.
                                Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState? adapteeState
                                    = requestedState.HasValue ? requestedState.Value.GetAdaptee():
                                          (Mivotor.Torrerix.Instruments.Server.SequenceQueueItemState?)null;

                                Adaptee.ResetQueueItemStateExtended(url,
                                    adapteeState,
                                    updatePosition);

                                // Uses the handler's rules except the IncompletedFromFailedUpload
                                // case, which only the handler applies; a Waiting item reset with
                                // no requestedState completes here at once if RunState still reads
                                // Waiting.
                                if ((!requestedState.HasValue && foundItem.RunState == SequenceQueueItemState.Waiting)
                                    || (requestedState.HasValue && requestedState.Value == foundItem.RunState))
                                {
                                    resetEvent.Set();
                                }

                                // Index 0 means the state rules were met or the item vanished;
                                // index 1 means cancellation.
                                int index = WaitHandle.WaitAny(new WaitHandle[] { resetEvent, token.WaitHandle });

                                // Check whether the operation taken place or the task has been cancelled.
                                if (index == 0)
                                {
                                    if (taskException == null)
                                    {
                                        s_Logger.InfoFormat("Queue item resetted: {0}", url);
                                    }
                                    else
                                    {
                                        throw taskException;
                                    }
                                }
                                else
                                {
                                    s_Logger.WarnFormat("Queue item reset cancelled: {0}", url);

                                    token.ThrowIfCancellationRequested();
                                }
                            }
                            finally
                            {
                                // Always release the event subscription.
                                sequenceQueue.ListSynchronize -= handler;
                            }
                        }
                        catch (Exception exc)
                        {
                            string message = string.Format("Failed to reset queue item: {0}", url);
                            s_Logger.Error(message, exc);

                            // Rethrow exception so the task can notify the user.
                            throw;
                        }
                    }, token);

                }
                else
                {
                    throw new InstrumentException(ImplResources.ResetQueueItemFailedItemState);
                }
            });

            return resetTask;
        }

        #endregion // ResetItemState

        #region SetCompletionOperation

        /// <summary>
        /// Same blocking pattern as AddItem, applied to the completion operation.
        /// </summary>
        public void SetCompletionOperation(QueueCompletionOperation operation)
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();            
            Task task = SetCompletionOperationAsync(operation, tokenSource.Token);

            if (!task.Wait(TimeSpan.FromSeconds(QueueOperationTimeoutSeconds)))
            {
                tokenSource.Cancel();
                task.Wait();
            }
        }

        public Task SetCompletionOperationAsync(QueueCompletionOperation operation)
        {
            return SetCompletionOperationAsync(operation, CancellationToken.None);
        }

        /// <summary>
        /// Everything, including the wait, runs on the worker, and completion is detected through
        /// PropertySynchronization rather than through the queue list.
        /// </summary>
        private Task SetCompletionOperationAsync(QueueCompletionOperation operation, CancellationToken token)
        {
            Task task = Task.Factory.StartNew(() =>
                {
                    try
                    {
                        InstrumentExtensions.PerformAction(() =>
                            {
                                ManualResetEvent resetEvent = new ManualResetEvent(false);
                                object handlerSync = new object();
                                // Signals when a CompletionOperation notification arrives, with
                                // the name compared ignoring case, and the value read back equals
                                // the requested operation; notifications for other properties are
                                // ignored.
                                EventHandler<PropertyChangedEventArgs> handler = (object sender, PropertyChangedEventArgs args) =>
                                    {
                                        lock (handlerSync)
                                        {
                                            if (resetEvent.WaitOne(0))
                                            {
                                                return;
                                            }

                                            if (string.Equals(args.PropertyName, QueueControlPropertyNames.CompletionOperation, StringComparison.OrdinalIgnoreCase)
                                                && CompletionOperation == operation)
                                            {
                                                resetEvent.Set();
                                            }
                                        }
                                    };

                                try
                                {
                                    this.PropertySynchronization += handler;

                                    // The operation is converted with GetAdaptee; the check right
                                    // after it covers a value already in place, so requesting the
                                    // current operation completes without any notification.
                                    this.Adaptee.SetCompletionOperation(operation.GetAdaptee());

                                    if(CompletionOperation == operation)
                                    {
                                        resetEvent.Set();
                                    }

                                    // Index 0 means the requested operation is in place; index 1
                                    // means cancellation.
                                    int index = WaitHandle.WaitAny(new WaitHandle[] { resetEvent, token.WaitHandle });

                                    // Check whether the operation taken place or the task has been cancelled.
                                    if (index == 0)
                                    {
                                        s_Logger.InfoFormat("Completion operation state applied: {0}", operation);
                                    }
                                    else
                                    {
                                        s_Logger.WarnFormat("Completion operation state cancelled: {0}", operation);

                                        token.ThrowIfCancellationRequested();
                                    }
                                }
                                finally
                                {
                                    // Always release the event subscription.
                                    this.PropertySynchronization -= handler;
                                }
                            });
                    }
                    catch (Exception exc)
                    {
                        string message = string.Format("Setting the completion operation failed: {0}", operation);
                        s_Logger.Error(message, exc);

                        // Rethrow exception so the task can notify the user.
                        throw;
                    }
                }, token);

            return task;
        }

        #endregion // SetCompletionOperation

        #region SetEmergencyMethod

        private bool CheckForEmergencyMethod(Uri expected, Uri current)
        {
            // A null expected value matches only a null current value, so clearing the emergency
            // method waits until the property reads null; otherwise the URIs are compared with
            // UriHelper.IsUriMatch.
            if(expected == null)
            {
                return current == null;
            }

            return UriHelper.IsUriMatch(expected, current);
        }

        /// <summary>
        /// Blocking form that also returns the ready-check results; on a timeout the result is
        /// never read, so the method either throws from the second Wait or returns null.
        /// </summary>
        public IReadyCheckResults SetEmergencyMethod(Uri instrumentMethod)
        {
            IReadyCheckResults results = null;

            CancellationTokenSource tokenSource = new CancellationTokenSource();            
            Task<IReadyCheckResults> task = SetEmergencyMethodAsync(instrumentMethod, tokenSource.Token);

            if (!task.Wait(TimeSpan.FromSeconds(QueueOperationTimeoutSeconds)))
            {
                tokenSource.Cancel();
                task.Wait();
            }
            else
            {
                results = task.Result;
            }

            return results;
        }

        public Task<IReadyCheckResults> SetEmergencyMethodAsync(Uri instrumentMethod)
        {
            return SetEmergencyMethodAsync(instrumentMethod, CancellationToken.None);
        }
            
        /// <summary>
        /// Asynchronously sets the emergency method.
        /// </summary>
        /// <param name="instrumentMethod">The URI of the emergency method.</param>
        /// <param name="token">A cancellation token that may be used to cancel the task.</param>
        /// <returns>A task that represents the operation.</returns>
        private Task<IReadyCheckResults> SetEmergencyMethodAsync(Uri instrumentMethod, CancellationToken token)
        {
            // Runs entirely on the worker: the adaptee's ready-check reply becomes the task result
            // whether or not the method was actually applied.
            Task<IReadyCheckResults> task = Task<IReadyCheckResults>.Factory.StartNew(() =>
                {
                    IReadyCheckResults results = null;

                    try
                    {
                        InstrumentExtensions.PerformAction(() =>
                            {
                                ManualResetEvent resetEvent = new ManualResetEvent(false);
                                object handlerSync = new object();
                                // Signals when an EmergencyMethod notification arrives and the
                                // property value now matches the requested URI under
                                // CheckForEmergencyMethod.
                                EventHandler<PropertyChangedEventArgs> handler = (object sender, PropertyChangedEventArgs args) =>
                                    {
                                        lock (handlerSync)
                                        {
                                            if (resetEvent.WaitOne(0))
                                            {
                                                return;
                                            }

                                            if (string.Equals(args.PropertyName, QueueControlPropertyNames.EmergencyMethod, StringComparison.OrdinalIgnoreCase)
                                                && CheckForEmergencyMethod(instrumentMethod, EmergencyMethod))
                                            {
                                                resetEvent.Set();
                                            }
                                        }
                                    };

                                try
                                {
                                    this.PropertySynchronization += handler;

                                    var emergencyMethod = new Mivotor.Torrerix.Instruments.Server.EmergencyMethod(instrumentMethod);

                                    // Assigned to the variable outside PerformAction's lambda so
                                    // the value survives the wait and is returned from the task
                                    // body.
                                    results = new ReadyCheckResults(this.Adaptee.SetEmergencyMethod(emergencyMethod));

                                    // Do not block when the ready check reports a failure or a warning,
                                    // or when the emergency method is already applied.
                                    if (results.Items.Any(item => item.Level == AuditLevel.Failed || item.Level == AuditLevel.Warning)
                                        || CheckForEmergencyMethod(instrumentMethod, EmergencyMethod))
                                    {
                                        resetEvent.Set();
                                    }

                                    // With no failure, no warning and no match yet, the worker
                                    // waits for the EmergencyMethod notification or for
                                    // cancellation; there is no other timeout.
                                    int index = WaitHandle.WaitAny(new WaitHandle[] { resetEvent, token.WaitHandle });

                                    // Check whether the operation taken place or the task has been cancelled.
                                    if (index == 0)
                                    {
                                        s_Logger.InfoFormat("Emergency method applied: {0}", instrumentMethod);
                                    }
                                    else
                                    {
                                        s_Logger.WarnFormat("Assigning emergency method cancelled: {0}", instrumentMethod);

                                        token.ThrowIfCancellationRequested();
                                    }
                                }
                                finally
                                {
                                    // Always release the event subscription.
                                    this.PropertySynchronization -= handler;
                                }
                            });
                    }
                    catch (Exception exc)
                    {
                        string message = string.Format("Failed to set emergency method: {0}", instrumentMethod);
                        s_Logger.Error(message, exc);

                        // Rethrow exception so the task can notify the user.
                        throw;
                    }

                    return results;
                }, token);

            return task;
        }

        #endregion // SetEmergencyMethod

        #region StartQueue

        public IReadyCheckResults CheckAndStartQueue()
        {
            // A null controller is passed on, and the overload still wraps it in a
            // ReadyCheckController.
            return CheckAndStartQueue(null);
        }

        public IReadyCheckResults CheckAndStartQueue(Interfaces.Instruments.Queue.IReadyCheckController controller)
        {
            // Runs synchronously on the caller's thread and returns the adaptee's ready-check
            // outcome wrapped in ReadyCheckResults; unlike the queue-item operations, it does not
            // wait for QueueState to change.
            var internalController = new ReadyCheckController(controller);
            IReadyCheckResults results = null;

            InstrumentExtensions.PerformAction(() =>
            {
                results = new ReadyCheckResults(this.Adaptee.CheckAndStartQueue(internalController));
            });

            return results;
        }

        #endregion // StartQueue

        #region ForceQueueStart

        public IReadyCheckResults ForceQueueStart(Interfaces.Instruments.Queue.IReadyCheckController controller)
        {
            // Same shape as CheckAndStartQueue but calls ForceSequenceQueueStart; the results come
            // back without waiting for the queue to start.
            var internalController = new ReadyCheckController(controller);
            IReadyCheckResults results = null;

            InstrumentExtensions.PerformAction(() =>
            {
                results = new ReadyCheckResults(this.Adaptee.ForceSequenceQueueStart(internalController));
            });

            return results;
        }

        /// <summary>
        /// Starts the queue if it is stopped.
        /// </summary>
        /// <returns>Returns the results of the ready check procedure.</returns>
        public IReadyCheckResults ForceQueueStart()
        {
            return ForceQueueStart(null);
        }

        #endregion // ForceQueueStart

        #region ReadyCheck

        public IReadyCheckResults ReadyCheck(Interfaces.Instruments.Queue.IReadyCheckController controller)
        {
            // Same wrapping pattern, calling the adaptee's ReadyCheck with the wrapped controller.
            var internalController = new ReadyCheckController(controller);
            IReadyCheckResults results = null;

            InstrumentExtensions.PerformAction(() =>
            {
                results = new ReadyCheckResults(this.Adaptee.ReadyCheck(internalController));
            });

            return results;
        }

        /// <summary>
        /// Performs all ready checks without starting the queue.
        /// </summary>
        /// <returns>Returns the results of the ready check procedure.</returns>
        public IReadyCheckResults ReadyCheck()
        {
            return ReadyCheck(null);
        }

        #endregion // ReadyCheck

        #region StopQueue

        public void StopQueue(StopOption stopOption)
        {
            // Converts the SDK stop option with GetAdaptee and returns as soon as the adaptee call
            // returns, with no task and no wait on QueueState.
            InstrumentExtensions.PerformAction(()
                => this.Adaptee.StopQueue(stopOption.GetAdaptee()));
        }

        #endregion // StopQueue

        public void CreateReportingMonitor(Uri sequenceUri)
        {
            // Launches reporting for the sequence with the adaptee's current Enforce flags and the
            // instrument's ApplicationUri; unlike the other operations, this call is not wrapped
            // in PerformAction.
            PrintServiceClient.LaunchReporting(sequenceUri, EnforcePrintReport,
                EnforceSaveElectronicReport, EnforceExportReport, Instrument.ApplicationUri);
        }

        //---------------------------------------------------------------------
        // Private / Protected
        //---------------------------------------------------------------------

        #region Change Notification

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(String info)
        {
            // The local copy keeps the null check and the invocation on the same delegate.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion // Change Notification

        #region FirePropertyChanged

        /// <summary>
        /// Takes the property name from a member-access lambda such as () =&gt; QueueItems; a body
        /// that is not a member access makes the cast yield null, and reading Member then throws
        /// NullReferenceException.
        /// </summary>
        private void FirePropertyChanged<TProp>(System.Linq.Expressions.Expression<Func<TProp>> expression)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }

            string propertyName =
                (expression.Body as System.Linq.Expressions.MemberExpression).Member.Name;

            NotifyPropertyChanged(propertyName);
        }

        /// <summary>
        /// The private implementation of the event subscription method. This method first obtains and then clears
        /// the current synchronization context in order to explicitly register on the given thread.
        /// </summary>
        private void SubscribeInternal()
        {
            // Get and unset synchronization context in order to subscribe on individual execution thread.
            SynchronizationContext currentContext = SynchronizationContext.Current;
            try
            {
                SynchronizationContext.SetSynchronizationContext(null);

                ((INotifyPropertyChanged)Adaptee).PropertyChanged += OnAdapteePropertyChanged;

                // Subscribe to the method invocation events
                Adaptee.InjectionEnded += OnAdapteeInjectionEnded;

                Adaptee.InjectionStarted += OnAdapteeInjectionStarted;
            }
            finally
            {
                // Restoring in finally puts the caller's context back even if one of the
                // subscriptions throws.
                SynchronizationContext.SetSynchronizationContext(currentContext);
            }
        }
        #endregion // FirePropertyChanged
        #region EventHandlers

        /// <summary>
        /// Event handler that handles the CollectionModified event from the SequenceQueue
        /// </summary>
        private void OnQueueItemsQueueModified(object sender,
                                      EventArgs e)
        {
            // Turns any change in the cached SequenceQueue into a single PropertyChanged for
            // QueueItems.
            this.FirePropertyChanged(() => QueueItems);
        }
        /// <summary>
        /// Event handler that is called when the native interface raises the PropertyChanged event.
        /// Keep watch on certain properties and synchronize the necessary values.
        /// </summary>
        private void OnAdapteePropertyChanged(object sender,
                                      PropertyChangedEventArgs e)
        {
            // Names are compared ordinally here, while the waiting handlers ignore case. Only
            // EmergencyMethod and CompletionOperation go to PropertySynchronization, and it is
            // raised before PropertyChanged so the waiting handlers see the change first; unlisted
            // names are ignored.
            if (string.Equals(e.PropertyName, QueueControlPropertyNames.EmergencyMethod))
            {
                OnPropertySynchronization(e);

                FirePropertyChanged(() => EmergencyMethod);
            }
            else if (string.Equals(e.PropertyName, QueueControlPropertyNames.CurrentInjectionUri))
            {
                FirePropertyChanged(() => CurrentInjectionUri);
            }
            else if (string.Equals(e.PropertyName, QueueControlPropertyNames.PreviousInjectionUri))
            {
                FirePropertyChanged(() => PreviousInjectionUri);
            }
            else if (string.Equals(e.PropertyName, QueueControlPropertyNames.QueueState))
            {
                FirePropertyChanged(() => QueueState);
            }
            else if (string.Equals(e.PropertyName, QueueControlPropertyNames.CompletionOperation))
            {
                OnPropertySynchronization(e);

                FirePropertyChanged(() => CompletionOperation);
            }
        }

        private void OnAdapteeInjectionStarted(object sender,
                                              Mivotor.Torrerix.Instruments.Client.InjectionChangedEventArgs e)
        {
            // Builds the SDK event arguments from InjectionUri alone and raises
            // InjectionRunStarted on the thread that raised the adaptee event, with this object as
            // sender.
            Interfaces.Instruments.Queue.InjectionChangedEventArgs adaptedArgs =
                              new Interfaces.Instruments.Queue.InjectionChangedEventArgs(e.InjectionUri);

            EventHandler<Interfaces.Instruments.Queue.InjectionChangedEventArgs> handler =
                                                                        InjectionRunStarted;
            if (handler != null)
            {
                handler(this, adaptedArgs);
            }
        }

        private void OnAdapteeInjectionEnded(object sender,
                                                 Mivotor.Torrerix.Instruments.Client.InjectionChangedEventArgs e)
        {
            // Mirror of the start handler, raising InjectionRunEnded with the converted
            // InjectionUri.
            Interfaces.Instruments.Queue.InjectionChangedEventArgs adaptedArgs =
                                new Interfaces.Instruments.Queue.InjectionChangedEventArgs(e.InjectionUri);

            EventHandler<Interfaces.Instruments.Queue.InjectionChangedEventArgs> handler =
                                                                            InjectionRunEnded;
            if (handler != null)
            {
                handler(this, adaptedArgs);
            }
        }
        #endregion // EventHandlers

        #endregion // Methods
    }
}
