namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Stop sequence type
    /// </summary>
    public enum StopSequenceType
    {
        /// <summary>
        /// The values rise from stopping at once to stopping after the sequence ends.
        /// </summary>
        None = 0,
        Immediate = 1,
        AfterSample = 2,
        AfterSequence = 3,
    } ;
}
