namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>A control the editor binds to the symbol its SymbolPath names (relative to the page's symbol).</summary>
    internal interface ISymbolControl
    {
        void Bind(EditorComponent component);
    }

    /// <summary>
    /// Binds a plain control to the value of a symbol in the method: the control shows the value of the symbol's
    /// property step and writes what the user enters into it; a rule error on the value is shown beside it.
    /// Text boxes and combo boxes edit the value as text (a combo box lists the property's named values), a check
    /// box as 1 (checked) or 0.
    /// </summary>
    public partial class PropertyStepController
    {
        private readonly Control m_Control;
        private readonly IPropertyStep m_Step;
        private readonly ErrorProvider m_ErrorProvider = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
        private bool m_Updating;

        public PropertyStepController(IEditorComponent component, Control control, ISymbol symbol)
        {
            EditorComponent = component;
            m_Control = control;
            if (symbol == null)
                return;
            m_Step = ((EditorComponent)component).ConnectPropertyStep(symbol);
            Register(control);
            var numeric = symbol as INumericProperty;
            var comboBox = control as ComboBox;
            if (comboBox != null && numeric != null)
                comboBox.Items.AddRange(numeric.DataType.DiscreteValues.Select(value => (object)value.Name).ToArray());
            ShowValue();
            m_Step.SymbolValue.PropertyChanged += SymbolValue_PropertyChanged;
            var checkBox = control as CheckBox;
            if (checkBox != null)
                checkBox.CheckedChanged += Control_ValueChanged;
            else
                control.TextChanged += Control_ValueChanged;
            if (comboBox != null)
                comboBox.SelectedIndexChanged += Control_ValueChanged;
        }

        public PropertyStepController(IEditorComponent component, Control control, string symbolPath)
            : this(component, control, component.Symbol.Child(symbolPath))
        {
        }

        public IEditorComponent EditorComponent { get; private set; }

        /// <summary>Whether the control edits a step of the method.</summary>
        public bool IsPropertyStepConnected
        {
            get { return m_Step != null && !m_Step.Removed; }
        }

        public ISymbolValue SymbolValue
        {
            get { return m_Step == null ? null : m_Step.SymbolValue; }
        }

        public double? ValueAsDouble
        {
            get
            {
                var numeric = SymbolValue as INumericSymbolValue;
                return numeric == null ? null : numeric.Value;
            }
        }

        private void Control_ValueChanged(object sender, EventArgs e)
        {
            if (m_Updating)
                return;
            var checkBox = m_Control as CheckBox;
            var numeric = SymbolValue as INumericSymbolValue;
            if (checkBox != null && numeric != null)
                numeric.Value = checkBox.Checked ? 1 : 0;
            else
                SymbolValue.BindingValue = m_Control.Text;
        }

        private void SymbolValue_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ConstraintError")
                m_ErrorProvider.SetError(m_Control, ((ISupportConstraintError)SymbolValue).ConstraintError.Message ?? string.Empty);
            else if (e.PropertyName == "BindingValue")
                ShowValue();
        }

        private void ShowValue()
        {
            m_Updating = true;
            try
            {
                var checkBox = m_Control as CheckBox;
                var comboBox = m_Control as ComboBox;
                if (checkBox != null)
                    checkBox.Checked = ValueAsDouble.GetValueOrDefault() > 0;
                else if (comboBox != null && comboBox.DropDownStyle == ComboBoxStyle.DropDownList)
                    comboBox.SelectedItem = comboBox.Items.Cast<object>().FirstOrDefault(item => string.Equals(item.ToString(), SymbolValue.BindingValue, StringComparison.OrdinalIgnoreCase));
                else if (m_Control.Text != SymbolValue.BindingValue)
                    m_Control.Text = SymbolValue.BindingValue;
            }
            finally
            {
                m_Updating = false;
            }
        }
    }

    public class PropertyStepTextBox : TextBox, ISymbolControl
    {
        public string SymbolPath { get; set; }
        public PropertyStepController Controller { get; private set; }
        public bool HasInfoProvider { get; set; }
        public ToolTip SymbolInfoToolTip { get; set; }

        public IEditorComponent EditorComponent
        {
            get { return Controller == null ? null : Controller.EditorComponent; }
        }

        void ISymbolControl.Bind(EditorComponent component)
        {
            ISymbol symbol = component.Symbol.Child(SymbolPath);
            if (symbol == null)
                return;
            Controller = new PropertyStepController(component, this, symbol);
            if (HasInfoProvider && SymbolInfoToolTip != null)
                SymbolInfoToolTip.SetToolTip(this, symbol.HelpText);
        }

        /// <summary>The page hears of a change once the box is bound, not while its controller shows the first value.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            if (Controller != null)
                base.OnTextChanged(e);
        }
    }

    public class PropertyStepComboBox : ComboBox, ISymbolControl
    {
        public string SymbolPath { get; set; }
        public PropertyStepController Controller { get; private set; }

        public IEditorComponent EditorComponent
        {
            get { return Controller == null ? null : Controller.EditorComponent; }
        }

        void ISymbolControl.Bind(EditorComponent component)
        {
            ISymbol symbol = component.Symbol.Child(SymbolPath);
            if (symbol != null)
                Controller = new PropertyStepController(component, this, symbol);
        }

        /// <summary>The page hears of a selection once the box is bound, not while its controller shows the first value.</summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (Controller != null)
                base.OnSelectedIndexChanged(e);
        }

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            if (Controller != null)
                base.OnSelectedValueChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (Controller != null)
                base.OnTextChanged(e);
        }
    }

    public class PropertyStepCheckBox : CheckBox, ISymbolControl
    {
        public string SymbolPath { get; set; }
        public PropertyStepController Controller { get; private set; }

        void ISymbolControl.Bind(EditorComponent component)
        {
            ISymbol symbol = component.Symbol.Child(SymbolPath);
            if (symbol != null)
                Controller = new PropertyStepController(component, this, symbol);
        }
    }

    /// <summary>Shows the range (or the named values) of the numeric property its SymbolPath names.</summary>
    public class PropertyRangeLabel : Label, ISymbolControl
    {
        public string SymbolPath { get; set; }

        void ISymbolControl.Bind(EditorComponent component)
        {
            var property = component.Symbol.Child(SymbolPath) as INumericProperty;
            if (property == null)
                return;
            ITypeNumeric type = property.DataType;
            if (type.DiscreteValues.Count > 0)
                Text = string.Empty;
            else if (type.Range.Minimum > double.MinValue && type.Range.Maximum < double.MaxValue)
                Text = string.Format(CultureInfo.InvariantCulture, "[{0} - {1}]{2}", type.ToString(type.Range.Minimum), type.ToString(type.Range.Maximum),
                    string.IsNullOrEmpty(type.Unit) ? string.Empty : " " + type.Unit);
        }
    }

    /// <summary>A horizontal line between groups of controls.</summary>
    public class SeparatorLine : Control
    {
        public SeparatorLine()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            LineColor = SystemColors.ControlDark;
        }

        public Color LineColor { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (var pen = new Pen(LineColor))
                e.Graphics.DrawLine(pen, 0, Height / 2, Width, Height / 2);
        }
    }

    /// <summary>Registers a device model's device as a detector of the instrument.</summary>
    public partial class BasicDetectorComponent
    {
        /// <param name="selected">whether the detector is used by a new method before the user chooses</param>
        public BasicDetectorComponent(IDeviceModel deviceModel, bool selected = false)
        {
            Detector = deviceModel.Component.SystemComponent.DataAcquisition.Detectors.Add(deviceModel.Symbol, selected);
        }

        public IDetector Detector { get; private set; }
    }

    /// <summary>Registers a symbol (with an Inject command) of a device model as an injector of the instrument.</summary>
    public class BasicInjectorComponent
    {
        public BasicInjectorComponent(IDeviceModel deviceModel, ISymbol symbol)
        {
            InjectorDevice = deviceModel.Component.SystemComponent.InjectorSubsystem.InjectorDevices.Add(symbol);
        }

        public IInjectorDevice InjectorDevice { get; private set; }
        /// <summary>Whether selecting the injector enables the device's pages.</summary>
        public bool AutoEnableDeviceComponentOnSelectionChange { get; set; }
    }
}
