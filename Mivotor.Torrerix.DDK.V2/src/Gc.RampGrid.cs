/*
 * GcRampDescription gathers the symbols of one ramp (the value, its controller, nominal and rate
 * properties and an optional mode property) and the modes it offers. GcRampComponent puts every
 * mode of every usable description into one combo box and maps the chosen item back to its
 * description by counting items. It validates the table with Check and turns it into timed
 * property steps with WriteSteps. WriteSteps removes the steps it wrote last time before adding
 * new ones; it runs on Initialize, on Activate and when the page is left, and Check also runs on
 * page validation. A change of mode raises SelectedModeChanged, so the host can refuse the mode
 * with a message.
 */
namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    // The ramp grid of the GC editor plug-ins: a temperature, pressure or flow program as a table of rate, value and
    // hold time, written into the run's time table as the program's property steps.

    /// <summary>How a ramp's value is controlled (the names the plug-ins use for one mode share its value).</summary>
    public enum RampTypes
    {
        Disabled = 0,
        /// <summary>
        /// Aliases have the same value as the first name of their group, so comparisons such as
        /// SelectedRampType == RampTypes.Temperature also hold for Ramp, Gradient, GasFlow and the
        /// rest.
        /// </summary>
        None = Disabled,
        Disable = Disabled,
        /// <summary>A constant value.</summary>
        ConstantTemp = 1,
        Constant = ConstantTemp,
        ConstantValue = ConstantTemp,
        /// <summary>A program of ramps (rate, value, hold time).</summary>
        Temperature = 2,
        RampedTemp = Temperature,
        Ramp = Temperature,
        Gradient = Temperature,
        RampedValue = Temperature,
        Heating = Temperature,
        GasFlow = Temperature,
        /// <summary>The instrument's present setting is kept.</summary>
        UseCurrentSettings = 3,
        Inherit = UseCurrentSettings,
        CurrentState = UseCurrentSettings,
        /// <summary>The value follows the oven's.</summary>
        TrackOven = 4,
        FollowOven = TrackOven,
    }

    /// <summary>Where a mode's value is given back to.</summary>
    public enum ReturnMode
    {
        Method = 0,
    }

    /// <summary>A ramp mode a description offers: its caption and the value the mode property takes for it.</summary>
    public class GcRampMode
    {
        public GcRampMode(RampTypes type, string caption, double value)
        {
            Type = type;
            Caption = caption;
            Value = value;
        }

        public RampTypes Type { get; private set; }
        public string Caption { get; private set; }
        /// <summary>
        /// When this mode is chosen, WriteSteps formats this number with the mode property's data
        /// type and writes it at 0 min.
        /// </summary>
        public double Value { get; private set; }

        public override string ToString()
        {
            return Caption;
        }
    }

    /// <summary>What a ramp edits: the nominal value, its rate, the property that switches the mode, and the modes offered.</summary>
    public class GcRampDescription
    {
        private readonly List<GcRampMode> m_Modes = new List<GcRampMode>();

        public GcRampDescription(ISymbol value, ISymbol controller, INumericProperty nominal, INumericProperty mode = null)
        {
            ValueSymbol = value;
            ControllerProperty = controller;
            NominalProperty = nominal;
            ModeProperty = mode;
            // The rate is the first of the children Rate, RampRate and Gradient, in that order,
            // that is a numeric property. If there is none, RateProperty is null and WriteSteps
            // writes no rate steps.
            RateProperty = value == null ? null : new[] { "Rate", "RampRate", "Gradient" }.Select(name => value.Child(name) as INumericProperty).FirstOrDefault(rate => rate != null);
            DefaultWizardRampType = RampTypes.Temperature;
            Caption = value == null ? string.Empty : value.Name;
        }

        /// <summary>
        /// Each name is looked up directly under the device, the nominal included. A null
        /// controller or mode name skips the lookup, and a child that is not numeric gives null.
        /// </summary>
        public GcRampDescription(IDevice device, string valueName, string controllerName, string nominalName, string modeName)
            : this(device.Child(valueName), controllerName == null ? null : device.Child(controllerName), device.Child(nominalName) as INumericProperty,
                  modeName == null ? null : device.Child(modeName) as INumericProperty)
        {
        }

        public string Caption { get; set; }
        public ISymbol ValueSymbol { get; private set; }
        /// <summary>The property that switches the control of the value (e.g. TempCtrl); set with the ramp's first step.</summary>
        public object ControllerProperty { get; set; }
        public INumericProperty NominalProperty { get; private set; }
        public INumericProperty RateProperty { get; private set; }
        public INumericProperty ModeProperty { get; private set; }
        /// <summary>The mode a new method's ramp starts with.</summary>
        public RampTypes DefaultWizardRampType { get; set; }

        public IList<GcRampMode> SupportedModes
        {
            get { return m_Modes; }
        }

        /// <summary>
        /// Modes are kept in the order they are added, which becomes their order in the combo box.
        /// </summary>
        public void AddSupportedRampMode(RampTypes type, string caption, double value = 0, object nameValue = null)
        {
            m_Modes.Add(new GcRampMode(type, caption, value));
        }

        /// <summary>The ramp of a device's Temperature (its Nominal and rate; TempCtrl switches it on).</summary>
        public static GcRampDescription CreateDefaultTemperatureRampDescription(IDevice device)
        {
            return Create(device, "Temperature", "TempCtrl");
        }

        public static GcRampDescription CreateDefaultPressureRampDescription(IDevice device, int side, ReturnMode mode)
        {
            return Create(device, "Pressure", "PressureCtrl");
        }

        public static GcRampDescription CreateDefaultFlowRampDescription(IDevice device, int side, ReturnMode mode)
        {
            return Create(device, "Flow", "FlowCtrl");
        }

        public static GcRampDescription CreateDefaultVelocityRampDescription(IDevice device, int side, ReturnMode mode)
        {
            return Create(device, "Velocity", "VelocityCtrl");
        }

        /// <summary>
        /// The nominal is the value symbol's Nominal child. A missing value symbol gives a null
        /// nominal, and Initialize then drops the description. No mode property is set.
        /// </summary>
        private static GcRampDescription Create(IDevice device, string value, string controller)
        {
            ISymbol symbol = device.Child(value);
            return new GcRampDescription(symbol, device.Child(controller), symbol == null ? null : symbol.Child("Nominal") as INumericProperty);
        }
    }

    public static class GcRampGridView
    {
        /// <summary>The pressure value that switches the pressure off.</summary>
        public const double GcPressureOff = -1;
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.GcComponents
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents.Grid.GcRampGrid;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>
    /// GcRampComponent fills SelectedGradientProperty with the chosen description's nominal
    /// property.
    /// </summary>
    public class GcRampTypeChangedArgs : EventArgs
    {
        public GcRampTypeChangedArgs(RampTypes rampType, IProperty selectedGradientProperty)
        {
            RampType = rampType;
            SelectedGradientProperty = selectedGradientProperty;
        }

        public RampTypes RampType { get; private set; }
        public IProperty SelectedGradientProperty { get; private set; }
        /// <summary>A message the handler sets to refuse the mode.</summary>
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// The ramp editor: a choice of the ramps (and modes) it was given and a table of rate, value and hold time; the
    /// table becomes the program's steps in the run's time table: the first row's value at 0 min, each further row's
    /// rate and target value when the previous row's hold ends.
    /// </summary>
    public class GcRampComponent : UserControl
    {
        public const string RateColumn = "Rate";
        public const string ValueColumn = "Value";
        public const string HoldColumn = "Hold";
        private readonly ComboBox m_Modes;
        private readonly DataGridView m_Grid;
        private readonly Label m_Error;
        /// <summary>
        /// These are the steps this control wrote last; WriteSteps removes exactly these before
        /// writing new ones.
        /// </summary>
        private readonly List<ISymbolStep> m_Steps = new List<ISymbolStep>();
        private List<GcRampDescription> m_Descriptions = new List<GcRampDescription>();
        private IEditorComponent m_Component;
        private bool m_Active = true;

        public GcRampComponent()
        {
            m_Modes = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
            m_Error = new Label { Dock = DockStyle.Top, ForeColor = Color.Red, Height = 18 };
            // Because users can add rows, the grid always ends with a placeholder new row; Rows
            // leaves it out.
            m_Grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = true, AllowUserToDeleteRows = true, RowHeadersWidth = 24 };
            m_Grid.Columns.Add(RateColumn, "Rate [/min]");
            m_Grid.Columns.Add(ValueColumn, "Value");
            m_Grid.Columns.Add(HoldColumn, "Hold time [min]");
            Controls.Add(m_Grid);
            Controls.Add(m_Error);
            // A control added later docks first, so the combo box sits at the top, the error label
            // under it, and the grid fills the rest.
            Controls.Add(m_Modes);
            Size = new Size(560, 260);
            m_Modes.SelectedIndexChanged += Modes_SelectedIndexChanged;
        }

        public event EventHandler<GcRampTypeChangedArgs> SelectedModeChanged;

        public DataGridView Grid
        {
            get { return m_Grid; }
        }

        /// <summary>The ramp (and mode) chosen; the first when there is no choice.</summary>
        public GcRampDescription SelectedDescription
        {
            // A SelectedIndex of -1 maps to description 0, so an empty selection falls back to the
            // first description.
            get { return m_Descriptions.Count == 0 ? null : m_Descriptions[Math.Max(0, DescriptionIndex(m_Modes.SelectedIndex))]; }
        }

        public RampTypes SelectedRampType
        {
            get
            {
                var mode = m_Modes.SelectedItem as GcRampMode;
                // With no selected item, the chosen description's default type is used, or
                // Disabled when there are no descriptions.
                return mode != null ? mode.Type : SelectedDescription == null ? RampTypes.Disabled : SelectedDescription.DefaultWizardRampType;
            }
        }

        public void Initialize(IEditorComponent component, ICollection<GcRampDescription> descriptions)
        {
            m_Component = component;
            // Descriptions without a nominal property are dropped, so the rest of the code can use
            // NominalProperty without a null check.
            m_Descriptions = descriptions.Where(description => description.NominalProperty != null).ToList();
            m_Modes.Items.Clear();
            foreach (GcRampDescription description in m_Descriptions)
            {
                // A description with no modes adds one item with its default type, caption and
                // value 0. This matches the Math.Max(1, count) in DescriptionIndex.
                if (description.SupportedModes.Count == 0)
                    m_Modes.Items.Add(new GcRampMode(description.DefaultWizardRampType, description.Caption, 0));
                foreach (GcRampMode mode in description.SupportedModes)
                    m_Modes.Items.Add(mode);
            }
            // The combo box is shown only when there is more than one item to choose from.
            m_Modes.Visible = m_Modes.Items.Count > 1;
            GcRampDescription first = m_Descriptions.FirstOrDefault();
            if (first != null)
            {
                // Selects the first item whose type equals the first description's default, or
                // item 0 if none matches. A change of index raises SelectedIndexChanged, which
                // notifies the host and enables or disables the grid.
                int index = m_Modes.Items.Cast<GcRampMode>().ToList().FindIndex(mode => mode.Type == first.DefaultWizardRampType);
                m_Modes.SelectedIndex = Math.Max(0, index);
                // In wizard mode, an empty table gets one row with the nominal's current value and
                // hold 0. A count of 1 is only the new-row placeholder.
                if (component.EditMethod.Mode == EditMode.Wizard && first.NominalProperty.Value.HasValue && m_Grid.Rows.Count <= 1)
                {
                    int row = m_Grid.Rows.Add();
                    m_Grid.Rows[row].Cells[ValueColumn].Value = first.NominalProperty.DataType.ToString(first.NominalProperty.Value.Value);
                    m_Grid.Rows[row].Cells[HoldColumn].Value = "0";
                }
            }
            // Each call to Initialize adds another validation handler and another page-leave
            // handler.
            component.PageValidationEvent += (sender, e) =>
            {
                string failure = Check();
                if (failure != null)
                    e.Fail(failure, m_Grid);
            };
            // Leaving the page writes the table into the method; WriteSteps does nothing while
            // Check fails.
            component.PageLeaveEvent += (sender, e) => WriteSteps();
            WriteSteps();
        }

        /// <summary>Switches the ramp on or off: off, it leaves no steps in the method.</summary>
        public void Activate(bool active)
        {
            // When the ramp is deactivated, Check returns null whatever the table holds, so
            // WriteSteps always removes the old steps.
            m_Active = active;
            Enabled = active;
            WriteSteps();
        }

        public void ClearSelectedModeErrorMessage()
        {
            m_Error.Text = string.Empty;
        }

        /// <summary>
        /// Walks the descriptions and adds the number of items each contributes. For example, with
        /// two descriptions having 2 modes and 0 modes, items 0 and 1 map to description 0 and item
        /// 2 maps to description 1. An index past the end maps to the last description.
        /// </summary>
        private int DescriptionIndex(int itemIndex)
        {
            int count = 0;
            for (int index = 0; index < m_Descriptions.Count; index++)
            {
                count += Math.Max(1, m_Descriptions[index].SupportedModes.Count);
                if (itemIndex < count)
                    return index;
            }
            return m_Descriptions.Count - 1;
        }

        private void Modes_SelectedIndexChanged(object sender, EventArgs e)
        {
            EventHandler<GcRampTypeChangedArgs> handler = SelectedModeChanged;
            if (handler != null && SelectedDescription != null)
            {
                var args = new GcRampTypeChangedArgs(SelectedRampType, SelectedDescription.NominalProperty);
                handler(this, args);
                // A null ErrorMessage clears the label, so an accepted mode removes an earlier
                // refusal.
                m_Error.Text = args.ErrorMessage ?? string.Empty;
            }
            // The table is editable only in the two modes that WriteSteps turns into steps.
            m_Grid.Enabled = SelectedRampType == RampTypes.Temperature || SelectedRampType == RampTypes.ConstantTemp;
        }

        private static string CellText(DataGridViewRow row, string column)
        {
            object value = row.Cells[column].Value;
            // A cell is read as invariant-culture text with spaces trimmed; an empty cell gives an
            // empty string.
            return value == null ? string.Empty : Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
        }

        private static double? Number(DataGridViewRow row, string column)
        {
            double number;
            // Only invariant-culture numbers parse, so "1.5" and "1e2" give a number while "1,5"
            // gives null.
            return double.TryParse(CellText(row, column), NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : (double?)null;
        }

        private List<DataGridViewRow> Rows
        {
            get { return m_Grid.Rows.Cast<DataGridViewRow>().Where(row => !row.IsNewRow).ToList(); }
        }

        /// <summary>The first rule the table breaks: every row a value in the nominal's range and a hold time from 0 on,
        /// every row after the first a rate above 0.</summary>
        public string Check()
        {
            GcRampDescription description = SelectedDescription;
            // An inactive control, or one without a description, never fails validation.
            if (!m_Active || description == null)
                return null;
            IRange<double> range = description.NominalProperty.DataType.Range;
            foreach (DataGridViewRow row in Rows)
            {
                // An empty hold counts as 0, while non-empty text that does not parse is null and
                // fails. The first row's rate is neither checked nor used.
                double? value = Number(row, ValueColumn), hold = CellText(row, HoldColumn).Length == 0 ? 0 : Number(row, HoldColumn), rate = Number(row, RateColumn);
                // The value must lie in the nominal's range, both ends included. Messages number
                // rows from 1.
                if (!value.HasValue || value.Value < range.Minimum || value.Value > range.Maximum)
                    return string.Format(CultureInfo.InvariantCulture, "Row {0}: the value must lie between {1} and {2}.", row.Index + 1,
                        description.NominalProperty.DataType.ToString(range.Minimum), description.NominalProperty.DataType.ToString(range.Maximum));
                if (!hold.HasValue || hold.Value < 0)
                    return string.Format(CultureInfo.InvariantCulture, "Row {0}: the hold time must be a number of minutes from 0 on.", row.Index + 1);
                if (row.Index > 0 && (!rate.HasValue || rate.Value <= 0))
                    return string.Format(CultureInfo.InvariantCulture, "Row {0}: the rate must be a number above 0.", row.Index + 1);
            }
            return null;
        }

        /// <summary>Replaces the ramp's steps in the method with the table's program.</summary>
        public void WriteSteps()
        {
            // While the table fails Check, the steps written earlier stay in the method unchanged.
            if (m_Component == null || Check() != null)
                return;
            foreach (ISymbolStep step in m_Steps)
                step.Remove();
            m_Steps.Clear();
            GcRampDescription description = SelectedDescription;
            if (!m_Active || description == null)
                return;
            var method = (EditMethod)m_Component.EditMethod;
            // time is the minute at which the next row's steps go; previous is the value reached
            // by the row before.
            double time = 0, previous = 0;
            var mode = m_Modes.SelectedItem as GcRampMode;
            if (description.ModeProperty != null && mode != null)
                Add(method, 0, description.ModeProperty, description.ModeProperty.DataType.ToString(mode.Value));
            // For the other modes (Disabled, UseCurrentSettings, TrackOven) only the mode step is
            // written and the table is ignored.
            if (SelectedRampType != RampTypes.Temperature && SelectedRampType != RampTypes.ConstantTemp)
                return;
            foreach (DataGridViewRow row in Rows)
            {
                // Check has already passed, so every value, and every rate after the first row,
                // parses.
                double value = Number(row, ValueColumn).Value;
                if (row.Index > 0)
                {
                    double rate = Number(row, RateColumn).Value;
                    if (description.RateProperty != null)
                        Add(method, time, description.RateProperty, CellText(row, RateColumn));
                    Add(method, time, description.NominalProperty, CellText(row, ValueColumn));
                    // Example: row 0 has value 50 and hold 2, so time is 2. Row 1 has rate 10,
                    // value 200 and hold 5: its steps go at 2, 150/10 adds 15 to make 17, and the
                    // hold makes 22. Abs handles cooling ramps the same way.
                    time += Math.Abs(value - previous) / rate;
                }
                else
                {
                    var controller = description.ControllerProperty as INumericProperty;
                    // A numeric controller is set at 0 to the name of its second discrete value,
                    // or to "1" if it has at most one.
                    if (controller != null)
                        Add(method, 0, controller, controller.DataType.DiscreteValues.Count > 1 ? controller.DataType.DiscreteValues[1].Name : "1");
                    Add(method, 0, description.NominalProperty, CellText(row, ValueColumn));
                }
                previous = value;
                // An empty hold parses to null and adds nothing.
                time += Number(row, HoldColumn) ?? 0;
                // In constant mode only the first row's value is written.
                if (SelectedRampType == RampTypes.ConstantTemp)
                    break;
            }
        }

        private void Add(EditMethod method, double minutes, INumericProperty property, string value)
        {
            var step = (IPropertyStep)method.CreateStep(property, m_Component);
            step.SymbolValue.BindingValue = value;
            // Times are rounded to thousandths of a minute, so 16.66666 is placed at 16.667.
            method.GetTimeStep(SeparationMethodStage.Method, Math.Round(minutes, 3)).SymbolSteps.Add(step);
            m_Steps.Add(step);
        }
    }
}
