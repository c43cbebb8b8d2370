namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Represents a request which is handled by request storage (priority
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IPrioritizeRequest : IRequest
    {
        /// <summary>
        /// Gets the priority of the sampling series/cal level.
        /// </summary>
        RequestPriority Priority { get;}
    }
}
