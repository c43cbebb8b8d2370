using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using NLog;

using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Exceptions;

namespace Telbezo.Palplus.PalPlusApi.Task
{
    /// <summary>
    /// These tasks are executed via system-message-loop to avoid cross-threading violations in winform-controls.
    /// </summary>
    public class Task : ITree<Task>
    {
        #region internal mayor task stages

        /// <summary>
        /// The values are assigned in stage order: processing, then waiting on children, then on
        /// continuations.
        /// </summary>
        internal enum TaskProcessingState
        {
            Processing,
            Queued = Processing,
            WaitingForChildren,
            WaitingForContinuations,
            Closed
        }

        #endregion

        #region private variables

        private static readonly Logger logger = LogManager.GetLogger(typeof(Task).FullName);

        /// <summary>
        /// A named data slot is per thread, so each thread sees its own current task.
        /// </summary>
        private static readonly LocalDataStoreSlot taskDataSlot = Thread.GetNamedDataSlot("_task");

        private static int counter;
        private static readonly TaskFactory factory = new TaskFactory();
        private readonly int id;
        private object result;
        private volatile bool cancelled;
        private Exception exception;
        private string refusedReason;
        private object asyncState;
        private readonly Action<Task> action;
        private TaskScheduler taskScheduler;
        private Task parent;
        private Task ancestor;
        private volatile TaskStatus status;
        private ManualResetEvent completed;
        private readonly TaskCreationOptions creationOptions;
        private readonly List<Task> children = new List<Task>();
        private readonly List<Task> continuations = new List<Task>();
        private int activeChildren;
        private int activeContinuations;
        private CancellationToken cancellationToken = CancellationToken.None;

        #endregion
        #region public API - constructors

        /// <summary>
        /// Initializes a new <see cref="Task"/> with the specified action.
        /// </summary>
        /// <param name="action">The delegate that represents the code to execute in the Task. </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="action"/> argument is null.
        /// </exception>
        public Task(Action action)
            : this(action, null, CancellationToken.None, TaskCreationOptions.None, null)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="Task"/> with the specified action and state.
        /// </summary>
        /// <param name="action">The delegate that represents the code to execute in the Task. </param>
        /// <param name="asyncState">An object representing data to be used by the action.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="action"/> argument is null.
        /// </exception>
        public Task(Action action, object asyncState)
            : this(action, asyncState, CancellationToken.None, TaskCreationOptions.None, null)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="Task"/> with the specified action and state.
        /// </summary>
        /// <param name="action">The delegate that represents the code to execute in the Task. </param>
        /// <param name="asyncState">An object representing data to be used by the action.</param>
        /// <param name="creationOptions">TaskCreationOptions.AttachedToParent allows that the parent-tasks waits for this task</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="action"/> argument is null.
        /// </exception>
        public Task(Action action, object asyncState, TaskCreationOptions creationOptions)
            : this(action, asyncState, CancellationToken.None, creationOptions, null)
        {
        }

        /// <summary>
        /// Initializes a new <see cref="Task"/> with the specified action and state.
        /// </summary>
        /// <param name="action">The delegate that represents the code to execute in the Task. </param>
        /// <param name="asyncState">An object representing data to be used by the action.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken">CancellationToken</see>
        /// that will be assigned to the new task.</param>
        /// <param name="creationOptions">TaskCreationOptions.AttachedToParent allows that the parent-tasks waits for this task</param>
        /// <param name="taskScheduler">The <see cref="TaskScheduler">TaskScheduler</see>
        /// that will be used to schedule the task for execution.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="action"/> argument is null.
        /// </exception>
        public Task(Action action, object asyncState, CancellationToken cancellationToken, TaskCreationOptions creationOptions, TaskScheduler taskScheduler)
            : this(unused => action(), asyncState, cancellationToken, creationOptions, taskScheduler) { }

