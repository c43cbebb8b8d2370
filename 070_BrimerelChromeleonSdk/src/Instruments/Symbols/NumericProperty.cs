/*
 * Adapts a numeric property symbol and exposes its cached numeric type, the offline value stored
 * on the adaptee and the current online value. Subscriptions to OnlineValueChanged are passed to
 * the Property base, which listens for changes to the adaptee's online value and forwards them.
 */
using System;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Interfaces.Types;
using Brimerel.Torrerix.Sdk.Types;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    internal class NumericProperty : Property, INumericProperty, IInternalNumericProperty
    {
        public NumericProperty(ClientSymbols symbols, Mivotor.Torrerix.Common.Symbols.Interfaces.INumericProperty adaptee)
            : base(symbols, adaptee) { }

        public ITypeNumeric CmType => _typeNumeric ??
                                      (_typeNumeric = new TypeNumeric(NumericPropertyAdaptee.TypeNumeric));
        /// <summary>
        /// Null when there is no online value or when the online value is not a numeric value.
        /// </summary>
        public double? OnlineValue => (NumericPropertyAdaptee.OnlineSymbolValue as Mivotor.Torrerix.Common.DataTypes.INumericValue)?.Value;
        /// <summary>
        /// Read directly from the adaptee, not from its online value.
        /// </summary>
        public double? OfflineValue => NumericPropertyAdaptee.Value;
        public event EventHandler OnlineValueChanged
        {
            add => RegisterOnlineValueChanged(value);
            remove => UnregisterOnlineValueChanged(value);
        }

        private Mivotor.Torrerix.Common.Symbols.Interfaces.INumericProperty NumericPropertyAdaptee => Adaptee as Mivotor.Torrerix.Common.Symbols.Interfaces.INumericProperty;

        private ITypeNumeric _typeNumeric;
    }
}
