namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    using System;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>A whole number of the property its SymbolPath names, in an up-down box limited to the property's range.</summary>
    public class PropertyStepNumericUpDown : NumericUpDown, ISymbolControl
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
            if (symbol == null)
                return;
            var numeric = symbol as INumericProperty;
            if (numeric != null)
            {
                Minimum = (decimal)Math.Max(numeric.DataType.Range.Minimum, (double)decimal.MinValue);
                Maximum = (decimal)Math.Min(numeric.DataType.Range.Maximum, (double)decimal.MaxValue);
            }
            // the box edits through a component of its own below the page's: the page may switch it alone (105)
            IEditorComponent own = component.CreateComponent(component.Symbol);
            component.Children.Add(own);
            Controller = new PropertyStepController(own, this, symbol);
            // the controller shows the value as text: take it over as the box's value
            ValidateEditText();
            m_Bound = true;
        }

        private bool m_Bound;

        /// <summary>A value set by the page (or the arrows) goes into the step as well; the page hears of changes once the
        /// box is bound, not while it shows the first value.</summary>
        protected override void OnValueChanged(EventArgs e)
        {
            if (!m_Bound)
                return;
            base.OnValueChanged(e);
            if (Controller.SymbolValue != null && Controller.SymbolValue.BindingValue != Text)
                Controller.SymbolValue.BindingValue = Text;
        }
    }
}
