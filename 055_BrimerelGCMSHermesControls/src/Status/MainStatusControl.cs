using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Status
{
    /// <summary>
    /// Use to display the Hermes main status and related functions.
    /// </summary>
    public partial class MainStatusControl : UserControl, IStatusControl
    {
        private const string TimeFormat = "F2";

        private HermesConfig m_config;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainStatusControl"/> class.
        /// </summary>
        public MainStatusControl()
        {
            InitializeComponent();
            
            // Set up button ID tags - used in generic button click handler
            btnStart.Tag = ButtonID.Start;
            btnStop.Tag = ButtonID.Stop;
            btnDiagnostics.Tag = ButtonID.Diagnostics;
            btnLeakCheck.Tag = ButtonID.LeakCheck;
            btnMaintenance.Tag = ButtonID.Maintenance;
            btnColumnSetup.Tag = ButtonID.ColumnSetup;
            btnZeroTCDFront.Tag = ButtonID.ZeroTCDFront;
            btnZeroTCDBack.Tag = ButtonID.ZeroTCDBack;
            btnZeroTCDAuxRight.Tag = ButtonID.ZeroTCDAuxRight;
            btnZeroTCDAuxLeft.Tag = ButtonID.ZeroTCDAuxLeft;
        }

        /// <summary>
        /// Generic event for button click
        /// </summary>
        [System.ComponentModel.Category(@"Action")]
        public event EventHandler<ButtonIDEventArgs> ButtonClicked;

        private void Button_Click(object sender, EventArgs e)
        {
            ButtonID id;
            try
            {
                // A sender that is not a Button, or whose Tag is not a ButtonID, is ignored and no
                // event is raised.
                id = (ButtonID)((Button)sender).Tag;
            }
            catch (Exception)
            {
                return;
            }

            OnButtonClicked(id);
        }


        /// <summary>
        /// Raises the <see cref="ButtonClicked"/> event.
        /// </summary>
        /// <param name="id">The button's ID.</param>
        protected void OnButtonClicked(ButtonID id)
        {
            // With no subscribers a click does nothing.
            if (ButtonClicked != null)
            {
                ButtonClicked(this, new ButtonIDEventArgs(id));
            }
        }

        #region Private Methods

        private bool IsTCD(Location location)
        {
            // The Location value is used as an index into the configured detector array, so its
            // enum values must match the array order.
            return m_config.Detector[(int)location].DetectorType == DetectorType.TCD;
        }

        private bool IsDetectorOn(HermesStatus status, Location location)
        {
            // This indexes Detectors with the same Location value as the config, so the status and
            // config arrays must share one ordering.
            return status.Detectors[(int)location].State == DetectorState.On;
        }

        private void SetWaitText(string str)
        {
            lblWaitLabel.Visible = !string.IsNullOrEmpty(str);
            lblWaitStatus.Text = str;
            toolTip.SetToolTip(lblWaitStatus, str);
        }

        private void SetWaitText(IList<string> list)
        {
            // The label joins waits with the culture list separator and a space, for example "A,
            // B". The tooltip puts one wait on each line, so the full list stays readable when the
            // label is cut off with an ellipsis.
            var text = string.Join(CultureInfo.CurrentUICulture.TextInfo.ListSeparator + @" ", list.ToArray());
            var tooltipText = string.Join(Environment.NewLine, list.ToArray());
            // With an empty list the joined text is empty, which hides the "waiting for" caption.
            lblWaitLabel.Visible = !string.IsNullOrEmpty(text);
            lblWaitStatus.Text = text;
            toolTip.SetToolTip(lblWaitStatus, tooltipText);
        }

        private void SetButtons(HermesStatus status)
        {
            var isConnected = status != null && status.IsConnected;
            // A null or disconnected status counts as NotReady, so every state flag below is false
            // and only the connection decides the first three buttons.
            var mainStatus = isConnected ? status.MainStatus : GCMainStatus.NotReady;
            var idle = isConnected && mainStatus == GCMainStatus.Ready;
            var standby = isConnected && mainStatus == GCMainStatus.Standby;
            var maintenance = isConnected && mainStatus == GCMainStatus.Maintenance;
            var error = isConnected && mainStatus == GCMainStatus.Error;

            btnStart.Enabled = isConnected;
            btnStop.Enabled = isConnected;
            btnDiagnostics.Enabled = isConnected;
            // Leak check and column setup share a rule: ready, standby or error. Maintenance drops
            // ready and adds the maintenance state, so that state can still be entered and left.
            btnLeakCheck.Enabled = idle || standby || error;
            btnMaintenance.Enabled = standby || error || maintenance;
            btnColumnSetup.Enabled = idle || standby || error;
            // A zero button is enabled only in standby with a TCD fitted at that location and
            // switched on. With a null status, standby is false, so the && stops before
            // IsDetectorOn reads the status.
            btnZeroTCDFront.Enabled = standby && IsTCD(GC.Location.Front) && IsDetectorOn(status, GC.Location.Front);
            btnZeroTCDBack.Enabled = standby && IsTCD(GC.Location.Back) && IsDetectorOn(status, GC.Location.Back);
            btnZeroTCDAuxRight.Enabled = standby && IsTCD(GC.Location.AuxRight) && IsDetectorOn(status, GC.Location.AuxRight);
            btnZeroTCDAuxLeft.Enabled = standby && IsTCD(GC.Location.AuxLeft) && IsDetectorOn(status, GC.Location.AuxLeft);
        }

        #endregion

        /// <summary>
        /// Sets the configuration, which is used to show/hide most TCD buttons.
        /// </summary>
        /// <param name="config">The config.</param>
        public void SetConfig(HermesConfig config)
        {
            // SetButtons and UpdateStatus call IsTCD, which reads m_config, so this must run
            // before the first status update or those calls fail on a null config.
            m_config = config;

            var frontIsTcd = IsTCD(GC.Location.Front);
            var backIsTcd = IsTCD(GC.Location.Back);
            var auxRightIsTcd = IsTCD(GC.Location.AuxRight);
            var auxLeftIsTcd = IsTCD(GC.Location.AuxLeft);
            btnZeroTCDFront.Visible = frontIsTcd;
            btnZeroTCDBack.Visible = backIsTcd;
            btnZeroTCDAuxRight.Visible = auxRightIsTcd;
            btnZeroTCDAuxLeft.Visible = auxLeftIsTcd;

            // if neither front nor back is tcd but an aux is, aux detectors need to be moved to primary
            if (!frontIsTcd && !backIsTcd && (auxRightIsTcd | auxLeftIsTcd))
            {
                btnZeroTCDAuxRight.Location = btnZeroTCDFront.Location;
                btnZeroTCDAuxLeft.Location = btnZeroTCDBack.Location;
            }
        }

        /// <summary>
        /// Clears the status.
        /// </summary>
        /// <param name="serverFailed"><c>true</c> if server failed</param>
        public void ClearStatus(bool serverFailed)
        {
            lblMainStatus.Text = serverFailed
                                     ? Resources.Status_ServerFailed
                                     : Resources.Status_NotConnected;
            SetWaitText(string.Empty);
            lblElapsedTime.Text = Resources.StatusValue_ValueNotAvailable;
            lblRemainingTime.Text = Resources.StatusValue_ValueNotAvailable;
            SetButtons(null);
        }

        /// <summary>
        /// Update the instrument status
        /// </summary>
        /// <param name="status">The current Hermes status.</param>
        public void UpdateStatus(HermesStatus status)
        {
            SetButtons(status);
            // SetButtons runs before this check, so a disconnected status disables the buttons
            // again inside ClearStatus. The config mismatch text is written after ClearStatus,
            // because ClearStatus clears the wait text.
            if (!status.IsConnected)
            {
                ClearStatus(false);
                if (status.IsConfigMismatch)
                {
                    // lblWaitLabel stays hidden here, because ClearStatus set it from an empty
                    // string.
                    lblWaitStatus.Text = Resources.Status_ConfigMismatch;
                    toolTip.SetToolTip(lblWaitStatus, Resources.Status_ConfigMismatch);
                }
                return;
            }

            // Any state not matched below clears the wait text, so a wait list from an earlier
            // Ready state does not linger.
            lblMainStatus.Text = status.MainStatus.ToStringMsg();

            switch (status.MainStatus)
            {
                case GCMainStatus.Ready:
                    var waitStatus = new List<string>();
                    if (status.WaitStatus != null)
                    {
                        foreach (var wait in status.WaitStatus)
                        {
                            waitStatus.Add(wait.ToStringMsg());
                        }
                    }
                    SetWaitText(waitStatus);
                    break;
            case GCMainStatus.Standby:
                SetWaitText(Resources.WaitStatus_PrepRunKey);
                break;
            default:
                SetWaitText(string.Empty);
                break;
        }

            // Times show as minutes with two decimals: 90 seconds gives 1.50, formatted in the
            // current culture.
            lblElapsedTime.Text = status.ElapsedTime.TotalMinutes.ToString(TimeFormat);
            lblRemainingTime.Text = status.RemainingTime.TotalMinutes.ToString(TimeFormat);
        }

        /// <summary>
        /// The button ID
        /// </summary>
        public enum ButtonID
        {
            /// <summary>
            /// Start button
            /// </summary>
            Start,

            /// <summary>
            /// Stop button
            /// </summary>
            Stop,

            /// <summary>
            /// Diagnostics button
            /// </summary>
            Diagnostics,

            /// <summary>
            /// Leak Check button
            /// </summary>
            LeakCheck,

            /// <summary>
            /// Maintenance button
            /// </summary>
            Maintenance,

            /// <summary>
            /// Column Setup button
            /// </summary>
            ColumnSetup,

            /// <summary>
            /// Zero TCD Front button
            /// </summary>
            ZeroTCDFront,

            /// <summary>
            /// Zero TCD Back button
            /// </summary>
            ZeroTCDBack,
            /// <summary>
            /// Zero TCD Aux Left button
            /// </summary>
            ZeroTCDAuxLeft,

            /// <summary>
            /// Zero TCD Aux Right button
            /// </summary>
            ZeroTCDAuxRight,
        }

        /// <summary>
        /// Generic event args for button clicked events
        /// </summary>
        public class ButtonIDEventArgs : EventArgs
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="ButtonIDEventArgs"/> class.
            /// </summary>
            /// <param name="id">The button ID.</param>
            public ButtonIDEventArgs(ButtonID id)
            {
                ButtonID = id;
            }

            /// <summary>
            /// Gets the button ID.
            /// </summary>
            public ButtonID ButtonID { get; private set; }
        }
    }
}
