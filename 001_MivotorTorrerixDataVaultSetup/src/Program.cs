/*
 * Starts the application inside a service-locator scope and lets only one process run; a second
 * launch just asks the running process to come to the front. The first process parses the launch
 * arguments once, then logs on and shows the main form. It repeats that for as long as
 * RequiresRestart has been set to true again while the form was running.
 */
using System;
using System.Security;
using System.ServiceProcess;
using System.Windows.Forms;

using log4net;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.DataVaultSetup.Properties;
using Mivotor.Torrerix.UserInterface.ServiceBindingComponents;
using Mivotor.Common.Utilities;
using Mivotor.Common.Properties;

using MivotorLogger = Mivotor.Common.Utilities.Logger;

namespace Mivotor.Torrerix.DataVaultSetup
{
  /// <summary>
  /// Main entry point for DATA Vault Manager.
  /// </summary>
  internal static class Program
  {
    private static ILog sm_Log = LogManager.GetLogger(typeof(Program));

    private const string MutexNameAppendix = @"7d1e7e7a325545798b2882ae1f06ad99";
    private const string WakeUpMessageId = @"ChromeleonDataVaultManagerWakeUp093d21d108164fc8afd25b517731283c";

    /// <summary>
    /// Main sets this to true before the loop so that the loop runs once. Each pass clears it, so
    /// another pass happens only if other code sets it during Application.Run.
    /// </summary>
    internal static bool RequiresRestart { get; set; }
    internal static ApplicationLaunchArguments AppArguments { get; set; }

    [STAThread]
    private static void Main(string[] args)
    {
      RequiresRestart = true;
      try
      {
        // Default services and the service configuration module are registered here, before any
        // form asks the locator for services. The scope is disposed only after the last form has
        // closed.
        using (new ServiceLocatorScope(new ServiceSetup(reg =>
                           {
                             reg.RegisterDefaultServices();
                             ServiceConfigurationModule.Register(reg);
                           })))
        {
          // Both constants go to SingleProcessInstance. The wake-up filter later uses the id that
          // the instance exposes.
          using (var instance = new SingleProcessInstance(MutexNameAppendix, WakeUpMessageId))
          {
            if (instance.IsSingleInstance)
            {
              Application.EnableVisualStyles();
              Application.SetCompatibleTextRenderingDefault(false);
              LogonData.ApplicationName = Resources.ApplicationName;
              AppArguments = new ApplicationLaunchArguments();
              AppArguments.Parse(args);


              // Each pass runs one log-on plus main-form session.
              while (RequiresRestart)
              {
                RequiresRestart = false;
                StartMainForm(instance);
              }
            }
            else
            {
              // This process shows no UI; it only brings the running instance forward.
              instance.RaiseOtherProcess(ProcessStartOption.BringToFront);
            }
          }
        }
      }
      catch (Exception ex)
      {
        // The exception is logged and then rethrown, so the process still fails.
        sm_Log.Fatal(ex.Message, ex);
        throw;
      }
    }

    private static void StartMainForm(SingleProcessInstance instance)
    {
      var logOnManager = new LogOnManager();

      // If log-on fails, no form is shown and the loop ends unless the flag was set.
      if (logOnManager.TryLogOn(null, AppArguments.LogonUserData))
      {
        var mainForm = new DataVaultSetupForm();
        // Lets a wake-up message from a second launch reach this form.
        Application.AddMessageFilter(new WakeUpMessageFilter(mainForm, instance.WakeUpMessageId));
        string dataVaultName;
        // The optional "servicename" argument presets the host the form works on.
        if (AppArguments.TryGetParameterValue(@"servicename", out dataVaultName))
        {
          mainForm.DataVaultHostName = dataVaultName;
        }

        Application.Run(mainForm);
      }
    }
  }
}
