/*
 * Adapts a numeric parameter symbol and exposes its numeric type description, which is built from
 * the adaptee's numeric type on first access and cached in _typeNumeric.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Types;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    internal class NumericParameter : Parameter, INumericParameter
    {
        public NumericParameter(ClientSymbols symbols, Mivotor.Torrerix.Common.Symbols.Interfaces.INumericParameter adaptee)
            : base(symbols, adaptee) { }

        /// <summary>
        /// Created once; every later read returns the same TypeNumeric instance.
        /// </summary>
        public ITypeNumeric CmType => _typeNumeric ??
                                      (_typeNumeric = new TypeNumeric(NumericParameterAdaptee.TypeNumeric));

        private Mivotor.Torrerix.Common.Symbols.Interfaces.INumericParameter NumericParameterAdaptee => Adaptee as Mivotor.Torrerix.Common.Symbols.Interfaces.INumericParameter;

        private ITypeNumeric _typeNumeric;
    }
}
