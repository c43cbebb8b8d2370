/*
 * Wraps the TaskFactory.StartNew and ContinueWith overloads so that each call also labels the
 * returned task with a name, which Task.ToString includes. Every method delegates first and sets
 * Name afterwards, so the name is assigned only after the call returns. A StartNew task has
 * already been handed to its scheduler by the time it is named.
 */
using System;

namespace Telbezo.Palplus.PalPlusApi.Task
{
    public static class TaskTraceExtensions
    {

        public static Task StartNew(this TaskFactory factory, string name, Action action)
        {
            var task = factory.StartNew(action);
            // GetName in TaskExtensions reads this value back while this task is the thread's
            // current task.
            task.Name = name;
            return task;
        }

        public static Task StartNew(this TaskFactory factory, string name, Action action, object state, CancellationToken token, TaskCreationOptions options, TaskScheduler scheduler)
        {
            var task = factory.StartNew(action, state, token, options, scheduler);
            task.Name = name;
            return task;
        }

        public static Task ContinueWith(this Task task, string name, Action<Task> action)
        {
            // The name goes on the returned continuation task, not on the antecedent task.
            var contTask = task.ContinueWith(action);
            contTask.Name = name;
            return contTask;
        }

        public static Task ContinueWith(this Task task, string name, Action<Task> action, TaskScheduler scheduler)
        {
            var continueTask = task.ContinueWith(action, scheduler);
            continueTask.Name = name;
            return continueTask;
        }

        public static Task ContinueWith<TResult>(this Task<TResult> task, string name, Continuation<TResult> continuation)
        {
            // This resolves to ContinuationExtensions, whose handler chooses the callback from the
            // antecedent's outcome.
            var continueTask = task.ContinueWith(continuation);
            continueTask.Name = name;
            return continueTask;
        }

        public static Task ContinueWith(this Task task, string name, Continuation continuation)
        {
            var continueTask = task.ContinueWith(continuation);
            continueTask.Name = name;
            return continueTask;
        }

        public static Task ContinueWith<TResult>(this Task<TResult> task, string name, Continuation<TResult> continuation, TaskScheduler taskScheduler)
        {
            var continueTask = task.ContinueWith(continuation, taskScheduler);
            continueTask.Name = name;
            return continueTask;
        }

        public static Task ContinueWith(this Task task, string name, Continuation continuation, TaskScheduler taskScheduler)
        {
            var continueTask = task.ContinueWith(continuation, taskScheduler);
            continueTask.Name = name;
            return continueTask;
        }
    }
}
