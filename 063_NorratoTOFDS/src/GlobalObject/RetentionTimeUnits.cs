namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Retention time units
    /// </summary>
    public enum RetentionTimeUnits
    {
        /// <summary>
        /// Implicit values 0 to 4, which differ from the bit values in RetentionTimeMenuUnits.
        /// </summary>
        Seconds,
        Minutes,
        Modulations,
        Percentage,
        Index,
    } ;
}
