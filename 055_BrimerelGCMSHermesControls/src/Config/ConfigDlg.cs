/*
 * Hosts a ConfigControl in a fixed dialog with OK, Cancel and an optional Get button. SetConfig
 * and GetConfig pass HermesConfig objects through to the control, and the Get button raises
 * GetConfigClicked for the owner to handle.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brimerel.GCMS.Hermes.Controls.Config
{
    public partial class ConfigDlg : Form
    {
        private bool m_allowGetConfig;

        public ConfigDlg()
        {
            InitializeComponent();
            this.AllowGetConfiguration = true;
        }

        public bool AllowGetConfiguration
        {
            get
            {
                return m_allowGetConfig;
            }
            set
            {
                // The flag and the button's visibility are set together, and btnGet_Click checks
                // the flag before raising the event.
                m_allowGetConfig = btnGet.Visible = value;
            }
        }

        public ConfigControl.Page ActivePage
        {
            get { return ctrlConfig.ActivePage; }
        }

        public event EventHandler GetConfigClicked;

        private void btnGet_Click(object sender, EventArgs e)
        {
            if (this.AllowGetConfiguration)
            {
                this.OnGetConfigClicked();
            }
        }

        public void SetConfig(HermesConfig config)
        {
            ctrlConfig.SetConfig(config);
        }

        public HermesConfig GetConfig()
        {
            // Starts from a new HermesConfig, so any field the control does not write keeps its
            // default.
            HermesConfig config = new HermesConfig();
            ctrlConfig.GetConfig(config);
            return config;
        }

        protected override void OnHelpButtonClicked(CancelEventArgs e)
        {
            HelpEventArgs help = new HelpEventArgs(System.Drawing.Point.Empty);
            this.OnHelpRequested(help);
            // If a HelpRequested handler marks the request handled, the default help-button
            // behaviour is cancelled.
            e.Cancel = help.Handled;
        }

        protected void OnGetConfigClicked()
        {
            if (GetConfigClicked != null)
            {
                GetConfigClicked(this, new EventArgs());
            }
        }
    }
}
