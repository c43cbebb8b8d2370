namespace Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    // Ready-made property controls that pages build in code from a device's property names: a label, the value's
    // control and its range, bound to the property's step when the editor binds the page (like a SymbolPath control).

    /// <summary>How a property is edited.</summary>
    public enum ControlType
    {
        /// <summary>A number typed into a text box.</summary>
        Numeric = 0,
        PhysicalQuantitiesEdit = Numeric,
        TextBox = Numeric,
        /// <summary>One of the property's named values, chosen in a combo box.</summary>
        LegalValues = 1,
        StandardComboBox = LegalValues,
        CustomIntComboBox = LegalValues,
        /// <summary>An on/off value in a check box.</summary>
        BinaryChoice = 2,
    }

    /// <summary>A control to create for a property of a device: the property's name, its label and how it is edited.</summary>
    public class AdvancedPropertyControlDefinition
    {
        public AdvancedPropertyControlDefinition(string symbolName, string label, ControlType controlType)
        {
            SymbolName = symbolName;
            Label = label;
            ControlType = controlType;
        }

        public string SymbolName { get; private set; }
        public string Label { get; private set; }
        public ControlType ControlType { get; private set; }
    }

    /// <summary>A property control: its label on the left, the value's control beside it and the range on the right.</summary>
    public abstract class AdvancedPropertyControl : UserControl, ISymbolControl
    {
        protected AdvancedPropertyControl(ISymbol property, string label, Control valueControl)
        {
            Property = property;
            PropertyLabel = new Label { Text = label, AutoSize = false, Location = new Point(0, 3), Size = new Size(180, 20) };
            ValueControl = valueControl;
            ValueControl.Location = new Point(185, 0);
            ValueControl.Width = 110;
            RangeLabel = new Label { AutoSize = false, Location = new Point(300, 3), Size = new Size(160, 20) };
            Controls.AddRange(new[] { PropertyLabel, ValueControl, RangeLabel });
            Size = new Size(470, 26);
            var numeric = property as INumericProperty;
            if (numeric != null)
                RangeLabel.Text = PropertyRangeTextController.RangeText(numeric.DataType);
        }

        public ISymbol Property { get; private set; }
        public Label PropertyLabel { get; private set; }
        public Control ValueControl { get; private set; }
        public Label RangeLabel { get; private set; }
        /// <summary>The controller that binds the value's control; null before the editor binds the page.</summary>
        public PropertyStepController Controller { get; private set; }

        /// <summary>The value of the property's step in the method; null before the editor binds the page.</summary>
        public INumericSymbolValue GetSymbolValue()
        {
            return Controller == null ? null : Controller.SymbolValue as INumericSymbolValue;
        }

        /// <summary>Calls the handler whenever the step's value changes (once the page is bound).</summary>
        public void AttachToSymbolValueChangedEvent(PropertyChangedEventHandler handler)
        {
            if (Controller != null && Controller.SymbolValue != null)
                Controller.SymbolValue.PropertyChanged += handler;
        }

        public virtual void SetReadOnly(bool readOnly)
        {
            ValueControl.Enabled = !readOnly;
        }

        /// <summary>Moves the value's control and range to the right of a label of the given width.</summary>
        public void SetLabelWidth(int width)
        {
            PropertyLabel.Width = width;
            ValueControl.Left = width + 5;
            RangeLabel.Left = ValueControl.Right + 5;
            Width = RangeLabel.Right + 5;
        }

        void ISymbolControl.Bind(EditorComponent component)
        {
            Controller = new PropertyStepController(component, ValueControl, Property);
            if (Controller.SymbolValue != null)
                Controller.SymbolValue.PropertyChanged += (sender, e) => ApplyShowConditions();
            ApplyShowConditions();
            OnBound();
        }

        private readonly List<KeyValuePair<Func<double, bool>, List<Control>>> m_ShowConditions = new List<KeyValuePair<Func<double, bool>, List<Control>>>();

        /// <summary>Shows the controls only while the property's value passes the test.</summary>
        public void AddShowCondition(Func<double, bool> test, List<Control> controls)
        {
            m_ShowConditions.Add(new KeyValuePair<Func<double, bool>, List<Control>>(test, controls));
            ApplyShowConditions();
        }

        private void ApplyShowConditions()
        {
            INumericSymbolValue value = GetSymbolValue();
            foreach (KeyValuePair<Func<double, bool>, List<Control>> condition in m_ShowConditions)
            {
                bool show = value != null && value.Value.HasValue && condition.Key(value.Value.Value);
                foreach (Control control in condition.Value)
                    control.Visible = show;
            }
        }

        /// <summary>Called once the editor has bound the control to its property's step.</summary>
        protected virtual void OnBound()
        {
        }
    }

    /// <summary>A number typed into a text box.</summary>
    public partial class SimpleNumericPropertyControl : AdvancedPropertyControl
    {
        public SimpleNumericPropertyControl(ISymbol property, string label)
            : base(property, label, new TextBox())
        {
        }

        public TextBox PropertyValueTextBox
        {
            get { return (TextBox)ValueControl; }
        }

        public override void SetReadOnly(bool readOnly)
        {
            PropertyValueTextBox.ReadOnly = readOnly;
        }
    }

    /// <summary>One of the property's named values, chosen in a combo box.</summary>
    public partial class LegalValuesPropertyControl : AdvancedPropertyControl
    {
        public LegalValuesPropertyControl(ISymbol property, string label)
            : base(property, label, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList })
        {
        }

        public ComboBox PropertyValueComboBox
        {
            get { return (ComboBox)ValueControl; }
        }
    }

    /// <summary>An on/off property in a check box (the label is the check box's text); with a value property, the
    /// value's label and text box below it, enabled while the box is checked.</summary>
    public partial class ControlledPropertyControl : AdvancedPropertyControl
    {
        public ControlledPropertyControl(ISymbol property, string label)
            : this(property, label, null, null)
        {
        }

        public ControlledPropertyControl(ISymbol property, string label, ISymbol valueProperty, string valueLabel)
            : base(property, string.Empty, new CheckBox { Text = label, Width = 300, Name = "checkBoPropCtrl" })
        {
            PropertyLabel.Width = 0;
            ValueProperty = valueProperty;
            if (valueProperty == null)
                return;
            ValueControl.Location = new Point(0, 0);
            RangeLabel.Visible = false;
            Value = new SimpleNumericPropertyControl(valueProperty, valueLabel) { Location = new Point(20, 26) };
            Controls.Add(Value);
            Height = 54;
            PropertyCheckBox.CheckedChanged += (sender, e) => Value.Enabled = PropertyCheckBox.Checked;
            Value.Enabled = PropertyCheckBox.Checked;
        }

        public CheckBox PropertyCheckBox
        {
            get { return (CheckBox)ValueControl; }
        }

        public ISymbol ValueProperty { get; private set; }
        /// <summary>The controlled value's control; null without a value property.</summary>
        public SimpleNumericPropertyControl Value { get; private set; }

        protected override void OnBound()
        {
            if (Value != null)
                Value.Enabled = PropertyCheckBox.Checked;
        }
    }

    /// <summary>Creates property controls for the properties of a device; null (or nothing) where the device lacks the property.</summary>
    public static partial class AdvancedControlFactory
    {
        public static SimpleNumericPropertyControl CreateSimpleNumericPropertyControl(ISymbol device, string propertyName, string label)
        {
            ISymbol property = device == null ? null : device.Child(propertyName);
            return property == null ? null : new SimpleNumericPropertyControl(property, label) { Name = propertyName };
        }

        public static LegalValuesPropertyControl CreateLegalValuesPropertyControl(ISymbol device, string propertyName, string label)
        {
            ISymbol property = device == null ? null : device.Child(propertyName);
            return property == null ? null : new LegalValuesPropertyControl(property, label) { Name = propertyName };
        }

        public static ControlledPropertyControl CreateControlledPropertyControl(ISymbol device, string propertyName, string label)
        {
            ISymbol property = device == null ? null : device.Child(propertyName);
            return property == null ? null : new ControlledPropertyControl(property, label) { Name = propertyName };
        }

        /// <summary>The control of a definition; null when the device lacks its property.</summary>
        public static AdvancedPropertyControl Create(AdvancedPropertyControlDefinition definition, ISymbol device)
        {
            switch (definition.ControlType)
            {
                case ControlType.LegalValues:
                    return CreateLegalValuesPropertyControl(device, definition.SymbolName, definition.Label);
                case ControlType.BinaryChoice:
                    return CreateControlledPropertyControl(device, definition.SymbolName, definition.Label);
                default:
                    return CreateSimpleNumericPropertyControl(device, definition.SymbolName, definition.Label);
            }
        }

        /// <summary>The controls of the definitions whose properties the device has, in their order.</summary>
        public static List<Control> TryCreate(IEnumerable<AdvancedPropertyControlDefinition> definitions, ISymbol device)
        {
            var controls = new List<Control>();
            foreach (AdvancedPropertyControlDefinition definition in definitions)
            {
                AdvancedPropertyControl control = Create(definition, device);
                if (control == null)
                    continue;
                controls.Add(control);
                var conditional = definition as AdvancedPropertyConditionalControlDefinition;
                if (conditional == null)
                    continue;
                foreach (Condition condition in conditional.Conditions)
                {
                    List<Control> shown = TryCreate(condition.Definitions, device);
                    controls.AddRange(shown);
                    control.AddShowCondition(condition.Test, shown);
                }
            }
            return controls;
        }

        /// <summary>The control of a definition; null when the device lacks its property.</summary>
        public static Control TryCreate(AdvancedPropertyControlDefinition definition, ISymbol device)
        {
            return TryCreate(new[] { definition }, device).FirstOrDefault();
        }

        public static List<Control> Create(List<AdvancedPropertyControlDefinition> definitions, ISymbol device)
        {
            return TryCreate(definitions, device);
        }

        /// <summary>A check box switching a property, and the value it switches on below it; null when the device lacks either.</summary>
        public static ControlledPropertyControl CreateControlledPropertyControl(ISymbol device, string switchName, string valueName, string switchLabel, string valueLabel)
        {
            ISymbol property = device == null ? null : device.Child(switchName);
            ISymbol value = device == null ? null : device.Child(valueName);
            return property == null || value == null ? null : new ControlledPropertyControl(property, switchLabel, value, valueLabel);
        }

        public static RadioButtonPropertyWithRangeLabelControl CreateRadioButtonPropertyWithLabelControl(ISymbol device, string propertyName, string label, string first, string second, bool firstIsOne)
        {
            ISymbol property = device == null ? null : device.Child(propertyName);
            return property == null ? null : new RadioButtonPropertyWithRangeLabelControl(property, label, first, second, firstIsOne) { Name = propertyName };
        }
    }

    /// <summary>Lines up the property controls of a container: every label gets the width of the widest label text.</summary>
    public class AdvancedControlsLayoutManager
    {
        public void AlignControlsAccordingToLabels(Control container)
        {
            List<AdvancedPropertyControl> controls = container.Controls.OfType<AdvancedPropertyControl>().Where(control => control.PropertyLabel.Width > 0).ToList();
            if (controls.Count == 0)
                return;
            int width = controls.Max(control => TextRenderer.MeasureText(control.PropertyLabel.Text ?? string.Empty, control.PropertyLabel.Font).Width) + 8;
            foreach (AdvancedPropertyControl control in controls)
                control.SetLabelWidth(width);
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.Symbols.Client
{
    using System.Globalization;
    using Mivotor.Torrerix.DDK.V2.Symbols;

    /// <summary>The outcome of reading a value's text: <see cref="Failed"/> with the reason, or the value.</summary>
    public class ParseResult
    {
        public ParseResult(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public bool Failed
        {
            get { return ErrorMessage != null; }
        }

        public string ErrorMessage { get; private set; }
    }

    public static class TypeNumericParse
    {
        /// <summary>
        /// Reads a number (or a named value) of the type from text in the format's culture and checks it against the
        /// type's range; empty text is no value, which passes only when <paramref name="allowNull"/>.
        /// </summary>
        public static ParseResult TryParse(this ITypeNumeric type, string text, out double? value, FormatInfo format, bool allowNull)
        {
            value = null;
            text = (text ?? string.Empty).Trim();
            // a property of the symbol table: its client type (087) reads and checks the text
            Mivotor.Torrerix.Symbols.IType client = SymbolTree.ClientTypeOf(type);
            if (client != null)
            {
                string error;
                var flags = allowNull ? Mivotor.Torrerix.Symbols.SymbolParseFlags.AllowEmpty : Mivotor.Torrerix.Symbols.SymbolParseFlags.None;
                var typeDouble = client as Mivotor.Torrerix.Symbols.ITypeDouble;
                int? whole = null;
                bool parsed = typeDouble != null ? typeDouble.TryParse(text, out value, flags, out error) : ((Mivotor.Torrerix.Symbols.ITypeInt)client).TryParse(text, out whole, flags, out error);
                value = value ?? whole;
                return new ParseResult(parsed ? null : error);
            }
            if (text.Length == 0)
                return new ParseResult(allowNull ? null : "A value is required.");
            foreach (IDiscreteValue<double> discrete in type.DiscreteValues)
            {
                if (string.Equals(discrete.Name, text, System.StringComparison.OrdinalIgnoreCase))
                {
                    value = discrete.Value;
                    return new ParseResult(null);
                }
            }
            if (!string.IsNullOrEmpty(type.Unit) && text.EndsWith(type.Unit, System.StringComparison.Ordinal))
                text = text.Substring(0, text.Length - type.Unit.Length).Trim();
            double number;
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number) && !double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return new ParseResult(string.Format(CultureInfo.CurrentCulture, "\"{0}\" is no number.", text));
            if (number < type.Range.Minimum || number > type.Range.Maximum)
                return new ParseResult(string.Format(CultureInfo.CurrentCulture, "The value must lie between {0} and {1}.", type.ToString(type.Range.Minimum), type.ToString(type.Range.Maximum)));
            value = number;
            return new ParseResult(null);
        }
    }
}
