namespace Mivotor.Torrerix.DDK.IC.Common
{
    /// <summary>
    /// Indexer values into calibrationHistoryEntries array
    /// </summary>
    public enum CalibrationHistory
    {
        /// <summary>
        /// The current calibration data.
        /// </summary>
        Current,
        /// <summary>
        /// The previous calibration data.
        /// </summary>
        Previous,
        /// <summary>
        /// The factory calibration data.
        /// </summary>
        Factory,
        /// <summary>
        /// Number of history entries, 3, used to size the array.
        /// </summary>
        Count
    } ;

    /// <summary>
    /// Indexer values within each entry in 
    /// the calibrationHistoryEntries array
    /// </summary>
    public enum CalibrationData
    {
        /// <summary>
        /// The calibration residual error in microliters.
        /// </summary>
        Result,
        /// <summary>
        /// The calibration date.
        /// </summary>
        Date,
        /// <summary>
        /// Fixed at 2, which matches the number of fields listed above it.
        /// </summary>
        Count = 2    // Result, Date is all we have for now
    } ;
}
