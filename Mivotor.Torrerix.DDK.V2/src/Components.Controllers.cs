namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System.Globalization;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>Binds a plain combo box to a property: it lists the property's named values and edits its step.</summary>
    public class PropertyStepComboBoxController : PropertyStepController
    {
        public PropertyStepComboBoxController(IEditorComponent component, ComboBox comboBox, IProperty property)
            : base(component, comboBox, property)
        {
        }
    }

    /// <summary>Shows the range (or nothing, for named values) of a numeric property in a plain control's text.</summary>
    public class PropertyRangeTextController
    {
        public PropertyRangeTextController(IEditorComponent component, Control control, IProperty property)
        {
            var numeric = property as INumericProperty;
            if (numeric != null)
                control.Text = RangeText(numeric.DataType);
        }

        internal static string RangeText(ITypeNumeric type)
        {
            if (type.DiscreteValues.Count > 0 || type.Range.Minimum <= double.MinValue || type.Range.Maximum >= double.MaxValue)
                return string.Empty;
            return string.Format(CultureInfo.InvariantCulture, "[{0} - {1}]{2}", type.ToString(type.Range.Minimum), type.ToString(type.Range.Maximum),
                string.IsNullOrEmpty(type.Unit) ? string.Empty : " " + type.Unit);
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>
    /// Enables the <see cref="ControlledItems"/> while the value of a switch property (a check box's controller) is on,
    /// and disables them while it is off.
    /// </summary>
    public partial class EnableController
    {
        private readonly PropertyStepController m_Switch;

        public EnableController(IEditorComponent component, PropertyStepController switchController)
        {
            m_Switch = switchController;
            ControlledItems = new ControlledItemList(this);
            if (m_Switch != null && m_Switch.SymbolValue != null)
                m_Switch.SymbolValue.PropertyChanged += (sender, e) => Update();
        }

        public ControlledItemList ControlledItems { get; private set; }

        /// <summary>Whether the switch is on (a switch without a value counts as off).</summary>
        public bool IsEnabled
        {
            get { return m_Switch != null && m_Switch.ValueAsDouble.GetValueOrDefault() > 0; }
        }

        private void Update()
        {
            foreach (Control control in ControlledItems)
                control.Enabled = IsEnabled;
        }

        public sealed class ControlledItemList : List<Control>
        {
            private readonly EnableController m_Owner;

            internal ControlledItemList(EnableController owner)
            {
                m_Owner = owner;
            }

            public new void Add(Control control)
            {
                base.Add(control);
                control.Enabled = m_Owner.IsEnabled;
            }

            public new void AddRange(IEnumerable<Control> controls)
            {
                foreach (Control control in controls)
                    Add(control);
            }
        }
    }

    /// <summary>
    /// Keeps a nominal value between a lower and an upper limit: while the three values break that order, the
    /// nominal value (or the upper limit, when the limits are crossed) carries a rule error, so the page can't be left.
    /// </summary>
    public partial class MinMaxNominalController
    {
        public const string NominalOutsideLimitsMessage = "The nominal value must lie between the lower and the upper limit.";
        public const string LimitsCrossedMessage = "The lower limit must not exceed the upper limit.";
        private readonly PropertyStepController m_Lower;
        private readonly PropertyStepController m_Upper;
        private readonly PropertyStepController m_Nominal;

        public MinMaxNominalController(IEditorComponent component, ISymbol symbol, PropertyStepController lower, PropertyStepController upper, PropertyStepController nominal)
        {
            m_Lower = lower;
            m_Upper = upper;
            m_Nominal = nominal;
            foreach (PropertyStepController controller in new[] { lower, upper, nominal })
            {
                if (controller != null && controller.SymbolValue != null)
                    controller.SymbolValue.PropertyChanged += SymbolValue_PropertyChanged;
            }
            Check();
        }

        private void SymbolValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value")
                Check();
        }

        private static double? ValueOf(PropertyStepController controller)
        {
            return controller == null ? null : controller.ValueAsDouble;
        }

        private static void SetError(PropertyStepController controller, string message)
        {
            var value = controller == null ? null : controller.SymbolValue as ISupportConstraintError;
            if (value == null)
                return;
            if (message == null)
                value.ConstraintError.ResetError();
            else
                value.ConstraintError.SetError(message);
        }

        private void Check()
        {
            double? lower = ValueOf(m_Lower), upper = ValueOf(m_Upper), nominal = ValueOf(m_Nominal);
            bool crossed = lower.HasValue && upper.HasValue && lower.Value > upper.Value;
            bool outside = nominal.HasValue && (lower.HasValue && nominal.Value < lower.Value || upper.HasValue && nominal.Value > upper.Value);
            SetError(m_Upper, crossed ? LimitsCrossedMessage : null);
            SetError(m_Nominal, !crossed && outside ? NominalOutsideLimitsMessage : null);
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    public partial class BasicDetectorComponent
    {
        /// <summary>A component for a detector already registered (e.g. one detector of several channels).</summary>
        public BasicDetectorComponent(IDetector detector, IEditorComponent component)
        {
            Detector = detector;
        }
    }
}
