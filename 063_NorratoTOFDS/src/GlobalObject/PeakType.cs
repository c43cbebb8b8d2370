namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Peak Type
    /// </summary>
    public enum PeakType
    {
        /// <summary>
        /// Values are 0, 1 and 2 in order, so members must not be reordered.
        /// </summary>
        PreviousPeak = 0,
        CurrentPeak,
        NextPeak,
    }
}
