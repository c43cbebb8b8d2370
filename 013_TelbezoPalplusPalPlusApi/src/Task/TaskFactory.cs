/*
 * Creates tasks and starts them at once, filling omitted arguments from defaults fixed at
 * construction. Each StartNew overload checks its arguments and calls StartNewInternal, which
 * builds a Task and calls Start with the chosen scheduler, so the returned task is already queued.
 * Overloads without a scheduler parameter use the factory's default scheduler, or
 * TaskScheduler.Current when that default is null; overloads with an explicit scheduler reject
 * null instead.
 */
using System;

namespace Telbezo.Palplus.PalPlusApi.Task
{
    public class TaskFactory
    {
        #region constructors

        /// <summary>
        /// With this constructor every default keeps its type default: a CancellationToken without
        /// a source, the zero value of both option enums, and a null scheduler.
        /// </summary>
        public TaskFactory()
        {
        }

        public TaskFactory(CancellationToken cancellationToken)
            : this(cancellationToken, TaskCreationOptions.None, TaskContinuationOptions.None, null)
        {
        }

        public TaskFactory(CancellationToken cancellationToken, TaskCreationOptions creationOptions, TaskContinuationOptions continuationOptions, TaskScheduler scheduler)
        {
            defaultCancellationToken = cancellationToken;
            defaultCreationOptions = creationOptions;
            defaultContinuationOptions = continuationOptions;
            defaultScheduler = scheduler;
        }

        #endregion

        #region StartNew - methods
        public Task StartNew(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            // If defaultCreationOptions includes AttachedToParent, the Task constructor attaches
            // the new task as a child of the task current on this thread, if there is one.
            return StartNewInternal(action, null, defaultCancellationToken, defaultCreationOptions, defaultScheduler ?? TaskScheduler.Current);
        }

        public Task StartNew(Action action, TaskCreationOptions options)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            return StartNewInternal(action, null, defaultCancellationToken, options, defaultScheduler ?? TaskScheduler.Current);
        }

        public Task StartNew(Action action, CancellationToken token, TaskCreationOptions options)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            // The given token and options replace the factory defaults; only the scheduler still
            // falls back.
            return StartNewInternal(action, null, token, options, defaultScheduler ?? TaskScheduler.Current);
        }

        public Task StartNew(Action action, CancellationToken token, TaskCreationOptions options, TaskScheduler scheduler)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            if (scheduler == null)
            {
                throw new ArgumentNullException("scheduler");
            }
            return StartNewInternal(action, null, token, options, scheduler);
        }

        /// <summary>
        /// The state becomes the task's AsyncState. The action never receives it, because the Task
        /// constructor wraps the action in a delegate that ignores its argument.
        /// </summary>
        public Task StartNew(Action action, object state)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            return StartNewInternal(action, state, defaultCancellationToken, defaultCreationOptions, defaultScheduler ?? TaskScheduler.Current);
        }

        public Task StartNew(Action action, object state, CancellationToken token, TaskCreationOptions options, TaskScheduler scheduler)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            if (scheduler == null)
            {
                throw new ArgumentNullException("scheduler");
            }

            return StartNewInternal(action, state, token, options, scheduler);
        }

        private Task StartNewInternal(Action action, object state, CancellationToken token, TaskCreationOptions options, TaskScheduler scheduler)
        {
            // The constructor stores the scheduler and, when AttachedToParent is set and a task is
            // current, registers this task as a child. Start then assigns the same scheduler again
            // and queues the task.
            var task = new Task(action, state, token, options, scheduler);
            task.Start(scheduler);

            return task;
        }

        #endregion

        #region internal fields

        private readonly CancellationToken defaultCancellationToken;
        private readonly TaskCreationOptions defaultCreationOptions;
        private readonly TaskContinuationOptions defaultContinuationOptions;
        private readonly TaskScheduler defaultScheduler;
        #endregion

    }
}
