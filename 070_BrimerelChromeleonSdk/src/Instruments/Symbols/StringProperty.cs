/*
 * Adapts a string property symbol and exposes its cached string type, the offline value stored on
 * the adaptee and the current online value. Subscriptions to OnlineValueChanged are passed to the
 * Property base, which watches the adaptee's online value for changes.
 */
using System;
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;
using Brimerel.Torrerix.Sdk.Interfaces.Types;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    internal class StringProperty : Property, IStringProperty, IInternalStringProperty
    {
        public StringProperty(ClientSymbols symbols, Mivotor.Torrerix.Common.Symbols.Interfaces.IStringProperty adaptee)
            : base(symbols, adaptee) { }

        public ITypeString CmType => _typeString ??
                                     (_typeString = new Types.TypeString(StringPropertyAdaptee.ValueType as Mivotor.Torrerix.Common.DataTypes.ITypeString));
        /// <summary>
        /// Null when there is no online value or when the online value is not a string value.
        /// </summary>
        public string OnlineValue => (StringPropertyAdaptee.OnlineSymbolValue as Mivotor.Torrerix.Common.DataTypes.IStringValue)?.Value;
        /// <summary>
        /// Read directly from the adaptee, not from its online value.
        /// </summary>
        public string OfflineValue => StringPropertyAdaptee.Value;
        public event EventHandler OnlineValueChanged
        {
            add => RegisterOnlineValueChanged(value);
            remove => UnregisterOnlineValueChanged(value);
        }

        private Mivotor.Torrerix.Common.Symbols.Interfaces.IStringProperty StringPropertyAdaptee => Adaptee as Mivotor.Torrerix.Common.Symbols.Interfaces.IStringProperty;

        private ITypeString _typeString;
    }
}
