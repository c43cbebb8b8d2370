/*
 * Shows an exception in an admin-console plugin pane. Setting Error stores it and, once a window
 * exists, pushes its message and stack trace into that window. The window is created on the first
 * EditControl read and filled from the current Error then, so Error may be set before or after.
 * Dispose releases the window and clears the reference.
 */
using System;
using System.Windows.Forms;
using Brimerel.Torrerix.Common.AdminConsole;

namespace Mivotor.AdminConsole
{
    class ErrorPlugin : AdminConsolePluginBase, IDisposable
    {
        ErrorPluginWindow m_Window;

        Exception m_Error;
        public Exception Error
        {
            get
            {
                return m_Error;
            }
            set
            {
                // This is a reference comparison, so assigning the same exception object again
                // skips the refresh.
                if (m_Error != value)
                {
                    m_Error = value;
                    UpdateEditControl();
                }
            }
        }

        void UpdateEditControl()
        {
            // Before EditControl has been read there is no window, and the value waits in m_Error
            // until one is created.
            if (m_Window != null)
            {
                m_Window.ErrorMessage = ErrorMessage;
                m_Window.ErrorDetails = ErrorDetails;
            }
        }

        private string ErrorMessage
        {
            get
            {
                // With no error, the labels show empty text instead of throwing on a null
                // reference.
                if (m_Error == null)
                    return string.Empty;
                return m_Error.Message;
            }
        }

        private string ErrorDetails
        {
            get
            {
                if (m_Error == null)
                    return string.Empty;
                // StackTrace is null for an exception that was never thrown.
                return m_Error.StackTrace;
            }
        }

        #region AdminConsolePluginBase 

        public override Control EditControl
        {
            get
            {
                if (m_Window == null)
                {
                    m_Window = new ErrorPluginWindow();
                    // Fills the new window from whatever Error holds at this moment, which covers
                    // an Error set before the window existed.
                    UpdateEditControl();
                }
                return m_Window;
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Public close member
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose all resources here
        /// </summary>
        /// <param name="disposing">Dispose flag</param>
        void Dispose(bool disposing)
        {
            if (disposing)
            {
                //  Dispose all resources here
                if (m_Window != null)
                {
                    m_Window.Dispose();
                    // Cleared so that a later EditControl read builds a new window instead of
                    // returning the disposed one.
                    m_Window = null;
                }
            }
        }

        #endregion

    }
}
