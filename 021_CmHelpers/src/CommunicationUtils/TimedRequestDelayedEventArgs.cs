using System;

namespace CmHelpers.CommunicationUtils
{
    // -------------------------------------------
    // TimedRequestDelayedEventArgs
    // -------------------------------------------
    /// <summary>
    /// EventArgs for Request which should be executed delayed
    /// </summary>
    [CLSCompliant(true)]
    public class TimedRequestDelayedEventArgs:System.EventArgs
    {
        /// <summary>
        /// Constructor for TimedRequestDelayedEventArgs
        /// </summary>
         /// <param name="request">request</param>
        public TimedRequestDelayedEventArgs(ITimedRequest request)
        {
            // Request can only be set here. Execute starts as false until a handler sets it.
            Request = request;
        }
        
        /// <summary>
        /// Read property for access the request
        /// </summary>
        public ITimedRequest Request{get;private set;}
        /// <summary>
        /// Read/Write property to indicate that the request should be executed or not
        /// </summary>
        public bool Execute {get;set;}
    }
}
