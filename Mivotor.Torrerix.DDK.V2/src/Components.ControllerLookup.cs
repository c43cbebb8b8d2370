namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public partial class PropertyStepController
    {
        private static readonly ConditionalWeakTable<Control, PropertyStepController> s_Controllers = new ConditionalWeakTable<Control, PropertyStepController>();

        /// <summary>The symbol whose step the control edits; null when it edits none.</summary>
        public ISymbol Symbol
        {
            get { return m_Step == null ? null : m_Step.Symbol; }
        }

        /// <summary>The controller that binds a control (one with a SymbolPath, or a plain one bound in code); null when none.</summary>
        public static PropertyStepController Of(Control control)
        {
            PropertyStepController controller;
            return s_Controllers.TryGetValue(control, out controller) ? controller : null;
        }

        private void Register(Control control)
        {
            s_Controllers.Remove(control);
            s_Controllers.Add(control, this);
        }
    }
}
