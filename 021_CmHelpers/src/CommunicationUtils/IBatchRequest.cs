using System;
using System.Collections.Generic;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Represents request which will bundle multiple request together
    /// </summary>
    [CLSCompliant(true)]
    public interface IBatchRequest : IPrioritizeRequest
    {
        /// <summary>
        /// Gets the method that is called after all request have been processed (completed).
        /// </summary>
        ResponseReceived OnBatchComplete { get; }
        /// <summary>
        /// Gets the request stored in the containter
        /// </summary>
        IList<IRequest> Requests { get; }
        /// <summary>
        /// Returns if the OnComplete callback of the contained request should be executed
        /// Default true
        /// </summary>
        bool CallOnCompleteCallbackForEachRequest { get; set; }
    }
}
