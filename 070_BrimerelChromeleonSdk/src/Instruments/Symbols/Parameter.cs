/*
 * Adapts a parameter symbol and passes the adaptee's ByName and Required flags through unchanged.
 * The numeric, string and reference parameter adapters build on it.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    internal class Parameter : Symbol, IParameter
    {
        public Parameter(ClientSymbols symbols, Mivotor.Torrerix.Common.Symbols.Interfaces.IParameter adaptee)
            : base(symbols, adaptee)
        { }

        public bool ByName => ParameterAdaptee.ByName;

        public bool Required => ParameterAdaptee.Required;

        private Mivotor.Torrerix.Common.Symbols.Interfaces.IParameter ParameterAdaptee => Adaptee as Mivotor.Torrerix.Common.Symbols.Interfaces.IParameter;
    }
}
