namespace Telbezo.Palplus.PalPlusApi
{
    /// <summary>
    /// Describes the state of a data object.
    /// </summary>
    public enum DataObjectState: int
    {
        /// <summary>
        /// Data object is complete.
        /// </summary>
        Complete,
        /// <summary>
        /// Data object is valid, but has only partial data.
        /// </summary>
        Partial,
        /// <summary>
        /// Data object is invalid.
        /// </summary>
        Invalid,
    }
}
