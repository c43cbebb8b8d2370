/*
 * Sets up services, logs the user on and runs the main window until it closes. The services are
 * registered inside a scope that lasts for the whole run. A cancelled or failed logon ends the
 * program before any window opens. Once the window closes, discovery is reset and the user is
 * logged off; any exception instead logs off with its message and is reported.
 */
using System;
using System.Windows.Forms;
using Mivotor.AdminConsole.Properties;
using Mivotor.Torrerix.Common;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.Discovery.Client;
using Mivotor.Torrerix.UserManager.UserInterface;
using Mivotor.Common.Controls;
using Brimerel.Torrerix.Common.LicenseManagement;

namespace Mivotor.AdminConsole
{
	/// <summary>
	/// Main starter class
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Main entry point
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			// WinForms requires this call before the first window is created.
			Application.SetCompatibleTextRenderingDefault(false);


			try {
				InstrumentationConfiguration.Apply ();
				using ( var serviceScope = new ServiceLocatorScope (delegate ( IServiceRegistration reg )
				 {
					 reg.RegisterDefaultServices ();
					 reg.RegisterSingleton<ILicenseClient, LicenseClient, bool> (true);
					 DiscoveryAccess discoveryAccess = DiscoveryAccess.Instance;
					 discoveryAccess.Initialize ( true );
					 // The instance registered here is the one fetched again after logon.
					 reg.RegisterSingleton<IDiscoveryAccess> ( discoveryAccess );

				 } ) ) {
					string appName = Mivotor.AdminConsole.Properties.Resources.NAME_APPLICATION;
					IDiscoveryAccess discovery;
					try {
						LogonData.ApplicationType = Mivotor.Torrerix.Common.UserManagement.Logon.UserManagementApplicationType.AdminConsole;
						LogonData.ShortApplicationName = Mivotor.AdminConsole.Properties.Resources.NAME_APPLICATION_SHORT;
						// A false result means no logon, so Main returns and the service scope is
						// disposed.
						if ( !UserInterface.DoLogonDialog ( null, appName, LogonOptions.DoLogon | LogonOptions.StartupLogon, null ) ) {
							return;
						}
					}
					catch ( Exception e ) {
						ChromeleonExceptionHandler.ReportError ( e, ErrorReportMode.ExceptionMessageBox );
						return;
					}
					discovery = ServiceLocator.GetService<IDiscoveryAccess> ();

					using ( var itemCache = new ItemCache () ) {
						// Current is set before MainWindow is built, so the item cache is in place
						// for the whole run.
						ItemCache.Current = itemCache;
						Application.Run ( new MainWindow () );
						// These steps run only when Run returns normally; an exception skips them
						// and goes to the outer catch.
						discovery.Reset ();
						LogonData.DoLogoff(null);
					}
				}
			} catch ( Exception ex ) {
				LogonData.DoLogoff(ex.Message);
				ChromeleonExceptionHandler.ReportError ( ex, ErrorReportMode.ExceptionMessageBox );
			}
		}
	}
}
