/*
 * Formats task errors and names the task that is current on this thread. Both
 * GetLocalizedRuntimeError overloads fill the ErrorMessage_Layout resource with the exception's
 * error code id and localized message, and return null when the exception is absent or of another
 * type. SetName and GetName use the task held in the thread's named data slot, so they only have
 * an effect while that slot holds a task.
 */
using System;

using Telbezo.Palplus.Base.Exceptions;


namespace Telbezo.Palplus.PalPlusApi.Task
{
    public static class TaskExtensions
    { 
        /// <summary>
        /// gets the <code>PalActivityRuntimeError</code> of the task and returns the localized error
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static String GetLocalizedRuntimeError(this Task<IActivityResultData> task)
        {
            if ( task == null )
                throw new ArgumentNullException("task");

            var ex = task.Exception as PalActivityRuntimeError;
            if (ex != null)
            {
                return String.Format(Telbezo.Palplus.Resources.TerminalResources.ErrorMessage_Layout, ex.ErrorCodeId, ex.GetLocalizedMessage());
            }
            return null;
        }

        /// <summary>
        /// gets the <code>PalException</code> of the task and returns the localized error
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static string GetLocalizedRuntimeError(this Task<IActivityResultData[]> task)
        {
            if ( task == null )
                throw new ArgumentNullException("task");

            // This overload accepts any PalException, while the single-result overload above
            // accepts only PalActivityRuntimeError.
            var ex = task.Exception as PalException;
            if (ex != null)
            {
                return String.Format(Telbezo.Palplus.Resources.TerminalResources.ErrorMessage_Layout, ex.ErrorCodeId, ex.GetLocalizedMessage());
            }

            return null;
        }

        public static void SetName(string name)
        {
            var currentTask = Task.InternalCurrent;
            if (currentTask != null)
            {
                currentTask.Name = name;
            }
        }

        public static string GetName()
        {
            var currentTask = Task.InternalCurrent;
            return currentTask != null ? currentTask.Name : null;
        }
    }
}
