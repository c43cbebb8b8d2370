using System;

namespace Telbezo.Palplus.PalPlusApi.Task
{
    /// <summary>
    /// Describes task creation options. 
    /// </summary>
    [Flags]
    public enum TaskCreationOptions
    {
        /// <summary>
        /// No task creation options provided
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
