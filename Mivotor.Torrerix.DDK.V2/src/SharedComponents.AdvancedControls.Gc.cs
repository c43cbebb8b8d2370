namespace Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>Controls that show while the value of a definition's property meets a test.</summary>
    public class Condition
    {
        public Condition(Func<double, bool> test, List<AdvancedPropertyControlDefinition> definitions)
        {
            Test = test;
            Definitions = definitions;
        }

        public Func<double, bool> Test { get; private set; }
        public List<AdvancedPropertyControlDefinition> Definitions { get; private set; }
    }

    /// <summary>A property control followed by the controls of its conditions, each shown only while its test passes.</summary>
    public class AdvancedPropertyConditionalControlDefinition : AdvancedPropertyControlDefinition
    {
        public AdvancedPropertyConditionalControlDefinition(string symbolName, string label, ControlType controlType, List<Condition> conditions)
            : base(symbolName, label, controlType)
        {
            Conditions = conditions;
        }

        public List<Condition> Conditions { get; private set; }
    }

    /// <summary>A two-valued property chosen by two radio buttons (by default the values 0 and 1), with the property's
    /// label; the buttons (UpperRadioButton, LowerRadioButton) stand in m_RadioButtonFlowLayout within m_PanelFlowLayout.</summary>
    public partial class RadioButtonPropertyWithRangeLabelControl : AdvancedPropertyControl
    {
        private readonly RadioButton m_First;
        private readonly RadioButton m_Second;
        private double[] m_Values;

        /// <param name="firstIsOne">whether the first button stands for the value 1 (else for 0)</param>
        public RadioButtonPropertyWithRangeLabelControl(ISymbol property, string label, string first, string second, bool firstIsOne)
            : base(property, label, new TextBox { Visible = false })
        {
            m_Values = firstIsOne ? new double[] { 1, 0 } : new double[] { 0, 1 };
            m_First = new RadioButton { Name = "UpperRadioButton", Text = first, Size = new Size(110, 22) };
            m_Second = new RadioButton { Name = "LowerRadioButton", Text = second, Size = new Size(110, 22) };
            RangeLabel.Visible = false;
            var buttons = new FlowLayoutPanel { Name = "m_RadioButtonFlowLayout", Location = new Point(185, 0), Size = new Size(240, 26), WrapContents = false };
            buttons.Controls.AddRange(new Control[] { m_First, m_Second });
            var panel = new Panel { Name = "m_PanelFlowLayout", Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { PropertyLabel, buttons });
            Controls.Add(panel);
            m_First.CheckedChanged += (sender, e) => Choose();
            m_Second.CheckedChanged += (sender, e) => Choose();
            ValueControl.TextChanged += (sender, e) => Show();
        }

        private void Choose()
        {
            INumericSymbolValue value = GetSymbolValue();
            if (value != null && (m_First.Checked || m_Second.Checked))
                value.Value = m_First.Checked ? m_Values[0] : m_Values[1];
        }

        private void Show()
        {
            INumericSymbolValue value = GetSymbolValue();
            if (value == null || !value.Value.HasValue)
                return;
            m_First.Checked = value.Value.Value == m_Values[0];
            m_Second.Checked = value.Value.Value == m_Values[1];
        }

        protected override void OnBound()
        {
            Show();
        }
    }

    /// <summary>Working with the steps of the method from pages built of property controls.</summary>
    public static class AdvancedControlsHelper
    {
        /// <summary>The number of a property's named value; NaN when the property has no value of that name.</summary>
        public static double GetNumericValueFormLegalValue(string name, IProperty property)
        {
            var numeric = property as INumericProperty;
            IDiscreteValue<double> value = numeric == null ? null : numeric.DataType.DiscreteValues.FirstOrDefault(discrete => string.Equals(discrete.Name, name, StringComparison.OrdinalIgnoreCase));
            return value == null ? double.NaN : value.Value;
        }

        public static double GetNumericValueFormLegalValue(string name, IDevice device, string propertyName)
        {
            return GetNumericValueFormLegalValue(name, device.Child(propertyName) as IProperty);
        }

        /// <summary>Whether the method has any step of a symbol of the device.</summary>
        public static bool CheckMethodForSymbolStepsOfDevice(this IDevice device, IEditMethod method)
        {
            string prefix = device.Path + ".";
            return method.Stages.GetAllTimeSteps().SelectMany(timeStep => timeStep.SymbolSteps).Any(step => step.Symbol.Path.StartsWith(prefix, StringComparison.Ordinal));
        }

        /// <summary>Finds the method's step of a symbol; false (and <paramref name="step"/> unchanged) when it has none.</summary>
        public static bool TryToGetSymbolStep(this ISymbol symbol, IEditMethod method, ref ISymbolStep step)
        {
            ISymbolStep found = method.Stages.GetAllTimeSteps().SelectMany(timeStep => timeStep.SymbolSteps).FirstOrDefault(candidate => candidate.Symbol == symbol);
            if (found == null)
                return false;
            step = found;
            return true;
        }

        /// <summary>A new step of a symbol at the start of a stage of the method.</summary>
        public static ISymbolStep CreateStep(this ISymbol symbol, IEditorComponent component, SeparationMethodStage stage = SeparationMethodStage.Default)
        {
            ISymbolStep step = component.EditMethod.CreateStep(symbol, component);
            component.EditMethod.Stages.GetFirstTimeStepOfStage(stage, true).SymbolSteps.Add(step);
            return step;
        }

        /// <summary>The first control of that name (or type) below a control; default when there is none.</summary>
        public static T FindControlWithName<T>(string name, Control parent) where T : Control
        {
            return parent.Controls.Find(name, true).OfType<T>().FirstOrDefault();
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.SharedComponents.AdvancedControls
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>A switch property and the value it switches on, under a headline.</summary>
    public class ControlledPropertyWithHeadlineControl : UserControl
    {
        public ControlledPropertyWithHeadlineControl(IDevice device, string switchName, string valueName, string switchLabel, string valueLabel, string headline)
        {
            Headline = new Label { Text = headline, Location = new Point(0, 0), Size = new Size(460, 20), Font = new Font(Font, FontStyle.Bold) };
            Controls.Add(Headline);
            Switch = AdvancedControlFactory.CreateControlledPropertyControl(device, switchName, valueName, switchLabel, valueLabel);
            if (Switch != null)
            {
                Switch.Location = new Point(0, 22);
                Controls.Add(Switch);
            }
            Size = new Size(470, 80);
        }

        public Label Headline { get; private set; }
        /// <summary>The switch and its value; null when the device lacks either.</summary>
        public ControlledPropertyControl Switch { get; private set; }
    }

    /// <summary>A property's named values in a combo box, with the range label beside it.</summary>
    public class LegalValuesPropertyWithRangeLabelControl : LegalValuesPropertyControl
    {
        public LegalValuesPropertyWithRangeLabelControl(IDevice device, string propertyName, string label)
            : base(device.Child(propertyName), label)
        {
            Name = propertyName;
        }
    }

    public partial class SimpleNumericPropertyControl
    {
        public SimpleNumericPropertyControl(IDevice device, string propertyName, string label)
            : this(device.Child(propertyName), label)
        {
            Name = propertyName;
        }
    }

    public partial class LegalValuesPropertyControl
    {
        private readonly List<KeyValuePair<Func<double, bool>, List<Control>>> m_EnableConditions = new List<KeyValuePair<Func<double, bool>, List<Control>>>();

        /// <summary>Enables the controls only while the property's value passes the test.</summary>
        public void AddEnableCondition(Func<double, bool> test, List<Control> controls)
        {
            m_EnableConditions.Add(new KeyValuePair<Func<double, bool>, List<Control>>(test, controls));
            ApplyEnableConditions();
        }

        /// <summary>Calls the handler when the user (or the page) chooses another value; not for the value shown when the
        /// editor binds the control.</summary>
        public void AttachToSelectedValueChanged(EventHandler handler)
        {
            PropertyValueComboBox.SelectedIndexChanged += (sender, e) =>
            {
                if (Controller != null)
                    handler(this, e);
            };
        }

        private void ApplyEnableConditions()
        {
            INumericSymbolValue value = GetSymbolValue();
            foreach (KeyValuePair<Func<double, bool>, List<Control>> condition in m_EnableConditions)
            {
                bool enable = value != null && value.Value.HasValue && condition.Key(value.Value.Value);
                foreach (Control control in condition.Value)
                {
                    if (control != null)
                        control.Enabled = enable;
                }
            }
        }

        protected override void OnBound()
        {
            if (Controller.SymbolValue != null)
                Controller.SymbolValue.PropertyChanged += (sender, e) => ApplyEnableConditions();
            ApplyEnableConditions();
        }
    }

    public static partial class AdvancedControlFactory
    {
        public static ControlledPropertyWithHeadlineControl CreateControlledPropertyWithHeadlineControl(IDevice device, string switchName, string valueName, string switchLabel, string valueLabel, string headline)
        {
            return device == null || device.Child(switchName) == null || device.Child(valueName) == null ? null
                : new ControlledPropertyWithHeadlineControl(device, switchName, valueName, switchLabel, valueLabel, headline);
        }
    }
}
