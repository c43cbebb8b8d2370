/*
 * Holds the child symbol names that are passed to Child(...) to find properties and structs under
 * a device symbol.
 */
namespace Mivotor.DDK.V2.VTCC.SmartXPlugIn
{
    /// <summary>
    /// Contains the symbol names for the TCC DDK PlugIn.
    /// </summary>
    static class SymbolName
    {
        public const string InternalName = "InternalName";
        public const string Temperature = "Temperature";
        /// <summary>
        /// StartupComponent looks up TempCtrl and ReadyTempDelta on a temperature struct's parent,
        /// but Nominal, LowerLimit and UpperLimit on the struct itself.
        /// </summary>
        public const string TempCtrl = "TempCtrl";
        public const string Nominal = "Nominal";
        public const string LowerLimit = "LowerLimit";
        public const string UpperLimit = "UpperLimit";
        public const string ReadyTempDelta = "ReadyTempDelta";
        public const string Value = "Value";
        public const string AutoColumnSelection = "AutoColumnSelection";
        public const string CurrentColumn = "CurrentColumn";
        public const string ActiveColumn = "ActiveColumn";
        public const string SystemPressure = "SystemPressure";
        public const string CurrentPosition = "CurrentPosition";
    }
}
