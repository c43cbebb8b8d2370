/*
 * Adapts a struct symbol and exposes its default get and set properties. Each is looked up afresh
 * on every read by mapping the adaptee's corresponding property to its SDK adapter through
 * ClientSymbols.
 */
using Brimerel.Torrerix.Sdk.Interfaces.Instruments.Symbols;

namespace Brimerel.Torrerix.Sdk.Instruments.Symbols
{
    internal class Struct : Symbol, IStruct
    {
        public Struct(ClientSymbols symbols, Mivotor.Torrerix.Common.Symbols.Interfaces.IStruct adaptee)
            : base(symbols, adaptee)
        {
        }

        public IProperty DefaultGetProperty => Symbols.GetSymbolAdapter<IProperty>(StructAdaptee.DefaultGetProperty);

        public IProperty DefaultSetProperty => Symbols.GetSymbolAdapter<IProperty>(StructAdaptee.DefaultSetProperty);

        private Mivotor.Torrerix.Common.Symbols.Interfaces.IStruct StructAdaptee => Adaptee as Mivotor.Torrerix.Common.Symbols.Interfaces.IStruct;
    }
}
