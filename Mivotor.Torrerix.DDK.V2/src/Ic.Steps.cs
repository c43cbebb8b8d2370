namespace Mivotor.Torrerix.DDK.V2.Symbols.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial interface IProperty
    {
        /// <summary>The type of the property's value (an <see cref="ITypeNumeric"/> for a numeric property).</summary>
        object ValueType { get; }
    }

    public static class DiscreteValueNameExtensions
    {
        /// <summary>The discrete value of that name (case ignored); null when none has it.</summary>
        public static IDiscreteValue<double> FindByName(this IList<IDiscreteValue<double>> values, string name)
        {
            return values.FirstOrDefault(discrete => string.Equals(discrete.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public static class EditorComponentStepExtensions
    {
        /// <summary>A step of the symbol for the component (not yet in the method).</summary>
        public static ISymbolStep CreateStep(this IEditorComponent component, ISymbol symbol)
        {
            return component.EditMethod.CreateStep(symbol, component);
        }
    }

    public sealed partial class EditMethod
    {
        /// <summary>A command step; its parameters as one expression.</summary>
        private sealed partial class CommandStep : SymbolStep, ICommandStep, IParameterListExpression
        {
            public CommandStep(ISymbol symbol)
                : base(symbol)
            {
                Text = string.Empty;
            }

            public IParameterListExpression ParameterListExpression
            {
                get { return this; }
            }

            public string Text { get; private set; }

            public void Parse(string expression, bool validate)
            {
                Text = expression ?? string.Empty;
            }
        }
    }
}
