namespace Mivotor.DDK.V2.DC3000.EditorPlugIn
{
    /// <summary>
    /// Symbols contains constants with names of standard symbols
    /// used in Mivotor.DDK.V2.DC_3000.
    /// </summary>
    static class Symbol
    {
        /// <summary>
        /// SymbolName for the IC Cube. 
        /// </summary>
        public const string Cube1TC = "Cube1_TC";

        /// <summary>
        /// SymbolName for the IC Cube. 
        /// </summary>
        public const string Cube2TC = "Cube2_TC";

        /// <summary>
        /// SymbolName for the Temperature Set. 
        /// </summary>
        public const string TemperatureSet = "TemperatureSet";

        /// <summary>
        /// SymbolName for the Temperature State.
        /// </summary>
        public const string TemperatureState = "TemperatureState";

        /// <summary>
        /// DCOptionsPage and ICCubesPage write "TemperatureSet", "Cube1_TC" and "Cube2_TC" as
        /// literals, so a change to these constants does not reach them.
        /// </summary>
        public const string DefaultTimebase = "DefaultTimebase";

        public const string AcquireExclusiveAccess = "AcquireExclusiveAccess";

        public const string ReleaseExclusiveAccess = "ReleaseExclusiveAccess";

        public const string Mode = "Mode";

        public const string Wait = "Wait";
    }
}
