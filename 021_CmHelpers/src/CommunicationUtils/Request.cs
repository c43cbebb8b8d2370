using System;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Represents a request to check connection or transmit data.
    /// </summary>
    public class Request : IRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Request"/> class.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="responseHandler">The response handler.</param>
        public Request(DispatchRequest request, ResponseReceived responseHandler, params object[] parameters)
        {
            // No argument is checked; null delegates and parameters are stored as given.
            OnExecute = request;
            OnComplete = responseHandler;
            Parameters = parameters;
        }

        /// <summary>
        /// Gets the <see cref="DispatchRequest"/> to execute.
        /// </summary>
        public DispatchRequest OnExecute
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the parameters used by the execute method.
        /// </summary>
        public object[] Parameters
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the <see cref="ResponseReceived"/> handler.
        /// </summary>
        public ResponseReceived OnComplete
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is unsolicited.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is unsolicited; otherwise, <c>false</c>.
        /// </value>
        public bool IsUnsolicited { get; set; }

        /// <summary>
        /// Result and Exception are set after execution; neither is written in this class.
        /// </summary>
        public object Result { get; set; }
        public Exception Exception { get; set; }
    }
}
