namespace Mivotor.DDK.V2.VAS.SmartXPlugIn
{
    using System.Collections.Generic;

    using Mivotor.Torrerix.DDK.V2.Symbols.Client;

    /// <summary>
    /// Provides default property values for the startup settings
    /// </summary>
    public static class DefaultPropertyValues
    {
        /// <summary>
        /// Gets the default properties values for the device in the symbol.
        /// </summary>
        /// <param name="samplerDevice">The symbol providing the device context</param>
        /// <returns>The default properties values</returns>
        public static IDictionary<string, double> GetDefaultPropertyValues(ISymbol samplerDevice)
        {
            // A new dictionary is built on every call, so callers may change the result without
            // affecting later calls.
            var dictionary = new Dictionary<string, double>();
            AddSplitLoopDefaults(dictionary);

            return dictionary;
        }

        private static void AddSplitLoopDefaults(Dictionary<string, double> dictionary)
        {
            // Dictionary.Add throws on a duplicate key, so each speed name may be added only once.
            dictionary.Add(SymbolName.DispSpeed, 20);
            dictionary.Add(SymbolName.WashSpeed, 20);
            dictionary.Add(SymbolName.WasteSpeed, 32);
        }
    }
}
