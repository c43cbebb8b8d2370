/*
 * Edits a sampler driver's XML configuration through a modal WinForms dialog that the host reaches
 * through IConfigurationPlugin. The Configuration setter parses the XML, stores each parameter
 * node in a field and copies its text into a control. ShowConfigurationDialog then asks the driver
 * for the allowed values of each list, fills the combo boxes and shows the form. OK writes the
 * control values back into those same nodes, so the Configuration getter and ConfigurationReport
 * see the edits. The setter must run before any other member, because every node field is null
 * until it does.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using Mivotor.Torrerix.DDK;
using static Mivotor.Torrerix.DDK.HelpTopics;

namespace Agilent.G1888HSConfig
{
    /// <summary>
    /// The class is both the dialog form and the plugin object, and these attributes attach a
    /// driver identifier and an icon file name to it.
    /// </summary>
    [DriverID("Mivotor.Agilent.G1888.Sampler")]
    [CustomIcon("G1888HS.bmp")]
    public class G1888HSConfig : Form, IConfigurationPlugin
    {
        #region ConfigurationDialog
        /// <summary>
        /// Only builds the controls and wires their events; no configuration is loaded yet.
        /// </summary>
        public G1888HSConfig()
        {
            InitializeComponent();
            // Shared by the Help button and the F1 handler.
            m_HelpManager = new HelpManager();
        }

        string IConfigurationPlugin.Configuration
        {
            // Returns the whole Configuration element, including changes made by buttonOK_Click
            // and any Loop Volume node the setter added, because the fields point into this same
            // document.
            get { return m_ConfigurationNode.OuterXml; }
            set
            {
                XmlDocument doc = new System.Xml.XmlDocument();
                // Malformed XML throws XmlException here, and each assignment replaces the
                // previous document and all node references.
                doc.LoadXml(value);

                m_ConfigurationNode = doc.SelectSingleNode(@"/Configuration");

                // Paths below are relative to the Configuration element. Boolean.Parse accepts
                // "True" or "False" in any case and throws FormatException otherwise.
                m_DemoModeNode = m_ConfigurationNode.SelectSingleNode(@"Driver/Parameter[@name=""Demo Mode""]");
                // Tag only records the node, and the shown code writes back through the fields
                // instead.
                checkBoxDemoMode.Tag = m_DemoModeNode;
                checkBoxDemoMode.Checked = Boolean.Parse(m_DemoModeNode.InnerText);

                // These parameters are required: if one is missing, SelectSingleNode returns null
                // and the InnerText access throws.
                m_DeviceNameNode = m_ConfigurationNode.SelectSingleNode(@"Driver/Device[@name=""MainDevice""]/Parameter[@name=""Device Name""]");
                textBoxDeviceName.Tag = m_DeviceNameNode;
                textBoxDeviceName.Text = m_DeviceNameNode.InnerText;

                m_COMPortNode = m_ConfigurationNode.SelectSingleNode(@"Driver/Communication/Parameter[@name=""Port""]");
                comboBoxCOMPort.Tag = m_COMPortNode;
                // The combo lists are filled later in ShowConfigurationDialog, which selects the
                // item equal to this node text.
                comboBoxCOMPort.Text = m_COMPortNode.InnerText;

                m_IPAddressNode = m_ConfigurationNode.SelectSingleNode(@"Driver/Communication/Parameter[@name=""Network Address""]");
                textBoxNetworkAddress.Tag = m_IPAddressNode;
                textBoxNetworkAddress.Text = m_IPAddressNode.InnerText;

                m_GCHandshakeNode = m_ConfigurationNode.SelectSingleNode(@"Driver/Device[@name=""MainDevice""]/Parameter[@name=""GC Handshake""]");
                comboBoxGCHandshake.Tag = m_GCHandshakeNode;
                comboBoxGCHandshake.Text = m_GCHandshakeNode.InnerText;

                m_PressureUnitNode = m_ConfigurationNode.SelectSingleNode(@"Driver/Device[@name=""MainDevice""]/Parameter[@name=""Pressure Unit""]");
                comboBoxPressureUnit.Tag = m_PressureUnitNode;
                comboBoxPressureUnit.Text = m_PressureUnitNode.InnerText;

                m_InjectorNode = m_ConfigurationNode.SelectSingleNode(@"Driver/Device[@name=""MainDevice""]/Parameter[@name=""Injector""]");
                comboBoxInjector.Tag = m_InjectorNode;
                comboBoxInjector.Text = m_InjectorNode.InnerText;

                // Loop Volume: may be absent from the configuration.
                m_LoopVolumeNode = m_ConfigurationNode.SelectSingleNode(@"Driver/Device[@name=""MainDevice""]/Parameter[@name=""Loop Volume""]");
                // A missing Loop Volume is created with name and description attributes and the
                // default text "1". It is appended to the MainDevice element, so it stays in the
                // document even if the dialog is later cancelled.
                if (m_LoopVolumeNode == null)
                {
                    m_LoopVolumeNode = doc.CreateNode(XmlNodeType.Element, "Parameter", "");
                    XmlAttribute attr = doc.CreateAttribute("name");
                    attr.Value = "Loop Volume";
                    m_LoopVolumeNode.Attributes.Append(attr);
                    XmlAttribute desc = doc.CreateAttribute("description");
                    desc.Value = "Sample loop volume";
                    m_LoopVolumeNode.Attributes.Append(desc);
                    m_LoopVolumeNode.InnerText = "1";
                    m_ConfigurationNode.SelectSingleNode(@"Driver/Device[@name=""MainDevice""]").AppendChild(m_LoopVolumeNode);
                }
                comboBoxLoopVolume.Tag = m_LoopVolumeNode;
                comboBoxLoopVolume.Text = m_LoopVolumeNode.InnerText;
            }
        }

        /// <summary>
        /// Builds one tab-indented line per setting from resource format strings, reading the
        /// stored nodes rather than the controls. For example, the format "Name: {0}" with the
        /// device text "HS1" gives "\tName: HS1" followed by a line break. In demo mode the port,
        /// address and handshake lines are left out, and the demo line comes first instead of last.
        /// </summary>
        string IConfigurationPlugin.ConfigurationReport
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                // The resource text is used as a composite format, so any literal braces in it
                // must be doubled.
                sb.AppendFormat("\t" + Properties.Resources.MSG_REP_DEVICE_NAME_F + "\r\n", m_DeviceNameNode.InnerText);

                if (Boolean.Parse(m_DemoModeNode.InnerText))
                {
                    sb.AppendLine("\t" + Properties.Resources.MSG_REP_DEMO_ON);
                    sb.AppendFormat("\t" + Properties.Resources.MSG_REP_PRESSURE_UNIT_F + "\r\n", m_PressureUnitNode.InnerText);
                    sb.AppendFormat("\t" + Properties.Resources.MSG_REP_INJECTOR_F + "\r\n", m_InjectorNode.InnerText);
                    sb.AppendFormat("\t" + Properties.Resources.MSG_REP_LOOP_VOLUME_F + "\r\n", m_LoopVolumeNode.InnerText);
                }
                else
                {
                    sb.AppendFormat("\t" + Properties.Resources.MSG_REP_COM_PORT_F + "\r\n", m_COMPortNode.InnerText);
                    sb.AppendFormat("\t" + Properties.Resources.MSG_REP_IP_ADDR_F + "\r\n", m_IPAddressNode.InnerText);
                    sb.AppendFormat("\t" + Properties.Resources.MSG_REP_GC_HANDSHAKE_F + "\r\n", m_GCHandshakeNode.InnerText);
                    sb.AppendFormat("\t" + Properties.Resources.MSG_REP_PRESSURE_UNIT_F + "\r\n", m_PressureUnitNode.InnerText);
                    sb.AppendFormat("\t" + Properties.Resources.MSG_REP_INJECTOR_F + "\r\n", m_InjectorNode.InnerText);
                    sb.AppendFormat("\t" + Properties.Resources.MSG_REP_LOOP_VOLUME_F + "\r\n", m_LoopVolumeNode.InnerText);
                    sb.AppendLine("\t" + Properties.Resources.MSG_REP_DEMO_OFF);
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Fills five combo boxes from driver queries, then shows the form modally. Each response
        /// is a '#'-separated list, and the selected item is the last one equal to the stored
        /// value, or the first item if none match. For example, "COM1#COM3#COM4" with stored "COM3"
        /// gives three items with index 1 selected. The exchange object must also implement
        /// IConfigSendReceive, or the first SendReceive call fails.
        /// </summary>
        bool IConfigurationPlugin.ShowConfigurationDialog(IConfigDriverExchange configDriverExchange)
        {
            m_SendReceive = configDriverExchange as IConfigSendReceive;
            string response = null;
            // The stored value is read before filling, because selecting an item changes only the
            // combo text and not the node.
            string currentCOMPort = m_COMPortNode.InnerText;
            m_SendReceive.SendReceive("ListComPorts", out response);
            m_PortNames = response.Split(new[] { '#' });
            if (m_PortNames != null)
            {
                int i = 0;
                int comboBoxIndex = 0;
                foreach (string portName in m_PortNames)
                {
                    comboBoxCOMPort.Items.Add(portName);
                    if (portName == currentCOMPort)
                        comboBoxIndex = i;

                    i++;
                }

                // When nothing matches, index 0 is selected, so pressing OK saves the first listed
                // value in place of the stored one.
                comboBoxCOMPort.SelectedIndex = comboBoxIndex;
            }

            string gcHResponse = null;
            string currentGCHandshakeMode = m_GCHandshakeNode.InnerText;
            m_SendReceive.SendReceive("ListGCHandshake", out gcHResponse);
            m_GCHandshakeModes = gcHResponse.Split(new[] { '#' });
            if (m_GCHandshakeModes != null)
            {
                int i = 0;
                int comboBoxIndex = 0;
                foreach (string handshakeMode in m_GCHandshakeModes)
                {
                    comboBoxGCHandshake.Items.Add(handshakeMode);
                    if (handshakeMode == currentGCHandshakeMode)
                        comboBoxIndex = i;

                    i++;
                }
                comboBoxGCHandshake.SelectedIndex = comboBoxIndex;
            }
            // Repeats the demo-mode rule from checkBoxDemoMode_CheckedChanged for this combo,
            // since it is filled after the check box was set.
            comboBoxGCHandshake.Enabled = !checkBoxDemoMode.Checked;

            string puResponse = null;
            string currentPressureUnit = m_PressureUnitNode.InnerText;
            m_SendReceive.SendReceive("ListPressureUnit", out puResponse);
            m_PressureUnits = puResponse.Split(new[] { '#' });
            if (m_PressureUnits != null)
            {
                int i = 0;
                int comboBoxIndex = 0;
                foreach (string pressureUnit in m_PressureUnits)
                {
                    comboBoxPressureUnit.Items.Add(pressureUnit);
                    if (pressureUnit == currentPressureUnit)
                        comboBoxIndex = i;

                    i++;
                }
                comboBoxPressureUnit.SelectedIndex = comboBoxIndex;
            }
            // Pressure unit, injector and loop volume stay editable in both modes, matching the
            // report, which lists them either way.
            comboBoxPressureUnit.Enabled = true;

            string isResponse = null;
            string currentInjector = m_InjectorNode.InnerText;
            m_SendReceive.SendReceive("ListInjectorSides", out isResponse);
            m_Injector = isResponse.Split(new[] { '#' });
            if (m_Injector != null)
            {
                int i = 0;
                int comboBoxIndex = 0;
                foreach (string injector in m_Injector)
                {
                    comboBoxInjector.Items.Add(injector);
                    if (injector == currentInjector)
                        comboBoxIndex = i;

                    i++;
                }
                comboBoxInjector.SelectedIndex = comboBoxIndex;
            }
            comboBoxInjector.Enabled = true;

            string lvResponse = null;
            string currentLoopVolume = m_LoopVolumeNode.InnerText;
            m_SendReceive.SendReceive("ListLoopVolumes", out lvResponse);
            m_LoopVolume = lvResponse.Split(new[] { '#' });
            if (m_LoopVolume != null)
            {
                int i = 0;
                int comboBoxIndex = 0;
                foreach (string lv in m_LoopVolume)
                {
                    comboBoxLoopVolume.Items.Add(lv);
                    if (lv == currentLoopVolume)
                        comboBoxIndex = i;

                    i++;
                }
                comboBoxLoopVolume.SelectedIndex = comboBoxIndex;
            }
            comboBoxLoopVolume.Enabled = true;

            // Blocks until the form closes, with the host's parent window as owner.
            ShowDialog(configDriverExchange.ParentWindow);

            // Cancel, Esc and the close box all give Cancel. The nodes then keep their old text,
            // apart from any Loop Volume node the setter added.
            if (DialogResult == DialogResult.Cancel)
                return false;

            return true;
        }

        /// <summary>
        /// Copies every control into its node, including controls disabled in demo mode.
        /// Checked.ToString() gives "True" or "False", which the setter's Boolean.Parse reads back.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            m_DemoModeNode.InnerText = checkBoxDemoMode.Checked.ToString();
            m_DeviceNameNode.InnerText = textBoxDeviceName.Text;
            m_COMPortNode.InnerText = comboBoxCOMPort.Text;
            m_IPAddressNode.InnerText = textBoxNetworkAddress.Text;
            m_GCHandshakeNode.InnerText = comboBoxGCHandshake.Text;
            m_PressureUnitNode.InnerText = comboBoxPressureUnit.Text;
            m_InjectorNode.InnerText = comboBoxInjector.Text;
            m_LoopVolumeNode.InnerText = comboBoxLoopVolume.Text;

            // buttonOK also carries DialogResult.OK from the designer, so the form closes after
            // this handler.
            DialogResult = DialogResult.OK;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Demo mode disables only the network address, connection test and handshake; the COM port
        /// stays editable.
        /// </summary>
        private void checkBoxDemoMode_CheckedChanged(object sender, EventArgs e)
        {
            textBoxNetworkAddress.Enabled = !checkBoxDemoMode.Checked;
            buttonTest.Enabled = !checkBoxDemoMode.Checked;
            comboBoxGCHandshake.Enabled = !checkBoxDemoMode.Checked;
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens the single dialog help topic, owned by this form's window handle.
            m_HelpManager.CallHelpSystem(Handle, GetCurrentHelpTopic());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Handle the help request event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void Config_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            m_HelpManager.CallHelpSystem(Handle, GetCurrentHelpTopic());
            // Marking the event handled keeps it from being passed on to parent controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Returns the help topic of the configuration dialog.
        /// </summary>
        private TopicId GetCurrentHelpTopic()
        {
            // The same topic is returned whatever control has focus.
            return TopicId.HID_DDK_G1888HSCONFIG_GENERAL;
        }

        private void G1888HSConfig_Load(object sender, EventArgs e)
        {

        }

        private void buttonTest_Click(object sender, EventArgs e)
        {
            // Update repaints now, because the SendReceive call below blocks the UI thread.
            textBoxTest.Text = "Please wait...";
            textBoxTest.Update();

            string isResponse = null;

            // Sends "TestConnection#" followed by the address text as typed, using the same '#'
            // separator as the list responses. m_SendReceive is set in ShowConfigurationDialog,
            // which must run before this button can be clicked.
            m_SendReceive.SendReceive("TestConnection" + "#" + textBoxNetworkAddress.Text, out isResponse);

            textBoxTest.Text = isResponse;
        }

        private void textBoxNetworkAddress_TextChanged(object sender, EventArgs e)
        {
            // Clears the last test result so it is not shown against a changed address.
            textBoxTest.Text = string.Empty;

        }
        #endregion
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Root Configuration element; the node fields below all point into its document.
        /// </summary>
        private XmlNode m_ConfigurationNode;
        private XmlNode m_DeviceNameNode;
        private XmlNode m_DemoModeNode;
        private XmlNode m_COMPortNode;
        private XmlNode m_IPAddressNode;
        private XmlNode m_GCHandshakeNode;
        private XmlNode m_PressureUnitNode;
        private XmlNode m_InjectorNode;
        private XmlNode m_LoopVolumeNode;

        /// <summary>
        /// Set on each ShowConfigurationDialog call and reused by the connection test.
        /// </summary>
        private IConfigSendReceive m_SendReceive;
        /// <summary>
        /// Hold the split driver responses from the last ShowConfigurationDialog call.
        /// </summary>
        private string[] m_PortNames;
        private string[] m_GCHandshakeModes;
        private string[] m_PressureUnits;
        private string[] m_Injector;
        private string[] m_LoopVolume;
        private HelpManager m_HelpManager;
        private TextBox textBoxDeviceName;
        private CheckBox checkBoxDemoMode;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelDeviceName;
        private Button buttonHelp;
        private ComboBox comboBoxCOMPort;
        private Label labelCOMPort;
        private Label labelNetworkPort;
        private TextBox textBoxNetworkPort;
        private Button buttonTest;
        private TextBox textBoxNetworkAddress;
        private Label labelNetworkAddress;
        private Label labelGCHandshake;
        private ComboBox comboBoxGCHandshake;
        private Label labelPressureUnit;
        private ComboBox comboBoxPressureUnit;
        private TextBox textBoxTest;
        private ComboBox comboBoxInjector;
        private Label labelInjector;
        private ComboBox comboBoxLoopVolume;
        private Label labelLoopVolume;

        /// <summary>
        /// Creates the controls, applies their localized layout and text from the form's resources,
        /// and wires the event handlers. AcceptButton and CancelButton map Enter and Esc to OK and
        /// Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(G1888HSConfig));
            this.textBoxDeviceName = new System.Windows.Forms.TextBox();
            this.checkBoxDemoMode = new System.Windows.Forms.CheckBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelDeviceName = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.comboBoxCOMPort = new System.Windows.Forms.ComboBox();
            this.labelCOMPort = new System.Windows.Forms.Label();
            this.labelNetworkPort = new System.Windows.Forms.Label();
            this.textBoxNetworkPort = new System.Windows.Forms.TextBox();
            this.buttonTest = new System.Windows.Forms.Button();
            this.textBoxNetworkAddress = new System.Windows.Forms.TextBox();
            this.labelNetworkAddress = new System.Windows.Forms.Label();
            this.labelGCHandshake = new System.Windows.Forms.Label();
            this.comboBoxGCHandshake = new System.Windows.Forms.ComboBox();
            this.labelPressureUnit = new System.Windows.Forms.Label();
            this.comboBoxPressureUnit = new System.Windows.Forms.ComboBox();
            this.textBoxTest = new System.Windows.Forms.TextBox();
            this.labelInjector = new System.Windows.Forms.Label();
            this.comboBoxInjector = new System.Windows.Forms.ComboBox();
            this.labelLoopVolume = new System.Windows.Forms.Label();
            this.comboBoxLoopVolume = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // textBoxDeviceName
            // 
            resources.ApplyResources(this.textBoxDeviceName, "textBoxDeviceName");
            this.textBoxDeviceName.Name = "textBoxDeviceName";
            // 
            // checkBoxDemoMode
            // 
            resources.ApplyResources(this.checkBoxDemoMode, "checkBoxDemoMode");
            this.checkBoxDemoMode.Name = "checkBoxDemoMode";
            this.checkBoxDemoMode.UseVisualStyleBackColor = true;
            this.checkBoxDemoMode.CheckedChanged += new System.EventHandler(this.checkBoxDemoMode_CheckedChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelDeviceName
            // 
            resources.ApplyResources(this.labelDeviceName, "labelDeviceName");
            this.labelDeviceName.Name = "labelDeviceName";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // comboBoxCOMPort
            // 
            this.comboBoxCOMPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxCOMPort, "comboBoxCOMPort");
            this.comboBoxCOMPort.FormattingEnabled = true;
            this.comboBoxCOMPort.Name = "comboBoxCOMPort";
            // 
            // labelCOMPort
            // 
            resources.ApplyResources(this.labelCOMPort, "labelCOMPort");
            this.labelCOMPort.Name = "labelCOMPort";
            // 
            // labelNetworkPort
            // 
            resources.ApplyResources(this.labelNetworkPort, "labelNetworkPort");
            this.labelNetworkPort.Name = "labelNetworkPort";
            // 
            // textBoxNetworkPort
            // 
            resources.ApplyResources(this.textBoxNetworkPort, "textBoxNetworkPort");
            this.textBoxNetworkPort.Name = "textBoxNetworkPort";
            // 
            // buttonTest
            // 
            resources.ApplyResources(this.buttonTest, "buttonTest");
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new System.EventHandler(this.buttonTest_Click);
            // 
            // textBoxNetworkAddress
            // 
            resources.ApplyResources(this.textBoxNetworkAddress, "textBoxNetworkAddress");
            this.textBoxNetworkAddress.Name = "textBoxNetworkAddress";
            this.textBoxNetworkAddress.TextChanged += new System.EventHandler(this.textBoxNetworkAddress_TextChanged);
            // 
            // labelNetworkAddress
            // 
            resources.ApplyResources(this.labelNetworkAddress, "labelNetworkAddress");
            this.labelNetworkAddress.Name = "labelNetworkAddress";
            // 
            // labelGCHandshake
            // 
            resources.ApplyResources(this.labelGCHandshake, "labelGCHandshake");
            this.labelGCHandshake.Name = "labelGCHandshake";
            // 
            // comboBoxGCHandshake
            // 
            this.comboBoxGCHandshake.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxGCHandshake, "comboBoxGCHandshake");
            this.comboBoxGCHandshake.FormattingEnabled = true;
            this.comboBoxGCHandshake.Name = "comboBoxGCHandshake";
            // 
            // labelPressureUnit
            // 
            resources.ApplyResources(this.labelPressureUnit, "labelPressureUnit");
            this.labelPressureUnit.Name = "labelPressureUnit";
            // 
            // comboBoxPressureUnit
            // 
            this.comboBoxPressureUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPressureUnit.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxPressureUnit, "comboBoxPressureUnit");
            this.comboBoxPressureUnit.Name = "comboBoxPressureUnit";
            // 
            // textBoxTest
            // 
            resources.ApplyResources(this.textBoxTest, "textBoxTest");
            this.textBoxTest.Name = "textBoxTest";
            // 
            // labelInjector
            // 
            resources.ApplyResources(this.labelInjector, "labelInjector");
            this.labelInjector.Name = "labelInjector";
            // 
            // comboBoxInjector
            // 
            this.comboBoxInjector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInjector.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxInjector, "comboBoxInjector");
            this.comboBoxInjector.Name = "comboBoxInjector";
            // 
            // labelLoopVolume
            // 
            resources.ApplyResources(this.labelLoopVolume, "labelLoopVolume");
            this.labelLoopVolume.Name = "labelLoopVolume";
            // 
            // comboBoxLoopVolume
            // 
            this.comboBoxLoopVolume.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxLoopVolume.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxLoopVolume, "comboBoxLoopVolume");
            this.comboBoxLoopVolume.Name = "comboBoxLoopVolume";
            // 
            // G1888HSConfig
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.labelDeviceName);
            this.Controls.Add(this.textBoxDeviceName);
            this.Controls.Add(this.labelCOMPort);
            this.Controls.Add(this.comboBoxCOMPort);
            this.Controls.Add(this.labelNetworkAddress);
            this.Controls.Add(this.textBoxNetworkAddress);
            this.Controls.Add(this.labelNetworkPort);
            this.Controls.Add(this.textBoxNetworkPort);
            this.Controls.Add(this.checkBoxDemoMode);
            this.Controls.Add(this.labelGCHandshake);
            this.Controls.Add(this.comboBoxGCHandshake);
            this.Controls.Add(this.labelPressureUnit);
            this.Controls.Add(this.comboBoxPressureUnit);
            this.Controls.Add(this.labelInjector);
            this.Controls.Add(this.comboBoxInjector);
            this.Controls.Add(this.labelLoopVolume);
            this.Controls.Add(this.comboBoxLoopVolume);
            this.Controls.Add(this.buttonTest);
            this.Controls.Add(this.textBoxTest);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonHelp);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "G1888HSConfig";
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.G1888HSConfig_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(Config_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
