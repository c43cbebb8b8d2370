/*
 * Adapts a Continuation object to the delegate-based Task.ContinueWith. Each overload registers a
 * lambda that hands the antecedent task to the continuation's InvokeContinuationHandler, which
 * calls OnSucceed, OnFail or OnRefuse and then OnTerminate. The overloads that take a
 * TaskScheduler pass it on; the others leave scheduling to Task.ContinueWith.
 */
namespace Telbezo.Palplus.PalPlusApi.Task
{
    public static class ContinuationExtensions
    {
        public static Task ContinueWith<TResult>(this Task<TResult> task, Continuation<TResult> continuation)
        {
            // The continuation passes itself as the second argument because the handler reads the
            // actions from that argument after casting it, not from this.
            return task.ContinueWith(completedTask => continuation.InvokeContinuationHandler(completedTask, continuation));
        }

        public static Task ContinueWith(this Task task, Continuation continuation)
        {
            return task.ContinueWith(completedTask => continuation.InvokeContinuationHandler(completedTask, continuation));
        }

        public static Task ContinueWith<TResult>(this Task<TResult> task, Continuation<TResult> continuation, TaskScheduler taskScheduler)
        {
            return task.ContinueWith(completedTask => continuation.InvokeContinuationHandler(completedTask, continuation), taskScheduler);
        }

        public static Task ContinueWith(this Task task, Continuation continuation, TaskScheduler taskScheduler)
        {
            return task.ContinueWith(completedTask => continuation.InvokeContinuationHandler(completedTask, continuation), taskScheduler);
        }
    }
}
