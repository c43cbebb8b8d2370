namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    using Mivotor.Torrerix.DDK.V2.Symbols;
    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    public sealed partial class EditMethod
    {
        /// <summary>The value of a property as a property step holds it (a SmartX settings node's value).</summary>
        internal static ISymbolValue CreateSymbolValue(IProperty property)
        {
            var numeric = property as INumericProperty;
            return numeric != null ? (SymbolValue)new NumericSymbolValue(numeric) : new SymbolValue(property);
        }
    }
}
