namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Represents the prioritization for <see cref="IPrioritizeRequest"/>.
    /// </summary>
    public enum RequestPriority
    {
        /// <summary>
        /// Represents the lowest priority queue.
        /// </summary>
        Low = 0,

        /// <summary>
        /// Represents the normal priority queue.
        /// </summary>
        Normal,

        /// <summary>
        /// Represents the high priority queue.
        /// </summary>
        High,

        /// <summary>
        /// Represents the highest priority queue.
        /// </summary>
        Critical,
    }
}
