namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Sequence schedule type 
    /// </summary>
    public enum SequenceScheduleType
    {
        /// <summary>
        /// Once, Hourly and Daily take the implicit values 1, 2 and 3.
        /// </summary>
        None = 0,
        Once,
        Hourly,
        Daily,
    } ;
}
