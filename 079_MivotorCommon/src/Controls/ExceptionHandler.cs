/*
 * Shows an exception in a message box. The public overloads fill in defaults and funnel into one
 * private ReportError. That method formats the text with FormatError and uses the product name as
 * caption when there is one. When the owner is a control on another thread, it moves the box onto
 * that control's thread. FormatError picks the text by mode, from the bare message up to the full
 * exception dump.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Mivotor.Common.Properties;

namespace Mivotor.Common.Controls
{
    /// <summary>
    /// Reports an error to the user in a message box, in the detail that the
    /// <see cref="ErrorReportMode"/> asks for. Logging is left to the caller.
    /// </summary>
    public static class ChromeleonExceptionHandler
    {
        public static void ReportError(Exception exception)
        {
            // Defaults are no owner, ExceptionMessageBox mode and no extra message, which
            // FormatError's default branch turns into the exception's own Message.
            ReportError(exception, null, ErrorReportMode.ExceptionMessageBox, null);
        }

        public static void ReportError(Exception exception, ErrorReportMode mode)
        {
            ReportError(exception, null, mode, null);
        }

        public static void ReportError(Exception exception, IWin32Window owner)
        {
            ReportError(exception, owner, ErrorReportMode.ExceptionMessageBox, null);
        }

        public static void ReportError(Exception exception, IWin32Window owner, ErrorReportMode mode)
        {
            ReportError(exception, owner, mode, null);
        }

        /// <summary>
        /// Shows <paramref name="message"/> with the messages of the exception as details.
        /// </summary>
        public static void ReportError(Exception exception, string message)
        {
            ReportError(exception, null, ErrorReportMode.ShowDetailMessage, message);
        }

        public static void ReportError(Exception exception, ErrorReportMode mode, string message)
        {
            ReportError(exception, null, mode, message);
        }

        private static void ReportError(Exception exception, IWin32Window owner, ErrorReportMode mode, string message)
        {
            if (exception == null)
            {
                throw new ArgumentNullException("exception");
            }

            string text = FormatError(exception, mode, message);
            string caption = string.IsNullOrEmpty(Application.ProductName) ? Resources.ErrorCaption : Application.ProductName;
            Control ownerControl = owner as Control;
            // The box is marshalled only for a live control that has a handle and belongs to
            // another thread: Blocking waits through Invoke, and every other mode returns at once
            // through BeginInvoke. A control without a handle falls through and is shown on the
            // calling thread.
            if (ownerControl != null && !ownerControl.IsDisposed && ownerControl.IsHandleCreated && ownerControl.InvokeRequired)
            {
                MethodInvoker show = () => MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (mode == ErrorReportMode.Blocking)
                {
                    ownerControl.Invoke(show);
                }
                else
                {
                    ownerControl.BeginInvoke(show);
                }
                return;
            }

            if (owner != null)
            {
                MessageBox.Show(owner, text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The text reported for <paramref name="exception"/> in <paramref name="mode"/>.
        /// </summary>
        internal static string FormatError(Exception exception, ErrorReportMode mode, string message)
        {
            switch (mode)
            {
                case ErrorReportMode.ExpandMessages:
                    return exception.GetAllMessages();
                case ErrorReportMode.ShowDetailMessage:
                    return string.IsNullOrEmpty(message)
                        ? exception.GetAllMessages()
                        : message + Environment.NewLine + Environment.NewLine + Resources.ErrorDetailsHeader
                          + Environment.NewLine + exception.GetAllMessages();
                // Lists each exception down the InnerException chain as full type name and
                // message, one per line. For example, an InvalidOperationException wrapping an
                // IOException gives two lines starting System.InvalidOperationException: and
                // System.IO.IOException:. Technical mode then adds the outer exception's ToString
                // after a blank line, and TrimEnd drops the final newline.
                case ErrorReportMode.Verbose:
                case ErrorReportMode.Technical:
                    var text = new StringBuilder();
                    if (!string.IsNullOrEmpty(message))
                    {
                        text.AppendLine(message).AppendLine();
                    }
                    for (Exception e = exception; e != null; e = e.InnerException)
                    {
                        text.Append(e.GetType().FullName).Append(": ").AppendLine(e.Message);
                    }
                    if (mode == ErrorReportMode.Technical)
                    {
                        text.AppendLine().Append(exception.ToString());
                    }
                    return text.ToString().TrimEnd();
                default:
                    // Every mode not listed, including ExceptionMessageBox and Blocking, lands
                    // here: the optional message on its own line above exception.Message.
                    return string.IsNullOrEmpty(message) ? exception.Message : message + Environment.NewLine + exception.Message;
            }
        }
    }
}
