namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public partial class MinMaxNominalController
    {
        /// <summary>Binds three plain text boxes to the LowerLimit, UpperLimit and Nominal children of <paramref name="symbol"/>.</summary>
        public MinMaxNominalController(IEditorComponent component, ISymbol symbol, TextBox lower, TextBox upper, TextBox nominal)
            : this(component, symbol, Bind(component, lower, symbol, "LowerLimit"), Bind(component, upper, symbol, "UpperLimit"), Bind(component, nominal, symbol, "Nominal"))
        {
        }

        public PropertyStepController LowerLimitController
        {
            get { return m_Lower; }
        }

        public PropertyStepController UpperLimitController
        {
            get { return m_Upper; }
        }

        public PropertyStepController NominalValueController
        {
            get { return m_Nominal; }
        }

        private static PropertyStepController Bind(IEditorComponent component, TextBox textBox, ISymbol symbol, string child)
        {
            return new PropertyStepTextController(component, textBox, symbol == null ? null : symbol.Child(child));
        }
    }

    public partial class EnableController
    {
        private List<IEditorComponent> m_ControlledComponents;

        /// <summary>Editor components that take part in the method only while the switch is on.</summary>
        public List<IEditorComponent> ControlledComponents
        {
            get
            {
                if (m_ControlledComponents == null)
                {
                    m_ControlledComponents = new List<IEditorComponent>();
                    if (m_Switch != null && m_Switch.SymbolValue != null)
                        m_Switch.SymbolValue.PropertyChanged += (sender, e) => m_ControlledComponents.ForEach(component => component.Enabled = IsEnabled);
                }
                return m_ControlledComponents;
            }
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.InternalComponents
{
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>The list of the column devices' properties on a column page.</summary>
    public class ColumnPropertyView : ListView
    {
        /// <summary>Properties below this audit level are not listed.</summary>
        public AuditLevel MinimumPropertyAuditLevel { get; set; }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components
{
    public partial class PumpGradientPage
    {
        private bool m_AllowEmptyGradientCells = true;

        /// <summary>Whether a gradient row may leave a value empty (it then sets nothing); true unless a page says otherwise.</summary>
        public bool AllowEmptyGradientCells
        {
            get { return m_AllowEmptyGradientCells; }
            set { m_AllowEmptyGradientCells = value; }
        }
    }
}
