namespace Norrato.TOFDS.GlobalObject
{
    /// <summary>
    /// Sequence priority type
    /// </summary>
    public enum SequencePriorityType
    {
        /// <summary>
        /// Normal is zero, so by default nothing has to finish before a sequence starts.
        /// </summary>
        Normal = 0,
        StartAfterSample = 1,
        StartAfterSequence = 2,
    } ;
}
