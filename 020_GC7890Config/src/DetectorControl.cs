/*
 * A Windows Forms control that edits one GC detector's configuration, picked out by its location,
 * through data binding to the detector's ExtendedConfiguration. Bind must run first: it finds the
 * detector and its channel info in the ConfigManager, sets the spinner ranges from the config's
 * Gui limits, and then attaches the bindings. Choosing a new type reconfigures both the detector
 * and the channel info through the ConfigManager, writes back the values the user had set, and
 * then refreshes the ranges and bindings. Which flow fields are enabled depends on the Installed
 * check box and on substrings of the selected type's Name.
 */
using Agilent.Analytical.WS7890.Client;
using GC7890ConfigHelper;
using GC7890Config.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace GC7890Config
{
    public class DetectorControl : UserControl
    {
        /// <summary>
        /// Holds only the one detector config, and every binding except the combo box's goes
        /// through it, so ResetBindings on it refreshes all of those fields after a
        /// reconfiguration.
        /// </summary>
        private BindingSource m_BindingSource;
        private ConfigManager m_configManager;
        /// <summary>
        /// Null until Bind runs, and still null if no detector has the given location; TypeID and
        /// UpDateNumericUpDownLimits check for that.
        /// </summary>
        private DetectorConfig m_DetectorConfig;
        /// <summary>
        /// The channel info whose ChannelInfoID equals the detector's ChannelRef_0; it is found
        /// after the detector because the search reads that reference.
        /// </summary>
        private ChannelInfoConfig m_ChannelInfoConfig;

        private IContainer components;
        private CheckBox checkBoxInstalled;
        private Label labelDeviceName;
        private TextBox textBoxDeviceName;
        private NumericUpDown numericUpDownMinTemperature;
        private ComboBox comboBoxType;
        private Label labelType;
        private Label labelMinTemperature;
        private Label labelMaxTemperature;
        private Label labelMaxFuelFlow;
        private Label labelMaxUtilFlow;
        private Label labelMaxMakeupFlow;
        private NumericUpDown numericUpDownMaxTemperature;
        private NumericUpDown numericUpDownMaxFuelFlow;
        private NumericUpDown numericUpDownMaxUtilFlow;
        private NumericUpDown numericUpDownMaxMakeupFlow;
        private Label labelUnitTemperature1;
        private Label labelUnitTemperature2;
        private Label labelUnitFlow1;
        private Label labelUnitFlow2;
        private Label labelUnitFlow3;
        private Button buttonAdvanced;

        //definitions for comboBoxType
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TypeID
        {
            // The combo box's SelectedValue binds here and its ValueMember is Name, so the enum
            // name returned must equal a supported device's Name for the right item to be shown;
            // before Bind this returns an empty string.
            get
            {
                if (m_DetectorConfig != null)
                    return m_DetectorConfig.ExtendedConfiguration.TypeID.ToString();
                return string.Empty;
            }
            set
            {
                // Enum.Parse is case-sensitive and throws if the value is not a DeviceTypeID name;
                // before Bind the value is dropped.
                if (m_DetectorConfig != null)
                    m_DetectorConfig.ExtendedConfiguration.TypeID = (DeviceTypeID)Enum.Parse(typeof(DeviceTypeID), value);
            }
        }

        /// <summary>
        /// -1 means no type has been seen yet, so the first selection of any real index counts as a
        /// change in TypeChanged.
        /// </summary>
        private int m_LastTypeIndex = -1;

        public DetectorControl()
        {
            InitializeComponent();
            m_BindingSource = new BindingSource();
        }

        //read detectorConfig in this order to get the right max limits for temperature/gas (dependent on installed detectors)
        public void Bind(ConfigManager configManager, string location)
        {
            // FindOurChannelInfo reads m_DetectorConfig, so the detector lookup must come first.
            m_configManager = configManager;
            m_DetectorConfig = FindOurDetectorConfig(location);
            m_ChannelInfoConfig = FindOurChannelInfo();
            // The ranges are set before any Value binding is attached, because NumericUpDown
            // throws when a bound value falls outside Minimum..Maximum.
            UpDateNumericUpDownLimits();
            m_BindingSource.Clear();
            m_BindingSource.Add(m_DetectorConfig);
            // OnPropertyChanged writes Installed to the config as soon as the box toggles, instead
            // of waiting for validation.
            checkBoxInstalled.DataBindings.Add("Checked", m_BindingSource, "ExtendedConfiguration.Installed", false, DataSourceUpdateMode.OnPropertyChanged);
            textBoxDeviceName.DataBindings.Add("Text", m_BindingSource, "ExtendedConfiguration.DeviceName");
            // SelectedIndex is later used to index GC7890ConfigXml.SupportedDetectors itself, so
            // this clone must keep the same order as that list.
            comboBoxType.DataSource = GC7890ConfigXml.SupportedDetectors.Clone();//combobox get supported detectors
            this.comboBoxType.DisplayMember = "FriendlyName";
            this.comboBoxType.ValueMember = "Name";
            // DataBindings.Add throws if a property is already bound, so Bind can run only once
            // per instance.
            this.comboBoxType.DataBindings.Add("SelectedValue", this, "TypeID", false);
            numericUpDownMinTemperature.DataBindings.Add("Value", m_BindingSource, "ExtendedConfiguration.MinTemp");
            numericUpDownMaxTemperature.DataBindings.Add("Value", m_BindingSource, "ExtendedConfiguration.MaxTemp");
            numericUpDownMaxFuelFlow.DataBindings.Add("Value", m_BindingSource, "ExtendedConfiguration.MaxFuel");
            numericUpDownMaxUtilFlow.DataBindings.Add("Value", m_BindingSource, "ExtendedConfiguration.MaxUtil");
            numericUpDownMaxMakeupFlow.DataBindings.Add("Value", m_BindingSource, "ExtendedConfiguration.MaxMakeup");
        }

        //need to updat this configuration to match the detctorconfig when installed/not
        //needed to finish the configuration of the device
        internal void UpdateConfigDependencies()
        {
            // The flag is true only when the detector is installed and its type name contains
            // "EPC". An uninstalled detector clears both the EPC and the channel-info Installed
            // flags whatever its type.
            bool dependencIn = m_DetectorConfig.ExtendedConfiguration.Installed && m_DetectorConfig.ExtendedConfiguration.TypeID.ToString().Contains("EPC");
            m_DetectorConfig.EPCConfig.ExtendedConfiguration.Installed = dependencIn;
            m_ChannelInfoConfig.ExtendedConfiguration.Installed = dependencIn;
        }
        //Update the max min limits
        private void UpDateNumericUpDownLimits()
        {
            // Does nothing before Bind, or when no detector matched the location.
            if (m_DetectorConfig != null)
            {
                // Setting Minimum above the current Maximum raises Maximum to match, and the
                // current Value is clamped into each new range. The designer defaults, such as
                // 5..450 for the maximum temperature, are replaced here.
                numericUpDownMinTemperature.Minimum = Convert.ToDecimal(m_DetectorConfig.ExtendedConfiguration.GuiMinTemperatureMin);
                numericUpDownMinTemperature.Maximum = Convert.ToDecimal(m_DetectorConfig.ExtendedConfiguration.GuiMinTemperatureMax);
                numericUpDownMaxTemperature.Minimum = Convert.ToDecimal(m_DetectorConfig.ExtendedConfiguration.GuiMaxTemperatureMin);
                numericUpDownMaxTemperature.Maximum = Convert.ToDecimal(m_DetectorConfig.ExtendedConfiguration.GuiMaxTemperatureMax);

                numericUpDownMaxFuelFlow.Minimum = Convert.ToDecimal(m_DetectorConfig.ExtendedConfiguration.GuiMaxFuelMin);
                numericUpDownMaxFuelFlow.Maximum = Convert.ToDecimal(m_DetectorConfig.ExtendedConfiguration.GuiMaxFuelMax);

                numericUpDownMaxUtilFlow.Minimum = Convert.ToDecimal(m_DetectorConfig.ExtendedConfiguration.GuiMaxUtilMin);
                numericUpDownMaxUtilFlow.Maximum = Convert.ToDecimal(m_DetectorConfig.ExtendedConfiguration.GuiMaxUtilMax);

                numericUpDownMaxMakeupFlow.Minimum = Convert.ToDecimal(m_DetectorConfig.ExtendedConfiguration.GuiMaxMakeupMin);
                numericUpDownMaxMakeupFlow.Maximum = Convert.ToDecimal(m_DetectorConfig.ExtendedConfiguration.GuiMaxMakeupMax);
            }
        }

        internal void UpdateEnabledProperties()
        {
            // Every enabled state follows the check box, which its OnPropertyChanged binding keeps
            // in step with the config's Installed flag.
            bool checkedState = checkBoxInstalled.Checked;
            labelDeviceName.Enabled = checkedState;
            labelType.Enabled = checkedState;
            textBoxDeviceName.Enabled = checkedState;
            comboBoxType.Enabled = checkedState;
            labelMinTemperature.Enabled = checkedState;
            labelMaxTemperature.Enabled = checkedState;
            labelUnitTemperature1.Enabled = checkedState; //°C
            labelUnitTemperature2.Enabled = checkedState; //°C
            numericUpDownMinTemperature.Enabled = checkedState;
            numericUpDownMaxTemperature.Enabled = checkedState;
            buttonAdvanced.Enabled = checkedState;
            //dependent on type
            if (comboBoxType.SelectedIndex >= 0)
            {
                // Indexes the uncloned SupportedDetectors list, which relies on it being in the
                // same order as the combo box's data source.
                SupportedDevice detType = GC7890ConfigXml.SupportedDetectors[comboBoxType.SelectedIndex == -1 ? 0 : comboBoxType.SelectedIndex];
                bool hasEPC = detType.Name.Contains("EPC");
                bool addDesign = detType.Name.Contains("EPC");
                bool noECD = !detType.Name.Contains("ECD");
                // Worked cases with the box checked: a name with "EPC" and no "ECD" enables both
                // util and makeup; a name with both "EPC" and "ECD" enables makeup only; a name
                // with no "EPC" enables neither.
                bool EPCandNoECD = checkedState && addDesign && noECD;
                //Util
                labelMaxUtilFlow.Enabled = EPCandNoECD;
                numericUpDownMaxUtilFlow.Enabled = EPCandNoECD;
                labelUnitFlow2.Enabled = EPCandNoECD;//mL/m
                //Makeup
                bool DetTypeHasEPC = checkedState && hasEPC;
                labelMaxMakeupFlow.Enabled = DetTypeHasEPC;
                numericUpDownMaxMakeupFlow.Enabled = DetTypeHasEPC;
                labelUnitFlow3.Enabled = DetTypeHasEPC;//mL/m
                //Fuel
                bool CheckFidNpdFpd = checkedState && (detType.Name.Contains("FID") || detType.Name.Contains("NPD") || detType.Name.Contains("FPD"));
                labelMaxFuelFlow.Enabled = CheckFidNpdFpd;
                numericUpDownMaxFuelFlow.Enabled = CheckFidNpdFpd;
                labelUnitFlow1.Enabled = CheckFidNpdFpd;//Nl/m
            }
            else
            {
                // With no type selected, every flow field simply follows the check box.
                labelMaxMakeupFlow.Enabled = checkedState;
                labelMaxUtilFlow.Enabled = checkedState;
                labelUnitFlow2.Enabled = labelUnitFlow3.Enabled = checkedState;
                //Makeup
                numericUpDownMaxMakeupFlow.Enabled = checkedState;
                //Util
                numericUpDownMaxUtilFlow.Enabled = checkedState;
                //Fuel
                labelMaxFuelFlow.Enabled = checkedState;
                numericUpDownMaxFuelFlow.Enabled = checkedState;
                labelUnitFlow1.Enabled = checkedState;
            }
        }
        //Used when activating the advanced tab
        private Dictionary<int, string> FindUsedPorts()
        {   //port used for temperature and regulation config of detector
            // Maps each port to the tab caption of the detector using it, for every channel info
            // except this detector's own, so the advanced dialog can show which ports are taken.
            Dictionary<int, string> usedPorts = new Dictionary<int, string>();
            foreach (ChannelInfoConfig cic in m_configManager.GetChannelInfoConfig()) //loop in all chanelInfoconfig (Inlets and Detectors include it)
            {
                if (cic != m_ChannelInfoConfig)
                {
                    //look for location
                    string cicLocation = string.Empty;
                    // The loop does not break, so if several detectors reference the same channel
                    // info, the last one wins. A channel info that no detector's ChannelRef_0
                    // points to keeps an empty location and so gets an empty name.
                    foreach (DetectorConfig dc in m_configManager.GetDetectorConfig()) //loop in all Detector config
                    {
                        if (cic.ExtendedConfiguration.ChannelInfoID == dc.ExtendedConfiguration.ChannelRef_0) //the detector channelInfo
                            cicLocation = dc.ExtendedConfiguration.Location;
                    }
                    string cicName = string.Empty;
                    // The active form must be a GC7890ConfigGui whenever a location matches one of
                    // the cases, because its tab pages are read directly.
                    GC7890ConfigGui form = Form.ActiveForm as GC7890ConfigGui;
                    switch (cicLocation)
                    {
                        case "Front":
                            cicName = form.tabPageFrontDetector.Text;
                            break;
                        case "Back":
                            cicName = form.tabPageBackDetector.Text;
                            break;
                        case "Aux1":
                            cicName = form.tabPageAux1Detector.Text;
                            break;
                        case "Aux2":
                            cicName = form.tabPageAux2Detector.Text;
                            break;

                    }
                    // Dictionary.Add throws if two other channel infos share a port, so their
                    // ports must be distinct.
                    usedPorts.Add(cic.ExtendedConfiguration.Port, cicName);
                }
            }
            return usedPorts;
        }

        /// <summary>
        /// Returns the first detector whose Location equals the given string exactly
        /// (case-sensitive), or null when none does.
        /// </summary>
        private DetectorConfig FindOurDetectorConfig(string location)
        {
            DetectorConfig ourConfig = null;
            foreach (DetectorConfig dc in m_configManager.GetDetectorConfig())
            {
                if (dc.ExtendedConfiguration.Location == location)
                {
                    ourConfig = dc;
                    break;
                }
            }
            return ourConfig;
        }
        private ChannelInfoConfig FindOurChannelInfo()
        {
            ChannelInfoConfig ourInfo = null;
            foreach (ChannelInfoConfig cic in m_configManager.GetChannelInfoConfig())
            {
                // Needs m_DetectorConfig to be set; returns null when no channel info carries the
                // referenced ID.
                if (cic.ExtendedConfiguration.ChannelInfoID == m_DetectorConfig.ExtendedConfiguration.ChannelRef_0)
                {
                    ourInfo = cic;
                    break;
                }
            }
            return ourInfo;
        }

        /// <summary>
        /// Runs on the check box's CheckedChanged event.
        /// </summary>
        private void CheckedOrSelectionChanged(object sender, EventArgs e)
        {
            UpdateEnabledProperties();
        }

        private void textBoxDeviceName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Because the control uses AutoValidate.EnablePreventFocusChange, cancelling keeps
            // focus in the text box until the name is accepted.
            e.Cancel = !GC7890ConfigXml.IsValidChromeleonDeviceName(sender);
        }

        private void DetectorTemperature_Validating(object sender, CancelEventArgs e)
        {
            // Both temperature spinners share this check. For example, min 100 and max 104 differ
            // by 4, which is under 5, so a warning is shown and focus stays on the spinner.
            if ((numericUpDownMaxTemperature.Value - numericUpDownMinTemperature.Value) < 5)
            {
                MessageBox.Show(Properties.Resources.ERROR_TEMPERATURE_MISMATCH, Properties.Resources.ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                e.Cancel = true;
            }
        }

        private void buttonAdvanced_Click(object sender, EventArgs e)
        {
            // The dialog gets the ports used by the other channels, edits this detector's own
            // channel info, and is shown modally.
            AdvancedDetector advancedDetector = new AdvancedDetector(FindUsedPorts());
            advancedDetector.Bind(m_ChannelInfoConfig);
            advancedDetector.ShowDialog();
        }

        private void numericUpDown_Leave(object sender, EventArgs e)
        {
            // Every spinner calls this when it loses focus, handing itself to
            // GC7890ConfigXml.WriteAllValues.
            GC7890ConfigXml.WriteAllValues(sender);
        }

        private void TypeChanged(object sender, EventArgs e)
        {
            //store current type in case there is no change (not required but...)
            int currentTypeIndex = comboBoxType.SelectedIndex;
            // Selecting the same index again does nothing.
            if (currentTypeIndex != m_LastTypeIndex)
            {
                //store location, installed, devicename
                string tempLocation = m_DetectorConfig.ExtendedConfiguration.Location;
                bool tempInstalled = checkBoxInstalled.Checked;
                string tempDeviceName = textBoxDeviceName.Text;
                // ReconfigureDevice replaces these settings with the new type's defaults. The
                // location, name, installed state, channel references, channel-info ID and port
                // are saved first so they can be written back.
                int tempChannelRef0 = m_DetectorConfig.ExtendedConfiguration.ChannelRef_0;
                int tempchannelRef1 = m_DetectorConfig.ExtendedConfiguration.ChannelRef_1;
                int tempChanInfoID = m_ChannelInfoConfig.ExtendedConfiguration.ChannelInfoID;
                int tempPort = m_ChannelInfoConfig.ExtendedConfiguration.Port;

                // An empty device name also skips reconfiguration, but the enabled states are
                // still refreshed further down.
                if (Visible && !string.IsNullOrEmpty(tempDeviceName)) //if not visible skip this (visible=false when at startup)
                {
                    //new reconfigureDevice for Dets and channelInfo, 
                    string deviceID = GC7890ConfigXml.SupportedDetectors[comboBoxType.SelectedIndex].Name;//new detector device id
                    // The detector is reconfigured with the full supported device Name.
                    m_configManager.ReconfigureDevice(m_DetectorConfig, "Detector", deviceID);//give device id and detector
                    Regex epcRegex = new Regex("_EPC");
                    // Every "_EPC" is removed for the channel info, so an ID "X_EPC" reconfigures
                    // the channel info as "X".
                    string chanelInfoID = epcRegex.Replace(deviceID, string.Empty);
                    m_configManager.ReconfigureDevice(m_ChannelInfoConfig, "ChannelInfo", chanelInfoID);//give device id and channelinfo
                    //configManager should have the correct deviceid, put back old values again
                    //replaceing what has been set from device/channelinfo config files (overwriting)
                    m_DetectorConfig.ExtendedConfiguration.Location = tempLocation;
                    m_DetectorConfig.ExtendedConfiguration.Installed = tempInstalled;
                    // The supported device Name must parse as a DeviceTypeID, or Enum.Parse throws
                    // here after both configs have already been reconfigured.
                    m_DetectorConfig.ExtendedConfiguration.TypeID = (DeviceTypeID)Enum.Parse(typeof(DeviceTypeID), deviceID);
                    m_DetectorConfig.ExtendedConfiguration.DeviceName = tempDeviceName;
                    m_DetectorConfig.ExtendedConfiguration.ChannelRef_0 = tempChannelRef0;
                    m_DetectorConfig.ExtendedConfiguration.ChannelRef_1 = tempchannelRef1;
                    // Unlike UpdateConfigDependencies, this sets the EPC flags from the type
                    // alone, without regard to the Installed check box.
                    if (deviceID.Contains("EPC"))
                    {									//###Regulation#####
                        m_DetectorConfig.EPCConfig.FixedConfiguration.ConfiguredForGC = true;//using for gc
                        m_DetectorConfig.EPCConfig.ExtendedConfiguration.Installed = true;
                    }
                    else
                    {
                        m_DetectorConfig.EPCConfig.FixedConfiguration.ConfiguredForGC = false;//using for gc
                        m_DetectorConfig.EPCConfig.ExtendedConfiguration.Installed = false;
                    }
                    //											####ChannelInfo####
                    m_ChannelInfoConfig.ExtendedConfiguration.ChannelInfoID = tempChanInfoID;
                    m_ChannelInfoConfig.ExtendedConfiguration.Port = tempPort;
                    m_ChannelInfoConfig.FixedConfiguration.ConfiguredForGC = true;
                    m_ChannelInfoConfig.ExtendedConfiguration.Installed = true;//GUI default
                    //										  ####Heater ####
                    m_ChannelInfoConfig.HeaterConfiguration.FixedConfiguration.ConfiguredForGC = true;
                    m_ChannelInfoConfig.HeaterConfiguration.ExtendedConfiguration.Installed = true; //GUI default

                    // The ranges are updated before ResetBindings, so the reloaded values are
                    // clamped into the new type's limits rather than the old ones.
                    UpDateNumericUpDownLimits();
                    m_BindingSource.ResetBindings(false);// Resetting the binding

                }
                UpdateEnabledProperties();
            }
            // Updated on every call, so the next event compares against this selection.
            m_LastTypeIndex = currentTypeIndex;
        }

        /// <summary>
        /// Disposes the designer component container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout code. It connects the check box to CheckedChanged, the type combo box to
        /// TypeChanged, both temperature spinners to the temperature check, and every spinner's
        /// Leave event to numericUpDown_Leave; the range values set here are overwritten by Bind.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DetectorControl));
            this.checkBoxInstalled = new CheckBox();
            this.labelDeviceName = new Label();
            this.textBoxDeviceName = new TextBox();
            this.numericUpDownMinTemperature = new NumericUpDown();
            this.comboBoxType = new ComboBox();
            this.labelType = new Label();
            this.labelMinTemperature = new Label();
            this.labelMaxTemperature = new Label();
            this.labelMaxFuelFlow = new Label();
            this.labelMaxUtilFlow = new Label();
            this.labelMaxMakeupFlow = new Label();
            this.numericUpDownMaxTemperature = new NumericUpDown();
            this.numericUpDownMaxFuelFlow = new NumericUpDown();
            this.numericUpDownMaxUtilFlow = new NumericUpDown();
            this.numericUpDownMaxMakeupFlow = new NumericUpDown();
            this.labelUnitTemperature1 = new Label();
            this.labelUnitTemperature2 = new Label();
            this.labelUnitFlow1 = new Label();
            this.labelUnitFlow2 = new Label();
            this.labelUnitFlow3 = new Label();
            this.buttonAdvanced = new Button();
            ((ISupportInitialize)(this.numericUpDownMinTemperature)).BeginInit();
            ((ISupportInitialize)(this.numericUpDownMaxTemperature)).BeginInit();
            ((ISupportInitialize)(this.numericUpDownMaxFuelFlow)).BeginInit();
            ((ISupportInitialize)(this.numericUpDownMaxUtilFlow)).BeginInit();
            ((ISupportInitialize)(this.numericUpDownMaxMakeupFlow)).BeginInit();
            this.SuspendLayout();
            // 
            // checkBoxInstalled
            // 
            resources.ApplyResources(this.checkBoxInstalled, "checkBoxInstalled");
            this.checkBoxInstalled.Name = "checkBoxInstalled";
            this.checkBoxInstalled.UseVisualStyleBackColor = true;
            this.checkBoxInstalled.CheckedChanged += new EventHandler(this.CheckedOrSelectionChanged);
            // 
            // labelDeviceName
            // 
            resources.ApplyResources(this.labelDeviceName, "labelDeviceName");
            this.labelDeviceName.Name = "labelDeviceName";
            // 
            // textBoxDeviceName
            // 
            resources.ApplyResources(this.textBoxDeviceName, "textBoxDeviceName");
            this.textBoxDeviceName.Name = "textBoxDeviceName";
            this.textBoxDeviceName.Validating += new CancelEventHandler(this.textBoxDeviceName_Validating);
            // 
            // numericUpDownMinTemperature
            // 
            resources.ApplyResources(this.numericUpDownMinTemperature, "numericUpDownMinTemperature");
            this.numericUpDownMinTemperature.Maximum = new decimal(new int[] { 445, 0, 0, 0 });
            this.numericUpDownMinTemperature.Name = "numericUpDownMinTemperature";
            this.numericUpDownMinTemperature.Validating += new CancelEventHandler(this.DetectorTemperature_Validating);
            this.numericUpDownMinTemperature.Leave += new EventHandler(this.numericUpDown_Leave);
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxType, "comboBoxType");
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.SelectedIndexChanged += new EventHandler(this.TypeChanged);
            // 
            // labelType
            // 
            resources.ApplyResources(this.labelType, "labelType");
            this.labelType.Name = "labelType";
            // 
            // labelMinTemperature
            // 
            resources.ApplyResources(this.labelMinTemperature, "labelMinTemperature");
            this.labelMinTemperature.Name = "labelMinTemperature";
            // 
            // labelMaxTemperature
            // 
            resources.ApplyResources(this.labelMaxTemperature, "labelMaxTemperature");
            this.labelMaxTemperature.Name = "labelMaxTemperature";
            // 
            // labelMaxFuelFlow
            // 
            resources.ApplyResources(this.labelMaxFuelFlow, "labelMaxFuelFlow");
            this.labelMaxFuelFlow.Name = "labelMaxFuelFlow";
            // 
            // labelMaxUtilFlow
            // 
            resources.ApplyResources(this.labelMaxUtilFlow, "labelMaxUtilFlow");
            this.labelMaxUtilFlow.Name = "labelMaxUtilFlow";
            // 
            // labelMaxMakeupFlow
            // 
            resources.ApplyResources(this.labelMaxMakeupFlow, "labelMaxMakeupFlow");
            this.labelMaxMakeupFlow.Name = "labelMaxMakeupFlow";
            // 
            // numericUpDownMaxTemperature
            // 
            resources.ApplyResources(this.numericUpDownMaxTemperature, "numericUpDownMaxTemperature");
            this.numericUpDownMaxTemperature.Maximum = new decimal(new int[] { 450, 0, 0, 0 });
            this.numericUpDownMaxTemperature.Minimum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numericUpDownMaxTemperature.Name = "numericUpDownMaxTemperature";
            this.numericUpDownMaxTemperature.Value = new decimal(new int[] { 5, 0, 0, 0 });
            this.numericUpDownMaxTemperature.Validating += new CancelEventHandler(this.DetectorTemperature_Validating);
            this.numericUpDownMaxTemperature.Leave += new EventHandler(this.numericUpDown_Leave);
            // 
            // numericUpDownMaxFuelFlow
            // 
            resources.ApplyResources(this.numericUpDownMaxFuelFlow, "numericUpDownMaxFuelFlow");
            this.numericUpDownMaxFuelFlow.Maximum = new decimal(new int[] { 250, 0, 0, 0 });
            this.numericUpDownMaxFuelFlow.Name = "numericUpDownMaxFuelFlow";
            this.numericUpDownMaxFuelFlow.Leave += new EventHandler(this.numericUpDown_Leave);
            // 
            // numericUpDownMaxUtilFlow
            // 
            resources.ApplyResources(this.numericUpDownMaxUtilFlow, "numericUpDownMaxUtilFlow");
            this.numericUpDownMaxUtilFlow.Maximum = new decimal(new int[] { 800, 0, 0, 0 });
            this.numericUpDownMaxUtilFlow.Name = "numericUpDownMaxUtilFlow";
            this.numericUpDownMaxUtilFlow.Leave += new EventHandler(this.numericUpDown_Leave);
            // 
            // numericUpDownMaxMakeupFlow
            // 
            resources.ApplyResources(this.numericUpDownMaxMakeupFlow, "numericUpDownMaxMakeupFlow");
            this.numericUpDownMaxMakeupFlow.Maximum = new decimal(new int[] { 130, 0, 0, 0 });
            this.numericUpDownMaxMakeupFlow.Name = "numericUpDownMaxMakeupFlow";
            this.numericUpDownMaxMakeupFlow.Leave += new EventHandler(this.numericUpDown_Leave);
            // 
            // labelUnitTemperature1
            // 
            resources.ApplyResources(this.labelUnitTemperature1, "labelUnitTemperature1");
            this.labelUnitTemperature1.Name = "labelUnitTemperature1";
            // 
            // labelUnitTemperature2
            // 
            resources.ApplyResources(this.labelUnitTemperature2, "labelUnitTemperature2");
            this.labelUnitTemperature2.Name = "labelUnitTemperature2";
            // 
            // labelUnitFlow1
            // 
            resources.ApplyResources(this.labelUnitFlow1, "labelUnitFlow1");
            this.labelUnitFlow1.Name = "labelUnitFlow1";
            // 
            // labelUnitFlow2
            // 
            resources.ApplyResources(this.labelUnitFlow2, "labelUnitFlow2");
            this.labelUnitFlow2.Name = "labelUnitFlow2";
            // 
            // labelUnitFlow3
            // 
            resources.ApplyResources(this.labelUnitFlow3, "labelUnitFlow3");
            this.labelUnitFlow3.Name = "labelUnitFlow3";
            // 
            // buttonAdvanced
            // 
            resources.ApplyResources(this.buttonAdvanced, "buttonAdvanced");
            this.buttonAdvanced.Name = "buttonAdvanced";
            this.buttonAdvanced.UseVisualStyleBackColor = true;
            this.buttonAdvanced.Click += new EventHandler(this.buttonAdvanced_Click);
            // 
            // DetectorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoValidate = AutoValidate.EnablePreventFocusChange;
            this.Controls.Add(this.buttonAdvanced);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.numericUpDownMaxMakeupFlow);
            this.Controls.Add(this.numericUpDownMaxUtilFlow);
            this.Controls.Add(this.numericUpDownMaxFuelFlow);
            this.Controls.Add(this.numericUpDownMaxTemperature);
            this.Controls.Add(this.numericUpDownMinTemperature);
            this.Controls.Add(this.textBoxDeviceName);
            this.Controls.Add(this.labelMaxMakeupFlow);
            this.Controls.Add(this.labelMaxUtilFlow);
            this.Controls.Add(this.labelMaxFuelFlow);
            this.Controls.Add(this.labelMaxTemperature);
            this.Controls.Add(this.labelMinTemperature);
            this.Controls.Add(this.labelUnitFlow3);
            this.Controls.Add(this.labelUnitFlow2);
            this.Controls.Add(this.labelUnitFlow1);
            this.Controls.Add(this.labelUnitTemperature2);
            this.Controls.Add(this.labelUnitTemperature1);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.labelDeviceName);
            this.Controls.Add(this.checkBoxInstalled);
            this.Name = "DetectorControl";
            ((ISupportInitialize)(this.numericUpDownMinTemperature)).EndInit();
            ((ISupportInitialize)(this.numericUpDownMaxTemperature)).EndInit();
            ((ISupportInitialize)(this.numericUpDownMaxFuelFlow)).EndInit();
            ((ISupportInitialize)(this.numericUpDownMaxUtilFlow)).EndInit();
            ((ISupportInitialize)(this.numericUpDownMaxMakeupFlow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
