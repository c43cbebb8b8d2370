/*
 * Edits the oven's minimum and maximum temperature and its cryo type in a WinForms user control
 * bound to one OvenConfig through a BindingSource. Each cryo type maps to its own lowest allowed
 * temperature. Choosing a type moves the input limits, resets the min value, reloads the bindings
 * and writes the values out. The max temperature is kept at least TEMPERATURE_GUARD above the min,
 * both through its Minimum and through validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GC7890Config.Tools;
using GC7890ConfigHelper;

namespace GC7890Config
{
    public class OvenControl : UserControl
    {
        /// <summary>
        /// Index last handled by the cryo combo handler. It starts at -1, so the first real
        /// selection counts as a change.
        /// </summary>
        private int m_LastTypeIndex = -1;
        private BindingSource m_BindingSource;
        private OvenConfig m_OvenConfig;

        /// <summary>
        /// Maps each cryo type name to the oven's lowest allowed temperature, filled from the
        /// config in Bind. A type not in the map leaves the limits unchanged.
        /// </summary>
        private Dictionary<string, double> m_SupportCryoDictionary;

        // The minimum destance between min and max temperature
        private static readonly decimal TEMPERATURE_GUARD = 5.0M;

        private IContainer components;
        private NumericUpDown numericUpDownMaxTemp;
        private Label labelMinTemp;
        private NumericUpDown numericUpDownMinTemp;
        private Label labelMaxTemp;
        private ComboBox comboBoxCryoType;
        private Label labelCryoType;
        private Label labelTemp1Unit;
        private Label labeTemp2Unit;

        public OvenControl()
        {
            InitializeComponent();
            m_BindingSource = new BindingSource();
        }

        /// <summary>
        /// Clears the source first so it holds only this config. The dictionary must exist before
        /// the combo is bound, because binding can fire the selection handler, which reads it.
        /// </summary>
        internal void Bind(OvenConfig config)
        {
            m_OvenConfig = config;

            //Bind the data source
            m_BindingSource.Clear();
            m_BindingSource.Add(config);

            //Create a cryo dictionary for ease of comparison
            m_SupportCryoDictionary = new Dictionary<string, double> { { "NONE", m_OvenConfig.ExtendedConfiguration.MinNoneCryo }, { "CO2", m_OvenConfig.ExtendedConfiguration.MinCO2Cryo }, { "N2", m_OvenConfig.ExtendedConfiguration.MinN2Cryo } };

            //Bind the cryo type combobox
            comboBoxCryoType.DataSource = GC7890ConfigXml.SupportedCyros.Clone();
            comboBoxCryoType.DisplayMember = "FriendlyName";
            comboBoxCryoType.ValueMember = "Name";
            comboBoxCryoType.DataBindings.Add("SelectedValue", m_BindingSource, "ExtendedConfiguration.CryoType");
            // Applies the limits for the config's own cryo type, so the saved MinTemperature is
            // kept.
            UpdateNumericUpDownLimits(m_OvenConfig.ExtendedConfiguration.CryoType);

            //Bind the temperature controls after updating their limits.
            numericUpDownMinTemp.DataBindings.Add("Value", m_BindingSource, "ExtendedConfiguration.MinTemperature");
            numericUpDownMaxTemp.DataBindings.Add("Value", m_BindingSource, "ExtendedConfiguration.MaxTemperature");

        }

        /// <summary>
        /// Example: for CO2 with MinCO2Cryo at -40, the min input's Minimum becomes -40 and the max
        /// input's Minimum becomes -35. The saved MinTemperature is restored only when the type
        /// equals the config's current one. For any other type the min value drops to the new
        /// minimum.
        /// </summary>
        private void UpdateNumericUpDownLimits(string cryoType)
        {
            if (m_OvenConfig != null)
            {
                if (m_SupportCryoDictionary.ContainsKey(cryoType))
                {
                    decimal minimum = Convert.ToDecimal(m_SupportCryoDictionary[cryoType]);
                    numericUpDownMinTemp.Minimum = minimum;
                    numericUpDownMaxTemp.Minimum = minimum + TEMPERATURE_GUARD;
                    //Store the value for the current cryo type.
                    if (!String.IsNullOrEmpty(cryoType) &&
                        cryoType.Equals(m_OvenConfig.ExtendedConfiguration.CryoType, StringComparison.InvariantCulture))
                    {
                        numericUpDownMinTemp.Value = Convert.ToDecimal(m_OvenConfig.ExtendedConfiguration.MinTemperature);
                    }
                    else
                    {
                        numericUpDownMinTemp.Value = minimum;
                    }
                    //Update or the new numericUpDown values will not be properly loaded into the gui
                    m_BindingSource.ResetBindings(false);

                    //Update the computer side config
                    GC7890ConfigXml.WriteAllValues(this);
                }
            }
        }

        /// <summary>
        /// Shared by both temperature inputs. Cancelling keeps focus until the max is at least 5.0
        /// above the min.
        /// </summary>
        private void OnNumericOvenTemperature_Validating(object sender, CancelEventArgs e)
        {
            if (numericUpDownMaxTemp.Value - numericUpDownMinTemp.Value < TEMPERATURE_GUARD)
            {
                MessageBox.Show(Properties.Resources.ERROR_TEMPERATURE_MISMATCH, Properties.Resources.ERROR_CAPTION, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                e.Cancel = true;
            }
        }

        private void numericUpDown_Leave(object sender, EventArgs e)
        {
            GC7890ConfigXml.WriteAllValues(sender);
        }

        private void comboBoxCryoType_SelectedIndexChanged(object sender, EventArgs e)
        {
            int selectedIndex = comboBoxCryoType.SelectedIndex;
            // Skips index -1, meaning no selection, and any repeat of the last handled index.
            if (selectedIndex != m_LastTypeIndex && selectedIndex >= 0)
            {
                // Get the type by index. That is the most reliable approach at this stage, when the .xml config file has not been updated yet.
                // The ComboBox will still show the old friendlyName. 
                string selectedType = GC7890ConfigXml.SupportedCyros[comboBoxCryoType.SelectedIndex].Name;
                UpdateNumericUpDownLimits(selectedType);
            }
            // Stored even for -1, so the next valid selection always counts as a change.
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
        /// Layout and event wiring. Both temperature inputs share the validating and Leave
        /// handlers, and their lower limits are replaced by the cryo minimum when bound.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(OvenControl));
            this.numericUpDownMaxTemp = new NumericUpDown();
            this.labelMinTemp = new Label();
            this.numericUpDownMinTemp = new NumericUpDown();
            this.labelMaxTemp = new Label();
            this.comboBoxCryoType = new ComboBox();
            this.labelCryoType = new Label();
            this.labelTemp1Unit = new Label();
            this.labeTemp2Unit = new Label();
            ((ISupportInitialize)(this.numericUpDownMaxTemp)).BeginInit();
            ((ISupportInitialize)(this.numericUpDownMinTemp)).BeginInit();
            this.SuspendLayout();
            // numericUpDownMaxTemp
            this.numericUpDownMaxTemp.DecimalPlaces = 1;
            resources.ApplyResources(this.numericUpDownMaxTemp, "numericUpDownMaxTemp");
            this.numericUpDownMaxTemp.Maximum = 450M;
            this.numericUpDownMaxTemp.Minimum = -75M;
            this.numericUpDownMaxTemp.Name = "numericUpDownMaxTemp";
            this.numericUpDownMaxTemp.Validating += new CancelEventHandler(this.OnNumericOvenTemperature_Validating);
            this.numericUpDownMaxTemp.Leave += new EventHandler(this.numericUpDown_Leave);
            // labelMinTemp
            resources.ApplyResources(this.labelMinTemp, "labelMinTemp");
            this.labelMinTemp.Name = "labelMinTemp";
            // numericUpDownMinTemp
            this.numericUpDownMinTemp.DecimalPlaces = 1;
            resources.ApplyResources(this.numericUpDownMinTemp, "numericUpDownMinTemp");
            this.numericUpDownMinTemp.Maximum = 445M;
            this.numericUpDownMinTemp.Minimum = -80M;
            this.numericUpDownMinTemp.Name = "numericUpDownMinTemp";
            this.numericUpDownMinTemp.Validating += new CancelEventHandler(this.OnNumericOvenTemperature_Validating);
            this.numericUpDownMinTemp.Leave += new EventHandler(this.numericUpDown_Leave);
            // labelMaxTemp
            resources.ApplyResources(this.labelMaxTemp, "labelMaxTemp");
            this.labelMaxTemp.Name = "labelMaxTemp";
            // comboBoxCryoType
            this.comboBoxCryoType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxCryoType.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxCryoType, "comboBoxCryoType");
            this.comboBoxCryoType.Name = "comboBoxCryoType";
            this.comboBoxCryoType.SelectedIndexChanged += new EventHandler(this.comboBoxCryoType_SelectedIndexChanged);
            // labelCryoType
            resources.ApplyResources(this.labelCryoType, "labelCryoType");
            this.labelCryoType.Name = "labelCryoType";
            // labelTemp1Unit
            resources.ApplyResources(this.labelTemp1Unit, "labelTemp1Unit");
            this.labelTemp1Unit.Name = "labelTemp1Unit";
            // labeTemp2Unit
            resources.ApplyResources(this.labeTemp2Unit, "labeTemp2Unit");
            this.labeTemp2Unit.Name = "labeTemp2Unit";
            // OvenControl
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.numericUpDownMaxTemp);
            this.Controls.Add(this.labelMinTemp);
            this.Controls.Add(this.numericUpDownMinTemp);
            this.Controls.Add(this.labelMaxTemp);
            this.Controls.Add(this.comboBoxCryoType);
            this.Controls.Add(this.labelCryoType);
            this.Controls.Add(this.labelTemp1Unit);
            this.Controls.Add(this.labeTemp2Unit);
            this.Name = "OvenControl";
            ((ISupportInitialize)(this.numericUpDownMaxTemp)).EndInit();
            ((ISupportInitialize)(this.numericUpDownMinTemp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
