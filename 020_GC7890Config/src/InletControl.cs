/*
 * Edits one inlet's settings in a WinForms user control. Bind looks up the inlet by location
 * through the ConfigManager, sets the units, increments and limits of the numeric inputs, and then
 * binds each input to that inlet's config. Pressure is shown in the main device's pressure unit,
 * so the max-pressure binding converts values with two factors that UpDatePressure must compute
 * before any binding or limit uses them. Picking another inlet type reconfigures the device
 * through the ConfigManager, restores the fields that should survive, and reloads the bindings.
 * The Installed checkbox switches every other label and input on or off.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using GC7890Config.Tools;
using GC7890ConfigHelper;
using GC7890Toolbox;

namespace GC7890Config
{
    public class InletControl : UserControl
    {
        /// <summary>
        /// Index last handled by TypeChanged. It starts at -1, so the first selection at a real
        /// index counts as a change.
        /// </summary>
        private int m_LastTypeIndex = -1;
        /// <summary>
        /// Holds only this inlet's config as the data source for most bindings. ResetBindings on it
        /// pushes model changes back into the controls.
        /// </summary>
        private BindingSource m_BindingSource;
        /// <summary>
        /// Supplies the inlet list, the main device's pressure unit and device reconfiguration. It
        /// is set by Init or Bind.
        /// </summary>
        private ConfigManager m_ConfigManager;
        /// <summary>
        /// Inlet whose Location matched in Bind. It is null when no inlet matched, and
        /// UpDateNumericUpDownLimits then skips its work.
        /// </summary>
        private InletConfig m_InletConfig;

        private Binding m_PressureBinding;
        /// <summary>
        /// Kept as a member so its Format and Parse handlers convert between the stored and
        /// displayed pressure units.
        /// </summary>
        internal Binding PressureBinding
        {
            get { return m_PressureBinding; }
            private set { m_PressureBinding = value; }
        }

        /// <summary>
        /// Multiplier from a stored pressure to the displayed value. It stays 0 until
        /// UpDatePressure runs, so that call must come before any formatting or limit scaling.
        /// </summary>
        private decimal m_ToDisplayedPressureUnitFactor;
        /// <summary>
        /// Reciprocal of the display factor, used by Parse to turn a displayed value back into the
        /// stored unit.
        /// </summary>
        private decimal m_FromDisplayedPressureUnitFactor;

        private IContainer components;
        private CheckBox checkBoxInstalled;
        private Label labelDeviceName;
        private Label labelMinTemp;
        private Label labelMaxTemp;
        private Label labelMaxPressure;
        private Label labelMaxFlow;
        private Label labelType;
        private Label labelTemp1Unit;
        private Label labeTemp2Unit;
        private Label labelPressureUnit;
        private Label labelFlowUnit;
        private TextBox textBoxDeviceName;
        private ComboBox comboBoxType;
        private NumericUpDown numericUpDownMinTemp;
        private NumericUpDown numericUpDownMaxTemp;
        private NumericUpDown numericUpDownMaxPressure;
        private NumericUpDown numericUpDownMaxFlow;

        public InletControl()
        {
            InitializeComponent();
            m_BindingSource = new BindingSource();
        }

        /// <summary>
        /// Sets only the manager. UpDatePressure needs nothing more, so it can run after this call
        /// alone.
        /// </summary>
        internal void Init(ConfigManager manager)
        {
            m_ConfigManager = manager;
        }


        /// <summary>
        /// Order matters here. The pressure factors must exist before UpDateNumericUpDownLimits
        /// scales the pressure limits, and the limits are set before the bindings push values into
        /// the controls. The source is cleared first so it holds this inlet alone.
        /// </summary>
        public void Bind(ConfigManager configManager, string location)
        {

            m_ConfigManager = configManager;
            // get the inlet config by location
            m_InletConfig = FindOurInletConfig(location);
            UpDatePressure();
            UpDateNumericUpDownLimits();

            // Bind the datasource            
            m_BindingSource.Clear();
            m_BindingSource.Add(m_InletConfig);

            // Bind the controls
            checkBoxInstalled.DataBindings.Add("Checked", m_BindingSource, "ExtendedConfiguration.Installed", false, DataSourceUpdateMode.OnPropertyChanged);

            textBoxDeviceName.DataBindings.Add("Text", m_BindingSource, "ExtendedConfiguration.DeviceName");
            comboBoxType.DataSource = GC7890ConfigXml.SupportedInlets.Clone();
            // Each entry's FriendlyName is the visible text and its Name is the value written to
            // TypeID.
            comboBoxType.DisplayMember = "FriendlyName";
            comboBoxType.ValueMember = "Name";

            comboBoxType.DataBindings.Add("SelectedValue", m_InletConfig, "ExtendedConfiguration.TypeID");

            numericUpDownMinTemp.DataBindings.Add("Value", m_BindingSource, "ExtendedConfiguration.MinTemperature");
            numericUpDownMaxTemp.DataBindings.Add("Value", m_BindingSource, "ExtendedConfiguration.MaxTemperature");

            // Built by hand so the unit-converting Format and Parse handlers are attached before
            // the binding is added to the control.
            PressureBinding = new Binding("Value", m_BindingSource, "ExtendedConfiguration.MaxPressure");
            PressureBinding.Format += new ConvertEventHandler(pressureBinding_Format);
            PressureBinding.Parse += new ConvertEventHandler(pressureBinding_Parse);

            numericUpDownMaxPressure.DataBindings.Add(PressureBinding);



            numericUpDownMaxFlow.DataBindings.Add("Value", m_BindingSource, "ExtendedConfiguration.MaxFlow");

            // Brings the enabled states in line with the Installed value the binding just loaded.
            UpdateEnabledProperties();
        }

        /// <summary>
        /// Example: with a display factor of 0.5, a displayed 100 is stored as 100 × 2 = 200. Only
        /// double targets are converted, and other target types pass through unchanged.
        /// </summary>
        private void pressureBinding_Parse(object sender, ConvertEventArgs e)
        {
            // The pressure displayed is in the current unit but the binding will set the max pressure in the current unit, 
            // but the hardware expect values in psi.
            // Therefore we need to convert the value to psi.
            if (e.DesiredType == typeof(double))
            {
                e.Value = Convert.ToDouble(Convert.ToDecimal(e.Value) * m_FromDisplayedPressureUnitFactor);
            }
        }

        /// <summary>
        /// Example: a stored 200 with a display factor of 0.5 is shown as 100. Only decimal
        /// targets, which NumericUpDown.Value needs, are converted.
        /// </summary>
        private void pressureBinding_Format(object sender, ConvertEventArgs e)
        {
            // The Binding will retrieve the max pressure in psi and give it to the numeric up down that
            // represents pressure values in the current unit. Therefore we need to convert the value from psi to the
            // current unit.
            if (e.DesiredType == typeof(decimal))
            {
                e.Value = Convert.ToDecimal(e.Value) * m_ToDisplayedPressureUnitFactor;
            }
        }

        /// <summary>
        /// After a unit change, UpdatePressureControlLimits must run again so the input's range
        /// uses the new factors.
        /// </summary>
        internal void UpDatePressure()
        {
            // Update the pressure measurement label with the values of the current pressure unit.
            // GC std says the pressures are always in psi.
            string gcName = m_ConfigManager.GetMainDeviceConfig().ExtendedConfiguration.PressureUnit;
            // Picks the unit record whose gcName equals the main device's pressure unit. Its
            // FriendlyName, DecimalPlaces, Increment and cmName drive the label, the input and the
            // conversion.
            UnitMap unitMapRecord = Array.Find(GC7890ConfigXml.UnitMaps["Pressure"], item => item.gcName == gcName);
            labelPressureUnit.Text = unitMapRecord.FriendlyName;

            // Update the NUD "Max Pressure"
            numericUpDownMaxPressure.DecimalPlaces = unitMapRecord.DecimalPlaces;
            numericUpDownMaxPressure.Increment = unitMapRecord.Increment;

            // The device stores the pressure in dyn/cm^2, need to convert to current unit
            m_ToDisplayedPressureUnitFactor = Convert.ToDecimal(UnitConverter.ConvertValue(1.0, "dyn/cm^2", unitMapRecord.cmName));
            // The display factor maps 1 dyn/cm^2 into the shown unit; 1 divided by it maps a
            // shown value back to the stored unit. If the shown unit is the stored one, both
            // factors are 1.
            m_FromDisplayedPressureUnitFactor = 1M / m_ToDisplayedPressureUnitFactor;
        }

        /// <summary>
        /// Setting Minimum or Maximum on a NumericUpDown clamps its current Value into the new
        /// range. For that reason these limits are set before values are bound or reloaded.
        /// </summary>
        private void UpDateNumericUpDownLimits()
        {
            // UpDate the Min/Max limits for the numericUpDownMinTemp/numericUpDownMaxTemp controls with the settings from the module config
            if (m_InletConfig != null)
            {
                numericUpDownMinTemp.Minimum = Convert.ToDecimal(m_InletConfig.ExtendedConfiguration.GuiMinTemperatureMin);
                numericUpDownMinTemp.Maximum = Convert.ToDecimal(m_InletConfig.ExtendedConfiguration.GuiMinTemperatureMax);

                numericUpDownMaxTemp.Minimum = Convert.ToDecimal(m_InletConfig.ExtendedConfiguration.GuiMaxTemperatureMin);
                numericUpDownMaxTemp.Maximum = Convert.ToDecimal(m_InletConfig.ExtendedConfiguration.GuiMaxTemperatureMax);

                // Pressure limits are scaled by the display factor, so UpDatePressure must already
                // have run.
                UpdatePressureControlLimits();

                // UpDate the Min/Max limits for the numericUpDownMaxFlow control with the settings from the module config
                numericUpDownMaxFlow.Minimum = Convert.ToDecimal(m_InletConfig.ExtendedConfiguration.GuiMinFlow);
                numericUpDownMaxFlow.Maximum = Convert.ToDecimal(m_InletConfig.ExtendedConfiguration.GuiMaxFlow);
            }
        }

        /// <summary>
        /// Example: with GuiMaxPressure 100 and a display factor of 0.5, Maximum becomes 50 in the
        /// shown unit. The method relies on m_InletConfig being set, which its caller
        /// UpDateNumericUpDownLimits checks.
        /// </summary>
        internal void UpdatePressureControlLimits()
        {
            // UpDate the Min/Max limits for the numericUpDownMaxPressure control with the settings from the module config
            // The settings of the module config are given in psi, we need to convert that into the current pressure unit
            numericUpDownMaxPressure.Minimum = Convert.ToDecimal(m_InletConfig.ExtendedConfiguration.GuiMinPressure) * m_ToDisplayedPressureUnitFactor;
            numericUpDownMaxPressure.Maximum = Convert.ToDecimal(m_InletConfig.ExtendedConfiguration.GuiMaxPressure) * m_ToDisplayedPressureUnitFactor;
        }
        /// <summary>
        /// Returns the first inlet whose Location equals the argument under ordinal string
        /// comparison, or null if none does.
        /// </summary>
        private InletConfig FindOurInletConfig(string location)
        {
            InletConfig retVal = null;

            foreach (InletConfig inletConfig in m_ConfigManager.GetInletConfig())
            {
                if (inletConfig.ExtendedConfiguration.Location == location)
                {
                    retVal = inletConfig;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Every label and input apart from the Installed checkbox follows the checkbox's state.
        /// </summary>
        internal void UpdateEnabledProperties()
        {
            bool enable = this.checkBoxInstalled.Checked;

            this.labelDeviceName.Enabled = enable;
            this.textBoxDeviceName.Enabled = enable;
            this.labelType.Enabled = enable;
            this.comboBoxType.Enabled = enable;
            this.labelMinTemp.Enabled = enable;
            this.numericUpDownMinTemp.Enabled = enable;
            this.labelTemp1Unit.Enabled = enable;
            this.labelMaxTemp.Enabled = enable;
            this.numericUpDownMaxTemp.Enabled = enable;
            this.labeTemp2Unit.Enabled = enable;
            this.labelMaxPressure.Enabled = enable;
            this.numericUpDownMaxPressure.Enabled = enable;
            this.labelPressureUnit.Enabled = enable;
            this.labelMaxFlow.Enabled = enable;
            this.numericUpDownMaxFlow.Enabled = enable;
            this.labelFlowUnit.Enabled = enable;

        }

        private void Inlet_CheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabledProperties();
        }

        /// <summary>
        /// Cancelling keeps focus in the text box until the name passes the shared validity check.
        /// </summary>
        private void OnDeviceNameValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !GC7890ConfigXml.IsValidChromeleonDeviceName(sender);
        }

        /// <summary>
        /// Shared by both temperature inputs. Example: min 100.0 and max 104.0 differ by 4.0, which
        /// is below 5.0, so the message shows and focus stays.
        /// </summary>
        private void OnNumericInletTemperature_Validating(object sender, CancelEventArgs e)
        {
            if (numericUpDownMaxTemp.Value - numericUpDownMinTemp.Value < 5.0M)
            {
                MessageBox.Show(Properties.Resources.ERROR_TEMPERATURE_MISMATCH, Properties.Resources.ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Shared Leave handler for all four numeric inputs. It hands the control that lost focus
        /// to the shared writer.
        /// </summary>
        private void numericUpDown_Leave(object sender, EventArgs e)
        {
            GC7890ConfigXml.WriteAllValues(sender);
        }

        /// <summary>
        /// Fires on every SelectedIndexChanged, including ones caused by setting the data source or
        /// binding. Comparing with m_LastTypeIndex filters out repeats of the same index.
        /// </summary>
        private void TypeChanged(object sender, EventArgs e)
        {
            int selectedIndex = comboBoxType.SelectedIndex;

            if (selectedIndex != m_LastTypeIndex)
            {
                // Location, installed state and name are read before ReconfigureDevice and written
                // back after it, so they survive the type change.
                string location = m_InletConfig.ExtendedConfiguration.Location;
                bool isInstalled = checkBoxInstalled.Checked;
                string deviceName = textBoxDeviceName.Text;

                // Don't do this before the control is visible, because ReconfigureDevice will update the UI, 
                // and then the bindings in Bind() will overwrite the UI. Happens when defaults for a second device are set.
                if (Visible && !String.IsNullOrEmpty(deviceName))
                {
                    // Get the type by index. That is the most reliable approach at this stage, when the .xml config file has not been updated yet.
                    // The ComboBox will still show the old friendlyName. 
                    string selectedType = GC7890ConfigXml.SupportedInlets[comboBoxType.SelectedIndex].Name;

                    m_ConfigManager.ReconfigureDevice(m_InletConfig, "Inlet", selectedType);
                    m_InletConfig.ExtendedConfiguration.Location = location;
                    m_InletConfig.ExtendedConfiguration.Installed = isInstalled;
                    // The installed state is copied into the fixed config and the heater's configs
                    // as well, so all four flags agree.
                    m_InletConfig.FixedConfiguration.ConfiguredForGC = isInstalled;
                    m_InletConfig.ExtendedConfiguration.TypeID = selectedType;
                    m_InletConfig.ExtendedConfiguration.DeviceName = deviceName;
                    m_InletConfig.HeaterConfiguration.FixedConfiguration.ConfiguredForGC = isInstalled;
                    m_InletConfig.HeaterConfiguration.ExtendedConfiguration.Installed = isInstalled;

                    // Limits for the new type are set before ResetBindings reloads the values into
                    // the controls.
                    UpDateNumericUpDownLimits();

                    // Update or the new numericUpDown values will not be properly loaded into the gui
                    m_BindingSource.ResetBindings(false);
                }

                // Runs even when reconfiguration was skipped, so enabled states still follow the
                // checkbox.
                UpdateEnabledProperties();
            }
            // Recorded even when reconfiguration was skipped. The same index therefore does not
            // trigger it later.
            m_LastTypeIndex = selectedIndex;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and event wiring. The temperature and flow ranges set here are replaced by
        /// UpDateNumericUpDownLimits once an inlet is bound.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InletControl));
            this.checkBoxInstalled = new CheckBox();
            this.labelDeviceName = new Label();
            this.labelMinTemp = new Label();
            this.labelMaxTemp = new Label();
            this.labelMaxPressure = new Label();
            this.labelMaxFlow = new Label();
            this.labelType = new Label();
            this.labelTemp1Unit = new Label();
            this.labeTemp2Unit = new Label();
            this.labelPressureUnit = new Label();
            this.labelFlowUnit = new Label();
            this.textBoxDeviceName = new TextBox();
            this.comboBoxType = new ComboBox();
            this.numericUpDownMinTemp = new NumericUpDown();
            this.numericUpDownMaxTemp = new NumericUpDown();
            this.numericUpDownMaxPressure = new NumericUpDown();
            this.numericUpDownMaxFlow = new NumericUpDown();
            ((ISupportInitialize)(this.numericUpDownMinTemp)).BeginInit();
            ((ISupportInitialize)(this.numericUpDownMaxTemp)).BeginInit();
            ((ISupportInitialize)(this.numericUpDownMaxPressure)).BeginInit();
            ((ISupportInitialize)(this.numericUpDownMaxFlow)).BeginInit();
            this.SuspendLayout();
            // checkBoxInstalled
            resources.ApplyResources(this.checkBoxInstalled, "checkBoxInstalled");
            this.checkBoxInstalled.Name = "checkBoxInstalled";
            this.checkBoxInstalled.UseVisualStyleBackColor = true;
            this.checkBoxInstalled.CheckedChanged += new EventHandler(this.Inlet_CheckedChanged);
            // labelDeviceName
            resources.ApplyResources(this.labelDeviceName, "labelDeviceName");
            this.labelDeviceName.Name = "labelDeviceName";
            // labelMinTemp
            resources.ApplyResources(this.labelMinTemp, "labelMinTemp");
            this.labelMinTemp.Name = "labelMinTemp";
            // labelMaxTemp
            resources.ApplyResources(this.labelMaxTemp, "labelMaxTemp");
            this.labelMaxTemp.Name = "labelMaxTemp";
            // labelMaxPressure
            resources.ApplyResources(this.labelMaxPressure, "labelMaxPressure");
            this.labelMaxPressure.Name = "labelMaxPressure";
            // labelMaxFlow
            resources.ApplyResources(this.labelMaxFlow, "labelMaxFlow");
            this.labelMaxFlow.Name = "labelMaxFlow";
            // labelType
            resources.ApplyResources(this.labelType, "labelType");
            this.labelType.Name = "labelType";
            // labelTemp1Unit
            resources.ApplyResources(this.labelTemp1Unit, "labelTemp1Unit");
            this.labelTemp1Unit.Name = "labelTemp1Unit";
            // labeTemp2Unit
            resources.ApplyResources(this.labeTemp2Unit, "labeTemp2Unit");
            this.labeTemp2Unit.Name = "labeTemp2Unit";
            // labelPressureUnit
            resources.ApplyResources(this.labelPressureUnit, "labelPressureUnit");
            this.labelPressureUnit.Name = "labelPressureUnit";
            // labelFlowUnit
            resources.ApplyResources(this.labelFlowUnit, "labelFlowUnit");
            this.labelFlowUnit.Name = "labelFlowUnit";
            // textBoxDeviceName
            resources.ApplyResources(this.textBoxDeviceName, "textBoxDeviceName");
            this.textBoxDeviceName.Name = "textBoxDeviceName";
            this.textBoxDeviceName.Validating += new CancelEventHandler(this.OnDeviceNameValidating);
            // comboBoxType
            this.comboBoxType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxType, "comboBoxType");
            this.comboBoxType.Name = "comboBoxType";
            this.comboBoxType.SelectedIndexChanged += new EventHandler(this.TypeChanged);
            // numericUpDownMinTemp
            this.numericUpDownMinTemp.DecimalPlaces = 1;
            resources.ApplyResources(this.numericUpDownMinTemp, "numericUpDownMinTemp");
            this.numericUpDownMinTemp.Maximum = 445M;
            this.numericUpDownMinTemp.Minimum = -160M;
            this.numericUpDownMinTemp.Name = "numericUpDownMinTemp";
            this.numericUpDownMinTemp.Validating += new CancelEventHandler(this.OnNumericInletTemperature_Validating);
            this.numericUpDownMinTemp.Leave += new EventHandler(this.numericUpDown_Leave);
            // numericUpDownMaxTemp
            this.numericUpDownMaxTemp.DecimalPlaces = 1;
            resources.ApplyResources(this.numericUpDownMaxTemp, "numericUpDownMaxTemp");
            this.numericUpDownMaxTemp.Maximum = 450M;
            this.numericUpDownMaxTemp.Minimum = -155M;
            this.numericUpDownMaxTemp.Name = "numericUpDownMaxTemp";
            this.numericUpDownMaxTemp.Validating += new CancelEventHandler(this.OnNumericInletTemperature_Validating);
            this.numericUpDownMaxTemp.Leave += new EventHandler(this.numericUpDown_Leave);
            // numericUpDownMaxPressure
            this.numericUpDownMaxPressure.DecimalPlaces = 1;
            resources.ApplyResources(this.numericUpDownMaxPressure, "numericUpDownMaxPressure");
            this.numericUpDownMaxPressure.Name = "numericUpDownMaxPressure";
            this.numericUpDownMaxPressure.Leave += new EventHandler(this.numericUpDown_Leave);
            // numericUpDownMaxFlow
            this.numericUpDownMaxFlow.DecimalPlaces = 3;
            this.numericUpDownMaxFlow.Increment = 10M;
            resources.ApplyResources(this.numericUpDownMaxFlow, "numericUpDownMaxFlow");
            this.numericUpDownMaxFlow.Maximum = 1250M;
            this.numericUpDownMaxFlow.Name = "numericUpDownMaxFlow";
            this.numericUpDownMaxFlow.Leave += new EventHandler(this.numericUpDown_Leave);
            // InletControl
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.numericUpDownMaxFlow);
            this.Controls.Add(this.checkBoxInstalled);
            this.Controls.Add(this.numericUpDownMaxPressure);
            this.Controls.Add(this.labelDeviceName);
            this.Controls.Add(this.numericUpDownMaxTemp);
            this.Controls.Add(this.labelMinTemp);
            this.Controls.Add(this.numericUpDownMinTemp);
            this.Controls.Add(this.labelMaxTemp);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.labelMaxPressure);
            this.Controls.Add(this.textBoxDeviceName);
            this.Controls.Add(this.labelMaxFlow);
            this.Controls.Add(this.labelFlowUnit);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.labelPressureUnit);
            this.Controls.Add(this.labelTemp1Unit);
            this.Controls.Add(this.labeTemp2Unit);
            this.Name = "InletControl";
            ((ISupportInitialize)(this.numericUpDownMinTemp)).EndInit();
            ((ISupportInitialize)(this.numericUpDownMaxTemp)).EndInit();
            ((ISupportInitialize)(this.numericUpDownMaxPressure)).EndInit();
            ((ISupportInitialize)(this.numericUpDownMaxFlow)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
