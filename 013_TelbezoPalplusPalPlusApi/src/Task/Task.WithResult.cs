/*
 * Runs a function as a task and keeps its return value as the task's result. Every constructor
 * ends in the internal one, which gives the base class the static InvokeFuture as its action and
 * then stores the function. When InvokeFuture runs, it casts its argument back to this type, calls
 * the stored function and writes the value into the base Result. The ContinueWith overloads wrap a
 * typed callback into an Action<Task> and hand it to ContinueWithInternal. The Result property
 * reads the base value back as TResult.
 */
using System;


namespace Telbezo.Palplus.PalPlusApi.Task
{
    /// <summary>
    /// Represents an asynchronous operation that can return a result.
    /// </summary>
    /// <typeparam name="TResult"></typeparam>
    public class Task<TResult> : Task
    {
        #region constructors

        /// <summary>
        /// The public constructors fill in no state, CancellationToken.None,
        /// TaskCreationOptions.None and a null scheduler, then forward to the internal constructor.
        /// </summary>
        public Task(Func<TResult> func)
            : this(func, null, CancellationToken.None, TaskCreationOptions.None, null)
        {
        }

        public Task(Func<TResult> func, object asyncState)
            : this(func, asyncState, CancellationToken.None, TaskCreationOptions.None, null)
        {
        }

        public Task(Func<TResult> func, object asyncState, TaskCreationOptions creationOptions)
            : this(func, asyncState, CancellationToken.None, creationOptions, null)
        {
        }

        public Task(Func<TResult> func, object asyncState, CancellationToken cancellationToken, TaskCreationOptions creationOptions)
            : this(func, asyncState, cancellationToken, creationOptions, null)
        {
        }

        /// <summary>
        /// InvokeFuture is static because the base constructor runs before func is stored; it gets
        /// the task as its argument.
        /// </summary>
        internal Task(Func<TResult> func, object asyncState, CancellationToken cancellationToken, TaskCreationOptions creationOptions, TaskScheduler taskScheduler)
            : base(InvokeFuture, asyncState, cancellationToken, creationOptions, taskScheduler)
        {
            // InvokeFuture reads this field when the task runs, so it must be set here in the
            // constructor.
            this.func = func;
        }

        #endregion

        public Task ContinueWith(Action<Task<TResult>> continueAction)
        {
            if (continueAction == null)
            {
                throw new ArgumentNullException("continueAction");
            }

            var me = this;
            // The callback ignores completedTask and hands the captured task to
            // InvokeCallbackHandler, which passes it on as invokeTask; the cast back to
            // Task<TResult> recovers the typed task.
            Action<Task> wrapped = completedTask => InvokeCallbackHandler(me, invokeTask => continueAction(invokeTask as Task<TResult>));
            
            return ContinueWithInternal(wrapped, null);
        }

        public Task ContinueWith(Action<Task<TResult>> continueAction, TaskScheduler scheduler)
        {
            if (continueAction == null)
            {
                throw new ArgumentNullException("continueAction");
            }

            var me = this;
            // Unlike the overload above, the callback goes through the completed task's own
            // TaskScheduler.DispatchCallback, and the given scheduler is passed only to
            // ContinueWithInternal.
            Action<Task> wrapped = completedTask => completedTask.TaskScheduler.DispatchCallback(invokeTask => continueAction(invokeTask as Task<TResult>), me);

            return ContinueWithInternal(wrapped, scheduler);
        }

        private static void InvokeFuture(Task taskObject)
        {
            var taskResultObject = taskObject as Task<TResult>;
            // If the argument is not a Task<TResult>, the function is not called and no result is
            // set.
            if (taskResultObject != null)
            {
                // Exceptions from func pass through here; catching and recording them is left to
                // the scheduler.
                taskResultObject.Result = taskResultObject.func();
            }
        }

        #region fields

        private readonly Func<TResult> func;

        #endregion

        #region properties

        public new TResult Result
        {
            get
            {
                // A null result gives default(TResult), for example 0 for int.
                return (base.Result == null ? default(TResult) : (TResult)base.Result);
            }
            // The setter writes straight into the base storage, so the getter above reads back the
            // same value.
            protected set
            {
                base.Result = value;
            }
        }

        #endregion
    }
}
