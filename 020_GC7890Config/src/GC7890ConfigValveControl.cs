using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Agilent.Analytical.WS7890.Client;
using GC7890ConfigHelper;
using GC7890Client;
using GC7890Config.Tools;

namespace GC7890Config
{
    public partial class ValveControl : UserControl
    {
        #region Public methods

		public ValveControl()
		{
            InitializeComponent();

            dataGridView1.AutoGenerateColumns = false;

            m_BindingSource.CurrentItemChanged += new EventHandler(CurrentItemChanged);
            m_FirstValve_BS.CurrentItemChanged += new EventHandler(CurrentItemChanged);
            m_SecondValve_BS.CurrentItemChanged += new EventHandler(CurrentItemChanged);
        }

        #endregion
        #region Internal methods

        internal void Bind(List<ValveConfig> configList)
        {
            // The adaptor list and gas sampling list are built from the same sorted list, so index
            // n in both refers to the same valve.
            m_AdaptorList = BuildAdaptorList(configList);
            m_BindingSource.DataSource = m_AdaptorList;

            m_GasSamplingLocationList = BuildGasSamplingLocationList(m_AdaptorList);

            dataGridView1.Columns[0].DataPropertyName = "Installed";
            dataGridView1.Columns[1].DataPropertyName = "Channel";
            dataGridView1.Columns[2].DataPropertyName = "DeviceName";
            dataGridView1.Columns[3].DataPropertyName = "Type";

            labelFirstValve.DataBindings.Add("Text", m_FirstValve_BS, "DeviceName");
            labelFirstValve.DataBindings.Add("Enabled", m_FirstValve_BS, "Visible");
            comboBoxFirstValveLocation.DataBindings.Add("Enabled", m_FirstValve_BS, "Visible");
            // Each combo box gets its own clone of the location map; a shared list would give both
            // boxes one currency manager, so a choice in one would move the other.
            comboBoxFirstValveLocation.DataSource = InjectLocationHelper.InjectLocationMap.Clone();
            comboBoxFirstValveLocation.DisplayMember = "GUI_FriendlyName";
            comboBoxFirstValveLocation.ValueMember = "GUI_GCSide";
            comboBoxFirstValveLocation.DataBindings.Add("SelectedValue", m_FirstValve_BS, "GCSide");

            labelSecondValve.DataBindings.Add("Text", m_SecondValve_BS, "DeviceName");
            labelSecondValve.DataBindings.Add("Enabled", m_SecondValve_BS, "Visible");
            comboBoxSecondValveLocation.DataBindings.Add("Enabled", m_SecondValve_BS, "Visible");
            comboBoxSecondValveLocation.DataSource = InjectLocationHelper.InjectLocationMap.Clone();
            comboBoxSecondValveLocation.DisplayMember = "GUI_FriendlyName";
            comboBoxSecondValveLocation.ValueMember = "GUI_GCSide";
            comboBoxSecondValveLocation.DataBindings.Add("SelectedValue", m_SecondValve_BS, "GCSide");
            
            // The gas sampling binding sources get their data after the label and combo box
            // bindings are in place, so the first CurrentItemChanged already sees fully bound
            // controls, and before the grid's, which positions them.
            m_FirstValve_BS.DataSource = m_GasSamplingLocationList;
            m_SecondValve_BS.DataSource = m_GasSamplingLocationList;

            // Setting the grid's data source raises DataBindingComplete, which fills the per-row
            // type lists and positions the two gas sampling binding sources.
            dataGridView1.DataSource = m_BindingSource;
        }

        private List<ValveAdaptor> BuildAdaptorList(List<ValveConfig> configList)
        {
            List<ValveAdaptor> list = new List<ValveAdaptor>(8);
            foreach (ValveConfig valveConfig in configList)
            {
                list.Add(new ValveAdaptor(valveConfig));
            }
            // Sorting by channel keeps grid row index and gas sampling list index in step, which
            // UpdateInjectPosition relies on when it copies a grid row position into the first and
            // second valve binding sources. Channels lie in 1..8, so the subtraction cannot
            // overflow.
            list.Sort(
                delegate(ValveAdaptor x, ValveAdaptor y)
                    { return x.Channel - y.Channel; } );
            return list;
        }

