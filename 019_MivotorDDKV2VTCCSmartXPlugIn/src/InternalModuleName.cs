namespace Mivotor.DDK.V2.VTCC.SmartXPlugIn
{
    /// <summary>
    /// Contains the internal module names for the TCC DDK PlugIn.
    /// </summary>
    static class InternalModuleName
    {
        /// <summary>
        /// These strings must match the internal names the device reports, so the startup switch
        /// can pick a zone label.
        /// </summary>
        public const string Compartment = "CC";
        public const string PostColumnCooler = "PCC";
        public const string PreHeaterLeft = "PREH.A";
        public const string PreHeaterRight = "PREH.B";
        public const string UpperValve = "UpperValve";
        public const string LowerValve = "LowerValve";
    }
}
