/*
 * Configuration dialog that the host drives through the plugin interfaces. The host first sets
 * Configuration with XML, which builds a ConfigDriver, and may pass the instrument and the
 * shared-instrument map. ShowConfigurationDialog rebuilds the General page from the driver's
 * ConfigManager, loads the Settings check box from ConfigCDM and shows the form modally. OnOK
 * writes the check box back and saves the General page. The host can then read the XML back
 * through Configuration.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.DDK.IC.Common;
using Mivotor.Torrerix.DDK.IC.Common.Config;

namespace Mivotor.Torrerix.DDK.IC.CDM.Config
{
    /// <summary>
    ///     Configuration dialog for the CDM driver.
    /// </summary>
    [DriverID(ConfigDriver.Id)]
    [CustomIcon(ConfigDriver.Id + ".bmp")]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public sealed class MainForm : Form, IConfigurationPlugin, IConfigurationDescriptors, IConfigurationPluginSharedInstruments
    {
        #region Construction/Destruction

        /// <summary>MainForm constructor</summary>
        public MainForm()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // The error is shown to the user and then rethrown, so the host still sees the
                // construction failure.
                MessageBox.Show(ex.Message, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                throw;
            }
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> if <see cref="IDisposable"/> should disose the managed resources; otherwise - <see langword="false"/>.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region IConfigurationPlugin Members

        /// <summary>
        ///     Configuration
        /// </summary>
        string IConfigurationPlugin.Configuration
        {
            get
            {
                // Before any configuration is set, the driver's default XML from the resources is
                // returned.
                return m_Driver == null ? ConfigDriver.DefaultXmlText : m_Driver.XmlText;
            }
            // Each assignment parses the XML into a new ConfigDriver, replacing the old one. A
            // parse error propagates to the host after ConfigDriver traces it.
            set => m_Driver = new ConfigDriver(value);
        }

        /// <summary>
        ///     ConfigurationReport
        /// </summary>
        string IConfigurationPlugin.ConfigurationReport => m_Driver.GetReportText(m_InstrumentInfo, m_SharedInstrumentsControl.InstrumentsMap);

        /// <summary>
        ///     Show the device configuration dialog box modally.
        /// </summary>
        /// <param name="configDriverExchange">
        ///     Reference to unmanaged configuration framework and device control interface through which
        ///     device configuration and parameters in the configuration file can be sent, read, and modified.
        /// </param>
        /// <returns>True if configuration changed; otherwise - false.</returns>
        bool IConfigurationPlugin.ShowConfigurationDialog(IConfigDriverExchange configDriverExchange)
        {
            // Without a prior Configuration assignment there is nothing to edit, so the dialog is
            // not shown and no change is reported.
            if (m_Driver == null)
            {
                return false;
            }

            // The cast yields null when the exchange object does not implement IConfigSendReceive,
            // and that value is handed to the General page.
            m_ConfigSendReceive = configDriverExchange as IConfigSendReceive;

            // A page left from an earlier call is unsubscribed, removed from the tab and disposed,
            // so repeated calls do not stack controls or event handlers.
            if (m_GeneralPage != null)
            {
                m_GeneralPage.PropertyChanged -= OnGeneralPropertyChanged;
                m_TabPageGeneral.Controls.Remove(m_GeneralPage);
                m_GeneralPage.Dispose();
                m_GeneralPage = null;
            }

            m_GeneralPage = new Common.Config.GeneralPageUserControl(m_Driver.ConfigManager, m_ConfigSendReceive, Text, false);
            m_TabPageGeneral.Controls.Add(m_GeneralPage);
            m_GeneralPage.Dock = DockStyle.Fill;
            m_GeneralPage.FillGeneralPage();
            // Settings
            m_CheckBoxTagsReadWriteWhileRunningInjectionsEnabledAllowUserChange.Checked = m_Driver.ConfigCDM.TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange;

            // OK is enabled only if the module was idle when the dialog opened.
            m_ButtonOK.Enabled = m_GeneralPage.IsModuleIdle;
            m_GeneralPage.PropertyChanged += OnGeneralPropertyChanged;

            // ShowDialog blocks until the form closes. Only OnOK sets DialogResult to OK, while
            // the Cancel button sets Cancel, so true is returned only after a successful save.
            ShowDialog(configDriverExchange.ParentWindow);
            return DialogResult == DialogResult.OK;
        }

        #endregion

        #region IConfigurationDescriptors Members

        /// <summary>
        ///     Chromeleon driver manager calls this function to get content of the Connect column on the Devices and Drivers
        ///     Configuration View.
        /// </summary>
        string IConfigurationDescriptors.ConnectInfo
        {
            get
            {
                string result;
                // Examples: no driver gives an empty string, simulated hardware gives the
                // Simulated resource text, and otherwise the serial number is used.
                if (m_Driver == null)
                {
                    result = string.Empty;
                }
                else if (m_Driver.IsSimulated)
                {
                    result = Properties.Resources.Simulated;
                }
                else
                {
                    result = m_Driver.SerialNumber;
                }

                // An empty result is replaced by a single space.
                if (string.IsNullOrEmpty(result))
                {
                    result = " ";
                }

                return result;
            }
        }

        /// <summary>
        ///     Chromeleon driver manager calls this function to get content of the Instrument column on the Devices and Drivers
        ///     Configuration View.
        /// </summary>
        /// <param name="instrumentId">Instrument identifier.</param>
        /// <returns>Instrument information.</returns>
        string IConfigurationDescriptors.InstrumentInfo(InstrumentID instrumentId)
        {
            // Every instrument gets an empty string.
            return string.Empty;
        }

        #endregion

        #region IConfigurationPluginSharedInstruments Members

        /// <summary>
        ///     Chromeleon driver manager calls this function to check which instruments are sharing current device.
        /// </summary>
        long IConfigurationPluginSharedInstruments.AttachedTo
        {
            get => m_SharedInstrumentsControl.InstrumentsMap;
            set
            {
                if (m_SharedInstrumentsControl.InstrumentsMap == value)
                {
                    return;
                }

                m_SharedInstrumentsControl.InstrumentsMap = value;
            }
        }

        /// <summary>
        ///     Set current instrument interface.
        /// </summary>
        IInstrumentInfo IConfigurationPluginSharedInstruments.InstrumentConfiguration
        {
            set
            {
                // The comparison is by reference, so Init runs only when a different instrument
                // object is supplied, not on every assignment.
                if (m_InstrumentInfo == value)
                {
                    return;
                }

                m_InstrumentInfo = value;
                m_SharedInstrumentsControl.Init(m_InstrumentInfo, null, 0, 2);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Bound to the Help button's Click in InitializeComponent. It picks the help topic for the
        /// selected tab, falling back to the General topic if none matches.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        private void OnHelp(object sender, EventArgs e)
        {
            HelpTopics.TopicId helpTopicId;

            if (ReferenceEquals(m_TabControl.SelectedTab, m_TabPageGeneral))
            {
                helpTopicId = HelpTopics.TopicId.CDM_General;
            }
            else if (ReferenceEquals(m_TabControl.SelectedTab, m_TabPageSettings))
            {
                helpTopicId = HelpTopics.TopicId.CDM_Settings;
            }
            else if (ReferenceEquals(m_TabControl.SelectedTab, m_TabPageSharedInstruments))
            {
                helpTopicId = HelpTopics.TopicId.CDM_SharedInstruments;
            }
            else
            {
                helpTopicId = HelpTopics.TopicId.CDM_General;
            }

            m_HelpManager.CallHelpSystem(Handle, helpTopicId);
        }

        /// <summary>
        /// Subscribed to the General page's PropertyChanged in ShowConfigurationDialog. Its body is
        /// empty, so those changes have no effect on this form.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedParameter.Local")]
        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        private void OnGeneralPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Bound to the OK button's Click. Any exception, from validation or saving, is shown and
        /// leaves DialogResult unset, so the dialog stays open. The check box value reaches
        /// ConfigCDM before SaveGeneralPage runs, so it is already written even when that save
        /// returns false.
        /// </summary>
        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        private void OnOK(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;

            try
            {
                m_SharedInstrumentsControl.ValidateData();

                // Settings
                m_Driver.ConfigCDM.TagsReadWriteWhileRunningInjectionsEnabledAllowUserChange = m_CheckBoxTagsReadWriteWhileRunningInjectionsEnabledAllowUserChange.Checked;

                if (!m_GeneralPage.SaveGeneralPage())
                {
                    return;
                }

                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Properties.Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The cursor is restored on every path, including the early return and the error
                // case.
                Cursor = Cursors.Default;
            }
        }

        #endregion

        #region Private Fields

        private readonly HelpManager m_HelpManager = new HelpManager();

        /// <summary>
        /// Null until the host assigns Configuration. ShowConfigurationDialog and ConnectInfo check
        /// for that.
        /// </summary>
        private ConfigDriver m_Driver;
        private IConfigSendReceive m_ConfigSendReceive;
        private IInstrumentInfo m_InstrumentInfo;
        private Common.Config.GeneralPageUserControl m_GeneralPage;

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Tabs are added in the order General, Shared Instruments, Settings, so General sits at
        /// index 0 and is selected first. Help and Cancel have CausesValidation off, so they still
        /// work while a control fails validation.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (MainForm));
            this.m_ButtonHelp = new System.Windows.Forms.Button();
            this.m_ButtonCancel = new System.Windows.Forms.Button();
            this.m_ButtonOK = new System.Windows.Forms.Button();
            this.m_TabControl = new System.Windows.Forms.TabControl();
            this.m_TabPageGeneral = new System.Windows.Forms.TabPage();
            this.m_TabPageSharedInstruments = new System.Windows.Forms.TabPage();
            this.m_SharedInstrumentsControl = new Mivotor.Torrerix.DDK.IC.Common.Config.SharedInstrumentsControl();
            this.m_TabPageSettings = new System.Windows.Forms.TabPage();
            this.m_CheckBoxTagsReadWriteWhileRunningInjectionsEnabledAllowUserChange = new System.Windows.Forms.CheckBox();
            this.m_TabControl.SuspendLayout();
            this.m_TabPageSharedInstruments.SuspendLayout();
            this.m_TabPageSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_ButtonHelp
            // 
            resources.ApplyResources(this.m_ButtonHelp, "m_ButtonHelp");
            this.m_ButtonHelp.CausesValidation = false;
            this.m_ButtonHelp.Name = "m_ButtonHelp";
            this.m_ButtonHelp.Click += new System.EventHandler(this.OnHelp);
            // 
            // m_ButtonCancel
            // 
            resources.ApplyResources(this.m_ButtonCancel, "m_ButtonCancel");
            this.m_ButtonCancel.CausesValidation = false;
            this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_ButtonCancel.Name = "m_ButtonCancel";
            // 
            // m_ButtonOK
            // 
            resources.ApplyResources(this.m_ButtonOK, "m_ButtonOK");
            this.m_ButtonOK.Name = "m_ButtonOK";
            this.m_ButtonOK.Click += new System.EventHandler(this.OnOK);
            // 
            // m_TabControl
            // 
            resources.ApplyResources(this.m_TabControl, "m_TabControl");
            this.m_TabControl.Controls.Add(this.m_TabPageGeneral);
            this.m_TabControl.Controls.Add(this.m_TabPageSharedInstruments);
            this.m_TabControl.Controls.Add(this.m_TabPageSettings);
            this.m_TabControl.Name = "m_TabControl";
            this.m_TabControl.SelectedIndex = 0;
            // 
            // m_TabPageGeneral
            // 
            resources.ApplyResources(this.m_TabPageGeneral, "m_TabPageGeneral");
            this.m_TabPageGeneral.Name = "m_TabPageGeneral";
            this.m_TabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // m_TabPageSharedInstruments
            // 
            this.m_TabPageSharedInstruments.Controls.Add(this.m_SharedInstrumentsControl);
            resources.ApplyResources(this.m_TabPageSharedInstruments, "m_TabPageSharedInstruments");
            this.m_TabPageSharedInstruments.Name = "m_TabPageSharedInstruments";
            this.m_TabPageSharedInstruments.UseVisualStyleBackColor = true;
            // 
            // m_SharedInstrumentsControl
            // 
            resources.ApplyResources(this.m_SharedInstrumentsControl, "m_SharedInstrumentsControl");
            this.m_SharedInstrumentsControl.Name = "m_SharedInstrumentsControl";
            // 
            // m_TabPageSettings
            // 
            this.m_TabPageSettings.Controls.Add(this.m_CheckBoxTagsReadWriteWhileRunningInjectionsEnabledAllowUserChange);
            resources.ApplyResources(this.m_TabPageSettings, "m_TabPageSettings");
            this.m_TabPageSettings.Name = "m_TabPageSettings";
            this.m_TabPageSettings.UseVisualStyleBackColor = true;
            // 
            // m_CheckBoxTagsReadWriteWhileRunningInjectionsEnabledAllowUserChange
            // 
            resources.ApplyResources(this.m_CheckBoxTagsReadWriteWhileRunningInjectionsEnabledAllowUserChange, "m_CheckBoxTagsReadWriteWhileRunningInjectionsEnabledAllowUserChange");
            this.m_CheckBoxTagsReadWriteWhileRunningInjectionsEnabledAllowUserChange.Name = "m_CheckBoxTagsReadWriteWhileRunningInjectionsEnabledAllowUserChange";
            this.m_CheckBoxTagsReadWriteWhileRunningInjectionsEnabledAllowUserChange.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            this.AcceptButton = this.m_ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_ButtonCancel;
            this.Controls.Add(this.m_TabControl);
            this.Controls.Add(this.m_ButtonHelp);
            this.Controls.Add(this.m_ButtonCancel);
            this.Controls.Add(this.m_ButtonOK);
            this.Name = "MainForm";
            this.m_TabControl.ResumeLayout(false);
            this.m_TabPageSharedInstruments.ResumeLayout(false);
            this.m_TabPageSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Private Fields

        private IContainer components;
        private Button m_ButtonHelp;
        private Button m_ButtonCancel;
        private Button m_ButtonOK;
        private TabControl m_TabControl;
        private TabPage m_TabPageSharedInstruments;
        private TabPage m_TabPageGeneral;
        private Common.Config.SharedInstrumentsControl m_SharedInstrumentsControl;
        private TabPage m_TabPageSettings;
        private CheckBox m_CheckBoxTagsReadWriteWhileRunningInjectionsEnabledAllowUserChange;

        #endregion
    }
}
