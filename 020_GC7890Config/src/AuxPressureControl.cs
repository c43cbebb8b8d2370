/*
 * Shows a grid with one row for each aux EPC and PCM channel and writes Installed and device name
 * edits back to that channel's ExtendedConfig. Bind fills the grid rows and m_Rows in the same
 * order, so row i always edits m_Rows[i]. The read-only maximum pressure is stored in dyn/cm^2 and
 * converted to the main device's pressure unit. Call UpdateFormat again when that unit changes.
 * Device names are checked before a cell edit is accepted.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GC7890ConfigHelper;

namespace GC7890Config
{
    /// <summary>
    /// The aux pressure tab: one row per aux EPC channel and PCM channel with its Installed box, its device
    /// name and its maximum pressure shown in the configured pressure unit.
    /// </summary>
    public class AuxPressureControl : UserControl
    {
        private readonly DataGridView m_Grid = new DataGridView();
        private MainDeviceConfig m_MainConfig;
        /// <summary>
        /// The config behind each grid row, added and cleared together with the rows; users cannot
        /// add or delete rows, so indexes stay aligned.
        /// </summary>
        private readonly List<ExtendedConfig> m_Rows = new List<ExtendedConfig>();

        public AuxPressureControl()
        {
            m_Grid.Dock = DockStyle.Fill;
            m_Grid.AllowUserToAddRows = false;
            m_Grid.AllowUserToDeleteRows = false;
            m_Grid.RowHeadersVisible = false;
            m_Grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            m_Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Module", ReadOnly = true });
            m_Grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Installed" });
            m_Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "DeviceName" });
            m_Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "MaxPressure", ReadOnly = true });
            m_Grid.CellValueChanged += OnCellValueChanged;
            // Commits a checkbox edit as soon as it is clicked, so CellValueChanged fires at once
            // rather than when the cell loses focus.
            m_Grid.CurrentCellDirtyStateChanged += (sender, e) => m_Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            m_Grid.CellValidating += OnCellValidating;
            Controls.Add(m_Grid);
        }

        public void Bind(List<AuxEPCConfig> auxEPCConfigs, List<AuxPCMConfig> auxPCMConfigs, MainDeviceConfig mainConfig)
        {
            m_MainConfig = mainConfig;
            m_Rows.Clear();
            m_Grid.Rows.Clear();
            foreach (AuxEPCConfig config in auxEPCConfigs)
                AddRow("Aux EPC " + (config.ExtendedConfiguration.Index + 1), config.ExtendedConfiguration);
            foreach (AuxPCMConfig config in auxPCMConfigs)
                AddRow("PCM " + (config.ExtendedConfiguration.Index + 1), config.ExtendedConfiguration);
            // AddRow leaves MaxPressure empty, and this call fills it in.
            UpdateFormat();
        }

        private void AddRow(string module, ExtendedConfig config)
        {
            m_Rows.Add(config);
            m_Grid.Rows.Add(module, config.Installed, config.DeviceName, string.Empty);
        }

        /// <summary>Shows the maximum pressures in the pressure unit of the main device.</summary>
        public void UpdateFormat()
        {
            // Nothing is formatted before the first Bind.
            if (m_MainConfig == null)
                return;
            string unit = m_MainConfig.ExtendedConfiguration.PressureUnit;
            m_Grid.Columns["MaxPressure"].HeaderText = "Max (" + unit + ")";
            for (int i = 0; i < m_Rows.Count; i++)
            {
                // With "0.##", 1234.567 is shown as "1234.57" and 5 as "5".
                double value = GC7890Toolbox.UnitConverter.ConvertValue(m_Rows[i].MaxPressure, "dyn/cm^2", unit);
                m_Grid.Rows[i].Cells["MaxPressure"].Value = value.ToString("0.##");
            }
        }

        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only edited names are checked; a cancelled check keeps focus in the cell until the
            // name is valid.
            if (m_Grid.Columns[e.ColumnIndex].Name == "DeviceName" && m_Grid.IsCurrentCellDirty)
                e.Cancel = !Tools.GC7890ConfigXml.IsValidChromeleonDeviceName(e.FormattedValue as string);
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Skips the header row (index -1) and any row with no matching config.
            if (e.RowIndex < 0 || e.RowIndex >= m_Rows.Count)
                return;
            object value = m_Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            switch (m_Grid.Columns[e.ColumnIndex].Name)
            {
                case "Installed":
                    // A null or non-bool value counts as not installed.
                    m_Rows[e.RowIndex].Installed = value is bool && (bool)value;
                    break;
                case "DeviceName":
                    m_Rows[e.RowIndex].DeviceName = value as string;
                    break;
            }
        }
    }
}
