namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System.Linq;
    using System.Windows.Forms;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>Binds a plain text box or combo box to a property: the control's text is the property's value.</summary>
    public class PropertyStepTextController : PropertyStepController
    {
        public PropertyStepTextController(IEditorComponent component, Control control, ISymbol symbol)
            : base(component, control, symbol)
        {
        }

        public PropertyStepTextController(IEditorComponent component, Control control, string symbolPath)
            : base(component, control, symbolPath)
        {
        }
    }

    /// <summary>Binds a plain combo box to a property with named values: it lists them and edits the property's step.</summary>
    public class PropertyStepListController : PropertyStepController
    {
        public PropertyStepListController(IEditorComponent component, ComboBox comboBox, ISymbol property)
            : base(component, comboBox, property)
        {
        }
    }

    /// <summary>Binds a plain check box to a switch property (1 checked, 0 not).</summary>
    public class PropertyStepCheckBoxController : PropertyStepController
    {
        public PropertyStepCheckBoxController(IEditorComponent component, CheckBox checkBox, ISymbol property)
            : base(component, checkBox, property)
        {
        }
    }

    /// <summary>A page's link to the value of a symbol in the method (the property step the page's controls share).</summary>
    public partial interface IStepLink
    {
        ISymbol Symbol { get; }
        ISymbolValue PropertySymbolValue { get; }
    }

    public partial interface IEditMethod
    {
        /// <summary>
        /// Links a page to the value of a property in the method: the property step in the first time step of the
        /// Default stage (where the pages' controls edit it), for every <paramref name="stage"/> a plug-in names.
        /// </summary>
        IStepLink CreateStepLink(ISymbol symbol, IEditorComponent component, SeparationMethodStage stage);

        /// <summary>Questions about the method's content.</summary>
        IMethodQueries Queries { get; }
    }

    public interface IMethodQueries
    {
        /// <summary>Whether the method acquires data on the channel (it holds the channel's AcqOn step).</summary>
        bool IsChannelActivated(IChannelDescription channel);
    }

    public sealed partial class EditMethod : IMethodQueries
    {
        public IStepLink CreateStepLink(ISymbol symbol, IEditorComponent component, SeparationMethodStage stage)
        {
            if (symbol is ICommand)
                return CreateStepLink(symbol, component, stage, StepLinkPosition.CommandConnection, null);
            return new StepLink { Symbol = symbol, PropertySymbolValue = ((EditorComponent)component).ConnectPropertyStep(symbol).SymbolValue, Component = (EditorComponent)component };
        }

        public IMethodQueries Queries
        {
            get { return this; }
        }

        public bool IsChannelActivated(IChannelDescription channel)
        {
            ISymbol acqOn = channel.Symbol.Child("AcqOn");
            return acqOn != null && GetAllTimeSteps().Any(timeStep => timeStep.SymbolSteps.Any(step => step.Symbol == acqOn));
        }

        private sealed partial class StepLink : IStepLink
        {
            public ISymbol Symbol { get; set; }
            public ISymbolValue PropertySymbolValue { get; set; }
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using System.Collections.Generic;
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor.Components;

    public static class ChannelGridControlExtensions
    {
        /// <summary>Fills the grid with a column per property name, captioned with the name.</summary>
        public static void Init(this ChannelGridControl grid, IEditorComponent component, IList<IChannelDescription> channels, IList<string> propertyNames)
        {
            grid.Init(component, channels, propertyNames.Select(name => new ChannelGridColumnInfo(name, name)).ToList());
        }
    }
}
