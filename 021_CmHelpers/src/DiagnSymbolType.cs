namespace CmHelpers {
    /// <summary>
    /// Implicit values 0 and 1, so adding a member in front changes both.
    /// </summary>
    public enum DiagnSymbolType {
        /// <summary>
        /// the type of a top-level command activating a test routine
        /// </summary>
        diagnSymTypeActivate,

        /// <summary>
        /// the type of a top-level command deactivating a test routine
        /// </summary>
        diagnSymTypeDeactivate,
    }

} // CmHelpers
