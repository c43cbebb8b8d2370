/*
 * Edits and reports the configuration of an AFC3000 fraction collector stored as an XML document.
 * The Configuration setter parses the XML, keeps its /Configuration node, and puts each parameter
 * node it finds into the Tag of the control that edits it. ShowConfigurationDialog fills the
 * serial port list through the driver exchange and shows the form modally. OK validates the device
 * name and then writes the control values back into those tagged nodes, so the Configuration
 * getter, ConfigurationReport and ConnectInfo all read the edited document. Every property that
 * reads m_ConfigurationNode depends on the setter having run first.
 */
namespace Mivotor.AFC3000
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using System.Xml;

    using Mivotor.AFC3000.Properties;
    using Mivotor.Torrerix.DDK;

    /// <summary>
    /// Initial Configuration for AFC3000 when it is configured firstly
    /// </summary>
    [DriverID("Mivotor.AFC3000")]
    [CustomIcon("AFC3000.bmp")]
    public partial class ConfigurationForm : Form, IConfigurationPlugin, IConfigurationDescriptors
    {
        private const string AFC3000FractionCollectorNode = "Driver/Device[@name=\"Mivotor AFC3000 Fraction Collector\"]/";
        private const string DeviceNameNode = "Parameter[@name=\"Device Name\"]";        
        private const string GeneralNode = "Driver/General[@name=\"General\"]/";
        private const string SimulationModeNode = "Parameter[@name=\"SimulationMode\"]";
        private const string EnableLoggingNode = "Parameter[@name=\"EnableLogging\"]";
        private const string MaximumNumberOfDetectionChannelsNode = "Parameter[@name=\"Maximum Number Of Detection Channels\"]";
        private const string CommunicationNode = "Driver/Communication[@name=\"Communication\"]/";
        private const string PortNode = "Parameter[@name=\"Port\"]";
        private const string ConfigurationNode = "/Configuration";

        #region private variables
        /// <summary>
        /// The /Configuration element of the document loaded by the Configuration setter; null
        /// until then, or if the XML has no such root element.
        /// </summary>
        private XmlNode m_ConfigurationNode;
        #endregion

        #region properties
        /// <summary>
        /// True only when the SimulationMode node exists and its text is exactly "true"; "True" or
        /// a missing node count as false.
        /// </summary>
        private bool IsSimulationMode
        {
            get
            {
                XmlNode node = m_ConfigurationNode.SelectSingleNode(GeneralNode + SimulationModeNode);
                return node != null &&
                    node.InnerText == "true";
            }
        }

        /// <summary>
        /// Stored COM port text, or an empty string when the Communication/Port node is missing.
        /// </summary>
        private string SerialPort
        {
            get
            {
                XmlNode node = m_ConfigurationNode.SelectSingleNode(CommunicationNode + PortNode);
                if (node == null)
                {
                    return string.Empty;
                }
                return node.InnerText;
            }
        }

        private int MaxNumberOfDetectionChannels
        {
            get
            {
                // Parsed with the invariant culture; a missing node yields 0, while non-numeric
                // text makes int.Parse throw.
                XmlNode node = m_ConfigurationNode.SelectSingleNode(AFC3000FractionCollectorNode + MaximumNumberOfDetectionChannelsNode);
                if (node == null)
                {
                    return 0;
                }
                return int.Parse(node.InnerText, CultureInfo.InvariantCulture);
            }
        }

        internal bool IsDebugModeActive { get; private set; }

        #endregion

        #region properties - constants
        /// <summary>
        /// Accepts only ASCII letters, digits and underscores, with at least one character.
        /// </summary>
        public static string ValidDeviceNameRegularExpression
        {
            get
            {
                return "^[a-zA-Z0-9_]+$";
            }
        }
        public static int DeviceNameMaximumLength
        {
            get
            {
                return 24;
            }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ConfigurationForm()
        {
            InitializeComponent();
            // Shows the spin box bounds as a range hint, e.g. a minimum of 1 and a maximum of 32
            // give "[1...32]".
            labelRangeNumberOfDetChannels.Text = GetRangeLabel((int)numericupdownMaximumNumberChannels.Minimum, (int)numericupdownMaximumNumberChannels.Maximum);
        }

        #region IConfigurationPlugin Members
        string IConfigurationPlugin.Configuration
        {
            get
            {
                return m_ConfigurationNode.OuterXml;
            }

            set
            {
                // LoadXml throws on malformed XML before any field is changed.
                XmlDocument configDoc = new XmlDocument();
                configDoc.LoadXml(value);
                m_ConfigurationNode = configDoc.SelectSingleNode(ConfigurationNode);

                if (m_ConfigurationNode != null)
                {
                    XmlNode tempNode = m_ConfigurationNode.SelectSingleNode(AFC3000FractionCollectorNode + DeviceNameNode);
                    if (tempNode != null)
                    {
                        // Each found node is kept in the control's Tag so buttonOK_Click can write
                        // the edited value back into the same node; a parameter missing from the
                        // XML leaves its Tag unset and is never written.
                        textboxDeviceName.Tag = tempNode;
                        textboxDeviceName.Text = tempNode.InnerText;
                    }
                    tempNode = m_ConfigurationNode.SelectSingleNode(AFC3000FractionCollectorNode + MaximumNumberOfDetectionChannelsNode);
                    if (tempNode != null)
                    {
                        numericupdownMaximumNumberChannels.Tag = tempNode;
                        numericupdownMaximumNumberChannels.Text = tempNode.InnerText;
                    }
                    tempNode = m_ConfigurationNode.SelectSingleNode(GeneralNode + SimulationModeNode);
                    if (tempNode != null)
                    {
                        checkSimulationMode.Tag = tempNode;
                        // Only the exact text "true" checks the box; setting Checked can raise
                        // CheckedChanged, which enables or disables the port combo box to match.
                        checkSimulationMode.Checked = (tempNode.InnerText == "true");
                    }
                    tempNode = m_ConfigurationNode.SelectSingleNode(GeneralNode + EnableLoggingNode);
                    if (tempNode != null)
                    {
                        checkEnableLogging.Tag = tempNode;
                        checkEnableLogging.Checked = (tempNode.InnerText == "true");
                    }
                    tempNode = m_ConfigurationNode.SelectSingleNode(CommunicationNode + PortNode);
                    if (tempNode != null)
                    {
                        comboboxSerialPort.Tag = tempNode;
                        // Seeds the combo text from the stored port; ShowConfigurationDialog later
                        // replaces the selection by index once the port list is loaded.
                        this.comboboxSerialPort.Text = tempNode.InnerText;
                    }
                }
            }
        }

        string IConfigurationPlugin.ConfigurationReport
        {
            get
            {
                // Each value defaults to an empty string when its node is missing, so the report
                // still has all four lines.
                string deviceName = string.Empty;
                XmlNode tempNode = m_ConfigurationNode.SelectSingleNode(AFC3000FractionCollectorNode + DeviceNameNode);
                if (tempNode != null)
                {
                    deviceName = tempNode.InnerText;
                }
                string numberOfDectectionChannels = string.Empty;
                tempNode = m_ConfigurationNode.SelectSingleNode(AFC3000FractionCollectorNode + MaximumNumberOfDetectionChannelsNode);
                if (tempNode != null)
                {
                    numberOfDectectionChannels = tempNode.InnerText;
                }
                string simulationMode = string.Empty;
                tempNode = m_ConfigurationNode.SelectSingleNode(GeneralNode + SimulationModeNode);
                if (tempNode != null)
                {
                    simulationMode = tempNode.InnerText;
                }
                string comPort = string.Empty;
                tempNode = m_ConfigurationNode.SelectSingleNode(CommunicationNode + PortNode);
                if (tempNode != null)
                {
                    comPort = tempNode.InnerText;
                }
                StringBuilder builder = new StringBuilder();
                builder.AppendLine(string.Format("\t\tDevice Name: {0}", deviceName));
                builder.AppendLine(string.Format(CultureInfo.CurrentCulture, "\t\tNumber of Detection Channels: {0}", numberOfDectectionChannels));
                // As with IsSimulationMode, only the exact text "true" reports On.
                builder.AppendLine(simulationMode == "true" ? "\t\tSimulation Mode: On" : "\t\tSimulation Mode: Off");
                builder.AppendLine(string.Format(CultureInfo.CurrentCulture, "\t\tCOM Port: {0}", comPort));
                return builder.ToString();
            }
        }

        bool IConfigurationPlugin.ShowConfigurationDialog(IConfigDriverExchange configDriverExchange)
        {
            IsDebugModeActive = configDriverExchange.DebugMode;
            // The logging option is only offered in debug mode; when hidden, its stored value is
            // still written back on OK.
            checkEnableLogging.Visible = IsDebugModeActive;
            IConfigSendReceive configSendReceive = configDriverExchange as IConfigSendReceive; 
            string comPortsList;
            int numberOfWrittenComPorts = 0;
            // The driver answers with the available ports joined by '#', e.g. "COM3#COM1"; an
            // empty answer splits into one empty item.
            configSendReceive.SendReceive("ListComPorts", out comPortsList);
            string[] ports = comPortsList.Split('#');
            foreach (string port in ports)
            {
                this.comboboxSerialPort.Items.Add(port);
                numberOfWrittenComPorts++;
            }
            // Sorting reorders the items already added, so the search below runs over the sorted
            // list: "COM3#COM1" becomes COM1, COM3, and a stored "COM3" is found at index 1.
            this.comboboxSerialPort.Sorted = true;
            string selectedPort = SerialPort;
            // If the stored port is not among the listed ports, the first sorted port is selected
            // instead.
            int selectedIndex = 0;
            for (int i = 0; i < numberOfWrittenComPorts; i++)
            {
                if (this.comboboxSerialPort.GetItemText(this.comboboxSerialPort.Items[i]) == selectedPort)
                {
                    selectedIndex = i;
                    break;
                }
            }
            this.comboboxSerialPort.SelectedIndex = selectedIndex;

            // Blocks until the form closes; buttonOK_Click keeps it open while errors remain by
            // setting DialogResult to None.
            this.ShowDialog(configDriverExchange.ParentWindow);
            // Closing with Cancel, Escape or the window's close box returns false; only a
            // successful OK returns true.
            if (this.DialogResult == DialogResult.Cancel)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region IConfigurationDescriptors
        string IConfigurationDescriptors.ConnectInfo
        {
            get 
            {
                // In simulation mode no connection target is reported, otherwise the stored COM
                // port.
                if (IsSimulationMode)
                    return string.Empty;
                return SerialPort;                
            }
        }

        string IConfigurationDescriptors.InstrumentInfo(InstrumentID instrument)
        {
            return string.Empty;
        }
        #endregion

        #region event handling
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Re-runs the device name checks so the ErrorProvider holds the current error before
            // it is read back per control.
            ValidateSettings();
            List<string> errorItems = new List<string>();
            // Over a copy: Mono's ErrorProvider adds an icon control to the form for each control it is asked about.
            foreach (Control control in this.Controls.Cast<Control>().ToList())
            {
                string errorText = _errorProvider.GetError(control);
                if (!string.IsNullOrEmpty(errorText))
                {
                    errorItems.Add(errorText);
                }
            }
            if (errorItems.Count > 0)
            {
                StringBuilder builder = new StringBuilder();
                // Distinct drops repeated error texts, and each remaining one is formatted with
                // ErrorItemFormat and joined into ErrorMessageFormat.
                foreach (string item in  errorItems.Distinct().ToList())
                {
                    builder.AppendFormat(Resources.ErrorItemFormat, item);
                }
                MessageBox.Show(this, string.Format(Resources.ErrorMessageFormat, builder), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // DialogResult None cancels the close that OK would otherwise trigger, leaving the
                // user in the dialog to correct the input.
                this.DialogResult = DialogResult.None;
                return;
            }

            // Write-back happens only after validation passes, so a rejected OK leaves the XML
            // unchanged.
            XmlNode node = textboxDeviceName.Tag as XmlNode;
            if (node != null)
            {
                node.InnerText = textboxDeviceName.Text;
            }
            node = numericupdownMaximumNumberChannels.Tag as XmlNode;
            if (node != null)
            {
                // The spin box's Text is stored as-is, e.g. "2", matching the text form the setter
                // loaded.
                node.InnerText = numericupdownMaximumNumberChannels.Text;
            }
            node = checkSimulationMode.Tag as XmlNode;
            if (node != null)
            {
                node.InnerText = checkSimulationMode.Checked ? "true" : "false";
            }
            node = checkEnableLogging.Tag as XmlNode;
            if (node != null)
            {
                node.InnerText = checkEnableLogging.Checked ? "true" : "false";
            }
            node = comboboxSerialPort.Tag as XmlNode;
            if (node != null)
            {
                // The combo box's displayed port is written even when simulation mode has disabled
                // it.
                node.InnerText = comboboxSerialPort.Text;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Checks run in order and only the first failure is shown: empty, longer than 24
        /// characters, outside the allowed pattern, then a leading digit; e.g. "my device" fails
        /// the pattern because of the space, while "1abc" passes the pattern and fails the digit
        /// check.
        /// </summary>
        private void ValidateSettings()
        {
            if (textboxDeviceName.Text.Length == 0)
            {
                _errorProvider.SetError(textboxDeviceName, Resources.ErrorEmptyDeviceName);
            }
            else if (textboxDeviceName.Text.Length > DeviceNameMaximumLength)
            {
                _errorProvider.SetError(textboxDeviceName, string.Format(CultureInfo.CurrentCulture, Resources.ErrorInvalidDeviceNameLengthFormat, DeviceNameMaximumLength));
            }
            else if (!Regex.IsMatch(textboxDeviceName.Text, ValidDeviceNameRegularExpression))
            {
                _errorProvider.SetError(textboxDeviceName, Resources.ErrorInvalidDeviceName);
            }
            else if (textboxDeviceName.Text.Length > 0 && Char.IsDigit(textboxDeviceName.Text[0]))
            {
                _errorProvider.SetError(textboxDeviceName, Resources.ErrorDeviceNameStartsWithDigit);
            }
            else
            {
                // An empty error string clears the icon, so a corrected name stops blocking OK.
                _errorProvider.SetError(textboxDeviceName, string.Empty);
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            this.ShowHelp();
        }

        private void ConfigurationForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            this.ShowHelp();
        }

        /// <summary>
        /// Opens the initial configuration help topic for this window; both the Help button and F1
        /// (HelpRequested) come here.
        /// </summary>
        private void ShowHelp()
        {
            HelpManager helpManager = new HelpManager();
            helpManager.CallHelpSystem(Handle, HelpTopics.TopicId.AFC3000PluginInitialConfiguration);
        }

        private void textboxDeviceName_TextChanged(object sender, EventArgs e)
        {
            // Validating on every keystroke shows or clears the error icon while typing, before OK
            // is pressed.
            ValidateSettings();
        }

        private void checkSimulationMode_CheckedChanged(object sender, EventArgs e)
        {
            // A simulated device needs no serial port, so the port choice is locked while
            // simulation mode is checked.
            comboboxSerialPort.Enabled = !checkSimulationMode.Checked;
        }

        #endregion

        /// <summary>
        /// Formats a bounds hint such as "[0...32]"; the values are formatted with the current
        /// culture.
        /// </summary>
        public static string GetRangeLabel(int minVal, int maxVal)
        {
            var rangeString = "[{0}...{1}]";
            return string.Format(rangeString, minVal, maxVal);
        }

    }
}
