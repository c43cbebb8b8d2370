namespace Telbezo.Palplus.PalPlusApi.Task
{
    /// <summary>
    /// States of tasks.
    /// </summary>
    public enum TaskStatus
    {
        /// <summary>
        /// The task is created.
        /// </summary>
        Created,
        /// <summary>
        /// The task is waiting for activation.
        /// </summary>
        WaitingForActivation,
        /// <summary>
        /// The task is waiting to be executed.
        /// </summary>
        WaitingToRun,
        /// <summary>
        /// The task is running.
        /// </summary>
        Running,
        /// <summary>
        /// The task is waiting for completion of children.
        /// </summary>
        WaitingForChildrenToComplete,
        /// <summary>
        /// The task has terminated.
        /// </summary>
        Terminated,
    }
}