        /// <summary>
        /// Initializes a <see cref="Task"/> with the specified action.
        /// </summary>
        /// <param name="action">The delegate that represents the code to execute in the task.</param>
        /// <param name="asyncState">An object representing data to be used by the action.</param>
        /// <param name="cancellationToken">The <see cref="CancellationToken">CancellationToken</see>
        /// that will be assigned to the new task.</param>
        /// <param name="creationOptions">TaskCreationOptions.AttachedToParent allows that the parent-tasks waits for this task</param>
        /// <param name="taskScheduler">The <see cref="TaskScheduler">TaskScheduler</see>
        /// that will be used to schedule the task for execution.</param>
        /// <exception cref="T:System.ArgumentNullException">
        /// The <paramref name="action"/> argument is null.
        /// </exception>
        protected Task(Action<Task> action, object asyncState, CancellationToken cancellationToken, TaskCreationOptions creationOptions, TaskScheduler taskScheduler)
        {
            // Ids are unique per process and start at 1; Interlocked keeps them unique across
            // threads.
            id = Interlocked.Increment(ref counter);
            this.action = action;
            this.asyncState = asyncState;
            this.cancellationToken = cancellationToken;
            this.creationOptions = creationOptions;
            ProcessingState = TaskProcessingState.Processing;

            if (taskScheduler != null)
            {
                TaskScheduler = taskScheduler;
            }

            // Attaching happens only when created inside another task on the same thread;
            // otherwise AttachedToParent has no effect.
            if ((this.creationOptions & TaskCreationOptions.AttachedToParent) != 0)
            {
                var currentTask = Task.InternalCurrent;
                if (currentTask != null)
                {
                    // An explicit scheduler wins; otherwise the parent's is inherited, because
                    // AttachTaskInternal may queue on it at once.
                    if (TaskScheduler == null)
                    {
                        TaskScheduler = currentTask.TaskScheduler;
                    }

                    currentTask.AttachTaskInternal(this);
                }
            }
        }

        #endregion
        #region internal taskDataSlot access

        internal static Task InternalCurrent
        {
            get { return Thread.GetData(taskDataSlot) as Task; }
            set { Thread.SetData(taskDataSlot, value); }
        }

        #endregion
        #region internal properties

        internal string Name { get; set; }

        internal TaskProcessingState ProcessingState { get; set; }

        #endregion
        #region public Task controlling properties

        public static Nullable<int> CurrentId
        {
            get
            {
                var current = InternalCurrent;
                return current == null ? null : new Nullable<int>(current.id);
            }
        }

        public static TaskFactory Factory
        {
            get { return factory; }
        }

        public TaskStatus Status
        {
            get
            {
                return status;
            }
            internal set
            {
                // Status only moves forward through the enum order; setting the same value is
                // allowed and does nothing.
                if (value < status)
                {
                    throw new InvalidOperationException("Cannot set a task to a lower status to what it currently has.");
                }

                var oldStatus = status;
                status = value;

                if (oldStatus != value)
                {
                    switch (status)
                    {
                        case TaskStatus.WaitingToRun:
                            // The wait handle exists only from WaitingToRun on, so Wait returns at
                            // once on a task that has not reached that state.
                            completed = new ManualResetEvent(false);
                            break;

                        case TaskStatus.Terminated:
                            if (completed != null)
                            {
                                // Signalled once at termination; the handle is never reset or
                                // disposed here.
                                completed.Set();
                            }
                            break;

                    }
                }
            }
        }

        #endregion

        #region internal Task controlling properties

        internal TaskScheduler TaskScheduler
        {
            get { return taskScheduler; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                taskScheduler = value;
            }
        }

        #endregion

        #region public wait methods

        public void Wait()
        {
            // With no handle yet created, Wait returns at once and does not block.
            if (completed != null)
            {
                completed.WaitOne();
            }
        }

        public static void WaitAll(params Task[] tasks)
        {
            foreach (var task in tasks)
            {
                task.Wait();
            }
        }

        #endregion

        #region misc

        // testing for ui-thread-suspension
        private bool TestUIThread()
        {
            if (IsUIThread)
            {
                logger.Info("Suspending UI-thread is not best practice!");
            }
            // Always returns true; it only logs when called on the UI thread.
            return true;
        }

