/*
 * Maps a symbol from the table to the matching SDK adapter type by testing its interfaces in a
 * fixed order. The first match wins, so a symbol that is an ISymbolTable becomes a plain Symbol
 * even if it also implements a more specific interface. Reordering the checks changes which
 * adapter such symbols get. Each adapter receives the owning ClientSymbols alongside the wrapped
 * object.
 */
namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    using log4net;
    using System;
    using Mivotor.Torrerix.Common.Symbols.Interfaces;
    using Properties;
    using ISymbol = Mivotor.Torrerix.Common.Symbols.Interfaces.ISymbol;

    internal static class SymbolFactory
    {
        private static readonly ILog s_Logger = LogManager.GetLogger(typeof(SymbolFactory));

        public static Interfaces.Instruments.Symbols.ISymbol CreateSymbol(ClientSymbols symbols, ISymbol adaptee)
        {
            if (adaptee is ISymbolTable)
            {
                return new Symbol(symbols, adaptee);
            }
            if (adaptee is IStringProperty)
            {
                return new StringProperty(symbols, adaptee as IStringProperty);
            }
            if (adaptee is INumericProperty)
            {
                return new NumericProperty(symbols, adaptee as INumericProperty);
            }
            if (adaptee is IStringParameter)
            {
                return new StringParameter(symbols, adaptee as IStringParameter);
            }
            if (adaptee is INumericParameter)
            {
                return new NumericParameter(symbols, adaptee as INumericParameter);
            }
            if (adaptee is IReferenceParameter)
            {
                return new ReferenceParameter(symbols, adaptee as IReferenceParameter);
            }
            if (adaptee is IChannel)
            {
                return new Channel(symbols, adaptee as IChannel);
            }
            if (adaptee is IDevice)
            {
                return new Device(symbols, adaptee as IDevice);
            }
            if (adaptee is IStruct)
            {
                return new Struct(symbols, adaptee as IStruct);
            }
            if (adaptee is ICommand)
            {
                return new Command(symbols, adaptee as ICommand);
            }

            // A symbol that implements none of the tested interfaces is logged as fatal and then
            // rejected with an InvalidOperationException rather than returned as null.
            var exception = new InvalidOperationException("SymbolFactory: Unknown symbol type");
            s_Logger.Fatal(exception.Message);
            throw exception;
        }
    }
}
