using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using System.Transactions;
using System.Windows.Forms;
using System.Xml.Linq;
using Mivotor.Torrerix.CommonControls.InactivityMonitor;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.MaintenanceWindow;
using Mivotor.Torrerix.Common.UserManagement.AuditTrail;
using Mivotor.Torrerix.Common.UserManagement.Data;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.ConsoleFramework;
using Mivotor.Torrerix.CommonControls.MaintenanceWindow;
using Mivotor.Torrerix.UserInterface.CommonControls.ContainedObjects;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Data.Common;
using Mivotor.Torrerix.Data.Queries;
using Mivotor.Torrerix.Discovery.Client;
using Mivotor.Torrerix.Discovery.Interfaces;
using Mivotor.Torrerix.Evaluation.Chromatogram.Cache;
using Mivotor.Torrerix.Instruments.Client;
using Mivotor.Torrerix.UserManager.UserInterface;
using Mivotor.Torrerix.UserInterface.VisualComponents.PanelManagement;
using Mivotor.Common.Configuration;
using Mivotor.Common.Controls;
using log4net;
using Microsoft.VisualBasic.ApplicationServices;
using Mivotor.Common.Utilities;
using Brimerel.Torrerix.Common.LicenseManagement;
using Mivotor.Torrerix.UserInterface.DataTypeControls.ObjectAudittrail;
using Mivotor.ObjectAuditTrail;

namespace Mivotor.Torrerix.Shell
{
    /// <summary>
    /// This class connects the application to the Chromeleon Shell.
    /// </summary>
    internal partial class InstanceController : WindowsFormsApplicationBase, IThreadSwitcher, IConsoleEnvironmentProvider
    {
        #region properties

        private MouseWheelRedirectFilter MouseWheelRedirectFilter
        {
            get
            {
                if (m_MouseWheelRedirectFilter == null)
                {
                    m_MouseWheelRedirectFilter = new MouseWheelRedirectFilter();
                }

                return m_MouseWheelRedirectFilter;
            }
        }

        private InactivityMonitor InactivityMonitor
        {
            get
            {
                if (m_InactivityMonitor == null)
                {
                    // The durations are read once when the monitor is first created; later policy
                    // changes do not affect it.
                    m_InactivityMonitor = new InactivityMonitor(LogonData.Policies.ClientLockingDuration,
                        LogonData.Policies.ConsoleClosingDuration);
                    m_InactivityMonitor.Inactive += OnClientInactive;
                    m_InactivityMonitor.InactiveClose += OnInactiveClose;
                }

                return m_InactivityMonitor;
            }
        }

