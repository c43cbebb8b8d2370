/*
 * Starts the desktop shell process in one of two modes. If the command line parses as unattended
 * arguments, DoUnattendedJob sets up services and add-ins, runs the worker and returns. Otherwise
 * Main reads logon policies and enforces a single instance through a named mutex unless multiple
 * instances are allowed. It blocks startup during a maintenance window and hands import files or
 * the whole command line to an already running process. If none of these stops it, Main builds the
 * service and SDK scopes and runs the instance controller. Add-ins load from
 * OnServiceRegistrationComplete once service registration finishes. The scopes and the mutex are
 * static state shared by Main, DisposeAll and the session-ending handler, and DisposeAll can run
 * twice, from the session-ending handler and again from Main's finally.
 */
namespace Mivotor.Torrerix.Shell
{
  using System;
  using System.ComponentModel;
  using System.Configuration;
  using System.Diagnostics;
  using System.IO;
  using System.Linq;
  using System.Reflection;
  using System.Runtime;
  using System.Runtime.CompilerServices;
  using System.ServiceModel;
  using System.Threading;
  using System.Windows.Forms;
  using System.Xml.Linq;
  using Mivotor.Torrerix.Common;
  using Mivotor.Torrerix.Common.Addins;
  using Mivotor.Torrerix.Common.MaintenanceWindow;
  using Mivotor.Torrerix.Common.UserManagement.Logon;
  using Mivotor.Torrerix.ConsoleFramework;
  using Mivotor.Torrerix.Discovery.Client;
  using Mivotor.Torrerix.Shell.Properties;
  using Mivotor.Common.Controls;
  using Mivotor.Common.Utilities;
  using log4net;
  using Microsoft.Win32;
  using Brimerel.Torrerix.Common.LicenseManagement;
  using Brimerel.Torrerix.Sdk;
  using Brimerel.Torrerix.Sdk.Addins;
  using Brimerel.Torrerix.Sdk.Common;
  using DiscoveryAccess = Mivotor.Torrerix.Discovery.Client.DiscoveryAccess;

  /// <summary>
  /// This is the main entry point for the application.
  /// </summary>
  internal static class ShellApplication
  {
    /// <summary>
    /// Appended to the assembly name to form the mutex name, so every copy of this executable
    /// competes for the same mutex.
    /// </summary>
    private static readonly string s_SingleInstanceId = "F44525BB-9CAE-4b02-A732-97238E8DD601";
    private static ILog s_Log = LogManager.GetLogger(typeof(ShellApplication));
        
    private static CmSdkScope s_CmSdkScope;
    private static ServiceLocatorScope s_ServiceScope;

    //Controls multi-instances lifetime.
    private static Mutex s_ProcessSync;
    /// <summary>
    /// True only when this process created the mutex; together with initiallyOwned true it means
    /// this process owns it, which decides whether DisposeAll may call ReleaseMutex.
    /// </summary>
    private static bool s_IsProcessSyncCreatedNew;
    private static IAddinScope s_AddinScope;

    //Restart Chromeleon after it exited
    internal static bool RequiresRestart { get; set; }
    /// <summary>
    /// Set once in Main from the logon policies and read afterwards to decide between the mutex and
    /// hand-over paths.
    /// </summary>
    internal static bool MultiInstances { get; private set; }
    private const string UpdateAddinRegistryDuringStartup = "UpdateAddinRegistryDuringStartup";

