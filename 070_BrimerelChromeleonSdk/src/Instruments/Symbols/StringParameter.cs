/*
 * Adapts a string parameter symbol and exposes its value type as a string type description. The
 * adaptee's ValueType is cast to the string type interface, wrapped on first read, and cached in
 * _typeString for later calls.
 */
using System;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Interfaces.Types;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    internal class StringParameter : Parameter, IStringParameter
    {
        public StringParameter(ClientSymbols symbols, Mivotor.Torrerix.Common.Symbols.Interfaces.IStringParameter adaptee)
            : base(symbols, adaptee)
        { }

        /// <summary>
        /// A ValueType that is not a string type reaches TypeString as null.
        /// </summary>
        public ITypeString CmType => _typeString ??
                                     (_typeString = new Types.TypeString(StringParameterAdaptee.ValueType as Mivotor.Torrerix.Common.DataTypes.ITypeString));

        private Mivotor.Torrerix.Common.Symbols.Interfaces.IStringParameter StringParameterAdaptee => Adaptee as Mivotor.Torrerix.Common.Symbols.Interfaces.IStringParameter;

        private ITypeString _typeString;
    }
}