        /// <summary>
        /// Gets whether the synchronization-context is the UI-thread.
        /// </summary>
        public static bool IsUIThread
        {
            get
            {
                var context = SynchronizationContext.Current;
                if (context != null)
                {
                    // Detected by type name, so a differently named UI context counts as not being
                    // the UI thread.
                    if (context.GetType().Name.Contains("FormsSynchronizationContext"))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        #endregion
        #region internal task hierarchy, trees

        internal Task Parent
        {
            get { return parent; }
        }

        internal Task Ancestor
        {
            get { return ancestor; }
        }

        internal Task Root
        {
            get
            {
                var task = this;
                while (task.parent != null)
                {
                    task = task.parent;
                }
                return task;
            }
        }

        internal int ChildrenCount
        {
            get { return children.Count; }
        }

        internal int ActiveChildrenCount
        {
            get { return activeChildren; }
        }

        internal int ActiveContinuationsCount
        {
            get { return activeContinuations; }
        }

        #endregion

        #region internal methods

        // dispatch the action of the task via its scheduler
        internal void Execute()
        {
            // The action is dispatched through the scheduler, so it runs on that scheduler's
            // thread and not the caller's.
            TaskScheduler.DispatchCallback(
                o => action(this),
                null);
        }

        #endregion

        #region public task processing methods

        /// <summary>
        /// Starts the task.
        /// </summary>
        public void Start()
        {
            Start(TaskScheduler.Default);
        }

         /// <summary>
        /// Starts the task.
        /// </summary>
        /// <param name="scheduler"></param>
        public void Start(TaskScheduler scheduler)
        {
            if (scheduler == null)
            {
                throw new ArgumentNullException("scheduler");
            }

            // The scheduler given here replaces any set in the constructor.
            TaskScheduler = scheduler;
            TaskScheduler.QueueTask(this, true);
        }

        #endregion

        #region internal continuation methods

        internal IEnumerable<Task> ContinuationTasks
        {
            get { return continuations; }
        }

        internal IEnumerable<Task> ChildrenTasks
        {
            get { return children; }
        }

        /// <summary>
        /// Create a continuation that may be scheduled after the current task.
        /// </summary>
        /// <param name="continueAction"></param>
        /// <returns></returns>
        public Task ContinueWith(Action<Task> continueAction)
        {
            if (continueAction == null)
            {
                throw new ArgumentNullException("continueAction");
            }

            var me = this;
            // The callback receives this task, not the continuation task, and it is dispatched
            // again through this task's scheduler.
            Action<Task> wrapped = completedTask => InvokeCallbackHandler(me, continueAction);

            return ContinueWithInternal(wrapped, null /* scheduler*/);
        }

        /// <summary>
        /// Attach the given task to the current one; it is queued immediately if the current task has already terminated.
        /// </summary>
        /// <param name="newTask">The task to start.</param>
        /// <param name="scheduler">The <see cref="TaskScheduler">TaskScheduler</see>
        /// that will be used to schedule the task for execution.</param>
        internal void ContinueWith(Task newTask, TaskScheduler scheduler)
        {
            if (newTask == null)
            {
                throw new ArgumentNullException("newTask");
            }

            // Throws ArgumentNullException if scheduler is null, because the setter rejects null.
            newTask.TaskScheduler = scheduler;

            AttachTaskInternal(newTask);
        }

        /// <summary>
        /// Create a continuation that may be scheduled after the current task.
        /// </summary>
        /// <param name="continueAction"></param>
        /// <param name="scheduler"></param>
        /// <returns></returns>
        public Task ContinueWith(Action<Task> continueAction, TaskScheduler scheduler)
        {
            if (continueAction == null)
            {
                throw new ArgumentNullException("continueAction");
            }

            var me = this;
            Action<Task> wrapped = completedTask => completedTask.TaskScheduler.DispatchCallback(continueAction, me);

            return ContinueWithInternal(wrapped, scheduler);
        }

        /// <summary>
        /// Create a continuation that may be scheduled after the current task.
        /// </summary>
        /// <param name="continueInvokeAction"></param>
        /// <param name="scheduler"></param>
        /// <returns></returns>
        protected Task ContinueWithInternal(Action<Task> continueInvokeAction, TaskScheduler scheduler)
        {
            // Without an explicit scheduler the current scheduler at registration time is used,
            // not the one that exists at completion.
            var newTask = new Task(continueInvokeAction, null, CancellationToken.None, TaskCreationOptions.None, scheduler ?? TaskScheduler.Current);
            ContinueTaskInternal(newTask);
            return newTask;
        }

        internal void ContinueTaskInternal(Task newTask)
        {
            newTask.Status = TaskStatus.WaitingForActivation;
            // Ancestor marks this task as a continuation; ToString uses it to show the source
            // task's id.
            newTask.ancestor = this;

            continuations.Add(newTask);
            Interlocked.Increment(ref activeContinuations);

            // in case the task is already terminated, call continuation immediately!
            if (Status == TaskStatus.Terminated)
            {
                newTask.TaskScheduler.QueueTask(newTask, true);
            }
        }

        #endregion

        #region internal task-hierarchy methods

        internal void AttachTaskInternal(Task newTask)
        {
            newTask.Status = TaskStatus.WaitingForActivation;

            // still in task? attach.
            // otherwise queue newTask immediately.
            if (Status < TaskStatus.Terminated)
            {
                newTask.parent = this;

                children.Add(newTask);
                Interlocked.Increment(ref activeChildren);
            }
            else
            {
                newTask.TaskScheduler.QueueTask(newTask, true);
            }
        }

        internal void TerminateChild(Task task)
        {
            // Only the counter is decremented; the child stays in the children list.
            Interlocked.Decrement(ref activeChildren);
        }

        internal void TerminateContinuation(Task task)
        {
            Interlocked.Decrement(ref activeContinuations);
        }

        #endregion

        #region protected methods

        protected void InvokeCallbackHandler(Task terminatedTask, Action<Task> callback)
        {
            TaskScheduler.DispatchCallback(callback, terminatedTask);
        }
        #endregion

        #region public task result methods

        public object AsyncState
        {
            get
            {
                return asyncState;
            }
            set
            {
                // Can be set only while still null; later writes are ignored without error.
                if (asyncState == null)
                {
                    asyncState = value;
                }
            }
        }

        public bool Terminated
        {
            get { return status == TaskStatus.Terminated; }
        }

        public bool Cancelled
        {
            get { return cancelled; }
            set
            {
                // Cancelling cannot be undone; setting true again is allowed.
                if (cancelled && !value)
                {
                    throw new InvalidOperationException("The background tasks has already been cancelled.");
                }

                cancelled = value;
            }
        }

        public bool Failed
        {
            get { return exception != null; }
        }

        public bool Refused
        {
            get
            {
                // A refusal counts only after termination and only with a non-empty reason.
                return Terminated && !String.IsNullOrEmpty(refusedReason);
            }
        }

        internal void SetResult(object taskResult, Exception taskException, string taskRefusedReason)
        {
            // All three values are replaced together, so a later call clears the outcome of an
            // earlier one.
            result = taskResult;
            exception = taskException;
            refusedReason = taskRefusedReason;
        }

        public Exception Exception
        {
            get { return exception; }
        }

        public object Result
        {
            get { return result; }

            protected set { result = value; }
        }

        #endregion

        #region overrides

        public override string ToString()
        {
            // Throws NullReferenceException if the action is null, which the constructors do not
            // check.
            return string.Format("[{0}: {1}, name='{2}', status='{3}', activeChildren='{4}', delegate='{5}']", Ancestor != null ? "Continuation-" + Ancestor.id : "Task", id, Name ?? String.Empty, status, activeChildren, action.Method);
        }

        #endregion

        #region ITree<Task> implementation

        Task ITree<Task>.Node
        {
            get { return this; }
        }

        IEnumerable<ITree<Task>> ITree<Task>.Children
        {
            // Includes children that have already finished, since the list is never pruned.
            get { return children.Cast<ITree<Task>>(); }
        }

        #endregion

    }
}
