namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>A column of a channel grid: the name of the channels' property it edits and its caption.</summary>
    public class ChannelGridColumnInfo
    {
        public ChannelGridColumnInfo(string propertyName, string displayName, bool editable = true)
        {
            PropertyName = propertyName;
            DisplayName = displayName;
            Editable = editable;
        }

        public string PropertyName { get; private set; }
        public string DisplayName { get; private set; }
        public bool Editable { get; private set; }
    }

    public class GridCellValueChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// One row per channel: whether it acquires (column "Active"), its name, one column per property it edits
    /// (the values of the channel's property steps in the Default stage) and, when shown, the times at which
    /// acquisition goes on and off. An active channel has its AcqOn command step in the Method stage at the
    /// "on" time (0 when empty) and, when an "off" time is given, its AcqOff command there.
    /// </summary>
    public partial class ChannelGridControl : UserControl
    {
        private const string ActiveColumn = "Active";
        private const string AcqOnColumn = "AcqOnTime";
        private const string AcqOffColumn = "AcqOffTime";

        private readonly DataGridView m_Grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };
        private readonly List<ChannelEditor> m_Editors = new List<ChannelEditor>();
        private IList<ChannelGridColumnInfo> m_Columns = new List<ChannelGridColumnInfo>();
        private EditMethod m_Method;
        private bool m_Filling;

        public ChannelGridControl()
        {
            Controls.Add(m_Grid);
            m_Grid.CellValueChanged += Grid_CellValueChanged;
            m_Grid.CurrentCellDirtyStateChanged += (sender, e) =>
            {
                if (m_Grid.CurrentCell is DataGridViewCheckBoxCell)
                    m_Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
        }

        public event EventHandler<GridCellValueChangedEventArgs> CellValueChanged;

        public IList<IChannelEditor> ChannelsEditors
        {
            get { return m_Editors.Cast<IChannelEditor>().ToList(); }
        }

        public IList<IChannelDescription> Channels
        {
            get { return m_Editors.Select(editor => editor.ChannelDescription).ToList(); }
        }

        public bool AcquisitionOnEnabled { get; set; }

        public bool AcquisitionTimesVisible
        {
            get { return m_Grid.Columns.Contains(AcqOnColumn) && m_Grid.Columns[AcqOnColumn].Visible; }
            set
            {
                if (!m_Grid.Columns.Contains(AcqOnColumn))
                    return;
                m_Grid.Columns[AcqOnColumn].Visible = value;
                m_Grid.Columns[AcqOffColumn].Visible = value;
            }
        }

        public void Init(IEditorComponent component, IList<IChannelDescription> channels, IList<ChannelGridColumnInfo> columns)
        {
            m_Method = (EditMethod)component.EditMethod;
            m_Columns = columns;
            m_Filling = true;
            m_Grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = ActiveColumn, HeaderText = ActiveColumn });
            m_Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Channel", HeaderText = "Channel", ReadOnly = true });
            foreach (ChannelGridColumnInfo column in columns)
                m_Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = column.PropertyName, HeaderText = column.DisplayName, ReadOnly = !column.Editable });
            m_Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = AcqOnColumn, HeaderText = "Acq. on (min)" });
            m_Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = AcqOffColumn, HeaderText = "Acq. off (min)" });
            foreach (IChannelDescription channel in channels)
            {
                var editor = new ChannelEditor(this, channel, m_Grid.Rows.Add());
                DataGridViewRow row = m_Grid.Rows[editor.Row];
                row.Cells["Channel"].Value = channel.Name;
                foreach (ChannelGridColumnInfo column in columns)
                {
                    ISymbol property = channel.Symbol.Child(column.PropertyName);
                    if (property == null)
                        continue;
                    ISymbolValue value = ((EditorComponent)component).ConnectPropertyStep(property).SymbolValue;
                    // an empty cell passes here: the grid's page decides when it is refused (e.g. once the method is taken over)
                    value.AllowNullValue = true;
                    editor.Values[column.PropertyName] = value;
                    row.Cells[column.PropertyName].Value = value.BindingValue;
                    string name = column.PropertyName;
                    value.PropertyChanged += (sender, e) =>
                    {
                        if (e.PropertyName == "BindingValue")
                            SetCell(editor.Row, name, value.BindingValue);
                        else if (e.PropertyName == "ConstraintError")
                            m_Grid.Rows[editor.Row].Cells[name].ErrorText = ((ISupportConstraintError)value).ConstraintError.Message ?? string.Empty;
                    };
                }
                m_Editors.Add(editor);
                editor.Activated = channel.InitiallyActivated;
            }
            m_Filling = false;
        }

        /// <summary>The value of a channel's property that a column edits; null when the channel has no such property.</summary>
        public ISymbolValue GetSymbolValue(string propertyName, int channelIndex)
        {
            ISymbolValue value;
            return m_Editors[channelIndex].Values.TryGetValue(propertyName, out value) ? value : null;
        }

        private void SetCell(int row, string column, object value)
        {
            bool filling = m_Filling;
            m_Filling = true;
            m_Grid.Rows[row].Cells[column].Value = value;
            m_Filling = filling;
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_Filling || e.RowIndex < 0)
                return;
            ChannelEditor editor = m_Editors[e.RowIndex];
            string column = m_Grid.Columns[e.ColumnIndex].Name;
            object cell = m_Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            if (column == ActiveColumn)
                editor.Activated = Convert.ToBoolean(cell ?? false, CultureInfo.InvariantCulture);
            else if (column == AcqOnColumn || column == AcqOffColumn)
                editor.WriteAcquisitionSteps();
            else if (editor.Values.ContainsKey(column))
                editor.Values[column].BindingValue = Convert.ToString(cell, CultureInfo.InvariantCulture);
            EventHandler<GridCellValueChangedEventArgs> handler = CellValueChanged;
            if (handler != null)
                handler(this, new GridCellValueChangedEventArgs());
        }

        private sealed partial class ChannelEditor : IChannelEditor
        {
            private readonly ChannelGridControl m_Grid;
            private readonly List<ISymbolStep> m_AcquisitionSteps = new List<ISymbolStep>();
            private bool m_Activated;

            public ChannelEditor(ChannelGridControl grid, IChannelDescription channel, int row)
            {
                m_Grid = grid;
                ChannelDescription = channel;
                Row = row;
                Values = new Dictionary<string, ISymbolValue>();
            }

            public event EventHandler ActivatedChanged;

            public IChannelDescription ChannelDescription { get; private set; }
            public int Row { get; private set; }
            public Dictionary<string, ISymbolValue> Values { get; private set; }

            public string Name
            {
                get { return ChannelDescription.Name; }
            }

            public bool Activated
            {
                get { return m_Activated; }
                set
                {
                    m_Activated = value;
                    m_Grid.SetCell(Row, ActiveColumn, value);
                    WriteAcquisitionSteps();
                    EventHandler handler = ActivatedChanged;
                    if (handler != null)
                        handler(this, EventArgs.Empty);
                }
            }

            public void WriteAcquisitionSteps()
            {
                foreach (ISymbolStep step in m_AcquisitionSteps)
                    step.Remove();
                m_AcquisitionSteps.Clear();
                if (!m_Activated)
                    return;
                AddCommandStep("AcqOn", Minutes(AcqOnColumn) ?? 0);
                double? off = Minutes(AcqOffColumn);
                if (off.HasValue)
                    AddCommandStep("AcqOff", off.Value);
            }

            private double? Minutes(string column)
            {
                double minutes;
                return double.TryParse(Convert.ToString(m_Grid.m_Grid.Rows[Row].Cells[column].Value, CultureInfo.InvariantCulture),
                    NumberStyles.Float, CultureInfo.InvariantCulture, out minutes) ? minutes : (double?)null;
            }

            private void AddCommandStep(string command, double minutes)
            {
                ISymbol symbol = ChannelDescription.Symbol.Child(command);
                if (symbol == null)
                    return;
                ISymbolStep step = m_Grid.m_Method.CreateStep(symbol, null);
                m_Grid.m_Method.GetTimeStep(SeparationMethodStage.Method, minutes).SymbolSteps.Add(step);
                m_AcquisitionSteps.Add(step);
            }
        }
    }

    /// <summary>
    /// The time table of a detector: rows of time (minutes), channel and values of the channel properties the
    /// columns name; each filled value is a property step of that channel in the Method stage at that time.
    /// </summary>
    public class TimeTablePage : UserControl, IInitPage
    {
        private readonly IDetector m_Detector;
        private readonly IList<ChannelGridColumnInfo> m_Columns;
        private readonly List<ISymbolStep> m_Steps = new List<ISymbolStep>();
        private readonly DataGridView m_Grid = new DataGridView { Dock = DockStyle.Fill, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private IPage m_Page;
        private EditMethod m_Method;

        public TimeTablePage(IDetector detector, IList<ChannelGridColumnInfo> columns = null)
        {
            m_Detector = detector;
            m_Columns = columns ?? new List<ChannelGridColumnInfo>();
            Controls.Add(m_Grid);
        }

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_Page = page;
            m_Method = (EditMethod)editMethod;
            m_Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Time", HeaderText = "Time (min)" });
            var channelColumn = new DataGridViewComboBoxColumn { Name = "Channel", HeaderText = "Channel" };
            channelColumn.Items.AddRange(m_Detector.Channels.Select(channel => (object)channel.Name).ToArray());
            m_Grid.Columns.Add(channelColumn);
            foreach (ChannelGridColumnInfo column in m_Columns)
                m_Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = column.PropertyName, HeaderText = column.DisplayName });
            m_Grid.CellValueChanged += (sender, e) => WriteSteps();
            m_Detector.SelectedChanged += (sender, e) => m_Page.Visible = m_Detector.Selected;
        }

        private void WriteSteps()
        {
            foreach (ISymbolStep step in m_Steps)
                step.Remove();
            m_Steps.Clear();
            foreach (DataGridViewRow row in m_Grid.Rows)
            {
                double minutes;
                IChannelDescription channel = m_Detector.Channels.FirstOrDefault(description => Equals(description.Name, row.Cells["Channel"].Value));
                if (channel == null || !double.TryParse(Convert.ToString(row.Cells["Time"].Value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out minutes))
                    continue;
                foreach (ChannelGridColumnInfo column in m_Columns)
                {
                    string text = Convert.ToString(row.Cells[column.PropertyName].Value, CultureInfo.InvariantCulture);
                    ISymbol property = channel.Symbol.Child(column.PropertyName);
                    if (property == null || string.IsNullOrEmpty(text))
                        continue;
                    var step = (IPropertyStep)m_Method.CreateStep(property, m_Page.Component);
                    step.SymbolValue.BindingValue = text;
                    m_Method.GetTimeStep(SeparationMethodStage.Method, minutes).SymbolSteps.Add(step);
                    m_Steps.Add(step);
                }
            }
        }
    }
}
