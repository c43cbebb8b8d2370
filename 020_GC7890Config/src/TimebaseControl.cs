/*
 * Presents and edits the timebase settings of the main device in a user control. Bind wires the
 * front and back instrument combo boxes, the dual-control check box and the timeout field to the
 * main device's extended configuration. It also fills a grid with one editable location row for
 * each installed column, detector, auxiliary EPC, auxiliary PCM and eligible valve. Each grid row
 * wraps the device's own ExtendedConfig, so edits in the grid go straight into that configuration.
 * After each binding pass, the grid's location cells are given a list of choices, and the enabled
 * state of the dual-control inputs follows the two instrument selections.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using GC7890ConfigHelper;
namespace GC7890Config
{
    public class TimebaseControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Row object for the grid: reads and writes pass through to the wrapped ExtendedConfig, so
        /// a location chosen in a cell is stored in the device configuration at once.
        /// </summary>
        private class InstrumentAdaptor
        {
            private ExtendedConfig m_ExtendedConfig;

            /// <summary>
            /// Decides whether the row's location cell offers Both in addition to Front and Back;
            /// it is fixed when the row is built.
            /// </summary>
            private Boolean m_SupportsBothLocations;

            public string DeviceName
            {
                get
                {
                    return m_ExtendedConfig.DeviceName;
                }
                set
                {
                    m_ExtendedConfig.DeviceName = value;
                }
            }

            public GC7890Client.TimebaseLocation Location
            {
                get
                {
                    return m_ExtendedConfig.InstalledOnInstrument;
                }
                set
                {
                    m_ExtendedConfig.InstalledOnInstrument = value;
                }
            }

            public bool SupportsBothLocations
            {
                get
                {
                    return m_SupportsBothLocations;
                }
            }

            public InstrumentAdaptor(ExtendedConfig config, Boolean supportBoth)
            {
                m_ExtendedConfig = config;
                m_SupportsBothLocations = supportBoth;
            }
        }

        /// <summary>
        /// Pairs a location value with its display text, used as an item list for the grid's
        /// combo-box cells (display FriendlyName, value Location).
        /// </summary>
        private class FriendlyMap
        {
            private string m_FriendlyName;
            private GC7890Client.TimebaseLocation m_Location;

            public string FriendlyName
            {
                get
                {
                    return m_FriendlyName;
                }
            }

            public GC7890Client.TimebaseLocation Location
            {
                get
                {
                    return m_Location;
                }
            }

            public FriendlyMap(GC7890Client.TimebaseLocation location, string friendlyName)
            {
                m_FriendlyName = friendlyName;
                m_Location = location;
            }
        }

        ConfigManager m_ConfigManager;
        /// <summary>
        /// Source for the main device's extended configuration, shared by the four top-level
        /// bindings.
        /// </summary>
        BindingSource m_TimebaseBinding = new BindingSource();
        /// <summary>
        /// Wraps m_InstrumentAdaptor; the list object is cleared and refilled, never replaced, so
        /// this binding stays attached to it.
        /// </summary>
        BindingSource m_GridViewBinding = new BindingSource();
        /// <summary>
        /// Choices including Both, for rows whose SupportsBothLocations is true.
        /// </summary>
        List<FriendlyMap> m_FriendlyLocationMap1 = new List<FriendlyMap>();
        /// <summary>
        /// Choices limited to Front and Back.
        /// </summary>
        List<FriendlyMap> m_FriendlyLocationMap2 = new List<FriendlyMap>();
        List<InstrumentAdaptor> m_InstrumentAdaptor = new List<InstrumentAdaptor>();

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelFront;
        private System.Windows.Forms.Label labelBack;
        private System.Windows.Forms.DataGridView dataGridView1;
        private InstrumentComboBox frontInstrumentComboBox;
        private InstrumentComboBox backInstrumentComboBox;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDevice;
        private System.Windows.Forms.DataGridViewComboBoxColumn ColumnLocation;
        private System.Windows.Forms.CheckBox checkBoxEnableDualControl;
        private System.Windows.Forms.Label labelDualTimout;
        private System.Windows.Forms.NumericUpDown numericUpDownDualTimeout;
        private System.Windows.Forms.Label labelUnitDualTimeout;

        public TimebaseControl()
        {
            // Controls must exist before anything else touches them.
            InitializeComponent();

            Initialize();
        }

        private void Initialize()
        {
            m_FriendlyLocationMap1.Add(new FriendlyMap(GC7890Client.TimebaseLocation.Front, Properties.Resources.FRONT_LOCATION));
            m_FriendlyLocationMap1.Add(new FriendlyMap(GC7890Client.TimebaseLocation.Back, Properties.Resources.BACK_LOCATION));
            m_FriendlyLocationMap1.Add(new FriendlyMap(GC7890Client.TimebaseLocation.Both, Properties.Resources.BOTH_LOCATION));

            m_FriendlyLocationMap2.Add(new FriendlyMap(GC7890Client.TimebaseLocation.Front, Properties.Resources.FRONT_LOCATION));
            m_FriendlyLocationMap2.Add(new FriendlyMap(GC7890Client.TimebaseLocation.Back, Properties.Resources.BACK_LOCATION));
        }

        /// <summary>
        /// Must run before UpdateGridView, because the rebuild reads m_ConfigManager. The combo
        /// boxes get their instrument list before their SelectedValue bindings are added, so the
        /// bound IDs have items to match.
        /// </summary>
        public void Bind(ConfigManager configManager, Mivotor.Torrerix.DDK.IInstrumentInfo instrumentInfo)
        {
            m_ConfigManager = configManager;

            frontInstrumentComboBox.SetInstrumentInfo(instrumentInfo);
            backInstrumentComboBox.SetInstrumentInfo(instrumentInfo);

            m_TimebaseBinding.DataSource = configManager.GetMainDeviceConfig().ExtendedConfiguration;

            frontInstrumentComboBox.DataBindings.Add("SelectedValue", m_TimebaseBinding, "FrontInstrument");
            backInstrumentComboBox.DataBindings.Add("SelectedValue", m_TimebaseBinding, "BackInstrument");
            checkBoxEnableDualControl.DataBindings.Add("Checked", m_TimebaseBinding, "EnableFlexibleDualControl");
            numericUpDownDualTimeout.DataBindings.Add("Value", m_TimebaseBinding, "DualTimeout");

            // The adaptor list is filled before it becomes the grid's source, and DataPropertyName
            // is set so the first two columns show DeviceName and Location.
            BuidAdaptor();
            dataGridView1.Columns[0].DataPropertyName = "DeviceName";
            dataGridView1.Columns[1].DataPropertyName = "Location";
            
            m_GridViewBinding.DataSource = m_InstrumentAdaptor;
            dataGridView1.DataSource = m_GridViewBinding;

            // The bindings above may set the combo and check box values without a later event, so
            // the enabled state is computed once here.
            UpdateEnabledProperties();
        }

        /// <summary>
        /// Rebuilds the row list from the current configuration, keeping only entries whose
        /// Installed flag is set, in the order columns, detectors, aux EPC, aux PCM, valves.
        /// </summary>
        private void BuidAdaptor()
        {
            m_InstrumentAdaptor.Clear();

            foreach (ColumnConfig column in m_ConfigManager.GetColumnConfig())
            {
                if (column.ExtendedConfiguration.Installed)
                {
                    m_InstrumentAdaptor.Add(new InstrumentAdaptor(column.ExtendedConfiguration, false));
                }
            }

            foreach (DetectorConfig detector in m_ConfigManager.GetDetectorConfig())
            {
                if (detector.ExtendedConfiguration.Installed)
                {
                    m_InstrumentAdaptor.Add(new InstrumentAdaptor(detector.ExtendedConfiguration, false));
                }
            }

            foreach (AuxEPCConfig auxEPCConfig in m_ConfigManager.GetAuxEPCConfig())
            {
                if (auxEPCConfig.ExtendedConfiguration.Installed)
                {
                    m_InstrumentAdaptor.Add(new InstrumentAdaptor(auxEPCConfig.ExtendedConfiguration, false));
                }
            }

            foreach (AuxPCMConfig auxPCMConfig in m_ConfigManager.GetAuxPCMConfig())
            {
                if (auxPCMConfig.ExtendedConfiguration.Installed)
                {
                    m_InstrumentAdaptor.Add(new InstrumentAdaptor(auxPCMConfig.ExtendedConfiguration, false));
                }
            }

            foreach (ValveConfig valveConfig in m_ConfigManager.GetValveConfig())
            {
                if (valveConfig.ExtendedConfiguration.Installed)
                {
                    // Valve types not listed here get no row.
                    switch (valveConfig.ExtendedConfiguration.Type)
                    {
                        case Agilent.Analytical.WS7890.Client.ValveType.TwoPosition:
                        case Agilent.Analytical.WS7890.Client.ValveType.TenPort:
                            m_InstrumentAdaptor.Add(new InstrumentAdaptor(valveConfig.ExtendedConfiguration, false));
                            break;
                        case Agilent.Analytical.WS7890.Client.ValveType.SixPort:
                            // A six-port valve is listed only when no installed six-port external
                            // valve exists; for example, an installed SixPort plus an installed
                            // SixPortExternal yields no row for the SixPort.
                            if (!m_ConfigManager.GetValveConfig().Exists(item => item.ExtendedConfiguration.Type == Agilent.Analytical.WS7890.Client.ValveType.SixPortExternal && item.ExtendedConfiguration.Installed))
                            {
                                m_InstrumentAdaptor.Add(new InstrumentAdaptor(valveConfig.ExtendedConfiguration, false));
                            }
                            break;
                    }
                }
            }

            // Tells the grid to reload the refilled list. The false argument means the list's item
            // shape is unchanged.
            m_GridViewBinding.ResetBindings(false);
        }

        /// <summary>
        /// Called from outside when installed devices change, so the grid shows the current set.
        /// </summary>
        public void UpdateGridView()
        {
            BuidAdaptor();
        }

        /// <summary>
        /// Dual control only makes sense with two different instruments: if both combos are at
        /// index 0, the check box is disabled. The timeout controls are then disabled too, even
        /// when the box stays checked.
        /// </summary>
        internal void UpdateEnabledProperties()
        {
            checkBoxEnableDualControl.Enabled = frontInstrumentComboBox.SelectedIndex != backInstrumentComboBox.SelectedIndex;
            labelDualTimout.Enabled = labelUnitDualTimeout.Enabled = numericUpDownDualTimeout.Enabled = checkBoxEnableDualControl.Enabled && checkBoxEnableDualControl.Checked;
        }

        /// <summary>
        /// Runs after each binding pass, so cell choice lists are applied again whenever rows are
        /// recreated.
        /// </summary>
        private void dataGridView1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                // Column 1 is ColumnLocation, a combo-box column, so the cast matches every row.
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)row.Cells[1];
                if (((InstrumentAdaptor)row.DataBoundItem).SupportsBothLocations)
                {
                    FriendlyMap[] maps = new FriendlyMap[m_FriendlyLocationMap1.Count];
                    m_FriendlyLocationMap1.CopyTo(maps);
                    cell.DataSource = m_FriendlyLocationMap1;
                }
                else
                {
                    FriendlyMap[] maps = new FriendlyMap[m_FriendlyLocationMap2.Count];
                    m_FriendlyLocationMap2.CopyTo(maps);
                    cell.DataSource = m_FriendlyLocationMap2;
                }              
                // Location as value member matches the adaptor's Location property, so the cell
                // reads and writes the enum value while showing its text.
                cell.DisplayMember = "FriendlyName";
                cell.ValueMember = "Location";
            }

            // The grid auto-generates a column for the bound SupportsBothLocations property, which
            // has no designer column; it lands at index 2 and is hidden here.
            dataGridView1.Columns[2].Visible = false;
        }

        /// <summary>
        /// Shared by both instrument combo boxes.
        /// </summary>
        private void OnInstrumentComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateEnabledProperties();
        }

        private void OnEnableFlexibleDualControlCheckedChanged(object sender, EventArgs e)
        {
            UpdateEnabledProperties();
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
        /// Builds the child controls and wires the events this class relies on: DataBindingComplete
        /// on the grid, CheckedChanged on the check box, and SelectedIndexChanged on both combo
        /// boxes. The two grid columns added here are indexed 0 and 1 by Bind and the binding
        /// handler, so their order must not change.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimebaseControl));
            System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle deviceCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.labelFront = new System.Windows.Forms.Label();
            this.labelBack = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.ColumnDevice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLocation = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.checkBoxEnableDualControl = new System.Windows.Forms.CheckBox();
            this.labelDualTimout = new System.Windows.Forms.Label();
            this.numericUpDownDualTimeout = new System.Windows.Forms.NumericUpDown();
            this.labelUnitDualTimeout = new System.Windows.Forms.Label();
            this.backInstrumentComboBox = new InstrumentComboBox();
            this.frontInstrumentComboBox = new InstrumentComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDualTimeout)).BeginInit();
            this.SuspendLayout();
            // 
            // labelFront
            // 
            resources.ApplyResources(this.labelFront, "labelFront");
            this.labelFront.Name = "labelFront";
            // 
            // labelBack
            // 
            resources.ApplyResources(this.labelBack, "labelBack");
            this.labelBack.Name = "labelBack";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = System.Drawing.SystemColors.Control;
            headerCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnDevice,
            this.ColumnLocation});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = defaultCellStyle;
            resources.ApplyResources(this.dataGridView1, "dataGridView1");
            this.dataGridView1.Name = "dataGridView1";
            rowHeaderCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeaderCellStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeaderCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            rowHeaderCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeaderCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeaderCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeaderCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = rowHeaderCellStyle;
            this.dataGridView1.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dataGridView1_DataBindingComplete);
            // 
            // ColumnDevice
            // 
            this.ColumnDevice.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            deviceCellStyle.BackColor = System.Drawing.SystemColors.Control;
            deviceCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            deviceCellStyle.SelectionBackColor = System.Drawing.SystemColors.Control;
            deviceCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            this.ColumnDevice.DefaultCellStyle = deviceCellStyle;
            resources.ApplyResources(this.ColumnDevice, "ColumnDevice");
            this.ColumnDevice.Name = "ColumnDevice";
            this.ColumnDevice.ReadOnly = true;
            // 
            // ColumnLocation
            // 
            this.ColumnLocation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.ColumnLocation, "ColumnLocation");
            this.ColumnLocation.Name = "ColumnLocation";
            // 
            // checkBoxEnableDualControl
            // 
            resources.ApplyResources(this.checkBoxEnableDualControl, "checkBoxEnableDualControl");
            this.checkBoxEnableDualControl.Name = "checkBoxEnableDualControl";
            this.checkBoxEnableDualControl.UseVisualStyleBackColor = true;
            this.checkBoxEnableDualControl.CheckedChanged += new System.EventHandler(this.OnEnableFlexibleDualControlCheckedChanged);
            // 
            // labelDualTimout
            // 
            resources.ApplyResources(this.labelDualTimout, "labelDualTimout");
            this.labelDualTimout.Name = "labelDualTimout";
            // 
            // numericUpDownDualTimeout
            // 
            resources.ApplyResources(this.numericUpDownDualTimeout, "numericUpDownDualTimeout");
            this.numericUpDownDualTimeout.Maximum = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.numericUpDownDualTimeout.Name = "numericUpDownDualTimeout";
            // 
            // labelUnitDualTimeout
            // 
            resources.ApplyResources(this.labelUnitDualTimeout, "labelUnitDualTimeout");
            this.labelUnitDualTimeout.Name = "labelUnitDualTimeout";
            // 
            // backInstrumentComboBox
            // 
            this.backInstrumentComboBox.DisplayMember = "InstrumentName";
            this.backInstrumentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.backInstrumentComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.backInstrumentComboBox, "backInstrumentComboBox");
            this.backInstrumentComboBox.Name = "backInstrumentComboBox";
            this.backInstrumentComboBox.ValueMember = "InstrumentID";
            this.backInstrumentComboBox.SelectedIndexChanged += new System.EventHandler(this.OnInstrumentComboBoxSelectedIndexChanged);
            // 
            // frontInstrumentComboBox
            // 
            this.frontInstrumentComboBox.DisplayMember = "InstrumentName";
            this.frontInstrumentComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.frontInstrumentComboBox.FormattingEnabled = true;
            resources.ApplyResources(this.frontInstrumentComboBox, "frontInstrumentComboBox");
            this.frontInstrumentComboBox.Name = "frontInstrumentComboBox";
            this.frontInstrumentComboBox.ValueMember = "InstrumentID";
            this.frontInstrumentComboBox.SelectedIndexChanged += new System.EventHandler(this.OnInstrumentComboBoxSelectedIndexChanged);
            // 
            // TimebaseControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelUnitDualTimeout);
            this.Controls.Add(this.numericUpDownDualTimeout);
            this.Controls.Add(this.labelDualTimout);
            this.Controls.Add(this.checkBoxEnableDualControl);
            this.Controls.Add(this.backInstrumentComboBox);
            this.Controls.Add(this.frontInstrumentComboBox);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.labelBack);
            this.Controls.Add(this.labelFront);
            this.Name = "TimebaseControl";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDualTimeout)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
