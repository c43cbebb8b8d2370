/*
 * Dialog for editing a TCP port and a timeout in whole seconds, exposed as typed properties that
 * read and write two integer text boxes. Each box checks its range when it validates, marks the
 * field through the error provider and cancels so focus stays until the value is fixed; the Cancel
 * button does not cause validation, so it can close the dialog with bad input.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Brimerel.GCMS.Hermes.Common;
using Brimerel.GCMS.Hermes.Controls.Properties;

namespace Brimerel.GCMS.Hermes.Controls.Config
{
    /// <summary>
    /// Dialog for changing TCP/IP server access settings
    /// </summary>
    public partial class NetworkSettingsDlg : Form
    {
        #region Construction

        /// <summary>
        /// Create an instance of the NetworkSettingsDlg dialog
        /// </summary>
        public NetworkSettingsDlg()
        {
            InitializeComponent();
        }

        #endregion
        #region Constants

        /// <summary> Smallest allowed port value </summary>
        private const int MinPort = 50;
        /// <summary> Largest allowed port value </summary>
        private const int MaxPort = 65535;

        #endregion
        #region Properties

        /// <summary>
        /// Gets/sets the TCP port number
        /// </summary>
        public int Port
        {
            get { return txtPort.Value; }
            set { txtPort.Value = value; }
        }

        /// <summary>
        /// Gets/sets the TCP Timeout value
        /// </summary>
        public TimeSpan Timeout
        {
            get { return TimeSpan.FromSeconds(txtTimeout.Value); }
            // Convert.ToInt32 rounds to the nearest whole second with halves going to even, so 2.5
            // s is stored as 2 and 3.5 s as 4.
            set { txtTimeout.Value = Convert.ToInt32(value.TotalSeconds); }
        }
        #endregion
        #region Event handlers

        private void txtPort_Validating(object sender, CancelEventArgs e)
        {
            int port = txtPort.Value;
            string error = string.Empty;

            // Both bounds are inclusive: 50 and 65535 pass, 49 fails.
            if (port < MinPort || port > MaxPort)
            {
                error = string.Format(Resources.Error_TCPPort, MinPort, MaxPort);
                e.Cancel = true;
            }

            // An empty string clears an earlier error mark once the value is valid again.
            errorProvider.SetError(txtPort, error);
        }

        private void txtTimeout_Validating(object sender, CancelEventArgs e)
        {
            // Read through the Timeout property so the check is made in TimeSpan against the
            // HermesConfig limits, while the message shows those limits in seconds.
            TimeSpan timeout = this.Timeout;
            string error = string.Empty;

            if (timeout < HermesConfig.MinTCPTimeout || timeout > HermesConfig.MaxTCPTimeout)
            {
                error = string.Format(Resources.Error_TCPTimeout,
                    HermesConfig.MinTCPTimeout.TotalSeconds, HermesConfig.MaxTCPTimeout.TotalSeconds);
                e.Cancel = true;
            }

            errorProvider.SetError(txtTimeout, error);
        }
        #endregion
    }
}
