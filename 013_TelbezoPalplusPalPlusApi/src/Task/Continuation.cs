using System;
using Telbezo.Palplus.Base.Exceptions;


namespace Telbezo.Palplus.PalPlusApi.Task
{
    /// <summary>
    /// Holds handlers for a Task&lt;TResult&gt;; each handler may be set once only, and setting
    /// null leaves it unset.
    /// </summary>
    public class Continuation<TResult> : ContinuationBase
    {
        #region private fields

        private Action<Task<TResult>> onSucceed;
        private Action<Task<TResult>> onFail;
        private Action<Task<TResult>> onRefuse;
        private Action<Task<TResult>> onTerminate;

        #endregion

        #region public API

        /// <summary>
        /// gets the Action that is set to be called when the task succeeds (does NOT fail)
        /// can be set only once; throws an exception if you try to change it tp another delegate.
        /// </summary>
        public Action<Task<TResult>> OnSucceed
        {
            get { return onSucceed; }
            set
            {
                // Once set, a handler can never be replaced, not even by null.
                if (onSucceed != null)
                {
                    throw new InvalidOperationException("Cannot replace action that has already been set.");
                }
                onSucceed = value;
            }
        }

        /// <summary>
        /// gets the Action that is set to be called when the task Terminates by a non exceptional completionState (which equals to Succeeded or Failed)
        /// can be set only once; throws an exception if you try to change it to another delegate
        /// </summary>
        public Action<Task<TResult>> OnTerminate
        {
            get { return onTerminate; }
            set
            {
                if (onTerminate != null)
                {
                    throw new InvalidOperationException("Cannot replace action that has already been set.");
                }
                onTerminate = value;
            }
        }

        /// <summary>
        /// gets the Action that is set to be called when the task Fails
        /// can be set only once; throws an exception if you try to change it to another delegate
        /// </summary>
        public Action<Task<TResult>> OnFail
        {
            get { return onFail; }
            set
            {
                if (onFail != null)
                {
                    throw new InvalidOperationException("Cannot replace action that has already been set.");
                }
                onFail = value;
            }
        }

        /// <summary>
        /// gets the Action that is set to be called when the task is Refused
        /// can be set only once; throws an exception if you try to change it to another delegate
        /// </summary>
        public Action<Task<TResult>> OnRefuse
        {
            get { return onRefuse; }
            set
            {
                if (onRefuse != null)
                {
                    throw new InvalidOperationException("Cannot replace action that has already been set.");
                }
                onRefuse = value;
            }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Invokes the actions matching the outcome of the terminated task.
        /// </summary>
        /// <param name="terminatedTask"></param>
        /// <param name="continuationObject"></param>
        protected internal override void InvokeContinuationHandler(Task terminatedTask, ContinuationBase continuationObject)
        {
            var continuation = (Continuation<TResult>)continuationObject;
            // Handlers run on success, on cancellation, or when the failure is a PalException; any
            // other exception is rethrown instead and no handler runs.
            if (!terminatedTask.Failed || terminatedTask.Exception is PalException)
            {
                // A cancelled or refused task goes to OnRefuse when it is set; otherwise a
                // cancelled one goes to OnFail even without an exception.
                var onCondition = (terminatedTask.Cancelled || terminatedTask.Refused) && continuation.OnRefuse != null ? continuation.OnRefuse
                    : terminatedTask.Cancelled || terminatedTask.Failed ? continuation.OnFail : continuation.OnSucceed;
                if (onCondition != null)
                {
                    // The cast assumes the terminated task is a Task<TResult>; another task type
                    // throws InvalidCastException.
                    onCondition((Task<TResult>)terminatedTask);
                }

                // if the user specified that the current callback should handle termination callbacks as well, call them!
                if (continuation.OnTerminate != null)
                {
                    // OnTerminate runs after OnFail or OnSucceed whenever handlers run at all,
                    // including when both are null.
                    continuation.OnTerminate((Task<TResult>)terminatedTask);
                }
            }
            else if (terminatedTask.Exception != null)
            {
                // Take care of exceptions other than PalException.
                Action<Task> throwTaskException =
                    failedTask =>
                    {
                        // Unknown exception - may be critical
                        throw terminatedTask.Exception;
                    };

                // invoke the exception-handler
                throwTaskException(terminatedTask);
            }
        }

        #endregion

    }

