/*
 * Edits one extraction module's settings, held in an XML configuration document, through a modal
 * two-tab form, and in live mode talks to the driver over a string command channel. The host sets
 * Configuration first and then calls ShowConfigurationDialog, which fills both pages from the XML,
 * asks the driver whether the module is idle and shows the form. OK writes the controls back into
 * the same ConfigXml, so the Configuration getter then returns the edited text. Live mode gets the
 * module USB addresses, then a serial number and firmware version per address, and keeps them in
 * three parallel lists that the serial combo selection indexes. Simulation mode stores the Demo
 * serial, the default firmware version and a random address.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Mivotor.Torrerix.ASE350Common;
using Mivotor.Torrerix.DDK;
using static Mivotor.Torrerix.DDK.HelpTopics;
#endregion Using directives

namespace Mivotor.Torrerix.ASE350Config {
    /// <summary>
    /// Plugin form that the host both shows as a dialog and queries for a text report and
    /// connection descriptors of the stored configuration.
    /// </summary>
    [DriverID("Mivotor.ASE350")]
    [CustomIcon("ASE350.bmp")]
    /// <summary>
    /// Summary description for ASE350Config
    /// </summary>
    public class ASE350Config : System.Windows.Forms.Form, IConfigurationPlugin, IConfigurationDescriptors {
        /// <summary>
        /// Used both as the tab pages' Name and as switch labels in GetCurrentHelpTopic, so
        /// renaming a page must keep these in step.
        /// </summary>
        internal const string GeneralTabPage = "m_TabPageGeneral";
        internal const string OptionTabPage = "m_TabPageOptions";

        /// <summary>
        /// A match means the name is invalid: it starts with a digit or contains any character
        /// outside letters, digits and underscore. For example "1Pump" and "A-B" match and are
        /// rejected, while "Pump_1" does not match and passes.
        /// </summary>
        private const string m_ValidatedCharPattern = @"^\d|[^a-zA-Z0-9_]";
        /// <summary>
        /// Inclusive upper bound on device name length; a 33-character name is rejected, and so is
        /// an empty one.
        /// </summary>
        private static readonly int m_MaxDeviceNameLength = 32;

        private HelpManager m_HelpManager = new HelpManager();

        /// <summary>
        /// Address of the module the dialog works on; it is sent with the live-mode lookup and to
        /// the download form, and saved on OK.
        /// </summary>
        private string m_USBAddress;
        private string m_SerialNumber;
        /// <summary>
        /// These three lists are filled together by UpdateModuleSerialNumbersFirmwareVersions; an
        /// index into one is meant to name the same module in the others.
        /// </summary>
        private List<string> m_USBAddressList = new List<string>();
        private List<string> m_SerialNumberList = new List<string>();
        private List<string> m_FirmwareVersionList = new List<string>();

        private IConfigSendReceive m_SendReceive;
        private ConfigXml m_ConfigXml;
        /// <summary>
        /// List index of the module last shown, compared in the combo handler so that unchanged
        /// selections do not reload firmware and address.
        /// </summary>
        private int m_CurrentSelectedModuleIndex;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button m_ButtonOK;
        private System.Windows.Forms.Button m_ButtonCancel;
        private System.Windows.Forms.Button m_ButtonHelp;
        private System.Windows.Forms.TabPage m_TabPageGeneral;
        private System.Windows.Forms.TextBox m_TextBoxDeviceName;
        private System.Windows.Forms.GroupBox m_GroupBoxMode;
        private System.Windows.Forms.Button m_ButtonDownload;
        private System.Windows.Forms.TextBox m_TextBoxFirmwareVersion;
        private System.Windows.Forms.Label m_LabelFirmwareVersion;
        private System.Windows.Forms.Label m_LabelModuleSerialNumber;
        private System.Windows.Forms.RadioButton m_RadioButtonSimulation;
        private System.Windows.Forms.RadioButton m_RadioButtonLive;
        private System.Windows.Forms.Label m_LabelDeviceName;
        private System.Windows.Forms.TabControl m_TabControlConfig;
        private System.Windows.Forms.ComboBox m_ComboBoxSerialNumber;
        private System.Windows.Forms.TabPage m_TabPageOptions;
        private System.Windows.Forms.Label m_LabelPressureUnit;
        private System.Windows.Forms.ComboBox m_ComboBoxPressureUnit;
        private System.Windows.Forms.CheckBox m_CheckBoxTrayInsert;
        private System.Windows.Forms.GroupBox m_GroupBoxSolventType;
        private System.Windows.Forms.TextBox m_TextBoxSolventTypeA;
        private System.Windows.Forms.Label m_LabelA;
        private System.Windows.Forms.TextBox m_TextBoxSolventTypeC;
        private System.Windows.Forms.Label m_LableC;
        private System.Windows.Forms.TextBox m_TextBoxSolventTypeB;
        private System.Windows.Forms.Label m_LabelB;
        /// <summary>
        /// Marks the device name box while its text fails validation.
        /// </summary>
        private System.Windows.Forms.ErrorProvider m_DeviceNameErrorProvider;
        #region Constructor

        public ASE350Config() {
            InitializeComponent();
        }

        #endregion Constructor

        #region IConfigurationPlugin interface

        /// <summary>Property for retrieving the configuration file</summary>
        string IConfigurationPlugin.Configuration {
            get {
                // Serializes the current in-memory document, including any edits saved by OK.
                return m_ConfigXml.ConfigString;
            }
            set {
                // Replaces the whole working document; this must run before
                // ShowConfigurationDialog or the report, which all read m_ConfigXml.
                m_ConfigXml = new ConfigXml(XDocument.Parse(value));
            }
        }

        string IConfigurationPlugin.ConfigurationReport {
            get {
                // Each lookup passes a default that is used when the node is absent, so the report
                // lists every field even for a sparse configuration.
                string deviceName = m_ConfigXml.GetNodeValue(Node.Config, Node.Name, Define.Extractor);
                string serialNumber = m_ConfigXml.GetNodeValue(Node.AutosamplerFamily, Node.SerialNumber, Define.Demo);
                string usbAddress = m_ConfigXml.GetNodeValue(Node.AutosamplerFamily, Node.USBAddress, string.Empty);
                string simulationMode = m_ConfigXml.GetNodeValue(Node.SimulationMode, Define.False);
                string firmwareVersion = m_ConfigXml.GetNodeValue(Node.SystemInformation, Node.FirmwareVersion, Define.DefaultFirmwareVersion);
                string pressureUnit = m_ConfigXml.GetNodeValue(Node.Option, Node.Name, Define.Psi);
                string vialTrayInsert = m_ConfigXml.GetNodeValue(Node.VialTrayInsert, Define.False);
                string solventTypeA = m_ConfigXml.GetNodeValue(Node.SolventA, string.Empty);
                string solventTypeB = m_ConfigXml.GetNodeValue(Node.SolventB, string.Empty);
                string solventTypeC = m_ConfigXml.GetNodeValue(Node.SolventC, string.Empty);

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("\t" + Properties.Resources.ASE350Module + "\r\n");
                sb.AppendLine("\t\t" + Properties.Resources.DeviceName + "\t" + deviceName + "\r\n");
                sb.AppendLine("\t\t\t" + Properties.Resources.SerialNumber + "\t" + serialNumber + "\r\n");
                sb.AppendLine("\t\t\t" + Properties.Resources.USBAddress + "\t" + usbAddress + "\r\n");
                sb.AppendLine("\t\t\t" + Properties.Resources.SimulationMode + "\t" + simulationMode + "\r\n");
                sb.AppendLine("\t\t\t" + Properties.Resources.FirmwareVersion + "\t" + firmwareVersion + "\r\n");
                sb.AppendLine("\t\t\t" + Properties.Resources.PressureUnit + "\t" + pressureUnit + "\r\n");
                sb.AppendLine("\t\t\t" + Properties.Resources.VialTrayInsert + "\t" + vialTrayInsert + "\r\n");
                sb.AppendLine("\t\t\t" + Properties.Resources.SolventTypeA + "\t" + solventTypeA + "\r\n");
                sb.AppendLine("\t\t\t" + Properties.Resources.SolventTypeB + "\t" + solventTypeB + "\r\n");
                sb.AppendLine("\t\t\t" + Properties.Resources.SolventTypeC + "\t" + solventTypeC + "\r\n");
                return sb.ToString();
            }
        }

        bool IConfigurationPlugin.ShowConfigurationDialog(IConfigDriverExchange configDriverExchange) {
            // The cast yields null when the exchange object does not offer send/receive; the
            // driver queries below use this field.
            m_SendReceive = configDriverExchange as IConfigSendReceive;
            FillGeneralPage();
            FillOptionPage();
            // Page filling comes first so the live radio state is known before the download button
            // is enabled or disabled.
            EnableDisableControls(IsModuleIdle);
            this.ShowDialog(configDriverExchange.ParentWindow);
            // OK and Cancel buttons carry DialogResult values, so the return is true only when the
            // user confirmed with OK.
            return this.DialogResult == DialogResult.OK;
        }

        private void EnableDisableControls(bool isModuleIdle) {
            m_RadioButtonLive.Enabled = isModuleIdle;
            m_RadioButtonSimulation.Enabled = isModuleIdle;
            // Firmware download needs both an idle module and live mode.
            m_ButtonDownload.Enabled = (isModuleIdle && m_RadioButtonLive.Checked);
        }

        private void FillGeneralPage() {
            m_USBAddress = m_ConfigXml.GetNodeValue(Node.AutosamplerFamily, Node.USBAddress, string.Empty);
            m_SerialNumber = m_ConfigXml.GetNodeValue(Node.AutosamplerFamily, Node.SerialNumber, Define.Demo);
            m_TextBoxFirmwareVersion.Text = m_ConfigXml.GetNodeValue(Node.SystemInformation, Node.FirmwareVersion, Define.DefaultFirmwareVersion);
            m_TextBoxDeviceName.Text = m_ConfigXml.GetNodeValue(Node.Config, Node.Name, Define.Extractor);

            // The configured mode decides whether the stored serial and address are kept or
            // replaced by simulation values.
            bool simulationMode = IsConfiguredSimulationMode;
            m_RadioButtonSimulation.Checked = simulationMode;
            m_RadioButtonLive.Checked = !simulationMode;
            UpdateModeControls(!simulationMode);
            // Reset per showing so OnOK reports a download only if one happened in this session.
            FirmwareDownloaded = false;

            if (simulationMode) {
                // The first 12 characters of a new GUID string, 8 hex digits, a hyphen and 3 more,
                // give a fresh placeholder address each time simulation is loaded.
                m_USBAddress = Guid.NewGuid().ToString().Substring(0, 12);
                m_SerialNumber = Define.Demo;
                m_ComboBoxSerialNumber.Text = Define.Demo;
                m_TextBoxFirmwareVersion.Text = Define.DefaultFirmwareVersion;
            }
            else {
                m_ComboBoxSerialNumber.Text = m_SerialNumber;
                // Live mode contacts the driver now to confirm the module and refresh serial,
                // firmware and address; on failure it falls back to simulation.
                SetLiveMode();
            }
        }

        private void SaveGeneralPage() {
            // In simulation the combo text is ignored and Demo is stored, whatever the combo
            // currently shows.
            m_SerialNumber = (m_RadioButtonSimulation.Checked ? Define.Demo : m_ComboBoxSerialNumber.Text);
            m_ConfigXml.SetNodeValue(Node.Config, Node.Name, m_TextBoxDeviceName.Text);
            m_ConfigXml.SetNodeValue(Node.AutosamplerFamily, Node.SerialNumber, m_SerialNumber);
            m_ConfigXml.SetNodeValue(Node.AutosamplerFamily, Node.USBAddress, m_USBAddress);
            m_ConfigXml.SetNodeValue(Node.SystemInformation, Node.FirmwareVersion, m_TextBoxFirmwareVersion.Text);
            m_ConfigXml.SetNodeValue(Node.SimulationMode, m_RadioButtonSimulation.Checked ? Define.True : Define.False);
        }

        private void FillOptionPage() {
            m_ComboBoxPressureUnit.Text = m_ConfigXml.GetNodeValue(Node.Option, Node.Name, Define.Psi);
            // The unit is set by text first and then by the index from the configuration; since
            // the combo is a drop-down list, the index decides what is shown.
            m_ComboBoxPressureUnit.SelectedIndex = (int)m_ConfigXml.PressureUnitType;
            m_CheckBoxTrayInsert.Checked = m_ConfigXml.GetNodeValue(Node.VialTrayInsert, Define.False).Equals(Define.True, StringComparison.OrdinalIgnoreCase);
            m_TextBoxSolventTypeA.Text = m_ConfigXml.GetNodeValue(Node.SolventA, string.Empty);
            m_TextBoxSolventTypeB.Text = m_ConfigXml.GetNodeValue(Node.SolventB, string.Empty);
            m_TextBoxSolventTypeC.Text = m_ConfigXml.GetNodeValue(Node.SolventC, string.Empty);
        }

        private void SaveOptionPage() {
            m_ConfigXml.SetNodeValue(Node.Option, Node.Name, m_ComboBoxPressureUnit.Text);
            // Both the visible unit name and its combo index are stored so the unit type can later
            // be read back by number.
            m_ConfigXml.SetNodeValue(Node.PressureUnit, Node.Type, m_ComboBoxPressureUnit.SelectedIndex.ToString());
            m_ConfigXml.SetNodeValue(Node.VialTrayInsert, m_CheckBoxTrayInsert.Checked ? Define.True : Define.False);
            m_ConfigXml.SetNodeValue(Node.SolventA, m_TextBoxSolventTypeA.Text);
            m_ConfigXml.SetNodeValue(Node.SolventB, m_TextBoxSolventTypeB.Text);
            m_ConfigXml.SetNodeValue(Node.SolventC, m_TextBoxSolventTypeC.Text);
        }

        #endregion IConfigurationPlugin interface

        #region IConfigurationDescriptors interface

        /// <summary>Read-only property for retrieving the informations about the configuration</summary>
        string IConfigurationDescriptors.ConnectInfo {
            get {
                string connectInfo = Properties.Resources.Simulation;
                // A null document is reported as simulation, so this can be asked before any
                // configuration is set.
                if (m_ConfigXml != null && !IsConfiguredSimulationMode) {
                    connectInfo = Properties.Resources.LiveMode;
                }
                return connectInfo;
            }
        }

        string IConfigurationDescriptors.InstrumentInfo(InstrumentID Instrument) {
            return string.Empty;
        }

        #endregion IConfigurationDescriptors interface

        #region Event method handlers

        /// <summary>
        /// Runs before the form closes with DialogResult.OK; saving here is what makes the edits
        /// reach the Configuration getter.
        /// </summary>
        private void OnOK(object sender, EventArgs e) {
            SaveGeneralPage();
            SaveOptionPage();

            // The driver is told about a download only after the user confirms; cancelling after a
            // download sends nothing.
            if (FirmwareDownloaded) {
                string returnString;
                m_SendReceive.SendReceive("FirmwareDownloaded", out returnString);
            }
            this.Close();
        }

        private void OnCancel(object sender, EventArgs e) {
            this.Close();
        }

        private void OnHelp(object sender, EventArgs e) {
            if (m_HelpManager != null) {
                m_HelpManager.CallHelpSystem(this.Handle, GetCurrentHelpTopic());
            }
        }

        private TopicId GetCurrentHelpTopic() {
            // Picks the help topic from the selected tab's Name, falling back to the General topic
            // for any unknown tab.
            switch (m_TabControlConfig.SelectedTab.Name) {
                case ASE350Config.GeneralTabPage: return TopicId.FamilyConfigurationASE350GeneralTopic;
                case ASE350Config.OptionTabPage: return TopicId.FamilyConfigurationASE350OptionsTopic;
                default: return TopicId.FamilyConfigurationASE350GeneralTopic;
            }
        }

        private void OnHelpRequested(object sender, HelpEventArgs helpEventArgs) {
            if (m_HelpManager != null) {
                m_HelpManager.CallHelpSystem(this.Handle, GetCurrentHelpTopic());
            }
            // Marks the F1 request handled so it is not passed on to parent windows.
            helpEventArgs.Handled = true;
        }

        private bool ValidateDeviceName(string deviceName, out string errorString) {
            errorString = string.Empty;
            // Length is checked before characters, so an over-long name reports the length message
            // even if it also has bad characters.
            if ((deviceName.Length == 0) || (deviceName.Length > m_MaxDeviceNameLength)) {
                errorString = Properties.Resources.ValidDeviceNameLength;
                return false;
            }
            var regex = new Regex(m_ValidatedCharPattern);
            if (regex.Match(deviceName).Success) {
                errorString = Properties.Resources.ValidCharactersForDeviceName;
                return false;
            }

            return true;
        }

        private void UpdateModeControls(bool liveMode) {
            m_ComboBoxSerialNumber.Enabled = liveMode;
            m_ButtonDownload.Enabled = liveMode;
        }

        /// <summary>
        /// For each address from the reply, sends a query command with the address appended and
        /// splits the reply at the delimiter. Two parts give a trimmed serial and firmware version;
        /// one part, which includes an empty reply, gives Demo and the default version; any other
        /// count adds nothing. For example, a reply of serial, delimiter, version stores both and
        /// sets success. The end command is sent only when at least one module answered with two
        /// parts.
        /// </summary>
        private bool UpdateModuleSerialNumbersFirmwareVersions(string usbAddresses) {
            m_SerialNumberList.Clear();
            m_FirmwareVersionList.Clear();
            m_USBAddressList.Clear();
            bool success = false;
            m_USBAddressList.AddRange(usbAddresses.Split(Define.DelimiterChar));
            for (int i = 0; i < m_USBAddressList.Count; ++i) {
                string getCommand = "GetSerialNoAndFirmwareVersion" + Define.Delimiter + m_USBAddressList[i];
                string returnString = string.Empty;
                m_SendReceive.SendReceive(getCommand, out returnString);
                string[] segments = returnString.Split(Define.DelimiterChar);
                if (segments.Length == 2) {
                    m_SerialNumberList.Add(segments[0].Trim());
                    m_FirmwareVersionList.Add(segments[1].Trim());
                    success = true;
                }
                else if (segments.Length == 1) {
                    m_SerialNumberList.Add(Define.Demo);
                    m_FirmwareVersionList.Add(Define.DefaultFirmwareVersion);
                }
            }
            if (success) {
                string returnString;
                m_SendReceive.SendReceive("EndGetSerialNoAndFirmwareVersion", out returnString);
            }
            return success;
        }

        private bool SetLiveMode() {
            // A busy module must not be switched, so the radios are restored from the
            // configuration and mode switching is disabled.
            bool isIdle = IsModuleIdle;
            if (!isIdle) {
                m_RadioButtonSimulation.Checked = IsConfiguredSimulationMode;
                m_RadioButtonLive.Checked = !m_RadioButtonSimulation.Checked;
                EnableDisableControls(isIdle);
                // Reported as success because nothing failed; only lookup failures return false.
                return true;
            }
            else {
                bool success = true;
                Cursor oldCursor = Cursor.Current;
                try {
                    Cursor.Current = Cursors.WaitCursor;
                    // The last known address goes with the lookup; an empty reply means no module
                    // was found.
                    string getConnectedInstrument = "GetModuleUSBAddress" + Define.DelimiterChar.ToString() + m_USBAddress;
                    string returnString;
                    m_SendReceive.SendReceive(getConnectedInstrument, out returnString);
                    if (string.IsNullOrEmpty(returnString)) {
                        // The cursor is restored before the message box so the error is not shown
                        // with a wait cursor; the finally block restores it again.
                        Cursor.Current = oldCursor;
                        FailToConnectModule(Properties.Resources.ASE350InstrumentNotFound);
                        success = false;
                    }
                    else {
                        if (UpdateModuleSerialNumbersFirmwareVersions(returnString)) {
                            m_ComboBoxSerialNumber.Items.Clear();
                            // Selection rule: while no stored serial has matched, each non-empty
                            // serial overwrites the index, so the last one wins; a match with the
                            // stored serial fixes the index. For example, with serials X, S2, S3
                            // and stored S2, index 1 is kept; with stored Q, index 2 is used.
                            int selectedIndex = -1;
                            bool firstIndexFound = false;
                            for (int i = 0; i < m_SerialNumberList.Count; ++i) {
                                if (!string.IsNullOrEmpty(m_SerialNumberList[i])) {
                                    m_ComboBoxSerialNumber.Items.Add(m_SerialNumberList[i]);
                                    if (!firstIndexFound) {
                                        selectedIndex = i;
                                    }
                                    if (m_SerialNumber == m_SerialNumberList[i]) {
                                        selectedIndex = i;
                                        firstIndexFound = true;
                                    }
                                }
                            }
                            // With no non-empty serials the first list entry is used.
                            if (m_ComboBoxSerialNumber.Items.Count == 0) {
                                selectedIndex = 0;
                            }
                            m_SerialNumber = m_SerialNumberList[selectedIndex];
                            m_ComboBoxSerialNumber.Text = m_SerialNumber;
                            m_TextBoxFirmwareVersion.Text = m_FirmwareVersionList[selectedIndex];
                            m_CurrentSelectedModuleIndex = selectedIndex;
                            // Serial, firmware, address and current index are all taken from the
                            // same position so the parallel lists stay consistent.
                            m_USBAddress = m_USBAddressList[selectedIndex];
                        }
                        else {
                            Cursor.Current = oldCursor;
                            FailToConnectModule(Properties.Resources.ASE350InstrumentAccessDenied);
                            success = false;
                        }
                    }
                }
                finally {
                    Cursor.Current = oldCursor;
                }
                return success;
            }
        }

        /// <summary>
        /// Shows the error and forces simulation mode with the serial combo and download button
        /// disabled.
        /// </summary>
        private void FailToConnectModule(string message) {
            MessageBox.Show(message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
            m_RadioButtonSimulation.Checked = true;
            m_RadioButtonLive.Checked = false;
            UpdateModeControls(false);
        }

        /// <summary>
        /// The radio buttons are wired to Click, so setting Checked in code does not re-enter these
        /// handlers. SetLiveMode returns false only after FailToConnectModule has already switched
        /// to simulation.
        /// </summary>
        private void OnCheckLive(object sender, System.EventArgs e) {
            m_RadioButtonSimulation.Checked = false;
            if (SetLiveMode()) {
                UpdateModeControls(true);
            }
        }

        /// <summary>
        /// Only the shown values change here; the address is kept and SaveGeneralPage stores Demo
        /// as the serial.
        /// </summary>
        private void OnCheckSimulation(object sender, System.EventArgs e) {
            m_RadioButtonLive.Checked = false;
            UpdateModeControls(false);
            m_ComboBoxSerialNumber.Text = Define.Demo;
            m_TextBoxFirmwareVersion.Text = Define.DefaultFirmwareVersion;
        }

        private bool IsModuleIdle {
            get {
                string isModuleIdle;
                 m_SendReceive.SendReceive("IsModuleIdle", out isModuleIdle);
                // A null reply counts as idle, as does the Yes value; any other reply means busy.
                return (isModuleIdle == null || isModuleIdle == Define.Yes);
            }
        }

        private bool IsConfiguredSimulationMode {
            get {
                // Case-insensitive compare against the True value; a missing node defaults to
                // False.
                return m_ConfigXml.GetNodeValue(Node.SimulationMode, Define.False).Equals(Define.True, StringComparison.InvariantCultureIgnoreCase);
            }
        }

        private bool FirmwareDownloaded { get; set; }

        private void OnDownload(object sender, System.EventArgs e) {
            // Downloads are refused while the module is busy, even if the button is enabled.
            if (!IsModuleIdle) {
                MessageBox.Show(Properties.Resources.NoFirmwareDownload, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            using (OpenFileDialog dlg = new OpenFileDialog()) {
                dlg.Title = Properties.Resources.SelectFirmwareFile;
                dlg.Filter = Properties.Resources.FirmwareFileFilter;
                dlg.CheckFileExists = true;
                if (DialogResult.OK == dlg.ShowDialog()) {
                    // Runs the download for the chosen file against the current address over the
                    // same driver channel.
                    DownloadForm download = new DownloadForm(dlg.FileName, m_USBAddress, m_SendReceive);
                    download.ShowDialog();
                    // The shown version and the downloaded flag are updated after the download
                    // form closes, whatever that form's result was.
                    m_TextBoxFirmwareVersion.Text = download.FirmwareVersion;
                    FirmwareDownloaded = true;
                }
            }
        }

        private void OnDeviceNameChanged(object sender, EventArgs e) {
            string errorString;
            // Runs on every text change, including when FillGeneralPage loads the stored name, so
            // an invalid stored name disables OK at once.
            if (!ValidateDeviceName(m_TextBoxDeviceName.Text, out errorString)) {
                m_DeviceNameErrorProvider.SetError(m_TextBoxDeviceName, errorString);
                m_ButtonOK.Enabled = false;
                return;
            }

            m_DeviceNameErrorProvider.Clear();
            m_ButtonOK.Enabled = true;
        }

        private void OnSerialNumberComboBoxSelectedIndexChanged(object sender, EventArgs e) {
            int selectedIndex = m_ComboBoxSerialNumber.SelectedIndex;
            // Ignores indexes outside either list, including -1 when the combo is cleared.
            if (selectedIndex < 0 || selectedIndex >= m_FirmwareVersionList.Count || selectedIndex >= m_USBAddressList.Count) {
                return;
            }
            // Only a real change of module reloads firmware version and address.
            if (m_CurrentSelectedModuleIndex != m_ComboBoxSerialNumber.SelectedIndex) {
                m_CurrentSelectedModuleIndex = m_ComboBoxSerialNumber.SelectedIndex;
                m_TextBoxFirmwareVersion.Text = m_FirmwareVersionList[m_CurrentSelectedModuleIndex];
                m_USBAddress = m_USBAddressList[m_CurrentSelectedModuleIndex];
            }
        }
        #endregion Event method handlers

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Designer components, such as the error provider, are released only on explicit
            // disposal.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion Dispose

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds every control, applies localized resources and wires the event handlers. The OK
        /// and Cancel buttons get DialogResult values and become the form's accept and cancel
        /// buttons, so Enter and Escape close the dialog with those results.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ASE350Config));
            this.m_ButtonOK = new System.Windows.Forms.Button();
            this.m_ButtonCancel = new System.Windows.Forms.Button();
            this.m_ButtonHelp = new System.Windows.Forms.Button();
            this.m_TabPageGeneral = new System.Windows.Forms.TabPage();
            this.m_TextBoxDeviceName = new System.Windows.Forms.TextBox();
            this.m_GroupBoxMode = new System.Windows.Forms.GroupBox();
            this.m_ComboBoxSerialNumber = new System.Windows.Forms.ComboBox();
            this.m_ButtonDownload = new System.Windows.Forms.Button();
            this.m_TextBoxFirmwareVersion = new System.Windows.Forms.TextBox();
            this.m_LabelFirmwareVersion = new System.Windows.Forms.Label();
            this.m_LabelModuleSerialNumber = new System.Windows.Forms.Label();
            this.m_RadioButtonSimulation = new System.Windows.Forms.RadioButton();
            this.m_RadioButtonLive = new System.Windows.Forms.RadioButton();
            this.m_LabelDeviceName = new System.Windows.Forms.Label();
            this.m_TabControlConfig = new System.Windows.Forms.TabControl();
            this.m_TabPageOptions = new System.Windows.Forms.TabPage();
            this.m_GroupBoxSolventType = new System.Windows.Forms.GroupBox();
            this.m_TextBoxSolventTypeC = new System.Windows.Forms.TextBox();
            this.m_LableC = new System.Windows.Forms.Label();
            this.m_TextBoxSolventTypeB = new System.Windows.Forms.TextBox();
            this.m_LabelB = new System.Windows.Forms.Label();
            this.m_TextBoxSolventTypeA = new System.Windows.Forms.TextBox();
            this.m_LabelA = new System.Windows.Forms.Label();
            this.m_CheckBoxTrayInsert = new System.Windows.Forms.CheckBox();
            this.m_LabelPressureUnit = new System.Windows.Forms.Label();
            this.m_ComboBoxPressureUnit = new System.Windows.Forms.ComboBox();
            this.m_DeviceNameErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.m_TabPageGeneral.SuspendLayout();
            this.m_GroupBoxMode.SuspendLayout();
            this.m_TabControlConfig.SuspendLayout();
            this.m_TabPageOptions.SuspendLayout();
            this.m_GroupBoxSolventType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DeviceNameErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_ButtonOK
            // 
            this.m_ButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.m_ButtonOK, "m_ButtonOK");
            this.m_ButtonOK.Name = "m_ButtonOK";
            this.m_ButtonOK.Click += new System.EventHandler(this.OnOK);
            // 
            // m_ButtonCancel
            // 
            this.m_ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_ButtonCancel, "m_ButtonCancel");
            this.m_ButtonCancel.Name = "m_ButtonCancel";
            this.m_ButtonCancel.Click += new System.EventHandler(this.OnCancel);
            // 
            // m_ButtonHelp
            // 
            resources.ApplyResources(this.m_ButtonHelp, "m_ButtonHelp");
            this.m_ButtonHelp.Name = "m_ButtonHelp";
            this.m_ButtonHelp.Click += new System.EventHandler(this.OnHelp);
            // 
            // m_TabPageGeneral
            // 
            this.m_TabPageGeneral.BackColor = System.Drawing.SystemColors.Control;
            this.m_TabPageGeneral.Controls.Add(this.m_TextBoxDeviceName);
            this.m_TabPageGeneral.Controls.Add(this.m_GroupBoxMode);
            this.m_TabPageGeneral.Controls.Add(this.m_LabelDeviceName);
            resources.ApplyResources(this.m_TabPageGeneral, GeneralTabPage);
            this.m_TabPageGeneral.Name = GeneralTabPage;
            // 
            // m_TextBoxDeviceName
            // 
            resources.ApplyResources(this.m_TextBoxDeviceName, "m_TextBoxDeviceName");
            this.m_TextBoxDeviceName.Name = "m_TextBoxDeviceName";
            this.m_TextBoxDeviceName.TextChanged += new System.EventHandler(this.OnDeviceNameChanged);
            // 
            // m_GroupBoxMode
            // 
            this.m_GroupBoxMode.Controls.Add(this.m_ComboBoxSerialNumber);
            this.m_GroupBoxMode.Controls.Add(this.m_ButtonDownload);
            this.m_GroupBoxMode.Controls.Add(this.m_TextBoxFirmwareVersion);
            this.m_GroupBoxMode.Controls.Add(this.m_LabelFirmwareVersion);
            this.m_GroupBoxMode.Controls.Add(this.m_LabelModuleSerialNumber);
            this.m_GroupBoxMode.Controls.Add(this.m_RadioButtonSimulation);
            this.m_GroupBoxMode.Controls.Add(this.m_RadioButtonLive);
            resources.ApplyResources(this.m_GroupBoxMode, "m_GroupBoxMode");
            this.m_GroupBoxMode.Name = "m_GroupBoxMode";
            this.m_GroupBoxMode.TabStop = false;
            // 
            // m_ComboBoxSerialNumber
            // 
            this.m_ComboBoxSerialNumber.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBoxSerialNumber, "m_ComboBoxSerialNumber");
            this.m_ComboBoxSerialNumber.Name = "m_ComboBoxSerialNumber";
            this.m_ComboBoxSerialNumber.SelectedIndexChanged += new System.EventHandler(this.OnSerialNumberComboBoxSelectedIndexChanged);
            // 
            // m_ButtonDownload
            // 
            resources.ApplyResources(this.m_ButtonDownload, "m_ButtonDownload");
            this.m_ButtonDownload.Name = "m_ButtonDownload";
            this.m_ButtonDownload.UseVisualStyleBackColor = true;
            this.m_ButtonDownload.Click += new System.EventHandler(this.OnDownload);
            // 
            // m_TextBoxFirmwareVersion
            // 
            resources.ApplyResources(this.m_TextBoxFirmwareVersion, "m_TextBoxFirmwareVersion");
            this.m_TextBoxFirmwareVersion.Name = "m_TextBoxFirmwareVersion";
            // 
            // m_LabelFirmwareVersion
            // 
            resources.ApplyResources(this.m_LabelFirmwareVersion, "m_LabelFirmwareVersion");
            this.m_LabelFirmwareVersion.Name = "m_LabelFirmwareVersion";
            // 
            // m_LabelModuleSerialNumber
            // 
            resources.ApplyResources(this.m_LabelModuleSerialNumber, "m_LabelModuleSerialNumber");
            this.m_LabelModuleSerialNumber.Name = "m_LabelModuleSerialNumber";
            // 
            // m_RadioButtonSimulation
            // 
            resources.ApplyResources(this.m_RadioButtonSimulation, "m_RadioButtonSimulation");
            this.m_RadioButtonSimulation.Name = "m_RadioButtonSimulation";
            this.m_RadioButtonSimulation.TabStop = true;
            this.m_RadioButtonSimulation.UseVisualStyleBackColor = true;
            this.m_RadioButtonSimulation.Click += new System.EventHandler(this.OnCheckSimulation);
            // 
            // m_RadioButtonLive
            // 
            resources.ApplyResources(this.m_RadioButtonLive, "m_RadioButtonLive");
            this.m_RadioButtonLive.Name = "m_RadioButtonLive";
            this.m_RadioButtonLive.TabStop = true;
            this.m_RadioButtonLive.UseVisualStyleBackColor = true;
            this.m_RadioButtonLive.Click += new System.EventHandler(this.OnCheckLive);
            // 
            // m_LabelDeviceName
            // 
            resources.ApplyResources(this.m_LabelDeviceName, "m_LabelDeviceName");
            this.m_LabelDeviceName.Name = "m_LabelDeviceName";
            // 
            // m_TabControlConfig
            // 
            this.m_TabControlConfig.Controls.Add(this.m_TabPageGeneral);
            this.m_TabControlConfig.Controls.Add(this.m_TabPageOptions);
            resources.ApplyResources(this.m_TabControlConfig, "m_TabControlConfig");
            this.m_TabControlConfig.Name = "m_TabControlConfig";
            this.m_TabControlConfig.SelectedIndex = 0;
            // 
            // m_TabPageOptions
            // 
            this.m_TabPageOptions.BackColor = System.Drawing.SystemColors.Control;
            this.m_TabPageOptions.Controls.Add(this.m_GroupBoxSolventType);
            this.m_TabPageOptions.Controls.Add(this.m_CheckBoxTrayInsert);
            this.m_TabPageOptions.Controls.Add(this.m_LabelPressureUnit);
            this.m_TabPageOptions.Controls.Add(this.m_ComboBoxPressureUnit);
            resources.ApplyResources(this.m_TabPageOptions, OptionTabPage);
            this.m_TabPageOptions.Name = OptionTabPage;
            // 
            // m_GroupBoxSolventType
            // 
            this.m_GroupBoxSolventType.Controls.Add(this.m_TextBoxSolventTypeC);
            this.m_GroupBoxSolventType.Controls.Add(this.m_LableC);
            this.m_GroupBoxSolventType.Controls.Add(this.m_TextBoxSolventTypeB);
            this.m_GroupBoxSolventType.Controls.Add(this.m_LabelB);
            this.m_GroupBoxSolventType.Controls.Add(this.m_TextBoxSolventTypeA);
            this.m_GroupBoxSolventType.Controls.Add(this.m_LabelA);
            resources.ApplyResources(this.m_GroupBoxSolventType, "m_GroupBoxSolventType");
            this.m_GroupBoxSolventType.Name = "m_GroupBoxSolventType";
            this.m_GroupBoxSolventType.TabStop = false;
            // 
            // m_TextBoxSolventTypeC
            // 
            resources.ApplyResources(this.m_TextBoxSolventTypeC, "m_TextBoxSolventTypeC");
            this.m_TextBoxSolventTypeC.Name = "m_TextBoxSolventTypeC";
            // 
            // m_LableC
            // 
            resources.ApplyResources(this.m_LableC, "m_LableC");
            this.m_LableC.Name = "m_LableC";
            // 
            // m_TextBoxSolventTypeB
            // 
            resources.ApplyResources(this.m_TextBoxSolventTypeB, "m_TextBoxSolventTypeB");
            this.m_TextBoxSolventTypeB.Name = "m_TextBoxSolventTypeB";
            // 
            // m_LabelB
            // 
            resources.ApplyResources(this.m_LabelB, "m_LabelB");
            this.m_LabelB.Name = "m_LabelB";
            // 
            // m_TextBoxSolventTypeA
            // 
            resources.ApplyResources(this.m_TextBoxSolventTypeA, "m_TextBoxSolventTypeA");
            this.m_TextBoxSolventTypeA.Name = "m_TextBoxSolventTypeA";
            // 
            // m_LabelA
            // 
            resources.ApplyResources(this.m_LabelA, "m_LabelA");
            this.m_LabelA.Name = "m_LabelA";
            // 
            // m_CheckBoxTrayInsert
            // 
            resources.ApplyResources(this.m_CheckBoxTrayInsert, "m_CheckBoxTrayInsert");
            this.m_CheckBoxTrayInsert.Name = "m_CheckBoxTrayInsert";
            this.m_CheckBoxTrayInsert.UseVisualStyleBackColor = true;
            // 
            // m_LabelPressureUnit
            // 
            resources.ApplyResources(this.m_LabelPressureUnit, "m_LabelPressureUnit");
            this.m_LabelPressureUnit.Name = "m_LabelPressureUnit";
            // 
            // m_ComboBoxPressureUnit
            // 
            this.m_ComboBoxPressureUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboBoxPressureUnit.FormattingEnabled = true;
            this.m_ComboBoxPressureUnit.Items.AddRange(new object[] {
            resources.GetString("m_ComboBoxPressureUnit.Items"),
            resources.GetString("m_ComboBoxPressureUnit.Items1"),
            resources.GetString("m_ComboBoxPressureUnit.Items2"),
            resources.GetString("m_ComboBoxPressureUnit.Items3")});
            resources.ApplyResources(this.m_ComboBoxPressureUnit, "m_ComboBoxPressureUnit");
            this.m_ComboBoxPressureUnit.Name = "m_ComboBoxPressureUnit";
            // 
            // m_DeviceNameErrorProvider
            // 
            this.m_DeviceNameErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.m_DeviceNameErrorProvider.ContainerControl = this;
            // 
            // ASE350Config
            // 
            this.AcceptButton = this.m_ButtonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_ButtonCancel;
            this.Controls.Add(this.m_ButtonHelp);
            this.Controls.Add(this.m_ButtonCancel);
            this.Controls.Add(this.m_ButtonOK);
            this.Controls.Add(this.m_TabControlConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ASE350Config";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.m_TabPageGeneral.ResumeLayout(false);
            this.m_TabPageGeneral.PerformLayout();
            this.m_GroupBoxMode.ResumeLayout(false);
            this.m_GroupBoxMode.PerformLayout();
            this.m_TabControlConfig.ResumeLayout(false);
            this.m_TabPageOptions.ResumeLayout(false);
            this.m_TabPageOptions.PerformLayout();
            this.m_GroupBoxSolventType.ResumeLayout(false);
            this.m_GroupBoxSolventType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_DeviceNameErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion Windows Form Designer generated code
    }
}
