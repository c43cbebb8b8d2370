using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Brimerel.GCMS.Data.PhysicalQuantity;
using Brimerel.GCMS.ExtensionMethods;
using Brimerel.GCMS.GC;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.InstControl
{
    /// <summary>
    /// Form to control the leak check.
    /// </summary>
    public partial class LeakCheckDlg : Form
    {
        #region Fields

        /// <summary>
        /// Minimum allowed pressure setpoint.
        /// </summary>
        private static readonly Pressure MinPressureSetpoint = Pressure.FromKPA(5.0);

        /// <summary>
        /// Maximum allowed pressure setpoint.
        /// </summary>
        private static readonly Pressure MaxPressureSetpoint = Pressure.FromKPA(1000.0);

        /// <summary>
        /// Minimum allowed pressure drop (always 0).
        /// </summary>
        private static readonly Pressure MinPressureDrop = Pressure.Zero;

        /// <summary>
        /// Minimum allowed run duration.
        /// </summary>
        private static readonly TimeSpan MinDuration = TimeSpan.FromMinutes(1.0);

        /// <summary>
        /// Maximum allowed run duration.
        /// </summary>
        private static readonly TimeSpan MaxDuration = TimeSpan.FromMinutes(10.0);


        /// <summary>
        /// Interface to control the leak check.
        /// </summary>
        private readonly ILeakCheckControl m_control;

        /// <summary>
        /// Pressure units to display.
        /// </summary>
        private PressureUnits m_pressureUnits;

        /// <summary>
        /// Run start time.
        /// </summary>
        private DateTime m_startTime;

        #endregion


        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="LeakCheckDlg"/> class.
        /// </summary>
        /// <param name="control">
        /// Interface to control the leak check.
        /// </param>
        public LeakCheckDlg(ILeakCheckControl control)
        {
            InitializeComponent();

            m_control = control;

            // Explicitly set before the inlet location to update formatting when it changes.
            PressureUnits = PressureUnits.KPA;
            // Setting the index raises SelectedIndexChanged, but the handler only fetches settings
            // once the form is Visible. During construction nothing is read from the GC; OnShown
            // does the first fetch instead.
            InletLocation = InletLocation.Split;
        } 

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the pressure units to display.
        /// </summary>
        public PressureUnits PressureUnits
        {
            get
            {
                return m_pressureUnits;
            }
            set
            {
                m_pressureUnits = value;

                // Update labels.
                string units = m_pressureUnits.ToStringMsg();
                lblLeakCheckPressureUnits.Text = units;
                lblAllowedPressureDropUnits.Text = units;
                lblPressureUnits.Text = units;

                // Update formats.
                string format = PressureFormat;
                txtPressureSetpoint.Format = format;
                txtAllowedPressureDrop.Format = format;
            }
        }

        /// <summary>
        /// Gets the pressure format string for the current pressure units.
        /// </summary>
        private string PressureFormat
        {
            get
            {
                switch (PressureUnits)
                {
                    case PressureUnits.KPA:
                        return "F1";

                    case PressureUnits.BAR:
                        return "F3";

                    case PressureUnits.PSI:
                        return "F2";

                    default:
                        // An unlisted unit throws here. The property setter calls this after
                        // m_pressureUnits and the unit labels have already been assigned. The
                        // conversion methods below instead fall back to kPa.
                        throw new Exception("Unknown pressure units.");
                }
            }
        }

        /// <summary>
        /// Gets or sets the running state.
        /// </summary>
        private bool IsRunning
        {
            get
            {
                // The timer's Enabled flag is the only record of whether a run is active. With its
                // 500 ms interval it polls the run status twice a second while running.
                return timer.Enabled;
            }
            set
            {
                timer.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets the current inlet location.
        /// </summary>
        private InletLocation InletLocation
        {
            get
            {
                // The combo box's item order must match the InletLocation enum values, since the
                // index is cast directly. The combo box holds two items. If nothing is selected,
                // the index is -1 and the cast still succeeds.
                return (InletLocation)cboInlet.SelectedIndex;
            }
            set
            {
                cboInlet.SelectedIndex = (int)value;
            }
        }

        /// <summary>
        /// Gets or sets the pressure setpoint.
        /// </summary>
        private Pressure PressureSetpoint
        {
            get
            {
                return PressureFromUserValue(txtPressureSetpoint.Value);
            }
            set
            {
                txtPressureSetpoint.Value = PressureToUserValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the pressure drop threshold.
        /// </summary>
        private Pressure AllowedPressureDrop
        {
            get
            {
                return PressureFromUserValue(txtAllowedPressureDrop.Value);
            }
            set
            {
                txtAllowedPressureDrop.Value = PressureToUserValue(value);
            }
        }

        /// <summary>
        /// Gets or sets the run duration.
        /// </summary>
        private TimeSpan Duration
        {
            get
            {
                // The text box holds minutes as a double. For example, 2.5 gives 2 minutes 30
                // seconds.
                return TimeSpan.FromMinutes(txtDuration.Value);
            }
            set
            {
                txtDuration.Value = value.TotalMinutes;
            }
        }

        /// <summary>
        /// Sets the elapsed time display.
        /// </summary>
        private TimeSpan ElapsedTime
        {
            set
            {
                // Time is shown in minutes to one decimal. For example, 90 seconds shows as "1.5".
                lblElapsedTime.Text = value.TotalMinutes.ToString("F1");
            }
        }

        /// <summary>
        /// Sets the remaining time display.
        /// </summary>
        private TimeSpan RemainingTime
        {
            set
            {
                lblRemainingTime.Text = value.TotalMinutes.ToString("F1");
            }
        }

        /// <summary>
        /// Sets the pressure display.
        /// </summary>
        private Pressure? MeasuredPressure
        {
            set
            {
                // A null pressure clears the display instead of showing zero.
                lblPressureActual.Text = (value != null)
                    ? PressureToUserValue(value.Value).ToString(PressureFormat)
                    : string.Empty;
            }
        }

        /// <summary>
        /// Sets the status message display.
        /// </summary>
        private string StatusMessage
        {
            set
            {
                lblStatusMessage.Text =  value;
            }
        } 

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles the <see cref="Timer.Tick"/> event to control polling while the run is active.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            LeakCheckRunStatus status = GetRunStatus();
            // If no status is returned, this tick is skipped and the timer keeps running, so the
            // next tick tries again.
            if (status == null)
            {
                return;
            }

            // Display the run status.
            ShowRunStatus(status);

            // Complete the run when it has stopped.
            if (status.Status != LeakCheckStatus.Waiting && status.Status != LeakCheckStatus.Running)
            {
                // Any status other than Waiting or Running counts as finished. RunComplete still
                // sends a stop request and disables the timer, so no further ticks follow.
                RunComplete(status.Status);
            }
        }

        /// <summary>
        /// Handles the <see cref="ComboBox.SelectedIndexChanged"/> event for the inlet location.
        /// </summary>
        private void cboInlet_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Settings are not reloaded mid-run. Inlet selection is disabled while running in any
            // case.
            if (!IsRunning && Visible)
            {
                UpdateInfo();
            }
        }

        /// <summary>
        /// Handles the <see cref="Button.Click"/> event for the start/stop button.
        /// </summary>
        private void btnStartStop_Click(object sender, EventArgs e)
        {
            if (IsRunning)
            {
                // The stop request is sent before the status is read, so the displayed status
                // reflects the instrument after the stop.
                Stop();

                // Display the status at the time of the stop.
                LeakCheckRunStatus status = GetRunStatus();
                if (status != null)
                {
                    ShowRunStatus(status);
                }

                MessageBox.Show(this,
                                Resources.LeakCheck_Aborted,
                                Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
            }
            else
            {
                ClearRunStatus();
                Start();
            }
        }

        /// <summary>
        /// Handles the <see cref="TextBox.Validated"/> event to clear the error provider.
        /// </summary>
        private void txtBox_Validated(object sender, EventArgs e)
        {
            // This is shared by several boxes; any sender that is not a TextBox is ignored.
            TextBox txtBox = sender as TextBox;
            if (txtBox != null)
            {
                errorProvider.SetError(txtBox, string.Empty);
            }
        }

        /// <summary>
        /// Handles the <see cref="TextBox.Validated"/> event for the pressure setpoint.
        /// </summary>
        private void txtPressureSetpoint_Validated(object sender, EventArgs e)
        {
            // This box's Validated event is wired here rather than to txtBox_Validated, so the
            // error has to be cleared here as well.
            errorProvider.SetError(txtPressureSetpoint, string.Empty);
            // The comparison is done in kPa, so it holds whatever units are displayed. Clamping
            // keeps the drop no greater than the setpoint, which is the same upper limit the
            // drop's own validation enforces.
            if (AllowedPressureDrop.KPA > PressureSetpoint.KPA)
            {
                AllowedPressureDrop = PressureSetpoint;
            }
        }

        /// <summary>
        /// Handles the <see cref="TextBox.Validating"/> event for the pressure setpoint.
        /// </summary>
        private void txtPressureSetpoint_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidatePressure(PressureSetpoint,
                                  MinPressureSetpoint,
                                  MaxPressureSetpoint,
                                  txtPressureSetpoint,
                                  Resources.ValidateError_PressureSetpoint))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the <see cref="TextBox.Validating"/> event for the allowed pressure drop.
        /// </summary>
        private void txtAllowedPressureDrop_Validating(object sender, CancelEventArgs e)
        {
            // The upper limit is the current setpoint rather than a fixed constant. Lowering the
            // setpoint therefore narrows the range allowed for the drop.
            if (!ValidatePressure(AllowedPressureDrop,
                                  MinPressureDrop,
                                  PressureSetpoint,
                                  txtAllowedPressureDrop,
                                  Resources.ValidateError_AllowedPressureDrop))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Handles the <see cref="TextBox.Validating"/> event for the duration.
        /// </summary>
        private void txtDuration_Validating(object sender, CancelEventArgs e)
        {
            if (!ValidateValue(Duration.TotalMinutes,
                               MinDuration.TotalMinutes,
                               MaxDuration.TotalMinutes,
                               txtDuration,
                               Resources.ValidateError_LeakCheckDuration))
            {
                e.Cancel = true;
            }
        } 

        #endregion

        #region Method overrides

        /// <summary>
        /// Raises the <see cref="Form.Shown"/> event.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            // This is the first fetch of settings. It is done here because the selection handler
            // skips fetching until the form is visible.
            UpdateInfo();

            base.OnShown(e);
        }

        /// <summary>
        /// Raises the <see cref="Form.Closing"/> event.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Warn if stopping during a run.
            if (IsRunning)
            {
                // Only a Yes answer lets the close go ahead. Any other answer cancels it and keeps
                // the run and its polling going.
                if (MessageBox.Show(this,
                                    Resources.LeakCheck_WarnStop,
                                    Text,
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }

                Stop();
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Raises the <see cref="Form.HelpRequested"/> event.
        /// </summary>
        protected override void OnHelpButtonClicked(CancelEventArgs e)
        {
            // Raise HelpRequested and report whether it was handled.
            // Must be done in OnHelpButtonClicked as the help button causes HelpRequested to be raised with Handled always set to false.
            HelpEventArgs args = new HelpEventArgs(Point.Empty);

            OnHelpRequested(args);
            // The help button would otherwise raise HelpRequested with Handled fixed at false.
            // Passing Handled back through e.Cancel stops the default help behaviour once a
            // handler has dealt with the request.
            e.Cancel = args.Handled;
        }

        #endregion

        #region Miscellaneous Methods


        /// <summary>
        /// Converts a value in the current <see cref="PressureUnits"/> to a <see cref="Pressure"/>.
        /// </summary>
        /// <param name="value">Value in the current <see cref="PressureUnits"/>.</param>
        /// <returns>Pressure value.</returns>
        private Pressure PressureFromUserValue(double value)
        {
            switch (m_pressureUnits)
            {
                // Unlisted units are read as kPa, matching PressureToUserValue, so converting a
                // value to user units and back returns the same value.
                case PressureUnits.KPA:
                    return Pressure.FromKPA(value);

                case PressureUnits.BAR:
                    return Pressure.FromBar(value);

                case PressureUnits.PSI:
                    return Pressure.FromPSI(value);

                default:
                    return Pressure.FromKPA(value);
            }
        }

        /// <summary>
        /// Converts a <see cref="Pressure"/> to a value in the current <see cref="PressureUnits"/>.
        /// </summary>
        /// <param name="pressure">Pressure value.</param>
        /// <returns>Value in the current <see cref="PressureUnits"/>.</returns>
        private double PressureToUserValue(Pressure pressure)
        {
            switch (m_pressureUnits)
            {
                case PressureUnits.KPA:
                    return pressure.KPA;

                case PressureUnits.BAR:
                    return pressure.Bar;

                case PressureUnits.PSI:
                    return pressure.PSI;

                default:
                    return pressure.KPA;
            }
        }

        /// <summary>
        /// Validates a numerical value, setting the <see cref="ErrorProvider"/> if invalid.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="min">Minimum allowed value.</param>
        /// <param name="max">Maximum allowed value.</param>
        /// <param name="txtBox"><see cref="TextBox"/> associated with the value.</param>
        /// <param name="msg">Error message.</param>
        /// <returns>
        /// <c>true</c> if the value is valid,
        /// <c>false</c> otherwise.
        /// </returns>
        private bool ValidateValue(double value,
                                   double min,
                                   double max,
                                   TextBox txtBox,
                                   string msg)
        {
            // Both bounds are inclusive. A NaN value fails both comparisons and is reported as out
            // of range.
            if (value >= min && value <= max)
            {
                return true;
            }

            // The message takes {0} as the minimum and {1} as the maximum, formatted as given.
            errorProvider.SetError(txtBox, string.Format(msg, min, max));

            return false;
        }

        /// <summary>
        /// Validates a pressure value, setting the <see cref="ErrorProvider"/> if invalid.
        /// </summary>
        /// <param name="value">Value.</param>
        /// <param name="min">Minimum allowed value.</param>
        /// <param name="max">Maximum allowed value.</param>
        /// <param name="txtBox"><see cref="TextBox"/> associated with the value.</param>
        /// <param name="msg">Error message.</param>
        /// <returns>
        /// <c>true</c> if the value is valid,
        /// <c>false</c> otherwise.
        /// </returns>
        private bool ValidatePressure(Pressure value,
                                      Pressure min,
                                      Pressure max,
                                      TextBox txtBox,
                                      string msg)
        {
            if (value.KPA >= min.KPA && value.KPA <= max.KPA)
            {
                return true;
            }

            // Display the values in the current units.
            msg = msg.Replace("F?", PressureFormat);
            string unitsText = m_pressureUnits.ToStringMsg();
            // Arguments to the message are {0} minimum, {1} maximum and {2} unit text, all in the
            // displayed units. For example, the setpoint range 5 to 1000 kPa shows as 0.050 to
            // 10.000 in bar.
            errorProvider.SetError(txtBox,
                                   string.Format(msg, PressureToUserValue(min), PressureToUserValue(max), unitsText));

            return false;
        }

        /// <summary>
        /// Sets the control state based on the <see cref="IsRunning"/> value.
        /// </summary>
        private void SetControls()
        {
            bool running = IsRunning;

            // Parameters are locked while running, so the values shown always match those sent at
            // start.
            btnStartStop.Text = (running) ? Resources.LeakCheck_Stop : Resources.LeakCheck_Start;
            cboInlet.Enabled = !running;
            txtPressureSetpoint.Enabled = !running;
            txtAllowedPressureDrop.Enabled = !running;
            txtDuration.Enabled = !running;
        }

        /// <summary>
        /// Gets the localized status message for a <see cref="LeakCheckStatus"/> value.
        /// </summary>
        /// <param name="status">Status value.</param>
        /// <returns>Status message.</returns>
        private string GetStatusMessage(LeakCheckStatus status)
        {
            string stmsg;

            switch (status)
            {
                case LeakCheckStatus.Idle:
                    stmsg = Resources.LeakCheck_Idle;
                    break;

                case LeakCheckStatus.Waiting:
                    stmsg = Resources.LeakCheck_Waiting;
                    break;

                case LeakCheckStatus.Running:
                    stmsg = Resources.LeakCheck_Running;
                    break;

                case LeakCheckStatus.Success:
                    stmsg = Resources.LeakCheck_Success;
                    break;

                case LeakCheckStatus.Stopped:
                    stmsg = Resources.LeakCheck_Stopped;
                    break;

                case LeakCheckStatus.CannotStart:
                    stmsg = Resources.LeakCheck_CannotStart;
                    break;

                case LeakCheckStatus.PressureNotReached:
                    stmsg = Resources.LeakCheck_PressureNotReached;
                    break;

                case LeakCheckStatus.LeakDetected:
                    stmsg = Resources.LeakCheck_LeakDetected;
                    break;

                default:
                    // An unlisted status is shown by its numeric value so it can still be
                    // identified.
                    stmsg = string.Format(Resources.LeakCheck_UnknownStatus, (int)status);
                    break;
            }

            return stmsg;
        }

        /// <summary>
        /// Starts a run.
        /// </summary>
        private void Start()
        {
            // Gather the parameters.
            InletLocation inletLocation = InletLocation;
            LeakCheckParams @params = new LeakCheckParams
                                          {
                                              PressureSetpoint = PressureSetpoint,
                                              PressureAllowedDrop = AllowedPressureDrop,
                                              Duration = Duration
                                          };

            // Send the parameters and query the start.
            if (!m_control.SendLeakCheckParams(inletLocation, @params) ||
                !m_control.StartLeakCheck(inletLocation))
            {
                // On failure the timer stays off and the inputs stay editable, so the user can
                // change settings and retry.
                MessageBox.Show(this,
                                Resources.Error_LeakCheckStart,
                                Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return;
            }

            // Store the start time and start running.
            m_startTime = DateTime.Now;
            // The start time is stored before the timer is enabled, so elapsed time on the first
            // tick is about 500 ms.
            IsRunning = true;
            SetControls();
        }

        /// <summary>
        /// Stops a run.
        /// </summary>
        private void Stop()
        {
            if (!m_control.StopLeakCheck(InletLocation))
            {
                MessageBox.Show(this,
                                Resources.Error_LeakCheckQueryStop,
                                Text,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
            }

            // Local running state is cleared even when the stop request fails, so polling ends
            // either way.
            IsRunning = false;
            SetControls();
        }

        /// <summary>
        /// Handles completion of a run.
        /// </summary>
        /// <param name="status">Final status.</param>
        private void RunComplete(LeakCheckStatus status)
        {
            Stop();

            string stmsg = GetStatusMessage(status);
            // Only Success gets the information icon; stopped and failed runs get a warning.
            MessageBoxIcon icon = (status == LeakCheckStatus.Success)
                                      ? MessageBoxIcon.Information
                                      : MessageBoxIcon.Warning;

            MessageBox.Show(this,
                            stmsg,
                            Text,
                            MessageBoxButtons.OK,
                            icon);
        }

        /// <summary>
        /// Updates the control based on settings fetched from the GC.
        /// </summary>
        private void UpdateInfo()
        {
            // Fetch the values from the GC.
            InletLocation inletLocation = InletLocation;
            LeakCheckParams @params = m_control.GetLeakCheckParams(inletLocation);
            if (@params == null)
            {
                // If the GC returns no parameters, the displayed values are left unchanged.
                return;
            }

            // Update the displays.
            PressureSetpoint = @params.PressureSetpoint;
            AllowedPressureDrop = @params.PressureAllowedDrop;
            Duration = @params.Duration;
        }

        /// <summary>
        /// Fetches the current <see cref="LeakCheckRunStatus"/>.
        /// </summary>
        /// <returns><see cref="LeakCheckRunStatus"/>.</returns>
        private LeakCheckRunStatus GetRunStatus()
        {
            InletLocation inletLocation = InletLocation;
            LeakCheckRunStatus status = m_control.GetLeakCheckRunStatus(inletLocation);

            return status;
        }

        /// <summary>
        /// Clears the run status displays.
        /// </summary>
        private void ClearRunStatus()
        {
            ElapsedTime = TimeSpan.Zero;
            // Before the first poll, remaining time shows the full set duration.
            RemainingTime = Duration;
            MeasuredPressure = null;
            StatusMessage = string.Empty;
        }

        /// <summary>
        /// Sets the run status displays.
        /// </summary>
        /// <param name="status"><see cref="LeakCheckRunStatus"/>.</param>
        private void ShowRunStatus(LeakCheckRunStatus status)
        {
            if (status == null)
            {
                return;
            }

            // Update the displays.
            ElapsedTime = DateTime.Now - m_startTime;
            RemainingTime = status.RemainingTime;
            MeasuredPressure = status.MeasuredPressure;
            StatusMessage = GetStatusMessage(status.Status);
        } 

        #endregion
    }
}