        private List<GasSamplingLocationAdaptor> BuildGasSamplingLocationList(List<ValveAdaptor> adaptorList)
        {
            List<GasSamplingLocationAdaptor> list = 
                new List<GasSamplingLocationAdaptor>();

            foreach (ValveAdaptor adaptor in adaptorList)
            {
                list.Add(new GasSamplingLocationAdaptor(adaptor));
            }
            return list;
        }

        /// <summary>
        /// Update the injection positions in the bound BindingSources.
        /// 
        /// Implemented very heuristical!
        /// 
        /// </summary>
        private void UpdateInjectPosition()
        {
            int? firstInjectPosition = null;
            int? secondInjectPosition = null;

            int pos = 0;
            // Row order follows the adaptor list, which is sorted by channel, so the first two
            // injection valves found are the two with the lowest channels. Any injection valve
            // beyond the second is ignored here.
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if ((ValveType)row.Cells[TYPE_COLUMN].Value == ValveType.Injection)
                {
                    if (firstInjectPosition == null)
                        firstInjectPosition = pos;
                    else if (secondInjectPosition == null)
                        secondInjectPosition = pos;
                }
                pos++;
            }

            // If no injection valve was found, default to the values 0 and 1, resp.
            m_FirstValve_BS.Position = firstInjectPosition ?? 0;
            // ResetBindings makes the label and combo box re-read Visible and DeviceName, which
            // derive from the valve's current type and name rather than raising change events
            // themselves.
            m_FirstValve_BS.ResetBindings(false);

            // When no second injection valve exists, the second binding source is pointed at
            // whichever row the first is not on, so both never share a row. Example: first at 0
            // gives second 1; first at 3 gives second 0.
            m_SecondValve_BS.Position = secondInjectPosition ?? (m_FirstValve_BS.Position == 0 ? 1 : 0);
            m_SecondValve_BS.ResetBindings(false);
        }

        /// <summary>
        /// Check if the constraints for the valve types are respected. That means if e.g. more
        /// than one injection valves exist. The check has to come here and can't be performed
        /// before the Apply button is hit for a deliberate reason: The user should have the ability
        /// to change the type at first on one valve and then afterwards on an other one, i.e. the 
        /// application shouldn't constrain him to change the valve types in any order he wishes!
        /// </summary>
        /// <param name="type">The valve type to check.</param>
        /// <param name="e">The event arguments.</param>
        /// <returns>True if constraints are violated, otherwise false.</returns>
        private bool CheckValveTypeConstrains(ValveType type, DataGridViewCellValidatingEventArgs e)
        {
            // If the cell already holds this type, nothing changes, so the count below must not be
            // run; otherwise the row being edited would count against its own limit.
            if ((ValveType)dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == type)
                return false; // no need to check if not changed

            int allowedInstances;
            switch (type)
            {
                case ValveType.Column: allowedInstances = 1;
                    break;
                case ValveType.Injection: allowedInstances = 2;
                    break;
                default: return false; // no constraints for unknown or isothermal valves
            }

            // seek for min. one valve with this type, but the target valve
            int instances = 0;
            // The count includes every row, the edited one too, but that row's old type differs
            // from the new one, so it adds nothing. Example: with two injection valves already
            // set, a third row switched to Injection finds instances = 2 >= 2 and is refused.
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                if (((ValveType)row.Cells[e.ColumnIndex].Value) == type) 
                    instances++;
            }

