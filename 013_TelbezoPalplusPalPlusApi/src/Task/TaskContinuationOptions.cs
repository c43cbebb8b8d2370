using System;

namespace Telbezo.Palplus.PalPlusApi.Task
{
    /// <summary>
    /// Describes continuation options on tasks.
    /// </summary>
    [Flags]
    public enum TaskContinuationOptions
    {
        /// <summary>
        /// No continuation option specified.
        /// </summary>
        None = 0,
        /// <summary>
        /// Attached to parent
        /// </summary>
        AttachedToParent = 2,
        /// <summary>
        /// Long running task
        /// </summary>
        LongRunning = 4
    }
}