    /// <summary>
    /// Non generic version of a continuation.
    /// </summary>
    public class Continuation : ContinuationBase
    {
        #region private fields

        private Action<Task> onSucceed;
        private Action<Task> onFail;
        private Action<Task> onRefuse;
        private Action<Task> onTerminate;

        #endregion

        #region public API

        /// <summary>
        /// gets the Action that is set to be called when the task succeeds (does NOT fail)
        /// can be set only once; throws an exception if you try to change it tp another delegate.
        /// </summary>
        public Action<Task> OnSucceed
        {
            get { return onSucceed; }
            set
            {
                if (onSucceed != null)
                {
                    throw new InvalidOperationException("Cannot replace action that has already been set.");
                }
                onSucceed = value;
            }
        }

        /// <summary>
        /// gets the Action that is set to be called when the task Terminates by a non exceptional completionState (which equals to Succeeded or Failed)
        /// can be set only once; throws an exception if you try to change it to another delegate
        /// </summary>
        public Action<Task> OnTerminate
        {
            get { return onTerminate; }
            set
            {
                if (onTerminate != null)
                {
                    throw new InvalidOperationException("Cannot replace action that has already been set.");
                }
                onTerminate = value;
            }
        }

        /// <summary>
        /// gets the Action that is set to be called when the task Fails
        /// can be set only once; throws an exception if you try to change it to another delegate
        /// </summary>
        public Action<Task> OnFail
        {
            get { return onFail; }
            set
            {
                if (onFail != null)
                {
                    throw new InvalidOperationException("Cannot replace action that has already been set.");
                }
                onFail = value;
            }
        }

        /// <summary>
        /// gets the Action that is set to be called when the task is Refused
        /// can be set only once; throws an exception if you try to change it to another delegate
        /// </summary>
        public Action<Task> OnRefuse
        {
            get { return onRefuse; }
            set
            {
                if (onRefuse != null)
                {
                    throw new InvalidOperationException("Cannot replace action that has already been set.");
                }
                onRefuse = value;
            }
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Invokes the actions matching the outcome of the terminated task.
        /// </summary>
        /// <param name="terminatedTask"></param>
        /// <param name="continuationObject"></param>
        protected internal override void InvokeContinuationHandler(Task terminatedTask, ContinuationBase continuationObject)
        {
            var continuation = (Continuation)continuationObject;

            // Same outcome rules as the generic version: a PalException failure or no failure
            // calls the handlers, any other exception is rethrown.
            if (!terminatedTask.Failed || terminatedTask.Exception is PalException)
            {
                // Cancelled or refused goes to OnRefuse when it is set; otherwise cancelled counts as failure, so OnFail gets cancelled tasks as well.
                var onCondition = (terminatedTask.Cancelled || terminatedTask.Refused) && continuation.OnRefuse != null ? continuation.OnRefuse
                    : terminatedTask.Cancelled || terminatedTask.Failed ? continuation.OnFail : continuation.OnSucceed;
                if (onCondition != null)
                {
                    onCondition(terminatedTask);
                }

                // if the user specified that the current callback should handle termination callbacks as well, call them!
                if (continuation.OnTerminate != null)
                {
                    continuation.OnTerminate(terminatedTask);
                }
            }
            else if (terminatedTask.Exception != null)
            {
                // Take care of exceptions other than PalException.
                Action<Task> throwTaskException =
                    failedTask =>
                    {
                        // Unknown exception - may be critical
                        throw terminatedTask.Exception;
                    };

                // invoke the exception-handler
                throwTaskException(terminatedTask);
            }
        }

        #endregion

    }
}
