/*
 * Shared helpers for the setup form. ValidateName returns a message for a new local vault name.
 * The instrument-controller helpers bind to the service and poll it until it settles.
 * AuthorizeAndComment runs the privileged-action dialog. GetServiceNames lists the known service
 * names by reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Mivotor.Torrerix.Common.Services;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.UserManager.UserInterface.PrivilegedAction;
using Mivotor.Torrerix.UserInterface.ServiceBindingComponents;
using Mivotor.Common.Utilities;

namespace Mivotor.Torrerix.DataVaultSetup;

internal static class Utilities
{
    /// <summary>
    /// Upper bound for the polling loop in WaitUntilStatusIsNotPending; at 50 ms per poll this
    /// allows roughly 1200 polls.
    /// </summary>
    public const double MaxInstrumentControllerStartStopTime = 60; // seconds
    private static readonly log4net.ILog sm_Log = log4net.LogManager.GetLogger(LogNames.ShortName(typeof(Utilities)));

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "A text field validation should not cause an unhandled exception.")]
    public static string ValidateName(string dataVaultName)
    {
        // An empty result means the name passed. Checks run in order: empty name, name format,
        // then a clash with an existing data source on localhost.
        string error = string.Empty;
        try
        {
            if (string.IsNullOrEmpty(dataVaultName))
            {
                error = Properties.Resources.ErrorEmptyDataVaultName;
            }
            else
            {
                var result = DataItemArgumentTester.ValidateDataVaultName(dataVaultName);
                if (!result.Successful)
                {
                    error = string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorInvalidDataVaultNameFormat, result.Message);
                }
                else if (ItemCache.GetHost("localhost").DataSources.ContainsKey(dataVaultName))
                {
                    error = Properties.Resources.ErrorLocalDataVaultAlreadyPresent;
                }
            }
        }
        catch (Exception ex)
        {
            sm_Log.Warn(ex.Message, ex);
            error = ex.GetAllMessages();
        }
        return error;
    }

    internal static InstrumentServerServiceBinding InitialisedInstrumentControllerService()
    {
        var instrumentServerService = new InstrumentServerServiceBinding();
        // The binding is initialised from the full list of services installed on the machine.
        instrumentServerService.InitService(ServiceController.GetServices());
        return instrumentServerService;
    }

    public static void WaitUntilStatusIsNotPending(InstrumentServerServiceBinding service)
    {
        var stopWatch = Stopwatch.StartNew();
        if (service == null)
        {
            return;
        }
        // Refreshes the status before the first test, so a service that is already settled returns
        // without sleeping.
        service.Update(false);
        // Polling goes on while the service status differs from the real-time kernel status or is
        // any pending state. After the time limit the method returns silently, whatever the state.
        while ((stopWatch.Elapsed.TotalSeconds <= MaxInstrumentControllerStartStopTime) &&
               ((service.Status != service.RealTimeKernelStatus)
               || (service.Status == ServiceControllerStatus.StartPending
               || service.Status == ServiceControllerStatus.StopPending
               || service.Status == ServiceControllerStatus.PausePending
               || service.Status == ServiceControllerStatus.ContinuePending)))
        {
            Thread.Sleep(50);
            service.Update(false);
        }
        stopWatch.Stop();
    }

    /// <summary>
    /// This helper to authorize authorizes a privileged action and to give an opportunity for the user to enter a comment.
    /// It can be called from every context that also provides a user token (like a <see cref="DataTaskArgument"/>.
    /// </summary>
    /// <param name="privilegedActionId">The privileged action ID to authorize.</param>
    /// <param name="owner">An optional parent window that owns the authorization dialog.</param>
    /// <returns>An object that descripes the result of authorization and an optionally a comment of the user.</returns>
    public static PrivilegedActionResult AuthorizeAndComment(string privilegedActionId, IWin32Window owner = null)
    {
        return AuthorizeAndComment(new[] { privilegedActionId }, owner);
    }

    public static PrivilegedActionResult AuthorizeAndComment(IEnumerable<string> privilegedActionIds, IWin32Window owner = null)
    {
        var privilegedActions = Common.UserManagement.Core.PrivilegedActions.GetById(privilegedActionIds);
        // With no matching privileged actions, no dialog is shown, and the result is authorized
        // with a null comment and a new token.
        if (privilegedActions == null || !privilegedActions.Any())
        {
            return new PrivilegedActionResult(true, null, new Common.UserManagement.Core.LogonUserToken());
        }

        using (var dlg = new AuthorizationCommentDialog())
        {
            // The result is read before the using block disposes the dialog.
            dlg.PrivilegedActions = privilegedActions;
            dlg.ShowDialog(owner);
            return dlg.PrivilegedActionResult;
        }
    }

    public static ICollection<string> GetServiceNames()
    {
        // Takes public static constant fields, including inherited ones, and excludes static
        // readonly fields. Each value is converted to a string, so a null constant gives a null
        // entry.
        return typeof(ServiceName).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.FlattenHierarchy)
            .Where(fi => fi.IsLiteral && !fi.IsInitOnly)
            .Select(f => f.GetRawConstantValue()?.ToString())
            .ToArray();
    }
}
