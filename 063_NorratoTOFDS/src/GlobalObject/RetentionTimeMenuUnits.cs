namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Retention time menu units
    /// </summary>
    public enum RetentionTimeMenuUnits
    {
        /// <summary>
        /// Values are single bits, unlike RetentionTimeUnits, whose values run 0 to 4.
        /// </summary>
        Seconds = 0x01,
        Minutes = 0x02,
        Modulations = 0x04,
        Percentage = 0x08,
    }
}
