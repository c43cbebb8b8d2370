using System;

namespace CmHelpers.CommunicationUtils
{
    /// <summary>
    /// Event args carrying an exception
    /// </summary>
    [CLSCompliant(true)]
    public class OnExceptionEventArgs : System.EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="exp">The exception</param>
        public OnExceptionEventArgs(System.Exception exp)
        {
            // The exception is stored as given, null included, and cannot be replaced after
            // construction.
            this.Exception = exp;
        }

        /// <summary>
        /// The exception
        /// </summary>
        public System.Exception Exception
        {
            get;
            private set;
        }
    }
}
