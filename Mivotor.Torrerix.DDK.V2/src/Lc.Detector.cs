namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>
    /// Acquisition of one channel edited with plain controls: while the check box is checked the channel's AcqOn
    /// command stands in the Method stage at the "on" time (0 when empty) and, when an "off" time is given, its AcqOff
    /// command there.
    /// </summary>
    public class DataAcquisitionComponent
    {
        private readonly EditMethod m_Method;
        private readonly IChannelDescription m_Channel;
        private readonly TextBox m_AcqOn;
        private readonly TextBox m_AcqOff;
        private readonly CheckBox m_Active;
        private readonly List<ISymbolStep> m_Steps = new List<ISymbolStep>();

        public DataAcquisitionComponent(IEditorComponent component, IChannelDescription channel, TextBox acqOn, TextBox acqOff, CheckBox active)
        {
            m_Method = (EditMethod)component.EditMethod;
            m_Channel = channel;
            m_AcqOn = acqOn;
            m_AcqOff = acqOff;
            m_Active = active;
            m_Active.Checked = channel.InitiallyActivated;
            WriteSteps();
            m_Active.CheckedChanged += (sender, e) => WriteSteps();
            m_AcqOn.TextChanged += (sender, e) => WriteSteps();
            m_AcqOff.TextChanged += (sender, e) => WriteSteps();
        }

        private void WriteSteps()
        {
            foreach (ISymbolStep step in m_Steps)
                step.Remove();
            m_Steps.Clear();
            if (!m_Active.Checked)
                return;
            Add("AcqOn", Minutes(m_AcqOn) ?? 0);
            double? off = Minutes(m_AcqOff);
            if (off.HasValue)
                Add("AcqOff", off.Value);
        }

        private static double? Minutes(TextBox textBox)
        {
            double minutes;
            return double.TryParse(textBox.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out minutes) ? minutes : (double?)null;
        }

        private void Add(string command, double minutes)
        {
            ISymbol symbol = m_Channel.Symbol.Child(command);
            if (symbol == null)
                return;
            ISymbolStep step = m_Method.CreateStep(symbol, null);
            m_Method.GetTimeStep(SeparationMethodStage.Method, minutes).SymbolSteps.Add(step);
            m_Steps.Add(step);
        }
    }

    /// <summary>A rule over two numbers and the message shown when they break it.</summary>
    public class BinaryConstraint
    {
        public BinaryConstraint(Func<double, double, bool> check, string message)
        {
            Check = check;
            Message = message;
        }

        public Func<double, double, bool> Check { get; private set; }
        public string Message { get; private set; }
    }

    /// <summary>
    /// Checks the <see cref="Constraints"/> over the values of two controllers whenever one changes: a broken rule sets
    /// its message as the rule error of both values (so the page can't be left), a kept one clears it.
    /// </summary>
    public class BinaryConstraintController
    {
        private readonly PropertyStepController m_First;
        private readonly PropertyStepController m_Second;

        public BinaryConstraintController(IEditorComponent component, ISymbol symbol, PropertyStepController first, PropertyStepController second)
        {
            m_First = first;
            m_Second = second;
            Constraints = new List<BinaryConstraint>();
            foreach (PropertyStepController controller in new[] { first, second })
            {
                if (controller != null && controller.SymbolValue != null)
                    controller.SymbolValue.PropertyChanged += (sender, e) =>
                    {
                        if (e.PropertyName == "Value")
                            Check();
                    };
            }
        }

        public IList<BinaryConstraint> Constraints { get; private set; }

        private void Check()
        {
            double? first = m_First == null ? null : m_First.ValueAsDouble;
            double? second = m_Second == null ? null : m_Second.ValueAsDouble;
            BinaryConstraint broken = first.HasValue && second.HasValue ? Constraints.FirstOrDefault(constraint => !constraint.Check(first.Value, second.Value)) : null;
            foreach (PropertyStepController controller in new[] { m_First, m_Second })
            {
                var value = controller == null ? null : controller.SymbolValue as ISupportConstraintError;
                if (value == null)
                    continue;
                if (broken != null)
                    value.ConstraintError.SetError(broken.Message);
                else
                    value.ConstraintError.ResetError();
            }
        }
    }

    /// <summary>One row of a detector's time table: its time, its channel and the values it sets.</summary>
    public class ChannelTimeGridRowValues
    {
        public ChannelTimeGridRowValues(MethodTime time, IChannelDescription channel, IList<ISymbolValue> values)
        {
            Time = time;
            Channel = channel;
            Values = values;
        }

        public MethodTime Time { get; private set; }
        public IChannelDescription Channel { get; private set; }
        public IList<ISymbolValue> Values { get; private set; }
    }

    /// <summary>
    /// The time table of a detector for plug-ins to derive from: rows of time (minutes), channel (hidden when
    /// <see cref="ShowChannelColumn"/> is false: then the rows set the first channel) and the values of the channel
    /// properties the columns name; each filled value is a property step of that channel in the Method stage at that
    /// time. A derived page adds to the initialization in <see cref="OnInitializePage"/>.
    /// </summary>
    public class DetectorTimeTablePage : UserControl, IInitPage
    {
        private readonly IList<ChannelGridColumnInfo> m_Columns;
        private readonly List<ChannelTimeGridRowValues> m_Rows = new List<ChannelTimeGridRowValues>();
        private readonly List<ISymbolStep> m_Steps = new List<ISymbolStep>();
        private readonly DataGridView m_Grid = new DataGridView { Dock = DockStyle.Fill, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        private readonly Label m_Title = new Label { Dock = DockStyle.Top, UseMnemonic = true };
        private bool m_ShowChannelColumn = true;

        public DetectorTimeTablePage(IDetector detector, IList<ChannelGridColumnInfo> columns)
        {
            Detector = detector;
            m_Columns = columns ?? new List<ChannelGridColumnInfo>();
            Controls.Add(m_Grid);
            Controls.Add(m_Title);
        }

        public event EventHandler<GridCellValueChangedEventArgs> GridCellValueChanged;

        protected IDetector Detector { get; private set; }
        protected IPage Page { get; private set; }
        protected IEditMethod EditMethod { get; private set; }

        public bool ShowChannelColumn
        {
            get { return m_ShowChannelColumn; }
            set
            {
                m_ShowChannelColumn = value;
                if (m_Grid.Columns.Contains("Channel"))
                    m_Grid.Columns["Channel"].Visible = value;
            }
        }

        /// <summary>The caption above the table.</summary>
        public string TableTitle
        {
            get { return m_Title.Text; }
            set { m_Title.Text = value; }
        }

        /// <summary>The grid of the table (columns "Time", "Channel" and one per property name).</summary>
        public DataGridView Grid
        {
            get { return m_Grid; }
        }

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            Page = page;
            EditMethod = editMethod;
            m_Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Time", HeaderText = "Time (min)" });
            var channelColumn = new DataGridViewComboBoxColumn { Name = "Channel", HeaderText = "Channel", Visible = m_ShowChannelColumn };
            channelColumn.Items.AddRange(Detector.Channels.Select(channel => (object)channel.Name).ToArray());
            m_Grid.Columns.Add(channelColumn);
            foreach (ChannelGridColumnInfo column in m_Columns)
                m_Grid.Columns.Add(new DataGridViewTextBoxColumn { Name = column.PropertyName, HeaderText = column.DisplayName });
            m_Grid.CellValueChanged += (sender, e) =>
            {
                WriteSteps();
                EventHandler<GridCellValueChangedEventArgs> handler = GridCellValueChanged;
                if (handler != null)
                    handler(this, new GridCellValueChangedEventArgs());
            };
            Detector.SelectedChanged += (sender, e) => Page.Visible = Detector.Selected;
            OnInitializePage();
        }

        protected virtual void OnInitializePage()
        {
        }

        /// <summary>The rows that set values, in the grid's order.</summary>
        public IList<ChannelTimeGridRowValues> GetGridRowValues()
        {
            return m_Rows.ToList();
        }

        private void WriteSteps()
        {
            var method = (EditMethod)EditMethod;
            foreach (ISymbolStep step in m_Steps)
                step.Remove();
            foreach (ISymbolValue value in m_Rows.SelectMany(row => row.Values))
                ((EditorComponent)Page.Component).BoundValues.Remove(value);
            m_Steps.Clear();
            m_Rows.Clear();
            foreach (DataGridViewRow row in m_Grid.Rows)
            {
                double minutes;
                IChannelDescription channel = m_ShowChannelColumn ? Detector.Channels.FirstOrDefault(description => Equals(description.Name, row.Cells["Channel"].Value))
                    : Detector.Channels.FirstOrDefault();
                if (channel == null || !double.TryParse(Convert.ToString(row.Cells["Time"].Value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out minutes))
                    continue;
                var values = new List<ISymbolValue>();
                foreach (ChannelGridColumnInfo column in m_Columns)
                {
                    string text = Convert.ToString(row.Cells[column.PropertyName].Value, CultureInfo.InvariantCulture);
                    ISymbol property = channel.Symbol.Child(column.PropertyName);
                    if (property == null || string.IsNullOrEmpty(text))
                        continue;
                    var step = (IPropertyStep)method.CreateStep(property, Page.Component);
                    step.SymbolValue.BindingValue = text;
                    method.GetTimeStep(SeparationMethodStage.Method, minutes).SymbolSteps.Add(step);
                    m_Steps.Add(step);
                    values.Add(step.SymbolValue);
                    ((EditorComponent)Page.Component).BoundValues.Add(step.SymbolValue);
                }
                m_Rows.Add(new ChannelTimeGridRowValues(new MethodTime(minutes), channel, values));
            }
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.Symbols
{
    /// <summary>A point in time of a method stage (in this namespace: every file that names it imports it).</summary>
    public partial class MethodTime
    {
        public MethodTime(double minutes)
        {
            Minutes = minutes;
        }

        public double Minutes { get; private set; }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>Which channel's (row's) value of which property a channel grid's user changed.</summary>
    public class ChannelGridPropertyChangedArgs : EventArgs
    {
        public ChannelGridPropertyChangedArgs(int channelIndex, string propertyName)
        {
            ChannelIndex = channelIndex;
            PropertyName = propertyName;
        }

        public int ChannelIndex { get; private set; }
        public string PropertyName { get; private set; }
    }

    public partial class ChannelGridControl
    {
        private EventHandler<ChannelGridPropertyChangedArgs> m_PropertyValueChanged;

        /// <summary>Raised when a cell of a property column changes.</summary>
        public event EventHandler<ChannelGridPropertyChangedArgs> PropertyValueChanged
        {
            add
            {
                if (m_PropertyValueChanged == null)
                    m_Grid.CellValueChanged += Grid_PropertyCellValueChanged;
                m_PropertyValueChanged += value;
            }
            remove
            {
                m_PropertyValueChanged -= value;
            }
        }

        private void Grid_PropertyCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (m_Filling || e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            string column = m_Grid.Columns[e.ColumnIndex].Name;
            EventHandler<ChannelGridPropertyChangedArgs> handler = m_PropertyValueChanged;
            if (handler != null && m_Columns.Any(info => info.PropertyName == column))
                handler(this, new ChannelGridPropertyChangedArgs(e.RowIndex, column));
        }
    }
}
