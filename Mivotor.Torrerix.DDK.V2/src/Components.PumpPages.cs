namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>The ready-made general page of a pump: its pressure limits and flow ramps, where the pump has them.</summary>
    public class PumpGeneralPage : UserControl, IInitPage
    {
        private static readonly string[][] s_Rows =
        {
            new[] { "Pressure.LowerLimit", "Lower pressure limit:" },
            new[] { "Pressure.UpperLimit", "Upper pressure limit:" },
            new[] { "MaximumFlowRampUp", "Maximum flow ramp up:" },
            new[] { "MaximumFlowRampDown", "Maximum flow ramp down:" },
        };
        private readonly List<Control[]> m_Rows = new List<Control[]>();

        public PumpGeneralPage()
        {
            for (int index = 0; index < s_Rows.Length; index++)
            {
                int top = 12 + index * 30;
                var label = new Label { Text = s_Rows[index][1], Location = new Point(10, top + 3), Size = new Size(180, 20) };
                var textBox = new PropertyStepTextBox { SymbolPath = s_Rows[index][0], Location = new Point(195, top), Size = new Size(100, 22) };
                var range = new PropertyRangeLabel { SymbolPath = s_Rows[index][0], Location = new Point(305, top + 3), Size = new Size(200, 20) };
                Controls.AddRange(new Control[] { label, textBox, range });
                m_Rows.Add(new Control[] { label, textBox, range });
            }
            Size = new Size(560, 150);
        }

        /// <summary>Hides the rows of the limits the pump doesn't have.</summary>
        public void Initialize(IPage page, IEditMethod editMethod)
        {
            foreach (Control[] row in m_Rows)
            {
                bool bound = ((PropertyStepTextBox)row[1]).Controller != null;
                foreach (Control control in row)
                    control.Visible = bound;
            }
        }
    }

    /// <summary>
    /// The ready-made flow-gradient page of a pump: a table of time and the pump's flow and solvent composition,
    /// written into the run's time table (<see cref="SeparationMethodStage.Method"/>) as property steps at each time.
    /// </summary>
    public partial class PumpGradientPage : UserControl, IInitPage
    {
        public const string TimeColumn = "Time";
        private readonly IPumpDescription m_Pump;
        private readonly DataGridView m_Grid;
        private readonly List<IPropertyStep> m_Steps = new List<IPropertyStep>();
        private IPage m_Page;

        public PumpGradientPage(IPumpDescription pumpDescription)
        {
            m_Pump = pumpDescription;
            m_Grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true, RowHeadersWidth = 24 };
            m_Grid.Columns.Add(TimeColumn, "Time [min]");
            foreach (INumericProperty property in m_Pump.GradientProperties)
                m_Grid.Columns.Add(property.Name, string.IsNullOrEmpty(property.DataType.Unit) ? property.Name : property.Name + " [" + property.DataType.Unit + "]");
            Controls.Add(m_Grid);
            Size = new Size(560, 300);
        }

        /// <summary>Whether a new method starts with a gradient of one row at 0 min holding the pump's present values.</summary>
        public bool CreateDefaultGradient { get; set; }

        /// <summary>The table: one row per time, cells named after the columns (empty cells set nothing).</summary>
        public DataGridView Grid
        {
            get { return m_Grid; }
        }

        public void Initialize(IPage page, IEditMethod editMethod)
        {
            m_Page = page;
            if (CreateDefaultGradient && editMethod.Mode == EditMode.Wizard && m_Grid.Rows.Count <= 1)
            {
                int row = m_Grid.Rows.Add();
                m_Grid.Rows[row].Cells[TimeColumn].Value = "0.000";
                foreach (INumericProperty property in m_Pump.GradientProperties)
                {
                    double? value = property.Value ?? (property.DataType.Range.Minimum > double.MinValue ? property.DataType.Range.Minimum : (double?)null);
                    m_Grid.Rows[row].Cells[property.Name].Value = value.HasValue ? property.DataType.ToString(value.Value) : null;
                }
                WriteSteps();
            }
            page.Component.PageValidationEvent += (sender, e) =>
            {
                string failure = Check();
                if (failure != null)
                    e.Fail(failure, m_Grid);
            };
            page.Component.PageLeaveEvent += (sender, e) => WriteSteps();
        }

        private static string CellText(DataGridViewRow row, string column)
        {
            object value = row.Cells[column].Value;
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
        }

        private IEnumerable<DataGridViewRow> Rows
        {
            get { return m_Grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow); }
        }

        /// <summary>The first rule the table breaks: times are numbers from 0 on in rising order, values lie in their range.</summary>
        public string Check()
        {
            double previous = -1;
            foreach (DataGridViewRow row in Rows)
            {
                double time;
                if (!double.TryParse(CellText(row, TimeColumn), NumberStyles.Float, CultureInfo.InvariantCulture, out time) || time < 0)
                    return string.Format(CultureInfo.InvariantCulture, "Row {0}: the time must be a number of minutes from 0 on.", row.Index + 1);
                if (time <= previous)
                    return string.Format(CultureInfo.InvariantCulture, "Row {0}: the times must rise from row to row.", row.Index + 1);
                previous = time;
                foreach (INumericProperty property in m_Pump.GradientProperties)
                {
                    string text = CellText(row, property.Name);
                    if (text.Length == 0 && !AllowEmptyGradientCells)
                        return string.Format(CultureInfo.InvariantCulture, "Row {0}: {1} needs a value.", row.Index + 1, property.Name);
                    if (text.Length == 0)
                        continue;
                    double value;
                    IRange<double> range = property.DataType.Range;
                    if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < range.Minimum || value > range.Maximum)
                        return string.Format(CultureInfo.InvariantCulture, "Row {0}: {1} must be a number from {2} to {3}.", row.Index + 1, property.Name,
                            property.DataType.ToString(range.Minimum), property.DataType.ToString(range.Maximum));
                }
            }
            return null;
        }

        /// <summary>Replaces the page's steps in the method with the table's.</summary>
        public void WriteSteps()
        {
            if (m_Page == null || Check() != null)
                return;
            foreach (IPropertyStep step in m_Steps)
                step.Remove();
            m_Steps.Clear();
            var method = (EditMethod)m_Page.Component.EditMethod;
            foreach (DataGridViewRow row in Rows)
            {
                ITimeStep timeStep = method.GetTimeStep(SeparationMethodStage.Method, double.Parse(CellText(row, TimeColumn), CultureInfo.InvariantCulture));
                foreach (INumericProperty property in m_Pump.GradientProperties)
                {
                    string text = CellText(row, property.Name);
                    if (text.Length == 0)
                        continue;
                    var step = (IPropertyStep)method.CreateStep(property, m_Page.Component);
                    step.SymbolValue.BindingValue = text;
                    timeStep.SymbolSteps.Add(step);
                    m_Steps.Add(step);
                }
            }
        }
    }
}
