using System;
using System.Windows.Forms;
using Brimerel.Vanquish.Utils.Properties;

namespace Brimerel.Vanquish.Utils
{
    /// <summary>
    /// The exception that is thrown when a lock for instrument id cannot be aquired.
    /// </summary>
    [Serializable]
    public class LockNotAvailableException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LockNotAvailableException"/> class.
        /// </summary>
        public LockNotAvailableException()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LockNotAvailableException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message.</param>
        public LockNotAvailableException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LockNotAvailableException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public LockNotAvailableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
