using System;
using Microsoft.VisualBasic.ApplicationServices;
using System.Windows.Forms;
using log4net;

namespace Brimerel.Chromeleon.ChromeleonDashboard.Misc
{
    /// <summary>
    /// Makes application single instance capable.
    /// </summary>
    public class SingleInstanceController : WindowsFormsApplicationBase
    {
        /// <summary>
        ///Logger for the class
        /// </summary>
        static readonly ILog s_Logger = LogManager.GetLogger(typeof(Program));

        /// <summary>
        /// Build a new controller.
        /// </summary>
        private SingleInstanceController()
        {
            // Only one process of this application may run; a second launch raises
            // StartupNextInstance in the first one instead of opening a form.
            this.IsSingleInstance = true;
            this.StartupNextInstance += this_StartupNextInstance;
        }

        /// <summary>
        /// Deconstructor
        /// </summary>
        ~SingleInstanceController()
        {
            this.StartupNextInstance -= this_StartupNextInstance;
        }

        /// <summary>
        /// Run the application.
        /// </summary>
        public static void Run(Form form, StartupNextInstanceEventHandler startupHandler)
        {
            var controller = new SingleInstanceController();
            controller.MainForm = form;
            // The caller's handler is added after the constructor's logging handler, so both run
            // for each extra launch.
            controller.StartupNextInstance += startupHandler;
            // Blocks until the main form closes and the message loop ends.
            controller.Run(System.Environment.GetCommandLineArgs());
        }

        /// <summary>
        /// Extra instance event handler
        /// </summary>
        private void this_StartupNextInstance(object sender, StartupNextInstanceEventArgs e)
        {
            s_Logger.Debug("Extra instance starting");
        }
    }
}
