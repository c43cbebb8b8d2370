using System;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Represents storage container for timed request objects, which are handed out when they are due
    /// </summary>
    [CLSCompliant(true)]
    public interface ITimedRequestStorage : IGenericStorage<ITimedRequest>, IDisposable
    {
    }
}
