using System;
using System.Threading;
using System.Windows.Forms;
using log4net;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Discovery.Client;
using Mivotor.Torrerix.UserManager.UserInterface;
using Brimerel.Torrerix.Common.LicenseManagement;
using Brimerel.Chromeleon.ChromeleonDashboard.Misc;

namespace Brimerel.Chromeleon.ChromeleonDashboard
{
    /// <summary>
    /// Main entrance class for winforms handler
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The logger of the class.
        /// </summary>
        static readonly ILog s_Logger = LogManager.GetLogger(typeof(Program));

        /// <summary>
        /// Main winform for the application.
        /// </summary>
        static MainForm MainForm;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // Everything below sits inside try so "Exiting..." is logged even if logon,
                // service setup or the form throws.
                s_Logger.Info("Starting...");

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                //Start the services.  Once started, you will have access to Mivotor specific facilities.
                //For example, see the instantiation of the Mivotor.Chromeleon.Discovery.Client.DiscoveryAccess object.
                //This Access object will be needed to request/confirm server (and other resource) registration

                using (new ServiceLocatorScope(
                            new ServiceSetup(reg =>
                            {
                                // Default services are registered first, before the license and
                                // discovery singletons are added.
                                reg.RegisterDefaultServices();
                                reg.RegisterSingleton<ILicenseClient>(new LicenseClient());

                                var discoClient = DiscoveryAccess.Instance;
                                // Discovery is initialized before it is registered, so any later
                                // resolve of IDiscoveryAccess gets a ready instance.
                                discoClient.Initialize(true);
                                reg.RegisterSingleton<IDiscoveryAccess>(discoClient);
                            })))
                {
                    //Force to bring up login dialog since a chromeleon identity is required before any client access.
                    if (UserInterface.DoLogonDialog(null, LogonOptions.Standalone))
                    {
                        // The form is built only after a successful logon, and inside the service
                        // scope so the services stay registered while it runs.
                        MainForm = new MainForm();

                        //Detect attempts to start up another instance of the application.  If so, just bring the 
                        //existing form to the foreground.  Note that the Microsoft.VisualBasic assembly is referenced
                        //for "free" NET libraries to handle this elegently and buried underneith in SingleInstanceController.
                        SingleInstanceController.Run(MainForm, NewInstanceHandler);
                    }
                }
            }
            finally
            {
                // Removing a handler that was never added is allowed and does nothing.
                Application.ThreadException -= OnApplicationThreadException;
                s_Logger.Info("Exiting...");
            }
        }

        /// <summary>
        /// Handles when a user starts another instance of the winforms application.
        /// </summary>
        /// <param name="sender">the dispatching source of the extra instance startup event from Microsoft.VisualBasic.ApplicationServices</param>
        /// <param name="e">the event information from Microsoft.VisualBasic.ApplicationServices</param>
        public static void NewInstanceHandler(object sender, Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs e)
        {
            //Let single instance controller know to bring the application to the front
            e.BringToForeground = true;
        }

        /// <summary>
        /// Exception handler.
        /// </summary>
        private static void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            // Any unhandled UI-thread exception routed here ends the application instead of
            // showing the default error dialog.
            Application.Exit();
        }
    }
}
