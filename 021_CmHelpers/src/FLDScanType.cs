namespace CmHelpers
{
    /// <summary>
    /// Scan types of a fluorescence detector
    /// </summary>
    public enum FLDScanType
    {
        /// <summary>
        /// Implicit values 0, 1 and 2, so reordering changes each member's value.
        /// </summary>
        Excitation,
        Emission,
        Synchronous
    }
}
