using System;
using System.Windows.Forms;
using Mivotor.Torrerix.Common.UserManagement.Core;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.Data.Configuration.AuditTrail;
using Mivotor.Common.Controls;
using log4net;

namespace Mivotor.Torrerix.DataVaultSetup;

internal static class ErrorMessageBox
{
    private static ILog sm_Log = LogManager.GetLogger(LogNames.ShortName(typeof(ErrorMessageBox)));

    /// <summary>
    /// Shows the error box for the specified exception. This is a short hand of 
    /// <code>ChromeleonExceptionHandler.ReportError(exception, DataVaultSetupForm, ErrorReportMode.ExpandMessages)</code>,
    /// which only adds a log entry.
    /// </summary>
    /// <param name="owner">The owner form of the message box.</param>
    /// <param name="exception">The exception to show.</param>
    internal static void Show(Form owner, Exception exception)
    {
        if (exception == null)
        {
            throw new ArgumentNullException("exception");
        }

        // Data errors are logged as warnings and access-denied errors are not logged at all, but
        // every exception is still reported to the user.
        if (exception is DataException)
        {
            sm_Log.Warn(exception.GetAllMessages(), exception);
        }
        else if (!(exception is UserManagementAccessDeniedException))
        {
            sm_Log.Error(exception.GetAllMessages(), exception);
        }

        if (exception is AuditTrailException)
        {
            // Audit trail failures use a fixed message and are reported without the owner form.
            ChromeleonExceptionHandler.ReportError(exception, Properties.Resources.AuditTrailGenerationFailed);
        }
        else
        {
            ChromeleonExceptionHandler.ReportError(
                    exception,
                    owner,
                    ErrorReportMode.ExpandMessages);
        }
    }

    /// <summary>
    /// Logs and shows the specified exception with a message.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="exception">The exception.</param>
    /// <param name="message">The message.</param>
    internal static void Show(Form owner, Exception exception, string message)
    {
        // This overload always logs as an error, whatever the exception type, and does not use the
        // owner.
        sm_Log.Error(message, exception);
        ChromeleonExceptionHandler.ReportError(exception, ErrorReportMode.ShowDetailMessage, message);
    }

    internal static void Show(IWin32Window owner, string error)
    {
        if (error == null)
        {
            throw new ArgumentNullException("error");
        }

        // With no owner the box is shown without a parent window, so it may not stay in front of
        // the form.
        if (owner == null)
        {
            MessageBox.Show(
                    error,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1,
                    0);
        }
        else
        {
            MessageBox.Show(
                    owner,
                    error,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1,
                    0);
        }
    }
}