    /// <summary>
    /// Windows Forms needs a single-threaded apartment on the UI thread.
    /// </summary>
    [STAThread]
    public static void Main(string[] args)
    {
      Thread.CurrentThread.Name = "Main Thread";

      //Check whether Unattended Mode should be run.
      if (args.Length > 0)
      {
        UnattendedArguments unattendedArgs = new UnattendedArguments();
        // When parsing fails, control falls through to normal startup with the same arguments, so
        // a plain file path still reaches the interactive path.
        if (CommandLine.Parser.ParseArgumentsWithUsage(args, unattendedArgs))
        {
          DoUnattendedJob(unattendedArgs);
          return;
        }
      }

      // Multicore JIT: methods compiled during this startup are recorded in the profile file and
      // compiled in the background on later launches.
      ProfileOptimization.SetProfileRoot(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Mivotor\Chromeleon\Cache"));
      ProfileOptimization.StartProfile("Chromeleon.profile");

      //Normal process will go ahead
      Application.ThreadException += OnThreadException;
      Application.EnableVisualStyles();
      // Must run before the first window is created, which is why it comes before anything that
      // could show a message box.
      Application.SetCompatibleTextRenderingDefault(false);

      // On logoff or shutdown the scopes and mutex are released here, since Main's finally may not
      // get to run.
      SystemEvents.SessionEnding += OnSystemEventsSessionEnding;

      try
      {
        if (!LogonData.InitialisedComputerDefaultOrgUnit)
        {
          LogonData.InitComputerDefaultOrgUnit(DiscoveryAccess.Instance.Source.DefaultOrgUnit);
        }

        UriHelper.NamePolicy = LogonData.GlobalPolicies.NetworkNamePolicy;

        // Multiple processes are allowed only when user mode is on and the computer's policy
        // permits multi-user logon.
        MultiInstances = LogonData.IsUserModeEnabled && LogonData.GlobalPoliciesOfComputer.AllowMultiUserLogon;

        // Only one process is allowed to run per Windows user
        s_ProcessSync = MultiInstances
          ? null
          : new Mutex(true, Assembly.GetExecutingAssembly().GetName().Name + s_SingleInstanceId, out s_IsProcessSyncCreatedNew);

        // Either the mutex is not used at all, or this process just created and owns it; otherwise
        // another instance holds it and the arguments are forwarded to it below.
        if (s_ProcessSync == null || s_IsProcessSyncCreatedNew)
        {
          s_AddinScope = new AddinScope(s_Log);
          
          // Uses cached settings; during an active maintenance window the user sees the start and
          // end times and Main returns, with the finally block still releasing the add-in scope
          // and the mutex.
          XElement maintenanceXml = DiscoveryAccess.GetMaintenanceWindowCachedSettings();
          MaintenanceWindowSettings maintenanceSettings = maintenanceXml != null ? MaintenanceWindowSettings.FromXml(maintenanceXml): null;
          if (maintenanceSettings != null)
          {
            MaintenanceState maintenanceWindowState = MaintenanceWindowService.CalculateCurrentState(maintenanceSettings);
            if (maintenanceWindowState == MaintenanceState.Maintenance)
            {
              MessageBox.Show(Resources.MWLogInErrorDialogMessage.FormatMessageWithDates(maintenanceSettings.Start, maintenanceSettings.End), Resources.MWLogInErrorDialogTitle, 
                              MessageBoxButtons.OK, 
                              MessageBoxIcon.Error, 
                              MessageBoxDefaultButton.Button1);
              return;
            }
          }

          // With several instances allowed, an import file goes to the first other process in the
          // same session whose console is not locked, and this process then exits; if every such
          // console is locked, startup continues here.
          if (MultiInstances && IsImportCommandLineArgs(args))
          {
            var currentProcess = Process.GetCurrentProcess();
            try
            {
              foreach (Process process in Process.GetProcessesByName("Torrerix")
                                                 .Where(process => process.SessionId == currentProcess.SessionId && process.Id != currentProcess.Id))
              {
                if (!CommandLineRedirector.IsConsoleLocked(process.MainWindowHandle))
                {
                  CommandLineRedirector.SendCommandLine(args, process.Id);
                  return;
                }
              }
            }
            finally
            {
              currentProcess?.Dispose();
            }
          }

          var instanceController = InstanceController.AppController;

          InstrumentationConfiguration.Apply(s_Log);
          //Starts the Chromeleon
          var serviceSetup = new ServiceSetup(reg => {
                                                       // Registration order: default services, the shell's
                                                       // module, the add-in module, then the console
                                                       // framework module, which gets the instance
                                                       // controller as its environment provider.
                                                       reg.RegisterDefaultServices();
                                                       ServiceRegistrationModule.Register(reg);
                                                       AddinServiceRegistrationModule.Register(reg);
                                                       new Mivotor.Torrerix.ConsoleFramework.ServiceRegistrationModule
                                                         {
                                                           ConsoleEnvironmentProvider = instanceController
                                                         }.Register(reg);
                                                     });
          // Add-ins load only through this handler, which relies on s_AddinScope having been
          // created above.
          serviceSetup.OnRegistrationComplete += OnServiceRegistrationComplete;
          s_ServiceScope = new ServiceLocatorScope(serviceSetup);
          s_CmSdkScope = new CmSdkScope(Path.GetDirectoryName(Application.ExecutablePath), false, false);
          // Once Run returns, the finally block disposes everything and, if requested, restarts.
          instanceController.Run(args);
        }
        else
        {
          // The running instance receives this command line and this process ends without showing
          // UI.
          CommandLineRedirector.SendCommandLine(args);
        }
      }
      catch (UnauthorizedAccessException)
      {
        //If User is not registered
        MessageBox.Show(Resources.StartAnotherTorrerix, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error, 
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
      }
      catch (EndpointNotFoundException)
      {
        MessageBox.Show(Resources.UserManagementNotAvailableError, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
      }
      catch (Exception e)
      {
        // Any other startup failure is logged and reported, then the finally block still cleans
        // up.
        s_Log.Error(string.Empty, e);
        ChromeleonExceptionHandler.ReportError(e);
      }
      finally
      {
        DisposeAll();

        // DisposeAll has already released the mutex, so the restarted process can take it instead
        // of forwarding its arguments back to this one.
        if (RequiresRestart)
        {
          Restart();
        }
      }
    }

    private static bool UpdateAddInRegistryDuringStartup()
    {
      // A missing or empty setting and an unparseable value such as "no" give true; bool.TryParse
      // ignores case, so "False" gives false.
      string stringValue = ConfigurationManager.AppSettings[UpdateAddinRegistryDuringStartup];

      if (string.IsNullOrEmpty(stringValue))
        return true;

      if (bool.TryParse(stringValue, out bool toggle))
        return toggle;
      else //Ill formated Value - use full registry update as default behavior
        return true;
    }

    /// <summary>
    /// When add-in framework is ready we load add-ins.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private static void OnServiceRegistrationComplete(object sender, EventArgs e)
    {
      bool updateAddInRegistry = UpdateAddInRegistryDuringStartup();
      if (!updateAddInRegistry)
      {
        s_Log.Warn("Update add-in registry during startup is disabled!");
      }

      // Shared by interactive and unattended startup, so add-ins load the same way in both modes.
      s_AddinScope.Initialize(@"[CommonApplicationData]/Mivotor/Chromeleon/Addins", updateAddInRegistry);
    }
    
    private static bool IsImportCommandLineArgs(string[] args)
    {
      // Only the first argument is checked; an empty or null array means no import.
      if (args == null || args.Length == 0 || args[0] == null) return false;

      string extension = Path.GetExtension(args[0]);
      // The comparison is case-sensitive, so "x.cmbx" counts as an import and "X.CMBX" does not.
      return extension.Equals(".ewfx") ||
             extension.Equals(".cmb") ||
             extension.Equals(".cmbx") ||
             extension.Equals(".panx");
    }

    private static void DisposeAll()
    {
      // Unsubscribing first stops a later session-ending event from calling back in.
      SystemEvents.SessionEnding -= OnSystemEventsSessionEnding;

      // The service, add-in and mutex fields are cleared after disposal, so a second call skips
      // them.
      s_CmSdkScope?.Dispose();
      if (s_ServiceScope != null)
      {
        s_ServiceScope.Dispose();
        s_ServiceScope = null;
      }
      if (s_AddinScope != null)
      {
        s_AddinScope.Dispose();
        s_AddinScope = null;
      }
      if (s_ProcessSync != null)
      {
        // ReleaseMutex is valid only for the owner, so it is called only when this process created
        // and therefore owns the mutex.
        if (s_IsProcessSyncCreatedNew)
        {
          s_ProcessSync.ReleaseMutex();
        }
        s_ProcessSync.Close();
        s_ProcessSync = null;
      }
    }

    private static void OnSystemEventsSessionEnding(object sender, SessionEndingEventArgs e)
    {
      DisposeAll();
    }

    private static void Restart()
    {
      try
      {
        // use ShellExecute so that we get UAC elevation even if process is running elevated
        Process.Start(new ProcessStartInfo(Application.ExecutablePath)
        { 
          UseShellExecute = true,
          WorkingDirectory = Environment.CurrentDirectory
        });
      }
      catch { }
    }

    private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
    {
      // Everything is wrapped so that a failure while reporting cannot raise another thread
      // exception.
      try
      {
        s_Log.Error("Unhandled Exception", e.Exception);

        if (e.Exception != null)
        {
          // Unrecoverable errors get only a fixed message; other errors open the exception dialog,
          // unless the form says they can be ignored or one such dialog is already open, which
          // stops dialogs from stacking.
          if (IsUnrecoverableException(e.Exception))
          {
            MessageBox.Show(Resources.UnrecoverableErrorText, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error,
                            MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
          }
          else if (!UnhandledExceptionForm.CanIgnoreException(e.Exception) &&
                  !Application.OpenForms.OfType<UnhandledExceptionForm>().Any())
          {
            DialogResult dialogResult;
            using (UnhandledExceptionForm form = new UnhandledExceptionForm())
            {
              form.UnhandledException = e.Exception;
              dialogResult = form.ShowDialog(); //Exit Application that was user command
            }
            // Abort is the only result that ends the application.
            if (dialogResult == DialogResult.Abort)
            {
              InstanceController.AppController.ExitApplication(false);
            }
          }
        }
      }
      catch { }
    }

    /// <summary>
    /// Only OutOfMemoryException and a Win32Exception with native code 1406 count; everything else
    /// is treated as recoverable.
    /// </summary>
    private static bool IsUnrecoverableException(Exception exception)
    {
      if (exception is OutOfMemoryException)
        return true;

      Win32Exception win32Exception = exception as Win32Exception;
      if (win32Exception != null && win32Exception.NativeErrorCode == 1406) //1406 - ERROR_UNEXP_NET_ERR
        return true;

      return false;
    }

    private static void DoUnattendedJob(UnattendedArguments unattendedArgs)
    {
      // Only services and the add-ins are set up here. There is no mutex or UI exception handler,
      // and failures are only logged.
      try
      {
        s_AddinScope = new AddinScope(s_Log);
        var serviceSetup = new ServiceSetup(reg => {
                                                                         // Unlike interactive startup, only default services,
                                                                         // a license client singleton and the add-in module
                                                                         // are registered.
                                                                         reg.RegisterDefaultServices();
                                                                         //To enable logon token during unattended mode
                                                                         reg.RegisterSingleton<ILicenseClient>(new LicenseClient());
                                                                         //needed for custom actions in add-ins
                                                                         AddinServiceRegistrationModule.Register(reg);
                                                                       });
        serviceSetup.OnRegistrationComplete += OnServiceRegistrationComplete;
        s_ServiceScope = new ServiceLocatorScope(serviceSetup);
        var unattendedWorker = new UnattendedWorker(unattendedArgs);

        unattendedWorker.DoWork();
      }
      catch (Exception e)
      {
        s_Log.Error(string.Empty, e);
      }
      finally
      {
        // Service scope first, then add-in scope, the same order DisposeAll uses.
        if (s_ServiceScope != null)
        {
          s_ServiceScope.Dispose();
          s_ServiceScope = null;
        }
        s_AddinScope?.Dispose();
        s_AddinScope = null;
      }
    }
  }
}
