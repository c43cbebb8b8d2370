using System;
using System.Windows.Forms;
using System.Timers;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Brimerel.Chromeleon.ChromeleonDashboard.Properties;

namespace Brimerel.Chromeleon.ChromeleonDashboard
{
    /// <summary>
    /// Main interface between the application and the user.  Mostly controlled by Windows.Forms logic.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// The application uses a timer to automatically (vs manually F5 key) simulate polling
        /// for instrument information from the Chromeleon Instrument Server and update the UI accordingly.
        /// </summary>
        private readonly System.Timers.Timer pollTimer;

        /// <summary>
        /// Constructor
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            // An interval of 60000 ms polls once a minute; it stays off until MainFormShown
            // confirms a logon, so no poll runs before the first load.
            pollTimer = new System.Timers.Timer(60000);
            // System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread, so
            // PollInstrumentQueue runs off the UI thread.
            pollTimer.Elapsed += PollInstrumentQueue;
            pollTimer.Enabled = false;
        }

        #region Windows Events

        /// <summary>
        /// Process key down events.
        /// </summary>
        /// <param name="msg">windows form command message to process</param>
        /// <param name="keyData">the key that was down</param>
        /// <returns>true if keyDown event handled, false otherwise</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var returnValue = false;

            //See if F5 key has been pressed while in application to simulate polling the ChromeleonInstrument Server
            if (keyData == Keys.F5)
            {
                // A manual refresh passes true so any load error is shown to the user, unlike the
                // silent timer poll.
                instrumentViewUserControl1.LoadAndSetData(true);
                returnValue = true;
            }

            // Keys other than F5 return false here and never reach base.ProcessCmdKey, so they are
            // not handled as command keys by the form.
            return returnValue;
        }

        /// <summary>
        /// Triggers instrument information reload by poll timer elapsed events.
        /// </summary>
        private void PollInstrumentQueue(object sender, EventArgs e)
        {
            //Load and bind instruments (don't show any messages - wait until next time to check connections).
            instrumentViewUserControl1.LoadAndSetData(false);
        }

        /// <summary>
        /// When the form is first shown, finally on-board client application by loading the instrument data.
        /// </summary>
        private void MainFormShown(object sender, EventArgs e)
        {
            // The timer is enabled only on this branch, so a form shown without a logon never
            // polls.
            if (LogonData.IsLoggedOn)
            {
                //Load and bind instruments - by default, show any error encountered.
                instrumentViewUserControl1.LoadAndSetData(true);

                //Activate the poll timer now that we have identification and session management
                pollTimer.Enabled = true;
            }
            else
            {
                //Application should not be here since the login dialog has been processed before instantiating main form.  Specifically,
                //if someone attempts to "escape" out of login dialog, the application terminates.  Specfically, the check for
                //LogonData.IsLoggedOn will always find the user not logged in, and hence exit.

                Application.Exit();
            }
        }

        /// <summary>
        /// Confirm leaving the application before doing so.
        /// </summary>
        private void OnApplicationClosing(object sender, FormClosingEventArgs e)
        {
            //Ask user if they want to exit the application.
            var intRsp = MessageBox.Show(Resources.ExitMessage, Resources.ExitMessage_Header,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

            //See if user selected NO or YES to exit application
            e.Cancel = (intRsp == DialogResult.No);

            // Cleanup runs only when the user confirmed with Yes; a cancelled close leaves the
            // instrument view untouched.
            if (!e.Cancel)
            {
                //Cleanup before exiting.
                instrumentViewUserControl1.Cleanup();
            }
        }
        #endregion
    }
}