        /// <summary>
        /// Gets indicating wether Chromeleon operation is valid.
        /// </summary>
        private bool IsLicenseValid
        {
            get
            {
                try
                {
                    var requestedLicenses = new FeatureSet(LogonData.RequestedLicenses);
                    ILicenseInfo license = LicenseClient.GetLicense(LogonData.LicenseUserIdentification, requestedLicenses);
                    // Any LicenseException counts as an invalid license, and each call asks the
                    // license client again.
                    return license.LicenseError == LicenseError.None;
                }
                catch (LicenseException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        ///   Gets a value indicating whether an instrument operation license is available.
        /// </summary>
        /// <value><c>true</c> if an instrument operation license is available; otherwise, <c>false</c>.</value>
        internal bool IsInstrumentOperation
        {
            get
            {
                try
                {
                    var requestedLicenses = new FeatureSet(LogonData.RequestedLicenses);
                    ILicenseInfo license = LicenseClient.GetLicense(LogonData.LicenseUserIdentification, requestedLicenses);
                    // True only if at least one InstrumentOperation license is granted.
                    return license.GrantedLicense["InstrumentOperation"] > 0;
                }
                catch (LicenseException)
                {
                    return false;
                }
            }
        }

        private ILicenseClient LicenseClient
        {
            get
            {
                if (m_LicenseClient == null)
                {
                    m_LicenseClient = ServiceLocator.GetService<ILicenseClient>();
                }

                return m_LicenseClient;
            }
        }

        internal static InstanceController AppController
        {
            get
            {
                // Created lazily and not thread-safe; the first access is expected to come from
                // the UI thread.
                if (m_AppController == null)
                {
                    m_AppController = new InstanceController();
                }

                return m_AppController;
            }
        }

        /// <summary>
        /// Gets the currently active shell form.
        /// </summary>
        internal ShellForm ActiveShellForm
        {
            [DebuggerStepThrough]
            get { return m_ActiveShellForm; }
            private set
            {
                if (m_ActiveShellForm != value)
                {
                    m_ActiveShellForm = value;
                }
            }
        }

        /// <summary>
        /// <b>true</b> if application is in locked state, otherwise <b>false</b>.
        /// </summary>
        internal bool ClientLocked { get; private set; }

        /// <summary>
        /// Console environment of the current shell form
        /// </summary>
        public IConsoleEnvironment ConsoleEnvironment
        {
            get { return ActiveShellForm == null ? null : ActiveShellForm.ConsoleEnvironment; }
        }

        private System.Timers.Timer PublisherTimer
        {
            get
            {
                if (m_PublisherTimer == null)
                {
                    // Publishes the logged-on user to discovery every 60 minutes (3,600,000 ms);
                    // Elapsed runs on a thread-pool thread.
                    m_PublisherTimer = new System.Timers.Timer(TimeSpan.FromMinutes(60).TotalMilliseconds);
                    m_PublisherTimer.Elapsed += (sender, e) => UpdateDiscovery(true, LogonData.LoggedOnUserName, false);
                }

                return m_PublisherTimer;
            }
        }

        #endregion properties

        #region public methods

        public InstanceController()
        {
            // Multiple processes are allowed; other instances are reached through
            // CommandLineRedirector instead.
            IsSingleInstance = false;
            ShutdownStyle = ShutdownMode.AfterAllFormsClose;
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// This is called at application startup.
        /// </summary>
        /// <param name="eventArgs">Startup event data.</param>
        protected override bool OnStartup(StartupEventArgs eventArgs)
        {
            string[] args = CommandLineArgs.ToArray();

            m_DiscoveryAccess = ServiceLocator.GetService<IDiscoveryAccess>();

            // Set before logon and before the initialization thread starts.
            UriHelper.AsyncCaching = true;

            ManualResetEvent logonCompletedEvent = new ManualResetEvent(false);
            string cancelMessage = null;
            Thread initializationThread;

            try
            {
                //startup time is important, so concurrent task for initialization
                initializationThread = new Thread(Initialize);
                initializationThread.Name = "Initialization";
                initializationThread.Start(logonCompletedEvent);

                // DoLogon sets logonCompletedEvent, which releases the initialization thread that
                // waits for logon before it checks the license.
                if (!DoLogon(logonCompletedEvent, args))
                {
                    // The thread is joined before CancelStartup so that it no longer touches
                    // ItemCache.Current or discovery while they are being torn down.
                    initializationThread.Join();
                    CancelStartup();
                    return false;
                }

                AssemblyResolver.Initialize();

                var cacheMode = ChromatogramCacheManager.TryGetModeFromAppConfig("ChromatogramCacheMode_Default");
                ChromatogramCacheManager.InitialDefaultCacheMode =
                    cacheMode.HasValue ? cacheMode.Value : ChromatogramCacheManager.InitialDefaultCacheMode;
                ObjectAudittrail.Instance.Initialize(new ObjectAudittrailViewManager());
                MainForm = CreateMainWindow(args);

                //the current cache has to be set before joining the initialization thread because the code 
                //executed by the thread may call Data.ItemCache.Current
                ItemCache.Current = new ItemCache(this);

                // After this Join, Initialize has finished, so m_StartupLicenseError and
                // m_LicenseInformation hold their final startup values.
                initializationThread.Join();

                if (!string.IsNullOrEmpty(m_StartupLicenseError))
                {
                    cancelMessage = m_StartupLicenseError;
                    StationAuditTrailHelper.AddStationAudit(m_StartupLicenseError, "LicenseServiceError", EventLogEntryType.Error);
                    using (LicensesNotGrantedForm dlg = new LicensesNotGrantedForm())
                    {
                        dlg.CanCancel = false;
                        dlg.Message = string.Format(CultureInfo.CurrentCulture, Properties.Resources.NoValidLicenseFound, m_StartupLicenseError);
                        dlg.ShowDialog(SplashScreen);
                    }
                    // A startup license error always cancels startup; the dialog cannot be
                    // cancelled and only reports the error.
                    eventArgs.Cancel = true;
                }
                else
                {
                    string message; // will be null on success
                    // On a failed check, message holds the text shown to the user and is passed on
                    // as the logoff comment below.
                    eventArgs.Cancel = !CheckGrantedLicenses(out message);
                    if (eventArgs.Cancel)
                    {
                        cancelMessage = message;
                    }
                }

                if (eventArgs.Cancel)
                {
                    CancelStartup();
                    LogonData.DoLogoff(cancelMessage);
                    return false;
                }

                // Other sessions are locked only after all license checks have passed, so a
                // cancelled startup never locks other consoles.
                LockOtherSessions();
                Application.AddMessageFilter(MouseWheelRedirectFilter);

                MainForm.Activate();
                // The handler is attached last, so license changes before this point are not
                // handled; CancelStartup and ShutDown detach it again.
                LicenseClient.LicenseChanged += OnLicenseChanged;
                return base.OnStartup(eventArgs);
            }
            catch (Exception ex)
            {
                // SplashScreen is preferred as the owner so that the error box is not hidden
                // behind the splash; MainForm serves as owner only once the splash is gone.
                ChromeleonExceptionHandler.ReportError(ex, SplashScreen ?? MainForm); //SplashScreen also acts as owner for the splash later (closed after main window creation),this ensures that splash is closed before the message box is shown
                CancelStartup();
                LogonData.DoLogoff(ex.Message);

                return false;
            }
            finally
            {
                // The event is set again here so that a waiting initialization thread is released
                // even if DoLogon threw before setting it; it is closed only afterwards.
                logonCompletedEvent.Set();
                logonCompletedEvent.Close();
            }
        }

        /// <summary>
        /// This is called when application is about to quit.
        /// </summary>
        protected override void OnShutdown()
        {
            ShutDown();
            base.OnShutdown();
        }

        /// <summary>
        /// This is called when another instance was started.
        /// </summary>
        /// <param name="eventArgs">Event data.</param>
        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
        {
            // While the console is locked or has no valid license, the command line is ignored and
            // the application is only asked to come to the front.
            if (ClientLocked || !IsLicenseValid)
            {
                //Setting BringToForeground has little impact as we are lacking the required privilege,
                //but it should be set nethertheless since this is the way things normally are done who knows what 
                //the future brings
                eventArgs.BringToForeground = true;
            }
            else
            {
                // Without a cache nothing is opened for the new command line.
                if (ItemCache.Current != null) //this might be null if there is a problem obtaining an exclusive lock
                {
                    // An empty command line only brings the existing main window back, and only in
                    // user mode.
                    if ((eventArgs.CommandLine == null || eventArgs.CommandLine.Count == 0) &&
                        LogonData.IsUserModeEnabled)
                    {
                        // If the client has been minimized, restore it first
                        if (MainForm != null)
                        {
                            if (MainForm.WindowState == FormWindowState.Minimized)
                            {
                                MainForm.WindowState = FormWindowState.Normal;
                            }

                            MainForm.Activate();
                            MainForm.Refresh();
                        }
                    }


                    // Handle new command line even if the empty command line did force a form activation. 
                    // The latter one is required to handle the client invokation when the main window is still open.
                    ShellForm form = CreateMainWindow(eventArgs.CommandLine.ToArray());
                    if (form != null)
                    {
                        // Show is called again because CreateMainWindow may return a form that it
                        // did not show.
                        form.Show(); //also called in CreateMainWindow() but creation is not guaranteed (e.g. WIN+D later CTRL+P)
                    }

                }
            }

            base.OnStartupNextInstance(eventArgs);
        }


        public void ProcessRedirectedCommandLine(string commandLine)
        {
            string[] args = CommandLineRedirector.UnpackCommandLine(commandLine);
            //if instance has no logon (PAT auto) take the given on us
            GetPersonalAccessTokenFromCommandLineArgs(args);

            var argList = new ReadOnlyCollection<string>(args);
            // The first argument identifies a lock request from another instance; anything else is
            // treated as a normal command line for a new window.
            if (argList.Count > 0 && argList[0] == LockClientsCommandLineId)
            {
                //only react if not locked already
                if (!ClientLocked)
                {
                    //react only if if logon-info is 'stronger' (UserName, OrgUnit, Role are lower case!)
                    string userName = argList.ElementAtOrDefault(1) ?? string.Empty;
                    string orgUnit = argList.ElementAtOrDefault(2) ?? string.Empty;
                    string role = argList.ElementAtOrDefault(3) ?? string.Empty;

                    string loggedOnUserName = LogonData.LoggedOnUser.Id.ToString();
                    string loggedOnUserOrgUnit = LogonData.LoggedOnUser.OrgUnit.ToString();
                    string loggedOnUserRole = LogonData.LogonUserData != null && LogonData.LogonUserData.LogonRole != null
                        ? LogonData.LogonUserData.LogonRole.Id.ToString()
                        : string.Empty;

                    // Only a stronger logon locks this console: user, org unit and role are compared
                    // in this order, ordinally, so of two consoles only the weaker one is locked.
                    int rank = string.CompareOrdinal(userName, loggedOnUserName);
                    if (rank == 0) rank = string.CompareOrdinal(orgUnit, loggedOnUserOrgUnit);
                    if (rank == 0) rank = string.CompareOrdinal(role, loggedOnUserRole);
                    if (rank > 0)
                    {
                        //Lock computer
                        LockClient(false);
                    }
                }
            }
            else
            {
                StartupNextInstanceEventArgs next = new StartupNextInstanceEventArgs(argList, false);
                OnStartupNextInstance(next);
            }
        }

        /// <summary>
        /// Called when a shell form is about to be displayed.
        /// </summary>
        /// <param name="form">The form instance.</param>
        public void AddMainForm(Form form)
        {
            form.Activated += OnMainFormActivated;
            form.FormClosed += OnMainFormClosed;
        }

        /// <summary>
        /// Closes the splash image form.
        /// </summary>
        public void CloseSplashScreen()
        {
            if (SplashScreen != null && !SplashScreen.IsDisposed)
            {
                if (SplashScreen.InvokeRequired)
                {
                    // Re-enters on the splash screen's own thread and returns, so it is safe to
                    // call from any thread.
                    SplashScreen.BeginInvoke(new Action(CloseSplashScreen));
                    return;
                }

                SplashScreen.Close();
                // Dereferenced without disposing, so that a later reload does not depend on
                // garbage collection.
                SplashScreen = null; //do not dispose but dereference it to support reload without GC delay
            }
        }

        /// <summary>
        /// Closes all forms and terminates the application.
        /// </summary>
        /// <param name="restart">if <b>true</b> restarts the application.</param>
        public void ExitApplication(bool restart)
        {
            // The flag is set before the message loop is ended, so the flag is read only after it
            // has been set.
            ShellApplication.RequiresRestart = restart;
            ApplicationContext.ExitThread();
        }

        /// <summary>
        ///   Starts monitors that need to be running all the time, for example MessageBarMonitors, InactivityMonitor, ...
        /// </summary>
        public void StartBackgroundMonitors()
        {
            // Guards against repeated calls, which would otherwise attach the event handlers
            // twice.
            if (!m_BackgroundMonitorsStarted)
            {
                DatabasesMonitor.DatabaseSizeThresholdReached += OnDatabaseSizeThresholdReached;

                DatabasesMonitor.Start();
                ModalityReminder.StartChecking();
                StartInactivityMonitor();
                PublisherTimer.Start();
                MaintenanceWindowMonitor.Instance.MaintenanceWindowChanged += OnMaintenanceWindowStatusChanged;
                m_BackgroundMonitorsStarted = true;
            }
        }

        /// <summary>
        ///   Sets the signout flag and closes all open forms, which triggers a final Exit.
        /// </summary>
        public void TryExitAndSignOut()
        {
            m_DoSSOSignout = true;
            // ToList takes a snapshot because closing a form changes OpenForms while it is
            // iterated.
            foreach (ShellForm shellForm in OpenForms.OfType<ShellForm>().ToList())
            {
                Form form = shellForm as Form;
                bool closed = false;
                // Close raises FormClosed synchronously, so the flag tells whether a FormClosing
                // handler cancelled the close.
                FormClosedEventHandler handler = delegate { closed = true; };
                form.FormClosed += handler;
                form.Close();
                form.FormClosed -= handler;

                if (!closed)
                {
                    //the close is cancelled, abort immediatly.
                    this.m_DoSSOSignout = false;
                    return;
                }
            }
        }

        protected override void OnCreateSplashScreen()
        {
            base.OnCreateSplashScreen();
            SplashScreen = new Mivotor.Torrerix.CommonControls.SplashForm();
        }

        /// <summary>
        /// Perform the shut down procedure.
        /// </summary>
        private void ShutDown()
        {
            try
            {
                // The timer is disposed and set to null, so a later PublisherTimer access would
                // create a new one.
                if (m_PublisherTimer != null)
                {
                    m_PublisherTimer.Stop();
                    m_PublisherTimer.Dispose();
                    m_PublisherTimer = null;
                }

                DatabasesMonitor.Stop();

                if (m_MouseWheelRedirectFilter != null)
                {
                    Application.RemoveMessageFilter(m_MouseWheelRedirectFilter);
                }

                if (m_InactivityMonitor != null)
                {
                    m_InactivityMonitor.Inactive -= OnClientInactive;
                    m_InactivityMonitor.Dispose();
                }

                ModalityReminder.StopChecking();
                RunningSequencesTracker.Terminate();
                InjectionTaskMaster.Terminate();

                // Pending transactions are rolled back before the cache is disposed, because they
                // belong to that cache.
                if (ItemCache.Current != null)
                {
                    foreach (Transaction transaction in TransactionHelper.PendingTransactions)
                    {
                        try
                        {
                            transaction.Rollback();
                        }
                        catch
                        {
                        }
                        //rollback of transaction is sufficient, when rollback fails, there is nothing to do 
                        //(typically this means rollback has been done elsewhere)
                    }

                    ItemCache.Current.Dispose();
                    ItemCache.Current = null;
                }

                MaintenanceWindowMonitor.Instance.MaintenanceWindowChanged -= OnMaintenanceWindowStatusChanged;
                SignalCache.Dispose();  // must be done now thanks to a bug in LMV.dll
            }
            catch (Exception ex)
            {
                s_Log.Error("error during shutdown", ex);
            }
            finally
            {
                UpdateDiscovery(false, string.Empty, true);
                CloseSplashScreen();
                // ResetInstrumentAccess queries the license again through IsInstrumentOperation,
                // so it runs before the license client is released below.
                ResetInstrumentAccess();
                ResetDiscoveryAccess();
                ItemCache.TerminateAll();  // connection monitors may still use the read objects

                if (m_LicenseClient != null)
                {
                    m_LicenseClient.LicenseChanged -= OnLicenseChanged;
                    m_LicenseClient = null;
                }

                // Passes the SSO sign-out flag set by TryExitAndSignOut; false means a normal
                // logoff.
                LogonData.DoLogoff(m_DoSSOSignout, null);
                SignalCache.Dispose();  // must be done now thanks to a bug in LMV.dll
                AssemblyResolver.Reset();
            }
        }

        private void ResetDiscoveryAccess()
        {
            if (m_DiscoveryAccess != null)
            {
                m_DiscoveryAccess.Reset();
            }
        }

        private void ResetInstrumentAccess()
        {
            if (IsInstrumentOperation)
            {
                new InstrumentAccess(m_DiscoveryAccess).Reset();
            }
        }

        private void OnClientInactive(object sender, EventArgs e)
        {
            LockClient(false);
        }

        /// <summary>
        /// Shows the lock client dialog and displays the logon dialog if appropiate.
        /// </summary>
        /// <param name="canCancel"><code>True</code> if cancel is allowed as return option, else <code>false</code></param>
        public DialogResult LockClient(bool canCancel)
        {
            try
            {
                // Locking is disabled while the dialog is shown, so inactivity does not open a
                // second lock dialog; it is enabled again only on unlock.
                InactivityMonitor.LockEnabled = false;
                ClientLocked = true;

                UpdateDiscovery(true, LogonData.LoggedOnUserName, false);
                // MainForm must exist here and in the finally block; the handle is registered so
                // that other instances can see that this console is locked.
                CommandLineRedirector.RegisterConsoleLocked(MainForm.Handle);
                DialogResult result = DialogResult.None;

                using (UnlockClientForm dlg = new UnlockClientForm())
                {
                    dlg.CanCancel = canCancel;
                    result = dlg.ShowDialog(MainForm);

                    // Cancel counts as an unlock only when cancelling was allowed; every other
                    // result records the logoff comment and exits the application.
                    if ((result == DialogResult.OK) || (canCancel && (result == DialogResult.Cancel)))
                    {
                        //Unlock client.
                        InactivityMonitor.LockEnabled = true;
                        LockOtherSessions();
                        return result;
                    }
                    LogonData.NextLogoffComment = dlg.LogoffComment;

                    //Close the console, because logon may change due lock.
                    ExitApplication(result == DialogResult.Retry);
                    return result;
                }
            }
            finally
            {
                // The finally block clears the locked state on every path, including the exit
                // paths, and publishes it to discovery again.
                ClientLocked = false;
                UpdateDiscovery(true, LogonData.LoggedOnUserName, false);
                CommandLineRedirector.UnregisterConsoleLocked(MainForm.Handle);
            }
        }

        private void OnInactiveClose(object sender, EventArgs e)
        {
            //close Chromeleon if no transactions are open other than OVR
            bool closeConsole = true;
            // The console is closed only if every pending transaction holds nothing but
            // IDataPresentationLayout items; one other pending item keeps it open.
            foreach (Transaction transaction in TransactionHelper.PendingTransactions)
            {
                if (TransactionHelper.PendingItems(transaction).Any(item => !(item is IDataPresentationLayout)))
                {
                    closeConsole = false;
                    break;
                }
            }

            if (closeConsole)
            {
                //close the lock dialog
                Form lockForm = Application.OpenForms.Cast<Form>()
                    .SingleOrDefault(x => x is UnlockClientForm);

                if (lockForm != null)
                {
                    // The lock dialog is disposed and not closed, so its ShowDialog in LockClient
                    // returns and that method runs its exit or unlock path.
                    lockForm.Dispose();
                }

                //close the console
                StationAuditTrailHelper.AddStationAudit(Properties.Resources.InactiveCloseDescription, "ConsoleStatus", EventLogEntryType.Information, Environment.MachineName);
                ExitApplication(false);
            }
        }

        private void StartInactivityMonitor()
        {
            // The monitor runs only in user mode for a logged-on user and only if at least one
            // duration is positive; StopInactivityMonitor uses the same condition.
            if (LogonData.IsUserModeEnabled && LogonData.IsLoggedOn
                && (LogonData.Policies.ClientLockingDuration > 0 || LogonData.Policies.ConsoleClosingDuration > 0))
            {
                InactivityMonitor.Start();
            }
        }

        private void StopInactivityMonitor()
        {
            if (LogonData.IsUserModeEnabled && LogonData.IsLoggedOn
                && (LogonData.Policies.ClientLockingDuration > 0 || LogonData.Policies.ConsoleClosingDuration > 0))
            {
                InactivityMonitor.Stop();
            }
        }

        /// <summary>
        /// Checks runtime license and shows <see cref="LicensesNotGrantedForm"/> in case of invalid license to terminate application.
        /// </summary>
        private bool CheckStartupLicense()
        {
            string message = string.Empty;
            try
            {
                var requestedLicenses = new FeatureSet(LogonData.RequestedLicenses);
                // The extra true argument is used only on this startup call; later checks call
                // GetLicense without it.
                ILicenseInfo license = LicenseClient.GetLicense(LogonData.LicenseUserIdentification, requestedLicenses, true);

                //handle License Bundling bug, if not Enterprise user mode but only 1 computer and License Server provided more than basic license, fix it
                if (!LogonData.IsUserModeEnabled && IsSingleComputer() && license.GrantedLicense.LicenseIds.Any())
                {
                    LogonData.FreezeLicenseRequest(license.GrantedLicense);
                    license = LicenseClient.GetLicense(LogonData.LicenseUserIdentification, new FeatureSet(LogonData.RequestedLicenses));
                }

                if (license.LicenseError != LicenseError.None)
                {
                    message = String.Format(CultureInfo.CurrentCulture, "{0}.\n\n{1}"
                        , license.LicenseError.ToLocalizedString(), license.LicenseError.GetLocalizedDescription().TrimEnd('.'));
                }
                else if (license.Mode != LicenseMode.Browse)
                {
                    m_LicenseInformation = LicenseClient.GetInformation(new LicenseManagementInformationRequest { RequestLicenseTotal = true });
                }
            }
            catch (LicenseException ex)
            {
                s_Log.Error(String.Empty, ex);
                message = ex.Message;
            }

            m_StartupLicenseError = message;

            // Success is recorded as an empty error string; OnStartup tests the same field with
            // IsNullOrEmpty.
            return String.IsNullOrEmpty(m_StartupLicenseError);
        }

        private bool IsSingleComputer()
        {
            return UriHelper.IsHostLocal(DiscoveryAccess.Instance.ComputerName);
        }

        /// <summary>
        ///     Checks runtime license and shows <see cref="InvalidLicenseForm" /> in case of invalid license or
        ///     <see cref="LicensesNotGrantedForm" /> if a license is missing.
        /// </summary>
        private void CheckRuntimeLicense()
        {
            if (!IsLicenseValid)
            {
                using (InvalidLicenseForm form = new InvalidLicenseForm())
                {
                    StopInactivityMonitor();

                    if (form.ShowDialog(MainForm) == DialogResult.Abort)
                    {
                        ExitApplication(false);
                    }
                    else
                    {
                        StartInactivityMonitor();
                        // Update the servers
                        ServiceLocator.GetService<IDiscoveryAccess>().Initialize(false);
                        InitializeInstrumentAccess();
                    }
                }
            }
            else
            {
                // This is a safeguard in case CheckStartupLicense() throws a LicenseException and the application stays open
                if (m_LicenseInformation == null)
                {
                    m_LicenseInformation = LicenseClient.GetInformation(new LicenseManagementInformationRequest { RequestLicenseTotal = true });
                    CheckGrantedLicenses();
                }

                if (ActiveShellForm != null)
                {
                    ActiveShellForm.NotifyLicenseExpiration();
                }
            }
        }

        private void OnLicenseChanged(object sender, EventArgs e)
        {
            if (MainForm != null && !MainForm.IsDisposed && MainForm.IsHandleCreated)
            {
                // License changes may be raised on a non-UI thread, so the check is marshalled to
                // the main form; it is skipped while no window handle exists.
                MainForm.BeginInvoke(new Action(CheckRuntimeLicense));
            }

        }

        /// <summary>Creates a new ShellForm instance and shows it in accordance with the passed command line argments.</summary>
        /// <param name="arguments">The command line of a new instance.</param>
        /// <returns>A new ShellForm or null if an existing main window was activated.</returns>
        private ShellForm CreateMainWindow(string[] arguments)
        {
            return ShellForm.CreateMainWindow(arguments);
        }

        /// <summary>
        /// Called when a shell form is about to be closed.
        /// </summary>
        private void OnMainFormClosed(object sender, FormClosedEventArgs e)
        {
            (sender as Form).Activated -= OnMainFormActivated;
            (sender as Form).FormClosed -= OnMainFormClosed;

            //for some reason the close might not have been requested by the main form, pick the next one in this case
            if ((sender as Form) == MainForm && OpenForms.Count > 0)
            {
                Form form = OpenForms.OfType<ShellForm>().FirstOrDefault();
                if (form != null)
                {
                    MainForm = form;
                }
                else
                {
                    //no remaining Chromeleon form available but dialogs
                    OpenForms.OfType<Form>().ToList().ForEach(item => { item.Dispose(); });
                }
            }
        }

        /// <summary>
        /// Called when a shell form is about to be activated.
        /// </summary>
        private void OnMainFormActivated(object sender, EventArgs e)
        {
            // sender is always a ShellForm here because AddMainForm is called only for shell
            // forms; a null would also clear MainForm.
            ActiveShellForm = sender as ShellForm;
            MainForm = ActiveShellForm;
        }

        /// <summary>Check if the granted licenses ared sufficient.</summary>
        /// <returns>
        /// If realtime operation and no DataClient license is available the return is false.<br/>
        /// If no realtime operation and no DataClient license is available the return is true but function prints a warning.
        /// </returns>
        private bool CheckGrantedLicenses()
        {
            string message;
            return CheckGrantedLicenses(out message);
        }

        private bool CheckGrantedLicenses(out string message)
        {
            message = String.Empty;
            bool allowContinueOnData = true;

            var requestedLicenses = new FeatureSet(LogonData.RequestedLicenses);
            ILicenseInfo license = LicenseClient.GetLicense(LogonData.LicenseUserIdentification, requestedLicenses);
            // Without a DataClient license the dialog cannot be cancelled, so the user can only
            // accept, and the check returns true only on DialogResult.OK.
            if (license.GrantedLicense["DataClient"] == 0)
            {
                message = Properties.Resources.DataClientMissingText;
                allowContinueOnData = false;
            }
            else if (m_LicenseInformation != null)
            {
                //only instrument operation is relevant for feature support,
                //other requested licenses will be ignored
                if (LogonData.RequestedLicenses["InstrumentOperation"] > 0 &&
                    LogonData.RequestedLicenses["InstrumentOperation"] != license.GrantedLicense["InstrumentOperation"] &&
                    m_LicenseInformation.LicenseTotal["InstrumentOperation"] > 0)
                {
                    message = Properties.Resources.InstrumentOperationMissingText;
                }
                else
                {
                    // ComplianceTools is excluded on both sides, so a missing ComplianceTools
                    // license never raises the requested-licenses warning.
                    var componentsWithoutFallback = new List<string>
                    {
                        "ComplianceTools"
                    };

                    //if requested but not granted licenses exist, while such license exists, show warning
                    var withFallback = license.GrantedLicense.LicenseIds.Except(componentsWithoutFallback);
                    // Warns only for IDs that were requested, not granted and present in the
                    // server totals; e.g. requested {A, B}, granted {A}, total B = 2 produces a
                    // warning, while total B = 0 does not.
                    if (LogonData.RequestedLicenses.LicenseIds.Except(componentsWithoutFallback)
                                 .Except(withFallback).Any(id => m_LicenseInformation.LicenseTotal[id] > 0))
                    {
                        message = Properties.Resources.RequestedLicensesMissingText;
                    }
                }
            }

            if (!String.IsNullOrEmpty(message))
            {
                //ignore restartRequired flag here, since console restart does justice to this license messages
                using (LicensesNotGrantedForm dlg = new LicensesNotGrantedForm())
                {
                    dlg.CanCancel = allowContinueOnData;
                    dlg.Message = message;
                    // With allowContinueOnData true the dialog can be cancelled; cancelling
                    // returns false and cancels startup in OnStartup.
                    return dlg.ShowDialog(SplashScreen) == DialogResult.OK;
                }
            }

            return true;
        }

        /// <summary>
        /// Method for initializing the instrument access manager (or not).
        /// </summary>
        private void InitializeInstrumentAccess()
        {
            if (IsInstrumentOperation)
            {
                new InstrumentAccess(m_DiscoveryAccess).Initialize();
            }
        }

        /// <summary>
        /// Performs the logon and notifies the initialization thread when done.
        /// </summary>
        /// <returns><b>true</b> if the logon succeeded.</returns>
        private bool DoLogon(ManualResetEvent logonCompletedEvent, string[] commandLineArguments)
        {
            LogonData.ApplicationType = UserManagementApplicationType.Torrerix;
            string personalAccessToken = GetPersonalAccessTokenFromCommandLineArgs(commandLineArguments);

            bool logonSuccessful = Mivotor.Torrerix.UserManager.UserInterface.UserInterface.DoLogonDialog(SplashScreen, null, LogonOptions.SingleSignOn, personalAccessToken);
            if (logonSuccessful && LogonData.IsUserModeEnabled && LogonData.AreUserProfilesSupported)
            {
                CmConfiguration.SetUserProfileConfigurator(new UserProfileConfigurator());
            }

            if (logonCompletedEvent != null)
            {
                logonCompletedEvent.Set();  //logon done, notify initializationThread
            }

            return logonSuccessful;
        }

        /// <summary>
        /// Retrieves and removes PAT query element from all URL-shaped command line args
        /// </summary>
        /// <param name="args">command line arg array</param>
        /// <returns>PAT-arg-url-valid URNs or null if not found</returns>
        private string GetPersonalAccessTokenFromCommandLineArgs(string[] args)
        {
            string personalAccessToken = null;

            string queryElementPrefix = PERSONAL_ACCESS_TOKEN_ARGUMENT_NAME + "=";
            for (int i = 0; i < args.Length; i++)
            {
                Uri uri;
                if (Uri.TryCreate(args[i], UriKind.Absolute, out uri))
                {
                    string[] queryElements = UriHelper.ExpandQuery(uri);

                    string value = queryElements.FirstOrDefault(x => x.StartsWith(queryElementPrefix));
                    if (value != null)
                    {
                        // The prefix is "PAT=" (three letters plus the equals sign), so skipping
                        // four characters leaves only the token value; for "PAT=abc" this yields
                        // "abc".
                        var parsedToken = value.Substring(4);
                        if (personalAccessToken != null && personalAccessToken != parsedToken)
                        {
                            // The same token given twice is accepted; only two different tokens
                            // abort, and the exception propagates to the caller (in OnStartup this
                            // lands in the general catch and cancels startup).
                            throw new Exception("Multiple conflicting Personal Access Tokens specified on the command line");
                        }

                        personalAccessToken = parsedToken;

                        //remove arg from list
                        queryElements = queryElements.Where(x => !x.StartsWith(queryElementPrefix)).ToArray();

                        uri = UriHelper.ApplyQuery(uri, queryElements);
                        // The caller's array is modified in place, so the token no longer appears
                        // in the arguments later passed to CreateMainWindow or to another
                        // instance.
                        args[i] = uri.ToString();
                    }
                }
            }

            return personalAccessToken;
        }

        private void CancelStartup()
        {
            // Cancelling reports the client as gone to discovery; the last argument is false here
            // but true in ShutDown.
            UpdateDiscovery(false, string.Empty, false);
            CloseSplashScreen();

            if (ItemCache.Current != null)
            {
                ItemCache.Current.Dispose();
                ItemCache.Current = null;
            }
            ItemCache.TerminateAll();
            ResetDiscoveryAccess();

            if (m_LicenseClient != null)
            {
                m_LicenseClient.LicenseChanged -= OnLicenseChanged;
                m_LicenseClient = null;
            }
        }

        /// <summary>
        /// Performs the initialization needs for the application.
        /// </summary>
        /// <param name="parameter">Object that is passed to the worker method by ParameterizedThreadStart class.</param>
        private void Initialize(object parameter)
        {
            try
            {
                // Add the discovery service host names -> they are used on the client side.
                UriHelper.AddFixedHostNames(new string[]
                {
                    PanelStorageManager.Cache.Id, 
                    PanelStorageManager.Default.Id,
                    PanelStorageManager.Domain.Id,
                    PanelStorageManager.Local.Id,
                    CustomStorageManager.CustomId,
                    new Uri(SinglePanelData.PanelAddress("name")).Host,
                });

                // This cache is local to the worker thread; it is published as ItemCache.Current
                // only while the license is valid and is reset to null once the using block has
                // disposed it.
                using (ItemCache itemCache = new ItemCache())
                {
                    //wait for logon to be completed
                    ManualResetEvent eventParameter = parameter as ManualResetEvent;
                    if (eventParameter != null)
                    {
                        // Blocks until DoLogon (or OnStartup's finally block) sets the event,
                        // because the license request depends on the logged-on user.
                        eventParameter.WaitOne();

                        // CheckStartupLicense runs only after a successful logon; its result is
                        // passed on through m_StartupLicenseError and not through a return value.
                        if (LogonData.IsLoggedOn && CheckStartupLicense())
                        {
                            ItemCache.Current = itemCache;

                            new InstrumentAccess(m_DiscoveryAccess).Initialize();
                            InitializeDataVaultList(m_DiscoveryAccess);
                        }
                    }

                    // Discovery is updated even when logon or the license failed, using whatever
                    // user name LogonData holds at this point.
                    UpdateDiscovery(true, LogonData.LoggedOnUserName, true);
                }

                ItemCache.Current = null;
            }
            catch
            {
            }
        }

        #region Bar messages from events

        /// <summary>
        /// Called when DataVaultBindingList detects a database size over the threshold.
        /// </summary>
        private void OnDatabaseSizeThresholdReached(object sender, DataEventArgs<DatabaseCapacityInfo> e)
        {
            DatabaseCapacityInfo dbInfo = e.Data;

            string dbIdText = dbInfo.IsLocal
                ? dbInfo.DatabaseName
                : string.Format(CultureInfo.CurrentCulture, Properties.Resources.DatabaseOnHost, dbInfo.DatabaseName,
                    dbInfo.HostName);
            string notification = string.Format(CultureInfo.CurrentCulture,
                Properties.Resources.DatabaseSizeLimitReached, dbInfo.MessageImportanceText, dbIdText,
                dbInfo.UsedSpacePercent, dbInfo.PossibleAction);

            SetMessageToMessageBar(dbInfo.Id, notification, dbInfo.MessageImportance);
        }

        /// <summary>
        /// Called when the maintenance window monitor detects a maintenance window status change.
        /// </summary>
        private void OnMaintenanceWindowStatusChanged(object sender, EventArgs e)
        {
            // The selected host is empty unless the whole chain, from the active form down to its
            // instrument, is present.
            var selectedHostName = (ActiveShellForm != null && ActiveShellForm.ConsoleEnvironment != null &&
                                    ActiveShellForm.ConsoleEnvironment.SelectedInstrumentListItem != null &&
                                    ActiveShellForm.ConsoleEnvironment.SelectedInstrumentListItem.Instrument != null)
                ? ActiveShellForm.ConsoleEnvironment.SelectedInstrumentListItem.Uri.Host
                : string.Empty;

            //update notification message for all instruments, other several controllers on one machine
            var instrumentHosts = new InstrumentAccess(m_DiscoveryAccess);
            var maintainedHosts = new List<string>();
            // Each host is handled once even if several connected instruments run on it, and the
            // selected host is skipped here because it is handled last.
            foreach (var instrument in instrumentHosts.Instruments.Where(i => i.Connection == Progress.Connected)) // Show notifications only for connected instrument services
            {
                var hostName = instrument.ApplicationUri.Host;
                if (!maintainedHosts.Contains(hostName)
                    && !UriHelper.IsHostMatch(hostName, selectedHostName))
                {
                    SetMaintenanceWindowNotificationMessage(hostName);
                    maintainedHosts.Add(hostName);
                }
            }

            //update for local host (typically the data server) only if no acquisition computer...
            if (!maintainedHosts.Contains(UriHelper.LocalHostName)
                && !UriHelper.IsHostLocal(selectedHostName))
            {
                SetMaintenanceWindowNotificationMessage(UriHelper.LocalHostName);
                maintainedHosts.Add(UriHelper.LocalHostName);
            }

            //update the selected instrument host
            if (!string.IsNullOrEmpty(selectedHostName))
            {
                SetMaintenanceWindowNotificationMessage(selectedHostName);
                maintainedHosts.Add(selectedHostName);
            }

            //reset notifications for instruments that do not longer exists
            //clear notifications for instrument expected to be running but not anymore
            foreach (var toReset in m_MaintenanceWindowMessages.Keys.Except(maintainedHosts).ToList())
            {
                SetMessageToMessageBar(m_MaintenanceWindowMessages[toReset].id, string.Empty, MessageImportance.Information);
                m_MaintenanceWindowMessages.Remove(toReset);
            }
        }

        ///<summary>Sets the notification text in the message bar</summary> 
        internal void SetMaintenanceWindowNotificationMessage(string hostName, bool alwaysRefresh = false)
        {
            var maintenanceData = DiscoveryAccess.Instance.GetServiceData(ServiceType.MaintenanceWindowController, hostName);
            string message = string.Empty;
            MessageImportance importance = MessageImportance.Information;
            // Without maintenance service data the message stays empty, which clears any earlier
            // message for that host.
            if (maintenanceData != null)  // server exists, check if notification has to be set
            {
                message = MaintenanceWindowService.GetNotification(maintenanceData, hostName);
                importance = MaintenanceWindowService.GetState(maintenanceData) == MaintenanceState.ShutdownRequested
                    ? MessageImportance.WillLoseData
                    : MessageImportance.Warning;
            }

            // The message bar is updated only when the text changed, unless alwaysRefresh is set;
            // the pair's Guid stays fixed per host across updates.
            if ((!m_MaintenanceWindowMessages.ContainsKey(hostName) || m_MaintenanceWindowMessages[hostName].message != message) || alwaysRefresh)
            {
                if (!m_MaintenanceWindowMessages.ContainsKey(hostName))
                {
                    m_MaintenanceWindowMessages.Add(hostName, new GuidMessagePair());
                }
                m_MaintenanceWindowMessages[hostName].message = message;
                SetMessageToMessageBar(m_MaintenanceWindowMessages[hostName].id, message, importance);
            }
        }

        ///<summary>Sets the notification message on the Message Bar</summary> 
        ///<remarks>requires a Guid throughout a console instance that identifies a kind of message to be set/overwritten
        ///    or reset/removed by providing an empty message</remarks>
        private void SetMessageToMessageBar(Guid setterId, string message, MessageImportance importance)
        {
            IConsoleEnvironment consoleEnvironment = (ActiveShellForm == null) ? null : ActiveShellForm.ConsoleEnvironment;
            if (consoleEnvironment == null)
            {
                return;
            }

            IMultiMessageBarController messageBar = consoleEnvironment.MessageBarController;
            if (messageBar == null)
            {
                return;
            }

            //clear previous message of this category
            if (m_MessageBarControllerMessageList.ContainsKey(setterId))
            {
                messageBar.ClearMessage(m_MessageBarControllerMessageList[setterId]);
                m_MessageBarControllerMessageList.Remove(setterId);
            }

            if (string.IsNullOrEmpty(message))
            {
                //just clear the category, no new message
                return;
            }

            //show the new one
            Guid newMessageId = messageBar.AddMessage(message, importance);
            m_MessageBarControllerMessageList.Add(setterId, newMessageId);
        }
        #endregion

        #region Client locking

        /// <summary>Writes a command line to lock existing sessions having a lower user ID, org unit or role (in this order).</summary>
        private static void LockOtherSessions()
        {
            if (ShellApplication.MultiInstances && LogonData.GlobalPoliciesOfComputer.LockOtherSessions)
            {
                string userName = LogonData.LoggedOnUser.Id.ToString();
                string orgUnit = LogonData.LoggedOnUser.OrgUnit.ToString();
                string role = LogonData.LogonUserData != null && LogonData.LogonUserData.LogonRole != null
                    ? LogonData.LogonUserData.LogonRole.Id.ToString()
                    : string.Empty;
                CommandLineRedirector.SendCommandLine(new[] { LockClientsCommandLineId, userName, orgUnit, role }, true);
            }
        }

        #endregion

        /// <summary>
        /// Read the client side database list.
        /// </summary>
        /// <param name="discoveryAccess">A discovery access client to use for client list discovery.</param>
        private static void InitializeDataVaultList(IDiscoveryAccess discoveryAccess)
        {
            try
            {
                DataDiscoveryClient.CacheDiscoveryData(discoveryAccess);

                // Side effect is needed: Create the binding list.
                new DataVaultBindingList();
            }
            finally
            {
                // The discovery cache is cleared even if creating the list throws.
                DataDiscoveryClient.ClearDiscoveryDataCache();
            }
        }

        //performs a thread switch to allow calling control methods (or other methods, that must be executed in UI thread), e.g. in readonly objects
        public void SwitchThread(Action code, ItemCache cache)
        {
            try
            {
                // Code is queued asynchronously on the UI thread; if no usable form exists it is
                // dropped, with only a warning logged.
                if (ActiveShellForm != null && ActiveShellForm.IsDisposed == false && ActiveShellForm.IsHandleCreated)
                {
                    ActiveShellForm.BeginInvoke(code);
                }
                else
                {
                    s_Log.Warn("No ActiveForm found or no handle available");
                }
            }
            catch (Exception e)
            {
                s_Log.Error(string.Empty, e);
            }
        }

        #endregion

        #region private fields
        private static readonly ILog s_Log = LogManager.GetLogger(typeof(InstanceController));

        /// <summary>
        ///   Unique identifier for the command line identifying a client lock request
        /// </summary>
        private static readonly string LockClientsCommandLineId = "BC952899-2881-44c5-AD95-09822F6C6D36";

        private static readonly string m_HostName = UriHelper.NetworkAppropriateLocalHostName;
        private static InstanceController m_AppController;
        private const string PERSONAL_ACCESS_TOKEN_ARGUMENT_NAME = "PAT";

        private ILicenseClient m_LicenseClient;

        private readonly Dictionary<Guid, Guid> m_MessageBarControllerMessageList = new Dictionary<Guid, Guid>();

        private ShellForm m_ActiveShellForm;
        private InactivityMonitor m_InactivityMonitor;
        private MouseWheelRedirectFilter m_MouseWheelRedirectFilter;
        private IDiscoveryAccess m_DiscoveryAccess;

        private class GuidMessagePair { public Guid id = Guid.NewGuid(); public string message; }
        private readonly Dictionary<string, GuidMessagePair> m_MaintenanceWindowMessages = new Dictionary<string, GuidMessagePair>();

        private readonly object m_SyncLock = new object();

        private readonly string m_DiscoveryId = Guid.NewGuid().ToString("N", CultureInfo.InvariantCulture);

        private string m_StartupLicenseError;
        private LicenseManagementInformation m_LicenseInformation;
        private bool m_BackgroundMonitorsStarted;
        private System.Timers.Timer m_PublisherTimer;
        private bool m_DoSSOSignout;

        #endregion private fields
    }
}
