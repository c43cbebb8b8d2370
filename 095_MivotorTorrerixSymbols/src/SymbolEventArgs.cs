using System;

namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// The event argument containing an error message and to tell if the function
    /// call was successful. 
    /// </summary>
    public class SymbolEventArgs : EventArgs
    {
        private readonly string m_ErrorMessage;
        private readonly bool m_Success;

        /// <summary>
        /// Initializes an event argument.
        /// </summary>
        public SymbolEventArgs()
        {
            // Only this parameterless constructor sets Success to true.
            m_ErrorMessage = "";
            m_Success = true;
        }

        /// <summary>
        /// Initializes an event argument.
        /// </summary>
        /// <param name="errorMessage"> The error messge,
        /// </param>
        public SymbolEventArgs(string errorMessage)
        {
            // Success stays false here, whatever the message is, even if it is empty.
            m_ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Initializes an event argument.
        /// </summary>
        /// <param name="exception"> An exception,
        /// </param>
        public SymbolEventArgs(Exception exception)
        {
            // A null exception throws NullReferenceException here. Success stays false.
            m_ErrorMessage = exception.Message;
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        public string ErrorMessage
        {
            get { return m_ErrorMessage; }
        }
        
        /// <summary>
        /// Gets whether the function call was successful.
        /// </summary>
        public bool Success
        {
            get { return m_Success; }
        }
    }
}