            // allow entering this type if no "too much" valves with this type installed
            if (instances >= allowedInstances)
            {
                MessageBox.Show(
                    String.Format(Properties.Resources.ERROR_TO_MANY_VALVES, allowedInstances, e.FormattedValue), 
                    Properties.Resources.ERROR_CAPTION, 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Exclamation);
                return true;
            }
            return false; // constraints are not violated
        }

        private void UpdateInstrumentLocations()
        {
            ((GC7890ConfigGui)Parent.Parent.Parent).UpdateInstrumentLocations();
        }

        #endregion
        #region Private event handlers

        private void dataGridView1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // get data source for column pair
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                DataGridViewComboBoxCell cell = (DataGridViewComboBoxCell)row.Cells[TYPE_COLUMN];
                // The cell value type is set to ValveType so the cell value can be cast to
                // ValveType directly in the validation and change handlers.
                cell.ValueType = typeof(ValveType);

                int channel = (int)row.Cells[1].Value;
                // Channels 7 and 8 offer a different set of valve types than channels 1 to 6.
                if (channel == 7 || channel == 8)
                {
                    cell.DataSource = GC7890ValveTypeEnumHelper.Valve7_8_TypePairs;
                }
                else
                {
                    cell.DataSource = GC7890ValveTypeEnumHelper.Valve1_To_6_TypePairs;
                }
                cell.DisplayMember = "FriendlyName";
                cell.ValueMember = "Type";
            }

            // Called only after every type cell has its data source, because the type cell values
            // are read here.
            UpdateInjectPosition();
        }

        private void dataGridView1_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {

            DataGridView dataGridView = (sender as DataGridView);
            // Only edited cells are validated; leaving a cell without changes never shows the
            // message boxes below.
            if (dataGridView.IsCurrentCellDirty)
            {
                switch (dataGridView.Columns[e.ColumnIndex].DataPropertyName)
                {
                    case "DeviceName": 
                        // An invalid device name cancels the edit without a message, so the user
                        // stays in the cell until the name is corrected.
                        if (!GC7890ConfigXml.IsValidChromeleonDeviceName(Convert.ToString(e.FormattedValue)))
                        {
                            e.Cancel = true;
                            return;
                        }
                        break;
                    case "Type":
                        ValveType type = GC7890ValveTypeEnumHelper.GetValveType(Convert.ToString(e.FormattedValue));
                        // e.Cancel holds the user in the cell while the limit is exceeded; type
                        // changes are therefore checked one at a time, in whichever order the user
                        // edits them.
                        e.Cancel = CheckValveTypeConstrains(type, e);
                        break;
                    case "Installed":
                        // Only switching a valve on is checked; switching it off is always
                        // allowed.
                        if (Convert.ToBoolean(e.FormattedValue))
                        {
                            ValveType currentType = (ValveType)dataGridView.Rows[e.RowIndex].Cells[TYPE_COLUMN].Value;
                            if (currentType == ValveType.Isothermal || currentType == ValveType.Unknown)
                            {
                                MessageBox.Show(Properties.Resources.ERROR_VALVE_NOT_INSTALLABLE,
                                    Properties.Resources.ERROR_CAPTION,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Exclamation);
                                e.Cancel = true;
                            }
                        }
                        break;
                }
            }
        }

        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dataGridView = (sender as DataGridView);
            if (dataGridView.Columns[e.ColumnIndex].DataPropertyName == "Type")
            {
                ValveType type = (ValveType)dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                // Changing a valve to Isothermal or Unknown clears its Installed flag, matching
                // the rule that such valves cannot be marked installed.
                if (type == ValveType.Isothermal || type == ValveType.Unknown)
                {
                    if ((bool)dataGridView.Rows[e.RowIndex].Cells[0].Value)
                    {
                        dataGridView.Rows[e.RowIndex].Cells[0].Value = false;
                    }
                }
            }
        }

        #endregion
        #region Private event delegates

        /// <summary>
        /// Shared by all three binding sources, so any change of current valve or of the gas
        /// sampling selection updates the instrument locations.
        /// </summary>
        private void CurrentItemChanged(object sender, EventArgs e)
        {
            UpdateInstrumentLocations();
        }

        #endregion
        #region Private fields and definitions

        /// <summary>
        /// Column order is Installed, Channel, DeviceName, Type, as set in InitializeComponent and
        /// Bind; index 3 must stay the Type column.
        /// </summary>
        private const int TYPE_COLUMN = 3;

        List<ValveAdaptor> m_AdaptorList;
        List<GasSamplingLocationAdaptor> m_GasSamplingLocationList;

        private BindingSource m_BindingSource = new BindingSource();
        private BindingSource m_FirstValve_BS = new BindingSource();
        private BindingSource m_SecondValve_BS = new BindingSource();
        #endregion
    }

    /// <summary>
    /// Class for managing the valve io state.
    /// </summary>
    public class ValveAdaptor
    {
        #region Public methods

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="config">The initialized valve configuration.</param>
 		public ValveAdaptor(ValveConfig config)
		{
            m_Config = config;
		}
        #endregion
        #region Public properties

        /// <summary>
        /// Valve I/O state: If true the valve is installed in the instrument.
        /// </summary>
        public bool Installed
        {
            // Installed and DeviceName require ExtendedConfiguration to be an ExtendedConfig; any
            // other type throws an InvalidCastException.
            get { return ((ExtendedConfig)m_Config.ExtendedConfiguration).Installed; }
            set { ((ExtendedConfig)m_Config.ExtendedConfiguration).Installed = value; }
        }

        /// <summary>
        /// Gets the channel/index of the valve (1..8).
        /// </summary>
        public int Channel
        {
            // The configuration index is zero-based; Channel adds one, so index 0 shows as channel
            // 1.
            get { return m_Config.ExtendedConfiguration.Index + 1; }
        }

        /// <summary>
        /// Get or set the device name for this valve.
        /// </summary>
        public string DeviceName
        {
            get { return ((ExtendedConfig)m_Config.ExtendedConfiguration).DeviceName; }
            set { ((ExtendedConfig)m_Config.ExtendedConfiguration).DeviceName = value; }
        }

        /// <summary>
        /// Get or set the type of valve.
        /// </summary>
        public ValveType Type
        {
            get { return m_Config.ExtendedConfiguration.Type; }
            set { m_Config.ExtendedConfiguration.Type = value; }
        }

        /// <summary>
        /// Get or set the GC side valve sits on.
        /// (e.g. SideA, SideB, SideA_1, SideB_1)
        /// </summary>
        public int GCSide
        {
            get { return m_Config.ExtendedConfiguration.GCSide; }
            set { m_Config.ExtendedConfiguration.GCSide = value; }
        }
        #endregion
        #region Private fields

        private ValveConfig m_Config;
        #endregion
    }

    /// <summary>
    /// Adaptor class for selection of the instrument side (column or valve)
    /// for the gas sampling functionality.
    /// </summary>
    public class GasSamplingLocationAdaptor
    {
        private ValveAdaptor m_ValveConfig;

        /// <summary>
        /// Constructor.
        /// The underlying valve receives control of the gas sampling functionality in case this
        /// location is selected.
        /// </summary>
        /// <param name="config"></param>
        public GasSamplingLocationAdaptor(ValveAdaptor config)
        {
            m_ValveConfig = config;
        }

        /// <summary>
        /// Visible is true if the corresponding valve is an injection valve, otherwise false
        /// </summary>
        public bool Visible
        {
            // Used to enable the label and location combo box only while the valve is an injection
            // valve.
            get { return m_ValveConfig.Type == ValveType.Injection; }
        }

        /// <summary>
        /// Valve device name, e.g.: Valve 1:
        /// </summary>
        public string DeviceName
        {
            // The resource suffix is appended on every read, so this value is for display only and
            // has no setter.
            get { return m_ValveConfig.DeviceName + Properties.Resources.DEVICE_COLON; }
        }

        /// <summary>
        /// Get or set GC side the valve, to which the gas sampling is linked. 
        /// (e.g. SideA, SideB, SideA_1, SideB_1)
        /// </summary>
        public int GCSide
        {
            get { return m_ValveConfig.GCSide; }
            set { m_ValveConfig.GCSide = value; }
        }
    }
}
