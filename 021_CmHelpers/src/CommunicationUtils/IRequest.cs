using System;
using System.Security.Permissions;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Defines a general request which can be dispatch .
    /// </summary>
    [System.CLSCompliant(true)]
    public interface IRequest
    {
        #region Properties

        /// <summary>
        /// Gets the method that will be called once the request should be processed.
        /// </summary>
        DispatchRequest OnExecute { get; }

        /// <summary>
        /// Gets the parameters for dispatching the request.
        /// </summary>
        object[] Parameters { get; }

        /// <summary>
        /// Gets the method that is called after the request has been processed (completed).
        /// </summary>
        ResponseReceived OnComplete { get; }

        /// <summary>
        /// Gets or sets the state of response.
        /// </summary>
        /// <value>The state of response.</value>
        object Result { get; set; }

        /// <summary>
        /// Returns an exception if the request fails
        /// </summary>
        Exception Exception { get; set; }

        #endregion
    }
}
